/*
 * Backs the live-translation channel management page: it holds the channel list, selection and
 * busy/transcribing flags, and derives from them which buttons are enabled and what the header and
 * channel counter show. The hosting view sets the two public fields and the delegate properties,
 * then drives the page through the Set*, AddChannel and UpdateChannel methods. Per-channel
 * commands either act locally (clipboard, browser, file export) or call the cloud translation
 * module. While a server call runs, they set IsLoading, which disables start and create. Errors
 * from exports and server calls are shown through ShowMessageDialog.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using com.dormetro.windows.license.utils;
using Microsoft.UI;
using Microsoft.UI.Xaml.Media;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Pelbenor.ai.Core.Features.CloudTranslation;
using Pelbenor.ai.Core.Features.CloudTranslation.Models;
using Pelbenor.ai.UI.Base;
using Windows.ApplicationModel.DataTransfer;
using Windows.Storage;
using Windows.Storage.Pickers;
using WinRT.Interop;
using static com.dormetro.windows.license.utils.LicenseManager;

namespace Pelbenor.ai.UI.FeaturePages
{
    public partial class LiveTranslationChannelManagementPageViewModel : BasePageViewModel
    {
        /// <summary>
        /// Set by the host. The summary, clear-data and delete commands return without doing
        /// anything while this is null.
        /// </summary>
        public CloudTranslationModule? cloudTranslation;

        /// <summary>
        /// Supplies the window handle that the file save pickers must be initialized with before
        /// they can be shown in a desktop WinUI app.
        /// </summary>
        public Microsoft.UI.Xaml.Window? parentWindow;

        /// <summary>
        /// 频道列表
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(HasChannels))]
        private ObservableCollection<ChannelInfo> _channels;

        /// <summary>
        /// 当前选中的频道
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(CanStart))]
        private ChannelInfo? _selectedChannel;

        /// <summary>
        /// 是否正在转录中
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(CanStart))]
        [NotifyPropertyChangedFor(nameof(TitleText))]
        private bool _isTranscribing;

        /// <summary>
        /// 是否有频道已连接（显示停止按钮）
        /// </summary>
        [ObservableProperty]
        private bool _hasChannelConnected;

        /// <summary>
        /// 是否正在加载（禁用按钮）
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(CanStart))]
        [NotifyPropertyChangedFor(nameof(CanCreateChannel))]
        private bool _isLoading;

        /// <summary>
        /// 频道数量是否达到上限
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(CanCreateChannel))]
        private bool _isChannelLimitReached;

        /// <summary>
        /// 是否有雲端翻译总结权限
        /// </summary>
        [ObservableProperty]
        private bool _hasCloudTranslationSummarization;

        /// <summary>
        /// 频道数量显示文本，如 "(0/20)"
        /// </summary>
        [ObservableProperty]
        private string _channelsCountDisplay = "";

        /// <summary>
        /// 频道数量显示的颜色（达到上限时显示为红色）
        /// </summary>
        [ObservableProperty]
        private Brush _channelsCountColor;

        #region Events
        public delegate Task CreateChannelDelegate();
        public delegate Task EditChannelDelegate(ChannelInfo channel);
        public delegate Task StartChannelDelegate();
        public delegate void StopChannelDelegate();
        public delegate Task<bool> ShowComfirmDialogDelegate(Func<(string title, string content)> contentProvider);
        public delegate Task ShowMessageDialogDelegate(Func<(string title, string content)> contentProvider);
        public delegate Task ShowCopySuccessedToastNotificationDelegate();
        public delegate void ExitPageDelegate();

        /// <summary>
        /// 顯示二次確認的 Dialog
        /// </summary>
        /// <param name="contentProvider">提供對話框標題與內容的委派</param>
        /// <returns>true: 確認; false: 取消</returns>
        public ShowComfirmDialogDelegate? ShowComfirmDialog { get; set; }

        /// <summary>
        /// 顯示訊息提示的 Dialog
        /// </summary>
        /// <param name="contentProvider">提供對話框標題與內容的委派</param>
        public ShowMessageDialogDelegate? ShowMessageDialog { get; set; }

        /// <summary>
        /// 顯示複製成功的 Toast
        /// </summary>
        public ShowCopySuccessedToastNotificationDelegate? ShowCopySuccessedToastNotification { get; set; }
        #endregion

        #region 回调
        /// <summary>
        /// 创建频道
        /// </summary>
        public CreateChannelDelegate? CreateChannel { get; set; }

        /// <summary>
        /// 编辑频道
        /// </summary>
        public EditChannelDelegate? EditChannel { get; set; }

        /// <summary>
        /// 开始事件
        /// </summary>
        public StartChannelDelegate? StartChannel { get; set; }

        /// <summary>
        /// 停止事件
        /// </summary>
        public StopChannelDelegate? StopChannel { get; set; }

        /// <summary>
        /// 退出页面
        /// </summary>
        public ExitPageDelegate? ExitPage { get; set; }
        #endregion

        /// <summary>
        /// A null collection gives a lifted comparison of null &gt; 0, which is false, so this
        /// never throws.
        /// </summary>
        public bool HasChannels => Channels?.Count > 0;

        /// <summary>
        /// All four must hold. For example, a selected channel that is not on air, while
        /// transcribing, still cannot start during a pending server call because IsLoading is true.
        /// </summary>
        public bool CanStart => SelectedChannel != null && !SelectedChannel.IsOnAir && IsTranscribing && !IsLoading;

        /// <summary>
        /// IsChannelLimitReached is kept in step with the count by UpdateChannelsCountDisplay, so
        /// creation is disabled at 20 channels or during loading.
        /// </summary>
        public bool CanCreateChannel => !IsLoading && !IsChannelLimitReached;

        /// <summary>
        /// Reads the license once at construction, so a later license change does not update
        /// HasCloudTranslationSummarization until a new instance is built.
        /// </summary>
        public LiveTranslationChannelManagementPageViewModel()
        {
            // Goes through the generated Channels property, so HasChannels is notified and the
            // collection exists before the count display reads Channels.Count.
            Channels = [];

            // 检查雲端翻译总结权限（Bit 8 = 256）
            var licenseManager = App.GetService<LicenseManager>();
            // The summarization flag or the developer override is enough to enable summaries.
            HasCloudTranslationSummarization = licenseManager.CloudTranslationCapability
                .HasFlag(CloudTranslationCapabilityFlags.Summarization) || App.IsDeveloperForceOpenCloudTranslation();

            // 初始化频道数量显示
            UpdateChannelsCountDisplay();

            // 确保集合变化时更新数量显示
            Channels.CollectionChanged += (s, e) =>
            {
                // HasChannels depends on the collection's contents rather than on the Channels
                // property, so the attribute-based notification does not cover adds and removes
                // and it is raised here by hand.
                OnPropertyChanged(nameof(HasChannels));
                // Every add, remove or replace recomputes the counter text, colour and limit flag.
                // The handler is attached to the instance created above.
                UpdateChannelsCountDisplay();
            };
        }

        /// <summary>
        /// Does nothing for a null channel or an empty code. Any clipboard failure is swallowed
        /// without feedback.
        /// </summary>
        [RelayCommand]
        private void OnCopyCode(ChannelInfo? channel)
        {
            if (channel == null)
            {
                return;
            }

            try
            {
                if (string.IsNullOrEmpty(channel.Code))
                {
                    return;
                }

                // The toast is invoked only after SetContent returns, so a clipboard exception
                // skips it.
                var dataPackage = new DataPackage();
                dataPackage.SetText(channel.Code);
                Clipboard.SetContent(dataPackage);
                ShowCopySuccessedToastNotification?.Invoke();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same flow as OnCopyCode, but copies the channel URL that is also encoded in its QR code.
        /// </summary>
        [RelayCommand]
        private void OnCopyLink(ChannelInfo? channel)
        {
            if (channel == null)
            {
                return;
            }

            try
            {
                if (string.IsNullOrEmpty(channel.QrCodeUrl))
                {
                    return;
                }

                var dataPackage = new DataPackage();
                dataPackage.SetText(channel.QrCodeUrl);
                Clipboard.SetContent(dataPackage);
                ShowCopySuccessedToastNotification?.Invoke();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Opens the channel URL in the default handler. A malformed URL makes new Uri throw, and
        /// that error, like a launch failure, is ignored.
        /// </summary>
        [RelayCommand]
        private async Task OnGoToChannelPage(ChannelInfo? channel)
        {
            if (channel == null || string.IsNullOrEmpty(channel.QrCodeUrl))
            {
                return;
            }

            try
            {
                await Windows.System.Launcher.LaunchUriAsync(new Uri(channel.QrCodeUrl));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Lets the user pick a .jpg destination, suggested on the Desktop and named after the
        /// channel code, then renders the QR code with the shared logo at a target size of 1024.
        /// </summary>
        [RelayCommand]
        private async Task OnExportQrCodeJpg(ChannelInfo? channel)
        {
            if (channel == null || string.IsNullOrEmpty(channel.QrCodeUrl))
            {
                return;
            }

            try
            {
                var picker = new FileSavePicker();
                var hwnd = WindowNative.GetWindowHandle(parentWindow);
                InitializeWithWindow.Initialize(picker, hwnd);
                picker.SuggestedStartLocation = PickerLocationId.Desktop;
                picker.SuggestedFileName = channel.Code ?? "";
                picker.FileTypeChoices.Add("JPEG Image", new List<string> { ".jpg" });
                // Returns null when the user cancels the picker, and in that case nothing is
                // generated.
                StorageFile file = await picker.PickSaveFileAsync();

                if (file != null)
                {
                    await Pelbenor.ai.Core.Helpers.QRCodeUtility.GenerateAndSaveQRCodeWithIconAsJpg(
                        channel.QrCodeUrl,
                        file,
                        targetSize: 1024,
                        iconImage: App.SharedPelbenorPlanViewModel.LogoForQrCode);
                }
            }
            catch (Exception ex)
            {
                // The returned Task is not awaited, so the command finishes while the dialog is
                // still open.
                ShowMessageDialog?.Invoke(() => (MyLanguageHelper.Error_, ex.Message));
            }
        }

        /// <summary>
        /// Copies the channel's QR code, as the JPG export draws it, to the clipboard as an image.
        /// </summary>
        [RelayCommand]
        private async Task OnCopyImage(ChannelInfo? channel)
        {
            if (channel == null || string.IsNullOrEmpty(channel.QrCodeUrl))
            {
                return;
            }

            try
            {
                // A fixed name per channel code in the temp folder, so copying the same channel
                // again reuses and overwrites the same file. A null code yields "_qrcode.jpg".
                var path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), $"{channel.Code}_qrcode.jpg");
                // Creates an empty file first, because GetFileFromPathAsync opens an existing file
                // and fails if the path does not exist yet.
                System.IO.File.WriteAllBytes(path, []);
                StorageFile file = await StorageFile.GetFileFromPathAsync(path);
                await Pelbenor.ai.Core.Helpers.QRCodeUtility.GenerateAndSaveQRCodeWithIconAsJpg(
                    channel.QrCodeUrl, file, targetSize: 1024, iconImage: App.SharedPelbenorPlanViewModel.LogoForQrCode);

                var dataPackage = new DataPackage();
                // The clipboard holds a reference to the temp file rather than the bytes, so the
                // file is left in place after the copy.
                dataPackage.SetBitmap(Windows.Storage.Streams.RandomAccessStreamReference.CreateFromFile(file));
                Clipboard.SetContent(dataPackage);
                ShowCopySuccessedToastNotification?.Invoke();
            }
            catch (Exception ex)
            {
                ShowMessageDialog?.Invoke(() => (MyLanguageHelper.Error_, ex.Message));
            }
        }

        /// <summary>
        /// Same picker flow as the JPG export, but writes a vector PDF, so no pixel target size is
        /// passed.
        /// </summary>
        [RelayCommand]
        private async Task OnExportQrCodePdf(ChannelInfo? channel)
        {
            if (channel == null || string.IsNullOrEmpty(channel.QrCodeUrl))
            {
                return;
            }

            try
            {
                var picker = new FileSavePicker();
                var hwnd = WindowNative.GetWindowHandle(parentWindow);
                InitializeWithWindow.Initialize(picker, hwnd);
                picker.SuggestedStartLocation = PickerLocationId.Desktop;
                picker.SuggestedFileName = channel.Code ?? "";
                picker.FileTypeChoices.Add("PDF", new List<string> { ".pdf" });
                StorageFile file = await picker.PickSaveFileAsync();

                if (file != null)
                {
                    await Pelbenor.ai.Core.Helpers.QRCodeUtility.GenerateVectorQRCodeWithIconAsPdf(
                        channel.QrCodeUrl,
                        file,
                        iconImage: App.SharedPelbenorPlanViewModel.LogoForQrCode);
                }
            }
            catch (Exception ex)
            {
                ShowMessageDialog?.Invoke(() => (MyLanguageHelper.Error_, ex.Message));
            }
        }

        /// <summary>
        /// Asks the cloud module to start a summary. A false result shows its message as an error,
        /// and success shows an informational dialog instead.
        /// </summary>
        [RelayCommand]
        private async Task OnGenerateSummary(ChannelInfo? channel)
        {
            if (cloudTranslation == null)
            {
                return;
            }
            if (channel == null)
            {
                return;
            }
            try
            {
                // Set before the call so CanStart and CanCreateChannel turn false. The finally
                // block clears it on success, on the early return and on exceptions.
                SetLoading(true);

                var (ok, msg) = await cloudTranslation.TriggerSummaryAsync(channel);

                if (!ok)
                {
                    ShowMessageDialog?.Invoke(() => (MyLanguageHelper.Error_, msg));
                    return;
                }

                ShowMessageDialog?.Invoke(() => (MyLanguageHelper.Summarizing_Content_, MyLanguageHelper.A_summary_is_being_generated_for_the_current_content__Check_the_));
            }
            catch (Exception ex)
            {
                ShowMessageDialog?.Invoke(() => (MyLanguageHelper.Error_, ex.Message));
            }
            finally
            {
                SetLoading(false);
            }
        }

        /// <summary>
        /// Deletes the channel's usage history on the server after confirmation. The local list is
        /// left unchanged.
        /// </summary>
        [RelayCommand]
        private async Task OnClearData(ChannelInfo? channel)
        {
            if (cloudTranslation == null)
            {
                return;
            }
            if (channel == null)
            {
                return;
            }
            try
            {
                // 清除历史记录前先二次确认
                bool confirmed = ShowComfirmDialog == null || await ShowComfirmDialog(() =>
                    (MyLanguageHelper.Clear_History_, MyLanguageHelper.Are_you_sure_you_want_to_clear_the_usage_history_for_this_channe_));

                // With no confirm delegate set, the short-circuit above treats the action as
                // confirmed. Loading is only shown once the user has agreed, and the finally block
                // resets it even when nothing ran.
                if (confirmed)
                {
                    SetLoading(true);
                    await cloudTranslation.PurgeAsync(channel);
                }
            }
            catch (Exception ex)
            {
                ShowMessageDialog?.Invoke(() => (MyLanguageHelper.Error_, ex.Message));
            }
            finally
            {
                SetLoading(false);
            }
        }

        /// <summary>
        /// Deletes on the server first and removes the local entry only if that call completes, so
        /// a thrown error keeps the channel visible and reports the message.
        /// </summary>
        [RelayCommand]
        private async Task OnDeleteChannel(ChannelInfo? channel)
        {
            if (cloudTranslation == null)
            {
                return;
            }
            if (channel == null)
            {
                return;
            }
            try
            {
                // 删除频道前先二次确认
                bool confirmed = ShowComfirmDialog == null || await ShowComfirmDialog(() =>
                    (MyLanguageHelper.Delete_Channel_, MyLanguageHelper.Are_you_sure_you_want_to_delete_this_channel__All_related_data_a_));

                if (confirmed)
                {
                    SetLoading(true);
                    await cloudTranslation.DeleteChannelAsync(channel);

                    // 从列表中移除频道
                    int index = Channels.ToList().FindIndex(c => c.Id == channel.Id);
                    if (index >= 0)
                    {
                        Channels.RemoveAt(index);
                    }
                }
            }
            catch (Exception ex)
            {
                ShowMessageDialog?.Invoke(() => (MyLanguageHelper.Error_, ex.Message));
            }
            finally
            {
                SetLoading(false);
            }
        }

        /// <summary>
        /// The view performs the actual dialog, so without a CreateChannel delegate the button does
        /// nothing.
        /// </summary>
        [RelayCommand]
        private async Task OnCreateChannelButton()
        {
            if (CreateChannel != null)
                await CreateChannel();
        }

        [RelayCommand]
        private async Task OnEditChannelButton(ChannelInfo? channel)
        {
            if (EditChannel != null && channel != null)
                await EditChannel(channel);
        }

        /// <summary>
        /// Starting needs both a StartChannel delegate and a selection. If either is missing, the
        /// command is silently ignored.
        /// </summary>
        [RelayCommand]
        private async Task OnStartButton()
        {
            if (StartChannel != null && SelectedChannel != null)
            {
                // 開始前檢查方案版本是否允許此頻道翻譯類型
                var licenseManager = App.GetService<LicenseManager>();
                // A channel whose translation type the current plan no longer allows shows the
                // plan restriction message and is not started.
                if (!SelectedChannel.IsCompatibleWith(licenseManager))
                {
                    ShowMessageDialog?.Invoke(() => (MyLanguageHelper.Plan_Restriction_Reminder_, MyLanguageHelper.This_channel_is_temporarily_unavailable_due_to_a_license_downgra_));
                    return;
                }

                await StartChannel();
            }
        }

        /// <summary>
        /// Unlike start, stopping is not tied to the selection or to license checks.
        /// </summary>
        [RelayCommand]
        private void OnStopButton()
        {
            if (StopChannel != null)
                StopChannel();
        }

        /// <summary>
        /// Leaving the page is handled entirely by the host's ExitPage delegate.
        /// </summary>
        [RelayCommand]
        private void OnCloseButton()
        {
            if (ExitPage != null)
                ExitPage();
        }

        /// <summary>
        /// 更新频道数量显示文本和颜色
        /// </summary>
        public void UpdateChannelsCountDisplay()
        {
            // The limit of 20 is hard-coded in the text, the flag and the colour. For example, 20
            // channels give "(20/20)" in red with creation disabled, and 19 give "(19/20)" in
            // gray.
            int count = Channels.Count;
            ChannelsCountDisplay = $"({count}/{20})";
            IsChannelLimitReached = count >= 20;
            // A new brush is created on each call, which is every time the collection changes.
            ChannelsCountColor = count >= 20
                ? new SolidColorBrush(Colors.Red)
                : new SolidColorBrush(Colors.Gray);
        }

        /// <summary>
        /// Switches between the transcribing title and the management title. IsTranscribing
        /// notifies this property, but a language change does not, which is why
        /// RefreshLocalizedTexts raises it.
        /// </summary>
        public string TitleText => IsTranscribing ? MyLanguageHelper.Live_Event_Translation_ : MyLanguageHelper.Live_Event_Translation___Channel_Management_;

        /// <summary>
        /// 當語系切換時，重新整理本頁中需要動態更新的本地化文字（必須在 UI 執行緒呼叫）。
        /// </summary>
        public void RefreshLocalizedTexts()
        {
            // The title's text comes from the current language, so re-raising the notification
            // makes bindings read it again.
            OnPropertyChanged(nameof(TitleText));

            if (Channels == null)
                return;

            var selected = SelectedChannel;
            // Writing each item back to its own index raises a Replace notification per item, so
            // bound item templates re-read their localized text. Each write also re-runs the count
            // update.
            for (int i = 0; i < Channels.Count; i++)
            {
                var original = Channels[i];
                Channels[i] = original;
            }

            // Restore the selection after replacing items
            SelectedChannel = selected;
        }

        /// <summary>
        /// Also re-evaluates CanStart and TitleText through the attributes on the backing field.
        /// </summary>
        public void SetIsTranscribing(bool isTranscribing)
        {
            IsTranscribing = isTranscribing;
        }

        /// <summary>
        /// Only drives the visibility of the stop button, and none of the derived properties depend
        /// on it.
        /// </summary>
        public void SetHasChannelConnected(bool isConnected)
        {
            HasChannelConnected = isConnected;
        }

        /// <summary>
        /// Used around every server call in this class, and can also be called by the host for its
        /// own operations.
        /// </summary>
        public void SetLoading(bool isLoading)
        {
            IsLoading = isLoading;
        }

        /// <summary>
        /// Null and entries already present, as judged by Contains and ChannelInfo's equality, are
        /// ignored. The counter and limit flag update through CollectionChanged.
        /// </summary>
        public void AddChannel(ChannelInfo channel)
        {
            if (channel != null && !Channels.Contains(channel))
            {
                Channels.Add(channel);
            }
        }

        /// <summary>
        /// Replaces the entry with the same Id in place, keeping its position. An unknown Id is
        /// ignored rather than added.
        /// </summary>
        public void UpdateChannel(ChannelInfo updatedChannel)
        {
            // The collection is copied to a List only to use FindIndex with the Id predicate.
            var index = Channels.ToList().FindIndex(c => c.Id == updatedChannel.Id);
            if (index >= 0)
            {
                Channels[index] = updatedChannel;
            }
        }
    }
}
