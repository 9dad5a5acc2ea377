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
    Storyboard,
    /// <summary>
    /// No mode allowed or chosen; it has no prompt type name.
    /// </summary>
    None,
    /// <summary>
    /// The three summary-explanation modes; they have no prompt type name.
    /// </summary>
    IntegratedFlow,
    ProblemToSolution,
    Circular
}
