/*
 * Builds and serves the language lists. BuildLanguageInfoPicker reads languages.json from the
 * assembly resources into LanguageInfos. UpdateAllLanguageInfosForPicker then fills in localized
 * titles and orders the picker collection as SpecialLanguages, then the user's priority locales,
 * then the rest by English title. Lookups such as GetLanguageInfo, GetSttLanguageInfo and
 * SupportInstantTranslate search that collection, so BuildLanguageInfoPicker has to run first; the
 * overridden OnPropertyChanged rebuilds it on a culture change and keeps the shared Off and
 * BidirectionalTranslation titles current. LanguageInfo holds one language's data and picks an
 * Azure TTS voice by gender.
 */
using CommunityToolkit.WinUI.Collections;
using CsvHelper;
using NLog;
using Pelbenor.ai.Core.Enums;
using Pelbenor.ai.Core.Extensions;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.Core.Utils;
using WinAppTools.MultiLanguage;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Globalization;
using System.IO;
using CsvHelper.Configuration;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using CommunityToolkit.WinUI.Controls;
using DevWinUI;

namespace Pelbenor.ai.Languages;
public partial class LanguageHelper : LocalizationHelperBase
{
    #region ==========   Translation(in Another file)  ==========
    // Moved to another file
    #endregion
    #region ==========   Do not Translate here!  ==========
    public string LanguageInfo_104 { get; private set => SetProperty(ref field, value); }
    public string LanguageInfo_105 { get; private set => SetProperty(ref field, value); }
    public string LanguageInfo_106 { get; private set => SetProperty(ref field, value); }
    public string LanguageInfo_107 { get; private set => SetProperty(ref field, value); }
    public string Transcribed_Are_you_sure_you_want_to_end_this_task_and_sign_out_ { get; private set => SetProperty(ref field, value); }
    public string Transcribed_Are_you_sure_you_want_to_end_this_task_and_switch_account_ { get; private set => SetProperty(ref field, value); }
    public string Transcribed_Are_you_sure_you_want_to_end_this_task_and_add_an_account_ { get; private set => SetProperty(ref field, value); }
    public string Speech_Synthesis_Failed_ { get; private set => SetProperty(ref field, value); }
    public string Unable_to_synthesize_speech__Please_check_your_network_connectio_ { get; private set => SetProperty(ref field, value); }
    public string Audio_processing_failed_ { get; private set => SetProperty(ref field, value); }
    public string The_account_was_switched_during_processing_ { get; private set => SetProperty(ref field, value); }
    public string The_audio_file_is_missing_ { get; private set => SetProperty(ref field, value); }
    public string The_split_point_is_outside_the_audio_range_ { get; private set => SetProperty(ref field, value); }
    public string Unable_to_Switch_Account_ { get; private set => SetProperty(ref field, value); }
    public string This_account_could_not_be_selected__Please_sign_in_to_the_accoun_ { get; private set => SetProperty(ref field, value); }
    #endregion
    #region ==========   Should be translated, but gets complicated  ==========
    /// <summary>
    /// Setting the text also raises change notifications for the Prefix and Suffix properties, but
    /// only when SetProperty reports an actual change, so views bound to the two halves refresh
    /// with it.
    /// </summary>
    public string For_more_information__please_go_to_License_Portal_ { get; private set { if (SetProperty(ref field, value)) { OnPropertyChanged(nameof(For_more_information__please_go_to_License_Portal__Prefix)); OnPropertyChanged(nameof(For_more_information__please_go_to_License_Portal__Suffix)); } } }
    /// <summary>
    /// Splits around the literal "License Portal": "For more information, please go to License
    /// Portal." gives Prefix "For more information, please go to " and Suffix ".". If the marker is
    /// missing, Prefix is the whole text and Suffix is empty because ElementAtOrDefault returns
    /// null. The empty setter stores nothing.
    /// </summary>
    public string For_more_information__please_go_to_License_Portal__Prefix { get => For_more_information__please_go_to_License_Portal_?.Split("License Portal")?[0] ?? ""; private set { } }
    public string For_more_information__please_go_to_License_Portal__Suffix { get => For_more_information__please_go_to_License_Portal_?.Split("License Portal")?.ElementAtOrDefault(1) ?? ""; private set { } }

    /// <summary>
    /// Same pattern, but the split marker is the current text of End_User_License_Agreement__EULA_,
    /// so the halves follow that string's translation rather than a fixed English phrase.
    /// </summary>
    public string To_continue_using_Lanneno__you_must_read_and_agree_to_the_terms_ { get; private set {  if(SetProperty(ref field, value)) { OnPropertyChanged(nameof(To_continue_using_Lanneno__you_must_read_and_agree_to_the_terms_Prefix)); OnPropertyChanged(nameof(To_continue_using_Lanneno__you_must_read_and_agree_to_the_terms_Suffix)); } } }
    public string To_continue_using_Lanneno__you_must_read_and_agree_to_the_terms_Prefix { get => To_continue_using_Lanneno__you_must_read_and_agree_to_the_terms_?.Split(End_User_License_Agreement__EULA_)?[0] ?? ""; private set { } }
    public string To_continue_using_Lanneno__you_must_read_and_agree_to_the_terms_Suffix { get => To_continue_using_Lanneno__you_must_read_and_agree_to_the_terms_?.Split(End_User_License_Agreement__EULA_)?.ElementAtOrDefault(1) ?? ""; private set { } }
    /// <summary>
    /// Split on the fixed "License Portal" text again; a translation lacking that exact phrase
    /// leaves the whole sentence in Prefix and an empty Suffix.
    /// </summary>
    public string View_full_license_details_in_the_License_Portal_ { get; private set { if(SetProperty(ref field, value)) { OnPropertyChanged(nameof(View_full_license_details_in_the_License_Portal__Prefix)); OnPropertyChanged(nameof(View_full_license_details_in_the_License_Portal__Suffix)); } } }
    public string View_full_license_details_in_the_License_Portal__Prefix { get => View_full_license_details_in_the_License_Portal_?.Split("License Portal")?[0] ?? ""; private set { } }
    public string View_full_license_details_in_the_License_Portal__Suffix { get => View_full_license_details_in_the_License_Portal_?.Split("License Portal")?.ElementAtOrDefault(1) ?? ""; private set { } }
    #endregion


    /// <summary>
    /// Entries from languages.json in file order; null until BuildLanguageInfoPicker succeeds, and
    /// the source every picker rebuild reads.
    /// </summary>
    private List<LanguageInfo> LanguageInfos { get; set; }

    //For the UI language menu.
    public List<Tuple<LocaleCulture, LanguageInfo>> UiLanguageInfos { get; set; }


    //Returned in GetAllLanguagesForPicker
    private ObservableCollection<LanguageInfo> AllLanguageInfosForPicker { get; set; }


    /// <summary>
    /// A culture change rebuilds the picker so LocalizedTitle values follow the new language. New
    /// Off_ or Bidirectional_Translation_ texts are copied into the shared static entries, which
    /// are built in code rather than read from languages.json, so both their Title and
    /// LocalizedTitle get the new text.
    /// </summary>
    protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string? propertyName = null)
    {
        base.OnPropertyChanged(propertyName);
        if ("CurrentCulture".Equals(propertyName))
        {
            UpdateAllLanguageInfosForPicker();
        }
        else if("Off_".Equals(propertyName))
        {
            LanguageInfo.Off.Title = Off_;
            LanguageInfo.Off.LocalizedTitle = Off_;
        }
        else if ("Bidirectional_Translation_".Equals(propertyName))
        {
            LanguageInfo.BidirectionalTranslation.Title = Bidirectional_Translation_;
            LanguageInfo.BidirectionalTranslation.LocalizedTitle = Bidirectional_Translation_;
        }
    }

    /// <summary>
    /// Loads the resource named Pelbenor.ai.Languages.languages.json, built from nameof parts. A
    /// missing resource or a JSON error is passed to App.AlertExceptionAsync and leaves the lists
    /// as they were.
    /// </summary>
    public async Task BuildLanguageInfoPicker()
    {
        var assembly = System.Reflection.Assembly.GetExecutingAssembly();
        using (var stream = assembly.GetManifestResourceStream(@$"{nameof(Pelbenor)}.{nameof(ai)}.{nameof(Languages)}.languages.json"))
        {
            try
            {
                if (stream == null)
                {
                    // Thrown only to reach the catch below, which reports it like any other load
                    // failure.
                    throw new FileNotFoundException();

                }
                using (var reader = new StreamReader(stream))
                {
                    var result = reader.ReadToEnd();
                    LanguageInfos = Newtonsoft.Json.JsonConvert.DeserializeObject<List<LanguageInfo>>(result);
                    // Must run before UiLanguageInfos is built, because GetLanguageInfo searches
                    // the picker collection that this fills.
                    UpdateAllLanguageInfosForPicker();


                    // UI language menu entries in a fixed order; a locale absent from
                    // languages.json gets GetLanguageInfo's fallback entry instead.
                    UiLanguageInfos = [
                        new Tuple<LocaleCulture, LanguageInfo>(LocaleCulture.English, GetLanguageInfo("en-US")),
                        new Tuple<LocaleCulture, LanguageInfo>(LocaleCulture.TraditionalChinese, GetLanguageInfo("zh-TW")),
                        new Tuple<LocaleCulture, LanguageInfo>(LocaleCulture.Japanese, GetLanguageInfo("ja-JP")),
                        new Tuple<LocaleCulture, LanguageInfo>(LocaleCulture.SimplifiedChinese, GetLanguageInfo("zh-CN")),
                        new Tuple<LocaleCulture, LanguageInfo>(LocaleCulture.French, GetLanguageInfo("fr-FR")),
                        new Tuple<LocaleCulture, LanguageInfo>(LocaleCulture.German, GetLanguageInfo("de-DE")),
                        new Tuple<LocaleCulture, LanguageInfo>(LocaleCulture.Spanish, GetLanguageInfo("es-ES")),
                        new Tuple<LocaleCulture, LanguageInfo>(LocaleCulture.Italian, GetLanguageInfo("it-IT")),
                        new Tuple<LocaleCulture, LanguageInfo>(LocaleCulture.Korean, GetLanguageInfo("ko-KR")),
                        new Tuple<LocaleCulture, LanguageInfo>(LocaleCulture.Greek, GetLanguageInfo("el-GR")),
                        new Tuple<LocaleCulture, LanguageInfo>(LocaleCulture.Polish, GetLanguageInfo("pl-PL")),
                        ];
                }
            }
            catch (Exception ex)
            {
                await App.AlertExceptionAsync(ex);
            }
        }
    }
    /// <summary>
    /// Pairs resource keys LanguageInfo_0 up to one less than the entry count with entries by
    /// English text. The English value of each key finds the entry whose englishTitle matches
    /// exactly, and that entry's LocalizedTitle gets the same key in the current culture. If
    /// LanguageInfo_3 read "French" in English, the entry titled "French" would receive the current
    /// language's LanguageInfo_3 text. Keys with no match are skipped, and entries with no key keep
    /// their old LocalizedTitle.
    /// </summary>
    private void UpdateLanguageInfosLocalizedTitle()
    {
        for (int i = 0; i < LanguageInfos.Count; i++)
        {
            string englishTitle = GetResourceString($"LanguageInfo_{i}", LocaleCulture.English);
            int index = LanguageInfos.FindIndex(x => x.englishTitle.Equals(englishTitle));
            if (index >= 0)
            {
                LanguageInfos[index].LocalizedTitle = GetResourceString($"LanguageInfo_{i}");
            }
        }
    }



    /// <summary>
    /// Builds a new collection on every call instead of editing the old one, so a view from an
    /// earlier GetAllLanguagesForPicker call keeps wrapping the previous collection.
    /// </summary>
    private void UpdateAllLanguageInfosForPicker()
    {
        UpdateLanguageInfosLocalizedTitle();

        var priorityLocales = App.GetService<AppSettings>().PriorityLanguage;


        // Priority entries follow the order of PriorityLanguage, not the file: with ["ja-JP",
        // "en-US"] the Japanese entry comes before the English one. Listed locales that have no
        // entry are simply absent.
        var priority = LanguageInfos.Where(p => priorityLocales.Contains(p.Locale)).OrderBy(p => priorityLocales.IndexOf(p.Locale)).ToList();
        // The two conditions are opposites, so each entry lands in exactly one list; the rest sort
        // by English title with the default string comparer.
        var secondary = LanguageInfos.Where(p => !priorityLocales.Contains(p.Locale)).OrderBy(p => p.englishTitle).ToList();

        var result = new ObservableCollection<LanguageInfo>();
        // SpecialLanguages come first, so index 0, the last-resort fallback of GetLanguageInfo and
        // GetSttLanguageInfo, is the first special entry whenever that sequence is non-empty.
        foreach (var i in SpecialLanguages.Concat(priority.Concat(secondary)))
        {
            result.Add(i);
        }

        AllLanguageInfosForPicker = result;



    }
    /// <summary>
    /// Wraps the current collection in a new view on each call; a view taken before a rebuild keeps
    /// the old list.
    /// </summary>
    public AdvancedCollectionView GetAllLanguagesForPicker()
    {
        return new AdvancedCollectionView(AllLanguageInfosForPicker, true);
    }
    /// <summary>
    /// Exact, case-sensitive match on locale first, then on defaultLocale, else the first picker
    /// entry. The [0] fallback is read before either search runs, so the collection must not be
    /// empty. The default defaultLocale equals LocaleForOff, so the second search finds the Off
    /// entry when the collection holds it.
    /// </summary>
    public LanguageInfo GetLanguageInfo(string locale, string defaultLocale = "")
    {
        
        return this.AllLanguageInfosForPicker.FirstOrDefault(p => p.Locale.Equals(locale)) ?? this.AllLanguageInfosForPicker.FirstOrDefault(p => p.Locale.Equals(defaultLocale), this.AllLanguageInfosForPicker[0]);
    }

    /// <summary>
    /// Same exact match without any fallback; an unknown locale returns null, so callers can tell a
    /// miss from a fallback.
    /// </summary>
    public LanguageInfo? GetLanguageInfoHaveNull(string locale)
    {
        return this.AllLanguageInfosForPicker.FirstOrDefault(p => p.Locale.Equals(locale));
    }


    /// <summary>
    /// Picks the locale for generated titles and summaries. With the Default setting it is the UI
    /// language. Otherwise it is the transcript's most frequent locale, resolved through
    /// GetLanguageInfo. It falls back to the UI language when there is no transcript, no text or no
    /// usable locale.
    /// </summary>
    public string ResolveSummaryLocaleBySetting(TranscriptDetailData? detailData)
    {
        var appSettings = App.GetService<AppSettings>();

        // UI language fallback
        string uiLocale;
        // An unknown UiLanguage name throws CultureNotFoundException, and the process culture is
        // used instead; Name also normalizes the text, so "en-us" becomes "en-US".
        try { uiLocale = new CultureInfo(appSettings.UiLanguage).Name; }
        catch (CultureNotFoundException) { uiLocale = CultureInfo.CurrentCulture.Name; }

        // Source Language
        if (appSettings.AutoTitleSummaryLanguageType == AutoTitleSummaryLanguageType.Default)
            return uiLocale;

        string dominantLocale = string.Empty;
        if (detailData != null)
        {
            var (joined, dominant) = detailData.JoinSentencesTextWithMostLocale();
            if (joined.Length >= 1 && !string.IsNullOrWhiteSpace(dominant))
            {
                // An unknown dominant locale goes to GetLanguageInfo's fallbacks. When the Off
                // entry is in the collection, the default defaultLocale finds it, its blank locale
                // fails the check below, and the UI locale is used.
                var info = GetLanguageInfo(dominant);
                if (!string.IsNullOrWhiteSpace(info.Locale))
                    dominantLocale = info.Locale;
            }
        }

        // Unknown Language from AI
        if(string.IsNullOrWhiteSpace(dominantLocale))
        {
            dominantLocale = uiLocale;
        }

        return dominantLocale;
    }
    /// <summary>
    /// Like GetLanguageInfo, but both searches also require supportAzureSTT; the final fallback is
    /// the first picker entry, whether or not it supports STT.
    /// </summary>
    public LanguageInfo GetSttLanguageInfo(string locale, string defaultLocale = "")
    {
        return this.AllLanguageInfosForPicker.FirstOrDefault(p => p.Locale.Equals(locale) && p.supportAzureSTT) ?? this.AllLanguageInfosForPicker.FirstOrDefault(p => p.Locale.Equals(defaultLocale) && p.supportAzureSTT, this.AllLanguageInfosForPicker[0]);
    }




    /// <summary>
    /// An unknown locale yields the fallback entry's title rather than an empty string.
    /// </summary>
    public string GetLanguageLocalizedTitle(string locale)
    {
        return GetLanguageInfo(locale)?.LocalizedTitle ?? string.Empty;
    }

    /// <summary>
    /// Keeps PriorityLanguage as a most-recent-first list of at most 10 locales. A locale already
    /// present moves to the front and the count stays the same. A new one goes in front, and if
    /// that makes 11, the last one drops. The list is saved and the picker rebuilt, so the new
    /// order shows at once.
    /// </summary>
    public void InsertPriorityLocale(string locale)
    {
        AppSettings appSettings = App.GetService<AppSettings>();

        var curLanguages = appSettings.PriorityLanguage;
        if (curLanguages.Contains(locale))
        {
            curLanguages.Remove(locale);
        }
        curLanguages.Insert(0, locale);
        if (curLanguages.Count > 10)
        {
            curLanguages.RemoveAt(curLanguages.Count - 1);
        }
        appSettings.PriorityLanguage = curLanguages;
        appSettings.Save();


        UpdateAllLanguageInfosForPicker();
    }

    /// <summary>
    /// Only the two special entries get their Title replaced with the current translation; any
    /// other entry is left unchanged.
    /// </summary>
    public void LanguageInfoTitleLocalization(LanguageInfo languageInfo)
    {
        if (languageInfo.IsOff())
        {
            languageInfo.Title = this.Off_;
        }
        else if (languageInfo.IsBidirectionalTranslation())
        {
            languageInfo.Title = this.Bidirectional_Translation_;
        }
    }

    /// <summary>
    /// An unknown locale reads the flag of GetLanguageInfo's fallback entry.
    /// </summary>
    public bool SupportInstantTranslate(string locale)
    {
        return GetLanguageInfo(locale).supportInstantTranslate;
    }

    /// <summary>
    /// Maps regional locale names to three-letter language codes, and many regions share one code:
    /// every es-* entry maps to "spa". Lookups use the default comparer, so they are exact and
    /// case-sensitive.
    /// </summary>
    public static readonly Dictionary<string, string> LocaleIsoMapping = new()
    {
        // Arabic
        { "ar-AE", "ara" },
        // Persian / Farsi
        { "fa-IR", "fas" },
        { "fa-AF", "fas" },
        // Hindi
        { "bn-IN", "ben" },
        { "gu-IN", "guj" },
        { "hi-IN", "hin" },
        { "kn-IN", "kan" },
        { "ml-IN", "mal" },
        { "mr-IN", "mar" },
        { "ne-NP", "nep" },
        { "pa-IN", "pan" },
        { "ta-IN", "tam" },
        { "te-IN", "tel" },
        { "ur-IN", "urd" },
        // Slavic
        { "bg-BG", "bul" },
        { "cs-CZ", "ces" },
        { "hr-HR", "hrv" },
        { "hu-HU", "hun" },
        { "pl-PL", "pol" },
        { "ro-RO", "ron" },
        { "ru-RU", "rus" },
        { "sk-SK", "slk" },
        { "uk-UA", "ukr" },
        // Scandinavia
        { "da-DK", "dan" },
        // Germanic
        { "de-AT", "deu" },
        { "de-CH", "deu" },
        { "de-DE", "deu" },
        { "en-AU", "eng" },
        { "en-CA", "eng" },
        { "en-GB", "eng" },
        { "en-HK", "eng" },
        { "en-IE", "eng" },
        { "en-IN", "eng" },
        { "en-KE", "eng" },
        { "en-NG", "eng" },
        { "en-NZ", "eng" },
        { "en-PH", "eng" },
        { "en-SG", "eng" },
        { "en-TZ", "eng" },
        { "en-US", "eng" },
        { "en-ZA", "eng" },
        { "et-EE", "est" },
        { "fi-FI", "fin" },
        { "is-IS", "isl" },
        { "nl-BE", "nld" },
        { "nl-NL", "nld" },
        { "nb-NO", "nor" },
        { "sv-SE", "swe" },
        // French
        { "fr-BE", "fra" },
        { "fr-CA", "fra" },
        { "fr-CH", "fra" },
        { "fr-FR", "fra" },
        //Italic
        { "it-IT", "ita"},
        // Greek
        { "el-GR", "ell" },
        // Hebrew
        { "he-IL", "heb" },
        // Japanese
        { "ja-JP", "jpn" },
        // Korean
        { "ko-KR", "kor" },
        // Chinese
        { "zh-CN", "zho" },
        { "zh-HK", "zho" },
        { "zh-TW", "zho" },
        // South East Asia
        { "fil-PH", "tgl" },
        { "id-ID", "ind" },
        { "km-KH", "khm" },
        { "lo-LA", "lao" },
        { "ms-MY", "msa" },
        { "my-MM", "mya" },
        { "si-LK", "sin" },
        { "th-TH", "tha" },
        { "vi-VN", "vie" },
        // Spanish
        { "es-AR", "spa" },
        { "es-BO", "spa" },
        { "es-CL", "spa" },
        { "es-CO", "spa" },
        { "es-CR", "spa" },
        { "es-CU", "spa" },
        { "es-DO", "spa" },
        { "es-EC", "spa" },
        { "es-ES", "spa" },
        { "es-GQ", "spa" },
        { "es-GT", "spa" },
        { "es-HN", "spa" },
        { "es-MX", "spa" },
        { "es-NI", "spa" },
        { "es-PA", "spa" },
        { "es-PE", "spa" },
        { "es-PR", "spa" },
        { "es-PY", "spa" },
        { "es-SV", "spa" },
        { "es-US", "spa" },
        { "es-UY", "spa" },
        { "es-VE", "spa" },
        // Turkish
        { "tr-TR", "tur" },
        // Swahili
        { "sw-KE", "swa" },
        { "sw-TZ", "swa" },
        { "sw-UG", "swa" },
        { "sw-CD", "swa" },
    };

    /// <summary>
    /// Each code appears only once here, so the map can be inverted without clashes. It lists
    /// ca-ES, mn-MN and pt-BR, which LocaleIsoMapping lacks, while regional variants such as fa-AF
    /// or en-GB appear only there.
    /// </summary>
    public static readonly Dictionary<string, string> LocaleIsoMappingUnique = new()
    {
        { "ar-AE", "ara" },
        { "bg-BG", "bul" },
        { "bn-IN", "ben" },
        { "ca-ES", "cat" },
        { "cs-CZ", "ces" },
        { "da-DK", "dan" },
        { "de-DE", "deu" },
        { "el-GR", "ell" },
        { "en-US", "eng" },
        { "es-ES", "spa" },
        { "fa-IR", "fas" },
        { "fi-FI", "fin" },
        { "fr-FR", "fra" },
        { "gu-IN", "guj" },
        { "he-IL", "heb" },
        { "hi-IN", "hin" },
        { "hr-HR", "hrv" },
        { "hu-HU", "hun" },
        { "id-ID", "ind" },
        { "it-IT", "ita" },
        { "ja-JP", "jpn" },
        { "km-KH", "khm" },
        { "kn-IN", "kan" },
        { "ko-KR", "kor" },
        { "lo-LA", "lao" },
        { "ml-IN", "mal" },
        { "mn-MN", "mon" },
        { "mr-IN", "mar" },
        { "ms-MY", "msa" },
        { "my-MM", "mya" },
        { "nb-NO", "nor" },
        { "ne-NP", "nep" },
        { "nl-NL", "nld" },
        { "pl-PL", "pol" },
        { "pt-BR", "por" },
        { "ro-RO", "ron" },
        { "ru-RU", "rus" },
        { "si-LK", "sin" },
        { "sk-SK", "slk" },
        { "sv-SE", "swe" },
        { "sw-KE", "swa" },
        { "ta-IN", "tam" },
        { "te-IN", "tel" },
        { "th-TH", "tha" },
        { "tr-TR", "tur" },
        { "uk-UA", "ukr" },
        { "ur-IN", "urd" },
        { "vi-VN", "vie" },
        { "zh-CN", "zho" },
    };



}
/// <summary>
/// One language entry. Newtonsoft fills the public lowercase fields straight from languages.json,
/// and the properties only expose them. Title is the only member that raises PropertyChanged;
/// LocalizedTitle, a plain field, changes silently.
/// </summary>
public class LanguageInfo : INotifyPropertyChanged
{
    public enum VoiceGender : int
    {
        Female,
        Male,
        Auto
    }

    /// <summary>
    /// Off is recognized by this locale value alone, so IsOn and IsOff treat any entry with an
    /// equal locale as Off.
    /// </summary>
    public static readonly string LocaleForOff = "";
    public static readonly string LocaleForBiT = "*BiT";

    /// <summary>
    /// Shared single instances; LanguageHelper rewrites their Title and LocalizedTitle when the
    /// Off_ or Bidirectional_Translation_ texts change, so every list holding them shows the new
    /// title.
    /// </summary>
    public static readonly LanguageInfo Off = new LanguageInfo() { Title = "Off", englishTitle = "Off", locale = LocaleForOff };
    public static readonly LanguageInfo BidirectionalTranslation = new LanguageInfo() { Title = "Bidirectional Translation", englishTitle = "Bidirectional Translation", locale = LocaleForBiT, isBeta = true };


    /// <summary>
    /// Fields left out of a JSON entry keep these defaults: null for strings, false for flags.
    /// </summary>
    public string locale = default;
    public string title = default;
    public string englishTitle = default;
    public string langCode = default;
    public bool isBeta = false;
    public bool isMajor = false;

    public bool supportAzureSTT = false;
    public bool supportAzurePhraseList = false;
    public bool supportAzureLangIdentify = false;
    public bool supportAzureTranslation = false;
    public bool supportInstantTranslate = false;

    /// <summary>
    /// Voice short-names, either of which may be null or empty.
    /// </summary>
    public string azureTTSFemale = default;
    public string azureTTSMale = default;

    public LanguageInfo() { }

    /// <summary>
    /// For the SpecialLanguages entries, which are not in languages.json: the locale, the title and
    /// the English title, then further names of the language that have no field here.
    /// </summary>
    public LanguageInfo(string locale, string title, string englishTitle, params string[] otherTitles)
    {
        this.locale = locale;
        this.title = title;
        this.englishTitle = englishTitle;
    }

    public string Locale => locale;

    public string Title
    {
        get { return title; }
        internal set { SetProperty(ref title, value); }
    }

    /// <summary>
    /// True when at least one of the two voices is set, so ResolveTtsVoice can still return null or
    /// empty for the gender that lacks a voice.
    /// </summary>
    public bool SupportAzureTTS
    {
        get
        {
            return !string.IsNullOrEmpty(azureTTSFemale) || !string.IsNullOrEmpty(azureTTSMale);
        }
    }
    /// <summary>
    /// IsOn and IsOff are exact opposites using string equality, so an entry with a null locale
    /// counts as on.
    /// </summary>
    public bool IsOn()
    {
        return this.Locale != LanguageInfo.LocaleForOff;
    }
    public bool IsOff()
    {
        return this.Locale == LanguageInfo.LocaleForOff;
    }
    public bool IsBidirectionalTranslation()
    {
        return this.Locale == LanguageInfo.LocaleForBiT;
    }
    /// <summary>
    /// Every gender other than Female returns the male voice; ResolveEffectiveGender never passes
    /// Auto, so in practice the choice is only Female or Male.
    /// </summary>
    private string AzureTTS(VoiceGender gender = VoiceGender.Female)
    {
        if (gender == VoiceGender.Female) return azureTTSFemale;
        else return azureTTSMale;
    }

    /// <summary>
    /// The result is never Auto. For example, ResolveTtsVoice(Auto, null) resolves to Male and
    /// returns azureTTSMale.
    /// </summary>
    public static VoiceGender ResolveEffectiveGender(VoiceGender setting, SpeakerGender? detectedGender = null)
    {
        // Explicit Male and Female are returned as they are. Auto maps detected Female to Female,
        // and anything else, including null, to Male. Unknown settings default to Female.
        return setting switch
        {
            VoiceGender.Male => VoiceGender.Male,
            VoiceGender.Auto => detectedGender == SpeakerGender.Female ? VoiceGender.Female : VoiceGender.Male,
            _ => VoiceGender.Female,
        };
    }

    /// <summary>
    /// Resolves the TTS voice for playback.
    /// </summary>
    /// <param name="setting">
    /// The user's saved <see cref="VoiceGender"/>. <c>Female</c> and <c>Male</c> always
    /// yield the fixed voice. <c>Auto</c> is resolved from <paramref name="detectedGender"/>
    /// on every call, so a saved <c>Auto</c> can produce different voices step
    /// to step within (and across) chapters.
    /// </param>
    /// <param name="detectedGender">Gender inferred for the target step; pass <c>null</c> when unknown.</param>
    /// <returns>The Azure TTS voice short-name to use.</returns>
    public string ResolveTtsVoice(VoiceGender setting, SpeakerGender? detectedGender = null) =>
        AzureTTS(ResolveEffectiveGender(setting, detectedGender));
    #region INotifyPropertyChanged
    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Sets the property value and triggers PropertyChanged event if value changed.
    /// </summary>
    protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
    {
        // EqualityComparer<T>.Default compares strings ordinally, so setting the same text again
        // returns false and raises nothing; the reported name is the caller's, such as "Title".
        if (EqualityComparer<T>.Default.Equals(field, value)) return false;
        field = value;
        OnPropertyChanged(propertyName);
        return true;
    }
    #endregion

    /// <summary>
    /// Newtonsoft's JsonIgnore, so deserializing languages.json never sets this field;
    /// LanguageHelper fills it from resources and writes it directly, without a change
    /// notification.
    /// </summary>
    [JsonIgnore]
    public string LocalizedTitle = "";



}
