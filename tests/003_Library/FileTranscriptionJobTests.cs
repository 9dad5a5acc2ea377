// Job: importing an audio file for batch transcription (FileTranscriptionBatchService, the cloud
// path) in a signed-in user's temporary folder, against the stand-in's batch transcription
// routes: the job is uploaded, polled to its result and saved as a library transcript.
using com.dormetro.windows.license.enums;
using NAudio.Wave;
using Pelbenor.ai.Core.Features.FileTranscriptionModule.Interfaces;
using Pelbenor.ai.Core.Features.FileTranscriptionModule.Models;
using Pelbenor.ai.Core.Features.FileTranscriptionModule.Services;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services;
using Pelbenorai.Tests.Common;
using Xunit;
using PelbenoraiApp = Pelbenor.ai.App;

namespace Pelbenorai.Tests.Library;

[Collection(AppServicesCollection.Name)]
public sealed class FileTranscriptionJobTests(StandInServerFixture server) : IClassFixture<StandInServerFixture>, IAsyncLifetime
{
    /// <summary>
    /// A new temporary folder per test instance, used as the signed-in user's folder.
    /// </summary>
    private readonly string _dir = Directory.CreateTempSubdirectory("filejob-").FullName;

    /// <summary>
    /// The static batch client is pointed at the server first; the user context in Personal mode on
    /// the temp folder supplies the services the tests resolve through PelbenoraiApp.GetService.
    /// </summary>
    public async Task InitializeAsync()
    {
        TranscriptionBatchApiService.SetEndpoint($"{server.BaseUrl}/core/api/transcription/batch");
        TranscriptionBatchApiService.SetToken("token");
        await PelbenoraiApp.InitializeUserContextAsync(LicenseModeEnum.Personal, _dir);
    }

    public Task DisposeAsync()
    {
        // The user context is reset before its folder is deleted.
        PelbenoraiApp.ResetUserContext();
        return UserFolder.DeleteAsync(_dir);
    }

    /// <summary>
    /// 16 kHz, 16-bit mono is 32000 bytes a second, so 16000 bytes is half a second of silence; the
    /// writer is disposed when the method returns, which finalises the header before the caller
    /// reads the file.
    /// </summary>
    private string Wav(string name)
    {
        var wav = Path.Combine(_dir, name);
        using var writer = new WaveFileWriter(wav, new WaveFormat(16000, 16, 1));
        writer.Write(new byte[16000], 0, 16000);
        return wav;
    }

    [Fact]
    public async Task ImportedAudioIsTranscribedInTheCloudAndSavedToTheLibrary()
    {
        var wav = Wav("standup.wav");
        var service = PelbenoraiApp.GetService<IFileTranscriptionBatchService>();
        // Without RunContinuationsAsynchronously, the test's continuation may run on the thread
        // that raises JobCompleted.
        var completed = new TaskCompletionSource<FileTranscriptionJob>();
        service.JobCompleted += (_, job) => completed.TrySetResult(job);

        // The Azure engine selects the cloud path through TranscriptionBatchApiService.
        var enqueued = await service.EnqueueAsync([wav], new FileTranscriptionOption { Locales = ["en-US"], Engine = SttEngineType.Azure });
        Assert.True(enqueued.Success);

        // The service polls every ten seconds; the stand-in's job is ready after one.
        var job = await completed.Task.WaitAsync(TimeSpan.FromSeconds(30));
        Assert.Equal(FileTranscriptionJobState.Completed, job.State);
        // Exactly one transcript is in the shared library, titled after the file name without its
        // extension.
        var transcript = Assert.Single(PelbenoraiApp.GetService<LibraryService>().SharedLibrary.Transcripts);
        Assert.Equal(job.TranscriptUuid, transcript.Uuid);
        Assert.Equal("standup", transcript.Title);
        // The stand-in's phrase names the uploaded (staged) copy and its size.
        Assert.EndsWith($".wav ({new FileInfo(wav).Length} bytes)", Assert.Single(transcript.DetailData.Sentences).Text);
        // The transcript's audio file in the library is a byte-for-byte copy of the imported WAV.
        Assert.Equal(await File.ReadAllBytesAsync(wav), await File.ReadAllBytesAsync(PathHelper.GetAudioFilePath(transcript.Audio)));
    }

    [Fact]
    public async Task RefusedUploadFailsTheJobAtOnceAndClearingItDropsTheStagedAudio()
    {
        // An empty token makes the server refuse the upload; InitializeAsync sets "token" again
        // before the next test.
        TranscriptionBatchApiService.SetToken(string.Empty);
        var service = PelbenoraiApp.GetService<IFileTranscriptionBatchService>();
        var failed = new TaskCompletionSource<FileTranscriptionJob>();
        service.JobChanged += (_, job) => { if (job.State == FileTranscriptionJobState.Failed) failed.TrySetResult(job); };

        var enqueued = await service.EnqueueAsync([Wav("refused.wav"), Path.Combine(_dir, "missing.wav")],
            new FileTranscriptionOption { Locales = ["en-US"], Engine = SttEngineType.Azure });

        var job = Assert.Single(enqueued.Jobs); // a missing file is skipped
        await failed.Task.WaitAsync(TimeSpan.FromSeconds(10));
        // A refused upload fails at once with "unauthorized" and is not retried (RetryCount 0);
        // its staged audio stays until ClearFinished removes the finished job and deletes the
        // file.
        Assert.Equal("unauthorized", job.ErrorMessage);
        Assert.Equal(0, job.RetryCount);
        Assert.True(File.Exists(job.AudioStagingFullPath));
        service.ClearFinished();
        Assert.Empty(service.Jobs);
        Assert.False(File.Exists(job.AudioStagingFullPath));
    }
}
