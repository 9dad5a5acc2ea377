/*
 * Captures audio from a WASAPI device, optionally alongside a second sync device, on a background
 * thread and pushes the packets downstream as AudioFrame lists. Start runs InitDevice once and
 * then spawns CaptureThreadBody, which waits on the device event or sleeps, then calls
 * ReadNextPacket until captureState leaves Capturing. ReadNextPacket copies each main packet into
 * a reusable buffer, resamples it to 48 kHz 16-bit, applies gain, pairs it with at most one sync
 * packet and hands the batch to the node given to SetNextFlow. Stop signals the thread through
 * captureState and joins it. SetNextFlow must be called before Start, since data and errors are
 * pushed to that node.
 */
using NAudio.CoreAudioApi;
using NAudio.Wave;
using System.Runtime.InteropServices;

namespace Pelbenor.ai.Core.Audio.Flow;

public class DeviceSource : IAudioSource
{
    public DeviceSource(
        MMDevice mainDevice,
        bool isMainDeviceLoopback,
        WaveFormat mainDeviceFormat,
        bool useEventSync = true,
        MMDevice? syncDevice = null,
        bool isSyncDeviceLoopback = true
        )
    {
        audioBufferLenMs = 100;
        this.mainClient = mainDevice.AudioClient;
        this.isMainDeviceLoopback = isMainDeviceLoopback;
        // The friendly name, not the endpoint ID, identifies the device in every emitted frame.
        this.MainDeviceId = mainDevice.FriendlyName;

        if (syncDevice != null)
        {
            this.syncClient = syncDevice.AudioClient;
            this.isSyncDeviceLoopback = isSyncDeviceLoopback;
            this.SyncDeviceId = syncDevice.FriendlyName;
        }


        this.mainFormat = mainDeviceFormat;
        // The sync device is opened as 48 kHz 16-bit mono whatever its own mix format is; its
        // packets skip the resampler, and gain treats them as 16-bit samples.
        this.syncFormat = new WaveFormat(48000, 16, 1);
        this.isUsingEventSync = useEventSync;
    }

    #region Properties
    private const long TicksPerSec = TimeSpan.TicksPerSecond;
    private const long TicksPerMs = 10000; // TicksPerMs = TicksPerSec / 1000;

    // the main capture buffer
    private byte[]? mainCaptureBuffer;
    // the sync capture buffer
    private byte[]? syncCaptureBuffer;

    // Capture thread
    private Thread? captureThread;

    // WASAPI Clients
    private readonly AudioClient mainClient; // Main Device
    private readonly AudioClient? syncClient; // Sync Device

    /// <summary>
    /// Set in InitDevice as channels × bits / 8 and used to turn WASAPI frame counts into byte
    /// counts; for example, stereo 32-bit gives 8 bytes per frame.
    /// </summary>
    private int mainBytesPerFrame;
    private int syncBytesPerFrame;

    private readonly WaveFormat mainFormat;
    private readonly WaveFormat syncFormat;

    private CustomResampler? myResampler;
    /// <summary>
    /// Set once by InitDevice, so a Start after Stop reuses the clients and buffers that are
    /// already initialized.
    /// </summary>
    private bool initialized;

    private readonly bool isUsingEventSync;
    private EventWaitHandle? frameEventWaitHandle;
    private readonly int audioBufferLenMs;
    private readonly bool isMainDeviceLoopback;
    private readonly bool isSyncDeviceLoopback;

    /// <summary>
    /// The capture loop rechecks this after every wait or sleep, so a Stop takes effect only once
    /// the current wait or sleep ends.
    /// </summary>
    private CaptureState captureState = CaptureState.Stopped;
    private IAudioFlowNode? nextFlowNode;
    private int nextFlowIndex;
    private int mainGainLevel;
    private int syncGainLevel;

    private readonly Lock locker = new();
    #endregion


    public Guid SourceId { get; } = Guid.NewGuid();

    public void SetNextFlow(IAudioFlowNode flowNode, int index = 0)
    {
        this.nextFlowNode = flowNode;
        this.nextFlowIndex = index;
    }

    public void SetMainGainLevel(int level)
    {
        this.mainGainLevel = level;
    }

    public void SetSyncGainLevel(int level)
    {
        this.syncGainLevel = level;
    }

    public void PushFrames(List<AudioFrame> frames)
    {
        throw new NotSupportedException("DeviceSource is a source endpoint and cannot receive frames from upstream nodes.");
    }

    public string MainDeviceId { get; }
    public string? SyncDeviceId { get; }

    /// <summary>
    /// Starts capturing.
    /// </summary>
    public void Start()
    {
        using (locker.EnterScope())
        {
            // Only a fully stopped source can start; Starting, Capturing and Stopping all reject a
            // second Start.
            if (captureState != CaptureState.Stopped)
                throw new InvalidOperationException("Previous recording still in progress");
            if (mainClient == null)
                throw new InvalidOperationException("Main Audio Client is null");
            captureState = CaptureState.Starting;
            InitDevice();

            captureThread = new Thread(CaptureThreadBody)
            {
                IsBackground = true
            };
            captureThread.Priority = ThreadPriority.AboveNormal;
            captureThread.Start();
        }
    }
    /// <summary>
    /// Stops the capture
    /// </summary>
    public void Stop()
    {
        using (locker.EnterScope())
        {
            if (captureState == CaptureState.Stopped)
                return;
            captureState = CaptureState.Stopping;
            // Join runs while locker is held; the capture thread never takes locker, so it can
            // finish and let Join return.
            captureThread?.Join();
        }
    }

    /// <summary>
    /// Dispose
    /// </summary>
    public void Dispose()
    {
        using (locker.EnterScope())
        {
            // Stop joins the capture thread first, so the client is not disposed while
            // ReadNextPacket may still be using it.
            this.Stop();
            this.mainClient?.Dispose();
            this.myResampler?.Dispose();
        }
    }

    /// <summary>
    /// Initialize WASAPI Capture device
    /// </summary>
    private void InitDevice()
    {
        if (initialized)
            return;
        var latencyRefTimes = TicksPerMs * audioBufferLenMs * 10; // 100ms = 10 * 10000;

        var eventBitFlag = unchecked((AudioClientStreamFlags)0x88000000);
        var mainFlag = eventBitFlag;
        // Both clients start from the same base flags; loopback and event flags are added for each
        // client below.
        var syncFlag = eventBitFlag;

        // If device is output device, it should be loopback flag enabled.
        if (isMainDeviceLoopback)
            mainFlag |= AudioClientStreamFlags.Loopback;
        if (isSyncDeviceLoopback)
            syncFlag |= AudioClientStreamFlags.Loopback;

        // initialize main audio client
        if (isUsingEventSync)
        {
            mainFlag |= AudioClientStreamFlags.EventCallback;
            mainClient?.Initialize(AudioClientShareMode.Shared, mainFlag, latencyRefTimes, 0, mainFormat, Guid.Empty);
            // Auto-reset, so each device signal releases one WaitOne in the capture loop and the
            // event rearms itself.
            frameEventWaitHandle = new EventWaitHandle(false, EventResetMode.AutoReset);
            mainClient?.SetEventHandle(frameEventWaitHandle.SafeWaitHandle.DangerousGetHandle());
        }
        else mainClient?.Initialize(AudioClientShareMode.Shared, mainFlag, latencyRefTimes, 0, mainFormat, Guid.Empty);

        syncClient?.Initialize(AudioClientShareMode.Shared, syncFlag, latencyRefTimes, 0, syncFormat, Guid.Empty);

        mainBytesPerFrame = mainFormat.Channels * mainFormat.BitsPerSample / 8;
        // Holds five seconds of main-format audio; for example, 48000 Hz stereo 32-bit gives 48000
        // × 8 × 5 = 1,920,000 bytes. ReadNextPacket also resamples in place into this buffer.
        this.mainCaptureBuffer = new byte[mainFormat.SampleRate * mainBytesPerFrame * 5];

        syncBytesPerFrame = syncFormat.Channels * syncFormat.BitsPerSample / 8;
        this.syncCaptureBuffer = new byte[syncFormat.SampleRate * syncBytesPerFrame * 5];

        // Converts main audio to 48 kHz 16-bit with the device's channel count, so the main stream
        // reaches downstream at the same rate as the sync stream.
        myResampler = new CustomResampler(mainFormat, new WaveFormat(48000, 16, mainFormat.Channels), 60);
        initialized = true;
    }

    /// <summary>
    /// Thread body for capture recording
    /// </summary>
    private void CaptureThreadBody()
    {
        try
        {
            var mainDeviceBufferSize = mainClient!.BufferSize;    // 1 sample = 1 frame
            // Buffer duration in 100 ns ticks. For example, 4800 frames at 48000 Hz gives
            // 10,000,000 × 4800 / 48000 = 1,000,000 ticks (100 ms), so sleepMs is 50 and
            // loopbackSleepMs is 300.
            var bufferDurationRefTime = TicksPerSec * mainDeviceBufferSize / mainFormat.SampleRate; // Device's duration in terms of Stream Flag's TicksPerSec time, TicksPerSec = 10000000
            int sleepMs = (int)(bufferDurationRefTime / TicksPerMs / 2);
            int loopbackSleepMs = (int)(3 * bufferDurationRefTime / TicksPerMs);

            // Start recording
            mainClient.Start();
            syncClient?.Start();

            // Start first buffer setting
            if (captureState == CaptureState.Starting)
                captureState = CaptureState.Capturing;

            // If Stop set Stopping before the thread got here, the state never became Capturing,
            // so the loop is skipped and control goes straight to the finally block.
            while (captureState == CaptureState.Capturing)
            {
                if (isUsingEventSync)
                {
                    // A timeout of three buffer durations lets the loop still recheck captureState
                    // and drain packets when no event arrives.
                    frameEventWaitHandle!.WaitOne(loopbackSleepMs, false);
                    
                }
                else
                {
                    Thread.Sleep(sleepMs);
                }

                // Read from buffer while recording is running
                if (captureState == CaptureState.Capturing)
                    ReadNextPacket(mainClient.AudioCaptureClient!, syncClient?.AudioCaptureClient);
            }
        }
        catch (Exception ex)
        {
            // Any failure ends capture and is forwarded downstream as a single error frame.
            this.nextFlowNode!.PushFrames([new AudioFrame(SourceId, ex)]);
        }
        finally // Stop capture and Release all variables
        {
            mainClient?.Stop();
            syncClient?.Stop();
        }

        // Set only after both clients are stopped, so a new Start is accepted only from that
        // point.
        this.captureState = CaptureState.Stopped;
    }

    /// <summary>
    /// read next available frame packet from buffer
    /// </summary>
    /// <param name="mainCapture"></param>
    /// <param name="syncCapture"></param>
    private void ReadNextPacket(AudioCaptureClient mainCapture, AudioCaptureClient? syncCapture)
    {
        // Collects one frame per main packet; the list is pushed even when it is empty.
        List<AudioFrame> frames = [];
        // Drains every queued main packet before returning to the wait.
        while (mainCapture.GetNextPacketSize() > 0)
        {
            int framesAvailable = 0;
            var flags = AudioClientBufferFlags.None;

            var pData = mainCapture.GetBuffer(out framesAvailable, out flags);
            var dataAvailable = framesAvailable * mainBytesPerFrame;

            // For a packet flagged silent, zeros are written in place of copying the device data.
            if (flags.HasFlag(AudioClientBufferFlags.Silent))
            {
                Array.Clear(mainCaptureBuffer!, 0, dataAvailable);
            }
            else
            {
                Marshal.Copy(pData, mainCaptureBuffer!, 0, dataAvailable);
            }

            // Resamples in place, up to the buffer's full length. The returned count replaces the
            // device byte count, so gain and the frame both use 48 kHz 16-bit lengths.
            dataAvailable = myResampler!.ReSample(mainCaptureBuffer!, 0, dataAvailable, mainCaptureBuffer!, 0, mainCaptureBuffer!.Length);

            // Released only after the data has been copied out of pData; the resampler works on
            // the managed copy.
            mainCapture.ReleaseBuffer(framesAvailable);

            if (mainGainLevel != 0)
                FlowHelper.AdjustVolume(FlowHelper.CalculateGainFromScale(this.mainGainLevel), mainCaptureBuffer!, dataAvailable);

            // audio2
            int dataAvailable2 = 0;
            // At most one sync packet is paired with each main packet; any further sync packets
            // wait for later main packets.
            if (syncCapture != null && syncCapture.GetNextPacketSize() > 0)
            {
                pData = syncCapture.GetBuffer(out framesAvailable, out flags);
                dataAvailable2 = framesAvailable * syncBytesPerFrame;

                if (flags.HasFlag(AudioClientBufferFlags.Silent))
                {
                    Array.Clear(syncCaptureBuffer!, 0, dataAvailable2);
                }
                else
                {
                    Marshal.Copy(pData, syncCaptureBuffer!, 0, dataAvailable2);
                }
                syncCapture.ReleaseBuffer(framesAvailable);

                if (syncGainLevel != 0)
                    FlowHelper.AdjustVolume(FlowHelper.CalculateGainFromScale(syncGainLevel), syncCaptureBuffer!, dataAvailable2);
            }

            // A main packet that resamples to zero bytes yields no frame, and a sync packet read
            // with it is dropped as well.
            if (dataAvailable != 0)
            {
                // Each frame copies the capture buffers, so the next packet can reuse them.
                frames.Add(dataAvailable2 != 0
                ? new (MainDeviceId, SourceId, DateTime.Now, mainCaptureBuffer!, dataAvailable, mainFormat.Channels
                    , nextFlowIndex, syncCaptureBuffer, dataAvailable2)
                : new (MainDeviceId, SourceId, DateTime.Now, mainCaptureBuffer!, dataAvailable, mainFormat.Channels
                    , nextFlowIndex));
            }
                
        }

        // Runs on the capture thread, so downstream work delays the next wait.
        this.nextFlowNode!.PushFrames(frames);
    }
}
