using CommunityToolkit.WinUI.Behaviors;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;

using System;
using System.IO;

using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.Diagnostic;
using Pelbenor.ai.Core.Helpers;
using DevWinUI;
using Microsoft.UI.Xaml;
using System.Threading.Tasks;
using Windows.System;



namespace Pelbenor.ai.UI.Diagnostic;



public sealed partial class DiagnosticSttPage : BaseWindowPage
{
    public DiagnosticSttPageViewModel ViewModel { get; }

    public DiagnosticSttPage()
    {
        ViewModel = new DiagnosticSttPageViewModel();
        this.InitializeComponent();
        this.Loaded += DiagnosticSttPage_Loaded;
    }

    private async void DiagnosticSttPage_Loaded(object sender, RoutedEventArgs e)
    {
        // The handler detaches itself first so that a later Loaded (the page being re-added to the
        // visual tree) does not pick a folder and run the diagnostics a second time.
        this.Loaded -= DiagnosticSttPage_Loaded;

        // Directory where logs and temp files will be stored:
        var initialFolder = await SelectLogFolder();
        if (initialFolder == null)
        {
            return;
        }
        var logDir = Path.Combine(initialFolder, "Pelbenor-Diagnostics");

        // Ensure the folder exists before creating any files or logging:
        if (!Directory.Exists(logDir))
        {
            Directory.CreateDirectory(logDir);
        }

        // Start diagnostics now that logDir exists
        await ViewModel.StartDiagnostics(logDir);
    }

    /// <summary>
    /// Attempts to use Desktop; if not writable, prompts with a folder picker starting at the computer folder.
    /// Returns the directory where logs should be written.
    /// </summary>
    private async Task<string> SelectLogFolder()
    {
        var desktop = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
        if (IsDirectoryWritable(desktop))
        {
            return desktop;
        }

        // The picker starts at the computer folder; if it is cancelled, null is returned.
        var folder = await Pelbenor.ai.Core.Helpers.FileAndFolderPickerHelper.PickSingleFolderAsync(
            GetBaseWindow(),
            null,
            Windows.Storage.Pickers.PickerLocationId.ComputerFolder,
            Windows.Storage.Pickers.PickerViewMode.Thumbnail);

        return folder?.Path;
    }

    /// <summary>
    /// Tests whether we can create and delete a temp file in the given directory.
    /// </summary>
    private static bool IsDirectoryWritable(string dirPath)
    {
        try
        {
            var testFile = Path.Combine(dirPath, Path.GetRandomFileName());
            // DeleteOnClose removes the probe file when the stream is disposed, so a successful
            // check leaves nothing on the desktop; buffer size 1 keeps the probe minimal.
            using (File.Create(testFile, 1, FileOptions.DeleteOnClose))
            {
                // no-op; write & delete succeeded
            }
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
