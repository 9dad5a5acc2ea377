/*
 * Splits one transcript into two, or merges two into one, and writes each result as a new
 * transcript with its own audio file and retimed sentences. Both operations follow the same path:
 * capture the workspace identity, claim the processing flag, and create a private work folder.
 * They then flatten and cut or join the audio through AudioEditor, recheck the identity, and hand
 * everything to CreateDerivedTranscriptAsync. That method copies the staged audio under a new UUID
 * name and saves the detail data. Audio and save failures surface as TranscriptEditException, and
 * the finally block always deletes the work folder and releases the flag, so only one split or
 * merge runs at a time per instance.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelbenor.ai.Core.Audio;
using Pelbenor.ai.Core.Editing;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services.Interfaces;

namespace Pelbenor.ai.Core.Services;

// How transcript editing gets done: split and merge transcripts and report whether an audio file
// exists for one. Audio work (cut, export, concatenate) goes through the AudioEditor component; this
// class handles the transcript's files.
//
// Each operation builds derived transcripts with new UUIDs and saves their detail data at its end.
// Work folders are removed when the operation finishes, and leftovers are removed by the startup purge.

internal class TranscriptEditService : ITranscriptEditService
{
    // Audio file formats the editor accepts for a transcript's media file.
    private static readonly string[] SupportedAudioExtensions = [".m4a", ".mp3", ".wma", ".wav"];

    /// <summary>
    /// Zero means idle and one means busy. It is an int so Interlocked can compare-and-swap it, and
    /// IsProcessing reads it with Volatile so other threads see the current value.
    /// </summary>
    private int _processingFlag;

    public TranscriptEditService()
    {
        // Purge work folders left by a previous run.
        PurgeStaleWorkFolders();
    }

    // Set while a split or merge is running.
    public bool IsProcessing => Volatile.Read(ref _processingFlag) != 0;

    // The transcript's audio file path in the audio folder. A missing file is not an error;
    // null is returned.
    public string? ResolveAudioFilePath(Transcript transcript)
    {
        // With no stored audio name there is nothing to look up, and the caller gets the same null
        // as for a missing file.
        if (string.IsNullOrEmpty(transcript.Audio))
        {
            return null;
        }
        try
        {
            // Try the supported extensions in order, preferring the stored name's extension.
            string? preferred = PathHelper.GetAudioFilePath(transcript.Audio);
            if (string.IsNullOrEmpty(preferred))
            {
                return null;
            }
            string folder = PathHelper.MyAudioDataOutputFolder;
            // Only the base name and extension of the returned path are used; the search always
            // runs in MyAudioDataOutputFolder, so any folder part of that path is ignored.
            string baseName = Path.GetFileNameWithoutExtension(preferred);
            string ext = Path.GetExtension(preferred);
            // For a stored name ending in .mp3 the order becomes .mp3, .m4a, .wma, .wav. An
            // extension outside the list, such as .ogg, is not found by Remove but is still
            // inserted first, so it is tried before the supported ones.
            List<string> extensions = new(SupportedAudioExtensions);
            if (!string.IsNullOrEmpty(ext))
            {
                extensions.Remove(ext);
                extensions.Insert(0, ext);
            }
            foreach (string extension in extensions)
            {
                string candidate = Path.Combine(folder, baseName + extension);
                if (File.Exists(candidate))
                {
                    return candidate;
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception is logged and falls through to null, so callers treat a lookup failure
            // exactly like a missing file.
            App.LogException(ex, "ResolveAudioFilePath");
        }
        return null;
    }

    public async Task<(Transcript First, Transcript Second)> SplitAsync(Transcript transcript, int sentenceIndex)
    {
        // sentenceIndex is the first sentence of the second part, so it must be between 1 and
        // Count-1 to leave both parts non-empty; with 5 sentences and index 2, the first part gets
        // sentences 0 and 1 and the second gets 2, 3 and 4.
        List<Sentence> sentences = [.. transcript.DetailData.Sentences];
        if (sentenceIndex < 1 || sentenceIndex >= sentences.Count)
        {
            throw new TranscriptEditException(TranscriptEditError.InvalidSplitPoint, "sentence index out of range");
        }
        Sentence last = sentences[sentenceIndex - 1];
        Sentence next = sentences[sentenceIndex];
        // The previous sentence's end is its offset plus its duration, with a missing duration
        // counted as zero, so that end is just its start.
        long cutTicks = TranscriptEditMath.ComputeCutTicks(last.OffsetInTicks + (last.DurationInTicks ?? 0), next.OffsetInTicks);
        if (cutTicks <= 0)
        {
            throw new TranscriptEditException(TranscriptEditError.InvalidSplitPoint, "cut point is zero");
        }

        // Validation and the audio lookup happen before BeginProcessing, so these early throws
        // never touch the processing flag.
        string audioPath = ResolveAudioFilePath(transcript)
            ?? throw new TranscriptEditException(TranscriptEditError.AudioMissing);

        // Capture these up front.
        string note = transcript.DetailData.Note ?? string.Empty;
        HashSet<string> translatedLanguages = [.. transcript.DetailData.TranslatedLanguages];
        // Throws AccountChanged when no user is active, before any work starts.
        WorkspaceIdentity identity = CaptureIdentity();
        // This stays outside the try: if it throws AlreadyProcessing, the finally must not run
        // EndProcessing and clear a flag that belongs to the running operation.
        BeginProcessing();
        // Starts as null so the finally can skip deletion when CreateWorkFolder itself fails.
        string? workFolder = null;
        try
        {
            workFolder = CreateWorkFolder();
            // From here on audioPath refers to the flattened audio, which may sit inside the work
            // folder.
            audioPath = await EnsureFlattenedAudioAsync(audioPath, workFolder);
            TimeSpan duration = await GetAudioDurationAsync(audioPath);
            // With 60 s of audio and a cut at 75 s, secondHasAudio is false: the first part is
            // exported to the end of the file (end is null) and the second transcript gets no
            // audio.
            bool secondHasAudio = cutTicks < duration.Ticks;
            TimeSpan cutTime = TimeSpan.FromTicks(cutTicks);
            // Fixed file names cannot collide because each operation gets its own GUID-named work
            // folder.
            string firstAudioPath = Path.Combine(workFolder, "part1.m4a");
            await ExportAudioSegmentAsync(audioPath, firstAudioPath, TimeSpan.Zero, secondHasAudio ? cutTime : null);
            string? secondAudioPath = null;
            if (secondHasAudio)
            {
                secondAudioPath = Path.Combine(workFolder, "part2.m4a");
                await ExportAudioSegmentAsync(audioPath, secondAudioPath, cutTime, null);
            }

            // This recheck comes after the slow audio work and before anything is written to the
            // audio folder, so a user switch during export aborts the split without writing into
            // another account's workspace.
            VerifyIdentity(identity);
            // The first part keeps the original start time, and its sentences are not shifted but
            // are clamped to end no later than cutTicks.
            Transcript first = await CreateDerivedTranscriptAsync(new DerivedTranscriptSpec
            {
                Title = transcript.Title + " (1)",
                CreatedAt = transcript.CreatedAt,
                ContentType = transcript.ContentType,
                IdentifySpeaker = transcript.IdentifySpeaker,
                SpokenLocale1 = transcript.SpokenLocale1,
                SpokenLocale2 = transcript.SpokenLocale2,
                TranslateLocale = transcript.TranslateLocale,
                Sentences = CopySentences(sentences.Take(sentenceIndex), 0, cutTicks),
                Note = note,
                TranslatedLanguages = translatedLanguages,
                AudioStagingPath = firstAudioPath
            });
            try
            {
                // The second part's start time moves forward by the cut, and its sentences shift
                // back by the same amount; with a 30 s cut, a sentence at 32 s lands at 2 s.
                Transcript second = await CreateDerivedTranscriptAsync(new DerivedTranscriptSpec
                {
                    Title = transcript.Title + " (2)",
                    CreatedAt = transcript.CreatedAt?.AddTicks(cutTicks),
                    ContentType = transcript.ContentType,
                    IdentifySpeaker = transcript.IdentifySpeaker,
                    SpokenLocale1 = transcript.SpokenLocale1,
                    SpokenLocale2 = transcript.SpokenLocale2,
                    TranslateLocale = transcript.TranslateLocale,
                    Sentences = CopySentences(sentences.Skip(sentenceIndex), -cutTicks),
                    Note = note,
                    TranslatedLanguages = translatedLanguages,
                    AudioStagingPath = secondAudioPath
                });
                return (first, second);
            }
            catch
            {
                // The first transcript is already on disk, so it is removed before rethrowing. A
                // failed split then leaves neither half behind, and the original exception is
                // preserved.
                await PurgeLandedTranscriptAsync(first);
                throw;
            }
        }
        finally
        {
            // Runs on success and failure alike: the staged audio has already been copied out, so
            // the work folder can always be removed.
            DeleteWorkFolder(workFolder);
            EndProcessing();
        }
    }

    public async Task<Transcript> MergeAsync(Transcript first, Transcript second)
    {
        // Earlier in time keeps the first position; ties keep the selection order.
        bool firstIsEarlier = (first.CreatedAt ?? DateTime.MinValue) <= (second.CreatedAt ?? DateTime.MinValue);
        Transcript earlier = firstIsEarlier ? first : second;
        Transcript later = firstIsEarlier ? second : first;
        // Snapshots of the sentence lists are taken before any awaits and used for the copies
        // below.
        List<Sentence> earlierSentences = [.. earlier.DetailData.Sentences];
        List<Sentence> laterSentences = [.. later.DetailData.Sentences];

        // Resolved from the source transcripts up front.
        string earlierAudioPath = ResolveAudioFilePath(earlier)
            ?? throw new TranscriptEditException(TranscriptEditError.AudioMissing);
        string laterAudioPath = ResolveAudioFilePath(later)
            ?? throw new TranscriptEditException(TranscriptEditError.AudioMissing);
        // The spoken locales of both sources are combined in order; only the first two survive,
        // into SpokenLocale1 and SpokenLocale2.
        List<string> locales = TranscriptEditMath.UnionLocalesPreservingOrder(
            earlier.SpokenLocale1, earlier.SpokenLocale2, later.SpokenLocale1, later.SpokenLocale2);
        HashSet<string> translatedLanguages = [.. earlier.DetailData.TranslatedLanguages];
        translatedLanguages.UnionWith(later.DetailData.TranslatedLanguages);
        string note = TranscriptEditMath.JoinNotes(earlier.DetailData.Note, later.DetailData.Note);
        WorkspaceIdentity identity = CaptureIdentity();
        // As in SplitAsync, this stays outside the try so a rejected call leaves the running
        // operation's flag set.
        BeginProcessing();
        string? workFolder = null;
        try
        {
            workFolder = CreateWorkFolder();
            // Flatten both sources first: the concatenation below operates on the effective audio.
            earlierAudioPath = await EnsureFlattenedAudioAsync(earlierAudioPath, workFolder);
            laterAudioPath = await EnsureFlattenedAudioAsync(laterAudioPath, workFolder);

            // Offset = length of the earlier audio.
            long offsetTicks = (await GetAudioDurationAsync(earlierAudioPath)).Ticks;
            string mergedAudioPath = Path.Combine(workFolder, "merged.m4a");
            // Earlier audio comes first in the output, matching the order in which the sentence
            // lists are joined below.
            await ConcatenateAudioAsync(earlierAudioPath, laterAudioPath, mergedAudioPath);

            VerifyIdentity(identity);
            // Earlier sentences are copied without a shift, since they already start at the
            // beginning of the merged audio.
            List<Sentence> sentences = CopySentences(earlierSentences);
            sentences.AddRange(CopySentences(laterSentences, offsetTicks));
            // Title and start time come from the earlier transcript; speaker identification is on
            // if either source had it, and the earlier TranslateLocale wins unless it is empty.
            return await CreateDerivedTranscriptAsync(new DerivedTranscriptSpec
            {
                Title = earlier.Title,
                CreatedAt = earlier.CreatedAt,
                ContentType = earlier.ContentType,
                IdentifySpeaker = earlier.IdentifySpeaker || later.IdentifySpeaker,
                SpokenLocale1 = locales.ElementAtOrDefault(0),
                SpokenLocale2 = locales.ElementAtOrDefault(1),
                TranslateLocale = string.IsNullOrEmpty(earlier.TranslateLocale) ? later.TranslateLocale : earlier.TranslateLocale,
                Sentences = sentences,
                Note = note,
                TranslatedLanguages = translatedLanguages,
                AudioStagingPath = mergedAudioPath
            });
        }
        finally
        {
            DeleteWorkFolder(workFolder);
            EndProcessing();
        }
    }

    // Audio step wrappers: map the AudioEditor's general exceptions to this class's failure
    // contract.
    private static async Task<string> EnsureFlattenedAudioAsync(string audioPath, string workFolder)
    {
        try
        {
            return await AudioEditor.EnsureFlattenedAsync(audioPath, workFolder);
        }
        catch (Exception ex)
        {
            // The AudioEditor exception is kept as the inner exception, so its details survive the
            // mapping to ExportFailed.
            throw new TranscriptEditException(TranscriptEditError.ExportFailed, "prepare audio failed", ex);
        }
    }

    private static async Task<TimeSpan> GetAudioDurationAsync(string audioPath)
    {
        try
        {
            return await AudioEditor.GetDurationAsync(audioPath);
        }
        catch (Exception ex)
        {
            throw new TranscriptEditException(TranscriptEditError.ExportFailed, "read duration failed", ex);
        }
    }

    private static async Task ExportAudioSegmentAsync(string inputPath, string outputPath, TimeSpan start, TimeSpan? end)
    {
        try
        {
            await AudioEditor.ExportSegmentAsync(inputPath, outputPath, start, end);
        }
        catch (Exception ex)
        {
            throw new TranscriptEditException(TranscriptEditError.ExportFailed, "export segment failed", ex);
        }
    }

    private static async Task ConcatenateAudioAsync(string firstPath, string secondPath, string outputPath)
    {
        try
        {
            await AudioEditor.ConcatenateAsync(firstPath, secondPath, outputPath);
        }
        catch (Exception ex)
        {
            throw new TranscriptEditException(TranscriptEditError.ExportFailed, "concatenate failed", ex);
        }
    }

    // Creates a brand-new transcript: copies the staged audio into the audio folder and saves the
    // detail data. The staged audio is copied rather than moved: it lives in the caller's work
    // folder, which the operation deletes itself on its way out.
    private static async Task<Transcript> CreateDerivedTranscriptAsync(DerivedTranscriptSpec spec)
    {
        // Each derived transcript gets a fresh UUID, which also names its audio file, so a result
        // never overwrites its source's files.
        string uuid = Generic.CreateUUID();
        Transcript transcript = new()
        {
            Uuid = uuid,
            Title = spec.Title,
            CreatedAt = spec.CreatedAt,
            ModifiedAt = DateTime.Now,
            ContentType = spec.ContentType,
            IdentifySpeaker = spec.IdentifySpeaker,
            SpokenLocale1 = spec.SpokenLocale1,
            SpokenLocale2 = spec.SpokenLocale2,
            TranslateLocale = spec.TranslateLocale
        };
        // A null staging path (the second half of a split past the end of the audio) produces a
        // transcript with no Audio set.
        if (!string.IsNullOrEmpty(spec.AudioStagingPath))
        {
            try
            {
                string audioFileName = uuid + ".m4a";
                // Ensures the audio folder exists before the copy, and the copy overwrites any
                // file already at that name.
                Directory.CreateDirectory(PathHelper.MyAudioDataOutputFolder);
                File.Copy(spec.AudioStagingPath, PathHelper.GetAudioFilePath(audioFileName), true);
                // Audio is set only after the copy succeeds, so a later purge deletes only a file
                // this method actually wrote.
                transcript.Audio = audioFileName;
            }
            catch (Exception ex)
            {
                throw new TranscriptEditException(TranscriptEditError.ExportFailed, "save audio file failed", ex);
            }
        }
        // Sentences are added to the new transcript's existing collection rather than replacing
        // it.
        foreach (Sentence sentence in spec.Sentences)
        {
            transcript.DetailData.Sentences.Add(sentence);
        }
        transcript.DetailData.Note = spec.Note;
        transcript.DetailData.TranslatedLanguages = [.. spec.TranslatedLanguages];
        try
        {
            await transcript.SaveDetailData();
        }
        catch (Exception ex)
        {
            // When saving fails, the copied audio and any partial detail data are removed before
            // the failure is reported, so no half-created transcript remains.
            await PurgeLandedTranscriptAsync(transcript);
            throw new TranscriptEditException(TranscriptEditError.ExportFailed, "save detail data failed", ex);
        }
        return transcript;
    }

    // Removes a derived transcript's files from disk. Intentionally tolerant: cleanup failures
    // are logged, not propagated.
    private static async Task PurgeLandedTranscriptAsync(Transcript transcript)
    {
        // Every exception is caught and logged, so this can run inside another catch block without
        // hiding the error that triggered the cleanup.
        try
        {
            // Audio first, detail data last.
            if (!string.IsNullOrEmpty(transcript.Audio))
            {
                string? audioFilePath = PathHelper.GetAudioFilePath(transcript.Audio);
                if (!string.IsNullOrEmpty(audioFilePath) && File.Exists(audioFilePath))
                {
                    File.Delete(audioFilePath);
                }
            }
            // Detail data is deleted after the audio file.
            await transcript.DeleteDetailData();
        }
        catch (Exception ex)
        {
            App.LogException(ex, "PurgeLandedTranscript");
        }
    }

    // Copies sentences through JSON, shifting their offsets and optionally clamping their
    // durations so they end no later than the given tick.
    private static List<Sentence> CopySentences(IEnumerable<Sentence> sentences, long shiftTicks = 0, long? clampEndToTicks = null)
    {
        // The input is materialized once; an empty input returns a new empty list without the JSON
        // round trip.
        List<Sentence> list = [.. sentences];
        if (list.Count == 0)
        {
            return [];
        }
        // Serializing and deserializing produces new Sentence objects, so changing the copies'
        // timings never alters the source transcript's sentences.
        JArray json = JArray.Parse(JsonConvert.SerializeObject(list));
        foreach (JToken token in json)
        {
            // A missing "location" is read as 0, while a missing "duration" stays null and is
            // written back as JSON null.
            long offset = token["location"]?.Value<long?>() ?? 0;
            long? duration = token["duration"]?.Value<long?>();
            if (shiftTicks != 0)
            {
                offset = TranscriptEditMath.ShiftOffset(offset, shiftTicks);
            }
            if (clampEndToTicks.HasValue)
            {
                duration = TranscriptEditMath.ClampDurationToEnd(offset, duration, clampEndToTicks.Value);
            }
            token["location"] = offset;
            token["duration"] = duration.HasValue ? new JValue(duration.Value) : JValue.CreateNull();
        }
        // If deserialization yields null, an empty list is returned instead.
        return json.ToObject<List<Sentence>>() ?? [];
    }

    // The active workspace, captured before a long operation and verified right before the new
    // transcripts are created: an account switch during the operation aborts it.
    private readonly record struct WorkspaceIdentity(string WorkspaceFolder, string UserId);

    /// <summary>
    /// The values needed to build one derived transcript; the required members must be set by every
    /// caller.
    /// </summary>
    private sealed class DerivedTranscriptSpec
    {
        public required string Title { get; init; }
        public DateTime? CreatedAt { get; init; }
        public required string ContentType { get; init; }
        public bool IdentifySpeaker { get; init; }
        public string? SpokenLocale1 { get; init; }
        public string? SpokenLocale2 { get; init; }
        public string? TranslateLocale { get; init; }
        public required List<Sentence> Sentences { get; init; }
        public required string Note { get; init; }
        public required HashSet<string> TranslatedLanguages { get; init; }
        public string? AudioStagingPath { get; init; }
    }

    private static WorkspaceIdentity CaptureIdentity()
    {
        string userId = PathHelper.GetCurrentUserId();
        if (string.IsNullOrEmpty(userId))
        {
            throw new TranscriptEditException(TranscriptEditError.AccountChanged, "no active user");
        }
        return new WorkspaceIdentity(PathHelper.UserWorkspaceFolder, userId);
    }

    private static void VerifyIdentity(WorkspaceIdentity identity)
    {
        // A change in either the workspace folder or the user id counts as an account switch.
        if (PathHelper.UserWorkspaceFolder != identity.WorkspaceFolder ||
            PathHelper.GetCurrentUserId() != identity.UserId)
        {
            throw new TranscriptEditException(TranscriptEditError.AccountChanged);
        }
    }

    private void BeginProcessing()
    {
        // Atomically moves the flag from 0 to 1; any other starting value means an operation is
        // already running, so split and merge never overlap on one instance.
        if (Interlocked.CompareExchange(ref _processingFlag, 1, 0) != 0)
        {
            throw new TranscriptEditException(TranscriptEditError.AlreadyProcessing);
        }
    }

    private void EndProcessing()
    {
        // Resets the flag unconditionally; it is called only from the finally blocks that follow a
        // successful BeginProcessing.
        Interlocked.Exchange(ref _processingFlag, 0);
    }

    // Work folder for intermediate audio files under the audio editor's temp root.
    private static string CreateWorkFolder()
    {
        // A GUID in "N" format (32 hex digits) gives each operation a folder name that no other
        // operation uses.
        string folder = Path.Combine(AudioEditor.TempRootFolder, Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    // Tolerant of a missing folder.
    private static void DeleteWorkFolder(string? folder)
    {
        // Null when the operation failed before CreateWorkFolder ran.
        if (string.IsNullOrEmpty(folder))
        {
            return;
        }
        try
        {
            if (Directory.Exists(folder))
            {
                // Deletes recursively, including the staged audio and any flattened copies;
                // failures are only logged.
                Directory.Delete(folder, true);
            }
        }
        catch (Exception ex)
        {
            App.LogException(ex, "DeleteWorkFolder");
        }
    }

    // Removes the whole temp root of work folders.
    private static void PurgeStaleWorkFolders()
    {
        try
        {
            // Deletes the entire temp root, including every work folder under it, on each
            // construction.
            if (Directory.Exists(AudioEditor.TempRootFolder))
            {
                Directory.Delete(AudioEditor.TempRootFolder, true);
            }
        }
        catch (Exception ex)
        {
            App.LogException(ex, "PurgeStaleWorkFolders");
        }
    }
}
