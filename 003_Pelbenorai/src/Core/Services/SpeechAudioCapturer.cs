/*
 * Captures audio from a microphone, a speaker loopback device or both, and passes each captured
 * buffer to the delegate together with a dB level. Each buffer also feeds a pitch tracker and a
 * running energy timeline that callers query by tick window. Start resolves the devices through
 * BuildWaveInCapture, creates the recovery policy and clock, and then starts recording. From then
 * on, data callbacks, recording errors and a one-second stall timer feed the policy, and its
 * Restart decisions rebuild the capture graph on a delayed task, using CapturedTicks as the offset
 * so the timeline continues. Recovery state is guarded by mRecoveryLock and the slice list by
 * mEnergyLock. Stop sets a flag that every recovery path checks before acting.
 */
using System.Diagnostics;
using CommunityToolkit.Mvvm.Messaging;
using NAudio.CoreAudioApi;
using NAudio.Wave;
using Pelbenor.ai.Core.Audio;
using Pelbenor.ai.Core.Audio.Analysis;
using Pelbenor.ai.Core.Audio.Flow;
using Pelbenor.ai.Core.Audio.Recovery;
using Pelbenor.ai.Core.Enums;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Models;
using NLog;

namespace Pelbenor.ai.Core.Services;

/// <summary>
/// 語音音訊擷取服務
/// </summary>
public class SpeechAudioCapturer
{
    /// <summary>
    /// Writes the first-packet and heartbeat diagnostics, and warnings or errors from recovery.
    /// </summary>
    private static readonly Logger DiagLogger = LogManager.GetCurrentClassLogger();

    #region Variables

    /// <summary>
    /// Receives volume levels and raw buffers. Stop sets it to null, so any callback that arrives
    /// afterwards reaches nothing.
    /// </summary>
    private ISpeechAudioCapturerDelegate? mDelegate;
    private IWaveIn? mWaveIn = null;
    /// <summary>
    /// Replaced on every BuildWaveInCapture call. It is non-null only when the requested mode uses
    /// microphone channels and a separable mic array was found.
    /// </summary>
    private ChannelActivityAnalyzer? mAnalyzer = null;

    // 本機轉錄 [D] 信號診斷：用來驗證「SR 未出聲」是否出在音訊擷取層。OnWaveInDataAvailable 在
    // 錄音執行緒高頻執行，所以用記憶體累計計數與最大音量、每 10 秒記一次日誌，不做逐包 I/O。
    private Stopwatch? mDiagClock;
    /// <summary>
    /// Count of processed packets since Start. Index 0 triggers the first-packet log line.
    /// </summary>
    private long mDiagFrameCount;
    /// <summary>
    /// Loudest packet level since the last heartbeat. It is reset to the -160 floor after each
    /// heartbeat.
    /// </summary>
    private double mDiagMaxDb;
    /// <summary>
    /// Diagnostic clock time of the last heartbeat. Starting at 0 means the first heartbeat comes
    /// about 10 seconds after Start.
    /// </summary>
    private double mDiagLastBeatSeconds;

    // 本機轉錄音高追蹤（本機轉錄 [E]）：與音量表同一批資料，逐包處理。
    private VoiceGenderPitchTracker? mPitchTracker;

    // 本機轉錄 [H2]：擷取中斷自動復原。recovery 狀態機（純邏輯）的事件由兩個來源驅動：
    // 錄音緩衝區回呼（DataAvailable）報告資料、RecordingStopped 報告錯誤，停滯計時器
    // （1 秒一次）只負責逾時偵測。重建指令由狀態機決定，實際重建在一次性 Task 上執行，不把 I/O
    // 綁在錄音緩衝區回呼上。重試退避是真實時間。
    private readonly object mRecoveryLock = new object();
    /// <summary>
    /// Set to null by Stop. Every read and write happens under mRecoveryLock.
    /// </summary>
    private CaptureRecoveryPolicy? mRecoveryPolicy;
    /// <summary>
    /// Supplies the elapsed times passed to every policy call. It is restarted on each Start.
    /// </summary>
    private Stopwatch? mRecoveryClock;
    /// <summary>
    /// Exists only while a microphone device was resolved at Start.
    /// </summary>
    private Timer? mStallTimer;
    /// <summary>
    /// Set by Stop. Timer ticks, error events and delayed restarts all check it under the lock, so
    /// none of them act after Stop.
    /// </summary>
    private bool mRecoveryStopped;
    /// <summary>
    /// The Start arguments are kept so RestartCapture can rebuild with the same settings.
    /// </summary>
    private SpeechAudioCapturerConfig? mLastConfig;
    private WaveFormat? mLastFormat;
    private SpeakerDiarizationMode mLastRequestedMode;
    /// <summary>
    /// Friendly names of the devices actually opened. A null name means no device of that kind was
    /// opened.
    /// </summary>
    private string? mResolvedMicName;
    private string? mResolvedSpeakerName;

    #endregion

    /// <summary>
    /// While true, the data callback discards buffers entirely, and OnTick receives this state.
    /// </summary>
    public bool IsPaused { get; set; } = false;

    /// <summary>每一包通道分析結果。</summary>
    public event Action<ChannelLevels>? ChannelLevelsUpdated;

    /// <summary>實際啟用的說話人模式（請求模式降級後）。建立擷取圖時設定，Stop 時重設。</summary>
    public SpeakerDiarizationMode EffectiveMode { get; private set; } = SpeakerDiarizationMode.Off;

    /// <summary>
    /// 開始語音音訊擷取
    /// </summary>
    public void Start(ISpeechAudioCapturerDelegate @delegate,
                      SpeechAudioCapturerConfig config,
                      WaveFormat desireWaveFormat,
                      long startOffsetTicks = 0,
                      SpeakerDiarizationMode requestedMode = SpeakerDiarizationMode.Off)
    {
        mDelegate = @delegate;
        // Seeds the timeline at the caller's offset, so slice ticks and CapturedTicks line up with
        // the caller's time base from the first buffer.
        ResetEnergySlices(startOffsetTicks);
        mDiagClock = Stopwatch.StartNew();
        mDiagFrameCount = 0;
        mDiagMaxDb = -160;
        mDiagLastBeatSeconds = 0;
        // Uses the requested sample rate rather than the device's mix format.
        mPitchTracker = new VoiceGenderPitchTracker(desireWaveFormat.SampleRate, startOffsetTicks);
        // Besides returning the wave-in, this also sets EffectiveMode, mAnalyzer and the resolved
        // device names. It returns null when no device is found.
        mWaveIn = BuildWaveInCapture(config, desireWaveFormat, requestedMode, startOffsetTicks);
        DiagLogger.Info("[本機轉錄診斷] 擷取圖建立完成：mic=\"{0}\", speaker=\"{1}\", waveIn={2}（耗時 {3:F2} 秒）",
            config.InputMicrophone, config.InputSpeaker, mWaveIn?.GetType().Name ?? "null", mDiagClock.Elapsed.TotalSeconds);
        mLastConfig = config;
        mLastFormat = desireWaveFormat;
        mLastRequestedMode = requestedMode;
        // Read only after BuildWaveInCapture, because that call is what fills mResolvedMicName.
        var stallTimerEnabled = mResolvedMicName is not null; // 解析到麥克風裝置才啟用停滯偵測（[H5]）
        // The policy and clock are created under the lock, so a callback or tick never sees one
        // without the other.
        lock (mRecoveryLock)
        {
            mRecoveryStopped = false;
            mRecoveryClock = Stopwatch.StartNew();
            mRecoveryPolicy = new CaptureRecoveryPolicy(new CaptureRecoveryOptions
            {
                EnableStallDetection = stallTimerEnabled
            });
            mRecoveryPolicy.OnStarted(mRecoveryClock.Elapsed);
        }
        var waveIn = mWaveIn;
        if (waveIn is not null)
        {
            // Handlers are attached before StartRecording so the first buffer is not missed.
            AttachWaveInHandlers(waveIn);
            waveIn.StartRecording();
            if (stallTimerEnabled)
            {
                // The first tick fires after 1 s and then every 1 s. When there is no wave-in,
                // neither recording nor the timer starts.
                mStallTimer = new Timer(OnStallTimerTick, null, 1000, 1000);
            }
        }
    }

    private void AttachWaveInHandlers(IWaveIn waveIn)
    {
        waveIn.RecordingStopped += OnWaveInRecordingStopped;
        waveIn.DataAvailable += OnWaveInDataAvailable;
    }

    /// <summary>
    /// Runs on the recording thread for every buffer.
    /// </summary>
    private void OnWaveInDataAvailable(object? sender, WaveInEventArgs e)
    {
        var waveIn = sender as IWaveIn;
        if (waveIn is null) return;
        try
        {
            // Zero-length and paused buffers are skipped completely. They add no slice, and
            // CapturedTicks does not advance, so paused time is absent from the timeline.
            if (!IsPaused && e.BytesRecorded != 0)
            {
                lock (mRecoveryLock)
                {
                    if (mRecoveryClock is { } clock)
                    {
                        // Reporting data to the policy first marks capture as alive before the
                        // heavier analysis runs.
                        mRecoveryPolicy?.OnDataReceived(clock.Elapsed);
                    }
                }
                NAudioHelper.CalculateEnergy(e.Buffer, e.BytesRecorded, waveIn.WaveFormat, out var sumSquares, out var sampleCount);

                if (sampleCount > 0)
                {
                    var rms = Math.Sqrt(sumSquares / sampleCount);
                    // The 1e-10 keeps the log finite: a silent buffer gives 20·log10(1e-10) = -200
                    // dB. Likewise, rms 0.1 gives -20 dB.
                    var db = 20 * Math.Log10(rms + 1e-10);
                    if (mDiagClock is { } diagClock)
                    {
                        mDiagMaxDb = Math.Max(mDiagMaxDb, db);
                        // Post-increment, so the first packet sees index 0 and is logged
                        // immediately.
                        var diagIndex = mDiagFrameCount++;
                        if (diagIndex == 0)
                        {
                            DiagLogger.Info("[本機轉錄診斷] 首個擷取封包：{0} bytes, {1:F1} dB（Start 後 {2:F2} 秒）",
                                e.BytesRecorded, db, diagClock.Elapsed.TotalSeconds);
                        }
                        else if (diagClock.Elapsed.TotalSeconds - mDiagLastBeatSeconds >= 10)
                        {
                            // Fires once at least 10 s have passed since the last beat. For
                            // example, packets at 10.02 s and then 20.05 s each log, while one at
                            // 15 s does not.
                            mDiagLastBeatSeconds = diagClock.Elapsed.TotalSeconds;
                            DiagLogger.Info("[本機轉錄診斷] 擷取心跳：累計 {0} 包，近 10 秒最大音量 {1:F1} dB（Start 後 {2:F1} 秒）",
                                mDiagFrameCount, mDiagMaxDb, diagClock.Elapsed.TotalSeconds);
                            mDiagMaxDb = -160;
                        }
                    }
                    mDelegate?.OnVolumeMeter(db);
                }

                // Derived from the byte count and the wave format, and shared by the slice and
                // delegate calls below.
                var durationInSeconds = NAudioHelper.CalculateDurationInSeconds(e, waveIn.WaveFormat);
                // Called even when sampleCount is 0; AddEnergySlice ignores such buffers.
                AddEnergySlice(sumSquares, sampleCount, durationInSeconds);

                mPitchTracker?.Process(e.Buffer, e.BytesRecorded);

                mDelegate?.OnBuffer(e.Buffer, e.BytesRecorded, durationInSeconds);
            }
        }
        catch (Exception ex)
        {
            // Exceptions are logged and swallowed here, so a failure in one buffer does not
            // propagate out of the capture event.
            App.LogException(ex, "WaveIn.DataAvailable");
        }
    }

    private void OnWaveInRecordingStopped(object? sender, StoppedEventArgs e)
    {
        // DisposeWaveInQuietly and Stop unsubscribe before StopRecording, so intentional stops do
        // not arrive here either.
        if (e.Exception is null) return; // 正常停止不帶錯誤

        App.LogException(e.Exception, "WaveIn.RecordingStopped");
        lock (mRecoveryLock)
        {
            if (mRecoveryStopped) return;
            if (mRecoveryPolicy is null || mRecoveryClock is null) return;
            // Device presence is passed in so the policy can tell a removed device apart from a
            // transient error.
            var decision = mRecoveryPolicy.OnCaptureError(mRecoveryClock.Elapsed, AreCapturedDevicesStillPresent());
            HandleRecoveryDecision(decision);
        }
    }

    private void OnStallTimerTick(object? state)
    {
        lock (mRecoveryLock)
        {
            if (mRecoveryStopped) return;
            if (mRecoveryPolicy is null || mRecoveryClock is null) return;
            // The pause state is passed in, so the policy can account for the absence of data
            // while paused.
            var decision = mRecoveryPolicy.OnTick(mRecoveryClock.Elapsed, IsPaused);
            HandleRecoveryDecision(decision);
        }
    }

    /// <summary>
    /// Callers hold mRecoveryLock. Only Restart and GiveUp act; other decision kinds do nothing.
    /// </summary>
    private void HandleRecoveryDecision(CaptureRecoveryDecision decision)
    {
        switch (decision.Kind)
        {
            // The continuation runs RestartCapture on the thread pool after the backoff, outside
            // the lock. RestartCapture re-checks mRecoveryStopped itself.
            case CaptureRecoveryActionKind.Restart:
                DiagLogger.Warn("[擷取復原] 擷取失效，{0:F0} 毫秒後重建擷取圖", decision.RestartDelay.TotalMilliseconds);
                // 退避是真實時間：用獨立一次性 Task 驅動重建。
                Task.Delay(decision.RestartDelay).ContinueWith(_ => RestartCapture());
                break;
            case CaptureRecoveryActionKind.GiveUp:
                DiagLogger.Error("[擷取復原] 重建退避已用罄，放棄自動復原並提示使用者");
                // No restart is scheduled after this, so capture stays down until Start is called
                // again.
                WeakReferenceMessenger.Default.Send(new AlertErrorMessage(() =>
                    ("音訊擷取中斷", "音訊擷取多次中斷且無法自動恢復，請檢查音訊裝置後，於轉錄設定重新選擇裝置。")));
                break;
        }
    }

    /// <summary>依最近一次 Start 設定重建擷取圖，接續監聽（[H2]）。重建時以目前累計的擷取時鐘作為
    /// 起始偏移，後續音訊時間接續原時鐘。</summary>
    private void RestartCapture()
    {
        // The old graph is taken out under the lock but disposed outside it, so handler teardown
        // does not run while the lock is held.
        IWaveIn? oldWaveIn;
        lock (mRecoveryLock)
        {
            if (mRecoveryStopped || mRecoveryPolicy is null || mRecoveryClock is null) return;
            oldWaveIn = mWaveIn;
            mWaveIn = null;
        }
        // The old graph is unhooked, stopped and disposed before the new one is built, so its
        // callbacks no longer reach this instance.
        DisposeWaveInQuietly(oldWaveIn);
        try
        {
            // Energy slices and the pitch tracker are kept. Only the graph and analyzer are
            // rebuilt, with the analyzer offset at the current CapturedTicks so channel timestamps
            // continue.
            var newWaveIn = BuildWaveInCapture(
                mLastConfig!,
                mLastFormat!,
                mLastRequestedMode,
                CapturedTicks);
            // Stays false when Stop happened during the build or no device was found. In either
            // case the new graph must not become current.
            var activated = false;
            lock (mRecoveryLock)
            {
                // 建圖期間若已呼叫 Stop，釋放不要的新擷取圖，不啟用、不登錄復原成功（[D1]）
                if (!mRecoveryStopped)
                {
                    if (newWaveIn is not null)
                    {
                        mWaveIn = newWaveIn;
                        AttachWaveInHandlers(newWaveIn);
                        newWaveIn.StartRecording();
                        mRecoveryPolicy?.OnRestarted(mRecoveryClock!.Elapsed);
                        DiagLogger.Info("[擷取復原] 擷取圖已重建：mic=\"{0}\", speaker=\"{1}\"，起始 offset={2} ticks",
                            mLastConfig?.InputMicrophone, mLastConfig?.InputSpeaker, CapturedTicks);
                        activated = true;
                    }
                    else
                    {
                        // 本次建圖未取得任何裝置：在持 lock 時登錄重建失敗（[D2]）。
                        HandleRecoveryDecision(mRecoveryPolicy!.OnRestartFailed(mRecoveryClock!.Elapsed,
                            AreCapturedDevicesStillPresent()));
                    }
                }
            }
            // Disposes a graph that was built but not adopted, for example when Stop ran while
            // BuildWaveInCapture was executing.
            if (!activated && newWaveIn is not null && !ReferenceEquals(mWaveIn, newWaveIn))
            {
                DisposeWaveInQuietly(newWaveIn);
            }
        }
        catch (Exception ex)
        {
            // A build exception counts as a failed restart, which may schedule another backoff or
            // end with GiveUp.
            App.LogException(ex, $"{nameof(SpeechAudioCapturer)}.{nameof(RestartCapture)}");
            lock (mRecoveryLock)
            {
                if (mRecoveryStopped || mRecoveryPolicy is null || mRecoveryClock is null) return;
                HandleRecoveryDecision(mRecoveryPolicy.OnRestartFailed(mRecoveryClock.Elapsed, AreCapturedDevicesStillPresent()));
            }
        }
    }

    /// <summary>
    /// Handlers are removed first, so events raised by StopRecording or Dispose do not reach this
    /// instance.
    /// </summary>
    private void DisposeWaveInQuietly(IWaveIn? waveIn)
    {
        if (waveIn is null) return;
        try
        {
            waveIn.DataAvailable -= OnWaveInDataAvailable;
            waveIn.RecordingStopped -= OnWaveInRecordingStopped;
            waveIn.StopRecording();
            waveIn.Dispose();
        }
        catch (Exception ex)
        {
            App.LogException(ex, $"{nameof(SpeechAudioCapturer)}.{nameof(DisposeWaveInQuietly)}");
        }
    }

    /// <summary>建圖時使用的輸入裝置是否仍在（名稱比對；未解析到裝置則視同「仍在」）。</summary>
    private bool AreCapturedDevicesStillPresent()
    {
        // Comparison is by name. For a mic-only capture, mResolvedSpeakerName is null, so the
        // speaker side counts as present.
        var micPresent = mResolvedMicName is null
            || AudioDeviceMonitor.Instance.Microphones.Any(m => m.Name == mResolvedMicName);
        var speakerPresent = mResolvedSpeakerName is null
            || AudioDeviceMonitor.Instance.Speakers.Any(s => s.Name == mResolvedSpeakerName);
        return micPresent && speakerPresent;
    }

    /// <summary>
    /// 停止語音音訊擷取
    /// </summary>
    public void Stop()
    {
        // The flag is set under the lock before teardown, so a timer tick, error event or delayed
        // restart that takes the lock afterwards exits.
        lock (mRecoveryLock)
        {
            mRecoveryStopped = true;
            // A tick already queued may still run, but it finds mRecoveryStopped true or the
            // policy null.
            mStallTimer?.Dispose();
            mStallTimer = null;
            mRecoveryPolicy = null;
            mRecoveryClock = null;
        }
        var waveIn = mWaveIn;
        if (waveIn is not null)
        {
            try
            {
                waveIn.DataAvailable -= OnWaveInDataAvailable;
                waveIn.RecordingStopped -= OnWaveInRecordingStopped;
                waveIn.StopRecording();
                waveIn.Dispose();
            }
            catch (Exception) { }
            mWaveIn = null;
        }
        // After Stop, CapturedTicks is 0 and the window queries find no slices.
        ResetEnergySlices();
        // TryGetActiveChannels returns false from here on.
        mAnalyzer = null;
        EffectiveMode = SpeakerDiarizationMode.Off;
        mDelegate = null;
    }

    /// <summary>
    /// 暫停語音音訊擷取
    /// </summary>
    public void Pause()
    {
        // Recording keeps running; only the data callback and the analyzer react to the pause.
        IsPaused = true;
        mAnalyzer?.Pause();
    }

    /// <summary>
    /// 繼續語音音訊擷取
    /// </summary>
    public void Resume()
    {
        IsPaused = false;
        mAnalyzer?.Resume();
    }

    // 依設定解析擷取裝置、決定實際說話人模式與是否建立通道分析器，並記下實際採用的裝置名稱
    // （供復原監控使用，[H2]）；自動復原重建時也經此共用函式。
    private IWaveIn? BuildWaveInCapture(
        SpeechAudioCapturerConfig config,
        WaveFormat desireWaveFormat,
        SpeakerDiarizationMode requestedMode,
        long startOffsetTicks)
    {
        MMDevice? captureDevice = null;
        MMDevice? captureLoopbackDevice = null;
        using var enumerator = new MMDeviceEnumerator();
        // An empty name opens no microphone. A name not found in the monitored list falls back to
        // the default capture device.
        if (!string.IsNullOrEmpty(config.InputMicrophone))
        {
            captureDevice = WasapiCaptureDual.GetDefaultCaptureDevice();
            var micSetting = AudioDeviceMonitor.Instance.Microphones.Find(m => m.Name == config.InputMicrophone) as AudioDevice;
            if (micSetting is not null)
            {
                captureDevice = enumerator.GetDevice(micSetting.Id);
            }
        }
        // Same rule for loopback: an empty name opens nothing, and an unknown name uses the
        // default loopback device.
        if (!string.IsNullOrEmpty(config.InputSpeaker))
        {
            captureLoopbackDevice = WasapiCaptureDual.GetDefaultLoopbackCaptureDevice();
            var speakerSetting = AudioDeviceMonitor.Instance.Speakers.Find(m => m.Name == config.InputSpeaker) as AudioDevice;
            if (speakerSetting is not null)
            {
                captureLoopbackDevice = enumerator.GetDevice(speakerSetting.Id);
            }
        }

        // Cleared first so a rebuild without array mode leaves no stale analyzer.
        mAnalyzer = null;

        // 分通道的前提：實際抓到的 mic channel 數。
        var micChannels = 0;
        // Any failure while reading the mix format yields 0 channels, which rules out array mode.
        try { micChannels = captureDevice?.AudioClient.MixFormat?.Channels ?? 0; }
        catch { micChannels = 0; }

        // Array mode needs both the named array microphone and a channel count the policy accepts
        // as separable.
        var arrayPresent = MicArrayDevice.IsVocalTranscriber(config.InputMicrophone)
            && SpeakerDiarizationModePolicy.IsSeparableChannelCount(micChannels);
        EffectiveMode = SpeakerDiarizationModePolicy.ResolveEffectiveMode(requestedMode, arrayPresent);

        // 降級才通知，讓設定頁自行決定如何顯示；不在這裡碰 UI（本檔是核心層）。
        if (EffectiveMode != requestedMode)
        {
            // Sent only on downgrade, on every build including restarts.
            WeakReferenceMessenger.Default.Send(new EffectiveModeChangedMessage(EffectiveMode));
        }

        // The is-pattern binds tighter than &&, so this reads as (Microphone or Combined) &&
        // arrayPresent. The analyzer is fixed at 48000 Hz, independent of desireWaveFormat.
        if (requestedMode is SpeakerDiarizationMode.Microphone or SpeakerDiarizationMode.Combined && arrayPresent)
        {
            mAnalyzer = new ChannelActivityAnalyzer(micChannels, 48000, null, startOffsetTicks);
            // Relays analyzer levels to subscribers of this class's event.
            mAnalyzer.LevelsUpdated += lv => ChannelLevelsUpdated?.Invoke(lv);
        }

        // 取實際採用的裝置名稱供復原監控（[H2]）；以名稱比對而非 MMDevice 實例。
        mResolvedMicName = captureDevice?.FriendlyName;
        mResolvedSpeakerName = captureLoopbackDevice?.FriendlyName;
        IWaveIn? waveIn = null;
        // With neither device resolved, null is returned. Start then records nothing, and
        // RestartCapture registers a failure.
        if (captureDevice is not null || captureLoopbackDevice is not null)
        {
            waveIn = new WasapiCaptureWrap(captureDevice, captureLoopbackDevice, mAnalyzer,
                SpeakerDiarizationModePolicy.ShouldFeedSystemAudioToAnalyzer(EffectiveMode),
                SpeakerDiarizationModePolicy.ShouldApplyAecToMicChannels(EffectiveMode));
        }
        waveIn?.WaveFormat = desireWaveFormat;
        return waveIn;
    }

    /// <summary>本機轉錄 [E]：回報 [startTicks, endTicks) 窗口內的音高中位數（Hz）；無資料時回 false。</summary>
    public bool TryGetMedianF0(long startTicks, long endTicks, out float f0Hz)
    {
        if (mPitchTracker is { } tracker)
        {
            return tracker.TryGetMedianF0(startTicks, endTicks, out f0Hz);
        }
        f0Hz = 0;
        return false;
    }

    /// <summary>查詢 [startTicks, endTicks) 窗口內的通道歸屬；未建立通道分析器時回 false。</summary>
    public bool TryGetActiveChannels(long startTicks, long endTicks, out ChannelAttribution result)
    {
        if (mAnalyzer is { } analyzer)
        {
            return analyzer.TryGetActiveChannels(startTicks, endTicks, out result);
        }
        // Returned together with false when no analyzer exists, so callers still get a non-null
        // result.
        result = new ChannelAttribution(System.Array.Empty<int>(), System.Array.Empty<float>(), 0f, true, false);
        return false;
    }

    #region 本機轉錄 [H]：累計擷取時鐘 + 能量切片

    /// <summary>
    /// When the count passes 12000, the 3000 oldest slices are dropped. For example, the 12001st
    /// slice leaves 9001 in the list.
    /// </summary>
    private const int MaxEnergySlices = 12000;

    private readonly object mEnergyLock = new();
    private readonly List<AudioEnergySlice> mEnergySlices = new();
    /// <summary>
    /// End tick of the newest slice. Slices are contiguous, so it also marks where the next slice
    /// starts.
    /// </summary>
    private long mCapturedTicks;

    /// <summary>擷取時間軸上已累計的 ticks。</summary>
    public long CapturedTicks
    {
        get { lock (mEnergyLock) { return mCapturedTicks; } }
    }

    private void ResetEnergySlices(long capturedTicks = 0)
    {
        lock (mEnergyLock)
        {
            mEnergySlices.Clear();
            mCapturedTicks = capturedTicks;
        }
    }

    private void AddEnergySlice(double sumSquares, int sampleCount, double durationInSeconds)
    {
        if (sampleCount <= 0) return;
        // Truncated to whole ticks: 0.01 s becomes 100,000 ticks. Durations under one tick are
        // dropped and do not advance the clock.
        var sliceTicks = (long)(durationInSeconds * TimeSpan.TicksPerSecond);
        if (sliceTicks <= 0) return;
        lock (mEnergyLock)
        {
            // Each slice starts where the previous one ended, which keeps the list sorted by start
            // and end. Both binary searches rely on this.
            var start = mCapturedTicks;
            var end = start + sliceTicks;
            mCapturedTicks = end;
            mEnergySlices.Add(new AudioEnergySlice(start, end, sumSquares, sampleCount));
            if (mEnergySlices.Count > MaxEnergySlices)
            {
                // 裁掉最舊的一批切片。
                var dropCount = MaxEnergySlices / 4;
                mEnergySlices.RemoveRange(0, dropCount);
            }
        }
    }

    /// <summary>複製與 [startTicks, endTicks) 窗口重疊的能量切片到 output；有資料時回 true。</summary>
    public bool TrySnapshotEnergySlices(long startTicks, long endTicks, List<(long StartTicks, long EndTicks,
        double SumSquares, int SampleCount)> output)
    {
        // Cleared even when false is returned, so stale entries never remain.
        output.Clear();
        if (endTicks <= startTicks) return false;
        lock (mEnergyLock)
        {
            // 二分搜尋第一個結束時間晚於窗口起點的切片。
            var low = 0;
            var high = mEnergySlices.Count;
            while (low < high)
            {
                var middle = (low + high) / 2;
                // Finds the lower bound on EndTicks. For slices [0,100), [100,200) and [200,300)
                // with startTicks 150, low becomes 1.
                if (mEnergySlices[middle].EndTicks <= startTicks)
                {
                    low = middle + 1;
                }
                else
                {
                    high = middle;
                }
            }
            for (var index = low; index < mEnergySlices.Count; index++)
            {
                var slice = mEnergySlices[index];
                // Because the list is sorted, the first slice starting at or after the window end
                // ends the scan.
                if (slice.StartTicks >= endTicks) break;
                // Whole slices are copied, not clipped to the window, so the first and last may
                // extend past it.
                output.Add((slice.StartTicks, slice.EndTicks, slice.SumSquares, slice.SampleCount));
            }
        }
        return output.Count > 0;
    }

    /// <summary>[startTicks, endTicks) 窗口內的平均 dBFS（依切片與窗口的重疊比例加權）；無資料時回 false。</summary>
    public bool TryGetAverageDbfs(long startTicks, long endTicks, out double averageDbfs)
    {
        // Set to the -160 floor before any early return.
        averageDbfs = -160;
        if (endTicks <= startTicks) return false;
        double weightedSumSquares = 0;
        double weightedSampleCount = 0;
        lock (mEnergyLock)
        {
            // Same lower-bound search as in TrySnapshotEnergySlices.
            var low = 0;
            var high = mEnergySlices.Count;
            while (low < high)
            {
                var middle = (low + high) / 2;
                if (mEnergySlices[middle].EndTicks <= startTicks)
                {
                    low = middle + 1;
                }
                else
                {
                    high = middle;
                }
            }
            for (var index = low; index < mEnergySlices.Count; index++)
            {
                var slice = mEnergySlices[index];
                if (slice.StartTicks >= endTicks) break;
                var overlapStart = Math.Max(startTicks, slice.StartTicks);
                var overlapEnd = Math.Min(endTicks, slice.EndTicks);
                if (overlapEnd <= overlapStart) continue;
                var sliceTicks = slice.EndTicks - slice.StartTicks;
                if (sliceTicks <= 0 || slice.SampleCount <= 0) continue;
                // Partial overlap scales the slice. For a slice [100,200) and a window starting at
                // 150, ratio 0.5 adds half its sum of squares and half its sample count.
                var ratio = (double)(overlapEnd - overlapStart) / sliceTicks;
                weightedSumSquares += slice.SumSquares * ratio;
                weightedSampleCount += slice.SampleCount * ratio;
            }
        }
        // Requires more than half a sample's worth of weight, so a sliver of overlap does not
        // produce a level.
        if (weightedSampleCount <= 0.5) return false;
        var rms = Math.Sqrt(weightedSumSquares / weightedSampleCount);
        averageDbfs = 20 * Math.Log10(rms + 1e-10);
        // The result is clamped to [-160, 0], matching the floor used for silence and diagnostics.
        if (averageDbfs < -160) averageDbfs = -160;
        if (averageDbfs > 0) averageDbfs = 0;
        return true;
    }

    /// <summary>
    /// One buffer's span on the capture timeline, with its sum of squares and sample count so
    /// averages can be recombined by weight.
    /// </summary>
    private readonly record struct AudioEnergySlice(long StartTicks, long EndTicks, double SumSquares, int SampleCount);

    #endregion
}
