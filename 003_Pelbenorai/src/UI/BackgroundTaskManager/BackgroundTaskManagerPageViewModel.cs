/*
 * View model for a page that lists background file-transcription jobs and visual-summary jobs in
 * two tabs. The constructor purges expired jobs according to the retention setting. It then
 * subscribes to whichever batch services are registered, builds both observable lists, starts a
 * one-second timer and registers for language-change messages. Every service event queues a full
 * rebuild on the dispatcher, which clears a list and refills it sorted by state rank and then
 * newest first. Between rebuilds the timer only refreshes elapsed time and progress on existing
 * items. Item actions look up the live job by JobId, then either call the service or send a
 * ShowVisualSummaryRequestMessage; Cleanup must be called to unhook events and stop the timer.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using NLog;
using Pelbenor.ai.Core.Features.FileTranscriptionModule.Interfaces;
using Pelbenor.ai.Core.Features.VisualSummaryModule.Interfaces;
using Pelbenor.ai.Core.Features.VisualSummaryModule.Models;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.VisualSummary;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.Helpers;

namespace Pelbenor.ai.UI.BackgroundTaskManager;

public partial class BackgroundTaskManagerPageViewModel : BasePageViewModel
{
    /// <summary>
    /// Both services are nullable because TryGetService may return null; every use checks for null,
    /// so the page still works when either feature is absent.
    /// </summary>
    private readonly IVisualSummaryBatchService? _visualBatchService;
    private readonly IFileTranscriptionBatchService? _fileTranscriptionService;
    /// <summary>
    /// Created from MyDispatcherQueue, so ticks run on that queue's thread, where the observable
    /// collections are also mutated.
    /// </summary>
    private readonly DispatcherQueueTimer _progressTimer;
    /// <summary>
    /// Set once by Cleanup. Rebuilds and ticks check it because work queued before unsubscribing
    /// can still run afterwards.
    /// </summary>
    private bool _isCleanedUp;

    public ObservableCollection<TranscriptionTaskItem> TranscriptionTasks { get; } = new();

    public ObservableCollection<VisualSummaryTaskItem> VisualSummaryTasks { get; } = new();

    public bool IsDarkBadgeTheme { get; set; }

    /// <summary>
    /// The in-progress count on the current tab takes precedence, and the total is shown only when
    /// it is zero. For example, with 2 generating jobs out of 5 visual jobs the in-progress text
    /// gets "2"; with none generating, the total text gets "5". The count replaces the "%@"
    /// placeholder in the localized string.
    /// </summary>
    public string JobsCountText
    {
        get
        {
            var inProgressCount = IsTranscriptionTab
                ? TranscriptionTasks.Count(t => t.IsInProgress)
                : VisualSummaryTasks.Count(t => t.IsGenerating);

            if (inProgressCount > 0)
            {
                return MyLanguageHelper.Number_of_in_progress_in_background_task_.Replace("%@", inProgressCount.ToString());
            }

            var totalCount = IsTranscriptionTab ? TranscriptionTasks.Count : VisualSummaryTasks.Count;
            return MyLanguageHelper.Number_of_total_in_background_task_.Replace("%@", totalCount.ToString());
        }
    }

    /// <summary>
    /// Any tag other than "VisualSummary" counts as the transcription tab, including the default
    /// "Transcription".
    /// </summary>
    public bool IsTranscriptionTab => CurrentTabTag != "VisualSummary";

    [ObservableProperty] private string _currentTabTag = "Transcription";

    /// <summary>
    /// IsTranscriptionTab and JobsCountText are computed from the tag, so they get no automatic
    /// notification and must be raised by hand here.
    /// </summary>
    partial void OnCurrentTabTagChanged(string value)
    {
        OnPropertyChanged(nameof(IsTranscriptionTab));
        OnPropertyChanged(nameof(JobsCountText));
    }

    public bool IsTranscriptionEmpty => TranscriptionTasks.Count == 0;
    public bool IsVisualSummaryEmpty => VisualSummaryTasks.Count == 0;

    public BackgroundTaskManagerPageViewModel()
    {
        // The purge runs before the first rebuild, so the initial lists are built from the jobs
        // left after purging.
        PurgeExpiredOnOpen();

        _fileTranscriptionService = App.TryGetService<IFileTranscriptionBatchService>();
        if (_fileTranscriptionService is not null)
        {
            _fileTranscriptionService.JobsChanged += OnTranscriptionJobsChanged;
            _fileTranscriptionService.JobChanged += OnTranscriptionJobChanged;
            RebuildTranscriptionTasks();
        }

        _visualBatchService = App.TryGetService<IVisualSummaryBatchService>();
        if (_visualBatchService is not null)
        {
            _visualBatchService.JobsChanged += OnJobsChanged;
            _visualBatchService.JobChanged += OnJobChanged;
            RebuildVisualSummaryTasks();
        }

        _progressTimer = MyDispatcherQueue.CreateTimer();
        _progressTimer.Interval = TimeSpan.FromSeconds(1);
        _progressTimer.Tick += OnProgressTick;
        _progressTimer.Start();

        // The handler casts the recipient argument instead of capturing this, so the weak
        // messenger registration does not keep the view model alive.
        WeakReferenceMessenger.Default.Register<UiLanguageChangedMessage>(this, (r, _) => ((BackgroundTaskManagerPageViewModel)r).OnUiLanguageChanged());

        // Raised even when neither service is registered, so bindings pick up the initial empty
        // state and count text.
        NotifyTaskListChanged();
    }

    /// <summary>
    /// Forever skips purging. Any other retention value is cast to int and passed as a number of
    /// days to both services' PurgeNow. The settings lookup uses GetService rather than
    /// TryGetService, so AppSettings is expected to be registered.
    /// </summary>
    private static void PurgeExpiredOnOpen()
    {
        var retention = App.GetService<Pelbenor.ai.Core.Settings.AppSettings>().BackgroundTaskRetention;
        if (retention == Pelbenor.ai.Core.Enums.RetentionPeriod.Forever) return;
        var days = (int)retention;
        App.TryGetService<IVisualSummaryBatchService>()?.PurgeNow(days);
        App.TryGetService<IFileTranscriptionBatchService>()?.PurgeNow(days);
    }

    /// <summary>
    /// The message may arrive off the UI thread, so the rebuilds are queued. Rebuilding regenerates
    /// the localized display names and language titles, and the "g" time strings in the current
    /// culture.
    /// </summary>
    private void OnUiLanguageChanged()
    {
        MyDispatcherQueue.TryEnqueue(() =>
        {
            RebuildTranscriptionTasks();
            RebuildVisualSummaryTasks();
        });
    }

    /// <summary>
    /// Idempotent through _isCleanedUp. It reverses each subscription made in the constructor;
    /// without it the services' events keep referencing this view model and the timer keeps
    /// ticking.
    /// </summary>
    public void Cleanup()
    {
        if (_isCleanedUp) return;
        _isCleanedUp = true;
        if (_fileTranscriptionService is not null)
        {
            _fileTranscriptionService.JobsChanged -= OnTranscriptionJobsChanged;
            _fileTranscriptionService.JobChanged -= OnTranscriptionJobChanged;
        }
        if (_visualBatchService is not null)
        {
            _visualBatchService.JobsChanged -= OnJobsChanged;
            _visualBatchService.JobChanged -= OnJobChanged;
        }
        if (_progressTimer is not null)
        {
            _progressTimer.Tick -= OnProgressTick;
            _progressTimer.Stop();
        }
        WeakReferenceMessenger.Default.Unregister<UiLanguageChangedMessage>(this);
    }

    private void RebuildVisualSummaryTasks()
    {
        // This guard matters because rebuilds are queued and can run after Cleanup or when the
        // service is absent.
        if (_isCleanedUp || _visualBatchService is null) return;
        VisualSummaryTasks.Clear();
        // Processing comes first, then Queueing, Failed and Completed; within the same rank the
        // newest CreatedAt comes first.
        var jobs = _visualBatchService.Jobs.OrderBy(j => DisplayRank(j.State)).ThenByDescending(j => j.CreatedAt);
        foreach (var job in jobs)
        {
            VisualSummaryTasks.Add(MapJob(job));
        }
        NotifyTaskListChanged();
    }

    /// <summary>
    /// Each item is a snapshot taken at rebuild time. IsDark copies IsDarkBadgeTheme as it is now,
    /// so changing that property only affects items built later.
    /// </summary>
    private VisualSummaryTaskItem MapJob(VisualSummaryJob job)
    {
        return new VisualSummaryTaskItem
        {
            JobId = job.Id,
            Title = job.Name,
            VisualType = job.Mode.GetDisplayName(MyLanguageHelper),
            CreatedTime = job.CreatedAt.LocalDateTime.ToString("g"),
            CreatedAt = job.CreatedAt,
            ExpectedDurationSeconds = job.ExpectedDurationSeconds,
            FailureReason = job.ErrorMessage ?? string.Empty,
            Status = MapState(job.State),
            ProgressPercent = ComputeProgressPercent(job),
            Elapsed = FormatElapsed(job),
            IsDark = IsDarkBadgeTheme
        };
    }

    private static string FormatElapsed(VisualSummaryJob job)
    {
        // An ended job uses FinishedAt, or now when FinishedAt is null; a running job uses now. A
        // negative span is clamped to zero.
        var end = job.IsEnded ? job.FinishedAt ?? DateTimeOffset.Now : DateTimeOffset.Now;
        return FormatDuration(Math.Max(0, (end - job.CreatedAt).TotalSeconds));
    }

    /// <summary>
    /// Any state other than Completed or Failed, including Queueing and Processing, is shown as
    /// Generating.
    /// </summary>
    private static VisualSummaryStatus MapState(VisualSummaryJobState state) => state switch
    {
        VisualSummaryJobState.Completed => VisualSummaryStatus.Completed,
        VisualSummaryJobState.Failed => VisualSummaryStatus.Failed,
        _ => VisualSummaryStatus.Generating
    };

    /// <summary>
    /// Unlisted states get rank 0, so they sort alongside Processing.
    /// </summary>
    private static int DisplayRank(VisualSummaryJobState state) => state switch
    {
        VisualSummaryJobState.Processing => 0,
        VisualSummaryJobState.Queueing => 1,
        VisualSummaryJobState.Failed => 2,
        VisualSummaryJobState.Completed => 3,
        _ => 0,
    };

    /// <summary>
    /// Returns null for jobs that are not in progress. The estimate falls back to 120 seconds when
    /// no positive expected duration is given; for example, 60 s elapsed with no estimate gives
    /// 60/120*100 = 50. The result is clamped to 0–99, so 100 never appears while a job is running.
    /// </summary>
    private static double? ComputeProgressPercent(VisualSummaryJob job)
    {
        if (!job.IsInProgress) return null;
        var estimated = job.ExpectedDurationSeconds > 0 ? job.ExpectedDurationSeconds : 120;
        var elapsed = (DateTimeOffset.Now - job.CreatedAt).TotalSeconds;
        return Math.Min(99, Math.Max(0, elapsed / estimated * 100));
    }

    /// <summary>
    /// Both visual-summary events ignore their payload and queue a full rebuild on the dispatcher,
    /// since service events may fire on other threads.
    /// </summary>
    private void OnJobsChanged(object? sender, EventArgs e) => MyDispatcherQueue.TryEnqueue(RebuildVisualSummaryTasks);

    private void OnJobChanged(object? sender, VisualSummaryJob job) => MyDispatcherQueue.TryEnqueue(RebuildVisualSummaryTasks);

    /// <summary>
    /// Updates existing items in place instead of rebuilding, so the lists are not cleared every
    /// second.
    /// </summary>
    private void OnProgressTick(DispatcherQueueTimer sender, object args)
    {
        if (_isCleanedUp) return;

        foreach (var item in VisualSummaryTasks)
        {
            if (item.IsGenerating)
            {
                // Repeats the ComputeProgressPercent formula but uses the values stored on the
                // item, because the tick has no access to the job itself.
                var estimated = item.ExpectedDurationSeconds > 0 ? item.ExpectedDurationSeconds : 120;
                var elapsed = (DateTimeOffset.Now - item.CreatedAt).TotalSeconds;
                item.ProgressPercent = Math.Min(99, Math.Max(0, elapsed / estimated * 100));
                item.Elapsed = FormatDuration(Math.Max(0, elapsed));
            }
        }

        foreach (var item in TranscriptionTasks)
        {
            if (item.IsInProgress)
            {
                var elapsed = Math.Max(0, (DateTimeOffset.Now - item.CreatedAt).TotalSeconds);
                // Formatted by hand as hh:mm:ss with hours not wrapped; for example, 3725 s gives
                // "01:02:05".
                item.Elapsed = $"{(int)(elapsed / 3600):00}:{(int)((elapsed % 3600) / 60):00}:{(int)(elapsed % 60):00}";
            }
        }
    }

    private void RebuildTranscriptionTasks()
    {
        if (_isCleanedUp || _fileTranscriptionService is null) return;
        TranscriptionTasks.Clear();
        // Uses the same ordering scheme as visual summaries, with the four active transcription
        // states sharing rank 0.
        var jobs = _fileTranscriptionService.Jobs.OrderBy(j => DisplayRank(j.State)).ThenByDescending(j => j.CreatedAt);
        foreach (var job in jobs)
        {
            TranscriptionTasks.Add(MapTranscriptionJob(job));
        }
        NotifyTaskListChanged();
    }

    private TranscriptionTaskItem MapTranscriptionJob(Pelbenor.ai.Core.Features.FileTranscriptionModule.Models.FileTranscriptionJob job)
    {
        return new TranscriptionTaskItem
        {
            JobId = job.Id,
            Title = job.Name,
            Duration = FormatDuration(job.AudioDurationSeconds),
            Language = job.Option.Locales.Length > 0
                ? string.Join(", ", job.Option.Locales.Select(loc =>
                {
                    var title = MyLanguageHelper.GetLanguageLocalizedTitle(loc);
                    return string.IsNullOrEmpty(title) ? loc : title;
                }))
                : string.Empty,
            CreatedTime = job.CreatedAt.LocalDateTime.ToString("g"),
            CreatedAt = job.CreatedAt,
            Elapsed = FormatElapsed(job),
            FailureReason = job.ErrorMessage ?? string.Empty,
            Status = MapTranscriptionState(job.State),
            IsLocalEngine = job.RunsLocally
        };
    }

    /// <summary>
    /// Each known state maps one-to-one; any other value falls back to Queueing.
    /// </summary>
    private static BackgroundTaskStatus MapTranscriptionState(Pelbenor.ai.Core.Features.FileTranscriptionModule.Models.FileTranscriptionJobState state) => state switch
    {
        Pelbenor.ai.Core.Features.FileTranscriptionModule.Models.FileTranscriptionJobState.Queueing => BackgroundTaskStatus.Queueing,
        Pelbenor.ai.Core.Features.FileTranscriptionModule.Models.FileTranscriptionJobState.Converting => BackgroundTaskStatus.Converting,
        Pelbenor.ai.Core.Features.FileTranscriptionModule.Models.FileTranscriptionJobState.Uploading => BackgroundTaskStatus.Uploading,
        Pelbenor.ai.Core.Features.FileTranscriptionModule.Models.FileTranscriptionJobState.Processing => BackgroundTaskStatus.Processing,
        Pelbenor.ai.Core.Features.FileTranscriptionModule.Models.FileTranscriptionJobState.Saving => BackgroundTaskStatus.Saving,
        Pelbenor.ai.Core.Features.FileTranscriptionModule.Models.FileTranscriptionJobState.Completed => BackgroundTaskStatus.Completed,
        Pelbenor.ai.Core.Features.FileTranscriptionModule.Models.FileTranscriptionJobState.Failed => BackgroundTaskStatus.Failed,
        _ => BackgroundTaskStatus.Queueing
    };

    private static int DisplayRank(Pelbenor.ai.Core.Features.FileTranscriptionModule.Models.FileTranscriptionJobState state) => state switch
    {
        Pelbenor.ai.Core.Features.FileTranscriptionModule.Models.FileTranscriptionJobState.Uploading
            or Pelbenor.ai.Core.Features.FileTranscriptionModule.Models.FileTranscriptionJobState.Processing
            or Pelbenor.ai.Core.Features.FileTranscriptionModule.Models.FileTranscriptionJobState.Converting
            or Pelbenor.ai.Core.Features.FileTranscriptionModule.Models.FileTranscriptionJobState.Saving => 0,
        Pelbenor.ai.Core.Features.FileTranscriptionModule.Models.FileTranscriptionJobState.Queueing => 1,
        Pelbenor.ai.Core.Features.FileTranscriptionModule.Models.FileTranscriptionJobState.Failed => 2,
        Pelbenor.ai.Core.Features.FileTranscriptionModule.Models.FileTranscriptionJobState.Completed => 3,
        _ => 0,
    };

    /// <summary>
    /// Zero or negative input gives "00:00:00". Hours come from TotalHours truncated, so spans over
    /// a day are not wrapped; for example, 90061 s gives "25:01:01". Fractional seconds are
    /// dropped.
    /// </summary>
    private static string FormatDuration(double seconds)
    {
        if (seconds <= 0) return "00:00:00";
        var ts = TimeSpan.FromSeconds(seconds);
        return $"{(int)ts.TotalHours:00}:{ts.Minutes:00}:{ts.Seconds:00}";
    }

    private static string FormatElapsed(Pelbenor.ai.Core.Features.FileTranscriptionModule.Models.FileTranscriptionJob job)
    {
        var end = job.IsEnded ? job.FinishedAt ?? DateTimeOffset.Now : DateTimeOffset.Now;
        return FormatDuration(Math.Max(0, (end - job.CreatedAt).TotalSeconds));
    }

    private void OnTranscriptionJobsChanged(object? sender, EventArgs e)
        => MyDispatcherQueue.TryEnqueue(RebuildTranscriptionTasks);

    private void OnTranscriptionJobChanged(object? sender, Pelbenor.ai.Core.Features.FileTranscriptionModule.Models.FileTranscriptionJob job)
        => MyDispatcherQueue.TryEnqueue(RebuildTranscriptionTasks);

    /// <summary>
    /// Raised after every rebuild, because the count text and the empty flags are computed from the
    /// collections.
    /// </summary>
    private void NotifyTaskListChanged()
    {
        OnPropertyChanged(nameof(JobsCountText));
        OnPropertyChanged(nameof(IsTranscriptionEmpty));
        OnPropertyChanged(nameof(IsVisualSummaryEmpty));
    }

    /// <summary>
    /// Counts ended jobs straight from the service's current job list, not from the displayed
    /// items, and is 0 when the current tab's service is missing.
    /// </summary>
    public int CurrentTabFinishedCount
    {
        get
        {
            if (!IsTranscriptionTab)
            {
                return _visualBatchService?.Jobs.Count(j => j.IsEnded) ?? 0;
            }
            return _fileTranscriptionService?.Jobs.Count(j => j.IsEnded) ?? 0;
        }
    }

    /// <summary>
    /// The generated ClearFinishedCommand acts only on the current tab's service. The displayed
    /// list is not edited here; it changes only when a rebuild runs.
    /// </summary>
    [RelayCommand]
    private void ClearFinished()
    {
        if (IsTranscriptionTab)
        {
            _fileTranscriptionService?.ClearFinished();
        }
        else
        {
            _visualBatchService?.ClearFinished();
        }
    }

    /// <summary>
    /// Only asks the service to remove the job. The item stays in TranscriptionTasks until a
    /// rebuild replaces the list.
    /// </summary>
    public void RemoveTranscription(TranscriptionTaskItem item)
    {
        if (item is null) return;
        _fileTranscriptionService?.Remove(item.JobId);
    }

    private Pelbenor.ai.Core.Features.FileTranscriptionModule.Models.FileTranscriptionJob? FindTranscriptionJob(TranscriptionTaskItem item)
    {
        if (item is null || _fileTranscriptionService is null) return null;
        return _fileTranscriptionService.Jobs.FirstOrDefault(j => j.Id == item.JobId);
    }

    /// <summary>
    /// True only when the job has a transcript UUID and the shared library currently holds a
    /// transcript with that UUID.
    /// </summary>
    public bool TranscriptExistsForTranscription(TranscriptionTaskItem item)
    {
        var job = FindTranscriptionJob(item);
        if (job is null || string.IsNullOrEmpty(job.TranscriptUuid)) return false;
        var service = App.TryGetService<Pelbenor.ai.Core.Services.LibraryService>();
        if (service is null) return false;
        return service.SharedLibrary?.Transcripts?.Any(t => t.Uuid == job.TranscriptUuid) == true;
    }

    /// <summary>
    /// Restoring is offered only for completed items whose transcript is missing from the library
    /// while the service still has the job's result.
    /// </summary>
    public bool CanRestoreTranscription(TranscriptionTaskItem item)
    {
        if (item is null || !item.IsCompleted || _fileTranscriptionService is null) return false;
        if (TranscriptExistsForTranscription(item)) return false;
        return _fileTranscriptionService.HasResult(item.JobId);
    }

    /// <summary>
    /// Sends only the transcript UUID. ShowVisualSummaryRecord uses the overload that also carries
    /// mode and locale.
    /// </summary>
    public void ShowTranscriptForTranscription(TranscriptionTaskItem item)
    {
        var job = FindTranscriptionJob(item);
        if (job is null || string.IsNullOrEmpty(job.TranscriptUuid)) return;
        WeakReferenceMessenger.Default.Send(new ShowVisualSummaryRequestMessage(job.TranscriptUuid));
    }

    public void RestoreTranscription(TranscriptionTaskItem item)
    {
        if (item is null) return;
        // The returned task is not awaited, so this method returns before the transcript has been
        // recreated.
        _fileTranscriptionService?.RecreateTranscriptAsync(item.JobId);
    }

    public void RemoveVisualSummary(VisualSummaryTaskItem item)
    {
        if (item is null) return;
        _visualBatchService?.Remove(item.JobId);
    }

    private VisualSummaryJob? FindJob(VisualSummaryTaskItem item)
    {
        if (item is null || _visualBatchService is null) return null;
        return _visualBatchService.Jobs.FirstOrDefault(j => j.Id == item.JobId);
    }

    public void ShowTranscript(VisualSummaryTaskItem item)
    {
        var job = FindJob(item);
        if (job is null) return;
        WeakReferenceMessenger.Default.Send(new ShowVisualSummaryRequestMessage(job.TranscriptUuid));
    }

    public void ShowVisualSummaryRecord(VisualSummaryTaskItem item)
    {
        var job = FindJob(item);
        if (job is null) return;
        WeakReferenceMessenger.Default.Send(new ShowVisualSummaryRequestMessage(job.TranscriptUuid, job.Mode, job.LanguageLocale));
    }

    public bool TranscriptExists(VisualSummaryTaskItem item)
    {
        var job = FindJob(item);
        if (job is null) return false;
        var service = App.TryGetService<Pelbenor.ai.Core.Services.LibraryService>();
        if (service is null) return false;
        return service.SharedLibrary?.Transcripts?.Any(t => t.Uuid == job.TranscriptUuid) == true;
    }

    public bool HasResultImage(VisualSummaryTaskItem item)
    {
        if (item is null) return false;
        return _visualBatchService?.HasResultImage(item.JobId) == true;
    }

    /// <summary>
    /// The transcript must exist in the library before the service is asked about a visual note for
    /// the job's mode and locale, with a null locale passed as an empty string. A non-null
    /// transcript means service was non-null, which the null-forgiving operator relies on.
    /// </summary>
    public bool HasDisplayableVisualNote(VisualSummaryTaskItem item)
    {
        var job = FindJob(item);
        if (job is null) return false;
        var service = App.TryGetService<Pelbenor.ai.Core.Services.LibraryService>();
        var transcript = service?.SharedLibrary?.Transcripts?.FirstOrDefault(t => t.Uuid == job.TranscriptUuid);
        if (transcript is null) return false;
        return service!.VisualNoteExists(transcript, job.Mode, job.LanguageLocale ?? string.Empty);
    }

    /// <summary>
    /// Returns quietly when inputs are missing, when the loaded image is empty, or when the save
    /// picker is cancelled. The picker offers PNG only and suggests the item title, or
    /// "VisualSummary" when the title is blank. Any exception is logged, not rethrown.
    /// </summary>
    public async Task ExportVisualSummaryAsync(VisualSummaryTaskItem item, BaseWindow window)
    {
        if (window is null || item is null || _visualBatchService is null)
            return;

        try
        {
            var imageData = await _visualBatchService.LoadResultImageAsync(item.JobId);
            if (imageData is null || imageData.Length == 0)
                return;

            var extensions = new Dictionary<string, IList<string>>
            {
                ["PNG"] = new List<string> { ".png" }
            };

            var suggestedName = string.IsNullOrWhiteSpace(item.Title) ? "VisualSummary" : item.Title;
            var file = await Pelbenor.ai.Core.Helpers.FileAndFolderPickerHelper.PickSaveFileAsync(
                window, extensions, suggestedName, ".png");
            if (file is null)
                return;

            await Windows.Storage.FileIO.WriteBytesAsync(file, imageData);
        }
        catch (Exception ex)
        {
            App.LogException(ex, "ExportVisualSummaryAsync");
        }
    }
}
