using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using TalreZa.Methods;
using TalreZa.Models;

namespace TalreZa.Api
{
    /// <summary>
    /// Sessions, accounts, apps and realms as the backend holds them.
    /// </summary>
    public class DataStore : MethodsBase
    {
        /// <summary>
        /// All requests go through the inherited Request of the SDK instance given here.
        /// </summary>
        public DataStore(DalvaTecBase sdk) : base(sdk) { }

        /// <summary>
        /// The account with this ID, or null.
        /// </summary>
        public async Task<IAccount<object>> FindOneAccount(string accountId) => await FindOne<Account<object>>(Tables.ACCOUNTS, accountId);

        /// <summary>
        /// The app with this ID, or null.
        /// </summary>
        public async Task<IApp<object>> FindOneApp(string appId) => await FindOne<App<object>>(Tables.APPS, appId);

        /// <summary>
        /// The realm with this ID, or null.
        /// </summary>
        public async Task<IRealm<object>> FindOneRealm(string realmId) => await FindOne<Realm<object>>(Tables.REALMS, realmId);

        /// <summary>
        /// The session of the realm on the server, or of any server when <paramref name="serverId"/> is null; null when there is none.
        /// </summary>
        public Task<Session> FindOneSession(string realmId, string serverId) =>
            Request<Session>(HttpMethod.Get, $"datastore/realms/{Uri.EscapeDataString(realmId)}/sessions" + (serverId == null ? "" : $"?serverId={Uri.EscapeDataString(serverId)}"), null);

        /// <summary>
        /// The sessions of a realm, and those of the realms of an app with this ID.
        /// </summary>
        public async Task<IEnumerable<Session>> FindManySessions(string realmOrGameId) =>
            await Request<Session[]>(HttpMethod.Get, $"datastore/sessions?of={Uri.EscapeDataString(realmOrGameId)}", null);

        /// <summary>
        /// Stores a new session; the backend sets its expiry from its expiresIn.
        /// </summary>
        public Task<Session> CreateSession(JObject session) => Request<Session>(HttpMethod.Post, "datastore/sessions", session);

        /// <summary>
        /// Stores the sessions in the realm, replacing those of the same servers.
        /// </summary>
        public Task<Session[]> UpdateManySessions(string realmId, JObject[] sessions) =>
            Request<Session[]>(HttpMethod.Put, $"datastore/realms/{Uri.EscapeDataString(realmId)}/sessions", sessions);

        /// <summary>
        /// Deletes the session with this ID and returns it.
        /// </summary>
        public Task<Session> DeleteSession(string id) => Request<Session>(HttpMethod.Delete, $"datastore/sessions/{Uri.EscapeDataString(id)}", null);

        /// <summary>
        /// Extends the sessions of the realms on the server by <paramref name="expiresIn"/> seconds; returns the indexes of the realms that have none.
        /// </summary>
        public async Task<List<int>> PingSessions(IEnumerable<string> realmIds, int expiresIn, string serverId)
        {
            // The body carries the realm IDs in the order enumerated, so the returned indexes
            // count positions in realmIds.
            var result = await Request<SessionPingsResult>(HttpMethod.Post, "datastore/sessions/ping", new PingSessionsInput(realmIds, serverId, expiresIn));
            // Example: realmIds r1, r2, r3 with failedIndexes [1] means r2 has no session on this
            // server; an empty list means all three have one.
            return result.failedIndexes;
        }

        /// <summary>
        /// IDs are escaped so a slash or question mark in one stays inside its own path segment
        /// instead of changing the path or starting a query.
        /// </summary>
        private Task<T> FindOne<T>(string table, string id) => Request<T>(HttpMethod.Get, $"datastore/{table}/{Uri.EscapeDataString(id)}", null);
    }
}
