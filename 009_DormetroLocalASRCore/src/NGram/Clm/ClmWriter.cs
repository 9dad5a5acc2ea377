/*
 * Converts an ARPA model into the .clm layout that ClmLanguageModel loads. It reads the header
 * first to reject unsupported orders and vocabulary sizes, and sizes every array from the declared
 * counts. It then streams the entries once: unigrams get ids in file order, and higher-order
 * entries are packed into integer keys. The arrays are trimmed to what was kept and sorted by key,
 * with their values moved alongside. They are written after the header in exactly the order the
 * loader reads them. The returned ClmStats pairs the declared counts with the counts actually
 * written.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Dormetro.LocalASR.Core.NGram.Clm;

/// <summary>
/// 讀一份 <c>.arpa</c> 轉成 <c>.clm</c>。
/// </summary>
internal static class ClmWriter
{
    private const string UnknownToken = "<unk>";

    /// <summary>
    /// ARPA 轉 <c>.clm</c>。輸入階數超出支援範圍、詞表數超出 16-bit id 上限
    /// （<c>ClmFormat.MaxVocab</c>）即拒絕。
    /// </summary>
    public static ClmStats Convert(string arpaPath, string outputPath)
    {
        ArpaHeader header = ArpaReader.ReadHeader(arpaPath);
        int order = header.Order;
        if (order is < 1 or > ClmFormat.MaxOrder)
        {
            throw new NotSupportedException($"階數 {order} 超出支援範圍 1..{ClmFormat.MaxOrder}。");
        }

        // Ids must fit in 16 bits because the Pack helpers truncate each id to ushort.
        if (header.Counts[0] > ClmFormat.MaxVocab)
        {
            throw new NotSupportedException($"詞表數 {header.Counts[0]} 超出 16-bit id 上限 {ClmFormat.MaxVocab}。");
        }

        // ---- 依檔頭宣告的數量配置各階陣列 ----
        int vocabSize = (int)header.Counts[0];
        // All arrays are sized from the header counts, so the entry stream must not hold more
        // entries of an order than the header declares.
        var unigramLog = new float[vocabSize];
        var unigramBackoff = new float[vocabSize];
        var vocabId = new Dictionary<string, int>(vocabSize);
        var tokensById = new string[vocabSize];
        int estimated2 = order >= 2 ? (int)header.Counts[1] : 0;
        var keys2 = new uint[estimated2];
        var values2 = new float[estimated2];
        var backoff2 = new float[estimated2];
        int filled2 = 0;
        int estimated3 = order >= 3 ? (int)header.Counts[2] : 0;
        var keys3 = new ulong[estimated3];
        var values3 = new float[estimated3];
        var backoff3 = new float[estimated3];
        int filled3 = 0;
        int estimated4 = order >= 4 ? (int)header.Counts[3] : 0;
        var keys4 = new ulong[estimated4];
        var values4 = new float[estimated4];
        int filled4 = 0;

        foreach (ArpaEntry entry in ArpaReader.ReadEntries(arpaPath))
        {
            string[] toks = entry.Tokens;
            switch (entry.Order)
            {
                case 1:
                    // Ids follow the order in which unigrams appear, starting at 0. tokensById,
                    // and so the written vocabulary, keep this same order.
                    int id = vocabId.Count;
                    vocabId[toks[0]] = id;
                    tokensById[id] = toks[0];
                    unigramLog[id] = (float)entry.LogProb;
                    unigramBackoff[id] = (float)entry.Backoff;
                    break;
                case 2:
                    // An n-gram is kept only if every token already has an id, which relies on the
                    // unigram section coming first. Dropped entries make the kept count smaller
                    // than the declared one.
                    if (vocabId.TryGetValue(toks[0], out int a2) && vocabId.TryGetValue(toks[1], out int b2))
                    {
                        keys2[filled2] = ClmFormat.PackBigram(a2, b2);
                        values2[filled2] = (float)entry.LogProb;
                        backoff2[filled2] = (float)entry.Backoff;
                        filled2++;
                    }
                    break;
                case 3:
                    if (vocabId.TryGetValue(toks[0], out int a3) &&
                        vocabId.TryGetValue(toks[1], out int b3) &&
                        vocabId.TryGetValue(toks[2], out int c3))
                    {
                        keys3[filled3] = ClmFormat.PackTrigram(a3, b3, c3);
                        values3[filled3] = (float)entry.LogProb;
                        backoff3[filled3] = (float)entry.Backoff;
                        filled3++;
                    }
                    break;
                case 4:
                    if (vocabId.TryGetValue(toks[0], out int a4) &&
                        vocabId.TryGetValue(toks[1], out int b4) &&
                        vocabId.TryGetValue(toks[2], out int c4) &&
                        vocabId.TryGetValue(toks[3], out int d4))
                    {
                        keys4[filled4] = ClmFormat.PackQuadgram(a4, b4, c4, d4);
                        values4[filled4] = (float)entry.LogProb;
                        filled4++;
                    }
                    break;
            }
            // 其他階數的列忽略
        }

        // Trims each array to the entries actually kept, so the sort and the written sections
        // cover no unfilled slots.
        Array.Resize(ref keys2, filled2);
        Array.Resize(ref values2, filled2);
        Array.Resize(ref backoff2, filled2);
        Array.Resize(ref keys3, filled3);
        Array.Resize(ref values3, filled3);
        Array.Resize(ref backoff3, filled3);
        Array.Resize(ref keys4, filled4);
        Array.Resize(ref values4, filled4);
        if (filled2 > 0)
        {
            // Backoffs are sorted only for orders that will write them: bigram backoffs when the
            // order exceeds 2, trigram backoffs when it exceeds 3. Quadgram backoffs are never
            // sorted.
            SortByKey(keys2, values2, order > 2 ? backoff2 : null);
        }
        if (filled3 > 0)
        {
            SortByKey(keys3, values3, order > 3 ? backoff3 : null);
        }
        if (filled4 > 0)
        {
            SortByKey(keys4, values4, null);
        }

        float unknownLog = vocabId.TryGetValue(UnknownToken, out int unkId) ? unigramLog[unkId] : -7.0f;
        // The header stores kept counts, not declared ones, because the loader sizes each array it
        // reads from these values.
        var keptCounts = new long[order];
        keptCounts[0] = vocabSize;
        if (order >= 2)
        {
            keptCounts[1] = filled2;
        }
        if (order >= 3)
        {
            keptCounts[2] = filled3;
        }
        if (order >= 4)
        {
            keptCounts[3] = filled4;
        }

        // ---- 寫 .clm ----
        using (var stream = new FileStream(outputPath, FileMode.Create, FileAccess.Write, FileShare.None, 1 << 20))
        {
            // Field sequence: magic, version, order, vocabulary size, unknown log probability, one
            // count per order, the length-prefixed UTF-8 vocabulary, then the arrays.
            // ClmLanguageModel reads them in this same sequence.
            ClmFormat.WriteU32(stream, ClmFormat.Magic);
            ClmFormat.WriteI32(stream, ClmFormat.Version);
            ClmFormat.WriteI32(stream, order);
            ClmFormat.WriteI32(stream, vocabSize);
            ClmFormat.WriteF32(stream, unknownLog);
            for (int i = 0; i < order; i++)
            {
                ClmFormat.WriteI64(stream, keptCounts[i]);
            }
            // Joining tokensById with newlines lets the loader recover each id as the token's
            // position after splitting.
            var vocabBlob = System.Text.Encoding.UTF8.GetBytes(string.Join('\n', tokensById));
            ClmFormat.WriteI32(stream, vocabBlob.Length);
            stream.Write(vocabBlob);
            ClmFormat.WriteArray(stream, unigramLog);
            ClmFormat.WriteArray(stream, unigramBackoff);
            if (order >= 2)
            {
                ClmFormat.WriteArray(stream, keys2);
                ClmFormat.WriteArray(stream, values2);
                if (order > 2)
                {
                    ClmFormat.WriteArray(stream, backoff2);
                }
            }
            if (order >= 3)
            {
                ClmFormat.WriteArray(stream, keys3);
                ClmFormat.WriteArray(stream, values3);
                if (order > 3)
                {
                    ClmFormat.WriteArray(stream, backoff3);
                }
            }
            if (order >= 4)
            {
                ClmFormat.WriteArray(stream, keys4);
                ClmFormat.WriteArray(stream, values4);
            }
        }

        return new ClmStats(order, header.Counts, keptCounts);
    }

    /// <summary>依鍵升冪排序；以索引陣列隨鍵排序，再依索引重排值與 backoff 陣列。</summary>
    private static void SortByKey<TKey>(TKey[] keys, float[] values, float[]? backoff)
        where TKey : unmanaged
    {
        int length = keys.Length;
        var index = new int[length];
        for (int i = 0; i < length; i++)
        {
            index[i] = i;
        }

        // Sorting a copy of the keys with the index array as companion items records the original
        // slot for each sorted position. For example, keys [30, 10, 20] give index [1, 2, 0], so
        // sortedValues becomes values[1], values[2], values[0].
        var sortedKeys = (TKey[])keys.Clone();
        Array.Sort(sortedKeys, index);

        var sortedValues = new float[length];
        var sortedBackoff = backoff == null ? null : new float[length];
        for (int i = 0; i < length; i++)
        {
            sortedValues[i] = values[index[i]];
            if (sortedBackoff != null)
            {
                sortedBackoff[i] = backoff![index[i]];
            }
        }

        // The results are copied back into the caller's arrays, so the sort takes effect in place
        // and the caller's references stay valid.
        Array.Copy(sortedKeys, keys, length);
        Array.Copy(sortedValues, values, length);
        if (backoff != null)
        {
            Array.Copy(sortedBackoff!, backoff, length);
        }
    }
}
