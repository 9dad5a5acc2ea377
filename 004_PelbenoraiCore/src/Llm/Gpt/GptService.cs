/*
 * Builds a chat client for a chosen language model and sends conversations to it, either whole or
 * streamed. GetInstance maps the LlmType to a model name. It then builds an OpenAI or Azure OpenAI
 * client that goes either through an APIM gateway, where ApimAuthPolicy adds its headers, or
 * straight to the service with its own key. ChatAsync picks the one-shot or streaming path, and
 * each path sends the six GPT-5 family types listed in IsReasoningEffortSupported to the Responses
 * endpoint as raw JSON and all other types to the chat completions client. Text reaches the caller
 * through the ResultHandler callback, while the returned ServiceCompleteInfo carries any caught
 * exception and a flag set on content filtering or an incomplete response.
 */
using Azure.AI.OpenAI;
using OpenAI;
using OpenAI.Chat;
using OpenAI.Responses;
using QuanoDex;
using System;
using System.ClientModel;
using System.ClientModel.Primitives;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TelnoVio;
using Pelbenor.ai.Core.Extensions;
using Pelbenor.ai.Core.Helpers;
using System.Globalization;
namespace Pelbenor.ai.Core.Llm.Gpt;

public class GptService : ILlmService 
{
    public static GptService GetInstance(LlmType langModel, string sysPrompts, IDormetroStone dormetroStone)
    {
        #region model name

        // Two LlmType values can share a model name: Gpt5p1 and Gpt5Dot1Reasoning both give
        // "gpt-5.1". Any value not listed throws here, before any key or host is read.
        var modelName = langModel switch
        {
            LlmType.Gpt5p1 => "gpt-5.1",
            LlmType.Gpt5 => "gpt-5",
            LlmType.Gpt5Mini => "gpt-5-mini",
            LlmType.Gpt5Nano => "gpt-5-nano",
            LlmType.Aoai5p1 => "gpt-5.1-global",
            LlmType.Aoai5 => "gpt-5-global",
            LlmType.Aoai5Mini => "gpt-5-mini-global",
            LlmType.Aoai5Nano => "gpt-5-nano-global",
            LlmType.Gpt4p1 => "gpt-4.1",
            LlmType.Gpt4p1Mini => "gpt-4.1-mini",
            LlmType.Gpt4p1Nano => "gpt-4.1-nano",
            LlmType.Aoai4p1 => "gpt-4.1-global",
            LlmType.Aoai4p1Mini => "gpt-4.1-mini-global",
            LlmType.Aoai4p1Nano => "gpt-4.1-nano-global",
            LlmType.Gpt4O => "gpt-4o",
            LlmType.Gpt4OMini => "gpt-4o-mini",
            LlmType.Aoai4O => "gpt-4o-global",
            LlmType.Aoai4OMini => "gpt-4o-mini-global",
            LlmType.FgsFineTuned => "ft:gpt-4o-2024-08-06:dormetro-corp::BGVItSDQ", //微調模型
            LlmType.Gemini2FlashLite => "gemini-2.0-flash-lite",
            LlmType.Gemini25Flash => "gemini-2.5-flash",
            LlmType.Gemini_2_5_Flash_Lite => "gemini-2.5-flash-lite",
            LlmType.Gemini3Flash => "gemini-3-flash",
            LlmType.Gpt5Dot1Reasoning => "gpt-5.1",
            LlmType.DeepSeekV32 => "deepseek-v3.2",
            LlmType.Obdelor => "obdelor",
            LlmType.Pelbenor_Pilot => "pelbenor-pilot",
            LlmType.Dormetro_MarianMTModel => "dormetro-marianmt",
            _ => throw new ArgumentOutOfRangeException(nameof(langModel), langModel, null)
        };

        #endregion

        //APIM
        var userId = ApimContext.CurrentUserId;

        // Both gateway values are looked up by name and passed through FromBase64 before the
        // branch below, whether or not the gateway is then used.
        var subscriptionKey = dormetroStone.ToString("RallyApimPelbenorKey").FromBase64();
        var apimBaseHost = dormetroStone.ToString("RallyApimHost").FromBase64();
        // The gateway paths below are appended by plain string concatenation. Without a trailing
        // slash, "host" + "pelbenor-aoai/" would merge into a single path segment.
        if (!apimBaseHost.EndsWith("/"))
        {
            apimBaseHost += "/";
        }

        OpenAIClient client;
        // Picks the client kind by LlmType: the nine Aoai values get an AzureOpenAIClient and the
        // other nineteen an OpenAIClient. Within each group, ApimContext.IsUseApim decides between
        // the gateway and the direct endpoint.
        switch (langModel)
        {
            case LlmType.Aoai5p1:
            case LlmType.Aoai5:
            case LlmType.Aoai5Mini:
            case LlmType.Aoai5Nano:
            case LlmType.Aoai4p1:
            case LlmType.Aoai4p1Mini:
            case LlmType.Aoai4p1Nano:
            case LlmType.Aoai4O:
            case LlmType.Aoai4OMini:
                {
                    if (ApimContext.IsUseApim)
                    {
                        // Only a US current region sends "eastus". Elsewhere aoaiRegion is null,
                        // and ApplyHeaders then leaves out the X-AOAI-Region header.
                        var aoaiRegion = RegionInfo.CurrentRegion.TwoLetterISORegionName == "US" ? "eastus" : null;
                        var aoaiUri = new Uri(apimBaseHost + "pelbenor-aoai/");
                        var aoaiOptions = new AzureOpenAIClientOptions();
                        // Added at the PerTry position so the gateway headers are applied again on
                        // every retry attempt, not only on the first send.
                        aoaiOptions.AddPolicy(new ApimAuthPolicy(subscriptionKey, userId, isAoai: true, aoaiRegion: aoaiRegion), PipelinePosition.PerTry);
                        // When the helper returns null, the library's default transport is kept;
                        // otherwise every request of this client goes through the returned
                        // HttpClient.
                        var transportHttpClient = ProxyHelper.GetWebProxyClient(aoaiUri.AbsoluteUri);
                        if (transportHttpClient != null)
                            aoaiOptions.Transport = new HttpClientPipelineTransport(transportHttpClient);
                        client = new AzureOpenAIClient(aoaiUri, new ApiKeyCredential("apim"), aoaiOptions);
                    }
                    else
                    {
                        // Without the gateway, endpoint and key are read by these config names,
                        // switched to the other pair when the current region is US.
                        var endPoint = "RallyAOpenNipponAIInJapanEastTaiwanEndpoint2013";
                        var keyId = "RallyAOpenNipponAIInJapanEast";
                        if (RegionInfo.CurrentRegion.TwoLetterISORegionName == "US")
                        {
                            endPoint = "RallyAOpenNipponAIInEastusTaiwanEndpoint2013";
                            keyId = "RallyAOpenNipponAIInEastus";
                        }

                        var azureEndPoint = new Uri(dormetroStone.ToString(endPoint).FromBase64());
                        var credential = new ApiKeyCredential(dormetroStone.ToString(keyId).FromBase64());

                        var aoaiOptions = new AzureOpenAIClientOptions();
                        var transportHttpClient = ProxyHelper.GetWebProxyClient(azureEndPoint.AbsoluteUri);
                        if (transportHttpClient != null)
                            aoaiOptions.Transport = new HttpClientPipelineTransport(transportHttpClient);
                        client = new AzureOpenAIClient(azureEndPoint, credential, aoaiOptions);
                    }
                    break;
                }
            case LlmType.Gpt5p1:
            case LlmType.Gpt5:
            case LlmType.Gpt5Mini:
            case LlmType.Gpt5Nano:
            case LlmType.Gpt4p1:
            case LlmType.Gpt4p1Mini:
            case LlmType.Gpt4p1Nano:
            case LlmType.Gpt4O:
            case LlmType.Gpt4OMini:
            case LlmType.FgsFineTuned:
            case LlmType.Gemini2FlashLite:
            case LlmType.Gemini25Flash:
            case LlmType.Gemini_2_5_Flash_Lite:
            case LlmType.Gemini3Flash:
            case LlmType.Gpt5Dot1Reasoning:
            case LlmType.DeepSeekV32:
            case LlmType.Obdelor:
            case LlmType.Pelbenor_Pilot:
            case LlmType.Dormetro_MarianMTModel:
                {
                    if (ApimContext.IsUseApim)
                    {
                        // Models in this group that use the gateway go to its v1 path. isAoai
                        // stays false here, so no region header is ever set for them.
                        var openAiUri = new Uri(apimBaseHost + "pelbenor-openai/v1/");
                        var openAiOptions = new OpenAIClientOptions { Endpoint = openAiUri };
                        openAiOptions.AddPolicy(new ApimAuthPolicy(subscriptionKey, userId), PipelinePosition.PerTry);
                        var transportHttpClient = ProxyHelper.GetWebProxyClient(openAiUri.AbsoluteUri);
                        if (transportHttpClient != null)
                            openAiOptions.Transport = new HttpClientPipelineTransport(transportHttpClient);
                        client = new OpenAIClient(new ApiKeyCredential("apim"), openAiOptions);
                    }
                    else
                    {
                        // Only FgsFineTuned reads its own key. Every other model in this group,
                        // including the non-GPT names, uses the shared key and the client's
                        // default endpoint.
                        var credential = langModel == LlmType.FgsFineTuned
                            ? new ApiKeyCredential(dormetroStone.ToString("RallyOpenNipponAIFgs4o").FromBase64()) : new ApiKeyCredential(dormetroStone.ToString("RallyOpenNipponAI").FromBase64());
                        var openAiOptions = new OpenAIClientOptions();
                        var transportHttpClient = ProxyHelper.GetWebProxyClient("https://api.openai.com:443");
                        if (transportHttpClient != null)
                            openAiOptions.Transport = new HttpClientPipelineTransport(transportHttpClient);
                        client = new OpenAIClient(credential, openAiOptions);
                    }
                    break;
                }
            default:
                throw new ArgumentOutOfRangeException(nameof(langModel), langModel, null);
        }

        return new GptService(langModel, modelName, sysPrompts, client);
    }

    /// <summary>
    /// Blocks the parameterless constructor, so GetInstance is the only way to obtain an instance.
    /// </summary>
    private GptService() => throw new NotSupportedException();

    private GptService(LlmType langModel, string modelName, string sysPrompts, OpenAIClient client)
    {
        LanguageModel = langModel;
        ModelName = modelName;
        SysPrompts = sysPrompts;
        OpenAiClient = client;
    }

    /// <summary>
    /// Decides, through IsReasoningEffortSupported, which request path both chat methods take.
    /// </summary>
    private LlmType LanguageModel { get; }

    private string ModelName { get; }

    private string SysPrompts { get; }

    /// <summary>
    /// Shared by all calls on this instance; the Responses and chat clients are taken from it on
    /// each call.
    /// </summary>
    private OpenAIClient OpenAiClient { get; }

    /// <summary>
    /// Neither path throws to the caller: both wrap their work in a catch-all and return any
    /// exception inside ServiceCompleteInfo instead.
    /// </summary>
    public Task<ILlmService.ServiceCompleteInfo> ChatAsync(List<Message> messages, ILlmService.ResultHandler resultHandler, CancellationToken cancellationToken, bool isStreamMode = false)
    {
        if (isStreamMode)
        {
            return ChatStreamingAsync(messages, resultHandler, cancellationToken);
        }

        return ChatOnceAsync(messages, resultHandler, cancellationToken);
    }

    /// <summary>
    /// Waits for the full reply, then calls resultHandler once with the text and both flags true. A
    /// content-filtered reply returns with the flag set and no callback. Any exception, including a
    /// missing JSON property, comes back inside the result instead of being thrown.
    /// </summary>
    private async Task<ILlmService.ServiceCompleteInfo> ChatOnceAsync(
        List<Message> messages, ILlmService.ResultHandler resultHandler, CancellationToken ct)
    {
        try
        {
            // The raw Responses body below sets reasoning effort and verbosity, so only the types
            // IsReasoningEffortSupported accepts are sent this way.
            if (IsReasoningEffortSupported(LanguageModel))
            {
                if (!string.IsNullOrEmpty(SysPrompts))
                {
                    // The system prompt goes first in a new list, so the caller's own list is left
                    // unchanged.
                    messages = messages.Prepend(new Message(Role.System, SysPrompts)).ToList();
                }

                // 2025/08/08 OpenAI 新推出是 ResponsesClient，無法用 ChatClient 使用該參數
                // 但是 ResponsesClient 下，gpt-4o 不能設定該參數，否則會產生錯誤

                // 建立 BinaryData（自動 UTF-8 编码）
                var body = BinaryData.FromObjectAsJson(new
                {
                    model = ModelName,
                    input = messages.Select(resp => new { role = resp.Role.ToString().ToLower(), content = resp.Content }).ToArray(),
                    reasoning = new { effort = "minimal" },
                    text = new { verbosity = "low" }
                });

                // Wraps the JSON built above. Each Role name in it is lowercased, so
                // Role.Assistant is sent as "assistant", and the system prompt, when set, is the
                // first input item.
                using var content = BinaryContent.Create(body);
                // Only cancellation is set; the response stays buffered by default, so the whole
                // body can be read as one string below.
                var requestOptions = new RequestOptions
                {
                    CancellationToken = ct,
                };

                // **CreateResponseAsync** already set Timeout wait 100s

                var result = await OpenAiClient.GetResponsesClient().CreateResponseAsync(content, requestOptions);

                String? text = null;
                var raw = result.GetRawResponse().Content!.ToString();
                using var doc = System.Text.Json.JsonDocument.Parse(raw);
                var root = doc.RootElement;
                // Checked before output is read: a blocked filter returns (null, true) with no
                // callback, and the source type returned alongside is not used.
                if (GetIsContentFiltered(doc).Item1)
                {
                    return new ILlmService.ServiceCompleteInfo(null, true);
                }

                // GetProperty throws when output is missing, and the catch below turns that into
                // an error result. Example: output holding a reasoning item and then a message
                // item whose output_text is "Hi" skips the first item and yields "Hi".
                var output = root.GetProperty("output");
                foreach (var item in output.EnumerateArray())
                {
                    var type = item.GetProperty("type");
                    if (type.GetString() == "message")
                    {
                        var content1 = item.GetProperty("content");
                        foreach (var part in content1.EnumerateArray())
                        {
                            var partType = part.GetProperty("type");
                            if (partType.GetString() == "output_text")
                            {
                                var text1 = part.GetProperty("text");
                                // Only the first output_text part of the first message item is
                                // kept; later parts and items are not read.
                                text = text1.GetString();
                                break;
                            }
                        }
                    }

                    if (text != null)
                        break;
                }

                // A reply without message text counts as an error, not as an empty answer.
                if (text == null)
                {
                    throw new Exception("empty message response");
                }

                resultHandler.Invoke(text, true, true);
            }
            else
            {
                // Chat completions path: SysPrompts is inserted at index 0 of the converted list,
                // so it comes before any system message the caller supplied.
                var chatClient = OpenAiClient.GetChatClient(ModelName);
                var chatMessages = MakeChatMessage(messages);

                if (!string.IsNullOrEmpty(SysPrompts))
                {
                    chatMessages.Insert(0, new SystemChatMessage(SysPrompts));
                }
                var result = await chatClient.CompleteChatAsync(
                    chatMessages,
                    null,
                    ct);

                var response = result.Value;
                // Content filtering is reported only through the flag, and the handler is not
                // called.
                if (response.FinishReason == ChatFinishReason.ContentFilter)
                {
                    return new ILlmService.ServiceCompleteInfo(null, true);
                }
                // Indexing Content[0] on an empty content list throws, and the catch below returns
                // that as an error. A null or empty text is passed on as "".
                var answer = response.Content[0].Text;

                resultHandler(!string.IsNullOrEmpty(answer) ? answer : "", true, true);
            }

            return new ILlmService.ServiceCompleteInfo(null, false);
        }
        catch (Exception e)
        {
            // Cancellation through ct is an exception too and also ends here, with the filter flag
            // false.
            return new ILlmService.ServiceCompleteInfo(e, false);
        }
    }

    // Streaming 版（適合即時畫面輸出）
    //不用接收全部回傳，呈現會比較快
    private async Task<ILlmService.ServiceCompleteInfo> ChatStreamingAsync(List<Message> messages, ILlmService.ResultHandler resultHandler, CancellationToken ct)
    {
        // Streamed text reaches resultHandler in pieces flagged (false, false), batched by time. A
        // final call carries the full answer flagged (true, true). resultException stays null
        // unless the catch sets it, and the single return at the end reports it.
        Exception? resultException = null;
        try
        {
            // Same split as ChatOnceAsync, but the Responses body adds stream = true and the reply
            // is read as server-sent event lines.
            if (IsReasoningEffortSupported(LanguageModel))
            {
                if (!string.IsNullOrEmpty(SysPrompts))
                {
                    // As in ChatOnceAsync, a new list; the caller's list is left unchanged.
                    messages = messages.Prepend(new Message(Role.System, SysPrompts)).ToList();
                }

                var body = BinaryData.FromObjectAsJson(new
                {
                    model = ModelName,
                    input = messages.Select(resp => new { role = resp.Role.ToString().ToLower(), content = resp.Content }).ToArray(),
                    reasoning = new { effort = "minimal" },
                    text = new { verbosity = "low" },
                    stream = true
                });

                using var content = BinaryContent.Create(body);
                // BufferResponse false leaves the body as an open stream, so events can be read as
                // they arrive instead of after the whole reply.
                var requestOptions = new RequestOptions
                {
                    CancellationToken = ct,
                    // **CreateResponseAsync** already set Timeout wait 100s
                    BufferResponse = false
                };

                var result = await OpenAiClient.GetResponsesClient().CreateResponseAsync(content, requestOptions);
                using var stream = result.GetRawResponse().ContentStream;

                // A missing content stream is reported as an error through the catch.
                if(stream == null) 
                {
                    throw new Exception("empty stream response");
                }

                using var reader = new StreamReader(stream);

                // 串流更新畫面的緩衝
                var sb = new System.Text.StringBuilder();
                // frameTime starts at now, so the first batch is sent only after more than 50 ms.
                // Example: deltas "He" at 10 ms, "llo" at 30 ms and " world" at 70 ms give one
                // call with "Hello world".
                var frameTime = DateTime.Now;

                // Reads until the stream ends, a [DONE] payload arrives, or a case below returns
                // or throws. Blank lines and event: lines are skipped because each data payload
                // repeats its event type.
                while (await reader.ReadLineAsync(ct) is { } line)
                {
                    if (string.IsNullOrWhiteSpace(line)) continue;
                    if (line.StartsWith("event:")) continue;
                    if (line.StartsWith("data:"))
                    {
                        // Drops the five-character "data:" prefix and trims, so "data: {...}"
                        // yields the JSON object text.
                        var json = line[5..].Trim();
                        if (json == "[DONE]") break;

                        using var doc = System.Text.Json.JsonDocument.Parse(json);
                        var root = doc.RootElement;
                        // Payloads without a type, and types not listed below, are ignored.
                        if (root.TryGetProperty("type", out var typeElement))
                        {
                            var type = typeElement.GetString();

                            switch (type)
                            {
                                case "response.output_text.delta":
                                    if (root.TryGetProperty("delta", out var deltaElement))
                                    {
                                        var deltaText = deltaElement.GetString();
                                        if (!string.IsNullOrEmpty(deltaText))
                                        {
                                            sb.Append(deltaText);
                                            var now = DateTime.Now;
                                            // Text collects in sb and is flushed only when more
                                            // than 50 ms have passed since the last flush, which
                                            // limits how often the screen is updated.
                                            if ((now - frameTime).TotalMilliseconds > 50)
                                            {
                                                frameTime = DateTime.Now;
                                                resultHandler.Invoke(sb.ToString(), false, false);
                                                sb.Clear();
                                            }
                                        }
                                    }
                                    break;
                                case "response.output_text.done":
                                    // Flushes whatever is still buffered so no delta is lost
                                    // before the final answer.
                                    if (sb.Length > 0)
                                    {
                                        frameTime = DateTime.Now;
                                        resultHandler.Invoke(sb.ToString(), false, false);
                                        sb.Clear();
                                    }
                                    break;
                                case "response.completed":
                                    // The final answer is read from the completed response, not
                                    // from sb, so it is the whole text even though sb was cleared
                                    // at each flush. GetResponseText gives "" when it finds none.
                                    var answer = GetResponseText(doc);
                                    resultHandler.Invoke(answer, true, true);
                                    break;
                                case "response.failed":
                                    // Thrown so the catch below returns the failure as an error
                                    // rather than as a success with no final answer.
                                    throw new Exception(root.GetProperty("response").GetProperty("error").GetProperty("message").GetString());
                                case "error":
                                    throw new Exception(root.GetProperty("message").GetString());
                                // An incomplete response ends the read with the same flag as
                                // content filtering and with no final (true, true) call.
                                case "response.incomplete":
                                    return new ILlmService.ServiceCompleteInfo(null, true);
                            }
                        }
                    }
                }
            }
            else
            {
                // This path keeps two buffers: sb for the throttled pieces and sbConfirmed for the
                // whole text, since the chat stream has no completed event to read the answer
                // from.
                var chatClient = OpenAiClient.GetChatClient(ModelName);
                var chatMessages = MakeChatMessage(messages);

                if (!string.IsNullOrEmpty(SysPrompts))
                {
                    chatMessages.Insert(0, new SystemChatMessage(SysPrompts));
                }

                var result = chatClient.CompleteChatStreamingAsync(
                    chatMessages,
                    null,
                    ct);

                // Starting one second back makes the very first delta flush at once, unlike the
                // Responses path.
                var frameTime = DateTime.Now.AddSeconds(-1);
                var sb = new System.Text.StringBuilder();
                var sbConfirmed = new System.Text.StringBuilder();
                await foreach (var update in result)
                {
                    // A content-filter finish stops the read with the flag set; pieces already
                    // passed to resultHandler stay passed.
                    if (update.FinishReason == ChatFinishReason.ContentFilter)
                    {
                        return new ILlmService.ServiceCompleteInfo(null, true);
                    }
                    foreach (var deltaText in update.ContentUpdate)
                    {
                        if (!string.IsNullOrEmpty(deltaText.Text))
                        {
                            sb.Append(deltaText.Text);
                            sbConfirmed.Append(deltaText.Text);
                            var now = DateTime.Now;
                            if ((now - frameTime).TotalMilliseconds > 50)
                            {
                                resultHandler.Invoke(sb.ToString(), false, false);
                                sb.Clear();
                                frameTime = now;
                            }
                        }
                    }
                }
                // The leftover piece is always sent, even as "", followed by the full text with
                // both flags true. Example: pieces "Hel" and "lo" sent earlier plus leftover "!"
                // end with a final call carrying "Hello!".
                var remainContent = sb.Length > 0 ? sb.ToString() : "";
                resultHandler.Invoke(remainContent, false, false);
                var totalConfirmContent = sbConfirmed.ToString();
                resultHandler.Invoke(totalConfirmContent, true, true);
            }
        }
        catch (Exception e)
        {
            // Cancellation and JSON parse failures land here too, and pieces already passed to
            // resultHandler are not withdrawn.
            resultException = e;
        }

        return new ILlmService.ServiceCompleteInfo(resultException, false);
    }

    #region Utility

    /// <summary>
    /// 將訊息清單轉換為OpenAI API所需的格式
    /// </summary>
    /// <param name="messages">要轉換的訊息清單</param>
    /// <returns>轉換後的ChatMessage清單</returns>
    private static List<ChatMessage> MakeChatMessage(List<Message> messages)
    {
        // Maps each message in order to its chat message type. Any other Role value throws
        // NotSupportedException, which the calling method's catch returns as an error.
        List<ChatMessage> result = messages.Select<Message, ChatMessage>(x => x.Role switch
        {
            Role.System => new SystemChatMessage(x.Content),
            Role.Assistant => new AssistantChatMessage(x.Content),
            Role.User => new UserChatMessage(x.Content),
            _ => throw new NotSupportedException(x.Role.ToString())
        }).ToList();
        return result;
    }

    /// <summary>
    /// 將訊息清單轉換為OpenAI API所需的格式
    /// </summary>
    /// <param name="messages">要轉換的訊息清單</param>
    /// <returns>轉換後的MessageResponseItem清單</returns>
    private static List<MessageResponseItem> MakeResponseItems(List<Message> messages)
    {
        // Same mapping and same exception as MakeChatMessage, but producing Responses message
        // items.
        List<MessageResponseItem> result = messages.Select<Message, MessageResponseItem>(x => x.Role switch
        {
            Role.System => ResponseItem.CreateSystemMessageItem(x.Content),
            Role.Assistant => ResponseItem.CreateAssistantMessageItem(x.Content),
            Role.User => ResponseItem.CreateUserMessageItem(x.Content),
            _ => throw new NotSupportedException(x.Role.ToString())
        }).ToList();
        return result;
    }

    /// <summary>
    /// 判斷指定語言模型是否支援 reasoning.effort 參數。
    /// </summary>
    /// <param name="langModel">語言模型類型。</param>
    /// <returns>若支援 reasoning.effort 參數則為 true，否則為 false。</returns>
    private static bool IsReasoningEffortSupported(LlmType langModel)
    {
        // Only these six types return true. Gpt5p1, Aoai5p1, Gpt5Dot1Reasoning, the 4.x types and
        // all the rest go through chat completions.
        return langModel switch
        {
            LlmType.Gpt5 or LlmType.Gpt5Mini or LlmType.Gpt5Nano or
            LlmType.Aoai5 or LlmType.Aoai5Mini or LlmType.Aoai5Nano => true,
            _ => false
        };
    }

    /// <summary>
    /// Looks for a top-level content_filters array and returns at the first element whose blocked
    /// is true, together with its source_type. A missing source_type gives "unknown" and a JSON
    /// null gives "null". With no array, or no blocked element, the result is (false, "unknown").
    /// GetBoolean throws if blocked holds a non-boolean value.
    /// </summary>
    internal static (bool, string) GetIsContentFiltered(System.Text.Json.JsonDocument doc)
    {
        if (doc.RootElement.TryGetProperty("content_filters", out var citationsFilter) &&
            citationsFilter.ValueKind == System.Text.Json.JsonValueKind.Array)
        {
            // 每個 element 是一個過濾器片段
            foreach (var filter in citationsFilter.EnumerateArray())
            {
                if (filter.TryGetProperty("blocked", out var blockedProp) &&
                    blockedProp.GetBoolean())
                {
                    // 先拿 source_type
                    string sourceType = filter.TryGetProperty("source_type", out var sourceTypeProp) ? sourceTypeProp.GetString() ?? "null" : "unknown";

                    // 這裡就算被擋掉了
                    return (true, sourceType);
                }
            }
        }

        return (false, "unknown");
    }

    /// <summary>
    /// Reads the text of a response.completed event, which nests the response under "response". It
    /// uses TryGetProperty throughout, so missing parts give "" instead of throwing, and only the
    /// first output_text of the first message item is taken.
    /// </summary>
    internal static string GetResponseText(System.Text.Json.JsonDocument doc)
    {
        string? text = null;
        if (doc.RootElement.TryGetProperty("response", out var responseElement))
        {
            if (responseElement.TryGetProperty("output", out var output))
            {
                foreach (var item in output.EnumerateArray())
                {
                    if (item.TryGetProperty("type", out var typeProp) && typeProp.ValueEquals("message") &&
                        item.TryGetProperty("content", out var contentArray))
                    {
                        foreach (var part in contentArray.EnumerateArray())
                        {
                            if (part.TryGetProperty("type", out var partType) && partType.ValueEquals("output_text") &&
                                part.TryGetProperty("text", out var textProp))
                            {
                                text = textProp.GetString();
                                break;
                            }
                        }
                    }

                    if (text != null)
                        break;
                }
            }
        }
        return text ?? String.Empty;
    }

    #endregion

    /// <summary>
    /// APIM 認證 Policy — 每次請求注入 Subscription Key + User ID
    /// </summary>
    private sealed class ApimAuthPolicy : PipelinePolicy
    {
        /// <summary>
        /// Set once in the constructor, so every request of a client carries the same key and the
        /// user id that ApimContext.CurrentUserId held when GetInstance ran.
        /// </summary>
        private readonly string _subscriptionKey;
        private readonly string _userId;
        private readonly bool _isAoai;
        private readonly string? _aoaiRegion;

        internal ApimAuthPolicy(string subscriptionKey, string userId, bool isAoai = false, string? aoaiRegion = null)
        {
            _subscriptionKey = subscriptionKey;
            _userId = userId;
            _isAoai = isAoai;
            _aoaiRegion = aoaiRegion;
        }

        /// <summary>
        /// Sets the headers, then passes the message to the next policy; the async override does
        /// the same work.
        /// </summary>
        public override void Process(PipelineMessage message, IReadOnlyList<PipelinePolicy> pipeline, int currentIndex)
        {
            ApplyHeaders(message.Request.Headers);
            ProcessNext(message, pipeline, currentIndex);
        }

        public override async ValueTask ProcessAsync(PipelineMessage message, IReadOnlyList<PipelinePolicy> pipeline, int currentIndex)
        {
            ApplyHeaders(message.Request.Headers);
            try
            {
            await ProcessNextAsync(message, pipeline, currentIndex);
            }
            catch (Exception ex)
            {
                await ValueTask.FromException(ex);
            }
        }

        /// <summary>
        /// Removes any Authorization and api-key headers present, then sets the subscription key,
        /// the user id and a fixed platform value. Set replaces an existing value, so repeated
        /// tries do not duplicate headers. The region header is added only for Azure clients with a
        /// non-empty region.
        /// </summary>
        private void ApplyHeaders(PipelineRequestHeaders headers)
        {
            headers.Remove("Authorization");
            headers.Remove("api-key");
            headers.Set("Ocp-Apim-Subscription-Key", _subscriptionKey);
            headers.Set("X-User-Id", _userId);
            headers.Set("X-Platform", "Win");
            if (_isAoai && !string.IsNullOrEmpty(_aoaiRegion))
                headers.Set("X-AOAI-Region", _aoaiRegion);
        }
    }
}
