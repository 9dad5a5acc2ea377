using System;
using System.Threading.Tasks;

namespace WinAppTools.AutoUpdate;

public interface IAutoUpdater
{
    /// <summary>
    /// Raised with the ticket of a check started by Check.
    /// </summary>
    event Action<VersionTicket> OnCheck;

    event Action<VersionTicket> OnTicketProgress;

    event Action<VersionTicket> OnTicketCompleted;

    event Action<VersionTicket> OnTicketError;

    /// <summary>
    /// Checks in the background and reports through OnCheck.
    /// </summary>
    void Check(Version appVersion);

    /// <summary>
    /// Reads the version file and compares it with appVersion. A failure gives a ticket with
    /// status Error rather than an exception.
    /// </summary>
    Task<VersionTicket> CheckAsync(Version appVersion);

    void Download(VersionTicket ticket);

    void Install(VersionTicket ticket);

    void Cancel(VersionTicket ticket);
}
