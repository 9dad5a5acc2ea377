namespace Dormetro.LocalASR.Core.NGram
{
    /// <summary>
    /// N-gram language model. Every query about one hypothesis is threaded through an
    /// <see cref="INGramModelState"/> value.
    /// </summary>
    internal interface INGramModel
    {
        /// <summary>
        /// The initial state of a new hypothesis.
        /// </summary>
        INGramModelState BeginSentence();

        /// <summary>
        /// The log-probability of <paramref name="token"/> observed from <paramref name="state"/>,
        /// along with the next state.
        /// </summary>
        (double LogProb, INGramModelState NextState) Score(INGramModelState state, string token);
    }
}

namespace Dormetro.LocalASR.Core.NGram
{
    /// <summary>
    /// Opaque per-hypothesis state of an <see cref="INGramModel"/>; each model defines its own.
    /// </summary>
    internal interface INGramModelState
    {
    }
}
