/*
 * Holds the observable view state for editing, searching and replacing the summary, generating a
 * visual summary, searching the transcript and sentence playback. It also adds two helpers for
 * streamed model output. The CommunityToolkit source generator turns each [ObservableProperty]
 * field into a public property, and each [NotifyPropertyChangedFor] makes a change to that
 * property also raise change notifications for the named computed properties, so bindings to those
 * properties refresh. Streamed summary-translation text is passed to the UI dispatcher queue, and
 * RemoveThinkTag strips reasoning blocks from model text.
 */
using System.Security.Claims;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using Pelbenor.ai.Core;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Core.VisualSummary;
using Pelbenor.ai.UI.Base;
using Microsoft.UI.Xaml.Controls;

namespace Pelbenor.ai.UI
{
    public partial class TranscriptRecordPageViewModel : BasePageViewModel, IRecipient<LogoutMessage>, IRecipient<TranscriptRecordStopMessage>, IRecipient<UiLanguageChangedMessage>, ITranscriberDelegate
    {
        /// <summary>
        /// A change also re-notifies the operation-active flag and the enabled state of the
        /// visualize button.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsSummaryOperationActive))]
        [NotifyPropertyChangedFor(nameof(IsVisualizeButtonEnabled))]
        private bool _isSummaryTranslating;

        /// <summary>
        /// Switching edit mode re-notifies six dependent properties: the operation flag, the
        /// visualize button, the markdown viewer, the visualize section, the search bar and the
        /// edit placeholder.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsSummaryOperationActive))]
        [NotifyPropertyChangedFor(nameof(IsVisualizeButtonEnabled))]
        [NotifyPropertyChangedFor(nameof(IsMarkdownViewerVisible))]
        [NotifyPropertyChangedFor(nameof(IsVisualizeSectionVisible))]
        [NotifyPropertyChangedFor(nameof(IsSummarySearchBarVisible))]
        [NotifyPropertyChangedFor(nameof(IsSummaryEditPlaceholderVisible))]
        private bool _isSummaryEditing;

        [ObservableProperty]
        private string _summaryEditText = string.Empty;

        [ObservableProperty]
        private bool _hasSummaryPendingChanges;

        /// <summary>
        /// The summary search bar depends on both this flag and the edit state, so both notify it.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsSummarySearchBarVisible))]
        private bool _isShowSummarySearchOption;

        [ObservableProperty]
        private string? _summarySearchText;

        [ObservableProperty]
        private string? _summaryReplaceText;

        [ObservableProperty]
        private bool _canFindPrevSummaryText;

        [ObservableProperty]
        private bool _canFindNextSummaryText;

        [ObservableProperty]
        private bool _canReplaceSummary;

        [ObservableProperty]
        private bool _canUseVisualSummary;

        [ObservableProperty]
        private bool _isVisualSummaryReadOnly;

        [ObservableProperty]
        private bool _isVisualSummaryBetaVisible;

        /// <summary>
        /// Null means that no visual mode is selected. A change also refreshes the copy and edit
        /// buttons and the generating title.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsVisualModeSelected))]
        [NotifyPropertyChangedFor(nameof(IsCopySummaryTextVisible))]
        [NotifyPropertyChangedFor(nameof(IsEditSummaryVisible))]
        [NotifyPropertyChangedFor(nameof(VisualizeGeneratingTitle))]
        private VisualMode? _selectedVisualMode;

        /// <summary>
        /// The image, the markdown viewer and the download button all depend on both this flag and
        /// the image below, so both notify them.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsSummaryOperationActive))]
        [NotifyPropertyChangedFor(nameof(IsVisualizedImageVisible))]
        [NotifyPropertyChangedFor(nameof(IsMarkdownViewerVisible))]
        [NotifyPropertyChangedFor(nameof(IsDownloadButtonVisible))]
        private bool _isVisualizing;

        /// <summary>
        /// VisualizeProgressPercent is derived from this value and is re-notified on every change.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(VisualizeProgressPercent))]
        private double _visualizeProgress;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsVisualizedImageVisible))]
        [NotifyPropertyChangedFor(nameof(IsMarkdownViewerVisible))]
        [NotifyPropertyChangedFor(nameof(IsDownloadButtonVisible))]
        private BitmapImage? _visualizedImage;

        [ObservableProperty]
        private bool _isShowSearchOption;

        [ObservableProperty]
        private string? _searchText;

        [ObservableProperty]
        private bool _canFindPrevText;

        [ObservableProperty]
        private bool _canFindNextText;

        [ObservableProperty]
        private bool _canReplace;

        [ObservableProperty]
        private string? _replaceText;

        [ObservableProperty]
        private Sentence? _selectedSentence;

        [ObservableProperty]
        private bool _isPlaying;

        /// <summary>
        /// Shows the summary translation streamed so far; the model's callbacks may arrive off the UI
        /// thread.
        /// </summary>
        private Task UpdateSummaryTranslationViewTextAsync(string text)
        {
            // The assignment runs later on the UI thread, so the completed Task does not mean that
            // the text is already shown.
            MyDispatcherQueue.TryEnqueue(() => SummaryText = text);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Drops the model's &lt;think&gt;…&lt;/think&gt; reasoning. A streamed chunk loses only whole
        /// blocks; with isPickResult the text keeps what follows the last &lt;/think&gt; and hides an
        /// unclosed &lt;think&gt; and all after it.
        /// </summary>
        private static string RemoveThinkTag(string text, bool isPickResult)
        {
            // A null input becomes empty. Singleline lets a block span lines, and the lazy match
            // removes each block separately.
            text = System.Text.RegularExpressions.Regex.Replace(text ?? "", "<think>.*?</think>", "", System.Text.RegularExpressions.RegexOptions.Singleline);
            if (!isPickResult)
                return text;
            // A closing tag can still remain here when its opening tag is missing. For example,
            // "r</think>ab<think>y" becomes "ab<think>y" at this step.
            int end = text.LastIndexOf("</think>", StringComparison.Ordinal);
            if (end >= 0)
                text = text.Substring(end + "</think>".Length);
            // That example then ends as "ab", because an unclosed block and everything after it
            // are cut off.
            int start = text.IndexOf("<think>", StringComparison.Ordinal);
            return start >= 0 ? text.Substring(0, start) : text;
        }
    }
}
