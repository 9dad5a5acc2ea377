using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Dormetro.LocalASR.Core.Cyberon
{
    /// <summary>
    /// Runtime ASR backend backed by Cyberon CeasrHL, exposed as <see cref="IAsrEngine"/>.
    ///
    /// The native recognizer is stateful and push-driven (AddSample/IsStart/...), while
    /// <see cref="IAsrEngine.TranscribeAsync"/> is an incremental pull-driven stream. This
    /// class is a thin adapter from the native streaming surface to that shape — it holds no
    /// algorithm of its own; the model is opaque.
    ///
    /// Session model: when the recognizer reports that an utterance has finished, we close a
    /// segment: RecogStop, emit the top final result as an IsFinal = true AsrResult, then
    /// RecogStart a fresh session.
    /// </summary>
    internal sealed class CyberonEngine : IAsrEngine
    {
        private readonly CyberonRecognizer recognizer;

        /// <inheritdoc />
        public event System.Action<bool>? RecognizeBusyChanged;

        /// <summary>Creates the engine over the given model directory.</summary>
        public CyberonEngine(string modelDirectory, CyberonEngineOptions? options = null)
        {
            CyberonEngineOptions opts = options ?? new CyberonEngineOptions();
            recognizer = new CyberonRecognizer(modelDirectory, opts.EpdLengthMs);
        }

        /// <inheritdoc />
        public async IAsyncEnumerable<AsrResult> TranscribeAsync(
            IAsyncEnumerable<ReadOnlyMemory<byte>> audioStream,
            [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken ct = default)
        {
            // Drive the recognizer one chunk at a time and surface each partial change as an
            // IsFinal = false result, then an IsFinal = true result per closure point
            // (recognizer finish or end of stream).
            recognizer.RecogStart();
            bool sessionOpen = true;
            try
            {
            // Counts 16-bit samples fed across all sessions; an odd trailing byte in a chunk is
            // carried over to the next chunk rather than counted (e.g. 3201 bytes adds 1600).
            long totalSamplesFed = 0;
            // Sample offset where the current native session began; final timings from the
            // recognizer are relative to it.
            long segmentStartSamples = 0;
            // Null until the first partial of the current session, so a partial result starts at
            // the chunk where speech was first reported rather than at the session start.
            long? partialStartSamples = null;
            TimeSpan inferenceTime = TimeSpan.Zero;
            string lastEmitted = string.Empty;

            await foreach (ReadOnlyMemory<byte> chunk in AudioFormat.WholeSamples(audioStream).ConfigureAwait(false))
            {
                ct.ThrowIfCancellationRequested();

                // A chunk shorter than one 16-bit sample carries nothing to feed and is skipped
                // without touching the recognizer or the busy event.
                if (chunk.Length < 2)
                {
                    continue;
                }

                byte[] sampleBuffer = chunk.ToArray();
                bool isFinish = false;
                bool partialChanged = false;
                string? partialText = null;
                // Busy is raised only around native calls, and the finally block always pairs it
                // with false even if a native call throws.
                RecognizeBusyChanged?.Invoke(true);
                Stopwatch inferenceSw = Stopwatch.StartNew();
                try
                {
                    recognizer.AddSample(sampleBuffer, sampleBuffer.Length);
                    isFinish = recognizer.IsFinish();
                    // Partial text is read only while an utterance is in progress; once finished,
                    // the result is taken as a final instead.
                    if (!isFinish && recognizer.IsStart())
                    {
                        partialChanged = true;
                        partialText = recognizer.GetPartialResult();
                    }
                }
                finally
                {
                    inferenceSw.Stop();
                    RecognizeBusyChanged?.Invoke(false);
                }
                inferenceTime += inferenceSw.Elapsed;
                // The partial start is taken before this chunk is added to the count, so it marks
                // the beginning of the chunk that produced the first partial.
                if (partialChanged && partialStartSamples is null)
                {
                    partialStartSamples = totalSamplesFed;
                }
                totalSamplesFed += sampleBuffer.Length / 2;

                if (isFinish)
                {
                    // The session must be stopped before the final result is read, and restarted
                    // afterwards so later audio begins a fresh utterance.
                    recognizer.RecogStop();
                    sessionOpen = false;
                    if (TakeFinal(segmentStartSamples, inferenceTime) is { } endMsFinal)
                    {
                        yield return endMsFinal;
                    }
                    recognizer.RecogStart();
                    sessionOpen = true;
                    // Per-session state is reset so the next segment's timings, inference time and
                    // duplicate check do not carry over.
                    segmentStartSamples = totalSamplesFed;
                    partialStartSamples = null;
                    inferenceTime = TimeSpan.Zero;
                    lastEmitted = string.Empty;
                    continue;
                }

                // Empty or unchanged partials are not emitted, so consumers see one result per
                // change in text.
                if (string.IsNullOrEmpty(partialText) || partialText == lastEmitted)
                {
                    continue;
                }

                lastEmitted = partialText;
                yield return BuildResult(partialText,
                    partialStartSamples ?? segmentStartSamples,
                    totalSamplesFed,
                    inferenceTime,
                    isFinal: false);
            }

            // EOF: close the session and flush whatever the native side still holds as a terminal result.
            recognizer.RecogStop();
            sessionOpen = false;
            // At end of stream the open session is stopped and any pending text is flushed;
            // nothing is yielded if the recognizer holds no text.
            if (TakeFinal(segmentStartSamples, inferenceTime) is { } endMs)
            {
                yield return endMs;
            }
            }
            finally
            {
                if (sessionOpen)
                {
                    recognizer.RecogStop();
                }
            }
        }

        /// <summary>
        /// Pulls the top-ranked final result, tagging it with the current session's starting sample
        /// offset folded into the session-relative offsets <see cref="CyberonRecognizer"/> reports,
        /// and <see cref="AsrResult.IsFinal"/> = true.
        /// </summary>
        private AsrResult? TakeFinal(long sessionBaseSamples, TimeSpan inference)
        {
            // Only the top hypothesis is requested; an empty list or blank text yields no final
            // result.
            IReadOnlyList<CyberonNBestResult> finalResults = recognizer.GetFinalResults(maxNBest: 1);
            if (finalResults.Count == 0)
            {
                return null;
            }

            (string text, int startMs, int endMs) = finalResults[0];
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }

            // Converts the session's start sample offset to time, e.g. 48000 samples at 16000 Hz
            // is 3 s, so a native 500 ms start becomes 3.5 s.
            TimeSpan sessionBase = TimeSpan.FromSeconds((double)sessionBaseSamples / AudioFormat.SampleRate);
            TimeSpan start = sessionBase + TimeSpan.FromMilliseconds(startMs);
            TimeSpan end = sessionBase + TimeSpan.FromMilliseconds(endMs);
            return new AsrResult(
                Text: text,
                Start: start,
                End: end,
                IsFinal: true,
                ProcessingTime: inference,
                AudioLength: end - start,
                Acoustics: null);
        }

        /// <summary>
        /// Builds an <see cref="AsrResult"/> spanning <paramref name="startSamples"/> to
        /// <paramref name="fedSamples"/>, both given as 16 kHz sample offsets.
        /// </summary>
        private static AsrResult BuildResult(
            string text,
            long startSamples,
            long fedSamples,
            TimeSpan inference,
            bool isFinal)
        {
            TimeSpan start = TimeSpan.FromSeconds((double)startSamples / AudioFormat.SampleRate);
            TimeSpan end = TimeSpan.FromSeconds((double)fedSamples / AudioFormat.SampleRate);

            return new AsrResult(
                Text: text,
                Start: start,
                End: end,
                IsFinal: isFinal,
                ProcessingTime: inference,
                AudioLength: end - start,
                Acoustics: null);
        }

        /// <inheritdoc />
        public void Dispose()
        {
            recognizer.Dispose();
        }
    }
}
