// Stand-in for the Microsoft.CognitiveServices.Speech SDK (a cloud speech service that can't be had
// here): the synthesizer. There is no voice service, so every request ends cancelled with an error
// result and no audio, through the same events and result the SDK gives for a failed request.
using Microsoft.CognitiveServices.Speech.Audio;

namespace Microsoft.CognitiveServices.Speech;

public enum SpeechSynthesisBoundaryType { Word, Punctuation, Sentence }

public class SpeechSynthesisResult : IDisposable
{
    internal SpeechSynthesisResult(ResultReason reason, string errorDetails) => (Reason, ErrorDetails) = (reason, errorDetails);

    public string ResultId { get; } = Guid.NewGuid().ToString("N");
    public ResultReason Reason { get; }
    public byte[] AudioData { get; } = [];
    public TimeSpan AudioDuration => TimeSpan.Zero;
    public PropertyCollection Properties { get; } = new();
    internal string ErrorDetails { get; }

    public void Dispose() { }
}

public class SpeechSynthesisCancellationDetails
{
    private SpeechSynthesisCancellationDetails(string errorDetails) => ErrorDetails = errorDetails;

    public CancellationReason Reason => CancellationReason.Error;
    /// <summary>
    /// Fixed for every result in this stub, where the SDK reports the reason and code of the actual
    /// failure.
    /// </summary>
    public CancellationErrorCode ErrorCode => CancellationErrorCode.ServiceUnavailable;
    public string ErrorDetails { get; }

    public static SpeechSynthesisCancellationDetails FromResult(SpeechSynthesisResult result) => new(result.ErrorDetails);
}

public class SpeechSynthesisEventArgs : EventArgs
{
    internal SpeechSynthesisEventArgs(SpeechSynthesisResult result) => Result = result;

    public SpeechSynthesisResult Result { get; }
}

public class SpeechSynthesisWordBoundaryEventArgs : EventArgs
{
    public string ResultId { get; init; } = string.Empty;
    public ulong AudioOffset { get; init; }
    public TimeSpan Duration { get; init; }
    public uint TextOffset { get; init; }
    public uint WordLength { get; init; }
    public string Text { get; init; } = string.Empty;
    public SpeechSynthesisBoundaryType BoundaryType { get; init; }
}

public class SpeechSynthesizer : IDisposable
{
    private const string NoService = "No speech synthesis service in this build (stand-in).";

    public SpeechSynthesizer(SpeechConfig speechConfig) : this(speechConfig, AudioConfig.FromDefaultSpeakerOutput()) { }

    /// <summary>
    /// The audio output given here is ignored, where the SDK plays or writes the synthesised audio
    /// to it.
    /// </summary>
    public SpeechSynthesizer(SpeechConfig speechConfig, AudioConfig audioConfig) => Properties = speechConfig.Properties;

    public PropertyCollection Properties { get; }

    public event EventHandler<SpeechSynthesisEventArgs> SynthesisStarted;
    public event EventHandler<SpeechSynthesisEventArgs> Synthesizing;
    public event EventHandler<SpeechSynthesisEventArgs> SynthesisCompleted;
    public event EventHandler<SpeechSynthesisEventArgs> SynthesisCanceled;
    public event EventHandler<SpeechSynthesisWordBoundaryEventArgs> WordBoundary;

    public Task<SpeechSynthesisResult> SpeakTextAsync(string text) => Task.FromResult(Fail());
    public Task<SpeechSynthesisResult> SpeakSsmlAsync(string ssml) => Task.FromResult(Fail());
    public Task<SpeechSynthesisResult> StartSpeakingTextAsync(string text) => Task.FromResult(Fail());
    public Task<SpeechSynthesisResult> StartSpeakingSsmlAsync(string ssml) => Task.FromResult(Fail());
    public Task StopSpeakingAsync() => Task.CompletedTask;

    private SpeechSynthesisResult Fail()
    {
        var result = new SpeechSynthesisResult(ResultReason.Canceled, NoService);
        SynthesisCanceled?.Invoke(this, new SpeechSynthesisEventArgs(result));
        return result;
    }

    public void Dispose() { }
}
