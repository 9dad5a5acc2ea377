/*
 * Creates the view model before InitializeComponent runs, then loads the auto-start state once,
 * the first time the page enters the visual tree.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace Pelbenor.ai.UI.Settings;

/// <summary>
///     一般設定頁面
/// </summary>
public sealed partial class GeneralSettingsPage : Page
{
    public GeneralSettingsPage()
    {
        ViewModel = new GeneralSettingsPageViewModel();
        InitializeComponent();
        Loaded += GeneralSettingsPage_Loaded;
    }

    #region Services

    public GeneralSettingsPageViewModel ViewModel { get; }

    #endregion

    #region Loaded

    private async void GeneralSettingsPage_Loaded(object sender, RoutedEventArgs e)
    {
        // Loaded can fire again when the page is re-added to the tree, so unsubscribing keeps the
        // status query to a single run.
        Loaded -= GeneralSettingsPage_Loaded;

        await ViewModel.LoadAsync();
    }

    #endregion
}
