/*
 * Tests model downloads against the shared test server: catalogue sync into a ModelStore, a full
 * download through staging to Available, and resuming after a cut mid-body. It also covers the
 * app-level model service and page view model, which get the signed-in licence from the base
 * container, and an unauthorized catalogue call. For each test the constructor writes a zip and
 * its catalogue JSON into a temp folder and points the server's model routes at that folder, so
 * every test sees one model under a fresh Guid.
 */
using System.IO.Compression;
using System.Net.Http.Headers;
using com.dormetro.windows.license.enums;
using com.dormetro.windows.license.utils;
using Dormetro.LocalModels;
using Microsoft.Extensions.DependencyInjection;
using Pelbenor.ai.Core.Services.LocalAi;
using Pelbenor.ai.UI.ModelManager;
using Pelbenorai.Tests.Common;
using StandInServer;
using Xunit;

namespace Pelbenorai.Tests.LocalModelsTests;

/// <summary>
/// Tests in the same xUnit collection share the server fixture and do not run in parallel with one
/// another.
/// </summary>
[Collection(StandInServerCollection.Name)]
public class ModelDownloaderTests
{
    private readonly StandInServerFixture server;
    private readonly Guid guid = Guid.NewGuid();
    private readonly string work = Directory.CreateTempSubdirectory("models-").FullName;

    public ModelDownloaderTests(StandInServerFixture server)
    {
        this.server = server;
        // The stand-in serves one model: a zip with two files and its catalogue entry.
        var served = Directory.CreateDirectory(Path.Combine(work, "served")).FullName;
        // The zip and its JSON are both named by the Guid in hyphenated D format.
        using (var zip = ZipFile.Open(Path.Combine(served, $"{guid:D}.zip"), ZipArchiveMode.Create))
        {
            // Stored without compression and 200,000 bytes long, so the installed file must be
            // exactly that size and the 1000-byte cut lands well inside the zip.
            using (var s = zip.CreateEntry("model.bin", CompressionLevel.NoCompression).Open())
                s.Write(Enumerable.Range(0, 200_000).Select(i => (byte)(i * 7)).ToArray());
            using (var s = zip.CreateEntry("config.json").Open())
                s.Write("{}"u8);
        }
        File.WriteAllText(Path.Combine(served, $"{guid:D}.json"),
            """{"schemaVersion":1,"role":"asr","displayName":"Test","origin":"test","languages":["en"],"publishedDate":"2026-01-02"}""");
        ModelRoutes.ServeFrom(served);
    }

    /// <summary>
    /// Each access makes a new ModelStore over the same folder, so assertions read what is on disk
    /// rather than state held inside the downloader.
    /// </summary>
    private ModelStore Store => new(Path.Combine(work, "local"));

    /// <summary>
    /// A null token leaves the API client without an Authorization header. The transfer handler
    /// applies only to the file-download client.
    /// </summary>
    private ModelDownloader Downloader(string token = "t", HttpMessageHandler transfer = null)
    {
        var api = new HttpClient { BaseAddress = new Uri(server.BaseUrl + "/") };
        if (token != null) api.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
        return new ModelDownloader(Store, new AiModelApiClient(api), new HttpClient(transfer ?? new HttpClientHandler()));
    }

    [Fact]
    public async Task SyncWritesTheCatalogueEntryOfEachModel()
    {
        var infos = await Downloader().SyncInfosAsync();

        var info = Assert.Single(infos, i => i.Guid == guid);
        Assert.Equal(new DateOnly(2026, 1, 2), info.PublishedDate);
        Assert.Equal(2, info.Files.Count);
        // The catalogue entry read back from disk must match the one returned by sync.
        Assert.Equal(info.Zip, Store.TryReadInfo(guid).Zip);
    }

    [Fact]
    public async Task DownloadInstallsTheModelAndClearsStaging()
    {
        var downloader = Downloader();
        var info = (await downloader.SyncInfosAsync()).Single(i => i.Guid == guid);
        var phases = new List<ModelPhase>();

        // SyncProgress calls the callback directly, with no context posting, so every phase is
        // recorded by the time DownloadAsync returns.
        await downloader.DownloadAsync(info, new SyncProgress(p => phases.Add(p.Phase)));

        Assert.Equal(ModelPhase.Available, Store.GetModelStatus(guid).Phase);
        Assert.Equal(200_000, new FileInfo(Path.Combine(Store.GetModelDirectory(guid), "model.bin")).Length);
        Assert.False(Directory.Exists(Store.GetStagingDirectory(guid)));
        // Distinct collapses repeated reports of the same phase. The phases must first appear in
        // the order downloading, downloaded, extracting, available.
        Assert.Equal([ModelPhase.Downloading, ModelPhase.Downloaded, ModelPhase.Extracting, ModelPhase.Available], phases.Distinct());
    }

    [Fact]
    public async Task ConnectionDroppedMidBodyResumesWithRangeAndIfMatch()
    {
        var transfer = new DropFirstBodyHandler();
        var downloader = Downloader(transfer: transfer);
        var info = (await downloader.SyncInfosAsync()).Single(i => i.Guid == guid);

        await downloader.DownloadAsync(info);

        Assert.Equal(ModelPhase.Available, Store.GetModelStatus(guid).Phase);
        // The second request must resume at byte 1000 with an open-ended Range and an If-Match
        // holding the zip's quoted MD5.
        Assert.Equal([$"bytes={DropFirstBodyHandler.Kept}-", $"\"{info.Zip.Md5}\""], transfer.Requests[1]);
    }

    [Fact]
    public async Task AppModelManagerSyncsTheCatalogueFromThePortalDomainWithItsPort()
    {
        // As after sign-in: the app's base container holds the signed-in LicenseManager.
        AppBaseServices.Set(new ServiceCollection()
            .AddSingleton(new LicenseManager(ProductCodeEnum.VOCAL_ASSISTANT) { Token = "t" }).BuildServiceProvider());
        // Api.CustomApiDomain is static, so it is pointed at the test server before the service is
        // created.
        Api.CustomApiDomain = server.BaseUrl;
        try
        {
            var models = new LocalAiModelService();

            Assert.True(await models.SyncInfosAsync());
            Assert.Equal(guid, models.Store.TryReadInfo(guid)?.Guid);
        }
        finally
        {
            // Clearing the base container keeps this signed-in manager out of later tests.
            AppBaseServices.Set(null);
        }
    }

    [Fact]
    public async Task AppModelManagerKeepsTheRowOfARunningDownloadAcrossASync()
    {
        AppBaseServices.Set(new ServiceCollection()
            .AddSingleton(new LicenseManager(ProductCodeEnum.VOCAL_ASSISTANT) { Token = "t" })
            .AddSingleton(new LocalAiModelService()).BuildServiceProvider());
        Api.CustomApiDomain = server.BaseUrl;
        try
        {
            var page = new ModelManagerPageViewModel(null);
            await page.SyncCommand.ExecuteAsync(null);
            // As the row's Download marks it while the download runs.
            page.Items.Single(i => i.Guid == guid).IsDownloadActive = true;

            // The row was marked as downloading by hand. After a second sync its Cancel must still
            // be visible.
            await page.SyncCommand.ExecuteAsync(null);

            Assert.True(page.Items.Single(i => i.Guid == guid).IsCancelVisible);
        }
        finally
        {
            AppBaseServices.Set(null);
        }
    }

    [Fact]
    public async Task CatalogueWithoutSignInIsUnauthorized()
    {
        var ex = await Assert.ThrowsAsync<AiModelApiException>(() => Downloader(token: null).SyncInfosAsync());

        Assert.True(ex.IsUnauthorized);
        // The exception must carry errno 401001 as well as IsUnauthorized.
        Assert.Equal(401001, ex.Errno);
    }

    /// <summary>
    /// Calls the callback on the reporting thread, with no synchronization context involved.
    /// </summary>
    private sealed class SyncProgress(Action<DownloadProgress> report) : IProgress<DownloadProgress>
    {
        public void Report(DownloadProgress value) => report(value);
    }

    /// <summary>Cuts the first response body after <see cref="Kept"/> bytes, as a dropped connection.</summary>
    private sealed class DropFirstBodyHandler() : DelegatingHandler(new HttpClientHandler())
    {
        public const int Kept = 1000;
        public List<string[]> Requests { get; } = [];

        /// <summary>
        /// Records each request's Range and If-Match headers. Only the first response is cut; later
        /// ones pass through as they are.
        /// </summary>
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken ct)
        {
            Requests.Add([request.Headers.Range?.ToString(), request.Headers.IfMatch.ToString()]);
            var response = await base.SendAsync(request, ct);
            if (Requests.Count > 1) return response;
            var head = new byte[Kept];
            // Reads exactly Kept bytes of the real body and swaps in a stream holding only those
            // bytes.
            await (await response.Content.ReadAsStreamAsync(ct)).ReadExactlyAsync(head, ct);
            response.Content = new StreamContent(new DroppedStream(head));
            return response;
        }
    }

    private sealed class DroppedStream(byte[] head) : MemoryStream(head)
    {
        /// <summary>
        /// After the 1000 bytes have been read, a read that would return 0 (end of stream) throws
        /// instead. The client sees a broken connection rather than a short but complete body.
        /// </summary>
        public override async ValueTask<int> ReadAsync(Memory<byte> buffer, CancellationToken ct = default) =>
            await base.ReadAsync(buffer, ct) is > 0 and var n ? n : throw new IOException("connection dropped");
    }
}
