/*
 * Shows the AI translate page in a modal window opened over a parent window, gives the page a
 * reference back to this window, and closes the window when the exit handler runs.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.FeaturePages;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.System;
using WinUIEx;

namespace Pelbenor.ai.UI.FeaturePages
{
    public sealed partial class AiTranslateModalWindow : BaseModalWindow
    {
        public AiTranslateModalWindow(BaseWindow parentWindow) : base(parentWindow)
        {
            this.InitializeComponent();
            // This must come after InitializeComponent, because that call creates the
            // AiTranslatePage element; before it, the field is null.
            this.AiTranslatePage.SetWindow(this);
            EnableEscapeToClose = true;
            EscapeKeyPressed += (s, e) => {  };
        }
        private void Page_ExitEvent(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }

}
