/*
 * Exports a transcript's summary to a Word .docx or plain .txt file the user picks, and starts a
 * CSV export of the transcript. Each public method shows a save picker bound to the main window,
 * then hands the chosen file to a private overload of the same name. The summary overloads read
 * the summary from the in-memory detail data, falling back to the JSON detail file on disk. Writes
 * sit between CachedFileManager.DeferUpdates and CompleteUpdatesAsync, which hold back outside
 * updates to the file until writing ends.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Microsoft.UI.Xaml;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Utils;
using Windows.Storage;
using Windows.Storage.Pickers;
using WinRT.Interop;

namespace Pelbenor.ai.Core.Services;

internal partial class LibraryService
{
    /// <summary>
    /// Picks the target file and delegates to the private overload; a cancelled picker gives a null
    /// file, which that overload treats as nothing to write. Exceptions, including the one the
    /// overload rethrows, are logged here and not passed to the caller.
    /// </summary>
    public async Task ExportSummaryDocxAsync(Transcript transcript)
    {
        try
        {
            FileSavePicker filePicker = new FileSavePicker();
            nint windowHandle = WindowNative.GetWindowHandle(App.MainWindow);
            // A desktop WinUI app must bind the picker to a window handle before showing it, or
            // PickSaveFileAsync fails.
            InitializeWithWindow.Initialize(filePicker, windowHandle);

            filePicker.SuggestedStartLocation = PickerLocationId.DocumentsLibrary;
            filePicker.FileTypeChoices.Add("", new List<string> { ".docx" });
            filePicker.SuggestedFileName = transcript.Title;

            StorageFile storageFile = await filePicker.PickSaveFileAsync();
            await ExportSummaryDocxAsync(transcript, storageFile);
        }
        catch (Exception ex)
        {
            App.LogException(ex, "ExportSummaryDocxAsync");
        }
        await Task.CompletedTask;
    }

    private async Task ExportSummaryDocxAsync(Transcript transcript, StorageFile storageFile)
    {
        try
        {
            string text = "";
            // Loaded detail data wins, and the file is read only when it is null, so a loaded
            // object with a null Summary exports nothing even if the file holds text.
            TranscriptDetailData detailData = transcript.DetailData;
            if (detailData != null)
            {
                text = detailData.Summary ?? "";
            }
            else
            {
                string filePath = PathHelper.GetDetailDataFilePath(transcript.Uuid);
                if (File.Exists(filePath))
                {
                    // A missing file, JSON that deserializes to null, or a null Summary all leave
                    // text empty.
                    text = JsonConvert.DeserializeObject<TranscriptDetailData>(await File.ReadAllTextAsync(filePath))?.Summary ?? "";
                }
            }
            // Nothing is created when the picker was cancelled or the summary is empty, so an
            // existing file is not replaced by an empty document.
            if (storageFile != null && text.Length > 0)
            {
                // Normalizing CRLF first keeps carriage returns out of the runs; for example
                // "A\r\n\r\nB" becomes three paragraphs: "A", an empty one, and "B".
                string[] source = text.Replace("\r\n", "\n").Split('\n');
                CachedFileManager.DeferUpdates(storageFile);
                // Create writes straight to the picked path, replacing its contents; leaving the
                // using block saves and closes the package before CompleteUpdatesAsync runs.
                using (WordprocessingDocument wordprocessingDocument = WordprocessingDocument.Create(storageFile.Path, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
                {
                    MainDocumentPart mainDocumentPart = wordprocessingDocument.AddMainDocumentPart();
                    mainDocumentPart.Document = new DocumentFormat.OpenXml.Wordprocessing.Document();
                    DocumentFormat.OpenXml.Wordprocessing.Body body = new DocumentFormat.OpenXml.Wordprocessing.Body();
                    foreach (string text2 in source)
                    {
                        DocumentFormat.OpenXml.Wordprocessing.Paragraph paragraph = CreateSpacedParagraph();
                        DocumentFormat.OpenXml.Wordprocessing.Run run = new DocumentFormat.OpenXml.Wordprocessing.Run();
                        run.Append(new OpenXmlElement[]
                        {
                            new DocumentFormat.OpenXml.Wordprocessing.Text(text2)
                            {
                                // Preserve keeps leading, trailing and repeated spaces that Word
                                // would otherwise collapse.
                                Space = DocumentFormat.OpenXml.SpaceProcessingModeValues.Preserve
                            }
                        });
                        paragraph.Append(new OpenXmlElement[] { run });
                        body.Append(new OpenXmlElement[] { paragraph });
                    }
                    mainDocumentPart.Document.Append(new OpenXmlElement[] { body });
                    mainDocumentPart.Document.Save();
                }
                await CachedFileManager.CompleteUpdatesAsync(storageFile);
            }
        }
        catch (Exception)
        {
            // The rethrow sends failures up to the public overload, which logs them.
            throw;
        }
        await Task.CompletedTask;
    }

    public async Task ExportSummaryTxtAsync(Transcript transcript)
    {
        try
        {
            FileSavePicker filePicker = new FileSavePicker();
            nint windowHandle = WindowNative.GetWindowHandle(App.MainWindow);
            InitializeWithWindow.Initialize(filePicker, windowHandle);

            filePicker.SuggestedStartLocation = PickerLocationId.DocumentsLibrary;
            filePicker.FileTypeChoices.Add("", new List<string> { ".txt" });
            filePicker.SuggestedFileName = transcript.Title;

            StorageFile storageFile = await filePicker.PickSaveFileAsync();
            await ExportSummaryTxtAsync(transcript, storageFile);
        }
        catch (Exception ex)
        {
            App.LogException(ex, "ExportSummaryTxtAsync");
        }
        await Task.CompletedTask;
    }

    private async Task ExportSummaryTxtAsync(Transcript transcript, StorageFile storageFile)
    {
        try
        {
            string text = "";
            TranscriptDetailData detailData = transcript.DetailData;
            if (detailData != null)
            {
                text = detailData.Summary ?? "";
            }
            else
            {
                string filePath = PathHelper.GetDetailDataFilePath(transcript.Uuid);
                if (File.Exists(filePath))
                {
                    text = JsonConvert.DeserializeObject<TranscriptDetailData>(await File.ReadAllTextAsync(filePath))?.Summary ?? "";
                }
            }
            if (storageFile != null && !string.IsNullOrEmpty(text))
            {
                // This splits only on '\n', so "A\r\nB" gives "A\r" and "B", each then followed by
                // WriteLine's own line ending.
                string[] lines = text.Split('\n');
                CachedFileManager.DeferUpdates(storageFile);
                using (Stream stream = await storageFile.OpenStreamForWriteAsync())
                {
                    // The opened stream keeps the old bytes, so without truncation a shorter
                    // summary would leave the old file's tail behind.
                    stream.SetLength(0);
                    // Disposing the writer flushes its buffer before the stream closes and before
                    // CompleteUpdatesAsync.
                    using (StreamWriter f = new StreamWriter(stream))
                    {
                        foreach (string value in lines)
                        {
                            f.WriteLine(value);
                        }
                    }
                }
                await CachedFileManager.CompleteUpdatesAsync(storageFile);
            }
        }
        catch (Exception ex2)
        {
            // Errors are logged here, so the public overload's handler only sees picker failures.
            App.LogException(ex2, "ExportSummaryTxtAsync");
        }
        await Task.CompletedTask;
    }

    /// <summary>
    /// Same picker flow with a .csv choice; any exception is caught and dropped without logging.
    /// </summary>
    public async Task ExportTranscriptCsvAsync(Transcript transcript)
    {
        try
        {
            FileSavePicker filePicker = new FileSavePicker();
            nint windowHandle = WindowNative.GetWindowHandle(App.MainWindow);
            InitializeWithWindow.Initialize(filePicker, windowHandle);

            filePicker.SuggestedStartLocation = PickerLocationId.DocumentsLibrary;
            filePicker.FileTypeChoices.Add("", new List<string> { ".csv" });
            filePicker.SuggestedFileName = transcript.Title;

            StorageFile storageFile = await filePicker.PickSaveFileAsync();
            await ExportTranscriptCsvAsync(transcript, storageFile);
        }
        catch (Exception)
        {
        }
        await Task.CompletedTask;
    }
}
