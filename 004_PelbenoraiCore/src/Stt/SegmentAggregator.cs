/*
 * Keeps a time-ordered, deduplicated set of partial and final speech segments and reconciles them
 * as new results arrive. Add drops "Unknown" speakers. A final result purges the partials that
 * overlap it, cover it or have gone stale, when they share its speaker or have similar text. A
 * partial is either dropped because a covering partial already exists, or it replaces the partials
 * it contains. Consumers drain finals with ExtractCompletedSegments and read partials, merged into
 * one span for a single speaker, with ExtractUnCompletedCache; one lock guards the set, and the
 * events fire inside it after each insert.
 */
namespace Pelbenor.ai.Core.Stt;

/// <summary>
/// 整串完整句子的流式聚合器
/// </summary>
public class SegmentAggregator
{
    /// <summary>
    /// Immutable snapshot of one recognition result; only code in this assembly can construct one,
    /// and within this class only Add does.
    /// </summary>
    public class Segment
    {
        public string Text { get; private set; }
        public string TextLocale { get; private set; }
        public long OffsetInTicks { get; private set; }
        public long DurationInTicks { get; private set; }
        public string SpeakerId { get; private set; }
        public bool IsCompleted { get; private set; }

        internal Segment(string text, string textLocale, long offsetInTicks, long durationInTicks, string speakerId, bool isCompleted)
        {
            Text             = text;
            TextLocale       = textLocale;
            OffsetInTicks    = offsetInTicks;
            DurationInTicks  = durationInTicks;
            SpeakerId        = speakerId;
            IsCompleted      = isCompleted;
        }
    }

    // 依照 OffsetInTicks 為主，DurationInTicks 為輔，進行排序
    private readonly        SortedSet<Segment> allSegments = new (Comparer<Segment>.Create((x, y) => {
                                                                                               // Orders by start, then duration, then partial
                                                                                               // before final, then speaker and text by ordinal
                                                                                               // value. A segment equal to a stored one on all five
                                                                                               // keys counts as a duplicate, so SortedSet.Add
                                                                                               // ignores it, and Remove finds entries by these same
                                                                                               // keys. Example: two partials at offset 100 with
                                                                                               // durations 20 and 30 sort the shorter first.
                                                                                               var comparison = x.OffsetInTicks.CompareTo(y.OffsetInTicks);
                                                                                               if (comparison == 0)
                                                                                               {
                                                                                                   comparison = x.DurationInTicks.CompareTo(y.DurationInTicks);
                                                                                               }
                                                                                               if (comparison == 0)
                                                                                               {
                                                                                                   comparison = x.IsCompleted.CompareTo(y.IsCompleted);
                                                                                               }
                                                                                               if (comparison == 0)
                                                                                               {
                                                                                                   comparison = string.CompareOrdinal(x.SpeakerId, y.SpeakerId);
                                                                                               }
                                                                                               if (comparison == 0)
                                                                                               {
                                                                                                   comparison = string.CompareOrdinal(x.Text, y.Text);
                                                                                               }
                                                                                               return comparison;
                                                                                           }));

    /// <summary>
    /// Guards allSegments; every public method enters it, and AddSegment runs only inside Add's
    /// scope.
    /// </summary>
    private readonly Lock syncLock = new ();

    // === 事件通知 ===
    public delegate void OnCompletedHandler  ();
    public delegate void OnUpdatedHandler    ();

    /// <summary>
    /// Raised synchronously by AddSegment while syncLock is still held, once per insert; either
    /// field may be null.
    /// </summary>
    public OnCompletedHandler OnCompleted;
    public OnUpdatedHandler   OnUpdated  ;

    /// <summary>
    /// 添加一個新段落（完整或不完整的）
    /// </summary>
    public void Add(bool isCompleted, string text, string textLocale, long offsetInTicks, long durationInTicks, string speakerId)
    {
        void OutputDebug(string message)
        {
        }

        using var logic = syncLock.EnterScope();
        
        // Results whose speaker is "Unknown", in any letter case, are discarded before any other
        // check, so they never reach the set or raise an event.
        if (speakerId.Equals("Unknown", StringComparison.OrdinalIgnoreCase))
        {
            return;
        }

        // A. 若是完整段(=completed):
        if (isCompleted)
        {
            //  清掉所有不完整段
            // 逐一檢查 分別是 前後相顧 和 只到目前為止，有沒有內容相似，或同語者的
            foreach (var item in allSegments.Where(segment => 
                                                       segment.OffsetInTicks >= offsetInTicks - 5000 * 100
                                                    && segment.OffsetInTicks <= offsetInTicks + durationInTicks 
                                                    && !segment.IsCompleted).ToArray())
            {
                // First pass over partials that start from 500,000 ticks (50 ms) before the new
                // final up to its end; each is dropped when it has the same speaker or similar
                // text. Example: a final at offset 10,000,000 with duration 20,000,000 checks
                // partials starting between 9,500,000 and 30,000,000.
                if (item.SpeakerId == speakerId)
                {
                    OutputDebug($"排除不完整 {item.Text}");
                    allSegments.Remove(item);
                }
                else if (IsSimilar(item.Text, text))
                {
                    OutputDebug($"排除相似的不完整 {item.Text}");
                    allSegments.Remove(item);
                }
            }
            // Second pass catches partials whose span contains the final's end point, such as
            // earlier partials that run at least as far; the same speaker-or-similar rule removes
            // them.
            foreach (var item in allSegments.Where(segment => 
                                                       offsetInTicks + durationInTicks >= segment.OffsetInTicks  
                                                    && offsetInTicks + durationInTicks <= segment.OffsetInTicks + segment.DurationInTicks 
                                                    && !segment.IsCompleted).ToArray())
            {
                if (item.SpeakerId == speakerId)
                {
                    OutputDebug($"排除超長句段落 {item.Text}");
                    allSegments.Remove(item);
                }
                else if (IsSimilar(item.Text, text))
                {
                    OutputDebug($"排除相似的超長句段落 {item.Text}");
                    allSegments.Remove(item);
                }
            }
            // 順便，排除存太久整個的不完整
            foreach (var item in allSegments.Where(segment => 
                                                       segment.OffsetInTicks + segment.DurationInTicks + 30 * TimeSpan.TicksPerSecond < offsetInTicks + durationInTicks
                                                    && segment.SpeakerId == speakerId
                                                    && !segment.IsCompleted).ToArray())
            {
                // Third pass drops every same-speaker partial that ended more than 30 s before the
                // final's end, whatever its text. Example: final ending at 60 s, partial ending at
                // 25 s: 25 + 30 < 60, so it is removed.
                OutputDebug($"排除存太久的不完整 {item.Text}"); 
                allSegments.Remove(item);
            }

            //  把完整段加進去
            OutputDebug($"加入完整段 {text}");
            // AddSegment raises OnCompleted even when an identical segment was already stored and
            // the set kept the old one.
            AddSegment(new Segment(text, textLocale, offsetInTicks, durationInTicks, speakerId, isCompleted: true));
            return;
        }

        // B. 若是不完整段(=!completed):
        var existSegments = allSegments.Where(segment => 
                                                  segment.OffsetInTicks - 5000 * 100 <= offsetInTicks 
                                               && segment.OffsetInTicks + segment.DurationInTicks >= offsetInTicks + durationInTicks
                                               && !segment.IsCompleted).ToArray();
        // existSegments are partials that start no later than 50 ms after the new one and end at
        // or after its end, so they already cover it; if any has the same speaker or similar text,
        // the new partial is dropped with no event.
        if (existSegments.Any())
        {
            foreach (var existSegment in existSegments)
            {
                if (existSegment.SpeakerId == speakerId)
                {
                    OutputDebug($"有長句略過小句: {text}");
                    return;
                }

                if (IsSimilar(existSegment.Text, text))
                {
                    OutputDebug($"有長句略過相似小句: {text}");
                    return;
                }
            }
        }
        
        // 否則看看同個 offset 範圍內(比較嚴格)，已有的 相似內容或同語者，為小句，而刷掉。
        var compareSegments = allSegments.Where(segment => 
                                                    segment.OffsetInTicks >= offsetInTicks - 5000 * 100 
                                                 && segment.OffsetInTicks + segment.DurationInTicks <= offsetInTicks + durationInTicks
                                                 && !segment.IsCompleted).ToArray();
        // Otherwise, partials lying inside the new span (starting no earlier than 50 ms before it,
        // ending no later than its end) are removed when they share the speaker or have similar
        // text; both branches then insert the new partial and raise OnUpdated.
        if (compareSegments.Any())
        {
            foreach (var existSegment in compareSegments)
            {
                if (existSegment.SpeakerId == speakerId)
                {
                    OutputDebug($"打掉小句: {existSegment.Text}");
                    allSegments.Remove(existSegment);
                }
                else if (IsSimilar(existSegment.Text, text))
                {
                    OutputDebug($"打掉相似小句: {existSegment.Text}");
                    allSegments.Remove(existSegment);
                }
            }

            OutputDebug($"加入新長句: {text}");
            AddSegment(new Segment(text, textLocale, offsetInTicks, durationInTicks, speakerId, isCompleted: false));
        }
        else
        {
            OutputDebug($"只能加入新段: {text}");
            AddSegment(new Segment(text, textLocale, offsetInTicks, durationInTicks, speakerId, isCompleted: false));
        }
    }

    /// <summary>
    /// 取出「已完成段」字串列表
    /// </summary>
    public List<Segment> ExtractCompletedSegments()
    {
        // Returns finals in comparer order and removes them, leaving partials in place; gives an
        // empty list when none are pending.
        using var logic = syncLock.EnterScope();
        // 1) 先撈出所有 isCompleted == true 的段落
        var results = allSegments.Where(seg => seg.IsCompleted).ToList();
        // 2) 從 allSegments 中移除它們
        allSegments.RemoveWhere(seg => seg.IsCompleted);
        return results;
    }

    /// <summary>
    /// Reads partials without removing them, as (speaker, offset, duration, text) tuples ordered by
    /// offset. Zero or one entries, or entries from more than one speaker, come back unchanged. A
    /// single speaker's entries collapse into one tuple from the earliest start to the latest end.
    /// Example: (0, 10, "hello wor") and (5, 20, "world") give offset 0, duration 25 and text
    /// "hello world".
    /// </summary>
    public (string SpeakerId, long OffsetInTicks, long DurationInTicks, string Text)[] ExtractUnCompletedCache()
    {
        using var logic = syncLock.EnterScope();

        // 取出所有不完整段落
        var cache = allSegments.Where(seg => !seg.IsCompleted).Select(seg => (seg.SpeakerId, seg.OffsetInTicks, seg.DurationInTicks, seg.Text)).OrderBy(seg => seg.OffsetInTicks).ToArray();
        if (cache.Length <= 1)
        {
            return cache;
        }

        // 只有一個講者
        if (cache.GroupBy(seg => seg.SpeakerId).Count() > 1)
        {
            return cache;
        }

        // 1) 抓出最小 OffsetInTicks
        long min    = cache.Min(seg => seg.OffsetInTicks);
        // 2) 抓出最大 (Offset + Duration) 也就是全部寫給一起最大的 Offset + Duration
        long max  = cache.Max(seg => seg.OffsetInTicks + seg.DurationInTicks);
        // 3) 用 MergeStrings 合併文字
        string mergeText = MergeStrings(cache.Select(seg => seg.Text).ToList());

        // 4) 用同樣的 SpeakerId 回傳
        return [(cache.First().SpeakerId, min, max - min, mergeText)];
    }

    // ========== 私有輔助方法 ========== //

    /// <summary>
    /// 將段落加入段落集合
    /// </summary>
    private void AddSegment(Segment segment)
    {
        // Both branches add the segment; only the event differs, and it fires whether or not the
        // set accepted the segment as new.
        if (segment.IsCompleted)
        {
            allSegments.Add(segment);

            OnCompleted?.Invoke();
        }
        else
        {
            allSegments.Add(segment);

            OnUpdated?.Invoke();
        }
    }

    /// <summary>
    /// Uses whole-string Levenshtein similarity when the lengths differ by less than half the
    /// longer length; otherwise slides a window the size of the shorter text over the longer one.
    /// Example: "hello" vs "help": difference 1 &lt; 2.5, distance 2, similarity 1 - 2/5 = 0.6 ≥
    /// 0.3, so they count as similar.
    /// </summary>
    private static bool IsSimilar(string text1, string text2, double threshold = 0.3)
    {
        if (Math.Abs(text1.Length - text2.Length) < Math.Max(text1.Length, text2.Length) * 0.5)
        {
            // 如果长度差异不大，使用 Levenshtein 距离
            int distance = CalculateLevenshteinDistance(text1, text2);
            double similarity = 1.0 - ((double)distance / Math.Max(text1.Length, text2.Length));
            return similarity >= threshold;
        }
        else
        {
            // 如果长度差异较大，比较长 text 和短 text 的去頭去尾
            string longer = text1.Length > text2.Length ? text1 : text2;
            string shorter = text1.Length > text2.Length ? text2 : text1;

            // The window advances by half its length, at least 1, and the method returns as soon
            // as one window reaches the threshold. Example: a 4-char shorter text and a 12-char
            // longer one test windows starting at 0, 2, 4, 6 and 8.
            int windowSize = shorter.Length;
            int step = Math.Max(1, windowSize / 2); // 每次移动窗口的步长
            double maxSimilarity = 0;

            for (int i = 0; i <= longer.Length - windowSize; i += step)
            {
                string windowText = longer.Substring(i, windowSize);
                int windowDistance = CalculateLevenshteinDistance(windowText, shorter);
                double windowSimilarity = 1.0 - ((double)windowDistance / Math.Max(windowText.Length, shorter.Length));
                maxSimilarity = Math.Max(maxSimilarity, windowSimilarity);

                if (maxSimilarity >= threshold)
                    return true;
            }

            return maxSimilarity >= threshold;
        }
    }
    /// <summary>
    /// Edit distance with cost 1 per insert, delete or substitution, filled into an (n+1) by (m+1)
    /// table; an empty or null source returns the target's length. Example: "kitten" to "sitting"
    /// gives 3.
    /// </summary>
    private static int CalculateLevenshteinDistance(string source, string target)
    {
        if (string.IsNullOrEmpty(source))
            return target.Length;

        if (string.IsNullOrEmpty(target))
            return source.Length;

        int[,] dp = new int[source.Length + 1, target.Length + 1];

        for (int i = 0; i <= source.Length; i++)
            dp[i, 0] = i;

        for (int j = 0; j <= target.Length; j++)
            dp[0, j] = j;

        for (int i = 1; i <= source.Length; i++)
        {
            for (int j = 1; j <= target.Length; j++)
            {
                int cost = source[i - 1] == target[j - 1] ? 0 : 1;
                dp[i, j] = Math.Min(Math.Min(dp[i - 1, j] + 1, dp[i, j - 1] + 1), dp[i - 1, j - 1] + cost);
            }
        }

        return dp[source.Length, target.Length];
    }

    /// <summary>
    /// 將多個字串片段合併為完整字串，避免重複內容
    /// </summary>
    private static string MergeStrings(List<string> strings)
    {
        // Appends each next string minus the prefix it shares with the end of the text merged so
        // far; an empty list gives an empty string.
        if (strings.Count == 0) return string.Empty;

        var mergedString = strings[0];
        for (int i = 1; i < strings.Count; i++)
        {
            var overlap     = FindOverlap(mergedString, strings[i]);
            mergedString += strings[i].Substring(overlap.Length);
        }

        return mergedString;
    }

    /// <summary>
    /// 找出兩字串的最大重疊  
    /// </summary>
    private static string FindOverlap(string str1, string str2)
    {
        // Tries suffixes of str1 from longest to shortest against prefixes of str2 from whole down
        // to one character, so the first match is the longest overlap; empty when either string is
        // empty or nothing matches. Example: "hello wor" and "world" meet at "wor".
        for (int i = 0; i < str1.Length; i++)
        {
            for (int j = 0; j < str2.Length; j++)
            {
                if (str1.Substring(i) == str2[..^j])
                {
                    return str1.Substring(i);
                }
            }
        }
        return string.Empty;
    }
}
