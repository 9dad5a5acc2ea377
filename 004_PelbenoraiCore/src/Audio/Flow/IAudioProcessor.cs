namespace Pelbenor.ai.Core.Audio.Flow;

/// <summary>
/// 音訊流程中的處理節點 (分離、回音消除、合併): 接收上游 frames, 處理後推送給下游節點
/// </summary>
public interface IAudioProcessor : IAudioFlowNode
{
}
