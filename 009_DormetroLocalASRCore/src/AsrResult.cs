using System;
using System.Collections.Generic;

namespace Dormetro.LocalASR.Core
{
    /// <summary>
    /// One recognition result from an <see cref="IAsrEngine"/>: the text, its span within the
    /// stream, whether it is final, the time spent recognizing it, the length of audio it covers,
    /// and, where the engine provides them, the acoustic alternatives per token.
    /// </summary>
    public sealed record AsrResult(
        string Text,
        TimeSpan Start,
        TimeSpan End,
        bool IsFinal,
        TimeSpan ProcessingTime,
        TimeSpan AudioLength,
        IReadOnlyList<AcousticToken>? Acoustics = null);

    /// <summary>An emitted token piece with its top-K acoustic alternatives.</summary>
    public sealed record AcousticToken(string EmittedPiece, IReadOnlyList<AcousticChar> TopK);

    /// <summary>One acoustic alternative: a piece and its log10 probability.</summary>
    public readonly record struct AcousticChar(string Piece, double LogProb);
}
