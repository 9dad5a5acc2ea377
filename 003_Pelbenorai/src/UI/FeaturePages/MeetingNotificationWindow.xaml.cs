/*
 * Shows a meeting notification as a separate floating window, sized to its content and placed at
 * the top center. The constructor styles the window and closes it once the hosted Notification
 * control is dismissed. ShowNotification fills the control first, then measures it, then positions
 * and shows the window.
 */
using System;
using Microsoft.UI.Windowing;
using Pelbenor.ai.UI.UserControls;
using WinUIEx;

namespace Pelbenor.ai.UI.FeaturePages;

public sealed partial class MeetingNotificationWindow : WindowEx
{
    private const int MaxWidthDip = 660;
    private const int MinWidthDip = 320;
    private const int WidthSlackDip = 10;
    private const int WindowHeightDip = 108;
    private const int TopMarginDip = 16;

    public MeetingNotificationWindow()
    {
        InitializeComponent();
        FloatingNotificationLayout.ApplyFloatingStyle(this, MaxWidthDip, WindowHeightDip);

        Notification.Dismissed += (_, _) => Close();
    }

    public void ShowNotification(
        Func<(string Context, string Title, string Message)> contentProvider,
        Action onPrimary,
        string contextKey,
        nint sourceWindowHandle = default)
    {
        if (Content is Microsoft.UI.Xaml.FrameworkElement rootElement)
        {
            // Match the main window's current theme on each show.
            rootElement.RequestedTheme = App.MainWindow.ActiveTheme;
        }

        Notification.Show(contentProvider, onPrimary, contextKey);
        // Width is capped at the maximum and height is unbounded, so DesiredSize gives the
        // content's natural width.
        Notification.Measure(new Windows.Foundation.Size(MaxWidthDip, double.PositiveInfinity));
        var desired = Notification.DesiredSize.Width + WidthSlackDip;
        // For example, 250 plus 10 slack clamps up to 320, and 700 clamps down to 660.
        var width = desired > 0
            ? (int)Math.Ceiling(Math.Clamp(desired, MinWidthDip, MaxWidthDip))
            : MaxWidthDip;
        FloatingNotificationLayout.MoveToTopCenter(
            this,
            width,
            WindowHeightDip,
            TopMarginDip,
            sourceWindowHandle);
        // Not activated, so keyboard focus stays where the user was.
        AppWindow.Show(activateWindow: false);
    }

    public bool DismissIfContext(string contextKey) => Notification.DismissIfContext(contextKey);
}
