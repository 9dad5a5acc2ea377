// Small working replacement for Nucs.JsonSettings.JsonSettings (package Nucs.JsonSettings, not
// served here); not the real library. A settings class derives from JsonSettings, names its file
// in FileName, and is loaded from and saved to that JSON file with Newtonsoft.Json (so the
// app's [JsonIgnore] and [JsonConverter] attributes apply).
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Nucs.JsonSettings;

public abstract class JsonSettings
{
    /// <summary>The file this instance is saved to; a relative name is taken from the working directory.</summary>
    [JsonIgnore]
    public abstract string FileName { get; set; }

    /// <summary>When set, used for every load and save instead of the default settings.</summary>
    public static JsonSerializerSettings OverrideSerializerSettings { get; set; }

    /// <summary>Indented, collections and objects replaced rather than merged into the defaults,
    /// FileName left out, and properties with a private setter read back.</summary>
    public static JsonSerializerSettings DefaultSerializerSettings { get; } = new()
    {
        Formatting = Formatting.Indented,
        ObjectCreationHandling = ObjectCreationHandling.Replace,
        ContractResolver = new SettingsContractResolver(),
    };

    private static JsonSerializerSettings SerializerSettings => OverrideSerializerSettings ?? DefaultSerializerSettings;

    /// <summary>
    /// Reads the settings from <paramref name="fileName"/>: values in the file replace the class
    /// defaults, values missing from it keep them. A missing file gives the defaults. In both
    /// cases FileName becomes <paramref name="fileName"/>. An empty or malformed file throws.
    /// </summary>
    public static T Load<T>(string fileName) where T : JsonSettings, new()
    {
        var settings = new T();
        if (File.Exists(fileName))
        {
            var json = File.ReadAllText(fileName);
            if (string.IsNullOrWhiteSpace(json))
                throw new JsonSerializationException($"Settings file '{fileName}' is empty.");
            JsonConvert.PopulateObject(json, settings, SerializerSettings);
        }
        settings.FileName = fileName;
        return settings;
    }

    /// <summary>Writes the settings to <paramref name="fileName"/>, which becomes their FileName.</summary>
    public static void Save<T>(T settings, string fileName) where T : JsonSettings
    {
        ArgumentNullException.ThrowIfNull(settings);
        settings.FileName = fileName;
        settings.Save();
    }

    /// <summary>Writes the settings to FileName, creating its folder when needed.</summary>
    public void Save() => Save(FileName);

    /// <summary>Writes the settings to <paramref name="fileName"/>; FileName is left as it is.</summary>
    public void Save(string fileName)
    {
        if (string.IsNullOrWhiteSpace(fileName))
            throw new InvalidOperationException("No file name to save the settings to.");
        var folder = Path.GetDirectoryName(Path.GetFullPath(fileName));
        if (!string.IsNullOrEmpty(folder)) Directory.CreateDirectory(folder);
        File.WriteAllText(fileName, JsonConvert.SerializeObject(this, GetType(), SerializerSettings));
    }

    private sealed class SettingsContractResolver : DefaultContractResolver
    {
        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            var property = base.CreateProperty(member, memberSerialization);
            if (property.PropertyName == nameof(FileName) && typeof(JsonSettings).IsAssignableFrom(property.DeclaringType))
                property.Ignored = true;
            else if (!property.Writable && member is PropertyInfo p && p.GetSetMethod(true) != null)
                property.Writable = true;
            return property;
        }
    }
}
