/*
 * Lets the user choose the folder for automatic file export. The click handler opens a folder
 * picker tied to the host window and checks write access by creating and deleting a temporary
 * file. Only then does it store the path in the view model.
 */
using CommunityToolkit.WinUI.Controls;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using System;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Languages;
using Windows.Storage;
using Windows.Storage.Pickers;
using WinUIEx;

namespace Pelbenor.ai.UI.FeaturePages
{
    public sealed partial class AutoExportFilesSettingsPage : Page
    {
        public AutoExportFilesSettingsPageViewModel ViewModel { get; }
        /// <summary>
        /// The host must assign this before the button does anything; while it is null, a click is
        /// ignored.
        /// </summary>
        public WindowEx MyWindow;

        public AutoExportFilesSettingsPage()
        {
            ViewModel = new AutoExportFilesSettingsPageViewModel();
            InitializeComponent();
        }

        private async void SelectFolderButton_Click(object sender, RoutedEventArgs e)
        {
            if (MyWindow is not null)
            {
                var result = await FileAndFolderPickerHelper.PickSingleFolderAsync(MyWindow, null, PickerLocationId.ComputerFolder, PickerViewMode.Thumbnail);
                if (result is not null)
                {
                    try
                    {
                        // GenerateUniqueName keeps an existing file of that name untouched. If
                        // writing is denied, the catch leaves FolderPath at its previous value.
                        var test = await result.CreateFileAsync(".pelbenor.ai-temp.txt", CreationCollisionOption.GenerateUniqueName);
                        await test.DeleteAsync();

                        ViewModel.FolderPath = result.Path;
                    }
                    catch (UnauthorizedAccessException)
                    {
                    }
                }

                // Runs whether or not a folder was picked or accepted.
                MyWindow.BringToFront();
            }
        }
    }
}
