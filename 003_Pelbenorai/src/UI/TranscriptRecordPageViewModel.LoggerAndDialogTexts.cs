/*
 * Holds the page view model's class-wide logger and small helpers that return title and message
 * pairs for confirmation and error dialogs. It also declares a private structure for a
 * translation's input and output locale.
 */
using CommunityToolkit.Mvvm.Messaging;
using NLog;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.UI.Base;

namespace Pelbenor.ai.UI
{
    /// <summary>
    /// The View Model to the <see cref="TranscriptRecordPage"/>.
    /// </summary>
    public partial class TranscriptRecordPageViewModel : BasePageViewModel,
        IRecipient<LogoutMessage>, IRecipient<TranscriptRecordStopMessage>, IRecipient<UiLanguageChangedMessage>,
        ITranscriberDelegate
    {
        /// <summary>
        /// Static, so every instance of the view model writes through one logger named after this
        /// class.
        /// </summary>
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private (string Title, string Message) AddNewSummaryTemplateDialogInfo()
        {
            // The strings are read from MyLanguageHelper on each call rather than cached.
            return (
                MyLanguageHelper.Are_you_sure_you_want_to_specify_a_new_summary_template_,
                MyLanguageHelper.The_software_will_generate_a_more_appropriate_summary_content_ba_);
        }

        private (string Title, string Content) GetChannelNotConnectedDialogInfo()
        {
            // Only the title comes from MyLanguageHelper; the message is a fixed literal.
            return (MyLanguageHelper.Error_, "Channel is not connected.");
        }

        private (string Title, string Message) GetClearHistoryDialogInfo()
        {
            return (MyLanguageHelper.Clear_History_,
                MyLanguageHelper.Are_you_sure_you_want_to_clear_the_usage_history_for_this_channe_);
        }

        // MARK: - CustomTranslationParam

        /// <summary>
        /// The parameters for custom translation.
        /// </summary>
        private struct CustomTranslationParam
        {
            /// <summary>
            /// Kept as plain strings; nothing here checks their format.
            /// </summary>
            public string InputLocale { get; set; }

            public string OutputLocale { get; set; }
        }
    }
}
