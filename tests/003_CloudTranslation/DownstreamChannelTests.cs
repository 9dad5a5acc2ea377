// Job: a channel picked in channel management while nothing records is taken by the next
// recording's cloud-translation config.
using System.Runtime.CompilerServices;
using com.dormetro.windows.license.enums;
using Microsoft.Extensions.DependencyInjection;
using Pelbenor.ai.Core.Features.CloudTranslation.Models;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.UI;
using Pelbenor.ai.UI.FeaturePages;
using Pelbenorai.Tests.Common;
using Xunit;
using LicenseManager = com.dormetro.windows.license.utils.LicenseManager;

namespace Pelbenorai.Tests.CloudTranslation;

[Collection(AppServicesCollection.Name)]
public sealed class DownstreamChannelTests : IDisposable
{
    public void Dispose() => AppBaseServices.Set(null);

    [Fact]
    public async Task ChannelPickedWhileIdleIsInTheNextRecordingsConfig()
    {
        // The pick as the channel-management window keeps it, with nothing recording.
        var downstream = new DownstreamManagementViewModel { SelectedChannel = new ChannelInfo { Id = "session-7", Title = "Keynote" } };
        AppBaseServices.Set(new ServiceCollection().AddSingleton(downstream)
            .AddSingleton(new LicenseManager(ProductCodeEnum.VOCAL_ASSISTANT)).BuildServiceProvider());

        // The next recording, started from a scene whose config names no channel. The recording
        // page's view model makes WinUI timers in its fields that Linux can't create, so the step
        // its start (OnNavigatedTo) runs for a picked channel is driven on the bare object.
        var config = new TranscriberConfig();
        var page = (TranscriptRecordPageViewModel)RuntimeHelpers.GetUninitializedObject(typeof(TranscriptRecordPageViewModel));
        page.Transcript = new Transcript { TranscriberConfig = config };
        await page.AuditionDownstreamChangeAsync();

        Assert.Equal("session-7", config.CloudTranslationConfig.ChannelID);
    }
}
