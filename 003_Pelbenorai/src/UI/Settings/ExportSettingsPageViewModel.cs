/*
 * Exposes the automatic export file settings as bindable properties. The constructor copies the
 * current stored values in, and each property change writes that one value back and saves at once.
 * The toolkit generates a public property and an On...Changed hook for each [ObservableProperty]
 * field.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Pelbenor.ai.UI.Base;

namespace Pelbenor.ai.UI.Settings;

public partial class ExportSettingsPageViewModel : BasePageViewModel
{
    /// <summary>
    /// Settings object that every change hook updates and then saves.
    /// </summary>
    private readonly Core.Settings.AutoExportFileSettings _settings;

    /// <summary>
    /// Each field backs a generated property named without the underscore. The toolkit calls the
    /// hook only when the new value differs from the old one, so setting the same value again does
    /// not save.
    /// </summary>
    [ObservableProperty] private bool _isEnabled;
    [ObservableProperty] private string _folderPath;
    [ObservableProperty] private bool _hasAudioM4a;
    [ObservableProperty] private bool _hasTranscriptDOCX;
    [ObservableProperty] private bool _hasTranscriptXLSX;
    [ObservableProperty] private bool _hasTranscriptCSV;
    [ObservableProperty] private bool _hasTranscriptTXT;
    [ObservableProperty] private bool _hasTranscriptSRT;
    [ObservableProperty] private bool _hasSummaryDOCX;
    [ObservableProperty] private bool _hasSummaryTXT;

    public ExportSettingsPageViewModel()
    {
        // Assigning the backing fields directly, not the generated properties, skips the change
        // hooks, so loading the page does not call Save once per value.
        _settings = App.GetService<Core.Settings.AutoExportFileSettings>();
        _isEnabled = _settings.IsEnabled;
        _folderPath = _settings.FolderPath;
        _hasAudioM4a = _settings.HasAudioM4a;
        _hasTranscriptDOCX = _settings.HasTranscriptDOCX;
        _hasTranscriptXLSX = _settings.HasTranscriptXLSX;
        _hasTranscriptCSV = _settings.HasTranscriptCSV;
        _hasTranscriptTXT = _settings.HasTranscriptTXT;
        _hasTranscriptSRT = _settings.HasTranscriptSRT;
        _hasSummaryDOCX = _settings.HasSummaryDOCX;
        _hasSummaryTXT = _settings.HasSummaryTXT;
    }

    partial void OnIsEnabledChanged(bool value)
    {
        // Saves after each single change, so toggling three options saves three times.
        _settings.IsEnabled = value;
        _settings.Save();
    }

    partial void OnFolderPathChanged(string value)
    {
        // The path is stored as given; nothing here checks that the folder exists or that the path
        // is non-empty.
        _settings.FolderPath = value;
        _settings.Save();
    }

    partial void OnHasAudioM4aChanged(bool value)
    {
        _settings.HasAudioM4a = value;
        _settings.Save();
    }

    partial void OnHasTranscriptDOCXChanged(bool value)
    {
        _settings.HasTranscriptDOCX = value;
        _settings.Save();
    }

    partial void OnHasTranscriptXLSXChanged(bool value)
    {
        _settings.HasTranscriptXLSX = value;
        _settings.Save();
    }

    partial void OnHasTranscriptCSVChanged(bool value)
    {
        _settings.HasTranscriptCSV = value;
        _settings.Save();
    }

    partial void OnHasTranscriptTXTChanged(bool value)
    {
        _settings.HasTranscriptTXT = value;
        _settings.Save();
    }

    partial void OnHasTranscriptSRTChanged(bool value)
    {
        _settings.HasTranscriptSRT = value;
        _settings.Save();
    }

    partial void OnHasSummaryDOCXChanged(bool value)
    {
        _settings.HasSummaryDOCX = value;
        _settings.Save();
    }

    partial void OnHasSummaryTXTChanged(bool value)
    {
        _settings.HasSummaryTXT = value;
        _settings.Save();
    }
}
