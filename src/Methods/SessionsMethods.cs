using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TalreZa.Api.Exceptions;
using TalreZa.Logic.Contexts;
using TalreZa.Methods.Opts;
using System.Runtime.InteropServices;
using TalreZa.Api;
using static TalreZa.Methods.Opts.SessionMethodOpts;
using TalreZa.Models;

namespace TalreZa.Methods
{
    public class SessionsMethods : MethodsBase
    {
        public SessionsMethods(DalvaTecBase sdk) : base(sdk) { }

        /// <summary>
        /// Deletes in all realms.
        /// </summary>
        public async Task<ISession<TInfo>> DeleteSession<TInfo>(string realmId) where TInfo : class
        {
            // IncludeAllServers passes a null server id to the lookup. The session found is
            // hydrated by plugins (RawSession is unset) before it is deleted.
            var res = await GetSession<TInfo>(realmId, new SessionOpts(){IncludeAllServers = true});

            if (res == null)
            {
                return null;
            }

            // The delete uses the found id, and the caller gets the session as it was read before
            // the delete.
            await DeleteSession(res.id);

            return res;
        }

        public async Task<ISession<object>> DeleteSession(string id)
        {
            // The store returns the deleted record, and that record is what the handler plugins
            // receive.
            var sessionRet = await Instance.DataStore.DeleteSession(id);

            var session = Session.DeserializeFromData<Session<object>>(sessionRet);

            //If we don't have an expiration in the future we return early, this isn't a real session to send info for.
            if (session.expires < DateTime.Now)
                return session;
            
            var plugins = Instance.GetPluginsOfType<ISessionHandlerPlugin>();
            
            foreach (var plugin in plugins)
            {
                await plugin.OnSessionDelete(session);
            }

            return session;
        }
        
        /// <summary>
        /// Gets auth sessions matching the given options.
        /// </summary>
        /// <param name="opts">The options to use when retrieving sessions</param>
        /// <returns>a list of sessions</returns>
        /// <exception cref="Exception"></exception>
        public async Task<IList<ISession<TInfo>>> GetSessions<TInfo>([Optional] SessionListOpts opts) where TInfo : class
        {
            opts ??= new SessionListOpts();
            // A null GameId defaults to the game's id. If both are null, the realm lookup and the
            // session search get an empty string.
            opts.GameId ??= GameId;
            
            var realm = await Instance.AdminMethods.GetRealm(opts.GameId ?? "");

            // An unknown realm throws before any session is read.
            if (realm == null)
            {
                throw new Exception($"Realm not found with ID: {opts.GameId}");
            }
            
            var sessionDatas = await Instance.DataStore.FindManySessions(opts.GameId ?? "");
            
            // Expired sessions are dropped before deserializing. Sessions of the looked-up realm
            // itself are dropped unless IncludeAppRealmSessions is set.
            var sessions = sessionDatas.Where(session => session.expires > DateTime.Now).Select(Session.DeserializeFromData<Session<TInfo>>).Where(session => opts.IncludeAppRealmSessions || session.realmId != realm.id).ToArray();
            
            var plugins = Instance.GetPluginsOfType<ISessionPlugin>();

            var hydratedSessions = new List<ISession<TInfo>>();
            
            foreach (var session in sessions)
            {
                ISession<TInfo> hydratedSession = session;

                foreach (var plugin in plugins)
                {
                    // Plugins run in order, each on the previous plugin's result.
                    hydratedSession = await plugin.HydrateSession(hydratedSession);
                }
                
                hydratedSessions.Add(hydratedSession);
            }
            
            return hydratedSessions;
        }

        /// <summary>
        /// Gets auth sessions matching the given options.
        /// </summary>
        /// <param name="opts">The options to use when retrieving sessions</param>
        /// <returns>a list of sessions</returns>
        public async Task<IList<ISession<object>>> GetSessions([Optional] SessionListOpts opts)
        {
            return await GetSessions<object>(opts);
        }
        
        /// <summary>
        /// Gets an auth session siloed to the realm provided.
        /// </summary>
        /// <param name="realmId">The realmId that we are requesting sessions for</param>
        /// <param name="opts">Options of which realm and server to request sessions from, defaults to game server</param>
        /// <returns>Returns a session.</returns>
        public async Task<ISession<TInfo>> GetSession<TInfo>(string realmId, [Optional] SessionOpts opts) where TInfo : class
        {
            opts ??= new SessionOpts();
            
            // An explicit ServerId is kept as is; only a null one is worked out below.
            var serverId = opts.ServerId;

            //If we are requesting a specific realm, or all servers, we don't need to bother figuring out the serverId.
            if (!opts.IncludeAllServers && opts.RealmId == null)
            {
                if (serverId == null)
                {
                    //If the incoming session is a realm that uses nested authentication, we should use app ID.
                    var incomingRealm = await Instance.AdminMethods.GetRealm(realmId);
                    // When isServer is false or null, the realm's appId is used. A missing realm,
                    // or isServer true, falls back to GameId.
                    if (incomingRealm != null && incomingRealm.settings.isServer != true)
                    {
                        serverId = incomingRealm.appId;
                    }
                    else
                    {
                        serverId = GameId;
                    }
                }
            }
            
            var realm = await Instance.AdminMethods.GetRealm(realmId);
            // IncludeAllServers sends a null server id whatever ServerId holds.
            var session = await Instance.DataStore.FindOneSession(realmId, opts.IncludeAllServers == true ? null : serverId);

            if (session == null)
            {
                return null;
            }
            
            ISession<TInfo> sessionData = Session.DeserializeFromData<Session<TInfo>>(session);
            var plugins = Instance.GetPluginsOfType<ISessionPlugin>();
            
            // RawSession true skips the plugins unless ApplyChildPlugins is also true. Null counts
            // as false for both.
            if (opts.RawSession != true || opts.ApplyChildPlugins == true)
            {
                foreach (var plugin in plugins)
                {
                    // Without ApplyChildPlugins, plugins hydrate only a session whose realmId
                    // matches the looked-up realm. If the realm is missing, realm?.id is null, so
                    // only a session with a null realmId matches.
                    if (opts.ApplyChildPlugins != true && sessionData.realmId != realm?.id)
                    {
                        continue;
                    }
                    
                    // Each plugin receives the previous plugin's output, so plugin order matters.
                    sessionData = await plugin.HydrateSession(sessionData);
                }
            }

            return sessionData;
        }

        /// <summary>
        /// Gets an auth session siloed to the realm provided.
        /// </summary>
        /// <param name="realmId">The realmId that we are requesting sessions for</param>
        /// <param name="opts">Options of which realm and server to request sessions from, defaults to game server</param>
        /// <returns>Returns a session.</returns>
        public async Task<ISession<object>> GetSession(string realmId, [Optional] SessionOpts opts)
        {
            return await GetSession<object>(realmId, opts);
        }

        /// <summary>
        /// Registers an account session.
        /// </summary>
        /// <param name="session">Session object to create</param>
        /// <param name="accountId">Account Id to which this object will be attached</param>
        /// <param name="expiresIn">A number in seconds until this session will expire</param>
        /// <returns>A session object</returns>
        public async Task<ISession<TInfo>> RegisterSession<TInfo>(ISession<TInfo> session, string accountId, int? expiresIn)
        {
            var account = await Instance.DataStore.FindOneAccount(accountId);
            IApp<object> app;
            IRealm<object> realm;
            
            if (account == null)
            {
                throw new AccountNotFoundException();
            }

            // Scopes other than App, Static and Nested reach CreateSession with their ids
            // unchanged.
            switch (session.applyTo)
            {
                //Default behavior, sessions are stored in both the parent and child - parent in game realm server, child in app server.
                case SessionScope.App:
                    // We need to check the realm is different from the With Realm, to ensure we don't create a session for the same realm twice.
                    app = await Instance.DataStore.FindOneApp(session.appId);
                    if (session.realmId != app.realm.id)
                    {
                        // The copy is built before the session is rescoped below, so it starts
                        // from the incoming ids.
                        var appSession = new Session<TInfo>(session);
                        appSession.applyTo = SessionScope.Static;
                        appSession.realmId = app.realm.id;

                        // The copy goes through UpdateSession rather than CreateSession, so no
                        // ISessionHandlerPlugin sees it. A null expiresIn falls back to 60 here,
                        // not 60000.
                        await UpdateSession(appSession, expiresIn);
                    }

                    session.applyTo = SessionScope.Static;
                    // This must run before appId is overwritten on the next line, because the
                    // realm id becomes the incoming appId.
                    session.realmId = session.appId;       
                    session.appId = TalreZaConstants.TalreZaAppId;
                    
                    break;
                //Only parent, sessions are stored in the game realm server.
                case SessionScope.Static:
                    // Both ids become the game's id, whatever the caller set.
                    session.appId = GameId;
                    session.realmId = GameId;
                    break;
                
                //Only child, session are stored in the app realm server.
                case SessionScope.Nested:
                    realm = await Instance.DataStore.FindOneRealm(session.realmId);
                    // appId comes from the stored realm, and realmId stays as given.
                    session.appId = realm.appId;
                    break;
            }
            
            return await CreateSession(session, expiresIn);
        }
        
        /// <summary>
        /// Registers an account session.
        /// </summary>
        /// <param name="session">session data</param>
        /// <param name="accountId">account Id to link this session to</param>
        /// <exception cref="AccountNotFoundException">Account must exist</exception>
        public async Task<ISession<TInfo>> RegisterSession<TInfo>(Session<TInfo> session, string accountId)
        {
            // The session's own expiresIn is used. When it is null, the stored session gets
            // CreateSession's 60000 and any app copy gets UpdateSession's 60.
            return await RegisterSession(session, accountId, session.expiresIn);
        }

        /// <summary>
        /// Creates a new session passed directly from the game.
        /// </summary>
        /// <param name="session">Session object to create</param>
        /// <param name="expiresIn">A number in seconds until this session will expire</param>
        /// <returns>A session object</returns>
        public async Task<ISession<TInfo>> CreateSession<TInfo>(ISession<TInfo> session, int? expiresIn) 
        {
            // A null expiresIn becomes 60000 here, while UpdateSession falls back to 60.
            var newSession = new Session(session, expiresIn ?? 60000).SerializeToData();

            var returned = await Instance.DataStore.CreateSession(newSession);
            
            var data = Session.DeserializeFromData<Session<TInfo>>(returned);
            
            var plugins = Instance.GetPluginsOfType<ISessionHandlerPlugin>();

            foreach (var plugin in plugins)
            {
                // Each handler may replace the session, and the last handler's result is returned.
                data = await plugin.OnSessionCreate(data);
            }
            
            return data;
        }

        /// <summary>
        /// Creates a new session passed directly from the game.
        /// </summary>
        /// <param name="session">Session object to create</param>
        /// <param name="expiresIn">A number in seconds until this session will expire</param>
        /// <returns>A session object</returns>
        public async Task<ISession<object>> CreateSession(ISession session, int? expiresIn) 
        {
            return await CreateSession<object>(session, expiresIn);
        }
        
        /// <summary>
        /// Creates a new session passed directly from the game.
        /// </summary>
        /// <param name="session">Session object to create</param>
        /// <returns>A session object</returns>
        public async Task<ISession<TInfo>> CreateSession<TInfo>(ISession<TInfo> session) 
        {
            return await CreateSession(session, 60000);
        }
        
        /// <summary>
        /// Creates a new session passed directly from the game.
        /// </summary>
        /// <param name="session">Session object to create</param>
        /// <returns>A session object</returns>
        public async Task<ISession<object>> CreateSession(ISession session) 
        {
            // The cast throws InvalidCastException when session does not also implement
            // ISession<object>.
            return await CreateSession((ISession<object>)session, 60000);
        }

        /// <summary>
        /// Updates a session passed directly from the game.
        /// </summary>
        /// <param name="session">Session object to save</param>
        /// <param name="expiresIn">A number in seconds until this session will expire</param>
        /// <returns>A session object</returns>
        public async Task<ISession<TInfo>> UpdateSession<TInfo>(ISession<TInfo> session, int? expiresIn)
        {
            // A null expiresIn becomes 60 here, unlike CreateSession's 60000.
            var newSession = new Session(session, expiresIn ?? 60).SerializeToData();

            // The batch update gets a single session keyed by its realmId, and the first result is
            // the updated one. No handler plugins run on update.
            var returned = (await Instance.DataStore.UpdateManySessions(session.realmId, new[] {newSession}))[0];

            return Session.DeserializeFromData<Session<TInfo>>(returned);
        }
        
        /// <summary>
        /// Updates a session passed directly from the game.
        /// </summary>
        /// <param name="session">Session object to save</param>
        /// <returns>A session object</returns>
        public async Task<ISession<TInfo>> UpdateSession<TInfo>(ISession<TInfo> session)
        {
            return await UpdateSession(session, session.expiresIn);
        }
        
        /// <summary>
        /// Attempts to update as many of the sessions provided as it can, and returns a list of ints that indicates which sessions were not updated.
        /// Each int in the returned list is an index of the affected sessions list.
        /// </summary>
        /// <param name="sessionPings">The sessions to update</param>
        /// <returns>List of ints for failed updates</returns>
        public async Task<SessionPingsResult> PingSessions(IPingSessionsInput sessionPings)
        {
            // Failed indexes are positions in sessionPings.realmIds.
            var failed = await Instance.DataStore.PingSessions(sessionPings.realmIds, sessionPings.expiresIn, sessionPings.serverId);
            
            return new SessionPingsResult(){failedIndexes = failed};
        }
        
        /// <summary>
        /// Attempts to update as many of the sessions provided as it can, and returns a list of ints that indicates which sessions were not updated.
        /// Each int in the returned list is an index of the affected sessions list.
        /// </summary>
        /// <param name="realmIds">The realm ids of the sessions to update</param>
        /// <param name="serverId">The server the sessions belong to</param>
        /// <param name="expiresIn">A number in seconds until the sessions will expire</param>
        /// <returns>List of ints for failed updates</returns>
        public async Task<SessionPingsResult> PingSessions(IEnumerable<string> realmIds, string serverId, int expiresIn)
        {
            return await PingSessions(new PingSessionsInput(realmIds, serverId, expiresIn));
        }

        /// <summary>
        /// Updates a session passed directly from the game.
        /// </summary>
        /// <param name="session">Session object to save</param>
        /// <param name="expiresIn">A number in seconds until this session will expire</param>
        /// <returns>A session object</returns>
        [Obsolete("This method will be removed in a future update, please use the `UpdateSession` or `CreateSession` methods instead.")]
        public async Task<ISession<TInfo>> UpsertSession<TInfo>(ISession<TInfo> session, int? expiresIn)
        {
            // Sessions are read by realm and then matched by id. An expired session with the same
            // id counts as absent, so a new one is created.
            var accountSessionsUnformatted = await Instance.DataStore.FindManySessions(session.realmId);

            // Only take sessions that aren't expired.
            var accountSessionData = accountSessionsUnformatted
                .Select(Session.DeserializeFromData<Session<TInfo>>)
                .Where(sess => sess.expires > DateTime.Now)
                .ToArray();

            var matchingSession = accountSessionData.FirstOrDefault(sess => sess.id == session.id);
            
            if (matchingSession != null)
            {
                return await UpdateSession(session, expiresIn);
            }
            
            return await CreateSession(session, expiresIn);
        }
        
        /// <summary>
        /// Updates a session passed directly from the game.
        /// </summary>
        /// <param name="session">Session object to save</param>
        /// <returns>A session object</returns>
        [Obsolete("This method will be removed in a future update, please use the `UpdateSession` method instead.")]
        public async Task<ISession<TInfo>> UpsertSession<TInfo>(ISession<TInfo> session)
        {
            return await UpsertSession(session, session.expiresIn);
        }
    }
}
