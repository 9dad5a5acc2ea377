/*
 * Runs an ONNX voice-activity model on one 512-sample window at a time. Between calls it carries
 * the model's recurrent state and the last 64 samples, so each prediction continues from the
 * previous audio. Reset clears both for a new stream.
 */
using Microsoft.ML.OnnxRuntime;
using Microsoft.ML.OnnxRuntime.Tensors;

namespace Dormetro.LocalASR.Core.Vad;

internal sealed class SileroVadEngine : IDisposable
{
    private readonly InferenceSession session;
    internal const int WindowSize = 512;
    internal const int ContextSize = 64;
    internal const int InputSize = WindowSize + ContextSize;
    internal const int SampleRate = 16_000;

    /// <summary>
    /// Holds 256 floats, matching the [2, 1, 128] shape passed as the state tensor.
    /// </summary>
    private float[] state = new float[256];
    private readonly float[] context = new float[ContextSize];
    private readonly float[] inputBuf = new float[InputSize];

    internal SileroVadEngine(string modelPath)
    {
        session = new InferenceSession(modelPath);
    }

    /// <summary>
    /// samples must hold exactly 512 values. More overflow inputBuf, and fewer make the context
    /// copy fail.
    /// </summary>
    internal float Predict(float[] samples)
    {
        context.CopyTo(inputBuf, 0);
        samples.CopyTo(inputBuf, ContextSize);

        // The tensor wraps inputBuf, so the same buffer is reused on every call.
        var input = new DenseTensor<float>(inputBuf.AsMemory(), [1, InputSize]);
        var stateTensor = new DenseTensor<float>(state.AsMemory(), [2, 1, 128]);
        var sr = new DenseTensor<long>(new long[] { SampleRate }, [1]);

        var inputs = new[]
        {
            NamedOnnxValue.CreateFromTensor("input", input),
            NamedOnnxValue.CreateFromTensor("state", stateTensor),
            NamedOnnxValue.CreateFromTensor("sr", sr),
        };

        using var results = session.Run(inputs);
        float prob = results.First(r => r.Name == "output").AsTensor<float>().ToArray()[0];
        state = results.First(r => r.Name == "stateN").AsTensor<float>().ToArray();
        // Samples 448 to 511 become the context prepended on the next call.
        Array.Copy(samples, WindowSize - ContextSize, context, 0, ContextSize);
        return prob;
    }

    internal void Reset()
    {
        Array.Clear(state, 0, state.Length);
        Array.Clear(context, 0, context.Length);
    }

    public void Dispose() => session.Dispose();
}
