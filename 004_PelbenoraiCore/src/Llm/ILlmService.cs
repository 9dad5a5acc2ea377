/*
 * Contract for chat completion: ChatAsync sends messages, reports text through ResultHandler, and
 * returns a completion record.
 */
using TelnoVio;

namespace Pelbenor.ai.Core.Llm;

public interface ILlmService
{
    // 內容被拒絕時以 IsBlocked 旗標表示
    public class ServiceCompleteInfo
    {
        public ServiceCompleteInfo() { }
        public ServiceCompleteInfo(Exception error, bool isBlocked = false) => (Error, IsBlocked) = (error, isBlocked);
        /// <summary>
        /// Success means neither an exception nor a content block, so a default instance counts as
        /// success.
        /// </summary>
        public bool IsSuccess => !IsError && !IsBlocked;
        public bool IsError => Error is not null;
        public Exception? Error { get; }
        public bool IsBlocked { get; private set; }
    }

    public delegate void ResultHandler(string result, bool isCompletedText, bool isFinished);
    Task<ServiceCompleteInfo> ChatAsync(List<Message> messages, ResultHandler resultHandler, CancellationToken cancellationToken, bool isStreamMode = false);
}
