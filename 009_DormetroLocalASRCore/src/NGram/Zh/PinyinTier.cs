namespace Dormetro.LocalASR.Core.NGram.Zh
{
    /// <summary>
    /// Which pinyin tier produced a prediction.
    /// </summary>
    internal enum PinyinTier
    {
        /// <summary>Exact-pinyin tier.</summary>
        Exact,

        /// <summary>Tone-fold tier: matched only under a different tone.</summary>
        ToneDiff,

        /// <summary>Fuzzy tier.</summary>
        Fuzzy,
    }
}
