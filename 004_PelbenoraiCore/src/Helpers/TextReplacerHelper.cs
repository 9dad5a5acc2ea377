using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using System.Text;

namespace Pelbenor.ai.Core.Helpers;

/// <summary>
/// Replaces token sequences using a trie built from (original, replacement, caseSensitive) rules.
/// Longer rules win over shorter ones.
/// </summary>
public class TextReplacerHelper
{
    private const int MaxNgramSize = 5;

    /// <summary>
    /// Sorting longest-first means a shorter rule that an earlier longer one already covers is
    /// dropped by InsertIntoTrie. Only accepted rules appear in Replacements.
    /// </summary>
    public TextReplacerHelper(List<Tuple<string, string, bool>> replacements)
    {
        // Sort by length (to prioritize longer matches first)
        var sortedReplacements = replacements
            .OrderByDescending(kvp => kvp.Item1.Length)
            .ToList();
        _replacements = new List<Tuple<string, string, bool>>(sortedReplacements.Count);

        // The lookahead window is at least MaxNgramSize tokens and grows to the longest accepted
        // rule.
        _maxNgram = MaxNgramSize;
        foreach (var kvp in sortedReplacements)
        {
            string original = kvp.Item1;
            string replacement = kvp.Item2;
            bool caseSensitive = kvp.Item3;

            // The rule is tokenized the same way as the input, so "ab 12" becomes ["ab"," ","12"]
            // and must match those exact tokens.
            var rawTokens = TokenizeMixedText(original);
            var normalizedTokens = rawTokens.Select(t => NormalizeToken(t, caseSensitive)).ToList();

            if (InsertIntoTrie(normalizedTokens, replacement, original, rawTokens.Count, caseSensitive))
            {
                _replacements.Add(kvp);
                if (rawTokens.Count > _maxNgram)
                {
                    _maxNgram = rawTokens.Count;
                }
            }
        }
    }

    public List<Tuple<string, string, bool>> Replacements
    {
        get
        {
            return _replacements?.ToList() ?? new List<Tuple<string, string, bool>>();
        }
    }

    private readonly TrieNode _root = new TrieNode();
    private readonly List<Tuple<string, string, bool>> _replacements;
    private int _maxNgram = MaxNgramSize;

    // Normalization: lowercase for case-insensitive entries, preserve for case-sensitive.
    private static string NormalizeToken(string token, bool caseSensitive)
        => caseSensitive ? token : token.ToLowerInvariant();

    // Navigate one level in the trie: try the token as given first, then its lowercase
    // form if that key was registered by a case-insensitive rule.
    // viaFallback is set to true when the match was reached through the case-insensitive
    // fallback path.
    private static TrieNode? FindChild(TrieNode node, string token, out bool viaFallback)
    {
        viaFallback = false;
        if (node.Children.TryGetValue(token, out var child))
            return child;

        var lower = token.ToLowerInvariant();
        if (node.IgnoreCaseChildren.Contains(lower) && node.Children.TryGetValue(lower, out child))
        {
            viaFallback = true;
            return child;
        }
        return null;
    }

    // Determines if a node is a valid match at a termination point.
    // Plain (case-insensitive) nodes always match. Case-sensitive nodes match only
    // when reached directly (no fallback was used to navigate the trie to this node).
    private static bool IsMatch(TrieNode node, bool usedFallback)
        => node.Replacement != null && (!usedFallback || !node.CaseSensitive);

    // Insert into the trie using the normalized tokens as keys.
    // A rule is skipped when its tokens already lead to a match of an earlier rule.
    private bool InsertIntoTrie(List<string> tokens, string replacement, string original, int tokenCount, bool caseSensitive)
    {
        // Pass 1: walk the existing trie without creating anything.
        var node = _root;
        bool usedFallback = false;
        foreach (var token in tokens)
        {
            node = FindChild(node, token, out bool fb);
            if (node == null)
                break;
            usedFallback |= fb;
        }
        // Duplicate rules, or rules reachable through a case-insensitive path to an existing
        // match, are rejected. Insertion order therefore decides which rule wins.
        if (node != null && IsMatch(node, usedFallback))
            return false; // Already covered by an earlier rule.

        // Pass 2: create the nodes and register the rule.
        node = _root;
        foreach (var token in tokens)
        {
            if (!caseSensitive)
            {
                // Allow the lowercase fallback in FindChild for this key.
                node.IgnoreCaseChildren.Add(token);
            }

            if (!node.Children.TryGetValue(token, out var next))
            {
                next = new TrieNode();
                node.Children[token] = next;
            }
            node = next;
        }

        // A case-sensitive and a case-insensitive rule with the same tokens share this node. Only
        // the first one inserted survives.
        node.Replacement = replacement;
        node.Original = original;
        node.TokenCount = tokenCount;
        node.CaseSensitive = caseSensitive;
        return true;
    }

    /// <summary>
    /// Processes the input text using eager (greedy) longest-match semantics.
    /// Result reports replacement items, positions, and the full original/replaced pairs.
    /// </summary>
    public TextReplaceResult Replace(string text)
    {
        var tokens = new List<string>(TokenizeMixedText(text));
        var replacedItems = new List<string>();
        var replacedItemsIndexes = new List<int>();
        var replacements = new List<Tuple<string, string, bool>>();

        int pos = 0;

        while (pos < tokens.Count)
        {
            var node = _root;
            int longestMatchLength = -1;
            TrieNode? longestMatchNode = null;
            bool usedFallback = false;

            // Try to match the longest possible sequence starting from current position
            for (int i = pos; i < tokens.Count && (i - pos) < _maxNgram; i++)
            {
                var token = tokens[i];
                var next = FindChild(node, token, out bool fb);
                if (next == null)
                    break;

                node = next;
                usedFallback |= fb;

                // Mark if this node is a successful match.
                // Case-sensitive nodes are only eligible when IsMatch() confirms no
                // case-insensitive fallback was used to reach this node.
                if (IsMatch(node, usedFallback))
                {
                    longestMatchLength = i - pos + 1;
                    longestMatchNode = node;
                }
            }

            if (longestMatchLength > 0 && longestMatchNode?.Replacement != null)
            {
                replacedItems.Add(longestMatchNode.Replacement);
                replacedItemsIndexes.Add(pos); // Store index of first token
                replacements.Add(Tuple.Create(
                        longestMatchNode.Original ?? string.Empty,
                        longestMatchNode.Replacement,
                        longestMatchNode.CaseSensitive
                    ));

                // Remove matched tokens and insert replacement
                tokens.RemoveRange(pos, longestMatchLength);
                tokens.Insert(pos, longestMatchNode.Replacement);
                // The replacement token is never scanned again, so replacements cannot chain.
                pos++; // Continue *after* replacement token
            }
            else
            {
                pos++; // No match, move to next token
            }
        }

        // Identify positions produced by a successful replacement, so they can be
        // told apart from plain tokens in the check below.
        var produced = new HashSet<int>(replacedItemsIndexes);
        bool matchesFullText = replacedItemsIndexes.Count > 0;

        // Every token not produced by a replacement must contain no letters.
        for (int i = 0; i < tokens.Count && matchesFullText; i++)
        {
            // An unreplaced token counts as letter-free only if it has no letters. Digits,
            // punctuation and spaces may remain.
            if (!produced.Contains(i) && tokens[i].Any(char.IsLetter))
                matchesFullText = false;
        }

        string fullyReplacedText = "";
        if (matchesFullText)
        {
            // Drop trailing punctuation and whitespace that were not produced by a replacement.
            int end = tokens.Count;
            while (end > 0 && !produced.Contains(end - 1) && tokens[end - 1].All(c => char.IsPunctuation(c) || char.IsWhiteSpace(c)))
                end--;

            // Double quotes are removed from the fully replaced text.
            fullyReplacedText = string.Join("", tokens.Take(end)).Replace("\"", "");
        }

        // Map token indexes to character positions.
        var tokenCharPositions = new List<int>(tokens.Count);
        // Positions are offsets in replacedText, not in the input. For example, tokens ["x","
        // ","y"] give offsets 0, 1, 3.
        int charPos = 0;
        foreach (var token in tokens)
        {
            tokenCharPositions.Add(charPos);
            charPos += token.Length;
        }
        var replacedItemsIndexStrings = replacedItemsIndexes
                .Select(idx => tokenCharPositions[idx].ToString())
                .ToList();

        return new TextReplaceResult
        {
            replacedText = string.Join("", tokens),
            replacedItems = string.Join(";", replacedItems),
            replacedItemsIndexes = string.Join(";", replacedItemsIndexStrings),
            replacements = replacements,
            IsFullyReplaced = matchesFullText,
            FullyReplacedText = fullyReplacedText
        };
    }

    /// <summary>
    /// Tokenizes mixed Chinese/Latin text for per-token trie lookup.
    /// Each Chinese character is its own token; other characters are grouped into
    /// runs of the same character type.
    /// </summary>
    public static List<string> TokenizeMixedText(string text)
    {
        var tokens = new List<string>();
        if (string.IsNullOrEmpty(text))
            return tokens;

        var sb = new StringBuilder();
        CharType? lastType = null;

        foreach (char c in text)
        {
            var currentType = Classify(c);

            // Each CJK ideograph is its own token, and lastType is reset so the next non-CJK char
            // starts a fresh run.
            if (currentType == CharType.Chinese)
            {
                if (sb.Length > 0)
                {
                    tokens.Add(sb.ToString());
                    sb.Clear();
                }
                tokens.Add(c.ToString());
                lastType = null;
                continue;
            }

            if (lastType == currentType)
            {
                sb.Append(c);
            }
            else
            {
                if (sb.Length > 0)
                {
                    tokens.Add(sb.ToString());
                    sb.Clear();
                }

                sb.Append(c);
                lastType = currentType;
            }
        }

        if (sb.Length > 0)
            tokens.Add(sb.ToString());

        return tokens;
    }

    private static CharType Classify(char c)
    {
        if (char.IsWhiteSpace(c))     return CharType.Space;
        if (char.IsDigit(c))          return CharType.Digit;
        if (char.IsAsciiLetter(c))    return CharType.Latin;
        if (char.IsPunctuation(c))    return CharType.Punctuation;
        // Only the BMP range U+4E00–U+9FFF counts. Surrogate pairs and extension ideographs fall
        // into Other.
        if (c >= 0x4E00 && c <= 0x9FFF) return CharType.Chinese; // CJK Unified Ideographs
        return CharType.Other;
    }

    /// <summary>
    /// Returns the largest number of tokens among the original texts of the replacements.
    /// </summary>
    public static int MaximumTokenLength(List<Tuple<string, string, bool>> replacements)
    {
        int max = 0;
        foreach (var kvp in replacements)
        {
            var tokens = TokenizeMixedText(kvp.Item1);
            if (tokens.Count > max)
                max = tokens.Count;
        }

        return max;
    }
    private class TrieNode
    {
        public Dictionary<string, TrieNode> Children { get; } = new Dictionary<string, TrieNode>();
        /// <summary>
        /// Holds the keys inserted by case-insensitive rules. Only these may be reached by
        /// lowercasing an input token.
        /// </summary>
        public HashSet<string> IgnoreCaseChildren { get; } = new HashSet<string>(StringComparer.Ordinal);

        public string? Replacement { get; set; }  // Only set if this node terminates a match
        public string? Original { get; set; }     // Original input, for replacement info
        public int TokenCount { get; set; }       // Number of tokens in the original
        public bool CaseSensitive { get; set; } = false;
    }

    /// <summary>
    /// Result of a Replace() call.
    /// </summary>
    public class TextReplaceResult
    {
        /// <summary>
        /// True when at least one replacement was made and no unreplaced token contains letters.
        /// </summary>
        public bool IsFullyReplaced { get; set; } = false;
        public string GetFullyReplacedText() => FullyReplacedText;

        public string replacedText { get; set; } = "";
        public string replacedItems { get; set; } = "";
        public string replacedItemsIndexes { get; set; } = ""; // String index
        public List<Tuple<string, string, bool>> replacements { get; set; } = new List<Tuple<string, string, bool>>();

        /// <summary>
        /// The text with fillers cleared (trailing punctuation/whitespace and any
        /// double quotes stripped), used as the value when <see cref="IsFullyReplaced"/>
        /// is true; otherwise empty.
        /// </summary>
        public string FullyReplacedText { get; set; } = "";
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
