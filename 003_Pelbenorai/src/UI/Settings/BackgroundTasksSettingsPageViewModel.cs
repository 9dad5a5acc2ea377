using System;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using Pelbenor.ai.Core.Enums;
using Pelbenor.ai.Core.Features.FileTranscriptionModule.Interfaces;
using Pelbenor.ai.Core.Features.FileTranscriptionModule.Models;
using Pelbenor.ai.Core.Features.VisualSummaryModule.Interfaces;
using Pelbenor.ai.Core.Features.VisualSummaryModule.Models;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.UI.Base;

namespace Pelbenor.ai.UI.Settings;

/// <summary>
/// Backs the Background Tasks settings page: how background-task results are saved,
/// how long to keep them, and whether task state changes send desktop notifications.
/// The three toggles persist immediately; the retention combo is committed only
/// through <see cref="ApplyAndPurge"/>, so merely opening the page never deletes anything.
/// </summary>
public partial class BackgroundTasksSettingsPageViewModel : BasePageViewModel
{
    private readonly AppSettings _appSettings;

    [ObservableProperty] private int _selectedNamingMethodIndex;
    [ObservableProperty] private bool _notifyOnTaskCompleted;
    [ObservableProperty] private bool _notifyOnTaskFailed;

    /// <summary>
    /// Staged value — changing it does nothing by itself.
    /// <see cref="SavedRetention"/> holds the applied value.
    /// </summary>
    [ObservableProperty] private int _selectedRetentionIndex;

    public BackgroundTasksSettingsPageViewModel()
    {
        _appSettings = App.GetService<AppSettings>();

        // Backing fields are set directly so the generated change callbacks don't run and re-save
        // settings during construction.
        _selectedRetentionIndex = RetentionToIndex(_appSettings.BackgroundTaskRetention);
        _selectedNamingMethodIndex = (int)_appSettings.RecordNamingMethod;
        _notifyOnTaskCompleted = _appSettings.NotifyOnBackgroundTaskCompleted;
        _notifyOnTaskFailed = _appSettings.NotifyOnBackgroundTaskFailed;
    }

    /// <summary>The applied retention period (what will be cleaned up).</summary>
    public RetentionPeriod SavedRetention => _appSettings.BackgroundTaskRetention;

    /// <summary>
    /// Count of finished jobs (either type) whose finish time (or created time
    /// when it never finished) is older than <paramref name="period"/>. "Forever"
    /// won't purge at all and always reads 0. Running/queued jobs are excluded so
    /// only finished records are counted.
    /// </summary>
    public int CountExceeding(RetentionPeriod period)
    {
        if (period == RetentionPeriod.Forever)
        {
            return 0;
        }

        // The enum's numeric value is used as a day count, so a period cast to 7 puts the cutoff
        // seven days before now; only records strictly older than that are counted.
        var cutoff = DateTimeOffset.Now.AddDays(-(int)period);
        var count = 0;

        // A batch service that isn't registered adds nothing to the count instead of failing.
        if (App.TryGetService<IVisualSummaryBatchService>() is { } fileSummary)
        {
            count += fileSummary.Jobs.Count(j =>
                j.IsEnded && (j.FinishedAt ?? j.CreatedAt) < cutoff);
        }

        if (App.TryGetService<IFileTranscriptionBatchService>() is { } fileTranscription)
        {
            count += fileTranscription.Jobs.Count(j =>
                j.IsEnded && (j.FinishedAt ?? j.CreatedAt) < cutoff);
        }

        return count;
    }

    /// <summary>
    /// Persists the new retention and immediately purges both batch-service stores.
    /// No purge for "Forever".
    /// </summary>
    public void ApplyAndPurge(RetentionPeriod period)
    {
        // The setting is saved before the purge, so the new period is kept even when neither
        // service is registered.
        _appSettings.BackgroundTaskRetention = period;
        _appSettings.Save();

        if (period == RetentionPeriod.Forever)
        {
            return;
        }

        // The same day count drives both purges, so each store is trimmed against the same period
        // the count used.
        var days = (int)period;
        App.TryGetService<IVisualSummaryBatchService>()?.PurgeNow(days);
        App.TryGetService<IFileTranscriptionBatchService>()?.PurgeNow(days);
    }

    /// <summary>
    /// Any period other than the three listed maps to index 2, the 30-day item.
    /// </summary>
    public static int RetentionToIndex(RetentionPeriod period) => period switch
    {
        RetentionPeriod.Days7 => 0,
        RetentionPeriod.Days15 => 1,
        RetentionPeriod.Forever => 3,
        _ => 2
    };

    /// <summary>
    /// Out-of-range indexes, including -1, fall back to 30 days.
    /// </summary>
    public static RetentionPeriod IndexToRetention(int index) => index switch
    {
        0 => RetentionPeriod.Days7,
        1 => RetentionPeriod.Days15,
        3 => RetentionPeriod.Forever,
        _ => RetentionPeriod.Days30
    };

    // --- Property change callbacks ---

    partial void OnSelectedNamingMethodIndexChanged(int value)
    {
        // A ComboBox reports -1 when it has no selection, and that must not overwrite the saved
        // naming method.
        if (value < 0)
        {
            return;
        }

        // Index 1 means Default naming; every other non-negative index means AI naming.
        var method = value == 1 ? RecordNamingMethod.Default : RecordNamingMethod.AI;
        // Skipping an unchanged value avoids a redundant Save when the page first binds.
        if (_appSettings.RecordNamingMethod == method)
        {
            return;
        }

        _appSettings.RecordNamingMethod = method;
        _appSettings.Save();
    }

    partial void OnNotifyOnTaskCompletedChanged(bool value)
    {
        _appSettings.NotifyOnBackgroundTaskCompleted = value;
        _appSettings.Save();
    }

    partial void OnNotifyOnTaskFailedChanged(bool value)
    {
        _appSettings.NotifyOnBackgroundTaskFailed = value;
        _appSettings.Save();
    }
}
