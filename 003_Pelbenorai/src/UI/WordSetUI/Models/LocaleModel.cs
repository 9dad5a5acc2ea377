/*
 * Pairs a locale's display text with its locale string, both defaulting empty.
 */
namespace Pelbenor.ai.UI.WordSetUI.Models;

public class LocaleModel
{
    // 用于展示的文本。
    public string DisplayText { get; set; } = string.Empty;

    // 语言的文本。
    public string LocaleString { get; set; } = string.Empty;
}
