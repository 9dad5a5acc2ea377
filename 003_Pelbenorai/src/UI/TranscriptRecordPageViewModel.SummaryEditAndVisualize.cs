/*
 * Handles the summary pane's editing and visual-summary features. A summary edit is committed to
 * the transcript data only if it passes a size guard. Find and replace inside the edit box
 * revolves around CurrentSummaryMatchStart, which is -1 when there is no match, and asks
 * MyDelegate to redraw highlights and editor content after each change. The visual-summary part
 * picks a mode, shows a stored note or queues a background job, and runs a timer-driven progress
 * estimate. Batch-service events are then filtered by transcript, mode and locale before they
 * touch the UI. SelectedVisualMode, _visualizeCts, _composedImageBytes, VisualizedImage and
 * IsVisualizing are shared state that DetachVisualizeUi clears, so callers detach first and set
 * their own values afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media.Imaging;
using NAudio.Dsp;
using Pelbenor.ai.Core;
using Pelbenor.ai.Core.Extensions;
using Pelbenor.ai.Core.Features.VisualSummaryModule.Models;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Core.VisualSummary;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.Helpers;
using Windows.Storage;
using WinRT;

namespace Pelbenor.ai.UI;

public partial class TranscriptRecordPageViewModel : BasePageViewModel, IRecipient<LogoutMessage>, IRecipient<TranscriptRecordStopMessage>, IRecipient<UiLanguageChangedMessage>, ITranscriberDelegate
{
    /// <summary>
    /// Commits the edit box text either as the translation for the selected translate locale or,
    /// when translation is Off, as the original summary. In the Off case all stored translations
    /// are dropped and the transcript's translate locale is set back to Off. Afterwards the edit
    /// session is closed and the detail data is persisted.
    /// </summary>
    [RelayCommand]
    private void SaveSummaryEdit()
    {
        var current = SummaryEditText;
        var currentLen = current.Length;
        // The guard refuses the save only when the edit is over 300 characters and currentLen
        // times AutoSaveIntervalSeconds is greater than eleven times originalLen. Edits of 300
        // characters or fewer always pass, whatever the original length.
        var originalLen = _summaryEditOriginalText.Length;

        // 全置換または大幅な書き換えを制限する
        if (currentLen > 300 && currentLen * TranscriptRecordPageViewModel.AutoSaveIntervalSeconds > originalLen * 11)
        {
            MyDelegate?.OnShowMessageDialog(() => new(
                MyLanguageHelper.Too_many_changes_,
                MyLanguageHelper.The_edited_summary_differs_too_much_from_the_original__so_this_c_)
            );
            return;
        }

        // With a translation shown, only that locale's text is replaced and the original Summary
        // stays as it was.
        if (!SelectedSummaryTranslateLanguageInfo.IsOff())
        {
            var locale = SelectedSummaryTranslateLanguageInfo.Locale;
            Transcript.DetailData.SetSummaryTranslation(locale, current);
        }
        else
        {
            Transcript.DetailData.Summary = current;
            Transcript.DetailData.SummaryTranslations?.Clear();
            Transcript.SummaryTranslateLocale = LanguageInfo.LocaleForOff;
        }

        // The saved text becomes the displayed summary before the edit buffers are emptied, so
        // nothing is lost when SummaryEditText is cleared.
        SummaryText = current;
        IsSummaryEditing = false;
        _summaryEditOriginalText = "";
        HasSummaryPendingChanges = false;
        SummaryEditText = "";

        // Search state is reset after saving, so a match offset from the old buffer is never
        // applied to a later edit.
        ResetSummarySearchState();

        UpdateTranscriptDetailData();
    }

    // Search

    public bool IsSummarySearchBarVisible => IsSummaryEditing && IsShowSummarySearchOption;

    /// <summary>
    /// 检索按钮
    /// </summary>
    [RelayCommand]
    private void ToggleShowSummarySearchOption()
    {
        // Opening the bar searches for the current term at once. Closing it drops the match index
        // to -1 and removes the highlight.
        IsShowSummarySearchOption = !IsShowSummarySearchOption;

        if (IsShowSummarySearchOption)
        {
            // The match is found before the button states are computed, because those states
            // depend on CurrentSummaryMatchStart.
            FindFirstSummaryMatch(); //根据当前输入的检索文本，查询第一次匹配的位置

            UpdateSummarySearchButtonStates();

            if (CurrentSummaryMatchStart >= 0 && !string.IsNullOrEmpty(SummarySearchText))
            {
                MyDelegate?.OnHighlightSummaryMatch(CurrentSummaryMatchStart, SummarySearchText.Length);          // 第一次匹配位置检索出来的文字标色
            }
            MyDelegate?.OnSetSummarySearchBoxFocus();
        }
        else
        {
            CurrentSummaryMatchStart = -1;
            MyDelegate?.OnResetSummaryMatchHighlight();
        }
    }

    /// <summary>
    /// 向前検索
    /// </summary>
    [RelayCommand]
    private void PrevSearchSummaryText()
    {
        if (string.IsNullOrEmpty(SummarySearchText) || string.IsNullOrEmpty(SummaryEditText))
            return;

        // A match at offset 0 has nothing before it, and -1 means there is no current match, so
        // both cases stop here.
        if (CurrentSummaryMatchStart <= 0)
            return;

        // The backward search starts one character before the current match, so the match must fit
        // within text[0..start-1]. For "abcabc" with "bc" at 4, it searches from index 3 and
        // returns 1.
        int index = SummaryEditText.LastIndexOf(
        SummarySearchText,
        CurrentSummaryMatchStart - 1,
        StringComparison.CurrentCulture);


        if (index < 0)
            return;

        MyDelegate?.OnResetSummaryMatchHighlight();

        CurrentSummaryMatchStart = index;

        UpdateSummarySearchButtonStates();

        MyDelegate?.OnHighlightSummaryMatch(CurrentSummaryMatchStart, SummarySearchText.Length);
    }


    /// <summary>
    /// 向後検索
    /// </summary>
    [RelayCommand]
    private void NextSearchSummaryText()
    {
        if (string.IsNullOrEmpty(SummarySearchText) || string.IsNullOrEmpty(SummaryEditText))
            return;

        if (CurrentSummaryMatchStart < 0)
            return;

        // Searching from one past the current start skips the current match. For "abcabc" with
        // "bc" at 1, it searches from 2 and finds 4.
        var indexTemp = CurrentSummaryMatchStart + 1;

        // IndexOf accepts a start equal to Length but throws beyond it, hence this bound.
        if (indexTemp > SummaryEditText.Length)
            return;

        var index =
        SummaryEditText.IndexOf(
        SummarySearchText,
        indexTemp,
        StringComparison.CurrentCulture);

        if (index < 0)
            return;

        MyDelegate?.OnResetSummaryMatchHighlight();

        CurrentSummaryMatchStart = index;

        UpdateSummarySearchButtonStates();

        MyDelegate?.OnHighlightSummaryMatch(CurrentSummaryMatchStart, SummarySearchText.Length);
    }


    /// <summary>
    /// 置換
    /// </summary>
    [RelayCommand]
    private void ReplaceSummaryText()
    {
        if (CurrentSummaryMatchStart < 0 || string.IsNullOrEmpty(SummarySearchText))
            return;

        var text = SummaryEditText ?? string.Empty;

        // Protects Substring if the text has become shorter than the stored match end since the
        // match was found.
        if (CurrentSummaryMatchStart + SummarySearchText.Length > text.Length)
            return;

        var replaceText = SummaryReplaceText ?? string.Empty;

        // Splices the replacement over the current match. For "cat hat cat", search "cat",
        // replacement "dog" and match 0, the result is "dog hat cat".
        var newText =
            text.Substring(0, CurrentSummaryMatchStart)
            + replaceText
            + text.Substring(CurrentSummaryMatchStart + SummarySearchText.Length);

        // The next search starts after the inserted text, so a replacement that contains the
        // search term is not matched again. In the example it resumes at 3 and finds 8.
        var searchFromIndex = CurrentSummaryMatchStart + replaceText.Length;

        SummaryEditText = newText;

        MyDelegate?.OnUpdateSummaryRichEditBoxContent(SummaryEditText);

        var indexNext = -1;

        if (searchFromIndex <= newText.Length)
        {
            indexNext =
                newText.IndexOf(
                    SummarySearchText,
                    searchFromIndex,
                    StringComparison.CurrentCulture);
        }

        // When no match follows, the search wraps around to the first match in the text. If there
        // is still none, the index stays -1 and no highlight is drawn.
        if (indexNext < 0)
        {
            indexNext =
                newText.IndexOf(
                    SummarySearchText,
                    StringComparison.CurrentCulture);
        }

        CurrentSummaryMatchStart = indexNext;

        MyDelegate?.OnResetSummaryMatchHighlight();

        UpdateSummarySearchButtonStates();

        if (CurrentSummaryMatchStart >= 0)
        {
            MyDelegate?.OnHighlightSummaryMatch(
                CurrentSummaryMatchStart,
                SummarySearchText.Length);
        }
    }


    /// <summary>
    /// すべて置換
    /// </summary>
    [RelayCommand]
    private void ReplaceAllSummaryText()
    {
        if (string.IsNullOrEmpty(SummarySearchText) || string.IsNullOrEmpty(SummaryEditText))
            return;

        // Replaces every occurrence in one pass. The match index is then reset, because old
        // offsets no longer fit the new text.
        SummaryEditText =
            SummaryEditText.Replace(
                SummarySearchText,
                SummaryReplaceText ?? string.Empty);

        MyDelegate?.OnUpdateSummaryRichEditBoxContent(SummaryEditText);

        CurrentSummaryMatchStart = -1;

        MyDelegate?.OnResetSummaryMatchHighlight();

        UpdateSummarySearchButtonStates();
    }


    // 這個 method 依「目前 SummarySearchText」找出第一個匹配位置。
    // 如果 SummarySearchText 是空字串，就當作找不到。

    private void FindFirstSummaryMatch()
    {
        if (string.IsNullOrEmpty(SummarySearchText) || string.IsNullOrEmpty(SummaryEditText))
        {
            CurrentSummaryMatchStart = -1;
            return;
        }

        // Uses culture-sensitive comparison, the same as the Prev and Next searches, so all of
        // them agree on what counts as a match.
        CurrentSummaryMatchStart = SummaryEditText.IndexOf(SummarySearchText,StringComparison.CurrentCulture);
    }

    /// <summary>
    /// Prev is enabled only when the current match lies after the first match, and Next only when
    /// it lies before the last match. For "abcabc" with "bc", first is 1 and last is 4, so a
    /// current match of 1 enables only Next.
    /// </summary>
    public void UpdateSummarySearchButtonStates()
    {
        var keyword = SummarySearchText;
        var mainText = SummaryEditText;

        var hasSearchText = !string.IsNullOrEmpty(keyword);
        var hasMainText = !string.IsNullOrEmpty(mainText);
        var hasCurrentMatch = CurrentSummaryMatchStart >= 0;

        // In this early-exit branch, Replace is still allowed whenever a match index and a search
        // term both exist.
        if (!hasSearchText || !hasMainText || !hasCurrentMatch)
        {
            CanFindPrevSummaryText = false;
            CanFindNextSummaryText = false;
            CanReplaceSummary = hasCurrentMatch && hasSearchText;
            return;
        }

        var firstIndex = mainText.IndexOf(keyword, StringComparison.CurrentCulture);
        var lastIndex = mainText.LastIndexOf(keyword, StringComparison.CurrentCulture);

        CanFindPrevSummaryText =
            CurrentSummaryMatchStart > firstIndex;

        CanFindNextSummaryText =
            CurrentSummaryMatchStart < lastIndex;

        CanReplaceSummary = true;
    }


    // 檢索状態を初期状態に戻す
    private void ResetSummarySearchState()
    {
        IsShowSummarySearchOption = false;                  //檢索ボックスを閉じる
        SummarySearchText = null;                           //保存してあった検索語を消去
        SummaryReplaceText = null;                          //保存してあった置換文字を消去
        CurrentSummaryMatchStart = -1;                      //檢索マッチングの位置を未使用値に戻す
        CanFindPrevSummaryText = false;
        CanFindNextSummaryText = false;
        CanReplaceSummary = false;
    }

    // Visual Summary
    //
    // 現在の表示可否・利用可否は VisualSummaryQuotaInfo を正とする。
    private void UpdateVisualSummaryAvailability()
    {
        // The license manager may be absent, so every branch below sets all three flags and leaves
        // no value from an earlier call.
        var licenseManager = App.GetService<com.dormetro.windows.license.utils.LicenseManager>();

        if (licenseManager?.VisualSummaryQuotaInfo is not null)
        {
            IsVisualSummaryBetaVisible = false;

            if (licenseManager.Capability.HasFlag(com.dormetro.windows.license.utils.LicenseManager.CapabilityFlags.VisualSummary))
            {
                CanUseVisualSummary = true;
                IsVisualSummaryReadOnly = false;
            }
            else
            {
                // Capability 無し（Expired 等）でも、既存 note があれば閲覧のみ可能にする。
                var hasExisting = MyLibraryService.AnyVisualNoteExists(Transcript!);
                CanUseVisualSummary = hasExisting;
                IsVisualSummaryReadOnly = hasExisting;
            }
        }
        else if (licenseManager is not null)
        {
            // VisualSummaryQuotaInfo == null の場合は beta 表示・開放済み扱い。
            IsVisualSummaryBetaVisible = true;
            CanUseVisualSummary = true;
            IsVisualSummaryReadOnly = false;
        }
        else
        {
            // license manager 不在では beta 表示・開放済み扱い。
            IsVisualSummaryBetaVisible = true;
            CanUseVisualSummary = true;
            IsVisualSummaryReadOnly = false;
        }
    }

    public bool IsVisualModeSelected => SelectedVisualMode.HasValue;

    /// <summary>
    /// Copy and Edit are hidden while transcribing or while a visual mode is selected, because the
    /// text view is replaced by the visual panel then.
    /// </summary>
    public bool IsCopySummaryTextVisible => !Transcript.IsTranscribing && !SelectedVisualMode.HasValue;

    public bool IsEditSummaryVisible => !Transcript.IsTranscribing && !SelectedVisualMode.HasValue;

    /// <summary>
    /// 現在の表示テキスト言語・全モードについて visual note の存在を判定する。
    /// GenerateMode ボタンの enabled/disabled に使う。
    /// </summary>
    public HashSet<VisualMode> GetExistingVisualModes()
    {
        // 現在表示中の要約テキスト言語を優先する。
        // SelectedSummaryTranslateLanguageInfo が Off の場合のみ、原文言語にフォールバックする。
        var locale = SelectedSummaryTranslateLanguageInfo.locale;
        if (locale == LanguageInfo.LocaleForOff)
        {
            locale = GetSummaryLocale();
        }
        // Checks every VisualMode value against the library for one locale, and returns only the
        // modes that already have a stored note.
        return Enum.GetValues<VisualMode>()
            .Where(m => MyLibraryService.VisualNoteExists(Transcript!, m, locale))
            .ToHashSet();
    }

    // -------------- Visualize -------Start-------------

    /// <summary>0–100 の生成進捗値。</summary>
    public int VisualizeProgressPercent => (int)(VisualizeProgress * 100);

    /// <summary>
    /// The image is hidden while a generation is running, even if an older image is still set.
    /// </summary>
    public bool IsVisualizedImageVisible => VisualizedImage is not null && !IsVisualizing;

    public bool IsMarkdownViewerVisible => !IsVisualizedImageVisible && !IsSummaryEditing;

    // Copy / Download は生成済み画像がある限り常に表示する。
    public bool IsDownloadButtonVisible => VisualizedImage is not null && !IsVisualizing;

    /// <summary>
    /// The label reads Off when no mode is selected; otherwise it shows the localized name of the
    /// mode.
    /// </summary>
    public string VisualizeButtonLabel => SelectedVisualMode is null ? MyLanguageHelper.Off_ : GetVisualModeName(SelectedVisualMode.Value);

    /// <summary>
    /// The "%@" placeholder in the localized string is replaced by the mode name.
    /// </summary>
    public string VisualizeGeneratingTitle => SelectedVisualMode is null ? string.Empty : MyLanguageHelper.Generating_.Replace("%@", GetVisualModeName(SelectedVisualMode.Value));

    /// <summary>
    /// Expected duration based on the average of the runs saved in LocalSettings.
    /// Falls back to provider default if no history exists.
    /// </summary>
    private double VisualSummaryProgressDuration
    {
        get
        {
            try
            {
                // The history is a JSON list of seconds; its mean becomes the estimate. For
                // example, [50, 70] gives 60.
                if (ApplicationData.Current.LocalSettings.Values.TryGetValue(VisualSummaryDurationsKey, out var raw) && raw is string json)
                {
                    var list = JsonSerializer.Deserialize<List<double>>(json);
                    if (list is { Count: > 0 })
                        return list.Average();
                }
            }
            catch { /* best-effort */ }

            // A missing, empty or unreadable history falls back to 60 seconds for Gemini and 120
            // seconds for other providers.
            return SelectedImageProvider == ImageProvider.Gemini ? 60 : 120;
        }
    }

    /// <summary>
    /// Save actual duration and prune history.
    /// </summary>
    private static void SaveVisualSummaryDuration(double durationSeconds)
    {
        try
        {
            var values = ApplicationData.Current.LocalSettings.Values;
            var list = new List<double>();
            if (values.TryGetValue(VisualSummaryDurationsKey, out var raw) && raw is string json)
                list = JsonSerializer.Deserialize<List<double>>(json) ?? new();

            // The new run is appended before trimming, so it always survives the trim.
            list.Add(durationSeconds);

            // Only the most recent AutoSaveIntervalSeconds entries are kept. Any storage or JSON
            // failure is swallowed and the history stays as it was.
            if (list.Count > TranscriptRecordPageViewModel.AutoSaveIntervalSeconds)
                list = list.TakeLast(TranscriptRecordPageViewModel.AutoSaveIntervalSeconds).ToList();

            values[VisualSummaryDurationsKey] = JsonSerializer.Serialize(list); //保存
        }
        catch { /* best-effort */ }
    }

    // existingStartTickMs 続行復元用
    private void StartVisualSummaryProgress(long? existingStartTickMs = null)
    {
        // Resuming with an existing start tick keeps the bar tied to when the task really began,
        // not to when the page reattached.
        _visualizeStartTickMs = existingStartTickMs ?? Environment.TickCount64;

        // A resumed bar is computed at once, so it does not flash 0 before the first tick.
        if (existingStartTickMs.HasValue)
            UpdateVisualSummaryProgressValue();
        else
            VisualizeProgress = 0;

        // Any previous timer is stopped before it is replaced, so at most one timer updates
        // VisualizeProgress.
        _visualProgressTimer?.Stop();
        _visualProgressTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(100) };
        _visualProgressTimer.Tick += (_, _) => UpdateVisualSummaryProgressValue();
        _visualProgressTimer.Start();
    }

    private void UpdateVisualSummaryProgressValue()
    {
        // Use the batch job's anchored ExpectedDurationSeconds so the bar matches the user's
        // measured estimate. Fallback to elapsed-underestimate path when no job is present.
        if (_visualBatchService is not null && SelectedVisualMode is { } mode && Transcript is not null)
        {
            // Looks up the active batch job for this transcript, mode and current locale. Its
            // creation time and expected duration drive the bar.
            var job = _visualBatchService.FindActive(Transcript.Uuid, mode, GetCurrentVisualizeLocale());
            if (job is not null)
            {
                var estimatedDurationSec = job.ExpectedDurationSeconds > 0
                    ? job.ExpectedDurationSeconds
                    : 120;
                var elapsedSec = (DateTimeOffset.Now - job.CreatedAt).TotalSeconds;
                // Progress is clamped to 0–0.99, so only a real completion shows 100%. A job
                // expecting 60 seconds and created 30 seconds ago gives 0.5.
                VisualizeProgress = Math.Min(0.99, Math.Max(0, elapsedSec / estimatedDurationSec));
                return;
            }
        }

        // Fallback (no batch job, e.g. legacy path).
        var fallbackElapsedSec = (Environment.TickCount64 - _visualizeStartTickMs) / 1000.0;
        // The fallback divides elapsed seconds since the start tick by the stored estimate. 90
        // seconds against 120 gives 0.75.
        var fallbackProgressValue = Math.Min(0.99, fallbackElapsedSec / VisualSummaryProgressDuration);
        VisualizeProgress = fallbackProgressValue;
        // The fallback stops ticking once it reaches 0.99. The job path keeps ticking until
        // StopVisualSummaryProgress is called.
        if (fallbackProgressValue >= 0.99)
            _visualProgressTimer?.Stop();
    }

    /// <summary>
    /// 停止進度條；actualDurationSeconds が指定された場合のみ 100% にして計測値を保存する。
    /// null を渡すとエラー・キャンセル時の通常停止（保存しない）。
    /// </summary>
    private void StopVisualSummaryProgress(double? actualDurationSeconds)
    {
        _visualProgressTimer?.Stop();
        _visualProgressTimer = null;

        // A null duration leaves VisualizeProgress where it was; callers that need a reset set it
        // themselves.
        if (actualDurationSeconds is { } duration)
        {
            SaveVisualSummaryDuration(duration);
            VisualizeProgress = 1.0;
        }
    }

    /// <summary>
    /// 実行中の生成をキャンセルし、モード選択スロットをクリアして Off に戻す。
    /// </summary>
    private void ResetVisualizeState()
    {
        // Unlike DetachVisualizeUi, this cancels the running task before dropping its token
        // source.
        _visualizeCts?.Cancel();
        _visualizeCts = null;
        _composedImageBytes = null;
        VisualizedImage = null;
        SelectedVisualMode = null;
        IsVisualizing = false;
        VisualizeProgress = 0;
        StopVisualSummaryProgress(null);
        OnPropertyChanged(nameof(VisualizeButtonLabel));
    }

    /// <summary>
    /// UI スロットを切り離す（実行中タスクはキャンセルしない）。
    /// </summary>
    private void DetachVisualizeUi()
    {
        // The token source is only forgotten, not cancelled, so the running task can finish and
        // store its note.
        _visualizeCts = null;
        _composedImageBytes = null;
        VisualizedImage = null;
        SelectedVisualMode = null;
        IsVisualizing = false;
        VisualizeProgress = 0;
        StopVisualSummaryProgress(null);
        OnPropertyChanged(nameof(VisualizeButtonLabel));
    }

    /// <summary>
    /// The token sources are compared by reference, so only the exact task this page started or
    /// reattached to counts as attached.
    /// </summary>
    private bool IsAttachedTo(VisualizeTaskRecord record)
        => SelectedVisualMode == record.Mode && _visualizeCts == record.Cts;

    public string GetCurrentVisualizeLocale()
    {
        var locale = SelectedSummaryTranslateLanguageInfo.locale;
        if (locale == LanguageInfo.LocaleForOff)
        {
            locale = GetSummaryLocale();
        }
        return locale;
    }

    public bool IsVisualNoteGenerated(VisualMode mode)
    {
        var locale = GetCurrentVisualizeLocale();
        return MyLibraryService.VisualNoteExists(Transcript!, mode, locale);
    }

    /// <summary>
    /// 生成済み visual note bytes を WinUI3 の BitmapImage に変換する。失敗時は null。
    /// </summary>
    private static BitmapImage? BytesToBitmapImage(byte[]? imageBytes)
    {
        // Null or empty input returns null without logging. Only decode or stream failures are
        // logged.
        if (imageBytes is null || imageBytes.Length == 0) return null;
        try
        {
            var bitmap = new BitmapImage();
            using var stream = new Windows.Storage.Streams.InMemoryRandomAccessStream();
            using (var writer = new Windows.Storage.Streams.DataWriter(stream.GetOutputStreamAt(0)))
            {
                writer.WriteBytes(imageBytes);
                // The store operation is waited on so the bytes are in the stream before it is
                // rewound.
                writer.StoreAsync().AsTask().GetAwaiter().GetResult();
            }
            // The stream is rewound so SetSource reads from the first byte.
            stream.Seek(0);
            bitmap.SetSource(stream);
            return bitmap;
        }
        catch (Exception ex)
        {
            Logger.Error(ex, "[VisualSummary] BytesToBitmapImage 失敗");
            return null;
        }
    }

    private string GetVisualModeName(VisualMode mode) => mode.GetDisplayName(MyLanguageHelper);

    /// <summary>
    /// Uses the translated locale, or the summary's own locale when translation is Off. A stored
    /// note for that pair is shown at once; otherwise generation starts.
    /// </summary>
    [RelayCommand]
    private async Task OnSelectVisualModeAsync(VisualMode mode)
    {
        var languageLocale = SelectedSummaryTranslateLanguageInfo.locale;
        if (languageLocale == LanguageInfo.LocaleForOff)
        {
            languageLocale = GetSummaryLocale();
        }

        // 既存ノートがあれば生成済みノートを表示する。
        var cachedBytes = await MyLibraryService.LoadVisualNoteAsync(Transcript!, mode, languageLocale);
        if (cachedBytes is not null)
        {
            // Detaching comes first because it clears SelectedVisualMode and the image fields,
            // which are filled in right after.
            DetachVisualizeUi();
            SelectedVisualMode = mode;
            _composedImageBytes = cachedBytes;
            GeneratedVisualModes.Add(mode);
            VisualizedImage = BytesToBitmapImage(cachedBytes);
            OnPropertyChanged(nameof(VisualizeButtonLabel));
            return;
        }

        // 既存ノートが無い場合はモードを選択した直後にバックグラウンド生成を開始する。
        // 生成完了時、現在表示中のモードなら画像が自動表示される。
        await StartVisualSummaryBatchAsync(mode, languageLocale);
    }

    /// <summary>
    /// 指定モードで生成済みの visual note を表示する。
    /// locale は 翻訳済みならその locale、Off なら原文 locale を渡す。
    /// </summary>
    public async Task ShowGeneratedVisualSummaryAsync(VisualMode mode, string locale)
    {
        // A missing transcript or a missing note leaves the current UI untouched.
        if (Transcript is null)
            return;

        var bytes = await MyLibraryService.LoadVisualNoteAsync(Transcript, mode, locale);
        if (bytes is null)
            return;

        DetachVisualizeUi();
        SelectedVisualMode = mode;
        _composedImageBytes = bytes;
        GeneratedVisualModes.Add(mode);
        VisualizedImage = BytesToBitmapImage(bytes);
        OnPropertyChanged(nameof(VisualizeButtonLabel));
    }

    /// <summary>
    /// Summaries of 50 characters or fewer after trimming are refused for a visual summary.
    /// </summary>
    private bool IsSummaryTooShortForVisual => string.IsNullOrWhiteSpace(SummaryText) || SummaryText.Trim().Length <= 50;

    /// <summary>
    /// Queues a generation job and puts the UI into its generating state. A successful enqueue
    /// returns with that state still in place, and OnBatchJobCompleted or OnBatchJobChanged later
    /// finishes or clears it.
    /// </summary>
    private async Task StartVisualSummaryBatchAsync(VisualMode mode, string languageLocale)
    {
        if (IsSummaryTooShortForVisual)
        {
            MyDelegate?.OnShowMessageDialog(() => new(
                MyLanguageHelper.Unable_to_Generate_Visual_Summary_,
                MyLanguageHelper.The_summary_is_too_short_to_generate_a_Visual_Summary__Regenerat_));
            return;
        }

        // Without a batch service nothing is shown and the UI is not changed.
        if (_visualBatchService is null)
            return;

        // The UI is detached and the mode is set before the await, so the progress bar is already
        // running while the job is queued.
        DetachVisualizeUi();
        SelectedVisualMode = mode;
        IsVisualizing = true;
        OnPropertyChanged(nameof(VisualizeButtonLabel));
        StartVisualSummaryProgress();

        // The current estimate is passed to the job, and UpdateVisualSummaryProgressValue later
        // reads it back as ExpectedDurationSeconds.
        var result = await _visualBatchService.EnqueueAsync(
            transcriptUuid: Transcript!.Uuid,
            name: Transcript.Title ?? string.Empty,
            mode: mode,
            summary: SummaryText,
            languageLocale: languageLocale,
            SelectedImageProvider,
            expectedDurationSeconds: VisualSummaryProgressDuration);

        if (result.Success)
            return;

        // Running out of quota clears the generating state. The dialog is shown only while the
        // page is active and a delegate exists.
        if (result.QuotaExhausted)
        {
            DetachVisualizeUi();
            if (_isPageActive && MyDelegate is not null)
                await MyDelegate.OnShowVisualQuotaExhaustedDialogAsync();
            return;
        }

        // Other failures with a message clear the generating state and show the service's message.
        if (!string.IsNullOrEmpty(result.ErrorMessage))
        {
            DetachVisualizeUi();
            MyDelegate?.OnShowMessageDialog(() => new(
                MyLanguageHelper.Error_,
                result.ErrorMessage));
        }
    }

    /// <summary>
    /// Returns true when the given batch job is the same Visualize target as the user's
    /// currently selected mode + locale for the current transcript. Used to filter batch
    /// service events so off-screen background jobs (or other modes) don't hijack the UI.
    /// </summary>
    private bool IsCurrentVisualJob(VisualSummaryJob job)
    {
        // A job matches only when the transcript UUID, the selected mode and the current locale
        // all match.
        if (Transcript is null || job.TranscriptUuid != Transcript.Uuid)
            return false;
        if (SelectedVisualMode != job.Mode) return false;

        var currentLocale = GetCurrentVisualizeLocale();
        // The locale comparison ignores case and treats a null job locale as empty.
        return string.Equals(job.LanguageLocale ?? string.Empty, currentLocale, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Batch service completion handler. Displays the image if the user is still looking at
    /// the exact job; if the user has switched away, the file remains in the local notes and
    /// will show up next time they select that mode. Either way, mark the mode
    /// as generated so the grid icon updates.
    /// </summary>
    private void OnBatchJobCompleted(object? sender, VisualSummaryJob job)
    {
        // The handler's work is queued onto the UI dispatcher, because it changes bound properties
        // and creates a BitmapImage.
        MyDispatcherQueue.TryEnqueue(async () =>
        {
            // The mode is marked as generated for this transcript even when the user has moved on,
            // so the mode grid updates.
            if (Transcript is not null && job.TranscriptUuid == Transcript.Uuid)
                GeneratedVisualModes.Add(job.Mode);

            // A job for another mode or locale leaves the visible panel alone.
            if (!IsCurrentVisualJob(job)) return;

            // The image is loaded back from the library rather than taken from the job, so the
            // display always shows the stored note.
            var composedBytes = Transcript is null
                ? null
                : await MyLibraryService.LoadVisualNoteAsync(Transcript, job.Mode, job.LanguageLocale ?? string.Empty);

            if (composedBytes is not null)
            {
                _composedImageBytes = composedBytes;
                VisualizedImage = BytesToBitmapImage(composedBytes);

                // The progress timer stops without recording a duration. IsVisualizing is cleared
                // 300 ms later, and only then does IsVisualizedImageVisible become true.
                StopVisualSummaryProgress(null);
                await Task.Delay(300);
                IsVisualizing = false;
                OnPropertyChanged(nameof(VisualizeButtonLabel));
            }
        });
    }

    /// <summary>
    /// Batch service failure handler. If the failed job matches the current selected mode, surface the error to the user.
    /// </summary>
    private void OnBatchJobChanged(object? sender, VisualSummaryJob job)
    {
        // Only failed states are handled; every other state change is ignored before any dispatch.
        if (job.State != VisualSummaryJobState.Failed)
            return;

        MyDispatcherQueue.TryEnqueue(() =>
        {
            if (!IsCurrentVisualJob(job)) return;

            DetachVisualizeUi();

            // The UI is detached even when no dialog can be shown, so a failed job never leaves
            // the bar running.
            if (_isPageActive && MyDelegate is not null && !string.IsNullOrEmpty(job.ErrorMessage))
                MyDelegate.OnShowMessageDialog(() => new(MyLanguageHelper.Error_, job.ErrorMessage));
        });
    }

    [RelayCommand]
    private void OnCloseVisualize()
    {
        DetachVisualizeUi();
    }

    [RelayCommand]
    private async Task OnCopyVisualizedImageAsync()
    {
        // The toast appears only after the image was really copied to the clipboard.
        if (await TryCopyComposedImageToClipboardAsync())
        {
            if (MyDelegate is not null)
                await MyDelegate.OnShowCopyImageToastNotification();
        }
    }

    /// <summary>
    /// 同一の選択モードで、既存の visual note を強制再生成する。
    /// 通常の Select では既存ノートを即時表示するが、再生成はユーザーの明示操作として常に実行する。
    /// </summary>
    [RelayCommand]
    private async Task OnRegenerateVisualizedImageAsync()
    {
        // Regeneration needs a selected mode and resolves the locale the same way a normal
        // selection does.
        if (SelectedVisualMode is not { } mode) return;
        var languageLocale = SelectedSummaryTranslateLanguageInfo.locale;
        if (languageLocale == LanguageInfo.LocaleForOff)
        {
            languageLocale = GetSummaryLocale();
        }

        // 既存ノートを削除してから再生成する。
        if (_visualBatchService is not null && !IsSummaryTooShortForVisual)
            MyLibraryService.DeleteVisualNote(Transcript!, mode, languageLocale);

        // The old note is deleted only under the conditions StartVisualSummaryBatchAsync also
        // needs to proceed: a batch service exists and the summary is long enough. A refused
        // regeneration therefore keeps the existing note.
        await StartVisualSummaryBatchAsync(mode, languageLocale);
    }

    private (string title, string body) GetVisualizeErrorDisplay(VisualizedImageService.GenerateResult result)
    {
        // Network, timeout and lost-connection errors map to localized messages. Other and unknown
        // kinds show the server's message, or "Unknown error" when there is none.
        return result.ErrorKind switch
        {
            VisualSummaryErrorKind.NoInternet => (
                MyLanguageHelper.Error_,
                MyLanguageHelper.No_internet_connection_available_),
            VisualSummaryErrorKind.Timeout => (
                MyLanguageHelper.Error_,
                MyLanguageHelper.Server_Temporarily_Unresponsive_),
            VisualSummaryErrorKind.ConnectionLost => (
                MyLanguageHelper.Error_,
                MyLanguageHelper.Network_Disconnection_Notice_),
            VisualSummaryErrorKind.Other => (
                MyLanguageHelper.Error_,
                result.ErrorResponse?.Msg ?? "Unknown error"),
            _ => (MyLanguageHelper.Error_, result.ErrorResponse?.Msg ?? "Unknown error"),
        };
    }

    /// <summary>
    /// Runs generation through VisualizeTaskManager instead of the batch service. It returns a
    /// completed Task right away, while the work and the UI follow-up run as detached tasks.
    /// </summary>
    private Task DoGenerateVisualizedImageAsync(VisualMode mode, string languageLocale, ImageProvider provider)
    {
        // Dedup against existing background task.
        var taskManager = App.GetService<VisualizeTaskManager>();
        // The duplicate check runs before the length check, so an already running task for this
        // transcript, mode and locale is reattached even if the summary is now too short.
        var existing = taskManager.FindActive(Transcript!.Uuid, mode, languageLocale);
        if (existing is not null)
        {
            DetachVisualizeUi();
            // Taking the existing task's token source makes IsAttachedTo true for that record, so
            // its result can reach this page.
            _visualizeCts = existing.Cts;
            SelectedVisualMode = mode;
            IsVisualizing = true;
            OnPropertyChanged(nameof(VisualizeButtonLabel));
            // Pass existing start time so countdown continues from the original start.
            StartVisualSummaryProgress(existing.StartTickMs);

            // Await worker completion and UI-pick up the result if still attached.
            _ = AwaitAndUpdateUiAsync(existing, mode, languageLocale);
            return Task.CompletedTask;
        }

        // Validation: guard against extremely short summaries.
        if (IsSummaryTooShortForVisual)
        {
            MyDelegate?.OnShowMessageDialog(() => new(
                MyLanguageHelper.Unable_to_Generate_Visual_Summary_,
                MyLanguageHelper.The_summary_is_too_short_to_generate_a_Visual_Summary__Regenerat_));
            return Task.CompletedTask; // Do not register a task and do not change UI state.
        }

        // Start new background task.
        DetachVisualizeUi();
        // A new token source is created per run and registered with the current estimate, so the
        // manager can later offer this task for reattachment.
        var cts = new CancellationTokenSource();
        var record = taskManager.Register(Transcript!.Uuid, mode, languageLocale, cts, VisualSummaryProgressDuration);

        // _visualizeCts is set before the tasks start, so AwaitAndUpdateUiAsync can already see
        // this page as attached to the record.
        _visualizeCts = cts;
        SelectedVisualMode = mode;
        IsVisualizing = true;
        OnPropertyChanged(nameof(VisualizeButtonLabel));
        StartVisualSummaryProgress();

        // The worker and the UI updater both run without being awaited, and the page only keeps
        // track of the token source.
        _ = RunVisualizeTaskAsync(record, mode, provider, languageLocale);
        _ = AwaitAndUpdateUiAsync(record, mode, languageLocale);
        return Task.CompletedTask;
    }
    // -------------- Visualize -------End-------------
}
