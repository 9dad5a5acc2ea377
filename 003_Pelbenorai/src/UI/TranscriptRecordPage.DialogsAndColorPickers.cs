/*
 * Handles the transcript recording page's view-model callbacks and runs its three subtitle colour
 * pickers. Search-match highlighting, RTI notices and the settings window are posted to the page's
 * dispatcher queue. The cloud translation link window and channel editor open as modal windows
 * over the page's base window. The colour pickers share one session state: opening a colour flyout
 * arms its picker against one swatch group, ColorChanged events then edit that group's custom
 * colour, and closing any colour or settings flyout disarms the picker and commits the edit. The
 * fields _colorPickerArmed, _activeColorPicker, _activeColorGroup and _colorPickerSeed carry this
 * state between the handlers.
 */
using DevWinUI;
using Dormetro.LocalASR.Core;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.FeaturePages;

namespace Pelbenor.ai.UI;

public sealed partial class TranscriptRecordPage : BasePage, ITranscriptRecordPageViewModelDelegate
{
    public void OnHighlightMatchText(MatchTextLocation highlightTextLocation)
    {
        MyDispatcherQueue.TryEnqueue(() =>
        {
            // Null or a negative index means there is no match to show.
            if (highlightTextLocation is null || highlightTextLocation.SentenceIndex < 0) return;
            var sentence = ViewModel.Transcript.DetailData.Sentences[highlightTextLocation.SentenceIndex];
            MySentencesView.ScrollIntoView(sentence);
            // The match is coloured like a summary match, over [start, start+length) of its sentence.
            var range = FindRichEditBoxForSentence(sentence)?.Document.GetRange(highlightTextLocation.StartPosition, highlightTextLocation.StartPosition + highlightTextLocation.Length);
            // No rich edit box was found for the sentence, so nothing is coloured.
            if (range == null) return;
            range.CharacterFormat.BackgroundColor = Windows.UI.Color.FromArgb(255, 0x74, 0xBA, 0x00);
            range.CharacterFormat.ForegroundColor = Microsoft.UI.Colors.White;
        });
    }

    public void OnSetSearchBoxFocus()
    {
        TranscribeSearchReplaceBar?.FocusSearchBox();
    }

    /// <summary>
    /// Restores the whole text of one sentence's rich edit box to the document's default colours,
    /// removing any match highlight.
    /// </summary>
    public void OnResetSentenceIndexHighlight(int index)
    {
        if (index < 0) return;

        // ContainerFromIndex gives null for an item without a realized container, so only shown
        // rows are reset.
        var listViewItem = MySentencesView.ContainerFromIndex(index) as ListViewItem;
        if (listViewItem != null)
        {
            var rootGrid = listViewItem.ContentTemplateRoot as Grid;
            var myRichEditBox = rootGrid?.FindName("MyRichEditBox") as RichEditBox;
            if (myRichEditBox != null)
            {
                var document = myRichEditBox.Document;
                // The defaults are read first so the reset brings back the document's own colours
                // rather than fixed ones.
                var bgColor = document.GetDefaultCharacterFormat().BackgroundColor;
                var fgColor = document.GetDefaultCharacterFormat().ForegroundColor;
                // A range from 0 to MaxUnitCount spans the whole text, whatever its length.
                var textRange = document.GetRange(0, TextConstants.MaxUnitCount);
                textRange.CharacterFormat.BackgroundColor = bgColor;
                textRange.CharacterFormat.ForegroundColor = fgColor;
            }
        }
    }

    /// <summary>
    /// The alert is offered only while the one-shot flag is set, RTI is enabled and the page is
    /// attached to a XamlRoot. If any of these fails, the flag stays set for a later call.
    /// </summary>
    public void OpenRTIAlert()
    {
        if (!ViewModel._showAlertRTI)
        {
            return;
        }

        if (!ViewModel.IsEnableRTI)
        {
            return;
        }

        if (XamlRoot == null)
        {
            return;
        }

        MyDispatcherQueue.TryEnqueue(async () =>
        {
            await ContentDialogHelper.ShowMessageDialogAsync(XamlRoot, ViewModel.MyLanguageHelper.Notice_, ViewModel.MyLanguageHelper.invite_code_rti, ViewModel.MyLanguageHelper.Yes_, ViewModel.MyLanguageHelper.No_);
            await App.OpenSettingsWindowAsync(GetBaseWindow() ?? App.MainWindow);
        });
        // The flag is cleared at once, before the queued dialog runs, so a second call made
        // meanwhile enqueues nothing.
        ViewModel._showAlertRTI = false;
    }

    public void OnShowCloudTranslationLinkView()
    {
        if (ViewModel.cloudTranslation == null || ViewModel.cloudTranslation.CurrentChannel == null)
        {
            return;
        }

        // Any earlier link window is closed and dropped first, so at most one is held in the
        // field.
        if (_cloudTranslationLinkWindow != null)
        {
            _cloudTranslationLinkWindow.Close();
            _cloudTranslationLinkWindow = null;
        }

        _cloudTranslationLinkWindow = new FeaturePages.CloudTranslationLinkWindow(
            GetBaseWindow(),
            ViewModel.cloudTranslation);

        // The Closed handler is attached before ShowModal so a close at any point is observed.
        _cloudTranslationLinkWindow.Closed += CloudTranslationLinkWindow_Closed;
        
        _cloudTranslationLinkWindow.ShowModal(
            UI.Base.BaseModalWindow.ModalType.ParentCenter, null);
    }

    /// <summary>
    /// Opens the channel editor on the current channel and, once it is confirmed, sends the edited
    /// title, capacity and languages to the cloud service.
    /// </summary>
    public async void OnShowChannelSettingsView()
    {
        if (ViewModel.cloudTranslation == null || ViewModel.cloudTranslation.CurrentChannel == null)
        {
            return;
        }

        var baseWindow = GetBaseWindow();

        var window = new CloudTranslationChannelEditorModalWindow(baseWindow, ViewModel.cloudTranslation.CurrentChannel);
        await window.ShowModalAsync(UI.Base.BaseModalWindow.ModalType.ParentCenter);

        // A cancelled editor or a null result leaves the channel untouched.
        if (window.IsConfirmed && window.ResultChannel != null)
        {
            try
            {
                // The button stays disabled while the change is sent; finally turns it back on
                // after success or failure.
                CloudTranslationButton.IsEnabled = false;
                await ViewModel.cloudTranslation.ModifyChannelAsync(
                    ViewModel.cloudTranslation.CurrentChannel,
                    window.ResultChannel.Title,
                    window.ResultChannel.Capacity,
                    window.ResultChannel.Languages
                );

                // Manually and robustly refresh the current channel object to trigger bindings immediately
                ViewModel.cloudTranslation.CurrentChannel.Title = window.ResultChannel.Title;
                ViewModel.cloudTranslation.CurrentChannel.Capacity = window.ResultChannel.Capacity;
                // The viewer count is also copied from the editor's result, though it is not sent
                // in ModifyChannelAsync.
                ViewModel.cloudTranslation.CurrentChannel.ViewrCount = window.ResultChannel.ViewrCount;
            }
            catch (Exception ex)
            {
                // A failed change is reported with the exception's own message under the Error
                // title.
                OnShowMessageDialog(() => (ViewModel.MyLanguageHelper.Error_, ex.Message));
            }
            finally
            {
                CloudTranslationButton.IsEnabled = true;
            }
        }
    }

    /// <summary>
    /// The title and message are produced by the provider only when the dialog is about to show.
    /// </summary>
    public async void OnShowMessageDialog(Func<(string title, string message)> contentProvider)
    {
        var (title, content) = contentProvider();
        await ContentDialogHelper.ShowMessageDialogAsync(XamlRoot, title, content, ViewModel.MyLanguageHelper.OK_, ViewModel.MyLanguageHelper.Cancel_);
    }

    /// <summary>
    /// Forces alpha to 255 and keeps RGB, e.g. (128, 10, 20, 30) becomes (255, 10, 20, 30).
    /// </summary>
    private static Windows.UI.Color ToOpaque(Windows.UI.Color c) =>
        Windows.UI.Color.FromArgb(255, c.R, c.G, c.B);

    /// <summary>
    /// The picker is disarmed first, so setting picker.Color below cannot be taken as a user edit.
    /// The previous group's custom colour is committed and editing ended before the new group
    /// begins, so Begin and End calls stay paired.
    /// </summary>
    private void BeginColorSession(Microsoft.UI.Xaml.Controls.ColorPicker picker, Core.Models.ColorSwatchGroup group, Windows.UI.Color currentColor)
    {
        _colorPickerArmed = false;
        Core.Helpers.ColorPickerInteractionHelper.AttachSpectrumInteraction(picker, OnColorPickerSpectrumInteraction);
        _activeColorPicker = picker;

        _activeColorGroup?.CommitCurrentCustom();
        SharedSubtitlesPageViewModel.EndColorPickerEditing();

        _activeColorGroup = group;
        group.BeginCustomSession();
        // The seed is kept so ShouldIgnoreInitialColorChanged can recognise the picker echoing
        // this starting colour.
        _colorPickerSeed = ToOpaque(currentColor);
        picker.Color = _colorPickerSeed;

        SharedSubtitlesPageViewModel.BeginColorPickerEditing();
        // Arming comes last, after every programmatic change to the picker is done.
        _colorPickerArmed = true;
    }

    /// <summary>
    /// Until the group is editing a custom colour, a new colour within 2 of the seed on each of R,
    /// G and B counts as the picker's echo. E.g. seed (10, 20, 30): (12, 19, 30) is ignored, (13,
    /// 20, 30) is not. Alpha is not compared.
    /// </summary>
    private bool ShouldIgnoreInitialColorChanged(Core.Models.ColorSwatchGroup group, Windows.UI.Color newColor)
    {
        if (group.IsEditingCustom)
        {
            return false;
        }

        const int tol = 2;
        return Math.Abs(newColor.R - _colorPickerSeed.R) <= tol
            && Math.Abs(newColor.G - _colorPickerSeed.G) <= tol
            && Math.Abs(newColor.B - _colorPickerSeed.B) <= tol;
    }

    /// <summary>
    /// A touch on the spectrum starts a custom colour from the picker's current colour even if it
    /// has not moved past the tolerance. It acts only for the armed, active picker whose group is
    /// not already editing.
    /// </summary>
    private void OnColorPickerSpectrumInteraction(Microsoft.UI.Xaml.Controls.ColorPicker picker)
    {
        if (!_colorPickerArmed || !ReferenceEquals(picker, _activeColorPicker) ||
            _activeColorGroup == null || _activeColorGroup.IsEditingCustom)
        {
            return;
        }

        _activeColorGroup.StartCustomFromInteraction(ToOpaque(picker.Color));
    }

    private static void ShowColorFlyout(Microsoft.UI.Xaml.FrameworkElement colorRow) =>
        FlyoutBase.ShowAttachedFlyout(colorRow);

    private void TrOriginalColorAddButton_Click(object sender, Microsoft.UI.Xaml.RoutedEventArgs e) =>
        ShowColorFlyout(TrOriginalCustomColorRow);

    private void TrTranslationColorAddButton_Click(object sender, Microsoft.UI.Xaml.RoutedEventArgs e) =>
        ShowColorFlyout(TrTranslationCustomColorRow);

    private void TrBackgroundColorAddButton_Click(object sender, Microsoft.UI.Xaml.RoutedEventArgs e) =>
        ShowColorFlyout(TrBackgroundCustomColorRow);

    /// <summary>
    /// Each Opened handler starts a session on its own picker and group, seeded from the brush now
    /// in use.
    /// </summary>
    private void TrOriginalColorFlyout_Opened(object sender, object e) =>
        BeginColorSession(TrOriginalColorPicker, SharedSubtitlesPageViewModel.OriginalColorGroup,
            SharedSubtitlesPageViewModel.OriginalTextBrush.Color);

    private void TrTranslationColorFlyout_Opened(object sender, object e) =>
        BeginColorSession(TrTranslationColorPicker, SharedSubtitlesPageViewModel.TranslationColorGroup,
            SharedSubtitlesPageViewModel.TranslationTextBrush.Color);

    private void TrBackgroundColorFlyout_Opened(object sender, object e) =>
        BeginColorSession(TrBackgroundColorPicker, SharedSubtitlesPageViewModel.BackgroundColorGroup,
            SharedSubtitlesPageViewModel.BackgroundColorBrush.Color);

    /// <summary>
    /// Disarms before committing so no late ColorChanged edits the group after the session ends.
    /// </summary>
    private void ColorFlyout_Closed(object sender, object e)
    {
        _colorPickerArmed = false;
        _activeColorPicker = null;
        _activeColorGroup?.CommitCurrentCustom();
        _activeColorGroup = null;
        SharedSubtitlesPageViewModel.EndColorPickerEditing();
    }

    /// <summary>
    /// Closing the settings flyout ends any open colour session in the same way.
    /// </summary>
    private void SettingsFlyout_Closed(object sender, object e) =>
        ColorFlyout_Closed(sender, e);

    private void TrOriginalColorPicker_ColorChanged(Microsoft.UI.Xaml.Controls.ColorPicker sender,
        Microsoft.UI.Xaml.Controls.ColorChangedEventArgs args)
    {
        if (!_colorPickerArmed)
        {
            return;
        }

        // Only armed changes that are not the seed's echo reach the group, stored fully opaque.
        // The translation and background handlers below do the same for their groups.
        if (ShouldIgnoreInitialColorChanged(SharedSubtitlesPageViewModel.OriginalColorGroup, args.NewColor))
        {
            return;
        }

        SharedSubtitlesPageViewModel.OriginalColorGroup.EditCurrentCustom(ToOpaque(args.NewColor));
    }

    private void TrTranslationColorPicker_ColorChanged(Microsoft.UI.Xaml.Controls.ColorPicker sender,
        Microsoft.UI.Xaml.Controls.ColorChangedEventArgs args)
    {
        if (!_colorPickerArmed)
        {
            return;
        }

        if (ShouldIgnoreInitialColorChanged(SharedSubtitlesPageViewModel.TranslationColorGroup, args.NewColor))
        {
            return;
        }

        SharedSubtitlesPageViewModel.TranslationColorGroup.EditCurrentCustom(ToOpaque(args.NewColor));
    }

    private void TrBackgroundColorPicker_ColorChanged(Microsoft.UI.Xaml.Controls.ColorPicker sender,
        Microsoft.UI.Xaml.Controls.ColorChangedEventArgs args)
    {
        if (!_colorPickerArmed)
        {
            return;
        }

        if (ShouldIgnoreInitialColorChanged(SharedSubtitlesPageViewModel.BackgroundColorGroup, args.NewColor))
        {
            return;
        }

        SharedSubtitlesPageViewModel.BackgroundColorGroup.EditCurrentCustom(ToOpaque(args.NewColor));
    }
}
