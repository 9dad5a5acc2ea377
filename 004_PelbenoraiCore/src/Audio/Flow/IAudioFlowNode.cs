namespace Pelbenor.ai.Core.Audio.Flow;

/// <summary>
/// 音訊流程中的一個節點 (來源或處理節點)
/// </summary>
public interface IAudioFlowNode : IDisposable
{
    /// <summary>
    /// 節點的唯一 ID
    /// </summary>
    Guid SourceId { get; }

    /// <summary>
    /// 串接下游節點
    /// </summary>
    void SetNextFlow(IAudioFlowNode flowNode, int index = 0);

    /// <summary>
    /// 設定主要輸入的增益等級
    /// </summary>
    void SetMainGainLevel(int level);

    /// <summary>
    /// 設定同步輸入的增益等級
    /// </summary>
    void SetSyncGainLevel(int level);

    /// <summary>
    /// 將音訊 frames 推送給此節點
    /// </summary>
    void PushFrames(List<AudioFrame> frames);
}
