/*
 * Tells the user the maximum transcription length their plan allows when an imported file is
 * rejected, and shows or hides an upgrade button. The constructor passes the limit and the button
 * flag to the view model, which builds the localized text. It then subscribes to UI language
 * change messages so the text is rebuilt in the new language, and drops that subscription when the
 * dialog closes. The OK button only hides the dialog.
 */
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.UI.Xaml; // ✅ WinUI 3 正確命名空間
using Microsoft.UI.Xaml.Controls;
using NLog;
using System;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Languages;

namespace Pelbenor.ai.UI.Dialogs
{
    /// <summary>
    /// <para>中：檔案匯入轉錄時間上限提示對話框。</para>
    /// <para>EN: File Import Failed Dialog. Informs users the audio length limit and how to upgrade.</para>
    /// </summary>
    public sealed partial class FileImportFailedDialog : ContentDialog
    {
        public LanguageHelper MyLanguageHelper { get; }

        private FileImportFailedDialogViewModel ViewModel { get; } = new FileImportFailedDialogViewModel();

        /// <summary>
        /// <para>中：建立對話框，並帶入方案允許的上限與是否顯示升級按鈕。</para>
        /// <para>EN: Create the dialog and assign the limit plus the upgrade visibility.</para>
        /// </summary>
        public FileImportFailedDialog(int limitMinutes, bool showUpgradeButton)
        {
            InitializeComponent();
            ViewModel.SetMessage(limitMinutes);
            ViewModel.SetShowUpgradeButton(showUpgradeButton);
            // The static lambda captures nothing: the dialog arrives as the recipient r, and the
            // weak messenger does not keep the dialog alive by itself.
            WeakReferenceMessenger.Default.Register<UiLanguageChangedMessage>(this, static (r, m) => ((FileImportFailedDialog)r).OnUiLanguageChanged());
            this.Closed += (_, _) => WeakReferenceMessenger.Default.Unregister<UiLanguageChangedMessage>(this);
        }

        private void OnUiLanguageChanged()
        {
            // A language message may arrive on any thread, so the text update is queued onto the
            // dialog's UI thread; with no dispatcher queue, nothing is updated.
            DispatcherQueue?.TryEnqueue(() =>
            {
                try
                {
                    ViewModel.ApplyDetailText();
                }
                catch (Exception ex)
                {
                    var logger = LogManager.GetCurrentClassLogger();
                    logger.Error(ex, "檔案匯入失敗對話框套用新語系時發生異常。");
                }
            });
        }

        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            this.Hide();
        }
    }
}
