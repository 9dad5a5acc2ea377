/*
 * Lets the user change a retention period and asks for confirmation before a shorter period purges
 * stored entries. The view model is created before InitializeComponent so XAML bindings can reach
 * it. While the page is loaded, it listens for UI language changes and re-selects its combo boxes
 * so their items redraw in the new language. A retention change is compared with the saved period.
 * If it is shorter and some entries exceed it, a dialog must confirm, or the combo box is
 * reverted. The shared _suppressRetentionChange flag keeps code-driven selection changes from
 * running this logic.
 */
using CommunityToolkit.Mvvm.Messaging;
using System.Threading.Tasks;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using System;
using System.Runtime.InteropServices.WindowsRuntime;
using Pelbenor.ai.Core.Enums;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.UI.Dialogs;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Pelbenor.ai.Core;
using Pelbenor.ai.Core.Enums;
namespace Pelbenor.ai.UI.Settings;

/// <summary>
/// 背景任務設定頁面
/// </summary>
public sealed partial class BackgroundTasksSettingsPage : Page
{
    public BackgroundTasksSettingsPageViewModel ViewModel { get; }

    public BackgroundTasksSettingsPage()
    {
        ViewModel = new BackgroundTasksSettingsPageViewModel();
        InitializeComponent();
    }

    private void ThisPage_Loaded(object sender, RoutedEventArgs e)
    {
        // The registration is paired with the Unregister in ThisPage_Unloaded, so a reloaded page
        // registers again without leaving a stale handler.
        WeakReferenceMessenger.Default.Register<UiLanguageChangedMessage>(this, (r, m) => {
            ((BackgroundTasksSettingsPage)r).RefreshRetentionSelectionDisplay();
        });
    }

    private void ThisPage_Unloaded(object sender, RoutedEventArgs e)
    {
        WeakReferenceMessenger.Default.Unregister<UiLanguageChangedMessage>(this);
    }

    private void RefreshRetentionSelectionDisplay()
    {
        // The work is queued on the page's dispatcher, so the combo boxes are touched on the UI
        // thread.
        DispatcherQueue.TryEnqueue(() =>
        {
            var retentionIndex = RetentionComboBox.SelectedIndex;
            if (retentionIndex >= 0)
            {
                _suppressRetentionChange = true;
                // Clearing and restoring the same index forces the item to redraw. The flag stops
                // this from counting as a user change of retention.
                RetentionComboBox.SelectedIndex = -1;
                RetentionComboBox.SelectedIndex = retentionIndex;
                _suppressRetentionChange = false;
            }

            var namingIndex = NamingMethodComboBox.SelectedIndex;
            if (namingIndex >= 0)
            {
                // No suppression is used here, because the naming combo box has no guarded handler
                // in this page.
                NamingMethodComboBox.SelectedIndex = -1;
                NamingMethodComboBox.SelectedIndex = namingIndex;
            }
        });
    }

    private bool _suppressRetentionChange = false;

    private async void RetentionComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (_suppressRetentionChange) return;

        var newPeriod = BackgroundTasksSettingsPageViewModel.IndexToRetention(RetentionComboBox.SelectedIndex);
        var oldPeriod = ViewModel.SavedRetention;

        // Picking the saved period again, including after a revert, does nothing.
        if (newPeriod == oldPeriod) return;

        // What is it: shortening retention triggers a purge, which deletes files — HIGH RISK才有此提示。
        // Why: silent deletion of user data is unacceptable, regardless of the setting's user-facing importance.
        if (IsShortening(newPeriod, oldPeriod))
        {
            var affected = ViewModel.CountExceeding(newPeriod);
            if (affected > 0)
            {
                var confirmed = await ShowShortenConfirmAsync(affected);
                if (!confirmed)
                {
                    // revert UI without re-triggering
                    _suppressRetentionChange = true;
                    // The selection goes back to the saved period, and the flag stops the handler
                    // from running again for it.
                    RetentionComboBox.SelectedIndex = BackgroundTasksSettingsPageViewModel.RetentionToIndex(oldPeriod);
                    _suppressRetentionChange = false;
                    return;
                }
            }
        }

        ViewModel.ApplyAndPurge(newPeriod);
    }

    private static bool IsShortening(RetentionPeriod newPeriod, RetentionPeriod oldPeriod)
    {
        // Forever counts as int.MaxValue days, so moving to Forever is never shortening, while
        // moving from Forever to any other period always is.
        int ToDays(RetentionPeriod p) => p == RetentionPeriod.Forever ? int.MaxValue : (int)p;
        return ToDays(newPeriod) < ToDays(oldPeriod);
    }

    private async Task<bool> ShowShortenConfirmAsync(int affectedCount)
    {
        var dialog = new MessageComfirmationDialog
        {
            XamlRoot = this.XamlRoot,
            RequestedTheme = this.ActualTheme
        };
        dialog.SetMessage(() => (
            ViewModel.MyLanguageHelper.Shorten_retention_period_,
            ViewModel.MyLanguageHelper.Number_of_exceeding_the_new_retention_period_will_be_removed_.Replace("%@", affectedCount.ToString())
        ));
        dialog.SetButtonName(() => (
            ViewModel.MyLanguageHelper.Clear_and_apply_,
            ViewModel.MyLanguageHelper.Cancel_
        ));
        await dialog.ShowAsync();
        // The result is read only after ShowAsync finishes, so closing the dialog any way other
        // than OK gives false and the change is cancelled.
        return dialog.IsOK;
    }
}
