/*
 * Exports a transcript's sentences to SRT, CSV or DOCX files. The one-argument SRT and DOCX
 * methods show a save picker tied to the main window and suggest the transcript title as the file
 * name. They then pass the picked file to the matching two-argument overload; a cancelled picker
 * gives a null file, which the overloads treat as nothing to write. The CSV and DOCX writers first
 * take sentences from transcript.DetailData. If those are not loaded, they read the JSON detail
 * file named by the transcript's Uuid, and they return early when that file is absent. File writes
 * are wrapped in CachedFileManager deferral, so the file is not updated elsewhere while it is
 * being written.
 */
using CommunityToolkit.Mvvm.Messaging;
using CsvHelper;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.IO;
using System.Threading.Tasks;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Languages;
using Windows.Storage;
using Windows.Storage.Pickers;
using Windows.Storage.Provider;
using WinRT.Interop;

namespace Pelbenor.ai.Core.Services
{
    internal partial class LibraryService
    {
        public async Task ExportTranscriptSrtAsync(Transcript transcript)
        {
            try
            {
                // Create the file picker dialog
                var savePicker = new FileSavePicker();
                // In a desktop app the picker needs an owner window handle, and showing it without
                // this initialization fails.
                var hwnd = WindowNative.GetWindowHandle(App.MainWindow);
                InitializeWithWindow.Initialize(savePicker, hwnd);

                // Set properties for the save picker
                savePicker.SuggestedStartLocation = PickerLocationId.DocumentsLibrary;
                // An empty label with the single .srt extension limits the picker's type list to
                // SRT.
                savePicker.FileTypeChoices.Add("", [ ".srt" ]);

                DateTime tempDateTime = DateTime.Now;
                string timestamp = tempDateTime.ToString("yyyyMMddHHmmss");

                savePicker.SuggestedFileName = transcript.Title;

                var storageFile = await savePicker.PickSaveFileAsync();

                // A null file from a cancelled picker is passed on unchanged, and any exception
                // from the export is caught and logged below.
                await ExportTranscriptSrtAsync(transcript, storageFile);
            }
            catch (Exception ex)
            {
                App.LogException(ex, "ExportTranscriptSrtAsync");
            }

            await Task.CompletedTask;
        }

        /// <summary>
        /// Writes one CSV row per sentence under a header of Timestamp, Speaker, Text and one
        /// column per translation locale. When storageFile is null, the detail file may still be
        /// read but nothing is written.
        /// </summary>
        public async Task ExportTranscriptCsvAsync(Transcript transcript, StorageFile? storageFile)
        {
            try
            {
                ObservableCollection<Sentence> sentences;
                // As in the SRT and DOCX exports, the file is read when the sentences are not
                // loaded, and the loaded data is kept local instead of being stored on the
                // transcript.
                if (transcript.DetailData?.Sentences is not null)
                {
                    sentences = transcript.DetailData.Sentences;
                }
                else
                {
                    string path = PathHelper.GetDetailDataFilePath(transcript.Uuid);
                    // A missing detail file ends the export quietly and no CSV is produced.
                    if (File.Exists(path) is false)
                        return;

                    var fileString = await File.ReadAllTextAsync(path);

                    var tempDetailData = JsonConvert.DeserializeObject<TranscriptDetailData>(fileString);

                    // JSON that deserializes to null, or that has no sentences, gives an empty
                    // list, so only the header row is written.
                    sentences = tempDetailData?.Sentences ?? new();
                }

                // Write CSV via CsvHelper.
                if (storageFile is not null)
                {
                    // Holds back other updates to the file until CompleteUpdatesAsync is called
                    // below.
                    CachedFileManager.DeferUpdates(storageFile);

                    // Open a stream with write permission
                    using (Stream stream = await storageFile.OpenStreamForWriteAsync())
                    using (var writer = new StreamWriter(stream, Encoding.UTF8))
                    using (var csv = new CsvWriter(writer, System.Globalization.CultureInfo.InvariantCulture, leaveOpen: false))
                    {
                        // Truncates the target, so a longer existing file does not keep old bytes
                        // after the new CSV.
                        stream.SetLength(0);
                        // Header row
                        csv.WriteField("Timestamp");
                        csv.WriteField("Speaker");
                        csv.WriteField("Text");

                        // Collects the locales used by any sentence. For example, one sentence
                        // with fr and de and another with es give three extra columns, whichever
                        // sentence lacks them.
                        var translationLocales = new HashSet<string>();
                        foreach (var sentence in sentences)
                        {
                            var translations = sentence.Translations;
                            if (translations != null)
                            {
                                translationLocales.UnionWith(translations.Keys);
                            }
                        }

                        foreach (var locale in translationLocales)
                        {
                            csv.WriteField(locale);
                        }

                        // Ends the header. The same unchanged set is enumerated for every row
                        // below, so the translation cells line up with the header columns.
                        csv.NextRecord();

                        foreach (var sentence in sentences)
                        {
                            csv.WriteField(sentence.GetTimestampString(sentence.OffsetInTicks, true));
                            csv.WriteField(sentence.SpeakerId);
                            csv.WriteField(sentence.Text);

                            // One cell per collected locale is written even when this sentence has
                            // no such translation, which keeps every row as wide as the header.
                            foreach (var locale in translationLocales)
                            {
                                csv.WriteField(sentence.GetTranslation(locale));
                            }

                            csv.NextRecord();
                        }
                    }

                    // Ends the deferral after the using block has flushed and closed the stream.
                    FileUpdateStatus status = await CachedFileManager.CompleteUpdatesAsync(storageFile);
                }
            }
            catch (Exception ex)
            {
                App.LogException(ex, "ExportTranscriptCsvAsync");
            }

            await Task.CompletedTask;
        }

        public async Task ExportTranscriptDocxAsync(Transcript transcript)
        {
            try
            {
                // Create the file picker dialog
                var savePicker = new FileSavePicker();
                var hwnd = WindowNative.GetWindowHandle(App.MainWindow);
                InitializeWithWindow.Initialize(savePicker, hwnd);

                // Set properties for the save picker
                savePicker.SuggestedStartLocation = PickerLocationId.DocumentsLibrary;
                savePicker.FileTypeChoices.Add("", [ ".docx" ]);
                savePicker.SuggestedFileName = transcript.Title;

                var storageFile = await savePicker.PickSaveFileAsync();

                // The transcript's own TranslateLocale chooses which translation is printed under
                // each sentence.
                await ExportTranscriptDocxAsync(transcript, storageFile, transcript.TranslateLocale);
            }
            catch (Exception ex)
            {
                App.LogException(ex, "ExportTranscriptDocxAsync");
            }

            await Task.CompletedTask;
        }

        /// <summary>
        /// Builds a Word document with one paragraph per sentence. Each paragraph holds the
        /// original text, then a line break and the translation when one exists for the chosen
        /// locale.
        /// </summary>
        public async Task ExportTranscriptDocxAsync(Transcript transcript, StorageFile? storageFile, string translationLocale)
        {
            try
            {
                if (transcript.DetailData?.Sentences is null)
                {
                    string path = PathHelper.GetDetailDataFilePath(transcript.Uuid);
                    if (File.Exists(path) is false)
                        return;

                    var fileString = await File.ReadAllTextAsync(path);

                    var tempDetailData = JsonConvert.DeserializeObject<TranscriptDetailData>(fileString);

                    // Unlike the CSV export, the loaded data is stored on the transcript, so later
                    // calls skip the file read.
                    transcript.DetailData = tempDetailData;
                }

                // Null deserialized data becomes an empty list, which gives a document with an
                // empty body.
                var sentences = transcript.DetailData?.Sentences ?? new();

                if (storageFile is not null)
                {
                    CachedFileManager.DeferUpdates(storageFile);

                    using WordprocessingDocument doc = WordprocessingDocument.Create(storageFile.Path, WordprocessingDocumentType.Document);
                    
                    // The package is created at the StorageFile's path directly, not through a
                    // stream from the StorageFile.
                    var mainPart = doc.AddMainDocumentPart();
                    mainPart.Document = new Document();
                    var body = new Body();

                    foreach (var sentence in sentences)
                    {
                        // Create a paragraph for original text
                        var paragraph = CreateSpacedParagraph();

                        // Create a run for original text
                        var run = new Run(new Text(sentence.Text) { Space = SpaceProcessingModeValues.Preserve });

                        // Add translation with line break if available
                        string? translatedText = translationLocale;
                        // In BiT mode each sentence takes the other spoken locale. For example,
                        // with spoken locales en-US and ja-JP, a sentence whose TextLocale is
                        // ja-JP looks up its en-US translation.
                        if (translationLocale == LanguageInfo.LocaleForBiT)
                        {
                            translatedText = sentence.TextLocale == transcript.SpokenLocale1 ? transcript.SpokenLocale2 : transcript.SpokenLocale1;
                        }
                        
                        // The locale is held in translatedText despite that name. A null or empty
                        // result leaves the paragraph with only the original text.
                        string? translation = sentence.GetTranslation(translatedText);
                        if (!string.IsNullOrEmpty(translation))
                        {
                            // The Break keeps the translation in the same run and paragraph, on
                            // its own line.
                            run.Append(new Break());
                            run.Append(new Text(translation) { Space = SpaceProcessingModeValues.Preserve });
                        }

                        paragraph.Append(run);
                        body.Append(paragraph);
                    }

                    // The body is attached only after all paragraphs are built, and Save writes
                    // the main part into the package.
                    mainPart.Document.Append(body);
                    mainPart.Document.Save();

                    FileUpdateStatus status = await CachedFileManager.CompleteUpdatesAsync(storageFile);
                }
            }
            catch (Exception ex)
            {
                // Rethrows instead of logging, so failures reach the caller; the picker wrapper
                // above catches and logs them.
                throw;
            }

            await Task.CompletedTask;
        }
    }
}
