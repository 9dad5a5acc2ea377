/*
 * Checks two policies using plain TimeSpans, with no clock or device involved. The diarization
 * mode policy is tested against the device's channel count. The capture recovery policy is tested
 * for stall detection, restart backoff and giving up.
 */
using Pelbenor.ai.Core.Audio.Recovery;
using Pelbenor.ai.Core.Enums;
using Xunit;

namespace Pelbenorai.Tests.PelbenoraiCore;

public class PolicyTests
{
    [Theory]
    [InlineData(SpeakerDiarizationMode.Combined, 2, SpeakerDiarizationMode.Voiceprint, false)]
    [InlineData(SpeakerDiarizationMode.Microphone, 2, SpeakerDiarizationMode.Off, false)]
    [InlineData(SpeakerDiarizationMode.Microphone, 3, SpeakerDiarizationMode.Microphone, true)]
    public void DiarizationModeFollowsTheDeviceChannels(SpeakerDiarizationMode requested, int channels, SpeakerDiarizationMode expected, bool aec)
    {
        // With two channels, Combined falls back to Voiceprint and Microphone to Off. With three
        // channels Microphone is kept, and it is the only row expecting AEC on mic channels.
        var effective = SpeakerDiarizationModePolicy.ResolveEffectiveMode(requested, channels);
        Assert.Equal(expected, effective);
        Assert.Equal(aec, SpeakerDiarizationModePolicy.ShouldApplyAecToMicChannels(effective));
        // The effective mode must round-trip through its two flags.
        Assert.Equal(effective, SpeakerDiarizationModeExtensions.FromFlags(effective.NeedsDiarizationEvent(), effective.NeedsMicSeparation()));
    }

    [Fact]
    public void StalledCaptureRestartsWithBackoffThenGivesUp()
    {
        static TimeSpan s(double seconds) => TimeSpan.FromSeconds(seconds);
        var policy = new CaptureRecoveryPolicy(new CaptureRecoveryOptions());
        policy.OnStarted(s(0));
        policy.OnDataReceived(s(1));
        // With data last seen at 1 s, a tick at 11 s is not yet a stall. A tick while paused asks
        // for nothing, even at 30 s.
        Assert.Equal(CaptureRecoveryActionKind.None, policy.OnTick(s(11), isPaused: false).Kind);
        Assert.Equal(CaptureRecoveryActionKind.None, policy.OnTick(s(30), isPaused: true).Kind);

        // At 12 s, 11 s after the last data, the first restart is asked for with a 1 s delay.
        var first = policy.OnTick(s(12), isPaused: false);
        Assert.Equal((CaptureRecoveryActionKind.Restart, s(1)), (first.Kind, first.RestartDelay));
        // While the restart is pending, errors are not counted again.
        Assert.Equal(CaptureRecoveryActionKind.None, policy.OnCaptureError(s(12)).Kind);
        // Each failed restart lengthens the delay, from 1 s to 2 s to 5 s, and the third failure
        // gives up.
        Assert.Equal(s(2), policy.OnRestartFailed(s(13)).RestartDelay);
        Assert.Equal(s(5), policy.OnRestartFailed(s(15)).RestartDelay);
        Assert.Equal(CaptureRecoveryActionKind.GiveUp, policy.OnRestartFailed(s(20)).Kind);
    }
}
