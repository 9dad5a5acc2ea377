using Microsoft.UI.Xaml.Media;

using Pelbenor.ai.Core.Enums;
using Pelbenor.ai.Languages;

namespace Pelbenor.ai.Core.Services.Contracts;

/// <summary>
/// Manages persistence and retrieval of user preferences including 
/// language settings, font size
/// </summary>
public interface IPreferredSettingsService
{
    // Initialization

    Task InitializeAsync();



    // (Application-level) Quick Start Guide

    /// <summary>
    /// Retrieves whether the Quick Start Guide has been seen
    /// </summary>
    bool QuickStartGuideHadSeen { get; }

    /// <summary>
    /// Asynchronously sets whether the user has seen the Quick Start Guide
    /// </summary>
    Task SetQuickStartGuideHadSeenAsync(bool hadSeen);



    // UI language

    /// <summary>
    /// Retrieves the preferred UI language for the application
    /// </summary>
    string UiLanguage { get; }

    /// <summary>
    /// Asynchronously sets and persists the preferred UI language
    /// </summary>
    Task SetUiLanguageAsync(string language);



    // Spoken Language

    /// <summary>
    /// Retrieves the primary spoken language for transcription
    /// </summary>
    string TranscribeSpokenLanguage { get; }

    /// <summary>
    /// Asynchronously sets and persists the primary transcription language
    /// </summary>
    Task SetTranscribeSpokenLanguageAsync(string language);

    /// <summary>
    /// Retrieves the secondary spoken language for transcription
    /// </summary>
    string TranscribeSpokenLanguage2 { get; }

    /// <summary>
    /// Asynchronously sets and persists the secondary transcription language
    /// </summary>
    Task SetTranscribeSpokenLanguage2Async(string language);

    /// <summary>
    /// Retrieves the primary spoken source language for AI translation
    /// </summary>
    string AiTranslateSpokenLanguage1 { get; }

    /// <summary>
    /// Asynchronously sets and persists the primary AI translation language
    /// </summary>
    Task SetAiTranslateSpokenLanguage1Async(string language);

    /// <summary>
    /// Retrieves the secondary spoken source language for AI translation
    /// </summary>
    string AiTranslateSpokenLanguage2 { get; }

    /// <summary>
    /// Asynchronously sets and persists the secondary AI translation language
    /// </summary>
    Task SetAiTranslateSpokenLanguage2Async(string language);

    /// <summary>
    /// Retrieves the preferred spoken language for AI chat interactions
    /// </summary>
    string AiChatSpokenLanguage { get; }

    /// <summary>
    /// Asynchronously sets and persists the preferred AI chat language
    /// </summary>
    Task SetAiChatSpokenLanguageAsync(string language);



    // MICROPHONE

    /// <summary>
    /// Retrieves the currently selected microphone name
    /// </summary>
    string MicrophoneName { get; }

    /// <summary>
    /// Asynchronously sets and persists the selected microphone name
    /// </summary>
    Task SetMicrophoneNameAsync(string name);



    // SPEAKER

    /// <summary>
    /// Retrieves the actual selected named speaker voice
    /// </summary>
    string SpeakerName { get; }

    /// <summary>
    /// Asynchronously sets and persists the selected speaker name
    /// </summary>
    Task SetSpeakerNameAsync(string name);



    // VOICE GENDER

    /// <summary>
    /// Retrieves the user choice of 
    /// male, femal or random generated speaker
    /// </summary>
    LanguageInfo.VoiceGender VoiceGender { get; }

    /// <summary>
    /// Asynchronously sets and persists the voice gender
    /// </summary>
    Task SetVoiceGenderAsync(LanguageInfo.VoiceGender voiceGender);


    
    // FONT SIZE

    /// <summary>
    /// Retrieves the preferred content font size
    /// </summary>
    double ContentFontSize { get; }

    /// <summary>
    /// Persists the preferred content font size
    /// </summary>
    Task SetContentFontSizeAsync(double fontSize);


    // SUMMARY TEMPLATE

    /// <summary>
    /// Retrieves the currently selected summary template
    /// </summary>
    string SummaryTemplate { get; }

    /// <summary>
    /// Persists the selected summary template
    /// </summary>
    Task SetSummaryTemplateAsync(string summaryTemplate);


    // SUMMARY PRIORITY LANGUAGE

    /// <summary>
    /// Retrieves the preferred summary priority language
    /// </summary>
    string[] PriorityLanguage { get; }

    /// <summary>
    /// Persists the preferred summary priority language
    /// </summary>
    Task SetPriorityLanguageAsync(string[] priorityLanguage);



    // SUBTITLE WINDOW

    /// <summary>
    /// Retrieves the subtitles window text font size
    /// </summary>
    double SubtitlesWindowTextFontSize { get; }

    /// <summary>
    /// Persists the subtitles window text font size
    /// </summary>
    Task SetSubtitlesWindowTextFontSizeAsync(double fontSize);

    /// <summary>
    /// Retrieves the subtitles window original text brush
    /// </summary>
    SolidColorBrush SubtitlesWindowOriginalTextBrush { get; }

    /// <summary>
    /// Persists the subtitles window original text brush
    /// </summary>
    Task SetSubtitlesWindowOriginalTextBrushAsync(SolidColorBrush brush);

    /// <summary>
    /// Retrieves the subtitles window translation text brush
    /// </summary>
    SolidColorBrush SubtitlesWindowTranslationTextBrush { get; }

    /// <summary>
    /// Persists the subtitles window translation text brush
    /// </summary>
    Task SetSubtitlesWindowTranslationTextBrushAsync(SolidColorBrush brush);

    /// <summary>
    /// Retrieves the subtitles window background opacity value
    /// </summary>
    double SubtitlesWindowBackgroundOpacityValue { get; }

    /// <summary>
    /// Persists the subtitles window background opacity value
    /// </summary>
    Task SetSubtitlesWindowBackgroundOpacityValueAsync(double value);

    /// <summary>
    /// Retrieves the last rect of the subtitles window
    /// </summary>
    Windows.Foundation.Rect? SubtitlesWindowLastRect { get; }

    /// <summary>
    /// Persists the last rect of the subtitles window
    /// </summary>
    Task SetSubtitlesWindowLastRectAsync(Windows.Foundation.Rect rect);


    // GLOSSARY

    /// <summary>
    /// Retrieves the is open glossary
    /// </summary>
    bool GlossaryIsOpen { get; }

    /// <summary>
    /// Persists the is open glossary
    /// </summary>
    Task SetGlossaryIsOpenAsync(bool isOpen);

    /// <summary>
    /// Retrieves the current glossary text
    /// </summary>
    string GlossaryText { get; }

    /// <summary>
    /// Persists the glossary text
    /// </summary>
    Task SetGlossaryTextAsync(string glossary);

    /// <summary>
    /// Retrieves the current system glossary mode
    /// </summary>
    string SystemGlossaryMode { get; }

    /// <summary>
    /// Persists the system glossary mode
    /// </summary>
    Task SetSystemGlossaryModeAsync(string mode);


    // FUZZY WORD / KNOWLEDGE BOOST

    /// <summary>
    /// Retrieves the is open fuzzy words
    /// </summary>
    bool FuzzyWordIsOpen { get; }

    /// <summary>
    /// Persists the is open fuzzy words
    /// </summary>
    Task SetFuzzyWordIsOpenAsync(bool isOpen);

    /// <summary>
    /// Retrieves the current fuzzy words text
    /// </summary>
    string FuzzyWordText { get; }

    /// <summary>
    /// Persists the fuzzy words text
    /// </summary>
    Task SetFuzzyWordTextAsync(string text);


    // TRANSLATION GLOSSARY

    /// <summary>
    /// Retrieves the is open translation glossary
    /// </summary>
    bool TranslationDictionaryIsOpen { get; }

    /// <summary>
    /// Persists the is open translation glossary
    /// </summary>
    Task SetTranslationDictionaryIsOpenAsync(bool isOpen);

    /// <summary>
    /// Retrieves the current translation glossary text
    /// </summary>
    string TranslationDictionaryText { get; }

    /// <summary>
    /// Persists the translation glossary text
    /// </summary>
    Task SetTranslationDictionaryTextAsync(string text);


    // RECORD SETTING - Translate language

    /// <summary>
    /// Retrieves the user setting translate language in the record setting panel
    /// </summary>
    string RecordSettingTranslateLanguage { get; }

    /// <summary>
    /// Persists the user setting translate language in the record setting panel
    /// </summary>
    Task SetRecordSettingTranslateLanguageAsync(string language);


    // SUMMARY - MODEL

    /// <summary>
    /// Retrieves the selected ai service provider for summarization
    /// </summary>
    string GptProvider { get; }

    /// <summary>
    /// Persists the selected ai service provider for summarization
    /// </summary>
    Task SetGptProviderAsync(string gptProvider);

    /// <summary>
    /// Retrieves the selected ai model name
    /// </summary>
    string GptModel { get; }

    /// <summary>
    /// Persists the selected ai model name
    /// </summary>
    Task SetGptModelAsync(string gptModel);

    /// <summary>
    /// Retrieves the selected custom prompt model ID
    /// </summary>
    ulong AiModel { get; }

    /// <summary>
    /// Persists the selected custom prompt model ID
    /// </summary>
    Task SetAiModelAsync(ulong aiModel);



    // TTS - SPEAKER DROPDOWN

    /// <summary>
    /// Retrieves the is open state of the TTS speaker dropdown
    /// </summary>
    bool TtsSpeakerIsOpen { get; }

    /// <summary>
    /// Persists the is open state of the TTS speaker dropdown
    /// </summary>
    Task SetTtsSpeakerIsOpenAsync(bool isOpen);

    /// <summary>
    /// Retrieves the currently selected TTS speaker name
    /// </summary>
    string TtsSpeakerName { get; }

    /// <summary>
    /// Persists the currently selected TTS speaker name
    /// </summary>
    Task SetTtsSpeakerNameAsync(string name);



    // FUNCTION - SPEAKER DIARIZATION

    /// <summary>
    /// Retrieves whether the speaker diarization function is open
    /// </summary>
    bool SpeakerDiarizationIsOpen { get; }

    /// <summary>
    /// Persists whether the speaker diarization function is open
    /// </summary>
    Task SetSpeakerDiarizationIsOpenAsync(bool isOpen);

    /// <summary>
    /// Retrieves the current translate simultaneous mode
    /// </summary>
    int TranslateSimultaneousMode { get; }

    /// <summary>
    /// Persists the translate simultaneous mode
    /// </summary>
    Task SetTranslateSimultaneousModeAsync(int mode);



    // SPEECH RATE

    /// <summary>
    /// Retrieves the current tts speech rate mode
    /// </summary>
    int TranscribeTranslateSpeechRate { get; }

    /// <summary>
    /// Persists the tts speech rate mode
    /// </summary>
    Task SetTranscribeTranslateSpeechRateAsync(int rateMode);



    // TRANSCRIPT HISTORY

    /// <summary>
    /// Retrieves the transcript history sort type
    /// </summary>
    SortCategory HistroySortType { get; }

    /// <summary>
    /// Persists the transcript history sort type
    /// </summary>
    Task SetHistorySortTypeAsync(SortCategory type);

    /// <summary>
    /// Retrieves the transcript history sort order
    /// </summary>
    bool HistroySortByAscending { get; }

    /// <summary>
    /// Persists the transcript history sort order
    /// </summary>
    Task SetHistorySortByAscendingAsync(bool isAscending);
}
