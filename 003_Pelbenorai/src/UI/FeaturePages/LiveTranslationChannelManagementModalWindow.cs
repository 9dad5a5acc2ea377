/*
 * Hosts the channel management page as a modal dialog and reports how it was dismissed. The
 * constructor passes the transcribing and connection state to the page's view model and subscribes
 * to the page's start and stop events. Each of those handlers records its outcome in the public
 * properties before closing. Escape or the page's exit event closes without recording one. On
 * close, the parent is re-enabled and brought forward unless the application is exiting, and all
 * subscriptions are removed.
 */
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using System;
using System.Linq;
using Pelbenor.ai.Core.Features.CloudTranslation.Models;
using Pelbenor.ai.UI.Base;
using WinAppTools.Native;
using Windows.System;
using WinRT.Interop;
using WinUIEx;

namespace Pelbenor.ai.UI.FeaturePages
{
    public sealed partial class LiveTranslationChannelManagementModalWindow : BaseModalWindow
    {
        private nint parentHandle;

        // Properties to track selected channel and close reason
        public ChannelInfo SelectedChannel { get; private set; }
        public bool IsStartChannel { get; private set; }
        public bool IsStopChannelConnect { get; private set; }

        /// <summary>
        /// Both optional flags default to false, so the page starts as not transcribing and with no
        /// connected channel.
        /// </summary>
        public LiveTranslationChannelManagementModalWindow(BaseWindow parentWindow, bool isTranscribing = false,bool isConnected = false)
            : base(parentWindow)
        {
            this.InitializeComponent();
            IsStartChannel = false;
            IsStopChannelConnect = false;
            // Pass window reference, transcribing and connection state to the page
            LiveTranslationChannelManagementPage.SetWindow(this);
            LiveTranslationChannelManagementPage.ViewModel.SetIsTranscribing(isTranscribing);
            LiveTranslationChannelManagementPage.ViewModel.SetHasChannelConnected(isConnected);

            this.SetWindowSize(759, 725);
            AppWindow.TitleBar.PreferredHeightOption = TitleBarHeightOption.Standard;

            // Kept for OnWindowClosed, which passes this handle to EnableWindow.
            parentHandle = WindowNative.GetWindowHandle(parentWindow);

            // Add ESC key handling at window level for modal semantics
            this.Content.KeyDown += (s, e) =>
            {
                // Closing by Escape leaves both flags false and SelectedChannel unset, which the
                // caller sees as a cancel.
                if (e.Key == VirtualKey.Escape)
                {
                    this.Close();
                    e.Handled = true;
                }
            };

            // Event handlers
            this.Closed += OnWindowClosed;
            LiveTranslationChannelManagementPage.StartSelectedChannel += OnStartSelectedChannel;
            LiveTranslationChannelManagementPage.StopChannelConnect += OnStopChannelConnect;
        }

        private void Page_ExitEvent(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void OnWindowClosed(object? sender, WindowEventArgs e)
        {
            if (!IsApplicationExiting)
            {
                NativeMethods.EnableWindow(parentHandle, true);
                mParentWindow?.BringToFront();
            }

            // Clean up event handlers to prevent memory leaks
            this.Closed -= OnWindowClosed;
            LiveTranslationChannelManagementPage.StartSelectedChannel -= OnStartSelectedChannel;
            LiveTranslationChannelManagementPage.StopChannelConnect -= OnStopChannelConnect;
        }

        private void OnStartSelectedChannel(object sender, ChannelInfo selectedChannel)
        {
            // Set before Close so the outcome is already in place when Closed handlers run.
            SelectedChannel = selectedChannel;
            IsStartChannel = true;
            this.Close();
        }

        private void OnStopChannelConnect(object sender, EventArgs e)
        {
            IsStopChannelConnect = true;
            this.Close();
        }

        public ChannelInfo GetChannelInfo(string id)
        {
            var sourceList = LiveTranslationChannelManagementPage.ViewModel.Channels;
            var list = sourceList.ToList();

            // FindIndex on the copy gives the first match. ToList keeps order, so the same index
            // addresses that item in the original collection: a match at position 2 returns
            // Channels[2].
            int index = list.FindIndex(item => item.Id == id);
            if (index >= 0)
            {
                var matchedItem = sourceList[index];
                return matchedItem;
            }
            else
            {
                // Returns null when no channel has that Id.
                return null;
            }
        }
    }
}
