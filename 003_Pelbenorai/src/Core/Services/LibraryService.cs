/*
 * Keeps three in-memory indexes (transcripts, translation history and chat history), each paired
 * with a JSON manager bound to its own file path, and persists them after every change. The
 * constructor starts all three empty. LoadFromDriveAsync then creates the output folders and
 * replaces each index whose file exists. The add methods save a record's detail data first, then
 * put the record at the front of its index and rewrite the whole index file. The delete methods
 * remove the record's files, drop it from the index and save. The remaining code writes
 * auto-export files, builds SRT timestamps and file names, and rebuilds or merges the transcript
 * index from transcripts found on disk.
 */
using Microsoft.Win32;
using Windows.System;
using System.Diagnostics;
using DocumentFormat.OpenXml.Wordprocessing;
using Windows.Storage;
using Windows.Storage.Provider;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Settings;

namespace Pelbenor.ai.Core.Services;

internal partial class LibraryService
{
    /// <summary>
    /// Each of these three indexes is replaced with a new object by ResetLibrary, by a load whose
    /// file exists, and (for SharedLibrary) by RestoreLibraryAsync, so a caller that holds an
    /// earlier reference keeps the old object.
    /// </summary>
    public Library SharedLibrary { get; private set; }
    public TranslationLibrary SharedTranslationLibrary { get; private set; }
    public ChatLibrary SharedChatLibrary { get; private set; }

    /// <summary>
    /// Each manager reads and writes one fixed path, and LoadLibraryAsync checks that same path
    /// with File.Exists before loading.
    /// </summary>
    SafeJsonManagerAsync<Library> MyLibraryJsonManager = new SafeJsonManagerAsync<Library>(PathHelper.MyLibraryPath);
    SafeJsonManagerAsync<TranslationLibrary> MyAiTranslationLibraryJsonManager = new SafeJsonManagerAsync<TranslationLibrary>(PathHelper.MyAiTranslationLibraryPath);
    SafeJsonManagerAsync<ChatLibrary> MyAiChatLibraryJsonManager = new SafeJsonManagerAsync<ChatLibrary>(PathHelper.MyAiChatLibraryPath);


    public LibraryService()
    {
        var libraryPath = PathHelper.MyLibraryPath;
        // Starting with empty instances means the three properties are non-null before
        // LoadFromDriveAsync has run, and they stay empty if it is never called.
        ResetLibrary();
    }

    public async Task LoadFromDriveAsync()
    {
        await LoadLibraryAsync();
    }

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
            // When a file is missing, its load is skipped and the empty instance set by
            // ResetLibrary (or whatever was loaded before) stays in place.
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

    public void ResetLibrary()
    {
        // Only the in-memory objects are replaced; no file on disk is touched until a later save
        // writes the empty index over it.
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
        // Detail data is saved before the index changes, so if that save throws, the transcript is
        // neither inserted nor written to the index file; inserting at position 0 keeps the newest
        // entry first.
        await UpdateTranscriptDetailDataAsync(transcript);
        SharedLibrary.Transcripts.Insert(0, transcript);
        await UpdateTranscriptAsync(transcript);
    }

    public async Task UpdateTranscriptAsync(Transcript transcript)
    {
        // The whole transcript index is serialised on every call, so any change already made to
        // any entry in SharedLibrary is written together with this one.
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
            // A null Audio skips this step, and a path that no longer exists is skipped quietly
            // rather than treated as an error.
            string audioPath = PathHelper.GetAudioFilePath(transcript.Audio);
            if (File.Exists(audioPath))
            {
                File.Delete(audioPath);
            }
        }

        await transcript.DeleteDetailData();
        DeleteVisualNotes(transcript);
        // Remove matches by the list's equality; a transcript that is not in the list leaves it
        // unchanged, but the index is still saved.
        SharedLibrary.Transcripts.Remove(transcript);
        await SaveLibraryAsync();
    }

    public async Task DeleteTranscriptsAsync(List<Transcript> transcripts)
    {
        // Files are deleted item by item and the index is saved once at the end; if one item
        // throws, earlier removals exist only in memory and the index file is not rewritten.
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
        // The save task is returned directly rather than awaited here, so the caller's await
        // covers it.
        return MyLibraryJsonManager.SaveAsync(SharedLibrary);
    }

    /// <summary>
    /// Adds a single translation record to the already-loaded shared translation library in
    /// memory and persists it.
    /// </summary>
    public async Task AddTranslationRecordToLibraryAsync(TranslationRecord record)
    {
        await UpdateTranslationRecordDetailDataAsync(record);
        // As with transcripts, detail data goes first and the new record is placed at the front of
        // History before the index file is rewritten.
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
        // Detail data is deleted before the entry leaves History, so a failure there keeps the
        // record listed and the index unchanged on disk.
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
        // Same order as translation records: detail data, then the History entry, then one save of
        // the chat index.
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
    #region Auto-export
    public async Task AutoExportTranscript(Transcript transcript)
    {
        // Settings come from the app's service container on each call; when auto-export is
        // disabled, no file of any format is written.
        var settings = App.GetService<AutoExportFileSettings>();
        if (!settings.IsEnabled)
            return;
        // Every format shares one base name built from CreatedAt, or from the current time when
        // CreatedAt is null; the formats are written one after another in this order.
        var transcriptBase = GetTranscriptFileName(transcript.CreatedAt);
        if (settings.HasTranscriptDOCX)
            await WriteAutoExportFileAsync(settings.FolderPath, transcriptBase, ".docx", f => ExportTranscriptDocxAsync(transcript, f, transcript.TranslateLocale));
        if (settings.HasTranscriptXLSX)
            await WriteAutoExportFileAsync(settings.FolderPath, transcriptBase, ".xlsx", f => SaveTranscriptXlsxFileAsync(transcript, f, false));
        if (settings.HasTranscriptCSV)
            await WriteAutoExportFileAsync(settings.FolderPath, transcriptBase, ".csv", f => ExportTranscriptCsvAsync(transcript, f));
        if (settings.HasTranscriptTXT)
            await WriteAutoExportFileAsync(settings.FolderPath, transcriptBase, ".txt", f => ExportTranscriptTxtAsync(transcript, f, transcript.TranslateLocale));
        if (settings.HasTranscriptSRT)
            await WriteAutoExportFileAsync(settings.FolderPath, transcriptBase, ".srt", f => ExportTranscriptSrtAsync(transcript, f));
    }

    public async Task AutoExportSummary(Transcript transcript)
    {
        var settings = App.GetService<AutoExportFileSettings>();
        if (!settings.IsEnabled)
            return;
        // Summaries use the "summary-" base name, so they never share a name with the transcript
        // files written for the same transcript.
        var summaryBase = GetSummaryFileName(transcript.CreatedAt);
        if (settings.HasSummaryDOCX)
            await WriteAutoExportFileAsync(settings.FolderPath, summaryBase, ".docx", f => ExportSummaryDocxAsync(transcript, f));
        if (settings.HasSummaryTXT)
            await WriteAutoExportFileAsync(settings.FolderPath, summaryBase, ".txt", f => ExportSummaryTxtAsync(transcript, f));
    }

    #endregion

    private string GetSrtTimestamp(Sentence sentence, Sentence? nextSentence = null)
    {
        var startTime = TimeSpan.FromTicks(sentence.OffsetInTicks);
        // The end time is chosen in order: a positive duration gives offset plus duration;
        // otherwise the next sentence's start minus 200 ms; otherwise start plus 3 seconds.
        var endTime = sentence.DurationInTicks is not null && sentence.DurationInTicks.Value > 0
            ? TimeSpan.FromTicks(sentence.OffsetInTicks + sentence.DurationInTicks.Value)
            : nextSentence is not null
                ? TimeSpan.FromTicks(nextSentence.OffsetInTicks) - TimeSpan.FromMilliseconds(200)
                : startTime.Add(TimeSpan.FromSeconds(3));

        // Example: start 10.000 s, no duration, next sentence at 10.100 s gives end 9.900 s, which
        // is not after the start, so the end becomes 10.200 s and the line is "00:00:10,000 -->
        // 00:00:10,200".
        if (endTime <= startTime)
        {
            endTime = startTime + TimeSpan.FromMilliseconds(200);
        }

        return FormatTimeSpan(startTime) + " --> " + FormatTimeSpan(endTime);
    }

    private string FormatTimeSpan(TimeSpan time)
    {
        // TotalHours is used instead of Hours so times past a day keep counting up rather than
        // wrapping; 25 h 3 min 7.5 s prints as "25:03:07,500", with the comma before milliseconds
        // as SRT requires.
        return $"{((int)time.TotalHours):00}:{time.Minutes:00}:{time.Seconds:00},{time.Milliseconds:000}";
    }
    #endregion

    #region GetFileName
    public static string GetVoiceFileName(DateTime? createdAtDateTime, string fileExtension = "")
    {
        var createdAt = createdAtDateTime ?? DateTime.Now;
        // The name is the prefix, an eight-digit date, an underscore, a six-digit time and the
        // extension, so two names made within the same second come out identical.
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
    private static Paragraph CreateSpacedParagraph()
    {
        var spacedParagraph = new Paragraph();

        // With an exact line rule, Line is in twentieths of a point, so "240" fixes each line at
        // 12 pt regardless of font size.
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
    /// <summary>
    /// Rebuilds the in-memory library from the transcripts found in the data folders, replacing
    /// the current entries, and persists it.
    /// </summary>
    /// <returns>The number of transcripts in the rebuilt library.</returns>
    public async Task<int> RestoreLibraryAsync()
    {
        // The backup runs before the current entries are thrown away; passing null skips nothing,
        // so every transcript that gets loaded becomes an entry, and entries with no data on disk
        // are lost.
        await BackupLibraryIfNeededAsync();

        var transcripts = await LoadProcessedTranscriptsAsync(null);

        SharedLibrary = new Library();
        foreach (var transcript in transcripts)
        {
            SharedLibrary.Transcripts.Add(transcript);
        }

        await MyLibraryJsonManager.SaveAsync(SharedLibrary);
        // The backup copy is refreshed only after the new index has been saved, so it matches what
        // was just written.
        MyLibraryJsonManager.CopyToBackup();

        return transcripts.Count;
    }

    /// <summary>
    /// Backs up the library, then appends transcripts that exist on disk but are missing from the
    /// in-memory library, persisting it when something was added.
    /// </summary>
    /// <returns>The number of newly loaded transcripts.</returns>
    public async Task<int> MergeLibraryAsync()
    {
        // Here the backup is taken on every call, even when the scan finds nothing new.
        await BackupLibraryIfNeededAsync();

        // UUIDs are compared without regard to case, so an entry whose UUID differs only in letter
        // case counts as already present and is not added again.
        var existingUuids = SharedLibrary.Transcripts.Select(t => t.Uuid).ToHashSet(StringComparer.OrdinalIgnoreCase);
        var newTranscripts = await LoadProcessedTranscriptsAsync(existingUuids);

        foreach (var transcript in newTranscripts)
        {
            // New transcripts are appended after the existing entries, not inserted at the front
            // as AddTranscriptToLibraryAsync does.
            SharedLibrary.Transcripts.Add(transcript);
        }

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
        // The scan runs before any backup, so a call that finds nothing new writes no file at all;
        // the backup, append and save happen only when at least one transcript was found.
        var existingUuids = SharedLibrary.Transcripts.Select(t => t.Uuid).ToHashSet(StringComparer.OrdinalIgnoreCase);
        var newTranscripts = await LoadProcessedTranscriptsAsync(existingUuids);

        if (newTranscripts.Count > 0)
        {
            await BackupLibraryIfNeededAsync();

            foreach (var transcript in newTranscripts)
            {
                SharedLibrary.Transcripts.Add(transcript);
            }

            await MyLibraryJsonManager.SaveAsync(SharedLibrary);
            MyLibraryJsonManager.CopyToBackup();
        }

        return newTranscripts.Count;
    }

    #endregion
}
