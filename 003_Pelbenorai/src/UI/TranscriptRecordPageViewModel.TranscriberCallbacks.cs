/*
 * Implements the transcriber callbacks for the recording page view model and the small binding
 * helpers behind its recording-quality hints. Callbacks may arrive off the UI thread, so each one
 * does its cheap work in place and queues changes to bound properties through MyDispatcherQueue.
 * Recognised text goes from OnTranscribeText through InsertOrUpdateSentence into
 * SendToSentenceTranslator, which feeds both the cloud channel and the local translator.
 * OnDuration enforces the plan's length limit, deducts points once per new minute and stops
 * recording after long silence. That silence check reads LastCheckActivityTime, which
 * OnVolumeMeter and OnTranscribeText keep moving forward; OnTranscriberStopped then saves, exports
 * and summarises.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Pelbenor.ai.Core.Audio.Analysis;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Languages;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Input;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Windows.UI;
using Windows.UI.ViewManagement;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.UI.FeaturePages;
using Pelbenor.ai.UI.Helpers;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.UserControls;
using Windows.Graphics;
using WinUIEx;
using Grid = Microsoft.UI.Xaml.Controls.Grid;
using Image = Microsoft.UI.Xaml.Controls.Image;
using ToolTip = Microsoft.UI.Xaml.Controls.ToolTip;
using com.dormetro.windows.license.enums;
using com.dormetro.windows.license.structs;
using CommunityToolkit.Mvvm.Messaging;
using static Pelbenor.ai.UI.TranscriptRecordPage;
using System.ComponentModel.Design;
using DevWinUI;
using System.Diagnostics;
using Pelbenor.ai.Core.Enums;
using System.Text.Json;
using static NLog.LogLevel;


namespace Pelbenor.ai.UI
{
    public partial class TranscriptRecordPageViewModel : BasePageViewModel, ITranscriberDelegate, IRecipient<LogoutMessage>, IRecipient<TranscriptRecordStopMessage>, IRecipient<UiLanguageChangedMessage>
    {
        // 判斷是否使用 Dormetro Aivoc MIC/SPK
        private bool IsUsingDormetroDevice(TranscriberConfig config)
        {
            // Either device name only has to contain one entry of the device-name list, compared
            // case-insensitively, so a name with extra text around the entry still matches. An
            // empty or null name is skipped rather than tested.
            if (!string.IsNullOrEmpty(config.InputMicrophone)
                && DormetroAiDevices.Any(device => config.InputMicrophone.Contains(device, StringComparison.OrdinalIgnoreCase)))
            {
                return true;
            }

            if (!string.IsNullOrEmpty(config.InputSpeaker)
                && DormetroAiDevices.Any(device => config.InputSpeaker.Contains(device, StringComparison.OrdinalIgnoreCase)))
            {
                return true;
            }

            return false;
        }

        public void OnDuration(double durationInSeconds)
        {
            // The time string is built on the calling thread; the rest runs on the UI queue, where
            // bound properties and the transcript can be changed.
            string durationString = ToTimeString(durationInSeconds);

            MyDispatcherQueue.TryEnqueue(async () =>
            {
                DateTime now = DateTime.Now;
                // The double is cast to int before dividing, so whole minutes are counted; for
                // example, 125.7 seconds gives 125 / 60 = 2.
                int transcribeMinutes = (int)durationInSeconds / 60;
                TranscribingTimerText = durationString;

                // 檢查時長限制
                int maxMinutesAllowed = Transcript.MaxRecordableMinutes;
                // The plan limit applies only while TranscribingImportFileTotalTicks is zero. It
                // is checked only once the elapsed minutes reach the transcript's
                // MaxRecordableMinutes, and then GetActualTimeLimit decides the limit that is
                // actually enforced.
                if (TranscribingImportFileTotalTicks == 0.0 && transcribeMinutes >= maxMinutesAllowed)
                {
                    int actualLimit = GetActualTimeLimit(transcribeMinutes, maxMinutesAllowed);
                    if (transcribeMinutes >= actualLimit)
                    {
                        // 設定限制訊息
                        Func<string> getLimitMessage;
                        // Limits under an hour are reported in minutes, and longer ones in whole
                        // hours; for example, 120 gives 2. The text is built only when the alert
                        // calls the delegate.
                        if (actualLimit < 60)
                        {
                            getLimitMessage = () => MyLanguageHelper.Your_current_license_allows_up_to_minutes_per_transcription.Replace("%@", actualLimit.ToString());
                        }
                        else
                        {
                            int hours = actualLimit / 60;
                            getLimitMessage = () => MyLanguageHelper.Your_current_license_allows_up_to_hours_per_transcription.Replace("%@", hours.ToString());
                        }

                        HandlePlanTimeLimitReached(getLimitMessage);
                        // Returning here skips both the deduction and the silence check for this
                        // tick, because recording has already been stopped.
                        return;
                    }
                }

                // 扣點數
                if (LastDeductionPointMinutes != transcribeMinutes)
                {
                    LastDeductionPointMinutes = transcribeMinutes;

                    int points = 0;
                    HttpErrorStateEnum httpErrorState = HttpErrorStateEnum.Non;

                    TranscriberConfig? transcriberConfig = Transcript.TranscriberConfig;

                    // 額外加點
                    int? translateC = null, translateCapacity = null;
                    // A connected cloud channel changes the point calculation and adds the
                    // channel's language count and capacity to the deduction request. Otherwise
                    // both stay null.
                    if (cloudTranslation != null && cloudTranslation.IsConnected())
                    {
                        Transcript.FeaturesRequiringPoints = (int)MyPelbenorPlanEngine.GetCurrentPointConsuming(transcriberConfig, true);
                        translateC = cloudTranslation.CurrentChannel?.Languages.Length;
                        translateCapacity = cloudTranslation.CurrentChannel?.Capacity;
                    }
                    else
                    {
                        // 一般轉錄功能加總
                        Transcript.FeaturesRequiringPoints = (int)MyPelbenorPlanEngine.GetCurrentPointConsuming(transcriberConfig, false);
                    }

                    string[]? sl = transcriberConfig?.SpeechServiceConfig?.SpeechRecognitionLanguages;
                    string[]? tl = null;

                    string? singleLocale = transcriberConfig?.TranslationConfig.LanguageLocale;

                    // The target languages sent with the deduction depend on the translation
                    // locale: LocaleForBiT sends both spoken locales that are set, and any other
                    // locale is sent alone. With no locale set, tl stays null.
                    if (!string.IsNullOrEmpty(singleLocale))
                    {
                        if (singleLocale == LanguageInfo.LocaleForBiT)
                        {
                            // 筆譯模式需要包含兩種語言
                            var list = new List<string>(2);

                            if (!string.IsNullOrEmpty(transcriberConfig!.SpokenLanguageLocale1))
                            {
                                list.Add(transcriberConfig.SpokenLanguageLocale1!);
                            }

                            if (!string.IsNullOrEmpty(transcriberConfig.SpokenLanguageLocale2))
                            {
                                list.Add(transcriberConfig.SpokenLanguageLocale2!);
                            }

                            tl = list.Count > 0 ? list.ToArray() : null;
                        }
                        else
                        {
                            // 一般翻譯模式
                            tl = [singleLocale];
                        }
                    }
                    bool hasItemsAvailable;
                    ResponseMessage deductionResult;
                    // Point-limited plans really deduct points here. Other plans send the same
                    // request with isForStatisticsOnly set, so only usage is recorded.
                    if (MyPelbenorPlanEngine.IsPointLimit())
                    {
                        deductionResult = await MyPelbenorPlanEngine.DecreaseTranscribePointUsage(
                            Transcript.FeaturesRequiringPoints, 1, 0,
                            translateC, translateCapacity,
                            sl, tl);
                        hasItemsAvailable = !deductionResult.err;
                        points = deductionResult.errno;
                        httpErrorState = deductionResult.httpErrorState;

                        if (!hasItemsAvailable)
                        {
                            Logger.Error($"Point Deduction Failed => ErrorNo: {points}, HttpErrorState: {httpErrorState}, FunctionsCode: {Transcript.FeaturesRequiringPoints}, Minutes: {transcribeMinutes}");

                            // A failed deduction whose HTTP state is Accept is only logged and
                            // recording carries on. Any other failed state stops the transcriber
                            // and shows the deduction error.
                            if (httpErrorState != HttpErrorStateEnum.Accept)
                            {
                                OnStopTranscriber();
                                ShowDeductionPointsOrTimeErrorMessage(deductionResult, true);
                                return;
                            }
                        }
                    }
                    else
                    {
                        deductionResult = await MyPelbenorPlanEngine.DecreaseTranscribePointUsage(
                            Transcript.FeaturesRequiringPoints, 1, 0,
                            translateC, translateCapacity,
                            sl, tl, isForStatisticsOnly: true);
                        hasItemsAvailable = !deductionResult.err;
                        points = deductionResult.errno;
                        httpErrorState = deductionResult.httpErrorState;

                        if (!hasItemsAvailable)
                        {
                            Logger.Error($"Statistical transcription information failed failed (Unlimited plan) => ErrorNo: {points}, HttpErrorState: {httpErrorState}, FunctionsCode: {Transcript.FeaturesRequiringPoints}, Minutes: {transcribeMinutes}");

                            // On the statistics-only path, recording is stopped only for an error
                            // number of 118 with no HTTP error state. Every other failure is only
                            // logged.
                            if (httpErrorState == HttpErrorStateEnum.Non && points == 118)
                            {
                                OnStopTranscriber();
                                WeakReferenceMessenger.Default.Send(new AlertErrorMessage(() => (
                                    MyLanguageHelper.Concurrent_Execution_Limit_,
                                    MyLanguageHelper.This_account_is_currently_in_use_on_another_device__so_this_acti_
                                )));
                                return;
                            }
                        }
                    }
                }

                if (TranscribingImportFileTotalTicks == 0)
                {
                    // Despite the variable name, this value is in minutes. If no volume or text
                    // activity has been seen for more than 15 minutes of live recording, the
                    // transcriber is stopped and the user is told that recording ended because no
                    // sound arrived.
                    var seconds = (now - LastCheckActivityTime).TotalMinutes;
                    if (seconds > 15)
                    {
                        // The activity time is reset before stopping, so the next duration tick
                        // cannot send the same alert again.
                        LastCheckActivityTime = now;
                        OnStopTranscriber();
                        WeakReferenceMessenger.Default.Send(new AlertErrorMessage(() => (
                            MyLanguageHelper.Recording_Has_Ended_,
                            MyLanguageHelper.Recording_has_automatically_stopped_due_to_no_sound_data_being_r_
                        )));
                    }
                }
            });
        }

        /// <summary>
        /// 處理方案時間限制到達的情況
        /// </summary>
        private void HandlePlanTimeLimitReached(Func<string> limitMessageProvider)
        {
            // The transcriber is stopped before the alert is sent. The message delegate is passed
            // on without being called, so the limit text is produced only when the alert is shown.
            OnStopTranscriber();
            WeakReferenceMessenger.Default.Send(new AlertErrorMessage(() => (
                MyLanguageHelper.Recording_Has_Ended_,
                limitMessageProvider()
            )));
        }

        /// <summary>
        /// 扣除尚未計費的翻譯點數
        /// </summary>
        private async Task<ResponseMessage> DecreaseUnchargedTranslationPoints(bool isPointLimit)
        {
            // Nothing is charged while translation is off or there are no sentences. The method
            // then falls through to a success response with errno 0.
            if (!SelectedTranslateLanguageInfo.IsOff())
            {
                ObservableCollection<Sentence> sentences = Transcript.DetailData.Sentences;
                if (sentences.Count > 0)
                {
                    var (lastUntranslatedIndex, firstUntranslatedIndex) =
                        FindUntranslatedSentenceRange(sentences, SelectedTranslateLanguageInfo.Locale);

                    if (lastUntranslatedIndex != -1 && firstUntranslatedIndex != -1)
                    {
                        // The billed span runs from the start of the first untranslated sentence
                        // to the end of the last one. For example, offsets of 10 s and 70 s with a
                        // last duration of 20 s give 80 s.
                        long translatedDurationTicks = sentences[lastUntranslatedIndex].OffsetInTicks
                                                        - sentences[firstUntranslatedIndex].OffsetInTicks
                                                        + (sentences[lastUntranslatedIndex].DurationInTicks ?? 0);

                        if (translatedDurationTicks > 0)
                        {
                            // 計算可以扣的點數  
                            long minutes = translatedDurationTicks / TimeSpan.TicksPerMinute;

                            // Any part of a minute counts as a whole minute, so 80 s becomes 1
                            // minute plus a remainder, which gives 2.
                            if (translatedDurationTicks % TimeSpan.TicksPerMinute > 0)
                            {
                                minutes++;
                            }

                            if (minutes > 0)
                            {
                                // Function code 16 and the rounded minutes are sent with no
                                // channel or language details. The last argument is the negation
                                // of isPointLimit, so the call depends on whether the plan is
                                // point-limited.
                                var deductionResult = await MyPelbenorPlanEngine.DecreaseTranscribePointUsage(16, (int)minutes, 0,
                                    null, null, null, null, false, !isPointLimit);

                                // A failure is logged only for point-limited plans. The result is
                                // returned in both cases, so the caller decides what happens next.
                                if (isPointLimit && deductionResult.err)
                                {
                                    Logger.Error($"Uncharged Translation Points Deduction Failed => ErrorNo: {deductionResult.errno}, HttpErrorState: {deductionResult.httpErrorState}, ErrorMsg: {deductionResult.msg}, FunctionsCode: {16}, Minutes: {minutes}");
                                }

                                return deductionResult;
                            }
                        }
                    }
                }
            }
            return new ResponseMessage()
            {
                err = false,
                errno = 0,
                httpErrorState = HttpErrorStateEnum.Non
            };
        }

        /// <summary>
        /// 尋找需要付費的翻譯範圍
        /// </summary>
        private (int lastIndex, int firstIndex) FindUntranslatedSentenceRange(
            ObservableCollection<Sentence> sentences, string translateLocale)
        {
            // (-1, -1) means nothing needs charging, and the caller checks both values for it.
            if (sentences == null || sentences.Count == 0)
            {
                return (-1, -1);
            }

            // A last sentence with no duration, or a duration of zero, is still being recognised,
            // so the one before it is used. When only one sentence exists it is used anyway.
            int unpaidSentenceIndex = sentences.Count - 1;
            if (sentences[unpaidSentenceIndex].DurationInTicks == null ||
                sentences[unpaidSentenceIndex].DurationInTicks == 0)
            {
                // 最後一句尚未完結
                if (unpaidSentenceIndex > 0)
                {
                    unpaidSentenceIndex--;
                }
            }
            string effectiveLocale = GetEffectiveLocale(sentences[unpaidSentenceIndex], translateLocale);

            // If the newest finished sentence already has a translation in its effective locale,
            // everything after the last translated point has been paid for, so nothing is
            // returned.
            if (!string.IsNullOrEmpty(sentences[unpaidSentenceIndex].GetTranslation(effectiveLocale)))
            {
                // 已翻譯過
                return (-1, -1);
            }

            int firstUnpaidSentenceIndex = unpaidSentenceIndex;
            // The walk goes backwards until it meets a translated sentence, so the range is the
            // untranslated run at the end. For example, with sentence 4 still unfinished, 1
            // translated and 2–3 not, the result is (3, 2).
            for (int i = unpaidSentenceIndex - 1; i >= 0; i--)
            {
                effectiveLocale = GetEffectiveLocale(sentences[i], translateLocale);

                if (!string.IsNullOrEmpty(sentences[i].GetTranslation(effectiveLocale)))
                {
                    // 找到之前的已翻譯區段
                    return (unpaidSentenceIndex, i + 1);
                }
                firstUnpaidSentenceIndex = i;
            }

            // 全部未翻譯
            return (unpaidSentenceIndex, firstUnpaidSentenceIndex);
        }

        private String GetEffectiveLocale(Sentence sentence, String translateLocale)
        {
            // Any locale other than LocaleForBiT is returned unchanged.
            String effectiveLocale = translateLocale;
            if (effectiveLocale == LanguageInfo.LocaleForBiT)
            {
                // In LocaleForBiT mode the target is the spoken locale the sentence is not in.
                // Text in SpokenLocale1 goes to SpokenLocale2, and text in any other locale goes
                // to SpokenLocale1.
                string otherLocale = sentence.TextLocale == Transcript.SpokenLocale1
                    ? Transcript.SpokenLocale2!
                    : Transcript.SpokenLocale1!;
                // The chosen locale is passed through GetLanguageInfo, with a null locale replaced
                // by an empty string, and the Locale of the resulting LanguageInfo is returned.
                LanguageInfo otherLanguageInfo = MyLanguageHelper.GetLanguageInfo(otherLocale ?? "");
                effectiveLocale = otherLanguageInfo.Locale;
            }
            return effectiveLocale;
        }

        public void OnVolumeMeter(double volumeInDB)
        {
            DateTime now = DateTime.Now;

            // Throttle raw audio-thread shared-state writes only (~10 Hz).
            var elapsedMs = (now - LastUpdateVolumeTime).TotalMilliseconds;
            // Samples that come less than 100 ms after the last accepted one are dropped before
            // any shared field is written, so at most about ten per second reach the rest of this
            // method.
            if (elapsedMs < 100)
            {
                return;
            }
            LastUpdateVolumeTime = now;

            // Anything above -45 dB counts as activity for the 15-minute auto-stop in OnDuration.
            // Only levels above -30 dB reset the 30-second low-volume timer.
            if (volumeInDB > -45)
            {
                LastCheckActivityTime = now;
                if (volumeInDB > -30)
                {
                    LastVolumeEnoughTime = now;
                }
            }

            bool isVolumeNotEnough = false;
            TimeSpan timeSinceVolumeEnough = now - LastVolumeEnoughTime;
            if (timeSinceVolumeEnough.TotalSeconds > 30)
            {
                isVolumeNotEnough = true;

                // The diagnostic is logged only when the bound flag is not set yet, which is the
                // change into low volume, not every sample while it lasts.
                if (!IsVolumeNotEnough)
                {
                    NLog.LogManager.GetCurrentClassLogger().Info(
                        "[本機轉錄診斷] 低音量提示觸發：距上次音量足夠 {0:F1} 秒，本筆 {1:F1} dB",
                        timeSinceVolumeEnough.TotalSeconds, volumeInDB);
                }
            }

            // While the transcriber reports IsSuppressStt, the SNR sample, the dBFS read and the
            // quality levels are all skipped, though the volume meter itself still updates.
            bool blockQualityUpdate = mTranscriber?.IsSuppressStt ?? false;

            if (!blockQualityUpdate && !IsTranscribePaused && MyRuntimeSettings.EnableAudioQualityAnalysis)
            {
                mSnrIndicator.AddSample(volumeInDB, SnrNowSeconds);
            }
            var snrLevel = mSnrIndicator.CurrentLevel;

            // Read the ~5s dBFS window that covers the last sECNR speech file. Skip while
            // suppressed so we don't snap VolumeQualityLevel to Low on every stop.
            bool hasDbfs = false;
            double recentAvgDbfs = -160.0;
            if (!blockQualityUpdate && MyRuntimeSettings.EnableAudioQualityAnalysis)
            {
                var t = mTranscriber;
                if (t != null)
                {
                    // The window asked for reaches from 5 seconds before CapturedTicks up to
                    // CapturedTicks, clamped at zero near the start. For example, at 12 s captured
                    // it covers 7 s to 12 s.
                    long rangeStart = t.CapturedTicks;
                    long rangeEnd = Math.Max(0L, rangeStart - 50000000L); // 5s in 100ns ticks
                    if (t.TryGetAverageDbfs(rangeEnd, rangeStart, out double avg))
                    {
                        hasDbfs = true;
                        recentAvgDbfs = avg;
                    }
                }
            }

            // Every value the UI lambda uses was captured above, so the lambda does not read the
            // transcriber or the SNR indicator again.
            MyDispatcherQueue.TryEnqueue(() =>
            {
                VolumeMeter = volumeInDB;

                SubtitlesWindow.Instance?.UpdateVolumeBar(volumeInDB);

                // The flag is assigned only when it changes, which avoids a change notification on
                // every sample.
                if (IsVolumeNotEnough != isVolumeNotEnough)
                {
                    IsVolumeNotEnough = isVolumeNotEnough;
                }

                if (blockQualityUpdate)
                {
                    return;
                }

                const double MEDIUM_DB = -35.0;
                const double HIGH_DB   = -26.0;

                // When no speech file exists in the analysis window, clear to NoData.
                // Otherwise apply hysteresis using average dBFS as the value.
                VolumeQualityLevel = (hasDbfs && recentAvgDbfs >= -150.0)
                    ? ApplyHysteresis(VolumeQualityLevel, recentAvgDbfs, MEDIUM_DB, HIGH_DB)
                    : QualityLevel.NoData;
                SnrQualityLevel = ToQualityLevel(snrLevel);
                AvgDbfs = recentAvgDbfs;
            });
        }

        public void OnTranscribeText(string text, string textLocale, long offsetInTicks, long durationInTicks, string speakerId,
            bool isLastSegment = false, bool isFinish = false)
        {
            // The SNR indicator is told about every STT event, including empty ones, before the
            // empty-text check returns.
            mSnrIndicator.OnSttEvent(SnrNowSeconds, isFinish);
            if (string.IsNullOrWhiteSpace(text))
            {
                return;
            }

            var now = DateTime.Now;

            // Recognised text counts as both activity and enough volume, so speech can clear the
            // low-volume hint and hold off the auto-stop even when the meter reads quiet.
            LastCheckActivityTime = now;
            LastVolumeEnoughTime = now;

            var cookingText = text;

            // FF traditional
            if (textLocale.Equals("zh-TW"))
            {
                cookingText = MyOpenCC.Convert(cookingText);
            }

            // 模糊詞彙替換功能
            try
            {
                var translationHelper = this.Transcript.GetFuzzyWordTextReplacerHelper(textLocale);
                if (translationHelper is not null)
                {
                    cookingText = translationHelper.Replace(cookingText).replacedText;
                }
            }
            catch (Exception ex)
            {
                Logger.Error($"Doing fuzzy word processing exception => Text: {cookingText}, ExceptionMessage: {ex.Message}");
            }

            // The text, offset and timestamp are captured here, and the sentence is updated on the
            // UI queue because it is bound to the display.
            MyDispatcherQueue.TryEnqueue(() =>
            {
                InsertOrUpdateSentence(offsetInTicks, textLocale, durationInTicks, isFinish, cookingText, speakerId, now, isLastSegment);
            });
        }

        /// <summary>
        /// The recognised text at one offset stays the transcribing sentence until it finishes; it
        /// is then added to the transcript's sentences. Every update is handed to the translators.
        /// </summary>
        private void InsertOrUpdateSentence(long offsetInTicks, string textLocale, long durationInTicks, bool isFinish, string text, string speakerId, DateTime now, bool isLastSegment)
        {
            var sentence = Transcript.TranscribingSentence;
            // The offset identifies the utterance. A different offset, or no current sentence,
            // starts a new Sentence; the same offset updates the current one in place.
            if (sentence == Sentence.NaN || sentence.OffsetInTicks != offsetInTicks)
            {
                sentence = new Sentence(text, speakerId ?? "", offsetInTicks, durationInTicks, null, textLocale);
            }
            else
            {
                sentence.Text = text;
                sentence.TextLocale = textLocale;
                sentence.DurationInTicks = durationInTicks;
                // An empty speaker id on a later update keeps the speaker that was already set.
                if (!string.IsNullOrEmpty(speakerId))
                {
                    sentence.SpeakerId = speakerId;
                }
            }
            // The subtitles window shows the locale columns: in bidirectional translation text in
            // spoken locale 2 is translated into locale 1, so its original goes in column 2.
            sentence.IsTextByLocale1Original = !SelectedTranslateLanguageInfo.IsBidirectionalTranslation() || textLocale == Transcript.SpokenLocale1;
            sentence.SyncEditedTextToLocaleColumn();

            // The mic label must be applied before the guest index, because it sets IsMicSeat, and
            // mic seats are never given a guest index.
            ApplyMicSeparationLabel(sentence, offsetInTicks, durationInTicks);
            if (Transcript.IdentifySpeaker && !sentence.IsMicSeat)
            {
                sentence.GuestIndex = GetGuestIndex(sentence.SpeakerId);
            }

            // A finished sentence moves into the transcript's list and the live slot goes back to
            // NaN, so the next result with this offset starts a new sentence.
            if (isFinish)
            {
                Transcript.DetailData.Sentences.Add(sentence);
                Transcript.TranscribingSentence = Sentence.NaN;
            }
            else
            {
                Transcript.TranscribingSentence = sentence;
            }

            SendToSentenceTranslator(sentence, now, isLastSegment, isFinish);
        }

        private void SendToSentenceTranslator(Sentence sentence, DateTime now, bool isLastSegment, bool isFinish, bool isTextRefined = false)
        {
            // The cloud channel gets the sentence before the translation switch is checked, so it
            // is sent even when local translation is off. isLastSegment is passed as forceSend.
            SendToCloudTranslator(sentence, isFinish, isLastSegment);

            var translationMode = this.Transcript.TranslationMode;

            LanguageInfo translationLanguageInfo = SelectedTranslateLanguageInfo;

            if (translationLanguageInfo.IsOn())  // 只有在翻譯開關打開時進行翻譯
            {
                // A TranslationMode above zero means translation runs during recognition;
                // otherwise only finished sentences are translated.
                var isRealtime = translationMode > 0;
                var isFinalTranslation = isRealtime ? (isLastSegment || isFinish) : isFinish;

                bool isForceTranslation = false;

                if (isRealtime)
                {
                    if (isFinish)
                    {
                        // In real-time mode a finished sentence is forced through unless its text
                        // came from refinement.
                        isForceTranslation = !isTextRefined;
                    }
                    else
                    {
                        // 即時翻譯
                        var timeToPreviousTranslation = now - sentence.LastTranslationDateTime;
                        // Partial results are translated at most once every 2.5 s per sentence,
                        // unless the segment is the last one; for example, an update 1.2 s after
                        // the last translation is skipped.
                        if (isLastSegment == false && timeToPreviousTranslation.TotalMilliseconds < 2500)
                        {
                            return;
                        }
                    }
                }
                else
                {
                    if (isFinish == false)
                    {
                        return;
                    }
                }

                // The time is stored before the request goes out, so the throttle above also
                // counts translations that are still running.
                sentence.LastTranslationDateTime = now;

                var previousSentences = this.mTranscriber?.GetPreviousSentences().ToList();

                // The locale the translation lands in: in bidirectional mode, the spoken locale the
                // sentence was not in.
                string translateLocale = GetEffectiveLocale(sentence, translationLanguageInfo.Locale);

                DoTranslateSentenceTask(sentence, translationLanguageInfo, previousSentences, isFinalTranslation && IsEnableRTI,
                (Exception? error) =>
                {
                    MyDispatcherQueue.TryEnqueue(() =>
                    {
                        if (error == null)
                        {
                            // On success the sentence's TranslatedText is copied into the
                            // per-locale table. A final translation also adds the locale to
                            // TranslatedLanguages once.
                            sentence.SetTranslation(translateLocale, sentence.TranslatedText);

                            if (isFinalTranslation)
                            {
                                if (Transcript.DetailData.TranslatedLanguages.Contains(translateLocale) == false)
                                {
                                    Transcript.DetailData.TranslatedLanguages.Add(translateLocale);
                                }
                            }
                        }
                        else
                        {
                            // On failure any partial translation stored for this locale is
                            // removed, so stale text is not kept.
                            sentence.Translations?.Remove(translateLocale);
                        }
                    });
                },

                (long startTimeInTicks, long endTimeInTicks, TextReplacerHelper.TextReplaceResult translationReplacedResult) =>
                {
                    MyDispatcherQueue.TryEnqueue(() =>
                    {
                        // The timing callback only logs, and only while a debugger is attached.
                        if (System.Diagnostics.Debugger.IsAttached)
                        {
                            var time = $"{TimeSpan.FromTicks(endTimeInTicks - startTimeInTicks).TotalMilliseconds:0} ms";
                            var msg = $"*=*=* Time: {time}, translateLocale: {translateLocale}, Sentence => OffsetInTicks: {sentence.OffsetInTicks}, TextLocale: {sentence.TextLocale}, Text: {sentence.Text} *=*=*";
                            Logger.Debug(msg);

                            Logger.Debug("Translation Time => " + time);
                        }
                    });
                },

                isFinalTranslation, isForceTranslation);
            }
        }

        private void ApplyMicSeparationLabel(Sentence sentence, long offsetInTicks, long durationInTicks)
        {
            // 多人調校功能
            if (durationInTicks <= 0 || mTranscriber == null)
            {
                return;
            }

            var transcriberConfig = Transcript.TranscriberConfig;

            if (transcriberConfig == null)
            {
                return;
            }

            var diarizationMode = transcriberConfig.DiarizationMode;

            // 一定要Microphone才有辦法MicSeparation，Combined將麥克風通道靜音，所以也支援
            if (diarizationMode != SpeakerDiarizationMode.Microphone && diarizationMode != SpeakerDiarizationMode.Combined)
            {
                return;
            }

            // If the transcriber cannot say which channels were active over the segment, the
            // sentence is left unchanged.
            if (!mTranscriber.TryGetActiveChannels(offsetInTicks, offsetInTicks + durationInTicks, out var attribution))
            {
                return;
            }

            var chLabel = MicSpeakerLabeler.ToSeatLabel(attribution, transcriberConfig.SpeechAudioCapturerConfig.ChannelNames);
            var chs = attribution.ActiveChannels;
            // A segment counts as a mic seat only if it is not system audio and the first active
            // channel index is zero or higher.
            var isOn = !attribution.IsSystemAudio && chs is not null && chs.Count > 0 && chs[0] >= 0;

            // In Microphone mode every segment gets a label, and segments that are not mic seats
            // become "Guest". In Combined mode only mic seats are relabelled, and other sentences
            // keep their STT speaker.
            if (diarizationMode == SpeakerDiarizationMode.Microphone)
            {
                sentence.SpeakerId = isOn ? chLabel : "Guest";
                sentence.IsMicSeat = isOn;
            }
            else if (isOn) // Combined 只有 "有聲麥克風" 會出字
            {
                sentence.SpeakerId = chLabel;
                sentence.IsMicSeat = true;
            }

            // Diagnostics are attached whenever attribution succeeded, including when the speaker
            // was not changed.
            sentence.MicDiagnostics = MicSpeakerLabeler.Describe(attribution);
        }

        private void ApplyGenderLabel(Sentence sentence, long offsetInTicks, long durationInTicks)
        {
            // 多人調校功能
            if (mTranscriber == null)
            {
                return;
            }

            // SpeakerGender is set only when the transcriber resolves a gender for the segment's
            // time range; otherwise it keeps its old value.
            if (mTranscriber.TryResolveSpeakerGender(offsetInTicks, offsetInTicks + durationInTicks, out var g))
            {
                sentence.SpeakerGender = g;
            }
        }

        private string? ProcessSpeakerIdAndSync(string? speakerId)
        {
            if (string.IsNullOrEmpty(speakerId))
            {
                // An empty or null id is returned as it is, and nothing is added to the
                // dictionary.
                return speakerId;
            }

            // The first sighting maps an id to itself. Later sightings return whatever name is
            // stored for it, and a null name falls back to the raw id.
            bool isNewSpeaker = speakerNameReplaceDictionary.TryAdd(speakerId, speakerId);

            string? displayedSpeakerId;
            if (speakerNameReplaceDictionary.TryGetValue(speakerId, out var name))
            {
                displayedSpeakerId = name ?? speakerId;
            }
            else
            {
                displayedSpeakerId = speakerId;
            }

            // 同步記錄中的講者名稱更新到雲端
            if (isNewSpeaker && cloudTranslation != null && cloudTranslation.IsConnected())
            {
                _ = Task.Run(async () =>
                {
                    try
                    {
                        // The background task sends a copy of the dictionary made when it runs,
                        // not the live dictionary. Errors there are logged and do not reach the
                        // caller.
                        var currentMapping = new Dictionary<string, string?>(speakerNameReplaceDictionary);
                        await cloudTranslation.UpdateSpeakerInfoAsync(
                            cloudTranslationEventId,
                            currentMapping
                        );
                    }
                    catch (Exception e)
                    {
                        Logger.Error("更新講者資訊失敗: " + e.Message);
                    }
                });
            }

            return displayedSpeakerId;
        }

        private void SendToCloudTranslator(Sentence sentence, bool isCompleteSentence, bool forceSend = false)
        {
            string sttLocale = sentence.TextLocale ?? "";

            // Nothing is sent unless the cloud channel is connected and the sentence has a text
            // locale.
            if (cloudTranslation?.IsConnected() != true)
            {
                return;
            }

            if (string.IsNullOrEmpty(sttLocale))
            {
                return;
            }

            if (!isCompleteSentence)
            {
                // Partial results go to the cloud only when real-time interpretation is both
                // allowed and switched on.
                if (!CanUseCloudTranslationRealtimeInterpretation || !EnableRealtimeCloudTranslation)
                {
                    return;
                }

                // 限制即時逐字稿傳送頻率（每2秒一次）
                // 例外：當 forceSend 為 true 時，忽略節流立即送出
                var now = DateTime.Now;
                // Partial sends are limited to one every 2 seconds, and forceSend skips the limit.
                // For example, a partial 1.5 s after the last send is dropped unless forceSend is
                // set.
                if (!forceSend && LastMessageToCloudTranslatorTime.HasValue)
                {
                    var elapsed = now - LastMessageToCloudTranslatorTime.Value;
                    if (elapsed.TotalSeconds <= 2.0)
                    {
                        return;
                    }
                }
                LastMessageToCloudTranslatorTime = now;
            }
            else
            {
                // Clearing the timestamp means the first partial after a complete sentence is sent
                // without waiting.
                LastMessageToCloudTranslatorTime = null; // 完整句子固定豁免
            }

            LanguageInfo translationLanguageInfo = SelectedTranslateLanguageInfo;

            // The text and target locale are read inside the background task, so a newer update to
            // the same sentence may already be included. An empty target locale sends an empty
            // language list.
            _ = Task.Run(async () =>
            {
                // 取經過換算後的 dst Locale（可能是 t1 或 t2）
                string dstLocale = GetEffectiveLocale(sentence, translationLanguageInfo.locale);
                string textContent = sentence.Text;
                string[] languages = !string.IsNullOrEmpty(dstLocale) ? [dstLocale] : [];

                try
                {
                    // 依緩存調用翻譯結果
                    var currentWordSetId = Transcript.TranscriberConfig?.WordSetId ?? "";
                    // Pre-translations are looked up for the current word set, with an empty id
                    // when none is set, and sent with the sentence.
                    var preTranslations = MyWordSetService.GetPretranslated(textContent, sttLocale, currentWordSetId);

                    await cloudTranslation.TranslateSentenceAsync(
                        cloudTranslationEventId,
                        sentence,
                        isCompleteSentence,
                        preTranslations,
                        languages);
                }
                catch (Exception ex)
                {
                    string? logMessage = $"SendToCloudTranslator Exception => isCompleteSentence: {isCompleteSentence}, {ex.Message}";
                    NLog.LogManager.GetCurrentClassLogger().Error(logMessage);
                }
            });
        }

        public void OnTranscriberStopped()
        {
            // The pause keep-alive is stopped right away on the calling thread; the rest of the
            // shutdown runs on the UI queue.
            StopPauseKeepAlive();

            MyDispatcherQueue.TryEnqueue(async () =>
            {
                IsVolumeNotEnough = false;
                IsSttDisconnectedUnexpectedly = false;

                UpdateAudioInfo();

                // 若有開啟翻譯的開關，要進行紀錄
                if (DeductionPointsTranslateLanguage != null
                    && !DeductionPointsTranslateLanguage.IsOff()
                    && Transcript.DetailData != null
                    && !Transcript.DetailData.TranslatedLanguages.Contains(DeductionPointsTranslateLanguage.Locale))
                {
                    Transcript.DetailData?.TranslatedLanguages.Add(DeductionPointsTranslateLanguage.Locale);
                }

                // Auto-save is stopped before the update message and export, so they see the final
                // transcript.
                await StopAutoSaveAsync();

                // 更新轉錄記錄
                WeakReferenceMessenger.Default.Send(new UpdateTranscriptAllMessage(Transcript));

                // 排入自動匯出
                await MyAutoExportCoordinator.BeginExportAsync(Transcript);

                StoppingTranscriber = false;

                Transcript.IsTranscribing = false;

                FinishTranscriberAction?.Invoke(Transcript);
                // The finish action is cleared after running, so one registration runs once.
                FinishTranscriberAction = null;

                // A summary is generated automatically only when the user has not changed the
                // title and the transcript is not in import mode.
                bool autoGenerate = (!IsTitleChanged && !Transcript.IsImportMode);

                await DoGptSummarize(autoGenerate);
            });
        }

        public void OnAudioFileConverting()
        {
        }

        public void OnAudioFileConverted(string newOutputFilename)
        {
            MyDispatcherQueue.TryEnqueue(() =>
            {
                // The converted file name replaces the transcript's audio path on the UI queue.
                Transcript.Audio = newOutputFilename;
            });
        }

        public void OnSttConnectedOver3seconds()
        {
            MyDispatcherQueue.TryEnqueue(() =>
            {
                IsSttDisconnectedUnexpectedly = false;
            });
        }

        public void OnSttDisconnectedUnexpectedly()
        {
            MyDispatcherQueue.TryEnqueue(() =>
            {
                IsSttDisconnectedUnexpectedly = true;
            });
        }

        public void OnSttLocalEngineFatalError(string message)
        {
            MyDispatcherQueue.TryEnqueue(() =>
            {
                // A fatal local-engine error clears the disconnected hint, because reconnecting
                // will not help, and shows a dialog instead.
                IsSttDisconnectedUnexpectedly = false;
                MyDelegate?.OnShowMessageDialog(() => (
                    "On-device Speech Recognition Unavailable",
                    message
                ));
            });
        }

        /// <summary>
        /// The hint shows whenever either problem is active.
        /// </summary>
        public Visibility RecordingIssueHintVisibility(
            bool isSttDisconnectedUnexpectedly,
            bool isVolumeNotEnough) => isSttDisconnectedUnexpectedly || isVolumeNotEnough
            ? Visibility.Visible
            : Visibility.Collapsed;

        public string RecordingIssueHintTitle(
            bool isSttDisconnectedUnexpectedly,
            bool isVolumeNotEnough)
        {
            // A connection problem takes priority over low volume in both the title and the
            // message, and an empty string means no issue.
            if (isSttDisconnectedUnexpectedly)
            {
                return MyLanguageHelper.Connection_Issue_;
            }

            if (isVolumeNotEnough)
            {
                return MyLanguageHelper.Low_Volume_;
            }

            return "";
        }

        public string RecordingIssueHintMessage(
            bool isSttDisconnectedUnexpectedly,
            bool isVolumeNotEnough)
        {
            if (isSttDisconnectedUnexpectedly)
            {
                return MyLanguageHelper.Reconnecting__please_wait_;
            }

            if (isVolumeNotEnough)
            {
                return MyLanguageHelper.Low_volume_detected__Please_speak_closer_to_the_microphone_and_s_;
            }

            return "";
        }

        /// <summary>
        /// Quality levels are shown only when there is data and IsIxdeniaPlan is true.
        /// </summary>
        public Visibility QualityLevelVisibility(QualityLevel level) =>
            level != QualityLevel.NoData && MyPelbenorPlanEngine.IsIxdeniaPlan() ? Visibility.Visible : Visibility.Collapsed;

        // Visible for TGG plans, collapsed for all other plans.
        public Visibility TggPlanVisibility => MyPelbenorPlanEngine.IsIxdeniaPlan() ? Visibility.Visible : Visibility.Collapsed;

        // Three-way label hysteresis: a label is left downward only after dropping 3 dB below its
        // threshold, and upward after rising 0.5 dB above it.
        private static QualityLevel ApplyHysteresis(QualityLevel current, double value, double mediumThreshold, double highThreshold)
        {
            // With the page's thresholds of -35 and -26, High is left below -29, Medium is entered
            // above -34.5 and left below -38, and High is reached at -25.5 or above. For example,
            // High at -30 drops to Medium, and at -40 drops straight to Low.
            const double MARGIN = 3.0;
            double highUp   = highThreshold   + 0.5;
            double highDown = highThreshold   - MARGIN;
            double medUp    = mediumThreshold + 0.5;
            double medDown  = mediumThreshold - MARGIN;
            // Low and NoData use the upward thresholds, so leaving NoData requires the same level
            // as rising from Low.
            return current switch
            {
                QualityLevel.High   => value >= highDown ? QualityLevel.High   : (value >= medDown ? QualityLevel.Medium : QualityLevel.Low),
                QualityLevel.Medium => value >= highUp   ? QualityLevel.High   : (value <  medDown ? QualityLevel.Low    : QualityLevel.Medium),
                _                   => value >= highUp   ? QualityLevel.High   : (value >= medUp   ? QualityLevel.Medium : QualityLevel.Low),
            };
        }

        public Thickness AvgDbfsToTriangleMargin(double dBFS)
        {
            // linear map
            const double LEFT_DB = -45.0; const double RIGHT_DB = -3.0;
            const double LEFT_PX = 4.0;
            const double RIGHT_PX = 220.0;
            const double MAX_PX = 208.0;
            // -45 to -3 dBFS maps linearly onto 216 px, minus 4. For example, -24 gives 0.5 × 216
            // − 4 = 104, and -45 gives -4, which is clamped to 0.
            double x = (Math.Clamp(dBFS, LEFT_DB, RIGHT_DB) - LEFT_DB) / (RIGHT_DB - LEFT_DB) * (RIGHT_PX - LEFT_PX) - LEFT_PX;
            // Only the left margin moves the marker, and it is held between 0 and 208 px, so -3
            // dBFS (212) ends at 208.
            return new Thickness(Math.Clamp(x, 0, MAX_PX), 0, 0, 0);
        }

        public SolidColorBrush QualityTriangleBrush(QualityLevel level)
        {
            // Any level other than High, Medium or Low, NoData included, is drawn gray.
            Color c = level switch
            {
                QualityLevel.High   => Color.FromArgb(0xFF, 0x74, 0xBA, 0x00), // #74BA00
                QualityLevel.Medium => Color.FromArgb(0xFF, 0xFF, 0xC2, 0x0F), // #FFC20F
                QualityLevel.Low    => Color.FromArgb(0xFF, 0xFF, 0x00, 0x00), // red
                _                   => Color.FromArgb(0xFF, 0x80, 0x80, 0x80), // gray
            };
            // A new brush is created on every call.
            return new SolidColorBrush(c);
        }
    }
}
