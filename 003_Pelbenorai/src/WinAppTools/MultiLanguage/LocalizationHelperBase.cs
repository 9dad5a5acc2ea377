using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using WinAppTools.Extensions;

namespace WinAppTools.MultiLanguage;

/// <summary>
/// Base of a localization helper. Each public string property of the derived class that has a
/// setter is one UI text, and its name is the text's resource key. The texts of a language are a
/// JSON object of key to text: the resource "{namespace of the helper}.Texts.{culture}.json"
/// embedded in the helper's assembly, then "{culture}.json" in the custom language folder, whose
/// entries override the embedded ones. A key a language lacks falls back to English.
/// </summary>
public class LocalizationHelperBase : INotifyPropertyChanged
{
    private readonly Dictionary<LocaleCulture, Dictionary<string, string>> texts = new();
    private string customLanguageFolder = "";
    private LocaleCulture currentCulture = LocaleCulture.English;

    public event PropertyChangedEventHandler PropertyChanged;

    public LocaleCulture CurrentCulture
    {
        get => currentCulture;
        private set => SetProperty(ref currentCulture, value);
    }

    /// <summary>
    /// Creates the helper with the English texts set. An empty folder uses the embedded texts
    /// only.
    /// </summary>
    public static T CreateInstance<T>(string customLanguageFolder) where T : LocalizationHelperBase, new()
    {
        var helper = new T { customLanguageFolder = customLanguageFolder ?? "" };
        helper.ApplyTexts(helper.CurrentCulture);
        return helper;
    }

    /// <summary>
    /// Sets every text to the given language, then the culture, so listeners of CurrentCulture
    /// already read the new texts.
    /// </summary>
    public void SetCulture(LocaleCulture culture)
    {
        ApplyTexts(culture);
        CurrentCulture = culture;
    }

    public string GetResourceString(string key)
    {
        return GetResourceString(key, CurrentCulture);
    }

    /// <summary>
    /// The text of the key in the given language, else in English, else empty.
    /// </summary>
    public string GetResourceString(string key, LocaleCulture culture)
    {
        if (GetTexts(culture).TryGetValue(key, out var text) || GetTexts(LocaleCulture.English).TryGetValue(key, out text))
        {
            return text;
        }
        return string.Empty;
    }

    /// <summary>
    /// The UI language for a culture: the same culture name or one of its parents (zh-HK goes to
    /// zh-Hant, Traditional Chinese), else the first UI language of the same language, else
    /// English.
    /// </summary>
    public LocaleCulture GetValidCulture(CultureInfo culture)
    {
        var cultures = Enum.GetValues<LocaleCulture>();
        for (var c = culture; c != null && c.Name != ""; c = c.Parent)
        {
            if (c.Name.Equals("zh-Hant", StringComparison.OrdinalIgnoreCase))
            {
                return LocaleCulture.TraditionalChinese;
            }
            if (c.Name.Equals("zh-Hans", StringComparison.OrdinalIgnoreCase))
            {
                return LocaleCulture.SimplifiedChinese;
            }
            foreach (var localeCulture in cultures)
            {
                if (localeCulture.ToEnumMemberAttrValue().Equals(c.Name, StringComparison.OrdinalIgnoreCase))
                {
                    return localeCulture;
                }
            }
        }

        if (culture != null)
        {
            foreach (var localeCulture in cultures)
            {
                if (localeCulture.ToEnumMemberAttrValue().Split('-')[0].Equals(culture.TwoLetterISOLanguageName, StringComparison.OrdinalIgnoreCase))
                {
                    return localeCulture;
                }
            }
        }
        return LocaleCulture.English;
    }

    /// <summary>
    /// The English name of the language, e.g. "Chinese (Traditional)".
    /// </summary>
    public string GetCultureText(LocaleCulture culture)
    {
        var member = typeof(LocaleCulture).GetField(culture.ToString());
        return member?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? culture.ToString();
    }

    private void ApplyTexts(LocaleCulture culture)
    {
        foreach (var property in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
        {
            if (property.PropertyType != typeof(string) || property.GetIndexParameters().Length > 0)
            {
                continue;
            }
            var setter = property.GetSetMethod(true);
            if (setter == null)
            {
                continue;
            }
            // A key no language holds leaves the text as it is.
            if (GetTexts(culture).TryGetValue(property.Name, out var text) || GetTexts(LocaleCulture.English).TryGetValue(property.Name, out text))
            {
                setter.Invoke(this, [text]);
            }
        }
    }

    private Dictionary<string, string> GetTexts(LocaleCulture culture)
    {
        lock (texts)
        {
            if (texts.TryGetValue(culture, out var cultureTexts))
            {
                return cultureTexts;
            }

            cultureTexts = new Dictionary<string, string>();
            var name = culture.ToEnumMemberAttrValue();
            var type = GetType();
            using (var stream = type.Assembly.GetManifestResourceStream($"{type.Namespace}.Texts.{name}.json"))
            {
                if (stream != null)
                {
                    AddTexts(cultureTexts, stream);
                }
            }
            if (!string.IsNullOrEmpty(customLanguageFolder))
            {
                var file = Path.Combine(customLanguageFolder, $"{name}.json");
                if (File.Exists(file))
                {
                    using var stream = File.OpenRead(file);
                    AddTexts(cultureTexts, stream);
                }
            }
            texts[culture] = cultureTexts;
            return cultureTexts;
        }
    }

    private static void AddTexts(Dictionary<string, string> target, Stream stream)
    {
        var read = JsonSerializer.Deserialize<Dictionary<string, string>>(stream);
        if (read == null)
        {
            return;
        }
        foreach (var (key, text) in read)
        {
            target[key] = text;
        }
    }

    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Stores the value and raises PropertyChanged when it differs; the result says whether it did.
    /// </summary>
    protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
    {
        if (EqualityComparer<T>.Default.Equals(field, value))
        {
            return false;
        }
        field = value;
        OnPropertyChanged(propertyName);
        return true;
    }
}
