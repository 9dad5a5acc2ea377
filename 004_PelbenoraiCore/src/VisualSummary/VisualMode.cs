namespace Pelbenor.ai.Core.VisualSummary;

/// <summary>
/// 視覺摘要生成結果的模式列舉
/// </summary>
public enum VisualMode
{
    /// <summary>
    /// Custom is value 0 and therefore the default mode.
    /// </summary>
    Custom,
    KeyCard,
    InfoGraph,
    MindMap,
    Flowchart,
    Timeline,
    DecisionTree,
    Comic,
    Storyboard
}
