/*
 * Replaces phrases in mixed Chinese and Latin text by splitting both the dictionary keys and the
 * input into tokens, storing the keys in a token trie, and greedily taking the longest key that
 * matches at each position. The constructor must build the trie before Replace runs, and both use
 * TokenizeMixedText, so keys and input split the same way. Lowercasing is applied to keys at build
 * time and to input tokens at lookup when case-insensitive. Replacement tokens are joined back
 * with no separator; whitespace is kept as its own tokens, so the original spacing survives.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class TextReplacer
{
    /// <summary>
    /// Each child edge is one token; a non-null Replacement marks the end of a complete key.
    /// </summary>
    private class TrieNode
    {
        public Dictionary<string, TrieNode> Children { get; } = new();
        public string Replacement { get; set; }
        public string Original { get; set; } // 記錄原始 key
    }

    private readonly TrieNode _root = new();
    /// <summary>
    /// Caps how many tokens are tried from each start position, so keys longer than this can never
    /// match.
    /// </summary>
    private readonly int _maxNgram;
    private readonly bool _caseInsensitive;
    private readonly bool _debug;

    public TextReplacer(Dictionary<string, string> replacements, int maxNgram = 5, bool caseInsensitive = true,
        bool debug = false)
    {
        _maxNgram = maxNgram;
        _caseInsensitive = caseInsensitive;
        _debug = debug;

        foreach (var kv in replacements)
        {
            var tokens = TokenizeMixedText(kv.Key);
            var normalized = caseInsensitive ? tokens.Select(t => t.ToLower()).ToList() : tokens;
            InsertIntoTrie(normalized, kv.Value, kv.Key); // 🔥 加入 kv.Key 作為 Original
        }
    }

    /// <summary>
    /// Returns the token count of the longest key, or 0 for an empty dictionary; passing it as
    /// maxNgram lets the search window reach every key.
    /// </summary>
    public static int MaximumTokenLength(Dictionary<string, string> replacements)
    {
        int maxTokens = 0;

        foreach (var kv in replacements)
        {
            int tokenCount = TokenizeMixedText(kv.Key).Count;
            if (tokenCount > maxTokens)
                maxTokens = tokenCount;
        }

        return maxTokens;
    }

    private void InsertIntoTrie(List<string> tokens, string replacement, string original)
    {
        var node = _root;
        foreach (var token in tokens)
        {
            if (!node.Children.ContainsKey(token))
                node.Children[token] = new TrieNode();
            node = node.Children[token];
        }

        // Keys that normalize to the same token sequence share a node, so the last one inserted
        // wins.
        node.Replacement = replacement;
        node.Original = original; // 🔥 記錄原始 key
    }

    public string Replace(string text)
    {
        var tokens = new List<string>(TokenizeMixedText(text));
        
        int i = 0;
        while (i < tokens.Count)
        {
            var node = _root;
            int bestMatchLength = -1;
            string bestReplacement = null;
            string bestOriginal = null;

            // The walk continues past a match so that a longer key overrides a shorter one, e.g.
            // keys "ab" and "ab cd" on "ab cd" pick the second.
            for (int j = i; j < tokens.Count && (j - i) < _maxNgram; j++)
            {
                var token = _caseInsensitive ? tokens[j].ToLower() : tokens[j];
                if (!node.Children.TryGetValue(token, out node))
                    break;

                if (node.Replacement != null)
                {
                    bestMatchLength = (j - i) + 1;
                    bestReplacement = node.Replacement;
                    bestOriginal = node.Original;
                }
            }

            if (bestMatchLength > 0)
            {
                if (_debug)
                {
                    string matchText = string.Join("", tokens.GetRange(i, bestMatchLength));
                    Console.WriteLine($"[DEBUG] ✅ Match: {matchText} → {bestReplacement}");
                }

                // A one-token match is replaced only if the token equals the original key exactly,
                // so with key "Apple" the input "apple" stays unchanged; matches of two or more
                // tokens are replaced regardless of case.
                if (!(bestMatchLength == 1 && !bestOriginal.Equals(tokens[i])))
                {
                    tokens.RemoveRange(i, bestMatchLength);
                    tokens.Insert(i, bestReplacement);
                }
                // Moving past the inserted replacement keeps it from being scanned and replaced
                // again.
                i++;
            }
            else
            {
                i++;
            }
        }
        
        return string.Join("", tokens);
    }

    private static CharType Classify(char c)
    {
        if (char.IsWhiteSpace(c)) return CharType.Space;
        if (char.IsDigit(c)) return CharType.Digit;
        if (char.IsAsciiLetter(c)) return CharType.Latin;
        if (char.IsPunctuation(c)) return CharType.Punctuation;
        // CJK Unified Ideographs; each such character becomes its own token.
        if (c >= 0x4E00 && c <= 0x9FFF) return CharType.Chinese;
        return CharType.Other;
    }

    public static List<string> TokenizeMixedText(string text)
    {
        var result = new List<string>();
        var buffer = "";
        CharType? lastType = null;

        foreach (char c in text)
        {
            var type = Classify(c);

            if (type == CharType.Chinese)
            {
                if (buffer.Length > 0)
                {
                    result.Add(buffer);
                    buffer = "";
                }

                result.Add(c.ToString());
                // Resetting lastType makes the next non-Chinese character start a new token even
                // if it has the same type as the one before.
                lastType = null;
            }
            else
            {
                // Runs of the same type form one token, e.g. "abc中12 x" gives "abc", "中", "12", "
                // ", "x".
                if (lastType == type)
                {
                    buffer += c;
                }
                else
                {
                    if (buffer.Length > 0)
                        result.Add(buffer);
                    buffer = c.ToString();
                    lastType = type;
                }
            }
        }

        if (buffer.Length > 0)
            result.Add(buffer);

        return result;
    }

    private enum CharType
    {
        Chinese,
        Latin,
        Digit,
        Punctuation,
        Space,
        Other
    }
}
