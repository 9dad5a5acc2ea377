/*
 * Holds one transcript's metadata as observable properties for UI binding. Opt-in JSON
 * serialization means only members marked with JsonProperty are persisted, including the computed
 * locales set. Larger detail data lives in a separate file found from Uuid; it is loaded lazily
 * through one SafeJsonManagerAsync, cached, and saved or deleted through that same manager. The
 * recognition and playback values come from TranscriberConfig and fall back to defaults when no
 * config is set. Per-locale text replacer helpers are looked up by locale key.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;
using NLog;
using Pelbenor.ai.Core.Helpers;

namespace Pelbenor.ai.Core.Models;

[JsonObject(MemberSerialization.OptIn)]
public partial class Transcript : ObservableObject
{
    /// <summary>
    /// The detail-data file path is derived from Uuid when the manager is first created, so Uuid
    /// must be set before DetailData, SaveDetailData or DeleteDetailData is first used; changing it
    /// later does not move the file.
    /// </summary>
    [ObservableProperty] [property: JsonProperty("uuid")] private string _uuid = "";
    [ObservableProperty] [property: JsonProperty("title")] private string _title = "";
    [ObservableProperty] [property: JsonProperty("createdAt")] private DateTime? _createdAt;
    [ObservableProperty] [property: JsonProperty("modifiedAt")] private DateTime? _modifiedAt;
    [ObservableProperty] [property: JsonProperty("audio")] private string _audio;
    [ObservableProperty] [property: JsonProperty("identifySpeaker")] private bool _identifySpeaker;
    [ObservableProperty] [property: JsonProperty("spokenLocale1")] private string _spokenLocale1;
    [ObservableProperty] [property: JsonProperty("spokenLocale2")] private string _spokenLocale2;
    /// <summary>
    /// Not serialized directly; it is written and read only through UsedLocales.
    /// </summary>
    private HashSet<string> _usedLocales = new();
    [ObservableProperty] [property: JsonProperty("translateLocale")] private string _translateLocale = "";
    [ObservableProperty] [property: JsonProperty("summaryLocale")] private string _summaryLocale = "";
    [ObservableProperty] [property: JsonProperty("summaryTranslateLocale")] private string _summaryTranslateLocale = "";
    /// <summary>
    /// Stored as the enum member's name, so the default is "General".
    /// </summary>
    [ObservableProperty] [property: JsonProperty("contentType")] private string _contentType = ContentTypes.General.ToString();
    /// <summary>
    /// No JsonProperty, so under opt-in serialization this is runtime state only.
    /// </summary>
    [ObservableProperty] private bool _isTranscribing = false;
    private SafeJsonManagerAsync<TranscriptDetailData> _detailDataManager = null;
    private TranscriptDetailData _detailData = null;

    public bool IsEditingSpeaker = false;
    [ObservableProperty] private Sentence _transcribingSentence = Sentence.NaN;
    [ObservableProperty] private ObservableCollection<Sentence> _TranscribedSentences = [];

    /// <summary>
    /// Public fields without JsonProperty are not saved with the transcript.
    /// </summary>
    public List<string> mGlossaryArray = [];
    public Dictionary<string, TextReplacerHelper> mFuzzyWordTextReplacerHelpers = [];
    public Dictionary<string, TextReplacerHelper> mTranslationTextReplacerHelpers = [];
    public int MaxRecordableMinutes = 300;
    public int FeaturesRequiringPoints = 0;

    [JsonProperty("locales")]
    public HashSet<string> UsedLocales
    {
        // Each read adds the current spoken locales to the set, and nothing removes entries. If
        // SpokenLocale1 was "en-US" and is later changed to "ja-JP", both stay in the set.
        get
        {
            // Recreates the set if it is null, so the getter never returns null.
            if (_usedLocales == null)
            {
                _usedLocales = new HashSet<string>();
            }
            if (!string.IsNullOrEmpty(SpokenLocale1))
            {
                _usedLocales.Add(SpokenLocale1);
            }
            if (!string.IsNullOrEmpty(SpokenLocale2))
            {
                _usedLocales.Add(SpokenLocale2);
            }
            return _usedLocales;
        }
    }

    public TranscriptDetailData DetailData
    {
        get
        {
            // Once a value is cached, the file is not read again until DeleteDetailData resets it
            // or the setter replaces it.
            if (_detailData == null)
            {
                string filePath = null;
                try
                {
                    filePath = PathHelper.GetDetailDataFilePath(Uuid);
                    // Reuses an existing manager so loading, saving and deleting all act on one
                    // path.
                    _detailDataManager ??= new SafeJsonManagerAsync<TranscriptDetailData>(filePath);
                    _detailData = _detailDataManager.Load();
                }
                catch
                {
                    // A missing file yields an empty detail object instead of throwing; a file
                    // that exists but cannot be read rethrows, so no empty data is cached over it.
                    if (filePath != null && File.Exists(filePath))
                    {
                        throw;
                    }
                    // This empty object is cached, and a later SaveDetailData writes it to the
                    // file.
                    _detailData = new TranscriptDetailData();
                }
            }
            return _detailData;
        }
        // Only replaces the cached object; call SaveDetailData to persist it.
        set => _detailData = value;
    }

    public async Task SaveDetailData()
    {
        if (_detailDataManager == null)
        {
            var filePath = PathHelper.GetDetailDataFilePath(Uuid);
            _detailDataManager = new SafeJsonManagerAsync<TranscriptDetailData>(filePath);
        }
        // Going through the DetailData getter loads the file first if nothing is cached yet.
        await _detailDataManager.SaveAsync(DetailData);
    }

    public async Task DeleteDetailData()
    {
        if (_detailDataManager == null)
        {
            var filePath = PathHelper.GetDetailDataFilePath(Uuid);
            _detailDataManager = new SafeJsonManagerAsync<TranscriptDetailData>(filePath);
        }
        await _detailDataManager.DeleteAsync(true);
        // Caches an empty object so that later reads return it instead of going back to the
        // deleted file.
        _detailData = new TranscriptDetailData();
    }

    /// <summary>
    /// General is passed to the converter and is also the value _contentType starts from.
    /// </summary>
    [JsonConverter(typeof(SafeStringEnumConverter), ContentTypes.General)]
    public enum ContentTypes
    {
        General,
        GeneralDetailed,
        Course,
        Meeting,
        Meeting2,
        Meeting3,
        Meeting4,
        Meeting5,
        Speech,
        Speech2,
        Interview,
        Interview2,
        LegalCaseConsultation,
        MedicalConsultation,
        PreoperativeBriefing,
        DentalPreoperativeBriefing,
        HealthCheckupExplanation,
    }
    public TranscriberConfig TranscriberConfig { get; set; }
    public string[] SttLanguages => TranscriberConfig?.SpeechServiceConfig.SpeechRecognitionLanguages ?? Array.Empty<string>();
    public bool IsImportMode => TranscriberConfig?.IsImportFile() ?? false;
    public int TranslationMode => TranscriberConfig?.TranslationMode ?? 0;
    public string SpeakerForRTI => TranscriberConfig?.SpeakerForRTI ?? "Default";
    public int SpeechRateForRTI => TranscriberConfig?.SpeechRateForRTI ?? 1;
    public string PlaybackLocaleForRTI => TranscriberConfig?.PlaybackLocaleForRTI ?? "";

    // Return Tuple<Spoken, Translated, IsRegularExpression> list of the dictionary
    public List<Tuple<string, string, bool>> GetParsedTranslationDictionary(string locale = "")
    {
        // The default key "" is looked up like any other key. Returns null, not an empty list,
        // when no helper exists for the locale, so callers must check for null.
        if (mTranslationTextReplacerHelpers.TryGetValue(locale, out var helper))
        {
            return helper.Replacements;
        }

        return null;
    }

    public TextReplacerHelper GetTranslationTextReplacerHelper(string locale)
    {
        if (mTranslationTextReplacerHelpers.TryGetValue(locale, out var helper))
        {
            return helper;
        }
        return null;
    }

    /// <summary>
    /// Returns null when no fuzzy-word helper exists for the locale.
    /// </summary>
    public TextReplacerHelper GetFuzzyWordTextReplacerHelper(string locale)
    {
        if (mFuzzyWordTextReplacerHelpers.TryGetValue(locale, out var helper))
        {
            return helper;
        }
        return null;
    }
}
