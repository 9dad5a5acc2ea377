/*
 * When the page loads, it finds a folder for logs, makes a Pelbenor-Diagnostics subfolder there
 * and passes that path to the view model to run the diagnostics. The Desktop counts as usable only
 * if a throwaway file can be created in it, and cancelling the folder picker stops the run.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using System;

using System.IO;
using System.Threading.Tasks;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.UI.Base;
using Windows.Storage.Pickers;

namespace Pelbenor.ai.UI.Diagnostic;

/// <summary>
/// Diagnostic page that runs the checks and writes their logs to a folder.
/// </summary>
public sealed partial class DiagnosticToolPage : BaseWindowPage
{
    public DiagnosticToolPageViewModel ViewModel { get; }

    public DiagnosticToolPage()
    {
        ViewModel = new DiagnosticToolPageViewModel();
        this.InitializeComponent();
        this.Loaded += DiagnosticToolPage_Loaded;
    }

    private async void DiagnosticToolPage_Loaded(object sender, RoutedEventArgs e)
    {
        // Unsubscribing first means the diagnostics start once, even if the page loads again.
        this.Loaded -= DiagnosticToolPage_Loaded;

        // Save logs to the user's Desktop.
        // If Desktop is not writable, prompt the user to pick a folder.
        string baseDir = await SelectLogFolder();
        // Null means the picker was cancelled, so nothing is created or run.
        if (baseDir == null)
            return;
        string logDir = Path.Combine(baseDir, "Pelbenor-Diagnostics");
        if (!Directory.Exists(logDir))
            Directory.CreateDirectory(logDir);

        await ViewModel.StartDiagnostics(logDir);
    }

    #region Folder Picker

    private async Task<string> SelectLogFolder()
    {
        string desktopPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory);

        if (IsDirectoryWritable(desktopPath))
        {
            return desktopPath;
        }

        var picked = await FileAndFolderPickerHelper.PickSingleFolderAsync(GetBaseWindow()!, suggestedStartLocation: PickerLocationId.ComputerFolder);
        // A cancelled pick gives null through the null-conditional.
        return picked?.Path;
    }

    private static bool IsDirectoryWritable(string dirPath)
    {
        try
        {
            // The randomly named file, with a one-byte buffer, is deleted by the OS on close, so
            // the check leaves nothing behind.
            using (var fs = File.Create(
                Path.Combine(dirPath, Path.GetRandomFileName()),
                1,
                FileOptions.DeleteOnClose))
            { }
            return true;
        }
        catch (UnauthorizedAccessException)
        {
            return false;
        }
        catch (Exception)
        {
            // Any other failure, such as a missing path, also counts as not writable.
            return false;
        }
    }

    #endregion
}
