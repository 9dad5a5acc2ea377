namespace Pelbenor.ai.Core.Features.VisualSummaryModule.Models;

/// <summary>A visual summary job's stage, stored in the job JSON as its integer.</summary>
public enum VisualSummaryJobState
{
    Queueing,
    Processing,
    Completed,
    Failed,
}
