/*
 * Sizes a modal login window to 1080 by 720 and passes the login URL and itself to its embedded
 * page.
 */
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml.Controls;
using Microsoft.Web.WebView2.Core;
using CommunityToolkit.WinUI.Behaviors;


using Pelbenor.ai.UI.Diagnostic;
using Pelbenor.ai.UI.Base;
using WinUIEx;

namespace Pelbenor.ai.UI.Login;

public sealed partial class AzureADLoginWindow : BaseModalWindow
{
    public AzureADLoginWindow(BaseWindow parentWindow, string url) : base(parentWindow)
    {
        this.InitializeComponent(); // InitializeComponent 是 XAML 初始化方法

        // 設置 Page 的 url
        if (AzureADLoginPage != null)
        {
            // Runs after InitializeComponent, which creates the page element; if the page is null,
            // the URL is never set.
            AzureADLoginPage.url = url;
            AzureADLoginPage.OwnerWindow = this;
        }
        this.SetWindowSize(1080, 720);

        AppWindow.TitleBar.PreferredHeightOption = TitleBarHeightOption.Standard;

        var overlappedPresenter = AppWindow.Presenter as OverlappedPresenter;
        if (overlappedPresenter != null)
        {
            // Other presenter kinds skip this, leaving the window non-modal.
            overlappedPresenter.IsModal = true;
        }

    }
}
