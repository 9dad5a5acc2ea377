/*
 * Speaker separation modes: off, voiceprint, microphone, or combined.
 */
namespace Pelbenor.ai.Core.Enums;

public enum SpeakerDiarizationMode
{
    Off,
    Voiceprint,
    Microphone,
    Combined
}
