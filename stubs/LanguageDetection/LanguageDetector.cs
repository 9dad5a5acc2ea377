// Small replacement for LanguageDetection.LanguageDetector (package LanguageDetection, not served
// here); not the real library. It tells languages apart by the Unicode script of the letters
// first, then, among languages that share a script, by a few stop words and letters of each
// (short lists written for this project). Codes are ISO 639-3 ("eng", "zho", ...), the ones the
// app's locale table uses.
using System.Globalization;

namespace LanguageDetection;

public class LanguageDetector
{
    private enum Script
    {
        Other, Latin, Cyrillic, Greek, Arabic, Hebrew, Devanagari, Bengali, Gurmukhi, Gujarati, Tamil,
        Telugu, Kannada, Malayalam, Sinhala, Thai, Lao, Khmer, Myanmar, Hangul, Kana, Han,
    }

    /// <summary>
    /// Each language here is only a script, a short stop-word list and a few typical letters,
    /// whereas the LanguageDetection package scores text against a character n-gram frequency
    /// profile for each language and estimates how likely each one is.
    /// </summary>
    private sealed record Profile(string Code, Script Script, string[] Words, string Letters);

    private static Profile P(string code, Script script, string words = "", string letters = "") =>
        new(code, script, words.Split(' ', StringSplitOptions.RemoveEmptyEntries), letters);

    // Order matters on a tie: the earlier language wins.
    private static readonly Profile[] Profiles =
    {
        P("eng", Script.Latin, "the and is are of to in that it you this was for with have not be"),
        P("fra", Script.Latin, "le la les des est et un une que pas pour dans je vous il ce qui", "çéèêàù"),
        P("deu", Script.Latin, "der die das und ist nicht ein eine ich sie es zu mit den auf", "äöüß"),
        P("spa", Script.Latin, "el la los las es y que de en un una por para con no se", "ñ¿¡"),
        P("ita", Script.Latin, "il lo la che di è e un una per non sono gli con del"),
        P("por", Script.Latin, "o a os as que de é não um uma para com em do da", "ãõç"),
        P("nld", Script.Latin, "de het een en is van dat niet ik je zijn op te met"),
        P("swe", Script.Latin, "och är att det en som på inte jag för med den av", "åäö"),
        P("dan", Script.Latin, "og er det at en til på ikke jeg med af som den", "æøå"),
        P("nor", Script.Latin, "og er det at en til på ikke jeg med av som den", "æøå"),
        P("fin", Script.Latin, "ja on ei se että hän minä olen mutta kuin tämä ovat", "äö"),
        P("est", Script.Latin, "ja on ei see et ta mis kui aga ma", "õäöü"),
        P("isl", Script.Latin, "og að er ekki það í á sem ég við", "ðþæ"),
        P("pol", Script.Latin, "i w nie się jest na to że z do jak co", "ąęłńśźż"),
        P("ces", Script.Latin, "a je se na to že v ne jsem jak ale co", "ěřůčš"),
        P("slk", Script.Latin, "a je sa na to že v nie som ako ale čo", "ľĺŕäô"),
        P("hrv", Script.Latin, "i je u na da se za ne su to što ali", "čćđšž"),
        P("hun", Script.Latin, "a az és hogy nem is egy van meg de", "őű"),
        P("ron", Script.Latin, "și de la în nu este un o cu ce pe care", "ăâîșț"),
        P("tur", Script.Latin, "bir ve bu da de için ne çok değil ile ben", "ğışç"),
        P("vie", Script.Latin, "và của là không có những một các được cho tôi", "ăâđêôơư"),
        P("ind", Script.Latin, "yang dan di ini itu tidak dengan untuk karena bisa saja tapi"),
        P("msa", Script.Latin, "yang dan di ini itu tidak dengan untuk kerana boleh sahaja ialah"),
        P("cat", Script.Latin, "el la els les és i que de en un una per amb no", "ç·"),
        P("swa", Script.Latin, "na ya wa kwa ni katika la za hii kuwa"),
        P("tgl", Script.Latin, "ang ng mga sa na at ay hindi ako siya ito"),
        P("rus", Script.Cyrillic, "и в не что на я он с это как", "ыэё"),
        P("ukr", Script.Cyrillic, "і в не що на я він з це як", "іїєґ"),
        P("bul", Script.Cyrillic, "и в не че на аз той с това как"),
        P("mon", Script.Cyrillic, "юм бол нь байна энэ гэж", "өү"),
        P("ara", Script.Arabic, "في من على أن هذا إلى", "ةى"),
        P("fas", Script.Arabic, "و در به از که این است را", "پچژگ"),
        P("urd", Script.Arabic, "کے میں ہے اور کی کا", "ٹڈڑںے"),
        P("hin", Script.Devanagari, "है के में की और से"),
        P("mar", Script.Devanagari, "आहे च्या आणि मी नाही"),
        P("nep", Script.Devanagari, "छ को मा हो गर्न"),
        P("ell", Script.Greek), P("heb", Script.Hebrew), P("ben", Script.Bengali), P("pan", Script.Gurmukhi),
        P("guj", Script.Gujarati), P("tam", Script.Tamil), P("tel", Script.Telugu), P("kan", Script.Kannada),
        P("mal", Script.Malayalam), P("sin", Script.Sinhala), P("tha", Script.Thai), P("lao", Script.Lao),
        P("khm", Script.Khmer), P("mya", Script.Myanmar), P("kor", Script.Hangul),
        P("jpn", Script.Kana), P("zho", Script.Han),
    };

    private readonly List<Profile> _languages = new();

    public void AddAllLanguages()
    {
        foreach (var p in Profiles)
            if (!_languages.Contains(p)) _languages.Add(p);
    }

    /// <summary>Adds the given ISO 639-3 codes; an unknown code throws.</summary>
    public void AddLanguages(params string[] languages)
    {
        foreach (var code in languages)
        {
            var p = Profiles.FirstOrDefault(x => x.Code == code)
                ?? throw new ArgumentException($"Language '{code}' is not available.", nameof(languages));
            if (!_languages.Contains(p)) _languages.Add(p);
        }
    }

    /// <summary>The ISO 639-3 code of the most likely added language, or null when the text has no letters.</summary>
    public string Detect(string text)
    {
        if (_languages.Count == 0) throw new InvalidOperationException("No languages added.");
        if (string.IsNullOrEmpty(text)) return null;

        var counts = new Dictionary<Script, int>();
        foreach (char c in text)
        {
            var s = ScriptOf(c);
            if (s != Script.Other) counts[s] = counts.GetValueOrDefault(s) + 1;
        }
        if (counts.Count == 0) return null;

        var words = Words(text.ToLowerInvariant());
        string lower = text.ToLowerInvariant();
        Profile best = null;
        (int script, int hints) bestScore = (-1, -1);
        foreach (var p in _languages)
        {
            // Unlike the package's probability estimate, the score here is a pair compared in
            // order. The count of script letters decides first, and stop words and letters only
            // break a tie within one script, so a language whose script has more letters in the
            // text wins over any number of hints for another.
            var score = (ScriptScore(p, counts), Hints(p, words, lower));
            if (score.Item1 > bestScore.script || (score.Item1 == bestScore.script && score.Item2 > bestScore.hints))
            {
                best = p;
                bestScore = score;
            }
        }
        return best?.Code;
    }

    // Letters of the language's script. Kana marks Japanese, so Han letters count for Japanese
    // when kana is present and for Chinese when it is not.
    private static int ScriptScore(Profile p, Dictionary<Script, int> counts)
    {
        int han = counts.GetValueOrDefault(Script.Han), kana = counts.GetValueOrDefault(Script.Kana);
        return p.Script switch
        {
            Script.Kana => kana > 0 ? kana + han : 0,
            Script.Han => kana > 0 ? 0 : han,
            _ => counts.GetValueOrDefault(p.Script),
        };
    }

    // Stop words count twice, each of the language's own letters once.
    private static int Hints(Profile p, HashSet<string> words, string lower)
    {
        int score = p.Words.Count(words.Contains) * 2;
        foreach (char c in p.Letters)
            if (lower.Contains(c)) score++;
        return score;
    }

    private static HashSet<string> Words(string text)
    {
        var words = new HashSet<string>();
        int start = -1;
        for (int i = 0; i <= text.Length; i++)
        {
            bool part = i < text.Length && IsWordChar(text[i]);
            if (part && start < 0) start = i;
            else if (!part && start >= 0)
            {
                words.Add(text[start..i]);
                start = -1;
            }
        }
        return words;
    }

    private static bool IsWordChar(char c) => char.IsLetter(c) || CharUnicodeInfo.GetUnicodeCategory(c)
        is UnicodeCategory.NonSpacingMark or UnicodeCategory.SpacingCombiningMark;

    private static Script ScriptOf(char c)
    {
        if (!char.IsLetter(c)) return Script.Other;
        return c switch
        {
            <= '\u024F' => Script.Latin,
            >= '\u1E00' and <= '\u1EFF' => Script.Latin,
            >= '\u0370' and <= '\u03FF' => Script.Greek,
            >= '\u0400' and <= '\u04FF' => Script.Cyrillic,
            >= '\u0590' and <= '\u05FF' => Script.Hebrew,
            >= '\u0600' and <= '\u06FF' => Script.Arabic,
            >= '\u0900' and <= '\u097F' => Script.Devanagari,
            >= '\u0980' and <= '\u09FF' => Script.Bengali,
            >= '\u0A00' and <= '\u0A7F' => Script.Gurmukhi,
            >= '\u0A80' and <= '\u0AFF' => Script.Gujarati,
            >= '\u0B80' and <= '\u0BFF' => Script.Tamil,
            >= '\u0C00' and <= '\u0C7F' => Script.Telugu,
            >= '\u0C80' and <= '\u0CFF' => Script.Kannada,
            >= '\u0D00' and <= '\u0D7F' => Script.Malayalam,
            >= '\u0D80' and <= '\u0DFF' => Script.Sinhala,
            >= '\u0E00' and <= '\u0E7F' => Script.Thai,
            >= '\u0E80' and <= '\u0EFF' => Script.Lao,
            >= '\u1000' and <= '\u109F' => Script.Myanmar,
            >= '\u1780' and <= '\u17FF' => Script.Khmer,
            >= '\u1100' and <= '\u11FF' => Script.Hangul,
            >= '\u3130' and <= '\u318F' => Script.Hangul,
            >= '\uAC00' and <= '\uD7AF' => Script.Hangul,
            >= '\u3040' and <= '\u30FF' => Script.Kana,
            >= '\u3400' and <= '\u4DBF' => Script.Han,
            >= '\u4E00' and <= '\u9FFF' => Script.Han,
            >= '\uF900' and <= '\uFAFF' => Script.Han,
            _ => Script.Other,
        };
    }
}
