using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.WinUI;
using com.dormetro.windows.license;
using com.dormetro.windows.license.utils;
using LicenseManager = com.dormetro.windows.license.utils.LicenseManager;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using NLog;
using System.ComponentModel;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Core.Services.Interfaces;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.Dialogs;
using Pelbenor.ai.UI.UserControls;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.Windows.AppLifecycle;
using Microsoft.Windows.AppNotifications;
using Microsoft.Windows.AppNotifications.Builder;
using Pelbenor.ai.UI.Animations;
using Pelbenor.ai.UI.Helpers;
using WinUIEx;

#if PROD
using QuanoDex;
#endif

namespace Pelbenor.ai.UI;
public sealed partial class MainWindowPage
{



    private void OnDeveloperApiSiteModeChanged(object r, DeveloperApiSiteModeChangedMessage m) => MyDispatcherQueue.TryEnqueue(async () =>
    {
        try
        {
            if (IsTranscriptEditProcessing())
            {
                AlertTranscriptEditInProgress();
                return;
            }

            if (!MyLicenseManager.SwitchApiSite(m.Value))
            {
                LogManager.GetCurrentClassLogger().Warn(
                    $"切換 API 站點失敗，維持原站別 => target={m.Value}, actual={MyLicenseManager.ApiSiteMode}");
                App.UpdateDeveloperWindow();
                return;
            }

            WeakReferenceMessenger.Default.Send(new LoggedInUserChangeMessage(null));
            await SignInLicensePortalAgain(false);
        }
        catch (Exception ex)
        {
            App.LogException(ex, nameof(MainWindowPage_Loaded));
            await AlertMessage(SwitchAccountFailedTitle, SwitchAccountFailedMessage);
        }
    });



    /// <summary>
    /// 從 [帳號有異動訊息] 收到後的後續流程
    /// </summary>
    private void OnLicenseChanged(object r, LicenseChangedMessage m) => MyDispatcherQueue.TryEnqueue(async () =>
    {
        try 
        { 
            var isByAuth = m.Value;
            await SignInLicensePortalAgain(isByAuth); 
        }
        catch (Exception ex) 
        { 
            App.LogException(ex, nameof(MainWindowPage_Loaded)); 
            await AlertMessage(SwitchAccountFailedTitle, SwitchAccountFailedMessage);
        }
    });



    /// <summary>
    /// 從 [方案資訊有異動] 訊息收到後的後續流程
    /// </summary>
    private void OnPlanChanged(object r, PlanChangedMessage m) => MyDispatcherQueue.TryEnqueue(() =>
    {
        AiChatButton.Visibility = MyLicenseManager.Capability.HasFlag(
            LicenseManager.CapabilityFlags.AiChat) ? Visibility.Visible : Visibility.Collapsed;

        TextAssistantButton.Visibility = MyLicenseManager.Capability.HasFlag(
            LicenseManager.CapabilityFlags.TextAssistant) ? Visibility.Visible : Visibility.Collapsed;

        TwoWayTranslationButton.Visibility = MyLicenseManager.Capability.HasFlag(
            LicenseManager.CapabilityFlags.TranscriptBiDirectionalTranslation) ? Visibility.Visible : Visibility.Collapsed;

        ViewModel.IsShowTitleToolbox = AiChatButton.Visibility == Visibility.Visible ||
                           TextAssistantButton.Visibility == Visibility.Visible ||
                           TwoWayTranslationButton.Visibility == Visibility.Visible;
    });



    /// <summary>
    /// 從 [顯示一個通知] 訊息收到後的後續流程
    /// </summary>
    private void OnGlobalToast(object r, GlobalToastMessage m) => MyDispatcherQueue.TryEnqueue(async () =>
    {
        NotificationQueue.Children.Clear();
        var toast = new InfoBar { Title = m.Value.title, Message = m.Value.message, IsOpen = true };
        NotificationQueue.Children.Add(toast);
        await Task.Delay(3000);
        NotificationQueue.Children.Remove(toast);
    });



    /// <summary>
    /// 從 [顯示 CustomContentDialog] 訊息收到後的後續流程
    /// </summary>
    private void OnAlertError(object r, AlertErrorMessage m) => 
        MyDispatcherQueue.TryEnqueue(async () => { await AlertMessage(m.Value); });



    /// <summary>
    /// 從[開始轉譯/停止轉譯]按鈕的狀態
    /// </summary>
    private (string,string) GetStopCancelTexts() => (MyLanguageHelper.Stop_, MyLanguageHelper.Cancel_);
}
