// Stand-in for the app's own backend services (plain stand-ins that let the program's clients run):
// the visual summary image service (VisualizedImageService: generate, batch submit, result), the
// batch transcription service (TranscriptionBatchApiService: upload, result) and the result push
// socket (CoreResultPushMonitor). No image model or speech recogniser runs here: a batch job is
// ready one second after it is submitted, an image is a plain PNG, and a transcript holds one
// phrase naming the uploaded file. Requests without an Authorization header get 401.
using System.Collections.Concurrent;
using System.IO.Compression;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace StandInServer;

public static class AppServiceRoutes
{
    /// <summary>How long a submitted batch job stays pending.</summary>
    public static TimeSpan JobDelay { get; set; } = TimeSpan.FromSeconds(1);

    private sealed record Job(string Id, string Token, DateTimeOffset ReadyAt, byte[]? Image, string? Transcript);

    private static readonly ConcurrentDictionary<string, Job> Jobs = new();

    public static void Map(WebApplication app)
    {
        app.MapPost("/core/api/visual-mode/generate", (Delegate)Generate);
        app.MapGet("/core/api/visual-mode/result/{jobId}", VisualResult);
        app.MapPost("/core/api/transcription/batch", (Delegate)Upload);
        app.MapGet("/core/api/transcription/result/{jobId}", TranscriptionResult);
        app.Map("/ws", Push);
    }

    private static string? Token(HttpContext context)
    {
        var token = context.Request.Headers.Authorization.ToString();
        return string.IsNullOrEmpty(token) ? null : token;
    }

    private static IResult Error(int status, int errno, string msg)
        => Results.Json(new { err = true, errno, msg, data = (object?)null }, statusCode: status);

    private static async Task<IResult> Generate(HttpContext context)
    {
        var token = Token(context);
        if (token is null) return Error(401, 401, "unauthorized");
        JsonNode? body;
        try { body = await JsonNode.ParseAsync(context.Request.Body); }
        catch (JsonException) { return Error(400, 400, "invalid json"); }
        var summary = (string?)body?["summary"];
        if (string.IsNullOrWhiteSpace(summary)) return Error(400, 400, "summary is empty");

        var image = Png(64, 48, summary);
        if (body?["batch"]?.GetValue<bool>() != true)
            return Results.File(image, "image/png");
        var job = new Job(Guid.NewGuid().ToString("N"), token, DateTimeOffset.Now + JobDelay, image, null);
        Jobs[job.Id] = job;
        return Results.Json(new { err = false, data = new { jobID = job.Id } });
    }

    private static IResult VisualResult(HttpContext context, string jobId)
    {
        if (Token(context) is null) return Error(401, 401, "unauthorized");
        if (!Jobs.TryGetValue(jobId, out var job) || job.Image is null) return Error(404, 404, "job not found");
        if (DateTimeOffset.Now < job.ReadyAt) return Results.Json(new { err = false, data = new { executionStatus = 1 } });
        return Results.File(job.Image, "image/png");
    }

    private static async Task<IResult> Upload(HttpContext context)
    {
        var token = Token(context);
        if (token is null) return Error(401, 401, "unauthorized");
        if (!context.Request.HasFormContentType) return Error(400, 400, "multipart form expected");
        var form = await context.Request.ReadFormAsync();
        var audio = form.Files["audio"];
        if (audio is null || audio.Length == 0) return Error(400, 400, "audio is empty");
        string locale = "en-US";
        try { locale = (string?)JsonNode.Parse(form["options"].ToString())?["locale"] ?? locale; }
        catch (JsonException) { }

        var phrase = new JsonObject
        {
            ["channel"] = 0,
            ["offsetInTicks"] = 0,
            ["durationInTicks"] = 10_000_000,
            ["locale"] = locale,
            ["nBest"] = new JsonArray(new JsonObject { ["display"] = $"{audio.FileName} ({audio.Length} bytes)" }),
        };
        var transcript = new JsonObject { ["recognizedPhrases"] = new JsonArray(phrase) }.ToJsonString();
        var job = new Job(Guid.NewGuid().ToString("N"), token, DateTimeOffset.Now + JobDelay, null, transcript);
        Jobs[job.Id] = job;
        return Results.Json(new { err = false, data = new { jobID = job.Id } });
    }

    private static IResult TranscriptionResult(HttpContext context, string jobId)
    {
        if (Token(context) is null) return Error(401, 401, "unauthorized");
        if (!Jobs.TryGetValue(jobId, out var job) || job.Transcript is null) return Error(404, 404, "job not found");
        if (DateTimeOffset.Now < job.ReadyAt) return Results.Json(new { err = false, data = new { executionStatus = 1 } });
        return Results.Json(new { err = false, data = new { executionStatus = 3, result = JsonNode.Parse(job.Transcript) } });
    }

    /// <summary>Sends {"type":"result_broadcaster.succeed","data":{"jobID":...}} once for each of the token's jobs as it becomes ready.</summary>
    private static async Task Push(HttpContext context)
    {
        var token = context.Request.Query["token"].ToString();
        if (!context.WebSockets.IsWebSocketRequest || string.IsNullOrEmpty(token))
        {
            context.Response.StatusCode = 400;
            return;
        }
        using var socket = await context.WebSockets.AcceptWebSocketAsync();
        var sent = new HashSet<string>();
        var receive = socket.ReceiveAsync(new byte[1024], context.RequestAborted);
        while (socket.State == WebSocketState.Open && !receive.IsCompleted)
        {
            foreach (var job in Jobs.Values.Where(j => j.Token == token && j.ReadyAt <= DateTimeOffset.Now && sent.Add(j.Id)))
            {
                var message = new JsonObject { ["type"] = "result_broadcaster.succeed", ["data"] = new JsonObject { ["jobID"] = job.Id } }.ToJsonString();
                await socket.SendAsync(Encoding.UTF8.GetBytes(message), WebSocketMessageType.Text, true, context.RequestAborted);
            }
            await Task.WhenAny(receive, Task.Delay(200));
        }
    }

    /// <summary>A plain PNG (8-bit RGB) whose colour is derived from the text.</summary>
    private static byte[] Png(int width, int height, string text)
    {
        var hash = text.Aggregate(17, (h, c) => h * 31 + c);
        byte r = (byte)hash, g = (byte)(hash >> 8), b = (byte)(hash >> 16);
        var raw = new byte[height * (width * 3 + 1)];
        for (var y = 0; y < height; y++)
            for (var x = 0; x < width; x++)
            {
                var i = y * (width * 3 + 1) + 1 + x * 3;
                raw[i] = r; raw[i + 1] = g; raw[i + 2] = b;
            }
        using var idat = new MemoryStream();
        using (var z = new ZLibStream(idat, CompressionLevel.Fastest, leaveOpen: true)) z.Write(raw);

        using var png = new MemoryStream();
        png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
        var ihdr = new byte[13];
        WriteBigEndian(ihdr, 0, width); WriteBigEndian(ihdr, 4, height);
        ihdr[8] = 8; ihdr[9] = 2;
        Chunk(png, "IHDR", ihdr);
        Chunk(png, "IDAT", idat.ToArray());
        Chunk(png, "IEND", Array.Empty<byte>());
        return png.ToArray();
    }

    private static void Chunk(Stream stream, string type, byte[] data)
    {
        var header = new byte[8];
        WriteBigEndian(header, 0, data.Length);
        Encoding.ASCII.GetBytes(type, 0, 4, header, 4);
        stream.Write(header);
        stream.Write(data);
        var crc = new byte[4];
        WriteBigEndian(crc, 0, (int)Crc32(header.AsSpan(4).ToArray().Concat(data)));
        stream.Write(crc);
    }

    private static void WriteBigEndian(byte[] buffer, int offset, int value)
    {
        buffer[offset] = (byte)(value >> 24); buffer[offset + 1] = (byte)(value >> 16);
        buffer[offset + 2] = (byte)(value >> 8); buffer[offset + 3] = (byte)value;
    }

    private static uint Crc32(IEnumerable<byte> bytes)
    {
        var crc = 0xFFFFFFFFu;
        foreach (var b in bytes)
        {
            crc ^= b;
            for (var k = 0; k < 8; k++)
                crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
        }
        return ~crc;
    }
}
