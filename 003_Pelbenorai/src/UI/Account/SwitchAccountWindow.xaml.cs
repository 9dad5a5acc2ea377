/*
 * Hosts the account chooser in a small window that opens cloaked, resizes to the height its
 * content needs, centres on a chosen screen and only then becomes visible. ShowAndWaitAsync
 * returns a task that completes when the window closes, not when a choice is made. Selecting,
 * adding, Escape and RequestLoginInstead all go through RequestClose, which records the first
 * outcome, SelectedSession included, and closes the window. OnWindowClosed then unhooks the
 * handlers and hands the recorded result to the task.
 */
using System;
using System.Threading.Tasks;
using com.dormetro.windows.license.structs;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Input;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using WinUIEx;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.Base;

namespace Pelbenor.ai.UI.Account;

public sealed partial class SwitchAccountWindow
{
    public UserSession SelectedSession { get; private set; }

    /// <summary>
    /// Continuations run asynchronously, so code awaiting the chooser does not run inline inside
    /// the Closed handler.
    /// </summary>
    private readonly TaskCompletionSource<AccountChooserResult> _resultSource = new(TaskCreationOptions.RunContinuationsAsynchronously);
    /// <summary>
    /// This stays at the enum's default value unless RequestClose sets it, so closing the window
    /// any other way completes the task with that default.
    /// </summary>
    private AccountChooserResult _result;
    private bool _isClosed;
    private bool _closeRequested;
    private const double ChooserWindowWidth = 420;
    private const double InitialWindowHeight = 360;
    private const double WindowHeightScreenMargin = 80;
    private const double WindowHeightPadding = 8;
    /// <summary>
    /// In Win32, index -8 is GWL_HWNDPARENT, which sets the owning window rather than a child
    /// parent.
    /// </summary>
    private const int GwlHwndParent = -8;
    private DispatcherQueueTimer _revealFallbackTimer;
    public LanguageHelper MyLanguageHelper { get; } = App.GetService<LanguageHelper>();

    public SwitchAccountWindow(BaseWindow ownerWindow)
    {
        InitializeComponent();
        if (ownerWindow != null)
        {
            var ownerHwnd = WinRT.Interop.WindowNative.GetWindowHandle(ownerWindow);
            // Making the caller's window the owner keeps the chooser above it.
            WinAppTools.Native.NativeMethods.SetWindowLongPtr(WinRT.Interop.WindowNative.GetWindowHandle(this), GwlHwndParent, ownerHwnd);
        }
        ExtendsContentIntoTitleBar = true;
        WindowHelper.SetWindowSizeControl(this, false, false, false);
        // Match BaseWindow's other dialogs — only the system caption-button
        // metrics, no extra 48px header strip eating the top of the chooser.
        AppWindow.TitleBar.PreferredHeightOption = TitleBarHeightOption.Standard;
        this.SetWindowSize(ChooserWindowWidth, InitialWindowHeight);
        Title = MyLanguageHelper.Switch_Account_;

        AppWindow.SetIcon(PathHelper.AppWindowIco);
        SetTitleBar(AppTitleBar);
        AppWindow.IsShownInSwitchers = true;
        AccountView.ApplyWindowLayout();
        AccountView.SwitchRequested += OnSwitchRequested;
        AccountView.AddRequested += OnAddRequested;
        AccountView.Reload();
        if (Content != null)
            Content.PreviewKeyDown += OnContentPreviewKeyDown;
        Closed += OnWindowClosed;
    }

    public Task<AccountChooserResult> ShowAndWaitAsync(DisplayArea targetScreen = null)
    {
        var hwnd = WinRT.Interop.WindowNative.GetWindowHandle(this);

        // Measure natural content height, cap by screen, then reveal — all
        // off-screen so the user never sees the resize pop. The window only
        // becomes visible once RootGrid has actually rendered (Loaded fires
        // after the first measure/layout pass), surfacing on `targetScreen`
        // directly so the recentring happens before the user sees anything.
        // The fallback timer is a safety net for the case where Loaded does
        // not arrive: we still reveal, just after one second.
        var revealed = false;
        // Low priority lets the pending layout work finish before Reveal measures and moves the
        // window.
        RootGrid.Loaded += (_, _) => DispatcherQueue.TryEnqueue(DispatcherQueuePriority.Low, Reveal);

        _revealFallbackTimer = DispatcherQueue.CreateTimer();
        _revealFallbackTimer.Interval = TimeSpan.FromMilliseconds(1000);
        _revealFallbackTimer.IsRepeating = false;
        _revealFallbackTimer.Tick += (_, _) => Reveal();
        _revealFallbackTimer.Start();

        WindowHelper.SetWindowCloak(hwnd, true);
        CenterOn(targetScreen);
        Activate();
        AppWindow.Show();
        return _resultSource.Task;

        void Reveal()
        {
            // Both the Loaded path and the timer call Reveal, so this flag limits it to one run,
            // and it does nothing once the window is closed.
            if (_isClosed || revealed)
                return;

            revealed = true;
            _revealFallbackTimer?.Stop();
            // The window is resized before it is centred because CenterOn uses the current window
            // size.
            ResizeToContent(targetScreen);
            CenterOn(targetScreen);
            WindowHelper.SetWindowCloak(hwnd, false);
            BringToFront();
        }
    }

    private void ResizeToContent(DisplayArea targetScreen)
    {
        // A fixed width with unbounded height makes DesiredSize the content's natural height at
        // that width.
        RootGrid.Measure(new Windows.Foundation.Size(ChooserWindowWidth, double.PositiveInfinity));
        var desired = RootGrid.DesiredSize.Height;
        if (desired <= 0)
            return;

        var scale = Content?.XamlRoot?.RasterizationScale ?? 1d;
        if (scale <= 0)
            scale = 1d;

        var display = ResolveDisplayArea(targetScreen);
        // The work area is in physical pixels, so it is divided by the scale to match the measured
        // height. For example, a 1440-pixel work area at scale 1.5 gives 960, so the cap is 880,
        // and content wanting 300 gets a height of 308.
        var workAreaHeight = display.WorkArea.Height / scale;
        var maxHeight = workAreaHeight - WindowHeightScreenMargin;
        if (maxHeight <= 0)
            return;

        var height = Math.Min(desired + WindowHeightPadding, maxHeight);
        this.SetWindowSize(ChooserWindowWidth, height);
    }

    private void CenterOn(DisplayArea targetScreen)
    {
        var area = ResolveDisplayArea(targetScreen).WorkArea;
        var position = AppWindow.Position;
        // With a work area at X 0 and 1920 wide and a window 630 wide, X is 0 + (1920 - 630) / 2 =
        // 645, using integer division.
        position.X = area.X + (area.Width - AppWindow.Size.Width) / 2;
        position.Y = area.Y + (area.Height - AppWindow.Size.Height) / 2;
        AppWindow.Move(position);
    }

    private DisplayArea ResolveDisplayArea(DisplayArea targetScreen)
    {
        return targetScreen ?? DisplayArea.GetFromWindowId(AppWindow.Id, DisplayAreaFallback.Nearest);
    }

    private void OnSwitchRequested(UserSession session)
    {
        RequestClose(AccountChooserResult.AccountSelected, session);
    }

    private void RequestClose(AccountChooserResult result, UserSession session = null)
    {
        // Only the first request counts, and later selections or Escape presses cannot overwrite
        // the recorded result.
        if (_closeRequested || _isClosed)
            return;

        _closeRequested = true;
        SelectedSession = session;
        _result = result;

        // Closing is queued to run after the current handler returns. If the queue refuses the
        // item, the window closes immediately instead.
        if (!DispatcherQueue.TryEnqueue(CloseIfStillOpen))
            CloseIfStillOpen();
    }

    private void CloseIfStillOpen()
    {
        if (_isClosed)
            return;

        Close();
    }

    private void OnAddRequested()
    {
        RequestClose(AccountChooserResult.AddAccountRequested);
    }

    /// <summary>
    /// Lets outside code end the chooser with the add-account outcome, following the same
    /// single-request rule.
    /// </summary>
    public void RequestLoginInstead()
    {
        RequestClose(AccountChooserResult.AddAccountRequested);
    }

    private void OnContentPreviewKeyDown(object sender, Microsoft.UI.Xaml.Input.KeyRoutedEventArgs e)
    {
        if (e.Key != Windows.System.VirtualKey.Escape)
            return;

        // Marking the key as handled stops Escape from routing any further into the content.
        e.Handled = true;
        RequestClose(AccountChooserResult.Cancelled);
    }

    private void OnWindowClosed(object sender, WindowEventArgs args)
    {
        // Every subscription made in the constructor and ShowAndWaitAsync is released here, and
        // the timer is dropped so a late tick cannot reach a closed window.
        Closed -= OnWindowClosed;
        _isClosed = true;
        _revealFallbackTimer?.Stop();
        _revealFallbackTimer = null;
        if (Content != null)
            Content.PreviewKeyDown -= OnContentPreviewKeyDown;
        AccountView.SwitchRequested -= OnSwitchRequested;
        AccountView.AddRequested -= OnAddRequested;
        // Setting the result completes the task from ShowAndWaitAsync. TrySetResult does not throw
        // if the task was already completed.
        _resultSource.TrySetResult(_result);
    }
}
