using System.Text.Json.Nodes;
using TalreZa.Models;
using TalreZa.Methods.Opts;
using Xunit;

namespace TalreZa.Tests;

/// <summary>
/// Typed info for Character&lt;Hero&gt; and Realm&lt;Hero&gt;; level is a property here, unlike the
/// field in the accounts tests.
/// </summary>
public class Hero
{
    public int level { get; set; }
}

[Collection("backend")]
public class CharactersRealmsTests
{
    private readonly BackendFixture backend;

    public CharactersRealmsTests(BackendFixture backend)
    {
        this.backend = backend;
    }

    private static string NewId() => Guid.NewGuid().ToString();

    /// <summary>
    /// Every character gets the fixed accountId "a1" and realmId "r1", so tests can check them
    /// without storing ids.
    /// </summary>
    private static Character<Hero> Hero(string name, int level) => new() { accountId = "a1", realmId = "r1", name = name, info = new Hero { level = level } };

    /// <summary>
    /// Sets both flags, since the tests expect info only when detailed and info_all come together;
    /// a plain get returns null info.
    /// </summary>
    private static CharacterMethodOpts.CharacterOpts Detailed => new() { detailed = true, info_all = true };

    [Fact]
    public async Task UpsertCreatesThenUpdatesTheCharacter()
    {
        var sdk = backend.NewSdk();
        var created = await sdk.characters.CreateCharacter(Hero("Ana", 1));
        Assert.False(string.IsNullOrEmpty(created.id));
        Assert.Equal("Ana", created.name);

        created.name = "Ana II";
        var updated = await sdk.characters.UpdateCharacter(created);
        Assert.Equal(created.id, updated.id);
        // The level is changed on the returned copy and saved by UpsertCharacter; the Detailed
        // read then proves both the rename and the level stuck.
        updated.info.level = 5;
        await sdk.characters.UpsertCharacter(updated);

        var read = await sdk.characters.GetCharacter<Hero>(created.id, Detailed);
        Assert.Equal("Ana II", read.name);
        Assert.Equal(5, read.info.level);
    }

    [Fact]
    public async Task GetCharacterReturnsInfoOnlyWhenDetailedWithInfoAllAndNullWhenUnknown()
    {
        var sdk = backend.NewSdk();
        var created = await sdk.characters.CreateCharacter(Hero("Bo", 3));

        var detailed = await sdk.characters.GetCharacter<Hero>(created.id, Detailed);
        Assert.Equal(3, detailed.info.level);
        Assert.Equal("r1", detailed.realmId);

        var simple = await sdk.characters.GetCharacter<Hero>(created.id);
        Assert.Equal("Bo", simple.name);
        Assert.Null(simple.info);

        // An unknown id gives null rather than an exception, unlike accounts and configs.
        Assert.Null(await sdk.characters.GetCharacter(NewId()));
    }

    [Fact]
    public async Task AdminListExcludesDisabledAndIsDetailedWhenAsked()
    {
        var sdk = backend.NewSdk();
        var active = await sdk.characters.CreateCharacter(Hero("Cy", 7));
        var disabledId = NewId();
        // Written straight into the table, with no accountId or info, so only the disabled flag
        // tells it apart.
        backend.StandIn.Store.Table("characters")[disabledId] = new JsonObject { ["id"] = disabledId, ["name"] = "Old", ["disabled"] = true };

        var opts = new CharacterMethodOpts.CharacterAdminOnlyOpts { disabled = true, exclude_disabled = true, detailed = true };
        var list = await sdk.characters.GetCharacters_AdminOnly<Hero>(opts);
        // With exclude_disabled and detailed, the active character carries info and the disabled
        // one is absent. Without options, the disabled one is listed and info is null.
        Assert.Equal(7, list.Single(c => c.id == active.id).info.level);
        Assert.DoesNotContain(list, c => c.id == disabledId);

        var all = await sdk.characters.GetCharacters_AdminOnly<Hero>();
        Assert.Contains(all, c => c.id == disabledId);
        Assert.Null(all.Single(c => c.id == active.id).info);
    }

    [Fact]
    public async Task DisableCharacterDropsItFromTheListWithoutDisabled()
    {
        var sdk = backend.NewSdk();
        var created = await sdk.characters.CreateCharacter(Hero("Di", 2));

        var disabled = await sdk.characters.DisableCharacter(created.id);
        Assert.Equal(created.id, disabled.id);

        var opts = new CharacterMethodOpts.CharacterAdminOnlyOpts { exclude_disabled = true };
        // A character disabled through the SDK is expected to drop out of a list that uses only
        // exclude_disabled.
        Assert.DoesNotContain(await sdk.characters.GetCharacters_AdminOnly(opts), c => c.id == created.id);
    }

    [Fact]
    public async Task DeleteCharacterReturnsAndRemovesIt()
    {
        var sdk = backend.NewSdk();
        var created = await sdk.characters.CreateCharacter(Hero("Ed", 4));

        var deleted = await sdk.characters.DeleteCharacter(created.id);
        Assert.Equal("Ed", deleted.name);
        // After the delete, which returns the removed record, a read gives null.
        Assert.Null(await sdk.characters.GetCharacter(created.id));
    }

    [Fact]
    public async Task SdkHandsOnToAccountsAndCharacters()
    {
        var sdk = backend.NewSdk();
        var character = await sdk.characters.CreateCharacter(Hero("Fi", 1));
        // DalvaTec's own GetCharacter and GetAccount are expected to return the same records as
        // the sub-clients and the store.
        Assert.Equal("Fi", (await sdk.GetCharacter(character.id)).name);

        var accountId = NewId();
        backend.StandIn.Store.Table("accounts")[accountId] = new JsonObject { ["id"] = accountId, ["name"] = "player" };
        Assert.Equal("player", (await sdk.GetAccount(accountId)).name);
    }

    [Fact]
    public async Task GetRealmReturnsItAsStoredOrNull()
    {
        var sdk = backend.NewSdk();
        var realmId = NewId();
        // The nested settings object checks that sub-objects map onto typed realm settings.
        backend.StandIn.Store.Table("realms")[realmId] = new JsonObject
        {
            ["id"] = realmId, ["appId"] = "app1", ["name"] = "World", ["settings"] = new JsonObject { ["isServer"] = true },
        };

        var realm = await sdk.GetRealm(realmId);
        Assert.Equal(realmId, realm.id);
        Assert.Equal("app1", realm.appId);
        Assert.True(realm.settings.isServer);
        Assert.Null(await sdk.GetRealm(NewId()));
    }

    [Fact]
    public async Task ListRealmBackupsGivesEverySlotOrTheOneAsked()
    {
        var sdk = backend.NewSdk();
        var realmId = NewId();
        foreach (var slot in new[] { 1, 2 })
        {
            // Both backups share the realm's id and are told apart only by slot; the store key is
            // "{realmId}_{slot}".
            backend.StandIn.Store.Table("backups")[$"{realmId}_{slot}"] = new JsonObject { ["id"] = realmId, ["name"] = $"Save {slot}", ["slot"] = slot };
        }

        var all = await sdk.ListRealmBackups(realmId);
        Assert.Equal(new[] { 1, 2 }, all.Select(b => b.slot));

        var one = Assert.Single(await sdk.ListRealmBackups(realmId, 2));
        Assert.Equal("Save 2", one.name);
        // A slot with no backup gives an empty list, not null.
        Assert.Empty(await sdk.ListRealmBackups(realmId, 3));
    }

    [Fact]
    public async Task RealmAndBackupConvertBothWays()
    {
        var sdk = backend.NewSdk();
        var realm = new Realm<Hero> { id = NewId(), accountId = "a1", name = "World", info = new Hero { level = 9 } };

        // Converting to a backup keeps the id and takes the slot given; converting back restores
        // the name and the typed info.
        var backup = await sdk.ConvertRealmToRealmBackup(realm, 3);
        Assert.Equal(3, backup.slot);
        Assert.Equal(realm.id, backup.id);

        var back = await sdk.ConvertRealmBackupToRealm(backup);
        Assert.Equal("World", back.name);
        Assert.Equal(9, back.info.level);
    }
}
