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
        (double Ll, INGramModelState State) Score(INGramModelState state, string token);
    }
}
