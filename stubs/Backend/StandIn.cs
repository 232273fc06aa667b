using System.Collections.Concurrent;
using System.Text.Json.Nodes;

namespace Backend;

/// <summary>
/// The stand-in backend: its web app and the in-memory tables behind it.
/// </summary>
public class StandIn
{
    public WebApplication App;
    public Store Store;

    public static StandIn Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.ClearProviders();
        var app = builder.Build();
        var store = new Store();
        AccountsRoutes.Map(app, store);
        CharactersRealmsRoutes.Map(app, store);
        ConfigsGatekeeperRoutes.Map(app, store);
        NewsQueryDataRoutes.Map(app, store);
        SessionsRoutes.Map(app, store);
        LogsStatusSyncRoutes.Map(app, store);
        AuthRoutes.Map(app, store);
        OfflineSyncRoutes.Map(app, store);
        AssetsRoutes.Map(app, store);
        return new StandIn { App = app, Store = store };
    }
}

/// <summary>
/// In-memory tables of JSON records, keyed by id, named as the SDK's Tables names them
/// (accounts, characters, realms, backups, sessions, apps, configs, news, ...).
/// </summary>
public class Store
{
    private readonly ConcurrentDictionary<string, ConcurrentDictionary<string, JsonObject>> tables = new();

    public ConcurrentDictionary<string, JsonObject> Table(string name) => tables.GetOrAdd(name, _ => new());
}

/// <summary>
/// The answers in the shape the SDK reads: {"data":[...]} and {"errors":[{"message","type"}]}.
/// </summary>
public static class Reply
{
    public static IResult Data(IEnumerable<JsonNode> items) =>
        Results.Json(new JsonObject { ["data"] = new JsonArray(items.Select(item => item?.DeepClone()).ToArray()) });

    public static IResult Data(params JsonNode[] items) => Data((IEnumerable<JsonNode>)items);

    public static IResult Error(int status, string message, string type) =>
        Results.Json(new JsonObject { ["errors"] = new JsonArray(new JsonObject { ["message"] = message, ["type"] = type }) }, statusCode: status);

    public static async Task<JsonNode> Body(HttpRequest request) =>
        request.ContentLength == 0 ? null : await JsonNode.ParseAsync(request.Body);

    public static string NewId() => Guid.NewGuid().ToString();

    public static string Now() => DateTime.UtcNow.ToString("o");
}
