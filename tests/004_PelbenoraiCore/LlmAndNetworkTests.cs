using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Pelbenor.ai.Core.Diagnostics;
using Pelbenor.ai.Core.Llm;
using Pelbenor.ai.Core.Llm.Gpt;
using Pelbenorai.Tests.Common;
using QuanoDex;
using StandInServer;
using TelnoVio;
using Xunit;

namespace Pelbenorai.Tests.PelbenoraiCore;

[Collection(StandInServerCollection.Name)]
public class LlmTests(StandInServerFixture server)
{
    [Theory]
    [InlineData(LlmType.Gemini25Flash, false)] // chat completions
    [InlineData(LlmType.Gpt4p1, true)]         // chat completions, SSE
    [InlineData(LlmType.Gpt5Mini, false)]      // responses
    [InlineData(LlmType.Gpt5Mini, true)]       // responses, SSE
    [InlineData(LlmType.Aoai4p1, true)]        // Azure deployment route, SSE
    public async Task ConversationReachesTheGatewayAndReturnsTheReply(LlmType model, bool stream)
    {
        var parts = new List<string>();
        string final = null;

        // Partial texts go into parts and the finished text into final. With streaming, the joined
        // parts must equal the reply, so each part is a new piece rather than the text so far.
        var result = await LlmServiceHelper.ConversationAsync([new Message(Role.User, "Hello")], "Be brief.", model,
            (text, isCompleted, isFinished) => { if (isFinished) final = text; else parts.Add(text); },
            new GatewayStone(server.BaseUrl), CancellationToken.None, stream, 10);

        Assert.Null(result.Error);
        Assert.True(result.IsSuccess);
        Assert.Equal(LlmRoutes.Reply, final);
        if (stream)
            Assert.Equal(LlmRoutes.Reply, string.Concat(parts));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public async Task ResponsesCallWithASystemPromptLeavesTheCallersListUnchanged(bool stream)
    {
        List<Message> messages = [new Message(Role.User, "Hello")];
        var service = GptService.GetInstance(LlmType.Gpt5Mini, "Be brief.", new GatewayStone(server.BaseUrl));

        var result = await service.ChatAsync(messages, (_, _, _) => { }, CancellationToken.None, stream);

        Assert.True(result.IsSuccess);
        // A single user message must remain, so the system prompt was not added to the caller's
        // list.
        Assert.Equal(Role.User, Assert.Single(messages).Role);
    }

    [Theory]
    [InlineData("{\"type\":\"response.failed\",\"response\":{\"status\":\"failed\",\"error\":{\"code\":\"server_error\",\"message\":\"Model failed.\"}}}")]
    [InlineData("{\"type\":\"error\",\"code\":\"server_error\",\"message\":\"Model failed.\"}")]
    public async Task StreamedResponsesFailureEventIsReturnedAsAnError(string failureEvent)
    {
        await using var app = WebApplication.CreateBuilder().Build();
        // Port 0 lets the system pick a free loopback port, and the address is read back from
        // app.Urls.
        app.Urls.Add("http://127.0.0.1:0");
        // Any POST path answers with one SSE data line carrying the failure event, ended by a
        // blank line.
        app.MapPost("/{**path}", (HttpContext context) =>
        {
            context.Response.ContentType = "text/event-stream";
            return context.Response.WriteAsync($"data: {failureEvent}\n\n");
        });
        await app.StartAsync();

        var result = await LlmServiceHelper.ConversationAsync([new Message(Role.User, "Hello")], "", LlmType.Gpt5Mini,
            (_, _, _) => { }, new GatewayStone(app.Urls.First()), CancellationToken.None, true, 10);

        Assert.False(result.IsSuccess);
        Assert.Equal("Model failed.", result.Error?.Message);
    }
}

public class DnsTests
{
    [Fact]
    public async Task LocalhostResolvesAndIsComparedWithExpectedAddresses()
    {
        // Localhost is expected to resolve to one of the loopback addresses, which gives Match.
        var (match, ips) = await DnsUtils.ResolveAsync("localhost", ["127.0.0.1", "::1"]);
        Assert.Equal(DnsCheckResultEnum.Match, match);
        Assert.NotEmpty(ips);
        // An expected list without any of localhost's addresses gives Mismatch.
        Assert.Equal(DnsCheckResultEnum.Mismatch, (await DnsUtils.ResolveAsync("localhost", ["192.0.2.1"])).Result);
        // An expected entry that is not an IP address gives Error, not Mismatch.
        Assert.Equal(DnsCheckResultEnum.Error, (await DnsUtils.ResolveAsync("localhost", ["not-an-ip"])).Result);
    }
}
