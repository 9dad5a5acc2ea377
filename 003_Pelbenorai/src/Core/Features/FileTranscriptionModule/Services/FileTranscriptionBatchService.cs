using Microsoft.UI.Dispatching;
using Newtonsoft.Json;
using OpenccNetLib;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Pelbenor.ai.Core.Audio;
using Pelbenor.ai.Core.Enums;
using Pelbenor.ai.Core.Features.FileTranscriptionModule.Interfaces;
using Pelbenor.ai.Core.Features.FileTranscriptionModule.Models;
using Pelbenor.ai.Core.Features.WordSetModule.Interfaces;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Core.Services.Interfaces;
using Pelbenor.ai.Core.Services.LocalAsr;
using Pelbenor.ai.Core.Settings;
using Dormetro.LocalASR.Core;

namespace Pelbenor.ai.Core.Features.FileTranscriptionModule.Services;

/// <summary>
/// Process-lifetime singleton that batch-transcribes queued files via <see cref="TranscriptionBatchApiService"/> or an on-device
/// engine and persists the result as a library transcript. A monitor loop (~10 s) resubmits queued jobs and checks in-flight results.
/// </summary>
public sealed class FileTranscriptionBatchService : IFileTranscriptionBatchService, IDisposable
{
    // The API's "轉錄額度已用盡" errno.
    private const int QuotaExhaustedErrno = 120;

    private static readonly string[] UploadArtifactSuffixes =
    {
        ".upload.aac",
        ".upload.wav",
        ".upload.partial.aac",
        ".upload.partial.wav",
    };

    private const int PollIntervalSeconds = 10;
    private const int MaxSendAttempts = 10;
    private const int RetrySpacingSeconds = 60;

    private readonly object _lock = new();
    private readonly List<FileTranscriptionJob> _jobs = new();
    private readonly FileTranscriptionJobStore _store = new();
    private readonly HashSet<string> _processing = new(); // jobIds currently being uploaded
    private readonly HashSet<string> _fetching = new(); // jobIds whose result fetch is in flight
    private readonly HashSet<string> _recreating = new(); // jobIds having their library entry re-created
    private readonly CoreResultPushMonitor _wsMonitor = CoreResultPushMonitor.Instance;
    // Single-flight gate for local jobs: one audio at a time, FIFO.
    private readonly SemaphoreSlim _localRunGate = new(1, 1);
    private CancellationTokenSource? _monitorCts;
    private CancellationTokenSource? _localJobCts;
    private IAsrEngine? _localEngine;
    private (SttEngineType Engine, string Locale)? _localEngineKey;
    private volatile bool _isDisposed;

    public FileTranscriptionBatchService()
    {
        _wsMonitor.JobTerminalPushed += OnJobTerminalPushed;
    }

    /// <summary>JSON POCO for a persisted on-device batch result.</summary>
    private sealed class LocalBatchResult
    {
        [JsonProperty("engine")]
        public int Engine { get; set; }

        [JsonProperty("sentences")]
        public List<Sentence> Sentences { get; set; } = new();
    }

    public IReadOnlyList<FileTranscriptionJob> Jobs
    {
        get
        {
            lock (_lock)
            {
                // Returns a copy taken under the lock, so callers can enumerate while jobs change.
                return _jobs.ToList();
            }
        }
    }

    public event EventHandler? JobsChanged;

    public event EventHandler<FileTranscriptionJob>? JobChanged;

    public event EventHandler<FileTranscriptionJob>? JobCompleted;

    public async Task<FileTranscriptionEnqueueResult> EnqueueAsync(
        IReadOnlyList<string> filePaths,
        FileTranscriptionOption option)
    {
        if (filePaths is null || filePaths.Count == 0)
        {
            return FileTranscriptionEnqueueResult.Fail("未選擇任何檔案。");
        }

        // Stage + probe off the UI thread: each file is copied into the batch staging folder and its duration read on a pool thread.
        var entries = await Task.Run(async () =>
        {
            var list = new List<FileTranscriptionJob>();
            foreach (var path in filePaths)
            {
                if (string.IsNullOrEmpty(path) || !File.Exists(path))
                {
                    continue;
                }

                // The upper-cased GUID is both the job id and the stem of every staging and upload
                // file name. The orphan cleanup depends on that.
                var id = Guid.NewGuid().ToString().ToUpper();
                var extension = AudioContainerSniffer.ResolveExtension(path);
                var stagingFileName = id + extension; // relative to BatchAudioStagingFolder
                var stagingFullPath = PathHelper.GetBatchAudioStagingPath(stagingFileName);

                try
                {
                    Directory.CreateDirectory(PathHelper.BatchAudioStagingFolder);
                    // overwrite is harmless: the target name comes from a fresh GUID, so it never
                    // belongs to another job.
                    File.Copy(path, stagingFullPath, overwrite: true);
                }
                catch (Exception ex)
                {
                    App.LogException(ex, nameof(EnqueueAsync));
                    // Couldn't stage (locked / out of disk). Keep the entry so the user sees the failure.
                    var failed = new FileTranscriptionJob
                    {
                        Id = id,
                        Name = Path.GetFileName(path),
                        AudioStagingPath = stagingFileName,
                        Locale = option.Locales.FirstOrDefault() ?? "en-US",
                        Option = option,
                        State = FileTranscriptionJobState.Failed,
                        ErrorMessage = "音檔暫存失敗，無法上傳。",
                        FinishedAt = DateTimeOffset.Now,
                    };
                    lock (_lock)
                    {
                        // A job that failed to stage is still listed and persisted, so the user
                        // sees why a file didn't start.
                        _jobs.Insert(0, failed);
                    }
                    list.Add(failed);
                    continue;
                }

                var durationSeconds = await AudioConvertHelper.GetDurationSecondsAsync(stagingFullPath);

                var job = new FileTranscriptionJob
                {
                    Id = id,
                    Name = Path.GetFileName(path),
                    AudioStagingPath = stagingFileName,
                    AudioDurationSeconds = durationSeconds,
                    Locale = option.Locales.FirstOrDefault() ?? "en-US",
                    Option = option,
                    State = option.Engine is SttEngineType.Azure
                        ? FileTranscriptionJobState.Uploading
                        : FileTranscriptionJobState.Queueing,
                };
                lock (_lock)
                {
                    _jobs.Insert(0, job); // prepend: newest first
                }
                list.Add(job);
            }
            return list;
        });

        // Zero means every path was empty or missing. Jobs that failed to stage count as entries,
        // so they don't trigger this message.
        if (entries.Count == 0)
        {
            return FileTranscriptionEnqueueResult.Fail("沒有可處理的有效音檔。");
        }

        // Persist before starting work, so a crash mid-upload still leaves the job on disk for
        // RestoreAndStartAsync.
        Persist();
        JobsChanged?.Invoke(this, EventArgs.Empty);

        // Each job picks its own path (cloud REST or on-device engine).
        // Result sheets surface on completion via JobCompleted.
        foreach (var job in entries)
        {
            // Fire-and-forget. Running twice is harmless: the _processing set and IsEnded turn
            // duplicate calls into no-ops.
            _ = ProcessJobAsync(job.Id);
        }

        return FileTranscriptionEnqueueResult.Ok(entries);
    }

    public void Remove(string jobId)
    {
        FileTranscriptionJob? removed = null;
        lock (_lock)
        {
            var index = _jobs.FindIndex(j => j.Id == jobId);
            if (index >= 0)
            {
                removed = _jobs[index];
                _jobs.RemoveAt(index);
            }
        }

        if (removed is not null)
        {
            // Deleting the staged audio makes the job non-retryable; a later ProcessJobAsync would
            // fail on the missing file.
            _store.DeleteStagingAudio(removed); // reap the staged upload
            Persist();
            JobsChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public void ClearFinished()
    {
        List<FileTranscriptionJob> removed;
        lock (_lock)
        {
            removed = _jobs.Where(j => j.IsEnded).ToList();
            // Uses the same predicate as the snapshot above, inside the same lock, so exactly the
            // reaped jobs are removed.
            _jobs.RemoveAll(j => j.IsEnded);
        }

        if (removed.Count > 0)
        {
            foreach (var job in removed)
            {
                _store.DeleteStagingAudio(job); // reap staged uploads
            }
            Persist();
            JobsChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Reloads jobs from the store, purges those past the retention period, reaps orphaned upload artifacts
    /// and restarts the monitor if jobs are still in progress.
    /// </summary>
    public Task RestoreAndStartAsync()
    {
        if (_isDisposed)
        {
            return Task.CompletedTask;
        }

        var loaded = _store.Load();
        var retention = App.GetService<AppSettings>().BackgroundTaskRetention;
        // Forever maps to 36500 days, about a century, so Purge keeps those jobs. Every other
        // RetentionPeriod value is cast straight to a day count.
        var retentionDays = retention == RetentionPeriod.Forever ? 36500 : (int)retention;
        var purged = _store.Purge(loaded, retentionDays);

        // Local jobs hadn't ticked when the prior instance died — clear the stale LastAttemptAt
        // so the first monitor run picks them up regardless of the 60 s spacing gate.
        foreach (var job in loaded)
        {
            // Only queued local jobs are reset. Cloud jobs keep their LastAttemptAt, so their 60 s
            // retry spacing still holds after a restart.
            if (job.RunsLocally && job.State is FileTranscriptionJobState.Queueing)
            {
                job.LastAttemptAt = null;
            }
        }

        lock (_lock)
        {
            _jobs.Clear();
            _jobs.AddRange(loaded);
        }

        if (purged.Count > 0)
        {
            Persist();
        }

        // Reap upload artifacts whose job no longer exists.
        var stagingFolder = PathHelper.BatchAudioStagingFolder;
        // Case-insensitive because ids are upper-cased GUIDs but the file names come from the file
        // system.
        var aliveJobIds = new HashSet<string>(loaded.Select(j => j.Id), StringComparer.OrdinalIgnoreCase);
        // Runs detached so startup doesn't wait on the folder scan. It works on its own copy of
        // the id set, so later enqueues can't change it mid-scan.
        _ = Task.Run(() => CleanupOrphanUploadArtifacts(stagingFolder, aliveJobIds));

        JobsChanged?.Invoke(this, EventArgs.Empty);
        EnsureMonitor();
        return Task.CompletedTask;
    }

    /// <summary>Deletes any <c>&lt;jobId&gt;.upload*</c> files in the staging folder whose job is no longer alive.</summary>
    private static void CleanupOrphanUploadArtifacts(string stagingFolder, HashSet<string> aliveJobIds)
    {
        try
        {
            if (!Directory.Exists(stagingFolder))
            {
                return;
            }

            foreach (var file in Directory.EnumerateFiles(stagingFolder))
            {
                var name = Path.GetFileName(file);
                var matchedSuffix = UploadArtifactSuffixes.FirstOrDefault(s =>
                    name.EndsWith(s, StringComparison.OrdinalIgnoreCase));
                if (matchedSuffix is null)
                {
                    continue; // not an upload artifact
                }

                // Strips the matched suffix to recover the job id, e.g. "ABC.upload.partial.wav"
                // gives "ABC". No suffix in the list ends with another one, so the first match is
                // the only match.
                var keyStem = name[..^matchedSuffix.Length];
                if (!aliveJobIds.Contains(keyStem))
                {
                    try
                    {
                        File.Delete(file);
                    }
                    catch (Exception ex)
                    {
                        App.LogException(ex, nameof(CleanupOrphanUploadArtifacts));
                    }
                }
            }
        }
        catch (Exception ex)
        {
            App.LogException(ex, nameof(CleanupOrphanUploadArtifacts));
        }
    }

    public int PurgeNow(int days)
    {
        List<FileTranscriptionJob> purged;
        lock (_lock)
        {
            // Purge receives the live list, so it runs under the lock; Persist and the event run
            // after it is released.
            purged = _store.Purge(_jobs, days);
        }

        if (purged.Count > 0)
        {
            Persist();
            JobsChanged?.Invoke(this, EventArgs.Empty);
        }

        return purged.Count;
    }

    public bool HasResult(string jobId)
    {
        lock (_lock)
        {
            var job = _jobs.FirstOrDefault(j => j.Id == jobId);
            return !string.IsNullOrEmpty(job?.ResultJson);
        }
    }

    /// <summary>
    /// Writes a completed job's stored result to the shared library as a new entry with a fresh UUID.
    /// No-op if a transcript carrying the job's UUID still exists.
    /// </summary>
    public async Task RecreateTranscriptAsync(string jobId)
    {
        if (_isDisposed)
        {
            return;
        }

        FileTranscriptionJob? job;
        lock (_lock)
        {
            job = _jobs.FirstOrDefault(j => j.Id == jobId);
            // Only Completed jobs qualify, since only FinalizeCompletedJobAsync stores ResultJson.
            if (job is null || job.State is not FileTranscriptionJobState.Completed)
            {
                return;
            }
            if (_recreating.Contains(jobId))
            {
                return; // a recreate for this job is already in flight
            }
            // The flag is cleared in the finally below, so every early return frees the job for a
            // later recreate.
            _recreating.Add(jobId);
        }

        try
        {
            var library = App.TryGetService<LibraryService>();
            // Recreate is only for a deleted result: skip if the card still exists.
            if (!string.IsNullOrEmpty(job.TranscriptUuid)
                && library?.SharedLibrary?.Transcripts?.Any(t => t.Uuid == job.TranscriptUuid) == true)
            {
                return;
            }

            var resultJson = job.ResultJson;
            if (string.IsNullOrEmpty(resultJson))
            {
                return; // Nothing to recreate from.
            }

            Transcript transcript;
            try
            {
                transcript = await BuildAndSaveTranscriptAsync(job, resultJson);
            }
            catch (Exception ex)
            {
                App.LogException(ex, nameof(RecreateTranscriptAsync));
                return;
            }

            // Persist picks up the new TranscriptUuid, so a second recreate sees the new card and
            // stops.
            Persist();
            JobChanged?.Invoke(this, job);
            JobCompleted?.Invoke(this, job);

            // 不重做逐字稿轉換：recreate 還原的是已存在的那份完整結果，這裡只補回摘要與標題。
            var autoTitleSummaryService = App.TryGetService<IAutoTitleSummaryService>();
            if (autoTitleSummaryService is not null)
            {
                var titleWanted = App.TryGetService<AppSettings>()?.RecordNamingMethod == RecordNamingMethod.AI;
                // Not awaited: title and summary run in the background under the user-context
                // token.
                autoTitleSummaryService.GenerateTitleAndSummaryAsync(transcript, titleWanted, App.UserContextCancellationToken);
            }
        }
        finally
        {
            lock (_lock)
            {
                _recreating.Remove(jobId);
            }
        }
    }

    // MARK: - Upload & poll core

    /// <summary>Takes one job through the upload step (cloud) or hands it to the on-device runner.</summary>
    private async Task ProcessJobAsync(string jobId)
    {
        if (_isDisposed)
        {
            return;
        }

        FileTranscriptionJob? job;
        lock (_lock)
        {
            job = _jobs.FirstOrDefault(j => j.Id == jobId);
            if (job is null || job.IsEnded)
            {
                return; // removed or already handled
            }
            // _processing makes submission single-flight per job. The enqueue call and the monitor
            // tick can both reach here.
            if (!_processing.Add(jobId))
            {
                return; // another submit is already in flight for this job
            }
        }

        // Upload artifacts are keyed by jobId, so deleting all known variants in the finally block is collision-free.
        var convertedAac = PathHelper.GetBatchAudioStagingPath($"{jobId}.upload.aac");
        var convertedWav = PathHelper.GetBatchAudioStagingPath($"{jobId}.upload.wav");
        var uploadArtifacts = UploadArtifactSuffixes
            .Select(suffix => PathHelper.GetBatchAudioStagingPath(jobId + suffix))
            .ToArray();

        try
        {
            // Checked before the local and cloud paths split, so both fail the same way on missing
            // audio.
            if (string.IsNullOrEmpty(job.AudioStagingPath) || !File.Exists(job.AudioStagingFullPath))
            {
                Fail(job, "音檔已不存在，無法重試。");
                return;
            }

            // On-device branch: dispatch to the local runner; bypass the cloud submit + AAC-convert pipeline below.
            if (job.RunsLocally)
            {
                await ProcessLocalJobCoreAsync(job, convertedWav);
                return;
            }

            lock (_lock)
            {
                // Stamped before conversion, so the monitor's 60 s spacing counts from the start
                // of this attempt.
                job.LastAttemptAt = DateTimeOffset.Now;
            }

            // Reuse an existing converted AAC if present; otherwise convert now.
            var uploadPath = ResolveExistingUploadArtifact(convertedAac);
            if (uploadPath is null)
            {
                SetState(job, FileTranscriptionJobState.Converting);
                if (await AudioConvertHelper.ConvertToMonoAacAsync(job.AudioStagingFullPath, convertedAac))
                {
                    uploadPath = convertedAac;
                }
                else if (await AudioConvertHelper.ConvertToMono16kWavAsync(job.AudioStagingFullPath, convertedWav))
                {
                    uploadPath = convertedWav;
                }
                else
                {
                    // Falls back to the original staged audio when both conversions fail; the
                    // upload still goes ahead.
                    uploadPath = job.AudioStagingFullPath; // pass audio through unchanged
                }
            }

            SetState(job, FileTranscriptionJobState.Uploading);
            var options = BuildUploadOptions(job.Option);
            var result = await TranscriptionBatchApiService.UploadAsync(uploadPath, options);

            if (result.IsSuccess)
            {
                lock (_lock)
                {
                    job.JobId = result.JobId;
                    job.State = FileTranscriptionJobState.Processing;
                    // RetryCount resets on success, so the retry budget applies to consecutive
                    // failures only.
                    job.RetryCount = 0;
                    job.ErrorMessage = null;
                }
                Persist();
                JobChanged?.Invoke(this, job);
                EnsureMonitor();
                return;
            }

            // Hard non-transient rejection: retrying the same audio won't change the outcome, so fail immediately.
            if (result.ErrorKind == TranscriptionErrorKind.Rejected)
            {
                // For the quota errno the server message is kept, with a fixed fallback. Other
                // rejections use the server message, which may be null.
                var rejectedMessage = result.ErrorResponse?.Errno == QuotaExhaustedErrno
                    ? (result.ErrorResponse?.Msg ?? "轉錄額度已用盡。")
                    : result.ErrorResponse?.Msg;
                Fail(job, rejectedMessage);
                return;
            }

            // Transient — retry, bounded by MaxSendAttempts, then fail.
            RequeueOrFail(job, result.ErrorResponse?.Msg);
        }
        catch (Exception ex)
        {
            App.LogException(ex, nameof(ProcessJobAsync));
            // An exception uses up a retry just like a failed upload.
            RequeueOrFail(job, ex.Message);
        }
        finally
        {
            // Runs on every exit, including the local branch. The local runner's converted WAV is
            // one of these artifacts.
            DeleteUploadArtifacts(uploadArtifacts);
            lock (_lock)
            {
                _processing.Remove(jobId);
            }
        }
    }

    /// <summary>Runs a queued local job: single-flight gate, Converting/Processing/Completed/Failed transitions, cooperative cancel.</summary>
    private async Task ProcessLocalJobCoreAsync(FileTranscriptionJob job, string convertedWav)
    {
        // One local run at a time. Waiting jobs block here while their own state stays unchanged.
        await _localRunGate.WaitAsync();
        CancellationTokenSource? runCts = null;
        var engineAcquired = false;
        var transcriptionFinished = false;
        try
        {
            lock (_lock)
            {
                // The job may have been removed or ended while waiting for the gate.
                if (_isDisposed || job.IsEnded || !_jobs.Contains(job))
                {
                    return;
                }
                job.LastAttemptAt = DateTimeOffset.Now;
                runCts = new CancellationTokenSource();
                // Published under the lock so Dispose can cancel the running job.
                _localJobCts = runCts;
            }
            var runToken = runCts.Token;

            SetState(job, FileTranscriptionJobState.Converting);
            if (!await AudioConvertHelper.ConvertToMono16kWavAsync(job.AudioStagingFullPath, convertedWav))
            {
                Fail(job, "Failed to convert audio for on-device transcription.");
                return;
            }
            // The conversion takes no token, so cancellation is checked right after it.
            runToken.ThrowIfCancellationRequested();

            SetState(job, FileTranscriptionJobState.Processing);

            IAsrEngine engine;
            try
            {
                engine = await GetOrCreateLocalEngineAsync(job, runToken);
            }
            catch (OperationCanceledException)
            {
                // Rethrown so the outer handler leaves the job's state untouched.
                throw; // Outer catch handles as quiet cancel
            }
            catch (Exception ex)
            {
                Fail(job, ex.Message);
                return;
            }

            var sentences = new List<Sentence>();
            // Only zh-TW gets simplified-to-traditional conversion. One converter is reused for
            // every segment in the run.
            var opencc = job.Locale.Equals("zh-TW", StringComparison.OrdinalIgnoreCase)
                ? new Opencc("s2t", false)
                : null;
            // Set only after the engine exists. A failed engine creation therefore never disposes
            // an engine it didn't get.
            engineAcquired = true;

            await foreach (var result in WavTranscriber.TranscribeAsync(
                convertedWav, engine, runToken))
            {
                // Partial results are ignored; only final segments become sentences.
                if (result.IsFinal)
                {
                    var text = PostProcessLocalText(result.Text, job.Locale, opencc);
                    if (!string.IsNullOrWhiteSpace(text))
                    {
                        sentences.Add(new Sentence(
                            text,
                            string.Empty,
                            result.Start.Ticks,
                            (result.End - result.Start).Ticks,
                            null,
                            job.Locale));
                    }
                }
            }
            transcriptionFinished = true;

            // A cancelled run must not save partial sentences.
            runToken.ThrowIfCancellationRequested();
            if (_isDisposed)
            {
                return; // Service was disposed during the run; skip finalize.
            }

            // This matches the "sentences" shape that ParseSentences reads first.
            var resultJson = Newtonsoft.Json.JsonConvert.SerializeObject(new LocalBatchResult
            {
                Engine = (int)job.Option.Engine,
                Sentences = sentences,
            });
            await FinalizeCompletedJobAsync(job, resultJson);
        }
        catch (OperationCanceledException)
        {
            // Cancelled — don't override the job's state with a second Fail().
        }
        catch (Exception ex)
        {
            App.LogException(ex, nameof(ProcessLocalJobCoreAsync));
            Fail(job, ex.Message);
        }
        finally
        {
            lock (_lock)
            {
                // Cleared only if it is still this run's source, so a newer run's token survives.
                if (ReferenceEquals(_localJobCts, runCts))
                {
                    _localJobCts = null;
                }
            }
            runCts?.Dispose();
            // An interrupted transcription leaves the engine in an unknown state — drop it; otherwise keep it while more local jobs wait.
            if (engineAcquired && !transcriptionFinished)
            {
                DisposeLocalEngine();
            }
            else
            {
                ReleaseLocalEngineIfDrained(job);
            }
            // Released last, so the next local job sees the final engine state.
            _localRunGate.Release();
        }
    }

    private async Task<IAsrEngine> GetOrCreateLocalEngineAsync(FileTranscriptionJob job, CancellationToken ct)
    {
        // Not locked: callers hold _localRunGate. Reuse needs the same engine type and the same
        // locale, ignoring case.
        var existingEngine = _localEngine;
        if (existingEngine is not null
            && _localEngineKey is { } key
            && key.Engine == job.Option.Engine
            && string.Equals(key.Locale, job.Locale, StringComparison.OrdinalIgnoreCase))
        {
            return existingEngine;
        }

        // Replaces an engine built for another engine type or locale before creating the new one.
        DisposeLocalEngine();
        var engine = await App.GetService<LocalAsrEngineProvider>()
            .CreateBatchEngineAsync(job.Option.Engine, job.Locale, ct);
        _localEngine = engine;
        _localEngineKey = (job.Option.Engine, job.Locale);
        return engine;
    }

    /// <summary>Drops the cached engine once no other local job still wants it (or the service is disposed).</summary>
    private void ReleaseLocalEngineIfDrained(FileTranscriptionJob current)
    {
        bool stillNeeded;
        lock (_lock)
        {
            // The current job is excluded because it has not been marked ended yet on the success
            // or cancel paths.
            stillNeeded = !_isDisposed
                && _jobs.Any(j => j.RunsLocally && !j.IsEnded && !ReferenceEquals(j, current));
        }
        if (!stillNeeded)
        {
            DisposeLocalEngine();
        }
    }

    private void DisposeLocalEngine()
    {
        if (_localEngine is null)
        {
            return;
        }

        try
        {
            _localEngine.Dispose();
        }
        catch (Exception ex)
        {
            App.LogException(ex, nameof(DisposeLocalEngine));
        }
        // Cleared even if Dispose threw, so a broken engine is never reused.
        _localEngine = null;
        _localEngineKey = null;
    }

    private static string PostProcessLocalText(string text, string locale, Opencc? opencc)
    {
        // CJK locales don't separate words with spaces; strip them for these three locales.
        if (locale is "zh-TW" or "zh-CN" or "ja-JP")
        {
            // Runs before OpenCC, so the spaces removed are the engine's own, e.g. "你 好" becomes
            // "你好".
            text = text.Replace(" ", string.Empty);
        }

        if (opencc is not null)
        {
            text = opencc.Convert(text);
        }
        return text.Trim();
    }

    /// <summary>Charges the attempt; past the budget fails, otherwise re-queues for the next poll.</summary>
    private void RequeueOrFail(FileTranscriptionJob job, string? detail)
    {
        bool exhausted;
        lock (_lock)
        {
            // Counts attempts and stamps the time, which also sets the next retry spacing.
            job.RetryCount += 1;
            job.LastAttemptAt = DateTimeOffset.Now;
            // With MaxSendAttempts = 10, the tenth consecutive failure fails the job instead of
            // requeueing it.
            exhausted = job.RetryCount >= MaxSendAttempts;
        }

        if (exhausted)
        {
            var message = $"上傳連續失敗 {MaxSendAttempts} 次，已停止重試。";
            if (!string.IsNullOrWhiteSpace(detail))
            {
                message += "（" + detail + "）";
            }
            Fail(job, message);
            return;
        }

        lock (_lock)
        {
            // Back to Queueing. The monitor resubmits once IsDueForAttempt allows, 60 s after
            // LastAttemptAt.
            job.State = FileTranscriptionJobState.Queueing;
        }
        Persist();
        JobChanged?.Invoke(this, job);
        EnsureMonitor(); // make sure the monitor is running to retry
    }

    private static string? ResolveExistingUploadArtifact(string convertedAac)
    {
        // Only a previously converted AAC is reused.
        if (!File.Exists(convertedAac))
        {
            return null;
        }

        return convertedAac;
    }

    private static void DeleteUploadArtifacts(IEnumerable<string> paths)
    {
        foreach (var path in paths)
        {
            try
            {
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
            catch (Exception ex)
            {
                App.LogException(ex, nameof(DeleteUploadArtifacts));
            }
        }
    }

    // MARK: - Result fetch & persist

    /// <summary>Fetches a job's result and applies it; a no-op if the service was disposed.</summary>
    private async Task FetchAndApplyResultAsync(FileTranscriptionJob job)
    {
        if (string.IsNullOrEmpty(job.JobId))
        {
            return;
        }

        if (_isDisposed)
        {
            return;
        }

        lock (_lock)
        {
            // Single-flight per job, because the push hook and the poll loop can both fetch the
            // same result.
            if (!_fetching.Add(job.Id))
            {
                return; // a fetch for this job is already in flight
            }
        }

        try
        {
            var fetch = await TranscriptionBatchApiService.GetResultAsync(job.JobId);
            switch (fetch.Status)
            {
                case TranscriptionResultStatus.Pending:
                case TranscriptionResultStatus.TransientError:
                    // A transient error leaves the job in Processing for the next poll. It doesn't
                    // count toward RetryCount.
                    return; // Keep the job tracked; try again next poll.
                case TranscriptionResultStatus.Failed:
                    Fail(job, fetch.ErrorResponse?.Msg);
                    return;
                case TranscriptionResultStatus.Completed:
                    // Guards against finalizing twice when a push fetch and a poll fetch both see
                    // Completed.
                    if (job.State != FileTranscriptionJobState.Processing)
                    {
                        return; // Job is no longer waiting on this result.
                    }
                    if (_isDisposed)
                    {
                        return; // Disposed mid-fetch.
                    }
                    var resultJson = fetch.ResultJson;
                    if (string.IsNullOrEmpty(resultJson))
                    {
                        Fail(job, "轉錄完成但未取得結果內容。");
                        return;
                    }
                    await FinalizeCompletedJobAsync(job, resultJson);
                    break;
            }
        }
        finally
        {
            lock (_lock)
            {
                _fetching.Remove(job.Id);
            }
        }
    }

    /// <summary>Shared terminal path for cloud fetches and local batch runs: saving state → library transcript → Completed → result-sheet event.</summary>
    private async Task FinalizeCompletedJobAsync(FileTranscriptionJob job, string resultJson)
    {
        // Saving is persisted first, so the UI shows progress while the library write runs.
        SetState(job, FileTranscriptionJobState.Saving);
        Transcript transcript;
        try
        {
            transcript = await BuildAndSaveTranscriptAsync(job, resultJson);
        }
        catch (Exception ex)
        {
            App.LogException(ex, nameof(FinalizeCompletedJobAsync));
            Fail(job, ex.Message);
            return;
        }

        lock (_lock)
        {
            job.State = FileTranscriptionJobState.Completed;
            job.FinishedAt = DateTimeOffset.Now;
            // ResultJson is stored only after the library save succeeds. That is what
            // RecreateTranscriptAsync and HasResult depend on.
            job.ResultJson = resultJson;
        }
        Persist();
        JobChanged?.Invoke(this, job);
        JobCompleted?.Invoke(this, job); // view shows the result sheet

        var exportCoordinator = App.TryGetService<IAutoExportCoordinator>();
        if (exportCoordinator is not null)
        {
            // Export is awaited before title and summary generation starts.
            await exportCoordinator.BeginExportAsync(transcript);
        }

        var autoTitleSummaryService = App.TryGetService<IAutoTitleSummaryService>();
        if (autoTitleSummaryService is not null)
        {
            // 標題只在「記錄命名方式」為自動生成時產生；摘要一律產生。
            var titleWanted = App.TryGetService<AppSettings>()?.RecordNamingMethod == RecordNamingMethod.AI;
            autoTitleSummaryService.GenerateTitleAndSummaryAsync(transcript, titleWanted, App.UserContextCancellationToken);
        }
        else
        {
            // With no summary service, the export is told a summary won't arrive.
            exportCoordinator?.NoteSummaryUnavailable(transcript.Uuid);
        }
    }

    /// <summary>Converts a batch result into a transcript, saves it to the shared library, and returns it.</summary>
    private async Task<Transcript> BuildAndSaveTranscriptAsync(FileTranscriptionJob job, string resultJson)
    {
        var library = App.GetService<LibraryService>();
        if (library is null)
        {
            throw new InvalidOperationException("LibraryService 不可用，無法寫入逐字稿。");
        }

        // The job's own Locale wins. The first option locale and then "en-US" are fallbacks.
        var primaryLocale = !string.IsNullOrEmpty(job.Locale) ? job.Locale : job.Option.Locales.FirstOrDefault() ?? "en-US";
        var sentences = ParseSentences(resultJson, primaryLocale);

        // 先做簡轉繁，再套用模糊替換。
        ApplySimplifiedToTraditional(sentences, primaryLocale);
        ApplyFuzzyWordCorrection(sentences, job.Option, primaryLocale);

        // Every save makes a new UUID, so a recreated card never clashes with the deleted one.
        var uuid = Generic.CreateUUID();

        var transcript = new Transcript
        {
            Uuid = uuid,
            Title = Path.GetFileNameWithoutExtension(job.Name),
            CreatedAt = job.CreatedAt.LocalDateTime,
            ModifiedAt = DateTime.Now,
            IdentifySpeaker = job.Option.EnableSpeakerDiarization,
            ContentType = job.Option.ContentType,
            SpokenLocale1 = primaryLocale,
        };
        if (job.Option.Locales.Length > 1)
        {
            transcript.SpokenLocale2 = job.Option.Locales[1];
        }

        foreach (var sentence in sentences)
        {
            transcript.DetailData.Sentences.Add(sentence);
        }

        try
        {
            // The library audio keeps the staging extension, which came from sniffing the
            // container at enqueue.
            var extension = Path.GetExtension(job.AudioStagingPath);
            var audioFileName = uuid + extension;
            Directory.CreateDirectory(PathHelper.MyAudioDataOutputFolder);
            // Copy rather than move so the staged file stays with the job.
            File.Copy(job.AudioStagingFullPath, PathHelper.GetAudioFilePath(audioFileName), overwrite: true);
            transcript.Audio = audioFileName;
        }
        catch (Exception ex)
        {
            // A failed audio copy is logged only; the transcript is still saved without Audio.
            App.LogException(ex, nameof(BuildAndSaveTranscriptAsync));
        }

        // 不在主執行緒時，排回主視窗的 DispatcherQueue 再寫入資料庫；排入失敗則直接呼叫。
        var dispatcher = App.MainWindow?.DispatcherQueue;
        if (dispatcher is not null && !dispatcher.HasThreadAccess)
        {
            // The TaskCompletionSource carries the result and any exception from the dispatcher
            // callback back to this awaiting caller.
            var added = new TaskCompletionSource();
            if (dispatcher.TryEnqueue(async () =>
            {
                try
                {
                    await library.AddTranscriptToLibraryAsync(transcript);
                    added.TrySetResult();
                }
                catch (Exception ex)
                {
                    added.TrySetException(ex);
                }
            }))
            {
                await added.Task;
            }
            else
            {
                await library.AddTranscriptToLibraryAsync(transcript);
            }
        }
        else
        {
            await library.AddTranscriptToLibraryAsync(transcript);
        }
        // Set only after the add succeeds, so a failed save never points to a missing card.
        job.TranscriptUuid = uuid;
        return transcript;
    }

    private static void ApplySimplifiedToTraditional(List<Sentence> sentences, string primaryLocale)
    {
        Opencc? opencc = null;
        foreach (var sentence in sentences)
        {
            // Each sentence's own locale decides, so mixed-language results convert only their
            // zh-TW parts.
            var locale = string.IsNullOrEmpty(sentence.TextLocale) ? primaryLocale : sentence.TextLocale;
            if (!locale.Equals("zh-TW", StringComparison.OrdinalIgnoreCase))
            {
                continue;
            }

            // Created lazily: results with no zh-TW sentences never build a converter.
            opencc ??= new Opencc("s2t", false);
            sentence.Text = opencc.Convert(sentence.Text);
        }
    }

    private static void ApplyFuzzyWordCorrection(List<Sentence> sentences, FileTranscriptionOption option, string primaryLocale)
    {
        // Skip silently if the word-set service is absent;
        // one TextReplacerHelper per language so JA/ZH/EN words don't collide.
        try
        {
            var wordSetService = App.TryGetService<IWordSetService>();
            if (wordSetService is null)
            {
                return;
            }

            // A null WordSetId is looked up as an empty id.
            var wordSet = wordSetService.GetWordSet(option.WordSetId ?? string.Empty);
            if (App.GetService<RuntimeSettings>().EnableInternalWordSet)
            {
                // Merge the plan's internal word set into the selected one.
                var planEngine = App.GetService<PelbenorPlanEngine>();
                var internalWordSet = planEngine.IsIxdeniaPlan()
                    ? wordSetService.IxdeniaWordSet
                    : planEngine.IsCysanixPlan() ? wordSetService.CysanixWordSet : null;
                if (internalWordSet is not null)
                {
                    // A selected set merges the internal set in; without one, the internal set is
                    // used alone.
                    wordSet = wordSet is not null ? wordSet.Merge(internalWordSet) : internalWordSet;
                }
            }
            if (wordSet is null)
            {
                return;
            }

            var replacers = new Dictionary<string, TextReplacerHelper>();
            foreach (var s in sentences)
            {
                var locale = string.IsNullOrEmpty(s.TextLocale) ? primaryLocale : s.TextLocale;
                // One replacer per locale, built once and reused for later sentences in that
                // locale.
                if (!replacers.TryGetValue(locale, out var replacer))
                {
                    replacer = new TextReplacerHelper(
                        wordSet.GetFuzzyWords(locale)
                            .Select(f => Tuple.Create(f.Original, f.Correction, f.CaseSensitive))
                            .ToList());
                    replacers[locale] = replacer;
                }
                s.Text = replacer.Replace(s.Text).replacedText;
            }
        }
        catch (Exception ex)
        {
            // Correction failures are logged and don't block the save. Sentences replaced before
            // the failure stay changed.
            App.LogException(ex, nameof(ApplyFuzzyWordCorrection));
        }
    }

    private static List<Sentence> ParseSentences(string resultJson, string primaryLocale)
    {
        var sentences = new List<Sentence>();
        using var doc = System.Text.Json.JsonDocument.Parse(resultJson);
        var root = doc.RootElement;

        // A "sentences" array marks a local result serialized by this class. It is read back with
        // Newtonsoft to match how it was written.
        if (root.TryGetProperty("sentences", out var native) && native.ValueKind == System.Text.Json.JsonValueKind.Array)
        {
            var d = JsonConvert.DeserializeObject<LocalBatchResult>(resultJson);
            // Sorted by offset like the cloud path, so both produce time-ordered sentences.
            return d?.Sentences.OrderBy(s => s.OffsetInTicks).ToList() ?? sentences;
        }

        if (!root.TryGetProperty("recognizedPhrases", out var phrases)
            || phrases.ValueKind != System.Text.Json.JsonValueKind.Array)
        {
            return sentences;
        }

        foreach (var phrase in phrases.EnumerateArray())
        {
            // Only channel 0 is used.
            if ((TryGetInt(phrase, "channel") ?? 0) != 0)
            {
                continue;
            }

            // Transcript text lives at nBest[0].display.
            string? display = null;
            if (phrase.TryGetProperty("nBest", out var nBest)
                && nBest.ValueKind == System.Text.Json.JsonValueKind.Array
                && nBest.GetArrayLength() > 0
                && nBest[0].TryGetProperty("display", out var d)
                && d.ValueKind == System.Text.Json.JsonValueKind.String)
            {
                display = d.GetString();
            }

            if (string.IsNullOrWhiteSpace(display))
            {
                continue;
            }

            var speakerRaw = TryGetInt(phrase, "speaker");
            // A missing speaker gives an empty label, not "Speaker 0".
            var speaker = speakerRaw.HasValue ? $"Speaker {speakerRaw.Value}" : string.Empty;

            // Prefer the integer tick properties, fall back to the ISO 8601 `offset`/`duration`, then 0.
            var tsTicks = GetTicks(phrase, "offsetInTicks", "offset");
            var durTicks = GetTicks(phrase, "durationInTicks", "duration");

            var locale = TryGetString(phrase, "locale") ?? primaryLocale;
            sentences.Add(new Sentence(display, speaker, tsTicks, durTicks, null, locale));
        }

        return sentences.OrderBy(s => s.OffsetInTicks).ToList();
    }

    /// <summary>
    /// Reads a tick value off a JSON element: prefers the integer property, then falls back to parsing
    /// the sibling ISO 8601 property via `XmlConvert.ToTimeSpan`.
    /// </summary>
    private static long GetTicks(System.Text.Json.JsonElement phrase, string ticksName, string isoName)
    {
        if (phrase.TryGetProperty(ticksName, out var ticksEl))
        {
            if (ticksEl.ValueKind == System.Text.Json.JsonValueKind.Number && ticksEl.TryGetInt64(out var n))
            {
                return n;
            }
            if (ticksEl.ValueKind == System.Text.Json.JsonValueKind.String && long.TryParse(ticksEl.GetString(), out var s))
            {
                return s;
            }
        }

        if (phrase.TryGetProperty(isoName, out var iso) && iso.ValueKind == System.Text.Json.JsonValueKind.String)
        {
            var raw = iso.GetString();
            if (!string.IsNullOrEmpty(raw))
            {
                try
                {
                    // e.g. "PT1.5S" gives 15,000,000 ticks. A malformed value yields 0 instead of
                    // throwing.
                    return XmlConvert.ToTimeSpan(raw).Ticks;
                }
                catch (FormatException)
                {
                    return 0;
                }
            }
        }

        return 0;
    }

    private static int? TryGetInt(System.Text.Json.JsonElement element, string name)
    {
        if (!element.TryGetProperty(name, out var v))
        {
            return null;
        }
        if (v.ValueKind == System.Text.Json.JsonValueKind.Number && v.TryGetInt32(out var i))
        {
            return i;
        }
        if (v.ValueKind == System.Text.Json.JsonValueKind.String && int.TryParse(v.GetString(), out var s))
        {
            return s;
        }
        return null;
    }

    private static string? TryGetString(System.Text.Json.JsonElement element, string name)
        => element.TryGetProperty(name, out var v) && v.ValueKind == System.Text.Json.JsonValueKind.String
            ? v.GetString()
            : null;

    // MARK: - Options

    private static TranscriptionUploadOptions BuildUploadOptions(FileTranscriptionOption option)
    {
        var primaryLocale = option.Locales.FirstOrDefault() ?? "en-US";
        // Several locales switch to continuous language identification, with every locale sent as
        // a comma-joined candidate list.
        var multi = option.Locales.Length > 1;
        return new TranscriptionUploadOptions
        {
            Locale = primaryLocale,
            LanguageIdentificationMode = multi ? "Continuous" : "Single",
            CandidateLocales = multi && option.Locales.Length > 0 ? string.Join(",", option.Locales) : null,
            DiarizationEnabled = option.EnableSpeakerDiarization,
            MinSpeakerCount = option.MinSpeakerCount,
            MaxSpeakerCount = option.MaxSpeakerCount,
            ProfanityFilterMode = option.EnableProfanityFilter ? "Masked" : null,
            WordLevelTimestampsEnabled = option.WordLevelTimestampsEnabled,
        };
    }

    // MARK: - State & infrastructure

    private void SetState(FileTranscriptionJob job, FileTranscriptionJobState state)
    {
        lock (_lock)
        {
            job.State = state;
        }
        Persist();
        JobChanged?.Invoke(this, job);
    }

    private void Fail(FileTranscriptionJob job, string? message)
    {
        lock (_lock)
        {
            job.State = FileTranscriptionJobState.Failed;
            job.ErrorMessage = message;
            job.FinishedAt = DateTimeOffset.Now;
        }
        Persist();
        JobChanged?.Invoke(this, job);
    }

    /// <summary>Starts the monitor loop when jobs are in progress; no-op after Dispose.</summary>
    private void EnsureMonitor()
    {
        CancellationToken ct = default;
        var needStart = false;
        lock (_lock)
        {
            if (_isDisposed)
            {
                return;
            }
            // The monitor runs only while some job is in progress. Otherwise EnsureMonitor returns
            // without starting it.
            var hasJobsInProgress = _jobs.Any(j => j.IsInProgress);
            if (!hasJobsInProgress)
            {
                return;
            }
            if (_monitorCts is null)
            {
                _monitorCts = new CancellationTokenSource();
                ct = _monitorCts.Token;
                needStart = true;
            }
            // Keep the result-push connection alive while ≥1 job is in progress;
            // the monitor loop releases it when it winds down.
            _wsMonitor.RequestConnection(this);
        }
        if (needStart)
        {
            _ = MonitorLoopAsync(ct);
        }
    }

    // MARK: - Monitor poll loop

    /// <summary>Push hook — fetch the terminal result out-of-band; polling remains the safety net.</summary>
    private void OnJobTerminalPushed(object? sender, string serverJobId)
    {
        if (_isDisposed)
        {
            return;
        }

        FileTranscriptionJob? job;
        lock (_lock)
        {
            // Only Processing jobs match, so pushes for finished or unknown server jobs are
            // ignored.
            job = _jobs.FirstOrDefault(j =>
                j.State == FileTranscriptionJobState.Processing
                && j.JobId == serverJobId);
        }
        if (job is not null)
        {
            _ = FetchAndApplyResultAsync(job); // fire-and-forget; idempotent via _fetching
        }
    }

    /// <summary>Wakes each ~10 s, resubmits due Queueing jobs, fetches Processing results, stops when idle.</summary>
    private async Task MonitorLoopAsync(CancellationToken ct)
    {
        try
        {
            while (!ct.IsCancellationRequested)
            {
                var now = DateTimeOffset.Now;

                List<FileTranscriptionJob> sendDue;
                List<FileTranscriptionJob> resultDue;
                lock (_lock)
                {
                    // Jobs already submitting are skipped, so a slow upload isn't started twice.
                    sendDue = _jobs
                        .Where(j => j.State == FileTranscriptionJobState.Queueing
                                    && !_processing.Contains(j.Id)
                                    && IsDueForAttempt(j, now))
                        .ToList();
                    resultDue = _jobs.Where(j => j.State == FileTranscriptionJobState.Processing
                                                 && !string.IsNullOrEmpty(j.JobId)).ToList();

                    if (!_jobs.Any(j => j.IsInProgress))
                    {
                        // Cleared under the same lock that EnsureMonitor checks, so a new enqueue
                        // either sees the loop still running or starts a new one.
                        _monitorCts = null;
                        _wsMonitor.ReleaseConnection(this); // balances the RequestConnection in EnsureMonitor
                        return; // Idle — stop; EnsureMonitor() restarts on the next enqueue / change.
                    }
                }

                foreach (var job in sendDue)
                {
                    if (ct.IsCancellationRequested)
                    {
                        break;
                    }
                    // Not awaited, so a slow upload doesn't delay result polling in this tick.
                    _ = ProcessJobAsync(job.Id); // detached submit
                }

                foreach (var job in resultDue)
                {
                    if (ct.IsCancellationRequested)
                    {
                        break;
                    }
                    // Awaited one by one, so each tick fetches results in sequence.
                    await FetchAndApplyResultAsync(job);
                }

                // Re-check termination: work set may have drained during awaits.
                lock (_lock)
                {
                    if (!_jobs.Any(j => j.IsInProgress))
                    {
                        _monitorCts = null;
                        _wsMonitor.ReleaseConnection(this); // balances the RequestConnection in EnsureMonitor
                        return;
                    }
                }

                // A 10 s tick against a 60 s spacing means a requeued job is resent about 60 to 70
                // s after its last attempt.
                await Task.Delay(TimeSpan.FromSeconds(PollIntervalSeconds), ct);
            }
        }
        catch (OperationCanceledException)
        {
            // Expected on cancellation / dispose.
        }
        catch (Exception ex)
        {
            App.LogException(ex, nameof(MonitorLoopAsync));
        }
        finally
        {
            lock (_lock)
            {
                _monitorCts = null;
            }
            // Defensive: release on every exit path.
            _wsMonitor.ReleaseConnection(this);
        }
    }

    /// <summary>A queued job is due for (re)submission if it has never been attempted, or the spacing interval has elapsed since the last attempt.</summary>
    private static bool IsDueForAttempt(FileTranscriptionJob job, DateTimeOffset now)
    {
        if (job.LastAttemptAt is not DateTimeOffset last)
        {
            return true;
        }

        // A LastAttemptAt in the future (e.g. clock change) would never pass the spacing check; treat it as due.
        if (now < last)
        {
            // Treated as due, so a backward clock change can't strand a job.
            return true;
        }

        return now - last >= TimeSpan.FromSeconds(RetrySpacingSeconds);
    }

    // MARK: - Persistence

    private void Persist()
    {
        List<FileTranscriptionJob> snapshot;
        lock (_lock)
        {
            snapshot = _jobs.ToList();
        }
        // Saved outside the lock from a snapshot, so file I/O never blocks other callers of _lock.
        _store.Save(snapshot);
    }

    public void Dispose()
    {
        CancellationTokenSource? toCancel;
        CancellationTokenSource? localRunToCancel;
        lock (_lock)
        {
            // Set under the lock, so EnsureMonitor can't start a new loop after this point.
            _isDisposed = true;
            toCancel = _monitorCts;
            _monitorCts = null;
            localRunToCancel = _localJobCts; // a running local job observes the cancel and ends inside _localRunGate
        }
        toCancel?.Cancel();
        toCancel?.Dispose();
        try
        {
            // The runner may already have disposed this source; ObjectDisposedException means that
            // run is over.
            localRunToCancel?.Cancel();
        }
        catch (ObjectDisposedException)
        {
            // The runner's finally already disposed it.
        }

        // If a local run holds the gate, its own finally disposes the engine.
        if (_localRunGate.Wait(0))
        {
            try { DisposeLocalEngine(); }
            finally { _localRunGate.Release(); }
        }

        _wsMonitor.JobTerminalPushed -= OnJobTerminalPushed;
        // Release is also called here in case no monitor loop ran to balance the request.
        _wsMonitor.ReleaseConnection(this); // defensive: drop retain if the monitor never returned
    }
}
