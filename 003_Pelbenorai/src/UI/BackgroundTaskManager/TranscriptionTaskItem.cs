/*
 * A view-model entry for one transcription job in the background task list. Status drives
 * everything: the toolkit's source generator turns the backing field into a Status property, and
 * changing it also raises change notifications for the derived flags, status text and brushes, so
 * bound views refresh together. The descriptive properties such as Title, Language and
 * IsLocalEngine are plain auto-properties without notification, so they should be filled in before
 * the item is shown.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.UI.Xaml;

namespace Pelbenor.ai.UI.BackgroundTaskManager;

public partial class TranscriptionTaskItem : BackgroundTaskItemBase {
    /// <summary>
    /// Any new member computed from Status needs its own NotifyPropertyChangedFor attribute, or
    /// bound views will keep showing stale values.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsCompleted))]
    [NotifyPropertyChangedFor(nameof(IsFailed))]
    [NotifyPropertyChangedFor(nameof(IsInProgress))]
    [NotifyPropertyChangedFor(nameof(CanDelete))]
    [NotifyPropertyChangedFor(nameof(StatusText))]
    [NotifyPropertyChangedFor(nameof(StatusForegroundBrush))]
    [NotifyPropertyChangedFor(nameof(StatusBackgroundBrush))]
    private BackgroundTaskStatus _status;

    /// <summary>
    /// Unlike the auto-properties below, Elapsed and FailureReason get generated properties that
    /// raise change notifications.
    /// </summary>
    [ObservableProperty]
    private string _elapsed = string.Empty;

    [ObservableProperty]
    private string _failureReason = string.Empty;

    public string JobId { get; set; } = string.Empty;
    public string Title { get; set; } = string.Empty;
    public string Duration { get; set; } = string.Empty;
    public string Language { get; set; } = string.Empty;
    public string CreatedTime { get; set; } = string.Empty;
    /// <summary>
    /// Defaults to the local time at which the item was constructed.
    /// </summary>
    public DateTimeOffset CreatedAt { get; set; } = DateTimeOffset.Now;

    public override bool IsCompleted => Status == BackgroundTaskStatus.Completed;
    public override bool IsFailed => Status == BackgroundTaskStatus.Failed;
    /// <summary>
    /// Counts every status other than Completed and Failed as in progress, including Queueing and
    /// any value the switch below does not list; CanDelete is its exact complement.
    /// </summary>
    public bool IsInProgress => !IsCompleted && !IsFailed;
    public bool CanDelete => IsCompleted || IsFailed;
    /// <summary>
    /// Changing this flag does not notify StatusText, so it should be set before Status changes.
    /// </summary>
    public bool IsLocalEngine { get; set; }

    public string StatusText {
        get {
            // For example, Processing with IsLocalEngine true shows the literal "Transcribing",
            // while any status without a case shows an empty string.
            return Status switch {
                BackgroundTaskStatus.Queueing => MyLanguageHelper.Queued_,
                BackgroundTaskStatus.Converting => MyLanguageHelper.Converting_,
                BackgroundTaskStatus.Uploading => MyLanguageHelper.Uploading_,
                BackgroundTaskStatus.Processing => IsLocalEngine ? "Transcribing" : MyLanguageHelper.Processing_,
                BackgroundTaskStatus.Saving => MyLanguageHelper.Saving_,
                BackgroundTaskStatus.Completed => MyLanguageHelper.Completed_,
                BackgroundTaskStatus.Failed => MyLanguageHelper.Failed_,
                _ => string.Empty
            };
        }
    }
}
