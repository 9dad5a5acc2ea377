using NAudio.Wave;
using System.Buffers;
using System.Diagnostics;
using Pelbenor.ai.Core.Data;

namespace Pelbenor.ai.Core.Audio.Flow;

public class MergeProcessor : IAudioProcessor, IDisposable
{
    /// <summary>
    /// Every lane is assumed to be 16-bit mono at 48 kHz, so 240 samples are 480 bytes.
    /// </summary>
    private const int FadeSamples = 240;                    // 2.5 ms @ 48 kHz
    private const int FadeBytes = FadeSamples * 2;          // 480 B tail buffer
    /// <summary>
    /// 9600 bytes is 100 ms of 16-bit mono at 48 kHz.
    /// </summary>
    private const int MergeGateBytes = 48000 / 10 * 2;      // 100 ms of data required before first merge

    // How far a channel's level may exceed the shallowest channel before pre-roll
    // silence is injected to close the gap.
    private readonly int stallToleranceBytes;

    // How long trim debt is kept before it is forgotten.
    private static readonly TimeSpan TrimDebtLifetime = TimeSpan.FromSeconds(3);
    private readonly Stopwatch clock = Stopwatch.StartNew();

    private readonly int bufferCount;
    private readonly Dictionary<int, ChannelLane> lanes;

    private int nextFlowIndex;
    private IAudioFlowNode? nextMainFlow;
    private int mainFlowGainLevel;
    private readonly string mainDeviceId;
    private readonly Lock pushLock = new();

    public Guid SourceId { get; } = Guid.NewGuid();

    // Single long-lived limiter reused across callbacks so the envelope/release state
    // actually persists between reads instead of being recreated per call.
    private readonly PushSampleSource limiterFeed;
    private readonly LookaheadLimiterSampleProvider limiter;

    private bool isDisposed;

    public MergeProcessor(string mainDeviceId, int channelsToMerge, int stallToleranceMs = 500)
    {
        if (channelsToMerge <= 1)
            throw new ArgumentOutOfRangeException(nameof(channelsToMerge), "channelsToMerge must grater than 1");
        if (string.IsNullOrWhiteSpace(mainDeviceId))
            throw new ArgumentNullException(nameof(mainDeviceId), "mainDeviceId cannot be null or empty");
        if (stallToleranceMs <= 0)
            throw new ArgumentOutOfRangeException(nameof(stallToleranceMs), "stallToleranceMs must be positive");


        bufferCount = channelsToMerge;
        this.mainDeviceId = mainDeviceId;
        // For the default 500 ms this gives 48000 bytes.
        stallToleranceBytes = 48 * stallToleranceMs * 2;   // 48000 Hz * stallToleranceMs / 1000 ms * 2 bytes per sample

        lanes = new Dictionary<int, ChannelLane>(bufferCount);
        for (int i = 0; i < bufferCount; i++)
            lanes[i] = new ChannelLane(new FifoByteBuffer(48 * 10000 * 2));

        var feedFormat = WaveFormat.CreateIeeeFloatWaveFormat(48000, 1);
        limiterFeed = new PushSampleSource(feedFormat);
        limiter = new LookaheadLimiterSampleProvider(limiterFeed, threshold: 0.95f, lookaheadMs: 5f, releaseMs: 120f);

    }

    /// <summary>
    /// Marks the processor as disposed; later pushes are ignored.
    /// </summary>
    public void Dispose()
    {
        if (isDisposed)
            return;

        isDisposed = true;
    }

    public void SetNextFlow(IAudioFlowNode flowNode, int index)
    {
        this.nextFlowIndex = index;
        this.nextMainFlow = flowNode;
    }

    public void SetMainGainLevel(int level)
    {
        this.mainFlowGainLevel = level;
    }

    public void SetSyncGainLevel(int level)
    {
        throw new NotSupportedException("MergeProcessor has no sync gain level.");
    }

    /// <summary>
    ///  Writes each frame into the lane given by its FlowIndex, forwards error
    ///  frames downstream, and merges the lanes into one track once enough data
    ///  has been buffered.
    /// </summary>
    public void PushFrames(List<AudioFrame> frames)
    {
        if (isDisposed)
            return;

        using (pushLock.EnterScope())
        {
        
        foreach (var frame in frames)
        {
            // A negative FlowIndex is not caught here and fails later at the dictionary lookup.
            if (frame.FlowIndex >= bufferCount)
                throw new ArgumentOutOfRangeException(nameof(frame.FlowIndex), "Frame.FlowIndex must be less than the number of buffers.");

            if (frame.HasError)
            {
                nextMainFlow!.PushFrames([frame]);
                continue;
            }

            if (!frame.HasData)
            {
                frame.Dispose();
                continue;
            }

            var lane = lanes[frame.FlowIndex];
            WriteToLane(lane, frame.Data!, frame.DataLen);
            frame.Dispose();
        }

        // Lanes are aligned before merging, so the merge reads equal lengths from them.
        if (PreProcessMerge())
            ProcessMerge();

        }
    }

    /// <summary>
    /// Writes a push into a lane: pays off trim debt from its head, applies the
    /// arrival fade-in while the counter is non-zero, and holds back the last
    /// 2.5 ms so it can be faded out if the lane has to be filled with silence.
    /// </summary>
    private void WriteToLane(ChannelLane lane, byte[] data, int dataLen)
    {
        int leadingOffset = 0;
        // An odd trailing byte is dropped so that samples stay 16-bit aligned.
        int pushableEnd = dataLen - (dataLen & 1);

        // Forget trim debt once it has expired.
        if (lane.TrimDebtBytes > 0 && clock.Elapsed > lane.TrimDebtExpireAt)
            lane.TrimDebtBytes = 0;

        // Trim debt: drop head samples of this push beyond what keeps the lane
        // within tolerance of the leading lane.
        if (lane.TrimDebtBytes > 0)
        {
            // Headroom is how far this lane may grow before it is more than the tolerance ahead of
            // the deepest other lane; only data past that is trimmed.
            int headroomBytes = LeaderLevelBytes(lane) + stallToleranceBytes - lane.LevelBytes;
            int trimmableBytes = pushableEnd - Math.Max(headroomBytes, 0);
            // The trim is limited to both the debt and the trimmable amount, and rounded down to
            // whole samples.
            int trimParityRoundedDown = Math.Min(lane.TrimDebtBytes, Math.Max(trimmableBytes, 0)) & ~1;

            if (trimParityRoundedDown > 0)
            {
                // Dropping samples causes a jump, so the held tail fades out and the remaining
                // data fades back in.
                FlushHeldTailWithFadeOut(lane);
                lane.FadeInRemainingSamples = FadeSamples;
                leadingOffset += trimParityRoundedDown;
                lane.TrimDebtBytes -= trimParityRoundedDown;
            }
        }

        int remainingBytes = pushableEnd - leadingOffset;
        if (remainingBytes <= 0)
        {
            return;
        }

        // Arrival fade based on remaining counter.
        if (lane.FadeInRemainingSamples > 0)
        {
            int fadePushedSamples = Math.Min(lane.FadeInRemainingSamples, remainingBytes / 2);
            // The ramp continues across pushes, e.g. with 100 samples left, the next sample is
            // scaled by 141/240.
            int fadedInSamples = FadeSamples - lane.FadeInRemainingSamples;

            for (int k = 0; k < fadePushedSamples; k++)
            {
                int offset = leadingOffset + k * 2;

                // Fading changes the caller's frame data in place.
                var sample = BitConverter.ToInt16(data, offset) * (fadedInSamples + k + 1) / (float)FadeSamples;
                byte[] scaledSample = BitConverter.GetBytes((short)sample);
                data[offset] = scaledSample[0];
                data[offset + 1] = scaledSample[1];
            }

            lane.FadeInRemainingSamples -= fadePushedSamples;
        }

        // Push aside 2.5ms unmodified as pending.
        if (lane.HeldLength + remainingBytes <= FadeBytes)
        {
            Array.Copy(data, leadingOffset, lane.HeldTail, lane.HeldLength, remainingBytes);
            lane.HeldLength += remainingBytes;
            return;
        }

        // Releases at the frame prior to what we are putting aside.
        int outputSamples = lane.HeldLength + remainingBytes - FadeBytes;
        int drainFromHeld = Math.Min(lane.HeldLength, outputSamples);
        if (drainFromHeld > 0)
        {
            lane.Fifo.Write(lane.HeldTail, 0, drainFromHeld);
            if (lane.HeldLength > drainFromHeld)
            {
                Array.Copy(lane.HeldTail, drainFromHeld, lane.HeldTail, 0, lane.HeldLength - drainFromHeld);
            }
            lane.HeldLength -= drainFromHeld;
        }

        // Releases at the tail end of this push
        int drainFromNew = outputSamples - drainFromHeld;
        if (drainFromNew > 0)
        {
            lane.Fifo.Write(data, leadingOffset, drainFromNew);
        }

        // If we have leftover data in this push, store it until next one.
        int keepFromNew = remainingBytes - drainFromNew;
        Array.Copy(data, leadingOffset + drainFromNew, lane.HeldTail, lane.HeldLength, keepFromNew);
        lane.HeldLength += keepFromNew;
    }

    /// <summary>
    /// Closes the gap to the leading lane with fillBytes of silence: fades out the
    /// held tail, restarts the 2.5 ms arrival fade-in and records the fill as trim
    /// debt.
    /// </summary>
    private void FillLaneSilence(ChannelLane lane, int fillBytes)
    {
        FlushHeldTailWithFadeOut(lane);

        // The fill is written straight into the FIFO after the faded tail.
        FlowHelper.Write16BitsPcmValue(fillBytes / 2, 0, lane.Fifo);

        lane.FadeInRemainingSamples = FadeSamples;
        // Debt accumulates over fills, and each fill pushes the expiry three seconds forward.
        lane.TrimDebtBytes += fillBytes;
        lane.TrimDebtExpireAt = clock.Elapsed + TrimDebtLifetime;
    }

    private static void FlushHeldTailWithFadeOut(ChannelLane lane)
    {
        if (lane.HeldLength <= 0)
            return;

        int sampleCount = lane.HeldLength / 2;

        for (int k = 0; k < sampleCount; k++)
        {
            int offset = k * 2;
            // A linear ramp down to zero, e.g. with 240 samples the first is scaled by 239/240 and
            // the last by 0.
            var sample = (float)(BitConverter.ToInt16(lane.HeldTail, offset) * (sampleCount - 1 - k)) / sampleCount;
            byte[] scaledSample = BitConverter.GetBytes((short)(sample));
            lane.HeldTail[offset] = scaledSample[0];
            lane.HeldTail[offset + 1] = scaledSample[1];
        }

        lane.Fifo.Write(lane.HeldTail, 0, lane.HeldLength);
        lane.HeldLength = 0;
    }

    /// <summary>
    /// The level of the deepest lane other than the given one.
    /// </summary>
    private int LeaderLevelBytes(ChannelLane lane)
    {
        int leaderLevelBytes = 0;

        foreach (var pair in lanes)
            if (pair.Value != lane && pair.Value.LevelBytes > leaderLevelBytes)
                leaderLevelBytes = pair.Value.LevelBytes;

        return leaderLevelBytes;
    }

    /// <summary>
    /// Returns false until some lane holds the merge gate's worth of data. When the
    /// lanes are spread apart by the tolerance or more, every lagging lane is padded
    /// with silence up to the deepest one.
    /// </summary>
    private bool PreProcessMerge()
    {
        int maxLevelBytes = lanes.Max(kv => kv.Value.LevelBytes);
        int minLevelBytes = lanes.Min(kv => kv.Value.LevelBytes);

        if (maxLevelBytes < MergeGateBytes)
            return false;

        // Padding happens only once the spread reaches the tolerance; smaller drift is left for
        // trimming to absorb.
        if (maxLevelBytes > stallToleranceBytes && maxLevelBytes - minLevelBytes >= stallToleranceBytes)
        {
            foreach (var pair in lanes)
            {
                ChannelLane lane = pair.Value;
                // Subtraction binds before &, so this is the gap rounded down to an even byte
                // count.
                int fillCandidateBytes = maxLevelBytes - lane.LevelBytes & ~1;

                if (fillCandidateBytes > 0)
                    FillLaneSilence(lane, fillCandidateBytes);
            }
        }

        return true;
    }

    private void ProcessMerge()
    {
        // Only the length that every lane can supply is merged; the rest waits.
        int minSamples = lanes.Values.Min(lane => lane.Fifo.AvailableBytes / 2);
        if (minSamples == 0)
            return;

        int[] mixBuffer = ArrayPool<int>.Shared.Rent(minSamples);
        float[] floatBuffer = ArrayPool<float>.Shared.Rent(minSamples);
        float[] limitedBuffer = ArrayPool<float>.Shared.Rent(minSamples);
        byte[] outputBuffer = ArrayPool<byte>.Shared.Rent(minSamples * 2);

        try
        {
            Array.Clear(mixBuffer, 0, minSamples);

            for (int l = 0; l < bufferCount; l++)
            {
                var buf = lanes[l].Fifo;
                byte[] channelBuf = new byte[minSamples * 2];
                buf.Read(minSamples * 2, channelBuf, 0);
                for (int i = 0; i < minSamples; i++)
                {
                    int pos = i * 2;
                    short sample = BitConverter.ToInt16(channelBuf, pos);
                    mixBuffer[i] += sample;
                }
            }

            // mainFlowGainLevel is the *output* level applied to the sum of all lanes (bus volume),
            // not a per-lane gain, DeviceSource handles its own per-lane gain before pushing in.
            float outputGain = mainFlowGainLevel == 0 ? 1f : FlowHelper.CalculateGainFromScale(mainFlowGainLevel);
            for (int i = 0; i < minSamples; i++)
            {
                // The summed int mix can exceed 16-bit range, so it goes to float before the
                // limiter tames it.
                floatBuffer[i] = mixBuffer[i] * outputGain / 32768f;
            }

            // The limiter reads only the current block through the long-lived feed, so its delay
            // state carries over between merges.
            limiterFeed.SetBlock(floatBuffer, minSamples);
            int limitedRead = limiter.Read(limitedBuffer, 0, minSamples);

            for (int i = 0; i < limitedRead; i++)
            {
                // The limiter's output lags its input by the lookahead, so the first block starts
                // with that many zeros.
                var sample = (short)Math.Clamp((int)(limitedBuffer[i] * 32768f), short.MinValue, short.MaxValue);
                byte[] sampleBytes = BitConverter.GetBytes(sample);
                Array.Copy(sampleBytes, 0, outputBuffer, i * 2, 2);
            }

            // Write output
            nextMainFlow!.PushFrames([new AudioFrame(mainDeviceId, SourceId, DateTime.UtcNow, outputBuffer, limitedRead * 2, 1, nextFlowIndex)]);
        }
        finally
        {
            ArrayPool<int>.Shared.Return(mixBuffer);
            ArrayPool<float>.Shared.Return(floatBuffer);
            ArrayPool<float>.Shared.Return(limitedBuffer);
            ArrayPool<byte>.Shared.Return(outputBuffer);
        }
    }

    /// <summary>
    /// Per-channel FIFO plus the held-back tail used for the fade-out.
    /// </summary>
    private sealed class ChannelLane(FifoByteBuffer fifo)
    {
        public FifoByteBuffer Fifo { get; } = fifo;
        public byte[] HeldTail { get; } = new byte[FadeBytes];
        /// <summary>Bytes held back in HeldTail, not yet written to the Fifo.</summary>
        public int HeldLength { get; set; }

        public int FadeInRemainingSamples { get; set; }

        /// <summary>
        /// Silence bytes filled into this lane that later data of the lane may be
        /// trimmed to repay.
        /// </summary>
        public int TrimDebtBytes { get; set; }

        /// <summary>
        /// When the trim debt must be forgotten.
        /// </summary>
        public TimeSpan TrimDebtExpireAt { get; set; }

        public int LevelBytes => Fifo.AvailableBytes + HeldLength;
    }

    // push-fed ISampleProvider whose buffer the merge loop rebinds before reading —
    // lets the feed and the limiter be long-lived across callbacks instead of recreated.
    private sealed class PushSampleSource : ISampleProvider
    {
        private float[] current = Array.Empty<float>();
        private int position = 0;
        private int length = 0;
        public WaveFormat WaveFormat { get; }

        public PushSampleSource(WaveFormat waveFormat)
        {
            WaveFormat = waveFormat;
        }

        public void SetBlock(float[] data, int count)
        {
            current = data;
            position = 0;
            length = count;
        }

        public int Read(float[] buffer, int offset, int count)
        {
            var toCopy = Math.Min(count, length - position);
            if (toCopy <= 0)
                return 0;

            Array.Copy(current, position, buffer, offset, toCopy);
            position += toCopy;

            return toCopy;
        }
    }
}
