/*
 * Shows a dialog explaining temporary usage restrictions. The constructor turns the per-task limit
 * into minutes, formats the restoration time and builds the description text. It also subscribes
 * to UI language changes, rebuilding the text on the dialog's dispatcher, and unsubscribes once
 * the dialog closes. The OK button only hides the dialog.
 */
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System;
using System.Runtime.InteropServices.WindowsRuntime;
using Pelbenor.ai.Core.Extensions;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.UI.Base;
using Windows.Foundation;
using Windows.Foundation.Collections;
using NLog;
using Pelbenor.ai.Languages;

namespace Pelbenor.ai.UI.Dialogs;

/// <summary>
/// 使用量過高時，說明暫時性服務限制的對話框。
/// </summary>
public sealed partial class RecordRestrictedMessageDialog : ContentDialog
{
    /// <summary>
    /// Whole minutes from integer division: 90 seconds gives 1, and 59 gives 0.
    /// </summary>
    private readonly int _limitMinutes;
    private readonly string _restrictedUntilText;

    /// <summary>
    /// 介面綁定的語系輔助類別。
    /// </summary>
    public LanguageHelper MyLanguageHelper { get; }

    /// <summary>
    /// 初始化一個新的 RecordRestrictedMessageDialog 實例。
    /// </summary>
    /// <param name="limitSeconds">每次任務的時長上限（秒）。</param>
    /// <param name="restrictedUntil">限制解除時間；無法取得時為 null。</param>
    public RecordRestrictedMessageDialog(int limitSeconds, DateTimeOffset? restrictedUntil)
    {
        MyLanguageHelper = App.GetService<LanguageHelper>();
        InitializeComponent();

        _limitMinutes = limitSeconds / 60;
        // A null time shows "Unknown". Otherwise the time is formatted as year-month-day
        // hour:minute.
        _restrictedUntilText = restrictedUntil?.ToString("yyyy-MM-dd HH:mm") ?? "Unknown";
        // This runs after InitializeComponent because ApplyDescription writes to
        // MessageDescription and reads both fields set above.
        ApplyDescription();

        // The recipient is cast from r, so the lambda does not capture this.
        WeakReferenceMessenger.Default.Register<UiLanguageChangedMessage>(this, (r, _) =>
            ((RecordRestrictedMessageDialog)r).OnUiLanguageChanged());

        // Unregistering on Closed stops language messages from reaching a dismissed dialog.
        Closed += (_, _) => WeakReferenceMessenger.Default.Unregister<UiLanguageChangedMessage>(this);
    }

    private void ApplyDescription()
    {
        // The "%@" placeholder is replaced with the minute count, so a 1800-second limit shows 30.
        MessageDescription.Text =
            $"{MyLanguageHelper.To_maintain_smooth_service__some_features_are_currently_operatin_}\n" +
            $"-{MyLanguageHelper.Task_duration_per_session__minutes_.Replace("%@", _limitMinutes.ToString())}\n" +
            $"-{MyLanguageHelper.Instant_translation__Temporarily_disabled__full_sentence_transla_}\n" +
            $"-{MyLanguageHelper.Estimated_restoration_time_}{_restrictedUntilText}\n";
    }

    private void OnUiLanguageChanged()
    {
        // The rebuild is queued on the dialog's dispatcher queue. If DispatcherQueue is null,
        // nothing happens.
        DispatcherQueue?.TryEnqueue(() =>
        {
            // A failure while rebuilding is logged and not rethrown.
            try { ApplyDescription(); }
            catch (Exception ex)
            {
                LogManager.GetCurrentClassLogger().Error(ex, "轉錄限制提示套用新語系時發生異常。");
            }
        });
    }

    private void BtnOK_Click(object sender, RoutedEventArgs e)
    {
        // Hiding closes the dialog, which raises Closed and removes the language subscription.
        this.Hide();
    }
}
