using Pelbenor.ai.Core.Audio.Flow;
using Xunit;

namespace Pelbenorai.Tests.PelbenoraiCore;

public class CaptureGraphTests
{
    [Fact]
    public void SplitThenEchoCancelThenMergeKeepsNearEndAndRemovesEcho()
    {
        // The graph WasapiCaptureWrap builds for a 2-channel mic with AEC: splitter -> one AEC per
        // channel (native canceller stand-in) -> merger. Channel 0 carries only the loudspeaker echo
        // (the loopback reference itself); channel 1 carries a near-end talker.
        const int frameSamples = 480, frames = 200;
        var reference = Pcm.Tone(440, 0.3, frameSamples * frames);
        var talker = Pcm.Tone(1000, 0.2, frameSamples * frames);
        var sink = new CollectingNode();
        var merger = new MergeProcessor("Merge", 2);
        merger.SetNextFlow(sink, 0);
        var splitter = new ChannelSplitter(2);
        var targets = new List<(int, IAudioFlowNode, int, string)>();
        for (var ch = 0; ch < 2; ch++)
        {
            var aec = new AecProcessor();
            aec.SetNextFlow(merger, ch);
            targets.Add((ch, aec, ch, $"ch{ch}"));
        }
        splitter.SetNextFlows(targets);

        for (var f = 0; f < frames; f++)
        {
            var range = new Range(f * frameSamples, (f + 1) * frameSamples);
            var syncBytes = Pcm.Bytes(reference[range]);
            var data = Pcm.Interleave(reference[range], talker[range]);
            splitter.PushFrames([new AudioFrame("mic", Guid.Empty, DateTime.Now, data, data.Length, 2, 0, syncBytes, syncBytes.Length)]);
        }

        Assert.True(sink.Frames.Count > 0);
        Assert.All(sink.Frames, f => Assert.Equal(1, f.DataChannel));
        // After the canceller has converged (second half), the mix holds the talker alone.
        var tail = sink.Data.ToArray().AsSpan(sink.Data.Count / 2);
        var talkerRms = Pcm.Rms(Pcm.Bytes(talker));
        Assert.InRange(Pcm.Rms(tail), talkerRms * 0.8, talkerRms * 1.25);
    }
}
