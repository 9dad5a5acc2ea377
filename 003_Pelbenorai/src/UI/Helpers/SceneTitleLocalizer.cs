/*
 * Maps a stored session title to display text: if the title equals the text of a built-in scene
 * key in any supported culture, the key's text in the wanted culture is shown instead. Titles
 * saved while one language was active therefore display in another. Null or empty titles and
 * titles that match no key are returned unchanged.
 */
using System;
using Pelbenor.ai.Languages;
using WinAppTools.MultiLanguage;

namespace Pelbenor.ai.UI.Helpers;

public static class SceneTitleLocalizer
{
    /// <summary>
    /// Keys are checked in this order, and the first key whose text in some culture equals the
    /// title decides the result.
    /// </summary>
    private static readonly string[] BuiltInTitleKeys =
    [
        "Voice_Recording_",
        "File_Import_",
        "Online_Bilingual_Meeting_",
        "Bilingual_Secretary_",
        "Speech_Interpretation_",
        "Conference_Translation_and_Subtitles_",
        "Lecture_Notes_",
        "Add_",
        "New_Profile_",
        "In_person_Meeting_",
        "Online_Meeting_",
        "Hybrid___Onsite_View_",
        "Hybrid___Remote_View_",
        "PelbenorCam_4K_Meeting_",
        "TRANSCRIBER_Meeting_"
    ];

    /// <summary>
    /// 返回会话标题的展示文本：內建情境僅當 title 片段與各語系之一相符時替換為指定語系字串。
    /// </summary>
    public static string GetDisplayTitle(LanguageHelper? languageHelper, string? title, LocaleCulture culture)
    {
        // Without a helper there is nothing to look up, so the input comes back as it is,
        // including null.
        if (languageHelper == null || string.IsNullOrEmpty(title))
        {
            return title;
        }

        foreach (string key in BuiltInTitleKeys)
        {
            if (MatchesAnyCulture(languageHelper, key, title))
            {
                // For example, a title saved as the current culture's text for Lecture_Notes_ is
                // shown as that key's text in culture.
                return languageHelper.GetResourceString(key, culture);
            }
        }

        return title;
    }

    public static string GetDisplayTitle(LanguageHelper? languageHelper, string? title)
    {
        if (languageHelper == null)
        {
            return title;
        }

        // Uses the helper's current culture as the target language.
        return GetDisplayTitle(languageHelper, title, languageHelper.CurrentCulture);
    }

    private static bool MatchesAnyCulture(LanguageHelper languageHelper, string key, string value)
    {
        if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(value))
        {
            return false;
        }

        LocaleCulture current = languageHelper.CurrentCulture;
        // The current culture is tried first, so a match there skips the lookups for every other
        // culture.
        if (value.Equals(languageHelper.GetResourceString(key, current)))
        {
            return true;
        }

        foreach (LocaleCulture culture in Enum.GetValues<LocaleCulture>())
        {
            if (culture.Equals(current))
            {
                continue;
            }

            // string.Equals is ordinal and case-sensitive, so a title that differs only in casing
            // or spacing does not match.
            if (value.Equals(languageHelper.GetResourceString(key, culture)))
            {
                return true;
            }
        }

        return false;
    }
}
