/*
 * Keeps the dialog's live audio level meters in step with the chosen microphone and speaker, and
 * imports context-biasing text from a spreadsheet. When a device selection changes, the old WASAPI
 * capture is stopped and disposed, and a new one is found by name and started. That capture pushes
 * throttled dB readings to the UI through the dispatcher queue. UploadExcelFile lets the caller
 * pick a visible sheet, reads its header columns, and appends the parsed entries to the three
 * biasing strings, whose change hooks recount them. A static converter maps a timeout in
 * milliseconds to an inverted speed scale and back.
 */
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media.Imaging;
using NAudio.CoreAudioApi;
using NAudio.Wave;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using Pelbenor.ai.Core;
using Pelbenor.ai.Core.Audio;
using Pelbenor.ai.Core.Enums;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Utils;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.Base;
using static System.Net.Mime.MediaTypeNames;
using Application = Microsoft.UI.Xaml.Application;
using DataPackage = Windows.ApplicationModel.DataTransfer.DataPackage;
using WaveFormat = NAudio.Wave.WaveFormat;

namespace Pelbenor.ai.UI
{
    public partial class TranscriberConfigDialogViewModel : BaseWindowPageViewModel
    {
        /// <summary>
        /// Runs after SelectedMicrophone changes. It always tears down the current capture first,
        /// then starts a new one only for a real device with permission. Any failure resets the
        /// selection to the first entry, which counts as no microphone.
        /// </summary>
        [SuppressMessage("CommunityToolkit.Mvvm.SourceGenerators.ObservablePropertyGenerator", "MVVMTK0045", Justification = "WinUI does not work with CommunityToolkit.Mvvm.SourceGenerators.ObservablePropertyGenerator.")]
        async partial void OnSelectedMicrophoneChanged(string oldValue, string newValue)
        {
#pragma warning disable CA1416
            // While the suppress flag is set, selection changes leave the capture, the meter and
            // the permission state untouched.
            if (_suppressAudioDeviceHandler) return;
            // Reset first so that every early return below leaves channel separation off.
            CanUseMicSeparation = false;

            // Permission is requested before the value checks, so picking the no-microphone entry
            // still refreshes HasMicrophonePermission and the transcription enable state.
            HasMicrophonePermission = await AudioCapturePermissions.RequestMicrophonePermission();
            UpdateEnableMakeTranscription();
            ShowMicrophoneVolumeMeter = false;
            // Stop before Dispose, then clear the field, so the old device no longer raises
            // DataAvailable into the meter and a later change does not touch it again.
            mMicCapture?.StopRecording();
            mMicCapture?.Dispose();
            mMicCapture = null;

            // Unchanged or null selections stop here, after the teardown above.
            if (newValue == null || newValue == oldValue)
                return;

            // MicrophoneNames[0] stands for no microphone. Resetting to it re-enters this handler,
            // which tears down and then returns at this point.
            if (SelectedMicrophone == MicrophoneNames[0])
                return; //don't use recorder or if it's indicated selecting nothing

            if (!HasMicrophonePermission)
            {
                // This assignment re-enters the handler with the first entry, so the reset ends
                // with no capture running.
                SelectedMicrophone = MicrophoneNames[0]; //don't use recorder or select 
                return;
            }

            using var mmdeviceEnumerator = new MMDeviceEnumerator();
            // The default capture device is kept if no monitored microphone has the selected name.
            // The first name match wins, and the null check below covers the case where no device
            // is found at all.
            var micDevice = WasapiCaptureDual.GetDefaultCaptureDevice();
            foreach (var d in AudioDeviceMonitor.Instance.Microphones)
            {
                if (d.Name == newValue)
                {
                    micDevice = mmdeviceEnumerator.GetDevice(d.Id);
                    break;
                }
            }
            if (micDevice == null)
            {
                SelectedMicrophone = MicrophoneNames[0]; //don't use recorder or select 
                return;
            }

            // Check if the selected device is a mic array device.
            // Only these devices support mic channel separation.
            CanUseMicSeparation = MicArrayDevice.IsVocalTranscriber(newValue);
            // The capture is stored in the field before it starts, so a failed start is still
            // disposed by the reset in the catch block.
            mMicCapture = new WasapiCapture(micDevice);
            // Raised for each captured buffer. It reads the shared mMicLastUpdateTime and posts
            // the result to the UI.
            mMicCapture.DataAvailable += (s, e) =>
            {
                var now = DateTime.Now;
                // At most one dB computation and UI post happens per window of more than 100 ms.
                // Buffers arriving in between are not shown on the meter.
                if ((now - mMicLastUpdateTime).TotalMilliseconds > 100) //limit to 100 milliseconds so volume meter won't lag 
                {
                    mMicLastUpdateTime = now;

                    // Calculate dB 
                    var volumeInDb = NAudioHelper.CalculateDbValue(e, mMicCapture.WaveFormat);
                    // MicrophoneVolumeMeter is set through MyDispatcherQueue, so the bound
                    // property changes on the UI thread and not in the capture callback.
                    MyDispatcherQueue.TryEnqueue(() =>
                    {
                        MicrophoneVolumeMeter = volumeInDb;
                    });
                }
            };
            try
            {
                mMicCapture.StartRecording();
                ShowMicrophoneVolumeMeter = newValue != MicrophoneNames[0];
            }
            catch (Exception ex)
            {
                // The reset is queued rather than done inline. When it runs, the re-entered
                // handler stops and disposes the capture that failed to start.
                MyDispatcherQueue.TryEnqueue(async () =>
                {
                    SelectedMicrophone = MicrophoneNames[0];
                    App.LogException(ex, "OnSelectedMicrophoneChanged");
                    await App.AlertExceptionAsync(ex);
                });
            }
#pragma warning restore CA1416
        }

        /// <summary>
        /// Same flow as the microphone handler, but it records the output device through loopback.
        /// It needs no permission request and does not touch mic separation.
        /// </summary>
        [SuppressMessage("CommunityToolkit.Mvvm.SourceGenerators.ObservablePropertyGenerator", "MVVMTK0045", Justification = "WinUI does not work with CommunityToolkit.Mvvm.SourceGenerators.ObservablePropertyGenerator.")]
        partial void OnSelectedSpeakerChanged(string oldValue, string newValue)
        {
#pragma warning disable CA1416
            // Returns before teardown, so a suppressed change keeps the current loopback capture
            // running.
            if (_suppressAudioDeviceHandler) return;
            UpdateEnableMakeTranscription();
            ShowSpeakerVolumeMeter = false;
            mSpeakerCapture?.StopRecording();
            mSpeakerCapture?.Dispose();
            mSpeakerCapture = null;

            if (newValue == null || newValue == oldValue)
                return;

            // SpeakerNames[0] stands for no speaker. Resetting to it re-enters this handler and
            // ends here.
            if (SelectedSpeaker == SpeakerNames[0])
                return; //don't use recorder or if it's indicated selecting nothing

            using var mmdeviceEnumerator = new MMDeviceEnumerator();
            // The default loopback device is the fallback when no monitored speaker has the
            // selected name.
            var speakerDevice = WasapiCaptureDual.GetDefaultLoopbackCaptureDevice();
            foreach (var d in AudioDeviceMonitor.Instance.Speakers)
            {
                if (d.Name == newValue)
                {
                    speakerDevice = mmdeviceEnumerator.GetDevice(d.Id);
                    break;
                }
            }
            // A selection that resolves to no device falls back to the no-speaker entry instead of
            // starting a capture.
            if (speakerDevice == null)
            {
                SelectedSpeaker = SpeakerNames[0]; //don't use recorder or select 
                return;
            }

            mSpeakerCapture = new WasapiLoopbackCapture(speakerDevice); //capture what we play internally
            // Throttled like the microphone meter, using its own timestamp so the two meters
            // update independently.
            mSpeakerCapture.DataAvailable += (s, e) =>
            {
                var now = DateTime.Now;
                if ((now - mSpeakerLastUpdateTime).TotalMilliseconds > 100) //limit to 100 milliseconds so volume meter won't lag 
                {
                    mSpeakerLastUpdateTime = now;

                    // Calculate dB 
                    var volumeInDb = NAudioHelper.CalculateDbValue(e, mSpeakerCapture.WaveFormat);
                    MyDispatcherQueue.TryEnqueue(() =>
                    {
                        SpeakerVolumeMeter = volumeInDb;
                    });
                }
            };
            try
            {
                mSpeakerCapture.StartRecording();
                ShowSpeakerVolumeMeter = newValue != SpeakerNames[0];
            }
            catch (Exception ex)
            {
                // Queued so the re-entered handler disposes the loopback capture that failed to
                // start before the error is logged and shown.
                MyDispatcherQueue.TryEnqueue(async () =>
                {
                    SelectedSpeaker = SpeakerNames[0];
                    App.LogException(ex, "OnSelectedSpeakerChanged");
                    await App.AlertExceptionAsync(ex);
                });
            }
#pragma warning restore CA1416
        }


        #region Context Biasing
        /// <summary>
        /// Each edit to the glossary text, including each append done by UploadExcelFile, triggers
        /// a recount.
        /// </summary>
        [SuppressMessage("CommunityToolkit.Mvvm.SourceGenerators.ObservablePropertyGenerator", "MVVMTK0045", Justification = "WinUI does not work with CommunityToolkit.Mvvm.SourceGenerators.ObservablePropertyGenerator.")]
        partial void OnCustomGlossaryStringChanged(string value)
        {
            UpdateCustomGlossaryCount(value);
        }

        [SuppressMessage("CommunityToolkit.Mvvm.SourceGenerators.ObservablePropertyGenerator", "MVVMTK0045", Justification = "WinUI does not work with CommunityToolkit.Mvvm.SourceGenerators.ObservablePropertyGenerator.")]
        partial void OnFuzzyWordCorrectionStringChanged(string value)
        {
            UpdateFuzzyWordCorrectionCount(value);
        }

        [SuppressMessage("CommunityToolkit.Mvvm.SourceGenerators.ObservablePropertyGenerator", "MVVMTK0045", Justification = "WinUI does not work with CommunityToolkit.Mvvm.SourceGenerators.ObservablePropertyGenerator.")]
        partial void OnTranslationDictionaryStringChanged(string value)
        {
            UpdateTranslationDictionaryCount(value);
        }

        /// <summary>
        /// Parses an Excel file and extracts glossary data.
        /// Excel format:
        /// One sheet per package, with the columns Glossary, FuzzyWord, Correction, Original and Translation.
        /// The sheet to import is chosen by the user.
        /// </summary>
        public async Task UploadExcelFile(Windows.Storage.StorageFile file)
        {
            try
            {
                // The stream and the spreadsheet are disposed at method end. The false argument
                // opens the document read-only.
                using var stream = await file.OpenStreamForReadAsync();
                using var spreadsheet = DocumentFormat.OpenXml.Packaging.SpreadsheetDocument.Open(stream, false);

                var workbookPart = spreadsheet.WorkbookPart
                    ?? throw new System.IO.InvalidDataException("Workbook part is missing");

                var workbook = workbookPart.Workbook
                    ?? throw new System.IO.InvalidDataException("Workbook is missing");

                var sheets = workbook.Descendants<DocumentFormat.OpenXml.Spreadsheet.Sheet>()
                    ?? throw new System.IO.InvalidDataException("No sheets found");

                // Skip hidden sheets (name starts and ends with '#')
                var availableSheetNames = sheets.Where(s => s.Name?.Value != null &&
                    !(s.Name.Value.StartsWith("#") && s.Name.Value.EndsWith("#"))).ToList();
                // A one-character name "#" both starts and ends with '#', so it is also left out
                // of the list.
                var availableSheetNamesList = new List<string>();
                foreach (var sheet in availableSheetNames)
                {
                    if (sheet != null && sheet.Name != null && sheet.Name.Value != null)
                    {
                        availableSheetNamesList.Add(sheet.Name.Value);
                    }
                }

                // Let the user select one of the sheets
                if (OnShowLanguageResourceSelectWindowDelegate != null)
                {
                    // The delegate gets the visible sheet names and returns the chosen name plus a
                    // clear flag. If no delegate is set, nothing is imported and no error is
                    // raised.
                    var (packageName, isClearOldData) =
                        await OnShowLanguageResourceSelectWindowDelegate(availableSheetNamesList);

                    if (!string.IsNullOrEmpty(packageName))
                    {
                        // Clearing happens before the sheet is read. If parsing later throws, the
                        // three fields stay empty.
                        if (isClearOldData)
                        {
                            CustomGlossaryString = string.Empty;
                            FuzzyWordCorrectionString = string.Empty;
                            TranslationDictionaryString = string.Empty;
                        }

                        // Find the sheet with the matching package name
                        var selectedSheet = availableSheetNames.FirstOrDefault(s => s.Name?.Value == packageName);
                        // selectedSheet is null when the returned name is not one of the visible
                        // sheets. Nothing is imported then, though any clearing already done is
                        // kept.
                        if (selectedSheet != null && workbookPart != null)
                        {
                            string glossaryString = string.Empty;
                            string fuzzyWordString = string.Empty;
                            string translationString = string.Empty;

                            // A sheet Id with no matching part makes GetPartById throw. That
                            // exception is handled by the catch at the end.
                            var worksheetPart = (DocumentFormat.OpenXml.Packaging.WorksheetPart)
                                workbookPart.GetPartById(selectedSheet.Id?.Value ?? string.Empty);

                            // The table is null when the workbook stores no shared strings, and it
                            // is passed on as is to the cell readers.
                            var sharedStringTable = workbookPart.SharedStringTablePart?.SharedStringTable;
                            
                            // Only rows stored in the sheet XML are listed, so the first stored
                            // row is taken as the header even if earlier sheet rows are blank.
                            var rows = worksheetPart.Worksheet?.Descendants<DocumentFormat.OpenXml.Spreadsheet.Row>().ToList()
                                ?? new List<DocumentFormat.OpenXml.Spreadsheet.Row>();
                            
                            if (!rows.Any())
                                throw new System.IO.InvalidDataException("Worksheet is empty");

                            // Get column indices from header row
                            var headerRow = rows.First();
                            var headerCells = headerRow.Elements<DocumentFormat.OpenXml.Spreadsheet.Cell>().ToList();

                            // -1 marks a column whose header is not found.
                            int glossaryIndex = -1;
                            int fuzzyWordIndex = -1;
                            int correctionIndex = -1;
                            int originalIndex = -1;
                            int translationIndex = -1;

                            // Header matching is exact and case-sensitive. When a name repeats,
                            // the last column with that name wins. The index is the column taken
                            // from the cell's reference, as the data cells are matched by it.
                            for (int j = 0; j < headerCells.Count; j++)
                            {
                                var cellValue = GetExcelCellValue(headerCells[j], sharedStringTable);
                                // The column index comes from the reference, such as the "C" in
                                // "C1", not from the position j. A header row with unstored blank
                                // cells therefore still lines up with the data rows.
                                int i = GetExcelColumnIndex(headerCells[j].CellReference?.Value ?? string.Empty);
                                switch (cellValue)
                                {
                                    case "Glossary":
                                        glossaryIndex = i;
                                        break;
                                    case "FuzzyWord":
                                        fuzzyWordIndex = i;
                                        break;
                                    case "Correction":
                                        correctionIndex = i;
                                        break;
                                    case "Original":
                                        originalIndex = i;
                                        break;
                                    case "Translation":
                                        translationIndex = i;
                                        break;
                                }
                            }

                            // Validate that required columns exist
                            if (glossaryIndex == -1)
                            {
                                // Valid if there is a Glossary column, a full FuzzyWord plus
                                // Correction pair, or a full Original plus Translation pair. For
                                // example, headers FuzzyWord and Translation alone throw, while
                                // Glossary and FuzzyWord pass.
                                if (fuzzyWordIndex == -1 || correctionIndex == -1)
                                {
                                    if (originalIndex == -1 || translationIndex == -1)
                                        throw new System.IO.InvalidDataException("Required columns not found");
                                }
                            }

                            // Parse data rows (skip header)
                            foreach (var row in rows.Skip(1))
                            {
                                // Cells are matched by the column in their reference, so blank
                                // cells that are not stored leave the other columns in place.
                                var cells = row.Elements<DocumentFormat.OpenXml.Spreadsheet.Cell>().ToList();

                                // Get cell values
                                string glossaryWord = GetExcelCellValueAtIndex(cells, glossaryIndex, sharedStringTable);
                                // Each field is looked up by header column index, so the order of
                                // columns in the sheet does not matter.
                                string fuzzyWord = GetExcelCellValueAtIndex(cells, fuzzyWordIndex, sharedStringTable);
                                string correction = GetExcelCellValueAtIndex(cells, correctionIndex, sharedStringTable);
                                string original = GetExcelCellValueAtIndex(cells, originalIndex, sharedStringTable);
                                string translation = GetExcelCellValueAtIndex(cells, translationIndex, sharedStringTable);

                                // Cells holding only whitespace are skipped. Other values are kept
                                // untrimmed, and the separator is added only after the first
                                // entry, so there is no leading line break.
                                if (!string.IsNullOrWhiteSpace(glossaryWord))
                                {
                                    if (!string.IsNullOrEmpty(glossaryString))
                                        glossaryString += "\r\n";

                                    glossaryString += glossaryWord;
                                }

                                if (!string.IsNullOrWhiteSpace(fuzzyWord))
                                {
                                    if (!string.IsNullOrEmpty(fuzzyWordString))
                                        fuzzyWordString += "\r\n";
                                    // The row is kept whenever the fuzzy word has text, even if
                                    // the correction is empty. For example, "helo" with no
                                    // correction gives "helo:".
                                    fuzzyWordString += $"{fuzzyWord}:{correction}";
                                }
                                // Same rule as the fuzzy words: the original decides whether the
                                // row is kept, and the translation may be empty.
                                if (!string.IsNullOrWhiteSpace(original))
                                {
                                    if (!string.IsNullOrEmpty(translationString))
                                        translationString += "\r\n";
                                    translationString += $"{original}:{translation}";
                                }
                            }
                            // Imported lines are appended to the current text. For example, "A"
                            // plus "B\r\nC" gives "A\r\nB\r\nC". An empty import leaves the field
                            // unchanged.
                            if (!string.IsNullOrEmpty(CustomGlossaryString) && 
                                !string.IsNullOrEmpty(glossaryString))
                            {
                                    CustomGlossaryString += "\r\n";
                            }
                            // Each += on these properties raises their change hook, so the counts
                            // update after every append.
                            CustomGlossaryString += glossaryString;

                            if (!string.IsNullOrEmpty(FuzzyWordCorrectionString) &&
                                !string.IsNullOrEmpty(fuzzyWordString))
                            {
                                FuzzyWordCorrectionString += "\r\n";
                            }
                            FuzzyWordCorrectionString += fuzzyWordString;

                            if (!string.IsNullOrEmpty(TranslationDictionaryString) &&
                                !string.IsNullOrEmpty(translationString))
                            {
                                TranslationDictionaryString += "\r\n";
                            }
                            // The translation entries are merged the same way as the glossary and
                            // fuzzy-word text.
                            TranslationDictionaryString += translationString;
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
                // Errors from missing parts, an empty sheet, missing columns or a sheet Id with no
                // part all end here. The user is alerted and no property is changed beyond the
                // earlier clearing.
                App.LogException(ex, "UploadExcelFile");
                await App.AlertExceptionAsync(ex);
            }
        }

        public enum ActionType
        {
            Create,
            ModifyInTranscribing,
            Edit
        }

        /// <summary>
        /// The returned package name must match a visible sheet name exactly. A null or empty name
        /// means no import.
        /// </summary>
        public delegate Task<(string packageName, bool isClearOldData)> OnShowLanguageResourceSelectWindow(List<string> names);
        #endregion

        /// <summary>
        /// The engines are listed in this order: Azure, LocalWhisper, LocalWhisperTaigi.
        /// </summary>
        public static readonly SttEngineType[] SttEngineOptions = 
        [ 
            SttEngineType.Azure, 
            SttEngineType.LocalWhisper, 
            SttEngineType.LocalWhisperTaigi
        ];
    }

    // Converts between a timeout setting in milliseconds and a speed value,
    // inverting the ranges so that a shorter timeout means a higher speed
    public static class TimeoutMsSpeedConverter
    {
        /// <summary>
        /// Valid timeouts run from 100 to 1500 ms. 500 ms is the fallback returned by
        /// SpeedToTimeoutMs.
        /// </summary>
        private const int MinTimeoutMs = 100;
        private const int MaxTimeoutMs = 1500;
        private const int DefaultTimeoutMs = 500;

        /// <summary>
        /// Speeds run from 1 to 8. 3 is the fallback returned by TimeoutMsToSpeed.
        /// </summary>
        private const double MinSpeed = 1.0;
        private const double MaxSpeed = 8.0;
        private const double DefaultSpeed = 3.0;

        private static double TimeoutRange => MaxTimeoutMs - MinTimeoutMs; // 1400
        private static double SpeedRange => MaxSpeed - MinSpeed;           // 7
        /// <summary>
        /// Subtracting a speed from 9 mirrors the range, mapping 1 to 8 and 8 to 1, which inverts
        /// the scale.
        /// </summary>
        private static double SpeedFlipPivot => MaxSpeed + MinSpeed;       // 9

        /// <summary>
        /// Converts a timeout value (100–1500) to a speed value (1–8), inverted.
        /// A value of 0 → 0, other values outside 100–1500 → default speed (3).
        /// </summary>
        public static double TimeoutMsToSpeed(int value)
        {
            // 0 passes through unchanged in both directions.
            if (value == 0)
                return 0;
            // For example, 50 or 2000 gives 3. Speed 3 converts back to 1100 ms, not to 500.
            if (value < MinTimeoutMs || value > MaxTimeoutMs)
                return DefaultSpeed;

            // Linear map, then flip. For example, 500 gives 1 + 400 × 7 / 1400 = 3, then 9 − 3 =
            // 6. 100 gives 8, and 1500 gives 1.
            double normalSpeed = MinSpeed + (value - MinTimeoutMs) * SpeedRange / TimeoutRange;
            return SpeedFlipPivot - normalSpeed;
        }

        /// <summary>
        /// Converts a flipped speed value (1–8) back to a timeout value (100–1500).
        /// A value of 0 → 0, other values below 1 or above 8 → default timeout (500).
        /// </summary>
        public static int SpeedToTimeoutMs(double value)
        {
            if (value == 0)
                return 0;
            // For example, 0.5 or 9 gives 500.
            if (value < MinSpeed || value > MaxSpeed)
                return DefaultTimeoutMs;

            // Inverse of TimeoutMsToSpeed, with 200 ms per speed step. For example, 6 gives (9 − 6
            // − 1) × 200 + 100 = 500, and 2.3 gives 5.7 × 200 + 100 = 1240. Math.Round rounds to
            // the nearest integer, with midpoints going to the even value.
            return (int)Math.Round((SpeedFlipPivot - value - MinSpeed) * TimeoutRange / SpeedRange + MinTimeoutMs);
        }
    }

    /// <summary>
    /// The title and message can only be set in an object initializer, and both default to empty
    /// strings.
    /// </summary>
    public class CopyToastContent
    {
        public string Title { get; init; } = "";
        public string Message { get; init; } = "";
    }
}
