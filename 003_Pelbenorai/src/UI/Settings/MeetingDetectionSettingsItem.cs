using CommunityToolkit.Mvvm.ComponentModel;

namespace Pelbenor.ai.UI.Settings;

/// <summary>
/// A single meeting-detection entry shown on the Meeting settings page.
/// Each entry represents a detectable meeting app with a user-toggleable flag.
/// </summary>
public partial class MeetingDetectionSettingsItem : ObservableObject
{
    /// <summary>
    /// Gets the display name for this meeting app entry.
    /// </summary>
    public string AppName { get; }

    /// <summary>
    /// Gets or sets whether meeting detection is enabled for this specific app.
    /// </summary>
    [ObservableProperty]
    private bool _isEnabled;

    /// <summary>
    /// Initializes a new instance of <see cref="MeetingDetectionSettingsItem"/>.
    /// </summary>
    /// <param name="appName">Display name of the meeting app.</param>
    /// <param name="isEnabled">Whether detection is enabled for this app.</param>
    public MeetingDetectionSettingsItem(string appName, bool isEnabled)
    {
        // AppName is get-only and assigned only here, so it never raises change notifications.
        AppName   = appName;
        // The generated property raises PropertyChanged, but no handler can be attached yet during
        // construction. When isEnabled is false, the value equals the default and no change is
        // reported.
        IsEnabled = isEnabled;
    }
}
