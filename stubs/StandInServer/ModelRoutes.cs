// Stand-in for the model catalogue and download service (used by Dormetro.LocalModels, part 006).
// It is not the real service: it serves the model zips of one folder. Each model there is
// <guid>.zip with <guid>.json beside it (role, displayName, origin, languages, publishedDate, ...);
// the zip's size, MD5 and file list are read from the zip itself. The folder comes from the
// ModelsRoot setting (--ModelsRoot <dir>) or from ServeFrom, which tests call.
// Catalogue calls need an "Authorization: Bearer ..." header, else 401 with errno 401001.
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Net.Http.Headers;

namespace StandInServer;

public static class ModelRoutes
{
    private static string _root;

    /// <summary>Serves the models found in <paramref name="folder"/> from now on.</summary>
    public static void ServeFrom(string folder) => _root = folder;

    public static void Map(WebApplication app)
    {
        _root ??= app.Configuration["ModelsRoot"];

        app.MapGet("/api/v1/user/aiModel/infos", (HttpRequest request) =>
        {
            if (!IsSignedIn(request)) return Unauthorized();
            var items = new JsonArray();
            foreach (var guid in ModelGuids())
                items.Add(new JsonObject { ["jsonInfo"] = Info(guid) });
            return Ok(items);
        });

        app.MapGet("/api/v1/user/aiModel/{guid:guid}/download", (HttpRequest request, Guid guid) =>
        {
            if (!IsSignedIn(request)) return Unauthorized();
            if (!File.Exists(ZipPath(guid)))
                return Results.Json(new { err = true, msg = "model not found", errno = 404001 }, statusCode: 404);
            var url = $"{request.Scheme}://{request.Host}/files/models/{guid:D}.zip";
            return Ok(new JsonObject { ["url"] = url, ["expiresInSeconds"] = 600 });
        });

        // Range, If-Match and ETag handling come from ASP.NET Core's file result.
        app.MapGet("/files/models/{guid:guid}.zip", (Guid guid) =>
        {
            var path = ZipPath(guid);
            if (!File.Exists(path)) return Results.NotFound();
            return Results.File(Path.GetFullPath(path), "application/zip",
                entityTag: new EntityTagHeaderValue($"\"{Md5Of(path)}\""), enableRangeProcessing: true);
        });
    }

    private static bool IsSignedIn(HttpRequest request) =>
        request.Headers.Authorization.ToString() is var auth
        && auth.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) && auth.Length > 7;

    private static IResult Unauthorized() =>
        Results.Json(new { err = true, msg = "login expired", errno = 401001 }, statusCode: 401);

    private static IResult Ok(JsonNode data) =>
        Results.Json(new JsonObject { ["err"] = false, ["msg"] = "", ["errno"] = 0, ["data"] = data });

    private static IEnumerable<Guid> ModelGuids() =>
        _root is null || !Directory.Exists(_root)
            ? []
            : Directory.EnumerateFiles(_root, "*.json")
                .Select(Path.GetFileNameWithoutExtension)
                .Where(name => Guid.TryParse(name, out _) && File.Exists(Path.Combine(_root, name + ".zip")))
                .Select(Guid.Parse);

    private static string ZipPath(Guid guid) => Path.Combine(_root ?? "", $"{guid:D}.zip");

    private static JsonObject Info(Guid guid)
    {
        var info = JsonNode.Parse(File.ReadAllText(Path.Combine(_root, $"{guid:D}.json"))).AsObject();
        var zipPath = ZipPath(guid);
        info["guid"] = guid.ToString("D");
        info["zip"] = new JsonObject { ["sizeBytes"] = new FileInfo(zipPath).Length, ["md5"] = Md5Of(zipPath) };
        var files = new JsonArray();
        using (var zip = ZipFile.OpenRead(zipPath))
            foreach (var entry in zip.Entries.Where(e => e.Name.Length > 0))
                files.Add(new JsonObject { ["name"] = entry.FullName, ["sizeBytes"] = entry.Length });
        info["files"] = files;
        return info;
    }

    private static string Md5Of(string path)
    {
        using var stream = File.OpenRead(path);
        return Convert.ToHexString(MD5.HashData(stream)).ToLowerInvariant();
    }
}
