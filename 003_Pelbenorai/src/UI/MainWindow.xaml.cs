using System;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Messaging;
using DevWinUI;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml.Controls;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.UI.Base;
using Windows.Storage;
using Pelbenor.ai.Core.Services.Interfaces;
using Pelbenor.ai.Core.Settings;
using WinUIEx;

namespace Pelbenor.ai.UI;

public sealed partial class MainWindow : BaseWindow
{
    // True only when a deliberate exit was initiated.
    // When false and tray is available, the close request is
    // mapped to "hide to tray" instead of destroying the window.
    private bool _isActuallyExiting = false;

    public MainWindowPage MainPage
    {
        get { return MyWindowPage; }
    }

    /// <summary>The clipboard package the pages fill before Clipboard.SetContent.</summary>
    public Windows.ApplicationModel.DataTransfer.DataPackage DataPackage { get; } = new();

    /// <summary>This window's handle, the owner window that desktop WinRT calls need.</summary>
    public IntPtr WindowHandle => WinRT.Interop.WindowNative.GetWindowHandle(this);

    public MainWindow()
    {
        InitializeComponent();

        MyWindowPage.SetWindow(this);
        MyWindowPage.MakeWindowCustomTitleBar();

        Activated += Window_Activated;
        Closed += Window_Closed;
    }

    /// <summary>
    /// Marks the exit as deliberate so the following <see cref="Microsoft.UI.Xaml.Window.Close"/>
    /// call destroys the window instead of hiding it to the tray.
    /// </summary>
    public void ExitApp()
    {
        _isActuallyExiting = true;
        Close();
    }

    /// <summary>
    /// Returns true if the main page still has work in progress that would be lost on app exit.
    /// </summary>
    public bool HasBlockingWork() => MyWindowPage.HasBlockingWork();

    public async Task AlertMessage(string title, string description)
    {
        await MyWindowPage.AlertMessage(title, description);
    }

    public async Task AlertMessage(Func<(string title, string description)> contentProvider)
    {
        await MyWindowPage.AlertMessage(contentProvider);
    }

    public void ReleaseFocus()
    {
        // A collapsed control cannot take focus, so the zero-sized button is shown briefly,
        // focused to pull focus away from the current control, then collapsed again.
        MainHiddenReleaseFocusButton.Visibility = Microsoft.UI.Xaml.Visibility.Visible;
        MainHiddenReleaseFocusButton.Focus(Microsoft.UI.Xaml.FocusState.Programmatic);
        MainHiddenReleaseFocusButton.Visibility = Microsoft.UI.Xaml.Visibility.Collapsed;
    }


    public void ShowWindowOverlay()
    {
        // The overlay grid is declared after the page, so it draws above the page while visible.
        OverlayGrid.Visibility = Microsoft.UI.Xaml.Visibility.Visible;
    }


    public void HideWindowOverlay()
    {
        OverlayGrid.Visibility = Microsoft.UI.Xaml.Visibility.Collapsed;
    }

    private void Window_Activated(object sender, Microsoft.UI.Xaml.WindowActivatedEventArgs args)
    {
        // Unsubscribes on the first activation so title, icon, theme and size are applied once,
        // not on every focus change.
        Activated -= Window_Activated;

        Title = "Pelbenor.ai";
        MakeWindowIcon(PathHelper.AppWindowIco);
        SetRequestedTheme(App.GetService<AppSettings>().Theme);

        // Apply a default size unless the window starts maximized.
        if (!this.GetWindowStyle().HasFlag(WindowStyle.Maximize))
        {
            // The 1024x640 default and centering apply only when the window does not start
            // maximized.
            Width = 1024;
            Height = 640;
            this.CenterOnScreen();
        }
        this.BringToFront();
    }

    private void Window_Closed(object sender, Microsoft.UI.Xaml.WindowEventArgs args)
    {
        // When the tray is available and no deliberate exit was requested,
        // hide to tray instead of destroying the window.
        IWindowBehaviorService? wbs = null;
        try { wbs = App.GetService<IWindowBehaviorService>(); } catch { /* service not registered yet */ }

        if (wbs != null && wbs.IsTrayAvailable && !_isActuallyExiting)
        {
            // Setting Handled cancels the close, so the window survives hidden and can be shown
            // again from the tray.
            args.Handled = true;
            AppWindow.Hide();
            return;
        }

        // Ask about unfinished work before the rest of the cleanup runs.
        if (!MyWindowPage.HandledExitApp())
        {
            // The user declined to exit, so the close is cancelled and the window stays open.
            args.Handled = true;
            // Restore close-to-tray so the next close click behaves normally.
            _isActuallyExiting = false;
            return;
        }

        // Unhooked only once the close really proceeds; every cancelled close above keeps the
        // handler for the next attempt.
        Closed -= Window_Closed;
        MyWindowPage.CloseTaskNotificationWindowIfOpen();
        BaseModalWindow.CloseAllOpen();
        WeakReferenceMessenger.Default.UnregisterAll(this);
        // Any failure while disposing is swallowed so it cannot interrupt shutdown after the other
        // cleanup has run.
        try { App.GetService<IWindowBehaviorService>()?.Dispose(); }
        catch { }
    }
}
