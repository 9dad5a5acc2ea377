/*
 * Shows a release-note web page inside a WebView2, covering it with a loading overlay until the
 * first navigation settles and with a failure message if setup or loading fails. On Loaded, the
 * page creates a WebView2 environment under PathHelper.MyWebView2Folder and waits for the core.
 * The CoreWebView2Initialized handler then hooks navigation events and navigates to PageUrl. Links
 * to hosts outside pelbenor.ai and its subdomains are cancelled and opened in the system browser
 * instead. _initialNavigationSettled keeps later navigations away from the overlay, and
 * _isReleased lets ReleaseWebView cut off callbacks once the owner closes.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.Web.WebView2.Core;
using System;
using System.Threading.Tasks;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.UI.Base;

namespace Pelbenor.ai.UI.ReleaseNote;

/// <summary>
/// 顯示版本更新說明的內容頁面。
/// 頁面關閉時請呼叫 ReleaseWebView()，釋放 WebView2 程序。
/// </summary>
public sealed partial class ReleaseNotePage : BasePage
{
    private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

    /// <summary>
    /// 要顯示的 release note 頁面網址。
    /// </summary>
    public Uri? PageUrl { get; set; }

    /// <summary>
    /// 持有此 page 的 owner window。用來關閉。
    /// </summary>
    public Window? OwnerWindow { get; set; }

    /// <summary>
    /// Becomes true at the first real outcome: a success, any failure other than cancellation, or a
    /// ShowLoadFailed call. After that, NavigationCompleted ignores every event, so in-page
    /// navigation leaves the overlay as it is.
    /// </summary>
    private bool _initialNavigationSettled = false;

    // ReleaseWebView 被呼叫後設為 true：stop + close 之後的 CoreWebView2 狀態回呼會拋例外，需直接略過。
    private bool _isReleased = false;

    public ReleaseNotePage()
    {
        InitializeComponent();
        Loaded += ReleaseNotePage_Loaded;
    }

    private async void ReleaseNotePage_Loaded(object sender, RoutedEventArgs e)
    {
        // The handler unsubscribes first, so a later Loaded event cannot start WebView2
        // initialization a second time.
        Loaded -= ReleaseNotePage_Loaded;
        CloseButton.Focus(FocusState.Programmatic);
        await InitializeWebViewAsync();
    }

    /// <summary>
    /// 釋放 WebView2 資源。請在頁面關閉 (Window Closed) 時呼叫。
    /// </summary>
    internal void ReleaseWebView()
    {
        // Set before detaching, so the initialization handler returns early if it still runs
        // against the closed control.
        _isReleased = true;
        try
        {
            webViewer.CoreWebView2Initialized -= WebViewer_CoreWebView2Initialized;
            webViewer.NavigationCompleted -= WebViewer_NavigationCompleted;

            // CoreWebView2 stays null when initialization never finished, and then there are no
            // core handlers to remove.
            if (webViewer.CoreWebView2 != null)
            {
                webViewer.CoreWebView2.NavigationStarting -= CoreWebView2_NavigationStarting;
                webViewer.CoreWebView2.NewWindowRequested -= CoreWebView2_NewWindowRequested;
            }

            webViewer.Close();
        }
        catch (Exception ex)
        {
            Logger.Warn(ex, "釋放 release note WebView2 失敗");
        }
    }

    private async Task InitializeWebViewAsync()
    {
        try
        {
            // Both handlers are attached before EnsureCoreWebView2Async, so the initialization
            // event cannot be missed.
            webViewer.CoreWebView2Initialized += WebViewer_CoreWebView2Initialized;
            webViewer.NavigationCompleted += WebViewer_NavigationCompleted;

            var environment = await CoreWebView2Environment.CreateWithOptionsAsync(null, PathHelper.MyWebView2Folder, null);
            await webViewer.EnsureCoreWebView2Async(environment);
        }
        catch (Exception ex)
        {
            // A failure in either environment creation or core creation ends here, replacing the
            // spinner with the failure text.
            Logger.Warn(ex, "release note WebView2 初始化失敗");
            ShowLoadFailed();
        }
    }

    private void WebViewer_CoreWebView2Initialized(WebView2 sender, CoreWebView2InitializedEventArgs args)
    {
        // Unsubscribed immediately, so the setup below runs for one initialization only.
        webViewer.CoreWebView2Initialized -= WebViewer_CoreWebView2Initialized;
        if (_isReleased)
        {
            return;
        }

        if (args.Exception != null)
        {
            Logger.Warn(args.Exception, "CoreWebView2 初始化錯誤");
            ShowLoadFailed();
            return;
        }

        if (webViewer.CoreWebView2 == null)
        {
            Logger.Warn("CoreWebView2 初始化完成但物件為 null，無法導覽");
            ShowLoadFailed();
            return;
        }

        webViewer.CoreWebView2.NavigationStarting += CoreWebView2_NavigationStarting;
        webViewer.CoreWebView2.NewWindowRequested += CoreWebView2_NewWindowRequested;

        if (PageUrl != null)
        {
            webViewer.CoreWebView2.Navigate(PageUrl.ToString());
        }
        else
        {
            Logger.Warn("release note 頁面 URL 未設定，無法導覽");
            ShowLoadFailed();
        }
    }

    private void WebViewer_NavigationCompleted(WebView2 sender, CoreWebView2NavigationCompletedEventArgs args)
    {
        if (_initialNavigationSettled)
        {
            return;
        }

        // A cancelled navigation is not treated as the outcome. If NavigationStarting cancelled
        // the first load, it has already called ShowLoadFailed. Otherwise a later completion
        // decides.
        if (!args.IsSuccess && args.WebErrorStatus == CoreWebView2WebErrorStatus.OperationCanceled)
        {
            return;
        }

        _initialNavigationSettled = true;

        if (args.IsSuccess)
        {
            // On success, the overlay and spinner are hidden and the viewer is made fully opaque.
            LoadingOverlay.Visibility = Visibility.Collapsed;
            LoadingRing.IsActive = false;
            webViewer.Opacity = 1;
        }
        else
        {
            Logger.Warn($"release note 頁面載入失敗: {args.WebErrorStatus}");
            ShowLoadFailed();
        }
    }

    private void ShowLoadFailed()
    {
        // Marks the load as settled, so a later NavigationCompleted cannot hide the failure
        // message.
        _initialNavigationSettled = true;
        LoadingRing.IsActive = false;
        LoadFailedText.Visibility = Visibility.Visible;
        LoadingOverlay.Visibility = Visibility.Visible;
    }

    private void CoreWebView2_NavigationStarting(CoreWebView2 sender, CoreWebView2NavigationStartingEventArgs args)
    {
        if (!IsExternalHttpLink(args.Uri))
        {
            return;
        }

        // The navigation is cancelled first, so the external page never loads in the viewer.
        args.Cancel = true;
        LaunchInDefaultBrowser(args.Uri);

        // 初始導覽若被攔截 (在載入完成前)，需接手切換到錯誤畫面，不能把它啞默吞掉
        if (!_initialNavigationSettled)
        {
            Logger.Warn($"初始導覽被判定為外部連結而攔截，已改用系統瀏覽器開啟: {args.Uri}");
            ShowLoadFailed();
        }
    }

    private void CoreWebView2_NewWindowRequested(CoreWebView2 sender, CoreWebView2NewWindowRequestedEventArgs args)
    {
        // Every popup request is handled here, so no new window opens. LaunchInDefaultBrowser
        // passes on only http and https targets and drops the rest.
        args.Handled = true;
        LaunchInDefaultBrowser(args.Uri);
    }

    private static bool IsExternalHttpLink(string uriString)
    {
        if (!Uri.TryCreate(uriString, UriKind.Absolute, out var uri))
        {
            return false;
        }

        if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
        {
            return false;
        }

        // Both the bare domain and any subdomain stay inside the viewer; a host like "xpelbenor.ai"
        // does not match either test and counts as external.
        return !uri.Host.Equals("pelbenor.ai", StringComparison.OrdinalIgnoreCase)
            && !uri.Host.EndsWith(".pelbenor.ai", StringComparison.OrdinalIgnoreCase);
    }

    private static void LaunchInDefaultBrowser(string uriString)
    {
        if (!Uri.TryCreate(uriString, UriKind.Absolute, out var uri))
        {
            return;
        }

        if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
        {
            return;
        }

        // The launch task is discarded, so its result is never awaited or checked.
        _ = Windows.System.Launcher.LaunchUriAsync(uri);
    }

    private void CloseButton_Click(object sender, RoutedEventArgs e)
    {
        // If OwnerWindow is unset, the button does nothing.
        OwnerWindow?.Close();
    }
}
