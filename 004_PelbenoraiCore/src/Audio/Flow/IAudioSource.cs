namespace Pelbenor.ai.Core.Audio.Flow;

/// <summary>
/// 音訊輸入來源節點 (有 MainDevice / SyncDevice), 負責開始與停止擷取
/// </summary>
public interface IAudioSource : IAudioFlowNode, IDisposable
{
    /// <summary>
    /// 主要輸入裝置 ID
    /// </summary>
    string? MainDeviceId { get; }

    /// <summary>
    /// 同步輸入裝置 ID
    /// </summary>
    string? SyncDeviceId { get; }

    /// <summary>
    /// Start begins capture from the configured devices, and Stop ends it.
    /// </summary>
    void Start();
    void Stop();
}
