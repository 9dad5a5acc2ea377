/*
 * Runtime toggles of which only the custom speech endpoint and the internal word-set switch are
 * serialized; the rest are marked JsonIgnore and live only in memory. Those two setters raise
 * PropertyChanged and then write the file themselves, but only when the instance uses a file name
 * other than the default.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using CommunityToolkit.Mvvm.ComponentModel;
using Newtonsoft.Json;
using Nucs.JsonSettings;
using Pelbenor.ai.Core.Services;

namespace Pelbenor.ai.Core.Settings;

public partial class RuntimeSettings : JsonSettings, INotifyPropertyChanged
{
    /// <summary>
    /// Static and JsonIgnore, so it serves as the shared reference name and is never written into
    /// the file.
    /// </summary>
    [JsonIgnore]
    public static string DefaultFileName { get; } = "RuntimeSettings.json";

    public override string FileName { get; set; } = DefaultFileName;

    private string customSttEndpoint = "00000000-0000-0000-0000-000000000000";

    public string CustomSttEndpoint
    {
        get => customSttEndpoint;
        set
        {
            // An equal value returns here, before SetProperty, so a no-op assignment raises no
            // event and triggers no save.
            if (value.Equals(customSttEndpoint))
                return;
            SetProperty(ref customSttEndpoint, value);
            SaveIfAvailable();
        }
    }

    [JsonIgnore]
    public bool FgsCustomStt { get; set; } = true;

    private bool enableInternalWordSet = true;
    public bool EnableInternalWordSet
    {
        get => enableInternalWordSet;
        set
        {
            if (value.Equals(enableInternalWordSet))
                return;
            SetProperty(ref enableInternalWordSet, value);
            SaveIfAvailable();
        }
    }

    [JsonIgnore]
    public bool EnableAudioQualityAnalysis { get; set; } = true;

    [JsonIgnore]
    public ImageProvider SelectedVisualImageProvider { get; set; } = ImageProvider.Gemini;

    private void SaveIfAvailable()
    {
        // While FileName still equals DefaultFileName nothing is written, so automatic saving
        // happens only after FileName is set to another file.
        if (FileName.Equals(DefaultFileName))
            return;

        this.Save(FileName);
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string? propertyName = null)
    {
        if (EqualityComparer<T>.Default.Equals(storage, value))
            return false;
        storage = value;
        OnPropertyChanged(propertyName);
        return true;
    }
}
