/*
 * Provides the library's file-system helpers. These find free file names, open folders in the
 * shell, reveal a transcript's JSON file, write auto-export files and rebuild the transcript list
 * from detail JSON files. Auto-export writing resolves the folder and reserves a file under the
 * shared _autoExportLock. It then runs the caller's writer and deletes the file if writing fails.
 * LoadProcessedTranscriptsAsync scans the detail-data folder and drops non-GUID names and chat or
 * translation ids. It builds each Transcript from the file's data and timestamps.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.Languages;
using WinAppTools.Extensions;
using Windows.Storage;
using Windows.Storage.Search;
using Windows.System;

namespace Pelbenor.ai.Core.Services;

internal partial class LibraryService
{
    /// <summary>
    /// Returns the first name not already present in <paramref name="folder"/>:
    /// <c>"{baseName}{extension}"</c>, then <c>"{baseName}_2{extension}"</c>,
    /// <c>"{baseName}_3{extension}"</c>, …
    /// </summary>
    internal static async Task<string> GetNonCollidingFileNameAsync(StorageFolder folder, string baseName, string extension)
    {
        string GetName(int index)
            => index == 1 ? baseName + extension : $"{baseName}_{index}{extension}";

        // Probing starts at 1, which maps to the plain name; if "Notes.txt" and "Notes_2.txt"
        // exist, the loop stops at 3 and returns "Notes_3.txt".
        int i = 1;
        while (await folder.TryGetItemAsync(GetName(i)) != null)
            i++;
        // The result is only a snapshot of the folder, so ReserveAutoExportFileAsync pairs it with
        // file creation under a lock.
        return GetName(i);
    }

    /// <summary>
    /// Opens <paramref name="folderPath"/> in the system file manager.
    /// </summary>
    internal static async Task OpenFolderAsync(string folderPath)
    {
        var folder = await StorageFolder.GetFolderFromPathAsync(folderPath);
        await Launcher.LaunchFolderAsync(folder);
    }

    /// <summary>
    /// Opens the detail-data folder with the transcript's JSON file selected; does nothing when
    /// the file is not there.
    /// </summary>
    internal static async Task RevealTranscriptFileAsync(Transcript transcript)
    {
        var dir = PathHelper.MyDetailDataOutputFolder;
        var fileName = transcript.Uuid + ".json";
        var folder = await StorageFolder.GetFolderFromPathAsync(dir);
        // The query lists every file in the folder, and the loop below picks the one whose name
        // equals "{Uuid}.json" with case-sensitive string equality.
        var queryOptions = new QueryOptions(CommonFileQuery.DefaultQuery, new[] { "*" });
        var files = await folder.CreateFileQueryWithOptions(queryOptions).GetFilesAsync();

        StorageFile? target = null;
        foreach (var file in files)
        {
            if (file.Name == fileName)
            {
                target = file;
                break;
            }
        }

        // With no matching file, nothing is launched and the method returns without error.
        if (target == null)
            return;

        var launcherOptions = new FolderLauncherOptions();
        launcherOptions.ItemsToSelect.Add(target);
        await Launcher.LaunchFolderAsync(folder, launcherOptions);
    }

    private static async Task<StorageFile> ReserveAutoExportFileAsync(StorageFolder folder, string baseName, string extension)
    {
        // Holding the lock makes choosing the name and creating the file one step for every caller
        // of this method, so two auto-exports cannot pick the same name.
        await _autoExportLock.WaitAsync();
        try
        {
            // FailIfExists makes creation throw instead of replacing a file if the name got taken
            // outside this lock.
            return await folder.CreateFileAsync(await GetNonCollidingFileNameAsync(folder, baseName, extension), CreationCollisionOption.FailIfExists);
        }
        finally
        {
            _autoExportLock.Release();
        }
    }

    /// <summary>
    /// Reserves a non-colliding <c>"{baseName}{extension}"</c> in <paramref name="folderPath"/> and
    /// hands it to <paramref name="writer"/>.
    /// </summary>
    internal static async Task WriteAutoExportFileAsync(string folderPath, string baseName, string extension, Func<StorageFile, Task> writer)
    {
        // Every failure here is logged and swallowed, whether from the folder lookup, the
        // reservation or the writer, so callers never see an exception.
        try
        {
            var folder = await StorageFolder.GetFolderFromPathAsync(folderPath);
            var file = await ReserveAutoExportFileAsync(folder, baseName, extension);
            try
            {
                await writer(file);
            }
            catch (Exception ex)
            {
                // A half-written file is removed before the error is passed on.
                await DeleteQuietlyAsync(file);
                // Rethrowing through ExceptionDispatchInfo keeps the original stack trace for the
                // log written by the outer catch.
                ExceptionDispatchInfo.Capture(ex).Throw();
            }
        }
        catch (Exception ex) { App.LogException(ex, "WriteAutoExportFileAsync"); }
    }

    /// <summary>
    /// Loads every transcript detail JSON in the detail-data folder, skipping files whose name is
    /// not a GUID, ids in <paramref name="skipUuids"/>, and ids that belong to chat or translation
    /// records. Files that cannot be read are left out. Newest first.
    /// </summary>
    internal async Task<List<Transcript>> LoadProcessedTranscriptsAsync(HashSet<string>? skipUuids)
    {
        var dir = PathHelper.MyDetailDataOutputFolder;
        if (!Directory.Exists(dir))
            return new List<Transcript>();

        var files = Directory.GetFiles(dir, "*.json");
        var live = new List<Transcript>(files.Length);

        // The set is case-insensitive, so chat and translation ids match file names whatever their
        // case.
        var recordUuids = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        foreach (var chat in SharedChatLibrary.History)
            recordUuids.Add(chat.Uuid);
        foreach (var translation in SharedTranslationLibrary.History)
            recordUuids.Add(translation.Uuid);

        CultureInfo titleCulture;
        try
        {
            // If the configured UI language is not a culture name, GetCultureInfo throws and the
            // current culture is used instead.
            titleCulture = CultureInfo.GetCultureInfo(App.GetService<AppSettings>().UiLanguage);
        }
        catch
        {
            titleCulture = CultureInfo.CurrentCulture;
        }

        var languageHelper = App.GetService<LanguageHelper>();

        foreach (var path in files)
        {
            var fileName = Path.GetFileNameWithoutExtension(path);
            // A file such as "backup.json" is skipped because its name does not parse as a GUID.
            if (!Guid.TryParse(fileName, out _) || (skipUuids?.Contains(fileName) ?? false) || recordUuids.Contains(fileName))
                continue;

            // Any failure while loading or building an entry leaves that file out and moves on to
            // the next.
            try
            {
                var data = await new SafeJsonManagerAsync<TranscriptDetailData>(path).LoadAsync();
                var file = new FileInfo(path);
                // When the data has no sentences, the inference helpers get an empty collection
                // rather than null.
                var sentencesForLocale = data?.Sentences ?? new ObservableCollection<Sentence>();
                var (spokenLocale1, spokenLocale2) = InferSpokenLocales(sentencesForLocale);
                // Title is the file's creation time formatted in the UI culture, and CreatedAt and
                // ModifiedAt come from the file's timestamps.
                live.Add(new Transcript
                {
                    Uuid = fileName,
                    Title = file.CreationTime.ToString(titleCulture),
                    CreatedAt = file.CreationTime,
                    ModifiedAt = file.LastWriteTime,
                    Audio = FindAudioFile(fileName),
                    IdentifySpeaker = InferIdentifySpeaker(sentencesForLocale),
                    SpokenLocale1 = spokenLocale1,
                    SpokenLocale2 = spokenLocale2,
                    TranslateLocale = "",
                    SummaryLocale = languageHelper.ResolveSummaryLocaleBySetting(data),
                    SummaryTranslateLocale = data?.SummaryTranslations?.Keys.FirstOrDefault() ?? "",
                    ContentType = Transcript.ContentTypes.General.ToEnumMemberAttrValue(),
                });
            }
            catch (Exception)
            {
            }
        }

        // Sorts by CreatedAt descending; the comparer returns 0 when b has no CreatedAt.
        live.Sort((a, b) => b.CreatedAt is { } bCreated ? bCreated.CompareTo(a.CreatedAt) : 0);
        return live;
    }
}
