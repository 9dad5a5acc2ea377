/*
 * Hosts a WebView2 sign-in page that loads `url` and watches every navigation for one that begins
 * with `deepLinkUri`. On the first Loaded event it creates a WebView2 environment whose user data
 * folder is PathHelper.MyWebView2Folder. Once the core is ready, it attaches the navigation
 * handler and navigates. A matching callback has its query string sent through
 * WeakReferenceMessenger, is cancelled, and then the owner window is closed after a short delay.
 * `url` and OwnerWindow must be set before the page loads, or navigation and closing have nothing
 * to act on.
 */
using System;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Web.WebView2.Core;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Helpers;
using Microsoft.UI.Xaml.Navigation;

namespace Pelbenor.ai.UI.Login;

public sealed partial class AzureADLoginPage : Page
{
    public string url = string.Empty;
    public string deepLinkUri = "pelbenor://auth/azure-ad/callback";
    public Window OwnerWindow { get; set; }

    public AzureADLoginPage()
    {
        this.InitializeComponent();
        this.Loaded += AzureADLoginPage_Loaded;
    }

    private async void AzureADLoginPage_Loaded(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
    {
        // Unsubscribing keeps a later reload of the page from creating a second environment and
        // navigating again.
        this.Loaded -= AzureADLoginPage_Loaded;
        await InitializeWebView();
    }

    public void Clear()
    {
        try
        {
            if (webViewer?.CoreWebView2 != null)
            {
                // Detaching stops later navigations from sending further callback messages after
                // the caller is done with the page.
                webViewer.CoreWebView2.NavigationStarting -= CoreWebView2_NavigationStarting;
            }
        }
        catch (Exception ex)
        {
            DispatcherQueue.TryEnqueue(async () =>
            {
                await App.AlertExceptionAsync(ex);
            });
        }
    }

    private async Task InitializeWebView()
    {
        try
        {
            // Subscribing before EnsureCoreWebView2Async ensures the initialized event cannot fire
            // before the handler is attached.
            webViewer.CoreWebView2Initialized += WebViewer_CoreWebView2Initialized;
            string webView2Folder = PathHelper.MyWebView2Folder;
            var env = await CoreWebView2Environment.CreateWithOptionsAsync(default, webView2Folder, default);
            await webViewer.EnsureCoreWebView2Async(env);
        }
        catch (Exception) { }
    }

    private async void WebViewer_CoreWebView2Initialized(WebView2 sender, CoreWebView2InitializedEventArgs args)
    {
        webViewer.CoreWebView2Initialized -= WebViewer_CoreWebView2Initialized;
        if (args.Exception != null)
        {
            await App.AlertExceptionAsync(args.Exception);
            return;
        }
        webViewer.CoreWebView2.NavigationStarting += CoreWebView2_NavigationStarting;
        string navigateUrl = url;
        webViewer.CoreWebView2.Navigate(navigateUrl);
    }

    private async void CoreWebView2_NavigationStarting(CoreWebView2 sender, CoreWebView2NavigationStartingEventArgs args)
    {
        var navUri = args.Uri;

        if (navUri.StartsWith(deepLinkUri, StringComparison.OrdinalIgnoreCase))
        {
            // Handle deep link here
            var uri = new Uri(navUri);
            WeakReferenceMessenger.Default.Send(new AzureAdLoginCallbackResultMessage(uri.Query));
            // Cancelling stops the WebView from trying to load the custom-scheme address itself.
            args.Cancel = true;
            await Task.Delay(500);
            CloseWindow();
        }
    }

    private void CloseWindow()
    {
        try
        {
            var window = OwnerWindow;
            // If OwnerWindow is null or is not an AzureADLoginWindow, nothing is closed.
            if (window is AzureADLoginWindow loginWindow)
            {
                DispatcherQueue.TryEnqueue(() =>
                {
                    loginWindow.Close();
                });
            }
        }
        catch (Exception) { }
    }
}
