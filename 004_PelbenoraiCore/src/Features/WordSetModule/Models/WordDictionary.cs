/*
 * Stores multilingual dictionary entries, each a DictWrapper mapping locale codes to text, and
 * keeps Locales as the sorted union of all keys in use. The add, update and remove methods leave
 * Locales to RefreshLocales. That method runs from the collection's change events and from each
 * wrapper's PropertyChanged. OnEntriesChanging and OnEntriesChanged move those subscriptions when
 * the collection itself is replaced. Translate, RemoveEntriesContaining and
 * AddTranslationToExistingEntry find entries by comparing one locale's text ignoring case, then
 * act on the first match or on every match. The add and update paths drop blank keys and values
 * and trim the rest.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text.Json.Serialization;
using CommunityToolkit.Mvvm.ComponentModel;
using Pelbenor.ai.Core.Features.WordSetModule.Converters;

namespace Pelbenor.ai.Core.Features.WordSetModule.Models
{
    /// <summary>
    /// 词典类 - 管理多语言词典条目
    /// </summary>
    public partial class WordDictionary : ObservableObject
    {
        /// <summary>
        /// Serialized as "locales", but rebuilt from the entries whenever they change, so a value
        /// assigned by hand lasts only until the next refresh.
        /// </summary>
        [JsonPropertyName("locales")]
        public List<string> Locales { get; set; } = new();

        /// <summary>
        /// Entries is read and written through DictWrapperCollectionConverter. Replacing the
        /// collection through the generated setter runs the OnEntriesChanging and OnEntriesChanged
        /// hooks below.
        /// </summary>
        [property: JsonPropertyName("entries")]
        [property: JsonConverter(typeof(DictWrapperCollectionConverter))]
        [ObservableProperty]
        private ObservableCollection<DictWrapper> _entries = new();

        public WordDictionary()
        {
            // Locales is derived from the entries. This subscription keeps it in step with adds,
            // removes and item edits. If Entries is replaced, for example by the deserializer or
            // the setter, the subscription moves to the new collection.
            Entries.CollectionChanged += OnEntriesCollectionChanged;
        }

        /// <summary>
        /// Runs before the generated setter stores the new collection, while Entries still points
        /// at the old one. The old collection and its wrappers are unhooked so they stop calling
        /// back into this dictionary.
        /// </summary>
        partial void OnEntriesChanging(ObservableCollection<DictWrapper> value)
        {
            if (Entries != null)
            {
                Entries.CollectionChanged -= OnEntriesCollectionChanged;
                foreach (var wrapper in Entries)
                {
                    wrapper.PropertyChanged -= OnWrapperPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Runs after the new collection is stored: the wrappers it already holds get handlers, and
        /// Locales is rebuilt from them. A null collection is stored but gets no subscription.
        /// </summary>
        partial void OnEntriesChanged(ObservableCollection<DictWrapper> value)
        {
            if (value != null)
            {
                value.CollectionChanged += OnEntriesCollectionChanged;
                foreach (var wrapper in value)
                {
                    wrapper.PropertyChanged += OnWrapperPropertyChanged;
                }
                RefreshLocales();
            }
        }

        /// <summary>
        /// Each dictionary goes through AddEntry, so blank pairs are dropped and entries that end
        /// up empty are skipped. Every accepted add raises CollectionChanged and refreshes Locales.
        /// </summary>
        public WordDictionary(IEnumerable<Dictionary<string, string>> entries) : this()
        {
            if (entries != null)
            {
                foreach (var entry in entries)
                {
                    AddEntry(entry);
                }
            }
        }

        /// <summary>
        /// For a replace event, the new wrapper is in NewItems and the old one in OldItems, so
        /// UpdateEntry's index assignment moves the handler across. Locales is rebuilt after every
        /// change, which is a full pass over all entries each time.
        /// </summary>
        private void OnEntriesCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (DictWrapper wrapper in e.NewItems)
                {
                    wrapper.PropertyChanged += OnWrapperPropertyChanged;
                }
            }

            if (e.OldItems != null)
            {
                foreach (DictWrapper wrapper in e.OldItems)
                {
                    wrapper.PropertyChanged -= OnWrapperPropertyChanged;
                }
            }

            RefreshLocales();
        }

        /// <summary>
        /// A change to any property of any wrapper triggers a full rebuild, whichever property it
        /// was.
        /// </summary>
        private void OnWrapperPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            RefreshLocales();
        }

        /// <summary>
        /// 添加词条（字典格式）
        /// </summary>
        public void AddEntries(IEnumerable<Dictionary<string, string>> entries)
        {
            if (entries == null)
                return;

            foreach (var entry in entries)
            {
                AddEntry(entry);
            }
        }

        /// <summary>
        /// 添加单个词条
        /// </summary>
        public void AddEntry(Dictionary<string, string> entry)
        {
            if (entry == null || !entry.Any())
                return;

            // 清理和驗證字典條目
            var cleanedEntry = new Dictionary<string, string>();
            foreach (var kvp in entry)
            {
                if (!string.IsNullOrWhiteSpace(kvp.Key) && !string.IsNullOrWhiteSpace(kvp.Value))
                {
                    // Keys and values are trimmed, and if two keys trim to the same text, the
                    // later write overwrites the earlier one. Example: {" en ": " hi ", "fr": ""}
                    // becomes {"en": "hi"}.
                    cleanedEntry[kvp.Key.Trim()] = kvp.Value.Trim();
                }
            }

            // An entry whose pairs were all blank is not added at all.
            if (cleanedEntry.Any())
            {
                Entries.Add(new DictWrapper(cleanedEntry));
            }
        }

        /// <summary>
        /// 为指定词条添加目标语言翻译
        /// </summary>
        /// <param name="entryIndex">词条索引</param>
        /// <param name="locale">目标语言代码</param>
        /// <param name="translation">翻译文本</param>
        /// <returns>是否成功</returns>
        public bool AddTranslationToEntry(int entryIndex, string locale, string translation)
        {
            // An out-of-range index returns false instead of throwing.
            if (entryIndex < 0 || entryIndex >= Entries.Count)
                return false;

            if (string.IsNullOrWhiteSpace(locale) || string.IsNullOrWhiteSpace(translation))
                return false;

            // Writes through the wrapper's indexer. Locales shows a newly added locale only if
            // this write raises PropertyChanged on the wrapper.
            Entries[entryIndex][locale.Trim()] = translation.Trim();
            return true;
        }

        /// <summary>
        /// 为现有词条添加或更新翻译
        /// </summary>
        /// <param name="existingLocale">现有语言</param>
        /// <param name="existingText">现有文本</param>
        /// <param name="newLocale">新目标语言</param>
        /// <param name="newTranslation">新翻译</param>
        /// <returns>是否成功</returns>
        public bool AddTranslationToExistingEntry(string existingLocale, string existingText,
            string newLocale, string newTranslation)
        {
            if (string.IsNullOrWhiteSpace(existingLocale) || string.IsNullOrWhiteSpace(existingText) ||
                string.IsNullOrWhiteSpace(newLocale) || string.IsNullOrWhiteSpace(newTranslation))
                return false;

            // 查找匹配的词条
            var targetEntry = Entries.FirstOrDefault(wrapper =>
            {
                // The lookup locale is used as given, while the new locale is trimmed before
                // writing. Only the first entry whose text matches ignoring case is updated.
                var text = wrapper[existingLocale];
                return text != null && string.Equals(text, existingText, StringComparison.OrdinalIgnoreCase);
            });

            if (targetEntry != null)
            {
                targetEntry[newLocale.Trim()] = newTranslation.Trim();
                return true;
            }

            return false;
        }

        /// <summary>
        /// 为指定词条批量添加多个语言翻译
        /// </summary>
        /// <param name="entryIndex">词条索引</param>
        /// <param name="translations">翻译字典 (语言代码 -> 翻译文本)</param>
        /// <returns>成功添加的翻译数量</returns>
        public int AddTranslationsToEntry(int entryIndex, Dictionary<string, string>? translations)
        {
            if (entryIndex < 0 || entryIndex >= Entries.Count || translations == null)
                return 0;

            var entry = Entries[entryIndex];
            int successCount = 0;

            foreach (var translation in translations)
            {
                // Each non-blank pair counts as a success, including overwrites: {"en": "hi",
                // "fr": " ", "ja": "x"} returns 2.
                if (!string.IsNullOrWhiteSpace(translation.Key) && !string.IsNullOrWhiteSpace(translation.Value))
                {
                    entry[translation.Key.Trim()] = translation.Value.Trim();
                    successCount++;
                }
            }

            return successCount;
        }

        /// <summary>
        /// 更新词条
        /// </summary>
        public bool UpdateEntry(int entryIndex, Dictionary<string, string> newEntry)
        {
            if (entryIndex < 0 || entryIndex >= Entries.Count || newEntry == null || !newEntry.Any())
                return false;

            // 驗證並清理字典條目
            var cleanedEntry = new Dictionary<string, string>();
            foreach (var kvp in newEntry)
            {
                if (!string.IsNullOrWhiteSpace(kvp.Key) && !string.IsNullOrWhiteSpace(kvp.Value))
                {
                    cleanedEntry[kvp.Key.Trim()] = kvp.Value.Trim();
                }
            }

            if (!cleanedEntry.Any())
                return false;

            // Assigning by index replaces the wrapper object instead of editing it. The collection
            // then raises a replace event, which moves the handler and rebuilds Locales.
            Entries[entryIndex] = new DictWrapper(cleanedEntry);
            return true;
        }

        /// <summary>
        /// 移除词条
        /// </summary>
        public bool RemoveEntry(int entryIndex)
        {
            if (entryIndex < 0 || entryIndex >= Entries.Count)
                return false;

            Entries.RemoveAt(entryIndex);
            return true;
        }

        /// <summary>
        /// 移除包含指定文本的词条
        /// </summary>
        public int RemoveEntriesContaining(string locale, string text)
        {
            // Matches are gathered into a list first, because removing from Entries while the
            // query is still enumerating it would throw. This method applies no blank check to
            // locale or text.
            var toRemove = Entries
                .Where(wrapper =>
                {
                    var entryText = wrapper[locale];
                    return entryText != null && string.Equals(entryText, text, StringComparison.OrdinalIgnoreCase);
                })
                .ToList();

            foreach (var wrapper in toRemove)
            {
                Entries.Remove(wrapper);
            }

            // Returns how many entries were removed, which is zero when nothing matched.
            return toRemove.Count;
        }

        /// <summary>
        /// 移除指定语言的所有词条
        /// </summary>
        public bool RemoveLocale(string locale)
        {
            if (string.IsNullOrWhiteSpace(locale))
                return false;

            // ToList takes a snapshot so entries can be removed inside the loop. Each entry loses
            // the locale, and an entry left with no locales is dropped entirely.
            foreach (var wrapper in Entries.ToList())
            {
                wrapper.Remove(locale);

                // 如果词条为空，删除整个词条
                if (wrapper.Count == 0)
                {
                    Entries.Remove(wrapper);
                }
            }

            // 在所有操作完成后刷新语言列表
            RefreshLocales();

            // Returns true for any non-blank locale, whether or not any entry had it.
            return true;
        }

        /// <summary>
        /// 翻译文本
        /// </summary>
        public string? Translate(string text, string fromLocale, string toLocale)
        {
            if (string.IsNullOrWhiteSpace(text) || string.IsNullOrWhiteSpace(fromLocale) || string.IsNullOrWhiteSpace(toLocale))
                return null;

            // Takes the first entry whose fromLocale text equals the input ignoring case. The
            // result is null when no entry matches, and otherwise whatever the indexer returns for
            // toLocale.
            var entry = Entries.FirstOrDefault(wrapper =>
            {
                var entryText = wrapper[fromLocale];
                return entryText != null && string.Equals(entryText, text, StringComparison.OrdinalIgnoreCase);
            });

            return entry?[toLocale];
        }

        /// <summary>
        /// 获取所有指定语言的文本
        /// </summary>
        public List<string> GetTextsForLocale(string locale)
        {
            var texts = new List<string>();

            foreach (var wrapper in Entries)
            {
                var text = wrapper[locale];
                if (!string.IsNullOrWhiteSpace(text))
                {
                    texts.Add(text);
                }
            }

            // Distinct is case-sensitive here, unlike the other lookups: the texts "Hi", "hi",
            // "Hi" yield ["Hi", "hi"].
            return texts.Distinct().ToList();
        }

        /// <summary>
        /// 搜索包含指定文本的词条
        /// </summary>
        public List<Dictionary<string, string>> SearchEntries(string searchText, string? locale = null)
        {
            if (string.IsNullOrWhiteSpace(searchText))
                return new List<Dictionary<string, string>>();

            var results = new List<Dictionary<string, string>>();

            foreach (var wrapper in Entries)
            {
                bool isMatch = false;

                // Only null or empty selects the all-locale search; a whitespace locale is looked
                // up as a key.
                if (string.IsNullOrEmpty(locale))
                {
                    // 在所有語言中搜索
                    isMatch = Locales.Any(loc =>
                    {
                        var text = wrapper[loc];
                        return text != null && text.Contains(searchText, StringComparison.OrdinalIgnoreCase);
                    });
                }
                else
                {
                    // 在指定語言中搜索
                    var text = wrapper[locale];
                    isMatch = text != null && text.Contains(searchText, StringComparison.OrdinalIgnoreCase);
                }

                if (isMatch)
                {
                    // Results are new dictionaries built from the locales in Locales, so changing
                    // them does not touch the stored entries.
                    var resultEntry = new Dictionary<string, string>();
                    foreach (var loc in Locales)
                    {
                        var text = wrapper[loc];
                        if (text != null)
                        {
                            resultEntry[loc] = text;
                        }
                    }
                    results.Add(resultEntry);
                }
            }

            return results;
        }

        /// <summary>
        /// 检查是否支持指定语言
        /// </summary>
        public bool SupportsLocale(string locale)
        {
            // List.Contains compares exactly and case-sensitively, so "EN" is not found when "en"
            // is listed.
            return Locales.Contains(locale);
        }

        /// <summary>
        /// 获取词条数量
        /// </summary>
        [JsonIgnore]
        public int Count => Entries.Count;

        /// <summary>
        /// 获取支持的语言数量
        /// </summary>
        [JsonIgnore]
        public int LocaleCount => Locales.Count;

        /// <summary>
        /// 是否为空
        /// </summary>
        [JsonIgnore]
        public bool IsEmpty => !Entries.Any();

        /// <summary>
        /// 清空所有词条
        /// </summary>
        public void Clear()
        {
            // Clear raises a reset notification that already rebuilds Locales from no entries, and
            // clearing Locales again leaves it empty either way.
            Entries.Clear();
            Locales.Clear();
        }

        /// <summary>
        /// 刷新支持的语言列表
        /// </summary>
        private void RefreshLocales()
        {
            var localeSet = new HashSet<string>();

            foreach (var entry in Entries)
            {
                // Only keys are collected, and the set drops keys repeated across entries.
                foreach (var key in entry.GetKeys())
                {
                    localeSet.Add(key);
                }
            }

            // Locales is replaced by a new list rather than edited, so code holding the old list
            // keeps a stale copy, and the plain property raises no change notification. OrderBy
            // uses the default string comparer: entries {en, zh} and {ja, en} give ["en", "ja",
            // "zh"].
            Locales = localeSet.OrderBy(l => l).ToList();
        }

        /// <summary>
        /// 获取词典统计信息
        /// </summary>
        public string GetStatistics()
        {
            return $"字典包含 {Count} 個條目，支援 {LocaleCount} 種語言：{string.Join(", ", Locales)}";
        }

        public override string ToString()
        {
            return GetStatistics();
        }
    }
}
