/*
 * Runs the licence sign-in sequence for the main window page and, once it settles, hands the
 * signed-in account to the app's services. LoginWorker detects the licence state, checks the
 * profile, and loops through no-internet and sign-in dialogs until the state is neither
 * ProductNotFeasible nor a Personal-mode NoAnyLicense. ShowActivationDialogAsync turns the login
 * dialog's result into a SignInLoginOutcome. It returns null after a mode switch so LoginWorker
 * shows the dialog again, and starts a new LoginWorker after a submitted sign-in. Both methods
 * read and change MyLicenseManager's shared mode, user id, email and token, and LoginWorker stores
 * each detected state in CurrentLicenseDetectState.
 */
using CommunityToolkit.WinUI;
using CsvHelper.Configuration;
using DevWinUI;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media.Animation;
using NAudio.Wave;
using System;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Pelbenor.ai.Core.Features.FileTranscriptionModule.Services;
using Pelbenor.ai.Core.Services.LocalAi;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.License;
using com.dormetro.windows.license.enums;
using com.dormetro.windows.license.structs;
using com.dormetro.windows.license.utils;
using NLog;
using Pelbenor.ai.Core.Features.VisualSummaryModule.Interfaces;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Core.Services.Interfaces;
using Pelbenor.ai.UI.Dialogs;
using WinUIEx;

namespace Pelbenor.ai.UI
{
    public sealed partial class MainWindowPage : BaseWindowPage, ISignInFlowHost
    {
        /// <summary>
        /// When a dialog yields a result, that value is returned at once and the setup steps at the
        /// end are skipped. Those steps therefore run only in the pass that reaches the end, such
        /// as the nested LoginWorker started by ShowActivationDialogAsync.
        /// </summary>
        private async Task<SignInLoginOutcome> LoginWorker() 
        {
            // 1. detect the result of login page
            LicenseDetectStateEnum state;
            (LicenseDetectStateEnum, ResponseMessage?) detectResult = (LicenseDetectStateEnum.NotAuthorized, null);

            var allowCancel = App.TryGetService<IWindowBehaviorService>()?.IsTrayAvailable ?? false;
            // The ResponseMessage half of this tuple stays in detectResult until the credit
            // conversion check at the end, unless a later detection replaces it.
            detectResult = await MyLicenseManager.DetectLicenseAccessPermissionAsync();

            state = detectResult.Item1;
            CurrentLicenseDetectState = state;

            string utoken = string.Empty;
            // Only states other than NotAuthorized and ProductNotFeasible get a profile check. A
            // failed profile fetch or an empty user id downgrades the state to ProductNotFeasible,
            // so the sign-in dialog loop below runs.
            if (state != LicenseDetectStateEnum.NotAuthorized && state != LicenseDetectStateEnum.ProductNotFeasible)
            {
                // The registry email is preferred; the profile's email fills in only when the
                // registry gives an empty string.
                utoken = MyLicenseManager.GetAccountMailFromRegedit();

                var profile = await MyLicenseManager.GetProfileInfo();
                if (profile.err || string.IsNullOrEmpty(MyLicenseManager.userId))
                {
                    state = LicenseDetectStateEnum.ProductNotFeasible;
                }
                else if (string.IsNullOrEmpty(utoken))
                {
                    utoken = MyLicenseManager.eMail ?? string.Empty;
                }
            }

            // Any other state, NotAuthorized included, skips the dialogs and goes straight to the
            // setup below.
            while (state == LicenseDetectStateEnum.ProductNotFeasible || (state == LicenseDetectStateEnum.NoAnyLicense && MyLicenseManager.CurrentMode == LicenseModeEnum.Personal))
            {
                // 2. if there's no internet, show the no internet detect dialog
                // 3. if the user close the dialog manually, we will continue to show the dialog.
                while (!LicenseManager.IsNetworkAvailableEx(0))
                {
                    var noInternetDialog = new LicenseNoInternetDialog() { RequestedTheme = CurrentTheme, XamlRoot = MyWindowPage.XamlRoot };
                    try
                    {
                        await noInternetDialog.ShowAsync();
                    }
                    catch
                    {
                        // wait a sec, other windows are preparing.
                        await Task.Delay(1000);
                    }
                }

                // 4. if it is login fail state, we will show the activation dialog again.
                if (state == LicenseDetectStateEnum.ProductNotFeasible)
                {
                    // Each null from ShowActivationDialogAsync means the mode was switched, so the
                    // loop runs again for the new mode; for example, Personal switches to
                    // Enterprise and the Enterprise dialog follows. An exception logs, waits a
                    // second and leaves this loop. The state is still ProductNotFeasible, so the
                    // outer loop checks the network and comes back here.
                    var shouldContinue = true;
                    while (shouldContinue)
                    {
                        // The mode can change between passes, so the API proxy is set to match it
                        // before each dialog opens.
                        SwitchLicenseApiProxy(MyLicenseManager.CurrentMode);

                        try
                        {
                            switch (MyLicenseManager.CurrentMode)
                            {
                                case LicenseModeEnum.Personal:
                                    {
                                        // The first argument is the mode shown; the second is the
                                        // mode taken on a switch request.
                                        var dr = await ShowActivationDialogAsync(LicenseModeEnum.Personal, LicenseModeEnum.Enterprise);
                                        if (dr != null)
                                            return dr.Value;

                                        break;
                                    }

                                case LicenseModeEnum.Enterprise:
                                    {
                                        var dr = await ShowActivationDialogAsync(LicenseModeEnum.Enterprise, LicenseModeEnum.Personal);
                                        if (dr != null)
                                            return dr.Value;

                                        break;
                                    }

                            }
                        }
                        catch (Exception ex)
                        {
                            LogManager.GetCurrentClassLogger().Log(LogLevel.Error, $"對話框狀態 {MyLicenseManager.CurrentMode} 發生錯誤 : {ex.Message}");

                            await Task.Delay(1000);
                            shouldContinue = false;
                        }
                    }
                }

                // 5. if the user click the login button, we will manually login the account.
                if (state == LicenseDetectStateEnum.NoAnyLicense && MyLicenseManager.CurrentMode == LicenseModeEnum.Personal)
                {
                    // In Personal mode with no licence, the activation dialog is shown and the
                    // licence is detected again. The outer loop ends only when the new state falls
                    // outside its condition.
                    var activationDialog = new LicenseActivationDialog() { RequestedTheme = CurrentTheme, XamlRoot = MyWindowPage.XamlRoot };
                    try
                    {
                        await activationDialog.ShowAsync();
                    }
                    catch
                    {
                        // A dialog that fails to show still leads on to the new detection after
                        // this one-second wait.
                        await Task.Delay(1000);
                    }


                    detectResult = await MyLicenseManager.DetectLicenseAccessPermissionAsync();

                    state = detectResult.Item1;
                    CurrentLicenseDetectState = state;

                    // The profile is fetched only when a Viliable detection leaves the user id
                    // empty.
                    if (state == LicenseDetectStateEnum.Viliable && string.IsNullOrEmpty(MyLicenseManager.userId))
                    {
                        var tmpR = await MyLicenseManager.GetProfileInfo();
                        if (!tmpR.err && string.IsNullOrEmpty(utoken))
                        {
                            utoken = MyLicenseManager.eMail ?? string.Empty;
                        }
                    }
                }
            }

            if (state != LicenseDetectStateEnum.Viliable)
            {
                // Ending here without Viliable only logs a warning; setup goes on anyway.
                NLog.LogManager.GetCurrentClassLogger().Warn($"登入成功但 => license mode: {MyLicenseManager.CurrentMode}, state: {state}");
            }

            // The user is switched to the current mode and id before the services below receive
            // their site and token.
            await SwitchUserAsync(MyLicenseManager.CurrentMode, MyLicenseManager.userId);

            // The image and transcription services take the same site mode and token as the
            // licence manager.
            ViewModel.ApiSite = Api.ApiSite;
            VisualizedImageService.SetApiSite(MyLicenseManager.ApiSiteMode);
            VisualizedImageService.SetToken(MyLicenseManager.Token);
            TranscriptionBatchApiService.SetApiSite(MyLicenseManager.ApiSiteMode);
            TranscriptionBatchApiService.SetToken(MyLicenseManager.Token);
            // AppSettings.AppServiceUrl points a run at another app service; empty keeps the site's.
            if (!string.IsNullOrEmpty(MyAppSettings.AppServiceUrl))
            {
                // With AppServiceUrl X, the endpoints become X/core/api/visual-mode/generate and
                // X/core/api/transcription/batch.
                VisualizedImageService.SetEndpoint($"{MyAppSettings.AppServiceUrl}/core/api/visual-mode/generate");
                TranscriptionBatchApiService.SetEndpoint($"{MyAppSettings.AppServiceUrl}/core/api/transcription/batch");
            }

            if (App.GetService<ExperimentalFeatureService>().IsEnabled)
            {
                // Runs in the background and is not awaited, so sign-in does not wait for the
                // model sync, and errors inside are not seen here.
                _ = Task.Run(async () =>
                {
                    var svc = App.GetService<LocalAiModelService>();
                    svc.SweepStagingOrphans();
                    await svc.SyncInfosAsync();
                });
            }

            // The restore tasks are not awaited. A service that is not registered is skipped by
            // the null-conditional call.
            App.TryGetService<IVisualSummaryBatchService>()?.RestoreAndStartAsync();
            App.TryGetService<Pelbenor.ai.Core.Features.FileTranscriptionModule.Interfaces.IFileTranscriptionBatchService>()?.RestoreAndStartAsync();


            // The plan is decided after the account and service tokens are set.
            MyPelbenorPlanEngine.DeterminePlan();

            App.UpdateDeveloperWindow();

            // rm.data is read through dynamic. If isConverted is missing or not a bool, the binder
            // throws, the empty catch ignores it, and sign-in still completes. The dialog appears
            // once, because the flag is cleared and saved after it closes.
            if (detectResult.Item2 is ResponseMessage rm)
            {
                try
                {
                    // 跟 PelbenorApi 抓取的狀態欄位
                    if ((bool)((dynamic)rm.data).isConverted &&
                        MyAppSettings.ShouldDisplayCreditConversion)
                    {
                        var dlg = new CreditConversionMessageDialog(
                                            this.GetBaseWindow());
                        await dlg.ShowAsync();
                        MyAppSettings.ShouldDisplayCreditConversion = false;
                        MyAppSettings.Save();
                    }
                }
                catch { }
            }

            return SignInLoginOutcome.Completed;
        }
        // Shows the sign-in dialog for the current mode (selectedFirst). Cancel ends the run,
        // an interrupt from the account chooser goes back to it, and a mode switch changes to
        // selectedSecond and returns null so LoginWorker shows the dialog again. After a
        // submitted sign-in the licence is detected again by a fresh LoginWorker pass.
        private async Task<SignInLoginOutcome?> ShowActivationDialogAsync(
            LicenseModeEnum selectedFirst,
            LicenseModeEnum selectedSecond)
        {
            // Cancel is offered only when a tray is available, and is false when the behaviour
            // service is not registered.
            var allowCancel = App.TryGetService<IWindowBehaviorService>()?.IsTrayAvailable ?? false;
            var result = await ShowLoginDialogAsync(selectedFirst, allowCancel);
            switch (result.Outcome)
            {
                case Login.LoginDialogOutcome.Cancelled:
                    return SignInLoginOutcome.Cancelled;
                case Login.LoginDialogOutcome.Interrupted:
                    return SignInLoginOutcome.SwitchAccountRequested;
                case Login.LoginDialogOutcome.SwitchMode:
                    MyLicenseManager.SwitchLicenseMode(selectedSecond);
                    return null;
                default:
                    // The nested pass's outcome travels back through this return, and the calling
                    // LoginWorker returns it unchanged.
                    return await LoginWorker();
            }
        }
    }
}
