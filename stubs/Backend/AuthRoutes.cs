using System.Reflection;
using System.Text.Json.Nodes;

namespace Backend;

/// <summary>
/// Auth records (email, hashed password, token validity, ...) found by email; account recovery and the auth API's status.
/// </summary>
public static class AuthRoutes
{
    public static void Map(WebApplication app, Store store)
    {
        var auths = store.Table("auths");

        app.MapGet("/auth", (string email) => Reply.Data(auths.Values.Where(a => Email(a) == email)));

        app.MapPost("/auth", async (HttpRequest request) =>
        {
            var auth = (await Reply.Body(request)).AsObject();
            auth["id"] = Reply.NewId();
            auths[auth["id"].ToString()] = auth;
            return Reply.Data(auth);
        });

        app.MapPost("/auth/recover", async (HttpRequest request) =>
        {
            var email = Email(await Reply.Body(request));
            // The stub sends no recovery message. It only checks whether any auth record has this
            // email, answering status "sent" if one does and a 404 NoUserWithEmail error if none
            // does.
            return auths.Values.Any(a => Email(a) == email)
                ? Reply.Data(new JsonObject { ["status"] = "sent" })
                : Reply.Error(404, $"No user with email {email}.", "NoUserWithEmail");
        });

        app.MapGet("/auth/status", () =>
        {
            var assembly = typeof(AuthRoutes).Assembly;
            var version = assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion.Split('+');
            return Reply.Data(new JsonObject
            {
                ["apiVersion"] = assembly.GetName().Version.ToString(),
                ["gitCommit"] = version.Length > 1 ? version[1] : "",
                ["packageVersion"] = version[0],
                ["stackName"] = assembly.GetName().Name,
                // The in-memory tables are always up.
                ["mainDatabaseStatus"] = 1,
                ["privateDatabaseStatus"] = 1,
            });
        });
    }

    private static string Email(JsonNode record) => record["email"]?.ToString();
}
