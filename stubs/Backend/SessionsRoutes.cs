using System.Text.Json.Nodes;

namespace Backend;

/// <summary>
/// The data store of sessions (table "sessions", key "{realmId}_{serverId}", expiry computed from expiresIn in seconds),
/// with reads of accounts, apps and realms.
/// </summary>
public static class SessionsRoutes
{
    public static void Map(WebApplication app, Store store)
    {
        var sessions = store.Table("sessions");

        foreach (var table in new[] { "accounts", "apps", "realms" })
        {
            app.MapGet($"/datastore/{table}/{{id}}", (string id) =>
                store.Table(table).TryGetValue(id, out var record) ? Reply.Data(record) : Reply.Data());
        }

        app.MapGet("/datastore/realms/{realmId}/sessions", (string realmId, string serverId) =>
            Reply.Data(sessions.Values.Where(s => Str(s, "realmId") == realmId && (serverId == null || Str(s, "serverId") == serverId))));

        app.MapPut("/datastore/realms/{realmId}/sessions", async (string realmId, HttpRequest request) =>
        {
            var updated = (await Reply.Body(request)).AsArray().Select(s => s.DeepClone().AsObject()).ToList();
            updated.ForEach(s => { s["realmId"] = realmId; Save(s); });
            return Reply.Data(updated);
        });

        app.MapGet("/datastore/sessions", (string of) =>
            Reply.Data(sessions.Values.Where(s => Str(s, "realmId") == of || Str(s, "appId") == of)));

        app.MapPost("/datastore/sessions", async (HttpRequest request) =>
            Reply.Data(Save((await Reply.Body(request)).AsObject())));

        app.MapDelete("/datastore/sessions/{id}", (string id) =>
        {
            var found = sessions.FirstOrDefault(s => Str(s.Value, "id") == id);
            return found.Key != null && sessions.TryRemove(found.Key, out var session)
                ? Reply.Data(session)
                : Reply.Error(404, $"Session {id} not found", "NotFound");
        });

        app.MapPost("/datastore/sessions/ping", async (HttpRequest request) =>
        {
            var ping = await Reply.Body(request);
            var realmIds = ping["realmIds"].AsArray().Select(r => r.ToString()).ToList();
            var failed = new JsonArray();
            for (var i = 0; i < realmIds.Count; i++)
            {
                if (sessions.TryGetValue(Key(realmIds[i], Str(ping, "serverId")), out var session))
                    Expire(session, ping["expiresIn"].GetValue<int>());
                else
                    failed.Add(i);
            }
            return Reply.Data(new JsonObject { ["failedIndexes"] = failed });
        });

        JsonObject Save(JsonObject session)
        {
            session["id"] ??= Reply.NewId();
            session["createdAt"] ??= Reply.Now();
            session["updatedAt"] = Reply.Now();
            Expire(session, session["expiresIn"]?.GetValue<int>() ?? 0);
            sessions[Key(Str(session, "realmId"), Str(session, "serverId"))] = session;
            return session;
        }
    }

    private static void Expire(JsonObject session, int expiresIn)
    {
        var expires = DateTimeOffset.UtcNow.AddSeconds(expiresIn);
        session["expiresAt"] = expires.ToString("o");
        session["expiresAtEpoch"] = expires.ToUnixTimeMilliseconds();
    }

    private static string Key(string realmId, string serverId) => $"{realmId}_{serverId}";

    private static string Str(JsonNode record, string key) => record[key]?.ToString();
}
