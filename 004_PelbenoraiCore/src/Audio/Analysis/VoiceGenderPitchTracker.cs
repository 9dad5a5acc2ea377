/*
 * Turns 16-bit little-endian PCM, read two bytes per sample, into 100 ms windows and estimates
 * each window's fundamental frequency with the YIN method. It keeps a timestamped history so a
 * sentence's median pitch can be looked up by tick range. Process appends samples, drains every
 * full window, and prunes history older than 300 seconds of audio, while TryGetMedianF0 reads that
 * history. Window times come from the base ticks plus the count of processed samples, so they line
 * up only if audio is fed without gaps.
 */
namespace Pelbenor.ai.Core.Audio.Analysis;

/// <summary>
/// 以 YIN 演算法估計每個 100 ms 窗口的 F0, 保留歷史供查詢句子區間內的 F0 中位數。
/// Thread-safe: Process() 在每個音訊區塊呼叫 - TryGetMedianF0() 從 STT 回呼呼叫
/// </summary>
public sealed class VoiceGenderPitchTracker
{
    public const float F0MinHz = 70f;
    public const float F0MaxHz = 400f;
    public const float VoicedRmsThreshold = 0.010f;
    public const float YinThreshold = 0.15f;
    public const float YinUnvoicedCeiling = 0.50f;
    public const int MinVoicedWindowsForF0 = 3;
    private const double AnalysisWindowSeconds = 0.100;
    private const double HistoryRetentionSeconds = 300.0;
    private const int BytesPerSample = 2;

    // lag 搜尋下限與估計 F0 所需的最少窗口取樣數
    private const int MinSearchLag = 2;
    private const int MinWindowSamplesForPitch = 8;
    private const float ParabolicDenomEpsilon = 1e-9f;

    private readonly int _sampleRate;
    private readonly int _windowSamples;
    private readonly long _windowTicks;
    private readonly long _retentionTicks;
    private readonly long _baseStartTicks;
    private readonly object _lock = new();

    /// <summary>
    /// 尚未湊滿一個完整窗口的累積取樣
    /// </summary>
    private readonly List<float> _accum = new();
    private readonly float[] _windowBuf;

    /// <summary>
    /// 最近窗口的 F0 歷史 (窗口起始 ticks, F0; 0 表示無聲)
    /// </summary>
    private readonly List<(long Ticks, float F0)> _f0History = new();

    /// <summary>
    /// LAG 搜尋範圍; 上限不超過 _windowSamples / 2。
    /// YIN 的兩個緩衝只配置一次並重複使用
    /// </summary>
    private readonly int _minLag;
    private readonly int _maxLag;
    private readonly float[] _yinDiff;
    private readonly float[] _yinCmnd;

    private long _processedSamples;

    public VoiceGenderPitchTracker(int sampleRate, long baseStartTicks)
    {
        if (sampleRate <= 0)
            throw new ArgumentOutOfRangeException(nameof(sampleRate), sampleRate, "取樣率必須為正數。");
        _sampleRate = sampleRate;
        _baseStartTicks = baseStartTicks;
        // At 16 kHz a window is 1600 samples; Max(1, ...) keeps very low rates from producing an
        // empty window.
        _windowSamples = Math.Max(1, (int)Math.Round(AnalysisWindowSeconds * sampleRate));
        _windowTicks = SamplesToTicks(_windowSamples);
        _retentionTicks = TimeSpan.FromSeconds(HistoryRetentionSeconds).Ticks;
        _windowBuf = new float[_windowSamples];
        // The lags bound the searched period: at 16 kHz, minLag = 40 (400 Hz) and maxLag =
        // min(800, 229 + 1) = 230 (about 70 Hz).
        _minLag = Math.Max(MinSearchLag, (int)(sampleRate / F0MaxHz));
        _maxLag = Math.Min(_windowSamples / 2, (int)Math.Ceiling((double)(sampleRate / F0MinHz)) + 1);
        // The buffers are indexed by lag up to maxLag inclusive, hence the one extra slot.
        var lagSize = Math.Max(_maxLag + 1, 1);
        _yinDiff = new float[lagSize];
        _yinCmnd = new float[lagSize];
    }

    public void Process(byte[] buffer, int bytesRecorded)
    {
        if (buffer == null || bytesRecorded < BytesPerSample)
            return;
        _ = buffer.Length;
        // Only whole two-byte samples within both the reported count and the array are read, and
        // an odd trailing byte is ignored.
        var n = Math.Min(bytesRecorded, buffer.Length);
        var sampleCount = n / BytesPerSample;
        if (sampleCount <= 0)
            return;

        // 將 16-bit PCM 轉為 float 放入累積緩衝
        lock (_lock)
        {
            for (int i = 0; i < sampleCount; i++)
            {
                // little-endian 16-bit 轉換為 float [-1,1)
                var s = (short)(buffer[i * BytesPerSample] | (buffer[i * BytesPerSample + 1] << 8));
                _accum.Add(s / 32768f);
            }
        }

        // Each full window is copied out and timestamped under the lock, and leftover samples stay
        // in the accumulator for the next call.
        while (true)
        {
            long windowStart;
            lock (_lock)
            {
                if (_accum.Count < _windowSamples)
                    break;

                _accum.CopyTo(0, _windowBuf, 0, _windowSamples);
                _accum.RemoveRange(0, _windowSamples);
                // Because timestamps derive from the processed sample count, the first window
                // starts at the base ticks and each later one starts exactly one window length
                // after the previous one.
                windowStart = _baseStartTicks + SamplesToTicks(_processedSamples);
                _processedSamples += _windowSamples;
            }

            // Heavier analysis (Yin over the full 100 ms window) runs OUTSIDE the lock so
            // TryGetMedianF0/Process from other threads aren't blocked for the whole window.
            var f0 = EstimatePitch(_windowBuf, _windowSamples);

            lock (_lock)
            {
                _f0History.Add((windowStart, f0));
            }
        }

        // Pruning is measured against the end of the processed audio; windows starting more than
        // 300 s earlier are removed from the front, which holds the oldest entries because history
        // is appended in time order.
        var wallclock = _baseStartTicks + SamplesToTicks(_processedSamples);
        lock (_lock)
        {
            var pruneBefore = wallclock - _retentionTicks;
            var removeCount = 0;
            while (removeCount < _f0History.Count && _f0History[removeCount].Ticks < pruneBefore)
                removeCount++;
            if (removeCount > 0)
                _f0History.RemoveRange(0, removeCount);
        }
    }

    /// <summary>
    /// Collects voiced pitches from windows overlapping [startTicks, endTicks), and fewer than
    /// three gives false. For an even count the upper middle value is returned, so the sorted
    /// values 150, 160, 170, 180 yield 170.
    /// </summary>
    public bool TryGetMedianF0(long startTicks, long endTicks, out float f0Hz)
    {
        f0Hz = 0f;
        lock (_lock)
        {
            var voiced = new List<float>();
            foreach (var (ticks, f0) in _f0History)
            {
                // History is time-ordered, so the scan can stop at the first window starting at or
                // after the end.
                if (ticks >= endTicks) break;
                var wEnd = ticks + _windowTicks;   // exclusive
                if (wEnd <= startTicks) continue;
                if (f0 > 0f)
                    voiced.Add(f0);
            }
            if (voiced.Count < MinVoicedWindowsForF0)
                return false;
            voiced.Sort();
            f0Hz = voiced[voiced.Count / 2];
            return true;
        }
    }

    private long SamplesToTicks(long samples) => samples * TimeSpan.TicksPerSecond / _sampleRate;

    /// <summary>
    /// 窗口 x[0..n-1] 的基頻 Hz, 或 0 表示無聲 / 無法判定
    /// </summary>
    private float EstimatePitch(float[] x, int n)
    {
        if (n < MinWindowSamplesForPitch)
            return 0f;

        // RMS 低於門檻的窗口視為無聲
        double energy = 0;
        for (int i = 0; i < n; i++) energy += (double)x[i] * x[i];
        // At a full scale of 1.0, an RMS of 0.010 is about -40 dBFS.
        if ((float)Math.Sqrt(energy / n) < VoicedRmsThreshold)
            return 0f;

        // lag 範圍對應基頻 [F0Min, F0Max]
        var minLag = _minLag;
        var maxLag = _maxLag;
        if (maxLag <= minLag + 1)
            return 0f;

        // Every lag compares the same m = n - maxLag pairs, which keeps the d(tau) values
        // comparable; with 1600 samples and a maxLag of 230 that is 1370 pairs.
        var m = n - maxLag; // 每個候選 lag 使用相同的比較長度
        if (m <= 0)
            return 0f;

        // 差平方函數 d(tau)
        var diff = _yinDiff;
        for (int tau = 1; tau <= maxLag; tau++)
        {
            double s = 0;
            for (int j = 0; j < m; j++)
            {
                double delta = x[j] - x[j + tau];
                s += delta * delta;
            }
            diff[tau] = (float)s;
        }

        var cmnd = _yinCmnd;
        // 累積平均正規化差函數: cmnd[tau] = d[tau] * tau / Σ_{τ'=1..tau} d[τ']
        // 分母為 0 時 cmnd = 1
        cmnd[0] = 1f;
        double running = 0;
        for (int tau = 1; tau <= maxLag; tau++)
        {
            running += diff[tau];
            cmnd[tau] = running > 0 ? (float)(diff[tau] * tau / running) : 1f;
        }

        // 取第一個 cmnd 低於 YinThreshold 的 tau (偏向較短週期 = 較高基頻),
        // 再往下走到該段的局部最低點
        var bestTau = -1;
        for (int tau = minLag; tau <= maxLag; tau++)
        {
            if (cmnd[tau] < YinThreshold)
            {
                int t = tau;
                while (t + 1 <= maxLag && cmnd[t + 1] < cmnd[t]) t++;
                bestTau = t;
                break;
            }
        }
        if (bestTau < 0)
        {
            // 沒有低於門檻的 tau: 取全域最小值, 超過 YinUnvoicedCeiling 視為無聲
            float minCmnd = cmnd[minLag];
            int minIdx = minLag;
            for (int tau = minLag; tau <= maxLag; tau++)
            {
                if (cmnd[tau] < minCmnd)
                {
                    minCmnd = cmnd[tau];
                    minIdx = tau;
                }
            }
            if (minCmnd > YinUnvoicedCeiling)
                return 0f;
            bestTau = minIdx;
        }

        // A parabolic fit through the three neighbours shifts the period by the vertex offset,
        // which is accepted only within one lag; for example, values 0.3, 0.1, 0.2 give
        // 0.5*0.1/0.3 ≈ 0.167.
        float tauRefined = bestTau;
        // 以拋物線內插細化 tau
        if (bestTau >= minLag && bestTau < maxLag)
        {
            float cmnd0 = cmnd[bestTau - 1];
            float cmnd1 = cmnd[bestTau];
            float cmnd2 = cmnd[bestTau + 1];
            float trough = cmnd0 + cmnd2 - 2f * cmnd1;
            if (Math.Abs(trough) > ParabolicDenomEpsilon)
            {
                var denom = 0.5f * (cmnd0 - cmnd2) / trough;
                if (denom > -1f && denom < 1f)
                    tauRefined += denom;
            }
        }

        if (tauRefined <= 0f)
            return 0f;
        // Example: at 16 kHz a refined lag of 100 gives 160 Hz, and any result outside 70–400 Hz
        // is reported as unvoiced.
        var f0 = (float)_sampleRate / tauRefined;
        if (f0 < F0MinHz || f0 > F0MaxHz)
            return 0f;
        return f0;
    }
}
