/*
 * Opens the intelligent assistant page for the given transcript in a modal window over its parent.
 */
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.UI.Base;

namespace Pelbenor.ai.UI.FeaturePages;

/// <summary>
/// Modal window hosting the intelligent assistant page for one transcript.
/// </summary>
public sealed partial class AiChatIntelligentAssistantModalWindow : BaseModalWindow
{
    public AiChatIntelligentAssistantModalWindow(Transcript transcript, BaseWindow parentWindow) : base(parentWindow)
    {
        this.InitializeComponent();
        this.AiChatIntelligentAssistantPage.SetWindow(this);
        this.AiChatIntelligentAssistantPage.ViewModel.Transcript = transcript;
        // Lets the view model close this window. Escape, enabled below, closes it too.
        this.AiChatIntelligentAssistantPage.ViewModel.OnCloseAction = Close;
        EnableEscapeToClose = true;
    }
}
