/*
 * Holds the user's preferences as observable properties and keeps them in step with local storage
 * through ILocalSettingsService. InitializeAsync should run first: it calls LoadAllSettingsAsync,
 * which reads the SettingKey entries one at a time. It swaps null or out-of-range values for
 * defaults, rebuilds brushes and the subtitles window rectangle from stored strings, and assigns
 * each result through the generated properties so bound views are notified. After that, most
 * Set...Async methods update one property and then write the same key back, turning brushes and
 * the rectangle into strings. A UI language change also broadcasts a UiLanguageChangedMessage.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Pelbenor.ai.Core.Services.Contracts;
using Pelbenor.ai.Core.Helpers;
using Windows.Foundation;
using Microsoft.UI.Xaml.Media;
using Pelbenor.ai.Core.Enums;
using System.Diagnostics.CodeAnalysis;
using Pelbenor.ai.Languages;
using CommunityToolkit.Mvvm.Messaging;
using Pelbenor.ai.Core.Messages;

namespace Pelbenor.ai.Core.Services
{
    public partial class PreferredSettingsService : ObservableRecipient, IPreferredSettingsService
    {
        /// <summary>
        /// PreferredSettingsServiceがサポートするすべての設定項目のキーを定義するクラス。
        /// ILocalSettingsServiceで使用されるキー名と一致させる必要がある。
        /// </summary>
        public static class SettingKey
        {
            /// <summary>
            /// nameof yields the identifier text, so each key string equals its constant's name,
            /// e.g. "QuickStartGuideHadSeen". Renaming a constant therefore changes the storage
            /// key, and values saved under the old name are no longer read. The spelling "Histroy"
            /// is part of the stored key.
            /// </summary>
            public const string QuickStartGuideHadSeen = nameof(QuickStartGuideHadSeen);
            public const string UiLanguage = nameof(UiLanguage);
            public const string TranscribeSpokenLanguage = nameof(TranscribeSpokenLanguage);
            public const string TranscribeSpokenLanguage2 = nameof(TranscribeSpokenLanguage2);
            public const string AiTranslateSpokenLanguage1 = nameof(AiTranslateSpokenLanguage1);
            public const string AiTranslateSpokenLanguage2 = nameof(AiTranslateSpokenLanguage2);
            public const string AiChatSpokenLanguage = nameof(AiChatSpokenLanguage);
            public const string MicrophoneName = nameof(MicrophoneName);
            public const string VoiceGender = nameof(VoiceGender);
            public const string SpeakerName = nameof(SpeakerName);
            public const string ContentFontSize = nameof(ContentFontSize);
            public const string SummaryTemplate = nameof(SummaryTemplate);
            public const string PriorityLanguage = nameof(PriorityLanguage);
            public const string SubtitlesWindowTextFontSize = nameof(SubtitlesWindowTextFontSize);
            public const string SubtitlesWindowOriginalTextBrush = nameof(SubtitlesWindowOriginalTextBrush);
            public const string SubtitlesWindowTranslationTextBrush = nameof(SubtitlesWindowTranslationTextBrush);
            public const string SubtitlesWindowBackgroundOpacityValue = nameof(SubtitlesWindowBackgroundOpacityValue);
            public const string SubtitlesWindowLastRect = nameof(SubtitlesWindowLastRect);
            public const string SystemGlossaryMode = nameof(SystemGlossaryMode);
            public const string GlossaryIsOpen = nameof(GlossaryIsOpen);
            public const string GlossaryText = nameof(GlossaryText);
            public const string FuzzyWordIsOpen = nameof(FuzzyWordIsOpen);
            public const string FuzzyWordText = nameof(FuzzyWordText);
            public const string TranslationDictionaryIsOpen = nameof(TranslationDictionaryIsOpen);
            public const string TranslationDictionaryText = nameof(TranslationDictionaryText);
            public const string TtsSpeakerIsOpen = nameof(TtsSpeakerIsOpen);
            public const string TtsSpeakerName = nameof(TtsSpeakerName);
            public const string SpeakerDiarizationIsOpen = nameof(SpeakerDiarizationIsOpen);
            public const string RecordSettingTranslateLanguage = nameof(RecordSettingTranslateLanguage);
            public const string GPTProvider = nameof(GPTProvider);
            public const string GPTModel = nameof(GPTModel);
            public const string HistroySortType = nameof(HistroySortType);
            public const string HistroySortByAscending = nameof(HistroySortByAscending);
            public const string AiModel = nameof(AiModel);
            public const string TranslateSimultaneousMode = nameof(TranslateSimultaneousMode);
            public const string TranscribeTranslateSpeechRate = nameof(TranscribeTranslateSpeechRate);
        }

        /// <summary>
        /// Single persistence backend: the load path reads through it and the setters write through
        /// it. It is supplied by the constructor and never replaced.
        /// </summary>
        private readonly ILocalSettingsService _localSettingsService;

        /// <summary>
        /// [ObservableProperty] makes the toolkit generate a public PascalCase property for each
        /// field, e.g. QuickStartGuideHadSeen, that raises PropertyChanged on change; this is why
        /// the class is partial. The initializers below are the values seen before InitializeAsync
        /// finishes, and some remain the fallback when a stored value is rejected.
        /// </summary>
        [ObservableProperty] private bool _quickStartGuideHadSeen;
        [ObservableProperty] private string _uiLanguage = "en";
        [ObservableProperty] private string _transcribeSpokenLanguage = "en-US";
        [ObservableProperty] private string _transcribeSpokenLanguage2 = "";
        [ObservableProperty] private string _aiTranslateSpokenLanguage1 = "en-US";
        [ObservableProperty] private string _aiTranslateSpokenLanguage2 = "en-US";
        [ObservableProperty] private string _aiChatSpokenLanguage = "en-US";
        [ObservableProperty] private string _microphoneName = "Default";
        [ObservableProperty] private LanguageInfo.VoiceGender _voiceGender;
        [ObservableProperty] private string _speakerName = "";
        [ObservableProperty] private double _contentFontSize = 16.0;
        [ObservableProperty] private string _summaryTemplate = "General";
        /// <summary>
        /// Has no initializer, so it is null until loaded and stays null when nothing is stored.
        /// Consumers must handle a null array.
        /// </summary>
        [ObservableProperty] private string[] _priorityLanguage;
        [ObservableProperty] private double _subtitlesWindowTextFontSize = 24.0;
        [ObservableProperty] private SolidColorBrush _subtitlesWindowOriginalTextBrush = new(Windows.UI.Color.FromArgb(255, 255, 254, 0));
        [ObservableProperty] private SolidColorBrush _subtitlesWindowTranslationTextBrush = new(Windows.UI.Color.FromArgb(255, 3, 255, 255));
        [ObservableProperty] private double _subtitlesWindowBackgroundOpacityValue = 0.7;
        /// <summary>
        /// Nullable because no position may have been saved; it stays null unless a stored string
        /// parses as a rectangle.
        /// </summary>
        [ObservableProperty] private Rect? _subtitlesWindowLastRect;
        [ObservableProperty] private bool _glossaryIsOpen;
        [ObservableProperty] private string _glossaryText = "";
        [ObservableProperty] private string _systemGlossaryMode = "";
        [ObservableProperty] private bool _fuzzyWordIsOpen;
        [ObservableProperty] private string _fuzzyWordText = "";
        [ObservableProperty] private bool _translationDictionaryIsOpen;
        [ObservableProperty] private string _translationDictionaryText = "";
        [ObservableProperty] public bool _ttsSpeakerIsOpen;
        [ObservableProperty] public string _ttsSpeakerName;
        [ObservableProperty] public bool _speakerDiarizationIsOpen;
        [ObservableProperty] private string _recordSettingTranslateLanguage = "";
        [ObservableProperty] public string _gptProvider = "OpenAI";
        [ObservableProperty] public string _gptModel = "GPT-4o mini";
        [ObservableProperty] private SortCategory _histroySortType;
        [ObservableProperty] private bool _histroySortByAscending = true;
        /// <summary>
        /// Load maps a stored 0 to 1, so after InitializeAsync this is at least 1.
        /// </summary>
        [ObservableProperty] public ulong _aiModel = 1;
        [ObservableProperty] public int _translateSimultaneousMode;
        [ObservableProperty] public int _transcribeTranslateSpeechRate;

        /// <summary>
        /// Only stores the dependency; nothing is read here, so the properties keep their field
        /// defaults until InitializeAsync is awaited.
        /// </summary>
        public PreferredSettingsService(ILocalSettingsService localSettingsService)
        {
            _localSettingsService = localSettingsService;
        }

        public async Task InitializeAsync()
        {
            // Awaiting the load means callers see fully populated properties once InitializeAsync
            // completes.
            await LoadAllSettingsAsync();
            await Task.CompletedTask;
        }

        /// <summary>
        /// Reads are awaited one after another and each assignment raises PropertyChanged
        /// immediately, so observers can see a partly loaded state while this runs. Each value is
        /// checked on its own; a rejected value does not affect the others.
        /// </summary>
        private async Task LoadAllSettingsAsync()
        {
            // 個別の設定値をLocalSettingsServiceから読み込み
            QuickStartGuideHadSeen = await _localSettingsService.ReadSettingAsync<bool>(SettingKey.QuickStartGuideHadSeen);

            string uiLanguage = await _localSettingsService.ReadSettingAsync<string>(SettingKey.UiLanguage);
            // A null read means nothing usable was stored, so the current UI culture name is used
            // instead of the "en" initializer, e.g. "ja-JP" on a Japanese system. The same
            // fallback applies to the spoken-language keys below, except
            // TranscribeSpokenLanguage2.
            UiLanguage = uiLanguage ?? System.Globalization.CultureInfo.CurrentUICulture.ToString();

            string transcribeSpokenLanguage = await _localSettingsService.ReadSettingAsync<string>(SettingKey.TranscribeSpokenLanguage);
            TranscribeSpokenLanguage = transcribeSpokenLanguage ?? System.Globalization.CultureInfo.CurrentUICulture.ToString();

            string transcribeSpokenLanguage2 = await _localSettingsService.ReadSettingAsync<string>(SettingKey.TranscribeSpokenLanguage2);
            // The second transcription language falls back to an empty string rather than a
            // culture name.
            TranscribeSpokenLanguage2 = transcribeSpokenLanguage2 ?? "";

            string aiTranslateLang1 = await _localSettingsService.ReadSettingAsync<string>(SettingKey.AiTranslateSpokenLanguage1);
            AiTranslateSpokenLanguage1 = aiTranslateLang1 ?? System.Globalization.CultureInfo.CurrentUICulture.ToString();

            string aiTranslateLang2 = await _localSettingsService.ReadSettingAsync<string>(SettingKey.AiTranslateSpokenLanguage2);
            AiTranslateSpokenLanguage2 = aiTranslateLang2 ?? System.Globalization.CultureInfo.CurrentUICulture.ToString();

            string aiChatSpokenLanguage = await _localSettingsService.ReadSettingAsync<string>(SettingKey.AiChatSpokenLanguage);
            AiChatSpokenLanguage = aiChatSpokenLanguage ?? System.Globalization.CultureInfo.CurrentUICulture.ToString();

            string microphoneName = await _localSettingsService.ReadSettingAsync<string>(SettingKey.MicrophoneName);
            MicrophoneName = microphoneName ?? "Default";

            // Used as returned with no fallback or range check, unlike the string settings.
            VoiceGender = await _localSettingsService.ReadSettingAsync<LanguageInfo.VoiceGender>(SettingKey.VoiceGender);

            string speakerName = await _localSettingsService.ReadSettingAsync<string>(SettingKey.SpeakerName);
            SpeakerName = speakerName ?? "";

            string recordSettingTranslateLanguage = await _localSettingsService.ReadSettingAsync<string>(SettingKey.RecordSettingTranslateLanguage);
            RecordSettingTranslateLanguage = recordSettingTranslateLanguage ?? "";

            double contentFontSize = await _localSettingsService.ReadSettingAsync<double>(SettingKey.ContentFontSize);
            // Accepts only 8 to 128 inclusive. A stored 4, or 0, fails the check and
            // ContentFontSize keeps its current value (16.0 on first load); 20 is accepted.
            if (contentFontSize >= 8 && contentFontSize <= 128)
            {
                ContentFontSize = contentFontSize;
            }

            string summaryTemplate = await _localSettingsService.ReadSettingAsync<string>(SettingKey.SummaryTemplate);
            SummaryTemplate = summaryTemplate ?? "General";

            // Assigned raw first and filtered on the next line, so observers get two change
            // notifications when an array is stored.
            PriorityLanguage = await _localSettingsService.ReadSettingAsync<string[]>(SettingKey.PriorityLanguage);
            
            // PriorityLanguageからLocaleForBiT（kind: bit）を除外
            PriorityLanguage = PriorityLanguage?.Where(lang => !lang.Equals(LanguageInfo.LocaleForBiT)).ToArray();

            double subtitlesWindowTextFontSize = await _localSettingsService.ReadSettingAsync<double>(SettingKey.SubtitlesWindowTextFontSize);
            // Wider range than ContentFontSize: 8 to 512 inclusive. A stored 600 is rejected and
            // the value stays at its default of 24.0.
            if (subtitlesWindowTextFontSize >= 8 && subtitlesWindowTextFontSize <= 512)
            {
                SubtitlesWindowTextFontSize = subtitlesWindowTextFontSize;
            }

            string originalBrush = await _localSettingsService.ReadSettingAsync<string>(SettingKey.SubtitlesWindowOriginalTextBrush);
            // The setters save colors as "#AARRGGBB" text. The null check runs before parsing, and
            // a null or unparseable string falls back to Global.SubtitlesWindowOriginalTextColor
            // rather than to the field initializer.
            if (originalBrush != null && Generic.TryParseColor(originalBrush, out var parsedOriginalColor))
            {
                SubtitlesWindowOriginalTextBrush = new SolidColorBrush(parsedOriginalColor);
            }
            else
            {
                SubtitlesWindowOriginalTextBrush = new SolidColorBrush(Global.SubtitlesWindowOriginalTextColor);
            }

            string translationBrush = await _localSettingsService.ReadSettingAsync<string>(SettingKey.SubtitlesWindowTranslationTextBrush);
            // Same round trip as the original-text brush, with
            // Global.SubtitlesWindowTranslationTextColor as the fallback.
            if (translationBrush != null && Generic.TryParseColor(translationBrush, out var parsedTranslationColor))
            {
                SubtitlesWindowTranslationTextBrush = new SolidColorBrush(parsedTranslationColor);
            }
            else
            {
                SubtitlesWindowTranslationTextBrush = new SolidColorBrush(Global.SubtitlesWindowTranslationTextColor);
            }

            double subtitlesWindowBackgroundOpacityValue = await _localSettingsService.ReadSettingAsync<double>(SettingKey.SubtitlesWindowBackgroundOpacityValue);
            // The lower bound is exclusive: 0 is rejected and the default 0.7 stays, while 1 and
            // 0.5 are accepted.
            if (subtitlesWindowBackgroundOpacityValue > 0 && subtitlesWindowBackgroundOpacityValue <= 1)
            {
                SubtitlesWindowBackgroundOpacityValue = subtitlesWindowBackgroundOpacityValue;
            }

            // The ?? "" means TryParseRect never receives null. A missing or malformed string
            // leaves SubtitlesWindowLastRect at null.
            string lastRectString = await _localSettingsService.ReadSettingAsync<string>(SettingKey.SubtitlesWindowLastRect) ?? "";
            if (NativeHelper.TryParseRect(lastRectString, out var rect))
            {
                SubtitlesWindowLastRect = rect;
            }

            // Text settings fall back to empty strings, so consumers get "" rather than null after
            // load.
            string systemGlossaryMode = await _localSettingsService.ReadSettingAsync<string>(SettingKey.SystemGlossaryMode);
            SystemGlossaryMode = systemGlossaryMode ?? "";

            // Each feature stores an on/off flag and its text under separate keys; the flags are
            // used as read and the texts get a null fallback.
            GlossaryIsOpen = await _localSettingsService.ReadSettingAsync<bool>(SettingKey.GlossaryIsOpen);
            string glossaryText = await _localSettingsService.ReadSettingAsync<string>(SettingKey.GlossaryText);
            GlossaryText = glossaryText ?? "";

            FuzzyWordIsOpen = await _localSettingsService.ReadSettingAsync<bool>(SettingKey.FuzzyWordIsOpen);
            string fuzzyWordText = await _localSettingsService.ReadSettingAsync<string>(SettingKey.FuzzyWordText);
            FuzzyWordText = fuzzyWordText ?? "";

            TranslationDictionaryIsOpen = await _localSettingsService.ReadSettingAsync<bool>(SettingKey.TranslationDictionaryIsOpen);
            string translationDictionaryText = await _localSettingsService.ReadSettingAsync<string>(SettingKey.TranslationDictionaryText);
            TranslationDictionaryText = translationDictionaryText ?? "";

            var gptProvider = await _localSettingsService.ReadSettingAsync<string>(SettingKey.GPTProvider);
            // Null or empty leaves the "OpenAI" initializer in place. Any other value collapses to
            // one of two names: "AzureOpenAI" matches only exactly, since == is ordinal and
            // case-sensitive, so "azureopenai" becomes "OpenAI".
            if (!string.IsNullOrEmpty(gptProvider))
            {
                GptProvider = (gptProvider == "AzureOpenAI") ? "AzureOpenAI" : "OpenAI";
            }

            // Enum and flag values are used as read, with no fallback.
            HistroySortType = await _localSettingsService.ReadSettingAsync<SortCategory>(SettingKey.HistroySortType);
            HistroySortByAscending = await _localSettingsService.ReadSettingAsync<bool>(SettingKey.HistroySortByAscending);

            SpeakerDiarizationIsOpen = await _localSettingsService.ReadSettingAsync<bool>(SettingKey.SpeakerDiarizationIsOpen);

            TtsSpeakerIsOpen = await _localSettingsService.ReadSettingAsync<bool>(SettingKey.TtsSpeakerIsOpen);
            string ttsSpeakerName = await _localSettingsService.ReadSettingAsync<string>(SettingKey.TtsSpeakerName);
            // Falls back to "Default" because the field itself has no initializer.
            TtsSpeakerName = ttsSpeakerName ?? "Default";

            // Both integer modes are used as read, with no range check.
            TranslateSimultaneousMode = await _localSettingsService.ReadSettingAsync<int>(SettingKey.TranslateSimultaneousMode);
            TranscribeTranslateSpeechRate = await _localSettingsService.ReadSettingAsync<int>(SettingKey.TranscribeTranslateSpeechRate);

            var aiModelValue = await _localSettingsService.ReadSettingAsync<ulong>(SettingKey.AiModel);
            // A stored 0 is treated as unset and replaced by 1; a stored 5 is kept as 5.
            AiModel = aiModelValue > 0 ? aiModelValue : 1; // デフォルト値
        }

        /// <summary>
        /// The setters share one pattern: assign the property first so bound views update at once,
        /// then await the save. If the save throws, the in-memory value has already changed.
        /// </summary>
        public async Task SetQuickStartGuideHadSeenAsync(bool hadSeen)
        {
            QuickStartGuideHadSeen = hadSeen;
            await _localSettingsService.SaveSettingAsync(SettingKey.QuickStartGuideHadSeen, hadSeen);
        }

        public async Task SetUiLanguageAsync(string language)
        {
            // The property is set and saved before the message goes out, so recipients that read
            // UiLanguage see the new value. The message is not sent if the save throws.
            UiLanguage = language;
            await _localSettingsService.SaveSettingAsync(SettingKey.UiLanguage, language);
            // メッセージを送信してLanguageListの再初期化を促す
            WeakReferenceMessenger.Default.Send(new UiLanguageChangedMessage(language));
        }

        public async Task SetTranscribeSpokenLanguageAsync(string language)
        {
            TranscribeSpokenLanguage = language;
            await _localSettingsService.SaveSettingAsync(SettingKey.TranscribeSpokenLanguage, language);
        }

        public async Task SetTranscribeSpokenLanguage2Async(string language)
        {
            TranscribeSpokenLanguage2 = language;
            await _localSettingsService.SaveSettingAsync(SettingKey.TranscribeSpokenLanguage2, language);
        }

        public async Task SetAiTranslateSpokenLanguage1Async(string language)
        {
            AiTranslateSpokenLanguage1 = language;
            await _localSettingsService.SaveSettingAsync(SettingKey.AiTranslateSpokenLanguage1, language);
        }

        public async Task SetAiTranslateSpokenLanguage2Async(string language)
        {
            AiTranslateSpokenLanguage2 = language;
            await _localSettingsService.SaveSettingAsync(SettingKey.AiTranslateSpokenLanguage2, language);
        }

        public async Task SetAiChatSpokenLanguageAsync(string language)
        {
            AiChatSpokenLanguage = language;
            await _localSettingsService.SaveSettingAsync(SettingKey.AiChatSpokenLanguage, language);
        }

        public async Task SetMicrophoneNameAsync(string name)
        {
            MicrophoneName = name;
            await _localSettingsService.SaveSettingAsync(SettingKey.MicrophoneName, name);
        }

        public async Task SetVoiceGenderAsync(LanguageInfo.VoiceGender voiceGender)
        {
            VoiceGender = voiceGender;
            await _localSettingsService.SaveSettingAsync(SettingKey.VoiceGender, voiceGender);
        }

        public async Task SetSpeakerNameAsync(string name)
        {
            SpeakerName = name;
            await _localSettingsService.SaveSettingAsync(SettingKey.SpeakerName, name);
        }

        /// <summary>
        /// No range check here, but load accepts only 8 to 128, so a size outside that range is
        /// saved yet dropped on the next start.
        /// </summary>
        public async Task SetContentFontSizeAsync(double fontSize)
        {
            ContentFontSize = fontSize;
            await _localSettingsService.SaveSettingAsync(SettingKey.ContentFontSize, fontSize);
        }

        public async Task SetSummaryTemplateAsync(string summaryTemplate)
        {
            SummaryTemplate = summaryTemplate;
            await _localSettingsService.SaveSettingAsync(SettingKey.SummaryTemplate, summaryTemplate);
        }

        /// <summary>
        /// Stored as given; entries equal to LanguageInfo.LocaleForBiT are removed only when
        /// loading.
        /// </summary>
        public async Task SetPriorityLanguageAsync(string[] priorityLanguage)
        {
            PriorityLanguage = priorityLanguage;
            await _localSettingsService.SaveSettingAsync(SettingKey.PriorityLanguage, priorityLanguage);
        }

        /// <summary>
        /// Load accepts only 8 to 512, so a value outside that range is saved but not restored.
        /// </summary>
        public async Task SetSubtitlesWindowTextFontSizeAsync(double fontSize)
        {
            SubtitlesWindowTextFontSize = fontSize;
            await _localSettingsService.SaveSettingAsync(SettingKey.SubtitlesWindowTextFontSize, fontSize);
        }

        public async Task SetSubtitlesWindowOriginalTextBrushAsync(SolidColorBrush brush)
        {
            SubtitlesWindowOriginalTextBrush = brush;
            var color = brush.Color;
            // Each channel becomes two uppercase hex digits in ARGB order, e.g. A=255, R=16, G=32,
            // B=48 gives "#FF102030", the text that load parses back with Generic.TryParseColor.
            string hexColor = $"#{color.A:X2}{color.R:X2}{color.G:X2}{color.B:X2}";
            await _localSettingsService.SaveSettingAsync(SettingKey.SubtitlesWindowOriginalTextBrush, hexColor);
        }

        public async Task SetSubtitlesWindowTranslationTextBrushAsync(SolidColorBrush brush)
        {
            // Same encoding as the original-text brush, so both keys share one string format.
            SubtitlesWindowTranslationTextBrush = brush;
            var color = brush.Color;
            string hexColor = $"#{color.A:X2}{color.R:X2}{color.G:X2}{color.B:X2}";
            await _localSettingsService.SaveSettingAsync(SettingKey.SubtitlesWindowTranslationTextBrush, hexColor);
        }

        public async Task SetSubtitlesWindowBackgroundOpacityValueAsync(double value)
        {
            // Load accepts only values above 0 and up to 1, so saving 0 here brings back 0.7 on
            // the next start.
            SubtitlesWindowBackgroundOpacityValue = value;
            await _localSettingsService.SaveSettingAsync(SettingKey.SubtitlesWindowBackgroundOpacityValue, value);
        }

        public async Task SetSubtitlesWindowLastRectAsync(Rect rect)
        {
            SubtitlesWindowLastRect = rect;
            // NativeHelper.RectToString produces the text that NativeHelper.TryParseRect reads
            // back during load, so these two must stay in the same format.
            string value = NativeHelper.RectToString(rect);
            await _localSettingsService.SaveSettingAsync(SettingKey.SubtitlesWindowLastRect, value);
        }

        public async Task SetGlossaryIsOpenAsync(bool isOpen)
        {
            GlossaryIsOpen = isOpen;
            await _localSettingsService.SaveSettingAsync(SettingKey.GlossaryIsOpen, isOpen);
        }

        public async Task SetGlossaryTextAsync(string glossary)
        {
            GlossaryText = glossary;
            await _localSettingsService.SaveSettingAsync(SettingKey.GlossaryText, glossary);
        }

        public async Task SetSystemGlossaryModeAsync(string mode)
        {
            SystemGlossaryMode = mode;
            await _localSettingsService.SaveSettingAsync(SettingKey.SystemGlossaryMode, mode);
        }

        public async Task SetFuzzyWordIsOpenAsync(bool isOpen)
        {
            FuzzyWordIsOpen = isOpen;
            await _localSettingsService.SaveSettingAsync(SettingKey.FuzzyWordIsOpen, isOpen);
        }

        public async Task SetFuzzyWordTextAsync(string text)
        {
            FuzzyWordText = text;
            await _localSettingsService.SaveSettingAsync(SettingKey.FuzzyWordText, text);
        }

        public async Task SetTranslationDictionaryIsOpenAsync(bool isOpen)
        {
            TranslationDictionaryIsOpen = isOpen;
            await _localSettingsService.SaveSettingAsync(SettingKey.TranslationDictionaryIsOpen, isOpen);
        }

        public async Task SetTranslationDictionaryTextAsync(string text)
        {
            TranslationDictionaryText = text;
            await _localSettingsService.SaveSettingAsync(SettingKey.TranslationDictionaryText, text);
        }

        public async Task SetRecordSettingTranslateLanguageAsync(string language)
        {
            RecordSettingTranslateLanguage = language;
            await _localSettingsService.SaveSettingAsync(SettingKey.RecordSettingTranslateLanguage, language);
        }

        public async Task SetGptProviderAsync(string gptProvider)
        {
            // Saved as given; load keeps only "AzureOpenAI" as written and turns any other
            // non-empty value into "OpenAI".
            GptProvider = gptProvider;
            await _localSettingsService.SaveSettingAsync(SettingKey.GPTProvider, gptProvider);
        }

        public async Task SetGptModelAsync(string gptModel)
        {
            GptModel = gptModel;
            await Task.CompletedTask;
        }

        public async Task SetAiModelAsync(ulong aiModel)
        {
            // A 0 is saved as given but becomes 1 on the next load.
            AiModel = aiModel;
            await _localSettingsService.SaveSettingAsync(SettingKey.AiModel, aiModel);
        }

        public async Task SetTtsSpeakerIsOpenAsync(bool isOpen)
        {
            TtsSpeakerIsOpen = isOpen;
            await _localSettingsService.SaveSettingAsync(SettingKey.TtsSpeakerIsOpen, isOpen);
        }

        public async Task SetTtsSpeakerNameAsync(string name)
        {
            TtsSpeakerName = name;
            await _localSettingsService.SaveSettingAsync(SettingKey.TtsSpeakerName, name);
        }

        public async Task SetSpeakerDiarizationIsOpenAsync(bool isOpen)
        {
            SpeakerDiarizationIsOpen = isOpen;
            await _localSettingsService.SaveSettingAsync(SettingKey.SpeakerDiarizationIsOpen, isOpen);
        }

        public async Task SetHistorySortTypeAsync(SortCategory type)
        {
            // The method name uses History, but the property and key use the Histroy spelling,
            // which matches what load reads.
            HistroySortType = type;
            await _localSettingsService.SaveSettingAsync(SettingKey.HistroySortType, type);
        }

        public async Task SetHistorySortByAscendingAsync(bool isAscending)
        {
            HistroySortByAscending = isAscending;
            await _localSettingsService.SaveSettingAsync(SettingKey.HistroySortByAscending, isAscending);
        }

        public async Task SetTranslateSimultaneousModeAsync(int mode)
        {
            // Saved as a plain int; load applies no range check to it.
            TranslateSimultaneousMode = mode;
            await _localSettingsService.SaveSettingAsync(SettingKey.TranslateSimultaneousMode, mode);
        }

        public async Task SetTranscribeTranslateSpeechRateAsync(int rateMode)
        {
            TranscribeTranslateSpeechRate = rateMode;
            await _localSettingsService.SaveSettingAsync(SettingKey.TranscribeTranslateSpeechRate, rateMode);
        }
    }
}
