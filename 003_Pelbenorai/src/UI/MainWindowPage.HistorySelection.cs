/*
 * Guards two sidebar actions of the main window page. One helper decides whether an action that
 * would end transcription may go ahead while a transcript edit, a visual summary task or a
 * recording is active, and asks the user to stop a running recording through a dialog. The history
 * list handler keeps the view model's selection in step with the list. It will not leave an item
 * whose speakers are being edited, or whose unsaved summary edits the user chooses to keep.
 * Otherwise it loads the picked transcript into the record frame, and _presentedHistoryItem tracks
 * which transcript the frame shows.
 */
using com.dormetro.windows.license;
using com.dormetro.windows.license.enums;
using com.dormetro.windows.license.structs;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.WinUI.Controls;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Input;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using System.Timers;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Core.Services.Interfaces;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.Dialogs;
using Pelbenor.ai.UI.FeaturePages;
using Pelbenor.ai.UI.Helpers;
using TelnoVio;
using WinRT;
using WinUIEx;

namespace Pelbenor.ai.UI
{
    public sealed partial class MainWindowPage : BaseWindowPage, ISignInFlowHost
    {
        /// <summary>
        /// Resolves to true only when nothing blocks the caller and no recording is running; each
        /// blocking case shows its own alert or dialog and resolves to false.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> PromptForStopTranscriberConfirmationAsync(string confirmMessage)
        {
            if (IsTranscriptEditProcessing())
            {
                AlertTranscriptEditInProgress();
                return false;
            }
            if (App.GetService<VisualizeTaskManager>()?.HasActiveTasks == true)
            {
                await AlertMessage(MyLanguageHelper.Generating_Visual_Summary_,
                                   MyLanguageHelper.Do_not_close_the_app_or_log_out__or_generation_may_be_interrupte_);
                return false;
            }
            if (!ViewModel.IsRecording) return true;

            // The subtitles window leaves always-on-top while the dialog is open, and the finally
            // block restores it using the returned flag whether the dialog succeeds or throws.
            bool subtitlesSuspended = SubtitlesWindow.SuspendAlwaysOnTop();
            var confirmDialog = new MessageComfirmationDialog();
            confirmDialog.RequestedTheme = CurrentTheme;
            confirmDialog.XamlRoot = this.XamlRoot;
            confirmDialog.SetMessage(MyLanguageHelper.Voice_Transcription_in_Progress_, confirmMessage);
            confirmDialog.SetButtonName(() => new(MyLanguageHelper.Stop_,MyLanguageHelper.Cancel_));

            try
            {
                await confirmDialog.ShowAsync();
            }
            catch (Exception)
            {
                // A failure to show the dialog counts as a refusal.
                return false;
            }
            finally
            {
                SubtitlesWindow.RestoreAlwaysOnTop(subtitlesSuspended);
            }
            if (!confirmDialog.IsOK) return false;
            // Confirming does not stop recording here; it broadcasts a stop message carrying an
            // empty string through the default messenger, and the method still resolves to false.
            WeakReferenceMessenger.Default.Send(new TranscriptRecordStopMessage(""));
            return false;
        }

        #region Sidebar History List Selection

        private async void HistoryListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selection changes raised while the history list is being reordered are ignored.
            if (ViewModel.IsReorderingHistory) return;
            if (_presentedHistoryItem != null && _presentedHistoryItem.IsEditingSpeaker)
            {
                // Revert selection to keep user on current item
                ViewModel.SelectedHistoryItem = _presentedHistoryItem;
                return;
            }

            // The raw list selection is recorded before the mode check, so merge availability
            // reflects every selected transcript, including Ctrl+click batches.
            _selectedHistoryItem = HistoryListView.SelectedItem as Transcript;
            ViewModel.SelectedHistoryItem = _selectedHistoryItem;
            ViewModel.UpdateCanMergeSelectedTranscripts(
                HistoryListView.SelectedItems.OfType<Transcript>().ToList());

            // Batch selection (Ctrl+click) is only used to compose Merge on the next right-click;
            // don't open the record page or interrupt the user's selection in this mode.
            if (HistoryListView.SelectionMode == ListViewSelectionMode.Multiple)
                return;

            if (sender is ListView listView && listView.SelectedIndex >= 0)
            {
                ViewModel.HasSelectedMultipleItems = listView.SelectedItems.Count > 1;

                // Only a transcript different from the one already shown in the record frame leads
                // to navigation; reselecting the presented item changes nothing further.
                if (listView.SelectedItem is Transcript selectedTranscript && selectedTranscript != _presentedHistoryItem)
                {
                    // While the list's context menu is open, the selection is not acted on and the
                    // frame keeps its current transcript.
                    if (HistoryListView.ContextFlyout.IsOpen) return;

                    var currentContent = TranscriptRecordFrame.Content as TranscriptRecordPage;
                    // Intercept navigation if summary is in edit mode
                    if (currentContent != null && currentContent.ViewModel.IsSummaryEditing)
                    {
                        // With pending summary changes the user picks save, discard or cancel;
                        // without them, edit mode is simply cancelled before leaving.
                        if (currentContent.ViewModel.HasSummaryPendingChanges)
                        {
                            // Revert selection temporarily so the user stays on the edit page
                            ViewModel.SelectedHistoryItem = _presentedHistoryItem;
                        
                            var dialog = new UnsavedChangesDialog();
                            dialog.XamlRoot = this.XamlRoot;
                            dialog.RequestedTheme = this.ActualTheme;

                            try
                            {
                                await dialog.ShowAsync();
                            }
                            catch (Exception) { return; }

                            // Cancel keeps the current page and leaves the reverted selection in
                            // place.
                            if (dialog.Result == UnsavedChangesDialog.UnsavedChangesResult.Cancel) return;


                            if (dialog.Result == UnsavedChangesDialog.UnsavedChangesResult.Save)
                                currentContent.ViewModel.SaveSummaryEditCommand.Execute(null);
                            else
                                currentContent.ViewModel.CancelSummaryEditCommand.Execute(null);
                        }
                        else
                            currentContent.ViewModel.CancelSummaryEditCommand.Execute(null);
                    }
                    
                    // The presented item is updated before navigating, so later selection events
                    // compare against the newly shown transcript.
                    _presentedHistoryItem = selectedTranscript;
                    ViewModel.SelectedHistoryItem = selectedTranscript;

                    // The record page receives the transcript together with a callback it can
                    // invoke to stop the transcriber.
                    var parameter = new Tuple<Transcript, Action<Transcript>>(selectedTranscript, OnTranscriptRecordPage_StopTranscriber);
                    TranscriptRecordFrame.Navigate(typeof(TranscriptRecordPage), parameter);

                    if (selectedTranscript != null)
                    {
                        HistoryListView.ScrollIntoView(selectedTranscript);
                    }
                }
            }
        }
        #endregion
    }
}
