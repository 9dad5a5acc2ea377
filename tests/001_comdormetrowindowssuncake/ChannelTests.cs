using com.dormetro.windows.suncake.api;
using com.dormetro.windows.suncake.dto;
using com.dormetro.windows.suncake.enums;
using com.dormetro.windows.suncake.utils;
using Newtonsoft.Json.Linq;
using Pelbenorai.Tests.Common;
using Xunit;

namespace Pelbenorai.Tests.SuncakeTests;

[Collection(StandInServerCollection.Name)]
public class ChannelTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test signs in with its own random
    /// 32-hex-digit token.
    /// </summary>
    private readonly string _token = Guid.NewGuid().ToString("N");

    public ChannelTests(StandInServerFixture server)
    {
        // These setters change process-wide state on the static API type, which is why each
        // instance applies them again. Being in one xUnit collection keeps these tests from
        // running in parallel with each other on that shared state.
        API.SetLicenseMode(LicenseModeEnum.Standard);
        API.SetApiSite(ApiSiteEnum.Production);
        API.SetProductionUrl(server.BaseUrl);
        API.SetToken(_token);
    }

    private static async Task<string> CreateChannel(string title = "Keynote")
    {
        var result = await V1.Channels.CreateChannel(new channelDTO.ChannelCreateReq
        {
            title = title, capacity = 50, is_taldatec = true,
            genders = [VoiceGenderEnum.Female],
            languages = [LanguageEnum.Chinese_Taiwanese_Mandarin_Traditional, LanguageEnum.isiZulu_South_Africa],
        });
        Assert.True(result.Value.isSuccess);
        // The join code must be exactly six digits. A code such as "12345" or "1234567" fails
        // here.
        Assert.Matches("^[0-9]{6}$", (string)result.Value.data["code"]);
        return result.Value.data["id"];
    }

    private static async Task<JArray> ListChannels()
    {
        var result = await V1.Channels.GetChannels();
        Assert.True(result.Value.isSuccess);
        return (JArray)result.Value.data;
    }

    [Fact]
    public async Task CreatedChannelIsListedWithTheFieldsTheAppReads()
    {
        var id = await CreateChannel();

        var channel = Assert.Single(await ListChannels());
        Assert.Equal(id, (string)channel["id"]);
        Assert.Equal("Keynote", (string)channel["title"]);
        Assert.Equal(50, (int)channel["capacity"]);
        // The request sets is_taldatec, and the listing is expected to report that same flag as
        // is_fgs.
        Assert.True((bool)channel["is_fgs"]);
        // The language enums come back as locale tags in the order sent. For example,
        // Chinese_Taiwanese_Mandarin_Traditional becomes "zh-TW" and isiZulu_South_Africa becomes
        // "zu-ZA".
        Assert.Equal(["zh-TW", "zu-ZA"], channel["languages"].ToObject<string[]>());
        Assert.True(DateTime.TryParse(channel["refreshed_at"].ToString(), out var refreshed));
        // Both timestamps must parse, and the expiry must fall strictly after refreshed_at.
        Assert.True(DateTime.TryParse(channel["expired_at"].ToString(), out var expires) && expires > refreshed);
        Assert.False(string.IsNullOrEmpty((string)channel["code"]));
    }

    [Fact]
    public async Task UpdateChangesTheListedChannel()
    {
        var id = await CreateChannel();

        var result = await V1.Channels.UpdateChannel(id, new channelDTO.ChannelUpdateReq
        {
            title = "Panel", capacity = 8, languages = [LanguageEnum.Afrikaans_South_Africa],
        });

        Assert.True(result.Value.isSuccess);
        var channel = Assert.Single(await ListChannels());
        Assert.Equal("Panel", (string)channel["title"]);
        Assert.Equal(8, (int)channel["capacity"]);
        Assert.Equal(["af-ZA"], channel["languages"].ToObject<string[]>());
    }

    [Fact]
    public async Task DeleteRemovesTheChannel()
    {
        var id = await CreateChannel();

        var result = await V1.Channels.DeleteChannel(new channelDTO.ChannelsReq { id = id });

        Assert.True(result.Value.isSuccess);
        Assert.Empty(await ListChannels());
    }

    [Fact]
    public async Task NonSuccessStatusIsNoApiResponse()
    {
        // With an empty token, the request is refused. The client is expected to report a
        // non-success HTTP status as a failed result that is not an API response, and to put the
        // status text in its message.
        API.SetToken(string.Empty);

        var result = await V1.Channels.GetChannels();

        Assert.False(result.Value.isApiResponse);
        Assert.False(result.Value.isSuccess);
        Assert.Contains("Unauthorized", result.Value.message);
    }

    [Fact]
    public async Task WebSocketRelaysFramesBetweenTwoClientsOfAChannel()
    {
        var id = await CreateChannel();
        // The owner joins with the test's token, both in the query and as the client's token. The
        // viewer uses the literal "viewer" in both places.
        using var owner = new WebSocketClient(API.GetUrl($"channels/{id}/ws/?t={_token}"), _token);
        using var viewer = new WebSocketClient(API.GetUrl($"channels/{id}/ws/?t=viewer"), "viewer");
        // RunContinuationsAsynchronously keeps the awaiting test code from running inline inside
        // the socket client's receive handler.
        var joined = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
        var relayed = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
        // The owner's signal fires only once a frame reports one viewer, meaning the second client
        // has joined. The viewer's signal fires on the first frame that carries a "type" key.
        owner.MessageReceived += (_, m) => { if (m.Contains("\"viewer_size\":1")) joined.TrySetResult(m); };
        viewer.MessageReceived += (_, m) => { if (m.Contains("\"type\"")) relayed.TrySetResult(m); };

        // The owner connects first so that it is already listening when the viewer's arrival is
        // announced. Each wait below times out after 10 seconds instead of hanging.
        await owner.ConnectAsync();
        await viewer.ConnectAsync();
        Assert.Contains("refreshed_at", await joined.Task.WaitAsync(TimeSpan.FromSeconds(10)));
        var sent = await owner.SendAsync("{\"type\":\"message\",\"message\":\"hello\"}");

        Assert.True(sent.IsSuccess);
        Assert.Contains("hello", await relayed.Task.WaitAsync(TimeSpan.FromSeconds(10)));
        // Summary reports the relayed message count in its message text. It reads 1 after the
        // single send and 0 after Purge, which shows that Purge clears the channel's messages.
        Assert.Contains("1 messages", (await V1.Channels.Summary(new channelDTO.ChannelsReq { id = id })).Value.message);
        Assert.True((await V1.Channels.Purge(new channelDTO.ChannelsReq { id = id })).Value.isSuccess);
        Assert.Contains("0 messages", (await V1.Channels.Summary(new channelDTO.ChannelsReq { id = id })).Value.message);
        await viewer.DisconnectAsync();
        await owner.DisconnectAsync();
    }

    [Fact]
    public void EventTypeIsWrittenToTheQuery()
    {
        // ToFormData writes the event type as a lowercase string, so SSETypeEnum.History becomes
        // ("type", "history").
        var form = new channelDTO.SSEventsReq { id = "c1", type = SSETypeEnum.History }.ToFormData();

        Assert.Contains(new KeyValuePair<string, string>("type", "history"), form);
    }
}
