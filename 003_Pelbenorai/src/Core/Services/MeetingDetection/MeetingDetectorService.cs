/*
 * Polls the running processes every two seconds on a background task and turns changes in which
 * meeting apps are playing audio into Started and Ended events. Each poll takes the set of process
 * IDs with active audio sessions and asks every detector whether its app is among them. For a
 * newly audible app it searches that app's processes for a window title the detector accepts. It
 * then compares the results with the meetings recorded under the lock. Start must run before
 * anything is raised, and Stop cancels the loop and forgets all recorded meetings.
 */
using System.Diagnostics;

namespace Pelbenor.ai.Core.Services.MeetingDetection;

/// <summary>
/// Service that monitors Windows processes for meeting application audio activity.
/// Runs a background poll task (token-driven) that calls detector.AudioCheck for each configured detector.
/// </summary>
public class MeetingDetectorService : IMeetingDetectorService
{
    /// <summary>
    /// Raised on the thread-pool thread that runs the poll loop, and outside the lock; handlers run
    /// synchronously, so a slow handler delays the next poll.
    /// </summary>
    public event EventHandler<MeetingEvent>? MeetingEventDetected;

    public bool IsMonitoring { get; private set; }

    /// <summary>
    /// Maps each app name to the titles already reported as Started; an app with an entry counts as
    /// being in a meeting until a poll finds it without audio.
    /// </summary>
    private readonly Dictionary<string, HashSet<string>> _activeMeetings = new();
    /// <summary>
    /// Latest window handle per app, refreshed each poll and attached to the Ended events when the
    /// meeting stops.
    /// </summary>
    private readonly Dictionary<string, IntPtr> _meetingWindowHandles = new();
    /// <summary>
    /// Guards both dictionaries, which the poll loop and Stop touch from different threads.
    /// </summary>
    private readonly object _lock = new();
    private CancellationTokenSource? _pollCts;
    private Task? _pollTask;

    private readonly IReadOnlyList<IMeetingAppDetector> _detectors = new List<IMeetingAppDetector>
    {
        new ZoomDetector(),
        new TeamsDetector(),
        new WebexDetector(),
        new SlackDetector(),
        new BrowserDetector("Chrome", "chrome"),
        new BrowserDetector("Edge", "msedge"),
        new BrowserDetector("Firefox", "firefox"),
        new BrowserDetector("Brave", "brave"),
    };

    public void Start()
    {
        if (IsMonitoring)
        {
            return;
        }

        IsMonitoring = true;
        _pollCts = new CancellationTokenSource();
        // The task runs until the token is cancelled; the task itself is kept but never awaited.
        _pollTask = Task.Run(() => PollLoop(_pollCts.Token));
    }

    public void Stop()
    {
        if (!IsMonitoring)
        {
            return;
        }

        // Because the recorded meetings are cleared here, no Ended events are raised for meetings
        // active at Stop, and a later Start begins with nothing tracked.
        IsMonitoring = false;
        _pollCts?.Cancel();

        lock (_lock)
        {
            _activeMeetings.Clear();
            _meetingWindowHandles.Clear();
        }
    }

    public IReadOnlyList<string> GetSupportedAppNames()
    {
        return _detectors.Select(d => d.AppName).Distinct().ToList();
    }

    private async Task PollLoop(CancellationToken ct)
    {
        while (!ct.IsCancellationRequested)
        {
            try
            {
                // Any exception from a single poll is swallowed so that one failure cannot end
                // monitoring.
                PollAudio();
            }
            catch (Exception)
            {
                // Do not crash the background loop
            }

            try
            {
                // Cancellation during the wait ends the loop at once instead of after the
                // remaining delay.
                await Task.Delay(2000, ct).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                break;
            }
        }
    }

    private void PollAudio()
    {
        HashSet<int> activeAudioPids;
        try
        {
            activeAudioPids = AudioSessionHelper.GetActiveAudioProcessIds();
        }
        catch
        {
            // A failed audio-session query is handled as if no process were playing audio.
            activeAudioPids = new HashSet<int>();
        }

        // Read all window titles outside lock (cross-process calls)
        var appsWithAudio = new Dictionary<string, string>(); // appName → best window title
        var appsWithWindowHandle = new Dictionary<string, IntPtr>(); // appName -> window handle
        foreach (var d in _detectors)
        {
            // Detectors that reject the audio set are left out of appsWithAudio, which makes any
            // meeting recorded for them end below.
            if (!d.AudioCheck(activeAudioPids))
            {
                continue;
            }

            string appName = d.AppName;
            lock (_lock)
            {
                // The app is already in a meeting, so it reuses a recorded title and handle; this
                // keeps it marked as audible without a new window search, and since the title is
                // already in its set, no second Started event is raised.
                if (_activeMeetings.TryGetValue(appName, out var existingSet) && existingSet.Count > 0)
                {
                    appsWithAudio[appName] = existingSet.First();
                    appsWithWindowHandle[appName] = _meetingWindowHandles.TryGetValue(appName, out IntPtr existingHandle) ? existingHandle : IntPtr.Zero;
                    continue;
                }
            }

            // No active meeting - find matching title or any title from this app
            IntPtr windowHandle;
            string matchedTitle = FindMatchingTitle(d, activeAudioPids, out windowHandle) ?? string.Empty;

            // Track as detected only if the detector accepts the title
            if (d.MatchesTitle(matchedTitle))
            {
                // An empty title means no window was found and the detector still accepted ""; it
                // is stored as the app name in brackets, so the meeting has a non-empty key.
                appsWithAudio[appName] = string.IsNullOrEmpty(matchedTitle) ? $"[{appName}]" : matchedTitle;
                appsWithWindowHandle[appName] = windowHandle;
            }
        }

        var eventsToEmit = new List<MeetingEvent>();
        lock (_lock)
        {
            // New detections → emit MeetingStarted
            foreach (var kvp in appsWithAudio)
            {
                string appName = kvp.Key;
                string windowTitle = kvp.Value;
                _meetingWindowHandles[appName] = appsWithWindowHandle.TryGetValue(appName, out IntPtr windowHandle) ? windowHandle : IntPtr.Zero;

                if (!_activeMeetings.TryGetValue(appName, out var activeTitles))
                {
                    activeTitles = new HashSet<string>();
                    _activeMeetings[appName] = activeTitles;
                }

                // HashSet.Add returns true only for an unseen title, so each title produces one
                // Started event per meeting.
                if (activeTitles.Add(windowTitle))
                {
                    eventsToEmit.Add(CreateMeetingEvent(appName, windowTitle, MeetingEventType.Started, _meetingWindowHandles[appName]));
                }
            }

            // Apps that no longer have audio → emit MeetingEnded
            var appsToRemove = new List<string>();
            foreach (var kvp in _activeMeetings)
            {
                string appName = kvp.Key;
                var titles = kvp.Value;

                // An app that was recorded but is absent from this poll gets one Ended event per
                // reported title, all carrying its last known handle.
                if (!appsWithAudio.ContainsKey(appName))
                {
                    IntPtr windowHandle = _meetingWindowHandles.TryGetValue(appName, out IntPtr existingHandle) ? existingHandle : IntPtr.Zero;
                    foreach (string title in titles)
                    {
                        eventsToEmit.Add(CreateMeetingEvent(appName, title, MeetingEventType.Ended, windowHandle));
                    }

                    appsToRemove.Add(appName);
                }
            }

            // Entries are removed after the loop because changing a Dictionary while enumerating
            // it throws.
            foreach (string app in appsToRemove)
            {
                _activeMeetings.Remove(app);
                _meetingWindowHandles.Remove(app);
            }
        }

        // Raise events outside the lock to avoid re-entrancy deadlocks
        foreach (var evt in eventsToEmit)
        {
            RaiseMeetingEvent(evt);
        }
    }

    private static string? FindMatchingTitle(IMeetingAppDetector detector, HashSet<int> activeAudioPids, out IntPtr windowHandle)
    {
        string? fallbackTitle = null;
        IntPtr fallbackHandle = IntPtr.Zero;
        windowHandle = IntPtr.Zero;

        foreach (string procName in detector.ProcessNames)
        {
            try
            {
                var procs = Process.GetProcessesByName(procName);
                // Process names with no process in the audio set are skipped before any window
                // titles are read.
                if (!procs.Any(p => activeAudioPids.Contains(p.Id)))
                {
                    continue;
                }

                foreach (var proc in procs)
                {
                    try
                    {
                        string title = proc.MainWindowTitle;
                        if (string.IsNullOrWhiteSpace(title))
                        {
                            continue;
                        }

                        // The first title the detector accepts wins, together with its process's
                        // handle. Otherwise the first non-empty title seen under any process name
                        // is kept as the fallback.
                        if (detector.MatchesTitle(title))
                        {
                            windowHandle = proc.MainWindowHandle;
                            return title;
                        }

                        // Remember any non-empty title as fallback
                        if (fallbackTitle == null)
                        {
                            fallbackTitle = title;
                            fallbackHandle = proc.MainWindowHandle;
                        }
                    }
                    catch
                    {
                        // Process may have exited
                    }
                }
            }
            catch
            {
                // Process not running
            }
        }

        // With no non-empty title at all, this returns null and a zero handle.
        windowHandle = fallbackHandle;

        return fallbackTitle;
    }

    private static MeetingEvent CreateMeetingEvent(string appName, string windowTitle, MeetingEventType eventType, IntPtr windowHandle)
    {
        return new MeetingEvent
        {
            Timestamp = DateTime.Now,
            AppName = appName,
            EventType = eventType,
            WindowTitle = windowTitle,
            SourceWindowHandle = windowHandle,
        };
    }

    private void RaiseMeetingEvent(MeetingEvent evt)
    {
        MeetingEventDetected?.Invoke(this, evt);
    }
}
