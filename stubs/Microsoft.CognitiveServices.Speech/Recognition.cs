// Stand-in for the Microsoft.CognitiveServices.Speech SDK (a cloud speech service that can't be had
// here). A session reads the whole audio input, as the service would receive it, and raises the
// session events; there is no recognition engine, so no text is ever produced. When the input
// ends, Canceled reports EndOfStream, as the SDK does.
using Microsoft.CognitiveServices.Speech.Audio;

namespace Microsoft.CognitiveServices.Speech;

public class SessionEventArgs : EventArgs
{
    internal SessionEventArgs(string sessionId) => SessionId = sessionId;

    public string SessionId { get; }
}

public class RecognitionEventArgs : SessionEventArgs
{
    internal RecognitionEventArgs(string sessionId, ulong offset) : base(sessionId) => Offset = offset;

    public ulong Offset { get; }
}

public class RecognitionResult
{
    internal RecognitionResult(ResultReason reason, long offsetInTicks, string errorDetails = "")
    {
        Reason = reason;
        OffsetInTicks = offsetInTicks;
        ErrorDetails = errorDetails;
    }

    public string ResultId { get; } = Guid.NewGuid().ToString("N");
    public ResultReason Reason { get; }
    /// <summary>
    /// Always empty here, where the SDK gives the recognised text of the result.
    /// </summary>
    public string Text => string.Empty;
    public TimeSpan Duration => TimeSpan.Zero;
    public long OffsetInTicks { get; }
    public PropertyCollection Properties { get; } = new();
    internal string DetectedLanguage => string.Empty;
    internal string ErrorDetails { get; }
}

public class SpeechRecognitionResult : RecognitionResult
{
    internal SpeechRecognitionResult(ResultReason reason, long offsetInTicks, string errorDetails = "") : base(reason, offsetInTicks, errorDetails) { }
}

public class SpeechRecognitionEventArgs : RecognitionEventArgs
{
    internal SpeechRecognitionEventArgs(string sessionId, SpeechRecognitionResult result) : base(sessionId, (ulong)result.OffsetInTicks) => Result = result;

    public SpeechRecognitionResult Result { get; }
}

public class SpeechRecognitionCanceledEventArgs : SpeechRecognitionEventArgs
{
    internal SpeechRecognitionCanceledEventArgs(string sessionId, SpeechRecognitionResult result, CancellationReason reason, CancellationErrorCode errorCode)
        : base(sessionId, result) => (Reason, ErrorCode) = (reason, errorCode);

    public CancellationReason Reason { get; }
    public CancellationErrorCode ErrorCode { get; }
    public string ErrorDetails => Result.ErrorDetails;
}

public class CancellationDetails
{
    private CancellationDetails(CancellationReason reason, CancellationErrorCode errorCode, string errorDetails) =>
        (Reason, ErrorCode, ErrorDetails) = (reason, errorCode, errorDetails);

    public CancellationReason Reason { get; }
    public CancellationErrorCode ErrorCode { get; }
    public string ErrorDetails { get; }

    public static CancellationDetails FromResult(RecognitionResult result) => string.IsNullOrEmpty(result.ErrorDetails)
        ? new(CancellationReason.EndOfStream, CancellationErrorCode.NoError, string.Empty)
        : new(CancellationReason.Error, CancellationErrorCode.RuntimeError, result.ErrorDetails);
}

public enum NoMatchReason { NotRecognized = 1, InitialSilenceTimeout = 2, InitialBabbleTimeout = 3, KeywordNotRecognized = 4, EndSilenceTimeout = 5 }

/// <summary>Why a result recognised nothing; the stand-in has no engine, so nothing is ever recognised.</summary>
public class NoMatchDetails
{
    private NoMatchDetails(NoMatchReason reason) => Reason = reason;

    public NoMatchReason Reason { get; }

    public static NoMatchDetails FromResult(RecognitionResult result) => new(NoMatchReason.NotRecognized);
}

/// <summary>One alternative of a detailed result.</summary>
public class DetailedSpeechRecognitionResult
{
    public double Confidence { get; init; }
    public string Text { get; init; } = string.Empty;
    public string LexicalForm { get; init; } = string.Empty;
    public string NormalizedForm { get; init; } = string.Empty;
    public string MaskedNormalizedForm { get; init; } = string.Empty;
}

public static class RecognitionResultExtensions
{
    /// <summary>The alternatives of a detailed result; the stand-in recognises nothing, so there are none.</summary>
    public static IEnumerable<DetailedSpeechRecognitionResult> Best(this RecognitionResult result) => [];
}

/// <summary>
/// One recognition session over the audio input: SessionStarted, the input read to its end or
/// until stopped, then (at the end of the input) Canceled with EndOfStream, and SessionStopped.
/// </summary>
public abstract class Recognizer : IDisposable
{
    private readonly AudioConfig audioConfig;
    private CancellationTokenSource sessionCts;
    private Task sessionTask;
    private string sessionId;
    private int stoppedRaised;

    protected Recognizer(SpeechConfig speechConfig, AudioConfig audioConfig)
    {
        SpeechConfig = speechConfig;
        this.audioConfig = audioConfig ?? AudioConfig.FromDefaultMicrophoneInput();
    }

    internal SpeechConfig SpeechConfig { get; }

    public PropertyCollection Properties => SpeechConfig.Properties;

    public event EventHandler<SessionEventArgs> SessionStarted;
    public event EventHandler<SessionEventArgs> SessionStopped;
    /// <summary>
    /// Never raised in this stub, nor are Recognizing and Recognized, where the SDK raises them as
    /// speech is detected and recognised.
    /// </summary>
    public event EventHandler<RecognitionEventArgs> SpeechStartDetected;
    public event EventHandler<RecognitionEventArgs> SpeechEndDetected;

    /// <summary>Bytes of audio read in this session.</summary>
    internal long BytesRead { get; private set; }

    internal HashSet<string> Phrases { get; } = new();

    protected Task StartSessionAsync()
    {
        if (sessionTask is not null)
        {
            return Task.CompletedTask;
        }
        sessionId = Guid.NewGuid().ToString("N");
        stoppedRaised = 0;
        BytesRead = 0;
        sessionCts = new CancellationTokenSource();
        SessionStarted?.Invoke(this, new SessionEventArgs(sessionId));
        var token = sessionCts.Token;
        sessionTask = Task.Run(() => ReadSession(token));
        return Task.CompletedTask;
    }

    protected async Task StopSessionAsync()
    {
        var task = sessionTask;
        if (task is null)
        {
            return;
        }
        sessionCts.Cancel();
        await task.ConfigureAwait(false);
        sessionTask = null;
        RaiseStopped();
    }

    private void ReadSession(CancellationToken token)
    {
        var buffer = new byte[3200];
        try
        {
            int read;
            while (!token.IsCancellationRequested && (read = audioConfig.Input?.ReadAudio(buffer, token) ?? 0) > 0)
            {
                BytesRead += read;
            }
        }
        catch (Exception e) when (!token.IsCancellationRequested)
        {
            RaiseCanceled(sessionId, CancellationReason.Error, CancellationErrorCode.RuntimeError, e.Message);
            RaiseStopped();
            return;
        }
        if (!token.IsCancellationRequested)
        {
            RaiseCanceled(sessionId, CancellationReason.EndOfStream, CancellationErrorCode.NoError, string.Empty);
            RaiseStopped();
        }
    }

    private void RaiseStopped()
    {
        if (Interlocked.Exchange(ref stoppedRaised, 1) == 0)
        {
            SessionStopped?.Invoke(this, new SessionEventArgs(sessionId));
        }
    }

    private protected abstract void RaiseCanceled(string id, CancellationReason reason, CancellationErrorCode code, string details);

    /// <summary>Offset in ticks of the audio read so far, for the format of the input.</summary>
    private protected long CurrentOffsetTicks
    {
        get
        {
            var format = audioConfig.Input?.Format ?? AudioStreamFormat.GetDefaultInputFormat();
            var bytesPerSecond = Math.Max(1L, format.SamplesPerSecond * format.Channels * (format.BitsPerSample / 8));
            return BytesRead * TimeSpan.TicksPerSecond / bytesPerSecond;
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        sessionCts?.Cancel();
    }
}

public sealed class SpeechRecognizer : Recognizer
{
    public SpeechRecognizer(SpeechConfig speechConfig) : base(speechConfig, null) { }
    public SpeechRecognizer(SpeechConfig speechConfig, AudioConfig audioConfig) : base(speechConfig, audioConfig) { }
    /// <summary>
    /// The language arguments of this and the next two constructors are dropped, where the SDK
    /// recognises in the languages they name.
    /// </summary>
    public SpeechRecognizer(SpeechConfig speechConfig, AutoDetectSourceLanguageConfig autoDetectSourceLanguageConfig, AudioConfig audioConfig) : base(speechConfig, audioConfig) { }
    public SpeechRecognizer(SpeechConfig speechConfig, SourceLanguageConfig sourceLanguageConfig, AudioConfig audioConfig) : base(speechConfig, audioConfig) { }
    public SpeechRecognizer(SpeechConfig speechConfig, string language, AudioConfig audioConfig) : base(speechConfig, audioConfig) { }

    public event EventHandler<SpeechRecognitionEventArgs> Recognizing;
    public event EventHandler<SpeechRecognitionEventArgs> Recognized;
    public event EventHandler<SpeechRecognitionCanceledEventArgs> Canceled;

    public Task StartContinuousRecognitionAsync() => StartSessionAsync();

    public Task StopContinuousRecognitionAsync() => StopSessionAsync();

    /// <summary>Reads the input to its end (as one utterance would be sent) and reports no match.</summary>
    public async Task<SpeechRecognitionResult> RecognizeOnceAsync()
    {
        var done = new TaskCompletionSource();
        EventHandler<SessionEventArgs> onStopped = (_, _) => done.TrySetResult();
        SessionStopped += onStopped;
        await StartSessionAsync();
        await done.Task.ConfigureAwait(false);
        SessionStopped -= onStopped;
        await StopSessionAsync();
        // Always NoMatch at offset 0, and only after the whole input has been read, where the SDK
        // returns the first recognised utterance as soon as it ends.
        return new SpeechRecognitionResult(ResultReason.NoMatch, 0);
    }

    private protected override void RaiseCanceled(string id, CancellationReason reason, CancellationErrorCode code, string details) =>
        Canceled?.Invoke(this, new SpeechRecognitionCanceledEventArgs(id, new SpeechRecognitionResult(ResultReason.Canceled, CurrentOffsetTicks, details), reason, code));
}

/// <summary>Recognition phrase hints; kept, as there is no engine to bias.</summary>
public sealed class PhraseListGrammar
{
    private readonly Recognizer recognizer;

    private PhraseListGrammar(Recognizer recognizer) => this.recognizer = recognizer;

    public static PhraseListGrammar FromRecognizer(Recognizer recognizer) => new(recognizer);

    public void AddPhrase(string text) => recognizer.Phrases.Add(text);

    public void Clear() => recognizer.Phrases.Clear();
}
