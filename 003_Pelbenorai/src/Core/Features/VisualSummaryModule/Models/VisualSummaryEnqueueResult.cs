/*
 * Carries the outcome of submitting a visual summary job and is built through three factory
 * methods instead of by setting properties directly.
 */
namespace Pelbenor.ai.Core.Features.VisualSummaryModule.Models;

/// <summary>
/// Visual Summary 作業提交結果
/// </summary>
public sealed class VisualSummaryEnqueueResult
{
    public bool Success { get; init; }
    public bool QuotaExhausted { get; init; }
    public string? ErrorMessage { get; init; }
    public Models.VisualSummaryJob? Job { get; init; }

    public static VisualSummaryEnqueueResult Ok(Models.VisualSummaryJob job) => new() { Success = true, Job = job };
    /// <summary>
    /// QuotaExhausted is set only by QuotaOut, so callers can tell a quota stop from other
    /// failures, and Job is set only by Ok.
    /// </summary>
    public static VisualSummaryEnqueueResult QuotaOut(string message) => new() { Success = false, QuotaExhausted = true, ErrorMessage = message };
    public static VisualSummaryEnqueueResult Fail(string? message = null) => new() { Success = false, ErrorMessage = message };
}
