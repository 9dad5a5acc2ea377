// Job: the settings window's values saved and loaded again.
using Microsoft.UI.Xaml;
using Nucs.JsonSettings;
using Pelbenor.ai.Core.Enums;
using Pelbenor.ai.Core.Settings;
using Xunit;

namespace Pelbenorai.Tests.App;

/// <summary>The settings window's values: saved to the settings file and loaded again.</summary>
public class SettingsTests
{
    /// <summary>
    /// The folder is new for each test instance; the file itself is created only when a test saves
    /// or writes it.
    /// </summary>
    private readonly string _path = Path.Combine(Directory.CreateTempSubdirectory("settings").FullName, "AppSettings.json");

    [Fact]
    public void ChangedSettingsAreLoadedAgain()
    {
        var settings = new AppSettings
        {
            UiLanguage = "ja-JP",
            Theme = ElementTheme.Dark,
            ContentFontSize = 20,
            RecordNamingMethod = RecordNamingMethod.Default,
            UpdateSourceUrl = "http://127.0.0.1:5080/update.json",
        };
        // JsonSettings writes the object to this path and Load reads it back from the same path,
        // so the test checks the full trip through the file.
        JsonSettings.Save(settings, _path);

        var loaded = JsonSettings.Load<AppSettings>(_path);

        Assert.Equal("ja-JP", loaded.UiLanguage);
        Assert.Equal(ElementTheme.Dark, loaded.Theme);
        Assert.Equal(20, loaded.ContentFontSize);
        Assert.Equal(RecordNamingMethod.Default, loaded.RecordNamingMethod);
        Assert.Equal("http://127.0.0.1:5080/update.json", loaded.UpdateSourceUrl);
    }

    [Fact]
    public void UnknownEnumValueInTheFileFallsBackInsteadOfFailingTheLoad()
    {
        // The Theme name matches no ElementTheme member, and the valid UiLanguage in the same file
        // shows that the bad value doesn't stop the other properties from loading.
        File.WriteAllText(_path, "{\"Theme\":\"Neon\",\"UiLanguage\":\"de-DE\"}");

        var loaded = JsonSettings.Load<AppSettings>(_path);

        // The unknown name becomes ElementTheme.Default instead of an exception.
        Assert.Equal(ElementTheme.Default, loaded.Theme);
        Assert.Equal("de-DE", loaded.UiLanguage);
    }
}
