/*
 * Keeps a disk-backed list of visual summary jobs and moves each one from Queueing to Processing,
 * then to Completed or Failed. EnqueueAsync charges quota, inserts the job and starts SubmitAsync
 * in the background. A successful submit stores the server job id. The result is then fetched when
 * the push monitor reports that id as terminal, or by MonitorLoopAsync every ten seconds. The job
 * list and most state changes are guarded by one lock, while saving and event raising run outside
 * it. Polling and the push connection stay active only while some job is in progress.
 */
using com.dormetro.windows.license.structs;
using com.dormetro.windows.license.utils;
using Pelbenor.ai.Core.Enums;
using Pelbenor.ai.Core.Features.VisualSummaryModule.Interfaces;
using Pelbenor.ai.Core.Features.VisualSummaryModule.Models;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.Core.VisualSummary;

namespace Pelbenor.ai.Core.Features.VisualSummaryModule.Services;

/// <summary>
/// 視覺化摘要背景佇列服務。
/// 職責：維護視覺化摘要任務佇列（持久化到磁碟）、扣除配額、提交批次、重試上傳與保存結果。
/// <para>
/// 執行模式：
/// <list type="bullet">
///   <item>有進行中任務 => 向 <see cref="CoreResultPushMonitor"/> 要求連線並啟動輪詢。
///       - 主路徑：Core WebSocket 推送終態（<see cref="OnJobTerminalPushed"/> =&gt; 拉取最終結果）。
///       - 備援：每 <see cref="PollIntervalSeconds"/> 秒重新上傳待送出任務，並輪詢處理中任務的結果。</item>
///   <item>沒有進行中任務 => 停止輪詢並釋放推送連線。</item>
/// </list>
/// 管線：
/// <list type="number">
///   <item>用戶點擊 Visualized Summary => 扣除配額後建立 Queueing 任務，<see cref="SubmitAsync"/> 上傳生成。</item>
///   <item>上傳成功（`job_id`）=&gt; Processing；暫時性錯誤 =&gt; 退回 Queueing，由輪詢重新上傳。</item>
///   <item>收到完成結果 => 保存結果，任務轉 Completed。</item>
///   <item>無法重試的錯誤或結果失敗 => 任務轉 Failed。</item>
/// </list>
/// </para>
/// </summary>
public sealed class VisualSummaryBatchService : IVisualSummaryBatchService, IDisposable
{
    /// <summary>
    /// Delay between rounds of MonitorLoopAsync. Each round resubmits queued jobs and fetches
    /// results for processing jobs, so a job missed by the push path is still picked up within
    /// about this many seconds.
    /// </summary>
    private const int PollIntervalSeconds = 10;
    /// <summary>
    /// Day count used when the retention setting is Forever. 36500 days is roughly a hundred years,
    /// so purging effectively never removes anything.
    /// </summary>
    private const int ForeverRetentionDays = 36500;
    /// <summary>
    /// errno value in the usage response that ChargeAsync turns into isQuotaOut, so EnqueueAsync
    /// returns QuotaOut instead of a plain failure.
    /// </summary>
    private const int QuotaLimitReachedErrno = 120;
        #region Fields / Locks

    #pragma warning disable S4487
    /// <summary>
    /// Non-null while a poll loop is running. EnsureMonitor starts a loop only when this is null.
    /// The loop's exit paths and Dispose set it back to null.
    /// </summary>
    private CancellationTokenSource? _monitorCts;
    /// <summary>
    /// Volatile because it is also read outside _lock, for example in SubmitAsync and
    /// OnJobTerminalPushed, after Dispose has set it under the lock.
    /// </summary>
    private volatile bool _isDisposed;
    private readonly object _lock = new();
    /// <summary>
    /// Newest job is at index 0. Background tasks and callers share it, so it is read and changed
    /// only under _lock. Outside callers get copies of the list through Jobs.
    /// </summary>
    private readonly List<VisualSummaryJob> _jobs = new();
    private readonly VisualSummaryJobStore _store = new();
    /// <summary>
    /// Keys of EnqueueAsync calls that are still charging quota. A second call for the same
    /// transcript, mode and locale is refused during the window before the job exists in _jobs.
    /// </summary>
    private readonly HashSet<string> _pendingEnqueueKeys = new();
    /// <summary>
    /// Ids of jobs whose upload is in flight. SubmitAsync uses it to refuse re-entry, and
    /// MonitorLoopAsync leaves these jobs out of its queueing snapshot.
    /// </summary>
    private readonly HashSet<string> _submitting = new();
        #region 可視化摘要佇列模塊 - 任务状態與訂閱管理

    /// <summary>
    /// Shared push monitor. This instance passes itself as the owner when it requests or releases a
    /// connection.
    /// </summary>
    private readonly CoreResultPushMonitor _wsMonitor = CoreResultPushMonitor.Instance;
    /// <summary>
    /// Ids of jobs whose result fetch is in flight. A push and a poll round can both call
    /// FetchAndApplyResultAsync for the same job.
    /// </summary>
    private readonly HashSet<string> _fetching = new();

    #pragma warning restore S4487

    #endregion

    #region Constructor / Events

    /// <summary>
    /// Subscribes to terminal pushes for the object's lifetime; Dispose removes the handler. No
    /// loop or connection starts until RestoreAndStartAsync or EnqueueAsync finds in-progress work.
    /// </summary>
    public VisualSummaryBatchService()
    {
        _wsMonitor.JobTerminalPushed += OnJobTerminalPushed;
    }

    /// <summary>任務列表變化時觸發（新增、移除、恢復、清理）。</summary>
    public event EventHandler? JobsChanged;

    /// <summary>單個任務狀態或屬性變化時觸發（帶任務實例）。</summary>
    public event EventHandler<VisualSummaryJob>? JobChanged;

    /// <summary>單個任務完成時觸發（結果已保存並持久化後）。</summary>
    public event EventHandler<VisualSummaryJob>? JobCompleted;

        #endregion

    #endregion

        #region Public API

    /// <summary>目前的任務列表（唯讀快照）。</summary>
    public IReadOnlyList<VisualSummaryJob> Jobs
    {
        get
        {
            // Copies the list under the lock so callers can enumerate while background tasks
            // change it. The job objects themselves are the same shared instances, not copies.
            lock (_lock) return _jobs.ToList();
        }
    }

    /// <summary>
    /// 為一篇逐字稿建立新的視覺化摘要任務並立即開始處理。
    /// 會先扣除配額再上傳生成；暫時性錯誤會讓任務留在佇列，由輪詢重新上傳。
    /// 去重複：同一逐字稿 + 模式 + 語言已在佇列中或進行中時直接失敗。
    /// </summary>
    public async Task<VisualSummaryEnqueueResult> EnqueueAsync(string transcriptUuid, string name, VisualMode mode, string summary, string languageLocale, ImageProvider provider, double expectedDurationSeconds = 120)
    {
        // An empty or whitespace-only summary is rejected before any key is reserved or quota is
        // charged.
        if (string.IsNullOrWhiteSpace(summary)) return VisualSummaryEnqueueResult.Fail("摘要內容為空，無法生成視覺化摘要。");

        // Example: uuid "abc", a mode whose int value is 2, and a null locale give the key
        // "abc|2|".
        var key = BuildKey(transcriptUuid, mode, languageLocale);
        lock (_lock)
        {
            if (_pendingEnqueueKeys.Contains(key)) return VisualSummaryEnqueueResult.Fail(); // 一連打
            if (_jobs.Any(j => j.IsInProgress && BuildKey(j.TranscriptUuid, j.Mode, j.LanguageLocale) == key)) return VisualSummaryEnqueueResult.Fail(); // 進行中
            // The key stays reserved across the await of ChargeAsync, so a rapid second call fails
            // at once instead of charging quota a second time.
            _pendingEnqueueKeys.Add(key);
        }

        try
        {
            // Quota is charged before the job is created, so a refused charge leaves no job
            // behind.
            var (ok, isQuotaOut, msg) = await ChargeAsync();
            if (!ok)
            {
                return isQuotaOut
                    ? VisualSummaryEnqueueResult.QuotaOut(msg)
                    : VisualSummaryEnqueueResult.Fail(msg);
            }

            // ModeTypeName stays null for VisualMode.None. The job starts in Queueing, and
            // SubmitAsync switches it to Processing.
            var job = new VisualSummaryJob
            {
                Name = name,
                TranscriptUuid = transcriptUuid,
                ModeTypeName = mode == VisualMode.None ? null : VisualModeMappings.GetPromptTypeName(mode),
                Summary = summary,
                LanguageLocale = languageLocale,
                ProviderRawValue = (int) provider,
                State = VisualSummaryJobState.Queueing,
                ExpectedDurationSeconds = expectedDurationSeconds
            };
            lock (_lock)
            {
                _jobs.Insert(0, job); // 最新會在上面
            }

            Persist();
            JobsChanged?.Invoke(this, EventArgs.Empty);

            // 開始背景處理
            _ = SubmitAsync(job.Id);

            // SubmitAsync was started without awaiting, so Ok returns while the upload runs.
            // SubmitAsync catches its own exceptions and logs them.
            return VisualSummaryEnqueueResult.Ok(job);
        }
        finally
        {
            // The reservation is released on success, failure and exception alike. From here on,
            // the IsInProgress check against _jobs blocks duplicates.
            lock (_lock) _pendingEnqueueKeys.Remove(key);
        }
    }

    /// <summary>
    /// 找到同一逐字稿 + 模式 + 語言的進行中任務（UI 的 Add 按鈕由此控制）。
    /// </summary>
    public VisualSummaryJob? FindActive(string transcriptUuid, VisualMode mode, string languageLocale)
    {
        var key = BuildKey(transcriptUuid, mode, languageLocale);
        lock (_lock)
        {
            // Only in-progress jobs match, so an ended job with the same key does not stop the Add
            // button or a new enqueue.
            return _jobs.FirstOrDefault(j => j.IsInProgress && BuildKey(j.TranscriptUuid, j.Mode, j.LanguageLocale) == key);
        }
    }

    /// <summary>移除任務（包括進行中），並刪除結果檔。</summary>
    public void Remove(string jobId)
    {
        var removed = false;
        lock (_lock)
        {
            // An unknown id removes nothing and causes no file deletion, save or event.
            var idx = _jobs.FindIndex(j => j.Id == jobId);
            if (idx >= 0)
            {
                _jobs.RemoveAt(idx);
                removed = true;
            }
        }

        // File deletion, saving and events happen after the lock is released, so disk I/O and
        // handlers never run while _lock is held.
        if (removed)
        {
            DeleteResultImage(jobId);
            Persist();
            JobsChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>清空所有已結束任務。</summary>
    public void ClearFinished()
    {
        List<string> removedIds;
        lock (_lock)
        {
            // Ids are collected before RemoveAll so that the result files can be deleted after the
            // lock is released.
            removedIds = _jobs.Where(j => j.IsEnded).Select(j => j.Id).ToList();
            _jobs.RemoveAll(j => j.IsEnded);
        }

        if (removedIds.Count > 0)
        {
            foreach (var id in removedIds) DeleteResultImage(id);
            Persist();
            JobsChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// 重啓恢復：從磁盤讀取任务，按保留天數清理已結束任務與殘留結果檔，然後訂閱 WS。
    /// 保留期由設定項 <c>BackgroundTaskRetention</c> 控制；<c>Forever</c> 以 36500 天計。
    /// </summary>
    public Task RestoreAndStartAsync()
    {
        // After Dispose, restoring does nothing, so no loop or connection is started again.
        if (_isDisposed) return Task.CompletedTask;

        var loaded = _store.Load();
        var settings = App.GetService<AppSettings>();
        // Any value other than Forever is cast to int and used as the day count passed to Purge.
        var retentionDays = settings.BackgroundTaskRetention == RetentionPeriod.Forever ? ForeverRetentionDays : (int) settings.BackgroundTaskRetention;
        // Purge receives the loaded list before it becomes _jobs. Result files are deleted for
        // each job it returns.
        var removed = _store.Purge(loaded, retentionDays);

        lock (_lock)
        {
            _jobs.Clear();
            _jobs.AddRange(loaded);
        }

        if (removed.Count > 0)
        {
            foreach (var r in removed) DeleteResultImage(r.Id);
            Persist();
        }

        JobsChanged?.Invoke(this, EventArgs.Empty);
        // Jobs that were still Queueing or Processing when saved restart the poll loop and push
        // connection here.
        EnsureMonitor();
        return Task.CompletedTask;
    }

    /// <summary>
    /// 立即（非自動）清理：移除結束時間早於 <paramref name="days"/> 天的已結束任務，同時刪除結果檔。
    /// 返回實際刪除的任務數。
    /// </summary>
    public int PurgeNow(int days)
    {
        List<VisualSummaryJob> removed;
        lock (_lock)
        {
            // Purge runs under the lock because it is given the live _jobs list.
            removed = _store.Purge(_jobs, days);
        }

        if (removed.Count > 0)
        {
            foreach (var r in removed) DeleteResultImage(r.Id);
            Persist();
            JobsChanged?.Invoke(this, EventArgs.Empty);
        }

        // Returns 0 when nothing matched, and in that case nothing is saved and no event is
        // raised.
        return removed.Count;
    }

        #endregion

    #region Submit / Poll

    /// <summary>實際執行背景上傳，成功時記錄服務端 job_id。</summary>
    private async Task SubmitAsync(string jobId)
    {
        if (_isDisposed) return;

        VisualSummaryJob? job;
        lock (_lock)
        {
            job = _jobs.FirstOrDefault(j => j.Id == jobId);
            if (job == null) return; // 含已移除/已刪任務情況（Remove 後）
            if (job.IsEnded) return; // 含取消/失败等情況
            if (_submitting.Contains(jobId)) return; // 防止重入送出
            // The id is added in the same locked block as the check, so two concurrent callers
            // cannot both start an upload.
            _submitting.Add(jobId);
            // While JobId is still empty, the poll loop's processing snapshot skips this job.
            // While the id is in _submitting, the queueing snapshot skips it too.
            job.State = VisualSummaryJobState.Processing; // 暫時標記進行中
        }

        // The Processing state is saved before the network call, so a restart during the upload
        // still restores the job as in progress.
        Persist();
        JobChanged?.Invoke(this, job);

        try
        {
            // ImageOptions carries only the job's Resolution. The other job fields are passed as
            // separate arguments.
            var result = await VisualizedImageService.GenerateBatchAsync(job.Mode,
                                                                         job.Summary,
                                                                         job.Provider,
                                                                         job.LanguageLocale,
                                                                         new ImageOptions {Resolution = job.Resolution});

            if (result.IsSuccess)
            {
                // Once JobId is set, OnJobTerminalPushed and the poll loop's processing snapshot
                // can match this job.
                job.JobId = result.JobId;
                Persist();
                JobChanged?.Invoke(this, job);
                EnsureMonitor(); // 進行中任務會立即開啓 WS 訂閱
            }
            else
            {
                // Only Fatal ends the job. Transient, None and any other value send it back to
                // Queueing so the next poll round uploads it again.
                switch (result.SubmitError)
                {
                    // 暫時性錯誤：退回 Queueing，由輪詢重新上傳
                    case BatchSubmitError.Transient:
                        lock (_lock)
                            job.State = VisualSummaryJobState.Queueing;
                        Persist();
                        JobChanged?.Invoke(this, job);
                        EnsureMonitor();
                        break;
                    // 無法重試的錯誤：直接失敗
                    case BatchSubmitError.Fatal:
                        // The server message may be null, in which case the job fails with no
                        // ErrorMessage.
                        Fail(job, result.ErrorResponse?.Msg);
                        break;
                    // 其他錯誤：同樣退回 Queueing 等待重試
                    case BatchSubmitError.None:
                    default:
                        lock (_lock)
                            job.State = VisualSummaryJobState.Queueing;
                        Persist();
                        JobChanged?.Invoke(this, job);
                        EnsureMonitor();
                        break;
                }
            }
        }
        catch (Exception ex)
        {
            App.LogException(ex, nameof(SubmitAsync));
            lock (_lock)
                job.State = VisualSummaryJobState.Queueing; // 例外：退回 Queueing 待重試
            Persist();
            JobChanged?.Invoke(this, job);
            EnsureMonitor();
        }
        finally
        {
            // Releasing the guard lets the next poll round pick the job up again if it went back
            // to Queueing.
            lock (_lock)
                _submitting.Remove(jobId);
        }
    }

    /// <summary>
    /// WS 推送與輪詢共用的處理路徑：讀取結果並套用。
    /// - 已完成 => 合成並保存影像、轉 Completed（保存失敗則 Failed）。
    /// - Pending / 暫時性錯誤 => 保留 Processing（等候下次輪詢或推送）。
    /// - 任務失敗 => 標記失敗。
    /// </summary>
    private async Task FetchAndApplyResultAsync(VisualSummaryJob job)
    {
        // The job passed in may come from an earlier snapshot. Without a server JobId there is
        // nothing to ask the server for.
        if (string.IsNullOrEmpty(job.JobId) || _isDisposed) return;

        lock (_lock)
        {
            if (_fetching.Contains(job.Id)) return; // 防止重入（WS 終態推送與同週期輪詢可能同時觸發）
            // The guard is taken under the lock, and the finally block below releases it on every
            // return path.
            _fetching.Add(job.Id);
        }

        try
        {
            // Each call makes one result request. Repeated checking comes from the poll loop and
            // from pushes.
            var res = await VisualizedImageService.GetResultAsync(job.JobId);

            switch (res.Status)
            {
                // These returns leave the state unchanged. The finally block still clears
                // _fetching, so the next poll round can try again.
                case VisualizedImageService.BatchResultStatus.Pending:
                case VisualizedImageService.BatchResultStatus.TransientError:
                    // 保留 Processing，等候下次輪詢/下一輪 WS 推送
                    return;

                case VisualizedImageService.BatchResultStatus.Failed:
                    Fail(job, res.ErrorResponse?.Msg);
                    return;

                case VisualizedImageService.BatchResultStatus.Completed:
                {
                    // Only a job still in Processing is completed, so a job that another path
                    // already ended is not saved a second time.
                    if (job.State != VisualSummaryJobState.Processing) return;
                    if (_isDisposed) return;

                    // The source transcript is found by uuid in the shared library. If it is
                    // missing, the result cannot be written as a visual note.
                    var libraryService = App.GetService<LibraryService>();
                    var transcript = libraryService?.SharedLibrary?.Transcripts?.FirstOrDefault(t => t.Uuid == job.TranscriptUuid);
                    if (transcript == null)
                    {
                        // The image is kept under the job id even though the job fails, so
                        // LoadResultImageAsync can still return it. SaveResultImage ignores null
                        // or empty bytes.
                        SaveResultImage(job.Id, res.ImageBytes);
                        Fail(job, "來源逐字稿已刪除，無法寫入視覺化摘要結果。");
                        return;
                    }

                    try
                    {
                        var clean = res.ImageBytes;

                        // 合成 Powered by Logo 後寫入視覺筆記，並保存到本地任務資料夾。
                        var logoPath = VisualSummaryImageHelper.GetDefaultLogoSvgPath();
                        // The composition runs through Task.Run, off the calling thread. An empty
                        // title and the current time stand in when the transcript lacks them.
                        var bytes = await Task.Run(() => VisualSummaryImageHelper.ComposeWithPoweredByLogo(clean,
                                                                                                           logoPath,
                                                                                                           transcript.Title ?? string.Empty,
                                                                                                           transcript.CreatedAt ?? DateTime.Now));

                        // The library note is saved before the local copy. If the library save
                        // throws, no local file is written and the job fails with the exception
                        // message.
                        await libraryService!.SaveVisualNoteAsync(transcript, job.Mode, bytes, job.LanguageLocale ?? string.Empty);
                        SaveResultImage(job.Id, bytes);
                    }
                    catch (Exception ex)
                    {
                        App.LogException(ex, nameof(FetchAndApplyResultAsync));
                        Fail(job, ex.Message);
                        return;
                    }

                    // The state and the finish time are set together, and only after both saves
                    // have returned.
                    lock (_lock)
                    {
                        job.State = VisualSummaryJobState.Completed;
                        job.FinishedAt = DateTimeOffset.Now;
                    }

                    Persist();
                    JobChanged?.Invoke(this, job);
                    JobCompleted?.Invoke(this, job);
                    return;
                }

                default:
                    return;
            }
        }
        finally
        {
            // Runs for every case, including the early returns and exceptions, so a job is never
            // left permanently marked as fetching.
            lock (_lock) _fetching.Remove(job.Id);
        }
    }

    /// <summary>
    /// 將任務標記為失敗，並持久化與通知。
    /// </summary>
    private void Fail(VisualSummaryJob job, string? message)
    {
        // State, message and finish time are set in one locked block. This overwrites whatever
        // state the job had before.
        lock (_lock)
        {
            job.State = VisualSummaryJobState.Failed;
            job.ErrorMessage = message;
            job.FinishedAt = DateTimeOffset.Now;
        }

        Persist();
        JobChanged?.Invoke(this, job);
    }

    /// <summary>把完成圖片保存到本地任務資料夾（覆盖同名檔）。</summary>
    private static void SaveResultImage(string jobId, byte[]? bytes)
    {
        // Null or empty results write nothing, so an earlier file with the same name is left as it
        // was.
        if (bytes == null || bytes.Length == 0) return;
        try
        {
            // Write errors are logged and not thrown. When completing a job, a failed local copy
            // still lets it become Completed because the library note was already saved.
            Directory.CreateDirectory(PathHelper.MyBatchVisualSummaryResultsFolder);
            File.WriteAllBytes(PathHelper.GetBatchVisualSummaryResultPath(jobId), bytes);
        }
        catch (Exception ex)
        {
            App.LogException(ex, nameof(SaveResultImage));
        }
    }

    /// <summary>刪除任務結果圖片檔案。</summary>
    private static void DeleteResultImage(string jobId)
    {
        try
        {
            var path = PathHelper.GetBatchVisualSummaryResultPath(jobId);
            // A missing file is a no-op, and delete errors are only logged. Callers never see an
            // exception from here.
            if (File.Exists(path)) File.Delete(path);
        }
        catch (Exception ex)
        {
            App.LogException(ex, nameof(DeleteResultImage));
        }
    }

    /// <summary>該任務的結果圖片是否存在（本地檔或已保存的視覺筆記）。</summary>
    public bool HasResultImage(string jobId)
    {
        // 已完成任務檔案存在即算，不依赖 State（避免讀檔与 WS 狀態切換之間的競爭）。
        if (File.Exists(PathHelper.GetBatchVisualSummaryResultPath(jobId))) return true;
        // Only when no local file exists is the job looked up, to check the library's visual note
        // for the same transcript, mode and locale.
        VisualSummaryJob? job;
        lock (_lock)
        {
            job = _jobs.FirstOrDefault(j => j.Id == jobId);
        }

        // 退回檢查已保存的視覺筆記
        if (job == null) return false;
        var libraryService = App.TryGetService<LibraryService>();
        var transcript = libraryService?.SharedLibrary?.Transcripts?.FirstOrDefault(t => t.Uuid == job.TranscriptUuid);
        // Returns false when the job id is unknown, the transcript is gone, or no note exists.
        return transcript != null && libraryService!.VisualNoteExists(transcript, job.Mode, job.LanguageLocale ?? string.Empty);
    }

    /// <summary>
    /// 讀取指定任務的圖片資料（找不到則傳回 null）。
    /// 優先從本地任務資料夾讀取；再退回由資料庫讀取。
    /// </summary>
    public async Task<byte[]?> LoadResultImageAsync(string jobId)
    {
        // 1) 優先本地檔
        var path = PathHelper.GetBatchVisualSummaryResultPath(jobId);
        // A read error is logged and the method falls through to the library lookup instead of
        // failing.
        if (File.Exists(path))
        {
            try
            {
                return await File.ReadAllBytesAsync(path);
            }
            catch (Exception ex)
            {
                App.LogException(ex, nameof(LoadResultImageAsync));
            }
        }

        // 2) 退回由資料庫讀取
        VisualSummaryJob? job;
        lock (_lock)
        {
            job = _jobs.FirstOrDefault(j => j.Id == jobId);
        }

        // An id that is no longer in _jobs returns null even if a library note exists for its
        // transcript.
        if (job == null) return null;
        var libraryService = App.TryGetService<LibraryService>();
        var transcript = libraryService?.SharedLibrary?.Transcripts?.FirstOrDefault(t => t.Uuid == job.TranscriptUuid);
        if (transcript == null) return null;
        return await libraryService!.LoadVisualNoteAsync(transcript, job.Mode, job.LanguageLocale ?? string.Empty);
    }

        #endregion

    #region 訂閱機制：WebSocket 推送 + 輪詢備援（無進行中任務時停止）

    /// <summary>Core WS 推送了終態：拉取並套用對應處理中任務的結果。</summary>
    private void OnJobTerminalPushed(object? sender, string serverJobId)
    {
        // Server ids that match no Processing job, including jobs already ended or removed, are
        // ignored.
        if (_isDisposed) return;
        VisualSummaryJob? job;
        lock (_lock)
            job = _jobs.FirstOrDefault(j => j.State == VisualSummaryJobState.Processing && j.JobId == serverJobId);
        // The fetch is started without awaiting. If a poll round is fetching the same job at that
        // moment, _fetching makes this call return at once.
        if (job != null) _ = FetchAndApplyResultAsync(job);
    }

    /// <summary>
    /// 若有進行中任務：向 <see cref="CoreResultPushMonitor"/> 要求連線，並在尚未啟動時啟動輪詢。
    /// 由各個觸發點（送佇列、恢復佇列、上傳後）呼叫。
    /// </summary>
    private void EnsureMonitor()
    {
        var ct = default(CancellationToken);
        var start = false;
        lock (_lock)
        {
            if (_isDisposed) return;
            // 只有進行中任務（等候送出/處理中）需要訂閱
            if (!_jobs.Any(j => j.IsInProgress)) return;

            // At most one loop runs at a time. Later calls only request the connection again.
            if (_monitorCts == null)
            {
                _monitorCts = new CancellationTokenSource();
                ct = _monitorCts.Token;
                start = true;
            }

            // The connection is requested on every call that finds in-progress work, including
            // when a loop is already running.
            _wsMonitor.RequestConnection(this);
        }

        // The loop starts outside the lock with the token captured inside it, because an await
        // cannot happen under lock.
        if (start) _ = MonitorLoopAsync(ct);
    }

    /// <summary>
    /// 輪詢：每 <see cref="PollIntervalSeconds"/> 秒重新上傳待送出的任務，
    /// 並輪詢處理中任務的結果（作為 WS 推送的備援）。
    /// 沒有進行中任務時自動停止，同時釋放推送連線。
    /// </summary>
    private async Task MonitorLoopAsync(CancellationToken ct)
    {
        List<VisualSummaryJob> queueing;
        try
        {
            while (!ct.IsCancellationRequested)
            {
                List<VisualSummaryJob> processing;
                // 先取快照：若已無待送出或處理中的任務，停止輪詢並釋放推送連線
                lock (_lock)
                {
                    // Jobs already being uploaded are left out, so the loop never starts a second
                    // upload for them.
                    queueing = _jobs.Where(j => j.State == VisualSummaryJobState.Queueing && !_submitting.Contains(j.Id)).ToList();
                    // Processing jobs without a server id are left out because there is nothing to
                    // fetch yet.
                    processing = _jobs.Where(j => j.State == VisualSummaryJobState.Processing && !string.IsNullOrEmpty(j.JobId)).ToList();
                    if (queueing.Count == 0 && processing.Count == 0)
                    {
                        // Clearing the field under the same lock as the empty check means a later
                        // EnsureMonitor call sees null and starts a fresh loop.
                        _monitorCts = null;
                        _wsMonitor.ReleaseConnection(this);
                        return;
                    }
                }

                // 重新上傳尚未送出成功的任務
                foreach (var j in queueing)
                {
                    if (ct.IsCancellationRequested) break;
                    // Uploads in a round are awaited one after another, so a slow upload delays
                    // the result checks that follow it.
                    await SubmitAsync(j.Id);
                }

                // 處理中任務：輪詢結果作為 WS 推送的備援
                foreach (var j in processing)
                {
                    if (ct.IsCancellationRequested) break;
                    await FetchAndApplyResultAsync(j);
                }

                // 再次確認是否還有進行中任務
                lock (_lock)
                {
                    // Checking again after the work lets the loop stop right after the last job
                    // ends, instead of sleeping one more interval first.
                    if (!_jobs.Any(j => j.IsInProgress))
                    {
                        _monitorCts = null;
                        _wsMonitor.ReleaseConnection(this);
                        return;
                    }
                }

                // Dispose's Cancel interrupts this delay with an OperationCanceledException, which
                // the first catch below absorbs.
                await Task.Delay(TimeSpan.FromSeconds(PollIntervalSeconds), ct);
            }
        }
        catch (OperationCanceledException)
        {
            /* 正常：服务 Dispose */
        }
        catch (Exception ex)
        {
            App.LogException(ex, nameof(MonitorLoopAsync));
        }
        finally
        {
            // The finally block runs on every exit path, including the early returns, cancellation
            // and logged errors.
            lock (_lock)
                _monitorCts = null;
            _wsMonitor.ReleaseConnection(this);
        }
    }

        #endregion

    #region Helpers（配額、持久化）

    /// <summary>
    /// 扣除配額：有 License 視覺化摘要配額資訊時經方案引擎記錄用量，
    /// 否則只累加本地統計。
    /// </summary>
    private static async Task<(bool ok, bool isQuotaOut, string? msg)> ChargeAsync()
    {
        var licenseManager = App.GetService<LicenseManager>();
        // When quota info is present, usage goes through the plan engine and can be refused.
        // Otherwise only the local counter is raised, and the charge always succeeds.
        if (licenseManager?.VisualSummaryQuotaInfo != null)
        {
            // Without the VisualSummary capability flag, the charge fails without calling the plan
            // engine and is not treated as quota-out.
            if (!licenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.VisualSummary)) return (false, false, "Feature not available in current plan.");

            ResponseMessage usageResult = await App.GetService<PelbenorPlanEngine>().RecordVisualSummaryUsage();
            // Only errno 120 counts as quota exhausted. Any other error becomes a plain failure,
            // with "Unknown error" used when the response has no message.
            if (usageResult.err) return (false, usageResult.errno == QuotaLimitReachedErrno, usageResult.msg ?? "Unknown error");
            return (true, false, null);
        }

        try
        {
            // A failure in the local statistics counter is logged, and the charge still succeeds.
            var stats = App.GetService<VisualSummaryStatisticsService>();
            if (stats != null) await stats.IncrementAsync();
        }
        catch (Exception ex)
        {
            App.LogException(ex, nameof(ChargeAsync));
        }

        return (true, false, null);
    }

    /// <summary>將目前任務列表的快照持久化。</summary>
    private void Persist()
    {
        List<VisualSummaryJob> snapshot;
        lock (_lock)
        {
            snapshot = _jobs.ToList();
        }

        // The store writes a copy of the list, so saving does not hold _lock while disk I/O runs.
        _store.Save(snapshot);
    }

    /// <summary>去重鍵：同一逐字稿 + 模式 + 語言。</summary>
    private static string BuildKey(
        string?   uuid,
        VisualMode mode,
        string?   locale)
    {
        // A null locale and an empty locale give the same key. The mode is written as its int
        // value, so two modes never share a key.
        return $"{uuid}|{(int) mode}|{locale ?? string.Empty}";
    }

        #endregion

        #region IDisposable

    public void Dispose()
    {
        CancellationTokenSource? toCancel;
        lock (_lock)
        {
            // The flag is set under the same lock that EnsureMonitor checks, so no new loop can
            // start once Dispose has begun.
            _isDisposed = true;
            toCancel = _monitorCts;
            _monitorCts = null;
        }

        // Cancelling outside the lock wakes the loop's delay. The loop's finally block then takes
        // the lock without contention from this method.
        toCancel?.Cancel();
        toCancel?.Dispose();

        // 解除訂閱事件
        _wsMonitor.JobTerminalPushed -= OnJobTerminalPushed;
        // The connection is released here as well, in case no loop was running to release it.
        _wsMonitor.ReleaseConnection(this);
    }

        #endregion
}
