/*
 * Merges one dictionary's entries into another in place.
 */
using System.Collections.Generic;

namespace Pelbenor.ai.Core.Extensions;

public static class DictionaryExtensions
{
    public static void Merge<TKey, TValue>(this Dictionary<TKey, TValue> target, Dictionary<TKey, TValue> source, bool overwrite = false)
    {
        foreach (var kvp in source)
        {
            // With overwrite false, a key already in target keeps its value: target {a:1} and
            // source {a:2, b:3} give {a:1, b:3}.
            if (!target.ContainsKey(kvp.Key) || overwrite)
                target[kvp.Key] = kvp.Value;
        }
    }
}
