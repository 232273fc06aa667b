using System.Text.Json.Nodes;

namespace Backend;

public static class NewsQueryDataRoutes
{
    /// <summary>
    /// The tables of the types that DELETE /buildonline/data removes.
    /// </summary>
    private static readonly Dictionary<string, string> DataTables = new()
    {
        ["account"] = "accounts",
        ["app"] = "apps",
        ["character"] = "characters",
        ["config"] = "configs",
        ["pvpsession"] = "pvp_sessions",
        ["realm"] = "realms",
        ["session"] = "sessions",
    };

    public static void Map(WebApplication app, Store store)
    {
        var news = store.Table("news");

        app.MapPost("/api/GetNewsList", async (HttpRequest request) =>
        {
            var body = await Reply.Body(request);
            var id = (string)body?["id"];
            var items = news.Values.Where(item => id == null || (string)item["id"] == id);
            return Reply.Data(Page(Order(items, "publishDate", body?["sortDirection"]), body?["skip"], body?["limit"]));
        });

        app.MapPost("/api/GetNews", async (HttpRequest request) =>
        {
            var id = (string)(await Reply.Body(request))["id"];
            return news.TryGetValue(id, out var item) ? Reply.Data(item) : NewsNotFound(id);
        });

        app.MapPost("/api/UpsertNews", async (HttpRequest request) =>
        {
            var body = (JsonObject)await Reply.Body(request);
            var id = (string)body["id"] ?? Reply.NewId();
            var item = news.GetOrAdd(id, _ => new JsonObject { ["id"] = id, ["createdAt"] = Reply.Now() });
            foreach (var (key, value) in body)
            {
                if (value != null) item[key] = value.DeepClone();
            }
            item["updatedAt"] = Reply.Now();
            item["revision"] = ((int?)item["revision"] ?? 0) + 1;
            return Reply.Data(item);
        });

        app.MapPost("/api/DeleteNews", async (HttpRequest request) =>
        {
            var id = (string)(await Reply.Body(request))["id"];
            return news.TryRemove(id, out var item) ? Reply.Data(item) : NewsNotFound(id);
        });

        // where: "field = value"; orderType: "asc" or "desc"
        app.MapPost("/query", async (HttpRequest request) =>
        {
            var query = await Reply.Body(request);
            IEnumerable<JsonObject> rows = store.Table((string)query["table"]).Values;
            var where = ((string)query["where"])?.Split('=', 2).Select(part => part.Trim()).ToArray();
            if (where != null) rows = rows.Where(row => row[where[0]]?.ToString() == where[1]);
            var orderBy = (string)query["orderBy"];
            if (orderBy != null) rows = Order(rows, orderBy, query["orderType"]);
            return Reply.Data(Page(rows, query["offset"], query["limit"]));
        });

        app.MapDelete("/buildonline/data", async (HttpRequest request) =>
        {
            var body = await Reply.Body(request);
            var type = (string)body["type"];
            var id = (string)body["id"];
            var table = store.Table(DataTables[type]);
            var keys = type == "session"
                ? table.Where(row => row.Value["realmId"]?.ToString() == id).Select(row => row.Key).ToList()
                : new List<string> { id };
            var removed = keys.Select(key => table.TryRemove(key, out var item) ? item : null).Where(item => item != null).ToList();
            if (removed.Count == 0) return Reply.Error(404, $"{type} item with ID {id} not found.", "NotFoundError");
            if (type == "account" && (bool?)body["options"]?["cascade"] == true)
            {
                foreach (var owned in new[] { store.Table("characters"), store.Table("realms") })
                {
                    foreach (var row in owned.Where(row => row.Value["accountId"]?.ToString() == id).ToList()) owned.TryRemove(row.Key, out _);
                }
            }
            return Reply.Data(removed);
        });
    }

    /// <summary>
    /// The rows ordered by a field's text, descending when the direction is "desc".
    /// </summary>
    private static IEnumerable<JsonObject> Order(IEnumerable<JsonObject> rows, string field, JsonNode direction) =>
        string.Equals((string)direction, "desc", StringComparison.OrdinalIgnoreCase)
            ? rows.OrderByDescending(row => row[field]?.ToString(), StringComparer.Ordinal)
            : rows.OrderBy(row => row[field]?.ToString(), StringComparer.Ordinal);

    private static IEnumerable<JsonObject> Page(IEnumerable<JsonObject> rows, JsonNode skip, JsonNode limit) =>
        rows.Skip((int?)skip ?? 0).Take((int?)limit ?? int.MaxValue);

    private static IResult NewsNotFound(string id) => Reply.Error(404, $"News item with ID {id} not found.", "NotFoundError");
}
