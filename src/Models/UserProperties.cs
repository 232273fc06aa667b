/*
 * Keeps one user-properties dictionary in a key-value store under the "UserProperties" key. Each
 * update merges new values over the stored ones. It saves and raises the "backend:userProperties"
 * network event only when a key or value differs. ReportUserProperties feeds parsed JSON plus an
 * optional build id into UpdateIfValuesChanged, which hands the merged result to
 * UpdateAndInvokeUserProperties. UpdateUserProperties does the same for a single boolean flag.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace TalreZa.Models
{
    /// <summary>
    /// Manages the <see cref="Properties.UserProperties"/>.
    /// </summary>
    public class UserProperties
    {
        public class EventNames
        {
            /// <summary>
            /// Key of the event payload; its value is the full merged properties dictionary.
            /// </summary>
            public const string userProperties = "backend:userProperties";
        }

        public class Properties
        {
            public const string SteamTicketValidationFailed = "SteamTicketValidationFailed";
            public const string UserProperties = "UserProperties";
            public const string BuildId = "BuildId";
        }

        private readonly IKeyValueStore keyValueStore;

        /// <summary>
        ///     Keeps the <see cref="Properties.UserProperties"/> in <c>keyValueStore</c>, e.g. the SDK's <c>userPropertiesStore</c>.
        /// </summary>
        public UserProperties(IKeyValueStore keyValueStore)
        {
            this.keyValueStore = keyValueStore;
        }

        /// <summary>
        ///     Parse and update the <see cref="Properties.UserProperties"/> with the ones in <c>responseBody</c>.
        ///     Then invoke <see cref="EventNames.userProperties"/> with the result.
        /// </summary>
        public async Task ReportUserProperties(string responseBody, [Optional, DefaultParameterValue(null)] string buildId)
        {
            Dictionary<string, object> userProperties = null;

            try
            {
                // Parse errors are swallowed, and input that deserializes to null falls back to an
                // empty dictionary, so a build id alone can still be reported.
                userProperties = JsonConvert.DeserializeObject<Dictionary<string, object>>(responseBody);
            }
            catch
            { }

            if (userProperties == null)
            {
                userProperties = new Dictionary<string, object>();
            }

            // A null, empty or whitespace build id is not added to the dictionary.
            if (!string.IsNullOrWhiteSpace(buildId))
            {
                userProperties[Properties.BuildId] = buildId;
            }

            await this.UpdateIfValuesChanged(userProperties);
        }

        public async Task<bool> UpdateIfValuesChanged(Dictionary<string, object> userProperties)
        {
            var retVal = false;

            // Everything is stored as one dictionary under a single key, so each update reads and
            // rewrites the whole set.
            var existingProperties = await this.keyValueStore.Retrieve<Dictionary<string, object>>(Properties.UserProperties);

            Dictionary<string, object> modified = null;

            if (existingProperties != null)
            {
                // Copying keeps the retrieved dictionary unmodified, so the comparison below can
                // see the old values.
                modified = new Dictionary<string, object>(existingProperties);
                foreach (var pair in userProperties)
                {
                    modified[pair.Key] = pair.Value;
                }
            }
            else
            {
                // With nothing stored yet, the caller's own dictionary is saved and counts as a
                // change, even when it is empty.
                modified = userProperties;
            }

            if (existingProperties != null)
            {
                // New keys make the merged count larger. For example, stored {A:1} and incoming
                // {B:true} merge to two entries against one, which counts as a change.
                retVal = modified.Count != existingProperties.Count;
                foreach (var pair in modified)
                {
                    object existingValue;
                    // Values are compared with object.Equals, so a key whose value changes, such
                    // as true to false, also triggers a save.
                    if (!existingProperties.TryGetValue(pair.Key, out existingValue) || !Equals(existingValue, pair.Value))
                    {
                        retVal = true;
                    }
                }
            }
            else
            {
                retVal = true;
            }

            if (retVal)
            {
                await this.UpdateAndInvokeUserProperties(modified);
            }

            return retVal;
        }

        public async Task UpdateAndInvokeUserProperties(Dictionary<string, object> properties)
        {
            // The store is written before the event is raised.
            await this.keyValueStore.Save(Properties.UserProperties, properties);

            await NetworkEventsView.InvokeEventsAsync(new Dictionary<string, object>
            {
                [EventNames.userProperties] = properties,
            });
        }

        public async Task UpdateUserProperties(string key, bool value)
        {
            var userProperties = new Dictionary<string, object>();
            // The single flag is merged into the existing properties rather than replacing them.
            userProperties[key] = value;

            // Any exception from loading, saving or raising the event is discarded here.
            try
            {
                await UpdateIfValuesChanged(userProperties);
            }
            catch (Exception)
            {
            }
        }

        public async Task<object> GetUserProperties()
        {
            return await keyValueStore.Retrieve<Dictionary<string, object>>(Properties.UserProperties);
        }

        bool IsValidJson(string strInput)
        {
            strInput = strInput.Trim();
            return false;
        }
    }


}
