/*
 * Converts VisualMode values to the prompt type strings and back, and lists every mode's string.
 * The forward and reverse switches hold the same pairs, so a mode added to one must be added to
 * the other for round-tripping to work.
 */
namespace Pelbenor.ai.Core.VisualSummary;

public static class VisualModeMappings
{
    public static string GetPromptTypeName(this VisualMode mode)
    {
        // Modes without a mapping, including None, yield an empty string, which AllPromptTypeNames
        // filters out.
        return mode switch
        {
            VisualMode.KeyCard => "keyCard",
            VisualMode.InfoGraph => "infoGraphic",
            VisualMode.MindMap => "mindMap",
            VisualMode.Flowchart => "flowchart",
            VisualMode.Timeline => "timeline",
            VisualMode.DecisionTree => "decisionTree",
            VisualMode.Comic => "comic",
            VisualMode.Storyboard => "storyboard",
            _ => string.Empty
        };
    }

    public static List<string> AllPromptTypeNames()
    {
        // Names come out in the enum's underlying value order, skipping None and any mode with no
        // mapping.
        return Enum.GetValues<VisualMode>()
            .Where(m => m != VisualMode.None)
            .Select(m => m.GetPromptTypeName())
            .Where(s => !string.IsNullOrEmpty(s))
            .ToList();
    }

    /// <summary>
    /// Matching is exact and case-sensitive; unknown or null input yields null rather than
    /// throwing.
    /// </summary>
    public static VisualMode? TryParsePromptTypeName(string promptTypeName)
    {
        return promptTypeName switch
        {
            "keyCard" => VisualMode.KeyCard,
            "infoGraphic" => VisualMode.InfoGraph,
            "mindMap" => VisualMode.MindMap,
            "flowchart" => VisualMode.Flowchart,
            "timeline" => VisualMode.Timeline,
            "decisionTree" => VisualMode.DecisionTree,
            "comic" => VisualMode.Comic,
            "storyboard" => VisualMode.Storyboard,
            _ => null
        };
    }
}
