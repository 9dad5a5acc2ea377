/*
 * Shows the AI chat page in a modal window over a parent window, linking the page to this window
 * and closing when the page raises its exit event.
 */
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.Helpers;
using NLog;
using Microsoft.UI;
using Microsoft.UI.Xaml.Media.Imaging;
using Windows.UI;
using Microsoft.UI.Xaml.Controls;
using WinUIEx;
using Microsoft.UI.Xaml.Automation.Peers;

namespace Pelbenor.ai.UI.FeaturePages;

public sealed partial class AiChatModalWindow : BaseModalWindow
{
    public AiChatModalWindow(BaseWindow parentWindow)
        : base(parentWindow)
    {
        this.InitializeComponent();
        this.AiChatPage.SetWindow(this);

        EnableEscapeToClose = true;
        // The handler is empty, so Escape adds nothing beyond the base window's close behaviour.
        EscapeKeyPressed += (s, e) => { };
    }

    private void Page_ExitEvent(object sender, RoutedEventArgs e)
    {
        Close();
    }
}
