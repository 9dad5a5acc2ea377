/*
 * Captures a microphone and a loopback copy of what a render endpoint plays, using two WASAPI
 * clients opened in one 48 kHz 32-bit format, and raises DataAvailable with microphone audio from
 * which the speaker signal has been echo-cancelled. StartRecording initializes both clients once
 * and starts a background thread. On each wake-up that thread drains every pending packet from
 * both clients into two byte FIFOs. ProcessAecToRentedBuffer then takes matching 3840-byte blocks
 * from each FIFO, reduces them to 16 kHz mono floats, runs them through WebrtcAec, and expands the
 * result back to 48 kHz 32-bit stereo for the pumping buffer. StopRecording only sets
 * captureState; the thread notices it, stops both clients and raises RecordingStopped with any
 * exception it caught.
 */
using System;
using System.Runtime;
using System.Buffers;
using System.Runtime.InteropServices;
using System.Threading;
using NAudio.CoreAudioApi;
using NAudio.CoreAudioApi.Interfaces;
using NAudio.Wave;
using System.Threading.Channels;
using Pelbenor.ai.Core.Data;
using WebrtcWrapperDotNet;
namespace Pelbenor.ai.Core.Audio;

public class WasapiCaptureAec : IWaveIn
{
    #region Variables

    /// <summary>
    /// 100-nanosecond units, the unit WASAPI uses for buffer durations; 10,000,000 of them make one
    /// second.
    /// </summary>
    private const long TicksPerSec = 10000000;

    private const long TicksPerMs = TicksPerSec / 1000;

    /// <summary>
    /// Requested endpoint buffer length in milliseconds; InitializeCaptureDevice multiplies it by
    /// TicksPerMs, so the default 100 becomes 1,000,000 ticks.
    /// </summary>
    private readonly int audioBufferMillisecondsLength;

    private readonly AudioClient audioClientOnMic;
    private readonly AudioClient audioClientOnSpeaker;

    /// <summary>
    /// Bytes in one frame (every channel of one sample instant); with the enforced 2-channel 32-bit
    /// format this is 8, and ReadNextPacket multiplies it by the frame counts WASAPI reports.
    /// </summary>
    private int bytesPerFrameOnMic;
    private int bytesPerFrameOnSpeaker;

    /// <summary>
    /// Holds raw mic bytes across ReadNextPacket calls until enough speaker bytes exist to pair
    /// them with; it is touched only from the capture thread.
    /// </summary>
    private readonly FifoByteBuffer fifoOnMic = new(10 * 1024 * 1024);

    /// <summary>
    /// Loopback bytes; PumpingAudioFrame seeds it with silence before the first packet, so it stays
    /// ahead of the mic FIFO by that amount.
    /// </summary>
    private readonly FifoByteBuffer fifoOnSpeaker = new(10 * 1024 * 1024);
    private readonly bool isUsingEventSync;

    /// <summary>
    /// Context of the constructing thread, possibly null; RaiseRecordingStopped posts to it when
    /// present.
    /// </summary>
    private readonly SynchronizationContext syncContext;
    private Thread captureThread;
    /// <summary>
    /// Volatile because StopRecording writes it from the caller's thread while the capture thread
    /// reads it on every loop pass.
    /// </summary>
    private volatile CaptureState captureState;

    /// <summary>
    /// One auto-reset event shared by both clients, so a buffer-ready signal from either one wakes
    /// the thread, which then drains both.
    /// </summary>
    private EventWaitHandle frameEventWaitHandle;

    /// <summary>
    /// Set by the first InitializeCaptureDevice; later StartRecording calls reuse the
    /// already-initialized clients and buffers.
    /// </summary>
    private bool initialized;
    private PumpingBuffer pumpingBuffer;
    /// <summary>
    /// Staging copy for one mic packet, sized to the whole endpoint buffer so any single packet
    /// fits.
    /// </summary>
    private byte[] recordBufferOnMic;

    private byte[] recordBufferOnSpeaker;
    private readonly WebrtcAec aec;
    /// <summary>
    /// Bytes of 48 kHz 32-bit stereo input that make one AEC frame: 160 × 32 / 8 × 2 × 3 = 3840,
    /// that is 480 frames, which reduce to 160 samples at 16 kHz (10 ms).
    /// </summary>
    private readonly int aecSrcFrameSize;
    private WaveFormat waveFormatOnMic;
    private WaveFormat waveFormatOnSpeaker;

    /// <summary>
    /// Scratch buffers reused on every ProcessAecToRentedBuffer call and allocated on first use:
    /// buffMic and buffSpk hold 3840 bytes, d16Mic and d16Spk hold 160 floats.
    /// </summary>
    private byte[] buffMic;
    private byte[] buffSpk;
    private float[] d16Mic;
    private float[] d16Spk;
    /// <summary>
    /// One-element jagged arrays passed to aec.ProcessAudio as channel lists; slot 0 is pointed at
    /// d16Mic or d16Spk before each call.
    /// </summary>
    private readonly float[][] captureData = new float[1][];
    private readonly float[][] renderData = new float[1][];
    #endregion

    /// <summary>
    /// Default capture endpoint for the Console role, the usual argument for the mic device.
    /// </summary>
    public static MMDevice GetDefaultCaptureDevice()
    {
        var devices = new MMDeviceEnumerator();
        return devices.GetDefaultAudioEndpoint(DataFlow.Capture, Role.Console);
    }

    /// <summary>
    /// Default render endpoint for the Multimedia role; passed as the speaker device, it is opened
    /// with the Loopback flag, so its stream is what that endpoint plays.
    /// </summary>
    public static MMDevice GetDefaultLoopbackCaptureDevice()
    {
        var devices = new MMDeviceEnumerator();
        return devices.GetDefaultAudioEndpoint(DataFlow.Render, Role.Multimedia);
    }
    
    /// <summary>
    ///     建立 WASAPI 擷取   
    /// </summary>
    public WasapiCaptureAec(MMDevice captureDeviceOnMic, MMDevice captureDeviceOnSpeaker)
        : this(captureDeviceOnMic, captureDeviceOnSpeaker, false) { }

    /// <summary>
    ///     建立 WASAPI 擷取
    /// </summary>
    public WasapiCaptureAec(MMDevice captureDeviceOnMic, MMDevice captureDeviceOnSpeaker, bool useEventSync)
        : this(captureDeviceOnMic, captureDeviceOnSpeaker, useEventSync, 100) { }

    /// <summary>
    ///     建立 WASAPI 擷取
    /// </summary>
    public WasapiCaptureAec(
        MMDevice captureDeviceOnMic,
        MMDevice captureDeviceOnSpeaker,
        bool useEventSync,
        int audioBufferMillisecondsLength
    )
    {
        // Captured here so RecordingStopped can later be raised on the constructing thread's
        // context rather than on the capture thread.
        syncContext = SynchronizationContext.Current;
        audioClientOnMic = captureDeviceOnMic.AudioClient;
        audioClientOnSpeaker = captureDeviceOnSpeaker.AudioClient;
        ShareMode = AudioClientShareMode.Shared;
        isUsingEventSync = useEventSync;
        this.audioBufferMillisecondsLength = audioBufferMillisecondsLength;
        // Shared-mode mix format of the mic endpoint; the constructor accepts only a 48 kHz,
        // 32-bit mix format.
        waveFormatOnMic = audioClientOnMic.MixFormat;
        // The speaker is opened in the mic's format too; AutoConvertPcm makes WASAPI resample and
        // rematrix the loopback stream, so both FIFOs carry the same rate and frame layout.
        waveFormatOnSpeaker = waveFormatOnMic;

        // Only the mic's rate and bit depth are checked here. The two-channel rule is checked
        // later on the capture thread, so it fails through RecordingStopped rather than here.
        if (!(waveFormatOnMic.SampleRate == 48000))
        {
            throw new NotSupportedException("目前只支援 48K 的音訊格式");
        }

        if (!(waveFormatOnMic.BitsPerSample == 32))
        {
            throw new NotSupportedException("目前只支援 32 bits 的音訊格式");
        }

        // AEC 固定 16K 單聲道輸入輸出
        aec = new(16000, 1, 1);
        aec.SetAudioDelayMs(50);
        // ConvertStereo48KToMono16K turns exactly this many bytes into the 160 floats that d16Mic
        // and d16Spk hold, and Convert16K16BitMonoTo48K32BitStereo turns 160 output samples back
        // into the same 3840 bytes.
        aecSrcFrameSize = 160 * waveFormatOnMic.BitsPerSample / 8 * 2 * 3;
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
        // The getter reports the mic format because both streams use it. The setter overwrites
        // both formats and bypasses the constructor's checks; PumpingAudioFrame repeats those
        // checks before capturing. Setting a format after the first StartRecording does not
        // reinitialize the clients, because InitializeCaptureDevice returns early once
        // initialized.
        get => waveFormatOnMic.AsStandardWaveFormat();
        set
        {
            waveFormatOnMic = value;
            waveFormatOnSpeaker = value;
        }
    }

    /// <summary>
    /// The setter always throws; both formats can be changed only through WaveFormat.
    /// </summary>
    public virtual WaveFormat WaveFormatOnMic
    {
        get => waveFormatOnMic.AsStandardWaveFormat();
        set => throw new NotSupportedException();
    }

    public virtual WaveFormat WaveFormatOnSpeaker
    {
        get => waveFormatOnSpeaker.AsStandardWaveFormat();
        set => throw new NotSupportedException();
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
        // A second StartRecording while Starting, Capturing or Stopping throws; recording can
        // restart only after the capture thread has set Stopped.
        if (CaptureState is not CaptureState.Stopped)
        {
            throw new InvalidOperationException("Previous recording still in progress");
        }

        // Each recording gets a fresh pumping buffer, because StopRecording disposes the previous
        // one; DataAvailable is raised from its OnBuffer callback.
        pumpingBuffer?.Dispose();
        pumpingBuffer = new(3840000, 0);
        pumpingBuffer.OnBuffer = (buffer, length) => DataAvailable?.Invoke(this, new(buffer, length));

        // Set before the thread starts so PumpingAudioFrame can promote Starting to Capturing; if
        // StopRecording runs first, the state is already Stopping and the capture loop never runs.
        captureState = CaptureState.Starting;
        InitializeCaptureDevice();
        // WinForms thread apartment state, so we nee to create new thread for our audio capture via new MTAThread.
        captureThread = new(() => CaptureThreadBody(audioClientOnMic, audioClientOnSpeaker));
        // A background thread, so a recording left running does not keep the process alive.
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
        // Stopping an instance that is already stopped does nothing.
        if (CaptureState is CaptureState.Stopped)
        {
            return;
        }

        // CaptureThreadBody() 裡 audioClient.Stop()
        captureState = CaptureState.Stopping;
        // StopRecording returns without waiting; RecordingStopped fires later from the capture
        // thread, and Dispose is the call that blocks until that thread ends.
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
            // Waits for CaptureThreadBody to stop both clients before they are disposed; this can
            // take up to one wait or sleep period until the loop sees Stopping.
            captureThread.Join();
            captureThread = null;
        }

        // 釋放 AudioClient 的資料
        audioClientOnMic.Dispose();
        audioClientOnSpeaker.Dispose();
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

        // In event mode both clients signal frameEventWaitHandle; otherwise the capture thread
        // polls on a timer.
        if (isUsingEventSync)
        {
            // With EventCallBack and Explicit Shared Mode, latency must be equals 0.
            // 使用 Shared 模式時latency buffer需設定為 0
            if (ShareMode is AudioClientShareMode.Shared)
            {
                // Shared event-driven mode: a periodicity of 0 lets the engine use its own period,
                // and the buffer duration is the requested latency in ticks.
                audioClientOnMic.Initialize(
                    ShareMode,
                    // 啟用事件驅動緩衝
                    AudioClientStreamFlags.EventCallback
                        // 要求使用者採用的客戶端音訊格式為標準浮點 32 位元（sample 速率 48kHz）
                        | AudioClientStreamFlags.AutoConvertPcm
                        | AudioClientStreamFlags.SrcDefaultQuality,
                    latencyMilliseconds,
                    0,
                    waveFormatOnMic,
                    Guid.Empty
                );
                // The speaker client is opened with Loopback in the mic's format, so both streams
                // come out with the same rate and frame layout.
                audioClientOnSpeaker.Initialize(
                    ShareMode,
                    // 啟用事件驅動緩衝
                    AudioClientStreamFlags.EventCallback
                        | AudioClientStreamFlags.Loopback
                        // 要求使用者採用的客戶端音訊格式為標準浮點 32 位元（sample 速率 48kHz）
                        | AudioClientStreamFlags.AutoConvertPcm
                        | AudioClientStreamFlags.SrcDefaultQuality,
                    latencyMilliseconds,
                    0,
                    waveFormatOnSpeaker,
                    Guid.Empty
                );
            }
            else
            {
                // Outside shared mode, both the buffer duration and the periodicity are set to the
                // requested latency.
                audioClientOnMic.Initialize(
                    ShareMode,
                    // 啟用事件驅動緩衝
                    AudioClientStreamFlags.EventCallback
                        // 要求使用者採用的客戶端音訊格式為標準浮點 32 位元（sample 速率 48kHz）
                        | AudioClientStreamFlags.AutoConvertPcm
                        | AudioClientStreamFlags.SrcDefaultQuality,
                    latencyMilliseconds,
                    latencyMilliseconds,
                    waveFormatOnMic,
                    Guid.Empty
                );
                audioClientOnSpeaker.Initialize(
                    ShareMode,
                    // 啟用事件驅動緩衝
                    AudioClientStreamFlags.EventCallback
                        |  AudioClientStreamFlags.Loopback
                        // 要求使用者採用的客戶端音訊格式為標準浮點 32 位元（sample 速率 48kHz）
                        | AudioClientStreamFlags.AutoConvertPcm
                        | AudioClientStreamFlags.SrcDefaultQuality,
                    latencyMilliseconds,
                    latencyMilliseconds,
                    waveFormatOnSpeaker,
                    Guid.Empty
                );
            }

            // 建立同步事件
            frameEventWaitHandle = new(false, EventResetMode.AutoReset);

            // 啟用緩衝區時間值設定
            audioClientOnMic.SetEventHandle(frameEventWaitHandle.SafeWaitHandle.DangerousGetHandle());
            // Both clients get the same handle. Because it is auto-reset, signals from both
            // endpoints that arrive before the next wait collapse into one wake-up; ReadNextPacket
            // drains both clients on every pass, so no data is left behind.
            audioClientOnSpeaker.SetEventHandle(frameEventWaitHandle.SafeWaitHandle.DangerousGetHandle());
        }
        else
        {
            // 強制軟體轉換選項下,latency 0 (for Shared mode)
            audioClientOnMic.Initialize(
                ShareMode,
                AudioClientStreamFlags.AutoConvertPcm | AudioClientStreamFlags.SrcDefaultQuality,
                latencyMilliseconds,
                0,
                waveFormatOnMic,
                Guid.Empty
            );
            // Polling mode: no event handle is set, and PumpingAudioFrame sleeps for half the
            // buffer duration between reads.
            audioClientOnSpeaker.Initialize(
                ShareMode,
                AudioClientStreamFlags.AutoConvertPcm | AudioClientStreamFlags.SrcDefaultQuality | AudioClientStreamFlags.Loopback,
                latencyMilliseconds,
                0,
                waveFormatOnSpeaker,
                Guid.Empty
            );
        }

        // Get back the effective latency from AudioClient
        var audioBufferMilliseconds = audioClientOnMic.BufferSize;

        // BufferSize is the endpoint buffer in frames, so the record buffer below holds one whole
        // buffer; for example, 4800 frames × 8 bytes gives 38,400 bytes.
        bytesPerFrameOnMic = waveFormatOnMic.Channels * waveFormatOnMic.BitsPerSample / 8;

        // 錄製緩衝區
        recordBufferOnMic = new byte[audioBufferMilliseconds * bytesPerFrameOnMic];


        // The speaker buffer is sized from its own client, whose buffer length may differ from the
        // mic's.
        var audioBufferMillisecondsOnSpeaker = audioClientOnSpeaker.BufferSize;

        bytesPerFrameOnSpeaker = waveFormatOnSpeaker.Channels * waveFormatOnSpeaker.BitsPerSample / 8;

        // 錄製緩衝區
        recordBufferOnSpeaker = new byte[audioBufferMillisecondsOnSpeaker * bytesPerFrameOnSpeaker];
        
        initialized = true;
    }

    // WASAPI 擷取的執行緒
    private void CaptureThreadBody(AudioClient clientOnMic, AudioClient clientOnSpeaker)
    {
        // Any exception from the pump, including the format check and an AEC failure, is kept and
        // handed to RecordingStopped instead of escaping the thread.
        Exception exception = null;
        try
        {
            PumpingAudioFrame(clientOnMic, clientOnSpeaker);
        }
        catch (Exception e)
        {
            exception = e;
        }
        finally
        {
            // 停止錄製
            clientOnMic.Stop();
            // Both clients are stopped whether the loop ended by request or by an exception.
            clientOnSpeaker.Stop();
        }

        // 釋放執行緒
        captureThread = null;
        // Stopped is set only after the clients are stopped, so a StartRecording called from a
        // RecordingStopped handler finds idle clients.
        captureState = CaptureState.Stopped;
        RaiseRecordingStopped(exception);
    }

    // 啟動 WASAPI 錄製，並擷取資料之主要程式碼
    private void PumpingAudioFrame(AudioClient clientOnMic, AudioClient clientOnSpeaker)
    {
        // hard-code
        if (waveFormatOnMic.SampleRate != 48000 || waveFormatOnMic.Channels != 2 || waveFormatOnMic.BitsPerSample != 32)
        {
            // Thrown on the capture thread, so a WaveFormat set to another rate, channel count or
            // bit depth reaches the caller through RecordingStopped.
            throw new Exception("這不合我的 hard code");
        }
        // Buffer duration in ticks is 10,000,000 × frames / 48000; for example, 4800 frames give
        // 1,000,000 ticks (100 ms), which yields a 50 ms poll sleep and a 300 ms event wait.
        var bufferFrameCount = clientOnMic.BufferSize;
        // 是以毫微秒為單位的緩衝區大小
        var actualDuration = (long)(TicksPerSec * bufferFrameCount / (double)waveFormatOnMic.SampleRate);

        // 以毫秒為單位的緩衝區大小
        var sleepTimeHalfMilliseconds = (int)(actualDuration / TicksPerMs / 2);
        var sleepTimeTriMilliseconds = (int)(actualDuration * 3 / TicksPerMs);
        
        // 取得錄製裝置
        var captureOnMic = clientOnMic.AudioCaptureClient;
        var captureOnSpeaker = clientOnSpeaker.AudioCaptureClient;

        // 啟用錄製
        clientOnMic.Start();
        clientOnSpeaker.Start();

        // Only Starting is promoted; a Stopping state set by an early StopRecording is left as is,
        // and the loop below is skipped.
        if (captureState is CaptureState.Starting)
        {
            captureState = CaptureState.Capturing;
        }

        // 補滿 nag
        int leadInSilenceBytes =3840 * 2;
        // leadInSilenceBytes is two AEC frames (2 * 3840 bytes, 20 ms) of silence placed ahead of the speaker
        // data. Each mic frame is therefore paired with speaker audio from 20 ms earlier in the
        // stream.
        fifoOnSpeaker.Write(new byte[leadInSilenceBytes],0,leadInSilenceBytes);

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

            // Checked again after the wait, so a stop requested during the wait does not read one
            // more batch.
            if (captureState is not CaptureState.Capturing)
            {
                break;
            }

            ReadNextPacket(captureOnMic, captureOnSpeaker);
        }
    }

    private void ReadNextPacket(AudioCaptureClient captureOnMic, AudioCaptureClient captureOnSpeaker)
    {
        // Every mic packet is drained first, then every speaker packet; each GetBuffer is paired
        // with a ReleaseBuffer for the same frame count before the next packet is fetched.
        var packetSizeOnMic = captureOnMic.GetNextPacketSize();

        while (packetSizeOnMic > 0)
        {
            var pData = captureOnMic.GetBuffer(out var numFramesAvailable, out var flags);
            var readBytes = numFramesAvailable * bytesPerFrameOnMic;

            // A packet flagged silent is written as zeros of the same length, so the FIFO still
            // grows in step with elapsed time.
            if ((flags & AudioClientBufferFlags.Silent) != 0)
            {
                Array.Clear(recordBufferOnMic, 0, readBytes);
            }
            else
            {
                Marshal.Copy(pData, recordBufferOnMic, 0, readBytes);
            }
            fifoOnMic.Write(recordBufferOnMic, 0, readBytes);
            
            captureOnMic.ReleaseBuffer(numFramesAvailable);

            packetSizeOnMic = captureOnMic.GetNextPacketSize();
        }

        var packetSizeOnSpeaker = captureOnSpeaker.GetNextPacketSize();

        while (packetSizeOnSpeaker > 0)
        {
            var pData = captureOnSpeaker.GetBuffer(out var numFramesAvailable, out var flags);
            
            var readBytes = numFramesAvailable * bytesPerFrameOnSpeaker;

            if ((flags & AudioClientBufferFlags.Silent) != 0)
            {
                Array.Clear(recordBufferOnSpeaker, 0, readBytes);
            }
            else
            {
                Marshal.Copy(pData, recordBufferOnSpeaker, 0, readBytes);
            }
            fifoOnSpeaker.Write(recordBufferOnSpeaker, 0, readBytes);
            
            captureOnSpeaker.ReleaseBuffer(numFramesAvailable);

            packetSizeOnSpeaker = captureOnSpeaker.GetNextPacketSize();
        }

        if (waveFormatOnMic.BitsPerSample is 16)
        {
            throw new NotImplementedException("16 bits 合併尚無實作");
        }

        if (bytesPerFrameOnMic != bytesPerFrameOnSpeaker)
        {
            throw new NotImplementedException("兩個音效裝置的位元組數不相同，無法合併");
        }
        // There are three cases. If both FIFOs hold data, AEC runs in 3840-byte steps until either
        // FIFO has less than that, and the rest waits for the next pass. If only the mic holds
        // data, all of it is forwarded unprocessed. If only the speaker holds data, nothing is
        // emitted. Because the speaker FIFO starts with 7680 bytes, the unprocessed path applies
        // only once that lead-in has been consumed.
        if (fifoOnMic.AvailableBytes > 0 && fifoOnSpeaker.AvailableBytes > 0)
        {
            while (true)
            {
                long rented =
                    ProcessAecToRentedBuffer(waveFormatOnMic.BitsPerSample, out byte[] rentedBuffer);
                if (rented <= 0 || rentedBuffer == null)
                {
                    break;
                }
                // Only the returned 3840 bytes are written, because the pool may hand out a larger
                // array.
                pumpingBuffer?.Write(rentedBuffer, 0, (int)rented);
                ArrayPool<byte>.Shared.Return(rentedBuffer);
            }
        }
        else if (fifoOnMic.AvailableBytes > 0)
        {
            // Everything queued is forwarded, whatever its length.
            int byteCountOnMic = fifoOnMic.AvailableBytes;
            var buffOnlyMic = ArrayPool<byte>.Shared.Rent(byteCountOnMic);
        
            fifoOnMic.Read(byteCountOnMic, buffOnlyMic, 0);
            pumpingBuffer?.Write(buffOnlyMic, 0, byteCountOnMic);
            ArrayPool<byte>.Shared.Return(buffOnlyMic);
        }
    }

    #endregion

    #region Utils

    private void RaiseRecordingStopped(Exception e)
    {
        // Read once into a local, so the null check and the call use the same delegate list.
        var handler = RecordingStopped;
        if (handler is not null)
        {
            if (syncContext is null)
            {
                handler(this, new(e));
            }
            else
            {
                // Post is asynchronous: the handler runs later on the captured context, and the
                // capture thread does not wait for it.
                syncContext.Post(_ => handler(this, new(e)), null);
            }
        }
    }
 
    private long ProcessAecToRentedBuffer(int bits, out byte[] rentedBuffer)
    {
        // Works on exactly one AEC frame per call; if either FIFO holds fewer than aecSrcFrameSize
        // bytes, it returns 0 with a null buffer, which ends the caller's loop.
        int length = Math.Min(fifoOnMic.AvailableBytes, fifoOnSpeaker.AvailableBytes);
        if (length < aecSrcFrameSize) {
            rentedBuffer = null;
            return 0;
        }
        length = aecSrcFrameSize;

        if (buffMic == null) {
            buffMic = new byte[length];
        }
        if (buffSpk == null) {
            buffSpk = new byte[length];
        }

        // Both FIFOs advance by the same 3840 bytes, so the lead-in offset between mic and speaker
        // stays constant.
        fifoOnMic.Read(buffMic.Length, buffMic, 0);
        fifoOnSpeaker.Read(buffSpk.Length, buffSpk, 0);
        
        if (d16Mic == null) {
            d16Mic = new float[160];
        }
        if (d16Spk == null) {
            d16Spk = new float[160];
        }
        ConvertStereo48KToMono16K(buffMic, d16Mic);
        ConvertStereo48KToMono16K(buffSpk, d16Spk);
        
        captureData[0] = d16Mic;
        renderData[0] = d16Spk;

        // The speaker frame is the render reference and the mic frame is the capture input; the
        // result is read as 16-bit mono PCM bytes. For example, 320 bytes (160 samples) convert to
        // 160 × 24 = 3840 bytes, the same size as the input block.
        var cppBuffOut =
            aec.ProcessAudio(
                renderData,
                captureData,
                true
            );

        // A null result throws, which ends capture and is reported through RecordingStopped.
        if (cppBuffOut is null) {
            throw new Exception("AEC 處理失敗，輸出為 null");
        }

        // The caller copies the first `length` bytes and returns the array to the shared pool.
        rentedBuffer = ArrayPool<byte>.Shared.Rent(length);
        Convert16K16BitMonoTo48K32BitStereo(cppBuffOut, rentedBuffer);

        return length;
    }
    /// <summary>
    /// Each input sample becomes three identical stereo frames. For example, the value 16384
    /// becomes 0.5f, written to both channels of frames 0 to 2; sample 1 starts at byte 24.
    /// </summary>
    public static int Convert16K16BitMonoTo48K32BitStereo(byte[] inputBuffer, byte[] outputBuffer)
    {
        if (inputBuffer == null || inputBuffer.Length % 2 != 0)
        {
            throw new ArgumentException("Invalid input buffer. Ensure it is 16-bit mono PCM.");
        }

        int inputSampleCount = inputBuffer.Length / 2; // 16-bit = 2 bytes per sample
        int outputBufferSize = inputSampleCount * 6 * 4; // 每個輸入 sample 會轉成 6 個 32-bit float sample (3 組 2-channel)

        if (outputBuffer == null || outputBuffer.Length < outputBufferSize)
        {
            throw new ArgumentException($"Output buffer must be pre-allocated with at least {outputBufferSize} bytes.");
        }

        for (int i = 0; i < inputSampleCount; i++)
        {
            // Dividing by 32768 maps −32768..32767 to −1.0 up to just under 1.0.
            float sample = BitConverter.ToInt16(inputBuffer, i * 2) / 32768f; // 轉換 16-bit PCM 到 32-bit float

            for (int j = 0; j < 3; j++)
            {
                int outputIndex = (i * 3 + j) * 8; // 3 個雙聲道 → 每個輸入 sample 轉成 6 個 float

                // 把值直接放入輸出（不拆 byte，而是整個 float 塞入）
                var sampleBytes = BitConverter.GetBytes(sample);
                Buffer.BlockCopy(sampleBytes, 0, outputBuffer, outputIndex, 4);
                Buffer.BlockCopy(sampleBytes, 0, outputBuffer, outputIndex + 4, 4);
            }
        }

        return outputBufferSize;
    }
    /// <summary>
    /// Every three input frames produce one sample equal to the mean of both channels of the first
    /// two frames; the third frame is not read. For example, 3840 bytes make 480 frames and thus
    /// 160 samples; for i = 1, frames 3 and 4, at bytes 24 and 32, are averaged.
    /// </summary>
    public static int ConvertStereo48KToMono16K(byte[] stereoBuffer, float[] monoBuffer)
    {
        if (stereoBuffer == null || stereoBuffer.Length % 8 != 0) // 每個 32-bit 立體聲 sample 有 8 bytes
        {
            throw new ArgumentException("Invalid stereo buffer. Ensure it is 32-bit and 2-channel PCM.");
        }

        // Integer division drops any trailing frames that do not fill a group of three.
        int outputSampleCount = (stereoBuffer.Length / 8) / 3; // 3:1 Downsampling

        if (monoBuffer == null || monoBuffer.Length < outputSampleCount)
        {
            throw new ArgumentException($"Mono buffer must be pre-allocated with at least {outputSampleCount} samples.");
        }

        for (var i = 0; i < outputSampleCount; i++)
        {
            var index = i * 3;  // 每 3 個樣本取 1 個

            var left1 = BitConverter.ToSingle(stereoBuffer, (index * 8));
            var right1 = BitConverter.ToSingle(stereoBuffer, (index* 8 + 4));
            var left2 = BitConverter.ToSingle(stereoBuffer, (index + 1) * 8);
            var right2 = BitConverter.ToSingle(stereoBuffer, ((index + 1)* 8+ 4));

            monoBuffer[i] = (left1 + right1 + left2 + right2) / 4.0f; // 平均 Mono
        }

        return outputSampleCount;
    }

    #endregion
}
