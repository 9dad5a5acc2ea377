/*
 * Turns a sequence of acoustic tokens into corrected Chinese text in three passes over one shared
 * character layout. Rescore runs a beam search in which each single-Han token may become any
 * candidate from CandidatesFor: its acoustic top-K plus same-pinyin, other-tone and fuzzy-sound
 * characters from PinyinTiers. Each candidate is scored by weighted acoustic score, tier cost,
 * n-gram LM score and a WordLexicon suffix-word bonus. VerifyChanges then restores emitted
 * characters per group of changes where that scores better, and ProposeWords swaps low-LM
 * stretches for lexicon words. Both later passes map tokens to text offsets by assuming one
 * character per single-Han token, and re-score windows with ScoreWindow, seeded by SeedAt.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Numerics;
using System.Text;
using System.Text.Json;

namespace Dormetro.LocalASR.Core.NGram.Zh;

/// <summary>
/// 聲學感知的中文 N-gram 重打分：
///  1. 每個漢字槽位帶上 top‑K 聲學候選，並依拼音同音關係分層
///     （完全同音／聲調不同／模糊音）付不同罰則；
///  2. 以 beam search 合併聲學分數、分層罰則、LM 分數與詞典加分；
///  3. VerifyChanges 對相鄰改動枚舉子集，回寫視窗總分最佳者；
///  4. ProposeWords 在 LM 低分處嘗試以詞典詞整段替換，收益超過門檻方被採用。
/// 語氣詞不做替換。
/// </summary>
internal sealed class CombinedRescorer
{
    /// <summary>
    /// An emitted character in this set gets itself as its only candidate in CandidatesFor, so
    /// neither the beam search nor the word proposals can replace it.
    /// </summary>
    private static readonly HashSet<char> stopChars = new("呢吗嗎吧啊呀嘛嗯哦喔哈唉咦呵嘿噢喲哇");

    private readonly INGramModel model;
    private readonly PinyinTiers pinyin;
    private readonly WordLexicon? lexicon;
    private readonly CombinedRescoreOptions options;
    /// <summary>
    /// Filled lazily by Unigram and kept for the instance's lifetime; it is only used to rank fuzzy
    /// candidates.
    /// </summary>
    private readonly Dictionary<char, double> unigramCache = new();

    public CombinedRescorer(
        INGramModel model, PinyinTiers pinyin,
        CombinedRescoreOptions? options = null, WordLexicon? lexicon = null)
    {
        this.model = model;
        this.pinyin = pinyin;
        this.options = options ?? new CombinedRescoreOptions();
        this.lexicon = lexicon;
    }

    public string Rescore(IReadOnlyList<AcousticToken> tokens)
    {
        // The search starts from one beam: sentence-start LM state, empty text, score zero.
        var beams = new List<Beam> { new(model.BeginSentence(), string.Empty, 0.0) };
        foreach (var tok in tokens)
        {
            // Non-Han pieces, such as punctuation, Latin text or multi-character pieces, are
            // appended verbatim to every beam, with no LM step and no change to the beam count.
            if (!IsSingleHan(tok.EmittedPiece))
            {
                var extended = new List<Beam>(beams.Count);
                foreach (var b in beams)
                    extended.Add(b with { Text = b.Text + tok.EmittedPiece });
                beams = extended;
                continue;
            }

            var cands = CandidatesFor(tok);
            // Every beam is crossed with every candidate before pruning. The list is never empty,
            // because CandidatesFor always includes the emitted character, so beams never runs
            // out.
            var next = new List<Beam>(beams.Count * cands.Count);
            foreach (var b in beams)
            {
                foreach (var (ch, ac, tierCost) in cands)
                {
                    var (lm, s2) = model.Score(b.State, ch);
                    // Example with AcousticWeight 1, LmWeight 0.8, ac −0.5, tier cost 0 and lm −2:
                    // the beam gains −0.5 + 0 − 1.6 = −2.1.
                    double sc = b.Score + options.AcousticWeight * ac
                              + tierCost + options.LmWeight * lm;
                    // The bonus counts lexicon words that end exactly at ch; b.Text still contains
                    // any non-Han pieces, so words are matched against the text as emitted.
                    if (lexicon is not null)
                        sc += options.WordBonus * lexicon.CountSuffixWords(b.Text, ch[0]);
                    next.Add(new Beam(s2, b.Text + ch, sc));
                }
            }

            // Candidates are sorted by descending score, and only the top BeamWidth survive to the
            // next token.
            next.Sort((x, y) => y.Score.CompareTo(x.Score));
            if (next.Count > options.BeamWidth)
                next.RemoveRange(options.BeamWidth, next.Count - options.BeamWidth);
            beams = next;
        }

        // Verification runs before proposals, so word proposals see the text after reverts. With
        // no tokens, beams[0] is the empty start beam; TrimStart drops leading whitespace carried
        // in by non-Han pieces.
        string shown = ProposeWords(tokens, VerifyChanges(tokens, beams[0].Text));
        return shown.TrimStart();
    }

    /// <summary>
    /// 重打分改字的驗證步驟：把彼此相距不超過 3 個漢字的改動歸為同一段，
    /// 逐段交由 <see cref="VerifySpan"/> 決定保留哪些改動。
    /// </summary>
    private string VerifyChanges(IReadOnlyList<AcousticToken> tokens, string text)
    {
        // starts holds each token's character offset in text. hanStart counts the Han tokens
        // before each token, so gaps are measured in Han characters, skipping non-Han tokens.
        int[] starts = new int[tokens.Count];
        int[] hanStart = new int[tokens.Count];
        int pos = 0, hanPos = 0;
        for (int i = 0; i < tokens.Count; i++)
        {
            starts[i] = pos;
            hanStart[i] = hanPos;
            if (IsSingleHan(tokens[i].EmittedPiece))
            {
                pos++;
                hanPos++;
            }
            else
            {
                pos += tokens[i].EmittedPiece.Length;
            }
        }
        // The beam writes exactly one character per Han token and copies other pieces whole, so a
        // mismatch means the offsets in starts cannot be trusted.
        if (pos != text.Length) // 長度假設不成立 → 跳過核對
            return text;

        // A change is a Han token whose chosen character differs from the emitted one.
        var changes = new List<int>();
        for (int i = 0; i < tokens.Count; i++)
            if (IsSingleHan(tokens[i].EmittedPiece) && text[starts[i]] != tokens[i].EmittedPiece[0])
                changes.Add(i);
        if (changes.Count == 0) return text;

        var sb = new StringBuilder(text);
        int spanStart = 0;
        // The loop runs to k == changes.Count to flush the last group. For example, changes at Han
        // positions 2, 4 and 9 give gaps of 2 and 5, so the spans are {2,4} and {9}.
        for (int k = 1; k <= changes.Count; k++)
        {
            if (k == changes.Count || hanStart[changes[k]] - hanStart[changes[k - 1]] > 3)
            {
                // VerifySpan edits sb in place, and SeedAt reads sb, so later spans are scored
                // against reverts already applied to earlier ones.
                VerifySpan(tokens, starts, sb, changes.GetRange(spanStart, k - spanStart));
                spanStart = k;
            }
        }
        return sb.ToString();
    }

    private void VerifySpan(
        IReadOnlyList<AcousticToken> tokens, int[] starts, StringBuilder sb, List<int> spanChanges)
    {
        int first = spanChanges[0];
        // 視窗涵蓋段內所有改動，並向後多看 3 個漢字。
        int end = ExtendHan(tokens, spanChanges[spanChanges.Count - 1], 3);
        // The LM state and text prefix before the span come from the current sb, so each mask is
        // compared over the same context.
        var (seed, basePrefix) = SeedAt(tokens, starts, sb, first);
        // 改動數 ≤ 4 時枚舉所有子集；否則只比較全不還原與全部還原兩種。
        // 分數相同（1e-9 以內）時取還原數較多者。
        int count = spanChanges.Count;
        // Three changes give 8 masks. Five or more give two: mask 0, which keeps all changes, and
        // fullMask, which reverts all. The Math.Min keeps the shift below 31 bits.
        int subsetLimit = count <= 4 ? 1 << count : 2;
        int fullMask = (1 << Math.Min(count, 30)) - 1;
        double best = double.NegativeInfinity;
        int bestMask = 0, bestSize = -1;
        var replCache = new Dictionary<int, char>();
        for (int m = 0; m < subsetLimit; m++)
        {
            // Bit b set means change spanChanges[b] is reverted to the emitted character for this
            // trial.
            int mask = count <= 4 ? m : m == 0 ? 0 : fullMask;
            replCache.Clear();
            for (int bit = 0; bit < count; bit++)
                if ((mask >> bit & 1) != 0)
                    replCache[spanChanges[bit]] = tokens[spanChanges[bit]].EmittedPiece[0];
            // Only tokens from first to end are scored, so masks are compared over one fixed
            // window.
            double total = ScoreWindow(tokens, starts, sb, first, end, seed, basePrefix, replCache);
            int size = BitOperations.PopCount((uint)mask);
            // Mask 0 is tried first and always beats −∞. Scores within 1e-9 count as equal, and
            // the mask with more reverts wins the tie, so the emitted text is preferred.
            if (total > best + 1e-9 || (total > best - 1e-9 && size > bestSize))
            {
                best = total;
                bestMask = mask;
                bestSize = size;
            }
        }
        // Only the winning mask's reverts are written; unreverted changes keep the beam's
        // character.
        for (int bit = 0; bit < spanChanges.Count; bit++)
        {
            if ((bestMask >> bit & 1) != 0)
            {
                int i = spanChanges[bit];
                sb[starts[i]] = tokens[i].EmittedPiece[0];
            }
        }
    }

    /// <summary>
    /// 詞的建議替換：找出 LM 分數低於 <c>LowLmThreshold</c> 的漢字位置，
    /// 將相距不超過 2 個漢字者歸為同一區域，再交由
    /// <see cref="ProposeWordsInRegion"/> 嘗試以詞典詞替換。
    /// </summary>
    private string ProposeWords(IReadOnlyList<AcousticToken> tokens, string text)
    {
        // Candidate words come only from the lexicon, so without one the text is returned
        // unchanged.
        if (lexicon is null) return text;
        int[] starts = new int[tokens.Count];
        int[] hanStart = new int[tokens.Count];
        int pos = 0, hanPos = 0;
        for (int i = 0; i < tokens.Count; i++)
        {
            starts[i] = pos;
            hanStart[i] = hanPos;
            if (IsSingleHan(tokens[i].EmittedPiece))
            {
                pos++;
                hanPos++;
            }
            else
            {
                pos += tokens[i].EmittedPiece.Length;
            }
        }
        if (pos != text.Length) return text; // 中間有詞替換，位置假設不成立

        var sb = new StringBuilder(text);
        var lowLm = new List<int>();
        // Each Han character of the current text is scored left to right in one LM pass. Non-Han
        // tokens are skipped without advancing the state, matching how the beam scored them.
        var scoreState = model.BeginSentence();
        for (int i = 0; i < tokens.Count; i++)
        {
            if (!IsSingleHan(tokens[i].EmittedPiece)) continue;
            var (lp, next) = model.Score(scoreState, sb[starts[i]].ToString());
            scoreState = next;
            if (lp < options.LowLmThreshold) lowLm.Add(i);
        }
        if (lowLm.Count == 0) return sb.ToString();

        int spanStart = 0;
        // Low positions more than 2 Han characters apart start a new region. For example, lows at
        // Han positions 3, 5 and 10 give the regions {3,5} and {10}.
        for (int k = 1; k <= lowLm.Count; k++)
        {
            if (k == lowLm.Count || hanStart[lowLm[k]] - hanStart[lowLm[k - 1]] > 2)
            {
                ProposeWordsInRegion(tokens, starts, sb, lowLm.GetRange(spanStart, k - spanStart));
                spanStart = k;
            }
        }
        return sb.ToString();
    }

    private void ProposeWordsInRegion(
        IReadOnlyList<AcousticToken> tokens, int[] starts, StringBuilder sb,
        List<int> regionLows)
    {
        // TryWordGain accepts a word only if it covers at least one position in this set.
        var regionLowSet = new HashSet<int>(regionLows);
        var candCache = new Dictionary<int, HashSet<char>>();
        // A token's candidates depend only on the token, so the cache stays valid across rounds
        // even after sb changes.
        HashSet<char> CandSet(int i)
        {
            if (!candCache.TryGetValue(i, out var s))
            {
                s = new HashSet<char>();
                foreach (var (tok, _, _) in CandidatesFor(tokens[i])) s.Add(tok[0]);
                candCache[i] = s;
            }
            return s;
        }
        // Each round commits at most one word and rescans with the updated sb. This allows up to 4
        // replacements per region, and it stops early once no word clears the gain threshold.
        for (int round = 0; round < 4; round++)
        {
            // A word must beat ProposalMinGain by more than 1e-9 to be chosen.
            double best = options.ProposalMinGain;
            int bestStart = -1;
            string? bestWord = null;
            // Start positions may lie up to MaxWordLength−1 Han tokens before the first low
            // position, so a word can begin earlier and still cover it. For example, MaxWordLength
            // 4, a low at token 10 and Han tokens 7–9 give winStart 7. The backward walk stops at
            // a non-Han token. Here lexicon is non-null because ProposeWords returned early
            // otherwise.
            int winStart = BackHan(tokens, regionLows[0], lexicon!.MaxWordLength - 1);
            var (seed, basePrefix) = SeedAt(tokens, starts, sb, winStart);
            var prefixSb = new StringBuilder(basePrefix);
            for (int i = winStart; i <= regionLows[regionLows.Count - 1]; i++)
            {
                if (!IsSingleHan(tokens[i].EmittedPiece))
                {
                    prefixSb.Append(tokens[i].EmittedPiece);
                    continue;
                }
                string prefix = prefixSb.ToString();
                // A word is tried only if its first character is an acoustic or pinyin candidate
                // for token i.
                foreach (char firstCh in CandSet(i))
                {
                    foreach (var word in lexicon!.WordsStartingWith(firstCh))
                    {
                        if (TryWordGain(tokens, starts, sb, regionLowSet, CandSet,
                                i, word, seed, prefix, out double gain) && gain > best + 1e-9)
                        {
                            best = gain;
                            bestStart = i;
                            bestWord = word;
                        }
                    }
                }
                // Seed and prefix move past token i's current character, so the next start
                // position is scored from the right context. A non-Han token only extends the
                // prefix.
                var (_, nextSeed) = model.Score(seed, sb[starts[i]].ToString());
                seed = nextSeed;
                prefixSb.Append(sb[starts[i]]);
            }
            if (bestWord is null) return;
            // TryWordGain checked that every covered token is a single Han character, so
            // consecutive token indices map to consecutive text offsets.
            for (int j = 0; j < bestWord.Length; j++)
                sb[starts[bestStart + j]] = bestWord[j];
        }
    }

    private bool TryWordGain(
        IReadOnlyList<AcousticToken> tokens, int[] starts, StringBuilder sb, HashSet<int> lowSet,
        Func<int, HashSet<char>> candSet, int start, string word, INGramModelState seed,
        string basePrefix, out double gain)
    {
        gain = 0;
        // The word must fit inside the token list when counted one token per character.
        if (start + word.Length > tokens.Count) return false;
        bool touchesLow = false, changes = false;
        Span<char> spanText = stackalloc char[word.Length];
        for (int j = 0; j < word.Length; j++)
        {
            int i = start + j;
            // Each covered token must be a single Han character whose candidate set contains the
            // matching word character.
            if (!IsSingleHan(tokens[i].EmittedPiece) || !candSet(i).Contains(word[j]))
                return false;
            spanText[j] = sb[starts[i]];
            touchesLow |= lowSet.Contains(i);
            changes |= sb[starts[i]] != word[j];
        }
        // The word is rejected if it touches no low-LM position, leaves the text unchanged, or if
        // the current characters already form a lexicon word.
        if (!touchesLow || !changes || lexicon!.Contains(spanText)) return false; // 非改寫／原文已是詞
        // The window runs 3 Han characters past the word, so the LM effect on the characters after
        // it counts toward the gain.
        int end = ExtendHan(tokens, start + word.Length - 1, 3);
        var replCache = new Dictionary<int, char>(word.Length);
        for (int j = 0; j < word.Length; j++) replCache[start + j] = word[j];
        double offScore = ScoreWindow(tokens, starts, sb, start, end, seed, basePrefix, null);
        double onScore = ScoreWindow(tokens, starts, sb, start, end, seed, basePrefix, replCache);
        // Both scores share seed, prefix and window, so the gain isolates the replacement. For
        // example, −12.4 before and −10.1 after gives a gain of 2.3.
        gain = onScore - offScore;
        return true;
    }

    private double ScoreWindow(
        IReadOnlyList<AcousticToken> tokens, int[] starts, StringBuilder sb,
        int first, int end, INGramModelState seed, string basePrefix,
        IReadOnlyDictionary<int, char>? overrides)
    {
        // The sum uses the same terms as the beam step in Rescore, so window scores stay
        // comparable with it and with each other.
        double total = 0;
        var state = seed;
        // The prefix also collects non-Han pieces, so CountSuffixWords sees the same text the
        // beam's b.Text would.
        var prefix = new StringBuilder(basePrefix);
        for (int i = first; i <= end; i++)
        {
            var tok = tokens[i];
            if (!IsSingleHan(tok.EmittedPiece))
            {
                prefix.Append(tok.EmittedPiece);
                continue;
            }
            char ch = overrides is not null && overrides.TryGetValue(i, out var o)
                ? o : sb[starts[i]];
            // A character outside the token's candidates gets AcousticFloor and a tier cost of
            // zero.
            var (ac, tierCost) = ScoreParts(tok, ch);
            var (lm, s2) = model.Score(state, ch.ToString());
            state = s2;
            total += options.AcousticWeight * ac + tierCost + options.LmWeight * lm;
            if (lexicon is not null)
                total += options.WordBonus * lexicon.CountSuffixWords(prefix.ToString(), ch);
            prefix.Append(ch);
        }
        return total;
    }

    /// <summary>把 LM 狀態推進到 <paramref name="firstTok"/> 之前，並回傳該處之前的文字。</summary>
    private (INGramModelState State, string Prefix) SeedAt(
        IReadOnlyList<AcousticToken> tokens, int[] starts, StringBuilder sb, int firstTok)
    {
        // The LM state is rebuilt from sentence start on each call, feeding only the Han
        // characters before firstTok from the current sb.
        var state = model.BeginSentence();
        for (int i = 0; i < firstTok; i++)
        {
            if (IsSingleHan(tokens[i].EmittedPiece))
            {
                var (_, next) = model.Score(state, sb[starts[i]].ToString());
                state = next;
            }
        }
        return (state, sb.ToString(0, starts[firstTok]));
    }

    /// <summary>從 <paramref name="last"/> 往後延伸，至多多涵蓋 <paramref name="count"/> 個漢字。</summary>
    private static int ExtendHan(IReadOnlyList<AcousticToken> tokens, int last, int count)
    {
        // Non-Han tokens passed along the way are included in the end index. For example, last = 5
        // with tokens 6 Han, 7 non-Han, 8 and 9 Han gives end 9. If last is the final token, end
        // stays last.
        int end = last;
        for (int seen = 0, i = last + 1; i < tokens.Count && seen < count; i++)
        {
            end = i;
            if (IsSingleHan(tokens[i].EmittedPiece)) seen++;
        }
        return end;
    }

    /// <summary>從 <paramref name="first"/> 往前回退至多 <paramref name="count"/> 個連續漢字。</summary>
    private static int BackHan(IReadOnlyList<AcousticToken> tokens, int first, int count)
    {
        int start = first;
        // The walk stops at the first non-Han token or after count steps. For example, first = 10,
        // count 3 and token 8 non-Han gives 9.
        for (int i = first - 1; i >= 0 && count > 0; i--, count--)
        {
            if (!IsSingleHan(tokens[i].EmittedPiece)) break;
            start = i;
        }
        return start;
    }

    private (double Ac, double TierCost) ScoreParts(AcousticToken tok, char ch)
    {
        // The candidate list is rebuilt on every call, and the first entry with a matching
        // character is used.
        foreach (var (c, ac, tierCost) in CandidatesFor(tok))
        {
            if (c[0] == ch) return (ac, tierCost);
        }
        return (options.AcousticFloor, 0.0);
    }

    /// <summary>
    /// 位置 <paramref name="tok"/> 的 top‑K 聲學候選，加上同音分層候選，
    /// 經 <see cref="PoolAcoustics"/> 處理後的 (漢字, 聲學對數機率, 分層罰則)。
    /// </summary>
    private List<(string Ch, double Ac, double TierCost)> CandidatesFor(AcousticToken tok)
    {
        // Only the emitted piece's first character is used. Callers pass single-Han tokens here.
        char emitted = tok.EmittedPiece[0];
        var acoustic = new Dictionary<char, double>();
        foreach (var c in tok.TopK)
        {
            // TryAdd keeps the first log-probability if TopK lists a character twice; non-Han
            // pieces are ignored.
            if (IsSingleHan(c.Piece)) acoustic.TryAdd(c.Piece[0], c.LogProb);
        }

        if (stopChars.Contains(emitted))
        {
            // If the stop character is absent from TopK, its acoustic score is 0.0 rather than
            // AcousticFloor.
            double ac = acoustic.TryGetValue(emitted, out var v) ? v : 0.0;
            return new() { (emitted.ToString(), ac, options.KeepBonus) };
        }

        // The emitted character gets KeepBonus. Because the tiers below use TryAdd, a character
        // keeps the first cost assigned to it.
        var cost = new Dictionary<char, double> { [emitted] = options.KeepBonus };
        var fuzzy = new List<char>();
        foreach (var (ch, tier) in pinyin.Candidates(emitted))
        {
            switch (tier)
            {
                case PinyinTier.Exact:
                    cost.TryAdd(ch, 0.0);
                    break;
                case PinyinTier.ToneDiff:
                    cost.TryAdd(ch, options.ToneDiffPenalty);
                    break;
                case PinyinTier.Fuzzy:
                    fuzzy.Add(ch);
                    break;
            }
        }

        // Only the FuzzyCap fuzzy characters with the highest sentence-start unigram scores are
        // kept.
        if (fuzzy.Count > options.FuzzyCap)
        {
            fuzzy.Sort((x, y) => Unigram(y).CompareTo(Unigram(x)));
            fuzzy.RemoveRange(options.FuzzyCap, fuzzy.Count - options.FuzzyCap);
        }

        foreach (var ch in fuzzy)
            cost.TryAdd(ch, options.FuzzyPenalty);

        var result = new List<(string, double, double)>();
        // Top-K characters with no pinyin tier get a tier cost of 0, and tier characters missing
        // from TopK get AcousticFloor.
        var all = new HashSet<char>(acoustic.Keys);
        all.UnionWith(cost.Keys);
        foreach (var ch in all)
        {
            double ac = acoustic.TryGetValue(ch, out var v) ? v : options.AcousticFloor;
            double tc = cost.TryGetValue(ch, out var c) ? c : 0.0;
            result.Add((ch.ToString(), ac, tc));
        }

        PoolAcoustics(result);
        return result;
    }

    /// <summary>
    /// 同音池化：同一帶調拼音（或同一模糊音鍵）的候選，其聲學分數依
    /// <c>ExactPoolStrength</c>／<c>FuzzyPoolStrength</c> 向池中最高者靠攏，只升不降。
    /// </summary>
    private void PoolAcoustics(List<(string Ch, double Ac, double TierCost)> cands)
    {
        // If both strengths are zero or negative, pooling is skipped.
        if (options.ExactPoolStrength <= 0 && options.FuzzyPoolStrength <= 0) return;
        var exactMax = new Dictionary<string, double>();
        var fuzzyMax = new Dictionary<string, double>();
        var keys = new (string? Exact, string? Fuzzy)[cands.Count];
        for (int ci = 0; ci < cands.Count; ci++)
        {
            char ch = cands[ci].Ch[0];
            string? py = pinyin.PinyinOf(ch);
            string? fk = pinyin.FuzzyKeyOf(ch);
            keys[ci] = (py, fk);
            double ac = cands[ci].Ac;
            // The first pass records the best acoustic score per tone3 pinyin and per fuzzy key.
            // Characters without pinyin take no part in pooling.
            if (py is not null && (!exactMax.TryGetValue(py, out var e) || ac > e)) exactMax[py] = ac;
            if (fk is not null && (!fuzzyMax.TryGetValue(fk, out var f) || ac > f)) fuzzyMax[fk] = ac;
        }
        for (int ci = 0; ci < cands.Count; ci++)
        {
            var (ch, ac, tc) = cands[ci];
            var (py, fk) = keys[ci];
            double pooled = ac;
            if (py is not null && options.ExactPoolStrength > 0)
            {
                // For example, with ac −6, a pool max of −1 and strength 0.5, the anchor is −6 + 5
                // × 0.5 = −3.5. An anchor is used only if it raises the score.
                double anchor = ac + (exactMax[py] - ac) * options.ExactPoolStrength;
                if (anchor > pooled) pooled = anchor;
            }
            if (fk is not null && options.FuzzyPoolStrength > 0)
            {
                double anchor = ac + (fuzzyMax[fk] - ac) * options.FuzzyPoolStrength;
                if (anchor > pooled) pooled = anchor;
            }
            if (pooled != ac) cands[ci] = (ch, pooled, tc);
        }
    }

    private double Unigram(char ch)
    {
        if (unigramCache.TryGetValue(ch, out double v)) return v;
        // Item1 is the LM score of ch directly after sentence start.
        v = model.Score(model.BeginSentence(), ch.ToString()).Item1;
        unigramCache[ch] = v;
        return v;
    }

    /// <summary>
    /// Only a piece that is exactly one character in the CJK Unified Ideographs block U+4E00–U+9FFF
    /// counts as Han; anything else is passed through as text.
    /// </summary>
    private static bool IsSingleHan(string s) => s.Length == 1 && s[0] is >= '\u4e00' and <= '\u9fff';

    /// <summary>
    /// Text includes non-Han pieces, and Score is the running sum of the weighted terms.
    /// </summary>
    private sealed record Beam(INGramModelState State, string Text, double Score);
}

/// <summary>
/// 字→帶調拼音對照表，依同音關係提供分層候選：
/// Exact（同音同調）、ToneDiff（同音不同調）、Fuzzy（模糊音）。
/// </summary>
internal sealed class PinyinTiers
{
    /// <summary>
    /// Maps each character to its tone3 pinyin string, with the tone as trailing digits.
    /// </summary>
    private readonly Dictionary<char, string> charToPinyin = new();
    /// <summary>
    /// byTone3 groups characters by full tone3 pinyin, byNormal by pinyin with the tone stripped,
    /// and byFuzzy by the FuzzyOf key.
    /// </summary>
    private readonly Dictionary<string, List<char>> byTone3 = new();
    private readonly Dictionary<string, List<char>> byNormal = new();
    private readonly Dictionary<string, List<char>> byFuzzy = new();

    public PinyinTiers(string pinyinCharsJsonPath)
    {
        using var doc = JsonDocument.Parse(File.ReadAllText(pinyinCharsJsonPath));
        foreach (var entry in doc.RootElement.EnumerateObject())
        {
            string key = entry.Name;
            // JSON keys that are not one character, and empty pinyin values, are skipped.
            if (key.Length != 1) continue;
            char ch = key[0];
            string? tone3 = entry.Value.GetString();
            if (string.IsNullOrEmpty(tone3)) continue;
            charToPinyin[ch] = tone3;
            string normal = NormalOf(tone3);
            string fuzzy = FuzzyOf(normal);
            AddTo(byTone3, tone3, ch);
            AddTo(byNormal, normal, ch);
            AddTo(byFuzzy, fuzzy, ch);
        }
    }

    public string? PinyinOf(char ch) => charToPinyin.TryGetValue(ch, out var p) ? p : null;

    public string? FuzzyKeyOf(char ch) =>
        charToPinyin.TryGetValue(ch, out var p) ? FuzzyOf(NormalOf(p)) : null;

    public IEnumerable<(char Char, PinyinTier Tier)> Candidates(char ch)
    {
        // Characters with no pinyin yield no candidates.
        if (!charToPinyin.TryGetValue(ch, out string? tone3)) yield break;
        string normal = NormalOf(tone3);
        string fuzzy = FuzzyOf(normal);
        // seed with ch so the character itself is never yielded. Since byNormal and byFuzzy
        // contain the byTone3 characters, each character comes out once, in its closest tier, in
        // the order Exact, ToneDiff, Fuzzy.
        var seen = new HashSet<char> { ch };
        if (byTone3.TryGetValue(tone3, out var exact))
            foreach (var c in exact)
                if (seen.Add(c)) yield return (c, PinyinTier.Exact);
        if (byNormal.TryGetValue(normal, out var same))
            foreach (var c in same)
                if (seen.Add(c)) yield return (c, PinyinTier.ToneDiff);
        if (byFuzzy.TryGetValue(fuzzy, out var fz))
            foreach (var c in fz)
                if (seen.Add(c)) yield return (c, PinyinTier.Fuzzy);
    }

    private static string NormalOf(string tone3)
    {
        // Trailing digits are stripped, so "zhong1" becomes "zhong".
        int i = tone3.Length;
        while (i > 0 && char.IsDigit(tone3[i - 1])) i--;
        return tone3[..i];
    }

    private static string FuzzyOf(string normal)
    {
        // ü becomes v, zh/ch/sh merge into z/c/s, initial n becomes l, and final ng becomes n. For
        // example, "zhang" becomes "zang" and then "zan".
        var key = normal.Replace("ü", "v");
        if (key.StartsWith("zh")) key = "z" + key[2..];
        else if (key.StartsWith("ch")) key = "c" + key[2..];
        else if (key.StartsWith("sh")) key = "s" + key[2..];
        if (key.StartsWith('n')) key = "l" + key[1..];
        if (key.EndsWith("ng")) key = key[..^2] + "n";
        return key;
    }

    private static void AddTo(Dictionary<string, List<char>> map, string key, char ch)
    {
        // Lists are created on first use and keep insertion order, which sets the candidate order.
        if (!map.TryGetValue(key, out var l))
        {
            l = new List<char>();
            map[key] = l;
        }
        l.Add(ch);
    }
}

/// <summary>
/// 詞典：每行一詞（忽略空白、長度小於 2 與以 # 開頭的行），
/// 以 Ordinal 比較存放，並依首字建立索引；查詢透過 AlternateLookup 以 span 進行。
/// </summary>
internal sealed class WordLexicon
{
    private readonly Dictionary<char, List<string>> byFirstChar;
    private readonly HashSet<string> words;
    private readonly HashSet<string>.AlternateLookup<ReadOnlySpan<char>> lookup;

    public int MaxWordLength { get; }
    public int Count => words.Count;

    public WordLexicon(string path)
    {
        // Words are compared ordinally, so lookups match exact code units.
        words = new HashSet<string>(StringComparer.Ordinal);
        byFirstChar = new Dictionary<char, List<string>>();
        int max = 0;
        foreach (var raw in File.ReadLines(path))
        {
            string w = raw.Trim();
            // Single-character words are never stored, which is why CountSuffixWords starts at
            // length 2.
            if (w.Length < 2 || w.StartsWith('#')) continue;
            // A duplicate line is indexed only once by its first character.
            if (words.Add(w))
            {
                if (!byFirstChar.TryGetValue(w[0], out var list))
                {
                    list = new List<string>();
                    byFirstChar[w[0]] = list;
                }
                list.Add(w);
            }
            max = Math.Max(max, w.Length);
        }
        MaxWordLength = max;
        // The span-based lookup lets Contains and CountSuffixWords test slices without building
        // strings.
        lookup = words.GetAlternateLookup<ReadOnlySpan<char>>();
    }

    public bool Contains(ReadOnlySpan<char> word) => lookup.Contains(word);

    /// <summary>
    /// An unknown first character yields an empty list instead of null.
    /// </summary>
    public IReadOnlyList<string> WordsStartingWith(char first) =>
        byFirstChar.TryGetValue(first, out var list) ? list : Array.Empty<string>();

    /// <summary>How many lexicon words end with <paramref name="ch"/> appended to <paramref name="prefix"/>.</summary>
    public int CountSuffixWords(string prefix, char ch)
    {
        int count = 0;
        // The buffer is at least 2 long, so the first copy fits even when the lexicon is empty.
        Span<char> buf = stackalloc char[Math.Max(MaxWordLength, 2)];
        // For prefix "ABC" and ch 'D', it tests "CD", "BCD" and "ABCD" in turn, stopping at
        // MaxWordLength or when the prefix runs out.
        for (int len = 2; len <= MaxWordLength && len - 1 <= prefix.Length; len++)
        {
            prefix.AsSpan(prefix.Length - (len - 1)).CopyTo(buf);
            buf[len - 1] = ch;
            if (lookup.Contains(buf[..len])) count++;
        }
        return count;
    }
}
