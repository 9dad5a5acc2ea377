// Job: a visual mode chosen on the recording page generates its visual summary. The page's
// view model makes WinUI timers that Linux can't create, so the job is driven from the step its
// SelectVisualModeCommand hands the chosen mode to (IVisualSummaryBatchService.EnqueueAsync), in a
// signed-in user's temporary folder, against the stand-in's visual summary routes.
using com.dormetro.windows.license.enums;
using Microsoft.Extensions.DependencyInjection;
using Pelbenor.ai.Core.Features.VisualSummaryModule.Interfaces;
using Pelbenor.ai.Core.Features.VisualSummaryModule.Models;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Core.VisualSummary;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI;
using Pelbenorai.Tests.Common;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xunit;
using LicenseManager = com.dormetro.windows.license.utils.LicenseManager;
using PelbenoraiApp = Pelbenor.ai.App;

namespace Pelbenorai.Tests.BackgroundTasks;

[Collection(AppServicesCollection.Name)]
public sealed class VisualModeJobTests(StandInServerFixture server) : IClassFixture<StandInServerFixture>, IAsyncLifetime
{
    private readonly string _dir = Directory.CreateTempSubdirectory("visualjob-").FullName;

    public async Task InitializeAsync()
    {
        VisualizedImageService.SetEndpoint($"{server.BaseUrl}/core/api/visual-mode/generate");
        VisualizedImageService.SetToken("token");
        // Signed out: no licence quota, so the job is charged to the free count.
        AppBaseServices.Set(new ServiceCollection().AddSingleton(new LicenseManager(ProductCodeEnum.VOCAL_ASSISTANT)).BuildServiceProvider());
        await PelbenoraiApp.InitializeUserContextAsync(LicenseModeEnum.Personal, _dir);
    }

    public Task DisposeAsync()
    {
        PelbenoraiApp.ResetUserContext();
        AppBaseServices.Set(null);
        return UserFolder.DeleteAsync(_dir);
    }

    [Fact]
    public async Task ChosenVisualModeGeneratesItsVisualSummary()
    {
        var library = PelbenoraiApp.GetService<LibraryService>();
        var transcript = new Transcript { Uuid = Guid.NewGuid().ToString(), Title = "Budget review" };
        await library.AddTranscriptToLibraryAsync(transcript);
        var service = PelbenoraiApp.GetService<IVisualSummaryBatchService>();
        var completed = new TaskCompletionSource<VisualSummaryJob>(TaskCreationOptions.RunContinuationsAsynchronously);
        service.JobCompleted += (_, job) => completed.TrySetResult(job);

        var enqueued = await service.EnqueueAsync(transcript.Uuid, transcript.Title, VisualMode.MindMap,
            "The team agreed the budget for next quarter and moved two hires to the spring.", "en-US", ImageProvider.Gemini);
        Assert.True(enqueued.Success, enqueued.ErrorMessage);

        // The service polls every ten seconds; the stand-in's job is ready after one.
        var job = await completed.Task.WaitAsync(TimeSpan.FromSeconds(30));
        Assert.Equal(VisualMode.MindMap, job.Mode);
        // The note the page shows once the job completes (OnBatchJobCompleted), a PNG with the footer added.
        var note = await library.LoadVisualNoteAsync(transcript, VisualMode.MindMap, "en-US");
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, note![..4]);
    }

    [Fact]
    public async Task RegeneratingFromATooShortSummaryKeepsTheStoredNote()
    {
        var library = PelbenoraiApp.GetService<LibraryService>();
        var transcript = new Transcript { Uuid = Guid.NewGuid().ToString(), Title = "Budget review" };
        await library.AddTranscriptToLibraryAsync(transcript);
        await library.SaveVisualNoteAsync(transcript, VisualMode.MindMap, [0x89, (byte)'P', (byte)'N', (byte)'G'], "en-US");

        // The page showing that note, its summary since cut short; regenerating is refused for it.
        var flags = BindingFlags.NonPublic | BindingFlags.Instance;
        var page = (TranscriptRecordPageViewModel)RuntimeHelpers.GetUninitializedObject(typeof(TranscriptRecordPageViewModel));
        page.Transcript = transcript;
        void Set(string field, object value) => typeof(TranscriptRecordPageViewModel).GetField(field, flags)!.SetValue(page, value);
        Set("MyLibraryService", library);
        Set("_visualBatchService", PelbenoraiApp.GetService<IVisualSummaryBatchService>());
        Set("_selectedVisualMode", VisualMode.MindMap);
        Set("_selectedSummaryTranslateLanguageInfo", new LanguageInfo { locale = "en-US" });
        Set("_summaryText", "Budget agreed.");
        await (Task)typeof(TranscriptRecordPageViewModel).GetMethod("OnRegenerateVisualizedImageAsync", flags)!.Invoke(page, null)!;

        Assert.True(library.VisualNoteExists(transcript, VisualMode.MindMap, "en-US"));
    }
}
