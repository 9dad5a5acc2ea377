/*
 * Runs the Apple sign-in page in a WebView2 and forwards the token from its callback to the rest
 * of the app through WeakReferenceMessenger. On the first Loaded event the page creates a WebView2
 * environment in PathHelper.MyWebView2Folder. Once the core is ready it subscribes to web
 * messages, injects a script that posts a message at DOMContentLoaded, and navigates to the
 * sign-in URL. A message whose source URL starts with the callback address has its query parsed,
 * and the token is sent as AppleWebkitSocialLoginCallbackResultMessage. Clear removes the message
 * handler, and the finalizer calls it.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.Web.WebView2.Core;
using Windows.Foundation;
using Windows.Storage;
using System.Threading.Tasks;
using com.dormetro.windows.license.utils;
using CommunityToolkit.Mvvm.Messaging;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Messages;

namespace Pelbenor.ai.UI.Login
{
    public sealed partial class SocialLoginApplePage : Page
    {
        public SocialLoginApplePage()
        {
            InitializeComponent();
            Loaded += SocialLoginApplePage_Loaded;
        }

        ~SocialLoginApplePage()
        {
            Clear();
        }

        private async void SocialLoginApplePage_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribes on the first run because Loaded can fire again when the page re-enters
            // the visual tree, and the WebView would otherwise be initialized twice.
            Loaded -= SocialLoginApplePage_Loaded;
            await InitializeWebView();
        }

        public void Clear()
        {
            try
            {
                webViewer.CoreWebView2.WebMessageReceived -= CoreWebView_WebMessageReceived;
            }
            catch (Exception e)
            {
                // Any failure, such as CoreWebView2 not existing yet, is queued on the dispatcher
                // and shown through App.AlertExceptionAsync instead of being thrown to the caller.
                DispatcherQueue.TryEnqueue(async () => { await App.AlertExceptionAsync(e); });
            }
        }

        private async Task InitializeWebView()
        {
            // The handler is attached before EnsureCoreWebView2Async so the initialization event
            // cannot fire before anything is listening.
            webViewer.CoreWebView2Initialized += WebViewer_CoreWebView2Initialized;
            string myWebView2Folder = PathHelper.MyWebView2Folder;
            // The null browser folder selects the installed WebView2 runtime, and only the user
            // data folder is set.
            var coreWebView2Environment = await CoreWebView2Environment.CreateWithOptionsAsync(null, myWebView2Folder, null);
            await webViewer.EnsureCoreWebView2Async(coreWebView2Environment);
        }

        private async void WebViewer_CoreWebView2Initialized(WebView2 sender, CoreWebView2InitializedEventArgs args)
        {
            webViewer.CoreWebView2Initialized -= WebViewer_CoreWebView2Initialized;
            // When initialization fails, the error is reported and nothing is subscribed or
            // navigated.
            if (args.Exception != null)
            {
                await App.AlertExceptionAsync(args.Exception);
                return;
            }
            // Subscribing before the script is added and navigation starts ensures the first
            // page's message is received.
            webViewer.CoreWebView2.WebMessageReceived += CoreWebView_WebMessageReceived;

            // The script runs on every new document, so each page that finishes loading posts one
            // message, and its Source URL is what the handler inspects.
            string script = "\r\n                    window.addEventListener('DOMContentLoaded', (event) => {\r\n                        window.chrome.webview.postMessage('Page loaded and JavaScript ready');\r\n                    });\r\n                ";
            await webViewer.CoreWebView2.AddScriptToExecuteOnDocumentCreatedAsync(script);

            string url = LicenseManager.AppleSignInURLString();
            webViewer.CoreWebView2.Navigate(url);
        }

        private void CoreWebView_WebMessageReceived(Microsoft.Web.WebView2.Core.CoreWebView2 sender, Microsoft.Web.WebView2.Core.CoreWebView2WebMessageReceivedEventArgs args)
        {
            // Source is the URL of the document that posted the message, and pages outside the
            // callback address are ignored. For example, a Source of <callback>?token=abc&errno=0
            // yields the token abc.
            string url = args.Source;
            string expected = LicenseManager.AppleSignInCallbackResultURLString();
            if (url.StartsWith(expected, StringComparison.OrdinalIgnoreCase))
            {
                var uri = new Uri(url);
                string query = uri.Query;
                // Uri.Query keeps the leading question mark, which would otherwise become part of
                // the first key.
                if (query.StartsWith("?", StringComparison.OrdinalIgnoreCase))
                {
                    query = query.Substring(1);
                }

                var parameters = ParseQueryString(query);
                // When the token is missing, an empty string is still sent in the message.
                string token = parameters.ContainsKey("token") ? parameters["token"] : "";
                string errno = parameters.ContainsKey("errno") ? parameters["errno"] : "";

                WeakReferenceMessenger.Default.Send(new AppleWebkitSocialLoginCallbackResultMessage(token));
            }
        }

        /// <summary>
        /// Pairs that do not split into exactly two parts are dropped, so a=b=c and a bare flag are
        /// both skipped. A repeated key keeps its last value. UnescapeDataString decodes percent
        /// escapes but leaves plus signs as plus signs.
        /// </summary>
        private Dictionary<string, string> ParseQueryString(string queryString)
        {
            var result = new Dictionary<string, string>();

            if (string.IsNullOrEmpty(queryString))
                return result;

            // 分割查询字符串
            string[] pairs = queryString.Split('&');

            foreach (string pair in pairs)
            {
                string[] keyValue = pair.Split('=');
                if (keyValue.Length == 2)
                {
                    string key = Uri.UnescapeDataString(keyValue[0]);
                    string value = Uri.UnescapeDataString(keyValue[1]);
                    result[key] = value;
                }
            }

            return result;
        }
    }
}
