/*
 * Defines the built-in transcriber presets and where they are kept. Most classes derive from
 * Nucs.JsonSettings and persist to a JSON file named after the class. Their EnsureConfig checks
 * the loaded config and, when it is empty or is not the expected preset, builds the default preset
 * and calls Save. TranscriberConfigForTallevik is the exception: it is a plain class whose presets
 * live only in memory. Presets get titles and locales from the LanguageHelper that App.GetService
 * returns, so the app's services must be available before EnsureConfig runs.
 */
using Nucs.JsonSettings;
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Languages;
using WinAppTools.Extensions;

namespace Pelbenor.ai.Core.Settings
{
    /// <summary>
    /// Holds the list of general-purpose presets in TranscriberConfigForCustom.json.
    /// </summary>
    internal class TranscriberConfigForCustom : JsonSettings
    {
        public static string DefaultFileName => nameof(TranscriberConfigForCustom) + ".json";
        public override string FileName { get; set; } = DefaultFileName;

        /// <summary>
        /// Outside this class the collection can be changed in place but not replaced; only
        /// ResetAllConfig swaps in a new one.
        /// </summary>
        public ObservableCollection<TranscriberConfig> Config { get; private set; } = new ObservableCollection<TranscriberConfig>();

        public void EnsureConfig()
        {
            // OverrideSerializerSettings is static on JsonSettings, so this unindented output also
            // applies to every other settings file saved afterwards in the process.
            JsonSettings.OverrideSerializerSettings = new JsonSerializerSettings
            {
                Formatting = Formatting.None,
            };
            
            // A null or empty list is refilled with the five defaults, which are saved at once. A
            // non-empty list, even an edited one, is kept as is.
            if (Config == null || Config.Count == 0)
            {
                ResetAllConfig();
            }
        }

        /// <summary>
        /// Discards all current presets and rebuilds them in the order meeting, interview, speech,
        /// conference, classroom.
        /// </summary>
        public void ResetAllConfig()
        {
            var langHelper = App.GetService<LanguageHelper>();
            // Maps the UI culture to a speech-to-text locale, with "en-US" passed as the second
            // argument.
            var cfgBiLocale = langHelper.GetSttLanguageInfo(System.Globalization.CultureInfo.CurrentUICulture.Name, "en-US").Locale;
            // The second language pairs any non-English UI locale with en-US and pairs en-US with
            // es-ES, so the pair never repeats a locale. For example, ja-JP gives [ja-JP, en-US],
            // and en-US gives [en-US, es-ES].
            string cfgBiLocale2 = (cfgBiLocale != "en-US") ? "en-US" : "es-ES";
            // Translation target for the English-recognition presets: English speech is
            // translated into es-ES when the UI is English, otherwise into the UI locale.
            string englishPresetTargetLocale = (cfgBiLocale != "en-US") ? cfgBiLocale : "es-ES";

            // Interview and speech are the only presets with EnableRTI, and meeting and conference
            // turn captions on. Speech and conference recognize only en-US. Classroom recognizes
            // the UI locale alone with default translation settings.
            ObservableCollection<TranscriberConfig> cfgs = new ObservableCollection<TranscriberConfig>
            {
                new TranscriberConfig
                {
                    #region Meeting
                    // Meeting recognizes both locales of the pair with bidirectional translation.
                    // It is the only preset in this class that names its inputs, the default
                    // microphone and the default speaker.
                    Title = langHelper.Online_Bilingual_Meeting_,
                    BuiltInIcon = "icn_meeting",
                    ContentType = Transcript.ContentTypes.Meeting.ToEnumMemberAttrValue(),
                    EnableCaption = true,
                    SpeechServiceConfig = new SpeechServiceConfig()
                    {
                        SpeechRecognitionLanguages = [cfgBiLocale, cfgBiLocale2]
                    },
                    SpeechAudioCapturerConfig = new SpeechAudioCapturerConfig()
                    {
                        InputMicrophone = "Default",
                        InputSpeaker = "Default"
                    },
                    TranslationConfig = new TranslationConfig()
                    {
                        LanguageLocale = LanguageInfo.LocaleForBiT,
                        TranslationMode = (int)TranslationConfig.TranslationModes.Bidirectional
                    },
                    LanguageResourcesConfig = new LanguageResourcesConfig()
                    #endregion
                },
                new TranscriberConfig
                {
                    #region Interview
                    Title = langHelper.Bilingual_Secretary_,
                    BuiltInIcon = "icn_conversation",
                    ContentType = Transcript.ContentTypes.Interview.ToEnumMemberAttrValue(),
                    EnableCaption = false,
                    SpeechServiceConfig = new SpeechServiceConfig()
                    {
                        SpeechRecognitionLanguages = [cfgBiLocale, cfgBiLocale2]
                    },
                    SpeechAudioCapturerConfig = new SpeechAudioCapturerConfig(),
                    TranslationConfig = new TranslationConfig()
                    {
                        LanguageLocale = LanguageInfo.LocaleForBiT,
                        TranslationMode = (int)TranslationConfig.TranslationModes.Bidirectional,
                        EnableRTI = true
                    },
                    LanguageResourcesConfig = new LanguageResourcesConfig()
                    #endregion
                },
                new TranscriberConfig
                {
                    #region Speech
                    Title = langHelper.Speech_Interpretation_,
                    BuiltInIcon = "icn_lecture",
                    ContentType = Transcript.ContentTypes.Speech.ToEnumMemberAttrValue(),
                    EnableCaption = false,
                    SpeechServiceConfig = new SpeechServiceConfig()
                    {
                        SpeechRecognitionLanguages = ["en-US"]
                    },
                    SpeechAudioCapturerConfig = new SpeechAudioCapturerConfig(),
                    TranslationConfig = new TranslationConfig()
                    {
                        LanguageLocale = englishPresetTargetLocale,
                        TranslationMode = (int)TranslationConfig.TranslationModes.Bidirectional,
                        EnableRTI = true
                    },
                    LanguageResourcesConfig = new LanguageResourcesConfig()
                    #endregion
                },
                new TranscriberConfig
                {
                    #region Conference
                    Title = langHelper.Conference_Translation_and_Subtitles_,
                    BuiltInIcon = "icn_general",
                    ContentType = Transcript.ContentTypes.GeneralDetailed.ToEnumMemberAttrValue(),
                    EnableCaption = true,
                    SpeechServiceConfig = new SpeechServiceConfig()
                    {
                        SpeechRecognitionLanguages = ["en-US"]
                    },
                    SpeechAudioCapturerConfig = new SpeechAudioCapturerConfig(),
                    TranslationConfig = new TranslationConfig()
                    {
                        LanguageLocale = englishPresetTargetLocale,
                        TranslationMode = (int)TranslationConfig.TranslationModes.Bidirectional
                    },
                    LanguageResourcesConfig = new LanguageResourcesConfig()
                    #endregion
                },
                new TranscriberConfig
                {
                    #region Classroom
                    Title = langHelper.Lecture_Notes_,
                    BuiltInIcon = "icn_course",
                    ContentType = Transcript.ContentTypes.Course.ToEnumMemberAttrValue(),
                    EnableCaption = false,
                    SpeechServiceConfig = new SpeechServiceConfig()
                    {
                        SpeechRecognitionLanguages = [cfgBiLocale]
                    },
                    SpeechAudioCapturerConfig = new SpeechAudioCapturerConfig(),
                    TranslationConfig = new TranslationConfig(),
                    LanguageResourcesConfig = new LanguageResourcesConfig()
                    #endregion
                }
            };
            // A new collection replaces the old one rather than being cleared, so any holder of
            // the old reference no longer sees the presets.
            Config = cfgs;

            // Writes the new presets to the file right away, so a reset lasts across restarts
            // without another call.
            Save();
        }
    }

    /// <summary>
    /// Holds the single file-import preset in TranscriberConfigForImport.json.
    /// </summary>
    internal class TranscriberConfigForImport : JsonSettings
    {
        public static string DefaultFileName => nameof(TranscriberConfigForImport) + ".json";
        public override string FileName { get; set; } = DefaultFileName;

        public TranscriberConfig Config { get; set; } = new TranscriberConfig();

        public void EnsureConfig()
        {
            // The built-in icon marks the stored config as the import preset. Any other icon
            // replaces the whole config, which discards every other stored value.
            if (Config.BuiltInIcon != "icn_upload")
            {
                var langHelper = App.GetService<LanguageHelper>();
                var uiSttLocale = langHelper.GetSttLanguageInfo(System.Globalization.CultureInfo.CurrentUICulture.Name, "en-US").Locale;

                // Recognition uses the UI locale alone, and both input device names are set empty.
                Config = new TranscriberConfig
                {
                    #region File Import
                    Title = langHelper.File_Import_,
                    BuiltInIcon = "icn_upload",
                    SpeechServiceConfig = new SpeechServiceConfig()
                    {
                        SpeechRecognitionLanguages = [uiSttLocale]
                    },
                    SpeechAudioCapturerConfig = new SpeechAudioCapturerConfig()
                    {
                        InputMicrophone = string.Empty,
                        InputSpeaker = string.Empty,
                    },
                    #endregion
                };

                // Saves only when the preset was rebuilt; a stored config that passes the check is
                // left untouched.
                Save();
            }
        }
    }

    /// <summary>
    /// Holds the voice-recording preset in TranscriberConfigForRecord.json and checks it the same
    /// way as the import preset, keyed on the "icn_voice_recording" icon.
    /// </summary>
    internal class TranscriberConfigForRecord : JsonSettings
    {
        public static string DefaultFileName => nameof(TranscriberConfigForRecord) + ".json";
        public override string FileName { get; set; } = DefaultFileName;

        public TranscriberConfig Config { get; set; } = new TranscriberConfig();

        public void EnsureConfig()
        {
            if (Config.BuiltInIcon != "icn_voice_recording")
            {
                var langHelper = App.GetService<LanguageHelper>();
                var uiSttLocale = langHelper.GetSttLanguageInfo(System.Globalization.CultureInfo.CurrentUICulture.Name, "en-US").Locale;

                // No capturer, translation or language-resource config is set here, so those keep
                // TranscriberConfig's own defaults.
                Config = new TranscriberConfig
                {
                    #region Record
                    Title = langHelper.Voice_Recording_,
                    BuiltInIcon = "icn_voice_recording",
                    SpeechServiceConfig = new SpeechServiceConfig()
                    {
                        SpeechRecognitionLanguages = [uiSttLocale]
                    },
                    #endregion
                };

                Save();
            }
        }
    }

    /// <summary>
    /// Does not derive from JsonSettings, so it has no file and no Save. Each new instance starts
    /// empty until EnsureConfig fills it.
    /// </summary>
    internal class TranscriberConfigForTallevik
    {
        public ObservableCollection<TranscriberConfig> Config { get; private set; } = new ObservableCollection<TranscriberConfig>();

        public void EnsureConfig()
        {
            if (Config == null || Config.Count == 0)
            {
                ResetAllConfig();
            }
        }

        public void ResetAllConfig()
        {
            var langHelper = App.GetService<LanguageHelper>();
            // These locales are fixed rather than taken from the UI culture: every preset here
            // recognizes zh-TW and en-US.
            var cfgForBiT = "zh-TW";
            var englishSttLocale = "en-US";
            // The speaker-input device name is shared by the online and both hybrid presets.
            var inputSpeaker = "Line 1 (Virtual Audio Cable (Generic Custom Version))";

            // The four meeting presets differ only in title, icon and inputs. In-person uses the
            // default microphone, online and remote view use only the speaker input with the
            // microphone empty, and onsite view uses both. All have captions off, EnableRTI on and
            // ShouldVerify false.
            ObservableCollection<TranscriberConfig> cfgs = new ObservableCollection<TranscriberConfig>
            {
                new TranscriberConfig
                {
                    #region In-person Meeting
                    Title = langHelper.In_person_Meeting_,
                    BuiltInIcon = "icn_meeting",
                    ContentType = Transcript.ContentTypes.Meeting.ToEnumMemberAttrValue(),
                    EnableCaption = false,
                    SpeechServiceConfig = new SpeechServiceConfig()
                    {
                        SpeechRecognitionLanguages = [cfgForBiT, englishSttLocale]
                    },
                    SpeechAudioCapturerConfig = new SpeechAudioCapturerConfig()
                    {
                        InputMicrophone = "Default",
                    },
                    TranslationConfig = new TranslationConfig()
                    {
                        LanguageLocale = LanguageInfo.LocaleForBiT,
                        TranslationMode = (int)TranslationConfig.TranslationModes.Bidirectional,
                        EnableRTI = true
                    },
                    LanguageResourcesConfig = new LanguageResourcesConfig(),
                    ShouldVerify = false
                    #endregion
                },
                new TranscriberConfig
                {
                    #region Online Meeting
                    Title = langHelper.Online_Meeting_,
                    BuiltInIcon = "icn_meeting_online",
                    ContentType = Transcript.ContentTypes.Meeting.ToEnumMemberAttrValue(),
                    EnableCaption = false,
                    SpeechServiceConfig = new SpeechServiceConfig()
                    {
                        SpeechRecognitionLanguages = [cfgForBiT, englishSttLocale]
                    },
                    SpeechAudioCapturerConfig = new SpeechAudioCapturerConfig()
                    {
                        InputMicrophone = string.Empty,
                        InputSpeaker= inputSpeaker,
                    },
                    TranslationConfig = new TranslationConfig()
                    {
                        LanguageLocale = LanguageInfo.LocaleForBiT,
                        TranslationMode = (int)TranslationConfig.TranslationModes.Bidirectional,
                        EnableRTI = true
                    },
                    LanguageResourcesConfig = new LanguageResourcesConfig(),
                    ShouldVerify = false
                    #endregion
                },
                new TranscriberConfig
                {
                    #region Hybrid - Onsite View
                    Title = langHelper.Hybrid___Onsite_View_,
                    BuiltInIcon = "icn_meeting_hybrid01",
                    ContentType = Transcript.ContentTypes.Meeting.ToEnumMemberAttrValue(),
                    EnableCaption = false,
                    SpeechServiceConfig = new SpeechServiceConfig()
                    {
                        SpeechRecognitionLanguages = [cfgForBiT, englishSttLocale]
                    },
                    SpeechAudioCapturerConfig = new SpeechAudioCapturerConfig()
                    {
                        InputMicrophone = "Default",
                        InputSpeaker = inputSpeaker,
                    },
                    TranslationConfig = new TranslationConfig()
                    {
                        LanguageLocale = LanguageInfo.LocaleForBiT,
                        TranslationMode = (int)TranslationConfig.TranslationModes.Bidirectional,
                        EnableRTI = true
                    },
                    LanguageResourcesConfig = new LanguageResourcesConfig(),
                    ShouldVerify = false
                    #endregion
                },
                new TranscriberConfig
                {
                    #region Hybrid - Remote View
                    Title = langHelper.Hybrid___Remote_View_,
                    BuiltInIcon = "icn_meeting_hybrid02",
                    ContentType = Transcript.ContentTypes.Meeting.ToEnumMemberAttrValue(),
                    EnableCaption = false,
                    SpeechServiceConfig = new SpeechServiceConfig()
                    {
                        SpeechRecognitionLanguages = [cfgForBiT, englishSttLocale]
                    },
                    SpeechAudioCapturerConfig = new SpeechAudioCapturerConfig()
                    {
                        InputMicrophone = string.Empty,
                        InputSpeaker = inputSpeaker
                    },
                    TranslationConfig = new TranslationConfig()
                    {
                        LanguageLocale = LanguageInfo.LocaleForBiT,
                        TranslationMode = (int)TranslationConfig.TranslationModes.Bidirectional,
                        EnableRTI = true
                    },
                    LanguageResourcesConfig = new LanguageResourcesConfig(),
                    ShouldVerify = false
                    #endregion
                }
            };
            // Nothing is saved, so the list lasts only as long as this instance.
            Config = cfgs;
        }
    }

    /// <summary>
    /// Holds the preset for the "VOCAL TRANSCRIBER" microphone in
    /// TranscriberConfigForVocalTranscriber.json.
    /// </summary>
    internal class TranscriberConfigForVocalTranscriber : JsonSettings
    {
        public static string DefaultFileName => nameof(TranscriberConfigForVocalTranscriber) + ".json";
        public override string FileName { get; set; } = DefaultFileName;

        public TranscriberConfig Config { get; set; } = new TranscriberConfig();

        public void EnsureConfig()
        {
            // IsVocalTranscriberConfig decides whether the stored config is kept. A config that
            // fails it is replaced whole and saved.
            if (!Config.IsVocalTranscriberConfig())
            {
                var langHelper = App.GetService<LanguageHelper>();
                var uiSttLocale = langHelper.GetSttLanguageInfo(System.Globalization.CultureInfo.CurrentUICulture.Name, "en-US").Locale;

                // The title is a fixed string, unlike the other presets, whose titles come from
                // LanguageHelper.
                Config = new TranscriberConfig
                {
                    #region Transcriber
                    Title = "TRANSCRIBER Meeting",
                    BuiltInIcon = "icn_VocalTranscriber",
                    SpeechServiceConfig = new SpeechServiceConfig()
                    {
                        SpeechRecognitionLanguages = [uiSttLocale]
                    },
                    SpeechAudioCapturerConfig = new SpeechAudioCapturerConfig()
                    {
                        InputMicrophone = "VOCAL TRANSCRIBER",
                    },
                    ShouldVerify = false
                    #endregion
                };

                Save();
            }
        }
    }

    /// <summary>
    /// Preset for the PelbenorCam 4K microphone with captions on, rebuilt when IsPelbenorCam4KConfig
    /// rejects the stored config.
    /// </summary>
    internal class TranscriberConfigForPelbenorCam4K : JsonSettings
    {
        /// <summary>
        /// Each preset class names its file after itself, so every preset gets a separate file.
        /// </summary>
        public static string DefaultFileName => nameof(TranscriberConfigForPelbenorCam4K) + ".json";
        public override string FileName { get; set; } = DefaultFileName;

        public TranscriberConfig Config { get; set; } = new TranscriberConfig();

        public void EnsureConfig()
        {
            if (!Config.IsPelbenorCam4KConfig())
            {
                var langHelper = App.GetService<LanguageHelper>();
                // The recognition language follows the UI culture, as in the import, record and
                // vocal presets.
                var uiSttLocale = langHelper.GetSttLanguageInfo(System.Globalization.CultureInfo.CurrentUICulture.Name, "en-US").Locale;

                Config = new TranscriberConfig
                {
                    #region PelbenorCam 4K Meeting
                    Title = langHelper.PelbenorCam_4K_Meeting_,
                    BuiltInIcon = "icn_PelbenorCam4K",
                    EnableCaption = true,
                    SpeechServiceConfig = new SpeechServiceConfig()
                    {
                        SpeechRecognitionLanguages = [uiSttLocale]
                    },
                    SpeechAudioCapturerConfig = new SpeechAudioCapturerConfig()
                    {
                        InputMicrophone = "PelbenorCam 4K",
                        InputSpeaker = "Default",
                    },
                    ShouldVerify = false
                    #endregion
                };
                
                // Saves only after a rebuild, as the other single-preset classes do.
                Save();
            }
        }
    }
}
