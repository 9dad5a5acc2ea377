/*
 * Checks the software licence and shows dialogs that are meant to appear only once.
 * CheckLicenseAsync queries the licence manager, re-determines the plan and broadcasts a
 * capability check. It then branches on the returned message: an error with no HTTP error state
 * stops recording, queues an alert and restarts sign-in, while other errors are only logged.
 * Otherwise it may show the credit-conversion dialog once. The guide dialogs use saved settings
 * flags so each appears only until it has been shown successfully, and failures from ShowAsync are
 * swallowed.
 */
#nullable disable
namespace Pelbenor.ai.UI;

using NLog;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Services.Interfaces;
using Microsoft.UI.Windowing;
using CommunityToolkit.Mvvm.Messaging;
using Page = Microsoft.UI.Xaml.Controls.Page;
using ListView = Microsoft.UI.Xaml.Controls.ListView;
using UIXAMLAnimationCollection = Microsoft.UI.Xaml.Media.Animation.ConnectedAnimationService;
using System.Net.NetworkInformation;
using Microsoft.UI.Xaml;
using Windows.System;
using Windows.UI.Core;
using Microsoft.UI.Xaml.Input;
using com.dormetro.windows.license.enums;
using Pelbenor.ai.Core.Models;
using Microsoft.UI.Xaml.Controls;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.Dialogs;
using Windows.Graphics;
using Pelbenor.ai.Core.Services;
using com.dormetro.windows.license.structs;
using Windows.ApplicationModel;
using DevWinUI;
using WinUIEx;
using Microsoft.Windows.AppLifecycle;
using Windows.ApplicationModel.Activation;
using Pelbenor.ai.UI.Login;
using Microsoft.Windows.ApplicationModel.Resources;
using Microsoft.UI.Xaml.Media.Imaging;
using Pelbenor.ai.UI.Base;

/// <summary>
/// 主要視窗頁面，用於承載應用程式的主要內容區域
/// </summary>
public sealed partial class MainWindowPage : BaseWindowPage , ISignInFlowHost
{
    private enum ExitBlockReason
    {
        None,
        VisualizeRunning,
        Recording,
        TranscriptEditProcessing,
    }

    #region 方法

    /// <summary>
    /// 檢查軟體授權
    /// </summary>
    private async Task CheckLicenseAsync()
    {
        (LicenseDetectStateEnum, ResponseMessage?) result = await this.MyLicenseManager.DetectLicenseAccessPermissionAsync();

        // The plan and capability broadcast run before the response is inspected, so they happen
        // even when no message comes back.
        MyPelbenorPlanEngine.DeterminePlan();

        WeakReferenceMessenger.Default.Send(new CheckPlanCapabilityMessage(""));

        // A missing response message ends the check with no alert and no dialog.
        if (result.Item2 is not ResponseMessage msg)
        {
            return;
        }

        // An error without an HTTP error state is treated as lost sign-in. A transport-level
        // failure falls through to the logging branch instead.
        if (msg.err && msg.httpErrorState == HttpErrorStateEnum.Non)
        {
            LanguageHelper langHelper = App.GetService<LanguageHelper>();

            // errno 95 selects the duplicate-account text. Any other value, including a missing
            // errno read as 0, gives the expiry text with the number appended, e.g. "(12)".
            bool isDeviceLimitReached = (result.Item2?.errno ?? 0) == 95;
            var errno = result.Item2?.errno;

            WeakReferenceMessenger.Default.Send(new TranscriptRecordStopMessage(""));

            // The texts are built inside a lambda, so they are only produced when the alert's
            // receiver invokes it.
            WeakReferenceMessenger.Default.Send(new AlertErrorMessage(() =>
            {
                return isDeviceLimitReached
                    ? (langHelper.Account_Duplication_Notice_, langHelper.Your_account_has_been_signed_in_on_another_device__Current_opera_)
                    : (langHelper.Sign_in_Expired_Notification_, $"{langHelper.Your_sign_in_has_expired__Please_sign_in_again_to_continue_using_} ({errno})");
            }));

            // Returning here means the credit-conversion check never runs after a forced
            // re-sign-in.
            await SignInLicensePortalAgain(true);
            return;
        }

        if (msg.err == true)
        {
            LogManager.GetCurrentClassLogger().Error("License detection failed in license page => Message: " + result.Item2?.msg);
        }

        try
        {
            // Dynamic access to data.isConverted throws if data is null or the member is missing.
            // The empty catch then skips the dialog.
            if ((bool)((dynamic)msg.data).isConverted && this.MyAppSettings.ShouldDisplayCreditConversion)
            {
                var dialog = new CreditConversionMessageDialog(this.GetBaseWindow());

                await dialog.ShowAsync();

                // The flag is cleared and saved only after the dialog closes, so it is shown once.
                this.MyAppSettings.ShouldDisplayCreditConversion = false;
                this.MyAppSettings.Save();
            }
        }
        catch { }
    }

    /// <summary>
    /// 顯示訊息對話框 
    /// </summary>
    private async Task ShowMessageDialogAsync(Action<MessageDialog> setContent)
    {
        var dialog = new MessageDialog
        {
            RequestedTheme = CurrentTheme,
            XamlRoot = this.XamlRoot
        };

        // The caller sets the title and content before the dialog is shown.
        setContent(dialog);

        try
        {
            await dialog.ShowAsync();
        }
        catch (Exception)
        {
        }

        await Task.CompletedTask;
    }

    /// <summary>
    /// 顯示預設指南對話框
    /// </summary>
    private async Task ShowPresetGuideDialogAsync()
    {
        if (MyAppSettings.PresetGuideHadSeen)
        {
            return;
        }

        var dialog = new PresetGuideDialog(this.GetBaseWindow());

        try
        {
            await dialog.ShowAsync();

            // The flag is set only if ShowAsync completed without throwing, so a failed show is
            // retried on a later call.
            this.MyAppSettings.PresetGuideHadSeen= true;
            this.MyAppSettings.Save();
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// 顯示快速入門指南對話框
    /// </summary>
    private async Task ShowQuickStartGuideDialogAsync()
    {
        if (MyAppSettings.QuickStartGuideHadSeen)
        {
            return;
        }

        var dialog = new QuickStartGuideDialog(this.GetBaseWindow());

        try
        {
            await dialog.ShowAsync();

            // Same rule as the preset guide: the flag persists only after a successful show.
            this.MyAppSettings.QuickStartGuideHadSeen = true;
            this.MyAppSettings.Save();
        }
        catch (Exception)
        {
        }
    }

    #endregion
}
