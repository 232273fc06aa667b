/*
 * Exercises the session API of the SDK against a shared backend fixture. Records are written
 * directly into the fixture's tables, then sessions are created, read, listed, updated, pinged and
 * deleted through sdk.sessions. The tests then check the stored rows or the plugin callbacks. A
 * Recorder plugin captures the ids that reach the create, delete and hydrate hooks, so each test
 * can assert which hooks fired and in what order. Stored session rows are keyed as
 * realmId_serverId, which lets tests check that a row exists without going through the API.
 */
using System.Text.Json.Nodes;
using TalreZa.Api.Exceptions;
using TalreZa.Logic.Contexts;
using TalreZa.Models;
using Xunit;
using static TalreZa.Methods.Opts.SessionMethodOpts;

namespace TalreZa.Tests;

/// <summary>
/// Belonging to the "backend" collection makes xUnit run these tests without parallelism against
/// other classes in it and hand them the same BackendFixture instance.
/// </summary>
[Collection("backend")]
public class SessionsTests
{
    private readonly BackendFixture backend;
    public SessionsTests(BackendFixture backend) { this.backend = backend; }

    /// <summary>
    /// Fresh GUIDs keep each test's realms, servers and accounts apart, since the fixture and its
    /// tables are shared across tests.
    /// </summary>
    private static string NewId() => Guid.NewGuid().ToString();

    /// <summary>
    /// Writes the record straight into the named table and copies the key into its id field, so the
    /// key and the record agree.
    /// </summary>
    private void Arrange(string table, string id, JsonObject record)
    {
        record["id"] = id;
        backend.StandIn.Store.Table(table)[id] = record;
    }

    /// <summary>
    /// Looks up the composite key directly; for example, realm "r" on server "s" is checked as
    /// "r_s".
    /// </summary>
    private bool Stored(string realmId, string serverId) => backend.StandIn.Store.Table("sessions").ContainsKey($"{realmId}_{serverId}");

    /// <summary>
    /// The Recorder is added only to this SDK's plugins, so the returned lists hold only hooks
    /// fired by calls on that SDK.
    /// </summary>
    private (DalvaTec, Recorder) NewSdkWithRecorder()
    {
        var sdk = backend.NewSdk();
        var recorder = new Recorder();
        sdk.plugins.Add(recorder);
        return (sdk, recorder);
    }

    /// <summary>
    /// Builds an unsaved session; appId defaults to null and scope to Static, which covers most
    /// tests.
    /// </summary>
    private static Session<object> NewSession(string realmId, string serverId, string appId = null, SessionScope scope = SessionScope.Static) =>
        new Session<object> { realmId = realmId, serverId = serverId, appId = appId, applyTo = scope };

    /// <summary>
    /// Records the session ids handed to the create, delete and hydrate hooks and returns each
    /// session unchanged, so it does not alter the flow it observes.
    /// </summary>
    private class Recorder : ISessionHandlerPlugin, ISessionPlugin
    {
        public List<string> Created = new(), Deleted = new(), Hydrated = new();

        public Task<Session<TInfo>> OnSessionCreate<TInfo>(Session<TInfo> session) { Created.Add(session.id); return Task.FromResult(session); }

        public Task OnSessionDelete(ISession<object> session) { Deleted.Add(session.id); return Task.CompletedTask; }

        public Task<ISession<TInfo>> HydrateSession<TInfo>(ISession<TInfo> session) { Hydrated.Add(session.id); return Task.FromResult(session); }
    }

    [Fact]
    public async Task RegisterSessionStoresByScope()
    {
        var sdk = backend.NewSdk();
        sdk.GameId = NewId();
        string account = NewId(), app = NewId(), appRealm = NewId(), child = NewId(), server = NewId();
        // With no account record yet, registering must fail with AccountNotFoundException.
        await Assert.ThrowsAsync<AccountNotFoundException>(() => sdk.sessions.RegisterSession<object>(NewSession(NewId(), server), NewId(), null));
        Arrange("accounts", account, new JsonObject { ["name"] = "player" });
        // The app's realm id is nested under realm.id and differs from the app id itself.
        Arrange("apps", app, new JsonObject { ["realm"] = new JsonObject { ["id"] = appRealm } });
        Arrange("realms", child, new JsonObject { ["appId"] = app });

        // App scope returns the app id as realmId and the platform's own app id as appId, and rows
        // are stored for the same server under both the app's realm and the app id.
        var appScoped = await sdk.sessions.RegisterSession<object>(NewSession(NewId(), server, app, SessionScope.App), account, null);
        Assert.Equal((app, TalreZaConstants.TalreZaAppId), (appScoped.realmId, appScoped.appId));
        Assert.True(Stored(appRealm, server) && Stored(app, server));

        // Static scope discards the given realm and uses GameId for both realmId and appId.
        var staticScoped = await sdk.sessions.RegisterSession<object>(NewSession(NewId(), server), account, null);
        Assert.Equal((sdk.GameId, sdk.GameId), (staticScoped.realmId, staticScoped.appId));

        // Nested scope keeps the given realm and takes appId from that realm's record, here the
        // app written for child.
        var nested = await sdk.sessions.RegisterSession<object>(NewSession(child, server, scope: SessionScope.Nested), account, null);
        Assert.Equal((child, app), (nested.realmId, nested.appId));
    }

    [Fact]
    public async Task CreateSessionExpiresByDefaultAndTellsPlugins()
    {
        var (sdk, recorder) = NewSdkWithRecorder();

        var created = await sdk.sessions.CreateSession(NewSession(NewId(), NewId()));

        // With no lifetime argument the session expires about 60000 seconds out; the range allows
        // 10 seconds either side for run time.
        Assert.InRange(((Session<object>)created).expires, DateTime.Now.AddSeconds(59990), DateTime.Now.AddSeconds(60010));
        Assert.Equal(new[] { created.id }, recorder.Created);
    }

    [Fact]
    public async Task UpdateSessionReplacesTheStoredSession()
    {
        var sdk = backend.NewSdk();
        // The 5 second lifetime means the later check for expiry past 590 seconds passes only if
        // UpdateSession applied its own 600.
        var session = await sdk.sessions.CreateSession(NewSession(NewId(), NewId()), 5);
        session.info = "updated";

        await sdk.sessions.UpdateSession(session, 600);

        // Reads back with an explicit server, so the stored row is checked rather than the object
        // already in hand.
        var stored = await sdk.sessions.GetSession(session.realmId, new SessionOpts { ServerId = session.serverId });
        Assert.Equal("updated", stored.info?.ToString());
        Assert.True(((Session<object>)stored).expires > DateTime.Now.AddSeconds(590));
    }

    [Fact]
    public async Task UpsertSessionCreatesOnlyWhenNoLiveSessionHasItsId()
    {
        var (sdk, recorder) = NewSdkWithRecorder();

        var session = await sdk.sessions.UpsertSession<object>(NewSession(NewId(), NewId()), 60);
        // The second call passes a session whose id is already live, so only the first call should
        // reach OnSessionCreate.
        await sdk.sessions.UpsertSession(session, 60);

        Assert.Single(recorder.Created);
    }

    [Fact]
    public async Task GetSessionWorksOutTheServerAndHydrates()
    {
        var (sdk, recorder) = NewSdkWithRecorder();
        sdk.GameId = NewId();
        string realm = NewId(), serverRealm = NewId(), app = NewId();
        // A non-server realm with an app resolves to that app as server when no ServerId is given,
        // while the realm flagged isServer resolves to GameId.
        Arrange("realms", realm, new JsonObject { ["appId"] = app, ["settings"] = new JsonObject { ["isServer"] = false } });
        Arrange("realms", serverRealm, new JsonObject { ["settings"] = new JsonObject { ["isServer"] = true } });
        var onApp = await sdk.sessions.CreateSession(NewSession(realm, app));
        var onGame = await sdk.sessions.CreateSession(NewSession(realm, sdk.GameId));
        var onServerRealm = await sdk.sessions.CreateSession(NewSession(serverRealm, sdk.GameId));

        Assert.Equal(onApp.id, (await sdk.sessions.GetSession(realm)).id);
        Assert.Equal(onServerRealm.id, (await sdk.sessions.GetSession(serverRealm)).id);
        // RawSession fetches the GameId session of the non-server realm without hydrating it,
        // which is why onGame is absent from recorder.Hydrated.
        Assert.Equal(onGame.id, (await sdk.sessions.GetSession(realm, new SessionOpts { ServerId = sdk.GameId, RawSession = true })).id);
        Assert.Equal(new[] { onApp.id, onServerRealm.id }, recorder.Hydrated);
        // A realm with no record falls back to GameId as server.
        var noRealmRecord = await sdk.sessions.CreateSession(NewSession(NewId(), sdk.GameId));
        Assert.Equal(noRealmRecord.id, (await sdk.sessions.GetSession(noRealmRecord.realmId)).id);
        // An unknown realm with no sessions yields null even when every server is searched.
        Assert.Null(await sdk.sessions.GetSession(NewId(), new SessionOpts { IncludeAllServers = true }));
    }

    [Fact]
    public async Task GetSessionsListsLiveSessionsOfTheGame()
    {
        var sdk = backend.NewSdk();
        sdk.GameId = NewId();
        // The game needs a realm record; listing for an unknown GameId throws "Realm not found",
        // as the last assertion shows.
        Arrange("realms", sdk.GameId, new JsonObject());
        var child = await sdk.sessions.CreateSession(NewSession(NewId(), NewId(), sdk.GameId));
        var appRealm = await sdk.sessions.CreateSession(NewSession(sdk.GameId, NewId(), sdk.GameId));
        // A zero-second lifetime makes this session already expired, so it must be absent from
        // both lists.
        await sdk.sessions.CreateSession(NewSession(NewId(), NewId(), sdk.GameId), 0);

        // By default, sessions whose realm is the game's own realm are left out, leaving only
        // child.
        Assert.Equal(new[] { child.id }, (await sdk.sessions.GetSessions()).Select(s => s.id));
        var all = await sdk.sessions.GetSessions(new SessionListOpts { IncludeAppRealmSessions = true });
        // Listing order is not asserted, so both sides are sorted before comparing.
        Assert.Equal(new[] { appRealm.id, child.id }.Order(), all.Select(s => s.id).Order());
        var unknown = await Assert.ThrowsAsync<Exception>(() => sdk.sessions.GetSessions(new SessionListOpts { GameId = NewId() }));
        Assert.StartsWith("Realm not found", unknown.Message);
    }

    [Fact]
    public async Task DeleteSessionRemovesItAndTellsPlugins()
    {
        var (sdk, recorder) = NewSdkWithRecorder();
        var byId = await sdk.sessions.CreateSession(NewSession(NewId(), NewId()));
        string realm = NewId();
        Arrange("realms", realm, new JsonObject());
        // byRealm is deleted by realm id, and a realm record is written only for it; byId is
        // deleted by session id.
        var byRealm = await sdk.sessions.CreateSession(NewSession(realm, NewId()));

        Assert.Equal(byId.id, (await sdk.sessions.DeleteSession(byId.id)).id);
        Assert.Equal(byRealm.id, (await sdk.sessions.DeleteSession<object>(byRealm.realmId)).id);

        Assert.False(Stored(byId.realmId, byId.serverId) || Stored(byRealm.realmId, byRealm.serverId));
        // Delete hooks fire in the order of the calls.
        Assert.Equal(new[] { byId.id, byRealm.id }, recorder.Deleted);
    }

    [Fact]
    public async Task PingSessionsExtendsThemAndReturnsFailedIndexes()
    {
        var sdk = backend.NewSdk();
        string server = NewId();
        var first = await sdk.sessions.CreateSession(NewSession(NewId(), server), 5);
        var second = await sdk.sessions.CreateSession(NewSession(NewId(), server), 5);

        // The middle realm has no session on this server, so only index 1 is reported failed while
        // the other two are extended.
        var result = await sdk.sessions.PingSessions(new[] { first.realmId, NewId(), second.realmId }, server, 600);

        Assert.Equal(new[] { 1 }, result.failedIndexes);
        var pinged = await sdk.sessions.GetSession(second.realmId, new SessionOpts { ServerId = server });
        // Expiry beyond 590 seconds shows that the 600 second ping replaced the original 5 second
        // lifetime.
        Assert.True(((Session<object>)pinged).expires > DateTime.Now.AddSeconds(590));
    }
}
