/*
 * Hosts AppServiceRoutes on a loopback port chosen at start and points the static
 * VisualizedImageService and TranscriptionBatchApiService clients at it, then drives their
 * submit-then-poll cycle. xUnit builds a new class instance per test, so InitializeAsync starts a
 * fresh app and resets the clients' endpoints and tokens before each test. A JobDelay of one
 * second makes the first poll see Pending and a poll after a 1200 ms wait see Completed. The other
 * tests cover a server refusal, an unknown job id, a stopped server and an empty token.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;
using Pelbenor.ai.Core.Features.FileTranscriptionModule.Services;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Core.VisualSummary;
using StandInServer;
using Xunit;

namespace Pelbenorai.Tests.BackgroundTasks;

/// <summary>
/// The clients the background tasks submit and poll through (visual summary, batch transcription),
/// against the app-service stand-in routes on a loopback port of their own.
/// </summary>
public sealed class CloudJobTests : IAsyncLifetime
{
    private WebApplication _app = null!;
    private string _baseUrl = null!;

    public async Task InitializeAsync()
    {
        _app = WebApplication.CreateBuilder().Build();
        // Port 0 lets the OS pick a free port, so the real address can only be read back after
        // StartAsync.
        _app.Urls.Add("http://127.0.0.1:0");
        _app.UseWebSockets();
        AppServiceRoutes.Map(_app);
        // JobDelay is a static on AppServiceRoutes; one second is shorter than the 1200 ms waits
        // in the tests below, so the second poll lands after the job is ready.
        AppServiceRoutes.JobDelay = TimeSpan.FromSeconds(1);
        await _app.StartAsync();
        // Addresses holds the bound port only once the server has started; the trailing slash is
        // trimmed so the "/core/api/..." paths below don't get a double slash.
        _baseUrl = _app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()!.Addresses.First().TrimEnd('/');
        VisualizedImageService.SetEndpoint($"{_baseUrl}/core/api/visual-mode/generate");
        VisualizedImageService.SetToken("token");
        TranscriptionBatchApiService.SetEndpoint($"{_baseUrl}/core/api/transcription/batch");
        TranscriptionBatchApiService.SetToken("token");
    }

    public async Task DisposeAsync() => await _app.DisposeAsync();

    [Fact]
    public async Task VisualSummaryJobGoesFromPendingToCompletedImage()
    {
        var submit = await VisualizedImageService.GenerateBatchAsync(VisualMode.MindMap, "Budget review", ImageProvider.Gemini, "en-US");
        Assert.True(submit.IsSuccess);
        Assert.Equal(BatchSubmitError.None, submit.SubmitError);

        var first = await VisualizedImageService.GetResultAsync(submit.JobId!);
        Assert.Equal(VisualizedImageService.BatchResultStatus.Pending, first.Status);

        // 1200 ms is just past the one-second JobDelay, so this poll reaches the job after it is
        // ready.
        await Task.Delay(1200);
        var done = await VisualizedImageService.GetResultAsync(submit.JobId!);
        Assert.Equal(VisualizedImageService.BatchResultStatus.Completed, done.Status);
        // The first four bytes are checked against the start of the PNG signature, so the test
        // only needs the reply to be a PNG, not any particular image.
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, done.ImageBytes![..4]);
    }

    [Fact]
    public async Task VisualSummarySubmitErrorsAreFatalOnlyWhenTheServerRefuses()
    {
        // A whitespace-only prompt is refused by the server: the result carries ApiError, and the
        // submit error is Fatal rather than Transient.
        var refused = await VisualizedImageService.GenerateBatchAsync(VisualMode.KeyCard, " ", ImageProvider.OpenAI);
        Assert.Equal(VisualSummaryErrorKind.ApiError, refused.ErrorKind);
        Assert.Equal(BatchSubmitError.Fatal, refused.SubmitError);

        var unknownJob = await VisualizedImageService.GetResultAsync("no-such-job");
        Assert.Equal(VisualizedImageService.BatchResultStatus.Failed, unknownJob.Status);

        // With the app stopped, the next submit can't connect at all, and the client classes that
        // as Transient; DisposeAsync later runs on the stopped app.
        await _app.StopAsync();
        var offline = await VisualizedImageService.GenerateBatchAsync(VisualMode.KeyCard, "Notes", ImageProvider.OpenAI);
        Assert.Equal(BatchSubmitError.Transient, offline.SubmitError);
    }

    [Fact]
    public async Task BatchTranscriptionUploadIsPolledToItsTranscript()
    {
        var wav = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid():N}.wav");
        // The buffer is all zeros, so no real WAV header is written; the upload only needs a file
        // of some size at this path.
        await File.WriteAllBytesAsync(wav, new byte[44 + 3200]);
        try
        {
            var upload = await TranscriptionBatchApiService.UploadAsync(wav, new TranscriptionUploadOptions { Locale = "ja-JP" });
            Assert.True(upload.IsSuccess);

            var pending = await TranscriptionBatchApiService.GetResultAsync(upload.JobId!);
            Assert.Equal(TranscriptionResultStatus.Pending, pending.Status);

            await Task.Delay(1200);
            var done = await TranscriptionBatchApiService.GetResultAsync(upload.JobId!);
            Assert.Equal(TranscriptionResultStatus.Completed, done.Status);
            // The result JSON has the recognizedPhrases key and carries back the locale given in
            // the upload options.
            Assert.Contains("\"recognizedPhrases\"", done.ResultJson);
            Assert.Contains("ja-JP", done.ResultJson);
        }
        finally
        {
            File.Delete(wav);
        }
    }

    [Fact]
    public async Task BatchTranscriptionRefusalIsRejectedAndAnUnknownJobFails()
    {
        // An empty token makes the upload refused; the finally block restores "token" on this
        // static client.
        TranscriptionBatchApiService.SetToken(string.Empty);
        var wav = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid():N}.wav");
        await File.WriteAllBytesAsync(wav, new byte[64]);
        try
        {
            var refused = await TranscriptionBatchApiService.UploadAsync(wav, new TranscriptionUploadOptions());
            Assert.False(refused.IsSuccess);
            Assert.Equal(TranscriptionErrorKind.Rejected, refused.ErrorKind);
        }
        finally
        {
            File.Delete(wav);
            TranscriptionBatchApiService.SetToken("token");
        }

        // Runs after the token is restored, so the Failed status comes from the unknown job id and
        // not from a missing token.
        var unknown = await TranscriptionBatchApiService.GetResultAsync("no-such-job");
        Assert.Equal(TranscriptionResultStatus.Failed, unknown.Status);
    }
}
