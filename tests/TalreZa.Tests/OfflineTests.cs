using System.Text.Json.Nodes;
using TalreZa.Models;
using Xunit;

namespace TalreZa.Tests;

[Collection("backend")]
public class OfflineTests
{
    private readonly BackendFixture backend;

    public OfflineTests(BackendFixture backend)
    {
        this.backend = backend;
    }

    private static string NewId() => Guid.NewGuid().ToString();

    /// <summary>
    /// A game's sync delegate: it notes what the offline backend reports.
    /// </summary>
    private class SyncReport : IBackendSyncDelegate
    {
        /// <summary>
        /// Set by OnCompletion; stays false when a sync ends early.
        /// </summary>
        public bool Completed;
        /// <summary>
        /// Null until OnSyncFailure runs, then the code it received.
        /// </summary>
        public int? Failure;
        /// <summary>
        /// Replaced on each OnConflict call and null if that never ran; one report is reused across
        /// several syncs in a test.
        /// </summary>
        public List<ConflictInfo<object>> Conflicts;

        /// <summary>
        /// Callbacks the tests don't check are left empty.
        /// </summary>
        public void ResolveConflicts<T>(List<ConflictInfo<T>> conflicts) { }
        public void ReportProgress(float progress, string message) { }
        public void ReportSuccess<T>(string message, ConflictInfo<T> conflict) { }
        public Task OnCompletion(IOfflineCapableBackend backend) { Completed = true; return Task.CompletedTask; }
        public Task OnSyncFailure(IOfflineCapableBackend backend, int code) { Failure = code; return Task.CompletedTask; }
        public Task OnConflict(IOfflineCapableBackend backend, List<ConflictInfo<object>> conflicts) { Conflicts = conflicts; return Task.CompletedTask; }
    }

    [Fact]
    public async Task AccountsLiveInTheOfflineStore()
    {
        var offline = backend.NewSdk().GetOfflineBackend();
        // Creation assigns an id, revision 1 and a creation time.
        var created = await offline.CreateAccount(new Account { name = "ann" });
        Assert.False(string.IsNullOrEmpty(created.id));
        Assert.Equal(1, created.revision);
        Assert.NotNull(created.createdAt);

        created.name = "anna";
        await offline.UpsertAccount(created);
        var got = await offline.GetAccount(created.id);
        Assert.Equal(("anna", 2), (got.name, got.revision));
        // UpdateAccount belongs to the concrete MoonOfflineBackendSDK type, hence the cast; it too
        // raises the revision.
        await ((MoonOfflineBackendSDK)offline).UpdateAccount(created);
        Assert.Equal(3, (await offline.GetAccount(created.id)).revision);

        // A record kept for a rainy day keeps the revision it came with.
        var kept = await offline.StoreAccountForRainyDay(new Account { id = NewId(), name = "kept", revision = 7, updatedAt = "then" });
        Assert.Equal(7, (await offline.GetAccount(kept.id)).revision);
        // Exactly these two ids are listed, so each new SDK's offline store starts empty.
        Assert.Equal(new[] { created.id, kept.id }.OrderBy(i => i), (await offline.GetAccounts()).Select(a => a.id).OrderBy(i => i));

        var newId = NewId();
        // The record moves to the new id with its data, and the old id is no longer listed.
        var renamed = await offline.UpdateAccountIdAndKey(kept.id, newId);
        Assert.Equal((newId, "kept"), (renamed.id, renamed.name));
        Assert.Equal(new[] { created.id, newId }.OrderBy(i => i), (await offline.GetAccounts()).Select(a => a.id).OrderBy(i => i));

        Assert.True(await offline.DeleteAccount(newId));
        // A second delete finds nothing and returns false.
        Assert.False(await offline.DeleteAccount(newId));
    }

    [Fact]
    public async Task CharactersLiveInTheOfflineStore()
    {
        var offline = backend.NewSdk().GetOfflineBackend();
        var created = await offline.CreateCharacter(new Character<object> { accountId = "a", realmId = "r", name = "hero" });
        Assert.Equal(("hero", 1), ((await offline.GetCharacter(created.id)).name, created.revision));

        created.name = "hero II";
        await offline.UpsertCharacter(created);
        // The upsert and then the update take the revision from 1 to 3.
        await ((MoonOfflineBackendSDK)offline).UpdateCharacter(created);
        var got = await offline.GetCharacter(created.id);
        Assert.Equal(("hero II", 3), (got.name, got.revision));

        var kept = await offline.StoreCharacterForRainyDay(new Character<object> { id = NewId(), name = "kept", revision = 4, updatedAt = "then" });
        Assert.Equal(4, (await offline.GetCharacter(kept.id)).revision);
        // The list holds only the created character and the kept one.
        Assert.Equal(2, (await offline.GetCharacters()).Count);

        Assert.True(await offline.DeleteCharacter(kept.id));
        Assert.Single(await offline.GetCharacters());
    }

    [Fact]
    public async Task RealmsAndTheirBackupsLiveInTheOfflineStore()
    {
        var offline = backend.NewSdk().GetOfflineBackend();
        var realm = await offline.CreateRealm(new Realm<object> { accountId = "a", name = "first" });
        Assert.Equal(("first", 1), ((await offline.GetRealm(realm.id)).name, realm.revision));
        var other = await offline.StoreRealmForRainyDay(new Realm<object> { id = NewId(), name = "other", revision = 6, updatedAt = "then" });
        Assert.Equal(6, (await offline.GetRealm(other.id)).revision);

        // Slot 1 holds the realm under the name first; slot 2, taken after the rename, holds
        // second.
        await offline.SnapshotRealmBackup(realm.id, 1);
        realm.name = "second";
        await offline.UpsertRealm(realm);
        await offline.SnapshotRealmBackup(realm.id, 2);
        // A backup of the other realm, which must not appear in this realm's list.
        await offline.SnapshotRealmBackup(other.id, 1);
        await ((MoonOfflineBackendSDK)offline).UpdateRealm(realm);
        // The upsert took the revision to 2 and the update to 3.
        Assert.Equal(3, (await offline.GetRealm(realm.id)).revision);
        Assert.Equal(2, (await offline.GetRealms()).Count);

        // Backups are listed per realm, all slots or one.
        Assert.Equal(new[] { 1, 2 }, (await offline.ListRealmBackups(realm.id)).Select(b => b.slot).OrderBy(s => s));
        // The slot argument narrows the list to that one slot, and a backup carries the realm's id
        // and data.
        var slot2 = Assert.Single(await offline.ListRealmBackups(realm.id, 2));
        Assert.Equal((realm.id, "second"), (slot2.id, slot2.name));

        // Restoring writes the slot's copy back as the realm and returns it.
        var restored = await offline.RestoreRealmBackup(realm.id, 1);
        Assert.Equal("first", restored.name);
        Assert.Equal("first", (await offline.GetRealm(realm.id)).name);
    }

    [Fact]
    public async Task GuidsAndConfigs()
    {
        var offline = backend.NewSdk().GetOfflineBackend();
        // GenerateGuid yields a string that Guid.TryParse accepts.
        Assert.True(Guid.TryParse(offline.GenerateGuid(), out _));
        var error = await Assert.ThrowsAsync<MoonException>(() => offline.GetConfig("any"));
        Assert.Contains("not yet implemented in offline storage", error.Message);
    }

    [Fact]
    public async Task SyncRefreshesHeldRecordsAndReportsConflicts()
    {
        var sdk = backend.NewSdk();
        sdk.baseUrl = backend.Url.TrimEnd('/');
        var offline = sdk.GetOfflineBackend();
        var report = new SyncReport();
        // With nothing held locally, the sync returns false and never reports completion.
        Assert.False(await offline.SyncToBackend(report));
        Assert.False(report.Completed);

        var accounts = backend.StandIn.Store.Table("accounts");
        // Seeds the backend's copy of an account at the given revision.
        JsonObject Held(string id, string name, int revision) => accounts[id] = new JsonObject { ["id"] = id, ["name"] = name, ["revision"] = revision, ["updatedAt"] = "now" };
        string same = NewId(), edited = NewId();
        Held(same, "from backend", 4);
        // The local copy has the same revision 4 but older data.
        await offline.StoreAccountForRainyDay(new Account { id = same, name = "stale", revision = 4, updatedAt = "then" });
        // A record that exists only locally; it causes no conflict.
        await offline.CreateAccount(new Account { name = "local only" });

        // A held record at the same revision is refreshed from the backend, its revision kept.
        Assert.True(await offline.SyncToBackend(report));
        Assert.True(report.Completed);
        Assert.Null(report.Failure);
        Assert.Null(report.Conflicts);
        var refreshed = await offline.GetAccount(same);
        Assert.Equal(("from backend", 4), (refreshed.name, refreshed.revision));

        // The game edited a record offline while the backend's copy moved on.
        Held(edited, "backend side", 5);
        // The local copy is stored at revision 3 and the upsert takes it to 4, while the backend
        // holds 5.
        var local = await offline.StoreAccountForRainyDay(new Account { id = edited, name = "local side", revision = 3, updatedAt = "then" });
        await offline.UpsertAccount(local);

        // Backups of a realm whose id is a prefix of another's are its own.
        var realm = await offline.CreateRealm(new Realm<object> { name = "isle" });
        // A realm whose id begins with the first realm's id.
        var north = await offline.StoreRealmForRainyDay(new Realm<object> { id = realm.id + "-north", name = "isle north" });
        await offline.SnapshotRealmBackup(realm.id, 1);
        await offline.SnapshotRealmBackup(north.id, 1);
        Assert.Equal("isle", Assert.Single(await offline.ListRealmBackups(realm.id)).name);
        // The backend's backup of slot 1 is at revision 9.
        backend.StandIn.Store.Table("backups")[$"{realm.id}_1"] = new JsonObject { ["id"] = realm.id, ["slot"] = 1, ["revision"] = 9 };

        Assert.True(await offline.SyncToBackend(report));
        // One conflict for the edited account and one for the backup.
        Assert.Equal(2, report.Conflicts.Count);
        var conflict = Assert.Single(report.Conflicts, c => c.ObjectType == ObjectType.Account);
        // RevisionA is the local side, which the upsert took to 4.
        Assert.Equal((edited, 4), (conflict.ObjectId, conflict.RevisionA));
        // A conflict leaves the local record untouched until the game resolves it.
        Assert.Equal("local side", (await offline.GetAccount(edited)).name);
        var backupConflict = Assert.Single(report.Conflicts, c => c.ObjectType == ObjectType.RealmBackup);
        // For the backup, RevisionA is the local 1 and RevisionB the backend's 9.
        Assert.Equal((realm.id, 1, 9), (backupConflict.ObjectId, backupConflict.RevisionA, backupConflict.RevisionB));

        // The game keeps the local side of the backup and the backend's side of the account.
        await offline.UpsertAfterResolution(backupConflict);
        Assert.Equal("isle", Assert.Single(await offline.ListRealmBackups(realm.id, 1)).name);
        await offline.UpsertAfterResolution(conflict);
        Assert.Equal("backend side", (await offline.GetAccount(edited)).name);
    }

    [Fact]
    public async Task SyncThatFailsReturnsFalseAndReportsTheFailure()
    {
        // Answers 503 with an error body.
        var client = new FakeClient { Status = System.Net.HttpStatusCode.ServiceUnavailable, Body = "{\"errors\":[{\"message\":\"down\"}]}" };
        var unreachable = backend.NewSdk();
        // A base URL where nothing is expected to answer, so the connection itself fails.
        unreachable.baseUrl = "http://127.0.0.1:9/";
        // Each case uses its own SDK and offline store and adds one local account so there is
        // something to sync; it expects false and failure code -1.
        async Task Fails(DalvaTec sdk)
        {
            var offline = sdk.GetOfflineBackend();
            await offline.CreateAccount(new Account { name = "ann" });
            var report = new SyncReport();
            Assert.False(await offline.SyncToBackend(report));
            Assert.Equal(-1, report.Failure);
        }

        // An error status, an answer that isn't JSON, and no backend at all.
        await Fails(new DalvaTec(client, new OfflineKeyValueStore()) { baseUrl = "http://backend.test/" });
        // Second case: a 200 answer whose body is HTML rather than JSON.
        client.Status = System.Net.HttpStatusCode.OK;
        client.Body = "<html></html>";
        await Fails(new DalvaTec(client, new OfflineKeyValueStore()) { baseUrl = "http://backend.test/" });
        await Fails(unreachable);
    }
}
