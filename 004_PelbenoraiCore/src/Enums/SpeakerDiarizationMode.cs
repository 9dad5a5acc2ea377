namespace Pelbenor.ai.Core.Enums;

/// <summary>
/// How the user asked the app to recover speaker identity for the next session.
///
/// - <see cref="Off"/>: no diarization.
/// - <see cref="Voiceprint"/>: acoustic-fingerprint diarization over the captured audio.
/// - <see cref="Microphone"/>: per-channel diarization that relies on a separable
///   (3-channel) input.
/// - <see cref="Combined"/>: Microphone + Voiceprint as a single toggle. Only meaningful on a
///   separable input; on non-separable inputs it collapses to <see cref="Voiceprint"/>.
///
/// Order matters: the underlying enum int is also what callers route on internally, so
/// insertions here should remain stable across releases (new modes go at the end).
/// </summary>
public enum SpeakerDiarizationMode
{
    Off = 0,
    Voiceprint = 1,
    Microphone = 2,
    Combined = 3
}

/// <summary>
/// ToFlags and FromFlags round-trip for the four defined values; any undefined int maps to (false,
/// false) and comes back as Off.
/// </summary>
public static class SpeakerDiarizationModeExtensions
{
    /// <summary>
    /// Decomposes the enum into the per-flag pair. <c>Combined</c> maps to
    /// <c>(Voiceprint: true, MicSeparation: true)</c>.
    /// </summary>
    public static (bool Voiceprint, bool MicSeparation) ToFlags(this SpeakerDiarizationMode mode) => mode switch
    {
        SpeakerDiarizationMode.Voiceprint => (true, false),
        SpeakerDiarizationMode.Microphone => (false, true),
        SpeakerDiarizationMode.Combined => (true, true),
        _ => (false, false)
    };

    /// <summary>
    /// Reconstitutes the enum from the per-flag pair. <c>(true, true)</c> collapses to
    /// <see cref="SpeakerDiarizationMode.Combined"/>; <c>(false, false)</c> collapses to <see cref="SpeakerDiarizationMode.Off"/>.
    /// </summary>
    public static SpeakerDiarizationMode FromFlags(bool voiceprint, bool micSeparation)
    {
        // Check the pair first, otherwise (true, true) would stop at the Voiceprint branch.
        if (voiceprint && micSeparation)
        {
            return SpeakerDiarizationMode.Combined;
        }
        if (voiceprint)
        {
            return SpeakerDiarizationMode.Voiceprint;
        }
        if (micSeparation)
        {
            return SpeakerDiarizationMode.Microphone;
        }
        return SpeakerDiarizationMode.Off;
    }

    /// <summary>True when the streaming diarization event should fill in speaker ids (Voiceprint, Combined).</summary>
    public static bool NeedsDiarizationEvent(this SpeakerDiarizationMode mode) => mode.ToFlags().Voiceprint;

    /// <summary>True when the mic-separation pass should run after recording (Microphone, Combined).</summary>
    public static bool NeedsMicSeparation(this SpeakerDiarizationMode mode) => mode.ToFlags().MicSeparation;
}
