/*
 * Backs a page that shares a cloud translation channel with viewers. SetCloudTranslation takes a
 * module and derives the channel code, the viewer link (root URL plus "?s=" and the code), its
 * host and a QR code image of that link. It clears the text fields when the module, URL or code is
 * missing. Commands open the link in a browser, copy the link or the code, and raise
 * ConfirmRequested for the view to handle. UpdateViewerCount refreshes the count text separately
 * from setup.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.UI;
using Microsoft.UI.Xaml.Media;
using Pelbenor.ai.Core.Features.CloudTranslation;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.UI.Base;

namespace Pelbenor.ai.UI.FeaturePages
{
    public partial class CloudTranslationLinkPageViewModel : BasePageViewModel
    {
        /// <summary>
        /// Assigning the module also raises a change for Title, because Title is computed from the
        /// module's current channel.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(Title))]
        public CloudTranslationModule _cloudTranslation;

        [ObservableProperty]
        private ImageSource _qrCodeImage;

        /// <summary>
        /// Empty while there is no module or no current channel.
        /// </summary>
        public string Title => CloudTranslation == null || CloudTranslation.CurrentChannel == null
            ? string.Empty
            : CloudTranslation.CurrentChannel.Title;

        [ObservableProperty]
        private string _channelCode = string.Empty;

        [ObservableProperty]
        private string _viewerPageUrl = string.Empty;

        [ObservableProperty]
        private string _viewerPageHost = string.Empty;

        [ObservableProperty]
        private string _viewerCount = string.Empty;

        public CloudTranslationLinkPageViewModel()
        {
        }

        [RelayCommand]
        private async Task OnOpenInBrowserButton()
        {
            // There is nothing to open until SetCloudTranslation has built a link.
            if (string.IsNullOrEmpty(ViewerPageUrl))
            {
                return;
            }

            // Exceptions from the Uri constructor or the launcher are swallowed, so the command
            // never throws into the UI.
            try
            {
                await Windows.System.Launcher.LaunchUriAsync(new Uri(ViewerPageUrl));
            }
            catch (Exception)
            {
            }
        }

        [RelayCommand]
        private void CopyLink()
        {
            // Before setup the link is empty, so CopyTextToClipboard skips it and nothing is
            // copied.
            CopyTextToClipboard(ViewerPageUrl);
        }

        [RelayCommand]
        private void CopyChannelCode()
        {
            CopyTextToClipboard(ChannelCode);
        }

        [RelayCommand]
        private void Confirm()
        {
            ConfirmRequested?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler ConfirmRequested;

        public void SetCloudTranslation(CloudTranslationModule cloudTranslationModule)
        {
            CloudTranslation = cloudTranslationModule;
            if (CloudTranslation == null)
            {
                ViewerPageUrl = string.Empty;
                ViewerPageHost = string.Empty;
                ChannelCode = string.Empty;
                return;
            }

            // Both the root URL and the channel code are required. If either is missing, all three
            // text fields are reset so the page never shows a half-built link.
            string rootUrl = CloudTranslation.GetViewerPageUri();
            ChannelCode = CloudTranslation.CurrentChannel?.Code ?? string.Empty;

            if (string.IsNullOrEmpty(rootUrl) || string.IsNullOrEmpty(ChannelCode))
            {
                ChannelCode = string.Empty;
                ViewerPageUrl = string.Empty;
                ViewerPageHost = string.Empty;
                return;
            }

            // For example, a channel code "ab12" appends "?s=ab12" to the root URL.
            ViewerPageUrl = rootUrl + "?s=" + ChannelCode;
            ViewerPageHost = CloudTranslation.GetViewerPageHost();

            // Error correction level Q lets the code be read with about a quarter of it damaged,
            // which leaves room for the logo drawn over it.
            QrCodeImage = QRCodeUtility.GenerateQRCodeWithIcon(ViewerPageUrl, App.SharedPelbenorPlanViewModel.LogoForQrCode, true, 20, QRCoder.QRCodeGenerator.ECCLevel.Q);

        }

        public void UpdateViewerCount()
        {
            // Shows "0" when the module or the channel is absent.
            ViewerCount = $"{CloudTranslation?.CurrentChannel?.ViewrCount ?? 0}";
        }

        /// <summary>
        /// Returns false for empty text or a clipboard failure, and true once the content is set.
        /// </summary>
        private bool CopyTextToClipboard(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }

            try
            {
                var dataPackage = new Windows.ApplicationModel.DataTransfer.DataPackage();
                dataPackage.SetText(text);
                Windows.ApplicationModel.DataTransfer.Clipboard.SetContent(dataPackage);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
