/*
 * Shows the user's cloud translation channels as a list and lets them create, edit, start and stop
 * channels, or leave the page. The constructor sets up a CloudTranslationModule with the license
 * mode, token and API site, then hands page methods to the view model as delegates. The view
 * model's commands call back into the page, which opens the editor windows and dialogs and raises
 * events for the host page. Loaded subscribes to UI language messages and reloads the channels;
 * Unloaded unsubscribes. Pointer and flyout handlers fade each item's option and edit buttons in
 * and out, using _currentMenuOpenBorder to keep them visible while a menu is open.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Input;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using Pelbenor.ai.Core.Models;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Pelbenor.ai.Core.Llm;
using Pelbenor.ai.Core.Features.CloudTranslation;
using Pelbenor.ai.Core.Features.CloudTranslation.Models;
using Pelbenor.ai.Core;
using Pelbenor.ai.UI.Dialogs;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.Core.Helpers;
using CommunityToolkit.Mvvm.Messaging;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Languages;
using com.dormetro.windows.suncake.enums;
using Pelbenor.ai.Core.Extensions;
using Microsoft.UI.Dispatching;

namespace Pelbenor.ai.UI.FeaturePages;

public sealed partial class LiveTranslationChannelManagementPage : BaseWindowPage
{
    /// <summary>
    /// ExitEvent, StartSelectedChannel and StopChannelConnect are raised only by ExitPage,
    /// StartChannel and StopChannel, so the host page decides what navigating away, starting or
    /// stopping actually does.
    /// </summary>
    public event RoutedEventHandler ExitEvent;
    public event EventHandler<ChannelInfo> StartSelectedChannel;
    public event EventHandler StopChannelConnect;
    public LiveTranslationChannelManagementPageViewModel ViewModel { get; }
    public AppSettings MyAppSettings { get; }
    public PelbenorPlanEngine MyPelbenorPlanEngine { get; }

    /// <summary>
    /// Border of the list item whose option menu is open. Opening sets it and Closed clears it, and
    /// PointerExited checks it so the buttons stay visible while the flyout covers them.
    /// </summary>
    private Border _currentMenuOpenBorder;

    public LiveTranslationChannelManagementPage()
    {
        // The view model is assigned before InitializeComponent, so it already exists when the
        // XAML is built.
        ViewModel = new LiveTranslationChannelManagementPageViewModel();
        
        InitializeComponent();

        // 初始化 Core 模块
        MyAppSettings = App.GetService<AppSettings>();
        MyPelbenorPlanEngine = App.GetService<PelbenorPlanEngine>();
       
        // The view model holds delegates rather than a page reference. Windows, dialogs, the toast
        // and host events stay in the page, and the view model's commands reach them only through
        // these calls.
        ViewModel.CreateChannel = CreateChannel;
        ViewModel.EditChannel = EditChannel;
        ViewModel.StartChannel = StartChannel;
        ViewModel.StopChannel = StopChannel;
        ViewModel.ExitPage = ExitPage;
        ViewModel.ShowComfirmDialog = ShowComfirmDialog;
        ViewModel.ShowMessageDialog = ShowMessageDialog;
        ViewModel.ShowCopySuccessedToastNotification = ShowCopySuccessedToastNotification;

        // Cloud Translation Module
        var licenseManager = App.GetService<com.dormetro.windows.license.utils.LicenseManager>();
        ViewModel.cloudTranslation = new CloudTranslationModule();
        // The license-library mode is mapped onto the cloud module's enum. Any mode other than
        // Personal is treated as Enterprise.
        var licenseMode = licenseManager.CurrentMode == com.dormetro.windows.license.enums.LicenseModeEnum.Personal ? 
            com.dormetro.windows.suncake.enums.LicenseModeEnum.Standard : com.dormetro.windows.suncake.enums.LicenseModeEnum.Enterprise;
        ViewModel.cloudTranslation.SetLicenseMode(licenseMode);
        ViewModel.cloudTranslation.SetToken(licenseManager.Token);
        try
        {
            // If the site conversion throws, the error is only logged and construction continues
            // without setting an API site.
            var service = ApiSiteHelper.ToCloudTranslationSite(com.dormetro.windows.license.utils.Api.ApiSite);
            ViewModel.cloudTranslation.SetApiSite(service);
        }
        catch (Exception ex)
        {
            NLog.LogManager.GetCurrentClassLogger().Error("雲端翻譯設定service site 失敗: " + ex.Message);
        }

        Loaded += async (s, e) =>
        {
            // Falls back to App.MainWindow when GetBaseWindow returns null.
            ViewModel.parentWindow = GetBaseWindow() ?? App.MainWindow;
            // 訂閱 UI 語言變化訊息（對齊 AppHeaderUserControl 的用法）
            if (!WeakReferenceMessenger.Default.IsRegistered<UiLanguageChangedMessage>(this))
            {
                // WeakReferenceMessenger throws if the same recipient registers twice for one
                // message type. Loaded can fire again after an Unloaded, so the registration is
                // checked first.
                WeakReferenceMessenger.Default.Register<UiLanguageChangedMessage>(this, (r, m) =>
                {
                    ((LiveTranslationChannelManagementPage)r).OnUiLanguageChanged();
                });
            }
            
            // Channels are fetched again on every load, so the list reflects the service each time
            // the page is shown.
            await LoadChannelsAsync();
        };

        Unloaded += (s, e) =>
        {
            // 取消訂閱 UI 語言變化訊息，避免記憶體洩漏
            WeakReferenceMessenger.Default.Unregister<UiLanguageChangedMessage>(this);
        };
    }

    #region 語言處理（對齊 AppHeaderUserControl 的做法）
    /// <summary>
    /// Language messages can arrive on any thread. The refresh is queued on this page's
    /// DispatcherQueue so localized texts update on the UI thread.
    /// </summary>
    private void OnUiLanguageChanged()
    {
        // 確保在 UI 執行緒觸發 UI 層的本地化刷新
        DispatcherQueue.TryEnqueue(new DispatcherQueueHandler(() =>
        {
            ViewModel.RefreshLocalizedTexts();
        }));
    }
    #endregion

    /// <summary>
    /// Loading turns on, channels are fetched, and the existing collection is reused or created and
    /// then filled with prepared copies. If the fetch throws, the old list is kept because clearing
    /// happens only after a successful fetch. Any error is swallowed, and finally always turns
    /// loading off.
    /// </summary>
    private async Task LoadChannelsAsync()
    {
        if (ViewModel.cloudTranslation == null) return;
        try
        {
            ViewModel.SetLoading(true);
            var channels = await ViewModel.cloudTranslation.GetChannelsAsync();

            if (ViewModel.Channels == null)
            {
                ViewModel.Channels = new ObservableCollection<ChannelInfo>();
            }
            else
            {
                ViewModel.Channels.Clear();
            }

            foreach (var ch in channels)
            {
                // 重要：不要直接操作 View Model 的集合中的元素，因為 ViewModel 的 Equals 是自訂的，不會反應 Capacity 的差異
                var processedItem = ch.Copy(); 
                // The QR target is the viewer page URI plus the channel code as query parameter s.
                // For a viewer URI U and code ABC this gives U?s=ABC.
                processedItem.QrCodeUrl = $"{ViewModel.cloudTranslation.GetViewerPageUri()}?s={ch.Code}";
                ViewModel.AddChannel(processedItem);
                
            }
        }
        catch (Exception)
        {
        }
        finally
        {
            ViewModel.SetLoading(false);
        }
    }

    #region Event Handlers

    private void QRCodeCard_PointerEntered(object sender, PointerRoutedEventArgs e)
    {
        // Shows a hand cursor while the pointer is over the QR card; setting it to null in
        // PointerExited restores the default.
        ProtectedCursor = InputSystemCursor.Create(InputSystemCursorShape.Hand);
    }

    private void QRCodeCard_PointerExited(object sender, PointerRoutedEventArgs e)
    {
        ProtectedCursor = null;
    }

    private void ChannelListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (sender is ListView listView)
        {
            if (listView.SelectedItem is ChannelInfo channel)
            {
                ViewModel.SelectedChannel = channel;
                return;
            }
        }
        // Any selection that isn't a ChannelInfo clears SelectedChannel, and StartChannel then
        // does nothing.
        ViewModel.SelectedChannel = null;
    }

    private void ChannelItemBorder_PointerEntered(object sender, PointerRoutedEventArgs e)
    {
        if (sender is Border border)
        {
            UpdateListItemToolButtonVisibility(border.DataContext, true);
        }
    }

    private void ChannelItemBorder_PointerExited(object sender, PointerRoutedEventArgs e)
    {
        if (sender is Border border)
        {
            // The item whose menu is open keeps its buttons; ChannelOptionFlyout_Closed hides them
            // instead.
            if (border != _currentMenuOpenBorder)
                UpdateListItemToolButtonVisibility(border.DataContext, false);
        }
    }

    /// <summary>
    /// Finds the realized container for a data item. When the item has no container, for example
    /// because it is scrolled out of a virtualized list, nothing changes. Only Opacity is set, so
    /// the buttons keep their layout space and can still take input while transparent.
    /// </summary>
    private void UpdateListItemToolButtonVisibility(object item, bool isVisible)
    {
        // 根據當前 ListView 中的項和 SelectedItem.DataContext 的對比，找到相應的 ListViewItem
        var container = ChannelListView.ContainerFromItem(item);
        if (container is ListViewItem listViewItem)
        {
            // 獲取 DataTemplate 渲染的 Border
            if (listViewItem.ContentTemplateRoot is Border contentBorder)
            {
                // 顯示或隱藏 OptionButton
                if (contentBorder.FindName("OptionButton") is Button optionButton)
                {
                    optionButton.Opacity = isVisible ? 1 : 0;
                }

                // 顯示或隱藏 EditButton
                if (contentBorder.FindName("EditButton") is Button editButton)
                {
                    editButton.Opacity = isVisible ? 1 : 0;
                }
            }
        }
    }

    /// <summary>
    /// The menu belongs to the nearest ancestor Border's ContextFlyout. It is shown anchored at the
    /// button rather than at the pointer, and nothing happens if there is no MenuFlyout.
    /// </summary>
    private void OptionButton_Click(object sender, RoutedEventArgs e)
    {
        Button optionButton = (Button)sender;

        // 找到 Button 父控件（假設是 Border），並顯示其 ContextFlyout
        var contentGrid = VisualHelper.GetAncestorOfType<Border>(optionButton);
        if (contentGrid != null)
        {
            if (contentGrid.ContextFlyout is MenuFlyout flyout)
            {

                // 手動顯示 MenuFlyout，並打開菜單
                flyout.ShowAt(optionButton);

                // 菜單打開時，確保按鈕保持可見
                optionButton.Opacity = 1;
            }
        }
    }
    #endregion Event Handlers

    #region ViewModel actions

    /// <summary>
    /// Opens the editor modal and waits for it to close. Only a confirmed result is used: its
    /// languages are saved to settings, then the channel is created. Loading covers only the
    /// service call, and errors appear in a message dialog instead of being thrown.
    /// </summary>
    private async Task CreateChannel()
    {
        if (ViewModel.cloudTranslation == null) return;

        var parent = GetBaseWindow();
        var window = new CloudTranslationChannelEditorModalWindow(parent);
        await window.ShowModalAsync(BaseModalWindow.ModalType.ParentCenter); // 等待對話框關閉

        if (window.IsConfirmed && window.ResultChannel != null)
        {
            await new CloudTranslationSettingsService().SaveCloudTranslationLanguagesAsync(window.ResultChannel.Languages.ToList());

            // The requested voice is the opposite of the user's effective gender: Female becomes
            // Male, and any other result becomes Female.
            var voiceGender = LanguageInfo.ResolveEffectiveGender(MyAppSettings.VoiceGender) == LanguageInfo.VoiceGender.Female
                ? com.dormetro.windows.suncake.enums.VoiceGenderEnum.Male
                : com.dormetro.windows.suncake.enums.VoiceGenderEnum.Female; // 對方的性別與自己相反

            var llmType = MyPelbenorPlanEngine.GetLlmType();
            // isFgs goes to the service and is also stored on the new item, because the list item
            // is built locally rather than reloaded.
            var isFgs = llmType == LlmType.FgsFineTuned;
            var license = MyPelbenorPlanEngine.GetCustomizedLicense().LicenseProtalConvertToCloudLicenseSafely();

            try
            {
                ViewModel.SetLoading(true);
                var newChannel = await ViewModel.cloudTranslation.CreateChannelAsync(
                    window.ResultChannel.Title,
                    window.ResultChannel.Capacity,
                    [voiceGender],
                    window.ResultChannel.Languages,
                    isFgs,
                    license
                );

                if (newChannel != null)
                {
                    // 重要：不要直接操作 View Model 的集合中的元素，因為 ViewModel 的 Equals 是自訂的，不會反應 Capacity 的差異
                    var processedItem = newChannel.Copy();
                    processedItem.QrCodeUrl = $"{ViewModel.cloudTranslation.GetViewerPageUri()}?s={processedItem.Code}";
                    processedItem.IsFGSession = isFgs;
                    processedItem.IsEditable = true;
                    // New channels are inserted at the top directly instead of through AddChannel,
                    // so they appear first until the next reload.
                    ViewModel.Channels.Insert(0, processedItem);
                }
            }
            catch (Exception ex)
            {
                // Shows a title of Error_ and the exception message. The list is left unchanged.
                await ShowMessageDialog(() => new ValueTuple<string, string>(MyLanguageHelper.Error_, ex.Message));
            }
            finally
            {
                ViewModel.SetLoading(false);
            }
        }
    }

    /// <summary>
    /// The original channel and the edited title, capacity and languages go to the service. The
    /// view model is updated with the editor's ResultChannel only after that call succeeds, so a
    /// failure leaves the list as it was.
    /// </summary>
    private async Task EditChannel(ChannelInfo channel)
    {
        if (ViewModel.cloudTranslation == null) return;
        // 實際編輯對話框處理
        var parent = GetBaseWindow();
        var window = new CloudTranslationChannelEditorModalWindow(parent, channel);
        await window.ShowModalAsync(BaseModalWindow.ModalType.ParentCenter); // 等待對話框關閉

        if (window.IsConfirmed && window.ResultChannel != null)
        {
            try
            {
                ViewModel.SetLoading(true);
                await ViewModel.cloudTranslation.ModifyChannelAsync(
                    channel,
                    window.ResultChannel.Title,
                    window.ResultChannel.Capacity,
                    window.ResultChannel.Languages
                );

                ViewModel.UpdateChannel(window.ResultChannel);
            }
            catch (Exception ex)
            {
                await ShowMessageDialog(() => new ValueTuple<string, string>(MyLanguageHelper.Error_, ex.Message));
            }
            finally
            {
                ViewModel.SetLoading(false);
            }
        }
    }

    /// <summary>
    /// Returns a completed task because the view model expects a Task. With no selected channel, no
    /// event is raised.
    /// </summary>
    private Task StartChannel()
    {
        // Invoke the event to notify the parent page
        if (ViewModel.SelectedChannel != null)
        {
            StartSelectedChannel?.Invoke(this, ViewModel.SelectedChannel);
        }

        return Task.CompletedTask;
    }

    private void StopChannel()
    {
        // Invoke the event to notify the parent page
        StopChannelConnect?.Invoke(this, EventArgs.Empty);
    }

    private void ExitPage()
    {
        ExitEvent?.Invoke(this, new RoutedEventArgs());
    }

    /// <summary>
    /// Builds a confirmation dialog in the parent window's theme and attaches it to this page's
    /// XamlRoot. If ShowAsync throws, for example because another ContentDialog is already open,
    /// the exception is ignored and IsOK is returned as the dialog left it.
    /// </summary>
    private async Task<bool> ShowComfirmDialog(Func<(string,string)> contentProvider)
    {
        var parent = GetBaseWindow();
        var dialog = new MessageComfirmationDialog
        {
            RequestedTheme = parent.ActiveTheme,
            XamlRoot = this.XamlRoot
        };
        dialog.SetMessage(contentProvider);

        try
        {
            await dialog.ShowAsync();
        }
        catch (Exception)
        {
            // Ignore exceptions
        }

        return dialog.IsOK;
    }
    /// <summary>
    /// Same setup as ShowComfirmDialog, but the result is not reported; failures to show are
    /// ignored.
    /// </summary>
    private async Task ShowMessageDialog(Func<(string, string)> contentProvider)
    {
        var parent = GetBaseWindow();
        var dialog = new MessageDialog
        {
            RequestedTheme = parent.ActiveTheme,
            XamlRoot = this.XamlRoot
        };
        dialog.SetMessage(contentProvider);

        try
        {
            await dialog.ShowAsync();
        }
        catch (Exception)
        {
            // Ignore exceptions
        }
    }

    #endregion;

    #region MenuFlyout 顯示狀態管理

    /// <summary>
    /// Remembers the trigger's ancestor Border and forces both of its buttons fully visible, so
    /// moving the pointer into the menu doesn't fade them.
    /// </summary>
    private void ChannelOptionFlyout_Opening(object sender, object e)
    {
        if (sender is MenuFlyout flyout && flyout.Target is Button triggerButton)
        {
            _currentMenuOpenBorder = VisualHelper.GetAncestorOfType<Border>(triggerButton);
            if (_currentMenuOpenBorder != null)
            {
                if (_currentMenuOpenBorder.FindName("OptionButton") is Button optionButton)
                {
                    optionButton.Opacity = 1;
                }
                if (_currentMenuOpenBorder.FindName("EditButton") is Button editButton)
                {
                    editButton.Opacity = 1;
                }
            }
        }
    }

    /// <summary>
    /// Hides both buttons when the menu closes, even if the pointer is still over the item; the
    /// next PointerEntered shows them again. Clearing the field lets PointerExited hide that item
    /// normally.
    /// </summary>
    private void ChannelOptionFlyout_Closed(object sender, object e)
    {
        if (_currentMenuOpenBorder != null)
        {
            if (_currentMenuOpenBorder.FindName("OptionButton") is Button optionButton)
            {
                optionButton.Opacity = 0;
            }
            if (_currentMenuOpenBorder.FindName("EditButton") is Button editButton)
            {
                editButton.Opacity = 0;
            }

            _currentMenuOpenBorder = null;
        }
    }

    #endregion MenuFlyout 顯示狀態管理;

    #region 樣式輔助方法

    /// <summary>
    /// On air, it shows viewers over capacity, for example ViewrCount 3 and Capacity 10 give
    /// "3/10". Off air it shows only the capacity, "10", and a null channel gives "0".
    /// </summary>
    public static string GetViewerDisplayText(ChannelInfo channel)
    {
        return channel?.IsOnAir == true ? $"{channel.ViewrCount}/{channel.Capacity}" : channel?.Capacity.ToString() ?? "0";
    }

    public static string LanguagesDisplayText(ChannelInfo channel)
    {
        if (channel?.Languages == null || channel.Languages.Length == 0)
            return string.Empty;

        var helper = App.GetService<LanguageHelper>();
        var titles = new List<string>();
        // Each language's enum member value is looked up as a localized title. Empty titles are
        // dropped, so titles A and B plus one unknown tag give "A / B".
        foreach (var lang in channel.Languages)
        {
            var tag = lang.GetEnumMemberValue();
            var title = helper.GetLanguageLocalizedTitle(tag);
            if (!string.IsNullOrEmpty(title))
                titles.Add(title);
        }

        if (titles.Count == 0)
            return string.Empty;

        return string.Join(" / ", titles);
    }


    // 顯示複製成功提示 2 秒後自動關閉
    public async Task ShowCopySuccessedToastNotification()
    {
        // Opens the toast, waits 2000 ms and closes it if it is still open. If something throws,
        // the toast is closed so it doesn't stay on screen.
        try
        {
            CopySuccessToast.IsOpen = true;

            // 延遲 2 秒
            await Task.Delay(2000);

            // 如果在延遲期間沒有被手動關閉
            if (CopySuccessToast.IsOpen)
            {
                CopySuccessToast.IsOpen = false;
            }
        }
        catch (Exception)
        {
            CopySuccessToast.IsOpen = false;
        }
    }
    

    private void QRCodeCard_Click(object sender, RoutedEventArgs e)
    {
        if (sender is not Button Card)
        {
            return;
        }
        // Uses the ContextFlyout of the card's direct parent, which must be a Grid. If the parent
        // isn't a Grid or has no MenuFlyout, the click does nothing.
        var parentGrid = VisualTreeHelper.GetParent(Card) as Grid;
        var flyout = parentGrid?.ContextFlyout as MenuFlyout;
        flyout?.ShowAt(Card);
    }
    #endregion;
}
