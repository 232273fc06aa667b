using System.Text.Json.Nodes;

namespace Backend;

/// <summary>
/// Configs (table "configs"; nothing found is an empty answer) and the gatekeeper's endpoints
/// per environment id (table "gatekeeper": { "endpoints": { queue, queueCdn, rest, wss } }).
/// </summary>
public static class ConfigsGatekeeperRoutes
{
    public static void Map(WebApplication app, Store store)
    {
        var configs = store.Table("configs");
        var gatekeeper = store.Table("gatekeeper");

        app.MapPost("/api/configs/getOne", async (HttpRequest request) =>
            configs.TryGetValue((string)(await Reply.Body(request))["id"] ?? "", out var config) ? Reply.Data(config) : Reply.Data());

        app.MapPost("/api/configs/getAll", () => Reply.Data(configs.Values));

        app.MapPost("/api/configs/upsert", async (HttpRequest request) =>
        {
            var upserted = new List<JsonNode>();
            foreach (var node in (await Reply.Body(request))["configs"].AsArray())
            {
                var config = node.DeepClone().AsObject();
                var id = (string)config["id"] ?? Reply.NewId();
                config["id"] = id;
                config["createdAt"] = configs.TryGetValue(id, out var old) ? (string)old["createdAt"] : Reply.Now();
                config["updatedAt"] = Reply.Now();
                configs[id] = config;
                upserted.Add(config);
            }
            return Reply.Data(upserted);
        });

        app.MapPost("/api/configs/delete", async (HttpRequest request) =>
        {
            var deleted = new List<JsonNode>();
            foreach (var id in (await Reply.Body(request))["ids"].AsArray())
            {
                if (configs.TryRemove((string)id ?? "", out var config)) deleted.Add(config);
            }
            return Reply.Data(deleted);
        });

        app.MapPost("/api/gatekeeper/getEndpoints", async (HttpRequest request) =>
        {
            var body = await Reply.Body(request);
            var environmentId = (string)body["options"]?["EnvironmentOverride"] ?? (string)body["environmentId"];
            return gatekeeper.TryGetValue(environmentId ?? "", out var endpoints)
                ? Reply.Data(endpoints)
                : Reply.Error(404, $"No endpoints for environment {environmentId}.", "NotFound");
        });
    }
}
