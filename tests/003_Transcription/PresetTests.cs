using Newtonsoft.Json;
using Pelbenor.ai.Core.Models;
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
