// Stand-in for the Microsoft.CognitiveServices.Speech SDK (a cloud speech service that can't be had
// here): the conversation transcriber, a recognition session like SpeechRecognizer's that produces
// no text and no speakers.
using Microsoft.CognitiveServices.Speech.Audio;

namespace Microsoft.CognitiveServices.Speech.Transcription;

public class ConversationTranscriptionResult : RecognitionResult
{
    internal ConversationTranscriptionResult(ResultReason reason, long offsetInTicks, string errorDetails = "") : base(reason, offsetInTicks, errorDetails) { }

    public string SpeakerId => string.Empty;
}

public class ConversationTranscriptionEventArgs : RecognitionEventArgs
{
    internal ConversationTranscriptionEventArgs(string sessionId, ConversationTranscriptionResult result) : base(sessionId, (ulong)result.OffsetInTicks) => Result = result;

    public ConversationTranscriptionResult Result { get; }
}

public class ConversationTranscriptionCanceledEventArgs : ConversationTranscriptionEventArgs
{
    internal ConversationTranscriptionCanceledEventArgs(string sessionId, ConversationTranscriptionResult result, CancellationReason reason, CancellationErrorCode errorCode)
        : base(sessionId, result) => (Reason, ErrorCode) = (reason, errorCode);

    public CancellationReason Reason { get; }
    public CancellationErrorCode ErrorCode { get; }
    public string ErrorDetails => Result.ErrorDetails;
}

public sealed class ConversationTranscriber : Recognizer
{
    public ConversationTranscriber(SpeechConfig speechConfig) : base(speechConfig, null) { }
    public ConversationTranscriber(SpeechConfig speechConfig, AudioConfig audioConfig) : base(speechConfig, audioConfig) { }
    /// <summary>
    /// The language argument is dropped, where the SDK transcribes in the languages it names.
    /// </summary>
    public ConversationTranscriber(SpeechConfig speechConfig, AutoDetectSourceLanguageConfig autoDetectSourceLanguageConfig, AudioConfig audioConfig) : base(speechConfig, audioConfig) { }

    /// <summary>
    /// Never raised, nor is Transcribed, where the SDK raises both as speech is transcribed.
    /// </summary>
    public event EventHandler<ConversationTranscriptionEventArgs> Transcribing;
    public event EventHandler<ConversationTranscriptionEventArgs> Transcribed;
    public event EventHandler<ConversationTranscriptionCanceledEventArgs> Canceled;

    public Task StartTranscribingAsync() => StartSessionAsync();

    public Task StopTranscribingAsync() => StopSessionAsync();

    private protected override void RaiseCanceled(string id, CancellationReason reason, CancellationErrorCode code, string details) =>
        Canceled?.Invoke(this, new ConversationTranscriptionCanceledEventArgs(id, new ConversationTranscriptionResult(ResultReason.Canceled, CurrentOffsetTicks, details), reason, code));
}
