namespace Pelbenor.ai.Core.Enums;

/// <summary>
/// Male is the first value and therefore default(SpeakerGender), which is also the classifier's
/// fallback.
/// </summary>
public enum SpeakerGender
{
    Male,
    Female
}
