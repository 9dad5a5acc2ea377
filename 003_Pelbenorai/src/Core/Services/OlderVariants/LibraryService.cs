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
    public Library SharedLibrary { get; private set; }
    public TranslationLibrary SharedTranslationLibrary { get; private set; }
    public ChatLibrary SharedChatLibrary { get; private set; }

    SafeJsonManagerAsync<Library> MyLibraryJsonManager = new SafeJsonManagerAsync<Library>(PathHelper.MyLibraryPath);
    SafeJsonManagerAsync<TranslationLibrary> MyAiTranslationLibraryJsonManager = new SafeJsonManagerAsync<TranslationLibrary>(PathHelper.MyAiTranslationLibraryPath);
    SafeJsonManagerAsync<ChatLibrary> MyAiChatLibraryJsonManager = new SafeJsonManagerAsync<ChatLibrary>(PathHelper.MyAiChatLibraryPath);


    public LibraryService()
    {
        var libraryPath = PathHelper.MyLibraryPath;
        ResetLibrary();
    }

    public async Task LoadFromDriveAsync()
    {
        await LoadLibraryAsync();
    }

    /// <summary>
    /// A missing library file keeps the empty library that the constructor created. Each file is
    /// loaded on its own, so one missing file does not affect the other two.
    /// </summary>
    private async Task LoadLibraryAsync()
    {
        // Create essential output folders if missing
        if (!Directory.Exists(PathHelper.VocalAssistantOutputFolder))
        {
            Directory.CreateDirectory(PathHelper.VocalAssistantOutputFolder);
        }
        if (!Directory.Exists(PathHelper.MyAudioDataOutputFolder))
        {
            Directory.CreateDirectory(PathHelper.MyAudioDataOutputFolder);
        }
        if (!Directory.Exists(PathHelper.MyDetailDataOutputFolder))
        {
            Directory.CreateDirectory(PathHelper.MyDetailDataOutputFolder);
        }
        // Load transcript library
        if (File.Exists(PathHelper.MyLibraryPath))
        {
            SharedLibrary = await MyLibraryJsonManager.LoadAsync();
        }

        // Load AI translation library
        if (File.Exists(PathHelper.MyAiTranslationLibraryPath))
        {
            SharedTranslationLibrary = await MyAiTranslationLibraryJsonManager.LoadAsync();
        }
        // Load AI chat library
        if (File.Exists(PathHelper.MyAiChatLibraryPath))
        {
            SharedChatLibrary = await MyAiChatLibraryJsonManager.LoadAsync();
        }
    }

    /// <summary>
    /// New empty instances replace the old ones, and nothing is saved to disk here.
    /// </summary>
    public void ResetLibrary()
    {
        SharedLibrary = new Library();
        SharedTranslationLibrary = new TranslationLibrary();
        SharedChatLibrary = new ChatLibrary();
    }

    #region Ciscussion Room
    /// <summary>
    /// Adds a single transcript to the already-loaded shared library in memory and persists it.
    /// </summary>
    public async Task AddTranscriptToLibraryAsync(Transcript transcript)
    {
        // The detail data is saved before the index changes, so the index never lists a transcript
        // that has no detail file. If that save throws, the transcript is not added.
        await UpdateTranscriptDetailDataAsync(transcript);
        // New entries go to the front of the list, so the newest appears first. Entries added by
        // the merge methods go to the end instead.
        SharedLibrary.Transcripts.Insert(0, transcript);
        await UpdateTranscriptAsync(transcript);
    }

    /// <summary>
    /// The transcript argument is not used; this saves the whole library index each time.
    /// </summary>
    public async Task UpdateTranscriptAsync(Transcript transcript)
    {
        await MyLibraryJsonManager.SaveAsync(SharedLibrary);
    }

    public async Task UpdateTranscriptDetailDataAsync(Transcript transcript)
    {
        await transcript.SaveDetailData();
    }

    public async Task DeleteTranscriptAsync(Transcript transcript)
    {
        // Delete audio file
        if (transcript.Audio is not null)
        {
            string audioPath = PathHelper.GetAudioFilePath(transcript.Audio);
            if (File.Exists(audioPath))
            {
                File.Delete(audioPath);
            }
        }

        await transcript.DeleteDetailData();
        DeleteVisualNotes(transcript);
        // Remove matches by reference or Equals, and does nothing if the transcript is not in the
        // list.
        SharedLibrary.Transcripts.Remove(transcript);
        await SaveLibraryAsync();
    }

    /// <summary>
    /// The library is saved once at the end, not once per transcript; an exception partway through
    /// leaves earlier removals in memory but not yet saved.
    /// </summary>
    public async Task DeleteTranscriptsAsync(List<Transcript> transcripts)
    {
        foreach (var transcript in transcripts)
        {
            // Delete audio file
            if (transcript.Audio is not null)
            {
                string audioPath = PathHelper.GetAudioFilePath(transcript.Audio);
                if (File.Exists(audioPath))
                {
                    File.Delete(audioPath);
                }
            }

            await transcript.DeleteDetailData();
            DeleteVisualNotes(transcript);
            SharedLibrary.Transcripts.Remove(transcript);
        }

        await SaveLibraryAsync();
    }

    private Task SaveLibraryAsync()
    {
        return MyLibraryJsonManager.SaveAsync(SharedLibrary);
    }

    /// <summary>
    /// Adds a single translation record to the already-loaded shared translation library in
    /// memory and persists it.
    /// </summary>
    public async Task AddTranslationRecordToLibraryAsync(TranslationRecord record)
    {
        await UpdateTranslationRecordDetailDataAsync(record);
        SharedTranslationLibrary.History.Insert(0, record);
        await UpdateTranslationRecordAsync(record);
    }

    /// <summary>
    /// Updates translation record in the library
    /// </summary>
    public async Task UpdateTranslationRecordAsync(TranslationRecord record)
    {
        await MyAiTranslationLibraryJsonManager.SaveAsync(SharedTranslationLibrary);
    }

    /// <summary>
    /// Updates translation record detail data
    /// </summary>
    public async Task UpdateTranslationRecordDetailDataAsync(TranslationRecord record)
    {
        await record.SaveDetailData();
    }

    /// <summary>
    /// Deletes a translation record and its detail data
    /// </summary>
    public async Task DeleteTranslationRecordAsync(TranslationRecord record)
    {
        // Detail data is deleted before the record is removed from the index, as with transcripts.
        await record.DeleteDetailData();

        SharedTranslationLibrary.History.Remove(record);

        await SaveTranslationLibrary();
    }

    private Task SaveTranslationLibrary()
    {
        return MyAiTranslationLibraryJsonManager.SaveAsync(SharedTranslationLibrary);
    }
    #endregion

    #region Chat History
    /// <summary>
    /// Adds a single chat record to the already-loaded shared chat library in memory and persists it.
    /// </summary>
    public async Task AddChatRecordToLibraryAsync(ChatRecord record)
    {
        // The detail data is saved before the entry is inserted at the front of the index and the
        // index is saved.
        await UpdateChatRecordDetailDataAsync(record);
        SharedChatLibrary.History.Insert(0, record);
        await UpdateChatRecordAsync(record);
    }

    /// <summary>
    /// Updates the AI chat history index file
    /// </summary>
    public async Task UpdateChatRecordAsync(ChatRecord record)
    {
        await MyAiChatLibraryJsonManager.SaveAsync(SharedChatLibrary);
    }

    public async Task UpdateChatRecordDetailDataAsync(ChatRecord record)
    {
        await record.SaveDetailData();
    }

    /// <summary>
    /// Deletes a chat record and its detail data
    /// </summary>
    public async Task DeleteChatRecordAsync(ChatRecord record)
    {
        await record.DeleteDetailData();

        SharedChatLibrary.History.Remove(record);

        await SaveChatLibrary();
    }

    private async Task SaveChatLibrary()
    {
        await MyAiChatLibraryJsonManager.SaveAsync(SharedChatLibrary);
    }
    #endregion

    #region Export Files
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

    #region Auto-export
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

    public async Task AutoExportTranscript(Transcript transcript)
    {
        var settings = App.GetService<AutoExportFileSettings>();
        if (!settings.IsEnabled)
            return;
        // The file name comes from CreatedAt, so re-exports of the same transcript share a base
        // name, and the unique-name option keeps them from overwriting each other.
        var transcriptBase = GetTranscriptFileName(transcript.CreatedAt);
        if (settings.HasTranscriptDOCX)
            await WriteAutoExportFileAsync(settings.FolderPath, transcriptBase, ".docx", f => ExportTranscriptDocxAsync(transcript, f));
        if (settings.HasTranscriptXLSX)
            await WriteAutoExportFileAsync(settings.FolderPath, transcriptBase, ".xlsx", f => ExportTranscriptXlsxAsync(transcript, f));
        if (settings.HasTranscriptCSV)
            await WriteAutoExportFileAsync(settings.FolderPath, transcriptBase, ".csv", f => ExportTranscriptCsvAsync(transcript, f));
        if (settings.HasTranscriptTXT)
            await WriteAutoExportFileAsync(settings.FolderPath, transcriptBase, ".txt", f => ExportTranscriptTxtAsync(transcript, f));
        if (settings.HasTranscriptSRT)
            await WriteAutoExportFileAsync(settings.FolderPath, transcriptBase, ".srt", f => ExportTranscriptSrtAsync(transcript, f));
    }

    public async Task AutoExportSummary(Transcript transcript)
    {
        var settings = App.GetService<AutoExportFileSettings>();
        if (!settings.IsEnabled)
            return;
        var summaryBase = GetSummaryFileName(transcript.CreatedAt);
        if (settings.HasSummaryDOCX)
            await WriteAutoExportFileAsync(settings.FolderPath, summaryBase, ".docx", f => ExportSummaryDocxAsync(transcript, f));
        if (settings.HasSummaryTXT)
            await WriteAutoExportFileAsync(settings.FolderPath, summaryBase, ".txt", f => ExportSummaryTxtAsync(transcript, f));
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
    #endregion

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

    /// <summary>
    /// If the sentence has no duration, or its duration is zero or less, the end time comes from
    /// the next sentence's start minus 200 ms; the last sentence gets 3 s instead. For example,
    /// with an offset of 10 s, no duration and the next sentence at 12 s, the cue runs from 10.000
    /// s to 11.800 s.
    /// </summary>
    private string GetSrtTimestamp(Sentence sentence, Sentence? nextSentence = null)
    {
        var startTime = TimeSpan.FromTicks(sentence.OffsetInTicks);
        var endTime = sentence.DurationInTicks is not null && sentence.DurationInTicks.Value > 0
            ? TimeSpan.FromTicks(sentence.OffsetInTicks + sentence.DurationInTicks.Value)
            : nextSentence is not null
                ? TimeSpan.FromTicks(nextSentence.OffsetInTicks) - TimeSpan.FromMilliseconds(200)
                : startTime.Add(TimeSpan.FromSeconds(3));

        // Overlapping or very close sentences can make the end come at or before the start; a 200
        // ms minimum keeps every cue's length positive.
        if (endTime <= startTime)
        {
            endTime = startTime + TimeSpan.FromMilliseconds(200);
        }

        return FormatTimeSpan(startTime) + " --> " + FormatTimeSpan(endTime);
    }

    private string FormatTimeSpan(TimeSpan time)
    {
        // TotalHours is cast to int so that times over 24 h keep counting hours instead of
        // wrapping round. For example, 25 h 3 min 4.5 s is written as "25:03:04,500", with the
        // comma SRT uses before the milliseconds.
        return $"{((int)time.TotalHours):00}:{time.Minutes:00}:{time.Seconds:00},{time.Milliseconds:000}";
    }
    #endregion

    #region GetFileName
    public static string GetVoiceFileName(DateTime? createdAtDateTime, string fileExtension = "")
    {
        // A null CreatedAt falls back to the current local time, so two calls made in different
        // seconds produce different names. For example, 2024-03-05 14:07:09 gives
        // "voice-20240305_140709".
        var createdAt = createdAtDateTime ?? DateTime.Now;
        var timeString = createdAt.ToString("yyyyMMdd_HHmmss");
        return $"voice-{timeString}{fileExtension}";
    }

    public static string GetTranscriptFileName(DateTime? createdAtDateTime, string fileExtension = "")
    {
        var createdAt = createdAtDateTime ?? DateTime.Now;
        var timeString = createdAt.ToString("yyyyMMdd_HHmmss");
        return $"transcript-{timeString}{fileExtension}";
    }

    public static string GetSummaryFileName(DateTime? createdAtDateTime, string fileExtension = "")
    {
        var createdAt = createdAtDateTime ?? DateTime.Now;
        var timeString = createdAt.ToString("yyyyMMdd_HHmmss");
        return $"summary-{timeString}{fileExtension}";
    }
    #endregion
    #region DOCX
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

    /// <summary>
    /// "240" is in twentieths of a point, so an Exact rule fixes each line at 12 pt whatever the
    /// font size.
    /// </summary>
    private static Paragraph CreateSpacedParagraph()
    {
        var spacedParagraph = new Paragraph();

        var spacingParagraphProperties = new ParagraphProperties(
            new SpacingBetweenLines
            {
                Line = "240",
                LineRule = LineSpacingRuleValues.Exact
            });

        spacedParagraph.Append(spacingParagraphProperties);

        return spacedParagraph;
    }
    #endregion

    #region XLSX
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
    /// Rebuilds the in-memory library from the transcripts found in the data folders, replacing
    /// the current entries, and persists it.
    /// </summary>
    /// <returns>The number of transcripts in the rebuilt library.</returns>
    public async Task<int> RestoreLibraryAsync()
    {
        // The backup is taken before SharedLibrary is replaced, because everything not found on
        // disk drops out of the rebuilt library.
        await BackupLibraryIfNeededAsync();

        var transcripts = await ScanTranscriptsFromDataFolderAsync();

        // A new Library object replaces the old one, so any code still holding the previous
        // SharedLibrary sees the old entries and not the rebuilt ones.
        SharedLibrary = new Library();
        foreach (var transcript in transcripts)
        {
            SharedLibrary.Transcripts.Add(transcript);
        }

        await MyLibraryJsonManager.SaveAsync(SharedLibrary);
        MyLibraryJsonManager.CopyToBackup();

        // When the detail folder is missing or empty this returns 0 and saves an empty library.
        return transcripts.Count;
    }

    /// <summary>
    /// Backs up the library, then appends transcripts that exist on disk but are missing from the
    /// in-memory library, persisting it when something was added.
    /// </summary>
    /// <returns>The number of newly loaded transcripts.</returns>
    public async Task<int> MergeLibraryAsync()
    {
        // Unlike MergeLibraryIfNeededAsync, this backs up every time it is called, even when the
        // scan then finds nothing new.
        await BackupLibraryIfNeededAsync();

        // Existing UUIDs are compared case-insensitively, matching the comparison the scan uses
        // for its skip list.
        var existingUuids = SharedLibrary.Transcripts.Select(t => t.Uuid).ToHashSet(StringComparer.OrdinalIgnoreCase);
        var newTranscripts = await ScanTranscriptsFromDataFolderAsync(existingUuids);

        foreach (var transcript in newTranscripts)
        {
            SharedLibrary.Transcripts.Add(transcript);
        }

        // The library is saved only when at least one transcript was added.
        if (newTranscripts.Count > 0)
        {
            await MyLibraryJsonManager.SaveAsync(SharedLibrary);
            MyLibraryJsonManager.CopyToBackup();
        }

        return newTranscripts.Count;
    }

    /// <summary>
    /// Rescans the data folders for transcripts that exist on disk but are missing from the in-memory
    /// library (e.g. files restored from a fresh install) and appends them, persisting the library only
    /// when something actually changed. Safe to call repeatedly; existing entries are never duplicated
    /// and never overwritten.
    /// </summary>
    /// <returns>The number of newly loaded transcripts (0 when nothing changed).</returns>
    public async Task<int> MergeLibraryIfNeededAsync()
    {
        // The scan runs before any backup, so a call that finds nothing new writes no files at
        // all.
        var existingUuids = SharedLibrary.Transcripts.Select(t => t.Uuid).ToHashSet(StringComparer.OrdinalIgnoreCase);
        var newTranscripts = await ScanTranscriptsFromDataFolderAsync(existingUuids);

        if (newTranscripts.Count > 0)
        {
            // The backup is taken only once there is something to add, and before the in-memory
            // list changes.
            await BackupLibraryIfNeededAsync();

            foreach (var transcript in newTranscripts)
            {
                SharedLibrary.Transcripts.Add(transcript);
            }

            // The library is saved first and then copied to the backup, so the backup matches the
            // file that was just written.
            await MyLibraryJsonManager.SaveAsync(SharedLibrary);
            MyLibraryJsonManager.CopyToBackup();
        }

        return newTranscripts.Count;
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
    #endregion
}
