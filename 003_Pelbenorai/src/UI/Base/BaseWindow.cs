/*
 * A Window base that stores the dispatcher queue and the resource provider. It joins theme-change
 * broadcasts on its first activation and leaves them on close. A theme is applied both to the root
 * content element and to the caption-button colours. ActiveTheme returns the content's explicit
 * theme, falling back to the application theme when the content uses Default or is not a
 * FrameworkElement.
 */
using CommunityToolkit.Mvvm.Messaging;
using Pelbenor.ai.Core.Extensions;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Messages;
using Microsoft.UI;
using Microsoft.UI.Dispatching;
using Pelbenor.ai.Themes.Resource;
using WinUIEx;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace Pelbenor.ai.UI.Base;

public class BaseWindow : WindowEx
{
    public DispatcherQueue MyDispatcherQueue { get; }
    public ResourceProvider MyResourceProvider { get; }


    public BaseWindow()
    {
        MyDispatcherQueue = DispatcherQueue.GetForCurrentThread();

        MyResourceProvider = App.GetService<ResourceProvider>();


        this.Activated += BaseWindow_Activated;
        this.Closed += BaseWindow_Closed;
    }

    private void BaseWindow_Activated(object sender, WindowActivatedEventArgs args)
    {
        // Detached so that registration happens once. WeakReferenceMessenger throws if the same
        // recipient registers twice for one message type.
        this.Activated -= BaseWindow_Activated;

        WeakReferenceMessenger.Default.Register<ThemeChangedMessage>(
            this,
            (r, m) => SetRequestedTheme(m.Value));
    }

    private void BaseWindow_Closed(object sender, WindowEventArgs args)
    {
        this.Closed -= BaseWindow_Closed;

        WeakReferenceMessenger.Default.UnregisterAll(this);
    }

    /// <summary>
    /// Example: content set to Default while the application runs in Dark gives ElementTheme.Dark.
    /// The result is never Default.
    /// </summary>
    public ElementTheme ActiveTheme => (Content as FrameworkElement)?.RequestedTheme switch
    {
        ElementTheme.Dark => ElementTheme.Dark,
        ElementTheme.Light => ElementTheme.Light,
        _ => Application.Current.RequestedTheme == ApplicationTheme.Dark ? ElementTheme.Dark : ElementTheme.Light,
    };
    public void SetRequestedTheme(ElementTheme theme)
    {
        // The content is reassigned only when its theme differs, but the title bar is updated in
        // either case.
        if (Content is FrameworkElement windowContent && windowContent.RequestedTheme != theme)
        {
            windowContent.RequestedTheme = theme;
        }

        UpdateTitleBarTheme(theme);
    }

    private void UpdateTitleBarTheme(ElementTheme theme)
    {
        if (ElementTheme.Dark == theme.Actual())
        {
            AppWindow.TitleBar.ButtonForegroundColor = Colors.White;
            AppWindow.TitleBar.ButtonHoverForegroundColor = Colors.White;
            // The hover background changes only when the string parses; otherwise the previous
            // hover colour stays.
            if (Generic.TryParseColor("#15FFFFFF", out var outColor))
            {
                AppWindow.TitleBar.ButtonHoverBackgroundColor = outColor;
            }
        }
        else
        {
            AppWindow.TitleBar.ButtonForegroundColor = Colors.Black;
            // In the light theme, hovering shows white glyphs on black.
            AppWindow.TitleBar.ButtonHoverForegroundColor = Colors.White;
            AppWindow.TitleBar.ButtonHoverBackgroundColor = Colors.Black;
        }
    }

    protected void MakeWindowIcon(string iconPath)
    {
        WindowHelper.SetWindowIcon(this, iconPath);
    }
}
