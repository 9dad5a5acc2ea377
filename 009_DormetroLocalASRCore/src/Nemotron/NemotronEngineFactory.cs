using System;
using System.IO;
using System.Text.Json;

namespace Dormetro.LocalASR.Core.Nemotron;

/// <summary>選擇 Nemotron 引擎契約。</summary>
internal enum Contract
{
    /// <summary>標準契約。</summary>
    Standard,
}

/// <summary>
/// Nemotron 的引擎工廠。
/// <para>
/// 契約由模型目錄中的 <c>config.json</c> 決定。
/// </para>
/// </summary>
public static class NemotronEngineFactory
{
    internal static Contract DetectContract(string modelDirectory)
    {
        string configPath = Path.Combine(modelDirectory, "config.json");
        using JsonDocument config = JsonDocument.Parse(File.ReadAllText(configPath));
        JsonElement cfg = config.RootElement;
        // Only the presence of this key is checked; its value is not read here.
        if (cfg.TryGetProperty("chunk_size_output_frames", out _))
        {
            return Contract.Standard;
        }
        // A model directory without this key is rejected rather than given a guessed contract.
        throw new NotSupportedException($"無法判別 Nemotron 契約：{configPath} 不含 chunk_size_output_frames。");
    }

    public static IAsrEngine Create(string modelDirectory, NemotronEngineOptions options = null)
    {
        Contract contract = DetectContract(modelDirectory);
        return contract switch
        {
            Contract.Standard => new Standard.NemotronStandardEngine(modelDirectory, options),
            _ => throw new NotSupportedException($"未支援的 Nemotron 契約：{contract}。"),
        };
    }
}

/// <summary>可調的 Nemotron 引擎選項。</summary>
public sealed class NemotronEngineOptions
{
    /// <summary>
    /// 標準契約的原生語言指令，預設 <c>zh</c>。
    /// </summary>
    public string Language { get; init; } = "zh";

    /// <summary>
    /// encoder 的 ORT 執行緒數，預設 2；設 <c>null</c> 沿用 ORT 預設。
    /// </summary>
    public int? EncoderThreads { get; init; } = 2;
}
