/*
 * Reacts to property changes on the transcript record page: translation language, summary
 * translation language, summary edit text, selected sentence, playback rate and several
 * translation toggles. Most hooks copy the new value into Transcript or its TranscriberConfig, and
 * changes that other views must see are announced with an UpdateTranscriptMessage. The
 * translation-language hook clears history when the mode flips between bidirectional and one-way,
 * stops any running RTI and then starts the language change. The player hooks drive mMediaPlayer
 * only when it exists, so selecting a sentence or a rate without a loaded player changes nothing
 * else.
 */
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
        // A null selection is ignored, so none of the clearing, cancelling or config changes below
        // run.
        if (newValue is null){
            return;
        }
        SubtitlesWindow.UpdateHasTranslation(!newValue.IsOff());
        // Only a switch between bidirectional and one-way translation clears history; a null
        // oldValue on first selection skips it.
        if (oldValue != null && oldValue.IsBidirectionalTranslation() != newValue.IsBidirectionalTranslation()){
            var sharedVM = App.SharedSubtitlesPageViewModel;
            if (sharedVM?.Transcript == Transcript){
                // 呼叫 ViewModel 的 ClearHistory，確保 UI 也一起正確清空
                sharedVM.ClearHistory();
            }
            else{
                // 訂閱 Toggle 的情況，資料與 UI 分離，需直接清空 Model 資料
                Transcript.TranscribedSentences.Clear();
            }
            // Sentence.NaN is skipped so that shared value is never blanked; a real in-progress
            // sentence has both locale texts emptied and locale 1 marked as original.
            var transcribingSentence = Transcript.TranscribingSentence;
            if (transcribingSentence != null && transcribingSentence != Sentence.NaN){
                transcribingSentence.TextByLocale1 = "";
                transcribingSentence.TextByLocale2 = "";
                transcribingSentence.IsTextByLocale1Original = true;
            }
        }

        if (newValue.IsOff()){
            IsShowTranslatedView = false;
            // Cancelling, disposing and nulling the token source means a later Off selection finds
            // null and skips this block.
            if(m_TranslatorCancellationTokenSource != null){
                m_TranslatorCancellationTokenSource.Cancel();
                m_TranslatorCancellationTokenSource.Dispose();
                m_TranslatorCancellationTokenSource = null;
            }
            Transcript.TranslateLocale = LanguageInfo.LocaleForOff;
            WeakReferenceMessenger.Default.Send(new UpdateTranscriptMessage(Transcript));
        }else{
            IsShowTranslatedView = true;
        }
        if (Transcript.TranscriberConfig != null){
            // 雙語翻譯時，播報語系若不在既有語言中，需自動切換以免無法被聽到
            if(SelectedTranslateLanguageInfo.IsBidirectionalTranslation()){
                var playbackLocale = Transcript.TranscriberConfig!.TranslationConfig.PlaybackLocaleForRTI;
                if (!Transcript.SttLanguages.Contains(playbackLocale)){
                    Transcript.TranscriberConfig.TranslationConfig.PlaybackLocaleForRTI = SelectedTranslateLanguageInfo.locale;
                }
            }
            else{
                Transcript.TranscriberConfig!.TranslationConfig.PlaybackLocaleForRTI = SelectedTranslateLanguageInfo.locale;
            }
            
        }
        if (Transcript.TranslateLocale != newValue.Locale){
            Transcript.TranslateLocale = newValue.Locale;
            WeakReferenceMessenger.Default.Send(new UpdateTranscriptMessage(Transcript));
            // A positive TranslationMode is dropped to 0 when the new language cannot translate
            // instantly; bidirectional needs both spoken locales to support it.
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
        // Any language change stops a running RTI session, and OnStartOrStopRTI is told false.
        if (IsEnableRTI){
            //若正在打開即時翻譯中關閉翻譯
            IsEnableRTI = false;
            OnStartOrStopRTI(IsEnableRTI);
        }
        ChangeTranslationLanguageAsync(newValue);
    }

    async partial void OnSelectedSummaryTranslateLanguageInfoChanged(LanguageInfo? oldValue, LanguageInfo? newValue){
        // A null old value returns early, so the first assignment does not start a summary
        // translation.
        if (oldValue == null || newValue == null){
            return;
        }
        ResetVisualizeState();
        // Off puts back the untranslated summary, or an empty string if there is none.
        if (newValue.IsOff()){
            SummaryText = Transcript.DetailData.Summary ?? "";
            Transcript.SummaryTranslateLocale = LanguageInfo.LocaleForOff;
        }
        if (newValue.Locale != Transcript.SummaryTranslateLocale){
            Transcript.SummaryTranslateLocale = newValue.Locale;
            WeakReferenceMessenger.Default.Send(new UpdateTranscriptMessage(Transcript));
        }
        
        // Runs for every non-null change, Off included, after the visual state has been reset.
        await DoGptSummaryTranslate(newValue);
    }

    partial void OnSummaryEditTextChanged(string value){
        // Pending changes are judged against the text saved when editing began, so typing back the
        // original text clears the flag.
        HasSummaryPendingChanges = value != _summaryEditOriginalText;
        OnPropertyChanged(nameof(IsSummaryEditPlaceholderVisible));
        // 若正在摘要搜尋中修改了文字，重新找第一個符合
        if (IsShowSummarySearchOption && IsSummaryEditing){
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
        // mCurrentFocusSentence blocks a repeat seek when the same sentence is set again through
        // another path.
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
        if (oldValue != newValue)
        {
            if (mMediaPlayer != null)
            {
                // The index is turned into a rate by GetPlaybackRateByIndex, using the same
                // indices the rate buttons below set.
                mMediaPlayer.PlaybackRate = GetPlaybackRateByIndex(newValue);
            }
        }
    }

    partial void OnIsOpenCaptionModeChanged(bool value){
        var config = Transcript.TranscriberConfig;
        // With no TranscriberConfig the caption flag stays only on the view model.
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
            // The enum value itself is stored as the integer rate in the config.
            config.TranslationConfig.SpeechRateForRTI = (int)value;
        }
        // The TTS player is updated even when there is no config, so playback speed changes right
        // away.
        MyTtsRtiPlayer.PlaybackRate = PlaybackRateFromSpeechRate(value);
    }

    partial void OnEnableRealtimeCloudTranslationChanged(bool value){
        var config = Transcript.TranscriberConfig;
        if (config != null){
            // The cloud instant-mode and TTS toggles below are copied into CloudTranslationConfig
            // only when a config exists.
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

    #endregion

    #region 視覺化摘要方法

    #endregion

    #region 播放区域

    private void OnSelectedPlayerRateNormalButton(){
        // Each button sets an index from 0 to 3, and OnSelectedPlayerRateIndexChanged applies it
        // to the player.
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

    #endregion

    #region 即時翻譯

    /// <summary>
    /// The toolkit drops the On prefix and Async suffix, so this becomes
    /// DownloadVisualizedImageCommand, which delegates to DownloadVisualSummaryImageAsync.
    /// </summary>
    [RelayCommand]
    private Task OnDownloadVisualizedImageAsync() => DownloadVisualSummaryImageAsync();
    #endregion

    #region Copy Feature

    #endregion

    #region Search Feature

    #endregion

    #region Stop Recording

    #endregion

    #region RTI(RealTime Interpreting)
    #endregion RTI

}
