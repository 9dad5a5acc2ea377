/*
 * Backs a settings page that mirrors two meeting-dialog toggles and a per-app detection list from
 * the shared app settings, saving each change at once. The constructor loads stored values once,
 * toggle changes go through generated change hooks, and item changes rebuild the disabled-app
 * list.
 */
using System.Collections.ObjectModel;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using Pelbenor.ai.Core;
using Pelbenor.ai.Core.Services.MeetingDetection;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.UI.Base;

namespace Pelbenor.ai.UI.Settings;

public partial class MeetingReminderSettingsPageViewModel : BasePageViewModel
{
    private readonly AppSettings _appSettings;
    /// <summary>
    /// Set while stored values are copied into the toggles, so the change hooks skip writing them
    /// back and saving.
    /// </summary>
    private bool _isInitializing;

    public MeetingReminderSettingsPageViewModel()
    {
        _appSettings = App.GetService<AppSettings>();
        BuildMeetingDetectionItems();
    }

    public ObservableCollection<MeetingDetectionSettingsItem> DetectionItems { get; } = [];

    [ObservableProperty]
    private bool _enableMeetingStartDialog;

    partial void OnEnableMeetingStartDialogChanged(bool value)
    {
        if (_isInitializing) return;
        _appSettings.EnableMeetingStartDialog = value;
        _appSettings.Save();
    }

    [ObservableProperty]
    private bool _enableMeetingEndDialog;

    partial void OnEnableMeetingEndDialogChanged(bool value)
    {
        if (_isInitializing) return;
        _appSettings.EnableMeetingEndDialog = value;
        _appSettings.Save();
    }

    private void BuildMeetingDetectionItems()
    {
        var detectorService = App.GetService<IMeetingDetectorService>();

        // Without this guard, loading each toggle during construction would trigger a save.
        _isInitializing = true;
        EnableMeetingStartDialog = _appSettings.EnableMeetingStartDialog;
        EnableMeetingEndDialog = _appSettings.EnableMeetingEndDialog;
        _isInitializing = false;

        var disabled = _appSettings.DisabledMeetingApps;
        foreach (var appName in detectorService.GetSupportedAppNames())
        {
            // Apps missing from the disabled list start enabled, so a newly supported app is on by
            // default.
            var item = new MeetingDetectionSettingsItem(appName, isEnabled: !disabled.Contains(appName));
            item.PropertyChanged += OnDetectionItemChanged;
            DetectionItems.Add(item);
        }
    }

    private void OnDetectionItemChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (e.PropertyName != nameof(MeetingDetectionSettingsItem.IsEnabled)) return;
        // Rebuilds the whole disabled list from every item, so turning one app off and then on
        // again leaves it absent.
        _appSettings.DisabledMeetingApps = [.. DetectionItems.Where(i => !i.IsEnabled).Select(i => i.AppName)];
        _appSettings.Save();
    }
}
