namespace Pelbenor.ai.Core.Enums;

/// <summary>
/// The language of the automatic title and summary: the summary setting, or the transcript's main
/// spoken language. The value is the settings combo box index.
/// </summary>
public enum AutoTitleSummaryLanguageType
{
    Default = 0,
    TranscriptMajor = 1,
}
