using System;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Messaging;
using com.dormetro.windows.license.enums;
using com.dormetro.windows.license.utils;
using Pelbenor.ai.Core.Audio;
using Pelbenor.ai.Core.Features.WordSetModule.Interfaces;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Services.GPT;
using Pelbenor.ai.Core.Services.Interfaces;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.Dialogs;
using Pelbenor.ai.UI.FeaturePages;
using Pelbenor.ai.UI.License;
using WinAppTools.MultiLanguage;

namespace Pelbenor.ai.UI
{
    public sealed partial class MainWindowPage : BaseWindowPage, ISignInFlowHost
    {
        /// <summary>
        /// Handles the asynchronous load action, registering message handlers and running the startup workflow.
        /// </summary>
        /// <remarks>The 'loaded' parameter has no effect on the method's behavior.</remarks>
        /// <param name="sender">The source of the event that triggers the action.</param>
        /// <param name="loaded">A boolean value indicating whether the action is executed when the view is loaded.</param>
        public async void OnLoadActionAsync(object sender, bool loaded)
        {
            // Let OS adjust title bar based on resize border.
            SizeChanged += MainWindowPage_SizeChanged;

            // Register UI event listeners.
            WeakReferenceMessenger.Default.Register<DeveloperApiSiteModeChangedMessage>(this, OnDeveloperApiSiteModeChanged);
            // Each Register call pairs this page with one message type; registering the same type
            // twice for the same recipient throws, so this method must run once per page instance.
            WeakReferenceMessenger.Default.Register<LicenseChangedMessage>(this, OnLicenseChanged);
            WeakReferenceMessenger.Default.Register<PlanChangedMessage>(this, OnPlanChanged);
            WeakReferenceMessenger.Default.Register<GlobalToastMessage>(this, OnGlobalToast);
            WeakReferenceMessenger.Default.Register<AlertErrorMessage>(this, OnAlertError);

            // Messenger events.
            ViewModel.ActivateMessenger();

            // The handler is a lambda and is never removed, so each call of this method adds one
            // more relay and sends one more LicenseModeChangedMessage per mode change.
            MyLicenseManager.OnLicenseModeChanged += (sender, e) =>
            {
                // Relay license mode changed events.
                WeakReferenceMessenger.Default.Send(new LicenseModeChangedMessage(e));
            };

            // Reset developer cloud translation settings text.
            WeakReferenceMessenger.Default.Send(new DeveloperCloudTranslationChangedMessage(""));

            // Update workflow.
            await CheckUpdateAsync();

            // Observe if proxy server requires authentication.
            while (await ProxyHelper.CheckProxyIfNeedAutheticationAsync("https://license.vendor.example:443") is string url && !ProxyHelper.UseDefaultCredentials)
            {
                // Proxy server requires authentication.
                var title = MyLanguageHelper.Proxy_Authentication_Required_;
                // The prompt text is the localized explanation, a blank line, the proxy URL that
                // asked for credentials, a blank line, then the advice line.
                var message = $"{MyLanguageHelper.Lanneno_must_authenticate_with_the_proxy_server_to_access_the_i_}{Environment.NewLine}{Environment.NewLine}{url}{Environment.NewLine}{Environment.NewLine}{MyLanguageHelper.If_you_re_unsure_what_to_do__contact_your_administrator_}";

                // Show authentication prompt.
                if (await ProxyHelper.ShowAutheticationPromptAsync(title, message) is false)
                {
                    // Exit the application.
                    App.ExitApplication();
                }
            }

            // Set the application version.
            Api.SetProductVersion(ProjectHelper.GetVersion().ToString());

            // Switch to plan mode.
            MyLicenseManager.SwitchLicenseMode(LicenseModeEnum.Personal);

            // Switch to current license mode and prepare HttpClient.
            SwitchLicenseApiProxy(MyLicenseManager.CurrentMode);

            // Initialize the local word list service (scan imported + built-in data files).
            App.GetService<IWordSetService>().InitializeLocal();

            // Show what's new after an update/install.
            ShowReleaseNotesIfNeeded();

            // Sign-in Pelbenor portal but after you sign-in, you still can't use the service in this time (because LicenseModeChanged after Start can't reload LicenseModels). You have to restart application.
            await SignInLicensePortal();
            // Sign-in can leave the window idle in the tray; the guides and meeting detection
            // below then wait, because showing dialogs before sign-in finishes would put them
            // ahead of the sign-in flow.
            if (_signInFlowState.IsIdleInTray)
            {
                // Hold QuickStart/PresetGuide until sign-in completes.
                _signInFlowState.DeferLaunchSteps();
            }
            else
            {
                // Optional: ask the user whether to open the QuickStart guide on first launch.
                await ShowQuickStartGuideDialogAsync();

                // Show PresetGuide once per license session (after login).
                await ShowPresetGuideIfNeeded();
            }

            // Refresh the audio device list.
            AudioDeviceMonitor.Instance.UpdateDeviceList();

            // Endpoint and token are pushed to the static service only when the setting is
            // enabled; when it is disabled, whatever the service held before is left in place.
            var customTranslationService = App.GetService<CustomTranslationServiceSettings>();

            // This reads the saved settings once at load, so later changes to them do not reach
            // the service through this path.
            if (customTranslationService.IsEnabled)
            {
                CustomTranslationService.SetEndpoint(customTranslationService.Endpoint);
                CustomTranslationService.SetToken(customTranslationService.Token);
            }

            // Set proxy for suncake API.
            var uri = new Uri(com.dormetro.windows.suncake.utils.API.GetUrl("/"));
            var webProxy = ProxyHelper.GetSystemWebProxy($"https://{uri.Host}:443");
            // With no system proxy configured, SetProxy is skipped and the suncake API keeps its
            // existing connection settings.
            if (webProxy is not null)
            {
                com.dormetro.windows.suncake.utils.API.SetProxy(webProxy);
            }

            // Meeting detection starts only when sign-in did not leave the app idle in the tray,
            // the same rule that defers the guides above.
            if (!_signInFlowState.IsIdleInTray)
            {
                InitializeMeetingDetection();
            }
        }

        /// <summary>
        /// Opens the live translation channel manager, or shows a feature-not-supported dialog.
        /// </summary>
        public async void ManageLiveTranslationChannelAsync()
        {
            // Without cloud translation the manager is not opened; a plain dialog is shown and the
            // method returns.
            if (ScenesPage.ViewModel.CanUseCloudTranslation is false)
            {
                var messageDialog = new MessageDialog
                {
                    RequestedTheme = GetBaseWindow().ActiveTheme,
                    XamlRoot = XamlRoot
                };
                messageDialog.SetMessage("Not Support", "");

                // A failure while showing this dialog is swallowed, so the method still returns
                // without opening the manager.
                try
                {
                    await messageDialog.ShowAsync();
                }
                catch (Exception)
                {
                }
                return;
            }

            // The overlay is shown before the modal opens and hidden after it closes; an exception
            // from ShowModalAsync would skip the hide and leave the overlay visible.
            App.MainWindow.ShowWindowOverlay();
            var dlg = new LiveTranslationChannelManagementModalWindow(GetBaseWindow());
            await dlg.ShowModalAsync(BaseModalWindow.ModalType.ParentCenter);
            App.MainWindow.HideWindowOverlay();
        }

        /// <summary>
        /// Shows the QuickStart guide dialog.
        /// </summary>
        private async void OpenQuickStartGuide()
        {
            var dialog = new QuickStartGuideDialog(GetBaseWindow());
            await dialog.ShowAsync();
        }

        private async void OpenUserGuide()
        {
            // Pick the help page by locale
            var helpUrl = MyLanguageHelper.CurrentCulture == LocaleCulture.TraditionalChinese
                ? "https://tw.vendor.example/"
                : "https://www.vendor.example/help-center";

            // Open the help page in the default browser
            await Windows.System.Launcher.LaunchUriAsync(new Uri(helpUrl));
        }

        /// <summary>
        /// The method name says terms of use, but the URL it opens is the user-guide redirect.
        /// </summary>
        private async void OpenTermsOfUser()
        {
            // Redirect URL for the user guide
            const string redirectUrl = "https://redirect.vendor.example/user-guide";

            // Launch the redirect URL in the default browser/app
            await Windows.System.Launcher.LaunchUriAsync(new Uri(redirectUrl));
        }

        /// <summary>
        /// Opens the license information dialog and refreshes license state after it closes.
        /// </summary>
        public async Task OpenLicenseInformationAsync()
        {
            var dialog = new LicenseInformationDialog(GetBaseWindow());

            // Handle exceptions in dialog showing
            try
            {
                // Any failure here is logged, and the license refresh below runs either way.
                await dialog.ShowAsync();
            }
            catch (Exception ex)
            {
                // Log exception
                App.LogException(ex, $"OpenLicenseInformationDialog");
            }

            // Refresh after closing the dialog
            await RefreshLicenseAfterChangeAsync();
        }
    }
}
