/*
 * Lets the user choose a folder for automatic export of summaries, transcripts and audio. The
 * owner window comes from the navigation parameter and is needed to open the folder picker. The
 * folder's path reaches the view model only after a temporary file is created and deleted in it.
 */
using CommunityToolkit.WinUI.Behaviors;
using CommunityToolkit.WinUI.Converters;
using DevWinUI;
using Pelbenor.ai.Core.Helpers;

using Microsoft.UI;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using Pelbenor.ai.UI.Login;
using Pelbenor.ai.Languages;
using WinUIEx;
using Pelbenor.ai.Core;
using Windows.ApplicationModel.Activation;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.Storage;
using Windows.Storage.Pickers;
using Windows.Storage.Streams;

namespace Pelbenor.ai.UI.Settings;

/// <summary>
/// Settings page for the automatic export of summaries, transcripts and audio.
/// </summary>
public sealed partial class ExportSettingsPage : Page
{
    private WindowEx? _ownerWindow;

    public ExportSettingsPage()
    {
        ViewModel = new ExportSettingsPageViewModel();
        this.InitializeComponent();
    }
    protected override void OnNavigatedTo(NavigationEventArgs e)
    {
        base.OnNavigatedTo(e);

        // The `as` cast leaves this null for any other parameter, which makes the folder button do
        // nothing.
        _ownerWindow = e.Parameter as WindowEx;
    }

    public ExportSettingsPageViewModel ViewModel
    {
        get;
    }

    private async void SelectFolderButton_Click(object sender, RoutedEventArgs e)
    {
        if (_ownerWindow == null)
            return;

        var pickedFolder = await FileAndFolderPickerHelper
            .PickSingleFolderAsync(_ownerWindow);

        // Hard permission proof
        if (pickedFolder != null)
        {
            try
            {
                // GenerateUniqueName stops an existing file of this name from being overwritten or
                // causing a failure.
                var test = await pickedFolder.CreateFileAsync(
                    ".pelbenor.ai-temp.txt",
                    CreationCollisionOption.GenerateUniqueName);

                await test.DeleteAsync();

                // This is reached only if creation and deletion succeed; on
                // UnauthorizedAccessException the previous path stays.
                ViewModel.FolderPath = pickedFolder.Path;
            }
            catch (UnauthorizedAccessException)
            {
            }
        }

        // This runs whether or not a folder was picked.
        _ownerWindow.BringToFront();
    }
}
