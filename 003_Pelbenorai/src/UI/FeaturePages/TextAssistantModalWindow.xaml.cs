/*
 * Hosts the text assistant page in a modal window over a parent window, with escape-to-close
 * enabled; pressing Escape calls ClearDelegate on the page, and the page's exit event closes the
 * window.
 */
using Microsoft.UI.Xaml;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.UserControls;

namespace Pelbenor.ai.UI.FeaturePages;

public sealed partial class TextAssistantModalWindow : BaseModalWindow
{
    public TextAssistantModalWindow(BaseWindow parentWindow) : base(parentWindow)
    {
        InitializeComponent();

        this.TextAssistantPage.SetWindow(this);
        EnableEscapeToClose = true;
        EscapeKeyPressed += (s, e) =>
        {
            this.TextAssistantPage.ClearDelegate();
        };
    }

    private void Page_ExitEvent(object sender, RoutedEventArgs e)
    {
        Close();
    }
}
