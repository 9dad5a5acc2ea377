/*
 * Checks the Nemotron front end on synthetic audio. For a 1 kHz tone it checks the mel extractor's
 * frame count, band count and peak band. It also checks the frame at which the silence endpointer
 * fires when a tone-then-silence signal is fed to it in two calls.
 */
using Dormetro.LocalASR.Core.Nemotron;
using Xunit;

namespace Pelbenorai.Tests.LocalAsrTests;

public class MelAndEndpointerTests
{
    [Fact]
    public void MelFeaturesPeakAtTheToneAndFloorOnSilence()
    {
        var mel = new MelFeatureExtractor();

        var tone = mel.Compute(TestAudio.ToneThenSilence(1.0));
        var silence = mel.Compute(new float[16000]);

        Assert.Equal(101, tone.Length);
        Assert.Equal(MelFeatureExtractor.NMels, tone[50].Length);
        // Frame 50 sits in the middle of the tone, away from the edges.
        int peak = Array.IndexOf(tone[50], tone[50].Max());
        Assert.InRange(peak, 41, 43); // the slaney mel filter centred near 1 kHz
        Assert.All(silence[50], v => Assert.Equal(Math.Log(5.960464477539063E-08), v, 4));
    }

    [Theory]
    [InlineData(1.0, 100 + 79)]    // short utterance: 800 ms of silence
    [InlineData(12.0, 1200 + 28)]  // long utterance: the threshold has shrunk to about 290 ms
    public void EndpointerFiresAfterASilenceThatShrinksWithSegmentLength(double speechSeconds, int expectedFrame)
    {
        var audio = TestAudio.ToneThenSilence(speechSeconds, 1.5).ToList();
        var endpointer = new SilenceEndpointer();

        // Frames are 160 samples long, and half is the count of whole frames in the first call.
        // The second call starts at the matching sample offset, so the endpointer's state has to
        // carry over between the two calls.
        int half = audio.Count / 160 / 2;
        int first = endpointer.ProcessChunk(audio, 0, half, 160);
        int second = endpointer.ProcessChunk(audio, half * 160, audio.Count / 160 - half, 160);

        // -1 means no endpoint yet: the firing frames (179 of 250, and 1228 of 1350) both lie in
        // the second half.
        Assert.Equal(-1, first);
        // The second call's result is relative to its own start, so adding half gives the absolute
        // frame.
        Assert.Equal(expectedFrame, half + second);
    }
}
