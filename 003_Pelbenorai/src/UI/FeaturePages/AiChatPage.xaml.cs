/*
 * Backs the AI chat page: it creates its view model, switches the view model's messenger on when
 * the page loads and off when it unloads, and lets the user pick a microphone and a spoken
 * language. Each choice is set on the view model and then saved in the app settings. The exit
 * button only raises ExitEvent and leaves any closing to its subscribers.
 */
using CommunityToolkit.WinUI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System;
using Pelbenor.ai.Core.Audio;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.Languages;
using Pelbenor.ai.Mvvm.ViewModels;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.UserControls;

namespace Pelbenor.ai.UI.FeaturePages
{
    public sealed partial class AiChatPage : BaseWindowPage
    {
        public AiChatPageViewModel ViewModel { get; }
        public AiChatPage()
        {
            // The view model is built before InitializeComponent, so ViewModel is already set
            // while the page's markup is initialized.
            ViewModel = new AiChatPageViewModel();

            this.InitializeComponent();
            // Each handler detaches itself on its first run, so ActivateMessenger and
            // DeactivateMessenger run at most once per page instance.
            this.Loaded += Page_Loaded;
            this.Unloaded += Page_Unloaded;
        }


        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Unloaded -= Page_Unloaded;
            ViewModel.DeactivateMessenger();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= Page_Loaded;
            ViewModel.ActivateMessenger();
        }

        /// <summary>
        /// Rebuilds the menu on every opening so it follows the current device list; with no
        /// microphones reported, the existing items are left untouched.
        /// </summary>
        private void MenuFlyout_Opening(object sender, object e)
        {
            var menuFlyout = (MenuFlyout)sender;
            var microphoneName = ViewModel.MyAppSettings.MicrophoneName;

            var microphones = AudioDeviceMonitor.Instance.Microphones;
            if (microphones.Count > 0)
            {
                menuFlyout.Items.Clear();

                // This entry shows localized text but stands for the stored literal "Default", so
                // it is checked when the setting holds that literal.
                ToggleMenuFlyoutItem defaultItem = new ToggleMenuFlyoutItem
                {
                    Text = ViewModel.MyLanguageHelper.Default_,
                    IsChecked = (microphoneName == "Default")
                };
                defaultItem.Click += OnMicrophoneMenuItem_Click;
                menuFlyout.Items.Add(defaultItem);

                foreach (var microphone in microphones)
                {

                    ToggleMenuFlyoutItem menuFlyoutItem = new ToggleMenuFlyoutItem
                    {
                        Text = microphone.Name,
                        IsChecked = (microphoneName == microphone.Name)
                    };
                    menuFlyoutItem.Click += OnMicrophoneMenuItem_Click;
                    menuFlyout.Items.Add(menuFlyoutItem);
                }
            }
        }

        private void OnMicrophoneMenuItem_Click(object sender, RoutedEventArgs e)
        {
            ToggleMenuFlyoutItem clickedItem = (ToggleMenuFlyoutItem)sender;
            string microphoneName = clickedItem.Text;
            // Maps the localized label back to "Default" so the saved setting does not depend on
            // the display language.
            if (microphoneName == ViewModel.MyLanguageHelper.Default_)
            {
                microphoneName = "Default";
            }

            ViewModel.SelectedMicrophone = microphoneName;
            ViewModel.MyAppSettings.MicrophoneName = microphoneName;
            ViewModel.MyAppSettings.Save();
        }

        private async void DisplaySelectPrimaryTranscribeLanguagePageButton_Click(object sender, RoutedEventArgs e)
        {
            if (App.IsRapidClick())
            {
                return;
            }

            LanguagePickerWindow modalWindow = new LanguagePickerWindow(this.GetBaseWindow(), ViewModel.SelectedLanguageInfo.Locale,
                                    1, true);
            // Awaiting here suspends the handler until the modal picker closes.
            await modalWindow.ShowModalAsync(BaseModalWindow.ModalType.ParentCenter);
            // A cancelled picker or an empty locale leaves the view model and the stored
            // AiChatSpokenLanguage unchanged.
            if (modalWindow.IsClickOk && modalWindow.ResultLanguageInfo.Locale != "")
            {
                ViewModel.SelectedLanguageInfo = modalWindow.ResultLanguageInfo;

                var appSettings = App.GetService<AppSettings>();
                appSettings.AiChatSpokenLanguage = ViewModel.SelectedLanguageInfo.Locale;
                appSettings.Save();
            }
        }

        public event RoutedEventHandler ExitEvent;
        private void ExitButton_Click(object sender, RoutedEventArgs e)
        {
            this.ExitEvent?.Invoke(this, e);
        }
    }
}
