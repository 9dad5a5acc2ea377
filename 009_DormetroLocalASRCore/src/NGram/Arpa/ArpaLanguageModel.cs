/*
 * Scores tokens with an n-gram language model loaded from an ARPA text file. The constructor puts
 * every entry in one dictionary keyed by its space-joined tokens, so grams of all orders and their
 * contexts share one key space. BeginSentence seeds a history of order-1 "<s>" tokens. Each Score
 * call looks up the log probability and returns a new state whose history Advance has shifted, and
 * the caller passes that state into the next call.
 */
using System;
using System.Collections.Generic;

namespace Dormetro.LocalASR.Core.NGram.Arpa;

/// <summary>
/// <see cref="INGramModel"/> 的純 .NET 實作，讀 <c>.arpa</c>：以空白連接的 token 字串為鍵查表，
/// 全長未命中時加上脈絡 backoff 並遞迴縮短脈絡。
/// </summary>
internal sealed class ArpaLanguageModel : INGramModel
{
    private const string BeginToken = "<s>";
    private const string UnknownToken = "<unk>";

    private readonly Dictionary<string, (double LogProb, double Backoff)> grams;
    private readonly int order;
    private readonly double unknownLogProb;

    public ArpaLanguageModel(string arpaPath)
    {
        grams = new Dictionary<string, (double, double)>();
        int observedOrder = 0;
        foreach (ArpaEntry entry in ArpaReader.ReadEntries(arpaPath))
        {
            string key = string.Join(' ', entry.Tokens);
            // A repeated n-gram overwrites the earlier entry. The highest order seen sets the
            // model order, and 1 is the floor for a file with no entries.
            grams[key] = (entry.LogProb, entry.Backoff);
            observedOrder = Math.Max(observedOrder, entry.Order);
        }
        order = Math.Max(1, observedOrder);
        unknownLogProb = grams.TryGetValue(UnknownToken, out (double LogProb, double Backoff) unk)
            ? unk.LogProb
            : -7.0; // LM 缺 <unk> 時的兜底值
    }

    public INGramModelState BeginSentence()
    {
        var history = new string[Math.Max(0, order - 1)];
        for (int i = 0; i < history.Length; i++)
        {
            history[i] = BeginToken;
        }
        return new ArpaState(history);
    }

    public (double LogProb, INGramModelState NextState) Score(INGramModelState state, string token)
    {
        var history = ((ArpaState)state).History;
        double logProb = BackoffLogProb(history, token);
        string[] next = Advance(history, token);
        return (logProb, new ArpaState(next));
    }

    private double BackoffLogProb(string[] history, string token)
    {
        // Example for order 3, history [a, b], token c: if "a b c" misses, the result is
        // backoff("a b") plus a lookup of "b c", then backoff("b") plus a lookup of "c". Each step
        // drops the oldest context token, and the recursion ends at the empty history.
        string gram = history.Length == 0 ? token : $"{string.Join(' ', history)} {token}";
        if (grams.TryGetValue(gram, out (double LogProb, double Backoff) entry))
        {
            return entry.LogProb;
        }
        if (history.Length == 0)
        {
            // token 不在詞表內：取 <unk> 的機率（或兜底值）
            return unknownLogProb;
        }

        string context = string.Join(' ', history);
        // A context that is not in the table contributes 0, so in log space the lower-order score
        // is left unchanged.
        double backoff = grams.TryGetValue(context, out (double LogProb, double Backoff) ctx) ? ctx.Backoff : 0.0;
        return backoff + BackoffLogProb(history[1..], token);
    }

    private string[] Advance(string[] history, string token)
    {
        int maxHistory = order - 1;
        if (maxHistory <= 0)
        {
            return [];
        }
        if (history.Length < maxHistory)
        {
            var grown = new string[history.Length + 1];
            history.CopyTo(grown, 0);
            grown[^1] = token;
            return grown;
        }
        var next = new string[maxHistory];
        // Full window: drop the oldest token and append the new one. For example, order 3 turns
        // [<s>, <s>] plus a into [<s>, a].
        Array.Copy(history, history.Length - maxHistory + 1, next, 0, maxHistory - 1);
        next[^1] = token;
        return next;
    }

    private sealed class ArpaState(string[] history) : INGramModelState
    {
        internal string[] History { get; } = history;
    }
}
