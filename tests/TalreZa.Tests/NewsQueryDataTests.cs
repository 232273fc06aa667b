using System.Text.Json.Nodes;
using TalreZa.Exceptions;
using TalreZa.Methods.Opts;
using TalreZa.Models;
using Xunit;
using static TalreZa.Methods.Opts.NewsMethodOpts;

namespace TalreZa.Tests;

[Collection("backend")]
public class NewsQueryDataTests
{
    /// <summary>
    /// Info payloads passed as the generic type argument, so results deserialize into typed info.
    /// </summary>
    public class NewsInfo { public string body { get; set; } }

    public class Level { public int level { get; set; } }

    private readonly BackendFixture backend;

    public NewsQueryDataTests(BackendFixture backend) { this.backend = backend; }

    [Fact]
    public async Task News_UpsertGetUpdateAndDelete()
    {
        var sdk = backend.NewSdk();
        // Upsert without an id creates the item and returns it with an id assigned by the backend.
        var created = await sdk.news.UpsertNews(new News<NewsInfo> { title = "Patch", priority = 2, isPinned = true, info = new NewsInfo { body = "notes" } });
        var got = await sdk.news.GetNews<NewsInfo>(created.id);
        Assert.Equal(("Patch", 2, true, "notes"), (got.title, got.priority, got.isPinned, got.info.body));

        // Upsert with the existing id updates the item: title and popUpCount change, priority
        // stays at 2 from creation, and revision rises to 2.
        INews untyped = new News { id = created.id, title = "Hotfix", popUpCount = 3 };
        var updated = await sdk.news.UpsertNews(untyped);
        Assert.Equal((created.id, "Hotfix", 3, 2, 2), (updated.id, updated.title, updated.popUpCount, updated.priority, updated.revision));

        // With no argument, UpsertNews creates a new, empty item with its own id.
        var blank = await sdk.news.UpsertNews();
        Assert.NotEqual(created.id, blank.id);

        Assert.Equal("Hotfix", (await sdk.news.DeleteNews(created.id)).title);
        // After deletion, both reading and deleting again raise NotFoundException.
        await Assert.ThrowsAsync<NotFoundException>(() => sdk.news.GetNews(created.id));
        await Assert.ThrowsAsync<NotFoundException>(() => sdk.news.DeleteNews(created.id));
    }

    [Fact]
    public async Task GetNewsList_FiltersSortsAndPages()
    {
        var sdk = backend.NewSdk();
        var ids = new List<string>();
        foreach (var day in new[] { "01", "03", "02" })
        {
            // The three items are created out of order, as days 01, 03 and 02.
            ids.Add((await sdk.news.UpsertNews(new News<object> { publishDate = $"9999-01-{day}", title = day })).id);
        }

        // Sorted descending by date, the items run 03, 02, 01; skip 1 and limit 1 leave 02.
        var page = await sdk.news.GetNewsList(new NewsListOpts { sortDirection = "desc", skip = 1, limit = 1 });
        Assert.Equal("02", Assert.Single(page).title);
        // An id filter returns only that item.
        var byId = await sdk.news.GetNewsList(new NewsListOpts { id = ids[0] });
        Assert.Equal("01", Assert.Single(byId).title);
    }

    [Fact]
    public async Task SelectQuery_FiltersOrdersAndPages()
    {
        var sdk = backend.NewSdk();
        var owner = Guid.NewGuid().ToString();
        var characters = backend.StandIn.Store.Table("characters");
        foreach (var (name, level) in new[] { ("b", 2), ("a", 1), ("c", 3) })
        {
            var id = Guid.NewGuid().ToString();
            characters[id] = new JsonObject { ["id"] = id, ["accountId"] = owner, ["name"] = name, ["info"] = new JsonObject { ["level"] = level } };
        }

        // Ordered by name descending, the owner's rows run c, b, a; offset 1 and limit 1 leave b.
        var page = await sdk.query.SelectQuery(new SelectQueryOpts { table = "characters", where = $"accountId = {owner}", orderBy = "name", orderType = "desc", offset = 1, limit = 1 });
        Assert.Equal("b", Assert.Single(page).name);
        // Without orderType the order is ascending, so the typed info levels read 1, 2, 3.
        var typed = await sdk.query.SelectQuery<Level>(new SelectQueryOpts { table = "characters", where = $"accountId = {owner}", orderBy = "name" });
        Assert.Equal(new[] { 1, 2, 3 }, typed.Select(item => item.info.level));
    }

    [Fact]
    public async Task DataDeletes_ReturnWhetherTheBackendDeleted()
    {
        var sdk = backend.NewSdk();
        var store = backend.StandIn.Store;
        var id = Guid.NewGuid().ToString();
        foreach (var table in new[] { "apps", "characters", "configs", "pvp_sessions", "realms" })
        {
            store.Table(table)[id] = new JsonObject { ["id"] = id };
        }
        // The session is keyed by a random GUID and points at the id through realmId;
        // DeleteSession(id) is expected to find it by that field.
        store.Table("sessions")[Guid.NewGuid().ToString()] = new JsonObject { ["realmId"] = id };

        // Method groups that share one signature, each called twice with the same id.
        var deletes = new Func<string, Task<bool>>[] { sdk.data.DeleteApp, sdk.data.DeleteCharacter, sdk.data.DeleteConfig, sdk.data.DeletePvpSession, sdk.data.DeleteRealm, sdk.data.DeleteSession };
        foreach (var delete in deletes)
        {
            Assert.True(await delete(id));
            Assert.False(await delete(id));
        }
    }

    [Fact]
    public async Task DeleteAccount_CascadeRemovesTheAccountsCharactersAndRealms()
    {
        var sdk = backend.NewSdk();
        var store = backend.StandIn.Store;
        // Seeds an account plus one character and one realm that it owns, and returns the account
        // id.
        string Seed()
        {
            var accountId = Guid.NewGuid().ToString();
            store.Table("accounts")[accountId] = new JsonObject { ["id"] = accountId };
            foreach (var table in new[] { "characters", "realms" })
            {
                store.Table(table)[Guid.NewGuid().ToString()] = new JsonObject { ["accountId"] = accountId };
            }
            return accountId;
        }
        // Counts the character and realm rows owned by an account.
        int Owned(string accountId) => new[] { "characters", "realms" }.Sum(table => store.Table(table).Values.Count(row => row["accountId"]?.ToString() == accountId));
        var kept = Seed();
        var cascaded = Seed();

        // Without cascade only the account row is removed, and its two owned rows stay.
        Assert.True(await sdk.data.DeleteAccount(kept));
        Assert.True(await sdk.data.DeleteAccount(cascaded, cascade: true));
        // The cascaded account is gone, so deleting it again returns false.
        Assert.False(await sdk.data.DeleteAccount(cascaded));
        Assert.Equal((2, 0), (Owned(kept), Owned(cascaded)));
    }
}
