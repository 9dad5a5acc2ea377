using Microsoft.UI.Xaml;
using System;
using System.Runtime.InteropServices;
using WinRT.Interop;
using WinUIEx;

namespace Pelbenor.ai.UI.FeaturePages;

/// <summary>
/// Floating toast window for task notifications, shown without taking the
/// foreground and closed when the notification is dismissed.
/// </summary>
public sealed partial class TaskNotificationWindow : WindowEx
{
    private const int MaxWidthDip = 660;
    private const int MinWidthDip = 320;
    private const int WidthSlackDip = 10;
    private const int WindowHeightDip = 108;
    private const int TopMarginDip = 16;

    public TaskNotificationWindow()
    {
        InitializeComponent();

        FloatingNotificationLayout.ApplyFloatingStyle(this, MaxWidthDip, WindowHeightDip);

        Notification.Dismissed += (_, _) => Close();
    }

    /// <summary>
    /// Fills the notification in and shows it, sized to its own content (clamped
    /// to <c>[MinWidthDip, MaxWidthDip]</c>) and anchored to the top-center.
    /// </summary>
    public void ShowNotification(bool success, string title, string? subtitle, Action? onView)
    {
        if (Content is FrameworkElement contentRoot)
        {
            // Copies the main window's active theme so the toast matches the app instead of the
            // system default.
            contentRoot.RequestedTheme = App.MainWindow.ActiveTheme;
        }

        // Content is filled in before measuring, so the measured width reflects this title and
        // subtitle.
        Notification.Show(success, title, subtitle, onView);

        // Size the window to the notification's own content.
        Notification.Measure(new Windows.Foundation.Size(MaxWidthDip, double.PositiveInfinity));
        // Adds slack so rounding does not clip text; e.g. desired 400.3 becomes 410.3, then
        // ceiling gives 411.
        double desired = Notification.DesiredSize.Width + WidthSlackDip;
        // A zero width means layout has not produced a size yet, so the maximum width is used.
        int widthDip = desired > 0
            ? (int)Math.Ceiling(Math.Clamp(desired, MinWidthDip, MaxWidthDip))
            : MaxWidthDip;
        FloatingNotificationLayout.MoveToTopCenter(this, widthDip, WindowHeightDip, TopMarginDip, 0);
        // Shown without activation so the toast does not steal focus from the user's current
        // window.
        AppWindow.Show(activateWindow: false);
    }
}
