/*
 * Per-report transcriber settings, made of nested sub-configs held in public fields that
 * Newtonsoft.Json serializes. JsonIgnore marks the values that exist only at runtime or are
 * computed. TranscriberConfig flattens the nested values into read-only pass-through properties.
 * Several of these turn null into "" or "Off", and DiarizationMode is built from two booleans.
 * SttRefinementConfig reads its model enum through a tolerant converter, so an unknown name loads
 * as Off.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Pelbenor.ai.Core.Models
{
    public class TranscriberConfig
    {
        /// <summary>
        /// Each instance gets a new uppercase GUID string. A persisted id read during
        /// deserialization replaces it after construction.
        /// </summary>
        public string Id = Guid.NewGuid().ToString().ToUpper();
        public string Title = string.Empty;
        public string ContentType = "General";
        public string BuiltInIcon = string.Empty;
        public bool ShouldVerify = true;
        /// <summary>
        /// The sub-configs are created eagerly, so the pass-through properties below can be read on
        /// a fresh instance without null checks.
        /// </summary>
        public SpeechServiceConfig SpeechServiceConfig = new SpeechServiceConfig();
        public SpeechAudioCapturerConfig SpeechAudioCapturerConfig = new SpeechAudioCapturerConfig();
        public TranslationConfig TranslationConfig = new TranslationConfig();
        public LanguageResourcesConfig LanguageResourcesConfig = new LanguageResourcesConfig();
        public string WordSetId = string.Empty;
        public SttRefinementConfig SttRefinementConfig = new SttRefinementConfig();
        public CloudTranslationConfig CloudTranslationConfig = new CloudTranslationConfig();

        /// <summary>
        /// Per-report captions-render toggle. Default false — captions don't
        /// render unless the user explicitly enables them per report.
        /// </summary>
        public bool EnableCaption;

        /// <summary>
        /// 18000 seconds is five hours. The value is not persisted, so every loaded config starts
        /// from this default.
        /// </summary>
        [JsonIgnore]
        public int MaxRecordSeconds = 18000;
        /// <summary>
        /// Runtime: whether audio recording is blocked by license restriction.
        /// Not persisted.
        /// </summary>
        [JsonIgnore]
        public bool IsRecordRestricted;

        public bool IsVocalTranscriberConfig()
        {
            // An ordinal, case-sensitive match on the icon id. BuiltInIcon must be non-null; the
            // empty-string default gives false.
            return BuiltInIcon.Equals("icn_VocalTranscriber");
        }

        public bool IsPelbenorCam4KConfig()
        {
            return BuiltInIcon.Equals("icn_PelbenorCam4K");
        }

        public bool IsAddNewScene()
        {
            return BuiltInIcon.Equals("icn_add");
        }

        public bool IsImportFile()
        {
            // Any non-null path, even an empty one, marks an import. The path is runtime-only, so
            // a reloaded config reads as non-import until the path is set again.
            return SpeechServiceConfig.AudioFilenamePath != null;
        }

        [JsonIgnore]
        public string SpokenLanguageLocale1
        {
            get
            {
                // An empty language array gives "". The array itself must be non-null, and its
                // default { "en-US" } gives "en-US".
                if (SpeechServiceConfig.SpeechRecognitionLanguages.Length == 0)
                {
                    return "";
                }
                return SpeechServiceConfig.SpeechRecognitionLanguages[0];
            }
        }

        [JsonIgnore]
        public string SpokenLanguageLocale2
        {
            get
            {
                // Needs at least two entries: { "en-US", "ja-JP" } gives "ja-JP", and the
                // one-element default gives "".
                if (SpeechServiceConfig.SpeechRecognitionLanguages.Length <= 1)
                {
                    return "";
                }
                return SpeechServiceConfig.SpeechRecognitionLanguages[1];
            }
        }

        [JsonIgnore]
        public string InputMicrophone => SpeechAudioCapturerConfig.InputMicrophone;

        [JsonIgnore]
        public string InputSpeaker => SpeechAudioCapturerConfig.InputSpeaker;

        [JsonIgnore]
        public string OutputFolderPath => SpeechAudioCapturerConfig.OutputFolderPath;

        [JsonIgnore]
        public string OutputFileName => SpeechAudioCapturerConfig.OutputFileName;

        /// <summary>
        /// Per-report toggle for the streaming speaker diarization.
        /// </summary>
        [JsonIgnore]
        public bool EnableSpeakerDiarization => SpeechServiceConfig.EnableSpeakerDiarization;

        /// <summary>
        /// Per-report toggle for the mic-separation feature.
        /// </summary>
        [JsonIgnore]
        public bool EnableMicSeparation => SpeechServiceConfig.EnableMicSeparation;

        /// <summary>
        /// Per-report combined diarization mode, derived from the two underlying bool
        /// fields on <see cref="SpeechServiceConfig"/> so older sessions (bools-only)
        /// display correctly.
        /// </summary>
        [JsonIgnore]
        public Core.Enums.SpeakerDiarizationMode DiarizationMode
        {
            // Computed on every read with no setter. Example: diarization true with mic separation
            // false gives DiarizationOnly. To change the mode, set the two booleans on
            // SpeechServiceConfig.
            get => Core.Enums.SpeakerDiarizationModeExtensions.FromFlags(
                EnableSpeakerDiarization, EnableMicSeparation);
        }

        /// <summary>
        /// True for every ProfanityOption except 2. The default 0 gives true.
        /// </summary>
        [JsonIgnore]
        public bool EnableProfanityFilter => SpeechServiceConfig.ProfanityOption != 2;  // (0 - Masked / 1 - Removed / 2 - Raw)

        [JsonIgnore]
        public string TranslationLanguageLocale => TranslationConfig.LanguageLocale;

        [JsonIgnore]
        public string SpeakerForRTI => TranslationConfig.SpeakerForRTI;

        [JsonIgnore]
        public int SpeechRateForRTI => TranslationConfig.SpeechRateForRTI;

        [JsonIgnore]
        public string PlaybackLocaleForRTI => TranslationConfig.PlaybackLocaleForRTI;

        [JsonIgnore]
        public bool EnableRTI => TranslationConfig.EnableRTI;

        [JsonIgnore]
        public int TranslationMode => TranslationConfig.TranslationMode;

        /// <summary>
        /// SystemGlossaryCategory already turns null into "Off", so the empty check only catches
        /// "". The match on "Off" is case-sensitive.
        /// </summary>
        [JsonIgnore]
        public bool EnableSystemGlossary => !string.IsNullOrEmpty(SystemGlossaryCategory) && SystemGlossaryCategory != "Off";

        [JsonIgnore]
        public string SystemGlossaryCategory => LanguageResourcesConfig.SystemGlossaryCategory ?? "Off";

        [JsonIgnore]
        public bool EnableCustomGlossary => LanguageResourcesConfig.EnableCustomGlossary;

        /// <summary>
        /// Null becomes "", so callers never receive null. The same holds for the other glossary
        /// strings below.
        /// </summary>
        [JsonIgnore]
        public string CustomGlossaryString => LanguageResourcesConfig.CustomGlossaryString ?? "";

        [JsonIgnore]
        public bool EnableFuzzyWordCorrection => LanguageResourcesConfig.EnableFuzzyWordCorrection;

        [JsonIgnore]
        public string FuzzyWordCorrectionString => LanguageResourcesConfig.FuzzyWordCorrectionString ?? "";

        [JsonIgnore]
        public bool EnableTranslationDictionary => LanguageResourcesConfig.EnableTranslationDictionary;

        [JsonIgnore]
        public string TranslationDictionaryString => LanguageResourcesConfig.TranslationDictionaryString ?? "";

        // Migration helper: returns true when persisted glossary strings exist that
        // still need to be converted into a word set.
        public bool NeedToConvertLanguageResourcesToWordSet()
        {
            // True if any of the three strings has non-whitespace content, whatever the matching
            // Enable flags say. Three empty or all-space strings give false.
            return !string.IsNullOrWhiteSpace(CustomGlossaryString)
                || !string.IsNullOrWhiteSpace(FuzzyWordCorrectionString)
                || !string.IsNullOrWhiteSpace(TranslationDictionaryString);
        }


        [JsonIgnore]
        public string ChannelID => CloudTranslationConfig.ChannelID;

        [JsonIgnore]
        public bool CloudTranslationTtsAvailability => CloudTranslationConfig.TtsAvailability;

        [JsonIgnore]
        public bool CloudTranslationInstantMode => CloudTranslationConfig.InstantMode;
    }

    public class SpeechServiceConfig
    {
        /// <summary>
        /// The Locale1 and Locale2 getters index into this array by position.
        /// </summary>
        public string[] SpeechRecognitionLanguages = { "en-US" };
        public SttEngineType Engine;
        /// <summary>
        /// Auto-segmentation silence timeout in milliseconds.
        /// </summary>
        public int SilenceSegmentationTimeoutMs;
        /// <summary>
        /// Whether streaming diarization is enabled for the session.
        /// </summary>
        public bool EnableSpeakerDiarization;
        /// <summary>
        /// Whether the per-session mic-separation flow runs at recording stop.
        /// </summary>
        public bool EnableMicSeparation;
        /// <summary>(0 - Masked / 1 - Removed / 2 - Raw)</summary>
        public int ProfanityOption;

        /// <summary>
        /// Runtime-only per-session values, dropped on save and empty after load.
        /// </summary>
        [JsonIgnore]
        public string AudioFilenamePath;
        [JsonIgnore]
        public double AudioFileSeconds;
        [JsonIgnore]
        public string LogFilePath;
        [JsonIgnore]
        public List<string> GlossaryArray = new List<string>();
    }

    public class SpeechAudioCapturerConfig
    {
        public string InputMicrophone = "Default";
        public string InputSpeaker = "";
        /// <summary>
        /// Not serialized itself; the ChannelNames property carries the data.
        /// </summary>
        private Dictionary<int, string> _channelNames = new Dictionary<int, string>();
        [JsonIgnore]
        public string OutputFolderPath = "";
        [JsonIgnore]
        public string OutputFileName = "";

        public Dictionary<int, string> ChannelNames
        {
            get
            {
                // The getter rebuilds a null backing field and the setter turns null into an empty
                // dictionary, so ChannelNames never returns null.
                return _channelNames ??= new Dictionary<int, string>();
            }
            set
            {
                _channelNames = value ?? new Dictionary<int, string>();
            }
        }
    }

    public class TranslationConfig
    {
        // Values of TranslationMode: 0 full sentence, 1 instant; any positive value translates in real time.
        public enum TranslationModes { FullSentence, Instant, Bidirectional }

        /// <summary>
        /// Stored as an int, not as TranslationModes. The enum's order makes FullSentence 0,
        /// Instant 1 and Bidirectional 2.
        /// </summary>
        public int TranslationMode;
        public bool EnableRTI;
        public string LanguageLocale = "";
        public string SpeakerForRTI = "Default";
        public int SpeechRateForRTI = 1;
        public string PlaybackLocaleForRTI = "";
    }

    /// <summary>
    /// Being a struct held in a field, its members can be assigned in place through
    /// TranscriberConfig.LanguageResourcesConfig, but any copy taken from it is separate.
    /// </summary>
    public struct LanguageResourcesConfig
    {
        public string SystemGlossaryCategory;
        public bool EnableCustomGlossary;
        public string CustomGlossaryString;
        public bool EnableFuzzyWordCorrection;
        public string FuzzyWordCorrectionString;

        public bool EnableTranslationDictionary;
        public string TranslationDictionaryString;

        /// <summary>
        /// Runs only for an explicit new LanguageResourcesConfig().
        /// default(LanguageResourcesConfig) leaves the strings null, and the ?? fallbacks in
        /// TranscriberConfig cover that case.
        /// </summary>
        public LanguageResourcesConfig()
        {
            SystemGlossaryCategory = "Off";
            EnableCustomGlossary = false;
            CustomGlossaryString = "";
            EnableFuzzyWordCorrection = false;
            FuzzyWordCorrectionString = "";
            EnableTranslationDictionary = false;
            TranslationDictionaryString = "";
        }
    }

    public class SttRefinementConfig
    {
        // Custom converter instead of a plain enum converter to gracefully handle
        // unknown enum names: unrecognized values fall back to Off instead of crashing.
        [JsonConverter(typeof(SafeSttRefinementModelTypeEnumConverter))]
        public ModelType EnableModelType;

        /// <summary>
        /// Basic and Advanced both count as enabled.
        /// </summary>
        [JsonIgnore]
        public bool Enable => EnableModelType != ModelType.Off;

        public bool HideOriginalTranscript;
        /// <summary>User-entered contextual description used at refinement time.</summary>
        public string ContextDescription = string.Empty;

        // ModelType values serialize as their text names and read back via Enum.TryParse.
        public class SafeSttRefinementModelTypeEnumConverter : JsonConverter
        {
            /// <summary>
            /// Accepts any enum type, but the attribute applies it only to EnableModelType.
            /// </summary>
            public override bool CanConvert(Type objectType) => objectType.IsEnum;

            public override object ReadJson(JsonReader reader, Type objectType,
                                            object existingValue, JsonSerializer serializer)
            {
                // A JSON null gives s = null, which fails to parse and yields Off. A numeric token
                // such as 2 becomes "2" and parses to Advanced.
                string s = reader.Value?.ToString();
                object result;
                // IsDefined is needed because TryParse accepts any numeric string: "7" parses to 7
                // but is not defined, so it falls through to Off. ignoreCase lets "basic" read as
                // Basic.
                if (Enum.TryParse(objectType, s, ignoreCase: true, out result)
                    && Enum.IsDefined(objectType, result))
                {
                    return result;
                }
                // Off is the safe fallback for any unparsable/unknown value.
                return ModelType.Off;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                // Writes the name, such as "Advanced", and "Off" for a null value.
                if (value == null) { writer.WriteValue(ModelType.Off.ToString()); return; }
                writer.WriteValue(value.ToString());
            }
        }

        public enum ModelType
        {
            /// <summary>
            /// The numeric values matter, because numeric JSON tokens parse directly to them.
            /// </summary>
            Off = 0,
            Basic = 1,
            Advanced = 2,
        }
    }

    public class CloudTranslationConfig
    {
        public string ChannelID = "";
        /// <summary>
        /// Both cloud-translation flags default to true on new instances.
        /// </summary>
        public bool TtsAvailability = true;
        public bool InstantMode = true;
    }
}
