using System.Collections.ObjectModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.UI;
using Xunit;

namespace Pelbenorai.Tests.Transcription;

// Presets (TranscriberConfig) are saved and loaded as Json.NET text, as the preset settings file does.
public class PresetTests
{
    [Fact]
    public void PresetSavesAndLoadsItsSettingsButNotTheRunState()
    {
        var preset = new TranscriberConfig { Title = "Weekly meeting", EnableCaption = true };
        preset.SpeechServiceConfig.SpeechRecognitionLanguages = ["zh-TW", "en-US"];
        preset.SpeechServiceConfig.Engine = SttEngineType.LocalWhisper;
        preset.SpeechServiceConfig.AudioFilenamePath = "/tmp/imported.wav";
        preset.SpeechAudioCapturerConfig.InputMicrophone = "Array Mic";
        preset.SpeechAudioCapturerConfig.ChannelNames[2] = "Chair";
        preset.SpeechAudioCapturerConfig.OutputFolderPath = "/tmp/out";
        preset.TranslationConfig.LanguageLocale = "ja-JP";
        preset.SttRefinementConfig.EnableModelType = SttRefinementConfig.ModelType.Basic;

        var loaded = JsonConvert.DeserializeObject<TranscriberConfig>(JsonConvert.SerializeObject(preset))!;

        Assert.Equal(preset.Id, loaded.Id);
        Assert.Equal("Weekly meeting", loaded.Title);
        Assert.True(loaded.EnableCaption);
        Assert.Equal(["zh-TW", "en-US"], loaded.SpeechServiceConfig.SpeechRecognitionLanguages);
        Assert.Equal(SttEngineType.LocalWhisper, loaded.SpeechServiceConfig.Engine);
        Assert.Equal("Array Mic", loaded.InputMicrophone);
        Assert.Equal("Chair", loaded.SpeechAudioCapturerConfig.ChannelNames[2]);
        Assert.Equal("ja-JP", loaded.TranslationConfig.LanguageLocale);
        Assert.True(loaded.SttRefinementConfig.Enable);
        // The file to import and the output place belong to one run, not to the preset.
        Assert.Null(loaded.SpeechServiceConfig.AudioFilenamePath);
        Assert.Equal("", loaded.SpeechAudioCapturerConfig.OutputFolderPath);
    }

    [Fact]
    public void EditedCopyOfAPresetIsSavedApartFromTheOriginal()
    {
        // The presets page's view model and the presets manager need the running app (dispatcher,
        // language helper), so both are made bare and given the preset lists the page works on.
        var file = Path.GetTempFileName();
        var manager = (ScenesManager)RuntimeHelpers.GetUninitializedObject(typeof(ScenesManager));
        foreach (var scenes in typeof(ScenesManager).GetProperties().Where(p => p.Name.StartsWith("Scene")))
            scenes.SetValue(manager, Activator.CreateInstance(scenes.PropertyType));
        manager.ScenesForCustom.FileName = file;
        var lecture = new TranscriberConfig { Title = "Lecture" };
        manager.ScenesForCustom.Config.Add(lecture);
        var page = (ScenesPageViewModel)RuntimeHelpers.GetUninitializedObject(typeof(ScenesPageViewModel));
        typeof(ScenesPageViewModel).GetField("<MyScenesManager>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(page, manager);
        page.GetType().GetProperty(nameof(page.MyCustomScenesConfig))!.SetValue(page, new ObservableCollection<TranscriberConfig>([lecture, new TranscriberConfig()]));

        // The page's copy button adds a deep clone; the preset dialog's save sends a new config
        // under the edited preset's Id.
        var copy = lecture.DeepClone();
        page.AddCustomScene(copy);
        page.UpdateScene(new TranscriberConfig { Id = copy.Id, Title = "Lecture, room 2" });

        var saved = JsonSettingsSafe.LoadOrDefault<TranscriberConfigForCustom>(file);
        File.Delete(file);
        Assert.Equal(["Lecture", "Lecture, room 2"], saved.Config.Select(c => c.Title));
    }

    [Theory]
    [InlineData("\"Premium\"")]
    [InlineData("\"7\"")]
    [InlineData("null")]
    public void UnknownRefinementModelInASavedPresetLoadsAsOff(string value)
    {
        var json = "{\"Title\":\"Old\",\"SttRefinementConfig\":{\"EnableModelType\":" + value + "}}";

        var loaded = JsonConvert.DeserializeObject<TranscriberConfig>(json)!;

        Assert.Equal("Old", loaded.Title);
        Assert.Equal(SttRefinementConfig.ModelType.Off, loaded.SttRefinementConfig.EnableModelType);
    }
}
