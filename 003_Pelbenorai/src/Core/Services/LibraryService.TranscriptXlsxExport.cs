/*
 * Writes a transcript's sentences to a one-sheet Excel workbook at the path of a given storage
 * file, using the Open XML SDK. Sentences come from the transcript's in-memory detail data, else
 * from its JSON detail file, else an empty list. A header row is built first. Each sentence then
 * adds one row whose cells follow the same column order: timestamp, optional speaker, text,
 * optional STT log columns, one column per translation key, then optional TTT log columns. When
 * hasTggLog is set, two jargon lists from DormetroStone feed two TextReplacerHelper instances,
 * which report the matched jargon and its indexes for each sentence.
 */
using CommunityToolkit.Mvvm.Input;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Microsoft.UI.Dispatching;
using Newtonsoft.Json;
using QuanoDex;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Models;
using Windows.Storage;
using Windows.Storage.Provider;

namespace Pelbenor.ai.Core.Services;

internal partial class LibraryService
{
    /// <summary>
    /// Column layout depends on hasTggLog, includeTranslation and transcript.IdentifySpeaker. A
    /// null storageFile reads the sentences but writes nothing.
    /// </summary>
    private async Task SaveTranscriptXlsxFileAsync(Transcript transcript, StorageFile storageFile, bool hasTggLog, bool includeTranslation = true)
    {
        try
        {
            ObservableCollection<Sentence> sentences;
            // In-memory detail data wins, and the disk file is read only when it is absent.
            if (transcript.DetailData is not null)
            {
                sentences = transcript.DetailData.Sentences;
            }
            else
            {
                var detailDataFilePath = PathHelper.GetDetailDataFilePath(transcript.Uuid);
                // A missing file, or JSON that deserializes to null, gives an empty collection, so
                // the workbook holds only the header row.
                if (File.Exists(detailDataFilePath))
                    sentences = JsonConvert.DeserializeObject<TranscriptDetailData>(await File.ReadAllTextAsync(detailDataFilePath))?.Sentences
                                ?? new ObservableCollection<Sentence>();
                else
                    sentences = new ObservableCollection<Sentence>();
            }

            if (storageFile is not null)
            {
                // Windows holds off updates to the file from here until CompleteUpdatesAsync runs
                // after the document is disposed.
                CachedFileManager.DeferUpdates(storageFile);
                var document = SpreadsheetDocument.Create(storageFile.Path, SpreadsheetDocumentType.Workbook);
                var workbookPart = document.AddWorkbookPart();
                workbookPart.Workbook = new Workbook();
                var sheets = workbookPart.Workbook.AppendChild(new Sheets());

                // Add a new worksheet
                var sheetData = new SheetData();
                // Row 1 is the header, and data rows are numbered from 2. For example, three
                // sentences fill rows 2, 3 and 4.
                uint rowIndex = 1;

                // Create header row
                var headerRow = new Row { RowIndex = rowIndex };
                var headerCells = new List<Cell>();
                headerCells.Add(new Cell { CellValue = new CellValue("Timestamp"), DataType = CellValues.String });
                // The data loop tests the same flag, so the Speaker column and the speaker cells
                // stay aligned.
                if (transcript.IdentifySpeaker)
                    headerCells.Add(new Cell { CellValue = new CellValue("Speaker"), DataType = CellValues.String });
                headerCells.Add(new Cell { CellValue = new CellValue("Text"), DataType = CellValues.String });

                // STT log headers sit between Text and the translation columns, matching where
                // each data row appends its STT cells.
                if (hasTggLog)
                {
                    headerCells.Add(new Cell { CellValue = new CellValue("stt_process_start"), DataType = CellValues.String });
                    headerCells.Add(new Cell { CellValue = new CellValue("stt_process_end"), DataType = CellValues.String });
                    headerCells.Add(new Cell { CellValue = new CellValue("stt_jargon_msg"), DataType = CellValues.String });
                    headerCells.Add(new Cell { CellValue = new CellValue("stt_jargon_index"), DataType = CellValues.String });
                }

                // Distinct translation keys across all sentences become columns. For example, one
                // sentence with "en","fr" and another with "fr","de" give three columns, and a
                // sentence lacking a key still gets a cell for it.
                HashSet<string> translationKeys = new();
                if (includeTranslation)
                {
                    foreach (var sentence in sentences)
                    {
                        if (sentence.Translations is not null)
                            translationKeys.UnionWith(sentence.Translations.Keys);
                    }
                }
                // The same unchanged set is iterated here and in every data row, so translation
                // cells line up with their headers.
                foreach (var key in translationKeys)
                    headerCells.Add(new Cell { CellValue = new CellValue(key), DataType = CellValues.String });
                // TTT log columns and Relative Timestamp come last, after all translation columns.
                if (hasTggLog)
                {
                    headerCells.Add(new Cell { CellValue = new CellValue("ttt_process_start"), DataType = CellValues.String });
                    headerCells.Add(new Cell { CellValue = new CellValue("ttt_process_end"), DataType = CellValues.String });
                    headerCells.Add(new Cell { CellValue = new CellValue("ttt_jargon_msg"), DataType = CellValues.String });
                    headerCells.Add(new Cell { CellValue = new CellValue("ttt_jargon_index"), DataType = CellValues.String });
                    headerCells.Add(new Cell { CellValue = new CellValue("Relative Timestamp"), DataType = CellValues.String });
                }

                headerRow.Append(headerCells);
                sheetData.Append(headerRow);

                // Absolute timestamp strings are computed against the transcript's creation time,
                // falling back to the current time when it is null.
                var absoluteTimestamp = transcript.CreatedAt ?? DateTime.Now;
                TextReplacerHelper sttReplacer, tttReplacer;
                if (hasTggLog)
                {
                    var dormetroStone = App.GetService<DormetroStone>();
                    // Each jargon entry has its double quotes removed and is placed in both string
                    // slots of the tuple, with false as the third value.
                    var sttJargonRules = dormetroStone.TggJargonList.Select(kvp => System.Tuple.Create(kvp.Replace("\"", ""), kvp.Replace("\"", ""), false)).ToList();
                    var tttJargonRules = dormetroStone.TggJargonTranslationList.Select(kvp => System.Tuple.Create(kvp.Replace("\"", ""), kvp.Replace("\"", ""), false)).ToList();
                    sttReplacer = new TextReplacerHelper(sttJargonRules);
                    tttReplacer = new TextReplacerHelper(tttJargonRules);
                }
                else
                {
                    // Empty rule lists keep both replacers assigned, but they are only called when
                    // hasTggLog is true.
                    sttReplacer = new TextReplacerHelper(new List<System.Tuple<string, string, bool>>());
                    tttReplacer = new TextReplacerHelper(new List<System.Tuple<string, string, bool>>());
                }

                foreach (var sentence in sentences)
                {
                    rowIndex++;
                    var dataRow = new Row { RowIndex = rowIndex };

                    var dataCells = new List<Cell>();
                    // The first cell uses the STT start time against the same base as the header's
                    // Timestamp column.
                    dataCells.Add(new Cell { CellValue = new CellValue(sentence.GetSttStartTimestampString(absoluteTimestamp)), DataType = CellValues.String });
                    if (transcript.IdentifySpeaker)
                        dataCells.Add(new Cell { CellValue = new CellValue(sentence.SpeakerId), DataType = CellValues.String });
                    dataCells.Add(new Cell { CellValue = new CellValue(sentence.Text), DataType = CellValues.String });
                    if (hasTggLog)
                    {
                        // The replacer is used only for its report, and the replaced text is not
                        // written. Matched items and their indexes are joined with ", ", so two
                        // matches yield "a, b".
                        var sttResult = sttReplacer.Replace(sentence.Text);
                        var sttReplacedJargon = string.Join(", ", sttResult.replacedItems);
                        var sttReplacedJargonIndex = string.Join(", ", sttResult.replacedItemsIndexes);
                        // The STT start and end cells repeat the timestamp formatting used in the
                        // first column.
                        dataCells.Add(new Cell { CellValue = new CellValue($"{sentence.GetSttStartTimestampString(absoluteTimestamp)}"), DataType = CellValues.String });
                        dataCells.Add(new Cell { CellValue = new CellValue($"{sentence.GetSttEndTimestampString(absoluteTimestamp)}"), DataType = CellValues.String });
                        dataCells.Add(new Cell { CellValue = new CellValue(sttReplacedJargon), DataType = CellValues.String });
                        dataCells.Add(new Cell { CellValue = new CellValue(sttReplacedJargonIndex), DataType = CellValues.String });
                    }

                    foreach (var key in translationKeys)
                        dataCells.Add(new Cell { CellValue = new CellValue(sentence.GetTranslation(key)), DataType = CellValues.String });
                    if (hasTggLog)
                    {
                        // TTT jargon is matched against TranslatedText, not against the per-key
                        // translation cells written above.
                        var tttResult = tttReplacer.Replace(sentence.TranslatedText);
                        var tttReplacedJargon = string.Join(", ", tttResult.replacedItems);
                        var tttReplacedJargonIndex = string.Join(", ", tttResult.replacedItemsIndexes);
                        dataCells.Add(new Cell { CellValue = new CellValue($"{sentence.GetTttStartTimestampString(absoluteTimestamp)}"), DataType = CellValues.String });
                        dataCells.Add(new Cell { CellValue = new CellValue($"{sentence.GetTttEndTimestampString(absoluteTimestamp)}"), DataType = CellValues.String });
                        dataCells.Add(new Cell { CellValue = new CellValue(tttReplacedJargon), DataType = CellValues.String });
                        dataCells.Add(new Cell { CellValue = new CellValue(tttReplacedJargonIndex), DataType = CellValues.String });
                        // Relative Timestamp is formatted from the sentence offset in ticks with
                        // the flag set to true, rather than from absoluteTimestamp.
                        dataCells.Add(new Cell { CellValue = new CellValue(sentence.GetTimestampString(sentence.OffsetInTicks, true)), DataType = CellValues.String });
                    }

                    dataRow.Append(dataCells);
                    sheetData.Append(dataRow);
                }

                // Save worksheet data to the worksheet part
                var worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
                // The worksheet takes ownership of the sheetData that holds every row built above.
                worksheetPart.Worksheet = new Worksheet(sheetData);

                // Add sheet and save the workbook
                var sheet = new Sheet
                {
                    Id = workbookPart.GetIdOfPart(worksheetPart),
                    SheetId = 1,
                    Name = "Transcript"
                };
                sheets.Append(sheet);
                workbookPart.Workbook.Save();
                // Disposing the document flushes the package to disk. It must happen before
                // CompleteUpdatesAsync so Windows is told about the finished file.
                document.Dispose();
                await CachedFileManager.CompleteUpdatesAsync(storageFile);
            }
        }catch(Exception ex) 
        {
            // Any failure propagates to the caller with its original stack trace.
            throw;
        }
        await Task.CompletedTask;
    }

}
