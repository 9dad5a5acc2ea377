/*
 * Wraps a caller-supplied string dictionary so bindings can read and write entries by key through
 * the indexer, with PropertyChanged raised per key under the name Item[key]. A reserved key holds
 * a case-sensitivity flag stored as "1" or "0". GetKeys hides that key, but Count still includes
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Pelbenor.ai.Core.Features.WordSetModule.Models;

public class DictWrapper : INotifyPropertyChanged
{
    /// <summary>
    /// Holds the caller's dictionary by reference, so edits here show up in the outer dictionary.
    /// Edits made directly on the outer dictionary raise no notification.
    /// </summary>
    private readonly Dictionary<string, string> dict;

    public IEnumerable<string> GetKeys()
    {
        foreach (var key in dict.Keys)
        {
            if (key != CASE_SENSITIVE_FLAG)
                yield return key;
        }
    }

    private const string CASE_SENSITIVE_FLAG = "#Aa#";

    public bool IsCaseSensitive
    {
        // Only the stored value "1" reads as true. A missing flag or any other value reads as
        // false.
        get => dict.TryGetValue(CASE_SENSITIVE_FLAG, out var val) && val == "1";
        set
        {
            // The early return keeps PropertyChanged from firing when the flag is assigned the
            // value it already has.
            if (IsCaseSensitive == value) return;
            if (value)
                dict[CASE_SENSITIVE_FLAG] = "1";
            else
                dict[CASE_SENSITIVE_FLAG] = "0";
            OnPropertyChanged(nameof(IsCaseSensitive));
            OnPropertyChanged($"Item[{CASE_SENSITIVE_FLAG}]"); // for binding to the indexer
        }
    }

    public string this[string keyStr]
    {
        // Returns null for an unknown key instead of throwing.
        get => dict.GetValueOrDefault(keyStr);
        set
        {
            // Skips both the write and the event when the key already holds an equal value. A new
            // key is always stored and announced.
            if (dict.TryGetValue(keyStr, out var oldValue) && oldValue == value)
                return;

            dict[keyStr] = value;
            OnPropertyChanged($"Item[{keyStr}]"); // this tells WPF: "alert listeners who are interested in this key"
        }
    }

    public DictWrapper(Dictionary<string, string> outerDictionary)
    {
        dict = outerDictionary;
    }

    public int Count => dict.Count;

    public bool Remove(string key) => dict.Remove(key);

    public event PropertyChangedEventHandler? PropertyChanged;

    protected void OnPropertyChanged([CallerMemberName] string? name = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
