using System.Text.Json.Nodes;
using Newtonsoft.Json.Linq;
using TalreZa.Client;
using TalreZa.Exceptions;
using TalreZa.Models;
using Xunit;

namespace TalreZa.Tests;

[Collection("backend")]
public class LogsStatusSyncTests
{
    private readonly BackendFixture backend;

    public LogsStatusSyncTests(BackendFixture backend)
    {
        this.backend = backend;
    }

    /// <summary>
    /// A new GUID per call keeps records from different tests apart in the shared store.
    /// </summary>
    private static string Id() => Guid.NewGuid().ToString();

    /// <summary>
    /// The stored posts (one per request) whose events carry <paramref name="marker"/>.
    /// </summary>
    private int PostsWith(string marker) =>
        backend.StandIn.Store.Table("gameplay_logs").Values.Count(l => l["events"].AsArray().Any(e => e["message"].ToString().Contains(marker)));

    [Fact]
    public async Task GameplayLogsAreStoredAndReadBack()
    {
        var sdk = backend.NewSdk();
        var first = Id();
        var second = Id();

        // The string-array overload sends one event per string, and they come back in input order.
        var created = await sdk.logs.CreateGameplayLogs(new[] { first, second });
        // The cast to object selects the overload that serializes the value as JSON into a single
        // event message, which the assertion parses back.
        var fromObject = await sdk.logs.CreateGameplayLogs((object)new { marker = first });

        Assert.Equal(new[] { first, second }, created.ToLogEvents().Select(e => e.message));
        Assert.Equal(first, (string)JObject.Parse(Assert.Single(fromObject.ToLogEvents()).message)["marker"]);
        // The read-back list may hold other tests' events, so only containment is checked.
        var all = (await sdk.logs.GetGameplayLogs()).ToLogEvents().Select(e => e.message).ToList();
        Assert.Contains(first, all);
        Assert.Contains(second, all);
    }

    [Fact]
    public async Task LogsOver128KbAreRefusedBeforeSending()
    {
        var sdk = backend.NewSdk();
        var marker = Id();
        // Each event is over 70,000 characters, about 140,000 in total, which is past the 128 KB
        // limit.
        var events = new[] { marker + new string('a', 70000), marker + new string('b', 70000) };

        await Assert.ThrowsAsync<InvalidLogEventSize>(() => sdk.logs.CreateGameplayLogs(events));
        // No stored post carries the marker, so the size check threw before any request was sent.
        Assert.Equal(0, PostsWith(marker));
    }

    [Fact]
    public async Task LogsOver200KbGoOutInBatchesAndComeBackAsOneLog()
    {
        var sdk = backend.NewSdk();
        var marker = Id();
        // 80,000 characters (under 128 KB) but 240,000 UTF-8 bytes (over one 200 KB batch).
        var events = new[] { marker + new string('€', 40000), "", marker + new string('€', 40000) };

        // Each non-empty event alone is about 120,000 bytes, so the two cannot share one batch and
        // go out as separate posts.
        var log = await sdk.logs.CreateGameplayLogs(events);

        Assert.Equal(2, PostsWith(marker));
        // The returned log joins the batches back into one, and the empty middle event is not
        // among its messages.
        Assert.Equal(new[] { events[0], events[2] }, log.ToLogEvents().Select(e => e.message));
    }

    [Fact]
    public async Task StatusReportsTheBackendsStateAndTheTestModeAnswers503()
    {
        var sdk = backend.NewSdk();
        var commit = Id();
        // The test expects GetStatus to return exactly the fields seeded in this row.
        backend.StandIn.Store.Table("status")["moon_status"] = new JsonObject
        {
            ["apiVersion"] = "2.3", ["packageVersion"] = "2.3.1", ["gitCommit"] = commit, ["databaseStatus"] = 1, ["snapshotS3Status"] = 0,
        };

        var status = await sdk.status.GetStatus();

        Assert.Equal(("2.3", "2.3.1", commit, 1, 0), (status.apiVersion, status.packageVersion, status.gitCommit, status.databaseStatus, status.snapshotS3Status));
        // Get503 is expected to fail as ServiceUnavailableException.
        await Assert.ThrowsAsync<ServiceUnavailableException>(() => sdk.status.Get503());
    }

    [Fact]
    public async Task SyncKeepsTheHigherRevisionOfEachItem()
    {
        var sdk = backend.NewSdk();
        string held = Id(), fresh = Id();
        // The backend holds this item at revision 5 with hp 9.
        backend.StandIn.Store.Table("inventory")[held] = new JsonObject { ["id"] = held, ["revision"] = 5, ["info"] = new JsonObject { ["hp"] = 9 } };

        // The client sends the held item at revision 2 and a new item at revision 1. The backend
        // copy wins for the first and the client's for the second, giving (held, 5, 9) and (fresh,
        // 1, 3).
        var typed = await sdk.sync.SyncItems<Dictionary<string, int>>(new SyncList
        {
            items = new object[] { new { id = held, revision = 2, info = new { hp = 1 } }, new { id = fresh, revision = 1, info = new { hp = 3 } } },
        });
        // Sending the new item again at revision 2, above the stored 1, lets the client copy win
        // with hp 4; the types map comes back keyed by item id.
        var untyped = await sdk.sync.SyncItems(new SyncList
        {
            items = new object[] { new { id = fresh, revision = 2, info = new { hp = 4 } } },
            types = new Dictionary<string, string> { [fresh] = "sword" },
        });

        // The generic overload yields items that cast to InventoryItem of the requested info type,
        // while the untyped overload yields JObject items.
        var items = typed.items.Cast<InventoryItem<Dictionary<string, int>>>().ToList();
        Assert.Equal(new[] { (held, 5, 9), (fresh, 1, 3) }, items.Select(i => (i.id, i.revision, i.info["hp"])));
        var item = (JObject)Assert.Single(untyped.items);
        Assert.Equal((2, 4), ((int)item["revision"], (int)item["info"]["hp"]));
        Assert.Equal("sword", (string)((JObject)untyped.types)[fresh]);
    }

    [Fact]
    public async Task TwitchDropsAreFilteredByTheSetPropertiesAndUpdatedById()
    {
        var sdk = backend.NewSdk();
        string game = Id(), claimed = Id(), fulfilled = Id(), ofDefaultGame = Id(), missing = Id();
        var drops = backend.StandIn.Store.Table("twitch_entitlements");
        drops[claimed] = new JsonObject { ["id"] = claimed, ["game_id"] = game, ["fulfillment_status"] = "CLAIMED" };
        drops[fulfilled] = new JsonObject { ["id"] = fulfilled, ["game_id"] = game, ["fulfillment_status"] = "FULFILLED" };
        // A drop under a different game id, which the test expects in the result when no filter
        // properties are set.
        drops[ofDefaultGame] = new JsonObject { ["id"] = ofDefaultGame, ["game_id"] = "987123848", ["fulfillment_status"] = "CLAIMED" };

        var byDefault = await sdk.twitch.GetTwitchEntitlements("token", "client");
        // gameId and fulfillmentStatus are properties on the twitch methods object, and every
        // later call reads them.
        sdk.twitch.gameId = game;
        sdk.twitch.fulfillmentStatus = "CLAIMED";
        var toFulfil = await sdk.twitch.GetTwitchEntitlements("token", "client");
        // Results come back per id in request order: the claimed drop reports SUCCESS and the id
        // absent from the store reports NOT_FOUND.
        var updated = await sdk.twitch.UpdateTwitchEntitlements("token", "client", new List<string> { claimed, missing }, "FULFILLED");
        sdk.twitch.fulfillmentStatus = "FULFILLED";
        // After the update, the FULFILLED filter finds both the newly fulfilled drop and the one
        // already fulfilled; order is ignored.
        var nowFulfilled = await sdk.twitch.GetTwitchEntitlements("token", "client");
        // first caps the page size, here at a single drop.
        sdk.twitch.first = 1;
        var firstOnly = await sdk.twitch.GetTwitchEntitlements("token", "client");

        Assert.Contains(byDefault.data, e => e.id == ofDefaultGame);
        Assert.Equal(claimed, Assert.Single(toFulfil.data).id);
        Assert.Equal(new[] { ("SUCCESS", claimed), ("NOT_FOUND", missing) }, updated.Select(r => (r.status, Assert.Single(r.ids))));
        Assert.Equal(new[] { claimed, fulfilled }.Order(), nowFulfilled.data.Select(e => e.id).Order());
        Assert.Single(firstOnly.data);
    }

    [Fact]
    public async Task LoginQueueMessageIsTheOneSetForTheBuildOrNull()
    {
        var sdk = backend.NewSdk();
        var build = Id();
        // An active queue entry keyed by the build id.
        backend.StandIn.Store.Table("login_queue")[build] = new JsonObject { ["isActive"] = true, ["queueMessage"] = "Queue is long" };
        sdk.SetBuildId(build);
        var other = backend.NewSdk();
        other.SetBuildId(Id());

        Assert.Equal("Queue is long", await sdk.CheckLoginQueueMessage());
        // A build with no entry gets null rather than an error.
        Assert.Null(await other.CheckLoginQueueMessage());
    }
}
