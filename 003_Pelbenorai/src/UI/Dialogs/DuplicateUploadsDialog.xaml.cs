/*
 * Shows a dialog that asks the user how to handle files whose names repeat during transcription,
 * and stores the choice in Result before hiding. SetMessage stores a content provider and calls it
 * right away. When a UI-language-change message arrives, the provider is called again on the
 * dispatcher queue, so the three text blocks show translated text. The constructor's messenger
 * registration is removed when the dialog closes, and Result starts as Cancel.
 */
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Themes.Resource;
using Pelbenor.ai.Languages;
using System;

namespace Pelbenor.ai.UI.Dialogs;

/// <summary>轉錄時有檔名重複的檔案時，讓使用者選擇要全部轉錄、僅轉錄新檔案或取消的對話框。</summary>
public sealed partial class DuplicateUploadsDialog
    : ContentDialog
{
    /// <summary>
    /// Null until SetMessage is called; while it is null, ApplyContent does nothing.
    /// </summary>
    private Func<(string Explanation, string FileList, string Question)>? _contentProvider;

    public enum DuplicateUploadsResult
    {
        TranscribeAll,
        SkipDuplicates,
        Cancel
    }

    public LanguageHelper MyLanguageHelper { get; }
    public ResourceProvider MyResourceProvider { get; }

    /// <summary>使用者選擇的結果。</summary>
    public DuplicateUploadsResult Result { get; private set; } = DuplicateUploadsResult.Cancel;

    public DuplicateUploadsDialog()
    {
        MyLanguageHelper = App.GetService<LanguageHelper>();
        MyResourceProvider = App.GetService<ResourceProvider>();

        InitializeComponent();

        // The handler casts the recipient instead of capturing this, so the weak messenger does
        // not keep the dialog alive.
        WeakReferenceMessenger.Default.Register<UiLanguageChangedMessage>(this, (r, _) =>
        {
            ((DuplicateUploadsDialog)r).OnUiLanguageChanged();
        });

        Closed += (_, _) =>
        {
            WeakReferenceMessenger.Default.Unregister<UiLanguageChangedMessage>(this);
        };
    }

    /// <summary>
    /// 設定要顯示的內容（三行文字）以及是否顯示 Skip duplicates 按鈕。
    /// </summary>
    /// <param name="contentProvider">
    /// 回傳最新的 (Explanation, FileList, Question)，
    /// 語系改變時會被重新呼叫以取得翻譯後的版本。
    /// </param>
    /// <param name="allowSkipDuplicates">是否顯示「僅轉錄新檔案」按鈕。</param>
    public void SetMessage(Func<(string Explanation, string FileList, string Question)> contentProvider,
                           bool allowSkipDuplicates)
    {
        _contentProvider = contentProvider;
        ApplyContent();
        SkipDuplicatesBtn.Visibility = allowSkipDuplicates ? Visibility.Visible : Visibility.Collapsed;
    }

    private void ApplyContent()
    {
        if (_contentProvider is null) return;
        var (explanation, fileList, question) = _contentProvider();
        ExplanationText.Text = explanation;
        FileListText.Text = fileList;
        QuestionText.Text = question;
    }

    private void OnUiLanguageChanged()
    {
        // Enqueuing runs the text update on the dialog's UI thread whichever thread sent the
        // message; if DispatcherQueue is null, the update is skipped.
        DispatcherQueue?.TryEnqueue(() =>
        {
            try
            {
                ApplyContent();
            }
            catch (Exception ex)
            {
                // Failures from the provider are logged here instead of escaping the dispatcher
                // callback.
                NLog.LogManager.GetCurrentClassLogger().Error(ex, "重複檔名確認框套用新語系時發生異常。");
            }
        });
    }

    private void BtnTranscribeAll_Click(object sender, RoutedEventArgs e)
    {
        Result = DuplicateUploadsResult.TranscribeAll;
        // Result is set before Hide, so the caller awaiting the dialog reads the chosen value.
        Hide();
    }

    private void BtnSkipDuplicates_Click(object sender, RoutedEventArgs e)
    {
        Result = DuplicateUploadsResult.SkipDuplicates;
        Hide();
    }

    private void BtnCancel_Click(object sender, RoutedEventArgs e)
    {
        Result = DuplicateUploadsResult.Cancel;
        Hide();
    }
}
