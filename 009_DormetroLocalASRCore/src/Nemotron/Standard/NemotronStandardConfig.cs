using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Dormetro.LocalASR.Core.Nemotron.Standard;

/// <summary>
/// Parsed from the model's config.json. The decoder LSTM dims and the
/// pre-encode cache are fixed; every other value here is read from the file.
/// </summary>
internal sealed class NemotronStandardConfig
{
    internal int NumMelBins { get; init; }
    internal int HopLength { get; init; }
    internal int EncoderHidden { get; init; }
    internal int EncoderLayers { get; init; }
    internal int AttentionLeftContext { get; init; }
    internal int ConvCacheSize { get; init; }
    internal int DecoderLstmDim { get; init; }
    internal int DecoderLstmLayers { get; init; }
    internal int BlankTokenId { get; init; }
    internal int NumPrompts { get; init; }
    internal int SubsamplingFactor { get; init; }
    internal int ChunkMelFrames { get; init; }
    internal int PreEncodeCache { get; init; }
    internal IReadOnlyDictionary<string, int> PromptDictionary { get; init; } = new Dictionary<string, int>();

    // config.json carries no LSTM section.
    private const int DefaultLstmDim = 640;
    private const int DefaultLstmLayers = 2;

    // Feature-buffer frames carried across chunk boundaries (pre-encode cache).
    private const int DefaultPreEncodeCache = 9;

    internal static NemotronStandardConfig Load(string path)
    {
        using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path));
        JsonElement root = doc.RootElement;

        int sampleRate = root.GetProperty("sample_rate").GetInt32();
        int subsamplingFactor = root.GetProperty("subsampling_factor").GetInt32();
        int chunkOutputFrames = root.GetProperty("chunk_size_output_frames").GetInt32();

        JsonElement pre = root.GetProperty("preprocessor");
        // Window stride is in seconds. A stride of 0.01 s at 16 kHz rounds to a hop of 160
        // samples.
        int hopLength = (int)Math.Round(pre.GetProperty("window_stride").GetDouble() * sampleRate);

        // Keys compare case-insensitively, so "EN-us" matches "en-US". Two keys that differ only
        // in case collapse, and the later one wins.
        Dictionary<string, int> prompts = new(StringComparer.OrdinalIgnoreCase);
        foreach (JsonProperty prop in root.GetProperty("prompt_dictionary").EnumerateObject())
            prompts[prop.Name] = prop.Value.GetInt32();

        return new NemotronStandardConfig
        {
            NumMelBins = root.GetProperty("n_mels").GetInt32(),
            HopLength = hopLength,
            EncoderHidden = root.GetProperty("hidden_dim").GetInt32(),
            EncoderLayers = root.GetProperty("num_encoder_layers").GetInt32(),
            AttentionLeftContext = root.GetProperty("left_context").GetInt32(),
            ConvCacheSize = root.GetProperty("conv_context").GetInt32(),
            DecoderLstmDim = DefaultLstmDim,
            DecoderLstmLayers = DefaultLstmLayers,
            BlankTokenId = root.GetProperty("blank_id").GetInt32(),
            NumPrompts = root.GetProperty("num_prompts").GetInt32(),
            SubsamplingFactor = subsamplingFactor,
            ChunkMelFrames = chunkOutputFrames * subsamplingFactor,
            PreEncodeCache = DefaultPreEncodeCache,
            PromptDictionary = prompts,
        };
    }

    internal int ResolvePromptIndex(string language)
    {
        // A null or empty language skips matching and goes straight to auto.
        if (!string.IsNullOrEmpty(language))
        {
            if (PromptDictionary.TryGetValue(language, out int exact))
                return exact;

            // The row table may be keyed by full codes (ja-JP, ko-KR, en-GB, ...)
            // while the caller passes a base language — fall back to the first
            // row whose base matches, else route to auto.
            foreach (KeyValuePair<string, int> kv in PromptDictionary)
            {
                int dash = kv.Key.IndexOf('-');
                // A dash at index 0 is rejected, so keys like "-x" never match an empty base.
                if (dash > 0 && string.Equals(kv.Key[..dash], language, StringComparison.OrdinalIgnoreCase))
                    return kv.Value;
            }
        }

        // Index 0 is the last resort when the file has no "auto" entry.
        return PromptDictionary.TryGetValue("auto", out int autoIndex) ? autoIndex : 0;
    }
}
