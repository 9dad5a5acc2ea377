using Pelbenor.ai.Core.Models;
using Pelbenor.ai.UI.Account;

namespace Pelbenor.ai.UI;

/// <summary>
/// Delegate interface for the ViewModel to interact with the View (UI-agnostic)
/// </summary>
public interface ITranscriptRecordPageViewModelDelegate
{
    /// <summary>
    /// Callbacks the view model uses to drive the view; sentence indexes refer to the transcript
    /// sentence list.
    /// </summary>
    void OnUpdateSentenceRichEditBoxContent(int sentenceIndex, string newText);
    void OnUpdatePrevAndNextSearchButton();
    void OnUpdateReplaceButtonState();
    void OnHighlightMatchText(MatchTextLocation highlightTextLocation);
    void OnSetSearchBoxFocus();
    void OnResetSentenceIndexHighlight(int index);
    void OnInitializeSummaryRichEditBox(string text);
    void OnUpdateSummaryRichEditBoxContent(string text);
    /// <summary>
    /// start and length are character offsets in the summary text.
    /// </summary>
    void OnHighlightSummaryMatch(int start, int length);
    void OnResetSummaryMatchHighlight();
    void OnSetSummarySearchBoxFocus();
    void OnSentenceAutoScroll(object item);
    void OpenRTIAlert();
    void OnDisconnectCloudTranslation();
    void OnShowCloudTranslationLinkView();
    void OnShowChannelSettingsView();
    /// <summary>
    /// The provider is called when the dialog shows, so the title and message reflect state at that
    /// moment.
    /// </summary>
    void OnShowMessageDialog(Func<(string title, string message)> contentProvider);
    Task OnShowVisualQuotaExhaustedDialogAsync();

    /// <summary>
    /// Toast confirming that text was copied.
    /// </summary>
    Task OnShowCopySuccessedToastNotification();
    Task OnShowCopyImageToastNotification();
    /// <summary>
    /// Toast for a saved file; the provider gives the title and the saved path.
    /// </summary>
    void OnShowFileSavedToastNotification(Func<(string title, string message)> contentProvider);
    void OnShowCleaningHistorySuccessedNonAutoDisappearToastNotification();
    /// <summary>
    /// Shows a sentence's finished translation; null means no translation came back.
    /// </summary>
    void OnTranslateSentenceCompleted(Sentence sentence, string? translatedText);
}
