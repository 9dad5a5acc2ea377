using Microsoft.ML.OnnxRuntime;
using Microsoft.ML.OnnxRuntime.Tensors;

namespace Dormetro.LocalASR.Core.Nemotron.Standard;

/// <summary>
/// Greedy RNN-T decoder for the NeMo Nemotron Speech Streaming model.
/// The decoder state is held as two LSTM state tensors of shape [lstmLayers, 1, lstmDim].
/// </summary>
internal sealed class NemotronStandardRnntDecoder
{
    /// <summary>
    /// One top-K entry: a candidate emitted token and its log-probability
    /// under the decoder's softmax on the encoder frame that produced it.
    /// </summary>
    internal readonly record struct TokenCandidate(int TokenId, double LogProb);

    private readonly InferenceSession session;
    private readonly int blankId;
    private readonly int lstmLayers;
    private readonly int lstmDim;
    private readonly int encoderDim;
    private readonly int maxSymbolsPerStep;
    private readonly int topK;

    // RNN-T decoder LSTM state — shape [lstmLayers, 1, lstmDim]
    private float[] state1;
    private float[] state2;
    private float[] nextState1;
    private float[] nextState2;
    private int lastToken;
    private float[] logitsBuffer = [];
    private const double Ln10 = 2.302585092994046;

    internal NemotronStandardRnntDecoder(
        InferenceSession session,
        int blankId,
        int lstmLayers,
        int lstmDim,
        int encoderDim,
        int maxSymbolsPerStep,
        int topK = 8)
    {
        this.session = session;
        this.blankId = blankId;
        this.lstmLayers = lstmLayers;
        this.lstmDim = lstmDim;
        this.encoderDim = encoderDim;
        this.maxSymbolsPerStep = maxSymbolsPerStep;
        this.topK = topK;

        state1 = new float[lstmLayers * lstmDim];
        state2 = new float[lstmLayers * lstmDim];
        nextState1 = new float[lstmLayers * lstmDim];
        nextState2 = new float[lstmLayers * lstmDim];
        // Blank doubles as the start-of-sequence token fed to the prediction network on the first
        // step.
        lastToken = blankId;
    }

    /// <summary>
    /// Decode encoder frames greedily. Each frame can emit zero or more tokens
    /// (up to <see cref="maxSymbolsPerStep"/>) until the joint network predicts blank.
    /// For each emitted token we also keep an N-best alternative list:
    /// <paramref name="candidates"/>[i] is the K tokens with highest softmax
    /// probabilities on the same joint output the chosen token came from,
    /// sorted descending (best first). The length of that array equals
    /// min(topK, vocab size). Pass null to skip the per-token top-K scan.
    /// </summary>
    internal void DecodeFrames(
        float[][] encoderFrames,
        List<int> emitted,
        List<TokenCandidate[]>? candidates = null)
    {
        foreach (var frame in encoderFrames)
        {
            // The cap stops a joint output that never predicts blank from looping forever. Once it
            // is reached, decoding moves on to the next frame even without a blank.
            for (var symbolsThisFrame = 0; symbolsThisFrame < maxSymbolsPerStep; symbolsThisFrame++)
            {
                RunStep(frame);
                var nextToken = ArgMax(logitsBuffer);
                // On blank, neither the state nor lastToken advances. The prediction network's
                // state changes only when a real token is emitted, and the next frame is scored
                // from the same state.
                if (nextToken == blankId)
                    break;  // done with this frame

                emitted.Add(nextToken);
                candidates?.Add(TopKFrom(logitsBuffer));
                // The candidates list stays index-aligned with emitted because both grow only
                // here.
                lastToken = nextToken;
                // Swap current and next state buffers so the next step reads fresh
                // state computed by the joint network.
                (state1, nextState1) = (nextState1, state1);
                (state2, nextState2) = (nextState2, state2);
            }
        }
    }

    /// <summary>
    /// Numerically-stable softmax + top-K over the joint output. Returns at most
    /// <see cref="topK"/> candidates sorted descending by probability.
    /// </summary>
    private TokenCandidate[] TopKFrom(float[] logits)
    {
        // Stable softmax: subtract the row max before exp() to dodge overflow.
        var maxLogit = logits[0];
        // This assumes the joint output has at least one element, the same as ArgMax does.
        for (var i = 1; i < logits.Length; i++)
            if (logits[i] > maxLogit) maxLogit = logits[i];

        var sumExp = 0.0;
        for (var i = 0; i < logits.Length; i++)
            sumExp += Math.Exp(logits[i] - maxLogit);
        var logSumExp = Math.Log(sumExp);

        // Insertion into a descending top-K list; an entry replaces the
        // smallest kept one only when it is larger.
        var k = Math.Min(topK, logits.Length);
        var idx = new int[k];
        var val = new float[k];
        var filled = 0;
        for (var i = 0; i < logits.Length; i++)
        {
            float v = logits[i];
            if (filled < k)
            {
                int j = filled++;
                // The strict comparison keeps ties in index order: an equal value never moves
                // ahead of an earlier one.
                while (j > 0 && val[j - 1] < v)
                {
                    val[j] = val[j - 1]; idx[j] = idx[j - 1]; j--;
                }
                val[j] = v; idx[j] = i;
            }
            else if (v > val[k - 1])
            {
                int j = k - 1;
                while (j > 0 && val[j - 1] < v)
                {
                    val[j] = val[j - 1]; idx[j] = idx[j - 1]; j--;
                }
                val[j] = v; idx[j] = i;
            }
        }

        var result = new TokenCandidate[filled];
        for (var j = 0; j < filled; j++)
        {
            // Convert natural-log-prob to log10.
            var p = (val[j] - maxLogit - logSumExp) / Ln10;
            result[j] = new TokenCandidate(idx[j], p);
        }
        return result;
    }

    private void RunStep(float[] encoderFrame)
    {
        var inputs = new List<NamedOnnxValue>
        {
            NamedOnnxValue.CreateFromTensor("encoder_outputs", new DenseTensor<float>(encoderFrame, [1, encoderDim, 1])),
            NamedOnnxValue.CreateFromTensor("targets", new DenseTensor<int>(new[] { lastToken }, [1, 1])),
            NamedOnnxValue.CreateFromTensor("target_length", new DenseTensor<int>(new[] { 1 }, [1])),
            NamedOnnxValue.CreateFromTensor("input_states_1", new DenseTensor<float>(state1, [lstmLayers, 1, lstmDim])),
            NamedOnnxValue.CreateFromTensor("input_states_2", new DenseTensor<float>(state2, [lstmLayers, 1, lstmDim])),
        };

        using var results = session.Run(inputs);
        // Copy the joint output into logitsBuffer, resizing it when the shape changes.
        var outputs = (DenseTensor<float>)results.First(r => r.Name == "outputs").AsTensor<float>();
        // The buffer is reallocated only on a size change, so the same array is normally reused
        // across steps.
        if (logitsBuffer.Length != outputs.Length)
            logitsBuffer = new float[outputs.Length];
        outputs.Buffer.Span.CopyTo(logitsBuffer);

        ((DenseTensor<float>)results.First(r => r.Name == "output_states_1").AsTensor<float>()).Buffer.Span.CopyTo(nextState1);
        ((DenseTensor<float>)results.First(r => r.Name == "output_states_2").AsTensor<float>()).Buffer.Span.CopyTo(nextState2);
    }

    /// <summary>
    /// Ties resolve to the lowest index, which matches the first entry of TopKFrom for equal
    /// values.
    /// </summary>
    private static int ArgMax(float[] values)
    {
        var bestIndex = 0;
        var bestValue = values[0];
        for (var i = 1; i < values.Length; i++)
        {
            if (values[i] > bestValue)
            {
                bestValue = values[i];
                bestIndex = i;
            }
        }
        return bestIndex;
    }

    /// <summary>
    /// The next-state buffers need no clearing because RunStep overwrites them before any swap.
    /// </summary>
    internal void Reset()
    {
        Array.Clear(state1);
        Array.Clear(state2);
        lastToken = blankId;
    }
}
