/*
 * Records a microphone and a render endpoint's loopback at the same time through two WASAPI
 * clients on one background thread, and emits a single mixed stream. StartRecording creates a
 * PumpingBuffer whose callback raises DataAvailable, initializes both clients once, and starts the
 * thread. The thread waits on a shared event or sleeps, drains each client's packets into its own
 * FIFO, then either sums and clamps 32-bit float samples when both FIFOs hold data or forwards
 * whichever side has data. StopRecording only flips captureState to Stopping; the thread then
 * stops both clients, sets Stopped and raises RecordingStopped, posted to the constructing
 * thread's SynchronizationContext when one existed.
 */
using NAudio.CoreAudioApi;
using NAudio.Wave;
using System.Runtime.InteropServices;
using Pelbenor.ai.Core.Data;

namespace Pelbenor.ai.Core.Audio;

public class WasapiCaptureDual : IWaveIn, IDisposable {
    
    /// <summary>
    /// WASAPI durations are in 100-nanosecond units, so one second is 10,000,000 and one
    /// millisecond 10,000.
    /// </summary>
    private const long TicksPerSec = 10000000;
    private const long TicksPerMs = 10000;
    /// <summary>
    /// Staging arrays sized to each client's whole buffer in InitializeCaptureDevice, so any single
    /// packet fits; they are reused for every packet.
    /// </summary>
    private byte[] recordBufferOnMic;
    private byte[] recordBufferOnSpeaker;
    private readonly AudioClient audioClientOnMic;
    private readonly AudioClient audioClientOnSpeaker;
    private int bytesPerFrameOnMic;
    private int bytesPerFrameOnSpeaker;
    private WaveFormat waveFormatOnMic;
    private WaveFormat waveFormatOnSpeaker;

    private Thread captureThread;
    /// <summary>
    /// Volatile because callers write it while the capture thread loop reads it.
    /// </summary>
    private volatile CaptureState captureState;
    /// <summary>
    /// Makes initialization run once per instance; later StartRecording calls reuse the configured
    /// clients.
    /// </summary>
    private bool initialized;
    private readonly SynchronizationContext syncContext;
    private readonly bool isUsingEventSync;
    private EventWaitHandle frameEventWaitHandle;
    private readonly int audioBufferMillisecondsLength;
    /// <summary>
    /// Recreated on every StartRecording and disposed by StopRecording.
    /// </summary>
    private PumpingBuffer? pumpingBuffer;
    public static MMDevice GetDefaultCaptureDevice() {
        var devices = new MMDeviceEnumerator();
        return devices.GetDefaultAudioEndpoint(DataFlow.Capture, Role.Console);
    }

    /// <summary>
    /// Returns a render endpoint, meant to be passed as the speaker device, which is opened with
    /// the loopback flag.
    /// </summary>
    public static MMDevice GetDefaultLoopbackCaptureDevice() {
        MMDeviceEnumerator devices = new MMDeviceEnumerator();
        return devices.GetDefaultAudioEndpoint(DataFlow.Render, Role.Multimedia);
    }

    public WasapiCaptureDual(MMDevice captureDeviceOnMic, MMDevice captureDeviceOnSpeaker)
        : this(captureDeviceOnMic, captureDeviceOnSpeaker, false) {
    }

    public WasapiCaptureDual(MMDevice captureDeviceOnMic, MMDevice captureDeviceOnSpeaker, bool useEventSync)
        : this(captureDeviceOnMic, captureDeviceOnSpeaker, useEventSync, 100) {
    }

    /// <summary>
    /// Each FIFO is created with 10 * 1024 * 1024 = 10,485,760 bytes and collects one side's raw
    /// frames until ReadNextPacket mixes or forwards them.
    /// </summary>
    private readonly FifoByteBuffer fifoOnMic = new(10 * 1024 * 1024);

    private readonly FifoByteBuffer fifoOnSpeaker = new(10 * 1024 * 1024);
    public WasapiCaptureDual(MMDevice captureDeviceOnMic, MMDevice captureDeviceOnSpeaker, bool useEventSync, int audioBufferMillisecondsLength) {
        // Null on threads without a context; RecordingStopped is then raised directly on the
        // capture thread.
        syncContext = SynchronizationContext.Current;
        audioClientOnMic = captureDeviceOnMic.AudioClient;
        audioClientOnSpeaker = captureDeviceOnSpeaker.AudioClient;
        ShareMode = AudioClientShareMode.Shared;
        isUsingEventSync = useEventSync;
        this.audioBufferMillisecondsLength = audioBufferMillisecondsLength;

        // Both sides start with the mic's mix format; AutoConvertPcm makes WASAPI convert the
        // loopback stream to it. Setting WaveFormat replaces both with one shared format.
        waveFormatOnMic = audioClientOnMic.MixFormat;
        waveFormatOnSpeaker = waveFormatOnMic;
    }

    /// <summary>
    /// Recording wave format
    /// </summary>
    public virtual WaveFormat WaveFormat {
        get { return waveFormatOnMic.AsStandardWaveFormat(); }
        // Must be set before the first StartRecording, because InitializeCaptureDevice reads both
        // fields and computes frame sizes from them only once.
        set {
            waveFormatOnMic = value;
            waveFormatOnSpeaker = value;
        }
    }

    public virtual WaveFormat WaveFormatOnMic {
        get { return waveFormatOnMic.AsStandardWaveFormat(); }
        // Per-side formats change only through WaveFormat, which keeps both sides equal.
        set { throw new NotSupportedException(); }
    }

    public virtual WaveFormat WaveFormatOnSpeaker {
        get { return waveFormatOnSpeaker.AsStandardWaveFormat(); }
        set { throw new NotSupportedException(); }
    }

    /// <summary>
    /// Share Mode - set before calling StartRecording
    /// </summary>
    public AudioClientShareMode ShareMode { get; set; }

    /// <summary>
    /// Current Capturing State
    /// </summary>
    public CaptureState CaptureState {
        get { return captureState; }
    }

    /// <summary>
    /// Start Recording
    /// </summary>
    public void StartRecording() {
        // Throws unless the previous capture thread has reached Stopped.
        if (captureState != CaptureState.Stopped) {
            throw new InvalidOperationException("Previous recording still in progress");
        }

        pumpingBuffer?.Dispose();
        // The first constructor argument works out to 16000 * 2 * 60 * 2 = 3,840,000.
        pumpingBuffer = new PumpingBuffer(16000 * 2 * 60 * 2, 0);
        pumpingBuffer.OnBuffer = (buffer, length) => {
            DataAvailable?.Invoke(this, new WaveInEventArgs(buffer, length));
        };

        // Set before the thread starts; PumpingAudioFrame promotes it to Capturing only if it is
        // still Starting, so a StopRecording issued in between keeps the loop from running.
        captureState = CaptureState.Starting;
        InitializeCaptureDevice();
        // A background thread does not keep the process alive; the raised priority helps it drain
        // buffers on time.
        captureThread = new Thread(() => CaptureThreadBody(audioClientOnMic, audioClientOnSpeaker)) {
             IsBackground = true, Priority = ThreadPriority.AboveNormal
         };
         captureThread.Start();
     }

    /// <summary>
    /// Stop Recording - signal capture thread to stop - NOTE that it may still take a short while before RecordingStopped fires
    /// </summary>
    public void StopRecording() {
        if (captureState == CaptureState.Stopped) {
            return;
        }

        // Only signals the loop; clients stop and RecordingStopped fires later on the capture
        // thread.
        captureState = CaptureState.Stopping;
        pumpingBuffer?.Dispose();
    }

    public void Dispose() {
        StopRecording();

        if (captureThread != null) {
            // Waits until the thread has stopped both clients before they are disposed below.
            captureThread.Join();
            captureThread = null;
        }

        audioClientOnMic.Dispose();
        audioClientOnSpeaker.Dispose();
    }

    private void InitializeCaptureDevice() {
        if (initialized) {
            return;
        }


        #region Inital parameters
        // With the default 100 ms: 10,000 * 100 = 1,000,000 units requested for each client
        // buffer.
        long requestedDuration =
            TicksPerMs * audioBufferMillisecondsLength;

        if (isUsingEventSync) {
            if (ShareMode == AudioClientShareMode.Shared) {
                // period must be 0. Period will be automatically specified by WASAPI.
                audioClientOnMic.Initialize(ShareMode, AudioClientStreamFlags.EventCallback |
                                                       AudioClientStreamFlags.AutoConvertPcm |
                                                       AudioClientStreamFlags.SrcDefaultQuality,
                    requestedDuration,
                    0,
                    waveFormatOnMic,
                    Guid.Empty);
                audioClientOnSpeaker.Initialize(ShareMode, AudioClientStreamFlags.EventCallback |
                                                           AudioClientStreamFlags.AutoConvertPcm |
                                                           AudioClientStreamFlags.SrcDefaultQuality |
                                                           AudioClientStreamFlags.Loopback,
                    requestedDuration,
                    0,
                    waveFormatOnSpeaker,
                    Guid.Empty);
            } else {
                // In exclusive mode the periodicity equals the buffer duration, so the device
                // signals once per buffer.
                audioClientOnMic.Initialize(ShareMode,
                    AudioClientStreamFlags.EventCallback | AudioClientStreamFlags.AutoConvertPcm |
                    AudioClientStreamFlags.SrcDefaultQuality,
                    requestedDuration,
                    requestedDuration,
                    waveFormatOnMic,
                    Guid.Empty);
                audioClientOnSpeaker.Initialize(ShareMode,
                    AudioClientStreamFlags.EventCallback | AudioClientStreamFlags.AutoConvertPcm |
                    AudioClientStreamFlags.SrcDefaultQuality | AudioClientStreamFlags.Loopback,
                    requestedDuration,
                    requestedDuration,
                    waveFormatOnSpeaker,
                    Guid.Empty);
            }

            // Create the Wait Event Handle
            frameEventWaitHandle = new EventWaitHandle(false, EventResetMode.AutoReset);
            // One event serves both clients, so a signal from either wakes the thread, which then
            // drains both.
            audioClientOnMic.SetEventHandle(frameEventWaitHandle.SafeWaitHandle.DangerousGetHandle());
            audioClientOnSpeaker.SetEventHandle(frameEventWaitHandle.SafeWaitHandle.DangerousGetHandle());
        } else {
            // Without eventCallBack, only the speaker is initialized with LoopBack
            audioClientOnMic.Initialize(ShareMode, AudioClientStreamFlags.AutoConvertPcm | AudioClientStreamFlags.SrcDefaultQuality,
                requestedDuration,
                0,
                waveFormatOnMic,
                Guid.Empty);
            // Only this client carries the Loopback flag; it records what the render endpoint
            // plays.
            audioClientOnSpeaker.Initialize(ShareMode, AudioClientStreamFlags.AutoConvertPcm | AudioClientStreamFlags.SrcDefaultQuality | AudioClientStreamFlags.Loopback,
                requestedDuration,
                0,
                waveFormatOnSpeaker,
                Guid.Empty);
        }
        #endregion

        // 麦克风 =================================================================================
        int bufferFrameCountOnMic = audioClientOnMic.BufferSize;
        // Example: 2 channels of 32-bit samples give 2 * 32 / 8 = 8 bytes per frame.
        bytesPerFrameOnMic = waveFormatOnMic.Channels * waveFormatOnMic.BitsPerSample / 8;
        recordBufferOnMic = new byte[bufferFrameCountOnMic * bytesPerFrameOnMic];


        // 扬声器 =================================================================================
        int bufferFrameCountOnSpeaker = audioClientOnSpeaker.BufferSize;
        bytesPerFrameOnSpeaker = waveFormatOnSpeaker.Channels * waveFormatOnSpeaker.BitsPerSample / 8;
        recordBufferOnSpeaker = new byte[bufferFrameCountOnSpeaker * bytesPerFrameOnSpeaker];

        initialized = true;
    }

    /// <summary>
    /// 工作執行緒函式本體
    /// </summary>
    /// <param name="clientOnMic"></param>
    private void CaptureThreadBody(AudioClient clientOnMic, AudioClient clientOnSpeaker) {
        // An exception from the loop is kept and delivered through RecordingStopped instead of
        // ending the thread silently.
        Exception exception = null;
        try {
            PumpingAudioFrame(clientOnMic, clientOnSpeaker);
        } catch (Exception e) {
            exception = e;
        }
        finally {
            // 停止麥克風的讀取
            clientOnMic.Stop();
            // 停止系統音訊(揚聲器)的讀取
            clientOnSpeaker.Stop();
        }

        // Stopped is set only after both clients are stopped, so a new StartRecording cannot
        // overlap this thread's cleanup.
        captureThread = null;
        captureState = CaptureState.Stopped;
        RaiseRecordingStopped(exception);
    }

    /// <summary>
    /// 抽取音訊幀
    /// </summary>
    private void PumpingAudioFrame(AudioClient clientOnMic, AudioClient clientOnSpeaker) {
        int bufferFrameCount = clientOnMic.BufferSize;
        // 一个 帧（frame）/packet由：时间+量（samples）组成。每个量对应立体声音频的 左右声道。在 PCM 中，Raw Data这样的两个通道数据是 交错（interleaved） 的
        long requiredDuration = (long) ((double) TicksPerSec * bufferFrameCount / waveFormatOnMic.SampleRate);
        // Sleep interval in milliseconds for polling mode: half the buffer time, 50 ms in the
        // example above.
        var isUsingActualSleep = (int) (requiredDuration / TicksPerMs / 2);
        // Wait timeout of three buffer periods, 300 ms in the example, so the loop rechecks
        // captureState even if no event arrives.
        int waitTime = (int) (requiredDuration * 3 / TicksPerMs);
        var captureOnMic = clientOnMic.AudioCaptureClient;
        var captureOnSpeaker = clientOnSpeaker.AudioCaptureClient;

        clientOnMic.Start();
        clientOnSpeaker.Start();

        if (captureState == CaptureState.Starting) {
            captureState = CaptureState.Capturing;
        }

        while (captureState == CaptureState.Capturing) {
            if (isUsingEventSync) {
                // A timeout falls through to reading, so polling continues even without signals.
                frameEventWaitHandle.WaitOne(waitTime, false);
            } else {
                Thread.Sleep(isUsingActualSleep);
            }

            // Checked again after waking so that a stop requested during the wait skips the read.
            if (captureState == CaptureState.Capturing) {
                ReadNextPacket(captureOnMic, captureOnSpeaker);
            }
        }
    }

    /// <summary>
    /// 음성 패킷 읽기
    /// 從BUFFER讀取數據
    /// packetSize、packet和bufferSize
    /// </summary>
    /// <param name="capture"></param>
    private void ReadNextPacket(AudioCaptureClient captureOnMic, AudioCaptureClient captureOnSpeaker) {
        // Drains every pending microphone packet; a next-packet size of 0 means the client buffer
        // is empty.
        for (var packetSize = captureOnMic.GetNextPacketSize(); packetSize > 0; packetSize = captureOnMic.GetNextPacketSize()) {
            IntPtr buffer = captureOnMic.GetBuffer(out int framesAvailable, out AudioClientBufferFlags flags);

            int bytes = framesAvailable * bytesPerFrameOnMic;
            // Silent packets become zeros in the staging array instead of copying the device
            // buffer.
            if ((flags & AudioClientBufferFlags.Silent) != 0) {
                Array.Clear(recordBufferOnMic, 0, bytes);
            } else {
                Marshal.Copy(buffer, recordBufferOnMic, 0, bytes);
            }
            fifoOnMic.Write(recordBufferOnMic, 0, bytes);
            // Each GetBuffer is paired with ReleaseBuffer of the same frame count before the next
            // packet is requested.
            captureOnMic.ReleaseBuffer(framesAvailable);
        }

        // Same drain for the loopback client into its own FIFO.
        for (var packetSize2 = captureOnSpeaker.GetNextPacketSize(); packetSize2 > 0; packetSize2 = captureOnSpeaker.GetNextPacketSize()) {
            IntPtr buffer = captureOnSpeaker.GetBuffer(out int framesAvailable, out AudioClientBufferFlags flags);

            int bytes = framesAvailable * bytesPerFrameOnSpeaker;
            if ((flags & AudioClientBufferFlags.Silent) != 0) {
                Array.Clear(recordBufferOnSpeaker, 0, bytes);
            } else {
                Marshal.Copy(buffer, recordBufferOnSpeaker, 0, bytes);
            }
            fifoOnSpeaker.Write(recordBufferOnSpeaker, 0, bytes);
            captureOnSpeaker.ReleaseBuffer(framesAvailable);
        }

        // A 16-bit mic format throws here on the first read, ending capture with the exception
        // reported through RecordingStopped.
        if (waveFormatOnMic.BitsPerSample == 16) {
            // 這個區塊在目前版本尚不支援。
            throw new NotImplementedException("16 bits 合併尚無實作");
        } else {
            // Mixing pairs samples index by index, so both sides need the same frame size.
            if (bytesPerFrameOnMic != bytesPerFrameOnSpeaker) {
                throw new NotImplementedException("兩個音效裝置的位元組數不相同，無法合併");
            }
            


            // With data on both sides only the shorter amount is mixed; the surplus stays in the
            // longer FIFO for a later pass.
            if (fifoOnMic.AvailableBytes > 0 && fifoOnSpeaker.AvailableBytes > 0) {
                long bytes = Merge2BufferToRentedBuffer(waveFormatOnMic.BitsPerSample, out var destBuffer);
                pumpingBuffer?.Write(destBuffer, 0, (int) bytes);
                System.Buffers.ArrayPool<byte>.Shared.Return(destBuffer);
            } else {
                // With data on one side only, that side's whole FIFO is forwarded unmixed.
                if (fifoOnMic.AvailableBytes > 0) {
                    int bytes = fifoOnMic.AvailableBytes;
                    // Rent may return a larger array; only the first `bytes` bytes are read into
                    // and written out.
                    var buffer = System.Buffers.ArrayPool<byte>.Shared.Rent(bytes);
                    fifoOnMic.Read(bytes, buffer, 0);
                    pumpingBuffer?.Write(buffer, 0, bytes);
                    System.Buffers.ArrayPool<byte>.Shared.Return(buffer);
                } else {
                    var bytes = fifoOnSpeaker.AvailableBytes;
                    var buffer = System.Buffers.ArrayPool<byte>.Shared.Rent(bytes);
                    fifoOnSpeaker.Read(bytes, buffer, 0);
                    pumpingBuffer?.Write(buffer, 0, bytes);
                    System.Buffers.ArrayPool<byte>.Shared.Return(buffer);
                }
            }
        }
    }

    /// <summary>
    /// 把bit位都算出來之後把兩個fifo混合起來輸出
    /// </summary>
    private unsafe long Merge2BufferToRentedBuffer(int bits, out byte[] destBuffer) {
        int bytesPerSample = bits / 8;
        // 單通道
        var bytes = Math.Min(fifoOnMic.AvailableBytes, fifoOnSpeaker.AvailableBytes);
        destBuffer = System.Buffers.ArrayPool<byte>.Shared.Rent(bytes);

        // Sample count across all channels; 640 / 4 = 160 in the example, since interleaved
        // channels are mixed position by position.
        var passLength = bytes / bytesPerSample;
        var bufferObjectOnMic = new byte[passLength * bytesPerSample];
        var bufferObjectOnSpeaker = new byte[passLength * bytesPerSample];

        fifoOnMic.Read(bufferObjectOnMic.Length, bufferObjectOnMic, 0);
        fifoOnSpeaker.Read(bufferObjectOnSpeaker.Length, bufferObjectOnSpeaker, 0);

        // Pins the three arrays so their bytes can be reinterpreted as 32-bit floats.
        fixed (byte* pDestBuffer = &destBuffer[0])
        fixed (byte* pMic = &bufferObjectOnMic[0])
        fixed (byte* pSpeaker = &bufferObjectOnSpeaker[0]) {
            float* pDest = (float*) pDestBuffer;
            float* pM = (float*) pMic;
            float* pS = (float*) pSpeaker;
            for (int i = 0; i < passLength; i++) {
                // Example: 0.7 + 0.6 = 1.3 is clamped to 1.0, and -0.9 + -0.4 to -1.0.
                pDest[i] = Math.Clamp(pM[i] + pS[i], -1, 1); // clipping
            }
        }

        // The caller uses this count for the write and then returns destBuffer to the pool.
        return bytes;
    }

    private void RaiseRecordingStopped(Exception? e) {
        // Copies the delegate first so an unsubscribe on another thread between the check and the
        // call cannot cause a null invocation.
        EventHandler<StoppedEventArgs>? handler = RecordingStopped;
        if (handler == null) return;
        if (syncContext == null) {
            handler(this, new StoppedEventArgs(e));
        } else {
            // Posting runs the handler on the thread that created this instance instead of the
            // capture thread.
            syncContext.Post(_ => {
                handler(this, new StoppedEventArgs(e));
            }, null);
        }
    }

    /// <summary>
    /// Raised from the PumpingBuffer callback set in StartRecording, carrying mixed or single-side
    /// bytes.
    /// </summary>
    public event EventHandler<WaveInEventArgs> DataAvailable;
    public event EventHandler<StoppedEventArgs> RecordingStopped;
}
