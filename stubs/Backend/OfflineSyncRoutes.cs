using System.Text.Json.Nodes;

namespace Backend;

/// <summary>
/// The offline SDK's sync: it posts the keys and revisions it holds, and hears back which keys the backend holds, with the backend's revision.
/// </summary>
public static class OfflineSyncRoutes
{
    // Indexed by the SDK's ObjectType: Account, Character, Realm, RealmBackup.
    private static readonly string[] TableNames = { "accounts", "characters", "realms", "backups" };

    public static void Map(WebApplication app, Store store)
    {
        app.MapPost("/2/game/sync/keys", async (HttpRequest request) =>
        {
            var items = new JsonArray();
            foreach (var sent in (await Reply.Body(request)).AsArray())
            {
                var type = sent["Type"].GetValue<int>();
                var id = sent["ObjectId"]?.ToString();
                var key = type == 3 ? $"{id}_{sent["SlotNumber"]}" : id;
                var localRev = sent["Rev"].GetValue<int>();
                var held = store.Table(TableNames[type]).TryGetValue(key, out var record);
                var rev = held ? record["revision"]?.GetValue<int>() ?? 0 : localRev;
                items.Add(new JsonObject
                {
                    ["Type"] = type,
                    ["ObjectId"] = id,
                    ["SlotNumber"] = sent["SlotNumber"]?.DeepClone(),
                    ["Rev"] = rev,
                    ["LocalRev"] = localRev,
                    ["IsConflicts"] = held,
                });
            }
            return Results.Json(new JsonObject { ["SyncItems"] = items });
        });
    }
}
