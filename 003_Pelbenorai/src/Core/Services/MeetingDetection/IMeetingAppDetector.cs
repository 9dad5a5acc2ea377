using System.Diagnostics;

namespace Pelbenor.ai.Core.Services.MeetingDetection;

/// <summary>
/// Recognises one meeting application from its processes' audio and window titles.
/// </summary>
public interface IMeetingAppDetector
{
    /// <summary>Display name of the app, as listed on the meeting reminder settings page.</summary>
    string AppName { get; }

    /// <summary>Process names of the app, without ".exe".</summary>
    IReadOnlyList<string> ProcessNames { get; }

    /// <summary>Whether one of the app's processes is among the processes playing audio.</summary>
    bool AudioCheck(HashSet<int> activeAudioPids);

    /// <summary>Whether a window title of the app (empty when none was found) shows a meeting.</summary>
    bool MatchesTitle(string title);
}

/// <summary>
/// A desktop meeting app: any of its processes playing audio is taken as a meeting, whatever the title.
/// </summary>
public abstract class MeetingAppDetectorBase : IMeetingAppDetector
{
    protected MeetingAppDetectorBase(string appName, params string[] processNames)
    {
        AppName = appName;
        ProcessNames = processNames;
    }

    public string AppName { get; }

    public IReadOnlyList<string> ProcessNames { get; }

    public bool AudioCheck(HashSet<int> activeAudioPids)
    {
        if (activeAudioPids.Count == 0)
        {
            return false;
        }
        foreach (string procName in ProcessNames)
        {
            foreach (var proc in Process.GetProcessesByName(procName))
            {
                if (activeAudioPids.Contains(proc.Id))
                {
                    return true;
                }
            }
        }
        return false;
    }

    public virtual bool MatchesTitle(string title) => true;
}

public class ZoomDetector() : MeetingAppDetectorBase("Zoom", "Zoom");

public class TeamsDetector() : MeetingAppDetectorBase("Teams", "ms-teams", "Teams");

public class WebexDetector() : MeetingAppDetectorBase("Webex", "CiscoCollabHost", "webexmta", "atmgr");

public class SlackDetector() : MeetingAppDetectorBase("Slack", "slack");

/// <summary>
/// A browser: it plays audio for many sites, so only a window title naming a web meeting counts.
/// </summary>
public class BrowserDetector(string appName, string processName) : MeetingAppDetectorBase(appName, processName)
{
    private static readonly string[] MeetingTitleMarks =
    {
        "Google Meet", "Meet - ", "Microsoft Teams", "Zoom", "Webex", "Slack", "Whereby", "Jitsi",
    };

    public override bool MatchesTitle(string title) =>
        !string.IsNullOrWhiteSpace(title) && MeetingTitleMarks.Any(mark => title.Contains(mark, StringComparison.OrdinalIgnoreCase));
}
