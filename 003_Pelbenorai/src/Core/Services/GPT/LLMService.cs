using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoVio;

namespace Pelbenor.ai.Core.Services.GPT;

/// <summary>
/// Contract each model backend implements so callers can switch models without changing how results
/// are delivered.
/// </summary>
public interface LLMService
{
    /// <summary>
    /// Already processed chat to text delta. Just append to result.
    /// </summary>
    /// <param name="messages"></param>
    /// <param name="resultHandler"></param>
    void Chat(List<Message> messages, LLMHelper.ResultHandler resultHandler,
        LLMHelper.CompletionHandler completionHandler, bool isStreamMode = false);
    /// <summary>
    /// Awaitable form, which lets a caller finish one request before sending the next.
    /// </summary>
    Task ChatAsync(List<Message> messages, LLMHelper.ResultHandler resultHandler,
        LLMHelper.CompletionHandler completionHandler, bool isStreamMode = false);
}
