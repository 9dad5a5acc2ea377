namespace Pelbenor.ai.Core.Enums;

/// <summary>
/// Male is the first value and therefore default(SpeakerGender), which is also the classifier's
/// fallback.
/// </summary>
public enum SpeakerGender
{
    Male,
    Female,
    /// <summary>
    /// No decision could be made, for example before any audio was captured.
    /// </summary>
    Unknown
}
