using System.ComponentModel;
using System.Runtime.Serialization;

namespace WinAppTools.MultiLanguage;

/// <summary>
/// The UI languages. The EnumMember value is the culture name that settings store and that names
/// the text file of the language; the Description is the English name of the language.
/// English comes first, so it is the default value.
/// </summary>
public enum LocaleCulture
{
    [EnumMember(Value = "en-US"), Description("English")]
    English,

    [EnumMember(Value = "zh-TW"), Description("Chinese (Traditional)")]
    TraditionalChinese,

    [EnumMember(Value = "ja-JP"), Description("Japanese")]
    Japanese,

    [EnumMember(Value = "zh-CN"), Description("Chinese (Simplified)")]
    SimplifiedChinese,

    [EnumMember(Value = "fr-FR"), Description("French")]
    French,

    [EnumMember(Value = "de-DE"), Description("German")]
    German,

    [EnumMember(Value = "es-ES"), Description("Spanish")]
    Spanish,

    [EnumMember(Value = "it-IT"), Description("Italian")]
    Italian,

    [EnumMember(Value = "ko-KR"), Description("Korean")]
    Korean,

    [EnumMember(Value = "el-GR"), Description("Greek")]
    Greek,

    [EnumMember(Value = "pl-PL"), Description("Polish")]
    Polish,
}
