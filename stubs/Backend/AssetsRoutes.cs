/*
 * Keeps uploaded assets by the SHA-256 of their body and presigns uploads to this server itself.
 */
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

namespace Backend;

/// <summary>
/// Asset uploads: the editor's uploads to the backend, and S3 uploads at URLs the backend presigns.
/// </summary>
public static class AssetsRoutes
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapPost("/assets", async (HttpRequest request) =>
        {
            var body = await new StreamReader(request.Body).ReadToEndAsync();
            var asset = new JsonObject
            {
                ["sha256"] = Sha256(body),
                ["mimeType"] = request.Headers["Asset-Upload-Mime-Type"].ToString(),
                ["body"] = body,
            };
            store.Table("assets")[asset["sha256"].GetValue<string>()] = asset;
            return Reply.Data(asset);
        });

        app.MapPost("/s3/presign", async (HttpRequest request) =>
        {
            var body = await Reply.Body(request);
            var key = body["key"].GetValue<string>();
            var signature = Sha256(key + body["sha256"]);
            return Results.Json(new JsonObject
            {
                ["SnapshotInfo"] = new JsonObject
                {
                    ["Sha256"] = body["sha256"]?.GetValue<string>(),
                    ["PresignedUrl"] = $"{request.Scheme}://{request.Host}/s3/upload/{Uri.EscapeDataString(key)}?signature={signature}",
                },
            });
        });

        app.MapPut("/s3/upload/{key}", async (string key, HttpRequest request) =>
        {
            var body = await new StreamReader(request.Body).ReadToEndAsync();
            // Any signature is stored unchecked, unlike S3, which refuses a presigned PUT with a
            // bad signature.
            store.Table("s3")[key] = new JsonObject { ["key"] = key, ["body"] = body, ["signature"] = request.Query["signature"].ToString() };
            return Results.Ok();
        });
    }

    private static string Sha256(string value) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(value))).ToLowerInvariant();
}
