/*
 * Defines the enums used by the request DTOs, most of them tagged with Newtonsoft's
 * StringEnumConverter so that Newtonsoft.Json writes them as strings rather than numbers. Where a
 * member has an EnumMember value, that string is written and read instead of the C# name; members
 * without one appear under their names. CustomizedLicenseEnum has no converter and so serializes
 * as its integer. The converter attribute belongs to Newtonsoft.Json and is not read by
 * System.Text.Json.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace com.dormetro.windows.suncake.enums {
    /// <summary>
    /// No EnumMember values, so Newtonsoft writes the names Developer, Production and PreProduction
    /// verbatim, and renaming a member changes its wire string.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ApiSiteEnum {
        Developer,
        Production,
        PreProduction
    }
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ApiVersionEnum {
        /// <summary>
        /// The only member is pinned to 1 instead of the default 0, and it is written to JSON as
        /// the string v1.
        /// </summary>
        [EnumMember(Value = "v1")]
        V1 = 1
    }
    /// <summary>
    /// Type of ChannelsWSReq.role: Admin is 0 and Viewer is 1 as numbers, and admin and viewer as
    /// JSON.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ClientTypeEnum {
        [EnumMember(Value = "admin")]
        Admin,
        [EnumMember(Value = "viewer")]
        Viewer
    }
    /// <summary>
    /// Members take implicit numbers from 0 in declaration order, so inserting or reordering one
    /// shifts every later number while the JSON strings stay the same. For example,
    /// English_United_States is 47th and so equals 46, and isiZulu_South_Africa, the last of 145,
    /// equals 144. Any code that stores or sends the number instead of the string depends on this
    /// order.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum LanguageEnum {
        /// <summary>
        /// Each EnumMember value is a language-region tag such as af-ZA. On reading,
        /// StringEnumConverter maps the tag back to its member and throws
        /// JsonSerializationException for a string that matches neither a tag nor a member name.
        /// </summary>
        [EnumMember(Value = "af-ZA")]
        Afrikaans_South_Africa,
        [EnumMember(Value = "am-ET")]
        Amharic_Ethiopia,
        [EnumMember(Value = "ar-AE")]
        Arabic_United_Arab_Emirates,
        [EnumMember(Value = "ar-BH")]
        Arabic_Bahrain,
        [EnumMember(Value = "ar-DZ")]
        Arabic_Algeria,
        [EnumMember(Value = "ar-EG")]
        Arabic_Egypt,
        [EnumMember(Value = "ar-IL")]
        Arabic_Israel,
        [EnumMember(Value = "ar-IQ")]
        Arabic_Iraq,
        [EnumMember(Value = "ar-JO")]
        Arabic_Jordan,
        [EnumMember(Value = "ar-KW")]
        Arabic_Kuwait,
        [EnumMember(Value = "ar-LB")]
        Arabic_Lebanon,
        [EnumMember(Value = "ar-LY")]
        Arabic_Libya,
        [EnumMember(Value = "ar-MA")]
        Arabic_Morocco,
        [EnumMember(Value = "ar-OM")]
        Arabic_Oman,
        [EnumMember(Value = "ar-PS")]
        Arabic_Palestinian_Authority,
        [EnumMember(Value = "ar-QA")]
        Arabic_Qatar,
        [EnumMember(Value = "ar-SA")]
        Arabic_Saudi_Arabia,
        [EnumMember(Value = "ar-SY")]
        Arabic_Syria,
        [EnumMember(Value = "ar-TN")]
        Arabic_Tunisia,
        [EnumMember(Value = "ar-YE")]
        Arabic_Yemen,
        [EnumMember(Value = "as-IN")]
        Assamese_India,
        /// <summary>
        /// Where the member name records a script, as Latin does here and in the Javanese, Serbian
        /// and Uzbek members, the tag has no script subtag; only the name carries it.
        /// </summary>
        [EnumMember(Value = "az-AZ")]
        Azerbaijani_Latin_Azerbaijan,
        [EnumMember(Value = "bg-BG")]
        Bulgarian_Bulgaria,
        [EnumMember(Value = "bn-IN")]
        Bengali_India,
        [EnumMember(Value = "bs-BA")]
        Bosnian_Bosnia_and_Herzegovina,
        [EnumMember(Value = "ca-ES")]
        Catalan,
        [EnumMember(Value = "cs-CZ")]
        Czech_Czechia,
        [EnumMember(Value = "cy-GB")]
        Welsh_United_Kingdom,
        [EnumMember(Value = "da-DK")]
        Danish_Denmark,
        [EnumMember(Value = "de-AT")]
        German_Austria,
        [EnumMember(Value = "de-CH")]
        German_Switzerland,
        [EnumMember(Value = "de-DE")]
        German_Germany,
        [EnumMember(Value = "el-GR")]
        Greek_Greece,
        [EnumMember(Value = "en-AU")]
        English_Australia,
        [EnumMember(Value = "en-CA")]
        English_Canada,
        [EnumMember(Value = "en-GB")]
        English_United_Kingdom,
        [EnumMember(Value = "en-GH")]
        English_Ghana,
        [EnumMember(Value = "en-HK")]
        English_Hong_Kong_SAR,
        [EnumMember(Value = "en-IE")]
        English_Ireland,
        [EnumMember(Value = "en-IN")]
        English_India,
        [EnumMember(Value = "en-KE")]
        English_Kenya,
        [EnumMember(Value = "en-NG")]
        English_Nigeria,
        [EnumMember(Value = "en-NZ")]
        English_New_Zealand,
        [EnumMember(Value = "en-PH")]
        English_Philippines,
        [EnumMember(Value = "en-SG")]
        English_Singapore,
        [EnumMember(Value = "en-TZ")]
        English_Tanzania,
        [EnumMember(Value = "en-US")]
        English_United_States,
        [EnumMember(Value = "en-ZA")]
        English_South_Africa,
        [EnumMember(Value = "es-AR")]
        Spanish_Argentina,
        [EnumMember(Value = "es-BO")]
        Spanish_Bolivia,
        [EnumMember(Value = "es-CL")]
        Spanish_Chile,
        [EnumMember(Value = "es-CO")]
        Spanish_Colombia,
        [EnumMember(Value = "es-CR")]
        Spanish_Costa_Rica,
        [EnumMember(Value = "es-CU")]
        Spanish_Cuba,
        [EnumMember(Value = "es-DO")]
        Spanish_Dominican_Republic,
        [EnumMember(Value = "es-EC")]
        Spanish_Ecuador,
        [EnumMember(Value = "es-ES")]
        Spanish_Spain,
        [EnumMember(Value = "es-GQ")]
        Spanish_Equatorial_Guinea,
        [EnumMember(Value = "es-GT")]
        Spanish_Guatemala,
        [EnumMember(Value = "es-HN")]
        Spanish_Honduras,
        [EnumMember(Value = "es-MX")]
        Spanish_Mexico,
        [EnumMember(Value = "es-NI")]
        Spanish_Nicaragua,
        [EnumMember(Value = "es-PA")]
        Spanish_Panama,
        [EnumMember(Value = "es-PE")]
        Spanish_Peru,
        [EnumMember(Value = "es-PR")]
        Spanish_Puerto_Rico,
        [EnumMember(Value = "es-PY")]
        Spanish_Paraguay,
        [EnumMember(Value = "es-SV")]
        Spanish_El_Salvador,
        [EnumMember(Value = "es-US")]
        Spanish_United_States,
        [EnumMember(Value = "es-UY")]
        Spanish_Uruguay,
        [EnumMember(Value = "es-VE")]
        Spanish_Venezuela,
        [EnumMember(Value = "et-EE")]
        Estonian_Estonia,
        [EnumMember(Value = "eu-ES")]
        Basque,
        [EnumMember(Value = "fa-IR")]
        Persian_Iran,
        [EnumMember(Value = "fi-FI")]
        Finnish_Finland,
        /// <summary>
        /// Not every tag has two letters before the hyphen: fil here, and wuu and yue further down,
        /// are three-letter language codes, so code that splits tags cannot assume a fixed width.
        /// </summary>
        [EnumMember(Value = "fil-PH")]
        Filipino_Philippines,
        [EnumMember(Value = "fr-BE")]
        French_Belgium,
        [EnumMember(Value = "fr-CA")]
        French_Canada,
        [EnumMember(Value = "fr-CH")]
        French_Switzerland,
        [EnumMember(Value = "fr-FR")]
        French_France,
        [EnumMember(Value = "ga-IE")]
        Irish_Ireland,
        [EnumMember(Value = "gl-ES")]
        Galician,
        [EnumMember(Value = "gu-IN")]
        Gujarati_India,
        [EnumMember(Value = "he-IL")]
        Hebrew_Israel,
        [EnumMember(Value = "hi-IN")]
        Hindi_India,
        [EnumMember(Value = "hr-HR")]
        Croatian_Croatia,
        [EnumMember(Value = "hu-HU")]
        Hungarian_Hungary,
        [EnumMember(Value = "hy-AM")]
        Armenian_Armenia,
        [EnumMember(Value = "id-ID")]
        Indonesian_Indonesia,
        [EnumMember(Value = "is-IS")]
        Icelandic_Iceland,
        [EnumMember(Value = "it-CH")]
        Italian_Switzerland,
        [EnumMember(Value = "it-IT")]
        Italian_Italy,
        [EnumMember(Value = "ja-JP")]
        Japanese_Japan,
        [EnumMember(Value = "jv-ID")]
        Javanese_Latin_Indonesia,
        [EnumMember(Value = "ka-GE")]
        Georgian_Georgia,
        [EnumMember(Value = "kk-KZ")]
        Kazakh_Kazakhstan,
        [EnumMember(Value = "km-KH")]
        Khmer_Cambodia,
        [EnumMember(Value = "kn-IN")]
        Kannada_India,
        [EnumMember(Value = "ko-KR")]
        Korean_Korea,
        [EnumMember(Value = "lo-LA")]
        Lao_Laos,
        [EnumMember(Value = "lt-LT")]
        Lithuanian_Lithuania,
        [EnumMember(Value = "lv-LV")]
        Latvian_Latvia,
        [EnumMember(Value = "mk-MK")]
        Macedonian_North_Macedonia,
        [EnumMember(Value = "ml-IN")]
        Malayalam_India,
        [EnumMember(Value = "mn-MN")]
        Mongolian_Mongolia,
        [EnumMember(Value = "mr-IN")]
        Marathi_India,
        [EnumMember(Value = "ms-MY")]
        Malay_Malaysia,
        [EnumMember(Value = "mt-MT")]
        Maltese_Malta,
        [EnumMember(Value = "my-MM")]
        Burmese_Myanmar,
        /// <summary>
        /// Member names may hold non-ASCII letters, like å here and ü in Turkish_Türkiye; C#
        /// accepts them, and the wire value remains the ASCII tag.
        /// </summary>
        [EnumMember(Value = "nb-NO")]
        Norwegian_Bokmål_Norway,
        [EnumMember(Value = "ne-NP")]
        Nepali_Nepal,
        [EnumMember(Value = "nl-BE")]
        Dutch_Belgium,
        [EnumMember(Value = "nl-NL")]
        Dutch_Netherlands,
        [EnumMember(Value = "or-IN")]
        Odia_India,
        [EnumMember(Value = "pa-IN")]
        Punjabi_India,
        [EnumMember(Value = "pl-PL")]
        Polish_Poland,
        [EnumMember(Value = "ps-AF")]
        Pashto_Afghanistan,
        [EnumMember(Value = "pt-BR")]
        Portuguese_Brazil,
        [EnumMember(Value = "pt-PT")]
        Portuguese_Portugal,
        [EnumMember(Value = "ro-RO")]
        Romanian_Romania,
        [EnumMember(Value = "ru-RU")]
        Russian_Russia,
        [EnumMember(Value = "si-LK")]
        Sinhala_Sri_Lanka,
        [EnumMember(Value = "sk-SK")]
        Slovak_Slovakia,
        [EnumMember(Value = "sl-SI")]
        Slovenian_Slovenia,
        [EnumMember(Value = "so-SO")]
        Somali_Somalia,
        [EnumMember(Value = "sq-AL")]
        Albanian_Albania,
        [EnumMember(Value = "sr-RS")]
        Serbian_Cyrillic_Serbia,
        [EnumMember(Value = "sv-SE")]
        Swedish_Sweden,
        /// <summary>
        /// Kiswahili appears twice with different regions, as do English, Spanish, Arabic and
        /// others, so a language code alone does not single out one member.
        /// </summary>
        [EnumMember(Value = "sw-KE")]
        Kiswahili_Kenya,
        [EnumMember(Value = "sw-TZ")]
        Kiswahili_Tanzania,
        [EnumMember(Value = "ta-IN")]
        Tamil_India,
        [EnumMember(Value = "te-IN")]
        Telugu_India,
        [EnumMember(Value = "th-TH")]
        Thai_Thailand,
        [EnumMember(Value = "tr-TR")]
        Turkish_Türkiye,
        [EnumMember(Value = "uk-UA")]
        Ukrainian_Ukraine,
        [EnumMember(Value = "ur-IN")]
        Urdu_India,
        [EnumMember(Value = "uz-UZ")]
        Uzbek_Latin_Uzbekistan,
        [EnumMember(Value = "vi-VN")]
        Vietnamese_Vietnam,
        [EnumMember(Value = "wuu-CN")]
        Chinese_Wu_Simplified,
        [EnumMember(Value = "yue-CN")]
        Chinese_Cantonese_Simplified,
        [EnumMember(Value = "zh-CN")]
        Chinese_Mandarin_Simplified,
        /// <summary>
        /// This value and the next add a third, lowercase part to zh-CN, so all three Mandarin
        /// Simplified members share the zh-CN prefix and a prefix match on zh-CN hits three of
        /// them.
        /// </summary>
        [EnumMember(Value = "zh-CN-shandong")]
        Chinese_Jilu_Mandarin_Simplified,
        [EnumMember(Value = "zh-CN-sichuan")]
        Chinese_Southwestern_Mandarin_Simplified,
        [EnumMember(Value = "zh-HK")]
        Chinese_Cantonese_Traditional,
        [EnumMember(Value = "zh-TW")]
        Chinese_Taiwanese_Mandarin_Traditional,
        /// <summary>
        /// The trailing comma after this last member is legal C# and does not affect any value.
        /// </summary>
        [EnumMember(Value = "zu-ZA")]
        isiZulu_South_Africa,
    }
    /// <summary>
    /// Written as the names Standard and Enterprise, which are numbered 0 and 1.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum LicenseModeEnum {
        Standard,
        Enterprise
    }
    /// <summary>
    /// Has no StringEnumConverter attribute, so Newtonsoft.Json writes it as a number by default,
    /// from Standard as 0 through SOLVOFEN as 4 in declaration order; reordering members changes
    /// the number sent.
    /// </summary>
    public enum CustomizedLicenseEnum {
        /// <summary>
        /// Standard also appears in LicenseModeEnum, but the two are separate types with no
        /// implicit conversion between them.
        /// </summary>
        Standard,
        TALLEVIK,
        CYSANIX,
        TALDATEC,
        SOLVOFEN
    }
    /// <summary>
    /// Uses Newtonsoft's StringEnumConverter, so the EnumMember values are written as strings.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum SSETypeEnum {
        /// <summary>
        /// size and history are the strings Newtonsoft uses for SSEventsReq.type, instead of the
        /// member names.
        /// </summary>
        [EnumMember(Value = "size")]
        Size,
        [EnumMember(Value = "history")]
        History
    }
}
