using System;
using System.Collections.Generic;
using System.Threading;

namespace Dormetro.LocalASR.Core
{
    /// <summary>
    /// The seam between the streaming ASR runtime and a concrete backend. Streaming in,
    /// results + telemetry out.
    /// </summary>
    public interface IAsrEngine : IDisposable
    {
        /// <summary>
        /// Consumes raw PCM chunks (16 kHz / mono / 16-bit LE) and yields
        /// <see cref="AsrResult"/>s as they are produced. Natural backpressure: the producer pauses
        /// when the consumer is busy inferring.
        /// </summary>
        /// <param name="audioStream">Raw PCM chunk stream to feed the recognizer.</param>
        /// <param name="ct">Cancellation token propagated through the audio read loop.</param>
        IAsyncEnumerable<AsrResult> TranscribeAsync(
            IAsyncEnumerable<ReadOnlyMemory<byte>> audioStream,
            CancellationToken ct = default);

        /// <summary>
        /// Raised when the backend's internal recognize/process path transitions
        /// between busy and idle. <c>true</c> = busy (about to process a chunk or segment);
        /// <c>false</c> = done.
        /// </summary>
        event Action<bool>? RecognizeBusyChanged;
    }
}
