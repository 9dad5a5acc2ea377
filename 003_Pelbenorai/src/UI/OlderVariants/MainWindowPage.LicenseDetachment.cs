// Older, uncalled form of the errno-95 license-detachment handling (MainWindowPage.MeetingsAndAccounts.cs does it now); kept out of the build (<Compile Remove="src\UI\OlderVariants\**" />).
using System.Security.Claims;
using Pelbenor.ai.Core;
using Pelbenor.ai.Core.Data;
using Pelbenor.ai.Core.Enums;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services.Interfaces;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.BackgroundTaskManager;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.Dialogs;
using Pelbenor.ai.UI.Helpers;
using Pelbenor.ai.UI.Login;
using Pelbenor.ai.UI.Settings;
using CommunityToolkit.WinUI;
using com.dormetro.windows.license.enums;
using DevWinUI;
using Microsoft.UI;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using NLog;
using WinUIEx;
using com.dormetro.windows.license.structs;
using Pelbenor.ai.UI.ModelManager;
using WinAppTools.AutoUpdate;
using Windows.Services.Store;
using Windows.Storage;
using DispatcherQueue = Microsoft.UI.Dispatching.DispatcherQueue;

#if !PACKAGE
using LicenseManager = com.dormetro.windows.license.utils.LicenseManager;
#else
using WindowMessageMonitor = WinUIEx.Messaging.SwapDevicesMonitor;
using Windows.ApplicationModel.Activation;
#endif

namespace Pelbenor.ai.UI;

public sealed partial class MainWindowPage
{
    public void HandleLicenseDetachmentNotifier(LicenseDetachmentInfo detachmentInfo) {
        ExceptionLogger?.LogInformation($"(TID: {Environment.CurrentManagedThreadId}) CheckingPopup - HandleLicenseDetachmentNotifier: {detachmentInfo.DeviceIdentifier}, DetachState: {(int)detachmentInfo.DetachmentReason}, UpdateState: {(int)detachmentInfo.UpdateResult}");

        var account = !string.IsNullOrEmpty(detachmentInfo.DeviceIdentifier)
            ? $"Account: {detachmentInfo.DeviceIdentifier}"
            : "";

        ExceptionLogger.SetMetadata(account);
        ExceptionLogger.LogException(new Exception(), ReportType.HandleLicenseDetachmentNotifier);

        bool isDeviceLimitReached = detachmentInfo.DetachmentReason == LoginLimitDetectState.AccountDuplicationVersion;
		
        var languageHelper = MyLanguageHelper;

		int? errno = LicenseHelper.TryGetCode(detachmentInfo.DetachmentReason, out int errorCode) ? (int)errorCode : null;

        var msgArgs = (!isDeviceLimitReached)
            ? (languageHelper.Sign_in_Expired_Notification_, $"{languageHelper.Your_sign_in_has_expired__Please_sign_in_again_to_continue_using_} ({errno})")
            : (languageHelper.Account_Duplication_Notice_, languageHelper.Your_account_has_been_signed_in_on_another_device__Current_opera_);

        var dialog = new NotifierDialog(
            msgArgs.Item1,
            msgArgs.Item2,
            null,
            MyConfigData,
            ContentDialogButton.Primary,
            MyLanguageHelper.Sign_In,
            MyLanguageHelper.Ok);

        dialog.PrimaryButtonClick += ((s, e) =>
        {
            LicenseHelper.ShowCurrentLicenseWebPage(MyLicenseManager.BaseConfig, MyAppSettings.UiLanguage);
        });

        var dlgResult = dialog.TryShowAsync();
    }
}
