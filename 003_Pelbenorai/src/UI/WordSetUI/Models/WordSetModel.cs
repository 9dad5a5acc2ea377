using DevWinUI;
using Pelbenor.ai.Core.Features.WordSetModule.Models;
using Pelbenor.ai.Themes.Resource;

namespace Pelbenor.ai.UI.WordSetUI.Models;

/// <summary>
/// One card in the word-set manager: a stored set, or (IsAddButton) the card that creates a new
/// one and has no WordSet.
/// </summary>
public class WordSetModel
{
    public string Title { get; set; } = string.Empty;

    public WordSet WordSet { get; set; }

    public bool IsAddButton { get; set; }

    public IDelegateCommand ClickCommand { get; set; }

    // 卡片右鍵選單的多語系文字來源
    public ResourceProvider ResProvider { get; } = App.GetService<ResourceProvider>();
}
