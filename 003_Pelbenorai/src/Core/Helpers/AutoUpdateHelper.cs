/*
 * Wraps a shared auto-updater to check for a newer app version, download it, and install it either
 * now or when the process exits. A check keeps a ticket only when the server version parses, is
 * newer than the running version, and is above the version the user chose to always ignore; this
 * check runs through the OnCheck handler or through CallVersionAsync. DealVersion and
 * InstallVersion then act on that stored ticket, so a check must come first. Download progress,
 * completion and errors arrive as updater events and are passed on to the callback properties.
 * When the app is packaged the constructor sets nothing up.
 */
using System;
using System.Threading.Tasks;
using NLog;
using WinAppTools.AutoUpdate;
using Pelbenor.ai.Core.Settings;

namespace Pelbenor.ai.Core.Helpers;

public class AutoUpdateHelper
{
  private readonly IAutoUpdater appAutoUpdater;
  private readonly AppSettings config;
  private readonly Version appVersion;
  /// <summary>
  /// Used as the update source when the settings give a null or empty URL.
  /// </summary>
  private readonly string updateSource = "https://update-server.example/appUpdate/VocalAssistantWindows.json";
  /// <summary>
  /// Serializes the check, deal, install and cancel calls around the stored ticket and the
  /// deferred-install flag.
  /// </summary>
  private readonly object locker = new();

  private VersionTicket? currWorkTicket;
  /// <summary>
  /// Set once an install is deferred to process exit; from then on checks and deal calls are
  /// skipped.
  /// </summary>
  private bool isTicketInstallAtEnd;

  internal AutoUpdateHelper(string workDirectory, AppSettings config)
  {
    if (PackageHelper.IsAppPackaged())
      return;

    appVersion = ProjectHelper.GetVersion();
    appAutoUpdater = AutoUpdater.GetSingletonInstance(string.IsNullOrEmpty(config.UpdateSourceUrl) ? updateSource : config.UpdateSourceUrl, workDirectory);
    appAutoUpdater.OnCheck += AppAutoUpdater_OnCheck;
    appAutoUpdater.OnTicketProgress += AppAutoUpdater_OnTicketProgress;
    appAutoUpdater.OnTicketCompleted += AppAutoUpdater_OnTicketCompleted;
    appAutoUpdater.OnTicketError += AppAutoUpdater_OnTicketError;
    this.config = config;
  }

  /// <summary>
  /// True while packaged, while a download runs, or after an install was deferred, so user actions
  /// cannot start another check or download.
  /// </summary>
  private bool IsIgnoreUserBehavior()
  {
    if (PackageHelper.IsAppPackaged())
      return true;

    if (currWorkTicket?.Status == VersionTicket.TicketStatus.Downloading)
      return true;

    if (isTicketInstallAtEnd)
      return true;

    return false;
  }

  public string? NewVersion => currWorkTicket?.Version.Version;

  public bool IsDownloading => currWorkTicket?.Status == VersionTicket.TicketStatus.Downloading;

  public Action<VersionTicket>? NewVersionCallback { get; set; }

  public Action<bool>? DownloadCallback { get; set; }

  public Action<int>? ProgressCallback { get; set; }

  public void CallVersion()
  {
    lock (locker)
    {
      if (IsIgnoreUserBehavior())
        return;

      appAutoUpdater.Check(appVersion);
    }
  }

  public async Task<VersionTicket?> CallVersionAsync()
  {
    lock (locker)
    {
      if (IsIgnoreUserBehavior())
        return null;
    }
    // await but not have any UI thread operation
    var ticket = await appAutoUpdater.CheckAsync(appVersion);
    if (ticket.Status == VersionTicket.TicketStatus.Error)
    {
      return null;
    }
    if (!Version.TryParse(ticket.Version.Version, out var serverVersion))
    {
      return null;
    }
    // Example: running 1.2.0 with server 1.2.0 or 1.1.0 returns null, while server 1.3.0 passes
    // this step.
    if (appVersion.CompareTo(serverVersion) >= 0)
    {
      return null;
    }
    // A server version at or below the stored ignore version is skipped, so after IgnoreAlways on
    // 1.3.0 only 1.3.1 or later gets through.
    if (Version.TryParse(config.MinIgnoreUpdateVersion, out var minIgnoreVersion)
        && minIgnoreVersion.CompareTo(serverVersion) >= 0)
    {
      return null;
    }
    currWorkTicket = ticket;
    return ticket;
  }

  public void DealVersion(DealVersionMode mode)
  {
    lock (locker)
    {
      if (IsIgnoreUserBehavior())
        return;

      if (currWorkTicket!.Status == VersionTicket.TicketStatus.Error)
      {
        throw new InvalidOperationException("Try to download error ticket");
      }

      switch (mode)
      {
        case DealVersionMode.Download:
          appAutoUpdater.Download(currWorkTicket);
          break;

        // Leaves the ticket and settings unchanged, so the next check can offer the same version
        // again.
        case DealVersionMode.IgnoreOnce:
          break;

        case DealVersionMode.IgnoreAlways:
          // Raises the ignore floor to this version for all later checks.
          config.MinIgnoreUpdateVersion = currWorkTicket.Version.Version;
          break;

        default:
          throw new ArgumentOutOfRangeException(nameof(mode), mode, null);
      }
    }
  }

  public void InstallVersion(bool isDelayToAppEnd = false)
  {
    lock (locker)
    {
      if (currWorkTicket!.Status != VersionTicket.TicketStatus.Downloaded)
      {
        throw new InvalidOperationException("UnCompleted download ticket");
      }

      if (!isDelayToAppEnd)
      {
        appAutoUpdater.Install(currWorkTicket);
        App.ExitApplication();
      }
      else
      {
        isTicketInstallAtEnd = true;
        // Installs the downloaded ticket as the process exits instead of exiting now.
        AppDomain.CurrentDomain.ProcessExit += (_, _) =>
        {
          lock (locker)
          {
            appAutoUpdater.Install(currWorkTicket);
          }
        };
      }
    }
  }

  public void Cancel()
  {
    lock (locker)
    {
      if (IsDownloading)
      {
        appAutoUpdater.Cancel(currWorkTicket!);
      }
    }
  }

  private void AppAutoUpdater_OnCheck(VersionTicket ticket)
  {
    if (ticket.Status == VersionTicket.TicketStatus.Error)
    {
      return;
    }
    if (!Version.TryParse(ticket.Version.Version, out var serverVersion))
    {
      return;
    }
    if (appVersion.CompareTo(serverVersion) >= 0)
    {
      return;
    }
    if (Version.TryParse(config.MinIgnoreUpdateVersion, out var minIgnoreVersion)
        && minIgnoreVersion.CompareTo(serverVersion) >= 0)
    {
      return;
    }
    currWorkTicket = ticket;
    // Only tickets the updater marks as higher reach the new-version callback.
    if (currWorkTicket.IsHigher)
    {
      NewVersionCallback?.Invoke(currWorkTicket);
    }
  }

  private void AppAutoUpdater_OnTicketProgress(VersionTicket ticket)
  {
    ProgressCallback?.Invoke(ticket.ProgressRatio);
  }

  private void AppAutoUpdater_OnTicketCompleted(VersionTicket ticket)
  {
    DownloadCallback?.Invoke(true);
  }

  private void AppAutoUpdater_OnTicketError(VersionTicket ticket)
  {
    LogManager.GetCurrentClassLogger().Error(ticket.ErrorException);
    DownloadCallback?.Invoke(false);
  }

  #region Others

  public enum DealVersionMode
  {
    Download,
    IgnoreOnce,
    IgnoreAlways
  }

  #endregion
}
