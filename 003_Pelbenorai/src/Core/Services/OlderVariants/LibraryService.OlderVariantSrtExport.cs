// The member of the first commit's LibraryService.TranscriptDocxCsvExport.cs piece that the build replaces (an older SRT export; LibraryService.TranscriptTxtSrtExport.cs holds the working one); the rest of that file stands unchanged in Core/Services/LibraryService.TranscriptDocxCsvExport.cs. Out of the build.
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
        /// <summary>
        /// Writes an SRT file with one numbered cue per sentence, and each cue's text is prefixed
        /// by the speaker id.
        /// </summary>
        public async Task ExportTranscriptSrtAsync(Transcript transcript, StorageFile? storageFile)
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

                    // The loaded data is stored on the transcript so the loop below can read it,
                    // and it is cleared again after the export.
                    transcript.DetailData = tempDetailData;
                }

                if (storageFile is not null)
                {
                    CachedFileManager.DeferUpdates(storageFile);

                    // This stream has no using of its own; disposing the StreamWriter below also
                    // closes it.
                    var stream = await storageFile.OpenStreamForWriteAsync();

                    using (var writer = new StreamWriter(stream, Encoding.UTF8))
                    {
                        // SRT cue numbers start at 1 and rise by one per sentence.
                        int index = 1;

                        if (transcript.DetailData?.Sentences is not null)
                            foreach (var tempSentences in transcript.DetailData?.Sentences)
                            {
                                var entry = new TextFileEntry()
                                {
                                    Index = index,
                                    StartTimeString = tempSentences.GetStartTimeString(),
                                    EndTimeString = tempSentences.GetEndTimeString(),
                                    Text = tempSentences.Text,
                                };
                                writer.WriteLine($"{entry.Index}");
                                // Replace changes every colon, not just the last one, so a string
                                // such as 00:01:02 becomes 00,01,02.
                                writer.WriteLine($"{entry.StartTimeString.Replace(':', ',')} --> {entry.EndTimeString.Replace(':', ',')}");
                                writer.WriteLine($"{tempSentences.SpeakerId}: {entry.Text}");
                                // The empty line ends the cue, because SRT separates cues with
                                // blank lines.
                                writer.WriteLine();

                                index++;
                            }
                    }

                    FileUpdateStatus status = await CachedFileManager.CompleteUpdatesAsync(storageFile);
                }

                // Clears the sentences whether they were loaded here or already present, so the
                // next export reads the detail file again. The null-conditional assignment skips
                // this when DetailData is null.
                transcript.DetailData?.Sentences = null;
            }
            catch (Exception ex)
            {
                // Read, parse and write failures are logged here and are not passed on to the
                // caller.
                App.LogException(ex, "ExportTranscriptSrtAsync");
            }

            await Task.CompletedTask;
        }
    }
}
