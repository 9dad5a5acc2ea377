/*
 * Exports a transcript to files. The spreadsheet and plain-text exports open a Windows save picker
 * bound to the main window, then pass the chosen file to a writer. The text and subtitle writers
 * read sentences from the transcript's in-memory detail data. If that data is absent, they
 * deserialize the sentences from the JSON detail file found by the transcript's Uuid. Each writer
 * defers remote updates for the file, truncates it and rewrites it. Exceptions are logged rather
 * than rethrown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Pelbenor.ai.Core.Models;
using Windows.Storage;
using Windows.Storage.Pickers;

namespace Pelbenor.ai.Core.Services;

internal partial class LibraryService
{
    /// <summary>
    /// hasAdvancedData is forwarded unchanged to SaveTranscriptXlsxFileAsync. If the user cancels,
    /// PickSaveFileAsync yields null, and that null is passed on as the target file.
    /// </summary>
    public async Task ExportTranscriptXlsxWithPickerAsync(Transcript transcript, bool hasAdvancedData)
    {
        try
        {
            FileSavePicker fsp = new();

            nint hwnd = WinRT.Interop.WindowNative.GetWindowHandle(App.MainWindow);

            // Initialize the file picker with the window handle (HWND).
            WinRT.Interop.InitializeWithWindow.Initialize(fsp, hwnd);

            fsp.SuggestedStartLocation = PickerLocationId.DocumentsLibrary;

            // The only file type choice has an empty display label and the single extension .xlsx,
            // so the picker offers nothing else.
            fsp.FileTypeChoices.Add("", new List<string>() { ".xlsx" });

            fsp.SuggestedFileName = transcript.Title;

            StorageFile storageFile = await fsp.PickSaveFileAsync();

            // includeTranslation is passed as true for picker-driven exports.
            await SaveTranscriptXlsxFileAsync(transcript, storageFile, hasAdvancedData, true);
        }
        catch (Exception ex)
        {
            // Picker or save failures are logged under this tag and not rethrown, so callers see
            // the task complete normally.
            App.LogException(ex, "ExportTranscriptXlsxAsync");
        }

        await Task.CompletedTask;
    }

    public async Task ExportTranscriptTxtWithPickerAsync(Transcript transcript)
    {
        try
        {
            FileSavePicker fsp = new();

            nint hwnd = WinRT.Interop.WindowNative.GetWindowHandle(App.MainWindow);

            // Initialize the file picker with the window handle (HWND).
            WinRT.Interop.InitializeWithWindow.Initialize(fsp, hwnd);

            fsp.SuggestedStartLocation = PickerLocationId.DocumentsLibrary;

            fsp.FileTypeChoices.Add("", new List<string>() { ".txt" });

            fsp.SuggestedFileName = transcript.Title;

            StorageFile storageFile = await fsp.PickSaveFileAsync();

            // The transcript's own TranslateLocale decides which translation line, if any, follows
            // each sentence. A cancelled picker passes null here, which the writer treats as
            // nothing to write.
            await ExportTranscriptTxtAsync(transcript, storageFile, transcript.TranslateLocale);
        }
        catch (Exception ex)
        {
            App.LogException(ex, "ExportTranscriptTxtAsync");
        }

        await Task.CompletedTask;
    }

    public async Task ExportTranscriptTxtAsync(Transcript transcript, StorageFile? storageFile, string translationLocale)
    {
        try
        {
            // A null file, as from a cancelled picker, ends the method with nothing written and no
            // exception.
            if (storageFile != null)
            {
                // Prevent updates to the remote version of the file until we 
                // finish making changes and call CompleteUpdatesAsync.
                CachedFileManager.DeferUpdates(storageFile);

                using (Stream stream = await storageFile.OpenStreamForWriteAsync())
                {
                    // Opening a stream for writing does not remove old content. Without this
                    // truncation, a shorter export would leave trailing bytes of the previous
                    // file.
                    stream.SetLength(0);

                    using (StreamWriter streamWriter = new StreamWriter(stream))
                    {
                        ObservableCollection<Sentence> detailDatas;

                        var detailData = transcript.DetailData;

                        // In-memory sentences take priority. The JSON file is read only when
                        // DetailData or its Sentences is null. A missing file or a null
                        // deserialization result yields an empty list, which produces an empty
                        // text file.
                        if (detailData?.Sentences is not null)
                        {
                            detailDatas = detailData.Sentences;
                        }
                        else
                        {
                            var detailFilePath = Pelbenor.ai.Core.Helpers.PathHelper.GetDetailDataFilePath(transcript.Uuid);

                            if (File.Exists(detailFilePath))
                            {
                                detailDatas = JsonConvert.DeserializeObject<TranscriptDetailData>(await File.ReadAllTextAsync(detailFilePath))?.Sentences ?? new ObservableCollection<Sentence>();
                            }
                            else
                            {
                                detailDatas = new ObservableCollection<Sentence>();
                            }
                        }

                        // Each sentence becomes a block made of its text, an optional translation
                        // line and a blank separator line.
                        foreach (var item in detailDatas)
                        {
                            streamWriter.WriteLine(item.Text);

                            var translationLocale1 = translationLocale;

                            // For the bilingual locale, the translation target changes per
                            // sentence. A sentence whose TextLocale equals SpokenLocale1 looks up
                            // SpokenLocale2, and any other sentence looks up SpokenLocale1.
                            if (translationLocale == Languages.LanguageInfo.LocaleForBiT)
                            {
                                translationLocale1 = item.TextLocale == transcript.SpokenLocale1 ? transcript.SpokenLocale2 : transcript.SpokenLocale1;
                            }

                            var translationText = item.GetTranslation(translationLocale1);

                            // A sentence whose translation for that locale is null or empty gets
                            // no extra line.
                            if (!string.IsNullOrEmpty(translationText))
                            {
                                streamWriter.WriteLine(translationText);
                            }

                            streamWriter.WriteLine();
                        }
                    }
                }

                // Let Windows know that we're finished changing the file so the other app can update the remote version of the file.
                await CachedFileManager.CompleteUpdatesAsync(storageFile);
            }
        }
        catch (Exception ex)
        {
            App.LogException(ex, "ExportTranscriptTxtAsync");
        }

        await Task.CompletedTask;
    }

    public async Task ExportTranscriptSrtAsync(Transcript transcript, StorageFile? storageFile)
    {
        try
        {
            if (storageFile != null)
            {
                // Prevent updates to the remote version of the file until we 
                // finish making changes and call CompleteUpdatesAsync.
                CachedFileManager.DeferUpdates(storageFile);

                using (Stream stream = await storageFile.OpenStreamForWriteAsync())
                {
                    stream.SetLength(0);

                    using (StreamWriter streamWriter = new StreamWriter(stream))
                    {
                        ObservableCollection<Sentence> sentences;

                        var detailData = transcript.DetailData;

                        if (detailData?.Sentences is not null)
                        {
                            sentences = detailData.Sentences;
                        }
                        else
                        {
                            var detailFilePath = Pelbenor.ai.Core.Helpers.PathHelper.GetDetailDataFilePath(transcript.Uuid);

                            // Unlike the text export, a missing detail file returns at once, which
                            // leaves the already truncated file empty.
                            if (!File.Exists(detailFilePath)) return;

                            sentences = JsonConvert.DeserializeObject<TranscriptDetailData>(await File.ReadAllTextAsync(detailFilePath))?.Sentences ?? new ObservableCollection<Sentence>();
                        }

                        // Select pairs each sentence with its zero-based position, so the cue
                        // number and the following sentence can both be found by index.
                        foreach (var (sentence, index) in sentences.Select((s, i) => (s, i)))
                        {
                            // SRT cue numbers start at 1, so the sentence at index 0 is written as
                            // cue 1.
                            streamWriter.WriteLine(index + 1);
                            // With three sentences, index 0 gets sentence 1 as its neighbour,
                            // index 1 gets sentence 2, and index 2, the last one, gets null.
                            Sentence? nextSentence = index < sentences.Count - 1 ? sentences[index + 1] : null;
                            streamWriter.WriteLine(GetSrtTimestamp(sentence, nextSentence));
                            streamWriter.WriteLine(sentence.Text);
                            // Writing "\n" with WriteLine emits that character plus the writer's
                            // own line terminator, so two empty lines separate consecutive cues.
                            streamWriter.WriteLine("\n");
                        }
                    }
                }

                // Let Windows know that we're finished changing the file so the other app can update the remote version of the file.
                await CachedFileManager.CompleteUpdatesAsync(storageFile);
            }
        }
        catch (Exception ex)
        {
            App.LogException(ex, "ExportTranscriptSrtAsync");
        }
    }
}
