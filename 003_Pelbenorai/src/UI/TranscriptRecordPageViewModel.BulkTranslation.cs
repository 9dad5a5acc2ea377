/*
 * Translates a list of transcript sentences one by one and pushes each result, with a running
 * percentage, to the UI through the dispatcher queue. A stored translation for the target locale
 * is reused when present. Otherwise the text is sent down one of three paths: a two-step LLM
 * translation through English, a custom translation service for configured locale pairs, or a
 * single LLM call after optional text replacement. The completion counter is shared by all UI
 * callbacks, and the caller's cancellation token source is disposed and its field cleared once the
 * loop ends. A separate helper reconfigures capture devices after an unplug and stops
 * transcription if that fails.
 */
using System.Runtime.CompilerServices;
using System.Text;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using QuanoDex;
using TelnoVio;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Llm;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Core.Services.GPT;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.Base;
using WinUIEx;

namespace Pelbenor.ai.UI
{
    public partial class TranscriptRecordPageViewModel : BasePageViewModel, IRecipient<LogoutMessage>, IRecipient<TranscriptRecordStopMessage>, IRecipient<UiLanguageChangedMessage>, ITranscriberDelegate
    {
        /// <summary>
        /// Awaits each sentence's translation in order, so only one request is in flight at a time;
        /// totalItemCount is the divisor for progress and can differ from the list length.
        /// </summary>
        private async Task TranslateSentencesAsync(LanguageInfo languageInfo, List<Sentence> currentSentences, int totalItemCount, CancellationTokenSource cancellationTokenSource)
        {
            // Captured by every enqueued callback and incremented only inside them, so progress
            // counts results already applied on the UI thread, not requests sent.
            int finishedItemCount = 0;
            // Clears the old text of every sentence first; these updates are queued before any
            // result callback from the second loop.
            foreach (Sentence sentence in currentSentences)
            {
                this.MyDispatcherQueue.TryEnqueue(delegate
                {
                    sentence.TranslatedText = "";
                    sentence.IsTranslatedCompleteSentence = false;
                });
            }
            foreach (Sentence sentence in currentSentences)
            {
                // Cancellation is checked only between sentences, and a break still reaches the
                // finish message and disposal below.
                if (cancellationTokenSource.Token.IsCancellationRequested)
                {
                    break;
                }

                string spokenLocale = sentence.TextLocale ?? "";
                var translationLanguageInfo = languageInfo;
                // In bidirectional mode the target is the other spoken locale: a SpokenLocale1
                // sentence goes to SpokenLocale2, and any other locale, including an empty one,
                // goes to SpokenLocale1.
                if (languageInfo.IsBidirectionalTranslation())
                {
                    var translationLocale = spokenLocale == Transcript.SpokenLocale1 ? Transcript.SpokenLocale2 : Transcript.SpokenLocale1;
                    translationLanguageInfo = MyLanguageHelper.GetLanguageInfo(translationLocale ?? "", "");
                }

                // A non-empty stored translation skips all translation work and is shown directly,
                // though it still counts toward progress.
                string outputTranslation = sentence.GetTranslation(translationLanguageInfo.locale);

                if (outputTranslation.Length > 0)
                {
                    this.MyDispatcherQueue.TryEnqueue(async delegate
                    {
                        ++finishedItemCount;
                        // Integer division, e.g. 3 of 8 finished gives 300 / 8 = 37; the value
                        // reaches 100 only when finishedItemCount equals totalItemCount.
                        int progressPercentage = finishedItemCount * 100 / totalItemCount;
                        TranslatingProgress = progressPercentage;
                        TranslatingProgressText = $"{progressPercentage}";

                        sentence.TranslatedText = outputTranslation;
                        sentence.IsTranslatedCompleteSentence = true;
                        if (progressPercentage == 100)
                        {
                            // Keeps the full bar visible for 1.5 seconds before hiding the
                            // progress display.
                            await Task.Delay(1500);
                            try
                            {
                                this.IsShowTranslateProgress = false;
                            }
                            catch (Exception) { }
                        }
                    });
                    continue;
                }

                string text = sentence.Text;
                StringBuilder responseContent = new StringBuilder();

                // Used by the two-step path and its failure case. Partial results are ignored
                // because it acts only when isFinished is true, and the default arguments let a
                // single-argument call finish the sentence.
                void resultHandler(string resultText, bool isCompletedText = true, bool isFinished = true)
                {
                    this.MyDispatcherQueue.TryEnqueue(async delegate
                    {
                        if (isFinished)
                        {
                            sentence.TranslatedText = resultText;
                            sentence.SetTranslation(translationLanguageInfo.locale, resultText);
                            sentence.IsTranslatedCompleteSentence = true;

                            ++finishedItemCount;
                            int progressPercentage = finishedItemCount * 100 / totalItemCount;
                            TranslatingProgress = progressPercentage;
                            TranslatingProgressText = $"{progressPercentage}";
                            if (progressPercentage == 100)
                            {
                                await Task.Delay(1500);
                                try
                                {
                                    this.IsShowTranslateProgress = false;
                                }
                                catch (Exception) { }
                            }
                        }
                    });
                }

                // The LLM type can be changed below for this sentence only; it is read again for
                // each sentence.
                var llmType = MyPelbenorPlanEngine.GetLlmType();
                bool isDoTwoStepTranslate = false;
                if(llmType == LlmType.Pelbenor_Pilot)
                {
                    string inputLocale = spokenLocale;
                    string outputLocale = translationLanguageInfo.locale;
                    // For Pelbenor_Pilot, zh-TW input goes through English first unless the target
                    // is already English. Any other input language switches to gpt_4_o.
                    if(inputLocale == "zh-TW" && !outputLocale.StartsWith("en-"))
                    {
                        isDoTwoStepTranslate = true;
                    }
                    if(inputLocale != "zh-TW")
                    {
                        //直接使用 gpt 進行翻譯
                        llmType = LlmType.Gpt4O;
                    }
                }

                // Both services are resolved per sentence and passed to every LLM call.
                var dormetroStone = App.GetService<DormetroStone>();
                var prompts = App.GetService<PelbenorPromptCollection>();

                if (isDoTwoStepTranslate)
                {
                    //先翻譯成英文, 再翻譯成目標語言
                    var info = MyLanguageHelper.GetLanguageInfo("en-US", "");
                    // The first step goes into English and uses the current LLM type; the second
                    // step into the target language always uses Gpt4O.
                    var result = await PelbenorLlm.TwoStepTranslateTextAsync(text, info.englishTitle, translationLanguageInfo.englishTitle, llmType, LlmType.Gpt4O, resultHandler, dormetroStone, prompts, cancellationTokenSource.Token);
                    if (!result.IsSuccess)
                    {
                        // On failure the status text from GetLlmServiceCompleteInfoString becomes
                        // the sentence's stored translation, so the sentence still counts as
                        // finished.
                        resultHandler(this.GetLlmServiceCompleteInfoString(result));
                    }
                }
                else
                {
                    // A parameter exists only for locale pairs handled by the custom service; when
                    // one is found, the LLM is not used for this sentence.
                    CustomTranslationParam? customTranslationParam = this.GetCustomTranslationParam(spokenLocale, translationLanguageInfo.locale);
                    if(customTranslationParam != null)
                    {
                        var realParam = customTranslationParam.Value;

                        // Chunks are appended in arrival order, so TranslatedText shows the
                        // growing text, and the full text is stored only with the final chunk.
                        await CustomTranslationService.TranslateAsync(text, realParam.InputLocale, realParam.OutputLocale, delegate (string result, bool isFinished)
                        {
                            this.MyDispatcherQueue.TryEnqueue(async delegate
                            {
                                responseContent.Append(result);
                                sentence.TranslatedText = responseContent.ToString();
                                if (isFinished)
                                {
                                    sentence.SetTranslation(translationLanguageInfo.locale, sentence.TranslatedText);
                                    sentence.IsTranslatedCompleteSentence = true;

                                    ++finishedItemCount;
                                    int progressPercentage = finishedItemCount * 100 / totalItemCount;
                                    TranslatingProgress = progressPercentage;
                                    TranslatingProgressText = $"{progressPercentage}";
                                    if (progressPercentage == 100)
                                    {
                                        await Task.Delay(1500);
                                        try
                                        {
                                            this.IsShowTranslateProgress = false;
                                        }
                                        catch (Exception) { }
                                    }
                                }
                            });
                        });
                    }
                    else
                    {
                        // Holds the target language's Locale and is used only to choose the
                        // cleanup steps in the handler below.
                        string inputTranslationLocale = translationLanguageInfo.Locale;
                        string inputLanguageTitle = translationLanguageInfo.englishTitle;
                        List<Tuple<string, string, bool>> keyTerms = new List<Tuple<string, string, bool>>();

                        // Starts as a no-op result holding the original text, so without a
                        // replacer the text passes through unchanged and replacedItems stays
                        // empty.
                        var textReplaceResult = new TextReplacerHelper.TextReplaceResult();
                        textReplaceResult.replacedText = text;

                        // Cleans up the finished LLM output before storing it. Quote removal runs
                        // only when the replacer substituted something, and corner-bracket removal
                        // only for ja-JP or zh-TW targets.
                        void translationResultHandler(string resultText, bool isCompletedText = true, bool isFinished = true)
                        {
                            this.MyDispatcherQueue.TryEnqueue(async delegate
                            {
                                if (isFinished)
                                {
                                    string translatedText = resultText;
                                    if (!string.IsNullOrEmpty(textReplaceResult.replacedItems))
                                    {
                                        translatedText = translatedText.Replace("\"", "");
                                        if (inputTranslationLocale == "ja-JP" || inputTranslationLocale == "zh-TW")
                                        {
                                            translatedText = translatedText.Replace("「", "").Replace("」", "");
                                        }
                                    }
                                    if (inputTranslationLocale == "zh-TW")
                                    {
                                        // A zh-TW target always passes through MyOpenCC.Convert,
                                        // whether or not any replacement happened.
                                        translatedText = MyOpenCC.Convert(translatedText, false);
                                    }
                                    sentence.TranslatedText = translatedText;
                                    sentence.SetTranslation(translationLanguageInfo.locale, translatedText);
                                    sentence.IsTranslatedCompleteSentence = true;

                                    ++finishedItemCount;
                                    int progressPercentage = finishedItemCount * 100 / totalItemCount;
                                    TranslatingProgress = progressPercentage;
                                    TranslatingProgressText = $"{progressPercentage}";
                                    if (progressPercentage == 100)
                                    {
                                        await Task.Delay(1500);
                                        try
                                        {
                                            this.IsShowTranslateProgress = false;
                                        }
                                        catch (Exception) { }
                                    }
                                }
                            });
                        }

                        // The replacer is looked up by the spoken locale, not the target locale.
                        TextReplacerHelper? textReplacerHelper = Transcript.GetTranslationTextReplacerHelper(spokenLocale);
                        if (textReplacerHelper != null)
                        {
                            textReplaceResult = textReplacerHelper.Replace(text);
                            text = textReplaceResult.replacedText;
                        }

                        // When replacement covers the whole text, the replaced form is the result
                        // and no LLM request is made.
                        if (textReplaceResult.IsFullyReplaced)
                        {
                            translationResultHandler(textReplaceResult.GetFullyReplacedText());
                        }
                        else
                        {
                            // keyTerms and the two other lists are passed empty, so the request
                            // carries only the text, the target language title and the chosen LLM
                            // type.
                            var result = await PelbenorLlm.TranslateTextAsync(text, inputLanguageTitle, keyTerms, new List<TranslationResult>(), new List<string>(), llmType, translationResultHandler, dormetroStone, prompts, cancellationTokenSource.Token);
                            if (!result.IsSuccess)
                            {
                                // A failed request stores the status text through the same cleanup
                                // handler, so it may lose quotes or pass through MyOpenCC.Convert
                                // like a real translation.
                                translationResultHandler(this.GetLlmServiceCompleteInfoString(result));
                            }
                        }
                    }
                }
            }
            // The completion text is shown only when transcription has stopped. Because it is
            // queued after the result callbacks already queued, it follows them on the UI thread.
            if (!Transcript.IsTranscribing)
            {
                this.MyDispatcherQueue.TryEnqueue(SetTranslateFinishedMessage);
            }
            // Runs after a normal loop end or a cancellation break. Clearing the field marks that
            // no bulk translation is running.
            cancellationTokenSource.Dispose();
            this.m_TranslatorCancellationTokenSource = null;
        }
        /// <summary>
        /// Replaces the percentage text with the localized completion string; it is queued onto the
        /// dispatcher above rather than called directly.
        /// </summary>
        private void SetTranslateFinishedMessage()
        {
            TranslatingProgressText = MyLanguageHelper.Translation_Complete_;
        }

        /// <summary>
        /// Applies the new device configuration to the running transcriber; micMissing is used only
        /// if that fails.
        /// </summary>
        private async Task SwitchCaptureDevicesOnUnplug(Transcriber transcriber, TranscriberConfig newConfig, bool micMissing)
        {
            try
            {
                await transcriber.ModifyAsync(newConfig);
            }
            catch (Exception ex)
            {
                // A failed change is logged, and transcription is stopped on the UI thread instead
                // of being left on the old devices.
                App.LogException(ex, nameof(SwitchCaptureDevicesOnUnplug));
                this.MyDispatcherQueue.TryEnqueue(delegate
                {
                    // Checked at run time on the UI thread, so nothing happens if transcription
                    // has already ended or a stop is already under way.
                    if (Transcript.IsTranscribing && !StoppingTranscriber)
                    {
                        StopTranscriberDueToUnplug(micMissing);
                    }
                });
            }
        }
    }
}
