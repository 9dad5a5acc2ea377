/*
 * Runs one speech-to-text session at a time, on either the Azure Speech SDK or a local ASR engine,
 * and builds the speech configs used for recognition and text-to-speech. StartAsync picks the
 * engine and the audio source: a pull callback, a push stream fed through PushStream, or a file.
 * SetupRecognizer then builds a ConversationTranscriber or a SpeechRecognizer, depending on
 * diarization and how many locales are set. Recognition events go to the delegate, with their
 * offsets shifted by locationOffset. StartAsync then waits on mStopRecognition, which StopAsync or
 * a Canceled event completes, and returns that status; mCanPushStream lets PushStream write only
 * while that wait is open.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.CognitiveServices.Speech;
using Microsoft.CognitiveServices.Speech.Audio;
using Microsoft.CognitiveServices.Speech.Transcription;
using NAudio.Wave;
using QuanoDex;
using Pelbenor.ai.Core.Extensions;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services.LocalAsr;
using Pelbenor.ai.Core.Settings;

namespace Pelbenor.ai.Core.Services
{
    /// <summary>
    /// Each StartAsync call replaces the delegate and the stop signal in the fields below, so the
    /// fields describe only the most recently started session.
    /// </summary>
    public class SpeechService
    {
        /// <summary>
        /// Receives the transcription and lifecycle callbacks. It is set at the top of StartAsync
        /// and called with null-conditional calls from the SDK event handlers and the local-engine
        /// error reporters.
        /// </summary>
        ISpeechServiceDelegate mDelegate;

        /// <summary>
        /// Completed once per session with the status that StartAsync returns. StartAsync creates
        /// it with RunContinuationsAsynchronously, so the code after its await does not run inline
        /// inside StopAsync or inside an SDK event callback.
        /// </summary>
        TaskCompletionSource<TaskStatus> mStopRecognition;

        /// <summary>
        /// Set only when StartAsync makes its own push stream, which happens when there is no file
        /// path and no pull callback; PushStream writes the Azure-path audio here.
        /// </summary>
        PushAudioInputStream mPushAudioInputStream = null;

        /// <summary>
        /// Non-null only while StartLocalAsrAsync is running; PushStream checks it first and hands
        /// audio to the local session instead of the SDK stream.
        /// </summary>
        LocalAsrSpeechSession mLocalSession = null;

        /// <summary>
        /// True only between the recognizer finishing its start and the stop being observed;
        /// outside that window PushStream drops buffers and returns false.
        /// </summary>
        bool mCanPushStream;

        /// <summary>
        /// Builds the single-locale STT config from two values read through DormetroStone and
        /// Base64-decoded, then applies a proxy if ProxyHelper finds one for the Japan East
        /// endpoint.
        /// </summary>
        public static SpeechConfig NewSttSpeechConfig()
        {
            var speechConfig = SpeechConfig.FromSubscription(App.GetService<DormetroStone>().ToString("RallyDORMETRONipponAI").FromBase64(), App.GetService<DormetroStone>().ToString("RallyAINipponServiceJapanEastInTaiwanRegion2013").FromBase64());

            // A null proxy URI means no proxy is set and the SDK connects directly.
            var proxyUri = ProxyHelper.GetWebProxyUri("https://japaneast.api.cognitive.microsoft.com:443");
            if (proxyUri != null)
            {
                // With default credentials only the proxy host and port are given; otherwise the
                // stored domain and password are passed as the proxy user name and password.
                if (ProxyHelper.UseDefaultCredentials)
                    speechConfig.SetProxy(proxyUri.Host, proxyUri.Port);
                else
                {
                    var (domain, password) = ProxyHelper.LoadCredential();
                    speechConfig.SetProxy(proxyUri.Host, proxyUri.Port, domain, password);
                }
            }

            return speechConfig;
        }

        /// <summary>
        /// SetupRecognizer uses this config only when more than one locale is requested. It
        /// connects through the universal v2 WebSocket endpoint, built from the decoded region
        /// value, which the multi-language auto-detect mode needs.
        /// </summary>
        public static SpeechConfig NewSttSpeechConfigV2()
        {
            string key = App.GetService<DormetroStone>().ToString("RallyDORMETRONipponAI").FromBase64();
            string region = App.GetService<DormetroStone>().ToString("RallyAINipponServiceJapanEastInTaiwanRegion2013").FromBase64();

            var endpoint = new Uri($"wss://{region}.stt.speech.microsoft.com/speech/universal/v2");

            var speechConfig = SpeechConfig.FromEndpoint(endpoint, key);

            var proxyUri = ProxyHelper.GetWebProxyUri("https://japaneast.api.cognitive.microsoft.com:443"); // fake URL for proxy detection
            if (proxyUri != null)
            {
                if (ProxyHelper.UseDefaultCredentials)
                    speechConfig.SetProxy(proxyUri.Host, proxyUri.Port);
                else
                {
                    var (domain, password) = ProxyHelper.LoadCredential();
                    speechConfig.SetProxy(proxyUri.Host, proxyUri.Port, domain, password);
                }
            }

            return speechConfig;
        }

        /// <summary>
        /// Returns the text-to-speech config: the East US resource only when both the plan check
        /// and the region check below pass, and otherwise the same Japan East values that
        /// NewSttSpeechConfig uses.
        /// </summary>
        public static SpeechConfig NewTtsSpeechConfig()
        {
            // Only the Ixdenia plan in the US region uses the East US resource. Every other case
            // uses the Japan East config below.
            if (App.GetService<PelbenorPlanEngine>().IsIxdeniaPlan())
            {
                // RegionInfo.CurrentRegion comes from the current culture settings, not from the
                // network location, so a machine set to a US culture takes the East US branch.
                var region = System.Globalization.RegionInfo.CurrentRegion.TwoLetterISORegionName;
                if (region == "US")
                {
                    var speechConfig = SpeechConfig.FromSubscription(App.GetService<DormetroStone>().ToString("RallyDORMETRONipponAIInEastus").FromBase64(), App.GetService<DormetroStone>().ToString("RallyAINipponServiceEastusInTaiwanRegion2013").FromBase64());

                    var proxyUri = ProxyHelper.GetWebProxyUri("https://eastus.api.cognitive.microsoft.com:443");
                    if (proxyUri != null)
                    {
                        if (ProxyHelper.UseDefaultCredentials)
                            speechConfig.SetProxy(proxyUri.Host, proxyUri.Port);
                        else
                        {
                            var (domain, password) = ProxyHelper.LoadCredential();
                            speechConfig.SetProxy(proxyUri.Host, proxyUri.Port, domain, password);
                        }
                    }

                    return speechConfig;
                }
            }

            // Reached by every non-Ixdenia plan and by Ixdenia outside the US; the proxy handling
            // matches the STT configs.
            var speechConfigAsia = SpeechConfig.FromSubscription(App.GetService<DormetroStone>().ToString("RallyDORMETRONipponAI").FromBase64(), App.GetService<DormetroStone>().ToString("RallyAINipponServiceJapanEastInTaiwanRegion2013").FromBase64());

            var proxyUriAsia = ProxyHelper.GetWebProxyUri("https://japaneast.api.cognitive.microsoft.com:443");
            if (proxyUriAsia != null)
            {
                if (ProxyHelper.UseDefaultCredentials)
                    speechConfigAsia.SetProxy(proxyUriAsia.Host, proxyUriAsia.Port);
                else
                {
                    var (domain, password) = ProxyHelper.LoadCredential();
                    speechConfigAsia.SetProxy(proxyUriAsia.Host, proxyUriAsia.Port, domain, password);
                }
            }

            return speechConfigAsia;
        }

        /// <summary>
        /// Returns true only when a consumer accepted the buffer. The fields are copied into locals
        /// first, so the null check and the write act on the same object even if a session is
        /// starting or ending on another thread.
        /// </summary>
        public bool PushStream(byte[] buffer, int length)
        {
            var localSession = mLocalSession;
            if (localSession != null)
                return localSession.PushStream(buffer, length);

            var stream = mPushAudioInputStream;
            if (stream == null || !mCanPushStream)
                return false;

            try
            {
                // Only the first length bytes of buffer are sent, so callers can reuse a larger
                // buffer.
                stream.Write(buffer, length);
                return true;
            }
            catch (ObjectDisposedException)
            {
                // Expected during shutdown when the stream is disposed by the time our task runs.
                if (mPushAudioInputStream == stream)
                    mCanPushStream = false;
                // Pushes are turned off only when the disposed stream is still the current one, so
                // a late write to an older session's stream cannot switch off a newer session.
                return false;
            }
            catch (Exception e)
            {
                // Other write failures are logged and drop only this buffer; mCanPushStream stays
                // true, so later pushes are still tried.
                App.LogException(e, "SpeechService.PushStream");
                return false;
            }
        }

        /// <summary>
        /// Only signals the waiting StartAsync and returns at once; callers that need the final
        /// status await the task that StartAsync returned. Before any StartAsync, the
        /// null-conditional makes this a no-op.
        /// </summary>
        public async Task StopAsync(bool isPause = false)
        {
            // Signal the recognition loop to exit; do NOT wait for it to finish.
            try
            {
                // TrySetResult does not throw when the task is already complete, so repeated
                // stops, or a stop racing the Canceled handler, keep the first result. A stop
                // completes as RanToCompletion, so the Transcriber finishes the recording; a pause
                // as Canceled, which leaves the file open for the resume. StartAsync returns that
                // status.
                mStopRecognition?.TrySetResult(isPause ? TaskStatus.Canceled : TaskStatus.RanToCompletion);
            }
            catch (Exception e)
            {
                App.LogException(e, nameof(StopAsync));
            }

            // This await finishes synchronously; the method does no real asynchronous work.
            await Task.CompletedTask;
        }

        /// <summary>
        /// Returns the status placed in mStopRecognition, or Faulted if the wait itself throws. The
        /// delegate and the completion source are set before the engine is chosen, so the local
        /// path uses them too.
        /// </summary>
        public async Task<TaskStatus> StartAsync(ISpeechServiceDelegate @delegate, SpeechServiceConfig config, double locationOffset = 0, PullAudioInputStreamCallback pullAudioInputStreamCallback = null)
        {
            var result = TaskStatus.Faulted;

            mDelegate = @delegate;

            mStopRecognition = new(TaskCreationOptions.RunContinuationsAsynchronously);

            // The local engine runs only when the configured engine is not Azure and experimental
            // features are on; a non-Azure engine with the feature off falls through to Azure.
            if (config.Engine != SttEngineType.Azure && App.GetService<ExperimentalFeatureService>().IsEnabled)
                return await StartLocalAsrAsync(config, locationOffset, pullAudioInputStreamCallback);

            bool isImportFile = false;

            AudioInputStream audioInputStream = null;
            // A pull callback takes priority: the SDK pulls audio from it and no new push stream
            // is created for this session.
            if (pullAudioInputStreamCallback != null)
                audioInputStream = AudioInputStream.CreatePullStream(pullAudioInputStreamCallback);

            AudioConfig audioConfig;
            // With no file path, audio comes from the pull stream or from a new push stream. With
            // a file path, isImportFile is set even when a pull callback supplies the audio, which
            // later makes every cancellation count as completion.
            if (string.IsNullOrEmpty(config.AudioFilenamePath))
            {
                if (audioInputStream == null)
                {
                    mPushAudioInputStream = AudioInputStream.CreatePushStream();
                    audioInputStream = mPushAudioInputStream;
                }
                audioConfig = AudioConfig.FromStreamInput(audioInputStream);
            }
            else
            {
                isImportFile = true;
                if (audioInputStream == null)
                {
                    var soundFilePath = config.AudioFilenamePath;
                    // An existing non-.wav file is decoded with Media Foundation into a temp WAV
                    // named after the original plus ".wav": "talk.mp3" becomes "talk.mp3.wav" in
                    // the temp folder, replacing any old copy. The comparison is case-sensitive,
                    // so ".WAV" is converted too, and a missing file is passed on unchanged.
                    if (File.Exists(soundFilePath) && Path.GetExtension(soundFilePath) != ".wav")
                    {
                        // convert to wav when importing audios of other extensions

                        var tempWavFileName = Path.GetFileName(soundFilePath) + ".wav";
                        var tempWavPath = Path.Combine(Path.GetTempPath(), tempWavFileName);
                        if (File.Exists(tempWavPath))
                            File.Delete(tempWavPath);

                        using (var oggReader = new MediaFoundationReader(soundFilePath))
                        {
                            // CreateWaveFile reads the reader to the end, so the whole file is
                            // converted before recognition starts.
                            WaveFileWriter.CreateWaveFile(tempWavPath, oggReader);
                        }
                        soundFilePath = tempWavPath;
                    }

                    audioConfig = AudioConfig.FromWavFileInput(soundFilePath);
                }
                else
                    audioConfig = AudioConfig.FromStreamInput(audioInputStream);
            }

            // SetupRecognizer picks the endpoint, the language mode and the recognizer type; the
            // concrete type decides which of the two branches below wires the events.
            var recognizer = SetupRecognizer(config, audioConfig);

            // Glossary terms are added to a phrase list that biases recognition toward them; blank
            // entries are skipped, and no list is created when the glossary is empty.
            if (config.GlossaryArray.Count > 0)
            {
                var phraseList = PhraseListGrammar.FromRecognizer(recognizer);

                foreach (var content in config.GlossaryArray)
                {
                    if (!string.IsNullOrWhiteSpace(content))
                        phraseList.AddPhrase(content);
                }
            }

            if (recognizer is ConversationTranscriber conversationTranscriber)
            {
                conversationTranscriber.Transcribing += async (s, e) =>
                {
                    try
                    {
                        if (e.Result.Reason == ResultReason.RecognizingSpeech)
                        {
                            // Auto-detect returns an empty language when only one locale was
                            // configured, so the first configured locale is used instead.
                            var langResult = AutoDetectSourceLanguageResult.FromResult(e.Result);
                            var content = e.Result.Text;
                            var locale = langResult.Language.Length > 0 ? langResult.Language : config.SpeechRecognitionLanguages[0];
                            // locationOffset is in seconds and moves SDK times onto the whole
                            // recording's timeline. For example, 12.5 s × 10,000,000 ticks per
                            // second = 125,000,000 ticks, so a result at 2 s is reported at 14.5
                            // s; the cast drops any fraction of a tick.
                            var locationTicks = locationOffset * TimeSpan.TicksPerSecond;
                            var offset = e.Result.OffsetInTicks + (long)locationTicks;
                            var isManual = false;
                            var duration = e.Result.Duration.Ticks;
                            var speakerId = e.Result.SpeakerId;

                            // Partial hypotheses are sent with isManual false; with diarization
                            // on, ConfigCommonProperties asks for intermediate diarization, so
                            // they can carry a speaker id.
                            mDelegate?.OnTranscribing(content, locale, offset, duration, speakerId, isManual);
                        }
                        else if (e.Result.Reason == ResultReason.NoMatch)
                        {
                            var noMatchDetail = NoMatchDetails.FromResult(e.Result);
                        }
                    }
                    catch (Exception ex)
                    {
                        App.LogException(ex, nameof(SpeechService.StartAsync));
                    }
                };

                conversationTranscriber.Transcribed += async (s, e) =>
                {
                    try
                    {
                        if (e.Result.Reason == ResultReason.RecognizedSpeech)
                        {
                            var langResult = AutoDetectSourceLanguageResult.FromResult(e.Result);
                            var content = e.Result.Text;
                            var locale = langResult.Language.Length > 0 ? langResult.Language : config.SpeechRecognitionLanguages[0];
                            var locationTicks = locationOffset * TimeSpan.TicksPerSecond;
                            var offset = e.Result.OffsetInTicks + (long)locationTicks;
                            var duration = e.Result.Duration.Ticks;
                            var speakerId = e.Result.SpeakerId;

                            // Best() reads the N-best list, which exists because OutputFormat is
                            // Detailed. The top entry's lexical form goes out first as an
                            // OnTranscribing update flagged true, then OnTranscribed carries the
                            // display text.
                            var accurateContent = e.Result.Best().FirstOrDefault()?.LexicalForm;
                            if (accurateContent != null)
                            {
                                // For these three locales the spaces between lexical tokens are
                                // dropped, so "東京 駅" becomes "東京駅".
                                if (locale == "zh-TW" || locale == "zh-CN" || locale == "ja-JP")
                                    accurateContent = accurateContent.Replace(" ", ""); // remove blank

                                mDelegate?.OnTranscribing(accurateContent, locale, offset, duration, speakerId, true);
                            }

                            mDelegate?.OnTranscribed(content, locale, offset, duration, speakerId);
                        }
                        else if (e.Result.Reason == ResultReason.NoMatch)
                        {
                            var noMatchDetail = NoMatchDetails.FromResult(e.Result);
                        }
                    }
                    catch (Exception ex)
                    {
                        App.LogException(ex, "ConversationTranscriber.Transcribed");
                    }
                };

                // Any cancellation ends the session's wait. File imports and end-of-stream count
                // as RanToCompletion, and other reasons, such as errors, count as Canceled. An
                // earlier StopAsync result is kept because TrySetResult does nothing on a
                // completed task.
                conversationTranscriber.Canceled += (s, e) =>
                {
                    var status = TaskStatus.Canceled;
                    if (isImportFile || e.Reason == CancellationReason.EndOfStream)
                        status = TaskStatus.RanToCompletion;

                    try
                    {
                        mStopRecognition.TrySetResult(status);
                    }
                    catch (Exception ex)
                    {
                        App.LogException(ex, "ConversationTranscriber.Canceled");
                        // If setting the result threw, the wait in StartAsync is released with
                        // that exception instead, and StartAsync's catch logs it.
                        mStopRecognition?.TrySetException(ex);
                    }

                    try
                    {
                        // The delegate is notified only after the status is set, so a throwing
                        // delegate cannot leave StartAsync waiting.
                        mDelegate?.OnRecognitionCanceled(e.Reason, e.ErrorCode, e.ErrorDetails);
                    }
                    catch (Exception ex)
                    {
                        App.LogException(ex, "ConversationTranscriber.Canceled");
                    }
                };

                conversationTranscriber.SessionStopped += (s, e) =>
                {
                    try
                    {
                        mDelegate?.OnSpeechServiceStopped();
                    }
                    catch (Exception ex)
                    {
                        App.LogException(ex, "ConversationTranscriber.SessionStopped");
                    }
                };

                conversationTranscriber.SessionStarted += (s, e) =>
                {
                };

                // mCanPushStream becomes true only after the start completes, so buffers pushed
                // while the connection is opening are dropped.
                await conversationTranscriber.StartTranscribingAsync();

                // Waits for completion.
                mCanPushStream = true;
                try
                {
                    result = await mStopRecognition.Task;
                }
                catch (Exception e)
                {
                    App.LogException(e, nameof(SpeechService.StartAsync));
                }

                // Cleared before stopping, so PushStream stops feeding a recognizer that is
                // shutting down.
                mCanPushStream = false; // set after need stop stt recognition

                await conversationTranscriber.StopTranscribingAsync();
            }
            else if (recognizer is SpeechRecognizer speechRecognizer)
            {
                speechRecognizer.Recognizing += async (s, e) =>
                {
                    try
                    {
                        if (e.Result.Reason == ResultReason.RecognizingSpeech)
                        {
                            var langResult = AutoDetectSourceLanguageResult.FromResult(e.Result);
                            var content = e.Result.Text;
                            var locale = langResult.Language.Length > 0 ? langResult.Language : config.SpeechRecognitionLanguages[0];
                            var locationTicks = locationOffset * TimeSpan.TicksPerSecond;
                            var offset = e.Result.OffsetInTicks + (long)locationTicks;
                            var isManual = false;
                            var duration = e.Result.Duration.Ticks;
                            // SpeechRecognizer does no diarization, so this branch always reports
                            // an empty speaker id.
                            var speakerId = string.Empty;

                            mDelegate?.OnTranscribing(content, locale, offset, duration, speakerId, isManual);
                        }
                        else if (e.Result.Reason == ResultReason.NoMatch)
                        {
                            var noMatchDetail = NoMatchDetails.FromResult(e.Result);
                        }
                    }
                    catch (Exception ex)
                    {
                        App.LogException(ex, "SpeechRecognizer.Recognizing");
                    }
                };

                speechRecognizer.Recognized += async (s, e) =>
                {
                    try
                    {
                        if (e.Result.Reason == ResultReason.RecognizedSpeech)
                        {
                            // Unlike the transcriber branch, a blank final result is skipped
                            // entirely, with no OnTranscribing or OnTranscribed call.
                            if (string.IsNullOrWhiteSpace(e.Result.Text))
                                return;

                            var langResult = AutoDetectSourceLanguageResult.FromResult(e.Result);
                            var content = e.Result.Text;
                            var locale = langResult.Language.Length > 0 ? langResult.Language : config.SpeechRecognitionLanguages[0];
                            var locationTicks = locationOffset * TimeSpan.TicksPerSecond;
                            var offset = e.Result.OffsetInTicks + (long)locationTicks;
                            var duration = e.Result.Duration.Ticks;
                            var speakerId = string.Empty;

                            var accurateContent = e.Result.Best().FirstOrDefault()?.LexicalForm;
                            if (accurateContent != null)
                            {
                                if (locale == "zh-TW" || locale == "zh-CN" || locale == "ja-JP")
                                    accurateContent = accurateContent.Replace(" ", ""); // remove blank

                                mDelegate?.OnTranscribing(accurateContent, locale, offset, duration, speakerId, true);
                            }

                            mDelegate?.OnTranscribed(content, locale, offset, duration, speakerId);
                        }
                        else if (e.Result.Reason == ResultReason.NoMatch)
                        {
                            var noMatchDetail = NoMatchDetails.FromResult(e.Result);
                        }
                    }
                    catch (Exception ex)
                    {
                        App.LogException(ex, "SpeechRecognizer.Recognized");
                    }
                };

                speechRecognizer.Canceled += (s, e) =>
                {
                    var status = TaskStatus.Canceled;
                    if (isImportFile || e.Reason == CancellationReason.EndOfStream)
                        status = TaskStatus.RanToCompletion;

                    try
                    {
                        mStopRecognition.TrySetResult(status);
                    }
                    catch (Exception ex)
                    {
                        App.LogException(ex, "SpeechRecognizer.Canceled");
                        mStopRecognition?.TrySetException(ex);
                    }

                    try
                    {
                        mDelegate?.OnRecognitionCanceled(e.Reason, e.ErrorCode, e.ErrorDetails);
                    }
                    catch (Exception ex)
                    {
                        App.LogException(ex, "SpeechRecognizer.Canceled");
                    }
                };

                speechRecognizer.SessionStopped += (s, e) =>
                {
                    try
                    {
                        mDelegate?.OnSpeechServiceStopped();
                    }
                    catch (Exception ex)
                    {
                        App.LogException(ex, "SpeechRecognizer.SessionStopped");
                    }
                };

                speechRecognizer.SessionStarted += (s, e) =>
                {
                };

                await speechRecognizer.StartContinuousRecognitionAsync();

                // Waits for completion.
                mCanPushStream = true;
                try
                {
                    // if no stream pushed that remaining connecting to server. show warning message
                    if (await Task.WhenAny(mStopRecognition.Task, Task.Delay(3000)) == mStopRecognition.Task)
                    {
                        result = mStopRecognition.Task.Result;
                    }
                    else
                    {
                        mDelegate?.OnSpeechServiceConnectedOver3seconds();
                        result = await mStopRecognition.Task;
                    }
                }
                catch (Exception e)
                {
                    App.LogException(e, nameof(SpeechService.StartAsync));
                }

                mCanPushStream = false; // set after need stop stt recognition

                await speechRecognizer.StopContinuousRecognitionAsync();
            }

            // Disposed after the stop, with the recognizer first. mPushAudioInputStream still
            // refers to the disposed stream afterwards, and late writes end in PushStream's
            // ObjectDisposedException handler.
            recognizer.Dispose();
            audioConfig.Dispose();
            audioInputStream?.Dispose();

            return result;
        }

        /// <summary>
        /// Local-engine path. Direct file input without a pull callback is refused: the reason goes
        /// through OnLocalEngineFatalError and the method returns RanToCompletion rather than
        /// Faulted.
        /// </summary>
        async Task<TaskStatus> StartLocalAsrAsync(SpeechServiceConfig config, double locationOffset, PullAudioInputStreamCallback pullAudioInputStreamCallback)
        {
            if (!string.IsNullOrEmpty(config.AudioFilenamePath) && pullAudioInputStreamCallback == null)
            {
                ReportLocalEngineInitError("Local ASR engine does not support direct file input; use the audio file stream reader path.");
                return TaskStatus.RanToCompletion;
            }

            var provider = App.GetService<LocalAsrEngineProvider>();
            // Only the first locale is used, with "en-US" when none is configured; the local
            // engine does not auto-detect between locales.
            var locale = config.SpeechRecognitionLanguages.Length > 0 ? config.SpeechRecognitionLanguages[0] : "en-US";

            // If the provider cannot find model paths for this engine and locale, its error
            // message is reported as a fatal local-engine error and no session is created.
            if (!provider.TryResolveModelPaths(config.Engine, locale, out var binaryDllDir, out var modelDir, out var errorMessage))
            {
                ReportLocalEngineInitError(errorMessage);
                return TaskStatus.RanToCompletion;
            }

            // Engine creation goes through a factory that the session calls with its own
            // cancellation token, so loading can happen inside RunAsync and be cancelled there.
            var session = new LocalAsrSpeechSession(mDelegate, config, ct => provider.GetOrCreateEngineAsync(config.Engine, locale, ct), locationOffset);
            mLocalSession = session;
            // Set before RunAsync, so PushStream starts routing buffers to the session as soon as
            // it runs.
            mCanPushStream = true;

            try
            {
                // The session receives the same completion source, so StopAsync ends a local
                // session exactly as it ends an Azure one.
                return await session.RunAsync(mStopRecognition, pullAudioInputStreamCallback);
            }
            catch (Exception e)
            {
                App.LogException(e, nameof(StartLocalAsrAsync));
                // Runtime failures are reported as an Error cancellation with RuntimeError,
                // matching the Azure path, and the method returns Faulted.
                ReportRecognizerInitError(e.Message);
                return TaskStatus.Faulted;
            }
            finally
            {
                // The fields are cleared before the session is disposed, so a new PushStream call
                // stops reaching the session before disposal.
                mCanPushStream = false;
                mLocalSession = null;
                session.Dispose();
            }
        }

        /// <summary>
        /// Reports a failure through the same callback that Azure cancellations use, with Error and
        /// RuntimeError, and logs any exception the delegate throws.
        /// </summary>
        void ReportRecognizerInitError(string message)
        {
            try
            {
                mDelegate?.OnRecognitionCanceled(CancellationReason.Error, CancellationErrorCode.RuntimeError, message);
            }
            catch (Exception e)
            {
                App.LogException(e, nameof(StartLocalAsrAsync));
            }
        }

        /// <summary>
        /// The local engine's fatal-error channel, used when the engine cannot be set up;
        /// exceptions from the delegate are logged and not rethrown.
        /// </summary>
        void ReportLocalEngineInitError(string message)
        {
            try
            {
                mDelegate?.OnLocalEngineFatalError(message);
            }
            catch (Exception e)
            {
                App.LogException(e, nameof(StartLocalAsrAsync));
            }
        }

        /// <summary>
        /// More than one locale gets the v2 config with continuous language detection; otherwise
        /// the single locale is fixed. The diarization flag chooses ConversationTranscriber, which
        /// reports speaker ids, over SpeechRecognizer.
        /// </summary>
        Recognizer SetupRecognizer(SpeechServiceConfig config, AudioConfig audioConfig)
        {
            var locales = config.SpeechRecognitionLanguages;
            var speechConfig = locales.Length > 1 ? NewSttSpeechConfigV2() : NewSttSpeechConfig();

            ConfigCommonProperties(speechConfig, config);

            Recognizer recognizer;

            var planEngine = App.GetService<PelbenorPlanEngine>();
            var runtime = App.GetService<RuntimeSettings>();
            if (locales.Length == 1)
            {
                speechConfig.SpeechRecognitionLanguage = locales[0];

                // Custom STT endpoint (Enterprise IXDENIA, or TALDATEC with the secret toggle)
                // Only supported for Traditional Chinese (zh-TW)
                if (locales[0].Equals("zh-TW"))
                {
                    // The Ixdenia check runs first, so a non-blank CustomSttEndpoint under that
                    // plan wins over the Taldatec toggle.
                    if (planEngine.IsIxdeniaPlan() && !string.IsNullOrWhiteSpace(runtime.CustomSttEndpoint))
                        speechConfig.EndpointId = runtime.CustomSttEndpoint;
                    else if (planEngine.IsTaldatecPlan() && runtime.FgsCustomStt)
                        speechConfig.EndpointId = "YOUR_CUSTOM_STT_ENDPOINT_ID";
                }

                if (config.EnableSpeakerDiarization)
                {
                    recognizer = new ConversationTranscriber(speechConfig, audioConfig);
                }
                else
                {
                    recognizer = new SpeechRecognizer(speechConfig, audioConfig);
                }
            }
            else
            {
                // Continuous mode lets the detected language change during the session instead of
                // being fixed by the first utterance.
                speechConfig.SetProperty(PropertyId.SpeechServiceConnection_LanguageIdMode, "Continuous");

                var sourceLanguageConfigs = new List<SourceLanguageConfig>();
                // Each locale becomes a source language, and zh-TW may carry a custom endpoint id,
                // with the same order of precedence as the single-locale case.
                foreach (var locale in locales)
                {
                    // Custom STT endpoint for zh-TW in multi-language mode
                    if (locale.Equals("zh-TW"))
                    {
                        if (planEngine.IsIxdeniaPlan() && !string.IsNullOrWhiteSpace(runtime.CustomSttEndpoint))
                        {
                            sourceLanguageConfigs.Add(
                                SourceLanguageConfig.FromLanguage(locale, runtime.CustomSttEndpoint));
                            continue;
                        }
                        if (planEngine.IsTaldatecPlan() && runtime.FgsCustomStt)
                        {
                            sourceLanguageConfigs.Add(
                                SourceLanguageConfig.FromLanguage(locale, "YOUR_CUSTOM_STT_ENDPOINT_ID"));
                            continue;
                        }
                    }
                    sourceLanguageConfigs.Add(SourceLanguageConfig.FromLanguage(locale));
                }

                var autoDetectLanguageConfig = AutoDetectSourceLanguageConfig.FromSourceLanguageConfigs(sourceLanguageConfigs.ToArray());

                if (config.EnableSpeakerDiarization)
                {
                    recognizer = new ConversationTranscriber(speechConfig, autoDetectLanguageConfig, audioConfig);
                }
                else
                {
                    recognizer = new SpeechRecognizer(speechConfig, autoDetectLanguageConfig, audioConfig);
                }
            }

            return recognizer;
        }

        /// <summary>
        /// Applies the settings shared by both recognizer types; it must run before the recognizer
        /// is built, because the recognizer takes the config at construction.
        /// </summary>
        void ConfigCommonProperties(SpeechConfig speechConfig, SpeechServiceConfig config)
        {
            if (!string.IsNullOrEmpty(config.LogFilePath))
                speechConfig.SetProperty(PropertyId.Speech_LogFilename, config.LogFilePath);

            // Integers that are not ProfanityOption members fall back to Raw, so 7 becomes Raw;
            // defined values are cast directly.
            var profanityOption = (ProfanityOption)(Enum.IsDefined(typeof(ProfanityOption), config.ProfanityOption)
                ? config.ProfanityOption
                : (int)ProfanityOption.Raw);
            speechConfig.SetProfanity(profanityOption);

            // 20250214: SPEECHSDK-24135 Workaround solution for unexpected termination due to noise (works starting from version 1.43)
            if (config.SilenceSegmentationTimeoutMs >= 100 && config.SilenceSegmentationTimeoutMs <= 5000)
            {
                // Only timeouts from 100 to 5000 ms are applied, together with a 20000 ms cap on
                // segment length; for example, 800 sets an 800 ms silence timeout, while 0 or 50
                // selects semantic segmentation instead.
                speechConfig.SetProperty(PropertyId.Speech_SegmentationSilenceTimeoutMs, config.SilenceSegmentationTimeoutMs.ToString());
                speechConfig.SetProperty(PropertyId.Speech_SegmentationMaximumTimeMs, 20000.ToString());
            }
            else
            {
                speechConfig.SetProperty(PropertyId.Speech_SegmentationStrategy, "Semantic");
            }

            // Detailed output is required for the Best() lexical forms read in the Recognized and
            // Transcribed handlers.
            speechConfig.OutputFormat = OutputFormat.Detailed;
            // Makes the transcriber's intermediate Transcribing events include speaker ids as well
            // as the final ones.
            if (config.EnableSpeakerDiarization)
                speechConfig.SetProperty(PropertyId.SpeechServiceResponse_DiarizeIntermediateResults, "true");
        }
    }
}
