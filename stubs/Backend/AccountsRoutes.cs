using System.Text;
using System.Text.Json.Nodes;

namespace Backend;

/// <summary>
/// Accounts, an account's characters, realms and realm invites, and entitlements.
/// A Steam ticket here carries the Steam id it stands for (as text, or as its UTF-8 bytes).
/// </summary>
public static class AccountsRoutes
{
    public static void Map(WebApplication app, Store store)
    {
        var accounts = store.Table("accounts");
        var entitlements = store.Table("entitlements");

        app.MapPut("/accounts/{id?}", async (string id, HttpRequest request) =>
        {
            var account = (await Reply.Body(request)).AsObject();
            account["id"] = id ?? Reply.NewId();
            account["createdAt"] = accounts.TryGetValue(Str(account, "id"), out var old) ? Str(old, "createdAt") : Reply.Now();
            account["updatedAt"] = Reply.Now();
            accounts[Str(account, "id")] = account;
            return Reply.Data(account);
        });

        app.MapGet("/accounts/{id}", (string id) =>
            accounts.TryGetValue(id, out var account) ? Reply.Data(account) : AccountNotFound(id));

        app.MapGet("/accounts", (string name) => Reply.Data(accounts.Values.Where(a => Str(a, "name") == name)));

        app.MapDelete("/accounts/{id}", (string id, string delete) =>
        {
            if (!accounts.TryGetValue(id, out var account)) return AccountNotFound(id);
            if (delete == "True") accounts.TryRemove(id, out _);
            else account["enabled"] = false;
            return Reply.Data(account);
        });

        app.MapGet("/admin/accounts", (HttpRequest request) =>
        {
            var q = request.Query;
            var ids = $"{q["ids"]},{q["account_ids"]}".Split(',', StringSplitOptions.RemoveEmptyEntries);
            var found = accounts.Values.Where(a => ids.Length == 0 || ids.Contains(Str(a, "id")));
            string nameOrEmail = q["name_or_email"];
            if (!string.IsNullOrEmpty(nameOrEmail))
                found = found.Where(a => $"{Str(a, "name")}\n{Str(a, "email")}".Contains(nameOrEmail, StringComparison.OrdinalIgnoreCase));
            string sort = q["sort"];
            if (!string.IsNullOrEmpty(sort))
                found = q["direction"] == "desc" ? found.OrderByDescending(a => Str(a, sort), StringComparer.Ordinal) : found.OrderBy(a => Str(a, sort), StringComparer.Ordinal);
            return Reply.Data(found.Take(int.Parse(q["take"])));
        });

        app.MapGet("/accounts/{id}/characters", (string id, string realm, string name) =>
            Reply.Data(store.Table("characters").Values.Where(c => Str(c, "accountId") == id && Match(c, "realmId", realm) && Match(c, "name", name))));

        app.MapGet("/accounts/{id}/realms", (string id, string realm, string like, string scope) =>
            Reply.Data(store.Table("realms").Values.Where(r => Str(r, "accountId") == id && Match(r, "id", realm) && Match(r, "status", scope)
                && (string.IsNullOrEmpty(like) || (Str(r, "name") ?? "").Contains(like, StringComparison.OrdinalIgnoreCase)))));

        app.MapGet("/accounts/{id}/realmInvites", (string id) =>
            Reply.Data(store.Table("realmInvites").Values.Where(i => Str(i, "accountId") == id)));

        app.MapPost("/hex/accounts/{id}/entitlements", async (string id, HttpRequest request) =>
        {
            var body = await Reply.Body(request);
            var entitlement = new JsonObject
            {
                ["id"] = Reply.NewId(),
                ["accountId"] = id,
                ["type"] = Str(body, "type"),
                ["platformId"] = Str(body, "dialog"),
                ["activated"] = true,
                ["createdAt"] = Reply.Now(),
                ["updatedAt"] = Reply.Now(),
            };
            entitlements[Str(entitlement, "id")] = entitlement;
            return Reply.Data(entitlement);
        });

        app.MapGet("/accounts/{id}/entitlements/{type?}", (string id, string type) =>
            Reply.Data(entitlements.Values.Where(e => Str(e, "accountId") == id && Match(e, "type", type))));

        app.MapGet("/public/entitlements/{type}/match/{platformId}", (string type, string platformId) =>
            Reply.Data(entitlements.Values.Where(e => Str(e, "type") == type && Str(e, "platformId") == platformId)));

        IResult MatchIds(string type, string ids) =>
            Reply.Data(entitlements.Values.Where(e => Match(e, "type", type) && ids.Split(',').Contains(Str(e, "platformId"))));
        app.MapGet("/public/entitlements/match", (string ids) => MatchIds(null, ids));
        app.MapGet("/public/entitlements/{type}/match", MatchIds);

        app.MapPost("/hex/accounts/{id}/checkSteamEntitlement", async (HttpRequest request) =>
        {
            // This stub does not send the ticket to Steam for validation. It base64-decodes the
            // Dialog field, reads the bytes as UTF-8 and takes that text as the Steam id. Every
            // call then answers OK, with that id as both the user and the owner and with no VAC or
            // publisher ban.
            var steamId = Encoding.UTF8.GetString(Convert.FromBase64String(Str(await Reply.Body(request), "Dialog")));
            return Reply.Data(new JsonObject
            {
                ["result"] = "OK",
                ["steamId"] = steamId,
                ["ownerSteamId"] = steamId,
                ["vacBanned"] = false,
                ["publishedBanned"] = false,
            });
        });
    }

    private static string Str(JsonNode record, string key) => record[key]?.ToString();

    private static bool Match(JsonNode record, string key, string value) => string.IsNullOrEmpty(value) || Str(record, key) == value;

    private static IResult AccountNotFound(string id) => Reply.Error(404, $"Account {id} not found.", "NotFound");
}
