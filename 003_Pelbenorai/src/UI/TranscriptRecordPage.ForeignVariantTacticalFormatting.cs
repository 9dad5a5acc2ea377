/*
 * Part of the transcript record page that drives the tactical formatting picker, the content tab
 * bar, the copy shortcuts and toasts, speaker changes and several message dialogs. The formatting
 * list is loaded once into _availableTacticalFormattings, and the radio-button index maps onto it
 * with an offset of one, because slot 0 is the "no formatting" choice. Picking an entry asks the
 * view model whether to proceed, checks quota ownership, and then re-runs the transcribe workflow
 * with the chosen formatting. While the view model reports a thumbnail update, the picker is
 * hidden and a preview grid is shown instead, so most handlers branch on that flag first. UI
 * refreshes are queued on the page's dispatcher.
 */
using com.dormetro.windows.license.utils;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Text;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media.Imaging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.Dialogs;

namespace Pelbenor.ai.UI
{
    public sealed partial class TranscriptRecordPage : BasePage, ITranscriptRecordPageViewModelDelegate
    {
        /// <summary>
        /// Merged formatting list: recent entries first, then the locale templates, then few-shot
        /// entries not already among the templates. Radio index i maps to element i - 1.
        /// </summary>
        private List<AITacticalFormattingResult> _availableTacticalFormattings = new();
        /// <summary>
        /// When set, tab selection changes are ignored, just as they are when the view model's own
        /// syncing flag is set.
        /// </summary>
        private bool _isLanguageBarSyncing;

        public TranscriptRecordPage MyTranscriptRecordPage => this;

        /// <summary>
        /// Warns about audio feedback when privacy mode is switched on. It only informs the user
        /// and does not undo or block the toggle.
        /// </summary>
        private async void PrivacyToggleButton_Checked(object sender, RoutedEventArgs e)
        {
            var dialog = new MessageDialog
            {
                RequestedTheme = ActualTheme,
                XamlRoot = this.XamlRoot
            };

            // The first lambda supplies the title and body pair, and the second supplies the
            // button caption. Lambdas are passed so the text is read from the language helper when
            // the dialog builds its content.
            dialog.SetMessage(() => (
                MyLanguageHelper.Avoid_Audio_Feedback_,
                MyLanguageHelper.Use_a_headset_or_speakerphone_to_avoid_feedback__Recommended__IP_
            ), () => MyLanguageHelper.Continue_);
            // Dialog failures, such as another dialog already being open, are swallowed so the
            // toggle handler never throws.
            try
            {
                await dialog.ShowAsync();
            }
            catch { /* ignored */ }

            await Task.CompletedTask;
        }

        #region Tactical Formattings

        private void OnTacticalFormattingComboBoxLoaded(object sender, RoutedEventArgs e)
        {
            UpdateTacticalFormattingComboBoxUI();
        }

        /// <summary>
        /// Builds the formatting list the picker binds to, then refreshes the picker. Without
        /// visual summary support in the license, the picker is collapsed and no list is fetched,
        /// so later refreshes find it non-visible and leave it hidden.
        /// </summary>
        private async void InitTacticalFormattingsAsync()
        {
            if (!ViewModel.LicenseManager.Feature.VisualSummary.IsSupported)
            {
                TacticalFormattingsComboBox.Visibility = Visibility.Collapsed;
                return;
            }

            var locale = ViewModel.GetAppLanguageCode();

            // A missing quota yields a limit of 0, and negative limits are clamped to 0. In both
            // cases no recent entries are fetched. For example, a limit of 5 asks for up to 5
            // recent formattings.
            int licenseLimit = ViewModel.LicenseManager.VisualSummaryQuotaInfo?.Limit ?? 0;
            int limitNum = Math.Max(0, licenseLimit);
            int num = limitNum;

            // A null result becomes an empty list, so Count checks elsewhere never meet null.
            _availableTacticalFormattings = await ViewModel.FetchTacticalFormattingListAsync(locale) ?? new();

            if (num > 0)
            {
                var recent = await ViewModel.FetchRecentTacticalFormattingListAsync(num);

                // Few-shot ids whose text matches a template id are dropped, so the same template
                // is not listed twice. Recent entries are not deduplicated against templates.
                var fewshotList = ViewModel.CollectFewshotIds(_availableTacticalFormattings);
                var existingIdsFromTemplates = _availableTacticalFormattings.Select(t => t.Id.ToString()).ToHashSet();
                var listFromRecent = ViewModel.TacticalFormattingInfoConverter(recent);
                var listFromFewshot = ViewModel.TacticalFormattingInfoConverter(fewshotList.Where(i => existingIdsFromTemplates.Contains(i) == false));

                // Recent entries go to the front, which shifts every template's radio index up by
                // their count.
                _availableTacticalFormattings.InsertRange(0, listFromRecent);
                _availableTacticalFormattings.AddRange(listFromFewshot);
            }

            UpdateTacticalFormattingComboBoxUI();
        }

        /// <summary>
        /// Fetches the transcript again, without speaker data when a speaker change is in progress,
        /// and hands it to the view model's completion step together with the formatting id, or an
        /// empty string when visualSummary is null.
        /// </summary>
        private async Task ApplyShowVisTacticalFormattingAsync(AITacticalFormattingResult? visualSummary, string locale)
        {
            var result = ViewModel.IsChangingSpeaker
                ? await ViewModel.GetTranscriptByNoSpeakerAsync(locale)
                : await ViewModel.GetApiTranscribeResultAsync(locale);

            // Failure handling has three outcomes. An invalid token returns without a toast, a
            // no-service failure shows its dedicated toast, and anything else shows the generic
            // upload error toast. The workflow is not completed in any failure case.
            if (!result.Succeed)
            {
                if (ErrorHandler.IsTokenInvalid(result.InputResult.BuildCode, result.InputResult.CustomCode))
                {
                    return;
                }

                if (result.InputResult.ErrorMessageType == GConsts.ContactingLanneNoServiceFailureType)
                {
                    await ShowInstantContactingLanneNoServiceErrorToastAsync();
                    return;
                }

                await ShowInstantUploadTranscriptErrorToastAsync();
                return;
            }


            await ViewModel.CompleteTranscribeWorkflow(visualSummary?.Id ?? "", result);
        }

        /// <summary>
        /// Builds a placeholder card from the view model's current formatting state. When the view
        /// model has no traits, traits are built from the mode's name.
        /// </summary>
        private TacticalFormattingCardData? CreateCurrentTacticalFormattingCardData()
        {
            var mode = ViewModel.CurrentTacticalFormatting;
            var traits = ViewModel.CurrentTacticalFormattingTraits
                         ?? new TacticalFormattingTraits(TacticalFormattingTypeExtensions.GetModeName(mode));
            return new TacticalFormattingCardData
            {
                IsPlaceholder = true,
                TacticalFormattingMode = mode.ToString(),
                Name = ViewModel.CurrentTacticalFormattingName,
                Description = ViewModel.CurrentTacticalFormattingDescription,
                Traits = traits,
                ThumbnailUrl = ViewModel.CurrentTacticalFormattingThumbnailUrl,
                LocalThumbnailImage = ViewModel.CurrentTacticalFormattingThumbnailImage
            };
        }

        /// <summary>
        /// Loads the thumbnail for an Image whose binding source is a formatting card. The cache is
        /// tried first; on a miss the image is fetched and stored back in the cache. Failed fetches
        /// leave the image unchanged.
        /// </summary>
        private async void OnTacticalFormattingThumbnailLoaded(object? sender, EventArgs e)
        {
            // While a thumbnail update is running, the view model's current formatting id is used
            // instead of the card's own id, and the result is also written to the view model's
            // current thumbnail.
            if (ViewModel.IsTacticalFormattingThumbnailUpdating)
            {

                if (sender is Image image && image.BindingSource is TacticalFormattingCardData card)
                {
                    var tacticalFormattingId = ViewModel.CurrentTacticalFormattingId;
                    var thumbnail = ViewModel.GetCachedTacticalFormattingThumbnail(tacticalFormattingId,
                        card.LocalThumbnailImage);

                    if (thumbnail != null)
                    {

                        card.LocalThumbnailImage = thumbnail;
                        ViewModel.CurrentTacticalFormattingThumbnailImage = thumbnail;
                        image.Source = thumbnail;
                    }
                    else
                    {
                        var fetched = await ViewModel.FetchTacticalFormattingThumbnailAsync(tacticalFormattingId);
                        if (fetched != null)
                        {

                            ViewModel.SetCachedTacticalFormattingThumbnail(tacticalFormattingId, fetched);
                            card.LocalThumbnailImage = fetched;
                            ViewModel.CurrentTacticalFormattingThumbnailImage = fetched;
                            image.Source = fetched;
                        }
                    }
                }

                return;
            }

            // Normal path: only an Image bound to a card is handled. A numeric card id goes
            // through the cache and fetch path, and any other id falls back to the card's own URL
            // or image.
            if (sender is not Image img || img.BindingSource is not TacticalFormattingCardData card2) return;

            if (int.TryParse(card2.TacticalFormattingId, out var id))
            {

                var thumbnail = ViewModel.GetCachedTacticalFormattingThumbnail(id, card2.LocalThumbnailImage);

                if (thumbnail != null)
                {

                    card2.LocalThumbnailImage = thumbnail;
                    img.Source = thumbnail;
                }
                else
                {

                    var fetched = await ViewModel.FetchTacticalFormattingThumbnailAsync(id);
                    if (fetched != null)
                    {

                        ViewModel.SetCachedTacticalFormattingThumbnail(id, fetched);
                        card2.LocalThumbnailImage = fetched;
                        img.Source = fetched;
                    }
                }
            }
            else
            {

                // A non-numeric id with no local image but a valid absolute URL loads a
                // BitmapImage from that URL. A construction failure clears the image instead of
                // leaving a stale one.
                if (card2.LocalThumbnailImage == null && !string.IsNullOrWhiteSpace(card2.ThumbnailUrl) &&
                    System.Uri.TryCreate(card2.ThumbnailUrl, UriKind.Absolute, out var uri))
                {

                    try
                    {

                        var bmp = new BitmapImage(uri);
                        card2.LocalThumbnailImage = bmp;
                        img.Source = bmp;
                    }
                    catch
                    {

                        img.Source = null;
                    }
                }
                else if (card2.LocalThumbnailImage != null)
                {

                    img.Source = card2.LocalThumbnailImage;
                }
                else
                {

                    img.Source = null;
                }
            }
        }

        /// <summary>
        /// Applies the formatting the user picked. It ignores the event when an update is running,
        /// when nothing is selected, when the index equals the view model's current one (which
        /// stops re-entry after selection is restored), or when the category is neither visual
        /// summary nor internal.
        /// </summary>
        private async void OnTacticalFormattingSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is not RadioButtons radioButtons) return;
            if (ViewModel.IsTacticalFormattingThumbnailUpdating) return;

            var selectedIndex = radioButtons.SelectedIndex;
            if (selectedIndex < 0) return;

            if (selectedIndex == ViewModel.CurrentTacticalFormattingSelectedIndex) return;

            if (ViewModel.TactialFormattingCategory is not (GConsts.VisualSummaryCategory or GConsts.InternalCategory))
                return;

            // Resolves the list entry at index to the formatting that is actually applied.
            // Reference-type entries are replaced by their referenced visual summary. It returns
            // false when that lookup yields null.
            bool getRootTF(int index, out AITacticalFormattingResult? tactialFormattingResult)
            {
                tactialFormattingResult = _availableTacticalFormattings[index].Type ==
                                          GConsts.VisualSummaryReferenceType
                    ? _availableTacticalFormattings[index].GetReferenceVisualSummary()
                    : _availableTacticalFormattings[index];

                return tactialFormattingResult != null;
            }

            // Index 0 is the "no formatting" slot. When the view model reports skip, the previous
            // selection is restored and the transcript is not rebuilt.
            if (radioButtons.SelectedIndex == 0)
            {

                var skip = await ViewModel.ApplyShowTacticalFormattingContentAsync(null, TacticalFormattingType.None, null);

                if (skip)
                {

                    UpdateCurrentTacticalFormattingSelection();
                    return;
                }

                var locale = ViewModel.GetAppLanguageCode();

                ViewModel.CurrentSpeakerState = false;


                await ApplyShowVisTacticalFormattingAsync(null, locale);
            }
            else if (getRootTF(radioButtons.SelectedIndex - 1, out var currentTacticalFormatting) &&
                     (
                         currentTacticalFormatting.VisualType == nameof(TacticalFormattingType.Type) &&
                         currentTacticalFormatting.IsHandleAnswering ||
                         ViewModel.IsChatPage
                     )
                   )
            {

                var skip = await ViewModel.OnCurrentTacticalFormattingChangedAsync(currentTacticalFormatting);

                if (skip)
                {

                    UpdateCurrentTacticalFormattingSelection();
                    return;
                }

                ViewModel.CurrentSpeakerState = false;

                // Quota ownership decides the outcome. With an owner, the transcript is rebuilt
                // with this formatting. Without one, a Type-kind entry gets the usage-limit dialog
                // and any other kind gets the feature-unavailable dialog. In both of those cases
                // the selection is reverted first so the picker does not show the refused choice.
                var owner = await ViewModel.CanShowVisualSummaryAsync(companyCode: currentTacticalFormatting.CompanyCode);
                if (owner != VisualSummaryOwner.None)
                {
                    var locale = ViewModel.GetAppLanguageCode();


                    await ApplyShowVisTacticalFormattingAsync(currentTacticalFormatting, locale);
                }
                else if (currentTacticalFormatting.VisualType == nameof(TacticalFormattingType.Type))
                {

                    UpdateCurrentTacticalFormattingSelection();
                    await ShowVisualSummaryUsageLimitDialog();
                }
                else
                {

                    UpdateCurrentTacticalFormattingSelection();
                    await ShowFeatureUnavailableDialogAsync();
                }
            }
        }

        /// <summary>
        /// Refreshes the picker on the UI thread. TryEnqueue lets callers on any thread use it, and
        /// the work runs later rather than inline.
        /// </summary>
        private void UpdateTacticalFormattingComboBoxUI()
        {
            DispatcherQueue.TryEnqueue(() =>
            {
                // While a thumbnail update is running, the picker is hidden and cleared to index
                // -1, and the preview grid is shown. The preview gets a fixed image source only
                // for a real template with a description. This branch returns before
                // UpdateCurrentTacticalFormattingSelection, so the two methods do not call each
                // other in a loop.
                if (ViewModel.IsTacticalFormattingThumbnailUpdating)
                {
                    if (TacticalFormattingImagePreviewGrid == null || TacticalFormattingsComboBox == null) return;


                    var tacticalFormattingId = ViewModel.CurrentTacticalFormattingId;
                    var description = ViewModel.CurrentTacticalFormattingDescription?.Trim() ?? "";
                    // A template counts as "none" when its id is "0", its type is None, or its
                    // name is blank.
                    var isNoneTemplate =
                        tacticalFormattingId == "0" ||
                        ViewModel.CurrentTacticalFormatting == TacticalFormattingType.None ||
                        string.IsNullOrWhiteSpace(ViewModel.CurrentTacticalFormattingName);

                    var shouldShowImagePreview = !isNoneTemplate && !string.IsNullOrWhiteSpace(description);


                    if (shouldShowImagePreview == true)
                    {
                        var bitmap = new Microsoft.UI.Xaml.Media.Imaging.BitmapImage();
                        bitmap.UriSource =
                            new Uri("https://images.example/demo/mr01.jpeg");
                        TacticalFormattingImagePreview.Source = bitmap;
                        TacticalFormattingImagePreview.Height = 150;
                        TacticalFormattingImagePreview.Width = double.NaN;
                        TacticalFormattingImagePreview.HorizontalAlignment = HorizontalAlignment.Stretch;
                        TacticalFormattingImagePreview.VerticalAlignment = VerticalAlignment.Stretch;
                        TacticalFormattingImagePreview.Margin = new Thickness(0);
                    }
                    else
                    {
                        TacticalFormattingImagePreview.Source = null;
                    }

                    TacticalFormattingImagePreviewGrid.Visibility = Visibility.Visible;


                    TacticalFormattingsComboBox.SelectedIndex = -1;
                    TacticalFormattingsComboBox.Visibility = Visibility.Collapsed;
                    return;
                }


                if (TacticalFormattingsComboBox == null) return;
                // Only a picker that is already visible is refreshed here. A picker collapsed
                // earlier stays collapsed on this path.
                if (TacticalFormattingsComboBox.Visibility != Visibility.Visible) return;


                if (ViewModel.TactialFormattingCategory != GConsts.VisualSummaryCategory &&
                    ViewModel.TactialFormattingCategory != GConsts.InternalCategory)
                {
                    TacticalFormattingsComboBox.Visibility = Visibility.Collapsed;
                    return;
                }

                // With no loaded formattings there is nothing beyond the "none" slot, so the
                // picker is hidden.
                if (_availableTacticalFormattings.Count <= 0)
                {
                    TacticalFormattingsComboBox.Visibility = Visibility.Collapsed;
                    return;
                }


                var nameFromViewModel = ViewModel.CurrentTacticalFormattingName?.Trim() ?? "";
                var descriptionFromViewModel = ViewModel.CurrentTacticalFormattingDescription?.Trim() ?? "";
                var imageSource = ViewModel.CurrentTacticalFormattingThumbnailImage;
                var tacticalFormatting = ViewModel.CurrentTacticalFormatting;
                var tacticalFormattingId2 = ViewModel.CurrentTacticalFormattingId;

                var isNoneTemplate2 =
                    tacticalFormattingId2 == "0" ||
                    tacticalFormatting == TacticalFormattingType.None ||
                    string.IsNullOrWhiteSpace(nameFromViewModel);

                var shouldShowImagePreview2 = !isNoneTemplate2 && !string.IsNullOrWhiteSpace(descriptionFromViewModel);

                // There are Count + 1 radio items because of the "none" slot, so valid indices are
                // -1 through Count. For example, with 3 formattings a stored index of 7 becomes 3
                // and -5 becomes -1.
                var maxIndex = _availableTacticalFormattings.Count + 1;

                var indexToSelect = Math.Min(
                    Math.Max(ViewModel.CurrentTacticalFormattingSelectedIndex, -1),
                    maxIndex - 1);

                TacticalFormattingsComboBox.SelectedIndex = indexToSelect;

                if (TacticalFormattingImagePreview != null)
                {
                    // The preview image appears only for a real template that has a description
                    // and a loaded thumbnail. The grid visibility below depends on the first two
                    // conditions alone.
                    if (shouldShowImagePreview2 && imageSource != null)
                    {
                        TacticalFormattingImagePreview.Source = imageSource;
                        TacticalFormattingImagePreview.MaxHeight = 73.8;
                        TacticalFormattingImagePreview.MaxWidth = 164;
                        TacticalFormattingImagePreview.HorizontalAlignment = HorizontalAlignment.Center;
                        TacticalFormattingImagePreview.VerticalAlignment = VerticalAlignment.Center;
                        TacticalFormattingImagePreview.Margin = new Thickness(0, 0, 8, 0);
                    }
                    else
                    {
                        TacticalFormattingImagePreview.Source = null;
                    }
                }

                if (TacticalFormattingImagePreviewGrid != null)
                {
                    TacticalFormattingImagePreviewGrid.Visibility =
                        shouldShowImagePreview2 ? Visibility.Visible : Visibility.Collapsed;
                }

                TacticalFormattingsComboBox.Visibility = Visibility.Visible;

                UpdateCurrentTacticalFormattingSelection();
            });
        }

        /// <summary>
        /// Puts the picker back on the view model's stored index, clamped the same way as in
        /// UpdateTacticalFormattingComboBoxUI. During a thumbnail update it defers to the full
        /// refresh instead. It does nothing when the list is empty.
        /// </summary>
        private void UpdateCurrentTacticalFormattingSelection()
        {
            if (ViewModel.IsTacticalFormattingThumbnailUpdating)
            {
                UpdateTacticalFormattingComboBoxUI();
                return;
            }


            if (TacticalFormattingsComboBox == null) return;
            if (_availableTacticalFormattings.Count == 0) return;

            var currentIndex = ViewModel.CurrentTacticalFormattingSelectedIndex;
            var maxIndex = _availableTacticalFormattings.Count + 1;

            var targetIndex = Math.Min(Math.Max(currentIndex, -1), maxIndex - 1);
            TacticalFormattingsComboBox.SelectedIndex = targetIndex;
        }

        #endregion

        /// <summary>
        /// Sends the user from the usage-limit toast to Settings. First it sets a runtime flag that
        /// asks for the visual summary card to be expanded, then it selects that card in the main
        /// page's right navigation. Each step has its own try so that a failure in the flag step
        /// does not block navigation.
        /// </summary>
        private void OnVisualSummaryUsageLimitToastButtonClicked(InfoBar sender, object? args)
        {
            NotifyStatusHelper.HideAllStatusExcept();
            try
            {
                App.GetService<IRuntimeDataService>()!
                    .Set(GPageConsts.VisualSummary.KeyShouldExpandIsVisualSummarySettingCard, true);
            }
            catch { /* ignored */ }

            try
            {
                var main = MyMainPage ?? App.RuntimeShared.ApplicationWindow?.GetMainPage();

                if (main is not null)
                    main.MyMenuRightNav.SelectedItem = main.IsVisualSummarySettingCard;

                Pelbenor.ai.UI.Views.Helpers.Navigation.DoNavigateTo(typeof(SettingsPage));
            }
            catch { /* ignored */ }
        }

        /// <summary>
        /// Chooses the dialog text from the quota state. No quota info gives the generic message. A
        /// limit of 0 under a usage limit means the license no longer includes the feature. A
        /// nonzero NextResetAt, read as Unix seconds and shown as a local yyyy-MM-dd date, is
        /// appended to the generic message. Otherwise the generic message is shown alone.
        /// </summary>
        private async Task ShowVisualSummaryUsageLimitDialog()
        {
            var quotaInfo = App.GetService<LicenseManager>()?.VisualSummaryQuotaInfo;
            Func<(string, string)> contentProvider;

            if (quotaInfo is null)
            {
                contentProvider = () => (
                    ViewModel.MyLanguageHelper.Usage_limit_reached_,
                    ViewModel.MyLanguageHelper.This_feature_has_reached_its_usage_limit__Please_use_it_again_af_
                );
            }
            else if (quotaInfo.HasUsageLimit && quotaInfo.Limit == 0)
            {
                contentProvider = () => (
                    MyLanguageHelper.Feature_Not_Available_,
                    MyLanguageHelper.Your_license_has_changed__and_this_feature_is_no_longer_availabl_
                );
            }
            else if (quotaInfo.NextResetAt != 0)
            {
                var nextDate = DateTimeOffset.FromUnixTimeSeconds(quotaInfo.NextResetAt).LocalDateTime;
                var dateString = nextDate.ToString("yyyy-MM-dd");

                contentProvider = () => (
                    ViewModel.MyLanguageHelper.Usage_limit_reached_,
                    $"{ViewModel.MyLanguageHelper.This_feature_has_reached_its_usage_limit__Please_use_it_again_af_}" +
                    $"\n\n" +
                    $"{ViewModel.MyLanguageHelper.Next_reset_}:\n{dateString}"
                );
            }
            else
            {
                contentProvider = () => (
                    ViewModel.MyLanguageHelper.Usage_limit_reached_,
                    ViewModel.MyLanguageHelper.This_feature_has_reached_its_usage_limit__Please_use_it_again_af_
                );
            }

            var dialog = new MessageDialog
            {
                XamlRoot = this.XamlRoot,
                RequestedTheme = RequestedTheme
            };

            dialog.SetMessage(contentProvider, null);
            try
            {
                await dialog.ShowAsync();
            }
            catch { /* ignored */ }
        }

        private async Task ShowFeatureUnavailableDialogAsync()
        {
            var dialog = new MessageDialog
            {
                XamlRoot = this.XamlRoot,
                RequestedTheme = RequestedTheme
            };

            dialog.SetMessage(() => (
                MyLanguageHelper.Feature_Not_Available_,
                MyLanguageHelper.Your_license_has_changed__and_this_feature_is_no_longer_availabl_
            ), null);
            try
            {
                await dialog.ShowAsync();
            }
            catch { /* ignored */ }
        }

        /// <summary>
        /// Fire-and-forget dialog that prefers the window's active theme and falls back to the
        /// page's requested theme. Passing null as the second provider leaves the button text to
        /// MessageDialog.
        /// </summary>
        private async void ShowMessageDialog(Func<(string, string)> contentProvider)
        {
            var dialog = new MessageDialog
            {
                RequestedTheme = GetBaseWindow()?.ActiveTheme ?? RequestedTheme,
                XamlRoot = this.XamlRoot
            };

            dialog.SetMessage(contentProvider, null);
            try
            {
                await dialog.ShowAsync();
            }
            catch { /* ignored */ }
        }

        /// <summary>
        /// Opens the notes page with the "Settings" parameter. Any navigation failure is swallowed.
        /// </summary>
        private async void OnNotesLearnMoreToastClick(InfoBar sender, object? args)
        {

            try
            {
                await App.RuntimeShared.ApplicationWindow.GetMainPage().MainNavigateTo(typeof(NotePage), "Settings");
            }
            catch
            {


            }
        }

        /// <summary>
        /// Handles tab switches. Leaving the Summary tab ends any editing, and a summary that is
        /// still running or recorded as the saved trace is cancelled. The new tab's tag then goes
        /// to the view model. Switches caused by language syncing or navigation are ignored.
        /// </summary>
        private async void OnContentSelectorBarSelectionChanged(SelectorBar sender,
            SelectorBarSelectionChangedEventArgs args)
        {
            if (ContentSelectorBar == null) return;
            if (_isLanguageBarSyncing || ViewModel.IsLanguageBarSyncing) return;
            if (ViewModel.IsNavigation) return;

            var proc = ViewModel.TranscriptProcessor;

            if (args.PreviousSelection?.Tag?.ToString() == "Summary" &&
                ContentSelectorBar.SelectedItem?.Tag?.ToString() != "Summary")
            {
                if (MyMarkdownViewerUserControl.IsEditing)
                {
                    MyMarkdownViewerUserControl.ResetEditingState(false);
                }

                if (ViewModel.IsSummaryEditing)
                {
                    ViewModel.IsSummaryEditing = false;
                }

                var savedTrace = ViewModel.GetSavedFetchTrace();
                var isSummaryCurrentlyRunning =
                    proc != null &&
                    proc.TaskState == ProcessingState.Fetching &&
                    proc.CurrentTrace == nameof(ProcessType.Summary);

                // Cancelling a summary means stopping the processor, setting the middleware stop
                // flag, clearing the saved trace, marking the tab idle, and redrawing the local
                // transcript without awaiting it.
                if (isSummaryCurrentlyRunning || savedTrace == nameof(ProcessType.Summary))
                {
                    proc?.TryCancelSummaryIfRunning();
                    App.GetService<IRuntimeDataService>()!.Set(GConsts.MiddlewareKeyStopSummary, true);
                    ViewModel.SetFetchTrace(null);
                    ViewModel.UpdateSummaryStatusState(SummaryTabStatus.Idle);
                    _ = ReapplyLocalTranscriptViewAsync(ViewModel.GetAppLanguageCode());
                }
            }

            await ViewModel.OnContentSelectorSelectionChanged((sender.SelectedItem as SelectorBarItem)?.Tag.ToString());

            // Copy and download buttons are refreshed only outside recording, and only once the
            // copy button border exists.
            if (App.GetCurrentAppState() != AppState.Recording && CopyButtonBorder != null)
            {
                UpdateCopyButton();
                UpdateDownloadButton();
                UpdateCopySummaryTextButton();
            }

            await Task.CompletedTask;
        }

        /// <summary>
        /// Reacts to tab item visibility changes. The Notes item is deselected, changes to the
        /// Transcribe or Notes items re-evaluate whether a summary may be requested, and the chat
        /// item gets its header and "Chat" tag.
        /// </summary>
        private void OnContentSelectorBarItem_Visibility_Changed(Microsoft.UI.Xaml.DependencyObject sender,
            Microsoft.UI.Xaml.DependencyProperty dp)
        {
            if (sender is SelectorBarItem item)
            {
                if (item == NotesSelectorBarItem)
                {
                    item.IsSelected = false;
                }

                if (item == TranscribeSelectorBarItem || item == NotesSelectorBarItem)
                {
                    ViewModel.UpdateSummaryRequestAbilityByUi();
                }

                if (item == VisTransChatSelectorBarItemS)
                {
                    item.Header = ViewModel.MyLanguageHelper.Chat_;
                    item.Tag = "Chat";
                }
            }

            if (App.GetCurrentAppState() != AppState.Recording && CopyButtonBorder != null)
            {
                UpdateCopyButton();
                UpdateDownloadButton();
                UpdateCopySummaryTextButton();
            }
        }

        /// <summary>
        /// After the sentence list loads, it reapplies the search highlight and restores the stored
        /// selection type.
        /// </summary>
        private void OnMySentencesViewLoaded(object sender, RoutedEventArgs e)
        {
            TryToHighlightingAsync(ViewModel.CurrentMatchLocation);

            if (ViewModel.SelectionIndex is not null)
            {
                SetMySentencesViewSelecType((int)ViewModel.SelectionIndex);
            }
        }

        /// <summary>
        /// Scrolls to the matched sentence and colours the match inside its RichEditBox. The scroll
        /// is repeated after 50 ms so the item's container is realized; ContainerFromItem returns
        /// null for items not yet realized, and then no highlight is applied.
        /// </summary>
        private async void TryToHighlightingAsync(MatchTextLocation? highlightTextLocation)
        {
            if (ViewModel.IsShowSearchOption)
            {
                if (highlightTextLocation is not null)
                {
                    if (MySentencesView == null) return;

                    MySentencesView.ScrollIntoView(MySentencesView.Items[highlightTextLocation.SentenceIndex]);

                    await Task.Delay(50);

                    MySentencesView.ScrollIntoView(
                        MySentencesView.Items[highlightTextLocation.SentenceIndex]);

                    if (MySentencesView.ContainerFromItem(
                            ViewModel.Transcript.DetailData.Sentences[highlightTextLocation.SentenceIndex]) is
                        ListViewItem aListViewItem)
                    {
                        if (((Grid?)aListViewItem.ContentTemplateRoot)?.FindName("MyRichEditBox") is RichEditBox
                            richEditBox)
                        {
                            var startPos = highlightTextLocation.StartPosition;
                            // The location's length becomes the range end offset. For example,
                            // start 10 and length 5 give GetRange(10, 15). A negative start or a
                            // zero length applies no colour.
                            var endPos = highlightTextLocation.Length;
                            var doc = richEditBox.Document;

                            if (startPos >= 0 && endPos > 0)
                            {
                                var textRange = doc.GetRange(startPos, startPos + endPos);

                                var highlightColor = Windows.UI.Color.FromArgb(255, 116, 186, 0);
                                textRange.CharacterFormat.BackgroundColor = highlightColor;
                                textRange.CharacterFormat.ForegroundColor = Microsoft.UI.Colors.White;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copy shortcut that acts per tab. It does nothing while a TextBox or RichEditBox has
        /// focus, so those controls keep their own copy. Handled is set only on paths this handler
        /// takes over, which lets the key fall through otherwise.
        /// </summary>
        private async void InstantModificationKeyboardAccelerator_Invoked(
            KeyboardAccelerator sender,
            KeyboardAcceleratorInvokedEventArgs args)
        {
            var tab = ContentSelectorBar.SelectedItem?.Tag?.ToString();
            
            var focused = FocusManager.GetFocusedElement(this.XamlRoot);
            if (focused is TextBox || focused is RichEditBox) return;

            if (tab == "Transcribe")
            {
                args.Handled = true;

                ViewModel.CopyAllTranscriptTextButtonCommand?.Execute(null);
                await ShowCopyToastAsync(CopyAllTranscriptToast, ViewModel.MyLanguageHelper.Transcript_copied_to_clipboard_);
            }
            else if (tab == "Notes")
            {

                args.Handled = true;

                await CopyAllNoteTextToClipboardAsync();
            }
            else if (tab == "Summary")
            {
                // On the Summary tab the first match wins: edited text while editing, then the
                // composed image when the download button is visible, then the markdown text when
                // copy text is visible and non-empty.
                if (ViewModel.IsSummaryEditing)
                {
                    if (CopySummaryEditTextToClipboard(out string preview))
                    {
                        args.Handled = true;
                        await ShowCopyToastAsync(CopySummaryEditToast, preview);
                    }
                }
                else if (ViewModel.IsDownloadButtonVisible)
                {
                    args.Handled = true;
                    if (await ViewModel.TryCopyComposedImageToClipboardAsync())
                    {
                        await OnShowCopyImageToastNotification();
                    }
                }
                else if (ViewModel.IsCopySummaryTextVisible && !string.IsNullOrWhiteSpace(ViewModel.SummaryText))
                {
                    args.Handled = true;
                    await MyMarkdownViewerUserControl.CopySelectedOrAllAsync();
                }
            }
        }

        /// <summary>
        /// Handles a sentence's speaker change. With no sentences it just shows the editor. An id
        /// that no sentence uses redisplays the speaker indicators. A known id resets the local
        /// transcription and reopens the editor on the resulting speaker.
        /// </summary>
        private async void OnSentenceSpeakerIndicatorChanged(string newSpeakerId)
        {

            if (ViewModel.Transcript?.Sentences is not { Count: > 0 } sentences)
            {
                ShowInstantTranscriptionEditor(close: false);

                return;
            }

            var anySpeaker = sentences.Any(s => s.SpeakerId == newSpeakerId);

            if (!anySpeaker)
            {

                ClearSpeakerIndicators();

                var updated =
                    ViewModel.EditingSpeakerIndicatorViewModel?.Root_Container_ShadowUri ?? string.Empty;
                // Available speaker ids are collected only when the editing view model reports
                // available speakers. Otherwise null is passed.
                IReadOnlySet<string>? availableSpeakerIndicators =
                    ViewModel.EditingSpeakerIndicatorViewModel?.HasAvailableSpeakers is true
                        ? ViewModel.EditingSpeakerIndicatorViewModel?
                            .Root_Container_AvailableSpeakerIndicatorViewModels?
                            .Select(speakerIndicator => speakerIndicator.ViewModel.SpeakerId)
                            .ToHashSet()
                        : null;

                ShowSpeakerIndicators(updated, availableSpeakerIndicators);
                return;
            }


            ViewModel.CurrentSpeakerState = false;

            var reset = await ViewModel.SetLocalTranscription(resetSpeakers: true);

            if (reset?.HasValidSentenceIndex == true)
            {

                // The scroll waits one frame and then runs on the UI context, so it reaches the
                // rebuilt list after layout.
                await Task.Delay(GConsts.FrameTime).ContinueWith(_ =>
                {
                    ScrollToSentenceAndHighlight(reset.SentenceIndex, reset.SentenceOffset, reset.SentenceLength);
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }

            IReadOnlySet<string>? availableSpeakerIndicators2 =
                ViewModel.EditingSpeakerIndicatorViewModel?.HasAvailableSpeakers is true
                    ? ViewModel.EditingSpeakerIndicatorViewModel?
                        .Root_Container_AvailableSpeakerIndicatorViewModels?
                        .Select(speakerIndicator => speakerIndicator.ViewModel.SpeakerId)
                        .ToHashSet()
                    : null;

            ShowInstantTranscriptionEditor(false, reset?.NewSpeakerId ?? newSpeakerId,
                resetSpeakerList: false, availableSpeakerIds: availableSpeakerIndicators2);
        }

        private void OnCopyToastCloseButtonClick(TeachingTip sender, object? args)
        {
            if (sender is not null)
            {
                sender.IsOpen = false;
            }
        }

        /// <summary>
        /// Shows a copy toast for three seconds by default, then closes it.
        /// </summary>
        private async Task ShowCopyToastAsync(TeachingTip teachingTip, string text, TimeSpan? duration = null)
        {
            SetCopyToastMessage(teachingTip, text);
            teachingTip.IsOpen = true;

            await Task.Delay(duration ?? TimeSpan.FromSeconds(3));
            teachingTip.IsOpen = false;
        }

        /// <summary>
        /// Example traces: a 100-character text is shorter than 200, so it gets four spaces
        /// appended and an icon spacing of 102. A 300-character text becomes 200 characters plus
        /// "..." (203 in all), with nothing appended and a spacing of 203.
        /// </summary>
        private void SetCopyToastMessage(TeachingTip teachingTip, string sourceText)
        {
            const int maxLength = 200;
            var normalized = sourceText?.Trim() ?? string.Empty;
            var displayText =
                normalized.Length > maxLength ? normalized.Substring(0, maxLength) + "..." : normalized;
            var visibleLength = displayText.Length;
            var appended = false;

            if (visibleLength < maxLength)
            {
                displayText += "    ";
                appended = true;
            }

            teachingTip.TitleAlignment = TeachingTipTitleAlignment.Left;
            teachingTip.Title = displayText;
            teachingTip.ActionButtonContent = null!;
            if (teachingTip.ActionButtonStyle is not null)
            {
                teachingTip.ActionButtonStyle = null!;
            }

            // Appending the spaces adds 2 to the spacing count, not 4.
            var iconSpacing = appended ? visibleLength + 2 : visibleLength;
            ApplyCopyToastIconSpacing(teachingTip, iconSpacing);
        }

        /// <summary>
        /// The left padding is 90 plus every character beyond 80, clamped to 90..220. For example,
        /// 102 gives 112, 203 gives 213, and 52 gives 90.
        /// </summary>
        private void ApplyCopyToastIconSpacing(TeachingTip teachingTip, int visibleLength)
        {
            var extra = Math.Max(0, visibleLength - 80);
            var left = Math.Min(220, Math.Max(90, 90 + extra));
            teachingTip.MinHeight = 50;
            teachingTip.VerticalContentAlignment = VerticalAlignment.Center;
            teachingTip.Padding = new Thickness(left, 0, 50, 0);
        }

        #region CloseButton Handlers

        private void TranscriptionEditCloseButton_Click(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
        {
            ShowInstantTranscriptionEditor(false);
        }

        private void TranscriptionSpeakerTextCloseButton_Click(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
        {
            ShowInstantTranscriptionEditor(false);
        }


        #endregion

        #region extension ToggleSplitButton Handlers

        private void OnMySentencesViewMore_Click(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
        {
            if (sender is ToggleSplitButton toggleButton)
            {
                ToggleHighlightText(toggleButton.IsChecked);
            }
        }

        private void OnMySentencesViewMoreSharedTranscriptWindow_Click(object sender,
            Microsoft.UI.Xaml.RoutedEventArgs e)
        {
            if (sender is ToggleSplitButton toggleButton)
            {
                ToggleHighlightTextSharedTranscriptWindow(toggleButton.IsChecked);
            }
        }

        #endregion
        private void OnFormattingComboBoxLoaded(object sender, RoutedEventArgs e)
        {
            UpdateTacticalFormattingComboBoxUI();
        }

        #region History Record Handlers

        /// <summary>
        /// Opens the selected history file. Any summary and note selections are saved first, then
        /// the completion callback runs with a continuation that closes the loading panel and
        /// clears the history view model. The panel is also closed when there is no detail data or
        /// when any step throws.
        /// </summary>
        private async void OnHistoryRecordsOpenSelectedFileButtonClick(object sender, RoutedEventArgs e)
        {

            var detailData = ViewModel.HistoryRecordFileViewModel?.DetailData;

            if (detailData is null)
            {

                ViewModel.LoadingPanelCloseHandler?.Invoke();
                return;
            }


            try
            {

                if (ViewModel.HistoryRecordSummaryFileManager is { } aHistoryRecordSummaryFileManager)
                {

                    await aHistoryRecordSummaryFileManager.SaveHistoryRecordSummarySelectAsync();
                }

                if (ViewModel.HistoryRecordNoteFileManager is { } aHistoryRecordNoteFileManager)
                {

                    await aHistoryRecordNoteFileManager.SaveHistoryRecordNoteSelectAsync();
                }


                ViewModel.OnReadTranscriptCompleted?.Invoke(detailData, () =>
                {
                    ViewModel.LoadingPanelCloseHandler?.Invoke();
                    ViewModel.HistoryRecordFileViewModel = null;
                });
            }
            catch
            {


                ViewModel.LoadingPanelCloseHandler?.Invoke();
            }
        }

        #endregion

        /// <summary>
        /// Swaps the markdown viewer back into the summary container. Existing content is detached
        /// first, with editing reset when it is the viewer itself, and after a revert delay the
        /// viewer is reattached. Editing and speaker flags are then cleared.
        /// </summary>
        private async Task ReplaceSummaryEditingContainerWithMarkdownViewer()
        {
            if (VisualTransContainer == null || MyMarkdownViewerUserControl == null) return;

            try
            {
                if (VisualTransContainer.Content is UIElement existing)
                {
                    if (ReferenceEquals(existing, MyMarkdownViewerUserControl))
                    {
                        MyMarkdownViewerUserControl.ResetEditingState();
                        VisualTransContainer.Content = null;
                    }
                    else
                    {
                        VisualTransContainer.Content = null;
                    }

                    await Task.Delay(GConsts.RevertDelayTime);
                }

                VisualTransContainer.Content = MyMarkdownViewerUserControl;
                ViewModel.IsSummaryEditing = false;
                ViewModel.CurrentSpeakerState = false;
            }
            catch { /* ignored */ }
        }

        #region IsOnlineMode

        /// <summary>
        /// Shows the network error dialog in the page's actual theme.
        /// </summary>
        public async void ShowIsOnlineModeDialog()
        {
            var messageDialog = new MessageDialog
            {
                XamlRoot = this.XamlRoot,
                RequestedTheme = this.ActualTheme,
            };

            messageDialog.SetMessage(() => (
                ViewModel.MyLanguageHelper.Network_error_,
                ViewModel.MyLanguageHelper.No_network_connection_please_try_again_later));

            // As with the other dialogs, exceptions from ShowAsync are swallowed here.
            try
            {
                await messageDialog.ShowAsync();
            }
            catch { /* ignored */ }
        }

        #endregion
    }
}
