using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using Dormetro.LocalASR.Core.Vad;
using Whisper.net;

namespace Dormetro.LocalASR.Core.Whisper;

internal sealed class WhisperEngine : IAsrEngine, IDisposable
{
    private const int SampleRate = 16000;

    private readonly WhisperFactory whisperFactory;
    private readonly WhisperFactory? previewFactory;
    private readonly WhisperEngineOptions options;

    public WhisperEngine(
        string whisperModelPath,
        string vadModelPath,
        WhisperEngineOptions? options = null,
        string? previewModelPath = null)
    {
        this.options = options ?? new WhisperEngineOptions();
        var factoryOptions = new WhisperFactoryOptions
        {
            UseGpu    = this.options.UseGpu,
            GpuDevice = this.options.GpuDevice,
        };
        whisperFactory = WhisperFactory.FromPath(whisperModelPath, factoryOptions);
        previewFactory = previewModelPath is null ? null : WhisperFactory.FromPath(previewModelPath, factoryOptions);
        vad = new SileroVadEngine(vadModelPath);
    }

    /// <summary>
    /// Fires when the preview (stabilization) inference pass starts (<c>true</c>) and ends (<c>false</c>).
    /// </summary>
    public event Action<bool>? PreviewBusyChanged;

    /// <summary>
    /// Fires when the recognize (final) inference pass starts (<c>true</c>) and ends (<c>false</c>).
    /// </summary>
    public event Action<bool>? RecognizeBusyChanged;

    // ── Language prompts ──────────────────────────────────────────────────────

    // Whisper's prompt biases the decoder without constraining output; for zh
    // it steers the model toward Traditional Chinese with punctuation.
    private static readonly Dictionary<string, string> LanguagePrompts =
        new() { ["zh"] = "以下是繁體中文的句子，使用標點符號。" };

    // ── Background-annotation filtering ──────────────────────────────────────

    // Whisper emits bracketed/parenthesised background annotations such as
    // [MUSIC], [Applause], [BLANK_AUDIO] when it hallucinates on near-silent
    // segments. These aren't speech, so we strip them before forwarding.
    private static readonly Regex AnnotationRegex = new(
        @"\[[^\]]*\]|\([^)]*\)|（[^）]*）",
        RegexOptions.Compiled);

    private static readonly Regex WhitespaceRegex = new(@"\s+", RegexOptions.Compiled);

    // ── Leading-fragment confidence filter ───────────────────────────────────

    // A long segment may accumulate audio from a noisy lead-in and then a
    // separate utterance. Whisper transcribes both in one pass, producing a
    // low-confidence leading fragment concatenated directly onto the real text.
    // When the first real token falls below the confidence threshold, at most
    // MaxLeadingTrimChars leading characters are dropped.
    private const float LeadingTokenConfidenceThreshold = 0.30f;
    private const int MaxLeadingTrimChars = 4;

    private static readonly char[] LeadingTrimChars = [' ', '，', '。', '、', '；', '：', ',', '.', ';', ':', '！', '!', '？', '?'];

    // ── Adaptive VAD segmentation ────────────────────────────────────────────

    private const int WindowSize = 512;
    private const int AdaptiveStepWindows = 3;

    private static readonly TimeSpan MinSegmentLimit       = TimeSpan.FromSeconds(10);
    private static readonly TimeSpan HardSegmentLimit      = TimeSpan.FromSeconds(30);
    private static readonly TimeSpan AdaptiveStrictSilence = TimeSpan.FromMilliseconds(500);
    private static readonly TimeSpan AdaptiveLooseSilence  = TimeSpan.FromMilliseconds(200);
    private static readonly TimeSpan MinDipSilence         = TimeSpan.FromMilliseconds(160);

    private readonly record struct VadSegment(List<short> Samples, long StartSample, bool IsPreview);

    // ── Streaming VAD segmentation ────────────────────────────────────────────

    private readonly SileroVadEngine vad;

    /// <summary>
    /// Detects complete speech segments from a PCM stream (16-bit little-endian mono).
    ///
    /// Algorithm:
    ///   - Pre-speech buffer: keeps the most-recent padding of audio so the first
    ///     speech frame has leading context.
    ///   - Speech end: a run of non-speech windows at least as long as the adaptive
    ///     threshold, once the segment has reached the minimum segment length. The
    ///     threshold steps toward strict after short segments and toward loose after
    ///     long ones.
    ///   - Soft split: when the segment reaches the configured maximum length, it is cut
    ///     at the current or longest recorded pause if one is long enough.
    ///   - Hard split: at the Whisper 30s cap the segment is cut at the best pause or,
    ///     failing that, at the cap itself.
    ///   - Preview segments are emitted at the configured interval while speech continues.
    /// </summary>
    private async IAsyncEnumerable<VadSegment> DetectSegmentsAsync(
        IAsyncEnumerable<ReadOnlyMemory<byte>> audioStream)
    {
        // Clears the recurrent VAD state so one stream's context does not leak into the next.
        vad.Reset();

        int minSpeechSamples  = (int)(options.MinSpeechDuration.TotalSeconds * SampleRate);
        int pinnedMinSamples  = (int)(MinSegmentLimit.TotalSeconds * SampleRate);       // 10s
        int hardSegmentSamples = (int)(HardSegmentLimit.TotalSeconds * SampleRate);      // 30s — Whisper cap
        int paddingSamples    = (int)(options.PaddingDuration.TotalSeconds * SampleRate);
        // Speech starts at VadThreshold but only counts as silence below the lower value. The gap
        // keeps borderline windows from toggling the state.
        float speechEndThreshold = options.VadThreshold - options.VadThresholdGap;       // hysteresis low-end

        // A zero interval disables preview segments even when a preview model is loaded.
        int previewIntervalSamples = options.PreviewInterval == TimeSpan.Zero
            ? 0 : (int)(options.PreviewInterval.TotalSeconds * SampleRate);

        bool hasPreview = previewFactory is not null && previewIntervalSamples > 0;

        var pre = new Queue<short>();                               // pre-speech rolling buffer
        List<short> buffer     = new();                             // accumulates speech audio
        long        totalFrames   = 0;
        long        segmentStartSample = 0;
        bool        inSpeech = false;

        int  silentFrames       = 0;
        int  lastPreviewBufferCount = 0;
        int  maxFramesInSegment = (int)(options.MaxSegmentDuration.TotalSeconds * SampleRate);

        // At 16 kHz, 500 ms is 8000 samples, which is 15 windows of 512 samples. Likewise, 200 ms
        // gives 6 windows and 160 ms gives 5.
        int adaptiveStrict =
            Math.Max(1, (int)(AdaptiveStrictSilence.TotalSeconds * SampleRate) / WindowSize);
        int adaptiveLoose =
            Math.Max(1, (int)(AdaptiveLooseSilence.TotalSeconds * SampleRate) / WindowSize);
        int minDipSilenceFrames =
            Math.Max(1, (int)(MinDipSilence.TotalSeconds * SampleRate) / WindowSize);
        int adaptiveThreshold = adaptiveLoose; // start loose
        bool softSplitTried = false;

        int bestPauseFrames = 0;   // longest pause seen in the current segment
        int bestPauseSplit  = 0;   // buffer position at the middle of that pause

        var windowBuffer = new short[WindowSize];
        int windowFill = 0;
        var dataBuffer = new float[WindowSize];

        await foreach (var chunk in AudioFormat.WholeSamples(audioStream).ConfigureAwait(false))
        {
            // Process int16 samples (2 bytes each) interleaved as LE bytes
            int cursor = 0;
            while (cursor + 1 < chunk.Length)
            {
                short sample      = (short)(chunk.Span[cursor] | (chunk.Span[cursor + 1] << 8));
                cursor           += 2;

                totalFrames++;
                windowBuffer[windowFill++] = sample;

                // Samples are only evaluated in full 512-sample windows (32 ms at 16 kHz). A
                // partial window waits for the next chunk.
                if (windowFill < WindowSize) continue;

                // Window complete — convert short to float for Silero (normalize by 32768).
                windowFill = 0;
                // Maps int16 to roughly [-1, 1), the float range Silero expects.
                for (int i = 0; i < WindowSize; i++)
                    dataBuffer[i] = windowBuffer[i] / 32768.0f;

                float speechProb = vad.Predict(dataBuffer);

                // ── Before speech onset: keep rolling pre-speech buffer ────
                if (!inSpeech)
                {
                    foreach (var s in windowBuffer)
                        pre.Enqueue(s);
                    // Keeps at most paddingSamples of audio before onset.
                    while (pre.Count > paddingSamples)
                        pre.Dequeue();
                    if (speechProb >= options.VadThreshold)
                    {
                        inSpeech           = true;
                        silentFrames       = 0;
                        // Back-dates the segment start so it covers the pre-speech padding copied
                        // into the buffer (which already ends with this window), keeping reported
                        // timestamps aligned with the audio that is sent to Whisper.
                        segmentStartSample = totalFrames - pre.Count;
                        buffer.Clear();
                        buffer.AddRange(pre);
                        pre.Clear();
                    }
                    continue;
                }

                // ── Inside speech: accumulate and decide split ──────────────
                buffer.AddRange(windowBuffer);

                if (speechProb < speechEndThreshold)
                {
                    silentFrames++;
                }
                else
                {
                    // Speech resumed — remember the middle of the pause that just ended
                    // if it is the longest one so far.
                    int speechResumeSample = buffer.Count - WindowSize;
                    // Sample index in the buffer at the middle of the pause that just ended. For
                    // example, speech resuming at 200000 after 10 silent windows gives (194880 +
                    // 200000) / 2 = 197440.
                    int pauseMiddleSample  = (speechResumeSample - silentFrames * WindowSize + speechResumeSample) / 2;
                    // Pauses ending before the 10s minimum are never recorded as split points. The
                    // >= means that on a tie, the later pause wins.
                    if (silentFrames >= 1 && pauseMiddleSample >= pinnedMinSamples && silentFrames >= bestPauseFrames)
                    {
                        bestPauseFrames = silentFrames;
                        bestPauseSplit  = pauseMiddleSample;
                    }
                    silentFrames = 0;
                }

                if (hasPreview && buffer.Count >= minSpeechSamples && buffer.Count - lastPreviewBufferCount >= previewIntervalSamples)
                {
                    lastPreviewBufferCount = buffer.Count;
                    yield return new VadSegment(buffer, segmentStartSample, IsPreview: true);
                }

                int commitCount;

                // ── Soft split at the configured maximum length ─────────────
                if (!softSplitTried && buffer.Count >= maxFramesInSegment)
                {
                    softSplitTried = true;
                    // Cut at the current end if the ongoing pause is long enough and at least as
                    // long as any earlier one. Otherwise cut at the middle of the best earlier
                    // pause. If neither pause qualifies, commitCount stays 0 and no soft split
                    // happens.
                    commitCount = silentFrames >= minDipSilenceFrames && silentFrames >= bestPauseFrames && buffer.Count >= pinnedMinSamples
                        ? buffer.Count
                        : bestPauseFrames >= minDipSilenceFrames && bestPauseSplit >= pinnedMinSamples
                            ? bestPauseSplit
                            : 0;

                    if (commitCount > 0)
                    {
                        // A forced soft split means the segment ran long, so the pause threshold
                        // relaxes one step toward loose, but never below it.
                        adaptiveThreshold = Math.Max(adaptiveLoose, adaptiveThreshold - AdaptiveStepWindows);

                        if (commitCount >= minSpeechSamples)
                            yield return new VadSegment(buffer.GetRange(0, commitCount), segmentStartSample, IsPreview: false);

                        // Leave the uncommitted remainder in the buffer for the next segment
                        buffer.RemoveRange(0, commitCount);
                        segmentStartSample += commitCount;
                        // A remainder left after a mid-pause cut is still speech, so detection
                        // continues without waiting for a new onset.
                        inSpeech = buffer.Count > 0;
                        if (!inSpeech)
                            silentFrames = 0;
                        lastPreviewBufferCount = 0;
                        bestPauseFrames        = 0;
                        bestPauseSplit         = 0;
                        softSplitTried         = false;
                        continue;
                    }
                }

                // ── Hard split at the Whisper 30s cap ───────────────────────
                if (buffer.Count >= hardSegmentSamples)
                {
                    // Same preference as the soft split, but any nonzero pause qualifies. Failing
                    // both, the whole buffer is cut, so no committed segment ever exceeds the 30s
                    // cap.
                    commitCount = silentFrames >= 1 && silentFrames >= bestPauseFrames && buffer.Count >= pinnedMinSamples
                        ? buffer.Count
                        : bestPauseSplit >= pinnedMinSamples
                            ? bestPauseSplit
                            : buffer.Count;

                    yield return new VadSegment(buffer.GetRange(0, commitCount), segmentStartSample, IsPreview: false);

                    buffer.RemoveRange(0, commitCount);
                    segmentStartSample    += commitCount;
                    inSpeech               = true;
                    silentFrames           = 0;
                    lastPreviewBufferCount = 0;
                    bestPauseFrames        = 0;
                    bestPauseSplit         = 0;
                    softSplitTried         = false;
                    continue;
                }

                // ── Speech end: enough trailing silence on a long-enough segment ──
                int requiredSilence = buffer.Count < maxFramesInSegment ? adaptiveThreshold : minDipSilenceFrames;
                // Segments never end on silence before reaching 10s. Shorter utterances are only
                // emitted on a split or at the end of the stream.
                if (silentFrames < requiredSilence || buffer.Count < pinnedMinSamples)
                    continue;

                commitCount = buffer.Count;
                if (buffer.Count >= minSpeechSamples)
                    yield return new VadSegment(buffer, segmentStartSample, IsPreview: false);

                // ADAPTIVE: short segments tighten the pause threshold, overlong ones relax it.
                int targetSamples = (pinnedMinSamples + maxFramesInSegment) / 2;
                if (commitCount < targetSamples)
                    adaptiveThreshold = Math.Min(adaptiveStrict, adaptiveThreshold + AdaptiveStepWindows);
                else if (commitCount > maxFramesInSegment)
                    adaptiveThreshold = Math.Max(adaptiveLoose, adaptiveThreshold - AdaptiveStepWindows);

                buffer.Clear();
                pre.Clear();
                inSpeech               = false;
                silentFrames           = 0;
                // The next onset recomputes the start anyway. This keeps it consistent in the
                // meantime.
                segmentStartSample     = totalFrames;
                lastPreviewBufferCount = 0;
                bestPauseFrames        = 0;
                bestPauseSplit         = 0;
                softSplitTried         = false;
            }
        }

        // Flush remaining buffer at end of stream
        if (inSpeech && buffer.Count >= minSpeechSamples)
            yield return new VadSegment(buffer, segmentStartSample, IsPreview: false);
    }

    // ── Whisper transcription ─────────────────────────────────────────────────

    /// <inheritdoc />
    public async IAsyncEnumerable<AsrResult> TranscribeAsync(
        IAsyncEnumerable<ReadOnlyMemory<byte>> audioStream,
        [EnumeratorCancellation] CancellationToken ct = default)
    {
        // Languages without an entry get no prompt; contextPrompt stays null and BuildProcessor
        // skips WithPrompt.
        LanguagePrompts.TryGetValue(options.Language, out var contextPrompt);
        await using var processor = BuildProcessor(whisperFactory, contextPrompt);
        await using var dynamicPreview = previewFactory is null ? null : BuildProcessor(previewFactory, contextPrompt);

        await foreach (var vad in DetectSegmentsAsync(audioStream).ConfigureAwait(false))
        {
            AsrResult? result;
            if (vad.IsPreview)
            {
                PreviewBusyChanged?.Invoke(true);
                try
                {
                    // dynamicPreview is non-null here because preview segments are only produced
                    // when previewFactory exists.
                    result = await RunWhisperAsync(dynamicPreview!, vad.Samples, vad.StartSample, ct).ConfigureAwait(false);
                }
                finally { PreviewBusyChanged?.Invoke(false); }
                // Preview text is always marked non-final.
                if (result is not null) yield return result with { IsFinal = false };
            }
            else
            {
                RecognizeBusyChanged?.Invoke(true);
                try
                {
                    result = await RunWhisperAsync(processor, vad.Samples, vad.StartSample, ct).ConfigureAwait(false);
                }
                finally { RecognizeBusyChanged?.Invoke(false); }
                if (result is not null) yield return result;
            }
        }
    }

    private async Task<AsrResult?> RunWhisperAsync(
        WhisperProcessor processor,
        List<short> samples,
        long startSample,
        CancellationToken ct)
    {
        var       sb = new StringBuilder();
        var       floatFrames = new float[samples.Count];
        for (int i = 0; i < samples.Count; i++)
            floatFrames[i] = samples[i] / 32768f;

        var sw = Stopwatch.StartNew();
        // The leading-fragment filter only applies to the first segment Whisper
        // returns for this audio; later segments are appended unchanged.
        bool isSegmentStart = true;
        await foreach (var seg in processor.ProcessAsync(floatFrames, ct).ConfigureAwait(false))
        {
            // Only the first Whisper segment gets the leading-fragment trim, because the noisy
            // lead-in can only sit at the start of the audio.
            var appended = isSegmentStart ? TrimLowConfidenceLeadingFragment(seg) : seg.Text;
            isSegmentStart = false;
            sb.Append(appended);
        }
        sw.Stop();

        var text = StripBackgroundAnnotations(sb.ToString());
        if (text is null) return null;

        var audioStart  = TimeSpan.FromSeconds(startSample / (double)SampleRate);
        var audioLength = TimeSpan.FromSeconds(samples.Count / (double)SampleRate);
        var audioEnd    = audioStart + audioLength;

        return new AsrResult(
            text,
            audioStart,
            audioEnd,
            IsFinal:        true,
            ProcessingTime: sw.Elapsed,
            AudioLength:    audioLength);
    }

    /// <summary>
    /// Removes Whisper's background annotations (e.g. [MUSIC], (Applause)) from
    /// the transcript.
    /// </summary>
    private static string? StripBackgroundAnnotations(string raw)
    {
        // Annotations are replaced with a space rather than removed, so the words on either side
        // are not glued together. Whitespace is collapsed afterwards.
        var cleaned = AnnotationRegex.Replace(raw, " ");
        cleaned = WhitespaceRegex.Replace(cleaned, " ").Trim();
        // A result with nothing left but annotations or whitespace yields null, and the caller
        // then emits nothing for that segment.
        return string.IsNullOrWhiteSpace(cleaned) ? null : cleaned;
    }

    /// <summary>
    /// Trims a low-confidence leading fragment off a transcribed segment when
    /// its first non-special token falls below <see cref="LeadingTokenConfidenceThreshold"/>.
    /// </summary>
    private static string TrimLowConfidenceLeadingFragment(SegmentData seg)
    {
        // Special tokens (null text, or text starting with "[_") are skipped so the confidence
        // check looks at the first real token.
        var tokens = seg.Tokens is { Length: > 0 } t
            ? t.Where(token => !IsSpecialToken(token.Text)).ToList()
            : [];

        if (tokens.Count == 0 || tokens[0].Probability >= LeadingTokenConfidenceThreshold)
            return seg.Text;

        // Drops up to the first space if it comes within 4 characters; otherwise drops 4
        // characters. For example, "uh, hello" becomes "hello", and "abcdefg" becomes "efg".
        var trimEnd = seg.Text.IndexOf(' ');
        if (trimEnd is < 0 or > MaxLeadingTrimChars)
            trimEnd = Math.Min(MaxLeadingTrimChars, seg.Text.Length);

        // If the text is no longer than the trim length, it is returned whole rather than emptied.
        return trimEnd < seg.Text.Length
            ? seg.Text[trimEnd..].TrimStart(LeadingTrimChars)
            : seg.Text;
    }

    private static bool IsSpecialToken(string? text) =>
        text is null || text.StartsWith("[_", StringComparison.Ordinal);

    private WhisperProcessor BuildProcessor(WhisperFactory factory, string? contextPrompt)
    {
        var builder = factory.CreateBuilder()
            .WithLanguage(options.Language)
            .WithThreads(options.Threads ?? Environment.ProcessorCount)
            .WithGreedySamplingStrategy(_ => { })
            .WithSingleSegment()
            .WithProbabilities();

        if (!string.IsNullOrEmpty(contextPrompt))
            builder = builder.WithPrompt(contextPrompt);

        return builder.Build();
    }

    public void Dispose()
    {
        vad.Dispose();
        whisperFactory.Dispose();
        previewFactory?.Dispose();
    }
}
