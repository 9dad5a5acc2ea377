/*
 * Turns a chunk of 16 kHz audio samples into log-mel frames. Compute first applies pre-emphasis
 * and writes the audio into a padded buffer that the instance reuses and grows across calls. It
 * then slides a 400-sample Hann window in steps of 160 and zero-fills each frame to a 512-point
 * FFT. Each power spectrum is projected onto 128 triangular mel filters before the log is taken.
 * The filterbank and window are built once in the constructor; because the buffer is shared, calls
 * on one instance must not overlap.
 */
using System;
using System.Numerics;
using MathNet.Numerics.IntegralTransforms;

namespace Dormetro.LocalASR.Core.Nemotron;

/// <summary>
/// NVIDIA NeMo <c>FilterbankFeatures</c> 的 .NET 複刻——streaming encoder 的 per-chunk
/// 前處理。
/// <para>
/// preemphasis 0.97、兩端各補零 <c>NFft/2</c>、Hann 視窗、slaney mel 濾波器組、自然對數。
/// <b>無 dither</b>。
/// </para>
/// </summary>
internal sealed class MelFeatureExtractor
{
    private const int SampleRate = 16000;
    private const int NFft = 512;
    private const int HopLength = 160;
    private const int WinLength = 400;
    internal const int NMels = 128;
    private const int FreqBins = NFft / 2 + 1;
    private const float Preemph = 0.97f;
    /// <summary>
    /// Added to each mel energy before the log, so a silent frame gives a finite value instead of
    /// negative infinity.
    /// </summary>
    private const float LogZeroGuard = 5.960464477539063E-08f;
    private const int CenterPad = NFft / 2;

    private readonly float[][] melBasis;
    private readonly float[] hannWindow;
    /// <summary>
    /// Grown only when a longer input arrives. It may be longer than the current padded length, and
    /// the tail past that length is never read.
    /// </summary>
    private float[] paddedBuffer = [];

    internal MelFeatureExtractor()
    {
        melBasis = CreateMelFilterbank();
        hannWindow = CreateHannWindow();
    }

    /// <summary>回傳 <c>frames[t][NMels]</c> log-mel。輸入不足一個視窗時回空陣列。</summary>
    internal float[][] Compute(ReadOnlySpan<float> audio)
    {
        if (audio.Length < WinLength)
        {
            return [];
        }

        int paddedLength = ApplyPreemphasisAndPad(audio);
        float[] padded = paddedBuffer;
        // Example: 1600 samples pad to 2112, giving (2112 - 512) / 160 + 1 = 11 frames.
        int frameCount = (paddedLength - NFft) / HopLength + 1;
        var result = new float[frameCount][];
        var frame = new Complex[NFft];

        for (int frameIdx = 0; frameIdx < frameCount; frameIdx++)
        {
            int start = frameIdx * HopLength;
            // Only 400 windowed samples are used, centred in the frame, so the samples on either
            // side must be zeroed again on every frame.
            Array.Clear(frame, 0, NFft); // 零基礎補滿 NFft（中央 400 為視窗樣點）
            // (512 - 400) / 2 = 56, so the window covers frame positions 56 to 455.
            int winOffset = (NFft - WinLength) / 2;
            for (int i = 0; i < WinLength; i++)
            {
                frame[winOffset + i] = padded[start + winOffset + i] * hannWindow[i];
            }

            // Unnormalised in-place DFT; only bins 0 to 256 are read below.
            Fourier.Forward(frame, FourierOptions.NoScaling);

            var melVector = new float[NMels];
            for (int melIdx = 0; melIdx < NMels; melIdx++)
            {
                float[] basisRow = melBasis[melIdx];
                double accumulator = 0;
                for (int k = 0; k < FreqBins; k++)
                {
                    double re = frame[k].Real;
                    double im = frame[k].Imaginary;
                    accumulator += basisRow[k] * (re * re + im * im);
                }
                melVector[melIdx] = (float)Math.Log(accumulator + LogZeroGuard);
            }
            result[frameIdx] = melVector;
        }
        return result;
    }

    private int ApplyPreemphasisAndPad(ReadOnlySpan<float> audio)
    {
        int paddedLength = CenterPad + audio.Length + CenterPad;
        if (paddedBuffer.Length < paddedLength)
        {
            paddedBuffer = new float[paddedLength];
        }
        // Only the two pad regions need clearing, because the middle is fully overwritten.
        Array.Clear(paddedBuffer, 0, CenterPad);
        Array.Clear(paddedBuffer, CenterPad + audio.Length, CenterPad);

        // The first sample has no predecessor and is copied unchanged; each later sample becomes
        // x[i] - 0.97·x[i-1].
        paddedBuffer[CenterPad] = audio[0];
        for (int i = 1; i < audio.Length; i++)
        {
            paddedBuffer[CenterPad + i] = audio[i] - Preemph * audio[i - 1];
        }
        return paddedLength;
    }

    /// <summary>對稱式 periodic=False Hann，長度 winLength。</summary>
    private static float[] CreateHannWindow()
    {
        var window = new float[WinLength];
        for (int n = 0; n < WinLength; n++)
        {
            // Dividing by WinLength - 1 makes both endpoints exactly 0.
            window[n] = (float)(0.5 - 0.5 * Math.Cos(2.0 * Math.PI * n / (WinLength - 1)));
        }
        return window;
    }

    /// <summary><c>librosa.filters.mel(norm='slaney', htk=False)</c>。shape: <c>[NMels][FreqBins]</c></summary>
    private static float[][] CreateMelFilterbank()
    {
        double minMel = HzToMelSlaney(0);
        double maxMel = HzToMelSlaney(SampleRate / 2.0);
        var melEdges = new double[NMels + 2];
        for (int i = 0; i < melEdges.Length; i++)
        {
            // Builds 130 edge frequencies evenly spaced in mel between 0 Hz and 8 kHz. Filter m
            // rises from edge m to edge m+1 and falls to edge m+2.
            melEdges[i] = MelToHzSlaney(minMel + (maxMel - minMel) * i / (double)(NMels + 1));
        }

        var fftFreqs = new double[FreqBins];
        for (int k = 0; k < FreqBins; k++)
        {
            // Bin k sits at k·31.25 Hz (16000 / 512).
            fftFreqs[k] = k * SampleRate / (double)NFft;
        }

        var melWidth = new double[NMels + 1];
        for (int i = 0; i < melWidth.Length; i++)
        {
            melWidth[i] = melEdges[i + 1] - melEdges[i];
        }

        var basis = new float[NMels][];
        for (int m = 0; m < NMels; m++)
        {
            var row = new float[FreqBins];
            // Dividing by the filter's span in Hz gives every triangle the same area.
            double enorm = 2.0 / (melEdges[m + 2] - melEdges[m]);
            for (int k = 0; k < FreqBins; k++)
            {
                double lower = (fftFreqs[k] - melEdges[m]) / melWidth[m];
                double upper = (melEdges[m + 2] - fftFreqs[k]) / melWidth[m + 1];
                // The smaller of the two slopes is the triangle value. Outside the filter one
                // slope is negative, and clamping gives 0.
                double w = Math.Max(0, Math.Min(lower, upper));
                row[k] = (float)(w * enorm);
            }
            basis[m] = row;
        }
        return basis;
    }

    private static double HzToMelSlaney(double hz)
    {
        // Linear below 1000 Hz and logarithmic above. For example, 500 Hz maps to 7.5 mel, 1000 Hz
        // to 15, and 8000 Hz to about 15 + ln 8 / LogStep ≈ 45.2.
        return hz < MinLogHz ? hz / FSp : MinLogMel + Math.Log(hz / MinLogHz) / LogStep;
    }

    private static double MelToHzSlaney(double mel)
    {
        return mel < MinLogMel ? mel * FSp : MinLogHz * Math.Exp((mel - MinLogMel) * LogStep);
    }

    // Slaney 1998 mel 曲線常數（librosa: htk=False 時使用）
    private const double FSp = 200.0 / 3.0;            // Hz per mel below the breakpoint
    private const double MinLogHz = 1000.0;            // breakpoint frequency
    private static readonly double MinLogMel = MinLogHz / FSp;  // ≈ 15.0
    private const double LogStep = 0.06875177742094912;  // ln(6.4) / 27.0
}
