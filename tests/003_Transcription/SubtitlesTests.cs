// Job: a recognised sentence reaching the floating subtitles window, which shows the sentence's
// locale columns. The recording page's view model needs WinUI objects (dispatcher, timers) that
// can't be made here, so it is made bare and given the transcript and translation choice it reads.
using System.Reflection;
using System.Runtime.CompilerServices;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI;
using Xunit;

namespace Pelbenorai.Tests.Transcription;

public class SubtitlesTests
{
    [Fact]
    public void RecognisedTextIsShownInTheColumnOfItsSpokenLanguage()
    {
        var flags = BindingFlags.NonPublic | BindingFlags.Instance;
        var page = (TranscriptRecordPageViewModel)RuntimeHelpers.GetUninitializedObject(typeof(TranscriptRecordPageViewModel));
        var transcript = new Transcript { SpokenLocale1 = "zh-TW", SpokenLocale2 = "en-US" };
        typeof(TranscriptRecordPageViewModel).GetField("_transcript", flags)!.SetValue(page, transcript);
        typeof(TranscriptRecordPageViewModel).GetField("_selectedTranslateLanguageInfo", flags)!.SetValue(page, LanguageInfo.BidirectionalTranslation);

        // Speech in the second spoken language, still being recognised.
        typeof(TranscriptRecordPageViewModel).GetMethod("InsertOrUpdateSentence", flags)!
            .Invoke(page, [0L, "en-US", 10_000_000L, false, "Good morning", "Guest-1", DateTime.Now, false]);

        var sentence = transcript.TranscribingSentence;
        Assert.Equal("Good morning", sentence.TextByLocale2);
        Assert.False(sentence.IsTextByLocale1Original);
    }
}
