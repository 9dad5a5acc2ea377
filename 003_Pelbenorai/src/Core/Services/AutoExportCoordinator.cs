/*
 * Coordinates automatic export per transcript UUID with two sets guarded by one lock. _exporting
 * stops a second audio and transcript export of the same UUID from starting while one is running.
 * _awaitingSummary marks UUIDs whose summary export has to wait until the summary service reports
 * back. BeginExportAsync adds to both sets, NoteSummaryComplete consumes the mark and exports the
 * summary on the UI thread, and NoteSummaryUnavailable drops the mark. Errors are logged, not
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services.Interfaces;
using Pelbenor.ai.Core.Settings;

namespace Pelbenor.ai.Core.Services;

public sealed class AutoExportCoordinator : IAutoExportCoordinator
{
    private readonly object _stateLock = new();
    /// <summary>
    /// A UUID enters this set only when a summary DOCX or TXT export is enabled, and it leaves
    /// through whichever of NoteSummaryComplete or NoteSummaryUnavailable runs first.
    /// </summary>
    private readonly HashSet<string> _awaitingSummary = new();
    private readonly HashSet<string> _exporting = new();

    public async Task BeginExportAsync(Transcript transcript)
    {
        try
        {
            var settings = App.TryGetService<AutoExportFileSettings>();
            if (settings is null || !settings.IsEnabled) return;
            var uuid = transcript.Uuid;
            if (string.IsNullOrEmpty(uuid)) return;

            bool shouldStart;
            lock (_stateLock)
            {
                // The summary mark is added before the duplicate check, so it is recorded even
                // when another export of the same UUID is already running.
                if (settings.HasSummaryDOCX || settings.HasSummaryTXT) _awaitingSummary.Add(uuid);
                // HashSet.Add returns false when the UUID is already present, so only the first
                // concurrent caller runs the export.
                shouldStart = _exporting.Add(uuid);
            }
            if (!shouldStart) return;

            try
            {
                var library = App.TryGetService<LibraryService>();
                if (library is null)
                {
                    lock (_stateLock)
                    {
                        // Without a library nothing can export the summary either, so the pending
                        // mark is dropped here.
                        _awaitingSummary.Remove(uuid);
                    }
                    return;
                }
                await library.AutoExportAudioAsync(transcript);
                await library.AutoExportTranscript(transcript);
            }
            finally
            {
                // Removal sits in finally, so a failed export does not block later exports of the
                // same UUID.
                lock (_stateLock)
                {
                    _exporting.Remove(uuid);
                }
            }
        }
        catch (Exception ex)
        {
            App.LogException(ex);
        }
    }

    public void NoteSummaryComplete(string uuid) => RunOnUi(async () =>
    {
        try
        {
            if (string.IsNullOrEmpty(uuid)) return;

            bool pendingSummary;
            lock (_stateLock)
            {
                // Removing the mark under the lock means each mark triggers at most one summary
                // export, even if completion is reported twice.
                pendingSummary = _awaitingSummary.Remove(uuid);
            }
            if (!pendingSummary) return;

            var settings = App.TryGetService<AutoExportFileSettings>();
            if (settings is null || !settings.IsEnabled) return;
            var library = App.TryGetService<LibraryService>();
            if (library is null) return;
            var transcript = library.SharedLibrary.Transcripts.FirstOrDefault(t => t.Uuid == uuid);
            // The transcript is looked up again by UUID and skipped when it is gone or its summary
            // is empty.
            if (transcript is null || string.IsNullOrEmpty(transcript.DetailData?.Summary)) return;
            await library.AutoExportSummary(transcript);
        }
        catch (Exception ex) { App.LogException(ex); }
    });

    public void NoteSummaryUnavailable(string uuid)
    {
        if (string.IsNullOrEmpty(uuid)) return;
        lock (_stateLock)
        {
            _awaitingSummary.Remove(uuid);
        }
    }

    private static void RunOnUi(Action action)
    {
        var dispatcher = App.MainWindow?.DispatcherQueue;
        // The action runs inline when there is no main window or the caller is already on the UI
        // thread. Otherwise it is queued, and the result of TryEnqueue is ignored.
        if (dispatcher is null || dispatcher.HasThreadAccess) { action(); return; }
        dispatcher.TryEnqueue(() => action());
    }
}
