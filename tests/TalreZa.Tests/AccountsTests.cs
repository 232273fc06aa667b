using System.Text;
using System.Text.Json.Nodes;
using TalreZa.Exceptions;
using TalreZa.Models;
using Xunit;
using static TalreZa.Methods.Opts.AccountMethodOpts;

namespace TalreZa.Tests;

/// <summary>
/// Joins the collection whose fixture starts one backend for all its classes; xUnit runs the tests
/// of one collection one after another, not in parallel.
/// </summary>
[Collection("backend")]
public class AccountsTests
{
    private readonly BackendFixture backend;
    public AccountsTests(BackendFixture backend) { this.backend = backend; }

    /// <summary>
    /// Typed payload for Account&lt;Stats&gt;, used to check that info comes back typed with its
    /// level intact.
    /// </summary>
    public class Stats { public int level; }

    /// <summary>
    /// Fresh GUIDs keep asserts like Assert.Single and Assert.Empty true in a store that other
    /// tests also fill.
    /// </summary>
    private static string NewId() => Guid.NewGuid().ToString();

    [Fact]
    public async Task CreateGetUpdateAndFindAccountByName()
    {
        var sdk = backend.NewSdk();
        var name = NewId();
        var created = await sdk.accounts.CreateAccount(new Account<Stats> { name = name, info = new Stats { level = 3 } });
        Assert.False(string.IsNullOrEmpty(created.id));

        var typed = await sdk.accounts.GetAccount<Stats>(created.id);
        Assert.Equal(3, typed.info.level);

        var renamed = NewId();
        // Data that reads "LoginRequired" is data, not a login-required answer.
        var updated = await sdk.accounts.UpsertAccount(IAccount.Create(created.id, renamed, "LoginRequired", null, null, null, null, null));
        Assert.Equal("LoginRequired", updated.displayName);
        // The upsert is expected to keep the original createdAt rather than stamp a new one.
        Assert.Equal(created.createdAt, updated.createdAt);

        // After the rename, the new name finds exactly this account and the old name finds
        // nothing.
        var byName = await sdk.accounts.GetAccountByName(renamed);
        Assert.Equal(created.id, Assert.Single(byName).id);
        Assert.Empty(await sdk.accounts.GetAccountByName(name));
    }

    [Fact]
    public async Task AdminListFiltersSortsAndTakes()
    {
        var sdk = backend.NewSdk();
        var prefix = NewId();
        var ids = new List<string>();
        // Created in b, a, c order, so only the requested sort can put them in the order asserted
        // below.
        foreach (var suffix in new[] { "b", "a", "c" })
            ids.Add((await sdk.accounts.CreateAccount(new Account { name = prefix + suffix })).id);

        // The prefix matches all three names; sorting them descending gives c, b, a, and Take = 2
        // keeps c and b.
        var found = await sdk.accounts.GetAccounts_AdminOnly(new AccountAdminOnlyOpts { NameOrEmail = prefix, Sort = "name", Direction = "desc", Take = 2 });
        Assert.Equal(new[] { prefix + "c", prefix + "b" }, found.Select(a => a.name));

        // Ids goes as one comma-separated string of the first two ids; both sides are sorted
        // because the result order is not what is tested.
        var byIds = await sdk.accounts.GetAccounts_AdminOnly(new AccountAdminOnlyOpts { Ids = $"{ids[0]},{ids[1]}" });
        Assert.Equal(ids.Take(2).OrderBy(i => i), byIds.Select(a => a.id).OrderBy(i => i));
    }

    [Fact]
    public async Task DeleteAccountAndMissingAccount()
    {
        var sdk = backend.NewSdk();
        var id = (await sdk.accounts.CreateAccount(new Account { name = NewId() })).id;

        await sdk.accounts.DeleteAccount(id);
        // A delete without options leaves the account readable. Only Delete = true removes it, and
        // after that both Get and Delete throw NotFoundException.
        Assert.Equal(id, (await sdk.accounts.GetAccount(id)).id);

        var deleted = await sdk.accounts.DeleteAccount(id, new DeleteAccountOpts { Delete = true });
        Assert.Equal(id, deleted.id);
        await Assert.ThrowsAsync<NotFoundException>(() => sdk.accounts.GetAccount(id));
        await Assert.ThrowsAsync<NotFoundException>(() => sdk.accounts.DeleteAccount(id));
    }

    [Fact]
    public async Task AccountCollectionsFilterByAccount()
    {
        var sdk = backend.NewSdk();
        // Rows go straight into the store's tables. One realm and one character belong to another
        // account, so every filter below must leave them out.
        var store = backend.StandIn.Store;
        string account = NewId(), realm1 = NewId(), realm2 = NewId();
        foreach (var (id, owner, name, status) in new[] { (realm1, account, "Green Hills", "live"), (realm2, account, "Dark Caves", "closed"), (NewId(), NewId(), "Green Hills", "live") })
            store.Table("realms")[id] = new JsonObject { ["id"] = id, ["accountId"] = owner, ["name"] = name, ["status"] = status };
        foreach (var (owner, realm, name) in new[] { (account, realm1, "hero"), (account, realm2, "sage"), (NewId(), realm1, "sage") })
        {
            var id = NewId();
            store.Table("characters")[id] = new JsonObject { ["id"] = id, ["accountId"] = owner, ["realmId"] = realm, ["name"] = name };
        }
        store.Table("realmInvites")[NewId()] = new JsonObject { ["realmId"] = realm1, ["accountId"] = account, ["accepted"] = true };

        // Two of the three characters belong to this account; the foreign "sage" must not be
        // counted.
        Assert.Equal(2, (await sdk.accounts.GetAccountCharacters(account)).Count);
        var inRealm = await sdk.accounts.GetAccountCharacters(account, new AccountCharacterRealmOpts { Realm = realm2 });
        Assert.Equal(realm2, Assert.Single(inRealm).realmId);
        // Two characters are named "sage", but only this account's one, in realm2, may come back.
        var named = await sdk.accounts.GetAccountCharacters(account, new AccountCharacterRealmOpts { name = "sage" });
        Assert.Equal(realm2, Assert.Single(named).realmId);

        Assert.Equal(2, (await sdk.accounts.GetAccountRealms(account)).Count);
        // Like "green" is expected to match "Green Hills" regardless of case, yet not the foreign
        // realm with the same name. Scope "closed" picks by status.
        Assert.Equal(realm1, Assert.Single(await sdk.accounts.GetAccountRealms(account, new AccountCharacterRealmOpts { Like = "green" })).id);
        Assert.Equal(realm2, Assert.Single(await sdk.accounts.GetAccountRealms(account, new AccountCharacterRealmOpts { Scope = "closed" })).id);

        var invite = Assert.Single(await sdk.accounts.GetRealmInvites(account));
        Assert.Equal(realm1, invite.realmId);
        Assert.True(invite.accepted);
    }

    [Fact]
    public async Task ClaimedSteamEntitlementIsFoundByAccountTypeAndPlatformId()
    {
        var sdk = backend.NewSdk();
        string account = NewId(), steamId = NewId();
        // Claiming is expected to give an entitlement of type "steam" that is already activated
        // and carries the platform id.
        var claimed = await sdk.accounts.ClaimSteamEntitlement(account, steamId);
        Assert.Equal((account, "steam", steamId, true), (claimed.accountId, claimed.type, claimed.platformId, claimed.activated));

        Assert.Equal(claimed.id, Assert.Single(await sdk.accounts.GetEntitlements(account)).id);
        Assert.Equal(claimed.id, (await sdk.accounts.GetEntitlementByType(account, "steam")).id);
        // The generic overload answers null, not an exception, for a type the account has no
        // entitlement of.
        Assert.Null(await sdk.accounts.GetEntitlementByType<object>(account, "epic"));
        Assert.Equal(account, (await sdk.accounts.GetEntitlementByPlatformId("steam", steamId)).accountId);
        // One id is known and one is not, so only the claimed entitlement matches; the "epic" type
        // filter leaves none.
        var ids = new List<string> { steamId, NewId() };
        Assert.Equal(claimed.id, Assert.Single(await sdk.accounts.GetEntitlementsByPlatformIds(ids)).id);
        Assert.Equal(claimed.id, Assert.Single(await sdk.accounts.GetEntitlementsByPlatformIds(ids, "steam")).id);
        Assert.Empty(await sdk.accounts.GetEntitlementsByPlatformIds(ids, "epic"));
    }

    [Fact]
    public async Task ValidateSteamEntitlementReadsTheTicket()
    {
        var sdk = backend.NewSdk();
        var steamId = NewId();
        // The ticket is the UTF-8 bytes of the steam id, and the test expects that same text back
        // as steamId with result "OK".
        var response = await sdk.accounts.ValidateSteamEntitlement(NewId(), Encoding.UTF8.GetBytes(steamId));
        Assert.Equal(("OK", steamId), (response.result, response.steamId));
    }
}
