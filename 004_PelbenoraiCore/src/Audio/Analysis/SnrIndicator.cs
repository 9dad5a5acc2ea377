/*
 * Estimates a signal-to-noise ratio from a stream of dB samples. Each sample is sorted into a
 * signal list or a noise list by the time since the last speech-recognition event, and the two
 * lists are averaged. AddSample classifies, trims and recomputes. OnSttEvent moves the timing
 * anchor and may scrub recent noise. Pause drops signal and timing but keeps noise history, while
 * Reset clears everything. Every public member takes one lock, and the dB result is mapped to a
 * level with hysteresis.
 */
namespace Pelbenor.ai.Core.Audio.Analysis;

public enum SnrLevel { NoData, Low, Medium, High }

/// <summary>
/// 訊噪比指示器: 說話段平均音量 vs 非說話段噪音底.
/// 訊號段由 STT 事件框定 — 捕獲窗口內的取樣為訊號, 超過噪音門檻的取樣為噪音
/// 最後一次真實噪音超過 stale-age 時, 注入一個合成噪音取樣 (訊號 p10 + 偏移), 僅在其低於真實噪音平均時
/// </summary>
public sealed class SnrIndicator
{
    private readonly SnrIndicatorOptions _opt;
    private readonly object _lock = new();

    /// <summary>
    /// Each entry pairs a dB value with its sample time in seconds; the times drive signal eviction
    /// and noise scrubbing.
    /// </summary>
    private readonly List<(double Db, double T)> _signal = new();
    private readonly List<(double Db, double T)> _noise = new();
    private double? _lastSttSeconds;
    /// <summary>
    /// Negative infinity lets the first synthetic injection pass the interval check.
    /// </summary>
    private double _lastInjectionSeconds = double.NegativeInfinity;
    private double? _lastRealNoiseSeconds;
    private long _syntheticInjectionCount;

    private SnrLevel _level = SnrLevel.NoData;
    private double _snrDb;

    public SnrIndicator(SnrIndicatorOptions? options = null) => _opt = options ?? new();

    public double CurrentSnrDb { get { lock (_lock) return _snrDb; } }
    public SnrLevel CurrentLevel { get { lock (_lock) return _level; } }

    internal int NoiseCount { get { lock (_lock) return _noise.Count; } }
    internal int SignalCount { get { lock (_lock) return _signal.Count; } }
    internal long SyntheticInjectionCount { get { lock (_lock) return _syntheticInjectionCount; } }

    /// <summary>
    /// 新增資料
    /// </summary>
    public void AddSample(double db, double nowSeconds)
    {
        lock (_lock)
        {
            if (db < _opt.DbFloor) db = _opt.DbFloor;

            if (!_lastSttSeconds.HasValue)
            {
                // 尚未有 STT 前, 取樣皆視為噪音
                AddNoise(db, nowSeconds);
                _lastRealNoiseSeconds = nowSeconds;
            }
            else
            {
                // 計算跟上一次有效 STT 差了多少時間
                var d = nowSeconds - _lastSttSeconds.Value;
                // 如果少於設定值, 代表這個 STT 還處於處理訊號區間
                if (d < _opt.SignalCaptureWindowSeconds)
                {
                    _signal.Add((db, nowSeconds));
                }
                // 超過噪音判定區間, 視為噪音
                else if (d >= _opt.NoiseThresholdSeconds)
                {
                    AddNoise(db, nowSeconds);
                    _lastRealNoiseSeconds = nowSeconds;
                }
            }
            // A sample whose elapsed time lies between SignalCaptureWindowSeconds and
            // NoiseThresholdSeconds reaches neither list.
            EvictOldSignal(nowSeconds);
            MaybeInjectSyntheticNoise(nowSeconds);
            Recompute();
        }
    }

    public void OnSttEvent(double nowSeconds, bool isFinal)
    {
        lock (_lock)
        {
            if (isFinal)
            {
                // Backdating the anchor by the capture window ends signal capture at once: with a
                // 1 s window, a final at 10 s stores 9 s, so a sample at 10.2 s has d = 1.2 and is
                // no longer signal.
                _lastSttSeconds = nowSeconds - _opt.SignalCaptureWindowSeconds;
                return;
            }

            // A partial result with no prior event, or after a gap of at least
            // NoiseThresholdSeconds, marks speech onset, so noise samples from the last
            // NoiseScrubLookbackSeconds are removed and audio recorded just before the recognizer
            // reported speech is not counted as noise.
            if (!_lastSttSeconds.HasValue || nowSeconds - _lastSttSeconds.Value >= _opt.NoiseThresholdSeconds)
            {
                var newestNoise = nowSeconds - _opt.NoiseScrubLookbackSeconds;
                _noise.RemoveAll(s => s.T > newestNoise);
                // The stale-noise clock follows the newest surviving noise sample, which may be
                // synthetic, or becomes null, which blocks injection.
                _lastRealNoiseSeconds = _noise.Count > 0 ? _noise[^1].T : null;
            }
            _lastSttSeconds = nowSeconds;
        }
    }

    public void Pause()
    {
        lock (_lock)
        {
            // Noise history and the injection clock survive a pause, unlike Reset.
            _signal.Clear();
            _lastSttSeconds = null;
            _level = SnrLevel.NoData;
            _snrDb = 0;
        }
    }

    public void Reset()
    {
        lock (_lock)
        {
            _signal.Clear();
            _noise.Clear();
            _lastSttSeconds = null;
            _lastInjectionSeconds = double.NegativeInfinity;
            _lastRealNoiseSeconds = null;
            _syntheticInjectionCount = 0;
            _level = SnrLevel.NoData;
            _snrDb = 0;
        }
    }

    private void AddNoise(double db, double t)
    {
        _noise.Add((db, t));
        // Oldest-first eviction keeps at most NoiseSampleCap samples, and synthetic samples count
        // toward the cap.
        if (_noise.Count > _opt.NoiseSampleCap)
            _noise.RemoveAt(0);
    }

    private void EvictOldSignal(double nowSeconds)
    {
        var cutoff = nowSeconds - _opt.SignalWindowSeconds;
        _signal.RemoveAll(s => s.T < cutoff);
    }

    /// <summary>
    /// 合成噪音取樣
    /// 當signal不為空
    /// 當noise滿足最小取樣數 - 這樣才能比較
    /// 當最後一次真實噪音取樣已經過久, 列入比較
    /// 當last_inject過久, 防止連續注入
    /// 則可以做合成噪音取樣
    /// </summary>
    private void MaybeInjectSyntheticNoise(double nowSeconds)
    {
        if (_noise.Count < _opt.NoiseMinSamples)
            return;
        if (!_lastRealNoiseSeconds.HasValue)
            return;
        if (nowSeconds - _lastRealNoiseSeconds.Value < _opt.NoiseStaleSeconds)
            return;
        if (nowSeconds - _lastInjectionSeconds < _opt.SyntheticInjectionIntervalSeconds)
            return;
        if (_signal.Count == 0)
            return;

        // Example: a signal p10 of -40 dB with an offset of -6 gives -46 dB; against a noise
        // average of -42 dB it is added and pulls the floor down, but against an average of -50 it
        // is skipped.
        var synthetic = SignalP10() + _opt.SyntheticOffsetDb;
        var realNoiseAvg = AverageDb(_noise);
        if (synthetic < realNoiseAvg)
        {
            AddNoise(synthetic, nowSeconds);
            _lastInjectionSeconds = nowSeconds;
            _syntheticInjectionCount++;
        }
    }

    private void Recompute()
    {
        if (_signal.Count == 0)
        {
            _level = SnrLevel.NoData;
            _snrDb = 0;
            return;
        }
        var signalAvg = AverageDb(_signal);

        double noiseFloor;
        if (_noise.Count < _opt.NoiseMinSamples)
        {
            noiseFloor = SignalP10() + _opt.SyntheticOffsetDb;
        }
        else
        {
            var realNoiseAvg = AverageDb(_noise);
            // Noise averaging above speech would clamp the SNR to zero, so the list is discarded
            // and the floor falls back to the signal-derived estimate.
            if (realNoiseAvg > signalAvg)
            {
                _noise.Clear();
                _lastRealNoiseSeconds = null;
                noiseFloor = SignalP10() + _opt.SyntheticOffsetDb;
            }
            else
            {
                noiseFloor = realNoiseAvg;
            }
        }

        _snrDb = Math.Max(0, signalAvg - noiseFloor);
        _level = ComputeLevel(_level, _snrDb, _opt);
    }

    /// <summary>
    /// Rising needs a threshold plus RiseMarginDb, and falling needs a threshold minus
    /// FallMarginDb. With mid 10, high 20 and both margins 2, Low reaches Medium at 12, Medium
    /// drops to Low below 8, and High falls back below 18. NoData is treated like Low.
    /// </summary>
    internal static SnrLevel ComputeLevel(SnrLevel current, double snr, SnrIndicatorOptions opt)
    {
        var highUp = opt.SnrHighThresholdDb + opt.RiseMarginDb;
        var highDown = opt.SnrHighThresholdDb - opt.FallMarginDb;
        var midUp = opt.SnrMidThresholdDb + opt.RiseMarginDb;
        var midDown = opt.SnrMidThresholdDb - opt.FallMarginDb;
        switch (current)
        {
            case SnrLevel.Medium:
                if (snr >= highUp) return SnrLevel.High;
                if (snr < midDown) return SnrLevel.Low;
                return SnrLevel.Medium;
            case SnrLevel.High:
                if (snr < highDown) return snr < midDown ? SnrLevel.Low : SnrLevel.Medium;
                return SnrLevel.High;
            default:
                if (snr >= highUp) return SnrLevel.High;
                if (snr >= midUp) return SnrLevel.Medium;
                return SnrLevel.Low;
        }
    }

    private static double AverageDb(List<(double Db, double T)> buf)
    {
        double sum = 0;
        for (int i = 0; i < buf.Count; i++) sum += buf[i].Db;
        return sum / buf.Count;
    }

    /// <summary>
    /// Picks index n/10 of the sorted levels, for example the third-quietest of 25 samples, as a
    /// quiet-speech reference; both callers check that the signal list is non-empty first.
    /// </summary>
    private double SignalP10()
    {
        var n = _signal.Count;
        var sorted = new double[n];
        for (int i = 0; i < n; i++) sorted[i] = _signal[i].Db;
        Array.Sort(sorted);
        var idx = n / 10;
        if (idx >= n) idx = n - 1;
        return sorted[idx];
    }
}
