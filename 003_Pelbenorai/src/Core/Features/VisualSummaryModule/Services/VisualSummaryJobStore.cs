/*
 * Loads, saves and prunes the visual summary job list, which is kept in a JSON file through a
 * SafeJsonManagerAsync bound to a fixed path. Load runs at startup and moves stale Processing jobs
 * back to Queueing. Save writes in the background without waiting, and Purge removes old finished
 * jobs from the caller's list in place.
 */
using Pelbenor.ai.Core.Features.VisualSummaryModule.Models;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.VisualSummary;

namespace Pelbenor.ai.Core.Features.VisualSummaryModule.Services;

/// <summary>
/// Visual Summary 作業持久化（JSON 檔）
/// </summary>
public sealed class VisualSummaryJobStore
{
    private readonly SafeJsonManagerAsync<List<VisualSummaryJob>> _manager =
        new(PathHelper.MyVisualSummaryBatchJobsPath);

    /// <summary>
    /// 載入作業清單；應用程式啟動時呼叫一次。
    /// </summary>
    public List<VisualSummaryJob> Load()
    {
        try
        {
            // A null result from the manager is treated as an empty list.
            var loaded = _manager.Load() ?? [];
            foreach (var job in loaded)
            {
                // 啟動時 Processing 但無 JobId → 重新排入佇列
                if (job.State == VisualSummaryJobState.Processing && string.IsNullOrEmpty(job.JobId))
                    job.State = VisualSummaryJobState.Queueing;
            }
            return loaded;
        }
        catch (Exception ex)
        {
            App.LogException(ex, nameof(Load));
            return [];
        }
    }

    /// <summary>
    /// 儲存當前作業清單
    /// </summary>
    public void Save(IEnumerable<VisualSummaryJob> jobs)
    {
        // A caller's List is passed on as is, while other sequences are copied first.
        var list = jobs as List<VisualSummaryJob> ?? jobs.ToList();
        // The write is not awaited, so Save returns at once. The continuation runs only when the
        // write fails, and then it just logs the fault.
        _ = _manager.SaveAsync(list).ContinueWith(t =>
        {
            if (t.Exception != null)
                App.LogException(t.Exception, nameof(Save));
        }, TaskContinuationOptions.OnlyOnFaulted);
    }

    /// <summary>
    /// 清除過期的已結束作業。
    /// 條件：IsEnded 且 FinishedAt（無則 CreatedAt）距今超過 days 天。
    /// </summary>
    /// <returns>被移除的作業列表</returns>
    public List<VisualSummaryJob> Purge(List<VisualSummaryJob> jobs, int days = 30)
    {
        // With days set to 30, a job that ended 31 days ago is removed and one that ended 29 days
        // ago stays. Jobs still queueing or processing are never removed, whatever their age.
        var cutoff = DateTimeOffset.Now.AddDays(-days);
        var expired = jobs.Where(j =>
            j.IsEnded &&
            (j.FinishedAt ?? j.CreatedAt) < cutoff).ToList();

        if (expired.Count > 0)
            jobs.RemoveAll(j => expired.Contains(j));

        return expired;
    }
}
