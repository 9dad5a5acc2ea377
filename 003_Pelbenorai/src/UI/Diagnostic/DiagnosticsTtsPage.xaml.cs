/*
 * Picks a writable folder for diagnostic logs when the page loads and hands a subfolder of it to
 * the view model to run the diagnostics. The desktop is used when a throwaway file can be created
 * there; otherwise the user is asked to pick a folder, and getting no folder stops the run.
 */
using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System.Threading.Tasks;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.Core.Helpers;
using System.IO;
using Windows.Storage.Pickers;

namespace Pelbenor.ai.UI.Diagnostic
{
    public sealed partial class DiagnosticTtsPage : BaseWindowPage
    {
        public DiagnosticTtsPageViewModel ViewModel { get; }

        public DiagnosticTtsPage()
        {
            ViewModel = new DiagnosticTtsPageViewModel();
            InitializeComponent();
            this.Loaded += DiagnosticTtsPage_Loaded;
        }

        private async void DiagnosticTtsPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribes first so folder selection and diagnostics run only once even if the
            // page is loaded again.
            this.Loaded -= DiagnosticTtsPage_Loaded;
            var logFolderPath = await SelectLogFolder();
            if (string.IsNullOrEmpty(logFolderPath))
            {
                return;
            }
            logFolderPath = Path.Combine(logFolderPath, "Pelbenor-Diagnostics");
            if (!Directory.Exists(logFolderPath))
            {
                Directory.CreateDirectory(logFolderPath);
            }
            await ViewModel.StartDiagnostics(logFolderPath);
        }

        private async Task<string> SelectLogFolder()
        {
            var desktopPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory);
            if (IsDirectoryWritable(desktopPath))
            {
                return desktopPath;
            }
            else
            {
                // The null-conditional yields null when the picker returns nothing, which the
                // loaded handler treats as no folder.
                return (await FileAndFolderPickerHelper.PickSingleFolderAsync(GetBaseWindow(), null, PickerLocationId.ComputerFolder, PickerViewMode.Thumbnail))?.Path;
            }
        }

        private static bool IsDirectoryWritable(string dirPath)
        {
            try
            {
                // Tests writability by creating a randomly named file that is deleted on close;
                // any exception counts as not writable.
                using (var fs = File.Create(Path.Combine(dirPath, Path.GetRandomFileName()), 1, FileOptions.DeleteOnClose))
                { }
                return true;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
