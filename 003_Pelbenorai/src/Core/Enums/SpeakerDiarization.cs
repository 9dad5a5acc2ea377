namespace Pelbenor.ai.Core.Enums;

/// <summary>
/// Per-report speaker diarization mode.
///
/// Consolidates the historical <c>EnableSpeakerDiarization</c> + <c>EnableMicSeparation</c>
/// boolean pair into a single mode so each report can independently decide whether to
/// run pyannote, run the mic-separation refinement, both, or neither. Surfaced as the
/// "Speaker Diarization" dropdown on the front-page control bar.
/// </summary>
public enum SpeakerDiarizationMode
{
    /// <summary>No diarization event, no mic separation.</summary>
    Off = 0,

    /// <summary>Just the streaming diarization event — onDiarizedEvent populates SpeakerId;
    /// no mic-separation refinement (no second-pass voice cleanup, no contextual speaker id).</summary>
    DiarizationOnly = 1,

    /// <summary>Just mic separation — no diarization event during streaming; at recording
    /// stop the post-pass rebuilds speaker labels + voice cleanup.</summary>
    MicSeparationOnly = 2,

    /// <summary>Both diarization event and mic-separation post-pass.</summary>
    Both = 3,
}

/// <summary>
/// FromFlags, NeedsDiarizationEvent and NeedsMicSeparation round-trip: for every flag pair,
/// FromFlags(a, b).NeedsDiarizationEvent() == a and NeedsMicSeparation() == b. Adding a mode means
/// updating all three so that property holds.
/// </summary>
public static class SpeakerDiarizationModeExtensions
{
    /// <summary>Convert the legacy boolean pair to the new mode (used by the JSON migration shim).</summary>
    public static SpeakerDiarizationMode FromFlags(bool enableDiarization, bool enableMicSeparation)
    {
        // The combined case must be tested first; checking either flag alone first would map
        // true/true to a single-feature mode.
        if (enableDiarization && enableMicSeparation) return SpeakerDiarizationMode.Both;
        if (enableDiarization) return SpeakerDiarizationMode.DiarizationOnly;
        if (enableMicSeparation) return SpeakerDiarizationMode.MicSeparationOnly;
        // Both flags false, which includes a default-constructed config, yields Off.
        return SpeakerDiarizationMode.Off;
    }

    /// <summary>True when the streaming <c>onDiarizedEvent</c> callback should populate
    /// SpeakerId during recording. Off / MicSeparationOnly skip it (zero behavioral
    /// difference from the old <c>EnableSpeakerDiarization=false</c> path).</summary>
    public static bool NeedsDiarizationEvent(this SpeakerDiarizationMode m)
        => m == SpeakerDiarizationMode.DiarizationOnly || m == SpeakerDiarizationMode.Both;

    /// <summary>True when the post-pass mic-separation step should run in
    /// <c>OnStopRecordAsync</c> / <c>ApplyFileAudioRecAsync</c>.</summary>
    public static bool NeedsMicSeparation(this SpeakerDiarizationMode m)
        => m == SpeakerDiarizationMode.MicSeparationOnly || m == SpeakerDiarizationMode.Both;
}
