/*
 * Sends a JSON translation request to a configurable endpoint and streams the reply back through a
 * callback. The static setters store the endpoint, token and timeout that every later request
 * shares, and TranslateAsync then calls GetResult. GetResult reads the response one message per
 * non-blank line and hands translation fragments to the handler in batches about every 100 ms. A
 * final call carries isFinish true.
 */
using Newtonsoft.Json;
using System.IO;
using System.Net.Http;
using System.Runtime.CompilerServices;


namespace Pelbenor.ai.Core.Services.GPT;
public static class CustomTranslationService
{
    /// <summary>
    /// A single client serves every call, so the timeout set on it applies to all requests.
    /// </summary>
    private static readonly HttpClient HttpClient;
    public delegate void ResultHandler(string result, bool isFinish);

    private static string? _endpoint = "";
    private static string? _token = "";
    private static int _timeout = 30;

    static CustomTranslationService()
    {
        HttpClient = new HttpClient()
        {
            Timeout = TimeSpan.FromSeconds(_timeout)
        };
    }

    public static void SetTimeout(int timeout)
    {
        // The assignment updates both the stored value and the client; HttpClient throws if
        // Timeout is changed after it has started sending requests.
        HttpClient.Timeout = TimeSpan.FromSeconds(_timeout = timeout);
    }
    public static void SetEndpoint(string endpoint)
    {
        _endpoint = endpoint;
    }

    public static void SetToken(string token)
    {
        _token = token;
    }

    public static async Task GetResult(HttpMethod httpMethod, string url, Dictionary<string, object> data, ResultHandler resultHandler, bool needToken = true)
    {
        using var request = new HttpRequestMessage(httpMethod, url);

        request.Headers.Add("mode", "sync");

        // The token is sent as the whole Authorization value, with no scheme prefix added.
        if (needToken && !string.IsNullOrEmpty(_token))
        {
            request.Headers.Add("Authorization", $"{_token}");
        }

        var content = new StringContent(
            System.Text.Json.JsonSerializer.Serialize(data),
            System.Text.Encoding.UTF8,
                "application/json");

        request.Content = content;

        using var response = await HttpClient.SendAsync(request);
        using var stream = await response.Content.ReadAsStreamAsync();

        var responseMessages = ReadJsonStreamAsync(stream);

        var resultSection = new System.Text.StringBuilder();
        // Starting one second in the past makes the first fragment flush to the handler at once.
        var lastDateTime = DateTime.Now.AddSeconds(-1);

        await foreach (var rawLine in responseMessages)
        {
            // Any return code other than 96200 stops reading and reports either the server message
            // or the code as a finished result.
            if (rawLine.returnCode != 96200)
            {
                if (!string.IsNullOrWhiteSpace(rawLine.returnMessage))
                {
                    resultHandler.Invoke(rawLine.returnMessage!, true);
                }
                else
                {
                    resultHandler.Invoke($"Error code: ({rawLine.returnCode})", true);
                }
                break;
            }

            if ((string?)rawLine.returnData.translation is string line)
            {
                resultSection.Append(line);

                var now = DateTime.Now;

                // Fragments arriving within 100 ms of the last flush are buffered. For example,
                // after a flush at 0 ms, fragments at 40 ms and 90 ms are sent together with the
                // next fragment that arrives after 100 ms.
                if ((now - lastDateTime).TotalMilliseconds > 100)
                {
                    resultHandler.Invoke(resultSection.ToString(), false);
                    resultSection.Clear();
                    lastDateTime = now;
                }
            }
        }

        // Whatever was buffered since the last flush, possibly nothing, goes out with isFinish
        // true.
        string result = resultSection.Length > 0 ? resultSection.ToString() : "";
        resultHandler.Invoke(result, true);
    }

    public struct ResponseMessage
    {
        public int returnCode { get; set; }
        public string? returnMessage { get; set; }
        public dynamic? returnData { get; set; }
    }

    /// <summary>
    /// Blank lines are skipped and lines that fail to parse are dropped silently.
    /// </summary>
    private static async IAsyncEnumerable<ResponseMessage> ReadJsonStreamAsync(Stream stream)
    {
        using var reader = new StreamReader(stream);

        while (await reader.ReadLineAsync() is string line)
        {
            if (string.IsNullOrWhiteSpace(line))
                continue;

            if (ParseResponseMessage(line) is ResponseMessage message)
                yield return message;
        }
    }

    public static ResponseMessage? ParseResponseMessage(string rawLine)
    {
        if (string.IsNullOrWhiteSpace(rawLine))
            return null;

        try
        {
            string json = rawLine;

            // Strips a b'...' wrapper and a data: prefix, so b'data:{...}' becomes {...}; any
            // parse exception yields null.
            if (json.StartsWith("b'") || json.StartsWith("b\""))
                json = json.Substring(2);
            if (json.EndsWith("'") || json.EndsWith("\""))
                json = json.Substring(0, json.Length - 1);
            if (json.StartsWith("data:"))
                json = json.Substring("data:".Length);

            return JsonConvert.DeserializeObject<ResponseMessage>(json);
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// Any exception, such as a timeout, is reported to the handler as a finished error message
    /// instead of propagating.
    /// </summary>
    public static async Task TranslateAsync(string text, string sourceLang, string targetLang, ResultHandler resultHandler)
    {
        try
        {
            var data = new Dictionary<string, object>
            {
                { "text", text },
                { "sourceLang", sourceLang },
                { "targetLang", targetLang },
                { "applyWiki", true }
            };

            await GetResult(HttpMethod.Post, _endpoint!, data, resultHandler);
        }
        catch (Exception ex)
        {
            resultHandler.Invoke($"Error: {ex.Message}", true);
        }
    }
}
