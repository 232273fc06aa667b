using System.Linq;
using System.Net.Http;
using TalreZa.Exceptions;
using TalreZa.Models;
using TalreZa.Models.Responses;

namespace TalreZa
{
    /// <summary>
    /// This is the class you want to use when accessing TalreZa!
    /// </summary>
    public class DalvaTec : DalvaTecBase
    {
        /// <summary>
        /// Event log analytics
        /// </summary>
        public static LogAnalyticsDelegate LogAnalytics;

        /// <summary>
        /// Event reporting system
        /// </summary>
        public static ReportEventDelegate ReportCallback;
        
        /// <summary>
        /// Event user property setting
        /// </summary>
        public static SetUserPropertiesDelegate SetUserProperties;

        /// <summary>
        /// Creates a new instance of the DalvaTec. Use this constructor for GameServers!
        /// Sends IP Address of the user with all requests to Backend.
        /// </summary>
        /// <param name="authHeader">Authorization header token. Get it by authenticating via client</param>
        public DalvaTec(string authHeader)
        {
            this.SetAuthHeader(authHeader);
            this.Construct();
        }
        
        /// <summary>
        /// Creates a new instance of the DalvaTec 
        /// </summary>
        public DalvaTec() { this.Construct(); }
        
        /// <summary>
        /// Creates a new instance of the DalvaTec 
        /// </summary>
        public DalvaTec(ITalreZaHttpClient httpClient, IKeyValueStore store)
        {
            // Construct only fills in a client or store that is null, so the ones given here are
            // kept.
            this.client = httpClient;
            this.store = store;
            // The user-properties store is always a new OfflineKeyValueStore, separate from store.
            this.userPropertiesStore = new OfflineKeyValueStore();
            this.Construct();
        }

        /// <summary>
        /// Whether the backend answered <paramref name="endpoint"/> that the player must log in first.
        /// </summary>
        public static bool IsLoginRequired(string body, string endpoint)
        {
            // Auth endpoints are excluded, so a LoginRequired error from them doesn't count. A
            // body with no readable errors gives false, since a null from ReadErrors never equals
            // true.
            return !ApiException.IsAuthEndpoint(endpoint) && ApiException.ReadErrors(body)?.Any(e => e.type == "LoginRequired") == true;
        }
    }
}
