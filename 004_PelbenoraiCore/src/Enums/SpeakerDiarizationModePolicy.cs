namespace Pelbenor.ai.Core.Enums;

/// <summary>
/// Pure decision logic for which capabilities a session should wire up based on the user's
/// requested mode and the actual device audio shape (channel count).
/// Keeping it pure (no I/O, no audio types) lets it be table-tested without standing up a
/// full audio device pipeline.
/// </summary>
public static class SpeakerDiarizationModePolicy
{
    /// <summary>
    /// True iff <paramref name="channelCount"/> describes a 3-channel (individually-separable)
    /// input. 1-channel and 2-channel inputs are treated as non-separable.
    /// </summary>
    public static bool IsSeparableChannelCount(int channelCount) => channelCount > 2;

    /// <summary>
    /// Reconciles the user's requested mode with the actual channel shape of the opened
    /// device(s). On a non-separable path (1ch or 2ch), <c>Microphone</c> and
    /// <c>Combined</c> are not physically satisfiable and are silently degraded so the
    /// rest of the pipeline doesn't need to special-case them.
    /// <c>Microphone</c> collapses to <c>Off</c>; <c>Combined</c> collapses to
    /// <c>Voiceprint</c> because only its Voiceprint half can actually be satisfied.
    /// </summary>
    public static SpeakerDiarizationMode ResolveEffectiveMode(
        SpeakerDiarizationMode requested,
        int actualChannelCount) =>
        ResolveEffectiveMode(requested, IsSeparableChannelCount(actualChannelCount));

    /// <summary>
    /// Same as <see cref="ResolveEffectiveMode(SpeakerDiarizationMode, int)"/> but keyed off a
    /// pre-computed separability flag.
    /// </summary>
    public static SpeakerDiarizationMode ResolveEffectiveMode(
        SpeakerDiarizationMode requested,
        bool isSeparable) =>
        isSeparable
            ? requested
            : requested switch
            {
                SpeakerDiarizationMode.Microphone => SpeakerDiarizationMode.Off,
                SpeakerDiarizationMode.Combined => SpeakerDiarizationMode.Voiceprint,
                _ => requested
            };

    /// <summary>
    /// True when the pipeline should add the system-audio channel into the analyzer input.
    /// Microphone and Combined return true; Off and Voiceprint return false.
    /// </summary>
    public static bool ShouldFeedSystemAudioToAnalyzer(SpeakerDiarizationMode effectiveMode) => effectiveMode switch
    {
        SpeakerDiarizationMode.Microphone => true,
        SpeakerDiarizationMode.Combined => true,
        _ => false
    };

    /// <summary>
    /// True when the pipeline should run an AEC pass on the mic channels.
    /// Microphone and Combined return true; Off and Voiceprint return false.
    /// </summary>
    public static bool ShouldApplyAecToMicChannels(SpeakerDiarizationMode effectiveMode) => effectiveMode switch
    {
        SpeakerDiarizationMode.Microphone => true,
        SpeakerDiarizationMode.Combined => true,
        _ => false
    };

    /// <summary>
    /// Whether the toggle for <paramref name="mode"/> should be enabled in the UI given the
    /// current capture availability. Off is always available; Voiceprint and Microphone
    /// follow their own availability flags; Combined needs both, since it's the union of the two.
    /// </summary>
    public static bool IsModeAvailable(
        SpeakerDiarizationMode mode,
        bool voiceprintAvailable,
        bool micSeparationAvailable) => mode switch
        {
            SpeakerDiarizationMode.Off => true,
            SpeakerDiarizationMode.Voiceprint => voiceprintAvailable,
            SpeakerDiarizationMode.Microphone => micSeparationAvailable,
            SpeakerDiarizationMode.Combined => voiceprintAvailable && micSeparationAvailable,
            _ => false
        };
}
