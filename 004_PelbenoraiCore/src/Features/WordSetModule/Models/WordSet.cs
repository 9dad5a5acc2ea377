/*
 * Holds one word set: an Id, a title and a description, per-locale phrase lists, per-locale
 * fuzzy-word correction lists, and a translation dictionary of multi-locale entries. The phrase
 * and fuzzy-word methods look up the first list whose Locale equals the argument exactly (an
 * ordinal, case-sensitive match). They then delegate to that list, or for adds create it on
 * demand, so callers must pass locales in the same form they were stored. The translation methods
 * forward to WordDictionary, mostly by entry index. ToJson and FromJson give the JSON round trip
 * that DeepClone reuses. Merge builds a fresh set from this set and a fallback, with locales
 * rewritten by NormalizeLocale. Equality and hashing use Id alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using Pelbenor.ai.Core.Features.WordSetModule.Models;

namespace Pelbenor.ai.Core.Features.WordSetModule.Models;

/// <summary>
/// WordSet 集合類別
/// 整合語音辨識片語、模糊音修正和翻譯功能
/// </summary>
public class WordSet
{
    /// <summary>
    /// WordSet 唯一識別碼
    /// </summary>
    [JsonPropertyName("id")]
    public string Id { get; set; } = string.Empty;

    /// <summary>
    /// WordSet 標題
    /// </summary>
    [JsonPropertyName("title")]
    public string Title { get; set; } = string.Empty;

    /// <summary>
    /// WordSet 說明
    /// </summary>
    [JsonPropertyName("info")]
    public string Info { get; set; } = string.Empty;

    /// <summary>
    /// 語音辨識片語列表集合
    /// </summary>
    [JsonPropertyName("phraseLists")]
    public List<PhraseList> PhraseLists { get; set; } = new();

    /// <summary>
    /// 模糊字詞列表集合
    /// </summary>
    [JsonPropertyName("fuzzyWordLists")]
    public List<FuzzyWordList> FuzzyWordLists { get; set; } = new();

    /// <summary>
    /// 翻譯字典
    /// </summary>
    [JsonPropertyName("dictionary")]
    public WordDictionary Dictionary { get; set; } = new();

    /// <summary>
    /// The Id initializer is empty, so every construction assigns a new upper-case GUID. When
    /// System.Text.Json deserializes a WordSet it runs this constructor first, and any "id" in the
    /// JSON then overwrites the generated value.
    /// </summary>
    public WordSet()
    {
        if (string.IsNullOrEmpty(Id))
        {
            Id = Guid.NewGuid().ToString().ToUpper(); // 確保唯一性，使用大寫以便與 WordSetEntry 一致
        }
    }

    /// <summary>
    /// Chains to the parameterless constructor so the new Id is in place before the title and info
    /// are set.
    /// </summary>
    public WordSet(string title, string info = "") : this()
    {
        Title = title;
        Info = info;
    }

    #region PhraseList 方法

    /// <summary>
    /// 設定片語列表
    /// </summary>
    /// <param name="phraseLists">片語列表</param>
    /// <returns>設定是否成功</returns>
    public bool SetPhraseLists(List<PhraseList> phraseLists)
    {
        // A null argument leaves the current lists untouched and returns false. An empty list
        // clears them and returns true.
        if (phraseLists == null) return false;

        // Replaces all existing lists rather than appending. Each non-null source becomes a new
        // PhraseList built from its Locale and its string array, instead of the caller's object
        // being stored.
        PhraseLists = new List<PhraseList>();
        foreach (var phraseList in phraseLists)
        {
            if (phraseList != null)
            {
                var phrases = phraseList.ToStringArray();
                var newPhraseList = new PhraseList(phraseList.Locale, phrases);
                PhraseLists.Add(newPhraseList);
            }
        }

        return true;
    }

    /// <summary>
    /// 設定片語列表
    /// </summary>
    /// <param name="phraseLists">片語列表</param>
    /// <returns>設定是否成功</returns>
    public bool SetPhraseLists(IEnumerable<PhraseList> phraseLists)
    {
        if (phraseLists == null) return false;
        // Copies the sequence to a list and delegates, so both overloads behave the same. A
        // List<PhraseList> argument binds to the other overload directly.
        return SetPhraseLists(phraseLists.ToList());
    }

    /// <summary>
    /// 取得指定語言的片語
    /// </summary>
    /// <param name="locale">語言代碼</param>
    /// <returns>片語列表</returns>
    public List<string> GetPhrases(string locale)
    {
        // Because the match is exact, "en-US" and "en-us" are separate keys here. If several lists
        // share a locale, only the first one is consulted.
        var phraseList = PhraseLists.FirstOrDefault(p => p.Locale == locale);
        // An unknown locale returns a new empty list rather than null.
        return phraseList?.ToStringList() ?? new List<string>();
    }

    /// <summary>
    /// 新增片語
    /// </summary>
    /// <param name="locale">語言代碼</param>
    /// <param name="phrase">新片語</param>
    /// <returns>新增是否成功</returns>
    public bool AddPhrase(string locale, string phrase)
    {
        if (string.IsNullOrWhiteSpace(locale) || string.IsNullOrWhiteSpace(phrase)) return false;

        var phraseList = PhraseLists.FirstOrDefault(p => p.Locale == locale);
        if (phraseList == null)
        {
            // An unseen locale gets its list created here, so this returns true for any non-blank
            // locale and phrase. Whether duplicates are kept is decided by PhraseList.AddPhrase.
            phraseList = new PhraseList(locale);
            PhraseLists.Add(phraseList);
        }

        phraseList.AddPhrase(phrase);
        return true;
    }

    /// <summary>
    /// 批次新增片語
    /// </summary>
    /// <param name="locale">語言代碼</param>
    /// <param name="phrases">片語集合</param>
    /// <returns>成功新增的片語數量</returns>
    public int AddPhrases(string locale, IEnumerable<string> phrases)
    {
        if (string.IsNullOrWhiteSpace(locale) || phrases == null) return 0;

        var phraseList = PhraseLists.FirstOrDefault(p => p.Locale == locale);
        // The list is created before the phrases are filtered, so a sequence that is entirely
        // blank still leaves an empty list for that locale.
        if (phraseList == null)
        {
            phraseList = new PhraseList(locale);
            PhraseLists.Add(phraseList);
        }

        int addedCount = 0;
        foreach (var phrase in phrases)
        {
            if (!string.IsNullOrWhiteSpace(phrase))
            {
                phraseList.AddPhrase(phrase);
                // Counts each non-blank phrase handed to AddPhrase, not the phrases the list
                // actually kept; ["a", " ", "b"] returns 2.
                addedCount++;
            }
        }
        return addedCount;
    }

    /// <summary>
    /// 移除片語
    /// </summary>
    /// <param name="locale">語言代碼</param>
    /// <param name="phrase">要移除的片語</param>
    /// <returns>移除是否成功</returns>
    public bool RemovePhrase(string locale, string phrase)
    {
        if (string.IsNullOrWhiteSpace(locale) || string.IsNullOrWhiteSpace(phrase)) return false;

        var phraseList = PhraseLists.FirstOrDefault(p => p.Locale == locale);
        // Returns false when the locale has no list or when the list reports that nothing was
        // removed.
        return phraseList?.RemovePhrase(phrase) ?? false;
    }

    /// <summary>
    /// 檢查是否包含指定片語
    /// </summary>
    /// <param name="locale">語言代碼</param>
    /// <param name="phrase">要檢查的片語</param>
    /// <returns>是否包含</returns>
    public bool ContainsPhrase(string locale, string phrase)
    {
        var phraseList = PhraseLists.FirstOrDefault(p => p.Locale == locale);
        // Unlike the add methods, there is no blank check here, so blank or null arguments go
        // straight to the lookup and to PhraseList.
        return phraseList?.ContainsPhrase(phrase) ?? false;
    }

    /// <summary>
    /// 搜尋包含指定關鍵字的片語
    /// </summary>
    /// <param name="locale">語言代碼</param>
    /// <param name="keyword">關鍵字</param>
    /// <returns>符合的片語列表</returns>
    public List<string> SearchPhrases(string locale, string keyword)
    {
        var phraseList = PhraseLists.FirstOrDefault(p => p.Locale == locale);
        return phraseList?.SearchPhrases(keyword) ?? new List<string>();
    }

    #endregion

    #region FuzzyWord 方法

    /// <summary>
    /// 設定模糊字詞列表
    /// </summary>
    /// <param name="fuzzyWordLists">模糊字詞列表</param>
    /// <returns>設定是否成功</returns>
    public bool SetFuzzyWordLists(List<FuzzyWordList> fuzzyWordLists)
    {
        if (fuzzyWordLists == null) return false;

        // As with SetPhraseLists, all lists are replaced. Each non-null source becomes a new
        // FuzzyWordList built from its Locale and FuzzyWords.
        FuzzyWordLists = new List<FuzzyWordList>();
        foreach (var fuzzyWordList in fuzzyWordLists)
        {
            if (fuzzyWordList != null)
            {
                var newFuzzyWordList = new FuzzyWordList(fuzzyWordList.Locale, fuzzyWordList.FuzzyWords);
                FuzzyWordLists.Add(newFuzzyWordList);
            }
        }

        return true;
    }

    /// <summary>
    /// 設定模糊字詞列表
    /// </summary>
    /// <param name="fuzzyWordLists">模糊字詞列表</param>
    /// <returns>設定是否成功</returns>
    public bool SetFuzzyWordLists(IEnumerable<FuzzyWordList> fuzzyWordLists)
    {
        if (fuzzyWordLists == null) return false;
        return SetFuzzyWordLists(fuzzyWordLists.ToList());
    }

    /// <summary>
    /// 取得指定語言的模糊字詞
    /// </summary>
    /// <param name="locale">語言代碼</param>
    /// <returns>模糊字詞列表</returns>
    public List<FuzzyWord> GetFuzzyWords(string locale)
    {
        var fuzzyWordList = FuzzyWordLists.FirstOrDefault(f => f.Locale == locale);
        // ToList returns a separate list, so adding to it or removing from it does not change the
        // stored list. An unknown locale gives an empty list.
        return fuzzyWordList?.FuzzyWords?.ToList() ?? new List<FuzzyWord>();
    }

    /// <summary>
    /// 新增模糊字詞
    /// </summary>
    /// <param name="locale">語言代碼</param>
    /// <param name="original">原始字詞</param>
    /// <param name="correction">修正字詞</param>
    /// <param name="caseSensitive">是否區分大小寫</param>
    /// <returns>新增是否成功</returns>
    public bool AddFuzzyWord(string locale, string original, string correction, bool caseSensitive = false)
    {
        if (string.IsNullOrWhiteSpace(locale) || string.IsNullOrWhiteSpace(original) ||
            string.IsNullOrWhiteSpace(correction)) return false;

        var fuzzyWordList = FuzzyWordLists.FirstOrDefault(f => f.Locale == locale);
        if (fuzzyWordList == null)
        {
            fuzzyWordList = new FuzzyWordList(locale);
            FuzzyWordLists.Add(fuzzyWordList);
        }

        // The case-sensitivity flag is passed through and stored with that fuzzy word.
        fuzzyWordList.AddFuzzyWord(original, correction, caseSensitive);
        return true;
    }

    /// <summary>
    /// 新增模糊字詞
    /// </summary>
    /// <param name="locale">語言代碼</param>
    /// <param name="fuzzyWord">模糊字詞</param>
    /// <returns>新增是否成功</returns>
    public bool AddFuzzyWord(string locale, FuzzyWord fuzzyWord)
    {
        if (string.IsNullOrWhiteSpace(locale) || fuzzyWord == null) return false;

        var fuzzyWordList = FuzzyWordLists.FirstOrDefault(f => f.Locale == locale);
        if (fuzzyWordList == null)
        {
            fuzzyWordList = new FuzzyWordList(locale);
            FuzzyWordLists.Add(fuzzyWordList);
        }

        fuzzyWordList.AddFuzzyWord(fuzzyWord);
        return true;
    }

    /// <summary>
    /// 批次新增模糊字詞
    /// </summary>
    /// <param name="locale">語言代碼</param>
    /// <param name="fuzzyWords">模糊字詞集合</param>
    /// <returns>成功新增的數量</returns>
    public int AddFuzzyWords(string locale, IEnumerable<FuzzyWord> fuzzyWords)
    {
        if (string.IsNullOrWhiteSpace(locale) || fuzzyWords == null) return 0;

        var fuzzyWordList = FuzzyWordLists.FirstOrDefault(f => f.Locale == locale);
        if (fuzzyWordList == null)
        {
            fuzzyWordList = new FuzzyWordList(locale);
            // Created before the loop, as in AddPhrases, so a sequence that is empty or entirely
            // null still leaves an empty list for the locale.
            FuzzyWordLists.Add(fuzzyWordList);
        }

        int addedCount = 0;
        foreach (var fuzzyWord in fuzzyWords)
        {
            if (fuzzyWord != null)
            {
                fuzzyWordList.AddFuzzyWord(fuzzyWord);
                // Counts every non-null item passed to the list, whether or not the list keeps it.
                addedCount++;
            }
        }
        return addedCount;
    }

    /// <summary>
    /// 移除模糊字詞
    /// </summary>
    /// <param name="locale">語言代碼</param>
    /// <param name="original">原始字詞</param>
    /// <returns>移除是否成功</returns>
    public bool RemoveFuzzyWord(string locale, string original)
    {
        if (string.IsNullOrWhiteSpace(locale) || string.IsNullOrWhiteSpace(original)) return false;

        var fuzzyWordList = FuzzyWordLists.FirstOrDefault(f => f.Locale == locale);
        return fuzzyWordList?.RemoveFuzzyWord(original) ?? false;
    }

    /// <summary>
    /// 尋找並修正模糊字詞
    /// </summary>
    /// <param name="text">輸入文本</param>
    /// <param name="locale">語言代碼</param>
    /// <returns>修正後的文本</returns>
    public string FindFuzzyCorrection(string text, string locale)
    {
        var fuzzyWordList = FuzzyWordLists.FirstOrDefault(f => f.Locale == locale);
        // When the locale has no list, or GetCorrection returns null, the input text comes back
        // unchanged.
        return fuzzyWordList?.GetCorrection(text) ?? text;
    }

    /// <summary>
    /// 檢查是否包含指定的模糊字詞
    /// </summary>
    /// <param name="locale">語言代碼</param>
    /// <param name="original">原始字詞</param>
    /// <returns>是否包含</returns>
    public bool ContainsFuzzyWord(string locale, string original)
    {
        var fuzzyWordList = FuzzyWordLists.FirstOrDefault(f => f.Locale == locale);
        return fuzzyWordList?.Contains(original) ?? false;
    }

    #endregion

    #region 翻譯功能方法

    /// <summary>
    /// 設定翻譯字典
    /// </summary>
    /// <param name="wordDictionary">翻譯字典</param>
    /// <returns>設定是否成功</returns>
    public bool SetTranslationDictionary(WordDictionary wordDictionary)
    {
        // Null is rejected and leaves the current dictionary in place. Otherwise the given
        // dictionary is stored as it is.
        if (wordDictionary == null) return false;

        Dictionary = wordDictionary;
        return true;
    }

    /// <summary>
    /// 批次新增翻譯條目
    /// </summary>
    /// <param name="entries">翻譯條目集合</param>
    public void AddTranslationEntries(IEnumerable<Dictionary<string, string>> entries)
    {
        // An empty sequence returns early. Every entry, including null or empty ones, goes
        // straight to WordDictionary.AddEntry, which decides what to keep.
        if (entries == null || !entries.Any()) return;
        
        foreach (var entry in entries)
        {
            Dictionary.AddEntry(entry);
        }
    }

    /// <summary>
    /// 新增翻譯條目
    /// </summary>
    /// <param name="translations">翻譯對照字典</param>
    /// <returns>新增是否成功</returns>
    public bool AddTranslation(Dictionary<string, string> translations)
    {
        // Unlike the batch method, null or empty dictionaries are rejected with false. True only
        // means AddEntry was called, which is why Merge compares entry counts instead.
        if (translations == null || !translations.Any()) return false;

        Dictionary.AddEntry(translations);
        return true;
    }

    /// <summary>
    /// 為指定條目新增翻譯
    /// </summary>
    /// <param name="entryIndex">條目索引</param>
    /// <param name="locale">語言代碼</param>
    /// <param name="translation">翻譯文本</param>
    /// <returns>新增是否成功</returns>
    public bool AddTranslationToEntry(int entryIndex, string locale, string translation)
    {
        // The index-based methods forward unchanged, so index bounds and the returned result come
        // from WordDictionary.
        return Dictionary.AddTranslationToEntry(entryIndex, locale, translation);
    }

    /// <summary>
    /// 更新翻譯條目
    /// </summary>
    /// <param name="entryIndex">條目索引</param>
    /// <param name="translations">新的翻譯對照</param>
    /// <returns>更新是否成功</returns>
    public bool UpdateTranslationInEntry(int entryIndex, Dictionary<string, string> translations)
    {
        return Dictionary.UpdateEntry(entryIndex, translations);
    }

    /// <summary>
    /// 移除翻譯條目
    /// </summary>
    /// <param name="entryIndex">條目索引</param>
    /// <returns>移除是否成功</returns>
    public bool RemoveTranslationEntry(int entryIndex)
    {
        return Dictionary.RemoveEntry(entryIndex);
    }

    /// <summary>
    /// 移除包含指定文本的翻譯條目
    /// </summary>
    /// <param name="locale">語言代碼</param>
    /// <param name="text">要移除的文本</param>
    /// <returns>成功移除的條目數量</returns>
    public int RemoveTranslationEntriesContaining(string locale, string text)
    {
        return Dictionary.RemoveEntriesContaining(locale, text);
    }

    /// <summary>
    /// 翻譯文本
    /// </summary>
    /// <param name="text">要翻譯的文本</param>
    /// <param name="fromLocale">源語言</param>
    /// <param name="toLocale">目標語言</param>
    /// <returns>翻譯結果</returns>
    public string? Translate(string text, string fromLocale, string toLocale)
    {
        // May return null, for example when WordDictionary finds no matching entry.
        return Dictionary.Translate(text, fromLocale, toLocale);
    }

    /// <summary>
    /// 搜尋翻譯條目
    /// </summary>
    /// <param name="searchText">搜尋文本</param>
    /// <param name="locale">語言代碼（null表示搜尋所有語言）</param>
    /// <returns>符合的翻譯條目</returns>
    public List<Dictionary<string, string>> SearchTranslations(string searchText, string? locale = null)
    {
        return Dictionary.SearchEntries(searchText, locale);
    }

    /// <summary>
    /// 取得指定語言的所有翻譯文本
    /// </summary>
    /// <param name="locale">語言代碼</param>
    /// <returns>翻譯文本列表</returns>
    public List<string> GetTranslationsForLocale(string locale)
    {
        return Dictionary.GetTextsForLocale(locale);
    }

    /// <summary>
    /// 取得字典條目數量
    /// </summary>
    /// <returns>字典條目數量</returns>
    public int GetDictionaryEntryCount()
    {
        return Dictionary.Count;
    }

    #endregion

    #region 整合功能

    /// <summary>
    /// 取得此 WordSet 支援的所有語言
    /// </summary>
    /// <returns>支援的語言代碼列表</returns>
    public List<string> GetSupportedLocales()
    {
        // The HashSet removes duplicates across the three sources using ordinal, case-sensitive
        // comparison, so "en-US" and "en-us" both appear. Dictionary locales are added without the
        // blank check used for the lists.
        var locales = new HashSet<string>();
        
        // 從片語列表取得語言
        foreach (var phraseList in PhraseLists)
        {
            if (!string.IsNullOrWhiteSpace(phraseList.Locale))
                locales.Add(phraseList.Locale);
        }
        
        // 從模糊字詞列表取得語言
        foreach (var fuzzyWordList in FuzzyWordLists)
        {
            if (!string.IsNullOrWhiteSpace(fuzzyWordList.Locale))
                locales.Add(fuzzyWordList.Locale);
        }
        
        // 從翻譯字典取得語言
        foreach (var locale in Dictionary.Locales)
        {
            locales.Add(locale);
        }
        
        // Sorted for a stable order, for example {"zh-TW", "en-US"} becomes ["en-US", "zh-TW"].
        return locales.OrderBy(l => l).ToList();
    }

    /// <summary>
    /// 檢查是否支援指定語言
    /// </summary>
    /// <param name="locale">語言代碼</param>
    /// <returns>是否支援</returns>
    public bool SupportsLocale(string locale)
    {
        // Rebuilds and sorts the full locale list on every call.
        return GetSupportedLocales().Contains(locale);
    }

    /// <summary>
    /// 取得 WordSet 的摘要資訊
    /// </summary>
    /// <returns>摘要資訊字串</returns>
    public string GetSummary()
    {
        var totalPhrases = PhraseLists.Sum(p => p.Count);
        var totalFuzzyWords = FuzzyWordLists.Sum(f => f.FuzzyWords.Count);
        var totalDictEntries = Dictionary.Entries.Count;
        // Counts distinct locale strings as returned by GetSupportedLocales, so case variants of
        // one locale are counted separately.
        var supportedLocales = GetSupportedLocales().Count;
        
        return $"{Title} - {totalPhrases}個片語, {totalFuzzyWords}個模糊字詞, {totalDictEntries}個字典條目, 支援{supportedLocales}種語言";
    }

    /// <summary>
    /// 檢查 WordSet 是否為空
    /// </summary>
    /// <returns>是否為空</returns>
    public bool IsEmpty()
    {
        // Lists that exist but hold nothing still count, so a set whose only list was created
        // empty by AddPhrases is not reported as empty.
        return !PhraseLists.Any() && !FuzzyWordLists.Any() && !Dictionary.Entries.Any();
    }

    /// <summary>
    /// 轉換為 JSON 字串
    /// </summary>
    /// <returns>JSON 字串</returns>
    public string ToJson()
    {
        // The JsonPropertyName attributes take precedence over the camel-case policy, so the
        // output uses the names declared on the properties.
        var options = new JsonSerializerOptions
        {
            WriteIndented = true,
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase
        };
        return JsonSerializer.Serialize(this, options);
    }

    /// <summary>
    /// 從 JSON 字串建立 WordSet
    /// </summary>
    /// <param name="json">JSON 字串</param>
    /// <returns>WordSet 實例</returns>
    public static WordSet FromJson(string json)
    {
        var options = new JsonSerializerOptions
        {
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
            PropertyNameCaseInsensitive = true
        };
        // A JSON null literal gives a new WordSet with a new Id instead of null. Malformed JSON
        // throws from JsonSerializer.
        return JsonSerializer.Deserialize<WordSet>(json, options) ?? new WordSet();
    }

    /// <summary>
    /// 驗證 WordSet 的完整性
    /// </summary>
    /// <returns>驗證結果和錯誤訊息</returns>
    public List<string> Validate()
    {
        // Collects every problem instead of stopping at the first one, so the same message can
        // appear many times for one set.
        var errors = new List<string>();

        if (string.IsNullOrWhiteSpace(Title))
            errors.Add("標題不能為空");

        if (string.IsNullOrWhiteSpace(Id))
            errors.Add("ID不能為空");

        // 驗證片語列表
        foreach (var phraseList in PhraseLists)
        {
            if (string.IsNullOrWhiteSpace(phraseList.Locale))
                errors.Add("片語列表的語言代碼不能為空");
        }

        // 驗證模糊字詞列表
        foreach (var fuzzyWordList in FuzzyWordLists)
        {
            if (string.IsNullOrWhiteSpace(fuzzyWordList.Locale))
                errors.Add("模糊字詞列表的語言代碼不能為空");

            foreach (var fuzzyWord in fuzzyWordList.FuzzyWords)
            {
                if (string.IsNullOrWhiteSpace(fuzzyWord.Original))
                    errors.Add("模糊字詞的原始字詞不能為空");
                if (string.IsNullOrWhiteSpace(fuzzyWord.Correction))
                    errors.Add("模糊字詞的修正字詞不能為空");
            }
        }

        // 驗證翻譯字典
        foreach (var entry in Dictionary.Entries)
        {
            bool hasContent = false;
            // An entry counts as empty only when none of the locales known to the dictionary has
            // non-blank text in it.
            foreach (var locale in Dictionary.Locales)
            {
                if (!string.IsNullOrWhiteSpace(entry[locale]))
                {
                    hasContent = true;
                    break;
                }
            }

            if (!hasContent)
                errors.Add("字典條目不能為空");

            // Every entry is also checked against every locale the dictionary knows. With locales
            // {en-US, zh-TW} and an entry whose zh-TW text is blank, one message is added for
            // zh-TW even though the entry has en-US content.
            foreach (var locale in Dictionary.Locales)
            {
                if (string.IsNullOrWhiteSpace(locale))
                    errors.Add("字典條目的語言代碼不能為空");
                if (string.IsNullOrWhiteSpace(entry[locale]))
                    errors.Add($"字典條目在語言 {locale} 的翻譯內容不能為空");
            }
        }

        return errors;
    }

    /// <summary>
    /// 檢查 WordSet 是否有效
    /// </summary>
    /// <returns>是否有效</returns>
    public bool IsValid()
    {
        return !Validate().Any();
    }

    /// <summary>
    /// 建立 WordSet 的淺度複製（僅複製基本屬性）
    /// </summary>
    /// <param name="newTitle">新標題</param>
    /// <returns>新的 WordSet 實例</returns>
    public WordSet CloneMetadata(string newTitle)
    {
        // Only the title and info are carried over. The copy gets a new Id and no phrases, fuzzy
        // words or translations.
        return new WordSet(newTitle, Info);
    }

    /// <summary>
    /// 建立 WordSet 的深度複製
    /// </summary>
    /// <param name="newTitle">新標題</param>
    /// <param name="generateNewId">是否生成新的 ID</param>
    /// <returns>新的 WordSet 實例</returns>
    public WordSet DeepClone(string? newTitle = null, bool generateNewId = true)
    {
        // The copy is made through a JSON round trip, so only what serializes is copied and the
        // clone shares no lists with this set.
        var cloned = FromJson(ToJson());

        // With generateNewId false, the clone keeps this Id, so Equals and GetHashCode treat the
        // clone and the original as the same set.
        if (generateNewId)
            cloned.Id = Guid.NewGuid().ToString().ToUpper(); // 使用大寫以便與 WordSetEntry 一致
        // Example: a set titled "Greetings" cloned with no newTitle becomes "Greetings copy".
        cloned.Title = newTitle ?? Title + " copy"; // 預設新標題

        return cloned;
    }

    public override string ToString()
    {
        return GetSummary();
    }

    public override bool Equals(object? obj)
    {
        return Equals(obj as WordSet);
    }

    public bool Equals(WordSet? other)
    {
        if (other == null)
            return false;

        // Content is ignored, so two sets with different data but the same Id are equal.
        // GetHashCode hashes the same Id, so it stays consistent with this.
        return string.Equals(Id, other.Id, StringComparison.Ordinal);
    }

    public override int GetHashCode()
    {
        return Id.GetHashCode();
    }

    #endregion

    #region Merge

    /// <summary>
    /// 合併 fallback WordSet 的資料，保留當前 WordSet 的值。
    /// 先加入當前 WordSet 的資料，再加入 fallback 的資料。
    /// 
    /// 注意：
    /// - 結果為全新的 WordSet，不修改原始資料
    /// - 所有 locale 會正規化為 xx-YY 格式（例如 en / en-us → en-US）
    /// - FuzzyWord 去重條件為：原始字詞完全相同（Original），大小寫視為不同
    /// </summary>
    /// <param name="fallback">fallback WordSet（由 base WordSet 讀取使用）</param>
    /// <returns>合併後的新 WordSet</returns>
    public WordSet Merge(WordSet fallback)
    {
        if (fallback == null)
            throw new ArgumentNullException(nameof(fallback));

        // 建立全新的空白 WordSet 來存放結果
        var merged = new WordSet();

        // 先處理當前 WordSet，再處理 fallback，使當前的值優先
        var sources = new List<WordSet> { this, fallback };

        foreach (var source in sources)
        {
            foreach (var phraseList in source.PhraseLists)
            {
                // Phrases are filed under the normalized locale, so lists stored as "en-us" and
                // "en-US" end up in one list. Duplicates are handled by PhraseList.AddPhrase.
                merged.AddPhrases(NormalizeLocale(phraseList.Locale), phraseList.ToStringList());
            }

            foreach (var fuzzyList in source.FuzzyWordLists)
            {
                var locale = NormalizeLocale(fuzzyList.Locale);
                // A snapshot of the Originals already merged for this locale, taken before this
                // list is added. The comparison is ordinal, so "Teh" and "teh" are different keys.
                var existingOriginals = merged.FuzzyWordLists
                    .FirstOrDefault(f => f.Locale == locale)
                    ?.FuzzyWords.Select(fw => fw.Original)
                    .ToHashSet() ?? new HashSet<string>();

                // Each kept word is copied into a new FuzzyWord, so the result holds none of the
                // sources' FuzzyWord instances. The filter runs lazily while AddFuzzyWords
                // enumerates, and it checks against the snapshot taken above.
                var newWords = fuzzyList.FuzzyWords
                    .Where(fw => fw != null && !existingOriginals.Contains(fw.Original))
                    .Select(fw => new FuzzyWord
                    {
                        Original = fw.Original,
                        Correction = fw.Correction,
                        CaseSensitive = fw.CaseSensitive
                    });

                merged.AddFuzzyWords(locale, newWords);
            }

            foreach (var dictEntry in source.Dictionary.Entries)
            {
                var translations = new Dictionary<string, string>();
                // Keys that normalize to the same value collide, for example "en-us" and "EN-US"
                // in one entry. TryAdd keeps whichever GetKeys returns first.
                foreach (var entryLocale in dictEntry.GetKeys())
                {
                    // 正規化後若 key 衝突，保留第一個
                    translations.TryAdd(NormalizeLocale(entryLocale), dictEntry[entryLocale]);
                }

                // Comparing entry counts shows whether AddEntry actually appended an entry. The
                // flag is copied onto the last entry only in that case, and no entry is touched
                // when nothing was appended.
                var beforeCount = merged.Dictionary.Entries.Count;
                merged.AddTranslation(translations);
                // Preserve case-sensitivity flag from source entry
                if (merged.Dictionary.Entries.Count > beforeCount)
                    merged.Dictionary.Entries[^1].IsCaseSensitive = dictEntry.IsCaseSensitive;
            }
        }

        return merged;
    }

    /// <summary>
    /// 將語言代碼正規化為 xx-YY 格式（BCP-47）。
    /// 處理以下情況：
    /// - "en-us"         → "en-US"
    /// - "EN-US"         → "en-US"
    /// - "zh-tw"         → "zh-TW"
    /// - "zh"            → "zh"（無地區碼保持原樣）
    /// </summary>
    /// <param name="locale">原始語言代碼</param>
    /// <returns>正規化後字串</returns>
    private static string NormalizeLocale(string locale)
    {
        // Null, empty or whitespace input is returned as it is, so blank locales pass through
        // unchanged.
        if (string.IsNullOrWhiteSpace(locale))
            return locale;

        // The first subtag is lowercased, two-letter subtags are uppercased and four-letter
        // subtags are title-cased; other lengths such as "419" stay as they are. " ZH-hant-tw "
        // becomes "zh-Hant-TW", and a lone "en" stays "en".
        var parts = locale.Trim().Split('-');
        parts[0] = parts[0].ToLowerInvariant();

        for (int i = 1; i < parts.Length; i++)
        {
            if (parts[i].Length == 2)
                parts[i] = parts[i].ToUpperInvariant();
            else if (parts[i].Length == 4)
                parts[i] = char.ToUpperInvariant(parts[i][0]) + parts[i][1..].ToLowerInvariant();
        }

        return string.Join("-", parts);
    }

    #endregion
}
