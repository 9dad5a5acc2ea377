namespace Pelbenor.ai.Core.Models;

/// <summary>
/// A three-step rating of the recording (input volume or signal-to-noise ratio); NoData until
/// there is something to rate.
/// </summary>
public enum QualityLevel
{
    NoData,
    Low,
    Medium,
    High,
}
