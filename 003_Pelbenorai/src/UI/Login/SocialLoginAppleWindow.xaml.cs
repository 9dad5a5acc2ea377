/*
 * Modal window that hosts the Apple sign-in page beside a loading progress ring. The constructor
 * sizes it and uses the standard title bar height. When the window closes, the page's Clear method
 * runs. HideLoginPage swaps the page for the ring.
 */
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Navigation;
using Microsoft.Windows.ApplicationModel.Resources;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Foundation;
using Windows.Foundation.Collections;
using WinUIEx;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.Core.Helpers;
using com.dormetro.windows.license.utils;
using CommunityToolkit.Mvvm.Messaging;
using Pelbenor.ai.Core.Messages;

namespace Pelbenor.ai.UI.Login
{
    public sealed partial class SocialLoginAppleWindow : BaseModalWindow
    {
        public SocialLoginAppleWindow(BaseWindow parentWindow) : base(parentWindow)
        {
            InitializeComponent();

            this.SetWindowSize(1080, 720);

            AppWindow.TitleBar.PreferredHeightOption = TitleBarHeightOption.Standard;

            // Clear runs on close so the page's WebView message handler is detached along with the
            // window.
            this.Closed += (_, _) =>
            {
                SocialLoginPage.Clear();
            };
        }

        /// <summary>
        /// Collapses the page and shows the ring, so the web content disappears while loading is
        /// shown.
        /// </summary>
        public void HideLoginPage()
        {
            SocialLoginPage.Visibility = Visibility.Collapsed;
            LaunchLoadingProgressRing.Visibility = Visibility.Visible;
        }
    }
}
