using System.Text.Json.Nodes;

namespace Backend;

/// <summary>
/// Characters (table "characters"), realms (table "realms") and realm backups (table "backups", key "{realmId}_{slot}").
/// </summary>
public static class CharactersRealmsRoutes
{
    public static void Map(WebApplication app, Store store)
    {
        var characters = store.Table("characters");

        app.MapGet("/app/characters", (HttpRequest request) =>
        {
            var list = characters.Values.Where(c => !(Flag(request, "exclude_disabled") && Flag(c, "disabled")));
            return Reply.Data(list.Select(c => Shown(c, Flag(request, "detailed"))));
        });

        app.MapGet("/app/characters/{id}", (string id, HttpRequest request) =>
        {
            if (!characters.TryGetValue(id, out var character)) return Reply.Data();
            if (Flag(request, "disabled")) character["disabled"] = true;
            return Reply.Data(Shown(character, Flag(request, "detailed") && Flag(request, "info_all")));
        });

        app.MapPost("/app/characters/{id?}", async (HttpRequest request) =>
        {
            var character = (await Reply.Body(request)).AsObject();
            character["id"] ??= Reply.NewId();
            characters[character["id"].GetValue<string>()] = character;
            return Reply.Data(character);
        });

        app.MapDelete("/app/characters/{id}", (string id) =>
            characters.TryRemove(id, out var character) ? Reply.Data(character) : Reply.Error(404, $"Character {id} not found", "NotFound"));

        app.MapGet("/realms/{id}", (string id) =>
            store.Table("realms").TryGetValue(id, out var realm) ? Reply.Data(realm) : Reply.Data());

        app.MapGet("/realms/{id}/backups", (string id, int? slot) =>
            Reply.Data(store.Table("backups")
                .Where(b => b.Key.StartsWith(id + "_") && (slot == null || b.Key == $"{id}_{slot}"))
                .OrderBy(b => b.Key).Select(b => b.Value)));
    }

    private static bool Flag(HttpRequest request, string name) => bool.TryParse(request.Query[name], out var value) && value;

    private static bool Flag(JsonObject record, string name) => record[name]?.GetValue<bool>() == true;

    /// <summary>
    /// The character as answered: with its info only when detailed.
    /// </summary>
    private static JsonNode Shown(JsonObject character, bool detailed)
    {
        var shown = character.DeepClone().AsObject();
        if (!detailed) shown.Remove("info");
        return shown;
    }
}
