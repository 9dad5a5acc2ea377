namespace Pelbenor.ai.Core.Services;

/// <summary>Why a transcript edit (text, speakers, split, merge) failed.</summary>
public enum TranscriptEditError
{
    Unknown,
    AudioMissing,
    InvalidSplitPoint,
    ExportFailed,
    AccountChanged,
    AlreadyProcessing,
}
