using System;
using System.Collections.Generic;

namespace Dormetro.LocalASR.Core.Nemotron;

/// <summary>
/// Dynamic-silence endpointer. After speech starts, waits for a silence
/// whose required duration shrinks with the current segment length — a short
/// sentence needs a longer pause, a long run-on ends after a brief one.
/// </summary>
internal sealed class SilenceEndpointer
{
    private const int SampleRate = 16_000;

    // Silence required to end a segment, as a function of segment length.
    private const int VeryShortSilenceMs = 800;
    private const int ShortSentenceMs = 5_000;
    private const int BaseSilenceMs = 480;
    private const int MinSilenceMs = 160;
    private const int LongSentenceStartMs = 8_000;
    private const int LongSentenceFullMs = 15_000;

    private const float SilenceRmsThreshold = 0.010f;  // window RMS below this = silence

    private int silenceMs;
    private int segmentMs;
    private bool started;

    /// <summary>
    /// Advance past <paramref name="frameCount"/> mel frames sitting at
    /// <paramref name="start"/> within <paramref name="buffer"/>. Returns the
    /// index of the first frame where endpoint fires, or -1. The buffer is
    /// not modified.
    /// </summary>
    internal int ProcessChunk(List<float> buffer, int start, int frameCount, int hop)
    {
        // Integer division truncates; a hop of 160 samples gives 10 ms per frame, and a hop under
        // 16 samples gives 0 ms, so silence and segment time never advance.
        int frameMs = hop * 1000 / SampleRate;
        int cut = -1;                            // first frame where endpoint fires

        for (int f = 0; f < frameCount; f++)
        {
            int off = start + (f * hop);
            // A window that runs past the end of the buffer is measured over the samples it has; a
            // window with none reads as RMS 0 and counts as silence.
            if (Rms(buffer, off, hop) >= SilenceRmsThreshold)
            {
                started = true;
                silenceMs = 0;
            }
            else if (started)
            {
                silenceMs += frameMs;
            }

            // Segment time only counts once speech has been heard, and it includes the trailing
            // silence, so a long pause also shortens its own threshold.
            if (started)
            {
                // State carries across calls until Reset, so a segment can end in a later chunk
                // than the one it started in.
                segmentMs += frameMs;
                if (cut < 0 && silenceMs >= ThresholdMs(segmentMs))
                    cut = f;                     // endpoint: keep only the first firing frame
            }
        }

        return cut;
    }

    internal void Reset()
    {
        silenceMs = 0;
        segmentMs = 0;
        started = false;
    }

    // Graph: 800 ms (short) holds steady to 5 s, glides 800 -> 480 ms over
    // 5-8 s, 480 -> 160 ms over 8-15 s, and stays at 160 ms beyond 15 s.
    private static int ThresholdMs(int segmentMs)
    {
        if (segmentMs <= ShortSentenceMs)
            return VeryShortSilenceMs;
        if (segmentMs < LongSentenceStartMs)
        {
            // At the 8 s end this ramp reaches 320, which meets the 480 ms base. At 6.5 s it gives
            // 800 - 160 = 640 ms.
            int ramp = 320 * (segmentMs - ShortSentenceMs) / (LongSentenceStartMs - ShortSentenceMs);
            return VeryShortSilenceMs - ramp;
        }
        if (segmentMs >= LongSentenceFullMs)
            return MinSilenceMs;
        // Over 8-15 s, 11.5 s gives 320 * 3500 / 7000 = 160, so the threshold is 480 - 160 = 320
        // ms.
        int tail = 320 * (segmentMs - LongSentenceStartMs) / (LongSentenceFullMs - LongSentenceStartMs);
        return BaseSilenceMs - tail;
    }

    private static float Rms(List<float> buffer, int start, int count)
    {
        // The sum is kept in double to limit rounding error over long windows.
        double sum = 0;
        int n = 0;
        for (int i = 0; i < count; i++)
        {
            int idx = start + i;
            if (idx >= buffer.Count) break;
            float v = buffer[idx];
            sum += v * v;
            n++;
        }
        return n == 0 ? 0f : (float)Math.Sqrt(sum / n);
    }
}
