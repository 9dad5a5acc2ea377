/*
 * Captures one WASAPI endpoint and raises DataAvailable with the raw bytes in the endpoint's
 * format; with the Loopback flag, the endpoint is a render device and the bytes are what it plays.
 * StartRecording checks the state, creates a pumping buffer whose callback raises DataAvailable,
 * initializes the client once and starts a background thread. That thread waits on the frame event
 * or sleeps, copies every pending packet into recordBuffer, and passes the collected bytes to the
 * pumping buffer. StopRecording only sets Stopping; the thread then stops the client, marks
 * Stopped and raises RecordingStopped with any exception it caught.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using NAudio.CoreAudioApi;
using NAudio.CoreAudioApi.Interfaces;
using NAudio.Wave;
using Pelbenor.ai.Core.Data;

namespace Pelbenor.ai.Core.Audio;

/// <summary>
///     <para>
///         實作 <see cref="IWaveIn"/> 介面，
///         建立可以報 Wasapi 為後台擷取音訊的類型
///     </para>
/// </summary>
public class WasapiCaptureSingle : IWaveIn
{
    #region Variables

    private const long TicksPerSec = 10000000;

    private const long TicksPerMs = TicksPerSec / 1000;

    /// <summary>
    /// Volatile because StopRecording writes it from the caller's thread while the capture thread
    /// reads it on every loop pass.
    /// </summary>
    private volatile CaptureState captureState;

    /// <summary>
    /// Holds one endpoint buffer's worth of bytes; ReadNextPacket batches several packets here
    /// before handing them on.
    /// </summary>
    private byte[] recordBuffer;

    private Thread captureThread;

    private AudioClient audioClient;

    private int bytesPerFrame;

    private WaveFormat waveFormat;

    private bool initialized;

    private readonly bool isUsingEventSync;

    private readonly int audioBufferMillisecondsLength;

    private readonly SynchronizationContext syncContext;
    private EventWaitHandle frameEventWaitHandle;
    private PumpingBuffer pumpingBuffer;
    /// <summary>
    /// When true, InitializeCaptureDevice adds the Loopback flag to the stream flags in both sync
    /// modes.
    /// </summary>
    private readonly bool isLoopbackDevice;

    #endregion

    /// <summary>
    ///     <para>預設建構子</para>
    ///     <para>初始化 <see cref="WasapiCaptureSingle"/> 的資料成員（指定默認音效卡）</para>
    /// </summary>
    public WasapiCaptureSingle(
        MMDevice captureDevice,
        bool isLoopback = false,
        bool useEventSync = false,
        int audioBufferMillisecondsLength = 100
    )
        : this(captureDevice, useEventSync, audioBufferMillisecondsLength)
    {
        // Set after the chained constructor runs. A call with exactly (device, bool, int) binds to
        // the three-parameter constructor, which C# prefers because it needs no default values; in
        // that call the bool means useEventSync, and the device is not opened as loopback.
        isLoopbackDevice = isLoopback;
    }

    /// <summary>
    ///     <para>建構子</para>
    ///     <para>初始化 <see cref="WasapiCaptureSingle"/> 的資料成員（可指定使用者音效卡）</para>
    /// </summary>
    /// <param name="captureDevice">要使用的音效卡裝置</param>
    public WasapiCaptureSingle(MMDevice captureDevice, bool useEventSync, int audioBufferMillisecondsLength)
    {
        syncContext = SynchronizationContext.Current;
        audioClient = captureDevice.AudioClient;
        ShareMode = AudioClientShareMode.Shared;
        isUsingEventSync = useEventSync;
        this.audioBufferMillisecondsLength = audioBufferMillisecondsLength;
        // The shared-mode mix format is requested as the client format.
        waveFormat = audioClient.MixFormat;
    }

    /// <summary>
    ///     Wraps a client that is already activated, such as a process-loopback client. Such a
    ///     client has no mix format, so WaveFormat must be set before the first StartRecording.
    /// </summary>
    protected WasapiCaptureSingle(AudioClient audioClient, bool useEventSync, int audioBufferMillisecondsLength)
    {
        syncContext = SynchronizationContext.Current;
        this.audioClient = audioClient;
        ShareMode = AudioClientShareMode.Shared;
        isUsingEventSync = useEventSync;
        this.audioBufferMillisecondsLength = audioBufferMillisecondsLength;
        // Clients wrapped through this constructor are always opened with the Loopback flag.
        isLoopbackDevice = true;
    }

    /// <summary>
    ///     指定音訊擷取 ShareMode 類型
    /// </summary>
    public AudioClientShareMode ShareMode { get; set; }

    #region Capturing 屬性

    /// <summary>
    ///     取得目前的錄製狀態
    /// </summary>
    public CaptureState CaptureState => captureState;

    /// <summary>
    ///     <para>實作 <see cref="IWaveIn"/> 介面的成員</para>
    ///     <para>指定錄音輸出的音訊格式</para>
    /// </summary>
    public virtual WaveFormat WaveFormat
    {
        get => waveFormat.AsStandardWaveFormat();
        // The client and bytesPerFrame keep the value seen by the first StartRecording, because
        // InitializeCaptureDevice runs only once.
        set => waveFormat = value;
    }

    #endregion

    #region Capturing 事件

    /// <summary>
    ///     <para>實作 <see cref="IWaveIn"/> 介面的成員</para>
    ///     <para>錄音中每當一個緩衝區被錄製完成的事件（或類似檔案寫完一個 Clusters）</para>
    /// </summary>
    public event EventHandler<WaveInEventArgs> DataAvailable;

    /// <summary>
    ///     <para>實作 <see cref="IWaveIn"/> 介面的成員</para>
    ///     <para>除了正常錄音停止外，發生錯誤時則會通知錯誤訊息（或類似檔案寫完所有的 Clusters）</para>
    /// </summary>
    public event EventHandler<StoppedEventArgs> RecordingStopped;

    #endregion

    #region Capturing 方法

    /// <summary>
    ///     <para>實作 <see cref="IWaveIn"/> 介面的成員</para>
    ///     <para>開始錄音。</para>
    /// </summary>
    public void StartRecording()
    {
        // Throws while Starting, Capturing or Stopping; recording can restart only after the
        // thread has set Stopped.
        if (CaptureState is not CaptureState.Stopped)
        {
            throw new InvalidOperationException("Previous recording still in progress");
        }

        // Dispose sets audioClient to null, so starting after Dispose fails here.
        if (audioClient is null)
        {
            throw new InvalidOperationException("AudioClient is null");
        }
        // Each recording gets a fresh pumping buffer, because StopRecording disposes the previous
        // one.
        pumpingBuffer?.Dispose();
        pumpingBuffer = new(3840000, 0);
        pumpingBuffer.OnBuffer = (buffer, length) => DataAvailable?.Invoke(this, new(buffer, length));

        // If StopRecording runs before the thread promotes this state, the capture loop never
        // runs.
        captureState = CaptureState.Starting;
        InitializeCaptureDevice();
        // WinForms thread apartment state, so we nee to create new thread for our audio capture via new MTAThread.
        captureThread = new(() => CaptureThreadBody(audioClient));
        captureThread.IsBackground = true;
        captureThread.Priority = ThreadPriority.AboveNormal;
        captureThread.Start();
    }

    /// <summary>
    ///     <para>實作 <see cref="IWaveIn"/> 介面的成員</para>
    ///     <para>使用者強制停止錄音（或類似檔案寫入作業的提早結束）</para>
    /// </summary>
    public void StopRecording()
    {
        if (CaptureState is CaptureState.Stopped)
        {
            return;
        }

        // CaptureThreadBody() 裡 audioClient.Stop()
        captureState = CaptureState.Stopping;
        // Returns without waiting for the thread; Dispose is the call that blocks until it ends.
        pumpingBuffer?.Dispose();
    }

    #endregion

    #region Dispose 實作

    public void Dispose()
    {
        // 終止錄音
        StopRecording();

        // 終止錄製工作的執行緒
        if (captureThread is not null)
        {
            // Waits for CaptureThreadBody to stop the client before it is disposed below.
            captureThread.Join();
            captureThread = null;
        }

        // 釋放 AudioClient 的資料
        if (audioClient is not null)
        {
            // Cleared so a second Dispose skips this block and StartRecording reports the missing
            // client.
            audioClient.Dispose();
            audioClient = null;
        }
    }

    #endregion

    #region WASAPI 系統事件

    // 初始化擷取 WASAPI 擷取系統
    private void InitializeCaptureDevice()
    {
        if (initialized)
        {
            return;
        }

        // CaptureTest Load(Test Environment: Win7, 10 MS Buffers Required)
        // 設備延遲時間（以 1/10,000,000 秒為單位，換算後為 100 毫秒），指定每次緩衝區處理所期望的時間長度
        var latencyMilliseconds = TicksPerMs * audioBufferMillisecondsLength;

	    var deviceIsLoopback = AudioClientStreamFlags.None;
	    if (this.isLoopbackDevice) {
		    deviceIsLoopback = AudioClientStreamFlags.Loopback;
	    }

        if (isUsingEventSync)
        {
	        // The periodicity is 0 in shared mode and the requested latency otherwise; the polling
	        // branch below uses the same rule.
	        var outputClientParams = AudioClientStreamFlags.EventCallback;
	        outputClientParams |= deviceIsLoopback;

            // With EventCallBack and Explicit Shared Mode, latency must be equals 0.
            // 使用 Shared 模式時latency buffer需設定為 0
            audioClient?
	            .Initialize(
		            ShareMode,
		            // 啟用事件驅動緩衝
		            // 要求使用者採用的客戶端音訊格式為標準浮點 32 位元（sample 速率 48kHz）
		            outputClientParams
		            | AudioClientStreamFlags.AutoConvertPcm
		            | AudioClientStreamFlags.SrcDefaultQuality,
		            latencyMilliseconds,
		            ShareMode is AudioClientShareMode.Shared ? 0 : latencyMilliseconds,
		            waveFormat,
		            Guid.Empty
	            );
            // 建立同步事件
            frameEventWaitHandle = new(false, EventResetMode.AutoReset);

            // 啟用緩衝區時間值設定
            audioClient?.SetEventHandle(frameEventWaitHandle.SafeWaitHandle.DangerousGetHandle());
        }
        else
        {
	        // Polling mode: no event handle is set, and PumpingAudioFrame sleeps for half the
	        // buffer duration between reads.
	        var outputClientParams = AudioClientStreamFlags.None;
	        outputClientParams |= deviceIsLoopback;

            // 強制軟體轉換選項報錯 E_INVALIDARG: An out-parameter was a NULL pointer
            audioClient?
	            .Initialize(
		            ShareMode,
		            // 使用 Shared 模式時latency buffer需設定為 0
		            outputClientParams
		            // 要求使用者採用的客戶端音訊格式為標準浮點 32 位元（sample 速率 48kHz）
		            | AudioClientStreamFlags.AutoConvertPcm
		            | AudioClientStreamFlags.SrcDefaultQuality,
		            latencyMilliseconds,
		            ShareMode is AudioClientShareMode.Shared ? 0 : latencyMilliseconds,
		            waveFormat,
		            Guid.Empty
	            );
        }

        // Get back the effective latency from AudioClient
        var audioBufferMilliseconds = audioClient?.BufferSize ?? 48000;
        // For example, 2 channels × 32 bits / 8 gives 8 bytes per frame, so a 4800-frame buffer
        // needs 38,400 bytes.
        bytesPerFrame = waveFormat.Channels * waveFormat.BitsPerSample / 8;
        // 錄製緩衝區
        recordBuffer = new byte[audioBufferMilliseconds * bytesPerFrame];

        initialized = true;
    }

    // WASAPI 擷取的執行緒
    private void CaptureThreadBody(AudioClient client)
    {
        // Exceptions from the pump are kept and reported through RecordingStopped instead of
        // escaping the thread.
        Exception exception = null;
        try
        {
            PumpingAudioFrame(client);
        }
        catch (Exception e)
        {
            exception = e;
        }
        finally
        {
            // 停止錄製
            client.Stop();
        }

        // 釋放執行緒
        captureThread = null;
        // Stopped is set only after the client is stopped, so a handler may call StartRecording
        // again.
        captureState = CaptureState.Stopped;
        RaiseRecordingStopped(exception);
    }

    // 啟動 WASAPI 錄製，並擷取資料之主要程式碼
    private void PumpingAudioFrame(AudioClient client)
    {
        // Long integer math: 10,000,000 × 4800 / 48000 gives 1,000,000 ticks, which yields a 50 ms
        // sleep or a 300 ms event wait.
        var bufferFrameCount = client.BufferSize;
        // 是以毫微秒為單位的緩衝區大小
        var actualDuration = TicksPerSec * bufferFrameCount / waveFormat.SampleRate;

        // 以毫秒為單位的緩衝區大小
        var sleepTimeHalfMilliseconds = (int)(actualDuration / TicksPerMs / 2);
        var sleepTimeTriMilliseconds = (int)(3 * actualDuration / TicksPerMs);
        // 取得錄製裝置
        var capture = client.AudioCaptureClient;

        // 啟用錄製
        client.Start();

        // Only Starting is promoted; an early Stopping skips the loop.
        if (captureState is CaptureState.Starting)
        {
            captureState = CaptureState.Capturing;
        }

        // 執行錄製
        while (captureState is CaptureState.Capturing)
        {
            if (isUsingEventSync)
            {
                // EventCallback 模式要用 event wait
                frameEventWaitHandle.WaitOne(
                    // 最長等待三倍緩衝區時間
                    sleepTimeTriMilliseconds,
                    false
                );
            }
            else
            {
                Thread.Sleep(sleepTimeHalfMilliseconds);
            }

            // Checked again after the wait, so a stop requested during it does not read one more
            // batch.
            if (captureState is not CaptureState.Capturing)
            {
                break;
            }

            ReadNextPacket(capture);
        }
    }

    // WASAPI 擷取系統讀取資料緩衝片段
    private void ReadNextPacket(AudioCaptureClient capture)
    {
        var nextPacketSize = capture.GetNextPacketSize();
        // Bytes already collected in recordBuffer during this call.
        var offset = 0;
        while (nextPacketSize != 0)
        {
            var pData = capture.GetBuffer(out var numFramesAvailable, out var flags);
            var readBytes = numFramesAvailable * bytesPerFrame;
            var remain = Math.Max(0, recordBuffer.Length - offset);
            // If the next packet does not fit in the remaining space, the collected bytes are
            // flushed first and filling restarts at 0. For example, with a 38,400-byte buffer and
            // 3840-byte packets, ten packets accumulate and the eleventh flushes 38,400 bytes
            // before landing at offset 0.
            if (remain < readBytes)
            {
                if (offset > 0)
                {
                    pumpingBuffer?.Write(recordBuffer, 0, offset);
                    offset = 0;
                }
            }
            // 複製緩衝區
            if ((flags & AudioClientBufferFlags.Silent) != AudioClientBufferFlags.Silent)
            {
                Marshal.Copy(pData, recordBuffer, offset, readBytes);
            }
            else
            {
                Array.Clear(recordBuffer, offset, readBytes);
            }

            offset += readBytes;
            // 並移動錄製緩衝區
            capture.ReleaseBuffer(numFramesAvailable);

            // 取下一個緩衝區封包資料
            nextPacketSize = capture.GetNextPacketSize();
        }
        // Flushes whatever this call collected, which is 0 bytes when no packet was pending.
        pumpingBuffer?.Write(recordBuffer, 0, offset);
    }

    #endregion

    #region Utils

    private void RaiseRecordingStopped(Exception e)
    {
        var handler = RecordingStopped;
        if (handler is not null)
        {
            if (syncContext is null)
            {
                handler(this, new(e));
            }
            else
            {
                // Post is asynchronous; the handler runs on the captured context, and the capture
                // thread does not wait for it.
                syncContext.Post(_ => handler(this, new(e)), null);
            }
        }
    }

    #endregion
}
