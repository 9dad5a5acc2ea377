// Stand-in for the LLM gateway (an API-management front for OpenAI and Azure OpenAI, used by 004's
// GptService). Plain stand-in: the OpenAI-compatible routes the clients call, with and without SSE
// streaming, answering every request with the same plain reply. Requests without the gateway's
// subscription-key header are refused, as the gateway does.
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace StandInServer;

public static class LlmRoutes
{
    public const string Reply = "Stand-in reply.";

    public static void Map(WebApplication app)
    {
        // OpenAI client: {gateway}/v1/...; Azure client: {gateway}/openai/deployments/{name}/... and {gateway}/openai/responses.
        app.MapPost("/{gateway}/v1/chat/completions", ChatCompletions);
        app.MapPost("/{gateway}/openai/deployments/{deployment}/chat/completions", ChatCompletions);
        app.MapPost("/{gateway}/v1/responses", Responses);
        app.MapPost("/{gateway}/openai/responses", Responses);
    }

    private static async Task ChatCompletions(HttpContext context)
    {
        var request = await ReadRequest(context);
        if (request is null)
        {
            return;
        }
        var model = (string)request["model"] ?? (string)context.Request.RouteValues["deployment"];
        if (!IsStream(request))
        {
            // Unlike the OpenAI API, created is a fixed 0 rather than the Unix time of creation,
            // and usage reports zero tokens instead of counting the prompt and the reply.
            await context.Response.WriteAsJsonAsync(new JsonObject
            {
                ["id"] = "chatcmpl-standin", ["object"] = "chat.completion", ["created"] = 0, ["model"] = model,
                ["choices"] = new JsonArray(new JsonObject
                {
                    ["index"] = 0, ["finish_reason"] = "stop",
                    ["message"] = new JsonObject { ["role"] = "assistant", ["content"] = Reply },
                }),
                ["usage"] = new JsonObject { ["prompt_tokens"] = 0, ["completion_tokens"] = 0, ["total_tokens"] = 0 },
            });
            return;
        }

        StartEvents(context);
        JsonObject Chunk(JsonObject delta, string finish) => new()
        {
            ["id"] = "chatcmpl-standin", ["object"] = "chat.completion.chunk", ["created"] = 0, ["model"] = model,
            ["choices"] = new JsonArray(new JsonObject { ["index"] = 0, ["delta"] = delta, ["finish_reason"] = finish }),
        };
        foreach (var word in Words())
        {
            // Each chunk repeats role assistant beside its word, whereas OpenAI's stream puts the
            // role only in the first chunk's delta.
            await WriteEvent(context, null, Chunk(new JsonObject { ["role"] = "assistant", ["content"] = word }, null).ToJsonString());
        }
        await WriteEvent(context, null, Chunk(new JsonObject(), "stop").ToJsonString());
        await WriteEvent(context, null, "[DONE]");
    }

    private static async Task Responses(HttpContext context)
    {
        var request = await ReadRequest(context);
        if (request is null)
        {
            return;
        }
        var response = new JsonObject
        {
            ["id"] = "resp_standin", ["object"] = "response", ["created_at"] = 0, ["status"] = "completed", ["model"] = (string)request["model"],
            ["output"] = new JsonArray(new JsonObject
            {
                ["type"] = "message", ["id"] = "msg_standin", ["status"] = "completed", ["role"] = "assistant",
                ["content"] = new JsonArray(new JsonObject { ["type"] = "output_text", ["text"] = Reply, ["annotations"] = new JsonArray() }),
            }),
        };
        if (!IsStream(request))
        {
            await context.Response.WriteAsJsonAsync(response);
            return;
        }

        StartEvents(context);
        foreach (var word in Words())
        {
            await WriteEvent(context, "response.output_text.delta", new JsonObject { ["type"] = "response.output_text.delta", ["delta"] = word }.ToJsonString());
        }
        await WriteEvent(context, "response.output_text.done", new JsonObject { ["type"] = "response.output_text.done", ["text"] = Reply }.ToJsonString());
        await WriteEvent(context, "response.completed", new JsonObject { ["type"] = "response.completed", ["response"] = response }.ToJsonString());
    }

    /// <summary>The request body, or null after answering 401 (no subscription key) or 400 (no JSON).</summary>
    private static async Task<JsonObject> ReadRequest(HttpContext context)
    {
        if (string.IsNullOrEmpty(context.Request.Headers["Ocp-Apim-Subscription-Key"]))
        {
            context.Response.StatusCode = StatusCodes.Status401Unauthorized;
            await context.Response.WriteAsJsonAsync(new { error = new { message = "Missing subscription key.", type = "invalid_request_error" } });
            return null;
        }
        try
        {
            return (await JsonNode.ParseAsync(context.Request.Body)) as JsonObject ?? throw new JsonException();
        }
        catch (JsonException)
        {
            context.Response.StatusCode = StatusCodes.Status400BadRequest;
            await context.Response.WriteAsJsonAsync(new { error = new { message = "Body is not a JSON object.", type = "invalid_request_error" } });
            return null;
        }
    }

    private static bool IsStream(JsonObject request) => request["stream"] is JsonValue value && value.TryGetValue<bool>(out var stream) && stream;

    private static IEnumerable<string> Words() => Reply.Split(' ').Select((w, i) => i == 0 ? w : " " + w);

    private static void StartEvents(HttpContext context)
    {
        context.Response.ContentType = "text/event-stream";
        context.Response.Headers.CacheControl = "no-cache";
    }

    private static async Task WriteEvent(HttpContext context, string eventName, string data)
    {
        if (eventName is not null)
        {
            await context.Response.WriteAsync($"event: {eventName}\n");
        }
        await context.Response.WriteAsync($"data: {data}\n\n");
        await context.Response.Body.FlushAsync();
    }
}
