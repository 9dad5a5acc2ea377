// The first commit's LibraryService.cs members that the build replaces (older export, folder and scan code built on MyXamlRoot, the Write*Visitor classes and Transcript.DoActionAsync, which exist nowhere); the rest of that file stands unchanged in Core/Services/LibraryService.cs. Out of the build.
using Microsoft.Win32;
using Windows.System;
using System.Diagnostics;
using DocumentFormat.OpenXml.Wordprocessing;
using Windows.Storage;
using Windows.Storage.Provider;
using Pelbenor.ai.Contracts.Services;
using Pelbenor.ai.Contracts.ViewModels;
using Pelbenor.ai.Core.Contracts.Visitors;
using Pelbenor.ai.Core.Exceptions;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.Views;
using XlsxSheet = Pelbenor.ai.Views.XlsxSheet;

namespace Pelbenor.ai.Core.Services;

internal partial class LibraryService
{
    /// <summary>
    /// Opens a specific folder in File Explorer.
    /// </summary>
    /// <param name="folderPath">Full path of the folder to open</param>
    public async Task OpenFolder(string folderPath)
    {
        // Validate the folder exists.
        if (string.IsNullOrWhiteSpace(folderPath))
        {
            return;
        }

        if (!Directory.Exists(folderPath))
        {
            // The error dialog is started without being awaited, so the method returns at once
            // while the dialog is still open.
            _ = MyXamlRoot?.ShowError("The selected folder could not be found.");
            return;
        }

        // Launch File Explorer on the folder.
        await Launcher.LaunchFolderPathAsync(folderPath);
    }

    /// <summary>
    /// Opens Windows File Explorer and selects a specific transcript file.
    /// </summary>
    /// <param name="transcript"></param>
    /// <returns></returns>
    public async Task OpenFolderAndSelectFile(Transcript transcript)
    {
        // Validate the transcript record exists.
        if (transcript is null)
        {
            return;
        }

        // Determine the resulting file path.
        var audioFileName = transcript.Audio;

        if (string.IsNullOrWhiteSpace(audioFileName))
        {
            return;
        }

        var path = PathHelper.GetAudioFilePath(audioFileName);

        if (!File.Exists(path))
        {
            _ = MyXamlRoot?.ShowError("The output file could not be found.");
            return;
        }

        // Launches Explorer with the file highlighted.
        System.Diagnostics.Process.Start(
        "explorer.exe",
        $"/select,\"{path}\"");
    }

    /// <summary>
    /// Writes the transcript audio into the configured auto-export folder. Skipped silently when
    /// auto-export is off or when the transcript has no source audio.
    /// </summary>
    public async Task AutoExportAudio(Transcript transcript)
    {
        // Each auto-export method reads the settings afresh on every call, so a change takes
        // effect on the next recording.
        var settings = App.GetService<AutoExportFileSettings>();
        if (!settings.IsEnabled)
            return;

        var audioFileName = transcript.Audio;
        if (string.IsNullOrWhiteSpace(audioFileName))
            return;

        var sourcePath = PathHelper.GetAudioFilePath(audioFileName);
        if (!File.Exists(sourcePath))
            return;

        // The exported copy keeps the name of the stored audio file, and the unique-name option
        // adds a suffix when that name is already taken.
        var baseName = Path.GetFileNameWithoutExtension(audioFileName);
        var extension = Path.GetExtension(audioFileName);
        await WriteAutoExportFileAsync(settings.FolderPath, baseName, extension, async storageFile =>
        {
            var sourceFile = await StorageFile.GetFileFromPathAsync(sourcePath);
            await sourceFile.CopyAndReplaceAsync(storageFile);
        });
    }

    /// <summary>
    /// Creates a (possibly suffixed) file name inside <paramref name="folderPath"/> and asks the
    /// writer to populate it. The writer is the same per-format helper the manual File Save
    /// picker uses, so both produce the same output.
    /// </summary>
    private static async Task WriteAutoExportFileAsync(string folderPath, string baseName, string extension, Func<StorageFile, Task> writer)
    {
        try
        {
            // This also throws when the configured folder no longer exists; that failure is caught
            // below, so nothing is exported and the user is not told.
            var folder = await StorageFolder.GetFolderFromPathAsync(folderPath);
            // CreationCollisionOption.GenerateUniqueName appends " (2)", " (3)", … so a second
            // auto-export of the same transcript doesn't stomp the previous file.
            var storageFile = await folder.CreateFileAsync($"{baseName}{extension}", CreationCollisionOption.GenerateUniqueName);
            await writer(storageFile);
        }
        catch (Exception ex)
        {
            // Auto-export failures are non-fatal: the user's transcript and audio were already
            // saved into the app's data folder by the time we get here.
            Debug.WriteLine($"[AutoExport] Failed to write '{baseName}{extension}' to '{folderPath}': {ex.Message}");
        }
    }
    public async Task ExportAudio(Transcript transcript)
    {
        // Validate the transcript record exists.
        if (transcript is null)
        {
            return;
        }

        // Determine the resulting file path.
        var audioFileName = transcript.Audio;

        if (string.IsNullOrWhiteSpace(audioFileName))
        {
            return;
        }

        var sourcePath = PathHelper.GetAudioFilePath(audioFileName);

        if (!File.Exists(sourcePath))
        {
            _ = MyXamlRoot?.ShowError("Audio file not found.");
            return;
        }

        // Prompt the user for a destination. The default file name mirrors the on-disk audio
        // file name (`voice-...`) so the exported copy is recognisable in their normal folders.
        var picker = new FileSavePicker(MyXamlRoot!.ContentIslandEnvironment!.AppWindowId);
        var extension = Path.GetExtension(audioFileName);
        // The label is built from the extension without its leading dot. For example, ".wav"
        // becomes "WAV files". This assumes the audio name has an extension; with none, slicing
        // the empty string throws.
        picker.FileTypeChoices.Add($"{extension.ToUpper()[1..]} files", new[] { extension });
        picker.SuggestedFileName = Path.GetFileNameWithoutExtension(audioFileName);

        StorageFile storageFile = await picker.PickSaveFileAsync();

        if (storageFile == null)
        {
            return;
        }
        else
        {
            // The copy goes to storageFile.Path with File.Copy, which overwrites, while updates to
            // the file are deferred.
            CachedFileManager.DeferUpdates(storageFile);

            File.Copy(sourcePath, storageFile.Path, true);

            // Let Windows know that we're finished changing the file so the other app can update the remote version of the file.
            // Completing updates may require Windows to ask for user input.
            FileUpdateStatus status =
                await CachedFileManager.CompleteUpdatesAsync(storageFile);
        }
    }

    public async Task ExportTranscriptDocxAsync(Transcript transcript)
    {
        // Validate the transcript record exists.
        if (transcript is null)
        {
            return;
        }

        var picker = new FileSavePicker(MyXamlRoot!.ContentIslandEnvironment!.AppWindowId);
        var suggestedFileName = Path.GetFileNameWithoutExtension(transcript.Audio);
        picker.FileTypeChoices.Add("DOCX files", new[] { ".docx" });
        picker.SuggestedFileName = GetTranscriptFileName(transcript.CreatedAt);

        StorageFile storageFile = await picker.PickSaveFileAsync();

        if (storageFile == null)
        {
            return;
        }
        else
        {
            await ExportTranscriptDocxAsync(transcript, storageFile);
        }
    }

    public async Task ExportTranscriptXlsxAsync(Transcript transcript, bool hasAdvancedData = false)
    {
        // Validate the transcript record exists.
        if (transcript is null)
        {
            return;
        }

        var picker = new FileSavePicker(MyXamlRoot!.ContentIslandEnvironment!.AppWindowId);
        var suggestedFileName = Path.GetFileNameWithoutExtension(transcript.Audio);
        picker.FileTypeChoices.Add("XLSX files", new[] { ".xlsx" });
        picker.SuggestedFileName = GetTranscriptFileName(transcript.CreatedAt);

        StorageFile storageFile = await picker.PickSaveFileAsync();

        if (storageFile == null)
        {
            return;
        }
        else
        {
            // If the user cancels the dialog, the export still goes ahead to the file already
            // picked, without translations.
            bool includeTranslation = false;
            if (hasAdvancedData)
            {
                bool confirmTranslation = false;
                // Any dialog result other than Primary or Cancel opens a fresh dialog again, so
                // the user must either confirm or cancel.
                while (confirmTranslation == false)
                {
                    var XlsxSheet = new XlsxSheet(transcript);
                    var request = await MyXamlRoot!.ShowDialog(XlsxSheet);
                    if (request.Result == DialogResult.Primary)
                    {
                        includeTranslation = XlsxSheet.SelectedIncludeTranslation;
                        confirmTranslation = true;
                    }
                    else if (request.Result == DialogResult.Cancel)
                    {
                        break;
                    }
                }
            }

            // hasAdvancedData is passed on as hasTggLog, and the overload shown does not use that
            // value.
            await ExportTranscriptXlsxAsync(transcript, storageFile, includeTranslation, hasAdvancedData);
        }
    }

    public async Task ExportTranscriptCsvAsync(Transcript transcript)
    {
        // Validate the transcript record exists.
        if (transcript is null)
        {
            return;
        }

        var picker = new FileSavePicker(MyXamlRoot!.ContentIslandEnvironment!.AppWindowId);
        var suggestedFileName = Path.GetFileNameWithoutExtension(transcript.Audio);
        picker.FileTypeChoices.Add("CSV files", new[] { ".csv" });
        picker.SuggestedFileName = GetTranscriptFileName(transcript.CreatedAt);

        StorageFile storageFile = await picker.PickSaveFileAsync();

        if (storageFile == null)
        {
            return;
        }
        else
        {
            await ExportTranscriptCsvAsync(transcript, storageFile);
        }
    }

    public async Task ExportTranscriptTxtAsync(Transcript transcript)
    {
        // Validate the transcript record exists.
        if (transcript is null)
        {
            return;
        }

        var picker = new FileSavePicker(MyXamlRoot!.ContentIslandEnvironment!.AppWindowId);
        var suggestedFileName = Path.GetFileNameWithoutExtension(transcript.Audio);
        picker.FileTypeChoices.Add("TXT files", new[] { ".txt" });
        picker.SuggestedFileName = GetTranscriptFileName(transcript.CreatedAt);

        StorageFile storageFile = await picker.PickSaveFileAsync();

        if (storageFile == null)
        {
            return;
        }
        else
        {
            await ExportTranscriptTxtAsync(transcript, storageFile);
        }
    }

    public async Task ExportTranscriptSrtAsync(Transcript transcript)
    {
        // Validate the transcript record exists.
        if (transcript is null)
        {
            return;
        }

        var picker = new FileSavePicker(MyXamlRoot!.ContentIslandEnvironment!.AppWindowId);
        var suggestedFileName = Path.GetFileNameWithoutExtension(transcript.Audio);
        picker.FileTypeChoices.Add("SRT files", new[] { ".srt" });
        picker.SuggestedFileName = GetTranscriptFileName(transcript.CreatedAt);

        StorageFile storageFile = await picker.PickSaveFileAsync();

        if (storageFile == null)
        {
            return;
        }
        else
        {
            await ExportTranscriptSrtAsync(transcript, storageFile);
        }
    }

    private async Task ExportTranscriptCsvAsync(Transcript transcript, StorageFile storageFile)
    {
        // Prevents other apps from using the file until updates are completed.
        CachedFileManager.DeferUpdates(storageFile);

        // Overwrite without prompting.
        using var stream = await storageFile.OpenStreamForWriteAsync();
        stream.SetLength(0);

        var visitor = new WriteTranscriptCsvVisitor(stream);

        await transcript.DoActionAsync(visitor);

        // Lets Windows know that the filed has been updated.
        _ = await CachedFileManager.CompleteUpdatesAsync(storageFile);
    }

    private async Task ExportTranscriptTxtAsync(Transcript transcript, StorageFile storageFile, string? translationLocale = null)
    {
        // Prevents other apps from using the file until updates are completed.
        CachedFileManager.DeferUpdates(storageFile);

        // Overwrite without prompting.
        using var stream = await storageFile.OpenStreamForWriteAsync();
        stream.SetLength(0);

        var visitor = new WriteTranscriptTxtVisitor(stream, translationLocale);

        await transcript.DoActionAsync(visitor);

        // Lets Windows know that the filed has been updated.
        _ = await CachedFileManager.CompleteUpdatesAsync(storageFile);
    }

    private async Task ExportTranscriptSrtAsync(Transcript transcript, StorageFile storageFile)
    {
        // Prevents other apps from using the file until updates are completed.
        CachedFileManager.DeferUpdates(storageFile);

        // Overwrite without prompting.
        using var stream = await storageFile.OpenStreamForWriteAsync();
        stream.SetLength(0);

        // Create a StreamWriter
        using var writer = new StreamWriter(stream, System.Text.Encoding.UTF8);

        // Each sentence is written one step late, so that when it is written the following
        // sentence is already known and can supply its end time.
        Sentence? currentSentence = null;

        // The range 0 to int.MaxValue asks for every sentence in the transcript.
        await foreach (var sentence in transcript.GetSentenceSliceAsync(0, int.MaxValue))
        {
            if (currentSentence is not null)
            {
                // No cue index line is written before the timestamp.
                await writer.WriteLineAsync(GetSrtTimestamp(currentSentence, sentence));
                await writer.WriteLineAsync(currentSentence.Caption);
                await writer.WriteLineAsync();
            }

            currentSentence = sentence;
        }

        // This writes the last buffered sentence, which has no next sentence after it. When the
        // transcript has no sentences at all, the file is left empty.
        if (currentSentence is not null)
        {
            await writer.WriteLineAsync(GetSrtTimestamp(currentSentence, null));
            await writer.WriteLineAsync(currentSentence.Caption);
            await writer.WriteLineAsync();
        }

        // Lets Windows know that the filed has been updated.
        _ = await CachedFileManager.CompleteUpdatesAsync(storageFile);
    }

    public async Task ExportSummaryDocxAsync(Transcript transcript)
    {
        // Validate the transcript record exists.
        if (transcript is null)
        {
            return;
        }

        var picker = new FileSavePicker(MyXamlRoot!.ContentIslandEnvironment!.AppWindowId);
        var suggestedFileName = Path.GetFileNameWithoutExtension(transcript.Audio);
        picker.FileTypeChoices.Add("DOCX files", new[] { ".docx" });
        picker.SuggestedFileName = GetSummaryFileName(transcript.CreatedAt);

        StorageFile storageFile = await picker.PickSaveFileAsync();

        if (storageFile == null)
        {
            return;
        }
        else
        {
            await ExportSummaryDocxAsync(transcript, storageFile);
        }
    }

    public async Task ExportSummaryTxtAsync(Transcript transcript)
    {
        // Validate the transcript record exists.
        if (transcript is null)
        {
            return;
        }

        var picker = new FileSavePicker(MyXamlRoot!.ContentIslandEnvironment!.AppWindowId);
        var suggestedFileName = Path.GetFileNameWithoutExtension(transcript.Audio);
        picker.FileTypeChoices.Add("TXT files", new[] { ".txt" });
        picker.SuggestedFileName = GetSummaryFileName(transcript.CreatedAt);

        StorageFile storageFile = await picker.PickSaveFileAsync();

        if (storageFile == null)
        {
            return;
        }
        else
        {
            await ExportSummaryTxtAsync(transcript, storageFile);
        }
    }

    private async Task ExportSummaryTxtAsync(Transcript transcript, StorageFile storageFile)
    {
        // Prevents other apps from using the file until updates are completed.
        CachedFileManager.DeferUpdates(storageFile);

        // Overwrite without prompting.
        using var stream = await storageFile.OpenStreamForWriteAsync();
        stream.SetLength(0);

        var visitor = new WriteTranscriptTxtVisitor(stream, isSummary: true);

        await transcript.DoActionAsync(visitor);

        // Lets Windows know that the filed has been updated.
        _ = await CachedFileManager.CompleteUpdatesAsync(storageFile);
    }

    private async Task ExportSummaryDocxAsync(Transcript transcript, StorageFile storageFile)
    {
        // Prevents other apps from using the file until updates are completed.
        CachedFileManager.DeferUpdates(storageFile);

        // Truncate before writing so re-saving over an existing file doesn't leave stray bytes.
        using var stream = await storageFile.OpenStreamForWriteAsync();
        stream.SetLength(0);

        var visitor = new WriteSummaryDocxVisitor(stream);

        await transcript.DoActionAsync(visitor);

        // Lets Windows know that the filed has been updated.
        _ = await CachedFileManager.CompleteUpdatesAsync(storageFile);
    }

    private async Task ExportTranscriptDocxAsync(Transcript transcript, StorageFile storageFile, string? translationLocale = null)
    {
        // Prevents other apps from using the file until updates are completed.
        CachedFileManager.DeferUpdates(storageFile);

        // Truncate before writing so re-saving over an existing file doesn't leave stray bytes.
        using var stream = await storageFile.OpenStreamForWriteAsync();
        stream.SetLength(0);

        // Each exporter manages its own stream so the caller doesn't have to know the
        // underlying library details. We hand the stream off to the visitor that knows how to
        // fill it.
        var visitor = new WriteTranscriptDocxVisitor(stream, translationLocale);

        await transcript.DoActionAsync(visitor);

        // Lets Windows know that the filed has been updated.
        _ = await CachedFileManager.CompleteUpdatesAsync(storageFile);
    }

    private async Task ExportTranscriptXlsxAsync(Transcript transcript, StorageFile storageFile, bool includeTranslation = false, bool hasTggLog = false)
    {
        // Prevents other apps from using the file until updates are completed.
        CachedFileManager.DeferUpdates(storageFile);

        // Overwrite without prompting; truncate first so re-saving over an existing file doesn't
        // leave stray bytes from the previous (possibly larger) export.
        using var stream = await storageFile.OpenStreamForWriteAsync();
        stream.SetLength(0);

        var visitor = new WriteTranscriptXlsxVisitor(stream, includeTranslation);

        await transcript.DoActionAsync(visitor);

        // Lets Windows know that the filed has been updated.
        _ = await CachedFileManager.CompleteUpdatesAsync(storageFile);
    }

    /// <summary>
    /// Scans the data folders and returns transcripts discovered on disk, optionally skipping
    /// any whose UUID is already known (used by <see cref="MergeLibraryIfNeededAsync"/>).
    /// </summary>
    private Task<List<Transcript>> ScanTranscriptsFromDataFolderAsync(HashSet<string>? skipUuids = null)
    {
        // The scan runs on a worker thread because it reads and parses every detail file
        // synchronously.
        return Task.Run(() =>
        {
            var results = new List<Transcript>();
            var detailDir = PathHelper.MyDetailDataOutputFolder;

            if (!Directory.Exists(detailDir))
                return results;

            // Only the detail folder is scanned; each *.json file name is taken as a transcript
            // UUID, so audio files alone never produce an entry.
            var detailFiles = Directory.GetFiles(detailDir, "*.json");

            // Sorting by name then reversing gives descending name order; the scanned transcripts
            // are appended in that order, so the result does not depend on how the file system
            // lists the folder.
            Array.Sort(detailFiles, StringComparer.OrdinalIgnoreCase);
            Array.Reverse(detailFiles);

            foreach (var filePath in detailFiles)
            {
                var uuid = Path.GetFileNameWithoutExtension(filePath);

                // Skip non-UUID/invalid names safely
                if (!Guid.TryParse(uuid, out _))
                    continue;

                // The skip set is built with OrdinalIgnoreCase, so a file name that differs only
                // in letter case from a known UUID still counts as known and is not added twice.
                if (skipUuids?.Contains(uuid) == true)
                    continue;

                // The entry whose UUID equals Library.DefaultGuid is never loaded back into the
                // library, even when its detail file exists.
                if (string.Equals(uuid, Library.DefaultGuid, StringComparison.OrdinalIgnoreCase))
                    continue;

                // A file that cannot be read or parsed is dropped so that one bad file does not
                // stop the whole scan; the method then returns fewer transcripts without reporting
                // which ones were lost.
                try
                {
                    var json = File.ReadAllText(filePath);

                    var transcript = TranscriptDetailData.FromJson(json);

                    if (transcript is null)
                        continue;

                    results.Add(new Transcript(transcript));
                }
                catch
                {
                    // Ignore unreadable files
                }
            }

            return results;
        });
    }
}
