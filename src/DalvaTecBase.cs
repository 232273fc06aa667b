using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using TalreZa.Api;
using TalreZa.Methods;
using TalreZa.Models;
using TalreZa.Networking;
using TalreZa.Models.Responses;
using Newtonsoft.Json;
using OfflineKeyValueStore = TalreZa.Models.OfflineKeyValueStore;

namespace TalreZa
{
    /// <summary>
    /// Base class for DalvaTec. You may use this class outside GameServers only! If you are on a game client, use DalvaTec.
    /// </summary>
    public class DalvaTecBase
    {
        /// <summary>
        /// HttpClient instance provided in the constructor.
        /// </summary>
        public ITalreZaHttpClient client;
        
        /// <summary>
        /// Large storage for things such as player inventory and character data.  
        /// </summary>
        public IKeyValueStore store;
        
        /// <summary>
        /// Storage for storing user properties that are used for analytics
        /// </summary>
        public IKeyValueStore userPropertiesStore;

        /// <summary>
        /// Used when querying data and no expiration time specified.
        /// By default it's 0, which means data will never expire.
        /// </summary>
        public int defaultExpiresIn;

        /// <summary>
        /// Endpoint domain of the backend. Updates in relation to Server Setup.
        /// </summary>
        public string baseUrl;

        /// <summary>
        /// Endpoint domain of the gatekeeper. Updates in relation to Server Setup.
        /// </summary>
        public string gatekeeperBaseUrl;
        
        /// <summary>
        /// Endpoint domain of the backend login queue backen. Updates in relation to Server Setup.
        /// </summary>
        public string loginQueueBaseUrl;
        
        /// <summary>
        /// Endpoint domain of the backend login queue CDN. Updates in relation to Server Setup.
        /// </summary>
        public string loginQueueCdnBaseUrl;

        /// <summary>
        /// Endpoint domain of the backend twitch drops. Updates in relation to Server Setup.
        /// </summary>
        public string twitchDropsEntitlementsBaseUrl;
        
        /// <summary>
        /// Endpoint domain of the backend login queue's auth endpoint. Updates in relation to Server Setup.
        /// </summary>
        public string authBaseUrl;

        /// <summary>
        /// The game's API version. Updates in relation to Server Setup.
        /// </summary>
        public int version;

        /// <summary>
        /// Enables access to experimental features and endpoints. Use at your own risk!
        /// </summary>
        public bool developerModeEnabled= false;

        /// <summary>
        /// Authentication token. Should only be used if really needed! Sign in with one of the auth methods instead!
        /// </summary>
        public string AuthHeaderToken;

        /// <summary>
        /// The game's Build ID. Used to suffix data keys. Ex: 'achievement/times-played:{buildId}'.
        /// </summary>
        public string BuildId;

        /// <summary>
        /// The configuration ID used for the game. Used to separate game configurations from different environments (Debug/Release..)
        /// </summary>
        public static string ConfigId;

        /// <summary>
        /// Enables the BuildId to be included in the Info Call. This is used specifically when passing information to PDIDs
        /// </summary>
        public bool EnableBuildIdInInfo;

        /// <summary>
        /// The player's anonymous ID
        /// </summary>
        public string PDID;

        /// <summary>
        /// The key used to obtain the player's anonymous ID
        /// </summary>
        public string PDIDKey;
        
        /// <summary>
        /// The player's Login Queue token
        /// </summary>
        public string QueueToken;

        /// <summary>
        /// The key to obtain the player's Login Queue token
        /// </summary>
        public string QueueTokenKey;

        /// <summary>
        /// AccessToken used for content delivery of queue data
        /// </summary>
        public string AccessToken;
        
        /// <summary>
        /// Key to obtain the AccessToken used for content delivery of queue data
        /// </summary>
        public string AccessTokenKey;

        /// <summary>
        /// Proof steam ticket to verify player's identity. 
        /// </summary>
        public byte[] SteamTicket;

        /// <summary>
        /// Info about the server, used for routing purposes.
        /// </summary>
        public ServerFlags ServerFlags;
        
        /// <summary>
        /// Region of the login queue to communicate with
        /// </summary>
        public string loginQueueEnvironment;

        /// <summary>
        /// Flag indicating whether we have checked/received the login queue data (regions, are we in the queue, etc...)
        /// </summary>
        public bool hasGottenLoginQueueData;
        
        /// <summary>
        /// Has the active queue data been switched since we last queried data?
        /// </summary>
        public bool queueHasBeenSwitched = false;

        /// <summary>
        /// Used to access the Backend Accounts API Endpoints.
        /// </summary>
        public AccountsMethods accounts;
        
        /// <summary>
        /// Used to access the Backend Apps API Endpoints.
        /// </summary>
        public AppsMethods apps;
        
        /// <summary>
        /// Used to access the Backend Auth API Endpoints.
        /// </summary>
        public AuthMethods auth;

        /// <summary>
        /// Used to access the Backend Characters API Endpoints.
        /// </summary>
        public CharactersMethods characters;

        /// <summary>
        /// Used to access the Backend Configs API Endpoints.
        /// </summary>
        public ConfigsMethods configs;

        /// <summary>
        /// Used to access the Backend Data API Endpoints.
        /// </summary>
        public DataMethods data;

        /// <summary>
        /// Used to access the Backend Login Queue API Endpoints.
        /// </summary>
        public LoginQueueMethods loginQueue;

        /// <summary>
        /// Used to access the Backend Logs API Endpoints.
        /// </summary> 
        public LogsMethods logs;
        
        /// <summary>
        /// Used to access the Backend PvP Session API Endpoints.
        /// </summary> 
        public PvpSessionsMethods pvpSessions;

        /// <summary>
        /// Used to access the Backend News API Endpoints.
        /// </summary>
        public NewsMethods news;

        /// <summary>
        /// Used to access the Backend Query API Endpoints.
        /// </summary>
        public QueryMethods query;

        /// <summary>
        /// Used to access the Backend Realms API Endpoints.
        /// </summary>
        public RealmsMethods realms;

        /// <summary>
        /// Used to access the Backend Sessions API Endpoints.
        /// </summary>
        public SessionsMethods sessions;

        /// <summary>
        /// Used to access the Backend Status API Endpoints.
        /// </summary>
        public StatusMethods status;

        /// <summary>
        /// Used to access the Backend Sync API Endpoints.
        /// </summary>
        public SyncMethods sync;

        /// <summary>
        /// Used to access the Backend Twitch API Endpoints.
        /// </summary>
        public TwitchMethods twitch;

        /// <summary>
        /// Used to access the Backend Gatekeeper API Endpoints.
        /// </summary>
        public GatekeeperMethods gatekeeper;

        /// <summary>
        /// Cancellation sources of the requests that are currently running.
        /// </summary>
        public readonly List<CancellationTokenSource> ongoingRequests = new List<CancellationTokenSource>();

        /// <summary>
        /// Whether the SDK is in offline mode.
        /// </summary>
        public bool isOffline;

        /// <summary>
        /// Used to call the backend's named API actions.
        /// </summary>
        public ApiMethods api;

        /// <summary>
        /// Sessions, accounts, apps and realms as the backend holds them.
        /// </summary>
        public DataStore DataStore;

        /// <summary>
        /// The ID of the game's own realm, where game-wide sessions are kept.
        /// </summary>
        public string GameId;

        /// <summary>
        /// Realm administration.
        /// </summary>
        public RealmsMethods AdminMethods => realms;

        /// <summary>
        /// The SDK's HTTP client for asset uploads.
        /// </summary>
        public NetworkClient HttpClient;

        /// <summary>
        /// Plugins the game hands in, e.g. session plugins.
        /// </summary>
        public List<object> plugins = new List<object>();

        /// <summary>
        /// What the SDK logs and verifies.
        /// </summary>
        public SdkLogLevel MoonSdkLogLevel;

        /// <summary>
        /// Optional SDK features.
        /// </summary>
        public SdkFeature MoonSdkFeature;

        /// <summary>
        /// Options of the game client.
        /// </summary>
        public ClientOptions ClientOptions = new ClientOptions();

        /// <summary>
        /// Whether the game runs in the editor.
        /// </summary>
        public bool IsEditor;

        /// <summary>
        /// The editor's assets.
        /// </summary>
        public EditorSettings EditorSettings = new EditorSettings();

        /// <summary>
        /// Asset IDs by content hash.
        /// </summary>
        public Dictionary<string, int> AssetMap = new Dictionary<string, int>();

        /// <summary>
        /// The game's local data index.
        /// </summary>
        public LocalDataIndex LocalDataIndex = new LocalDataIndex();

        /// <summary>
        /// Requests that the backend answered badly.
        /// </summary>
        public Dictionary<BadRequestState, object> ApiErrors = new Dictionary<BadRequestState, object>();

        /// <summary>
        /// Called with the response body when an error screen should be shown.
        /// </summary>
        public Action<string> OnErrorScreen;


        /// <summary>
        /// Number of GlobalThrottleCount responses. Used for debugging only.
        /// </summary>
        public static int GlobalThrottleCount
        {
            get
            {
                return throttleCount;
            }
            set
            {
                throttleCount = value;
            }
        }
        
        /// <summary>
        /// Number of Request responses. Used for debugging only.
        /// </summary>
        public static int GlobalRequestCount
        {
            get
            {
                return requestCount;
            }
            set
            {
                requestCount = value;
            }
        }
        
        /// <summary>
        /// Number of Retry responses. Used for debugging only.
        /// </summary>
        public static int GlobalRetryCount
        {
            get
            {
                return retryCount;
            }
            set
            {
                retryCount = value;
            }
        }
        
        /// <summary>
        /// Number of Error responses. Used for debugging only.
        /// </summary>
        public static int GlobalErrorCount
        {
            get
            {
                return errorCount;
            }
            set
            {
                errorCount = value;
            }
        }
        
        private static int throttleCount = 0;
        private static int requestCount = 0;
        private static int retryCount = 0;
        private static int errorCount = 0;


        /// <summary>
        /// This enables developer mode and allows you to use experimental features.
        /// WARNING: Never EVER enable this for production builds.
        /// </summary>
        public void SetDeveloperModeDontUseThisIfYouDontKnowWhatYouAreDoing(bool enableDeveloperMode)
        {
            developerModeEnabled = enableDeveloperMode;
        }

        /// <summary>
        /// Will throw an exception if you attempt to use an method in a file unaccessible from production builds.
        /// </summary>
        public void AssertDeveloperModeEnabled(string endpoint)
        {
            if (!developerModeEnabled)
            {
#if DEBUG || PROD || STG
                throw new Exception("Trying to access experimental feature " + endpoint + " outside of debug mode! Enable it with SetDeveloperModeDontUseThisIfYouDontKnowWhatYouAreDoing(true). Don't use this in production builds if you don't know what you are doing!");
#endif
            }
        }
        
        /// <summary>
        /// Queries versioning endpoint for the backend's internal version
        /// </summary>
        public string GetVersionEndpoint()
        {
#if DEV
            string versionUrl = this.gatekeeperBaseUrl + "core/version";
#else
            string versionUrl = this.baseUrl + "../core/version";
#endif
            
            
            return versionUrl;
        }

        /// <summary>
        /// Sets the Authentication Header.
        /// </summary>
        /// <param name="authHeader">AuthHeader to use on this instance.</param>
        public void SetAuthHeader(string authHeader)
        {
            this.AuthHeaderToken = authHeader;
        }


        /// <summary>
        /// Set the game's Build ID. Used to suffix data keys. Ex: 'achievement/times-played:{buildId}'.
        /// </summary>
        public void SetBuildId(string buildId)
        {
            this.BuildId = buildId;
        }
        

        /// <summary>
        /// Set player's anonymous ID
        /// </summary>
        public void SetPDID(string pdid)
        {
            this.PDID = pdid;
        }
        
        /// <summary>
        /// Set the player's Login Queue token
        /// </summary>
        public void SetQueueToken(string queueToken)
        {
            this.QueueToken = queueToken;
        }
        
        
        /// <summary>
        /// Set the player's Login AccessToken token
        /// </summary>
        public void SetAccessToken(string accessToken)
        {
            this.AccessToken = accessToken;
        }
        

        /// <summary>
        /// Set the proof steam ticket, required for steam auth flow.
        /// </summary>
        /// <param name="steamTicket">Steam ticket</param>
        public void SetSteamTicket(byte[] steamTicket)
        {
            this.SteamTicket = steamTicket;
        }

        /// <summary>
        /// Set the region of the login queue to communicate with.
        /// </summary>
        /// <param name="key">Login queue region</param>
        public void SetLoginQueueEnvironment(string key)
        {
            this.loginQueueEnvironment = key;
        }
        
        
        internal void HasGottenLoginQueueData(bool hasGottenData)
        {
            this.hasGottenLoginQueueData = hasGottenData;
        }
        
        protected void Construct()
        {
            if (this.client == null)
            {
                this.client = new TalreZaHttpClient();
            }

            if (this.store == null)
            {
                this.store = new OfflineKeyValueStore();
            }
            
            if (this.userPropertiesStore == null)
            {
                this.userPropertiesStore = new OfflineKeyValueStore();
            }

            this.accounts = new AccountsMethods(this);
            this.apps = new AppsMethods(this);
            this.auth = new AuthMethods(this);
            this.characters = new CharactersMethods(this);
            this.configs = new ConfigsMethods(this);
            this.data = new DataMethods(this);
            this.logs = new LogsMethods(this);
            this.pvpSessions = new PvpSessionsMethods(this);
            this.news = new NewsMethods(this);
            this.query = new QueryMethods(this);
            this.realms = new RealmsMethods(this);
            this.sessions = new SessionsMethods(this);
            this.status = new StatusMethods(this);
            this.sync = new SyncMethods(this);
            this.twitch = new TwitchMethods(this);
            this.gatekeeper = new GatekeeperMethods(this);
            this.loginQueue = new LoginQueueMethods(this);
            this.api = new ApiMethods(this);
            this.DataStore = new DataStore(this);
            this.HttpClient = new NetworkClient(this);

        }


        /// <summary>
        /// Gets current build date by looking up game's version.json file, which is created and downloaded on the build step with UTC time of build.
        /// Time is in format - 2024-04-28T17:00:17.1764354Z
        /// </summary>
        public static DateTime GetBuildDate()
        {
            var asset = (VersionFile)UnityEngine.Resources.Load("version");
            return Convert.ToDateTime(asset.BuildTime);
        }
        
        
        /// Returns the current version from the package manager
        /// @deprecated Use GetBuildDate() instead.
        public static string GetPackageVersion()
        {
            var asset = (VersionFile)UnityEngine.Resources.Load("version");
            return asset.PackageDate;
        }

        
        /// <summary>
        /// Returns a login queue message as a string, if there is one.
        /// </summary>
        /// <param name="keyPrefix">Usually your build Id. Added in case providers would want to charge as per number of queries</param>
        public async Task<string> CheckLoginQueueMessage (string keyPrefix = null)
        {
            
            Logs.LogStatic(this, BackendSDKLogLevel.System, $"Checking login queue messages.");
            var response = await loginQueue.GetMessage(BuildId);
            if (response == null)
            {
                return null;
            }

            return response.Response;
        }
        
        /// <summary>
        /// Add a request cancellationToken to the list of ongoing requests
        /// </summary>
        public void AddCancellationToken(CancellationTokenSource cancellationTokenSource)
        {
            this.ongoingRequests.Add(cancellationTokenSource);
        }

        /// <summary>
        /// Remove a request cancellationToken from the list of ongoing requests
        /// </summary>
        public void RemoveCancellationToken(CancellationTokenSource cancellationTokenSource)
        {
            this.ongoingRequests.Remove(cancellationTokenSource);
        }

        /// <summary>
        /// Cancel all ongoing requests
        /// </summary>
        public void CancelOngoingRequests()
        {
            var requestList = new List<CancellationTokenSource>(this.ongoingRequests);
            foreach (var cancellationTokenSource in requestList)
            {
                cancellationTokenSource.Cancel();
                this.RemoveCancellationToken(cancellationTokenSource);
            }
        }


        /// <summary>
        /// Enable or disable offline mode.
        /// </summary>
        /// <param name="offline">True to enable offline mode, false to disable it.</param>
        public void SetOffline(bool offline)
        {
            if (offline == true)
            {
                SetSteamTicket(null);
                SetAccessToken(null);
                SetAuthHeader(null);
            }

            isOffline = offline;
            
            CancelOngoingRequests();
        }

        /// <summary>
        /// Check if the SDK is in offline mode.
        /// </summary>
        /// <returns>True if the SDK is in offline mode, false otherwise.</returns>
        public bool IsOffline()
        {
            return isOffline;
        }

        /// <summary>
        /// Check if the SDK is in online mode.
        /// </summary>
        /// <returns>True if the SDK is in online mode, false otherwise.</returns>
        public bool IsOnline()
        {
            return !isOffline;
        }


        /// <summary>
        /// Get the offline backend interface for interacting with offline resources.
        /// </summary>
        /// <returns>The offline backend interface.</returns>
        public IOfflineCapableBackend GetOfflineBackend()
        {
            return new MoonOfflineBackendSDK(this, this.store);
        }

        /// <summary>
        /// The plugins of type <typeparamref name="T"/> that the game handed in.
        /// </summary>
        public IEnumerable<T> GetPluginsOfType<T>() => plugins.OfType<T>();

        /// <summary>
        /// Shows the error screen for a bad response.
        /// </summary>
        public void ShowErrorScreen(string body) => OnErrorScreen?.Invoke(body);

        /// <summary>
        /// The HTTP client that the SDK sends its requests through.
        /// </summary>
        public ITalreZaHttpClient GetHttpClient() => client;

        public async Task<IAccount<object>> GetAccount(string id) => await accounts.GetAccount<object>(id);

        public async Task<ICharacter<object>> GetCharacter(string id) => await characters.GetCharacter(id);

        public async Task<IRealm<object>> GetRealm(string id) => await realms.GetRealm(id);

        public async Task<IList<IRealmBackup<object>>> ListRealmBackups(string realmId, int? slotNumber = null) => await realms.ListRealmBackups(realmId, slotNumber);

        public Task<IRealmBackup<TInfo>> ConvertRealmToRealmBackup<TInfo>(IRealm<TInfo> realm, int slotNumber) => Task.FromResult<IRealmBackup<TInfo>>(RealmBackup<TInfo>.FromRealm(realm, slotNumber));

        public Task<IRealm<TInfo>> ConvertRealmBackupToRealm<TInfo>(IRealmBackup<TInfo> backup) => Task.FromResult<IRealm<TInfo>>(Realm<TInfo>.FromRealmBackup(backup));

        /// <summary>
        /// Warn if something is wrong with tokens
        /// </summary>
        public void CheckOfflineStatusAndTokens(HttpMethod method, string endpoint)
        {
        }

        /// <summary>
        /// Clone the instance for a new token. If offline, also preload the offline client with data.
        /// </summary>
        public DalvaTec CloneForNewToken(string newToken)
        {
            var clone = new DalvaTec
            {
                AuthHeaderToken = newToken,
                store = this.store,
                userPropertiesStore = this.userPropertiesStore,
                isOffline = this.isOffline,
            };
            
            if (isOffline)
            {
                clone.SetAuthHeader(this.AuthHeaderToken);
                clone.SetBuildId(this.BuildId);
            }
            else
            {
                clone.client = this.client;
                clone.SetBuildId(this.BuildId);
            }
            
            clone.defaultExpiresIn = this.defaultExpiresIn;
            clone.baseUrl = this.baseUrl;
            clone.gatekeeperBaseUrl = this.gatekeeperBaseUrl;
            clone.loginQueueBaseUrl = this.loginQueueBaseUrl;
            clone.loginQueueCdnBaseUrl = this.loginQueueCdnBaseUrl;
            clone.twitchDropsEntitlementsBaseUrl = this.twitchDropsEntitlementsBaseUrl;
            clone.authBaseUrl = this.authBaseUrl;
            clone.version = this.version;
            clone.developerModeEnabled = this.developerModeEnabled;

            clone.ServerFlags = this.ServerFlags;

            clone.Construct();
            clone.hasGottenLoginQueueData = true;

            return clone;
        }
        
        /// <summary>
        /// Get Config flags for different build (buildConfig).
        /// </summary>
        public async Task GetConfigFlags()
        {
            var result = await this.configs.GetFlags(ConfigId);

            if (result?.Data == null)
            {
                return;
            }

            this.ServerFlags = new ServerFlags(result.Data);
        }
    }
}
