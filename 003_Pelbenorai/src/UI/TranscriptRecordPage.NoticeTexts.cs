/*
 * Supplies localized dialog titles and messages for features blocked by usage limits or by license
 * changes, plus a headset-suggestion prompt. It also handles view-model callbacks, either by
 * broadcasting toast messages through the default weak-reference messenger or by updating a
 * sentence on the UI dispatcher. Each text is read from the language helper when its method is
 * called, not cached.
 */
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.UserControls;

namespace Pelbenor.ai.UI;

public sealed partial class TranscriptRecordPage : BasePage, ITranscriptRecordPageViewModelDelegate
{
    /// <summary>
    /// Next and previous transcript navigation share the same usage-limit wording, and the
    /// null-forgiving operators assert that each localized string is present.
    /// </summary>
    private (string title, string message) GetCanShowNextTranscriptRecordFunctionNotAvailableDialogTitleAndMessage() =>
        (
            ViewModel.MyLanguageHelper.Usage_limit_reached_!,
            ViewModel.MyLanguageHelper.This_feature_has_reached_its_usage_limit__Please_use_it_again_af_!
        );

    /// <summary>
    /// Classify/proof and file transcription share the license-change wording rather than the
    /// usage-limit wording.
    /// </summary>
    private (string title, string message) GetCanClassifyOrProofRecordFunctionNotAvailableDialogTitleAndMessage() =>
        (
            MyLanguageHelper.Feature_Not_Available_!,
            MyLanguageHelper.Your_license_has_changed__and_this_feature_is_no_longer_availabl_!
        );
    
    private (string title, string message) GetCanShowPreviousTranscriptRecordFunctionNotAvailableDialogTitleAndMessage() =>
        (
            ViewModel.MyLanguageHelper.Usage_limit_reached_!,
            ViewModel.MyLanguageHelper.This_feature_has_reached_its_usage_limit__Please_use_it_again_af_!
        );

    private (string title, string message) GetCanShowFileTranscriptionFunctionNotAvailableDialogTitleAndMessage() =>
        (
            MyLanguageHelper.Feature_Not_Available_!,
            MyLanguageHelper.Your_license_has_changed__and_this_feature_is_no_longer_availabl_!
        );
    
    /// <summary>
    /// Gets the alert title and message for the "use a headset or speakerphone" suggestion.
    /// </summary>
    private (string title, string message) GetUseHeadsetOrSpeakerphoneSuggestionDialogTitleAndMessage() =>
        (
            MyLanguageHelper.Avoid_Audio_Feedback_!,
            MyLanguageHelper.Use_a_headset_or_speakerphone_to_avoid_feedback__Recommended__IP_!
        );

    /// <summary>
    /// Gets the primary button caption for the "use a headset or speakerphone" suggestion dialog.
    /// </summary>
    private string GetUseHeadsetOrSpeakerphoneSuggestionDialogConfirmButtonCaption() =>
        MyLanguageHelper.Continue_!;

    /// <summary>
    /// The provider is invoked right here on the calling thread, so the toast content is built only
    /// when the toast is actually sent.
    /// </summary>
    public void OnShowFileSavedToastNotification(Func<(string title, string message)> contentProvider) =>
        WeakReferenceMessenger.Default.Send(new GlobalToastMessage(contentProvider()));

    /// <summary>
    /// Sends a fixed clear-history title and message pair as the same toast message type used for
    /// the file-saved notice.
    /// </summary>
    public void OnShowCleaningHistorySuccessedNonAutoDisappearToastNotification() =>
        WeakReferenceMessenger.Default.Send(new GlobalToastMessage((MyLanguageHelper.Clear_History_!, MyLanguageHelper.The_channel_history_has_been_cleared_!)));

    /// <summary>
    /// The assignment is queued onto this page's dispatcher, so a translation completing on any
    /// thread updates the sentence on the UI thread. A null translation becomes an empty string.
    /// </summary>
    public void OnTranslateSentenceCompleted(Sentence sentence, string? translatedText) =>
        DispatcherQueue.TryEnqueue(() => sentence.TranslatedText = translatedText ?? "");
}
