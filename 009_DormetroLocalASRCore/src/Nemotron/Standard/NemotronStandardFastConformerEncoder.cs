using Microsoft.ML.OnnxRuntime;
using Microsoft.ML.OnnxRuntime.Tensors;

namespace Dormetro.LocalASR.Core.Nemotron.Standard;

/// <summary>
/// Wraps the NeMo cache-aware streaming Conformer encoder ONNX model.
/// Inputs:
///   processed_signal        [1, mel, T]                         current log-Mel window
///   processed_signal_length [1]                                 number of frames in this window
///   cache_last_channel      [layers, 1, leftContext, hidden]    rolling attention cache
///   cache_last_time         [layers, 1, hidden, convContext]    rolling conv cache
///   cache_last_channel_len  [1]                                 how many cache slots are valid
///   prompt_index            [1]                                 prompt index
/// Outputs:
///   encoded                 [1, hidden, T']                     current window encoder output
///   encoded_len             [1]                                 number of valid output frames
///   cache_last_channel_next [layers, 1, leftContext, hidden]    updated attention cache
///   cache_last_time_next    [layers, 1, hidden, convContext]    updated conv cache
///   cache_last_channel_len_next [1]                             updated cache length
/// </summary>
internal sealed class NemotronStandardFastConformerEncoder
{
    private readonly InferenceSession session;
    private readonly int numMels;
    private readonly int numLayers;
    private readonly int hiddenDim;
    private readonly int leftContext;
    private readonly int convContext;

    // Cache-aware state, cleared via Reset().
    private readonly float[] cacheChannel;
    private readonly float[] cacheTime;
    private readonly long[] cacheChannelLen;
    private float[] signalBuffer = [];

    /// <summary>
    /// Cache sizes come from the config and must match the model's cache dimensions exactly, or the
    /// copy-back in Forward fails. For example, 2 layers, a left context of 70 and a hidden size of
    /// 512 give 71,680 floats.
    /// </summary>
    internal NemotronStandardFastConformerEncoder(InferenceSession session, NemotronStandardConfig config)
    {
        this.session = session;
        this.numMels = config.NumMelBins;
        this.numLayers = config.EncoderLayers;
        this.hiddenDim = config.EncoderHidden;
        this.leftContext = config.AttentionLeftContext;
        this.convContext = config.ConvCacheSize;

        cacheChannel = new float[numLayers * leftContext * hiddenDim];
        cacheTime = new float[numLayers * hiddenDim * convContext];
        cacheChannelLen = new long[1];
    }

    /// <summary>
    /// Processes one streaming window of log-Mel frames, updates the caches and
    /// returns the valid encoder output frames, each <c>hiddenDim</c> wide.
    /// </summary>
    internal float[][] Forward(float[][] melWindow, int promptIndex)
    {
        var frames = melWindow.Length;
        var total = numMels * frames;

        // The buffer only ever grows and is reused across calls. Only the first total elements are
        // handed to the tensor, so any stale tail from a longer earlier window is ignored.
        if (signalBuffer.Length < total)
            signalBuffer = new float[total];

        // NeMo's Preprocessor layout is [1, mel, T] — mel-major, frame as the inner axis.
        for (var f = 0; f < frames; f++)
        {
            // Transpose frame-major input to mel-major. For example, with 80 mels and 10 frames,
            // mel 3 of frame 2 goes to 3 * 10 + 2 = 32.
            var frame = melWindow[f];
            for (var m = 0; m < numMels; m++)
                signalBuffer[m * frames + f] = frame[m];
        }

        // The cache tensors wrap the cache arrays themselves rather than copies, so the model
        // reads the state left by the previous window.
        var inputs = new List<NamedOnnxValue>
        {
            NamedOnnxValue.CreateFromTensor("processed_signal", new DenseTensor<float>(signalBuffer.AsMemory(0, total), [1, numMels, frames])),
            NamedOnnxValue.CreateFromTensor("processed_signal_length", new DenseTensor<long>(new long[] { frames }, [1])),
            NamedOnnxValue.CreateFromTensor("cache_last_channel", new DenseTensor<float>(cacheChannel, [numLayers, 1, leftContext, hiddenDim])),
            NamedOnnxValue.CreateFromTensor("cache_last_time", new DenseTensor<float>(cacheTime, [numLayers, 1, hiddenDim, convContext])),
            NamedOnnxValue.CreateFromTensor("cache_last_channel_len", new DenseTensor<long>(cacheChannelLen, [1])),
            NamedOnnxValue.CreateFromTensor("prompt_index", new DenseTensor<long>(new long[] { promptIndex }, [1])),
        };

        using var results = session.Run(inputs);
        var encoded = results.First(r => r.Name == "encoded").AsTensor<float>();
        // encoded_len can be smaller than T' when trailing frames are padding. Only frames below
        // it are returned.
        var encodedLen = results.First(r => r.Name == "encoded_len").AsTensor<long>().GetValue(0);

        // Splice the new cache back into our buffers
        ((DenseTensor<float>)results.First(r => r.Name == "cache_last_channel_next").AsTensor<float>()).Buffer.Span.CopyTo(cacheChannel);
        ((DenseTensor<float>)results.First(r => r.Name == "cache_last_time_next").AsTensor<float>()).Buffer.Span.CopyTo(cacheTime);
        ((DenseTensor<long>)results.First(r => r.Name == "cache_last_channel_len_next").AsTensor<long>()).Buffer.Span.CopyTo(cacheChannelLen);

        // Output shape: [1, hiddenDim, T'] — pack as T' x hiddenDim
        var totalFrames = encoded.Dimensions[2];
        // The Min guards against a reported length larger than the tensor's time axis.
        var validFrames = Math.Min((int)encodedLen, totalFrames);
        var output = new float[validFrames][];
        for (var f = 0; f < validFrames; f++)
        {
            var row = new float[hiddenDim];
            for (var h = 0; h < hiddenDim; h++)
                row[h] = encoded[0, h, f];
            output[f] = row;
        }

        return output;
    }

    /// <summary>
    /// Call this between independent streams. A zero cache length marks every cache slot as
    /// invalid. signalBuffer is left as is because Forward rewrites the part it uses.
    /// </summary>
    internal void Reset()
    {
        Array.Clear(cacheChannel);
        Array.Clear(cacheTime);
        Array.Clear(cacheChannelLen);
    }
}
