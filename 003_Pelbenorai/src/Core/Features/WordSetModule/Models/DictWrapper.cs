/*
 * Exposes a dictionary passed in by the caller through an indexer that raises PropertyChanged with
 * "Item[key]" names, so data bindings can refresh single entries. The stored reference is the
 * caller's own dictionary, so every write lands there. A reserved key holding "1" or "0" acts as a
 * case-sensitivity flag: GetKeys hides it, but Count still includes it. Remove changes the
 * dictionary without raising any notification.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Pelbenor.ai.Core.Features.WordSetModule.Models
{
    public class DictWrapper : INotifyPropertyChanged
    {
        private readonly Dictionary<string, string> dict;
        private const string CASE_SENSITIVE_FLAG = "#Aa#"; // Special key/value for case sensitivity

        /// <summary>
        /// Gets all original keys, excluding the #Aa# key
        /// </summary>
        public IEnumerable<string> GetKeys()
        {
            foreach (var key in dict.Keys)
            {
                if (key != CASE_SENSITIVE_FLAG)
                    yield return key;
            }
        }

        /// <summary>
        /// Gets or sets whether the dictionary is flagged as case-sensitive
        /// </summary>
        public bool IsCaseSensitive
        {
            // True only when the flag key exists with exactly "1"; a missing key, "0" or any other
            // value reads as false.
            get => dict.TryGetValue(CASE_SENSITIVE_FLAG, out var val) && val == "1";
            set
            {
                // Avoids redundant writes and events; setting false while the key is absent
                // returns here, so the flag key is never added just to hold "0".
                if (IsCaseSensitive == value)
                    return;
                if (value)
                    dict[CASE_SENSITIVE_FLAG] = "1";
                else
                    dict[CASE_SENSITIVE_FLAG] = "0";
                OnPropertyChanged(nameof(IsCaseSensitive));
                // The flag is also an indexer entry, so bindings on that key are told it changed
                // too.
                OnPropertyChanged("Item[#Aa#]");
            }
        }

        public DictWrapper(Dictionary<string, string> outerDictionary)
        {
            dict = outerDictionary;
        }

        public string this[string keyStr]
        {
            // A missing key yields null rather than throwing.
            get => dict.GetValueOrDefault(keyStr);
            set
            {
                // An equal value is a no-op, so no event fires; a new key with a null value is
                // still added because TryGetValue fails.
                if (dict.TryGetValue(keyStr, out var existing) && existing == value)
                    return;
                dict[keyStr] = value;
                OnPropertyChanged($"Item[{keyStr}]");
            }
        }

        public int Count => dict.Count;

        /// <summary>
        /// Removes a key/value from the dictionary
        /// </summary>
        public bool Remove(string key)
        {
            return dict.Remove(key);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
