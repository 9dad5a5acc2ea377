// The foreign-version ending of DoTranslateSentenceTask (JapaneseZhPromptTranslation, AzureTranslation/APIClient, LLmGenerativeAITranslation, TtsRtiPlayerFactory, AppDelegate exist nowhere); its live form in TranscriptRecordPageViewModel.SpeakersAndChannels.cs hands on to DoTranslationAsync (TranscriptRecordPageViewModel.SentenceTranslation.cs). Out of the build.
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
    public partial class TranscriptRecordPageViewModel
    {
        // DoTranslateSentenceTask: its signature and opening checks, down to
        // `var translationSequence = ++sentence.TranslationSequence;`, stand unchanged in the live
        // method (TranscriptRecordPageViewModel.SpeakersAndChannels.cs). The original ending, which the live method
        // replaces with a call to DoTranslationAsync, follows.
            if (isJapaneseZhPromptTranslate)
            {
                _ = Task.Run(async () =>
                {
                    try
                    {
                        // The translation template is reloaded on every call, before the player
                        // and translator are built.
                        pelbenorPromptCollection.LoadTranslationTemplate();

                        var player = TtsRtiPlayerFactory.Create(
                            translationLanguageInfo.locale,
                            MyDelegate.RTIOutputDeviceName,
                            false
                        );

                        // With the Avatar implementation, RTI generation follows the current RTI
                        // toggle and the avatar is kept hidden for this path.
                        if (TtsRtiPlayerFactory.ImplementationType == TtsRtiPlayerImplType.Avatar)
                        {
                            var realTimeInterpreter = TtsRtiPlayerFactory.GetRealTimeInterpreter();
                            if (realTimeInterpreter != null)
                            {
                                realTimeInterpreter.AllowRtiGeneration = this.IsEnableRTI;
                                realTimeInterpreter.AllowAvatarDisplay = false;
                            }
                        }

                        var onNewSentenceJaZhTranslationCallback = new Action<TextReplacerHelper.TextReplaceResult, string, long, long?, bool>(
                            (textReplaceResult, translatedText, completedAt, llmRequestStartTicks, isDictionaryFilled) =>
                            {
                                // A newer translation of this sentence has started since this one
                                // was issued, so this result is discarded.
                                if (IsCurrentTranslationTask(sentence, translationSequence) == false)
                                {
                                    return;
                                }
                                translationPerformanceHandler?.Invoke(completedAt, llmRequestStartTicks, textReplaceResult);

                                // Speech is sent when the caller asked for RTI or the Avatar
                                // player is active, and only for non-empty text.
                                bool shouldSendRTI = (sendToRTI || TtsRtiPlayerFactory.ImplementationType == TtsRtiPlayerImplType.Avatar)
                                                     && !string.IsNullOrEmpty(translatedText);
                                if (!shouldSendRTI)
                                    return;

                                player.SendTTSInput(translatedText, sentence, EnableCloudTranslationTts || EnableCloudTranslationTtsActually, isSentenceFinalized, isDictionaryFilled, SpeechRate);
                            });

                        var jazhTranslation = new JapaneseZhPromptTranslation(AppDelegate.LlMSystem, AppDelegate.JapanSystem);
                        await jazhTranslation.Translate(dormetroStone, pelbenorPromptCollection, sentenceSourceText, translationLanguageInfo.Locale,
                            (textReplaceResult, translatedText, completedAt) =>
                            {
                                onNewSentenceJaZhTranslationCallback(textReplaceResult, translatedText, completedAt, null, false);
                                // The status is Completed when the dictionary covered the whole
                                // sentence or the dictionary and translation together produced
                                // text. Otherwise it stays Pending.
                                var status = (textReplaceResult?.IsFullyReplaced == true || !string.IsNullOrEmpty(CloudTranslationTextProcessing.TranslatedTextFromDictAndTranslation(textReplaceResult)))
                                                 ? TranslationStatus.Completed
                                                 : TranslationStatus.Pending;
                                MyDelegate.OnTranslateSentenceCompleted(sentence, translatedText, false, false, status);
                            },
                            (failedText, errorCode, errorMessage) =>
                            {
                                Logger.Info($"TPROMPT LLM runtime failure fallback — reason: {errorCode} message: {errorMessage}");
                                // A runtime failure re-runs the whole task with the same
                                // arguments. dictionaryOnly falls back to its default of false.
                                DoTranslateSentenceTask(sentence, translationLanguageInfo, previousSentences, sendToRTI, completion, translationPerformanceHandler, isSentenceFinalized);
                            });
                    }
                    catch (Exception ex)
                    {
                        Logger.Info($"TPROMPT LLM runtime exception — fallback to legacy translation: {ex.Message}");
                        DoTranslateSentenceTask(sentence, translationLanguageInfo, previousSentences, sendToRTI, completion, translationPerformanceHandler, isSentenceFinalized);
                    }
                });
                return;
            }

            var customTranslationParam = GetCustomTranslationParam(sttLocale, translationLanguageInfo.locale);
            // The custom translation service is used only when GetCustomTranslationParam maps both
            // locales. Its result skips the sequence check used on the LLM path.
            if (customTranslationParam.HasValue)
            {
                var inputTranslationLocale = translationLanguageInfo.Locale;

                _ = Task.Run(async () =>
                {
                    bool useExperimentalShorterTranslation = false;
                    var llmTranslation = new AzureTranslation(sentenceSourceText!, null, useExperimentalShorterTranslation);

                    var apiResponse = await APIClient.PerformTranslation(customTranslationParam.Value.InputLocale, customTranslationParam.Value.OutputLocale, sentenceSourceText!);
                    if (apiResponse != null)
                    {
                        var translationText = apiResponse.TargetText;

                        var translation = llmTranslation.PostprocessingTranslationText(translationText, inputTranslationLocale);
                        var translatedText = translation.GetFullyReplacedText();

                        MyDelegate.OnTranslateSentenceCompleted(sentence, translatedText);

                        // As in the prompt path, speech is sent only when RTI was requested or the
                        // Avatar player is active, and only for non-empty text.
                        if ((sendToRTI == false && TtsRtiPlayerFactory.ImplementationType != TtsRtiPlayerImplType.Avatar)
                            || string.IsNullOrEmpty(translatedText))
                            return;

                        var player = TtsRtiPlayerFactory.Create(translationLanguageInfo.locale, MyDelegate.RTIOutputDeviceName, false);
                        player.SendTTSInput(translatedText, sentence, EnableCloudTranslationTts || EnableCloudTranslationTtsActually, isSentenceFinalized, false, SpeechRate);
                    }
                    else
                    {
                        // A null API response is still reported, with null text, so the sentence
                        // is not left waiting.
                        MyDelegate.OnTranslateSentenceCompleted(sentence, null);
                    }
                });

                return;
            }

            // Clone previous translations for thread-safe passing to LLM
            List<TranslationResult>? previousTranslations = null;
            if (sentence.partialTranslation != null)
            {
                // Clone the partial translation
                var clonedPartial = new TranslationResult(
                    sentence.partialTranslation.Original,
                    sentence.partialTranslation.Translation
                );
                previousTranslations = new List<TranslationResult> { clonedPartial };
            }

            var inputTranslationLocale2 = translationLanguageInfo.Locale;
            var inputTranslationEnglishTitle = translationLanguageInfo.englishTitle;
            // Deep copies so the request works on a snapshot
            var inputPreviousTranslations = previousTranslations != null
                ? Json.DeepClone(previousTranslations) ?? new List<TranslationResult>()
                : new List<TranslationResult>();

            var inputPreviousSentences = previousSentences != null
                ? Json.DeepClone(previousSentences) ?? new List<string>()
                : new List<string>();

            var advancedLlmType = MyPelbenorPlanEngine.GetAdvancedLlmTypeForSttTranslation();
            // Only the two Flash Lite types may be upgraded, and only when the plan's advanced
            // type differs from the current one.
            bool isEligibleForManualUpgrade = llmType == LlmType.Gemini2FlashLite || llmType == LlmType.Gemini_2_5_Flash_Lite;
            bool canUpgrade = isEligibleForManualUpgrade && advancedLlmType != llmType;

            _ = Task.Run(async () =>
            {
                LLmGenerativeAITranslation llmTranslation = new(
                    inputTranslationLocale2,
                    sentenceSourceText!,
                    inputTranslationEnglishTitle,
                    inputPreviousSentences,
                    inputPreviousTranslations,
                    llmType,
                    AppDelegate.LlMSystem,
                    AppDelegate.JapanSystem,
                    advancedLlmType,
                    canUpgrade,
                    dormetroStone,
                    pelbenorPromptCollection);

                // The session carries translationSequence. GetCompletionSequence reads it back, so
                // the completion can be matched against the sentence.
                session.Session _earlyPreviewSession = new(DateTime.Now.Ticks, DateTime.Now.Ticks, false, translationSequence, "fresh");

                if (canUpgrade)
                {
                    // The sentence ID is registered only when an upgrade is possible.
                    llmTranslation.RegisterSentenceId(sentence.Utf8ByteId);
                }

                var onCompleteEarly = new LLmGenerativeAITranslation.TranslationCompletion(
                    async (string aiName, CloudTranslationModel.TranslationResult result, session.Session session) =>
                    {
                        var instance = session.Instance;
                        var completionSequence = GetCompletionSequence(session, translationSequence);

                        // Only the completion whose sequence still matches the sentence updates
                        // the partial-translation instance and the UI.
                        if (sentence.TranslationSequence == completionSequence)
                        {
                            PartialTranslationManager.OnTranslationFinalCompleted(instance, result.Text ?? "");
                            PartialTranslationManager.UpdateActualIntervals(instance);

                            // Results that carry Claude or Gemini raw output are not passed to
                            // OnTranslateSentenceCompleted from here.
                            if (result.RawResult != null && result.RawResult.Claude == null && result.RawResult.Gemini == null)
                            {
                                MyDelegate.OnTranslateSentenceCompleted(sentence, result.Text!);
                            }

                            if (result.RawResult != null)
                            {
                                Logger.Info($"[Translation] 完成摘要:");
                                Logger.Info($"  源句子: {sentenceSourceText}");
                                Logger.Info($"  翻譯結果: {result.Text}");
                                Logger.Info($"  實例統計: #{instance.InstanceNumber}, " +
                                           $"最終累積段落數: {instance.PartialResults.Count}, " +
                                           $"使用實例: #{instance.InstanceNumber}, " +
                                           $"使用累積段落數: {instance.PartialResults.Count}, " +
                                           $"累積翻譯長度: {result.Text?.Length ?? 0}");
                            }
                        }
                    },
                    (failedText, errorCode, errorMessage) => ScheduleRealtimeLlmRecovery(failedText!, errorCode, errorMessage, _earlyPreviewSession.Instance, llmTranslation, _earlyPreviewSession));

                var onPartialEarly = new LLmGenerativeAITranslation.TranslationPartial(
                    (aiName, result, requestedAt, callbackAt, invokeIndex, session) =>
                    {
                        var instance = session.Instance;
                        string translationText = result.Text ?? "";
                        PartialTranslationManager.OnPartialTranslationUpdate(instance, translationText, invokeIndex);
                        var previewTextResult = new TextReplacerHelper.TextReplaceResult(translationText, new List<Range>());
                        var completedAt = DateTime.Now.Ticks;
                        // Partial updates go to the UI without the sequence check, so a stale
                        // request can still show a preview until a newer result arrives.
                        MyDelegate.OnTranslatedPartialSentenceCompleted(sentence, translationText, completedAt);
                        translationPerformanceHandler?.Invoke(completedAt, requestedAt, previewTextResult);
                    });

                long? requestedAtTicks = null;
                await llmTranslation.Translate(inputTranslationLocale2!, sentenceSourceText!, onCompleteEarly, _earlyPreviewSession, null, requestedAtTicks, onPartialEarly);
                var finalEarlyTranslation = _earlyPreviewSession.Instance?.FinalTranslation;
                // After Translate returns, a non-blank final text from the session is pushed
                // through the prompt callback once more, with RTI and usage logging off.
                if (!string.IsNullOrWhiteSpace(finalEarlyTranslation))
                {
                    var textReplaceResult = new TextReplacerHelper.TextReplaceResult(
                        finalEarlyTranslation!,
                        new List<Range> { new Range(0, finalEarlyTranslation!.Length) });
                    string dictionaryReplacedText = textReplaceResult.GetFullyReplacedText();
                    var earlyCompletionSequence = GetCompletionSequence(_earlyPreviewSession, translationSequence);
                    OnNewSentencePromptTranslationCallback(
                        mTranscriber,
                        sentence,
                        textReplaceResult,
                        dictionaryReplacedText,
                        sendToRTI: false,
                        fromCurrentTranslation: IsCurrentTranslationTask(sentence, _earlyPreviewSession),
                        isSentenceFinalized: isSentenceFinalized,
                        completedAt: DateTime.Now.Ticks,
                        llmRequestStartTicks: requestedAtTicks ?? DateTime.Now.Ticks,
                        translationPerformanceHandler: null,
                        isDictionaryFilled: false,
                        logUsage: false,
                        forceAppendPresentationResult: false,
                        completionSequence: earlyCompletionSequence);
                }
            });
        }
    }
}
