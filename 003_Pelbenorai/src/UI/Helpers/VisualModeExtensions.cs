/*
 * Maps each VisualMode value to its display text, one LanguageHelper resource property per mode.
 */
using Pelbenor.ai.Core.VisualSummary;
using Pelbenor.ai.Languages;

namespace Pelbenor.ai.UI.Helpers;

public static class VisualModeExtensions
{
    /// <summary>
    /// 直接回傳 LanguageHelper 中對應的顯示名稱
    /// </summary>
    public static string GetDisplayName(this VisualMode mode, LanguageHelper lang)
    {
        // Any VisualMode value not listed here falls back to the generic Visualize_ text instead
        // of throwing.
        return mode switch
        {
            VisualMode.KeyCard => lang.Key_Takeaways_Cards_,
            VisualMode.InfoGraph => lang.Infographic_,
            VisualMode.MindMap => lang.Mind_Map_,
            VisualMode.Flowchart => lang.Flowchart_,
            VisualMode.Timeline => lang.Timeline_,
            VisualMode.DecisionTree => lang.Decision_Tree_,
            VisualMode.Comic => lang.Four_panel_comic_,
            VisualMode.Storyboard => lang.Storyboard_,
            _ => lang.Visualize_,
        };
    }
}
