/*
 * Runs the Google sign-in flow inside a WebView2 and broadcasts the redirect result to the app.
 * Once loaded, the page creates a WebView2 environment in its own data folder and waits for the
 * core to initialize. It then listens for web messages, injects a script that posts one on each
 * DOMContentLoaded, and navigates to the request URL. A message from a page whose path matches the
 * redirect URI sends its query string through the weak-reference messenger. Clear detaches that
 * listener and is called by the finalizer and the owning window.
 */
using Microsoft.Web.WebView2.Core;
using CommunityToolkit.Mvvm.Messaging;
using System;
using System.Threading.Tasks;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Services;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using System.Runtime.InteropServices.WindowsRuntime;

namespace Pelbenor.ai.UI.Login
{
	public sealed partial class SocialLoginGooglePage : Page
	{
		public SocialLoginGooglePage()
		{
			this.InitializeComponent();
			this.Loaded += SocialLoginGooglePage_Loaded;
		}
		~SocialLoginGooglePage()
		{
			Clear();
		}
		private async void SocialLoginGooglePage_Loaded(object sender, RoutedEventArgs e)
		{
			// Unsubscribing first means a later Loaded, such as the page re-entering the visual
			// tree, does not build a second WebView2 environment.
			this.Loaded -= SocialLoginGooglePage_Loaded;
			await InitializeWebView();
		}

		public void Clear()
		{
			try
			{
				// Throws if the core was never created; the alert is queued on the dispatcher
				// because a finalizer can run off the UI thread.
				webViewer.CoreWebView2.WebMessageReceived -= CoreWebView_WebMessageReceived;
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
				// Subscribed before EnsureCoreWebView2Async so the initialized event cannot be
				// missed.
				webViewer.CoreWebView2Initialized += WebViewer_CoreWebView2Initialized;
				CoreWebView2Environment env = await CoreWebView2Environment.CreateWithOptionsAsync(null, PathHelper.MyWebView2Folder, null);
				await webViewer.EnsureCoreWebView2Async(env);
			}
			catch (Exception ex)
			{
				await App.AlertExceptionAsync(ex);
			}
		}
		private async void WebViewer_CoreWebView2Initialized(WebView2 sender, CoreWebView2InitializedEventArgs args)
		{
			webViewer.CoreWebView2Initialized -= WebViewer_CoreWebView2Initialized;
			if (args.Exception != null)
			{
				await App.AlertExceptionAsync(args.Exception);
			}
			else
			{
				webViewer.CoreWebView2.WebMessageReceived += CoreWebView_WebMessageReceived;
				string url = GoogleTokenService.GetRequestURL();
				// Inject JavaScript to listen for page load events
				string script = @"
                    window.addEventListener('DOMContentLoaded', (event) => {
                        window.chrome.webview.postMessage('Page loaded and JavaScript ready');
                    });
                ";
				// Registered before Navigate so the script also runs on the first document.
				await webViewer.CoreWebView2.AddScriptToExecuteOnDocumentCreatedAsync(script);
				webViewer.CoreWebView2.Navigate(url);
			}
		}
		private void CoreWebView_WebMessageReceived(CoreWebView2 sender, CoreWebView2WebMessageReceivedEventArgs args)
		{
			Uri uri = new Uri(args.Source);
			if (uri.GetLeftPart(UriPartial.Path) == GoogleTokenService.RedirectUri)
			{
				CommunityToolkit.Mvvm.Messaging.WeakReferenceMessenger.Default.Send(new GoogleWebkitSocialLoginCallbackResultMessage(uri.Query));
			}
		}
	}
}
