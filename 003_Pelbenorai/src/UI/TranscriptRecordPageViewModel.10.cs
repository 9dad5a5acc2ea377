using System.Text;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.UI.Xaml;
using Pelbenor.ai.Core.Enums;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Core.VisualSummary;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.FeaturePages;
using Windows.ApplicationModel.DataTransfer;

namespace Pelbenor.ai.UI;

public partial class TranscriptRecordPageViewModel : BasePageViewModel, IRecipient<LogoutMessage>, IRecipient<TranscriptRecordStopMessage>,
    IRecipient<UiLanguageChangedMessage>, //主要用來修改 i18n 文字
    ITranscriberDelegate
{

    /// <summary>選擇了不一樣翻譯語言時會被呼叫</summary>
    /// <param name="oldValue">選擇前的翻譯語言</param>
    /// <param name="newValue">本次選擇的翻譯語言</param>
    partial void OnSelectedTranslateLanguageInfoChanged(LanguageInfo oldValue, LanguageInfo newValue){
        // Only a null selection is ignored. The old value may be null on the first assignment, and
        // the bidirectional check below skips that case.
        if (newValue is null){
            return;
        }
        SubtitlesWindow.UpdateHasTranslation(!newValue.IsOff());
        // Switching between bidirectional and one-way translation changes how sentences are laid
        // out, so the existing history is cleared instead of mixed with the other shape.
        if (oldValue != null && oldValue.IsBidirectionalTranslation() != newValue.IsBidirectionalTranslation()){
            var sharedVM = App.SharedSubtitlesPageViewModel;
            // The shared subtitles view model owns UI collections only when it is showing this
            // same transcript. Otherwise only the model list is cleared.
            if (sharedVM?.Transcript == Transcript){
                // 呼叫 ViewModel 的 ClearHistory，確保 UI 也一起正確清空
                sharedVM.ClearHistory();
            }
            else{
                // 訂閱 Toggle 的情況，資料與 UI 分離，需直接清空 Model 資料
                Transcript.TranscribedSentences.Clear();
            }
            var transcribingSentence = Transcript.TranscribingSentence;
            // Sentence.NaN is a sentinel, not a real sentence, so it is never reset. The
            // in-progress sentence is blanked so that it fills again in the new mode.
            if (transcribingSentence != null && transcribingSentence != Sentence.NaN){
                transcribingSentence.TextByLocale1 = "";
                transcribingSentence.TextByLocale2 = "";
                // After the reset, the first-locale text counts as the original speech again.
                transcribingSentence.IsTextByLocale1Original = true;
            }
        }

        // Turning translation off cancels any running translation pass and nulls the source, so a
        // later pass can tell that none is active.
        if (newValue.IsOff()){
            IsShowTranslatedView = false;
            if(m_TranslatorCancellationTokenSource != null){
                m_TranslatorCancellationTokenSource.Cancel();
                m_TranslatorCancellationTokenSource.Dispose();
                m_TranslatorCancellationTokenSource = null;
            }
            // The off locale is written and broadcast at once. The locale compare below then sees
            // no change for the off case and does not send a second time.
            Transcript.TranslateLocale = LanguageInfo.LocaleForOff;
            WeakReferenceMessenger.Default.Send(new UpdateTranscriptMessage(Transcript));
        }else{
            IsShowTranslatedView = true;
        }
        if (Transcript.TranscriberConfig != null){
            // 雙語翻譯時，播報語系若不在既有語言中，需自動切換以免無法被聽到
            if(SelectedTranslateLanguageInfo.IsBidirectionalTranslation()){
                // In bidirectional mode, playback for spoken interpretation must be one of the
                // spoken languages. If it is not, it is moved to the selected language's locale so
                // the audio can be heard.
                var paybackLocale = Transcript.TranscriberConfig!.TranslationConfig.PlaybackLocaleForRTI;
                if (!Transcript.SttLanguages.Contains(paybackLocale)){
                    Transcript.TranscriberConfig.TranslationConfig.PlaybackLocaleForRTI = SelectedTranslateLanguageInfo.locale;
                }
            }
            else{
                // In one-way translation, spoken interpretation always plays in the chosen target
                // language.
                Transcript.TranscriberConfig!.TranslationConfig.PlaybackLocaleForRTI = SelectedTranslateLanguageInfo.locale;
            }
            
        }
        // The transcript is saved and broadcast only when the locale really changes. Selecting the
        // same language again does not trigger an update message.
        if (Transcript.TranslateLocale != newValue.Locale){
            Transcript.TranslateLocale = newValue.Locale;
            WeakReferenceMessenger.Default.Send(new UpdateTranscriptMessage(Transcript));
            // Instant translation stays on only if every language involved supports it. Otherwise
            // TranslationMode is set to 0. For bidirectional mode, both spoken locales must pass
            // the check.
            if (Transcript.TranslationMode > 0){
                if (newValue.IsBidirectionalTranslation()){
                    if (!MyLanguageHelper.SupportInstantTranslate(Transcript.SpokenLocale1) || 
                        !MyLanguageHelper.SupportInstantTranslate(Transcript.SpokenLocale2)){
                        //雙語翻譯關閉即時翻譯
                        if (Transcript.TranscriberConfig != null){
                            Transcript.TranscriberConfig.TranslationConfig.TranslationMode = 0;
                        }
                    }
                }
                else if (newValue.IsOn() && !newValue.supportInstantTranslate){
                    //翻譯關閉即時翻譯
                    if (Transcript.TranscriberConfig != null){
                        Transcript.TranscriberConfig.TranslationConfig.TranslationMode = 0;
                    }
                }
            }
        }
        // A language change always stops interpretation that is running. The caller must turn it
        // on again for the new language.
        if (IsEnableRTI){
            //若正在打開即時翻譯中關閉翻譯
            IsEnableRTI = false;
            OnStartOrStopRTI(IsEnableRTI);
        }
        // This runs on every non-null change, including Off, so the helper has to handle the Off
        // value itself.
        DoGptTranslateAllSentences(newValue);
    }

    async partial void OnSelectedSummaryTranslateLanguageInfoChanged(LanguageInfo? oldValue, LanguageInfo? newValue){
        // A null old value means the first binding during page setup, so no translation request is
        // sent then.
        if (oldValue == null || newValue == null){
            return;
        }
        // A visual summary made for the old summary language no longer matches, so it is cleared
        // first.
        ResetVisualizeState();
        if (newValue.IsOff()){
            // For Off, the untranslated summary is shown, with an empty string when none exists.
            SummaryText = Transcript.DetailData.Summary ?? "";
            Transcript.SummaryTranslateLocale = LanguageInfo.LocaleForOff;
        }
        // For Off, this compare is false because the locale was already set just above, so no
        // second update is sent.
        if (newValue.Locale != Transcript.SummaryTranslateLocale){
            Transcript.SummaryTranslateLocale = newValue.Locale;
            WeakReferenceMessenger.Default.Send(new UpdateTranscriptMessage(Transcript));
        }
        
        // The translate helper is also called for Off, so it must return early or restore the
        // original text for that value.
        await DoGptSummaryTranslate(newValue);
    }

    partial void OnSummaryEditTextChanged(string value){
        // Pending changes compare against the text saved when editing began. Typing the text back
        // to that value clears the flag.
        HasSummaryPendingChanges = value != _summaryEditOriginalText;
        OnPropertyChanged(nameof(IsSummaryEditPlaceholderVisible));
        // 若正在摘要搜尋中修改了文字，重新找第一個符合
        if (IsShowSummarySearchOption && IsSummaryEditing){
            // Any edit can move the match positions, so the old highlight is dropped and the
            // search starts again from the first match.
            MyDelegate?.OnResetSummaryMatchHighlight();
            FindFirstSummaryMatch();
            UpdateSummarySearchButtonStates();
            // 搜尋文字可能被清空，空字串不適用 HighlightRegion
            if (CurrentSummaryMatchStart >= 0 && !String.IsNullOrEmpty(SummarySearchText)){
                MyDelegate?.OnHighlightSummaryMatch(CurrentSummaryMatchStart, SummarySearchText.Length);
            }
        }
    }

    partial void OnSelectedSentenceChanged(Sentence? oldValue, Sentence? newValue){
        // A second select of the sentence that already has focus does not seek the player again.
        // This keeps the player from jumping back while it updates the selection itself.
        if (newValue == null || oldValue == newValue || newValue == mCurrentFocusSentence){
            return;
        }
        mCurrentFocusSentence = newValue;
        // 播放器存在時，跳到所選句子對應的位置
        var position = TimeSpan.FromTicks(newValue.OffsetInTicks);
        if (mMediaPlayer != null){
            mMediaPlayer.Position = position;
        }
    }

    partial void OnSelectedPlayerRateIndexChanged(int oldValue, int newValue)
    {
        // Setting the player rate is skipped when the index did not change, or when no player has
        // been created yet.
        if (oldValue != newValue)
        {
            if (mMediaPlayer != null)
            {
                mMediaPlayer.PlaybackRate = GetPlaybackRateByIndex(newValue);
            }
        }
    }

    partial void OnIsOpenCaptionModeChanged(bool value){
        var config = Transcript.TranscriberConfig;
        if (config != null){
            config.EnableCaption = value;
        }
    }
    
    partial void OnIsEnableRTIChanged(bool value){
        var config = Transcript.TranscriberConfig;
        if (config != null){
            config.TranslationConfig.EnableRTI = value;
        }
    }

    partial void OnSpeechRateChanged(SpeechRate value){
        var config = Transcript.TranscriberConfig;
        if (config != null){
            // The config stores the enum's integer value, and the player gets the matching
            // playback rate. Both must change together so live and saved settings agree.
            config.TranslationConfig.SpeechRateForRTI = (int)value;
        }
        MyTtsRtiPlayer.PlaybackRate = PlaybackRateFromSpeechRate(value);
    }

    partial void OnEnableRealtimeCloudTranslationChanged(bool value){
        var config = Transcript.TranscriberConfig;
        if (config != null){
            config.CloudTranslationConfig.InstantMode = value;
        }
    }

    partial void OnEnableCloudTranslationTtsChanged(bool value){
        var config = Transcript.TranscriberConfig;
        if (config != null){
            config.CloudTranslationConfig.TtsAvailability = value;
        }
    }

    #region Summary 編輯

    [RelayCommand]
    private void StartSummaryEdit(){
        // Editing needs an activated account. Without one, the user sees an error and the edit
        // state is left alone.
        if (Activated == false){
            MyDelegate?.ShowErrorMessageAsyncSafe(MyLocalizationManager.GetString("NoPermission"));
            return;
        }
        // The text at this point is the baseline for pending-change tracking and for cancel.
        _summaryEditOriginalText = SummaryText;
        SummaryEditText = SummaryText;
        IsSummaryEditing = true;
        HasSummaryPendingChanges = false;
        MyDelegate?.FocusSummaryEditTextBoxAsyncSafe();
        OnPropertyChanged(nameof(IsSummaryEditPlaceholderVisible));
    }

    [RelayCommand]
    private void CancelSummaryEdit(){
        // Cancel only clears the edit buffer. SummaryText and the transcript summary were never
        // changed, so nothing needs restoring.
        SummaryEditText = "";
        IsSummaryEditing = false;
        HasSummaryPendingChanges = false;
        IsShowSummarySearchOption = false;
        OnPropertyChanged(nameof(IsSummaryEditPlaceholderVisible));
    }

    [RelayCommand]
    private async void SaveSummaryEdit(){
        var newSummary = SummaryEditText;
        // A saved edit is stored as both the detail summary and the manual summary. The original
        // and translated values shown are then reloaded from the transcript.
        Transcript.DetailData.Summary = newSummary;
        SummaryText = newSummary;
        Transcript.ModifiedDate = DateTimeOffset.Now.ToString(StringFormat.ISO8601UTC);
        Transcript.ManualSummary = newSummary;
        OriginalSummaryText = Transcript.OriginalSummary;
        TranslatedSummaryText = Transcript.TranslatedSummary;
        // After an edit, the transcript language goes back to the spoken language. If that locale
        // is not known, the current selection stays as it is.
        if (MyLanguageHelper.TryGetLanguageInfoFromLocale(Transcript.SpokenLocale, out var spokenLanguage)){
            SelectedTranslateLanguageInfo = spokenLanguage;
        }
        IsSummaryEditing = false;
        HasSummaryPendingChanges = false;
        IsShowSummarySearchOption = false;
        OnPropertyChanged(nameof(IsSummaryEditPlaceholderVisible));
        // 清除目前視覺化結果（視原文與譯文有效）
        ResetVisualizeState();
        WeakReferenceMessenger.Default.Send(new UpdateTranscriptMessage(Transcript));
        // The change is saved before the visual-summary flags are reset. This way a failed save
        // does not leave regeneration enabled for text that was not stored.
        await SaveChangesPerUpdateTranscriptMessage();
        //有修改摘要內容時，需要產生視覺化摘要按鈕需要重新檢查
        Transcript.SummaryVisualization.IsRegenerateDisabled = false;
        WeakReferenceMessenger.Default.Send(new UpdateActivatedMessage());
        // If a translated summary already exists, it is shown. If it is empty, a new summary
        // translation is requested for the edited text.
        if (Transcript.IsSummaryAvailable){
            var translatedSummaryText = TranslatedSummaryText;
            if (!String.IsNullOrWhiteSpace(translatedSummaryText)){
                var summaryTranslateLanguage = SelectedSummaryTranslateLanguageInfo;
                if (summaryTranslateLanguage != null){
                    Transcript.SummaryTranslateLocale = summaryTranslateLanguage.Locale;
                    WeakReferenceMessenger.Default.Send(new UpdateTranscriptMessage(Transcript));
                    SetSummaryTextShown();
                }
            }
            else{
                await DoGptSummaryTranslate(null); //重新產生摘要翻譯
            }
        }
        // The edited text makes any existing visual image out of date, so the next visualize
        // action must generate a new one.
        Transcript.ShouldRegenerateVisualizedImage = true; //摘要編輯完成後，需重新生成視覺化摘要
        WeakReferenceMessenger.Default.Send(new UpdateActivatedMessage());
    }

    [RelayCommand]
    private void ToggleShowSummarySearchOption(){
        IsShowSummarySearchOption = !IsShowSummarySearchOption;
    }

    [RelayCommand]
    private void PrevSearchSummaryText(){
        var found = FindPrevSummaryMatch();
        if (found){
            MyDelegate?.OnHighlightSummaryMatch(CurrentSummaryMatchStart, SummarySearchText.Length);
        }
        else{
            MyDelegate?.OnResetSummaryMatchHighlight();
        }
        UpdateSummarySearchButtonStates();
    }

    [RelayCommand]
    private void NextSearchSummaryText(){
        var found = FindNextSummaryMatch();
        if (found){
            MyDelegate?.OnHighlightSummaryMatch(CurrentSummaryMatchStart, SummarySearchText.Length);
        }
        else{
            MyDelegate?.OnResetSummaryMatchHighlight();
        }
        UpdateSummarySearchButtonStates();
    }

    [RelayCommand]
    private void ReplaceSummaryText(){
        // A replace needs a current match and search text that is not empty. Otherwise the command
        // does nothing.
        if (CurrentSummaryMatchStart < 0 || String.IsNullOrEmpty(SummarySearchText)){
            return;
        }
        var text = SummaryEditText;
        var start = CurrentSummaryMatchStart;
        var length = SummarySearchText.Length;
        // The match index may point past the end if the text was edited after the search, so the
        // replace is skipped rather than throwing.
        if (start + length > text.Length){
            return;
        }
        // Only the matched span is replaced. The search then restarts from the beginning of the
        // text, not from after the replacement.
        SummaryEditText = text.Remove(start, length).Insert(start, ReplaceSummarySearchText);
        FindFirstSummaryMatch();
        UpdateSummarySearchButtonStates();
        if (CurrentSummaryMatchStart >= 0 && !String.IsNullOrEmpty(SummarySearchText)){
            MyDelegate?.OnHighlightSummaryMatch(CurrentSummaryMatchStart, SummarySearchText.Length);
        }
        else{
            MyDelegate?.OnResetSummaryMatchHighlight();
        }
    }

    [RelayCommand]
    private void ReplaceAllSummaryText(){
        if (String.IsNullOrEmpty(SummarySearchText)){
            return;
        }
        // String.Replace is ordinal and case-sensitive here. Replacement text that contains the
        // search text is not replaced again.
        SummaryEditText = SummaryEditText.Replace(SummarySearchText, ReplaceSummarySearchText);
        FindFirstSummaryMatch();
        UpdateSummarySearchButtonStates();
        if (CurrentSummaryMatchStart >= 0){
            MyDelegate?.OnHighlightSummaryMatch(CurrentSummaryMatchStart, SummarySearchText.Length);
        }
        else{
            MyDelegate?.OnResetSummaryMatchHighlight();
        }
    }

    #endregion

    #region 視覺化摘要方法

    /// <summary>設置為原文顯示</summary>
    private void SetOriginalTextDisplayed(){
        // 優先使用 VM 屬性（啟動時已由 OnNavigatedTo 填充），否則 fallback 到 Transcript
        var originalSummary = OriginalSummaryText ?? Transcript.OriginalSummary;
        // If the original summary is blank, the editable summary is shown as a fallback.
        if (!String.IsNullOrWhiteSpace(originalSummary)){
            SummaryText = originalSummary;
        }
        else{
            SummaryText = Transcript.DetailData.Summary;
        }
        // The off locale marks the summary as untranslated.
        Transcript.SummaryTranslateLocale = LanguageInfo.LocaleForOff; // 表示未進行翻譯
        if (MyLanguageHelper.TryGetLanguageInfoFromLocale(Transcript.SpokenLocale, out var spokenLanguage)){
            SelectedTranslateLanguageInfo = spokenLanguage;
        }
        // 隱藏顯示區 loading 旋轉圈（Transcript.DetailData.Summary 已存在，離線時也應可見）
        IsGettingSummary = false;
    }

    /// <summary>設置為翻譯文字顯示</summary>
    private void SetTranslatedTextDisplayed(){
        // A blank translation means there is nothing translated to show, so the view falls back to
        // the original.
        if (!String.IsNullOrWhiteSpace(TranslatedSummaryText)){
            SummaryText = TranslatedSummaryText;
            Transcript.SummaryTranslateLocale = TranslatedSummaryTranslateLocale;
            if (MyLanguageHelper.TryGetLanguageInfoFromLocale(Transcript.SummaryTranslateLocale, out var translateLanguage)){
                SelectedTranslateLanguageInfo = translateLanguage;
            }
        }
        else{
            SetOriginalTextDisplayed(); //回到原文
        }
    }
    #endregion

    #region 播放区域

    /// <summary>
    /// Index order is 0 normal, 1 P25, 2 1.5x, 3 2x. GetPlaybackRateByIndex must follow this same
    /// order.
    /// </summary>
    private void OnSelectedPlayerRateNormalButton(){
        SelectedPlayerRateIndex = 0;
    }

    private void OnSelectedPlayerRateP25Button(){
        SelectedPlayerRateIndex = 1;
    }

    private void OnSelectedPlayerRate1P5Button(){
        SelectedPlayerRateIndex = 2;
    }

    private void OnSelectedPlayerRate2Button(){
        SelectedPlayerRateIndex = 3;
    }

    [RelayCommand]
    private void OnSelectSpeechRateNormalButton(){
        SelectedSpeechRate = SpeechRate.Normal;
    }

    [RelayCommand]
    private void OnSelectSpeechRateFastButton(){
        SelectedSpeechRate = SpeechRate.Fast;
    }

    [RelayCommand]
    private void OnSelectSpeechRateVeryFastButton(){
        SelectedSpeechRate = SpeechRate.VeryFast;
    }

    #endregion

    #region 即時翻譯
    [RelayCommand]
    private async void OnRetranslateButton(Sentence sentence){
        // Sentences with no source text are skipped, so no translation request is made for them.
        if (String.IsNullOrWhiteSpace(sentence.TextByLocale1)){ return; }
        await MyDelegate.LogInfoWhenSummarizingAsyncSafe($"翻譯句子：{sentence.TextByLocale1}", IsFromHintBanner);
        // The second value in the result is not used. Only the target text, its locale and the
        // session id are applied.
        var (isTranslatable, _, translatedTextByLocale2, resultLocale2, translationSessionId) = await MyDelegate.GptTranslateSentence(sentence);
        if (isTranslatable){
            sentence.TextByLocale2 = translatedTextByLocale2;
            sentence.Locale2 = resultLocale2;
            // The first-locale text counts as original only while translation is on.
            sentence.IsTextByLocale1Original = SelectedTranslateLanguageInfo.IsOn();
            // 翻譯片取代所有繁簡正確用字場合
            sentence.ReplaceAllPhrasesInTextForTranslation();
            MyDelegate?.SpeakWhenTranslatingAndSummarization(resultLocale2, translationSessionId, sentence.TextByLocale2, TranscriberConfigChangeState.Employ);
        }
        else{
            // A failed translation leaves the sentence unchanged and shows a network error.
            await MyDelegate.ShowNetworkErrorMessageAsyncSafe();
        }
        await MyDelegate.LogInfoWhenSummarizingAsyncSafe($"已完成一次選項翻譯。句子： {sentence.TextByLocale1}", IsFromHintBanner);
    }

    [RelayCommand]
    private async Task OnSelectVisualModeAsync(Pelbenor.ai.Core.VisualSummary.VisualMode targetMode)
    {
        if (!Activated) {
            await MyDelegate.ShowErrorMessageAsyncSafe(
                MyLocalizationManager.GetString("NoPermission"));
            return;
        }
        
        // When no mode is allowed yet, explanations for all three modes are fetched one after
        // another. Any null result resets the state and stops the rest. A load already running
        // also stops the chain.
        if(Transcript.SummaryVisualization.HighestAllowedMode == VisualMode.None) {
            if (IsVisualizeLoading) { return; }
            SetVisualizeState(VisualMode.IntegratedFlow, MyLocalizationManager.GetString("ExplanationLoadingMessage"));
            // The callback streams partial text (flag false). The final call with flag true and a
            // mode commits the result.
            var explanationIntegratedFlow = await Pelbenor.ai.VisualSummarizer.VisualPrompts.GetSummaryExplanationIntegratedFlow(Transcript.DetailData.Summary, Transcript.SpokenLocale1,
                (text) => { SetVisualSummaryExplanation(text, false); }, MyDelegate.ShowErrorMessageAsyncSafe);
            if(explanationIntegratedFlow == null){
                ResetVisualizeState();
                return;
            }
            Transcript.SummaryVisualization.SummaryExplanationIntegratedFlow = explanationIntegratedFlow;
            SetVisualSummaryExplanation(explanationIntegratedFlow, true, VisualMode.IntegratedFlow);

            if (IsVisualizeLoading) { return; }
            SetVisualizeState(VisualMode.ProblemToSolution, MyLocalizationManager.GetString("ExplanationLoadingMessage"));
            var explanationProblemToSolution = await Pelbenor.ai.VisualSummarizer.VisualPrompts.GetSummaryExplanationProblemToSolution(Transcript.DetailData.Summary, Transcript.SpokenLocale1,
                (text) => { SetVisualSummaryExplanation(text, false); }, MyDelegate.ShowErrorMessageAsyncSafe);
            if(explanationProblemToSolution == null){
                ResetVisualizeState();
                return;
            }
            Transcript.SummaryVisualization.SummaryExplanationProblemToSolution = explanationProblemToSolution;
            SetVisualSummaryExplanation(explanationProblemToSolution, true, VisualMode.ProblemToSolution);

            if (IsVisualizeLoading) { return; }
            SetVisualizeState(VisualMode.Circular, MyLocalizationManager.GetString("ExplanationLoadingMessage"));
            var explanationCircular = await Pelbenor.ai.VisualSummarizer.VisualPrompts.GetSummaryExplanationCircular(Transcript.DetailData.Summary, Transcript.SpokenLocale1,
                (text) => { SetVisualSummaryExplanation(text, false); }, MyDelegate.ShowErrorMessageAsyncSafe);
            if(explanationCircular == null){
                ResetVisualizeState();
                return;
            }
            Transcript.SummaryVisualization.SummaryExplanationCircular = explanationCircular;
            SetVisualSummaryExplanation(explanationCircular, true, VisualMode.Circular);
        }

        // 如果已在產圖中，忽略點擊
        if (IsVisualizeLoading) { return; }

        // 如果點的是目前已選取的模式，不需重新產圖（選取狀態由 ViewModel 驅動 UI）
        if (explanationMode == targetMode && explanation != null) {
            return;
        }

        // 依 targetMode 取得 summaryExplanation（重用 QuickAction 系統的 Integrated Flow 解析結果）
        var summaryExplanation = targetMode switch {
            VisualMode.IntegratedFlow => Transcript.SummaryVisualization.SummaryExplanationIntegratedFlow,
            VisualMode.ProblemToSolution => Transcript.SummaryVisualization.SummaryExplanationProblemToSolution,
            VisualMode.Circular => Transcript.SummaryVisualization.SummaryExplanationCircular,
            _ => null
        };

        // 若該模式解釋文字已存在，比對目前 IntegrateState 與 IsRegenerateDisabled 決定要使用哪份解析
        if (!String.IsNullOrEmpty(summaryExplanation)) {
            var integrateState = Transcript.SummaryVisualization.IntegrateState;
            var visualizedImage = Transcript.SummaryVisualization.VisualizedImage;
            bool hasCompletedImage = visualizedImage != null && visualizedImage.IsUpdateCompleted;

            // 重新產生檢查框仍未勾選（使用者按過 regenerate）：一律需要產生新圖，進入 QuickAction
            if (Transcript.SummaryVisualization.IsRegenerateDisabled == false) {
                explanation = summaryExplanation;
                explanationMode = targetMode;
                SetVisualSummaryExplanation(summaryExplanation, true, targetMode);
                IsShowVisualizeView = true;
                return;
            }

            // IsRegenerateDisabled 已勾選 且 (尚未 Integrate 或 沒有可顯示的圖片結果) → 需產新圖
            if (integrateState == "idle" || !hasCompletedImage) {
                explanation = summaryExplanation;
                explanationMode = targetMode;
                SetVisualSummaryExplanation(summaryExplanation, true, targetMode);
                IsShowVisualizeView = true;
                return;
            }

            // 其餘情形：已取得經 Integrate 的結果且有可顯示的圖片 → 顯示視覺化輸出
            ShowVisualizedImage();
            IsShowVisualizeView = true;
            return;
        }

        // 解析文字尚未存在 → 根據是否已有 Integrate 結果決定預設面板模式
        var defaultState = (Transcript.SummaryVisualization.VisualizedImage?.IsUpdateCompleted == true)
            ? GptSummaryState.Completed
            : GptSummaryState.NotLoader;
        ResetVisualizeState();
        TranscriptRecordPageContent.SetVisualize(defaultState);
    }

    [RelayCommand]
    private void OnCloseVisualize()
    {
        ResetVisualizeState();
        CloseVisualizeView();
    }

    [RelayCommand]
    private async Task OnDownloadVisualizedImageAsync()
    {
        // Save and copy need a finished image. Partial results are ignored without any message.
        if (VisualizedImage == null || !VisualizedImage.IsUpdateCompleted) {
            return;
        }

        try {
            // 使用 FileSavePicker 讓使用者選擇路徑和檔名
            var picker = new Windows.Storage.Pickers.FileSavePicker();
            
            // 初始化 Picker
            var hwnd = WinRT.Interop.WindowNative.GetWindowHandle(
                (Application.Current as App)?.Window ?? new Microsoft.UI.Xaml.Window()
            );
            WinRT.Interop.InitializeWithWindow.Initialize(picker, hwnd);
            
            // 使用選中的圖片格式作為副檔名選項
            var selectedFormat = ImageFormat;
            // Any format other than jpeg, jpg or webp is saved with a .png extension, while the
            // bytes still come from ImageFormat.
            string formatExtension = selectedFormat.ToLower() switch {
                "jpeg" or "jpg" => ".jpg",
                "webp" => ".webp",
                _ => ".png"
            };
            
            picker.FileTypeChoices.Add(MyLocalizationManager.GetString("ChooseImageFormat"), new List<string>() { formatExtension });
            picker.SuggestedFileName = $"{MyLocalizationManager.GetString("Pelbenor_Visualizer")}{formatExtension}";
            picker.DefaultFileExtension = formatExtension;
            
            var file = await picker.PickSaveFileAsync();
            if (file == null) {
                MyLogger("使用者取消了儲存對話框");
                return;
            }

            MyLogger($"使用者選擇儲存路徑: {file.Path}");

            // 重新從 base64 或 url 取得原始圖片資料
            byte[] imageBytes;
            // Generated images are downloaded again from their URL. Any other source is read as
            // base64, with or without a data: prefix.
            if (VisualizedImage.ImageSource == VisualizedImageSourceState.Generated && !String.IsNullOrEmpty(VisualizedImage.ReferenceUrl)) {
                using var httpClient = new HttpClient();
                imageBytes = await httpClient.GetByteArrayAsync(VisualizedImage.ReferenceUrl);
                MyLogger("從 URL 重新下載圖片用於下載");
            }
            else {
                var base64Data = VisualizedImage.ReferenceUrl;
                if (base64Data.StartsWith("data:image")) {
                    // For example, "data:image/png;base64,AAAA" is cut down to "AAAA". A comma at
                    // index 0 is left in place.
                    var commaIndex = base64Data.IndexOf(',');
                    if (commaIndex > 0) {
                        base64Data = base64Data.Substring(commaIndex + 1);
                    }
                }
                imageBytes = Convert.FromBase64String(base64Data);
                MyLogger("從 base64 取得圖片用於下載");
            }

            // 根據選中的格式轉換圖片
            var outputFormat = ImageFormat;
            var convertedBytes = Pelbenor.ai.VisualSummarizer.VisualPrompts.ConvertImageToFormat(imageBytes, outputFormat);
            MyLogger($"轉換下載圖片為 {outputFormat} 格式");

            // 使用 SDK Library 將檔案寫入使用者指定的位置
            using var stream = await file.OpenStreamForWriteAsync();
            await stream.WriteAsync(convertedBytes, 0, convertedBytes.Length);
            await stream.FlushAsync();

            Logger.Info($"開始下載視覺化圖片至: {file.Path}");

            await MyDelegate.ShowSystemNotificationAsyncSafe ("Pelbenor Visualize", MyLocalizationManager.GetString("DownloadCompletedMessage"),file.Path);
        }
        catch (Exception ex) {
            Logger.Warn($"下載視覺化圖片時發生錯誤: {ex.Message}");
        }
    }

    [RelayCommand]
    private async Task OnCopyVisualizedImageAsync()
    {
        if (VisualizedImage == null || !VisualizedImage.IsUpdateCompleted) {
            return;
        }

        try {
            // 重新從 base64 或 url 取得原始圖片資料
            byte[] imageBytes;
            
            if (VisualizedImage.ImageSource == VisualizedImageSourceState.Generated && !String.IsNullOrEmpty(VisualizedImage.ReferenceUrl)) {
                // 從網路取得
                using var httpClient = new HttpClient();
                imageBytes = await httpClient.GetByteArrayAsync(VisualizedImage.ReferenceUrl);
                MyLogger("從 URL 取得圖片用於複製");
            }
            else {
                // 從 base64 轉換
                var base64Data = VisualizedImage.ReferenceUrl;
                if (base64Data.StartsWith("data:image")) {
                    var commaIndex = base64Data.IndexOf(',');
                    if (commaIndex > 0) {
                        base64Data = base64Data.Substring(commaIndex + 1);
                    }
                }
                imageBytes = Convert.FromBase64String(base64Data);
                MyLogger("從 base64 取得圖片用於複製");
            }

            // 根據選中的格式轉換圖片
            var outputFormat = ImageFormat;
            var convertedBytes = Pelbenor.ai.VisualSummarizer.VisualPrompts.ConvertImageToFormat(imageBytes, outputFormat);
            MyLogger($"轉換複製圖片為 {outputFormat} 格式");

            // 使用轉換後的圖片資料創建 DataPackage
            var dataPackage = new Windows.ApplicationModel.DataTransfer.DataPackage();
            
            // The stream must stay open after the method returns, because the clipboard reads it
            // later. That is why it has no using.
            var stream = new Windows.Storage.Streams.InMemoryRandomAccessStream();
            using var dataWriter = new Windows.Storage.Streams.DataWriter(stream.GetOutputStreamAt(0));
            dataWriter.WriteBytes(convertedBytes);
            await dataWriter.StoreAsync();
            await dataWriter.FlushAsync();
            
            dataPackage.SetBitmap(Windows.Storage.Streams.RandomAccessStreamReference.CreateFromStream(stream));
            dataPackage.Properties.Title = MyLocalizationManager.GetString("CopyImageTitle");
            dataPackage.Properties.Description = MyLocalizationManager.GetString("SummaryDescription");

            // 設置到剪貼簿
            Windows.ApplicationModel.DataTransfer.Clipboard.SetContent(dataPackage);
            
            Logger.Info($"開始複製視覺化圖片到剪貼簿");
            MyLogger("圖片已複製到剪貼簿");
        }
        catch (Exception ex) {
            Logger.Warn($"複製視覺化圖片時發生錯誤: {ex.Message}");
            MyLogger($"複製圖片過程中發生錯誤: {ex.Message}");
        }
    }

    [RelayCommand]
    private async Task OnRegenerateVisualizedImageAsync()
    {
        // The can-execute state is refreshed before the await, so the button reflects the loading
        // state while a new image is made.
        RegenerateVisualizedImageCommand.NotifyCanExecuteChanged();

        await OnSelectVisualModeAsync(explanationMode);
    }

    #endregion

    #region Copy Feature
    [RelayCommand]
    private async void OnCopyAllTranscriptTextButton(){
        var dataPackage = new DataPackage();
        var copyResult = new StringBuilder();
        // Blank lines are added only between sentences, so the copied text has no trailing
        // newline.
        for (var i = 0; i < TranscribedSentences.Count; ++i){
            var sentence = TranscribedSentences[i];
            copyResult.Append(sentence.TextByLocale1);
            // The translation is appended only for one-way translation with translated text.
            // Bidirectional sentences already hold both languages across their fields.
            if (sentence.IsTextByLocale1Original == false && 
                SelectedTranslateLanguageInfo != null && !SelectedTranslateLanguageInfo.IsBidirectionalTranslation() && !SelectedTranslateLanguageInfo.IsOff()){
                //文字由即時翻譯或離線後單語翻譯得到並且翻譯未關閉，將兩種語言一併貼上
                copyResult.AppendLine();
                copyResult.Append(sentence.TextByLocale2);
            }
            if (i < TranscribedSentences.Count - 1){
                copyResult.AppendLine();
            }
        }
        dataPackage.SetText(copyResult.ToString());
        dataPackage.Properties.Title = MyLocalizationManager.GetString("CopyTitleMessage");
        dataPackage.Properties.Description = MyLocalizationManager.GetString("CopyDescriptionMessage");
        Clipboard.SetContent(dataPackage);
        await MyDelegate?.ShowTemporarySuccessMessageAsyncSafe();
    }

    [RelayCommand]
    private void OnCopyAllSummaryTextToNoteButton(){
        // A null translated summary means nothing is sent to notes. An empty string is still sent.
        if (TranslatedSummaryText is not null){
            Utils.MSAppCenter.InitializeApp();
            Utils.MSAppCenter.TrackEvent("CopySummaryToNote");
            WeakReferenceMessenger.Default.Send(new OpenHelpCenterPageMessage(new Dictionary<string, string> {
                { "section", "notes" },
                { "Content", TranslatedSummaryText },
            }));
        }
    }
    #endregion

    #region Search Feature
    [RelayCommand]
    private async void OnToggleShowSearchOptionButton(){
        IsShowSearchOption = !IsShowSearchOption;
    }

    [RelayCommand]
    private async void OnPrevSearchResultTextButton(){
        FindPrevMatch();
    }

    [RelayCommand]
    private async void OnNextSearchResultTextButton(){
        FindNextMatch();
    }

    [RelayCommand]
    private async void OnReplaceTextButton(){
        // Only the first match is set for replacement. Another replace moves on only after the
        // matches are recomputed.
        if (mCurrentMatch != null && mCurrentMatch.Count > 0){
            TargetReplaceSentence = mCurrentMatch[0];
        }
    }

    [RelayCommand]
    private async void OnReplaceAllTextButton(){
        if (mCurrentMatch != null){
            // 要逆序取代，避免改到範圍內的字造成越界或資料不一致
            foreach (var sentence in mCurrentMatch.OrderByDescending(s => s.OffsetInTicks)){
                sentence.TextByLocale1 = sentence.TextByLocale1.Replace(SearchText!, ReplaceSearchText!, StringComparison.CurrentCulture);
                WeakReferenceMessenger.Default.Send(new UpdateTranscriptMessage(Transcript));
            }
        }
    }

    #endregion

    #region Stop Recording

    [RelayCommand]
    private async void OnPauseButton(){
        IsPlaybackPausedByPlayerButton = true;
        IsShowHintBanner = false; // 隱藏提示訊息
        await MyDelegate?.PausePlaybackAsyncSafe();
        WeakReferenceMessenger.Default.Send(new UpdateTranscriptMessage(Transcript));
    }

    [RelayCommand]
    private async void OnStopButton(){
        IsPlaybackPausedByPlayerButton = true;
        IsShowHintBanner = false; // 隱藏提示訊息
        await MyDelegate?.StopPlaybackWithJumpBackToStartAsyncSafe();
        
        //停止時應該將relatedFileDownloadUrl也移除，讓系統自動更新相關檔案的下載連結
        if (!MyLanguageHelper.LocalesDict.ContainsKey(Transcript.TranslateLocale)) {
            Transcript.DetailData.RelatedFileDownloadUrl = null;
        }
        WeakReferenceMessenger.Default.Send(new UpdateTranscriptMessage(Transcript));
    }

    #endregion

    [RelayCommand]
    private async Task OnOpenIntelligentAssistantButton(){
        var transcript=await App.PelbenorManager!.ConvertTranscriptRecordToTranscript(Transcript);
        if (transcript.TranscriberConfig == null){
            // When the converted transcript has no config, one is built from the STT languages.
            // The caller's spoken locale takes precedence over the converted one.
            var transcriberConfig = Core.Models.TranscriberConfig.GetTranscriberConfigWithPreferLocales(Transcript.SttLanguages);
            transcriber?.SendToken(transcript.AccessToken, transcriberConfig.TranslationConfig.PlaybackLocaleForRTI,
                transcriberConfig, Transcript.SpokenLocale1 ?? transcript.SpokenLocale1, transcript);
        }else{
            //生成摘要暂时改为话者侦测为5组人，否则api会有错误
            if (transcript.TranscriberConfig!.StartCaptionSingleSpeaker){
                transcript.TranscriberConfig!.MaxSpeakerCountForGeneratingSummary = 5;
            }
            transcriber?.SendToken(transcript.AccessToken, transcript.TranscriberConfig!.TranslationConfig.PlaybackLocaleForRTI, 
                transcript.TranscriberConfig!, Transcript.SpokenLocale1 ?? transcript.SpokenLocale1, transcript);
        }
    }

    #region RTI(RealTime Interpreting)
    [RelayCommand]
    private async void OnRTIButton(bool isSoundInControlCenter){
        Logger.Info($"隨講隨聽 Button Clicked： IsEnableRTI={IsEnableRTI}; isSoundInControlCenter={isSoundInControlCenter}");
        // A toggle from the control center only flips the sound panel flag when interpretation is
        // already on. When it is off, the toggle also starts interpretation.
        if (isSoundInControlCenter){
            App.IsSoundInControlCenterShownByRTI = !App.IsSoundInControlCenterShownByRTI;
            if (IsEnableRTI){
                return;
            }
        }
        //處理透過控制中心開啟或關閉隨講隨聽
        var preIsEnableRTI = IsEnableRTI;
        IsEnableRTI = !preIsEnableRTI;
        OnStartOrStopRTI(IsEnableRTI);
        if (IsEnableRTI){
            // Analytics record only the off-to-on change.
            if (!preIsEnableRTI){
                App.AnalyticsInstance.TrackEvent("RTI", new Dictionary<string, string>{
                    {"target_locale", ((Transcript.TranscriberConfig != null) ? Transcript.TranscriberConfig.PrimaryLocaleForTranslation : MyLanguageHelper.FallbackLocale)!},
                    {"enable_single_speaker", ((Transcript.TranscriberConfig != null) ? Transcript.TranscriberConfig.StartCaptionSingleSpeaker : false).ToString()!},
                });
            }
        }else{
            // Turning interpretation off also pauses its playback.
            await MyDelegate?.StopRtiPlaybackToPause(true);
        }
    }
    #endregion RTI

    [RelayCommand]
    private void OnShowSubtitlesWindow(bool enableMainWindowShowing){
        // Edit mode never shows the main-window subtitles.
        SubtitlesWindow.ShowSubtitlesWindow(!IsFromEditMode && enableMainWindowShowing);
    }
}
