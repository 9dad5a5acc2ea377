/*
 * Keeps one locale's phrases as an observable collection of PhraseWrapper objects, serialized
 * under "phrases" through PhraseCollectionConverter. Most checks compare text ignoring case,
 * either explicitly or through PhraseWrapper.Equals, so "Hello" and "hello" count as the same
 * phrase. The AddPhrase overloads skip blank input and such duplicates, and the bulk adders loop
 * over them. The constructors only filter out blanks and keep duplicates, which RemoveDuplicates
 * can collapse later. Sort and RemoveDuplicates rebuild the same collection in place, so bound
 * views see a clear followed by re-adds, while the search and conversion methods return new lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.Json.Serialization;
using CommunityToolkit.Mvvm.ComponentModel;
using Pelbenor.ai.Core.Features.WordSetModule.Converters;

namespace Pelbenor.ai.Core.Features.WordSetModule.Models
{
    /// <summary>
    /// 短語列表 - 管理单个语言的短语集合
    /// </summary>
    public partial class PhraseList : ObservableObject
    {
        [JsonPropertyName("locale")]
        public string Locale { get; set; } = string.Empty;

        /// <summary>
        /// The converter attribute lands on the generated Phrases property, so JSON reading and
        /// writing of this collection goes through PhraseCollectionConverter instead of the default
        /// handling.
        /// </summary>
        [property: JsonPropertyName("phrases")]
        [property: JsonConverter(typeof(PhraseCollectionConverter))]
        [ObservableProperty]
        private ObservableCollection<PhraseWrapper> _phrases = new();

        /// <summary>
        /// 无参数构造函数（MVVMTK需要）
        /// </summary>
        public PhraseList() { }

        /// <summary>
        /// 带语言的构造函数
        /// </summary>
        public PhraseList(string locale)
        {
            Locale = locale;
        }

        /// <summary>
        /// 带语言和短语的构造函数
        /// </summary>
        public PhraseList(string locale, IEnumerable<string> phrases)
            : this(locale)
        {
            if (phrases != null)
            {
                // Blank strings are dropped and the rest are trimmed before wrapping. Duplicates
                // are not filtered, so ["a", " A "] yields two entries.
                foreach (var phrase in phrases.Where(p => !string.IsNullOrWhiteSpace(p)).Select(p => p.Trim()))
                {
                    Phrases.Add(new PhraseWrapper(phrase));
                }
            }
        }

        /// <summary>
        /// 带语言和包裝短語的構造函數
        /// </summary>
        public PhraseList(string locale, IEnumerable<PhraseWrapper> phrases)
            : this(locale)
        {
            if (phrases != null)
            {
                // Wrappers are stored as given, with no trimming or duplicate check; only null
                // wrappers and blank texts are skipped.
                foreach (var phrase in phrases.Where(p => p != null && !string.IsNullOrWhiteSpace(p.Text)))
                {
                    Phrases.Add(phrase);
                }
            }
        }

        /// <summary>
        /// 添加单个短语
        /// </summary>
        public void AddPhrase(string phrase)
        {
            if (!string.IsNullOrWhiteSpace(phrase))
            {
                var trimmedPhrase = phrase.Trim();
                // Contains converts the string through PhraseWrapper's implicit operator and
                // compares it with the case-insensitive Equals, so adding "hello" while "Hello" is
                // present does nothing.
                if (!Phrases.Contains(trimmedPhrase))
                {
                    Phrases.Add(new PhraseWrapper(trimmedPhrase));
                }
            }
        }

        /// <summary>
        /// 添加包裝短語
        /// </summary>
        public void AddPhrase(PhraseWrapper phraseWrapper)
        {
            if (phraseWrapper != null && !string.IsNullOrWhiteSpace(phraseWrapper.Text))
            {
                string trimmedPhrase = phraseWrapper.Text.Trim();
                // Only the comparison uses the trimmed text. The wrapper itself is added
                // unchanged, so if its Text has outer spaces they remain in the stored item.
                if (!Phrases.Any(p => string.Equals(p.Text, trimmedPhrase, StringComparison.OrdinalIgnoreCase)))
                {
                    Phrases.Add(phraseWrapper);
                }
            }
        }

        /// <summary>
        /// 批量添加短语
        /// </summary>
        public void AddPhrases(IEnumerable<string> phrases)
        {
            if (phrases == null)
                return;

            foreach (var phrase in phrases)
            {
                AddPhrase(phrase);
            }
        }

        /// <summary>
        /// 批量添加短语（参数数组）
        /// </summary>
        public void AddPhrases(params string[] phrases)
        {
            // The cast selects the IEnumerable<string> overload. Without it, a string[] argument
            // would resolve to this params overload again.
            AddPhrases((IEnumerable<string>)phrases);
        }

        /// <summary>
        /// 批量添加包裝短語
        /// </summary>
        public void AddPhrases(IEnumerable<PhraseWrapper> phraseWrappers)
        {
            if (phraseWrappers == null)
                return;

            foreach (var phraseWrapper in phraseWrappers)
            {
                AddPhrase(phraseWrapper);
            }
        }

        /// <summary>
        /// 移除指定短语
        /// </summary>
        public bool RemovePhrase(string phrase)
        {
            if (string.IsNullOrWhiteSpace(phrase))
                return false;

            // The argument is compared as given, not trimmed, and only the first case-insensitive
            // match is removed.
            var wrapper = Phrases.FirstOrDefault(p => string.Equals(p.Text, phrase, StringComparison.OrdinalIgnoreCase));
            return wrapper != null && Phrases.Remove(wrapper);
        }

        /// <summary>
        /// 移除指定的包裝短語
        /// </summary>
        public bool RemovePhrase(PhraseWrapper phraseWrapper)
        {
            if (phraseWrapper == null)
                return false;

            // Collection.Remove locates the item through PhraseWrapper.Equals. This removes the
            // first wrapper whose text matches ignoring case, which need not be the same instance
            // that was passed in.
            return Phrases.Remove(phraseWrapper);
        }

        /// <summary>
        /// 检查是否包含指定短语
        /// </summary>
        public bool ContainsPhrase(string phrase)
        {
            if (string.IsNullOrWhiteSpace(phrase))
                return false;

            return Phrases.Any(p => string.Equals(p.Text, phrase, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// 检查是否包含指定短语（忽略大小写）
        /// </summary>
        public bool ContainsPhraseIgnoreCase(string phrase)
        {
            // The cast uses the implicit conversion, which maps a null wrapper to an empty string.
            // Unlike ContainsPhrase, there is no blank check, so a whitespace argument is compared
            // as is.
            return Phrases.Any(p => string.Equals((string)p, phrase, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// 按关键词搜索短语
        /// </summary>
        public List<string> SearchPhrases(string keyword)
        {
            if (string.IsNullOrWhiteSpace(keyword))
                return new List<string>();

            // Returns the matching texts rather than the wrappers. For example, the keyword "ell"
            // finds both "Hello" and "SHELL".
            return Phrases
                .Where(p => p?.Text != null && p.Text.Contains(keyword, StringComparison.OrdinalIgnoreCase))
                .Select(p => p.Text)
                .ToList();
        }

        /// <summary>
        /// 按关键词搜索短语
        /// </summary>
        public List<PhraseWrapper> SearchPhraseWrappers(string keyword)
        {
            if (string.IsNullOrWhiteSpace(keyword))
                return new List<PhraseWrapper>();

            if (Phrases == null || Count == 0)
                return new List<PhraseWrapper>();

            // The result holds the same wrapper instances as the collection, so editing one of
            // them changes the stored phrase.
            return Phrases
                .Where(p => p?.Text != null && p.Text.Contains(keyword, StringComparison.OrdinalIgnoreCase))
                .ToList();
        }

        /// <summary>
        /// 获取短语数量
        /// </summary>
        [JsonIgnore]
        public int Count => Phrases.Count;

        /// <summary>
        /// 是否为空
        /// </summary>
        [JsonIgnore]
        public bool IsEmpty => Count == 0;

        /// <summary>
        /// 清空所有短语
        /// </summary>
        public void Clear()
        {
            Phrases.Clear();
        }

        /// <summary>
        /// 按字母顺序排序
        /// </summary>
        public void Sort()
        {
            if (Count > 1)
            {
                // OrderBy is stable, so phrases that are equal ignoring case keep their relative
                // order. The clear-and-refill keeps the collection instance that bindings already
                // hold.
                var sortedList = Phrases.OrderBy(x => x.Text, StringComparer.OrdinalIgnoreCase).ToList();
                Phrases.Clear();
                foreach (var item in sortedList)
                {
                    Phrases.Add(item);
                }
            }
        }

        /// <summary>
        /// 去除重复项
        /// </summary>
        public void RemoveDuplicates()
        {
            if (Count <= 1) return;

            // 保留第一個出現的項目
            var uniquePhrases = Phrases
                .GroupBy(p => p.Text, StringComparer.OrdinalIgnoreCase)
                .Select(g => g.First())
                .ToList();

            // The rebuild runs only when something was dropped. For ["Apple", "apple", "Pear"],
            // the groups keep "Apple" and "Pear" in first-seen order, and the collection is
            // rewritten with those two items.
            if (uniquePhrases.Count != Count)
            {
                Phrases.Clear();
                foreach (var phrase in uniquePhrases)
                {
                    Phrases.Add(phrase);
                }
            }
        }

        /// <summary>
        /// 获取排序后的短语列表副本（不修改原列表）
        /// </summary>
        public List<string> GetSortedUniquePhrases()
        {
            if (IsEmpty) return new List<string>();

            if (Count == 1)
                return new List<string> { Phrases[0].Text };

            // Distinct keeps the first spelling it meets, then sorting ignores case: ["b", "A",
            // "a"] gives ["A", "b"].
            return Phrases
                .Select(p => p.Text)
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .OrderBy(p => p, StringComparer.OrdinalIgnoreCase)
                .ToList();
        }

        /// <summary>
        /// 转换为字符串数组（用于向后兼容）
        /// </summary>
        public string[] ToStringArray()
        {
            // The array holds the texts as they are at call time; later edits to the collection
            // don't reach it.
            return Phrases.Select(p => p.Text).ToArray();
        }

        /// <summary>
        /// 转换为字符串列表（用于向后兼容）
        /// </summary>
        public List<string> ToStringList()
        {
            return Phrases.Select(p => p.Text).ToList();
        }

        public override string ToString()
        {
            return $"{Locale}: {Count} phrases";
        }
    }
}
