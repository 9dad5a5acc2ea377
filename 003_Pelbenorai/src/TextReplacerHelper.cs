/*
 * Replaces whole-token phrases in mixed Chinese and Latin text. Each rule's original is split by
 * TokenizeMixedText and stored as a path in a trie, lowercased when the rule ignores case. Replace
 * walks the trie from each token, takes the longest matching rule, and collapses the matched
 * tokens into one replacement token. It returns the rebuilt text, the replacements and their
 * character offsets in the output joined by semicolons, and the rule triples that were applied.
 * The trie is filled only in the constructor and then only read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;


public class TextReplacerHelper
{
    private readonly TrieNode _root = new TrieNode();
    /// <summary>
    /// Each tuple is original text, replacement text and a case-sensitive flag.
    /// </summary>
    private readonly List<Tuple<string, string,bool>> _replacements;
    /// <summary>
    /// Lookahead limit for Replace; it starts at 5 and is raised to the longest rule's token count.
    /// </summary>
    private int _maxNgram = 5;
    private readonly bool _debug;
    /// <summary>
    /// ToList hands out a new list, so callers cannot reorder the stored rules.
    /// </summary>
    public List<Tuple<string, string,bool>> Replacements => _replacements.ToList();
    public TextReplacerHelper(List<Tuple<string, string,bool>> replacements, bool debug = false)
    {
        // ✅ Sort by longest original first for proper replacement precedence
        var sortedReplacements = replacements
            .OrderByDescending(kvp => kvp.Item1.Length)
            .ToList();
        _replacements = sortedReplacements;
        _debug = debug;

        _maxNgram = 5;
        // Rules with the same normalized tokens end on the same node, and the later one overwrites
        // the earlier; OrderByDescending is stable, so among equal lengths the later input rule
        // wins.
        foreach (var (original, replacement, caseSensitive) in sortedReplacements)
        {
            var tokens = TokenizeMixedText(original);
            var normalizedTokens = tokens.Select(t => NormalizeToken(t, caseSensitive)).ToList();
            InsertIntoTrie(normalizedTokens, replacement, original, tokens.Count, caseSensitive);

            if (tokens.Count > _maxNgram)
            {
                _maxNgram = tokens.Count;
            }
        }
    }
    private static string NormalizeToken(string token, bool caseSensitive) => caseSensitive ? token : token.ToLowerInvariant();

    private void InsertIntoTrie(List<string> tokens, string replacement, string original, int tokenCount, bool caseSensitive)
    {
        var node = _root;
        foreach (var token in tokens)
        {
            /*
                Why do we need to add tokens in IgnoreCase?
                Because the trie is case-sensitive, in search we'll try to find exact match first, then try IgnoreCase search 
                so we should put case-sensitive tokens in normal dictionary and the IgnoreCase tokens in the IgnoreCaseChildren.
            */
            if (!caseSensitive)
            {
                // The lowercased token is recorded on the parent, so Replace may fall back to
                // lowercase at this step; case-sensitive rules never add here.
                node.IgnoreCaseChildren.Add(token);
            }
            if (!node.Children.TryGetValue(token, out var next))
            {
                next = new TrieNode();
                node.Children[token] = next;
            }
            node = next;
        }
        node.Replacement = replacement;
        node.Original = original;
        node.TokenCount = tokenCount;
        // Stored inverted, so the result tuples carry ignore-case rather than the constructor's
        // case-sensitive flag.
        node.IgnoreCase = !caseSensitive;
    }

    public TextReplaceResult Replace(string text)
    {
        // Mutable copy, because matched runs are collapsed in place.
        var tokens = new List<string>(TokenizeMixedText(text));
        var replacedItemsList = new List<string>();
        var replacedIndexes = new List<int>();
        var replacementsUsed = new List<Tuple<string, string, bool>>();

        int i = 0;
        while (i < tokens.Count)
        {
            var node = _root;
            int matchedIndex = -1;
            string matchedReplacement = null;
            TrieNode matchedNode = null;

            // Keeps walking after a hit and remembers the deepest node with a replacement, so the
            // longest rule wins; for rules "Purple" and "Purple cat" on "Purple cat.", tokens
            // "Purple", " ", "cat" give a 3-token match and "." stops the walk.
            for (int j = i; j < tokens.Count && (j - i) < _maxNgram; j++)
            {
                string token = tokens[j];

                if (!node.Children.TryGetValue(token, out var next))
                {
                    // Try ignore case
                    var lowerToken = token.ToLowerInvariant();
                    // Rule ("purple", false) stores "purple" as ignore-case, so text "Purple"
                    // misses the exact lookup but matches here; rule ("Purple", true) stores
                    // "Purple" only, so text "purple" breaks.
                    if (!node.IgnoreCaseChildren.Contains(lowerToken) || !node.Children.TryGetValue(lowerToken, out next))
                        break;
                }
                node = next;

                if (node.Replacement != null)
                {
                    // A count of tokens, not a position.
                    matchedIndex = j - i + 1; // N-gram length
                    matchedReplacement = node.Replacement;
                    matchedNode = node;
                }
            }

            if (matchedIndex > 0 && matchedReplacement != null)
            {
                if (_debug)
                {
                    string matchedText = string.Join("", tokens.GetRange(i, matchedIndex));
                    Console.WriteLine($"[DEBUG] ✅ Match: {matchedText} → {matchedReplacement}");
                }

                replacedItemsList.Add(matchedReplacement);
                replacedIndexes.Add(i);

                // ✅ Track exact replacement pair used
                replacementsUsed.Add(Tuple.Create(
                    matchedNode.Original,
                    matchedNode.Replacement,
                    matchedNode.IgnoreCase // ignore-case replacement if the matched rule ignores case
                ));

                // Edits happen only at or after i, so indexes already in replacedIndexes stay
                // valid in the final token list.
                tokens.RemoveRange(i, matchedIndex);
                tokens.Insert(i, matchedReplacement);

                // Steps past the inserted replacement so its output is never matched again.
                i++; // skip it
            }
            else
            {
                i++; // continue to next token
            }
        }

        // Pre-compute character positions for replaced tokens (O(N) instead of O(N×M))
        var tokenCharPositions = new List<int>(tokens.Count);
        // Offsets are summed over the final tokens, so they point into replacedText; "Hello world"
        // with Hello→Hi and world→Earth gives tokens "Hi", " ", "Earth" and offsets 0;3.
        int charPos = 0;
        foreach (var tok in tokens)
        {
            tokenCharPositions.Add(charPos);
            charPos += tok.Length;
        }
        var indexPositions = replacedIndexes.Select(idx => tokenCharPositions[idx].ToString()).ToList();

        return new TextReplaceResult
        {
            replacedText = string.Join("", tokens),
            replacedItems = string.Join(";", replacedItemsList),
            replacedItemsIndexes = string.Join(";", indexPositions),
            replacements = replacementsUsed
        };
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

    /// <summary>
    /// Order matters: whitespace and digits are tested first, only ASCII A–Z and a–z count as
    /// Latin, and accented letters fall to Other.
    /// </summary>
    private static CharType Classify(char c)
    {
        if (char.IsWhiteSpace(c)) return CharType.Space;
        if (char.IsDigit(c)) return CharType.Digit;
        if (char.IsAsciiLetter(c)) return CharType.Latin;
        if (char.IsPunctuation(c)) return CharType.Punctuation;
        if (c >= '\u4e00' && c <= '\u9fff') return CharType.Chinese;
        return CharType.Other;
    }

    /// <summary>
    /// Groups runs of one character class into a single token, but every CJK ideograph is its own
    /// token and resets the run; "Hello world!!你好" gives "Hello", " ", "world", "!!", "你", "好".
    /// Joining the tokens rebuilds the input exactly, and null or empty input gives no tokens.
    /// </summary>
    public static List<string> TokenizeMixedText(string text)
    {
        var tokens = new List<string>();
        if (string.IsNullOrEmpty(text)) return tokens;

        var sb = new StringBuilder();
        CharType? currentType = null;

        foreach (var c in text)
        {
            var type = Classify(c);

            if (type == CharType.Chinese)
            {
                // Flush current token
                if (sb.Length > 0)
                {
                    tokens.Add(sb.ToString());
                    sb.Clear();
                }

                tokens.Add(c.ToString());
                currentType = null;
            }
            else if (currentType == type)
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
                currentType = type;
            }
        }

        if (sb.Length > 0)
            tokens.Add(sb.ToString());

        return tokens;
    }

    /// <summary>
    /// Same token count the constructor uses, but without its floor of 5; an empty list returns 0.
    /// </summary>
    public static int MaximumTokenLength(List<Tuple<string, string,bool>> replacements)
    {
        int max = 0;
        foreach (var (original, _,caseSensitive) in replacements)
        {
            var tokens = TokenizeMixedText(original);
            if (tokens.Count > max)
            {
                max = tokens.Count;
            }
        }

        return (max);
    }

    /// <summary>
    /// Items and indexes are semicolon-joined and line up pairwise.
    /// </summary>
    public class TextReplaceResult
    {
        public string replacedText { get; set; } = "";
        public string replacedItems { get; set; } = "";
        public string replacedItemsIndexes { get; set; } = "";
        public List<Tuple<string, string, bool>> replacements { get; set; } = new();
    }


    // trie design
    private class TrieNode
    {
        public Dictionary<string, TrieNode> Children { get; } = new();
        /// <summary>
        /// Holds lowercased child tokens that may be reached by a case-insensitive lookup.
        /// </summary>
        public HashSet<string> IgnoreCaseChildren { get; } = new(StringComparer.Ordinal);
        /// <summary>
        /// Non-null only on nodes where a rule ends.
        /// </summary>
        public string? Replacement { get; set; }
        public string? Original { get; set; }
        public int TokenCount { get; set; }
        public bool IgnoreCase { get; set; }
    }

    // -----------------------------
    // TEST FUNCTION
    // -----------------------------
    public static void Test()
    {

        var replacements = new List<Tuple<string, string,bool>>
        {
            Tuple.Create("Hello", "Hi",false),
            Tuple.Create("world", "Earth",false),
            Tuple.Create("你好", "您好",true),
            Tuple.Create("TestCase", "Exam",true),
            Tuple.Create("case", "situation",false)
        };

        // Matching is by whole token, so rule "case" cannot hit inside the single token
        // "TestCase".
        var text = "Hello world! 你好，這是一個 TestCase 的測試案例。";

        var replacer = new TextReplacerHelper(replacements, debug: true);
        var result = replacer.Replace(text);

        Console.WriteLine($"Original: {text}");
        Console.WriteLine($"Replaced: {result.replacedText}");
        Console.WriteLine($"Replaced Items: {result.replacedItems}");
        Console.WriteLine($"Replaced Indexes: {result.replacedItemsIndexes}");
    }
    /// <summary>
    /// Runs every mix of rule case, text case, case-sensitive flag and one- or three-token phrase,
    /// with debug off.
    /// </summary>
    public static void TestPurple()
    {
        TestTextReplacer(Tuple.Create("Purple", "pelbenor", false), "purple cat.");
        TestTextReplacer(Tuple.Create("purple", "pelbenor", false), "Purple cat.");
        TestTextReplacer(Tuple.Create("Purple", "pelbenor", false), "Purple cat.");
        TestTextReplacer(Tuple.Create("purple", "pelbenor", false), "purple cat.");


        TestTextReplacer(Tuple.Create("Purple", "pelbenor", true), "purple cat.");
        TestTextReplacer(Tuple.Create("purple", "pelbenor", true), "Purple cat.");
        TestTextReplacer(Tuple.Create("Purple", "pelbenor", true), "Purple cat.");
        TestTextReplacer(Tuple.Create("purple", "pelbenor", true), "purple cat.");


        TestTextReplacer(Tuple.Create("Purple cat", "pelbenor cat", false), "purple cat.");
        TestTextReplacer(Tuple.Create("purple cat", "pelbenor cat", false), "Purple cat.");
        TestTextReplacer(Tuple.Create("Purple cat", "pelbenor cat", false), "Purple cat.");
        TestTextReplacer(Tuple.Create("purple cat", "pelbenor cat", false), "purple cat.");


        TestTextReplacer(Tuple.Create("Purple cat", "pelbenor cat", true), "purple cat.");
        TestTextReplacer(Tuple.Create("purple cat", "pelbenor cat", true), "Purple cat.");
        TestTextReplacer(Tuple.Create("Purple cat", "pelbenor cat", true), "Purple cat.");
        TestTextReplacer(Tuple.Create("purple cat", "pelbenor cat", true), "purple cat.");
   
    }
    private static void TestTextReplacer(Tuple<string,string,bool> replacement, string text)
    {
        new TextReplacerHelper(new List<Tuple<string, string, bool>>
        {
            replacement
        },false).Replace(text);                
    }
}
