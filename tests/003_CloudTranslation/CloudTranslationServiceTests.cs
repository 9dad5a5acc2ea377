// Job: a cloud-translation channel created, joined, fed, edited and deleted through the app's service.
using com.dormetro.windows.suncake.enums;
using com.dormetro.windows.suncake.utils;
using Newtonsoft.Json.Linq;
using Pelbenor.ai.Core.Features.CloudTranslation.Services;
using Pelbenor.ai.Core.Models;
using Pelbenorai.Tests.Common;
using Xunit;

namespace Pelbenorai.Tests.CloudTranslation;

/// <summary>The app's cloud-translation channel service against the stand-in channel service.</summary>
[Collection(StandInServerCollection.Name)]
public class CloudTranslationServiceTests : IDisposable
{
    /// <summary>
    /// A new random token per test instance; channel listings are per token
    /// (AnotherOwnersChannelIsRefused sees an empty list under another token), so each test sees
    /// only the channels it created.
    /// </summary>
    private readonly string _token = Guid.NewGuid().ToString("N");
    private readonly CloudTranslationService _service = new();

    /// <summary>
    /// Setting the production URL to the server's base address makes the Production site resolve to
    /// the local server; the token is set last, after mode and site.
    /// </summary>
    public CloudTranslationServiceTests(StandInServerFixture server)
    {
        _service.SetLicenseMode(LicenseModeEnum.Standard);
        _service.SetApiSite(ApiSiteEnum.Production);
        API.SetProductionUrl(server.BaseUrl);
        _service.SetToken(_token);
    }

    public void Dispose() => _service.Dispose();

    /// <summary>
    /// Channel "Keynote" with capacity 25, one female voice and two languages; the true flag is
    /// what the listing reports back as IsFGSession.
    /// </summary>
    private Task<Pelbenor.ai.Core.Features.CloudTranslation.Models.ChannelInfo> Create() =>
        _service.CreateChannelAsync("Keynote", 25, [VoiceGenderEnum.Female],
            [LanguageEnum.English_United_States, LanguageEnum.Chinese_Taiwanese_Mandarin_Traditional], true, CustomizedLicenseEnum.Standard);

    [Fact]
    public async Task ChannelIsCreatedJoinedFedAndDeleted()
    {
        var channel = await Create();
        var listed = Assert.Single(await _service.GetChannelsAsync());
        Assert.Equal((channel.Id, channel.Code, true), (listed.Id, listed.Code, listed.IsFGSession));

        var viewers = new TaskCompletionSource<int>(TaskCreationOptions.RunContinuationsAsynchronously);
        // Subscribed before any socket opens so the event can't be missed; only a viewer count of
        // exactly 1 completes the wait, which happens once the viewer socket below joins.
        _service.TranslationViewerSizeReceived += (_, size) => { if (size == 1) viewers.TrySetResult(size); };
        // The socket address as CloudTranslationModule.ConnectToChannelAsync builds it.
        await _service.ConnectToTranslationServiceAsync(WebSocketClient.NormalizeWebSocketUrl(API.GetUrl($"channels/{channel.Id}/ws/?t={_token}")), _token);
        Assert.True(_service.IsConnected());

        using var viewer = new WebSocketClient(API.GetUrl($"channels/{channel.Id}/ws/?t=viewer"), "viewer");
        var relayed = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
        viewer.MessageReceived += (_, m) => { if (m.Contains("\"type\"")) relayed.TrySetResult(m); };
        await viewer.ConnectAsync();
        // Waiting for the viewer count before sending makes sure the viewer is registered and will
        // receive the relayed frame.
        await viewers.Task.WaitAsync(TimeSpan.FromSeconds(10));

        // The true flag shows up as is_finished in the relayed frame, and English_United_States as
        // its "en-US" locale; "早安" is sent as the pretranslated zh-TW text.
        await _service.SendTranslationRequestAsync("event-1", new Sentence("Good morning", 42), true,
            LanguageEnum.English_United_States, new() { ["zh-TW"] = "早安" }, ["zh-TW"]);
        var frame = JObject.Parse(await relayed.Task.WaitAsync(TimeSpan.FromSeconds(10)));
        Assert.Equal(("message", "Good morning", "en-US", "早安"),
            ((string)frame["type"], (string)frame["message"], (string)frame["locale"], (string)frame["pretranslatedText"]));
        Assert.True((bool)frame["is_finished"]);

        await viewer.DisconnectAsync();
        await _service.DisconnectAsync();
        Assert.False(_service.IsConnected());
        // Deleted only after both sockets are closed; the empty listing afterwards shows the
        // delete took effect on the server.
        await _service.DeleteChannelAsync(channel.Id);
        Assert.Empty(await _service.GetChannelsAsync());
    }

    [Fact]
    public async Task ChannelIsEditedClearedAndSummarised()
    {
        var channel = await Create();

        // The modify call replaces the language list rather than adding to it: the listing
        // afterwards holds only Afrikaans; purge and summary run on the same channel before it is
        // listed.
        await _service.ModifyChannelAsync(channel, "Panel", 10, [LanguageEnum.Afrikaans_South_Africa]);
        await _service.PurgeAsync(channel.Id);
        var (ok, message) = await _service.TriggerSummaryAsync(channel.Id);

        var listed = Assert.Single(await _service.GetChannelsAsync());
        Assert.Equal(("Panel", 10), (listed.Title, listed.Capacity));
        Assert.Equal([LanguageEnum.Afrikaans_South_Africa], listed.Languages);
        Assert.True(ok, message);
    }

    [Fact]
    public async Task AnotherOwnersChannelIsRefused()
    {
        var channel = await Create();
        // Under a different token the service acts as another owner: delete throws
        // ArgumentException, the summary reports failure, and the listing is empty.
        _service.SetToken("someone-else");

        await Assert.ThrowsAsync<ArgumentException>(() => _service.DeleteChannelAsync(channel.Id));
        Assert.False((await _service.TriggerSummaryAsync(channel.Id)).Success);
        Assert.Empty(await _service.GetChannelsAsync());
    }
}
