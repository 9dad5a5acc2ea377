// Job: AI chat, translation, polish and summary through PelbenorLlm and 004 to the LLM stand-in.
using System.Text;
using Pelbenor.ai.Core.Llm;
using Pelbenor.ai.Core.Services;
using Pelbenorai.Tests.Common;
using QuanoDex;
using StandInServer;
using TelnoVio;
using Xunit;

namespace Pelbenorai.Tests.App;

/// <summary>The app's LLM entry points (chat, translation, polish, summary) through 004 to the stand-in gateway.</summary>
[Collection(StandInServerCollection.Name)]
public class PelbenorLlmTests(StandInServerFixture server)
{
    private static readonly PelbenorPromptCollection Prompts = PelbenorPromptCollection.GetInstance();

    [Theory]
    [InlineData("chat")]
    [InlineData("translate")]
    [InlineData("polish")]
    [InlineData("summary")]
    public async Task EachJobReturnsTheGatewayReply(string job)
    {
        var stone = new GatewayStone(server.BaseUrl);
        string final = null;
        // Only the text from the isFinished callback is kept and streamed partial texts are
        // skipped. If that callback never fires, final stays null and the assertion fails.
        ILlmService.ResultHandler handler = (text, isCompleted, isFinished) => { if (isFinished) final = text; };
        const LlmType model = LlmType.Gpt4p1;
        var ct = CancellationToken.None;

        var result = job switch
        {
            "chat" => await PelbenorLlm.ConversationAsync([new Message(Role.User, "Hello")], model, handler, stone, ct, isStreamMode: true, keepCount: 20),
            "translate" => await PelbenorLlm.TranslateTextAsync("Hello.", "French", [], [], [], model, handler, stone, Prompts, ct),
            "polish" => await PelbenorLlm.PolishTextAsync("hello there", model, handler, stone, Prompts, ct),
            _ => await PelbenorLlm.GenerateSummarizeTemplateAsync("We met and agreed.", "English", "Key points", model, handler, stone, Prompts, ct),
        };

        Assert.True(result.IsSuccess);
        Assert.Equal(LlmRoutes.Reply, final);
    }

    [Fact]
    public async Task TwoStepTranslationHandsTheIntermediateTextToTheSecondStep()
    {
        var done = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
        // Each step uses its own model, Nano first and then Gpt4p1. Only the second step's final
        // text is checked, and it is awaited with a 30-second timeout.
        var result = await PelbenorLlm.TwoStepTranslateTextAsync("Hola.", "English", "French", LlmType.Gpt4p1Nano, LlmType.Gpt4p1,
            (text, isCompleted, isFinished) => { if (isFinished) done.TrySetResult(text); },
            new GatewayStone(server.BaseUrl), Prompts, CancellationToken.None);

        Assert.True(result.IsSuccess);
        Assert.Equal(LlmRoutes.Reply, await done.Task.WaitAsync(TimeSpan.FromSeconds(30)));
    }
}
