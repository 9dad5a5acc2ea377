/*
 * Hosts the AI features settings, backed by a view model created with the page. While the page is
 * loaded it listens for UI language change messages and refreshes the model options and combo box
 * captions on the UI thread. The owner window comes in as the navigation parameter and is later
 * needed to open the custom translation window as a modal.
 */
using CommunityToolkit.Mvvm.Messaging;
using LanguageHelper = Pelbenor.ai.Languages.LanguageHelper;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.FeaturePages;
using Pelbenor.ai.Core.Messages;
using WinUIEx;

namespace Pelbenor.ai.UI.Settings
{
    public sealed partial class AiFeaturesSettingsPage : Page
    {
        private WinUIEx.WindowEx? _ownerWindow;

        public AiFeaturesSettingsPageViewModel ViewModel { get; }

        public AiFeaturesSettingsPage()
        {
            // Assigned before InitializeComponent so the view model is already non-null when the
            // markup is built.
            ViewModel = new AiFeaturesSettingsPageViewModel();
            this.InitializeComponent();
        }

        private void ThisPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Registered on Loaded and removed on Unloaded, so messages reach the page only while
            // it is in the visual tree.
            WeakReferenceMessenger.Default.Register<UiLanguageChangedMessage>(this, (page, msg) =>
            {
                ((AiFeaturesSettingsPage)page).OnUiLanguageChanged();
            });
        }

        private void ThisPage_Unloaded(object sender, RoutedEventArgs e)
        {
            WeakReferenceMessenger.Default.Unregister<UiLanguageChangedMessage>(this);
        }

        private void OnUiLanguageChanged()
        {
            // Messages may arrive off the UI thread, so control updates are queued onto the page's
            // dispatcher.
            DispatcherQueue.TryEnqueue(() =>
            {
                ViewModel.RefreshAiModelOptions();
                RefreshSelectionDisplay(VoiceGenderComboBox);
                RefreshSelectionDisplay(AutoTitleLanguageComboBox);
            });
        }

        private static void RefreshSelectionDisplay(ComboBox comboBox)
        {
            var selectedIndex = comboBox.SelectedIndex;
            // With nothing selected there is no displayed text to refresh.
            if (selectedIndex < 0)
            {
                return;
            }

            // Clearing and restoring the index, for example 2 to -1 to 2, redraws the selected
            // item in the new language; selection-changed handlers fire for both steps.
            comboBox.SelectedIndex = -1;
            comboBox.SelectedIndex = selectedIndex;
        }

        /// <summary>
        /// The advanced section is shown if any one of the three custom options is enabled.
        /// </summary>
        public Visibility ShowAdvancedSection => (ViewModel.ShowCustomTranslation ||
                                                  ViewModel.ShowTallevikCustomStt ||
                                                  ViewModel.ShowTaldatecCustomStt)
            ? Visibility.Visible
            : Visibility.Collapsed;

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            // A parameter that is not a WindowEx leaves this null, and the custom translation
            // button then does nothing.
            _ownerWindow = e.Parameter as WinUIEx.WindowEx;
        }

        private void CustomTranslationButton_Click(object sender, RoutedEventArgs e)
        {
            if (_ownerWindow is not BaseWindow baseWindow)
            {
                return;
            }

            var translationSettingsWindow = new CustomTranslationServiceSettingsWindow(baseWindow);
            translationSettingsWindow.ShowModal(BaseModalWindow.ModalType.ParentCenter, null);
        }
    }
}
