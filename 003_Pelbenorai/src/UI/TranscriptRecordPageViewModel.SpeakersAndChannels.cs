/*
 * Partial view-model code for the transcript recording page. It reapplies transcriber settings
 * chosen in a dialog while recording, and keeps a speaker registry: the MyGuest list,
 * speakerColorDict and speakerNameReplaceDictionary. Mic-seat speakers resolve to physical
 * channels and voiceprint speakers get list positions. It also sends sentences for translation,
 * runs the cloud translation channel commands, and pushes licence customization to the cloud. The
 * speaker methods share these collections, so a rename, seed or normalization changes what later
 * index and color lookups return. Channel commands only act after CreateCloudTranslationModule has
 * set cloudTranslation, which also creates the event id used for speaker info updates.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.WinUI;
using com.dormetro.windows.license.enums;
using Microsoft.CognitiveServices.Speech;
using Microsoft.CognitiveServices.Speech.Transcription;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using NAudio.CoreAudioApi;
using NAudio.Wave;
using NLog;
using QuanoDex;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Pelbenor.ai.Core;
using Pelbenor.ai.Core.Audio.Analysis;
using Pelbenor.ai.Core.Enums;
using Pelbenor.ai.Core.Features.CloudTranslation;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Llm;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Core.Services.Interfaces;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.Base;
using TelnoVio;
using WinRT;
using WinUIEx;
using static Pelbenor.ai.Core.Helpers.Json;
using static Pelbenor.ai.Core.Services.Transcriber;
using CloudTranslationModel = Pelbenor.ai.Core.Features.CloudTranslation.Models;
using SuncakeLicenseMode = com.dormetro.windows.suncake.enums.LicenseModeEnum;
using static Pelbenor.ai.Core.Helpers.CustomizedLicenseConversionHelper;
namespace Pelbenor.ai.UI
{
    public partial class TranscriptRecordPageViewModel : BasePageViewModel
        , IRecipient<LogoutMessage>
        , IRecipient<TranscriptRecordStopMessage>
        , IRecipient<UiLanguageChangedMessage>
        , ITranscriberDelegate
    {
        [RelayCommand]
        private async Task OnTranscriptSettingsButton()
        {
            var oldSourceLocale = Transcript.TranscriberConfig?.CloudTranslationConfig.ChannelID;

            // The dialog is kept in a field only while it is open; both the cancel path and the
            // end of the method set it back to null.
            this.transcriberConfigDialog = new TranscriberConfigDialog(
                App.MainWindow!,
                Transcript.TranscriberConfig,
                TranscriberConfigDialogViewModel.ActionType.ModifyInTranscribing);

            // The translation language can't be changed in the dialog while translation progress
            // is being shown.
            transcriberConfigDialog.EnableTranslationLanguageButton(!this.IsShowTranslateProgress);
            transcriberConfigDialog.ViewModel.UsedLocales = Transcript.UsedLocales;

            // Cancel leaves the transcript and all players untouched.
            if (!await transcriberConfigDialog.ShowOkCancelAsync())
            {
                this.transcriberConfigDialog = null;
                return;
            }

            // OK can still yield a null FinishConfig, in which case nothing is applied and only
            // the dialog field is cleared.
            var newConfig = transcriberConfigDialog.FinishConfig;
            if (newConfig != null)
            {
                this.UpdateTranscriptByConfig(newConfig);

                // Select Summary template
                var summaryTemplateService = App.GetService<ISummaryTemplateService>();
                // The summary template is looked up by the config's ContentType id.
                this.SelectedSummaryTemplateItem = summaryTemplateService.GetTemplateById(newConfig.ContentType);

                // Translate
                this.SelectedTranslateLanguageInfo = MyLanguageHelper.GetLanguageInfo(newConfig.TranslationLanguageLocale, "");
                // SpeechRateForRTI is stored as a number; any value that isn't a defined
                // SpeechRate member falls back to Normal, and the player's playback rate is
                // derived from the result.
                this.SpeechRate = Enum.IsDefined(typeof(SpeechRate), newConfig.SpeechRateForRTI)
                    ? (SpeechRate)newConfig.SpeechRateForRTI
                    : SpeechRate.Normal;
                MyTtsRtiPlayer.PlaybackRate = PlaybackRateFromSpeechRate(SpeechRate);
                MyTtsRtiPlayer.SpeakerName = newConfig.SpeakerForRTI;

                // RTI is switched off when the translation language is Off or the config disables
                // it. OnStartOrStopRTI is called only when the state actually changes, so pressing
                // OK again with the same settings doesn't restart playback.
                if (this.SelectedTranslateLanguageInfo.IsOff() || newConfig.EnableRTI == false)
                {
                    if (this.IsEnableRTI)
                    {
                        this.IsEnableRTI = false;
                        OnStartOrStopRTI(this.IsEnableRTI);
                    }
                }
                else
                {
                    if (!this.SelectedTranslateLanguageInfo.IsOff() && newConfig.EnableRTI && !this.IsEnableRTI)
                    {
                        this.IsEnableRTI = true;
                        OnStartOrStopRTI(this.IsEnableRTI);
                    }
                }

                // Caption
                if (this.IsOpenCaptionMode != newConfig.EnableCaption)
                {
                    // The caption window is opened or closed only when the caption setting differs
                    // from the current mode.
                    this.IsOpenCaptionMode = newConfig.EnableCaption;
                    OnShowSubtitlesWindow(this.IsOpenCaptionMode);
                }

                this.UpdateTranscriptCloudTranslationByConfig();
                // The estimated remaining transcription time is reset because the new config can
                // change what is being transcribed.
                MyPelbenorPlanEngine.ResetTranscriptionEstimatedRemainingTime();

                // The field is copied to a local so the background task works on the transcriber
                // seen here even if mTranscriber is replaced later.
                var transcriber = mTranscriber;
                if (transcriber != null)
                {
                    if (Transcript.IsTranscribing && !StoppingTranscriber)
                    {
                        // The device-unplug watch is restarted with the new config only while
                        // transcription is running and not being stopped.
                        this.StartDeviceUnplugWatch(newConfig);
                    }
                    // ModifyAsync runs on the thread pool and is not awaited, so the page returns
                    // to the user without waiting for the transcriber to apply the config.
                    _ = Task.Run(async () => await transcriber.ModifyAsync(newConfig));
                }
            }

            this.transcriberConfigDialog = null;
        }


        #region OnRTI

        /// <summary>
        /// When the player is not a TtsRtiPlayer the cast yields null and the call does nothing.
        /// </summary>
        public void ChangeTtsRtiPlayerMode(int mode)
        {
            (MyTtsRtiPlayer as TtsRtiPlayer)?.SetMode(mode);
        }

        public void SetRTIOutputDevice(string deviceName)
        {
            // The live player changes at once, and the name is also written into the transcript's
            // translation config so it persists; with no transcriber config only the player is
            // updated.
            MyTtsRtiPlayer.SpeakerName = deviceName;
            this.Transcript.TranscriberConfig?.TranslationConfig.SpeakerForRTI = deviceName;
        }

        #endregion


        #region Speaker
        /// <summary>
        /// Index 0 means no speaker: an empty label gets it, and SeedGuestRegistry ignores indices
        /// below 1. Mic-seat labels take their channel number and are never added to MyGuest. They
        /// get the same color offset as voiceprint guests, so channel 1 gets color 0 and channel 10
        /// gets color 9. Unlike the voiceprint path, this path sends no color update to the cloud.
        /// </summary>
        public int GetGuestIndex(string guest)
        {
            if (String.IsNullOrEmpty(guest))
            {
                return 0;
            }
            // Mic-seat labels are resolved against the physical channel.
            if (TryGetMicSeatGuestIndex(guest, out var micSeatIndex))
            {
                // Register a color for the mic-seat speaker so the cloud viewer shows a
                // per-speaker color.
                if (!speakerColorDict.ContainsKey(guest))
                    speakerColorDict[guest] = (micSeatIndex + 9) % 10;
                return micSeatIndex;
            }
            // Voiceprint path.
            return GetVoiceprintGuestIndex(guest);
        }

        /// <summary>
        /// 聲紋 Guest-N 路徑的 registry 查找。先在 <see cref="MyGuest"/> 找 guest；
        /// 若第一次看到就分配新 index 並配色、若雲端連線中則同步一次 SpeakerColor。
        /// </summary>
        public int GetVoiceprintGuestIndex(string guest)
        {
            if (String.IsNullOrEmpty(guest))
            {
                return 0;
            }
            // A guest's index is its position in MyGuest. Renames and merges blank entries rather
            // than removing them, so positions never shift. If MyGuest holds two entries, a new
            // guest is appended at index 2 and gets color (2 + 9) % 10 = 1.
            var guestIndex = MyGuest.IndexOf(guest);
            if (guestIndex == -1)
            {
                MyGuest.Add(guest);
                guestIndex = MyGuest.Count - 1;

                var speakerColorIndex = (guestIndex + 9) % 10;
                this.speakerColorDict[guest] = speakerColorIndex;

                // 漸進式更新：語者首次出現，立即同步一次顏色對應表
                if (cloudTranslation != null && cloudTranslation.IsConnected())
                {
                    // The push is fire-and-forget and carries only the color map, with every other
                    // argument null. A failure is logged and doesn't change the index returned.
                    _ = Task.Run(async () =>
                    {
                        try
                        {
                            var speakerColorDict = new Dictionary<string, int>(this.speakerColorDict);
                            await cloudTranslation.UpdateSpeakerInfoAsync(cloudTranslationEventId!, null, speakerColorDict, null, null, null);
                        }
                        catch (Exception ex)
                        {
                            Logger.Error($"更新講者顏色資訊失敗: {ex.Message}");
                        }
                    });
                }
            }
            return guestIndex;
        }

        /// <summary>
        /// 回傳目前 speakerColorDict 的快照（副本）。
        /// </summary>
        public Dictionary<string, int> CreateSpeakerColorSnapshot()
        {
            // Callers get a copy, so changing it can't alter the registry's colors.
            return new Dictionary<string, int>(this.speakerColorDict);
        }

        /// <summary>
        /// 把講者 registry 裡的舊 key 對應到使用者指定的新 ID，並搬移顏色索引。
        /// </summary>
        /// <param name="originalSpeaker">原 speakerId（例如 "Guest-1"）。</param>
        /// <param name="newSpeakerId">新 ID。</param>
        /// <param name="isMerging">merge 模式下 MyGuest[idx] 直接清空；否則原地改寫成 newSpeakerId。</param>
        public void RenameGuestRegistryEntry(string originalSpeaker, string newSpeakerId, bool isMerging)
        {
            // Both ids are required; if either is empty, nothing changes.
            if (string.IsNullOrEmpty(originalSpeaker) || string.IsNullOrEmpty(newSpeakerId))
                return;

            var guestIdx = MyGuest.IndexOf(originalSpeaker);
            if (guestIdx >= 0)
            {
                // In merge mode the old slot is blanked, so its index stays reserved but the old
                // name is no longer found. In rename mode, e.g. ["", "Guest-1", "Bob"] with
                // Guest-1 renamed to Bob, the result is ["", "Bob", ""], so IndexOf finds Bob at
                // only one position.
                if (isMerging)
                {
                    MyGuest[guestIdx] = String.Empty;
                }
                else
                {
                    // If newSpeakerId is already registered at another index, clear that entry.
                    var dupIdx = MyGuest.IndexOf(newSpeakerId);
                    if (dupIdx >= 0)
                        MyGuest[dupIdx] = String.Empty;
                    MyGuest[guestIdx] = newSpeakerId;
                }
            }

            // The color is removed even when the old id isn't in MyGuest, which covers mic-seat
            // speakers that only have a color entry. After a merge the target keeps its own color,
            // and the old color is dropped.
            if (speakerColorDict.Remove(originalSpeaker, out var oldColor))
            {
                // 保留舊的顏色索引給新 ID
                if (!isMerging)
                    speakerColorDict[newSpeakerId] = oldColor;
            }
        }

        /// <summary>
        /// 依既有句子重新填滿 <c>MyGuest</c> guest registry 和 <c>speakerColorDict</c>。
        /// </summary>
        private void SeedGuestRegistry(IEnumerable<Sentence> sentences)
        {
            // Sentences with index below 1 or no SpeakerId are skipped. Mic-seat sentences get
            // only a color, never a MyGuest slot. MyGuest is padded with empty strings until the
            // index exists, and the first sentence seen for a slot wins. For example, index 3 with
            // an empty list gives ["", "", "", id] and color (3 + 9) % 10 = 2.
            foreach (var s in sentences)
            {
                int idx = s.GuestIndex;
                if (idx >= 1 && !string.IsNullOrEmpty(s.SpeakerId))
                {
                    if (!s.IsMicSeat)
                    {
                        while (MyGuest.Count <= idx)
                            MyGuest.Add(String.Empty);
                        if (String.IsNullOrEmpty(MyGuest[idx]))
                            MyGuest[idx] = s.SpeakerId;
                    }
                    if (!speakerColorDict.ContainsKey(s.SpeakerId))
                        speakerColorDict[s.SpeakerId] = (idx + 9) % 10;  // mirrors GetGuestIndex' color offset
                }
            }
        }

        /// <summary>
        /// Rewrites a raw voiceprint SpeakerId that still maps to itself in the replace map
        /// to the canonical <c>Guest-{GuestIndex}</c> label, moves its registry entry and color,
        /// and pushes the updated name map to the cloud when connected.
        /// </summary>
        private void NormalizeVoiceprintGuestLabel(Sentence sentence, string? azureRawId)
        {
            // Mic-seat sentences, sentences without a guest index and sentences without a raw id
            // are left as they are.
            if (sentence.IsMicSeat)
                return;
            if (sentence.GuestIndex < 1)
                return;
            if (string.IsNullOrEmpty(azureRawId))
                return;
            // Only an id that the replace map still maps to itself is rewritten; an id already
            // mapped to another name is left alone.
            if (!speakerNameReplaceDictionary.TryGetValue(azureRawId, out string? replacedName) || replacedName != azureRawId)
                return;

            // GuestIndex 2 gives "Guest-2"; if the raw id is already that label, there is nothing
            // to move.
            string canonicalLabel = $"Guest-{sentence.GuestIndex}";
            if (canonicalLabel == azureRawId)
                return;

            // The raw id now maps to the canonical label. The registry slot is rewritten only if
            // it still holds the raw id, so a slot that was renamed or blanked keeps its value.
            speakerNameReplaceDictionary[azureRawId] = canonicalLabel;
            if (sentence.GuestIndex < MyGuest.Count && MyGuest[sentence.GuestIndex] == azureRawId)
                MyGuest[sentence.GuestIndex] = canonicalLabel;
            if (speakerColorDict.TryGetValue(azureRawId, out int color))
            {
                speakerColorDict.Remove(azureRawId);
                speakerColorDict[canonicalLabel] = color;
            }
            sentence.SpeakerId = canonicalLabel;

            // Only the name map is sent, as a copy, without waiting; a failure is logged and the
            // local changes stay.
            if (cloudTranslation != null && cloudTranslation.IsConnected())
            {
                _ = Task.Run(async () =>
                {
                    try
                    {
                        var dictSnap = new Dictionary<string, string>(speakerNameReplaceDictionary);
                        await cloudTranslation.UpdateSpeakerInfoAsync(cloudTranslationEventId!, dictSnap, null, null, null, null);
                    }
                    catch (Exception ex)
                    {
                        Logger.Error($"正規化聲紋講者名稱後更新雲端失敗: {ex.Message}");
                    }
                });
            }
        }

        /// <summary>
        /// 非破壞性地查詢某個 Guest 在 MyGuest 清單中的索引。
        /// 當不存在時，回傳「未來編號」而不是分配新 index。
        /// Mic-seat speakers are resolved against the physical channel directly.
        /// </summary>
        private int PeekGuestIndex(string guest)
        {
            // Nothing is registered here. An unknown voiceprint guest returns MyGuest.Count, the
            // same index GetVoiceprintGuestIndex would assign when it appends that guest. A mic
            // seat returns its channel, and no color is assigned.
            if (string.IsNullOrEmpty(guest))
                return 0;

            if (TryGetMicSeatGuestIndex(guest, out int micSeatIndex))
                return micSeatIndex;

            int idx = MyGuest.IndexOf(guest);
            return idx < 0 ? MyGuest.Count : idx;
        }

        /// <summary>
        /// Mic-seat lookup. Only applies to the Combined / Microphone modes.
        /// </summary>
        private bool TryGetMicSeatGuestIndex(string seatLabel, out int index)
        {
            // A null transcript or config makes the mode null, so the lookup is treated as not a
            // mic seat.
            index = 0;
            var mode = Transcript?.TranscriberConfig?.DiarizationMode;
            if (mode != SpeakerDiarizationMode.Combined
                && mode != SpeakerDiarizationMode.Microphone)
                return false;

            return TryResolvePhysicalMicChannel(seatLabel, out index);
        }

        /// <summary>
        /// Resolve the physical channel key that owns <paramref name="seatLabel"/>:
        /// first by a reverse search of ChannelNames, then by parsing the seat label.
        /// Returns false when neither covers the seat.
        /// </summary>
        private bool TryResolvePhysicalMicChannel(string seatLabel, out int channel)
        {
            // An exact name match on any positive channel key wins first, taking the first match
            // in the dictionary's enumeration order. Only when no name matches is the label parsed
            // as a seat label.
            channel = 0;
            var channelNames = Transcript?.TranscriberConfig?.SpeechAudioCapturerConfig?.ChannelNames;
            if (channelNames != null)
            {
                foreach (var kv in channelNames)
                {
                    if (kv.Key > 0 && kv.Value == seatLabel)
                    {
                        channel = kv.Key;
                        return true;
                    }
                }
            }
            return MicSpeakerLabeler.TryParseSeatChannel(seatLabel, out channel);
        }

        /// <summary>
        /// Mirror a rename onto ChannelNames so the picker label and
        /// downstream mic labels stay in sync. Only in the Combined / Microphone modes.
        /// </summary>
        public bool SyncRenamedSeatToChannelNames(string originalSpeaker, string newName)
        {
            // Blank names are rejected. Channel 0 is never treated as a seat, so nothing is
            // written for it.
            if (string.IsNullOrWhiteSpace(originalSpeaker) || string.IsNullOrWhiteSpace(newName))
                return false;
            var mode = Transcript?.TranscriberConfig?.DiarizationMode;
            if (mode != SpeakerDiarizationMode.Combined
                && mode != SpeakerDiarizationMode.Microphone)
                return false;
            if (!TryResolvePhysicalMicChannel(originalSpeaker, out int channel) || channel <= 0)
                return false;
            var cfg = Transcript?.TranscriberConfig?.SpeechAudioCapturerConfig;
            if (cfg?.ChannelNames == null)
                return false;
            // After this write, looking up the new name finds the same channel through the
            // ChannelNames search.
            cfg.ChannelNames[channel] = newName;
            return true;
        }

        /// <summary>
        /// True when the speakerId resolves to a physical mic channel in
        /// Combined / Microphone mode.
        /// </summary>
        private bool IsPhysicalMicSeat(string? speakerId)
        {
            // Outside the Combined and Microphone modes, and for an empty id, the answer is false
            // before any channel lookup.
            var mode = Transcript?.TranscriberConfig?.DiarizationMode;
            if (mode != SpeakerDiarizationMode.Combined
                && mode != SpeakerDiarizationMode.Microphone)
                return false;
            int channel;
            return !string.IsNullOrEmpty(speakerId)
                && TryResolvePhysicalMicChannel(speakerId, out channel);
        }
        #endregion

        #region Translate
        /// <param name="sendToRTI">Whether this sentence is queued for local RTI playback.</param>
        private void DoTranslateSentenceTask(
            Sentence sentence,
            LanguageInfo translationLanguageInfo,
            List<string>? previousSentences = null,
            bool sendToRTI = false,
            TranslationCompletionHandler? completion = null,
            TranslationPerformanceHandler? translationPerformanceHandler = null,
            bool isSentenceFinalized = false,
            bool dictionaryOnly = false)
        {
            // With translation Off, the sentence's sequence is not bumped and no completion or
            // performance callback runs.
            if (translationLanguageInfo.IsOff())
            {
                return;
            }

            var sttLocale = sentence.TextLocale ?? "";
            bool isBidirectionalTranslation = translationLanguageInfo.IsBidirectionalTranslation();

            if (isBidirectionalTranslation)
            {
                // Bidirectional translation targets whichever spoken locale the sentence is not
                // in. With spoken locales zh-TW and en-US, an en-US sentence goes to zh-TW. A
                // locale that matches neither goes to SpokenLocale1.
                string targetLanguageLocale = sttLocale == Transcript.SpokenLocale1 ?
                    Transcript.SpokenLocale2! :
                    Transcript.SpokenLocale1!;
                translationLanguageInfo = MyLanguageHelper.GetLanguageInfo(targetLanguageLocale ?? "", "");
            }

            // 日繁直接翻譯
            bool isJapaneseZhPromptTranslate = false;
            var dormetroStone = App.GetService<DormetroStone>();
            var pelbenorPromptCollection = App.GetService<PelbenorPromptCollection>();
            // The MarianMT model type is kept only for zh-TW input; any other input locale is
            // switched to Gemini2FlashLite.
            var llmType = MyPelbenorPlanEngine.GetLlmTypeForSttTranslation(false);
            if (llmType == LlmType.Dormetro_MarianMTModel)
            {
                bool isChineseZhInput = sttLocale == "zh-TW";
                bool isJapaneseZhOutput = translationLanguageInfo.Locale.StartsWith("en-") == false;
                if (isChineseZhInput && isJapaneseZhOutput)
                {
                    isJapaneseZhPromptTranslate = true;
                }
                if (!isChineseZhInput)
                    llmType = LlmType.Gemini2FlashLite;
            }


            // The source text is read once here and passed along, so the async translation uses
            // the text as it was when dispatched.
            var sentenceSourceText = sentence.Text;

            // Dictionary-only mode produces a result only when the dictionary replaces the whole
            // sentence; otherwise it returns without calling completion. A result equal to the
            // current translation is also skipped.
            if (dictionaryOnly)
            {
                // 字典替換
                var textReplacerHelper = Transcript.GetTranslationTextReplacerHelper(sttLocale);
                var dictionaryResult = textReplacerHelper?.Replace(sentenceSourceText);
                if (dictionaryResult == null || !dictionaryResult.IsFullyReplaced)
                {
                    return;
                }

                var fullyReplaced = dictionaryResult.GetFullyReplacedText();
                if (sentence.TranslatedText == fullyReplaced)
                {
                    return;
                }

                // The sequence is bumped so it differs from any number already handed to
                // DoTranslationAsync for this sentence. The performance handler gets the same tick
                // as start and end, because no remote call is made.
                sentence.TranslationSequence++;
                var completedAt = DateTime.Now.Ticks;
                MyDelegate.OnTranslateSentenceCompleted(sentence, fullyReplaced);
                translationPerformanceHandler?.Invoke(completedAt, completedAt, dictionaryResult);
                completion?.Invoke(null);
                return;
            }

            // Pre-increment: the number passed on is the sentence's new sequence value.
            var translationSequence = ++sentence.TranslationSequence;

            // The translation task is not awaited; results come back through the delegate and the
            // completion callbacks.
            _ = DoTranslationAsync(sentence, translationLanguageInfo, isBidirectionalTranslation, sendToRTI, sentenceSourceText, dormetroStone,
                pelbenorPromptCollection, translationSequence, completion, translationPerformanceHandler, sttLocale, llmType, isSentenceFinalized);
        }

        /// <summary>
        /// Detects a translation that echoes its source verbatim. Two checks:
        /// (a) trimmed, OrdinalIgnoreCase equality between source and translation;
        /// (b) when both sides have at least three words, at least three positional word matches.
        /// Empty either side returns false.
        /// </summary>
        private static bool IsTranslationSuspectedDuplicate(string? source, string? translated)
        {
            // Example: "the big red dog" and "the big red cat" match at positions 0 to 2 and
            // return true. "a b" and "a b c" fail the equality check and the three-word minimum,
            // so they return false.
            var srcTrim = (source ?? "").Trim();
            var tgtTrim = (translated ?? "").Trim();

            if (string.IsNullOrEmpty(srcTrim) || string.IsNullOrEmpty(tgtTrim))
                return false;

            if (string.Equals(srcTrim, tgtTrim, StringComparison.OrdinalIgnoreCase))
                return true;

            // Splitting on an empty separator array splits on whitespace. Words are compared by
            // position, so an extra word near the start shifts the rest and can stop them
            // matching.
            var srcWords = srcTrim.Split(Array.Empty<char>(), StringSplitOptions.RemoveEmptyEntries);
            var tgtWords = tgtTrim.Split(Array.Empty<char>(), StringSplitOptions.RemoveEmptyEntries);
            if (srcWords.Length < 3 || tgtWords.Length < 3)
                return false;

            int minLen = Math.Min(srcWords.Length, tgtWords.Length);
            int matches = 0;
            for (int i = 0; i < minLen; i++)
            {
                if (string.Equals(srcWords[i], tgtWords[i], StringComparison.OrdinalIgnoreCase))
                {
                    matches++;
                    if (matches >= 3) return true;     // early exit — already past overlap threshold
                }
            }

            return false;
        }

        private CustomTranslationParam? GetCustomTranslationParam(string? inputLocale, string? outputLocale)
        {
            // A parameter is returned only for the Ixdenia plan with custom translation enabled,
            // and only when both locales map to one of the four supported codes. For example,
            // ja-JP to en-US gives ja/en, while zh-CN matches no prefix and yields null.
            if (string.IsNullOrEmpty(inputLocale) || string.IsNullOrEmpty(outputLocale))
                return null;

            bool isTgg = MyPelbenorPlanEngine.IsIxdeniaPlan();
            if (isTgg == false)
                return null;

            var customTranslationSettings = App.GetService<CustomTranslationServiceSettings>();
            if (customTranslationSettings.IsEnabled == false)
                return null;

            string inputLanguage = "";
            string outputLanguage = "";

            // Map input locale to supported language
            if (inputLocale.StartsWith("zh-TW"))
            {
                inputLanguage = "zhTW";
            }
            else if (inputLocale.StartsWith("en-"))
            {
                inputLanguage = "en";
            }
            else if (inputLocale.StartsWith("ja-"))
            {
                inputLanguage = "ja";
            }
            else if (inputLocale.StartsWith("de-"))
            {
                inputLanguage = "de";
            }

            // Map output locale to supported language
            if (outputLocale.StartsWith("zh-TW"))
            {
                outputLanguage = "zhTW";
            }
            else if (outputLocale.StartsWith("en-"))
            {
                outputLanguage = "en";
            }
            else if (outputLocale.StartsWith("ja-"))
            {
                outputLanguage = "ja";
            }
            else if (outputLocale.StartsWith("de-"))
            {
                outputLanguage = "de";
            }

            if (!string.IsNullOrEmpty(inputLanguage) && !string.IsNullOrEmpty(outputLanguage))
            {
                return new CustomTranslationParam
                {
                    InputLocale = inputLanguage,
                    OutputLocale = outputLanguage
                };
            }

            return null;
        }
        #endregion


        #region SignalRAcoount
        /// <summary>
        /// Initialised with a null-forgiving default, so it has to be assigned before it is
        /// invoked.
        /// </summary>
        public ConnectToCloudTranslationChannelAsyncDelegate ConnectToCloudTranslationChannelAsync { get; set; } = null!;

        [RelayCommand]
        private void OnOpenChannelQrCodeWindow()
        {
            MyDelegate?.OnShowCloudTranslationLinkView();
        }


        [RelayCommand]
        private void OnOpenChannelSettingsWindow()
        {
            MyDelegate?.OnShowChannelSettingsView();
        }

        [RelayCommand]
        private void OnCopyChannelCode()
        {
            // Every channel command returns silently until CreateCloudTranslationModule has
            // created the module.
            if (this.cloudTranslation == null)
            {
                return;
            }

            // With no current channel or an empty code, nothing is copied and no toast appears.
            string code = this.cloudTranslation.CurrentChannel?.Code ?? string.Empty;
            if (string.IsNullOrEmpty(code))
            {
                return;
            }

            // The toast appears only after the clipboard accepts the data; a clipboard exception
            // is swallowed with no message.
            try
            {
                var dataPackage = new Windows.ApplicationModel.DataTransfer.DataPackage();
                dataPackage.SetText(code);
                Windows.ApplicationModel.DataTransfer.Clipboard.SetContent(dataPackage);
                MyDelegate?.OnShowCopySuccessedToastNotification();
            }
            catch (Exception)
            {
                // 忽略剪貼簿例外（例如剪貼簿被占用）
            }
        }

        [RelayCommand]
        private void OnCopyChannelUrl()
        {
            if (this.cloudTranslation == null)
            {
                return;
            }

            string siteUrl = this.cloudTranslation.GetViewerPageUri();
            string code = this.cloudTranslation.CurrentChannel?.Code ?? string.Empty;

            if (string.IsNullOrEmpty(siteUrl) || string.IsNullOrEmpty(code))
            {
                return;
            }

            // The viewer page URI followed by "?s=" and the channel code; for code ABC123 the
            // result ends in "?s=ABC123".
            string urlWithCode = $"{siteUrl}?s={code}";
            try
            {
                var dataPackage = new Windows.ApplicationModel.DataTransfer.DataPackage();
                dataPackage.SetText(urlWithCode);
                Windows.ApplicationModel.DataTransfer.Clipboard.SetContent(dataPackage);
                MyDelegate?.OnShowCopySuccessedToastNotification();
            }
            catch (Exception)
            {
                // 忽略剪貼簿例外（例如剪貼簿被占用）
            }
        }

        [RelayCommand]
        private async Task OnDownloadQrCodeJpg()
        {
            if (this.cloudTranslation == null)
            {
                return;
            }

            // A null or empty location from the save helper means no file path to report, so no
            // toast is shown.
            var location = await SaveQrCodeAsJpgAsync();
            if (string.IsNullOrEmpty(location))
                return;

            // The message pair is supplied as a factory, so the localized text is read when the
            // toast is built.
            MyDelegate?.OnShowFileSavedToastNotification(() => new System.ValueTuple<string, string>(MyLanguageHelper.Saved_to_, location));
        }

        [RelayCommand]
        private async Task OnDownloadQrCodePdf()
        {
            if (this.cloudTranslation == null)
            {
                return;
            }

            var location = await SaveQrCodeAsPdfAsync();
            if (string.IsNullOrEmpty(location))
                return;

            MyDelegate?.OnShowFileSavedToastNotification(() => new System.ValueTuple<string, string>(MyLanguageHelper.Saved_to_, location));
        }

        [RelayCommand]
        private async Task OnGoToChannelPage()
        {
            if (this.cloudTranslation == null)
            {
                return;
            }

            await OpenCloudTranslationViewerPageAsync();
        }

        [RelayCommand]
        private async Task OnSummarizeChannel()
        {
            // Without a current channel the user gets an error dialog with fixed English text, and
            // no summary is requested.
            if (this.cloudTranslation == null || this.cloudTranslation.CurrentChannel == null)
            {
                MyDelegate?.OnShowMessageDialog(() => new System.ValueTuple<string, string>(MyLanguageHelper.Error_, "Channel is not connected."));
                return;
            }

            (bool success, string message) ret = await this.cloudTranslation.TriggerSummaryAsync(this.cloudTranslation.CurrentChannel);
            // The service's message is shown on failure; on success a localized notice says the
            // summary is being generated.
            if (ret.success == false)
            {
                MyDelegate?.OnShowMessageDialog(() => new System.ValueTuple<string, string>(MyLanguageHelper.Error_, ret.message));
            }
            else
            {
                MyDelegate?.OnShowMessageDialog(() => new System.ValueTuple<string, string>(MyLanguageHelper.Summarizing_Content_, MyLanguageHelper.A_summary_is_being_generated_for_the_current_content__Check_the_));
            }
        }


        [RelayCommand]
        private async Task OnClearHistory()
        {
            if (this.cloudTranslation == null)
            {
                return;
            }

            // The purge is awaited, so the toast appears only after it returns without throwing.
            await this.cloudTranslation.PurgeAsync(this.cloudTranslation.CurrentChannel);
            MyDelegate?.OnShowCleaningHistorySuccessedNonAutoDisappearToastNotification();
        }

        [RelayCommand]
        private void OnStopCloudTranslation()
        {
            MyDelegate?.OnDisconnectCloudTranslation();
        }
        public void CreateCloudTranslationModule()
        {
            var appDelegate = App.GetService<com.dormetro.windows.license.utils.LicenseManager>();

            // Each call replaces the module and creates a new event id, which later speaker color
            // and name updates send with every request.
            cloudTranslationEventId = Guid.NewGuid().ToString();
            cloudTranslation = new CloudTranslationModule();
            // An Enterprise licence maps to Enterprise on the cloud side. Every other mode maps to
            // Standard.
            var licenseFlags = appDelegate.CurrentMode == com.dormetro.windows.license.enums.LicenseModeEnum.Enterprise
                ? SuncakeLicenseMode.Enterprise
                : SuncakeLicenseMode.Standard;
            // The licence mode and token are set before the API site, so they stay applied even if
            // resolving the site throws.
            cloudTranslation.SetLicenseMode(licenseFlags);
            cloudTranslation.SetToken(appDelegate.Token);
            try
            {
                var apiSite = Pelbenor.ai.Core.Helpers.ApiSiteHelper.ToCloudTranslationSite(com.dormetro.windows.license.utils.Api.ApiSite);
                cloudTranslation.SetApiSite(apiSite);
            }
            catch (System.Exception ex)
            {
                // A failure to set the site is only logged; the module stays in place with its
                // licence and token.
                NLog.LogManager.GetCurrentClassLogger().Error($"雲端翻譯設定service site 失敗: {ex.Message}");
            }
        }

        public async Task InitializeCloudTranslationTtsAsync(bool hasCapability)
        {
            if (cloudTranslation == null) return;

            try
            {
                var cfg = this.Transcript.TranscriberConfig;
                if (cfg == null) return;

                // Cloud TTS is on only when the capability is present and the config allows it.
                // The property is updated even without a channel, but the setting is pushed to the
                // cloud only when a channel exists.
                var effective = hasCapability && cfg.CloudTranslationConfig.TtsAvailability;
                this.EnableCloudTranslationTts = effective;

                if (cloudTranslation != null && cloudTranslation.CurrentChannel != null)
                {
                    await cloudTranslation.SetTtsEnabled(effective);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "初始化雲端翻譯TTS設定失敗");
            }
        }

        public async Task UpdateLicenseCustomizationAsync(bool isForce = false)
        {
            // The new licence is recorded before any send. If the module is missing, the change is
            // recorded but not sent, and a later call without isForce won't send it either.
            var licenseCustomization = MyPelbenorPlanEngine.GetCustomizedLicense();
            bool shouldSend = ShouldUpdateLicenseCustomization(isForce, CurrentCustomizedLicenseType, licenseCustomization);
            CurrentCustomizedLicenseType = licenseCustomization;

            if (shouldSend)
            {
                var convertedLicense = CurrentCustomizedLicenseType.LicenseProtalConvertToCloudLicenseSafely();
                if (cloudTranslation != null)
                {
                    await cloudTranslation.UpdateLicenseCustomizationAsync(convertedLicense);
                }
            }
        }

        private static bool ShouldUpdateLicenseCustomization(
            bool isForce,
            com.dormetro.windows.license.utils.LicenseManager.CustomizedLicenseFlags currentLicense,
            com.dormetro.windows.license.utils.LicenseManager.CustomizedLicenseFlags newLicense)
        {
            // A forced update is sent even when the licence flags are unchanged.
            return isForce || currentLicense != newLicense;
        }


        private string ToTimeString(double durationInSeconds)
        {
            // Fractions of a second are dropped. For example, 3725 s gives "1:02:05" and 125 s
            // gives "02:05"; hours appear only when there is at least one full hour.
            var hours = (int)(durationInSeconds / 3600);
            var minutes = (int)((durationInSeconds % 3600) / 60);
            var secs = (int)(durationInSeconds % 60);

            string ret = string.Empty;

            if (hours > 0)
                ret = $"{hours}:{minutes:D2}:{secs:D2}";
            else
                ret = $"{minutes:D2}:{secs:D2}";

            return ret;
        }

        /// <summary>
        /// Under a basic limit with a Dormetro device configured, the limit is 5 * 60 = 300. In
        /// every other case standardLimit is returned unchanged.
        /// </summary>
        private int GetActualTimeLimit(int currentMinutes, int standardLimit)
        {
            if (!MyPelbenorPlanEngine.IsBasicLimit())
            {
                return standardLimit;
            }

            var transcriberConfig = Transcript.TranscriberConfig;
            if (transcriberConfig == null)
            {
                return standardLimit;
            }

            // Each check falls back to standardLimit, so the fixed limit applies only when all
            // three conditions hold.
            if (!IsUsingDormetroDevice(transcriberConfig))
            {
                return standardLimit;
            }

            return 5 * 60;
        }
        #endregion
    }
}
