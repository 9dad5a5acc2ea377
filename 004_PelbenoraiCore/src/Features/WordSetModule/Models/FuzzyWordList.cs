/*
 * Holds one locale's fuzzy-sound corrections, each a FuzzyWord mapping an original form to a
 * correction, in an observable collection that UI bindings and the JSON serializer share.
 * AddFuzzyWord keys entries by exact Original, so adding an original that already exists updates
 * that entry in place instead of adding a second one. The shortcut overload and AddFuzzyWords
 * route through it, while the list constructor adds items without this check. Lookups go the other
 * way: FindMatch and GetCorrection ask each entry's IsMatch and take the first one that accepts
 * the text.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.Json.Serialization;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Pelbenor.ai.Core.Features.WordSetModule.Models
{
    /// <summary>
    /// 模糊音列表 - 管理多个模糊音纠正词
    /// </summary>
    public partial class FuzzyWordList : ObservableObject
    {
        [JsonPropertyName("locale")]
        public string Locale { get; set; } = string.Empty;

        /// <summary>
        /// The toolkit generates a public FuzzyWords property from this field, and the property:
        /// target puts the JSON name on that generated property instead of the field.
        /// </summary>
        [property: JsonPropertyName("fuzzyWords")]
        [ObservableProperty]
        private ObservableCollection<FuzzyWord> _fuzzyWords = new();

        public FuzzyWordList() { }

        public FuzzyWordList(string locale)
        {
            Locale = locale;
        }

        public FuzzyWordList(string locale, IEnumerable<FuzzyWord> fuzzyWords)
            : this(locale)
        {
            // Null sequences and null items are skipped, but items are added directly, so two
            // entries with the same Original both stay here, unlike with AddFuzzyWord.
            if (fuzzyWords != null)
            {
                foreach (var fuzzyWord in fuzzyWords)
                {
                    if (fuzzyWord != null)
                    {
                        FuzzyWords.Add(fuzzyWord);
                    }
                }
            }
        }

        /// <summary>
        /// 添加模糊音纠正
        /// </summary>
        public void AddFuzzyWord(FuzzyWord fuzzyWord)
        {
            if (fuzzyWord == null)
                return;

            // 检查是否已存在相同的原词
            var existing = FuzzyWords.FirstOrDefault(fw => fw.Original == fuzzyWord.Original);
            // The match is exact, case-sensitive string equality. With an existing "abc", adding
            // "abc" overwrites its Correction and CaseSensitive, while "Abc" becomes a new entry.
            if (existing != null)
            {
                // 更新已存在的纠正词
                existing.Correction = fuzzyWord.Correction;
                existing.CaseSensitive = fuzzyWord.CaseSensitive;
            }
            else
            {
                // 添加新的模糊音
                FuzzyWords.Add(fuzzyWord);
            }
        }

        /// <summary>
        /// 添加模糊音纠正（快捷方法）
        /// </summary>
        public void AddFuzzyWord(string original, string correction, bool caseSensitive = false)
        {
            var fuzzyWord = new FuzzyWord(original, correction, caseSensitive);
            AddFuzzyWord(fuzzyWord);
        }

        /// <summary>
        /// 批量添加模糊音
        /// </summary>
        public void AddFuzzyWords(IEnumerable<FuzzyWord> fuzzyWords)
        {
            if (fuzzyWords == null)
                return;

            foreach (var fuzzyWord in fuzzyWords)
            {
                AddFuzzyWord(fuzzyWord);
            }
        }

        /// <summary>
        /// 移除指定的模糊音
        /// </summary>
        public bool RemoveFuzzyWord(string original)
        {
            var fuzzyWord = FuzzyWords.FirstOrDefault(fw => fw.Original == original);
            // Removes only the first entry with that exact Original. The && keeps Remove from
            // running when none is found, and the method returns false.
            return fuzzyWord != null && FuzzyWords.Remove(fuzzyWord);
        }

        /// <summary>
        /// 查找匹配的模糊音
        /// </summary>
        public FuzzyWord? FindMatch(string text)
        {
            // Order matters here: when several entries accept the text, the earliest one in the
            // collection wins.
            return FuzzyWords.FirstOrDefault(fw => fw.IsMatch(text));
        }

        /// <summary>
        /// 获取文本的纠正版本
        /// </summary>
        public string GetCorrection(string text)
        {
            var fuzzyWord = FindMatch(text);
            // Falls back to the input itself when no entry matches, so unmatched text passes
            // through unchanged.
            return fuzzyWord?.Correction ?? text;
        }

        /// <summary>
        /// 检查是否包含指定的原词
        /// </summary>
        public bool Contains(string original)
        {
            return FuzzyWords.Any(fw => fw.Original == original);
        }

        /// <summary>
        /// 获取模糊音数量
        /// </summary>
        [JsonIgnore]
        public int Count => FuzzyWords.Count;

        /// <summary>
        /// 是否为空
        /// </summary>
        [JsonIgnore]
        public bool IsEmpty => !FuzzyWords.Any();

        /// <summary>
        /// 清空所有模糊音
        /// </summary>
        public void Clear()
        {
            FuzzyWords.Clear();
        }

        public override string ToString()
        {
            return $"{Locale}: {Count} fuzzy words";
        }
    }
}
