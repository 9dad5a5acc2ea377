/*
 * Wraps chat completion calls to the OpenAI or Azure OpenAI service as an LLMService. A GPTService
 * is built from a SupportedModel and a Provider, and the constructor turns the model into the name
 * that provider expects and keeps it in Model. Each Chat or ChatAsync call builds a fresh client
 * for the chosen provider and converts the caller's Message list to SDK chat messages. It prepends
 * the custom system prompt if one is set and sends the request at temperature zero. Text returns
 * through the caller's result handler, either streamed in throttled batches or as one final
 * string, and the completion handler runs last with any exception or null.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Threading.Tasks;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Extensions;
using OpenAI.Chat;
using Azure.AI.OpenAI;
using TelnoVio;
using OpenAI;

namespace Pelbenor.ai.Core.Services.GPT;

public class GPTService : LLMService
{
    /// <summary>
    /// Descriptor of a model: the static instances name the models the constructor recognises, and
    /// Custom builds any other name, optionally carrying its own system prompt and API key.
    /// </summary>
    public class SupportedModel
    {
        public string ModelName { get; }
        public string SystemPrompt { get; }
        public string ApiKey { get; }

        /// <summary>
        /// These names are keys matched in the GPTService constructor, not necessarily the names
        /// sent to the service; for example Gpt4o is sent as gpt-4o or gpt-4o-global.
        /// </summary>
        public static readonly SupportedModel Gpt35Turbo = new("gpt35Turbo");
        public static readonly SupportedModel Gpt4oMini = new("gpt4oMini");
        public static readonly SupportedModel Gpt4o = new("gpt4o");
        public static readonly SupportedModel Gpt4Turbo = new("gpt4Turbo");
        public static readonly SupportedModel Gpt4p1 = new("gpt-4.1");
        public static readonly SupportedModel Gpt4p1Nano = new("gpt-4.1-nano");
        public static readonly SupportedModel O1 = new("o1");
        public static readonly SupportedModel O1Mini = new("o1Mini");

        public SupportedModel(string modelName, string systemPrompt = null, string apiKey = null)
        {
            ModelName = modelName;
            SystemPrompt = systemPrompt;
            ApiKey = apiKey;
        }

        public static SupportedModel Custom(string modelName, string systemPrompt = null, string apiKey = null)
            => new(modelName, systemPrompt, apiKey);
            
        /// <summary>
        /// Equality covers all three fields, so Custom("gpt4o") matches Gpt4o, but Custom("gpt4o",
        /// "Be brief") does not and reaches the constructor's fallback branch.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is not SupportedModel other)
                return false;
            return ModelName == other.ModelName && 
                  SystemPrompt == other.SystemPrompt && 
                  ApiKey == other.ApiKey;
        }

        /// <summary>
        /// Combines the same three fields that Equals compares, so equal instances hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCode.Combine(ModelName, SystemPrompt, ApiKey);
        }
    }


    public enum Provider
    {
        OpenAI,
        Azure
    }

    /// <summary>
    /// Set only by the constructor's fallback branch for custom models; when null, the OpenAI
    /// client takes its key from the app's stored values, and the Azure client never reads it.
    /// </summary>
    public string ApiKey { get; private set; }
    public string SystemPrompt { get; private set; }
    public SupportedModel Model { get; private set; }

    public Provider ServiceProvider { get; private set; }

    /// <summary>
    /// Provider picked by the single-argument constructor.
    /// </summary>
    public static Provider DefaultProvider { get; private set; }

    public GPTService(SupportedModel model) : this(model, DefaultProvider) { }

    public GPTService(SupportedModel model, Provider provider)
    {
        ServiceProvider = provider;

        // Known models are matched by value and replaced by the name the selected provider
        // expects; e.g. Gpt4oMini with Provider.Azure becomes gpt-4o-mini-global, and with OpenAI
        // gpt-4o-mini. These branches keep only the name, so SystemPrompt and ApiKey stay null for
        // them.
        if (model.Equals(SupportedModel.Gpt35Turbo))
        {
            // Azure: gpt-35-turbo, OpenAI: gpt35Turbo
            Model = provider == Provider.Azure ? SupportedModel.Custom("gpt-35-turbo") : SupportedModel.Gpt35Turbo;
        }
        else if (model.Equals(SupportedModel.Gpt4oMini))
        {
            // Azure: gpt-4o-mini-global, OpenAI: gpt-4o-mini
            Model = provider == Provider.Azure ? SupportedModel.Custom("gpt-4o-mini-global") : SupportedModel.Custom("gpt-4o-mini");
        }
        else if (model.Equals(SupportedModel.Gpt4o))
        {
            // Azure: gpt-4o-global, OpenAI: gpt-4o
            Model = provider == Provider.Azure ? SupportedModel.Custom("gpt-4o-global") : SupportedModel.Custom("gpt-4o");
        }
        else if (model.Equals(SupportedModel.Gpt4p1))
        {
            Model = provider == Provider.Azure ? SupportedModel.Custom("gpt-4.1-global") : SupportedModel.Custom("gpt-4.1");
        }
        else if (model.Equals(SupportedModel.Gpt4p1Nano))
        {
            Model = provider == Provider.Azure ? SupportedModel.Custom("gpt-4.1-nano-global") : SupportedModel.Custom("gpt-4.1-nano");
        }
        else if (model.Equals(SupportedModel.Gpt4Turbo))
        {
            // Gpt4Turbo, O1 and O1Mini map to the same name for both providers.
            Model = SupportedModel.Gpt4Turbo;
        }
        else if (model.Equals(SupportedModel.O1))
        {
            Model = SupportedModel.Custom("o1-preview");
        }
        else if (model.Equals(SupportedModel.O1Mini))
        {
            Model = SupportedModel.Custom("o1-mini");
        }
        else
        {
            // Any unrecognised model, including a known name with a prompt or key attached, is
            // sent under its own name and contributes its prompt and key to the service.
            Model = SupportedModel.Custom(model.ModelName);
            SystemPrompt = model.SystemPrompt;
            ApiKey = model.ApiKey;
        }
    }

    private ChatMessageRole ChatRoleToSDKRole(Role role)
    {
        return role switch
        {
            Role.System => ChatMessageRole.System,
            Role.Assistant => ChatMessageRole.Assistant,
            Role.User => ChatMessageRole.User,
            _ => throw new ArgumentOutOfRangeException(nameof(role), role, null)
        };
    }

    /// <summary>
    /// Builds a new client on every call; both branches route through the proxy HttpClient from
    /// ProxyHelper when one is returned, otherwise the SDK's default transport is used.
    /// </summary>
    private OpenAIClient GetChatService(Provider provider)
    {
        if(provider == Provider.Azure)
        {
            // The endpoint and key come from named values in the app's DormetroStone service, each
            // Base64-decoded by FromBase64.
            var uri = new Uri(App.GetService<QuanoDex.DormetroStone>().ToString("RallyAOpenNipponAIInEastusTaiwanEndpoint2013").FromBase64());
            var credential = new System.ClientModel.ApiKeyCredential(App.GetService<QuanoDex.DormetroStone>().ToString("RallyAOpenNipponAIInEastus").FromBase64());
            var option = new AzureOpenAIClientOptions(AzureOpenAIClientOptions.ServiceVersion.V2025_01_01_Preview);
            
            var azureClient = ProxyHelper.GetWebProxyClient("https://openai-east-us.example:443");
            if (azureClient != null)
            {
                option.Transport = new System.ClientModel.Primitives.HttpClientPipelineTransport(azureClient);
            }

            return new AzureOpenAIClient(uri, credential, option);
        }
        else
        {
            // A custom model's ApiKey takes precedence over the stored key.
            var credential = new System.ClientModel.ApiKeyCredential(ApiKey ?? App.GetService<QuanoDex.DormetroStone>().ToString("RallyOpenNipponAI").FromBase64());
            var option = new OpenAIClientOptions();

            var newClient = ProxyHelper.GetWebProxyClient("https://api.openai.com:443");
            if (newClient != null)
            {
                option.Transport = new System.ClientModel.Primitives.HttpClientPipelineTransport(newClient);
            }

            return new OpenAIClient(credential, option);
        }
    }

    private static List<ChatMessage> MakeChatMessage(List<Message> messages)
    {
        // System and Assistant roles map to their SDK message types, and every other role becomes
        // a user message.
        return messages.Select(x =>
        {
            if (x.Role == Role.System)
            {
                return new SystemChatMessage(x.Content);
            }
            if (x.Role == Role.Assistant)
            {
                // The cast gives the lambda's returns the common type ChatMessage, so Select
                // yields a List<ChatMessage>.
                return (ChatMessage)new AssistantChatMessage(x.Content);
            }
            return new UserChatMessage(x.Content);
        }).ToList();
    }

    /// <summary>
    /// Fire-and-forget entry point: the returned task is discarded, so the caller learns the
    /// outcome only through the handlers; exceptions inside the request are caught and reported
    /// there.
    /// </summary>
    public void Chat(List<Message> messages, LLMHelper.ResultHandler resultHandler, LLMHelper.CompletionHandler completionHandler, bool isStreamMode = true)
    {
        var chatService = GetChatService(ServiceProvider);

        // set to false if you want to wait for complete message
        if (isStreamMode)
        {
            _ = ChatStreaming(chatService, messages: messages, resultHandler: resultHandler, completionHandler: completionHandler);
        }
        else
        {
            _ = Chat(chatService, messages: messages, resultHandler: resultHandler, completionHandler: completionHandler);
        }
    }


    /// <summary>
    /// Task.Run moves the whole request, including the handler callbacks, onto a thread-pool
    /// thread, so handlers may run off the caller's thread.
    /// </summary>
    private Task ChatStreaming(OpenAIClient chatService, List<Message> messages, LLMHelper.ResultHandler resultHandler, LLMHelper.CompletionHandler completionHandler)
    {
        return Task.Run(async () =>
        {
            await ChatStreamingAsync(chatService, messages, resultHandler, completionHandler);
        });
    }
    private Task Chat(OpenAIClient chatService, List<Message> messages, LLMHelper.ResultHandler resultHandler, LLMHelper.CompletionHandler completionHandler)
    {
        return Task.Run(async () =>
        {
            await ChatAsync(chatService, messages, resultHandler, completionHandler);
        });
    }

    /// <summary>
    /// Awaitable counterpart of Chat without Task.Run; the returned task completes only after the
    /// completion handler has run.
    /// </summary>
    public async Task ChatAsync(
        List<Message> messages,
        LLMHelper.ResultHandler resultHandler,
        LLMHelper.CompletionHandler completionHandler,
        bool isStreamMode = true
        )
    {
        var chatService = GetChatService(ServiceProvider);

        // set to false if you want to wait for complete message
        if (isStreamMode)
        {
            await ChatStreamingAsync(chatService, messages: messages, resultHandler: resultHandler, completionHandler: completionHandler);
        }
        else
        {
            await ChatAsync(chatService, messages: messages, resultHandler: resultHandler, completionHandler: completionHandler);
        }
    }

    /// <summary>
    /// Streams the reply and reports it through resultHandler in batches, then makes a final call
    /// with isFinished true; on failure the exception message is sent as the final result instead.
    /// completionHandler always runs last, with the exception or null.
    /// </summary>
    public async Task ChatStreamingAsync(OpenAIClient chatService, List<Message> messages, LLMHelper.ResultHandler resultHandler, LLMHelper.CompletionHandler completionHandler)
    {
        Exception resultException = null;
        try
        {
            var chatClient = chatService.GetChatClient(Model.ModelName);
            var chatMessages = MakeChatMessage(messages);

            if (!String.IsNullOrEmpty(SystemPrompt))
            {
                // The service-level prompt goes before any system messages already in the caller's
                // list.
                chatMessages.Insert(0, new SystemChatMessage(SystemPrompt));
            }
            var options = new ChatCompletionOptions()
            {
                Temperature = 0f // Lower temperature for more deterministic and focused output
            };
            var responseStream = chatClient.CompleteChatStreamingAsync(chatMessages, options);

            // Starting one second in the past makes the first non-empty chunk flush at once.
            DateTime lastDateTime = DateTime.Now.AddSeconds(-1);
            StringBuilder resultSection = new StringBuilder();

            // Pass the output to the result handler in chunks as it is generated.
            await foreach (StreamingChatCompletionUpdate chatUpdate in responseStream)
            {
                foreach (var stream in chatUpdate.ContentUpdate)
                {
                    if (!string.IsNullOrEmpty(stream.Text))
                    {
                        resultSection.Append(stream.Text);

                        DateTime nowDateTime = DateTime.Now;
                        // Text is buffered and flushed only when more than 100 ms have passed
                        // since the last flush; e.g. chunks at 0, 50 and 130 ms give a flush at 0
                        // ms and another at 130 ms carrying both later chunks. Each call passes
                        // only the text since the previous call, not the accumulated reply.
                        if ((nowDateTime - lastDateTime).TotalMilliseconds > 100)
                        {
                            resultHandler(resultSection.ToString(), isFinished: false);
                            resultSection.Clear();
                            lastDateTime = nowDateTime;
                        }
                    }
                }
            }

            // Whatever is still buffered, possibly an empty string, is delivered with isFinished
            // true.
            var result = resultSection.Length > 0 ? resultSection.ToString() : "";
            resultHandler(result, isFinished: true);
        }
        catch (Exception ex)
        {
            resultException = ex;
            // Text already flushed is not retracted; the handler receives the error message as the
            // finishing piece.
            resultHandler(ex.Message, isFinished: true);
        }
        finally
        {
            completionHandler(resultException);
        }
    }

    /// <summary>
    /// Non-streaming variant: one request, one resultHandler call with isFinished true, then
    /// completionHandler with the exception or null.
    /// </summary>
    private async Task ChatAsync(OpenAIClient chatService, List<Message> messages, LLMHelper.ResultHandler resultHandler, LLMHelper.CompletionHandler completionHandler)
    {
        Exception resultException = null;
        try
        {
            var chatClient = chatService.GetChatClient(Model.ModelName);
            var chatMessages = MakeChatMessage(messages);
            if (!String.IsNullOrEmpty(SystemPrompt))
            {
                chatMessages.Insert(0, new SystemChatMessage(SystemPrompt));
            }
            var options = new ChatCompletionOptions()
            {
                Temperature = 0f // Lower temperature for more deterministic and focused output
            };
            var response = await chatClient.CompleteChatAsync(chatMessages, options);

            // Uses only the first content part; with no content parts the refusal text is taken,
            // and a null or empty result becomes an empty string.
            var resultText = response.Value.Content.Count > 0 ? response.Value.Content[0].Text : response.Value.Refusal;
            var result = !String.IsNullOrEmpty(resultText) ? resultText : "";

            resultHandler(result, isFinished: true);
        }
        catch (Exception ex)
        {
            resultException = ex;
            resultHandler(ex.Message, isFinished: true);
        }
        finally
        {
            completionHandler(resultException);
        }
    }
}
