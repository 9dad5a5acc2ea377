using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace WinAppTools.AutoUpdate;

/// <summary>
/// Checks the version file at the update source over HTTP, downloads the installer it names into
/// the work directory, and starts that installer.
/// </summary>
public class AutoUpdater : IAutoUpdater
{
    private static readonly HttpClient Http = new();
    private static readonly JsonSerializerOptions JsonOptions = new() { PropertyNameCaseInsensitive = true };
    private static readonly object InstanceLock = new();
    private static AutoUpdater instance;

    private readonly string updateSource;
    private readonly string workDirectory;

    public event Action<VersionTicket> OnCheck;
    public event Action<VersionTicket> OnTicketProgress;
    public event Action<VersionTicket> OnTicketCompleted;
    public event Action<VersionTicket> OnTicketError;

    private AutoUpdater(string updateSource, string workDirectory)
    {
        this.updateSource = updateSource;
        this.workDirectory = workDirectory;
    }

    /// <summary>
    /// The one updater of the process; the arguments of the first call are kept.
    /// </summary>
    public static IAutoUpdater GetSingletonInstance(string updateSource, string workDirectory)
    {
        lock (InstanceLock)
        {
            return instance ??= new AutoUpdater(updateSource, workDirectory);
        }
    }

    public void Check(Version appVersion)
    {
        // CheckAsync turns failures into an Error ticket, so OnCheck always gets one. It is raised
        // on a thread-pool thread.
        _ = Task.Run(async () => OnCheck?.Invoke(await CheckAsync(appVersion)));
    }

    public async Task<VersionTicket> CheckAsync(Version appVersion)
    {
        var ticket = new VersionTicket();
        try
        {
            var json = await Http.GetStringAsync(updateSource);
            ticket.Version = JsonSerializer.Deserialize<VersionInfo>(json, JsonOptions)
                             ?? throw new InvalidDataException("The version file is empty.");
            // A version string that does not parse counts as not higher rather than as an error.
            ticket.IsHigher = Version.TryParse(ticket.Version.Version, out var serverVersion) && serverVersion.CompareTo(appVersion) > 0;
            ticket.Status = ticket.IsHigher ? VersionTicket.TicketStatus.NewVersion : VersionTicket.TicketStatus.NoNewVersion;
        }
        catch (Exception ex)
        {
            ticket.ErrorException = ex;
            ticket.Status = VersionTicket.TicketStatus.Error;
        }
        return ticket;
    }

    /// <summary>
    /// Starts the download in the background; progress, completion and failure come as events.
    /// </summary>
    public void Download(VersionTicket ticket)
    {
        var cancellation = new CancellationTokenSource();
        ticket.Cancellation = cancellation;
        ticket.ErrorException = null;
        ticket.ProgressRatio = 0;
        ticket.Status = VersionTicket.TicketStatus.Downloading;
        _ = Task.Run(() => DownloadAsync(ticket, cancellation.Token));
    }

    private async Task DownloadAsync(VersionTicket ticket, CancellationToken token)
    {
        // Stays null until the target is chosen, so a failure before that has no file to delete.
        string path = null;
        try
        {
            var uri = new Uri(ticket.Version.Url);
            var fileName = Path.GetFileName(uri.LocalPath);
            Directory.CreateDirectory(workDirectory);
            // A URL whose path has no file name, such as one ending in a slash, still gets a
            // target file.
            path = Path.Combine(workDirectory, string.IsNullOrEmpty(fileName) ? "update.exe" : fileName);

            // Reads only the headers first, so the body streams through the loop below and can be
            // cancelled partway.
            using var response = await Http.GetAsync(uri, HttpCompletionOption.ResponseHeadersRead, token);
            response.EnsureSuccessStatusCode();
            var total = response.Content.Headers.ContentLength;
            await using (var source = await response.Content.ReadAsStreamAsync(token))
            await using (var target = File.Create(path))
            {
                var buffer = new byte[81920];
                long done = 0;
                int read;
                while ((read = await source.ReadAsync(buffer, token)) > 0)
                {
                    await target.WriteAsync(buffer.AsMemory(0, read), token);
                    done += read;
                    if (total > 0)
                    {
                        // Whole percent of bytes so far, e.g. 40,960 of 81,920 gives 50. Progress
                        // fires only when this number changes, and never when the length is
                        // missing or zero.
                        var ratio = (int)(done * 100 / total.Value);
                        if (ratio != ticket.ProgressRatio)
                        {
                            ticket.ProgressRatio = ratio;
                            OnTicketProgress?.Invoke(ticket);
                        }
                    }
                }
            }

            // Set only after both streams are closed, so Install never starts a half-written file.
            ticket.FilePath = path;
            ticket.ProgressRatio = 100;
            ticket.Status = VersionTicket.TicketStatus.Downloaded;
            OnTicketCompleted?.Invoke(ticket);
        }
        catch (OperationCanceledException) when (token.IsCancellationRequested)
        {
            // Cancel has already put the ticket back to NewVersion; the partial file goes.
            if (path != null && File.Exists(path))
            {
                File.Delete(path);
            }
        }
        catch (Exception ex)
        {
            ticket.ErrorException = ex;
            ticket.Status = VersionTicket.TicketStatus.Error;
            OnTicketError?.Invoke(ticket);
        }
    }

    /// <summary>
    /// Starts the downloaded installer.
    /// </summary>
    public void Install(VersionTicket ticket)
    {
        // Only a completed download may be started.
        if (ticket.Status != VersionTicket.TicketStatus.Downloaded)
        {
            throw new InvalidOperationException("The update has not been downloaded.");
        }
        Process.Start(new ProcessStartInfo(ticket.FilePath) { UseShellExecute = true });
    }

    /// <summary>
    /// Stops a download; the ticket can be downloaded again.
    /// </summary>
    public void Cancel(VersionTicket ticket)
    {
        if (ticket.Status != VersionTicket.TicketStatus.Downloading)
        {
            return;
        }
        // Set before cancelling so the cancelled download finds the ticket already back at
        // NewVersion and only deletes its file.
        ticket.Status = VersionTicket.TicketStatus.NewVersion;
        ticket.Cancellation?.Cancel();
    }
}
