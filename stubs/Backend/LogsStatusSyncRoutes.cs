/*
 * Keeps logs, synced inventory items and drops entitlements in in-memory store tables for the
 * routes below.
 */
using System.Text.Json.Nodes;

namespace Backend;

/// <summary>
/// Gameplay logs, the status and sync lambdas, the login queue's data per build,
/// and Twitch's drops entitlements API (an outside server the SDK calls by its own URL field).
/// </summary>
public static class LogsStatusSyncRoutes
{
    public static void Map(WebApplication app, Store store)
    {
        var logs = store.Table("gameplay_logs");
        var inventory = store.Table("inventory");
        var drops = store.Table("twitch_entitlements");

        // Each post is stored as one log; the logs come back as one log of all their events.
        app.MapPost("/logs/gameplay", async (HttpRequest request) =>
        {
            var log = (await Reply.Body(request)).AsObject();
            log["id"] = Reply.NewId();
            log["createdAt"] = Reply.Now();
            logs[log["id"].ToString()] = log;
            return Reply.Data(log);
        });

        app.MapGet("/logs/gameplay", () => Reply.Data(new JsonObject
        {
            ["events"] = new JsonArray(logs.Values.OrderBy(l => l["createdAt"].ToString()).SelectMany(l => l["events"].AsArray()).Select(e => e.DeepClone()).ToArray())
        }));

        app.MapGet("/lambda/moon_status", (string mode) => mode == "test_503"
            ? Reply.Error(503, "Service unavailable (test mode).", "ServiceUnavailable")
            : Lambda(new JsonArray(store.Table("status").GetOrAdd("moon_status", _ => new JsonObject
            {
                ["apiVersion"] = typeof(StandIn).Assembly.GetName().Version.ToString(),
                ["packageVersion"] = typeof(StandIn).Assembly.GetName().Version.ToString(),
                ["gitCommit"] = "",
                ["databaseStatus"] = 1,
                ["snapshotS3Status"] = 1,
            }).DeepClone())));

        // An item the stand-in holds at a higher revision than the one sent wins; otherwise the sent item is kept.
        app.MapPost("/lambda/moon_sync", async (HttpRequest request) =>
        {
            var body = (await Reply.Body(request)).AsObject();
            var items = new JsonArray();
            foreach (var item in body["items"].AsArray())
            {
                var id = item["id"].ToString();
                if (!inventory.TryGetValue(id, out var held) || Revision(held) <= Revision(item))
                    inventory[id] = held = item.DeepClone().AsObject();
                items.Add(held.DeepClone());
            }
            return body.ContainsKey("types")
                ? Lambda(new JsonArray(new JsonObject { ["items"] = items, ["types"] = body["types"]?.DeepClone() }))
                : Lambda(items);
        });

        app.MapGet("/queue/{keyPrefix}", (string keyPrefix) =>
            store.Table("login_queue").TryGetValue(keyPrefix, out var queue) ? Reply.Data(queue) : Reply.Data());

        // Pagination is always an empty object, even when first cuts the list short, unlike
        // Twitch, which returns a cursor while more entitlements remain.
        app.MapGet("/entitlements/drops", (HttpRequest request, int first, string game_id, string fulfillment_status) =>
            !FromTwitchClient(request) ? TwitchUnauthorized() : Results.Json(new JsonObject
            {
                ["data"] = new JsonArray(drops.Values
                    .Where(e => e["game_id"]?.ToString() == game_id)
                    .Where(e => fulfillment_status == null || e["fulfillment_status"]?.ToString() == fulfillment_status)
                    .Take(first).Select(e => e.DeepClone()).ToArray()),
                ["pagination"] = new JsonObject(),
            }));

        app.MapMethods("/entitlements/drops", new[] { "PATCH" }, async (HttpRequest request) =>
        {
            if (!FromTwitchClient(request)) return TwitchUnauthorized();
            var body = await Reply.Body(request);
            var ids = body["entitlement_ids"].AsArray().Select(id => id.ToString()).ToList();
            foreach (var id in ids.Where(drops.ContainsKey))
            {
                drops[id]["fulfillment_status"] = body["fulfillment_status"].ToString();
                drops[id]["last_updated"] = Reply.Now();
            }
            // Only SUCCESS and NOT_FOUND are reported here; Twitch can also report INVALID_ID,
            // UNAUTHORIZED or UPDATE_FAILED.
            var groups = ids.GroupBy(id => drops.ContainsKey(id) ? "SUCCESS" : "NOT_FOUND").Select(g =>
                (JsonNode)new JsonObject { ["status"] = g.Key, ["ids"] = new JsonArray(g.Select(id => (JsonNode)id).ToArray()) });
            return Results.Json(new JsonObject { ["data"] = new JsonArray(groups.ToArray()) });
        });
    }

    /// <summary>
    /// A lambda's answer: one response whose body is the JSON text of <paramref name="body"/>.
    /// </summary>
    private static IResult Lambda(JsonNode body) => Reply.Data(new JsonObject { ["body"] = body.ToJsonString() });

    private static int Revision(JsonNode item) => (int?)item["revision"] ?? 0;

    /// <summary>
    /// Any Bearer token with a non-empty Client-Id passes, unlike Twitch, which checks the token
    /// and client against its own records.
    /// </summary>
    private static bool FromTwitchClient(HttpRequest request) =>
        request.Headers.Authorization.ToString().StartsWith("Bearer ") && !string.IsNullOrEmpty(request.Headers["Client-Id"]);

    private static IResult TwitchUnauthorized() =>
        Results.Json(new JsonObject { ["error"] = "Unauthorized", ["status"] = 401, ["message"] = "Missing bearer token or Client-Id." }, statusCode: 401);
}
