// Stand-in for the cloud-translation channel service that part 001 (V1.Channels, WebSocketClient)
// talks to; it is not the real service. Channels live in memory, each owned by the bearer token that
// created it; replies use the client's envelope {statusCode, message, data}. The channel WebSocket
// answers {"type":"ping"} with "pong", relays message frames to the channel's other sockets and
// reports {viewer_size, refreshed_at} when a socket joins or leaves. Summary only queues: no
// summariser runs here.
using System.Collections.Concurrent;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace StandInServer;

public static class ChannelRoutes
{
    // Values of the client's StatusCodeEnum.
    private const int Success = 0, ParametersError = 1000001, ResourceNotFound = 1000002, Unauthorized = 1000004, ChannelOwnership = 1001001;

    // Frame types the app sends that carry transcript content for the channel's viewers.
    private static readonly string[] RelayedTypes = ["message", "message_update", "sync_translation", "speaker_update"];

    private sealed class Channel
    {
        public string Id = Guid.NewGuid().ToString("N"), Code, Owner, Title;
        public int Capacity, License;
        public bool IsFgs;
        public string[] Languages, Genders;
        public DateTime RefreshedAt = DateTime.UtcNow;
        public readonly List<string> History = new();
        public readonly ConcurrentDictionary<WebSocket, Peer> Sockets = new();
    }

    private sealed record Peer(bool IsOwner, SemaphoreSlim SendLock);

    private static readonly ConcurrentDictionary<string, Channel> Channels = new();

    public static void Map(WebApplication app)
    {
        var group = app.MapGroup("/v1/channels");

        group.MapGet("", (HttpContext ctx) => Token(ctx) is not { } owner
            ? Reply(401, Unauthorized, "token required")
            : Reply(200, Success, "ok", Channels.Values.Where(c => c.Owner == owner).Select(View).ToArray()));

        group.MapPost("", async (HttpContext ctx) =>
        {
            if (Token(ctx) is not { } owner) return Reply(401, Unauthorized, "token required");
            var body = await JsonNode.ParseAsync(ctx.Request.Body) as JsonObject;
            var channel = new Channel { Owner = owner, Code = Random.Shared.Next(100000, 1000000).ToString() };
            if (!Apply(channel, body)) return Reply(400, ParametersError, "title, capacity and languages are required");
            channel.IsFgs = body["is_taldatec"]?.GetValue<bool>() ?? false;
            channel.License = body["license"]?.GetValue<int>() ?? 0;
            channel.Genders = body["genders"]?.AsArray().Select(g => g.ToString()).ToArray() ?? [];
            Channels[channel.Id] = channel;
            return Reply(200, Success, "ok", new { id = channel.Id, code = channel.Code });
        });

        group.MapPatch("/{id}", async (HttpContext ctx, string id) =>
        {
            if (Owned(ctx, id, out var channel) is { } refused) return refused;
            var body = await JsonNode.ParseAsync(ctx.Request.Body) as JsonObject;
            return Apply(channel, body) ? Reply(200, Success, "ok") : Reply(400, ParametersError, "title, capacity and languages are required");
        });

        group.MapDelete("/{id}", (HttpContext ctx, string id) =>
            Owned(ctx, id, out _) ?? (Channels.TryRemove(id, out _) ? Reply(200, Success, "ok") : Reply(404, ResourceNotFound, "channel not found")));

        group.MapPost("/{id}/purge", (HttpContext ctx, string id) =>
        {
            if (Owned(ctx, id, out var channel) is { } refused) return refused;
            lock (channel.History) channel.History.Clear();
            return Reply(200, Success, "ok");
        });

        group.MapPost("/{id}/summary", (HttpContext ctx, string id) =>
        {
            if (Owned(ctx, id, out var channel) is { } refused) return refused;
            lock (channel.History) return Reply(200, Success, $"summary queued for {channel.History.Count} messages");
        });

        group.MapGet("/{id}/ws", async (HttpContext ctx, string id) =>
        {
            var token = Token(ctx) ?? ctx.Request.Query["t"].FirstOrDefault();
            if (string.IsNullOrEmpty(token)) return Reply(401, Unauthorized, "token required");
            if (!Channels.TryGetValue(id, out var channel)) return Reply(404, ResourceNotFound, "channel not found");
            if (!ctx.WebSockets.IsWebSocketRequest) return Reply(400, ParametersError, "WebSocket request expected");

            using var socket = await ctx.WebSockets.AcceptWebSocketAsync();
            channel.Sockets[socket] = new Peer(token == channel.Owner, new SemaphoreSlim(1, 1));
            await Report(channel);
            try
            {
                await Receive(channel, socket, ctx.RequestAborted);
            }
            catch (Exception e) when (e is WebSocketException or OperationCanceledException)
            {
            }
            finally
            {
                channel.Sockets.TryRemove(socket, out _);
                await Report(channel);
            }
            return Results.Empty;
        });
    }

    private static IResult Reply(int httpStatus, int statusCode, string message, object data = null) =>
        Results.Json(new { statusCode, message, data }, statusCode: httpStatus);

    private static string Token(HttpContext ctx)
    {
        var header = ctx.Request.Headers.Authorization.ToString();
        return header.StartsWith("Bearer ") && header.Length > 7 ? header[7..] : null;
    }

    /// <summary>Null when the caller owns the channel, else the refusal to send.</summary>
    private static IResult Owned(HttpContext ctx, string id, out Channel channel)
    {
        channel = null;
        if (Token(ctx) is not { } owner) return Reply(401, Unauthorized, "token required");
        if (!Channels.TryGetValue(id, out channel)) return Reply(404, ResourceNotFound, "channel not found");
        return channel.Owner == owner ? null : Reply(403, ChannelOwnership, "not the owner of the channel");
    }

    /// <summary>Takes title, capacity and languages from a create or update body.</summary>
    private static bool Apply(Channel channel, JsonObject body)
    {
        var title = body?["title"]?.ToString();
        var capacity = body?["capacity"]?.GetValue<int>() ?? 0;
        var languages = (body?["languages"] as JsonArray)?.Select(l => l.ToString()).ToArray();
        if (string.IsNullOrWhiteSpace(title) || capacity <= 0 || languages is not { Length: > 0 }) return false;
        (channel.Title, channel.Capacity, channel.Languages) = (title, capacity, languages);
        return true;
    }

    private static object View(Channel c)
    {
        var onAir = c.Sockets.Values.Any(p => p.IsOwner);
        return new
        {
            id = c.Id, code = c.Code, title = c.Title, capacity = c.Capacity, refreshed_at = c.RefreshedAt,
            is_fgs = c.IsFgs, languages = c.Languages, expired_at = c.RefreshedAt.AddDays(3),
            is_on_air = onAir, is_editable = !onAir
        };
    }

    private static async Task Receive(Channel channel, WebSocket socket, CancellationToken ct)
    {
        var buffer = new byte[4096];
        using var ms = new MemoryStream();
        while (socket.State == WebSocketState.Open)
        {
            ms.SetLength(0);
            WebSocketReceiveResult result;
            do
            {
                result = await socket.ReceiveAsync(buffer, ct);
                ms.Write(buffer, 0, result.Count);
            }
            while (!result.EndOfMessage);

            if (result.MessageType == WebSocketMessageType.Close)
            {
                await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, null, ct);
                return;
            }

            var text = Encoding.UTF8.GetString(ms.ToArray());
            string type;
            try
            {
                type = (JsonNode.Parse(text) as JsonObject)?["type"]?.ToString();
            }
            catch (JsonException)
            {
                continue;
            }

            if (type == "ping")
            {
                await Send(channel, socket, "pong");
            }
            else if (RelayedTypes.Contains(type))
            {
                channel.RefreshedAt = DateTime.UtcNow;
                lock (channel.History) channel.History.Add(text);
                foreach (var other in channel.Sockets.Keys.Where(s => s != socket))
                    await Send(channel, other, text);
            }
        }
    }

    private static async Task Report(Channel channel)
    {
        var report = JsonSerializer.Serialize(new
        {
            viewer_size = channel.Sockets.Values.Count(p => !p.IsOwner),
            refreshed_at = new DateTimeOffset(channel.RefreshedAt).ToUnixTimeSeconds()
        });
        foreach (var socket in channel.Sockets.Keys)
            await Send(channel, socket, report);
    }

    private static async Task Send(Channel channel, WebSocket socket, string text)
    {
        if (!channel.Sockets.TryGetValue(socket, out var peer)) return;
        await peer.SendLock.WaitAsync();
        try
        {
            if (socket.State == WebSocketState.Open)
                await socket.SendAsync(Encoding.UTF8.GetBytes(text), WebSocketMessageType.Text, true, CancellationToken.None);
        }
        catch (Exception e) when (e is WebSocketException or ObjectDisposedException)
        {
        }
        finally
        {
            peer.SendLock.Release();
        }
    }
}
