/*
 * Shows the features the subscription plan no longer covers and asks the user to upgrade or change
 * settings. Feature texts are functions, so each rebuild reads them again in the current UI
 * language. A language-change message triggers that rebuild until the dialog closes. Edit sets
 * IsEdit before hiding, so the caller can tell which button ended the dialog.
 */
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml;
using NLog;
using System;
using System.Collections.Generic;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.Base;

namespace Pelbenor.ai.UI.Dialogs;

public sealed partial class NeedUpgradeToTranscribeMessageDialog : BaseContentDialog
{
    private readonly List<Func<string>> _needUpgradeFeatures;

    public bool IsEdit;

    public NeedUpgradeToTranscribeMessageDialog(BaseWindow baseWindow, List<Func<string>> needUpgradeFeatures) : base(baseWindow)
    {
        InitializeComponent();

        _needUpgradeFeatures = needUpgradeFeatures;
        ApplyDescription();

        // The static lambda casts the recipient back instead of capturing this, so the messenger's
        // weak reference still lets the dialog be collected.
        WeakReferenceMessenger.Default.Register<UiLanguageChangedMessage>(this, static (r, _) => ((NeedUpgradeToTranscribeMessageDialog)r).OnUiLanguageChanged());
        Closed += (_, _) => WeakReferenceMessenger.Default.Unregister<UiLanguageChangedMessage>(this);
    }

    private void ApplyDescription()
    {
        var description =
            MyLanguageHelper.Due_to_changes_in_your_subscription_plan__you_no_longer_have_acc_ + "\n";
        for (int i = 0; i < _needUpgradeFeatures.Count; i++)
        {
            var featureAction = _needUpgradeFeatures[i];
            var feature = featureAction.Invoke();
            // With two features A and B, the text is the header, a blank line, then "1. A" and "2.
            // B" on separate lines.
            var featureText = $"\n{i + 1}. {feature}";
            description += featureText;
        }

        description += "\n\n" + MyLanguageHelper.Please_upgrade_your_plan_or_adjust_the_settings_to_disable_these_;
        MessageDescription.Text = description;
    }

    private void OnUiLanguageChanged()
    {
        // The message may arrive on another thread, so the rebuild is queued onto the dialog's UI
        // thread, and its exceptions are logged because no caller would see them there.
        DispatcherQueue?.TryEnqueue(DispatcherQueuePriority.Normal, () =>
        {
            try
            {
                ApplyDescription();
            }
            catch (Exception ex)
            {
                LogManager.GetCurrentClassLogger().Error(ex, "需升級方案提示套用新語系時發生異常。");
            }
        });
    }

    private void BtnOK_Click(object sender, RoutedEventArgs e)
    {
        Ok();
    }

    private void BtnEdit_Click(object sender, RoutedEventArgs e)
    {
        IsEdit = true;
        Hide();
    }
}
