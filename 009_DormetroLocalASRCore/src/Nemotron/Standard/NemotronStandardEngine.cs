using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.ML.OnnxRuntime;

namespace Dormetro.LocalASR.Core.Nemotron.Standard;

/// <summary>
/// Nemotron speech-recognition engine built on an ONNX encoder and an ONNX
/// decoder-joint network, producing <see cref="AsrResult"/> values through
/// <see cref="IAsrEngine"/>.
/// </summary>
/// <remarks>
/// <para>Pipeline: chunk pump → mel features → FastConformer encoder (with a
/// cache-warm prefix of pre-encode frames) → RNN-T greedy decode (10 symbols
/// per frame cap).</para>
/// <list type="bullet">
///   <item>Partials — every chunk that commits new tokens yields
///         <c>isFinal=false</c>.</item>
///   <item>Silence endpointing — at an endpoint the frames before it are decoded
///         into the current phrase, leading punctuation of the tail joins it and
///         the phrase is finalized; the remaining tail starts the next phrase.</item>
///   <item>A phrase whose tail was only punctuation is held as a pending final so
///         that punctuation arriving with the next chunk can still join it.</item>
/// </list>
/// </remarks>
internal sealed class NemotronStandardEngine : IAsrEngine, IDisposable
{
    /// <summary>
    /// Raised with <c>true</c> right before a chunk's encoder and endpointer work
    /// starts and with <c>false</c> once it finishes.
    /// </summary>
    public event Action<bool>? RecognizeBusyChanged;

    private const int SampleRate = 16000;
    private const int MaxSymbolsPerStep = 10;

    private const int AcousticTopK = 8;

    private const int WinLength = 400; // 25 ms @ 16 kHz

    private readonly InferenceSession encoderSession;
    private readonly InferenceSession decoderJointSession;
    private readonly Vocab vocab;
    private readonly MelFeatureExtractor melExtractor;
    private readonly NemotronStandardConfig config;
    private readonly int languageSlot;
    private readonly int chunkSamples; // ChunkMelFrames * HopLength

    public NemotronStandardEngine(string modelDirectory, NemotronEngineOptions? options = null)
    {
        NemotronEngineOptions o = options ?? new();
        config = NemotronStandardConfig.Load(Path.Combine(modelDirectory, "config.json"));
        languageSlot = config.ResolvePromptIndex(o.Language);
        chunkSamples = config.ChunkMelFrames * config.HopLength;

        // The decoder-joint runs on a single intra-op thread; the encoder uses
        // the runtime default unless a thread count is configured.
        SessionOptions decoderOptions = new()
        {
            IntraOpNumThreads = 1,
        };
        // Session options are only needed while the sessions are created, so both are disposed
        // right after.
        using (decoderOptions)
        {
            using SessionOptions encoderOptions = new();
            if (o.EncoderThreads is { } et)
            {
                encoderOptions.IntraOpNumThreads = et;
            }
            encoderSession = new InferenceSession(Path.Combine(modelDirectory, "encoder.onnx"), encoderOptions);
            decoderJointSession = new InferenceSession(Path.Combine(modelDirectory, "decoder_joint.onnx"), decoderOptions);
        }
        vocab = new Vocab(Path.Combine(modelDirectory, "vocab.json"));
        melExtractor = new MelFeatureExtractor();
    }

    /// <summary>Consumes PCM16 mono 16 kHz audio and yields recognition results.</summary>
    public async IAsyncEnumerable<AsrResult> TranscribeAsync(
        IAsyncEnumerable<ReadOnlyMemory<byte>> audioStream,
        [EnumeratorCancellation] CancellationToken ct = default)
    {
        NemotronStandardFastConformerEncoder encoder = new(encoderSession, config);
        NemotronStandardRnntDecoder decoder = new(
            decoderJointSession,
            config.BlankTokenId,
            config.DecoderLstmLayers,
            config.DecoderLstmDim,
            config.EncoderHidden,
            MaxSymbolsPerStep,
            AcousticTopK);

        int melDim = config.NumMelBins;
        int hop = config.HopLength;
        int chunkMelFrames = config.ChunkMelFrames;
        int preEncode = config.PreEncodeCache;
        float[] padMel = new float[melDim];       // silent mel for the cache-warm prefix
        List<float> buffer = new();               // PCM16 mono samples as floats
        int audioProcessed = 0, chunkIndex = 0;
        List<int> recent = new();                 // tokens committed this phrase
        List<NemotronStandardRnntDecoder.TokenCandidate[]> tentativeAcoustics = new();
        SilenceEndpointer endpointer = new();
        long phraseStart = 0;
        TimeSpan phraseInference = TimeSpan.Zero;
        // A phrase whose endpoint tail held only punctuation is kept here until
        // the next chunk, so further leading punctuation can still join it.
        List<int>? pendingFinalTokens = null;
        List<NemotronStandardRnntDecoder.TokenCandidate[]>? pendingFinalAcoustics = null;
        long pendingFinalStart = 0;
        int pendingFinalChunkIndex = 0;
        TimeSpan pendingFinalInference = TimeSpan.Zero;

        await foreach (ReadOnlyMemory<byte> chunk in AudioFormat.WholeSamples(audioStream).ConfigureAwait(false))
        {
            ct.ThrowIfCancellationRequested();
            AppendPcm(chunk.Span, buffer);
            // Until one analysis window of samples exists, the feature extractor has no frame to
            // return.
            if (buffer.Count < WinLength)
            {
                continue; // not enough audio for a single mel frame yet
            }

            float[][] mel = melExtractor.Compute(CollectionsMarshal.AsSpan(buffer));
            // The mel frames are recomputed over the whole buffer on every pass, so the first
            // unprocessed frame is found from the processed sample count. This only stays aligned
            // while audioProcessed is counted from the start of the buffer.
            int melPos = audioProcessed / hop;
            while (mel.Length - melPos >= chunkMelFrames)
            {
                // Cache-warm prefix = the preceding `preEncode` mel frames
                // (silence on the very first chunk).
                float[][] frames = new float[preEncode + chunkMelFrames][];
                for (int p = 0; p < preEncode; p++)
                {
                    int src = melPos - preEncode + p;
                    // On the first chunk there is no earlier audio, so silent frames warm the
                    // encoder cache instead of whatever sits before melPos.
                    frames[p] = chunkIndex > 0 && src >= 0 ? mel[src] : padMel;
                }
                for (int c = 0; c < chunkMelFrames; c++)
                {
                    frames[preEncode + c] = mel[melPos + c];
                }

                float[][] allEncoded;
                int endpointIndex;
                {
                    long chunkStart = audioProcessed;
                    // The busy flag is cleared in finally, so listeners never stay stuck at true
                    // when the encoder throws.
                    RecognizeBusyChanged?.Invoke(true);
                    Stopwatch inference = Stopwatch.StartNew();
                    try
                    {
                        allEncoded = encoder.Forward(frames, languageSlot);
                        // The endpointer reads the raw samples for this chunk starting at
                        // chunkStart. The samples are taken before audioProcessed advances.
                        endpointIndex = endpointer.ProcessChunk(buffer, (int)chunkStart, chunkMelFrames, hop);
                    }
                    finally
                    {
                        inference.Stop();
                        RecognizeBusyChanged?.Invoke(false);
                    }
                    phraseInference += inference.Elapsed;
                }
                chunkIndex++;
                audioProcessed += chunkSamples;

                // The endpointer reports its position in mel frames, while the encoder output is
                // subsampled, so it is scaled by the encoded-to-mel ratio. For example, with 56
                // mel frames encoding to 7 frames, an endpoint at mel frame 24 decodes 24 * 7 / 56
                // = 3 frames into the current phrase. A negative index means no endpoint, and the
                // whole chunk is decoded.
                int decodeFrames = endpointIndex >= 0
                    ? Math.Clamp(endpointIndex * allEncoded.Length / chunkMelFrames, 0, allEncoded.Length)
                    : allEncoded.Length;
                // This count is taken before decoding; only tokens added past it trigger a
                // partial.
                int priorTokenCount = recent.Count;
                decoder.DecodeFrames(allEncoded[..decodeFrames], recent, tentativeAcoustics);

                // Leading punctuation of this chunk still belongs to the pending
                // final; after that the pending final is emitted.
                if (pendingFinalTokens != null && pendingFinalAcoustics != null)
                {
                    // This block runs after this chunk's frames were decoded into recent, so its
                    // leading tokens are the earliest audio after the endpoint. Punctuation there
                    // is moved out of the new phrase into the held final.
                    int punctuationStart = 0;
                    while (punctuationStart < recent.Count &&
                        IsPunctuationPiece(vocab.PieceOf(recent[punctuationStart])))
                    {
                        pendingFinalTokens.Add(recent[punctuationStart]);
                        pendingFinalAcoustics.Add(tentativeAcoustics[punctuationStart]);
                        punctuationStart++;
                    }
                    if (punctuationStart > 0)
                    {
                        // The same count is removed from both lists so each token stays paired
                        // with its candidates, which BuildAcoustics relies on.
                        recent.RemoveRange(0, punctuationStart);
                        tentativeAcoustics.RemoveRange(0, punctuationStart);
                    }
                    yield return BuildResult(
                        pendingFinalTokens, pendingFinalAcoustics,
                        pendingFinalStart, pendingFinalChunkIndex, pendingFinalInference,
                        isFinal: true);
                    pendingFinalTokens = null;
                    pendingFinalAcoustics = null;
                }

                // Partial burst committed something → tell the host.
                if (recent.Count > priorTokenCount)
                {
                    if (priorTokenCount == 0)
                    {
                        // chunkIndex has already been incremented, so chunkIndex - 1 is the chunk
                        // that produced the phrase's first token.
                        phraseStart = (long)(chunkIndex - 1) * chunkSamples;
                    }
                    yield return BuildResult(
                        recent, tentativeAcoustics,
                        phraseStart, chunkIndex, phraseInference, isFinal: false);
                }

                if (endpointIndex >= 0)
                {
                    List<int> tailTokens = new();
                    List<NemotronStandardRnntDecoder.TokenCandidate[]> tailAcoustics = new();
                    // The frames after the endpoint are decoded separately, with the same decoder
                    // state, so they can be split between the old phrase and the new one.
                    decoder.DecodeFrames(allEncoded[decodeFrames..], tailTokens, tailAcoustics);

                    // Leading punctuation after the endpoint closes the current phrase.
                    int tailStart = 0;
                    // With an empty phrase there is nothing for the punctuation to close, so it
                    // stays in the tail and starts the next phrase.
                    if (recent.Count > 0)
                    {
                        while (tailStart < tailTokens.Count &&
                            IsPunctuationPiece(vocab.PieceOf(tailTokens[tailStart])))
                        {
                            recent.Add(tailTokens[tailStart]);
                            tentativeAcoustics.Add(tailAcoustics[tailStart]);
                            tailStart++;
                        }
                    }
                    if (recent.Count > 0)
                    {
                        // If real tokens follow the punctuation, the phrase is complete and is
                        // emitted now. If the tail held only punctuation, the phrase is held,
                        // because more punctuation may arrive with the next chunk.
                        if (tailTokens.Count > tailStart)
                        {
                            yield return BuildResult(
                                recent, tentativeAcoustics,
                                phraseStart, chunkIndex, phraseInference, isFinal: true);
                        }
                        else
                        {
                            // Copies are required because recent and tentativeAcoustics are
                            // cleared and reused for the next phrase just below.
                            pendingFinalTokens = new List<int>(recent);
                            pendingFinalAcoustics = new List<NemotronStandardRnntDecoder.TokenCandidate[]>(tentativeAcoustics);
                            pendingFinalStart = phraseStart;
                            pendingFinalChunkIndex = chunkIndex;
                            pendingFinalInference = phraseInference;
                        }
                    }

                    // The rest of the tail starts the next phrase.
                    recent.Clear();
                    tentativeAcoustics.Clear();
                    endpointer.Reset();
                    // The next phrase's compute time starts at zero. This chunk's encoder time
                    // stays with the phrase that was just closed.
                    phraseInference = TimeSpan.Zero;
                    for (int t = tailStart; t < tailTokens.Count; t++)
                    {
                        recent.Add(tailTokens[t]);
                        tentativeAcoustics.Add(tailAcoustics[t]);
                    }
                    if (recent.Count > 0)
                    {
                        phraseStart = (long)(chunkIndex - 1) * chunkSamples;
                        yield return BuildResult(
                            recent, tentativeAcoustics,
                            phraseStart, chunkIndex, phraseInference, isFinal: false);
                    }
                }
                // This advances by exactly one chunk of mel frames. The next iteration's prefix is
                // taken from the frames just processed.
                melPos += chunkMelFrames;
            }
            // Trimming happens only after every full chunk in the buffer has been consumed,
            // because melPos and audioProcessed are both tied to the buffer start.
            TrimBuffer(buffer, ref audioProcessed, hop, preEncode, chunkMelFrames);
        }

        // Stream end → flush the pending final, then the open phrase.
        if (pendingFinalTokens != null && pendingFinalAcoustics != null)
        {
            yield return BuildResult(
                pendingFinalTokens, pendingFinalAcoustics,
                pendingFinalStart, pendingFinalChunkIndex, pendingFinalInference,
                isFinal: true);
        }
        if (recent.Count > 0)
        {
            yield return BuildResult(recent, tentativeAcoustics, phraseStart, chunkIndex, phraseInference, isFinal: true);
        }
    }

    private static void AppendPcm(ReadOnlySpan<byte> pcm, List<float> buffer)
    {
        // Samples are little-endian 16-bit. Chunks come in whole samples: AudioFormat.WholeSamples
        // carries an odd trailing byte over to the next chunk.
        for (int i = 0; i + 1 < pcm.Length; i += 2)
        {
            short sample = (short)(pcm[i] | (pcm[i + 1] << 8));
            // Dividing by 32768 maps the full short range to [-1, 1).
            buffer.Add(sample / 32768f);
        }
    }

    /// <summary>
    /// Keeps the working buffer bounded: once it holds more than twice
    /// <c>(preEncode + chunk)*hop + win</c> samples it is trimmed back towards
    /// that window, never past <c>audioProcessed</c>, which shifts by the same
    /// sample count.
    /// </summary>
    private static void TrimBuffer(List<float> buffer, ref int audioProcessed, int hop, int preEncode, int chunkMelFrames)
    {
        // The window is the cache-warm prefix plus one chunk in samples, plus one analysis window
        // so the first kept frame is complete.
        int windowSamples = (preEncode + chunkMelFrames) * hop + WinLength;
        if (buffer.Count > windowSamples * 2)
        {
            // Trimming is capped at audioProcessed so samples not yet turned into chunks are never
            // dropped. audioProcessed shifts down by the same amount so melPos keeps pointing at
            // the same audio.
            int trim = Math.Min(buffer.Count - windowSamples, audioProcessed);
            if (trim > 0)
            {
                buffer.RemoveRange(0, trim);
                audioProcessed -= trim;
            }
        }
    }

    private static bool IsPunctuationPiece(string piece)
    {
        string trimmed = piece.Trim();
        // Empty or whitespace-only pieces do not count as punctuation, so they never join a
        // pending final.
        if (trimmed.Length == 0)
        {
            return false;
        }
        foreach (char ch in trimmed)
        {
            if (!char.IsPunctuation(ch))
            {
                return false;
            }
        }
        return true;
    }

    private AsrResult BuildResult(
        List<int> tokens, List<NemotronStandardRnntDecoder.TokenCandidate[]> candidates,
        long startSamples, int processedChunks, TimeSpan inference, bool isFinal)
    {
        string text = vocab.Decode(tokens);
        TimeSpan start = TimeSpan.FromSeconds((double)startSamples / SampleRate);
        // end = the audio of all chunks processed so far.
        TimeSpan end = TimeSpan.FromSeconds((double)processedChunks * chunkSamples / SampleRate);
        return new AsrResult(
            text,
            start,
            end,
            isFinal,
            ProcessingTime: inference,
            AudioLength: end - start,
            Acoustics: isFinal ? BuildAcoustics(tokens, candidates) : null);
    }

    /// <summary>Alternatives per token; <c>null</c> when tokens and candidates don't line up.</summary>
    private List<AcousticToken>? BuildAcoustics(List<int> tokens, List<NemotronStandardRnntDecoder.TokenCandidate[]> candidates)
    {
        // If tokens and candidates have drifted apart, alternatives are omitted rather than
        // misattributed.
        if (candidates.Count != tokens.Count)
        {
            return null;
        }
        List<AcousticToken> acoustics = new(tokens.Count);
        for (int i = 0; i < tokens.Count; i++)
        {
            NemotronStandardRnntDecoder.TokenCandidate[] steps = candidates[i];
            AcousticChar[] alternatives = new AcousticChar[steps.Length];
            for (int j = 0; j < steps.Length; j++)
            {
                alternatives[j] = new AcousticChar(vocab.PieceOf(steps[j].TokenId), steps[j].LogProb);
            }
            acoustics.Add(new AcousticToken(vocab.PieceOf(tokens[i]), alternatives));
        }
        return acoustics;
    }

    public void Dispose()
    {
        encoderSession.Dispose();
        decoderJointSession.Dispose();
    }
}
