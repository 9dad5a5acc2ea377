/*
 * Starts recording-restriction monitoring, stops a transcriber when the network is down, and
 * translates transcript sentences. DoTranslationAsync uses a custom translation service when one
 * is configured for the speech locale and target locale. Otherwise it uses an LLM call that gets
 * up to five earlier sentences as context, applies text replacements first, retries on failure and
 * may switch once to a stronger model. Every result is applied on MyDispatcherQueue and is dropped
 * if sentence.TranslationSequence no longer equals the sequence the request carried, so an older
 * request cannot overwrite a newer one.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Messaging;
using com.dormetro.windows.license.utils;
using Microsoft.UI.Dispatching;
using QuanoDex;
using Pelbenor.ai;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Llm;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Core.Services.GPT;
using Pelbenor.ai.Languages;
using TelnoVio;

namespace Pelbenor.ai.UI
{
    public partial class TranscriptRecordPageViewModel : BasePageViewModel, IRecipient<LogoutMessage>, IRecipient<TranscriptRecordStopMessage>, IRecipient<UiLanguageChangedMessage>, ITranscriberDelegate
    {
        public async Task StartRecordingControlAsync()
        {
            // The awaited fetch finishes before RecordingRestrictionInfo is read, so monitoring
            // receives the info from this fetch.
            var nm = App.GetService<LicenseManager>();
            await nm.GetRestrictionInfoAsync("en-US");
            await MyPelbenorPlanEngine.StartRecordRestrictionMonitoringAsync(nm.RecordingRestrictionInfo);
        }

        public async Task StopTranscriberIfNeworkNotConnectedAsync(Transcriber transcriber)
        {
            // The transcriber is paused and then stopped, and only after both finish is
            // StoppingTranscriber cleared, on the dispatcher queue.
            await transcriber.PauseAsync();
            await transcriber.StopAsync();
            MyTtsRtiPlayer?.Dispose();
            MyDispatcherQueue.TryEnqueue(() =>
            {
                StoppingTranscriber = false;
            });
        }

        /// <summary>
        /// The context of a translation: the texts of up to five sentences before the given one,
        /// oldest first, and the (text, translation) pairs of those already translated into locale.
        /// </summary>
        private (List<TelnoVio.TranslationResult>, List<string>) GetPreviousTranslationsAndSentences(Transcript transcript, string locale, Sentence sentence)
        {
            var previousTranslations = new List<TelnoVio.TranslationResult>();
            var previousSentences = new List<string>();
            var sentences = transcript.DetailData.Sentences.ToList();
            // If the sentence is not in the list, IndexOf gives -1 and the loop does not run, so
            // both lists come back empty. For index 7, i runs from 2 to 6.
            int index = sentences.IndexOf(sentence);
            for (int i = Math.Max(0, index - 5); i < index; i++)
            {
                previousSentences.Add(sentences[i].Text);
                var translation = sentences[i].GetTranslation(locale);
                // Every earlier sentence adds its text, but only those with a non-empty
                // translation in this locale add a pair, so the two lists can differ in length.
                if (!string.IsNullOrEmpty(translation))
                {
                    previousTranslations.Add(new TelnoVio.TranslationResult(sentences[i].Text, translation));
                }
            }
            return (previousTranslations, previousSentences);
        }

        /// <summary>
        /// Translates one sentence and reports to completion: null on success, or an exception when
        /// the LLM path fails. translationPerformanceHandler receives start and end ticks.
        /// </summary>
        private async Task DoTranslationAsync(Sentence sentence, LanguageInfo translationLanguageInfo, bool isBidirectionalTranslation, 
            bool sendToRTI, string sentenceSourceText, QuanoDex.DormetroStone dormetroStone, 
            PelbenorPromptCollection pelbenorPromptCollection, int translationSequence, TranslationCompletionHandler completion, 
            TranslationPerformanceHandler translationPerformanceHandler, string sttLocale, LlmType llmType, bool isSentenceFinalized)
        {
            // Applies a finished translation. It sets the displayed text, the partial pair, the
            // per-locale translation and one of the two locale text slots.
            void DoTranslation(string finishedSourceText, string finishedTranslatedText)
            {
                sentence.TranslatedText = finishedTranslatedText;

                sentence.partialTranslation = new Sentence.TranslationPair(finishedSourceText, finishedTranslatedText, translationLanguageInfo.Locale);
                sentence.SetTranslation(translationLanguageInfo.Locale, finishedTranslatedText);
                if (isBidirectionalTranslation)
                {
                    var transcriber = Transcript.TranscriberConfig;
                    if (transcriber is not null)
                    {
                        // Only in bidirectional mode with a transcriber config can the translation
                        // land in locale 1, when the target equals SpokenLanguageLocale1. Every
                        // other case writes locale 2 and marks locale 1 as the original.
                        if (transcriber.SpokenLanguageLocale1 == translationLanguageInfo.Locale)
                        {
                            sentence.TextByLocale1 = finishedTranslatedText;
                            sentence.IsTextByLocale1Original = false;
                        }
                        else
                        {
                            sentence.TextByLocale2 = finishedTranslatedText;
                            sentence.IsTextByLocale1Original = true;
                        }
                    }
                    else
                    {
                        sentence.TextByLocale2 = finishedTranslatedText;
                        sentence.IsTextByLocale1Original = true;
                    }
                }
                else
                {
                    sentence.TextByLocale2 = finishedTranslatedText;
                    sentence.IsTextByLocale1Original = true;
                }

                if (sendToRTI)
                {
                    string playbackLocaleForRTI = Transcript.PlaybackLocaleForRTI;
                    // Playback is queued only when the RTI playback locale is LocaleForBiT or
                    // equals the target locale.
                    if(playbackLocaleForRTI.Equals(LanguageInfo.LocaleForBiT) || playbackLocaleForRTI.Equals(translationLanguageInfo.Locale))
                        MyTtsRtiPlayer.Enqueue(sentence, translationLanguageInfo);
                }
            }

            // Translates with English as the fixed source title and two model types. On failure,
            // the error string is passed to the handler as a finished result.
            async Task TwoStepTranslateAsync()
            {
                LanguageInfo englishLanguageInfo = MyLanguageHelper.GetLanguageInfo("en-US", "");
                var completeInfo = await PelbenorLlm.TwoStepTranslateTextAsync(
                    sentenceSourceText,
                    englishLanguageInfo.englishTitle,
                    translationLanguageInfo.englishTitle,
                    LlmType.Gpt4p1Mini,
                    LlmType.Gpt4O,
                    TwoStepTranslationResultHandler,
                    dormetroStone,
                    pelbenorPromptCollection,
                    CancellationToken.None,
                    false,
                    2000);

                if (!completeInfo.IsSuccess)
                {
                    TwoStepTranslationResultHandler(GetLlmServiceCompleteInfoString(completeInfo), true, true);
                }
            }

            // Only finished results are applied. Partial calls return without any effect, and RTI
            // is queued without the playback-locale check used elsewhere.
            void TwoStepTranslationResultHandler(string resultText, bool isCompletedText = true, bool isFinished = true)
            {
                MyDispatcherQueue.TryEnqueue(() =>
                {
                    if (translationSequence != sentence.TranslationSequence)
                    {
                        return;
                    }

                    if (isFinished)
                    {
                        sentence.TranslatedText = resultText;
                        sentence.SetTranslation(translationLanguageInfo.Locale, resultText);
                        if (sendToRTI)
                        {
                            MyTtsRtiPlayer.Enqueue(sentence, translationLanguageInfo);
                        }
                        completion?.Invoke(null);
                    }
                });
            }

            // The parameter lookup runs a second time below to read its value, after the non-null
            // check here.
            bool sttCustomTranslationIsEnabled = GetCustomTranslationParam(sttLocale, translationLanguageInfo.Locale) != null;
            if (sttCustomTranslationIsEnabled)
            {
                CustomTranslationParam customTranslationParam = GetCustomTranslationParam(sttLocale, translationLanguageInfo.Locale)!.Value;
                string inputTranslationLocale = customTranslationParam.InputLocale;
                async Task performCustomTranslation()
                {
                    // Both ticks start equal. endTime moves with each chunk, so the reported span
                    // ends at the last chunk received.
                    long startTime = DateTime.Now.Ticks, endTime = DateTime.Now.Ticks;

                    // Chunks are appended in the order their dispatcher callbacks run.
                    // TranslatedText shows the growing text, and chunks from a stale request are
                    // discarded before appending.
                    StringBuilder sb = new StringBuilder();
                    await CustomTranslationService.TranslateAsync(
                        sentenceSourceText,
                        customTranslationParam.InputLocale,
                        customTranslationParam.OutputLocale,
                        (resultText, isFinished) =>
                        {
                            endTime = DateTime.Now.Ticks;

                            MyDispatcherQueue.TryEnqueue(() => 
                            {
                                if (translationSequence != sentence.TranslationSequence)
                                {
                                    return;
                                }

                                sb.Append(resultText);
                                sentence.TranslatedText = sb.ToString();

                                if (isFinished)
                                {
                                    var finishedTranslatedText = sentence.TranslatedText;
                                    // The finished text is stored under the parameter's
                                    // InputLocale, not translationLanguageInfo.Locale, and the
                                    // TextByLocale fields are not set in this path.
                                    sentence.SetTranslation(inputTranslationLocale, finishedTranslatedText);
                                    
                                    if (sendToRTI)
                                    {
                                        string playbackLocaleForRTI = Transcript.PlaybackLocaleForRTI;
                                        if(playbackLocaleForRTI.Equals(LanguageInfo.LocaleForBiT) || playbackLocaleForRTI.Equals(inputTranslationLocale))
                                            MyTtsRtiPlayer.Enqueue(sentence, translationLanguageInfo);
                                    }

                                    translationPerformanceHandler?.Invoke(startTime, endTime, null);
                                    completion?.Invoke(null);
                                }
                            });
                        }
                    );
                }
                await performCustomTranslation();
            }
            else
            {
                (List<TelnoVio.TranslationResult> previousTranslations, List<string> previousSentences) = GetPreviousTranslationsAndSentences(Transcript, translationLanguageInfo.Locale, sentence);

                string inputTranslationEnglishTitle = translationLanguageInfo.englishTitle;
                string inputTranslationLocale = translationLanguageInfo.Locale;
                List<TelnoVio.TranslationResult> inputPreviousTranslations = previousTranslations;
                List<string> inputPreviousSentences = previousSentences;
                LlmType advancedLlmType = LlmType.Gpt4O;
                // When the caller already asks for Gpt4O there is nothing stronger to switch to,
                // so the upgrade step is disabled.
                bool canUpgrade = llmType != advancedLlmType;

                async Task translateAsync()
                {
                    const int maxRetries = 2;
                    List<Tuple<string, string, bool>> referenceTerms = new List<Tuple<string, string, bool>>();
                    var textReplaceResult = new TextReplacerHelper.TextReplaceResult();

                    textReplaceResult.replacedText = sentenceSourceText;
                    // When a helper exists, the replaced text becomes the source for the LLM call
                    // and for DoTranslation later.
                    TextReplacerHelper textReplacerHelper = Transcript.GetTranslationTextReplacerHelper(sttLocale);
                    if (textReplacerHelper is not null)
                    {
                        textReplaceResult = textReplacerHelper.Replace(sentenceSourceText);
                        sentenceSourceText = textReplaceResult.replacedText;
                    }

                    // The span runs from here to after the retry loop, so it covers every attempt
                    // and any upgrade.
                    long startTime = DateTime.Now.Ticks, endTime = DateTime.Now.Ticks;

                    int retryCount = 0;
                    bool highQualityTranslation = false;
                    LlmType targetLlmType = llmType;

                    string finalText = "";
                    string upgradeFallbackText = "";
                    bool succeeded = false;
                    string failureMessage = "";

                    // A fully replaced source needs no LLM call. Otherwise each pass makes one
                    // call, and success either ends the loop or triggers a single upgrade pass.
                    while (true)
                    {
                        if (textReplaceResult.IsFullyReplaced)
                        {
                            var fullyReplacedText = textReplaceResult.GetFullyReplacedText();
                            finalText = fullyReplacedText;
                            succeeded = true;
                            break;
                        }
                        else
                        {
                            // Reset on each attempt so that only text from the current attempt's
                            // finished callback can become the result.
                            finalText = "";
                            var completeInfo = await PelbenorLlm.TranslateTextAsync(
                                        sentenceSourceText,
                                        inputTranslationEnglishTitle,
                                        referenceTerms,
                                        inputPreviousTranslations,
                                        inputPreviousSentences,
                                        targetLlmType,
                                        (resultText, isCompletedText, isFinished) =>
                                        {
                                            endTime = DateTime.Now.Ticks;

                                            if (isFinished)
                                            {
                                                string finalizedText = resultText;
                                                // When replacements were made, double quotes are
                                                // stripped, and for ja-JP and zh-TW the corner
                                                // brackets too.
                                                if (!string.IsNullOrEmpty(textReplaceResult.replacedItems))
                                                {
                                                    finalizedText = finalizedText.Replace("\"", "");
                                                    if (inputTranslationLocale == "ja-JP" || inputTranslationLocale == "zh-TW")
                                                        finalizedText = finalizedText.Replace("「", "").Replace("」", "");
                                                }

                                                // zh-TW output always passes through
                                                // MyOpenCC.Convert, whether or not replacements were
                                                // made.
                                                if (inputTranslationLocale == "zh-TW")
                                                {
                                                    finalizedText = MyOpenCC.Convert(finalizedText, false);
                                                }

                                                finalText = finalizedText;
                                            }
                                        },
                                        dormetroStone,
                                        pelbenorPromptCollection,
                                        default(CancellationToken),
                                        false,
                                        2000);

                            if (completeInfo.IsSuccess)
                            {
                                // success path: done
                                succeeded = true;

                                // The upgrade happens at most once, only for finalized sentences,
                                // and only when the result looks like a duplicate of the source.
                                // The first result is kept as a fallback and the same request is
                                // rerun on advancedLlmType.
                                if (isSentenceFinalized && canUpgrade && !highQualityTranslation && IsTranslationSuspectedDuplicate(sentenceSourceText, finalText))
                                {
                                    highQualityTranslation = true;
                                    upgradeFallbackText = finalText;
                                    targetLlmType = advancedLlmType;
                                    continue;
                                }

                                break;
                            }

                            // failure path: count retries and exit if exceeded
                            retryCount++;
                            // With maxRetries 2, the third failure ends the loop. retryCount is
                            // not reset on upgrade: one failure, then success and upgrade, then
                            // two upgrade failures reach 3 and stop.
                            if (retryCount > maxRetries)
                            {
                                failureMessage = GetLlmServiceCompleteInfoString(completeInfo);
                                // succeeded is still true from the pre-upgrade success, so the
                                // earlier text is used instead of failing.
                                if (succeeded)
                                    finalText = upgradeFallbackText;
                                break;
                            }
                        }
                    }

                    endTime = DateTime.Now.Ticks;

                    // The result is applied on the dispatcher after the stale check. On success
                    // the replaced source and final text go to DoTranslation. On failure the
                    // sentence shows the service message and completion receives an exception. The
                    // performance handler runs in both cases.
                    MyDispatcherQueue.TryEnqueue(() =>
                    {
                        if (translationSequence != sentence.TranslationSequence)
                        {
                            return;
                        }

                        if (succeeded)
                        {
                            DoTranslation(sentenceSourceText, finalText);
                            translationPerformanceHandler?.Invoke(startTime, endTime, textReplaceResult);
                            completion?.Invoke(null);
                        }
                        else
                        {
                            sentence.TranslatedText = failureMessage;
                            translationPerformanceHandler?.Invoke(startTime, endTime, textReplaceResult);
                            completion?.Invoke(new Exception("Translation service failed."));
                        }
                    });
                }
                await translateAsync();
            }
        }
    }
}
