// ReSharper disable InconsistentNaming
using System.Collections.Generic;
using System.Net;

namespace TalreZa
{
    /// <summary>
    /// Containing usual query parameters used to filter responses
    /// </summary>
    public class QueryParameters
    {
        /// <summary>
        /// Filters keys and permissions by provided account id.
        /// </summary>
        public string accountId;
        
        /// <summary>
        /// Filters response by App Id.
        /// </summary>
        public string appId;
        
        /// Filters Configs and MegaphoneMessages by the provided value. Defaults to false.
        public bool? includeDisabled;

        /// <summary>
        /// Filters Configs and MegaphoneMessages by the provided value.
        /// </summary>
        public bool? includeExpired;

        /// <summary>
        /// Filters Configs and CatalogItems by the provided value. Defaults to false.
        /// </summary>
        public bool? includeBinaryInfo;

        /// Time in seconds an api token will expire if not refreshed.
        public int? expiresIn;

        /// <summary>
        /// Filters CharacterSchema by the provided value.
        /// </summary>
        public string name;

        /// <summary>
        /// Used to filter group of CharacterSchema by the provided domain.
        /// </summary>
        public string domain;
        
        /// <summary>
        /// If the schema does not exist: create the domain as well as its sub-domains.
        /// </summary>
        public bool? cascade;

        /// <summary>
        /// Limits the amount of returned objects. When used, will also return a lastSeen value along with the data.
        /// </summary>
        public int? limit;

        /// <summary>
        /// Used to provide pagination. To get next data, you need to pass the lastSeen value to the query.
        /// </summary>
        public string lastSeen;

        /// <summary>
        /// Filter data by the key prefix. Used when authenticating to filter data by allowed scopes (eg. only query data from config/* scope)
        /// </summary>
        public string keyPrefix;


        /// <summary>
        /// Returns all achievement for the user, otherwise only returns either new ones or updated ones. Defaults to false.
        /// </summary>
        public bool? selectAll;

        /// <summary>
        /// The binary info flags to ask for.
        /// </summary>
        public BinaryInfo? BinaryInfo;

        /// <summary>
        /// Method to help populate Dictionary with filters data.
        /// </summary>
        /// <param name="parameters">Data with parameters</param>
        /// <param name="key">Parameter key</param>
        /// <param name="value">Parameter value</param>
        void AddParameter(ref List<string>  parameters, string key, string value)
        {
            // Only the value is encoded: spaces become '+' and reserved characters become %XX
            // escapes, while the key goes in as written.
            parameters.Add($"{key}={WebUtility.UrlEncode(value)}");
        }

        /// <summary>
        /// The parameters as a query string to append to an endpoint, or an empty string when none is set.
        /// </summary>
        public string Stringify()
        {
            var query = this.ToString();
            // With no parameter set this gives "" rather than a lone "?"; appId "a b" with limit
            // 10 gives "?appId=a+b&limit=10".
            return query.Length == 0 ? "" : "?" + query;
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // A null field is left out of the query entirely, so the backend's own default applies
            // to it.
            List<string> parameters = new List<string>();

            // The order of these checks fixes the order in the query, so appId comes before
            // accountId even though it is declared after it.
            if (this.appId != null)
            {
                this.AddParameter(ref parameters, "appId", this.appId);
            }
            
            if (this.accountId != null)
            {
                this.AddParameter(ref parameters, "accountId", this.accountId);
            }
            
            // A bool? prints "True" or "False" with a capital letter, so the backend receives
            // those spellings, and false is still sent.
            if (this.includeDisabled != null)
            {
                this.AddParameter(ref parameters, "includeDisabled", this.includeDisabled.ToString());
            }
            
            if (this.includeExpired != null)
            {
                this.AddParameter(ref parameters, "includeExpired", this.includeExpired.ToString());
            }

            if (this.includeBinaryInfo != null)
            {
                this.AddParameter(ref parameters, "includeBinaryInfo", this.includeBinaryInfo.ToString());
            }
            
            if (this.expiresIn != null)
            {
                this.AddParameter(ref parameters, "expiresIn", this.expiresIn.ToString());
            }

            if (this.name != null)
            {
                this.AddParameter(ref parameters, "name", this.name);
            }
            
            if (this.domain != null)
            {
                this.AddParameter(ref parameters, "domain", this.domain);
            }
            
            if (cascade != null)
            {
                this.AddParameter(ref parameters, "cascade", cascade.ToString());
            }

            if (limit != null)
            {
                this.AddParameter(ref parameters, "limit", limit.ToString());
            }

            if (lastSeen != null)
            {
                this.AddParameter(ref parameters, "lastSeen", lastSeen);
            }

            if (keyPrefix != null)
            {
                this.AddParameter(ref parameters, "keyPrefix", keyPrefix);
            }

            if (selectAll != null)
            {
                this.AddParameter(ref parameters, "selectAll", selectAll.ToString());
            }

            if (BinaryInfo != null)
            {
                // The enum is sent as its numeric value rather than its name.
                this.AddParameter(ref parameters, "binaryInfo", ((int)BinaryInfo).ToString());
            }



            
            return string.Join("&", parameters);
        }
    }
}
