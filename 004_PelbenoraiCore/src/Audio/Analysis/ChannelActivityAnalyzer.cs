/*
 * Splits per-channel microphone PCM16 and system loopback PCM16 into fixed-length windows, scores
 * each window's RMS (optionally after a high-pass filter), and keeps a bounded history of scored
 * windows stamped with capture ticks derived from sample counts. The push methods decode bytes,
 * append them to accumulators, cap those accumulators and drain whole windows, all under one lock.
 * Microphone windows drain only once every channel holds a full window, and each drained window
 * updates a sticky dominant-channel lock and yields a levels record that is raised as an event
 * outside the lock. TryGetActiveChannels averages the overlapping windows weighted by overlap and
 * picks, in order, system audio, the held lock channel, channels above a relative threshold, or
 * the single strongest channel. A pass-through tap node feeds frames from the routing graph into
 * the analyzer.
 */
using System;
using System.Collections.Generic;
using Pelbenor.ai.Core.Audio.Flow;

namespace Pelbenor.ai.Core.Audio.Analysis;

/// <summary>
/// Offline/backend (no-UI) multi-channel microphone analysis, on top of the
/// existing <see cref="IAudioFlowNode"/> routing.
///
/// Feed component-split PCM16 per channel plus render-time system audio. The
/// analyzer works entirely in capture time (relative ticks from a base start
/// tick) and never reads the wall clock — deterministic and replayable.
/// </summary>
public sealed class ChannelActivityAnalyzer
{
    /// <summary>Channel index sentinel meaning System Audio in attribution results.</summary>
    public const int SystemAudioChannel = -1;

    private readonly int _channelCount;
    private readonly int _sampleRate;
    /// <summary>
    /// Samples per analysis window, rounded from seconds and at least 1; for example, 0.02 s at
    /// 48000 Hz gives 960.
    /// </summary>
    private readonly int _windowSamples;
    /// <summary>
    /// Number of windows each history keeps, from retention seconds divided by window seconds; for
    /// example, 30 s / 0.1 s gives 300.
    /// </summary>
    private readonly int _retentionWindows;
    /// <summary>
    /// Largest allowed accumulator length: the larger of four windows or two seconds of audio; at
    /// 48000 Hz with 960-sample windows that is max(3840, 96000) = 96000.
    /// </summary>
    private readonly int _maxAccumSamples;
    private readonly ChannelAnalyzerOptions _opt;
    /// <summary>
    /// Guards every mutable field below; the LevelsUpdated event is raised after it is released.
    /// </summary>
    private readonly object _lock = new();

    // Per-channel component-split PCM16 accumulation (fixed-length windows).
    private readonly List<float>[] _accum;

    // Per-channel high-pass filters for speech-detection scoring.
    private readonly BiquadHighPassFilter[] _hpf;
    /// <summary>
    /// Starts from the options and can be switched at runtime by SetHpfEnabled; it is read for
    /// every window.
    /// </summary>
    private bool _hpfEnabled;

    // System-audio accumulation (render-rate windows, for system-audio attribution).
    private readonly List<float> _sysAccum = new();
    /// <summary>
    /// Separate filter for the system stream so its state never mixes with any microphone channel's
    /// filter state.
    /// </summary>
    private BiquadHighPassFilter _sysHpf;

    // Capture-time bookkeeping.
    private long _baseStartTicks;
    /// <summary>
    /// Samples consumed into windows since the base tick; converting them to ticks gives window
    /// timestamps, so microphone and system timelines advance independently.
    /// </summary>
    private long _micProcessedSamples;
    private long _sysProcessedSamples;

    // Per-window scratch buffers.
    private readonly float[] _rawBuf;
    /// <summary>
    /// Filtered copy of a microphone window, so the high-pass pass does not alter _rawBuf.
    /// </summary>
    private readonly float[] _scoredBuf;

    // Sliding histories (scored values only).
    private readonly List<WindowRecord> _history = new();
    private readonly List<SystemWindowRecord> _sysHistory = new();

    // Sticky-lock state.
    private int _lockedChannel = -1; // -1 = unlocked
    /// <summary>
    /// Consecutive windows in which the locked channel scored below threshold; compared against
    /// UnlockGracePeriodWindows.
    /// </summary>
    private int _lowEnergyCount;
    /// <summary>
    /// Level of the most recent system window, copied into each microphone ChannelLevels; -160
    /// matches the floor applied by Dbfs.
    /// </summary>
    private float _lastSystemDbfs = -160f;

    // Safety: accumulation cap + pause/resume.
    private bool _paused;

    /// <summary>Component-split PCM16 samples dropped by the cap. Reported, never silent.</summary>
    public long OverflowDroppedSamples { get; private set; }

    /// <summary>Fires after each newly processed microphone window.</summary>
    public event Action<ChannelLevels>? LevelsUpdated;

    public int ChannelCount => _channelCount;

    public ChannelActivityAnalyzer(int channelCount, int sampleRate = 48000,
        ChannelAnalyzerOptions? options = null, long baseStartTicks = 0)
    {
        if (channelCount < 1)
        {
            throw new ArgumentOutOfRangeException(nameof(channelCount));
        }

        if (sampleRate <= 0)
        {
            throw new ArgumentOutOfRangeException(nameof(sampleRate));
        }

        _channelCount = channelCount;
        _sampleRate = sampleRate;
        _opt = options ?? new ChannelAnalyzerOptions();
        // Window length is rounded from seconds and clamped to at least one sample, so the scratch
        // buffers and the drain loops always have a positive size.
        _windowSamples = Math.Max(1, (int)Math.Round(_opt.AnalysisWindowSeconds * sampleRate));
        _retentionWindows = Math.Max(1, (int)Math.Round(_opt.HistoryRetentionSeconds / _opt.AnalysisWindowSeconds));
        // A channel that keeps receiving data while another lags cannot grow beyond this, because
        // EnforceCapLocked trims the oldest samples.
        _maxAccumSamples = Math.Max(_windowSamples * 4, sampleRate * 2);
        _baseStartTicks = baseStartTicks;
        _hpfEnabled = _opt.HpfEnabled;

        _accum = new List<float>[channelCount];
        _hpf = new BiquadHighPassFilter[channelCount];
        for (var c = 0; c < channelCount; c++)
        {
            // Initial capacity of two windows limits list regrowth between drains.
            _accum[c] = new List<float>(_windowSamples * 2);
            _hpf[c] = new BiquadHighPassFilter(sampleRate, _opt.HpfCutoffHz, _opt.HpfQ);
        }

        _sysHpf = new BiquadHighPassFilter(sampleRate, _opt.HpfCutoffHz, _opt.HpfQ);
        // Scratch buffers are shared by the microphone and system paths; both use them only while
        // holding _lock.
        _rawBuf = new float[_windowSamples];
        _scoredBuf = new float[_windowSamples];
    }

    /// <summary>Discard all accumulated state (start/stop recording).</summary>
    public void Reset(long baseStartTicks = 0)
    {
        // Returns all accumulators, filters, histories, counters and lock state to a fresh start
        // at the new base tick and clears the pause flag; _hpfEnabled keeps its current value.
        lock (_lock)
        {
            for (var c = 0; c < _channelCount; c++)
            {
                _accum[c].Clear();
                _hpf[c].Reset();
            }

            _sysAccum.Clear();
            _sysHpf.Reset();
            _history.Clear();
            _sysHistory.Clear();
            _baseStartTicks = baseStartTicks;
            _micProcessedSamples = 0;
            _sysProcessedSamples = 0;
            _lockedChannel = -1;
            _lowEnergyCount = 0;
            _paused = false;
            _lastSystemDbfs = -160f;
            OverflowDroppedSamples = 0;
        }
    }

    /// <summary>
    /// While paused, both push methods return without reading their data, and the skipped samples
    /// are not added to OverflowDroppedSamples; history and lock state stay as they were.
    /// </summary>
    public void Pause()
    {
        lock (_lock)
        {
            _paused = true;
        }
    }

    public void Resume()
    {
        lock (_lock)
        {
            _paused = false;
        }
    }

    /// <summary>
    /// Microphone filters are reset only on an off-to-on change, so state left from before the
    /// disable does not carry into new windows; the system filter is reset on every enabling call,
    /// even if filtering was already on.
    /// </summary>
    public void SetHpfEnabled(bool enabled)
    {
        lock (_lock)
        {
            if (enabled && !_hpfEnabled)
            {
                for (var c = 0; c < _channelCount; c++)
                {
                    _hpf[c].Reset();
                }
            }

            if (enabled)
            {
                _sysHpf.Reset();
            }

            _hpfEnabled = enabled;
        }
    }

    /// <summary>
    /// Feed component-split PCM16 (little-endian) for one logical channel.
    /// Byte source-agnostic: WASAPI or a synthetic test feed.
    /// </summary>
    public void PushChannelFrame(int channelIndex, ReadOnlySpan<byte> pcm16)
    {
        // Checked before taking the lock; the tap catches this exception.
        if (channelIndex < 0 || channelIndex >= _channelCount)
        {
            throw new ArgumentOutOfRangeException(nameof(channelIndex));
        }

        List<ChannelLevels>? produced;
        lock (_lock)
        {
            if (_paused)
            {
                return;
            }

            var buf = _accum[channelIndex];
            // A trailing odd byte is ignored.
            var samples = pcm16.Length / 2;
            for (var i = 0; i < samples; i++)
            {
                // Little-endian: the low byte comes first and the high byte is shifted; the cast
                // to short restores the sign, so bytes 0x00,0x80 give -32768.
                var s = (short)(pcm16[(i * 2)] | (pcm16[(i * 2) + 1] << 8));
                // Divides by 32768 to scale into [-1, 1); -32768 becomes -1.0.
                buf.Add(s / 32768f);
            }

            // The cap is applied before draining, so it only trims when this channel is far ahead
            // of the slowest channel.
            EnforceCapLocked(buf);
            produced = ProcessReadyMicWindowsLocked();
        }

        // Handlers run after the lock is released, so slow handlers do not hold up pushes arriving
        // on other threads.
        if (produced is not null)
        {
            foreach (var levels in produced)
            {
                LevelsUpdated?.Invoke(levels);
            }
        }
    }

    /// <summary>Feed render-rate mono PCM16 of the system loopback signal (system-audio attribution).</summary>
    public void PushSystemAudio(ReadOnlySpan<byte> pcm16)
    {
        lock (_lock)
        {
            if (_paused)
            {
                return;
            }

            var samples = pcm16.Length / 2;
            for (var i = 0; i < samples; i++)
            {
                var s = (short)(pcm16[(i * 2)] | (pcm16[(i * 2) + 1] << 8));
                _sysAccum.Add(s / 32768f);
            }

            EnforceCapLocked(_sysAccum);
            ProcessReadySystemWindowsLocked();
        }
    }

    /// <summary>
    /// Converts samples to 100 ns ticks (10,000,000 per second), multiplying before dividing; 4800
    /// samples at 48000 Hz give 1,000,000 ticks, and any remainder is truncated.
    /// </summary>
    private long SamplesToTicks(long samples) => samples * 10_000_000L / _sampleRate;

    /// <summary>
    /// Sums squares in double; count is always _windowSamples, which is at least 1, so the division
    /// has a nonzero divisor.
    /// </summary>
    private static float Rms(float[] buf, int count)
    {
        double sum = 0;
        for (var i = 0; i < count; i++)
        {
            sum += (double)buf[i] * buf[i];
        }

        return (float)Math.Sqrt(sum / count);
    }

    private static float Dbfs(float rms)
    {
        // The tiny offset keeps Log10 away from zero: digital silence gives 20 × log10(1e-10) =
        // -200, which is clamped to -160; full scale 1.0 gives 0 dB.
        var db = 20f * (float)Math.Log10(rms + 1e-10f);
        return db < -160f ? -160f : db;
    }

    /// <summary>
    /// Each loop pass takes exactly one window from every channel, so channels stay aligned in
    /// time; the loop waits for the slowest channel and returns null when no window was ready.
    /// </summary>
    private List<ChannelLevels>? ProcessReadyMicWindowsLocked()
    {
        List<ChannelLevels>? produced = null;
        while (MinAccumCount() >= _windowSamples)
        {
            // Window bounds come from the processed sample count, not the clock; the end is
            // computed from the cumulative count so truncation does not add up across windows.
            var winStart = _baseStartTicks + SamplesToTicks(_micProcessedSamples);
            var winEnd = _baseStartTicks + SamplesToTicks(_micProcessedSamples + _windowSamples);

            // Fresh arrays for each window, because scored is kept in the history record and raw
            // goes into the event payload.
            var scored = new float[_channelCount];
            var raw = new float[_channelCount];

            for (var c = 0; c < _channelCount; c++)
            {
                var buf = _accum[c];
                buf.CopyTo(0, _rawBuf, 0, _windowSamples);
                buf.RemoveRange(0, _windowSamples);

                // Raw channel level: component-split dBFS of the PCM16 frame.
                raw[c] = Dbfs(Rms(_rawBuf, _windowSamples));

                // Speech score: optional HPF first, then RMS.
                if (_hpfEnabled)
                {
                    // The filter keeps state across calls for each channel, so consecutive windows
                    // are filtered as one continuous signal.
                    Array.Copy(_rawBuf, _scoredBuf, _windowSamples);
                    _hpf[c].ProcessInPlace(_scoredBuf, 0, _windowSamples);
                    scored[c] = Rms(_scoredBuf, _windowSamples);
                }
                else
                {
                    scored[c] = Rms(_rawBuf, _windowSamples);
                }
            }

            _micProcessedSamples += _windowSamples;
            // The lock is updated before the record is stored, so each record carries the lock
            // state that results from its own window.
            UpdateLockStateLocked(scored);

            _history.Add(new WindowRecord(winStart, winEnd, scored, _lockedChannel));
            TrimHistoryLocked();

            (produced ??= new List<ChannelLevels>()).Add(
                new ChannelLevels(winStart, raw, _lockedChannel, _lastSystemDbfs));
        }

        return produced;
    }

    /// <summary>
    /// Same draining as the microphone path for the single system stream, with its own
    /// processed-sample count; it raises no event.
    /// </summary>
    private void ProcessReadySystemWindowsLocked()
    {
        while (_sysAccum.Count >= _windowSamples)
        {
            var winStart = _baseStartTicks + SamplesToTicks(_sysProcessedSamples);
            var winEnd = _baseStartTicks + SamplesToTicks(_sysProcessedSamples + _windowSamples);

            _sysAccum.CopyTo(0, _rawBuf, 0, _windowSamples);
            _sysAccum.RemoveRange(0, _windowSamples);
            // The level is measured before filtering; afterwards the filter runs in place on
            // _rawBuf, because the raw samples are not needed again.
            _lastSystemDbfs = Dbfs(Rms(_rawBuf, _windowSamples));

            float scored;
            if (_hpfEnabled)
            {
                _sysHpf.ProcessInPlace(_rawBuf, 0, _windowSamples);
                scored = Rms(_rawBuf, _windowSamples);
            }
            else
            {
                scored = Rms(_rawBuf, _windowSamples);
            }

            _sysProcessedSamples += _windowSamples;
            _sysHistory.Add(new SystemWindowRecord(winStart, winEnd, scored));
            // Keeps only the newest _retentionWindows system records.
            if (_sysHistory.Count > _retentionWindows)
            {
                _sysHistory.RemoveRange(0, _sysHistory.Count - _retentionWindows);
            }
        }
    }

    /// <summary>
    /// Returns the shortest microphone accumulator; the drain loop compares this against the window
    /// length.
    /// </summary>
    private int MinAccumCount()
    {
        var min = int.MaxValue;
        for (var c = 0; c < _channelCount; c++)
        {
            min = Math.Min(min, _accum[c].Count);
        }

        return min;
    }

    /// <summary>
    /// Drops the oldest samples so the newest audio is kept, and adds the dropped count to
    /// OverflowDroppedSamples.
    /// </summary>
    private void EnforceCapLocked(List<float> buf)
    {
        if (buf.Count > _maxAccumSamples)
        {
            var drop = buf.Count - _maxAccumSamples;
            buf.RemoveRange(0, drop);
            OverflowDroppedSamples += drop;
        }
    }

    private void TrimHistoryLocked()
    {
        if (_history.Count > _retentionWindows)
        {
            _history.RemoveRange(0, _history.Count - _retentionWindows);
        }
    }

    /// <summary>
    /// Sticky dominant-channel lock.
    /// </summary>
    private void UpdateLockStateLocked(float[] scored)
    {
        // When unlocked, locks to the loudest channel once it reaches MinimumAbsoluteEnergy. When
        // locked, another channel takes over at once if it reaches ForceUnlockEnergyRatio times
        // the locked score; otherwise a weak locked channel is released immediately if a
        // challenger outweighs it by LowEnergyFallbackEnergyRatio, or after
        // UnlockGracePeriodWindows weak windows in a row.
        if (!_opt.ChannelLockingEnabled)
        {
            _lockedChannel = -1;
            return;
        }

        // With all scores at zero, argmax stays 0 and max stays 0, which cannot pass a positive
        // absolute minimum.
        float max = 0;
        var argmax = 0;
        for (var i = 0; i < _channelCount; i++)
        {
            if (scored[i] > max)
            {
                max = scored[i];
                argmax = i;
            }
        }

        var absEnergy = (float)_opt.MinimumAbsoluteEnergy;
        // Threshold is relative to the loudest channel but never below the absolute minimum; for
        // example, max 0.2, ratio 0.3 and minimum 0.01 give 0.06.
        var threshold = Math.Max(max * (float)_opt.EnergyThresholdRatio, absEnergy);

        if (_lockedChannel < 0)
        {
            if (max >= threshold && max >= absEnergy)
            {
                _lockedChannel = argmax;
                _lowEnergyCount = 0;
            }

            return;
        }

        // Challenger is the strongest channel other than the locked one; it stays -1 only when
        // every other score is zero or there is one channel.
        var lockedScore = scored[_lockedChannel];
        float challenger = 0;
        var challengerIdx = -1;
        for (var i = 0; i < _channelCount; i++)
        {
            if (i != _lockedChannel && scored[i] > challenger)
            {
                challenger = scored[i];
                challengerIdx = i;
            }
        }

        // For example, with ratio 2 and a locked score of 0.05, a challenger at 0.12 takes over
        // and the grace count restarts.
        if (challengerIdx >= 0
            && challenger >= lockedScore * (float)_opt.ForceUnlockEnergyRatio
            && challenger >= absEnergy)
        {
            _lockedChannel = challengerIdx;
            _lowEnergyCount = 0;
            return;
        }

        if (lockedScore < threshold)
        {
            // lockedScore > 0 guards the division; this branch releases at once instead of waiting
            // out the grace period.
            if (lockedScore > 0
                && lockedScore < absEnergy
                && challenger > 0
                && challenger / lockedScore >= (float)_opt.LowEnergyFallbackEnergyRatio)
            {
                _lockedChannel = -1;
                _lowEnergyCount = 0;
                return;
            }

            // For example, with a grace period of 3, the lock is released on the third consecutive
            // weak window.
            _lowEnergyCount++;
            if (_lowEnergyCount >= _opt.UnlockGracePeriodWindows)
            {
                _lockedChannel = -1;
                _lowEnergyCount = 0;
            }
        }
        else
        {
            _lowEnergyCount = 0;
        }
    }

    /// <summary>
    /// Query channel attribution for an arbitrary interval of capture ticks.
    /// Returns false when nothing overlapped the interval or no channel had
    /// enough energy.
    /// </summary>
    public bool TryGetActiveChannels(long startTicks, long endTicks, out ChannelAttribution result)
    {
        // Default result for every early return: no channels, no averages, fallback flagged.
        result = new ChannelAttribution([], [], 0, true);

        // Empty or inverted intervals match nothing.
        if (endTicks <= startTicks)
        {
            return false;
        }

        lock (_lock)
        {
            var sum = new double[_channelCount];
            var lockCounts = new int[_channelCount];
            double coveredMicTicks = 0;
            var anyMic = false;
            var micWindows = 0;

            // Records are appended in processing order, so start ticks ascend and the loop can
            // stop at the first record starting at or after endTicks.
            foreach (var rec in _history)
            {
                if (rec.EndTicks <= startTicks)
                {
                    continue;
                }

                if (rec.StartTicks >= endTicks)
                {
                    break;
                }

                // For example, a query [100, 250] and a window [200, 300] overlap by 250 - 200 =
                // 50 ticks.
                var overlap = Math.Min(endTicks, rec.EndTicks) - Math.Max(startTicks, rec.StartTicks);
                if (overlap <= 0)
                {
                    continue;
                }

                anyMic = true;
                micWindows++;
                for (var c = 0; c < _channelCount; c++)
                {
                    // Weighting by overlap ticks makes a partly covered window count in proportion
                    // to its covered part.
                    sum[c] += (double)rec.Scored[c] * overlap;
                }

                coveredMicTicks += overlap;
                if (rec.LockedChannel >= 0)
                {
                    // Lock votes count whole windows, however small their overlap.
                    lockCounts[rec.LockedChannel]++;
                }
            }

            if (!anyMic || coveredMicTicks <= 0)
            {
                return false;
            }

            var avg = new float[_channelCount];
            // If every average is zero, channel 0 stays the winner with zero energy.
            var winnerIdx = 0;
            float winnerEnergy = 0;
            for (var c = 0; c < _channelCount; c++)
            {
                avg[c] = (float)(sum[c] / coveredMicTicks);
                if (avg[c] > winnerEnergy)
                {
                    winnerEnergy = avg[c];
                    winnerIdx = c;
                }
            }

            // System audio energy over the same interval.
            double sysSum = 0;
            double sysCovered = 0;
            foreach (var rec in _sysHistory)
            {
                if (rec.EndTicks <= startTicks)
                {
                    continue;
                }

                if (rec.StartTicks >= endTicks)
                {
                    break;
                }

                var overlap = Math.Min(endTicks, rec.EndTicks) - Math.Max(startTicks, rec.StartTicks);
                if (overlap <= 0)
                {
                    continue;
                }

                sysSum += (double)rec.Scored * overlap;
                sysCovered += overlap;
            }

            // With no system coverage the system average is 0.
            var sysAvg = sysCovered > 0 ? (float)(sysSum / sysCovered) : 0f;
            var absoluteMin = (float)_opt.MinimumAbsoluteEnergy;

            // System handling.
            var systemDominates = sysAvg >= absoluteMin
                && sysAvg >= winnerEnergy * (float)_opt.LowEnergyFallbackEnergyRatio;
            // System audio wins when its average reaches the absolute minimum and at least
            // LowEnergyFallbackEnergyRatio times the strongest microphone average; the result then
            // lists -1 as its only channel.
            if (systemDominates)
            {
                result = new ChannelAttribution([SystemAudioChannel], avg, sysAvg, false, IsSystemAudio: true);
                return true;
            }

            // Sticky held channel (lock mode): the channel locked for a quorum
            // of the overlapping windows is the attributed speaker.
            if (_opt.ChannelLockingEnabled)
            {
                // The channel locked in the most overlapping windows is chosen, with ties going to
                // the lower index; for example, 10 windows and a quorum ratio of 0.6 need 6 votes.
                var heldChannel = -1;
                var heldVotes = 0;
                for (var c = 0; c < _channelCount; c++)
                {
                    if (lockCounts[c] > heldVotes)
                    {
                        heldVotes = lockCounts[c];
                        heldChannel = c;
                    }
                }

                if (heldChannel >= 0
                    && avg[heldChannel] >= absoluteMin
                    && heldVotes >= micWindows * _opt.LockAttributionQuorumRatio)
                {
                    result = new ChannelAttribution([heldChannel], avg, sysAvg, UsedFallback: false);
                    return true;
                }
            }

            // Dominant mic channels above the energy threshold.
            var threshold = Math.Max(winnerEnergy * (float)_opt.EnergyThresholdRatio, absoluteMin);
            // Every channel whose average reaches the relative threshold counts as active.
            var active = new List<int>();
            for (var c = 0; c < _channelCount; c++)
            {
                if (avg[c] >= threshold)
                {
                    active.Add(c);
                }
            }

            // Sorted by average, highest first, so index 0 is the strongest channel, which is the
            // one MicSpeakerLabeler uses.
            active.Sort((a, b) => avg[b].CompareTo(avg[a]));

            if (active.Count > 0)
            {
                result = new ChannelAttribution(active, avg, sysAvg, UsedFallback: false);
                return true;
            }

            // Fallback to the strongest channel.
            if (winnerEnergy >= absoluteMin)
            {
                // Reached only when no channel met the threshold; the strongest channel is
                // reported alone, flagged as fallback.
                result = new ChannelAttribution([winnerIdx], avg, sysAvg, UsedFallback: true);
                return true;
            }

            // No channel reached the absolute minimum: the averages are still returned for
            // diagnostics, but the call reports failure.
            result = new ChannelAttribution([], avg, sysAvg, UsedFallback: true);
            return false;
        }
    }

    /// <summary>
    /// Scored holds the per-window array created in ProcessReadyMicWindowsLocked; the record keeps
    /// that array itself.
    /// </summary>
    private readonly record struct WindowRecord(long StartTicks, long EndTicks, float[] Scored, int LockedChannel);

    private readonly record struct SystemWindowRecord(long StartTicks, long EndTicks, float Scored);
}

/// <summary>
/// Transparent flow-node leaf that feeds the analyzer as frames pass through
/// the routed graph. It never owns the bytes, mutates them, or retains them.
/// </summary>
internal sealed class ChannelAnalyzerTap : IAudioFlowNode, IDisposable
{
    private readonly ChannelActivityAnalyzer _analyzer;
    /// <summary>
    /// Chooses whether frames go to the system stream or to the channel named by each frame's
    /// FlowIndex.
    /// </summary>
    private readonly bool _isSystemAudio;
    private IAudioFlowNode? _next;

    /// <summary>
    /// Each tap gets its own new identifier.
    /// </summary>
    public Guid SourceId { get; } = Guid.NewGuid();

    public ChannelAnalyzerTap(ChannelActivityAnalyzer analyzer, bool isSystemAudio)
    {
        _analyzer = analyzer;
        _isSystemAudio = isSystemAudio;
    }

    /// <summary>
    /// The index argument is ignored; a later call replaces the single downstream node.
    /// </summary>
    public void SetNextFlow(IAudioFlowNode flowNode, int index = 0)
    {
        _next = flowNode;
    }

    /// <summary>
    /// Gain setters do nothing, because the tap does not change audio levels.
    /// </summary>
    public void SetMainGainLevel(int level)
    {
    }

    public void SetSyncGainLevel(int level)
    {
    }

    /// <summary>
    /// Frames with errors or no data are skipped for analysis, but the full list, including skipped
    /// frames, is still forwarded unchanged.
    /// </summary>
    public void PushFrames(List<AudioFrame> frames)
    {
        foreach (var frame in frames)
        {
            if (frame.HasError || !frame.HasData || frame.Data is null)
            {
                continue;
            }

            try
            {
                // Only the first DataLen bytes are analyzed.
                var payload = frame.Data.AsSpan(0, frame.DataLen);
                if (_isSystemAudio)
                {
                    _analyzer.PushSystemAudio(payload);
                }
                else
                {
                    // FlowIndex is used directly as the channel index; an index out of range
                    // throws and is swallowed below.
                    _analyzer.PushChannelFrame(frame.FlowIndex, payload);
                }
            }
            catch
            {
                // Diagnostics must never disturb the audio path.
            }
        }

        // Forwarding happens after analysis, so downstream nodes receive frames only after the
        // analyzer has processed them.
        _next?.PushFrames(frames);
    }

    /// <summary>
    /// Nothing to release; the tap holds only references.
    /// </summary>
    public void Dispose()
    {
    }
}
