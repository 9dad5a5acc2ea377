/*
 * Holds theme color data for binding and JSON. ResourceProviderCustomColors supplies change
 * notification through SetField, which setters in this class or a subclass call so that
 * PropertyChanged fires only when a value really changes. ResourceProviderSystemColors is a plain
 * serializable set of seven accent color strings, each starting from a matching constant so an
 * object gets a value even when none is supplied.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;

namespace Pelbenor.ai.Themes.Resource;

public class ResourceProviderCustomColors : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler? PropertyChanged;


    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Returns false and leaves both the field and the listeners untouched when
    /// EqualityComparer&lt;T&gt;.Default reports the two values equal. Otherwise it writes through
    /// the ref, notifies, then returns true. Because of CallerMemberName, a call from a setter
    /// named Accent reports "Accent" without passing the name.
    /// </summary>
    protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
    {
        if (EqualityComparer<T>.Default.Equals(field, value)) return false;
        field = value;
        OnPropertyChanged(propertyName);
        return true;
    }
}

public class ResourceProviderSystemColors
{
    /// <summary>
    /// All seven defaults hold the same string, so every shade starts out identical until it is set
    /// on its own.
    /// </summary>
    public const string DefaultSystemAccentColor = "#FF00BA74";
    public const string DefaultSystemAccentColorDark1 = "#FF00BA74";
    public const string DefaultSystemAccentColorDark2 = "#FF00BA74";
    public const string DefaultSystemAccentColorDark3 = "#FF00BA74";
    public const string DefaultSystemAccentColorLight1 = "#FF00BA74";
    public const string DefaultSystemAccentColorLight2 = "#FF00BA74";
    public const string DefaultSystemAccentColorLight3 = "#FF00BA74";

    /// <summary>
    /// Json.NET reads and writes these camelCase keys, and a key missing from the input leaves the
    /// initializer's default in place.
    /// </summary>
    [JsonProperty("systemAccentColor")]
    public string SystemAccentColor { get; set; } = DefaultSystemAccentColor;

    [JsonProperty("systemAccentColorDark1")]
    public string SystemAccentColorDark1 { get; set; } = DefaultSystemAccentColorDark1;

    [JsonProperty("systemAccentColorDark2")]
    public string SystemAccentColorDark2 { get; set; } = DefaultSystemAccentColorDark2;

    [JsonProperty("systemAccentColorDark3")]
    public string SystemAccentColorDark3 { get; set; } = DefaultSystemAccentColorDark3;

    [JsonProperty("systemAccentColorLight1")]
    public string SystemAccentColorLight1 { get; set; } = DefaultSystemAccentColorLight1;

    [JsonProperty("systemAccentColorLight2")]
    public string SystemAccentColorLight2 { get; set; } = DefaultSystemAccentColorLight2;

    [JsonProperty("systemAccentColorLight3")]
    public string SystemAccentColorLight3 { get; set; } = DefaultSystemAccentColorLight3;
}
