using System;
using System.Threading;

namespace WinAppTools.AutoUpdate;

/// <summary>
/// The version file at the update source: a JSON object such as
/// {"Version": "2.1.0.0", "Url": "https://host/Setup.exe"}, naming the newest version and where
/// its installer is downloaded from.
/// </summary>
public class VersionInfo
{
    public string Version { get; set; } = "";

    public string Url { get; set; } = "";
}

/// <summary>
/// One update check and what followed it: the version read, whether it is newer than the app,
/// and the download's state and progress.
/// </summary>
public class VersionTicket
{
    public enum TicketStatus
    {
        Error,
        NoNewVersion,
        NewVersion,
        Downloading,
        Downloaded
    }

    public TicketStatus Status { get; internal set; }

    public VersionInfo Version { get; internal set; } = new();

    /// <summary>
    /// True when the version read is higher than the version the check was given.
    /// </summary>
    public bool IsHigher { get; internal set; }

    /// <summary>
    /// Download progress from 0 to 100.
    /// </summary>
    public int ProgressRatio { get; internal set; }

    public Exception ErrorException { get; internal set; }

    /// <summary>
    /// Where the installer was downloaded to.
    /// </summary>
    internal string FilePath { get; set; }

    internal CancellationTokenSource Cancellation { get; set; }
}
