/*
 * Settings page that, while loaded, listens on the default messenger for UI language changes and
 * re-selects the theme combo box's current item on the UI thread.
 */
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Pelbenor.ai.Core.Messages;

namespace Pelbenor.ai.UI.Settings;

public sealed partial class AppearanceSettingsPage : Page
{
    public AppearanceSettingsPageViewModel ViewModel { get; }

    public AppearanceSettingsPage()
    {
        // Created before InitializeComponent, so ViewModel is already set when the markup loads.
        ViewModel = new AppearanceSettingsPageViewModel();
        InitializeComponent();
    }

    private void ThisPage_Loaded(object sender, RoutedEventArgs e)
    {
        // Unloaded removes this registration, so a later Loaded can register again.
        WeakReferenceMessenger.Default.Register<UiLanguageChangedMessage>(this, (r, m) =>
        {
            ((AppearanceSettingsPage)r).OnUiLanguageChanged();
        });
    }

    private void ThisPage_Unloaded(object sender, RoutedEventArgs e)
    {
        WeakReferenceMessenger.Default.Unregister<UiLanguageChangedMessage>(this);
    }

    private void OnUiLanguageChanged()
    {
        // Dispatch to UI thread; resetting the selection makes the
        // ThemeComboBox show the translated text of the selected item.
        DispatcherQueue.TryEnqueue(() =>
        {
            int idx = ThemeComboBox.SelectedIndex;
            // -1 means nothing is selected, so there is no text to refresh.
            if (idx < 0) return;
            ThemeComboBox.SelectedIndex = -1;
            ThemeComboBox.SelectedIndex = idx;
        });
    }
}
