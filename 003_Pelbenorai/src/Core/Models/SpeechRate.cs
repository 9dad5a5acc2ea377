namespace Pelbenor.ai.Core.Models;

/// <summary>
/// Speaking rate of real-time interpretation; stored in a preset as its number
/// (TranslationConfig.SpeechRateForRTI: 0 normal, 1 fast, 2 very fast).
/// </summary>
public enum SpeechRate
{
    Normal = 0,
    Fast = 1,
    VeryFast = 2,
}
