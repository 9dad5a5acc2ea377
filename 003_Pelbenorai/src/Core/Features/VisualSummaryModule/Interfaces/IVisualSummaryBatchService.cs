/*
 * Declares the visual summary job queue. EnqueueAsync takes a transcript's summary text with its
 * mode, locale and image provider. LoadResultImageAsync returns the finished image bytes, or null.
 */
using Pelbenor.ai.Core.Features.VisualSummaryModule.Models;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Core.VisualSummary;

namespace Pelbenor.ai.Core.Features.VisualSummaryModule.Interfaces;

/// <summary>
/// The queue of visual summary jobs (generate, poll, keep the result image) that VisualSummaryBatchService runs.
/// </summary>
public interface IVisualSummaryBatchService
{
    event EventHandler? JobsChanged;
    event EventHandler<VisualSummaryJob>? JobChanged;
    event EventHandler<VisualSummaryJob>? JobCompleted;

    IReadOnlyList<VisualSummaryJob> Jobs { get; }

    Task<VisualSummaryEnqueueResult> EnqueueAsync(string transcriptUuid, string name, VisualMode mode, string summary, string languageLocale, ImageProvider provider, double expectedDurationSeconds = 120);
    /// <summary>
    /// Finds a running job for the same transcript, mode and locale, or null when there is none.
    /// </summary>
    VisualSummaryJob? FindActive(string transcriptUuid, VisualMode mode, string languageLocale);
    void Remove(string jobId);
    void ClearFinished();
    Task RestoreAndStartAsync();
    int PurgeNow(int days);
    bool HasResultImage(string jobId);
    Task<byte[]?> LoadResultImageAsync(string jobId);
}
