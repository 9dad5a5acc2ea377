using System;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.UI.Xaml.Media;
using Pelbenor.ai.UI.Dialogs;

namespace Pelbenor.ai.UI.BackgroundTaskManager;

/// <summary>
/// One row of the visual summary task list. The status brushes come from the base class; the
/// progress badge is drawn like the one on the visual mode cards.
/// </summary>
public partial class VisualSummaryTaskItem : BackgroundTaskItemBase
{
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsCompleted))]
    [NotifyPropertyChangedFor(nameof(IsFailed))]
    [NotifyPropertyChangedFor(nameof(IsGenerating))]
    [NotifyPropertyChangedFor(nameof(StatusText))]
    [NotifyPropertyChangedFor(nameof(StatusForegroundBrush))]
    [NotifyPropertyChangedFor(nameof(StatusBackgroundBrush))]
    private VisualSummaryStatus _status;

    /// <summary>Estimated progress from 0 to 100; null once the job has ended.</summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(SectorGeometry))]
    private double? _progressPercent;

    [ObservableProperty]
    private string _elapsed = string.Empty;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(BadgeBackgroundBrush))]
    private bool _isDark;

    public string JobId { get; set; } = string.Empty;
    public string Title { get; set; } = string.Empty;
    public string VisualType { get; set; } = string.Empty;
    public string CreatedTime { get; set; } = string.Empty;
    public DateTimeOffset CreatedAt { get; set; } = DateTimeOffset.Now;
    public double ExpectedDurationSeconds { get; set; }
    public string FailureReason { get; set; } = string.Empty;

    public override bool IsCompleted => Status == VisualSummaryStatus.Completed;
    public override bool IsFailed => Status == VisualSummaryStatus.Failed;
    public bool IsGenerating => Status == VisualSummaryStatus.Generating;
    /// <summary>Removing is offered once the job has finished, successfully or not.</summary>
    public bool CanDelete => IsCompleted || IsFailed;

    public string StatusText => Status switch
    {
        VisualSummaryStatus.Generating => MyLanguageHelper.Generating_,
        VisualSummaryStatus.Completed => MyLanguageHelper.Completed_,
        VisualSummaryStatus.Failed => MyLanguageHelper.Failed_,
        _ => string.Empty
    };

    public Brush BadgeBackgroundBrush => IsDark
        ? new SolidColorBrush(Windows.UI.Color.FromArgb(255, 75, 85, 99))
        : new SolidColorBrush(Windows.UI.Color.FromArgb(255, 229, 231, 235));

    public Brush BadgeForegroundBrush => new SolidColorBrush(Windows.UI.Color.FromArgb(255, 0, 120, 215));

    public Geometry SectorGeometry => VisualModeCard.BuildSectorGeometry((ProgressPercent ?? 0) / 100.0, 20);
}
