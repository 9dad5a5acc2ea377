/*
 * Hosts the cloud translation link page in a dark modal window, passes it the cloud translation
 * module and keeps its layout matched to the window's shape and state. The constructor styles a
 * custom title bar, hands the module to the page's view model and subscribes to the page's exit
 * event and to window resizes. On each resize the page learns whether the window fills the screen
 * and whether it is wider than tall. Closing detaches both handlers.
 */
using System;
using Microsoft.UI;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Pelbenor.ai.Core.Features.CloudTranslation;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.UI.Base;
using WinUIEx;

namespace Pelbenor.ai.UI.FeaturePages;

public sealed partial class CloudTranslationLinkWindow : BaseModalWindow
{
    public CloudTranslationLinkWindow(BaseWindow parentWindow, CloudTranslationModule cloudTranslation) : base(parentWindow)
    {
        InitializeComponent();
        WindowHelper.SetWindowSizeControl(this, false, true, true);
        MinHeight = 500;
        MinWidth = 350;
        // The minimums above equal this starting size, so the window opens at its smallest allowed
        // size.
        this.SetWindowSize(350, 500);
        (Content as FrameworkElement)!.RequestedTheme = ElementTheme.Dark;
        AppWindow.SetIcon(PathHelper.AppWindowIco);
        ExtendsContentIntoTitleBar = true;
        AppWindow.TitleBar.PreferredHeightOption = TitleBarHeightOption.Collapsed;
        SetTitleBar(TitleBar);
        AppWindow.TitleBar.ButtonForegroundColor = Colors.White;
        AppWindow.TitleBar.ButtonHoverForegroundColor = Colors.White;
        // The hover tint is set only when the color string parses; otherwise the default hover
        // background stays.
        if (Generic.TryParseColor("#15FFFFFF", out var tintBrush))
        {
            AppWindow.TitleBar.ButtonHoverBackgroundColor = tintBrush;
        }

        Title = "";

        CloudTranslationLinkPage.ViewModel.SetCloudTranslation(cloudTranslation);
        // Gives the page a layout before any SizeChanged event has fired.
        CloudTranslationLinkPage.UpdateLayout(false, true);
        CloudTranslationLinkPage.ExitClicked += ExitWindow;

        // 監聽視窗改變大小事件
        SizeChanged += CloudTranslationLinkWindow_SizeChanged;
    }

    private void CloudTranslationLinkWindow_SizeChanged(object sender, WindowSizeChangedEventArgs args)
    {
        // A FullScreen presenter always counts as full screen; a maximized window counts only
        // under the Overlapped or Default presenter.
        bool isFullScreen = AppWindow.Presenter.Kind == AppWindowPresenterKind.FullScreen ||
                            (AppWindow.Presenter.Kind == AppWindowPresenterKind.Overlapped &&
                             WindowState == WinUIEx.WindowState.Maximized) ||
                            (AppWindow.Presenter.Kind == AppWindowPresenterKind.Default &&
                             WindowState == WinUIEx.WindowState.Maximized);
        // The comparison is strict, so a square 400x400 window counts as not horizontal.
        bool isHorizontal = args.Size.Width > args.Size.Height;

        CloudTranslationLinkPage.UpdateLayout(isFullScreen ,isHorizontal);
    }

    private void ExitWindow(object? sender, EventArgs args)
    {
        Close();
    }

    private void Window_Closed(object sender, WindowEventArgs args)
    {
        if (CloudTranslationLinkPage != null)
            CloudTranslationLinkPage.ExitClicked -= ExitWindow;
        
        // 取消視窗事件
        SizeChanged -= CloudTranslationLinkWindow_SizeChanged;
    }
}
