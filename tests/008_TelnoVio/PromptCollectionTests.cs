using TelnoVio;
using Xunit;

namespace Pelbenorai.Tests.TelnoVioTests;

public class PromptCollectionTests
{
    [Fact]
    public void PolishPromptFromJsonFillsTheTextPlaceholder()
    {
        const string json = """
        {"version": 1, "text_placeholder": "{{TEXT}}",
         "polish": [{"role": "system", "content": "Polish it."}, {"role": "user", "content": "Text: {{TEXT}}"}]}
        """;
        var collection = PelbenorPromptCollection.GetInstance(json);

        var prompt = collection.GeneratePolishPrompt("hello world");

        Assert.Equal(2, prompt.Count);
        Assert.Equal(Role.User, prompt[1].Role);
        Assert.Equal("Text: hello world", prompt[1].Content);
        Assert.True(collection.StringKeyedPrompts.ContainsKey("polish"));
    }
}
