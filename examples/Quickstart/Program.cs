// Quickstart: what a game does with TalreZa. Start the backend stand-in first:
//   dotnet run --project stubs/Backend --urls http://127.0.0.1:5080
// then run: dotnet run --project examples/Quickstart [backend URL]
using TalreZa;
using TalreZa.Models;

var url = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/";
var sdk = new DalvaTec { baseUrl = url };
sdk.SetBuildId("quickstart");

var account = await sdk.accounts.UpsertAccount<object>(new Account<object> { id = "player-1", name = "Ann" });
Console.WriteLine($"Account {account.id}: {account.name}");

var character = await sdk.characters.UpsertCharacter<object>(new Character<object> { accountId = account.id, realmId = "realm-1", name = "Ranger" });
Console.WriteLine($"Character {character.id}: {character.name}");

var characters = await sdk.accounts.GetAccountCharacters(account.id);
Console.WriteLine($"{account.name} has {characters.Count} character(s)");

var log = await sdk.logs.CreateGameplayLogs("Quickstart played a level");
Console.WriteLine($"Logged {log.events.Count()} event(s)");

sdk.SetOffline(true);
var offline = sdk.GetOfflineBackend();
var saved = await offline.UpsertAccount<object>(new Account<object> { id = account.id, name = "Ann (offline)" });
Console.WriteLine($"Stored offline: {(await offline.GetAccount(saved.id)).name}");

sdk.SetOffline(false);
Console.WriteLine($"Synced back: {await offline.SyncToBackend()}");
