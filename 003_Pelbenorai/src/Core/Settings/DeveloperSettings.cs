using Newtonsoft.Json;
using Nucs.JsonSettings;
using Windows.Storage;

namespace Pelbenor.ai.Core.Settings;
public partial class DeveloperSettings : JsonSettings
{
    public override string FileName { get; set; } = "DeveloperSettings.json";

    /// <summary>
    /// Plain properties here do not save on change; persisting them depends on an explicit save by
    /// the caller.
    /// </summary>
    public bool IsForceOpenCloudTranslation { get; set; }

    public int TtsRtiPlayerMode { get; set; } = 1;

    public bool TtsRtiPlayerSuppressStt { get; set; } = false;

    /// <summary>
    /// Local ASR model directory override. Empty = use default bundled path.
    /// </summary>
    public string LocalAsrModelDirOverride { get; set; } = "";

    /// <summary>
    /// When true, the local ASR runtime is asked to use GPU acceleration;
    /// when false, it uses the CPU.
    /// </summary>
    public bool LocalAsrUseGpu { get; set; } = true;

    /// <summary>
    /// Kept out of the JSON file, so the simulated quota state resets to false on every start.
    /// </summary>
    [JsonIgnore]
    public bool IsVisualSummarySimulateQuotaExhausted { get; set; } = false;

    /// <summary>
    /// Interval in milliseconds between local ASR preview transcript updates.
    /// </summary>
    public int LocalAsrPreviewIntervalMs { get; set; } = 2000;
}
