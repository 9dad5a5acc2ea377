/*
 * Scores tokens with a compact n-gram model loaded from a .clm file that ClmWriter produced. The
 * constructor reads the header, the vocabulary and the per-order arrays in the writer's exact
 * order, and resolves tokens to integer ids once. Score maps each token to its id, or -1 if
 * unknown, and finds the full-length n-gram by binary search over sorted packed keys. On a miss it
 * adds the context backoff and retries with a shorter history. States hold int histories of at
 * most order-1 ids that are never modified after creation, so many hypotheses can branch from one
 * shared state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Dormetro.LocalASR.Core.NGram.Clm;

/// <summary>
/// 緊湊二進位 N-gram LM（<c>.clm</c>）的推論實作。
/// <para>整檔載入記憶體，以排序鍵陣列二分查表；查詢為純讀取。</para>
/// </summary>
internal sealed class ClmLanguageModel : INGramModel
{
    private const string BeginToken = "<s>";

    /// <summary>
    /// Model order read from the header, from 1 to ClmFormat.MaxOrder; histories hold up to order-1
    /// ids.
    /// </summary>
    private readonly int order;

    /// <summary>未知 token 的 log 機率兜底（<c>&lt;unk&gt;</c> 在 LM 詞表內即為其 unigram log 機率，
    /// 否則為 <c>-7.0</c>）。</summary>
    private readonly double unknownLogProb;

    /// <summary>token → id（詞表序 0..V-1）。</summary>
    private readonly Dictionary<string, int> vocabId;

    /// <summary>预解析的 &lt;s&gt; id（缺失时 -1）——BeginSentence 直接取它，无字典查询。</summary>
    private readonly int beginId;

    /// <summary>unigram 的 log₁₀ 機率（<c>float32</c>）。</summary>
    private readonly float[] uniLog;

    /// <summary>unigram backoff 的 log₁₀（<c>float32</c>）。</summary>
    private readonly float[] uniBo;

    /// <summary>bigram 鍵，已排序。</summary>
    private readonly uint[] keys2;

    /// <summary>
    /// Bigram log₁₀ probabilities, aligned index for index with keys2.
    /// </summary>
    private readonly float[] log2;

    /// <summary>bigram backoff 的 log₁₀。</summary>
    private readonly float[] bo2;

    /// <summary>
    /// Trigram keys from ClmFormat.PackTrigram, sorted ascending for binary search.
    /// </summary>
    private readonly ulong[] keys3;

    /// <summary>trigram 的 log₁₀ 機率。</summary>
    private readonly float[] log3;

    /// <summary>
    /// Trigram backoff log₁₀, loaded only when the order is 4.
    /// </summary>
    private readonly float[] bo3;

    /// <summary>
    /// Quadgram keys, sorted ascending. This is the top supported order, so it has no backoff
    /// array.
    /// </summary>
    private readonly ulong[] keys4;

    /// <summary>
    /// Quadgram log₁₀ probabilities, aligned with keys4.
    /// </summary>
    private readonly float[] log4;

    public ClmLanguageModel(string clmPath)
    {
        // Orders above the file's order keep these empty arrays. A binary search on an empty array
        // returns a negative index, which counts as a miss.
        keys2 = []; log2 = []; bo2 = [];
        keys3 = []; log3 = []; bo3 = [];
        keys4 = []; log4 = [];
        using FileStream stream = new(clmPath, FileMode.Open, FileAccess.Read, FileShare.Read, 1 << 20);
        if (ClmFormat.ReadU32(stream) != ClmFormat.Magic)
        {
            throw new InvalidDataException($"不是有效的 .clm 檔:{clmPath}。");
        }
        if (ClmFormat.ReadI32(stream) != ClmFormat.Version)
        {
            throw new InvalidDataException($".clm 版本不符:{clmPath}。");
        }
        order = ClmFormat.ReadI32(stream);
        if (order is < 1 or > ClmFormat.MaxOrder)
        {
            throw new NotSupportedException($"階數 {order} 超出支援範圍。");
        }
        int vocabSize = ClmFormat.ReadI32(stream);
        unknownLogProb = ClmFormat.ReadF32(stream);
        // One 64-bit count per order. counts[0] is not used below, because vocabSize sizes the
        // unigram arrays.
        var counts = new long[order];
        for (int i = 0; i < order; i++)
        {
            counts[i] = ClmFormat.ReadI64(stream);
        }
        var blob = new byte[ClmFormat.ReadI32(stream)];
        stream.ReadExactly(blob);
        // Tokens are newline-separated in id order, so a token's id is its position in the split
        // result.
        var vocab = Encoding.UTF8.GetString(blob).Split('\n');
        vocabId = new Dictionary<string, int>(vocab.Length);
        for (int i = 0; i < vocab.Length; i++)
        {
            vocabId[vocab[i]] = i;
        }

        uniLog = ClmFormat.ReadArray<float>(stream, vocabSize);
        uniBo = ClmFormat.ReadArray<float>(stream, vocabSize);
        // Each higher order is stored as keys, then log probabilities, then backoffs; backoffs are
        // present only when that order is below the model order, because the top order needs none.
        // This sequence must match ClmWriter's writes byte for byte.
        if (order >= 2)
        {
            int n2 = (int)counts[1];
            keys2 = ClmFormat.ReadArray<uint>(stream, n2);
            log2 = ClmFormat.ReadArray<float>(stream, n2);
            if (order > 2)
            {
                bo2 = ClmFormat.ReadArray<float>(stream, n2);
            }
        }
        if (order >= 3)
        {
            int n3 = (int)counts[2];
            keys3 = ClmFormat.ReadArray<ulong>(stream, n3);
            log3 = ClmFormat.ReadArray<float>(stream, n3);
            if (order > 3)
            {
                bo3 = ClmFormat.ReadArray<float>(stream, n3);
            }
        }
        if (order >= 4)
        {
            int n4 = (int)counts[3];
            keys4 = ClmFormat.ReadArray<ulong>(stream, n4);
            log4 = ClmFormat.ReadArray<float>(stream, n4);
        }

        beginId = vocabId.TryGetValue(BeginToken, out int beginTokenId) ? beginTokenId : -1;
    }

    public INGramModelState BeginSentence()
    {
        // beginId 预解析，无每次查表
        var history = new int[Math.Max(0, order - 1)];
        for (int i = 0; i < history.Length; i++)
        {
            history[i] = beginId;
        }
        return new ClmState(history);
    }

    public (double LogProb, INGramModelState NextState) Score(INGramModelState state, string token)
    {
        var history = ((ClmState)state).History;
        // A token outside the vocabulary becomes -1. The unigram case rejects -1, so such a token
        // ends at unknownLogProb after any backoff already added.
        int tokenId = vocabId.TryGetValue(token, out int id) ? id : -1;
        double logProb = BackoffLogProb(history, tokenId);
        int[] next = Advance(history, tokenId);
        return (logProb, new ClmState(next));
    }

    /// <summary>對 (history, token) 計 log₁₀ 機率；全長未命中時加上脈絡 backoff 並遞迴縮短脈絡。</summary>
    private double BackoffLogProb(int[] history, int tokenId)
    {
        if (TryFullLogProb(history, tokenId, out double lp))
        {
            return lp;
        }
        if (history.Length == 0)
        {
            return unknownLogProb;
        }
        // 回退到更短脈絡（保留仍在窗口最尾端的 token）
        return ContextBackoff(history) + BackoffLogProb(history[1..], tokenId);
    }

    /// <summary>脈絡長度 h+1 的全長鍵查表（未命中回 false）。</summary>
    private bool TryFullLogProb(int[] history, int tokenId, out double logProb)
    {
        logProb = 0d;
        // The key length is the history length plus one. For example, history [5, 7] and token 9
        // search keys3 for PackTrigram(5, 7, 9). A negative BinarySearch result means the key was
        // not found.
        switch (history.Length + 1)
        {
            case 1:
                if (tokenId < 0 || tokenId >= uniLog.Length)
                {
                    return false;
                }

                logProb = uniLog[tokenId];
                return true;
            case 2:
                int i2 = Array.BinarySearch(keys2, ClmFormat.PackBigram(history[0], tokenId));
                if (i2 < 0)
                {
                    return false;
                }
                logProb = log2[i2];
                return true;
            case 3:
                int i3 = Array.BinarySearch(keys3, ClmFormat.PackTrigram(history[0], history[1], tokenId));
                if (i3 < 0)
                {
                    return false;
                }
                logProb = log3[i3];
                return true;
            case 4:
                int i4 = Array.BinarySearch(keys4, ClmFormat.PackQuadgram(history[0], history[1], history[2], tokenId));
                if (i4 < 0)
                {
                    return false;
                }
                logProb = log4[i4];
                return true;
            default:
                return false;
        }
    }

    /// <summary>長度 h 的脈絡 → backoff 權重（未命中為 0）。
    /// 詞 id 即詞表序，直查 unigram backoff 陣列。</summary>
    private double ContextBackoff(int[] history)
    {
        // A history of length h exists only when order is at least h+1. So case 2 runs only when
        // bo2 was loaded (order above 2), and case 3 only when bo3 was loaded (order 4).
        switch (history.Length)
        {
            case 1:
                int w = history[0];
                return w >= 0 && w < uniBo.Length ? uniBo[w] : 0d;
            case 2:
                int i2 = Array.BinarySearch(keys2, ClmFormat.PackBigram(history[0], history[1]));
                return i2 >= 0 ? bo2[i2] : 0d;
            case 3:
                int i3 = Array.BinarySearch(keys3, ClmFormat.PackTrigram(history[0], history[1], history[2]));
                return i3 >= 0 ? bo3[i3] : 0d;
            default:
                return 0d;
        }
    }

    private int[] Advance(int[] history, int tokenId)
    {
        int maxHistory = order - 1;
        if (maxHistory <= 0)
        {
            return [];
        }
        if (history.Length < maxHistory)
        {
            var grown = new int[history.Length + 1];
            history.CopyTo(grown, 0);
            grown[^1] = tokenId;
            return grown;
        }
        var next = new int[maxHistory];
        // Same window shift as the string model. With order 4, [1, 2, 3] plus 9 copies ids from
        // index 1 and yields [2, 3, 9].
        Array.Copy(history, history.Length - maxHistory + 1, next, 0, maxHistory - 1);
        next[^1] = tokenId;
        return next;
    }

    private sealed class ClmState(int[] history) : INGramModelState
    {
        internal int[] History { get; } = history;
    }
}
