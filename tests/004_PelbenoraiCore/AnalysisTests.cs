/*
 * Checks the audio analysis pieces on generated PCM: how activity is split between mic channels
 * and loopback audio, pitch tracking feeding a gender classifier, Auto voice resolution, and the
 * signal-to-noise indicator. Every input is a Pcm tone, so levels and pitches are known exactly.
 * Time windows are given in 100 ns ticks.
 */
using Pelbenor.ai.Core.Audio.Analysis;
using Pelbenor.ai.Core.Enums;
using Pelbenor.ai.Languages;
using Xunit;

namespace Pelbenorai.Tests.PelbenoraiCore;

public class AnalysisTests
{
    /// <summary>
    /// 5,000,000 ticks of 100 ns make 0.5 s, the length of each generated half of the input.
    /// </summary>
    private const long HalfSecond = 5_000_000;

    [Fact]
    public void ActivityAttributesTheTalkingMicThenTheSystemAudio()
    {
        // First half second: mic channel 1 talks. Second half: only the loopback plays.
        var analyzer = new ChannelActivityAnalyzer(3);
        // 24,000 samples at 48 kHz is 0.5 s. As bytes that is 48,000, which matches the silence
        // buffer and the loop bound.
        var talk = Pcm.Bytes(Pcm.Tone(300, 0.3, 24000));
        var quiet = Pcm.Bytes(Pcm.Tone(300, 0.002, 24000));
        var silence = new byte[48000];
        // 1920 bytes is 960 samples, or 20 ms at 48 kHz. Each half is fed as 25 frames, and all
        // channels and the system audio advance together.
        for (var i = 0; i < 48000; i += 1920)
        {
            analyzer.PushChannelFrame(0, silence.AsSpan(i, 1920));
            analyzer.PushChannelFrame(1, talk.AsSpan(i, 1920));
            // Channel 2 gets the same tone at 0.002 amplitude, about 44 dB under channel 1, so
            // only channel 1 should count as talking.
            analyzer.PushChannelFrame(2, quiet.AsSpan(i, 1920));
            analyzer.PushSystemAudio(silence.AsSpan(i, 1920));
        }
        for (var i = 0; i < 48000; i += 1920)
        {
            for (var ch = 0; ch < 3; ch++)
                analyzer.PushChannelFrame(ch, silence.AsSpan(i, 1920));
            analyzer.PushSystemAudio(talk.AsSpan(i, 1920));
        }

        // The first window must report channel 1 alone, neither marked as system audio nor picked
        // by fallback.
        Assert.True(analyzer.TryGetActiveChannels(0, HalfSecond, out var mic));
        Assert.Equal([1], mic.ActiveChannels);
        Assert.False(mic.IsSystemAudio || mic.UsedFallback);
        // In the second half every mic channel is silent, so the activity is attributed to the
        // loopback, which is reported as SystemAudioChannel.
        Assert.True(analyzer.TryGetActiveChannels(HalfSecond, 2 * HalfSecond, out var system));
        Assert.True(system.IsSystemAudio);
        Assert.Equal([ChannelActivityAnalyzer.SystemAudioChannel], system.ActiveChannels);
    }

    [Fact]
    public void PitchOfLowAndHighTonesGivesMaleThenFemale()
    {
        // The tones are generated at 16 kHz to match the tracker's rate. Each is 8000 samples (0.5
        // s), so the low tone fills the first window and the high tone the second.
        var tracker = new VoiceGenderPitchTracker(16000, 0);
        var low = Pcm.Bytes(Pcm.Tone(120, 0.3, 8000, 16000));
        var high = Pcm.Bytes(Pcm.Tone(220, 0.3, 8000, 16000));
        tracker.Process(low, low.Length);
        tracker.Process(high, high.Length);
        var classifier = new SpeakerGenderClassifier();

        Assert.True(tracker.TryGetMedianF0(0, HalfSecond, out var lowF0));
        // The 120 Hz tone must come back within 10 Hz.
        Assert.InRange(lowF0, 110f, 130f);
        Assert.Equal(SpeakerGender.Male, classifier.Classify(lowF0, 0, HalfSecond));
        Assert.True(tracker.TryGetMedianF0(HalfSecond, 2 * HalfSecond, out var highF0));
        Assert.Equal(SpeakerGender.Female, classifier.Classify(highF0, HalfSecond, 2 * HalfSecond));
        // An undecided sentence soon after keeps the last decision.
        Assert.Equal(SpeakerGender.Female, classifier.Classify(null, 2 * HalfSecond, 3 * HalfSecond));
    }

    [Fact]
    public void AutoVoiceFollowsTheDetectedGender()
    {
        // Playback with the voice setting on Auto speaks in the speaker's detected gender.
        Assert.Equal(LanguageInfo.VoiceGender.Male, LanguageInfo.ResolveEffectiveGender(LanguageInfo.VoiceGender.Auto, SpeakerGender.Male));
        Assert.Equal(LanguageInfo.VoiceGender.Female, LanguageInfo.ResolveEffectiveGender(LanguageInfo.VoiceGender.Auto, SpeakerGender.Female));
    }

    [Fact]
    public void SnrFromNoiseThenSpeechLevelsIsHigh()
    {
        // Levels in dBFS of generated audio: a faint hiss before speech, a tone while STT reports text.
        double Db(short[] s) => 20 * Math.Log10(Pcm.Rms(Pcm.Bytes(s)));
        // Both tones are 4800 samples, 0.1 s at 48 kHz. Their amplitudes of 0.3 against 0.02 put
        // the speech 20·log10(15) ≈ 23.5 dB above the hiss, and the last assertion allows 1 dB
        // either way.
        var noiseDb = Db(Pcm.Tone(3000, 0.02, 4800));
        var speechDb = Db(Pcm.Tone(300, 0.3, 4800));
        var snr = new SnrIndicator();
        var t = 0.0;
        for (; t < 3; t += 0.1)
            snr.AddSample(noiseDb, t);
        // Thirty noise samples over 3 s, with no STT event yet, give no level.
        Assert.Equal(SnrLevel.NoData, snr.CurrentLevel);
        // The first STT event at t = 3 marks where speech begins. The following second of tone
        // samples, each with its own event, is what gets compared with the earlier noise.
        snr.OnSttEvent(t, false);
        for (var end = t + 1; t < end; t += 0.1)
        {
            snr.AddSample(speechDb, t);
            snr.OnSttEvent(t, false);
        }

        Assert.Equal(SnrLevel.High, snr.CurrentLevel);
        Assert.InRange(snr.CurrentSnrDb, speechDb - noiseDb - 1, speechDb - noiseDb + 1);
    }
}
