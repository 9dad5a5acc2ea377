// Job: the update check against the stand-in's update file, through the updater the
// app's AutoUpdateHelper drives (AutoUpdateHelper itself needs Package.Current, Windows only).
using Pelbenorai.Tests.Common;
using WinAppTools.AutoUpdate;
using Xunit;

namespace Pelbenorai.Tests.App;

[Collection(StandInServerCollection.Name)]
public class UpdateCheckTests(StandInServerFixture server)
{
    [Fact]
    public async Task NewerVersionIsReportedAndDownloadedAndTheSameVersionIsNot()
    {
        var work = Directory.CreateTempSubdirectory("update").FullName;
        // The feed URL comes from the server fixture; downloads go into the work folder, where the
        // installer is read below.
        var updater = AutoUpdater.GetSingletonInstance($"{server.BaseUrl}/update/win.json", work);

        // A current version of 1.0.0 gives NoNewVersion, and 0.9.0 gives NewVersion, so the feed
        // offers 1.0.0.
        Assert.Equal(VersionTicket.TicketStatus.NoNewVersion, (await updater.CheckAsync(new Version(1, 0, 0))).Status);

        var ticket = await updater.CheckAsync(new Version(0, 9, 0));
        Assert.Equal(VersionTicket.TicketStatus.NewVersion, ticket.Status);
        var downloaded = new TaskCompletionSource<VersionTicket>();
        // The handler is attached before Download starts, so a download that finishes at once
        // still completes the task.
        updater.OnTicketCompleted += downloaded.SetResult;
        updater.Download(ticket);
        // A download that never finishes fails the test after ten seconds instead of hanging it.
        await downloaded.Task.WaitAsync(TimeSpan.FromSeconds(10));
        Assert.Equal("Stand-in installer 1.0.0", File.ReadAllText(Path.Combine(work, "Setup.exe")));
    }
}
