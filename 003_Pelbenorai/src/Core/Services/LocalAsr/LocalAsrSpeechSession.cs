/*
 * Runs one continuous local transcription session. Audio enters a bounded channel in one of two
 * ways: PushStream from the caller, or a background loop that pulls from a callback. A single
 * consumer task passes that channel to an IAsrEngine obtained from the factory. Each engine result
 * becomes an OnTranscribing callback, plus OnTranscribed for final results, with times shifted by
 * the session's start offset. RunAsync starts consumption and waits for the external stop signal
 * or the consumer, whichever ends first. It then drains or cancels the consumer and reports
 * OnSpeechServiceStopped. Exceptions from delegate callbacks are logged and swallowed so they do
 * not escape into the consumer loop or RunAsync.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using Dormetro.LocalASR.Core;
using Microsoft.CognitiveServices.Speech;
using Microsoft.CognitiveServices.Speech.Audio;
using NLog;
using Pelbenor.ai.Core.Models;

namespace Pelbenor.ai.Core.Services.LocalAsr
{
    /// <summary>
    /// 本機轉錄的一段連續聽打 session。把 PushStream 或 pull callback 送入的 PCM
    /// 接進本機 AsrEngine，再依 AsrResult 逐段回呼 ISpeechServiceDelegate。
    /// </summary>
    internal sealed class LocalAsrSpeechSession : IDisposable
    {
        // channel 容量 600 塊。達上限時 PushStream 的 TryWrite 失敗並丟棄該塊（節流記錄）；
        // FeedFromPullAsync 則以 WriteAsync 等待空位。
        private const int ChannelCapacity = 600;

        // stop 後 flush 殘留音訊的硬性上限（防本機引擎卡死時 stop 永遠不返回）。
        private const int FlushTimeoutMs = 5000;

        private readonly ISpeechServiceDelegate mDelegate;
        private readonly SpeechServiceConfig mConfig;
        /// <summary>
        /// ConsumeAsync calls this once with the session token; any exception other than
        /// cancellation counts as a permanent failure.
        /// </summary>
        private readonly Func<CancellationToken, Task<IAsrEngine>> mEngineFactory;
        /// <summary>
        /// Start position of the session in ticks, added to the Start of every result.
        /// </summary>
        private readonly long mLocationOffsetTicks;
        private readonly string mLocale;

        /// <summary>
        /// One reader (the engine, through ReadAllAsync) and possibly several writers: PushStream
        /// callers and the pull loop.
        /// </summary>
        private readonly Channel<ReadOnlyMemory<byte>> mChannel;
        /// <summary>
        /// Cancelled on a flush timeout or on Dispose; the consumer, the engine and the pull loop
        /// share its token.
        /// </summary>
        private readonly CancellationTokenSource mCts = new CancellationTokenSource();
        /// <summary>
        /// Starting at MinValue makes the first dropped chunk log immediately.
        /// </summary>
        private DateTime mLastDropLogUtc = DateTime.MinValue;

        // 本機轉錄診斷計時：session 建立至首塊音訊、引擎取得、首個引擎結果各 log 一次。
        // 純觀測，不影響轉錄邏輯。
        private static readonly Logger DiagLogger = LogManager.GetCurrentClassLogger();
        private readonly Stopwatch mDiagClock = Stopwatch.StartNew();
        private bool mDiagFirstPushLogged;
        private bool mDiagFirstResultLogged;

        /// <summary>
        /// ConsumeAsync 發生未捕捉例外（引擎工廠失敗 / 引擎轉錄拋出等）時拉高；
        /// consume 先於停止訊號結束時，RunAsync 據此回報 Faulted。
        /// </summary>
        private bool mIsFaulted;

        /// <summary>
        /// 永久失敗（引擎工廠無法取得引擎）時拉高；此時 RunAsync 不回報 Faulted，
        /// 改回 RanToCompletion，失敗已由 OnLocalEngineFatalError 通知。
        /// </summary>
        private bool mIsPermanentFailure;

        public LocalAsrSpeechSession(
            ISpeechServiceDelegate @delegate,
            SpeechServiceConfig config,
            Func<CancellationToken, Task<IAsrEngine>> engineFactory,
            double locationOffset)
        {
            mDelegate = @delegate;
            mConfig = config;
            mEngineFactory = engineFactory;
            // Seconds become ticks, e.g. 2.5 s × 10,000,000 = 25,000,000 ticks; the cast truncates
            // anything below one tick.
            mLocationOffsetTicks = (long)(locationOffset * TimeSpan.TicksPerSecond);
            // Only the first configured language is used; an empty list falls back to "en-US".
            mLocale = config.SpeechRecognitionLanguages.Length > 0
                ? config.SpeechRecognitionLanguages[0]
                : "en-US";
            // With FullMode.Wait, WriteAsync waits for a free slot, while TryWrite on a full
            // channel just returns false; the push and pull paths depend on this difference.
            mChannel = Channel.CreateBounded<ReadOnlyMemory<byte>>(new BoundedChannelOptions(ChannelCapacity)
            {
                SingleReader = true,
                SingleWriter = false,
                FullMode = BoundedChannelFullMode.Wait
            });
        }

        /// <summary>
        /// 餵入一塊即時音訊（16 kHz 16-bit mono PCM）。不阻塞，只做拷貝 + TryWrite。
        /// 回 false 表示未寫入（channel 已滿或已關閉）。
        /// </summary>
        public bool PushStream(byte[] buffer, int length)
        {
            if (length <= 0) return false;
            // The slice is copied so a queued chunk keeps its bytes even if the caller overwrites
            // its buffer after this returns.
            var chunk = buffer.AsSpan(0, length).ToArray();
            if (mChannel.Writer.TryWrite(chunk))
            {
                if (!mDiagFirstPushLogged)
                {
                    mDiagFirstPushLogged = true;
                    DiagLogger.Info("[本機轉錄診斷] 首塊音訊入 channel：{0} bytes（session 建立後 {1:F1} 秒）", length, mDiagClock.Elapsed.TotalSeconds);
                }
                return true;
            }

            // 寫入失敗（channel 已滿或已完成）：每 10 秒最多記錄一次。
            var now = DateTime.UtcNow;
            // Under sustained overflow this logs at most once per 10 seconds; chunks dropped in
            // between are discarded without a log entry.
            if ((now - mLastDropLogUtc).TotalSeconds >= 10)
            {
                mLastDropLogUtc = now;
                App.LogException(new InvalidOperationException(
                    $"LocalAsrSpeechSession 音訊緩衝已滿（{ChannelCapacity} 塊），丟棄最新音訊塊；本機引擎推理速度跟不上即時音訊"),
                    nameof(PushStream));
            }

            return false;
        }

        /// <summary>
        /// 執行「讀取→推理→吐結果」迴圈，直到 stopSignal 完成或 consume 結束。3 秒內兩者都未完成時回呼
        /// OnSpeechServiceConnectedOver3seconds；結束時回呼 OnSpeechServiceStopped，回傳對應 TaskStatus。
        /// </summary>
        public async Task<TaskStatus> RunAsync(
            TaskCompletionSource<TaskStatus> stopSignal,
            PullAudioInputStreamCallback pullCallback = null)
        {
            // The consumer runs on the thread pool so RunAsync can race it against the stop signal
            // and the 3-second timer.
            var consumeTask = Task.Run(() => ConsumeAsync(mCts.Token));

            if (pullCallback != null)
            {
                // The pull loop is not awaited; when it ends it completes the channel, which ends
                // the consumer's input.
                _ = Task.Run(() => FeedFromPullAsync(pullCallback, mCts.Token));
            }

            // The 3000 ms timer only decides whether to send the over-3-seconds notice; it never
            // ends the session.
            var winner = await Task.WhenAny(stopSignal.Task, consumeTask, Task.Delay(3000));

            if (winner != stopSignal.Task && winner != consumeTask)
            {
                SafeInvokeDelegate(() => mDelegate.OnSpeechServiceConnectedOver3seconds(), nameof(ISpeechServiceDelegate.OnSpeechServiceConnectedOver3seconds));
            }

            TaskStatus result;
            // A second race, without the timer, decides which branch chooses the returned status.
            if (await Task.WhenAny(consumeTask, stopSignal.Task) == stopSignal.Task)
            {
                // From here on, PushStream's TryWrite returns false for any new chunk.
                mChannel.Writer.TryComplete();
                // 停止訊號：關閉 channel，等 consume 把殘留音訊 flush 完；
                // 超過硬上限則取消，避免本機引擎卡死時 stop 永遠不返回。
                var flushWinner = await Task.WhenAny(consumeTask, Task.Delay(FlushTimeoutMs));
                // On timeout the token is cancelled and the consumer is awaited until it observes
                // the cancellation.
                if (flushWinner != consumeTask)
                {
                    mCts.Cancel();
                    try { await consumeTask; }
                    catch (Exception ex) { App.LogException(ex, nameof(RunAsync)); }
                }

                // The stop signal has already completed here, so Result returns the status the
                // stopping side supplied without blocking.
                result = stopSignal.Task.Result;
            }
            // consume 先於停止訊號結束：依故障狀態回報。
            else
            {
                // Factory failure sets both flags and yields RanToCompletion. An error during
                // transcription sets only mIsFaulted and yields Faulted. A normal end, or
                // cancellation while creating the engine, yields RanToCompletion.
                result = mIsFaulted && !mIsPermanentFailure ? TaskStatus.Faulted : TaskStatus.RanToCompletion;
                // TrySetResult is used because the stopping side may complete the signal at the
                // same moment.
                stopSignal.TrySetResult(result);
            }

            // Both branches have waited for the consumer to end before this call.
            SafeInvokeDelegate(() => mDelegate.OnSpeechServiceStopped(), nameof(ISpeechServiceDelegate.OnSpeechServiceStopped));

            return result;
        }

        public void Dispose()
        {
            mChannel.Writer.TryComplete();
            // On a second Dispose call mCts is already disposed, so Cancel throws
            // ObjectDisposedException, which is ignored.
            try { mCts.Cancel(); }
            catch (ObjectDisposedException) { }
            mCts.Dispose();
        }

        /// <summary>
        /// 取得引擎後把 channel 音訊送進 TranscribeAsync，逐筆交給 HandleResult。
        /// 引擎工廠失敗視為永久失敗並回呼 OnLocalEngineFatalError；轉錄中例外回呼 OnRecognitionCanceled。
        /// </summary>
        private async Task ConsumeAsync(CancellationToken ct)
        {
            IAsrEngine engine;
            try
            {
                engine = await mEngineFactory(ct);
            }
            catch (OperationCanceledException)
            {
                // Returns without setting any flag, so RunAsync reports RanToCompletion if it sees
                // consume end first.
                return;
            }
            catch (Exception ex)
            {
                // Setting both flags makes RunAsync report RanToCompletion; the failure reaches
                // the delegate only through OnLocalEngineFatalError.
                mIsFaulted = true;
                mIsPermanentFailure = true;
                App.LogException(ex, nameof(ConsumeAsync));
                SafeInvokeDelegate(() => mDelegate.OnLocalEngineFatalError(ex.Message), nameof(ISpeechServiceDelegate.OnLocalEngineFatalError));
                return;
            }

            DiagLogger.Info("[本機轉錄診斷] 引擎已取得，開始消費音訊串流（session 建立後 {0:F1} 秒）", mDiagClock.Elapsed.TotalSeconds);

            try
            {
                // ReadAllAsync yields queued chunks until the writer is completed and the channel
                // is empty, which ends the input the engine reads; the token also aborts the read.
                await foreach (var result in engine.TranscribeAsync(mChannel.Reader.ReadAllAsync(ct), ct))
                {
                    if (!mDiagFirstResultLogged)
                    {
                        mDiagFirstResultLogged = true;
                        DiagLogger.Info(
                            "[本機轉錄診斷] 首個引擎結果：isFinal={0}, start={1:F1}s, 文字長度={2}（session 建立後 {3:F1} 秒）",
                            result.IsFinal, result.Start.TotalSeconds, result.Text?.Length ?? 0, mDiagClock.Elapsed.TotalSeconds);
                    }
                    HandleResult(result);
                }
            }
            catch (OperationCanceledException)
            {
                // 停止時取消屬正常行為，不視為故障。
            }
            catch (Exception ex)
            {
                // Only mIsFaulted is set, so RunAsync reports Faulted if the consumer ends before
                // the stop signal.
                mIsFaulted = true;
                App.LogException(ex, nameof(ConsumeAsync));

                SafeInvokeDelegate(() => mDelegate.OnRecognitionCanceled(CancellationReason.Error, CancellationErrorCode.RuntimeError, ex.Message), nameof(ISpeechServiceDelegate.OnRecognitionCanceled));
            }
        }

        /// <summary>
        /// 依 IsFinal 把 AsrResult 轉成回呼：final 送 OnTranscribing（isFinal = true）+ OnTranscribed，
        /// 非 final 只送 OnTranscribing（isFinal = false）。中文與日文移除空白。
        /// </summary>
        private void HandleResult(AsrResult result)
        {
            var text = result.Text;
            // Null, empty or whitespace-only text produces no callback at all.
            if (string.IsNullOrWhiteSpace(text)) return;

            // Only ordinary spaces are removed, and only for these three locales; all other
            // locales keep the text as it is.
            if (mLocale is "zh-TW" or "zh-CN" or "ja-JP")
                text = text.Replace(" ", "");

            // 引擎結果的 Start 為 session 內相對時間，加上 session 起點偏移後以 ticks 回報。
            var offsetInTicks = mLocationOffsetTicks + result.Start.Ticks;
            // Example: offset 25,000,000 plus Start 1.2 s (12,000,000) gives 37,000,000 ticks;
            // with End at 3.0 s the duration is 18,000,000 ticks.
            var durationInTicks = (result.End - result.Start).Ticks;

            if (result.IsFinal)
            {
                // A final result goes out twice with identical text and timing: first as a final
                // OnTranscribing, then as OnTranscribed.
                SafeInvokeDelegate(() => mDelegate.OnTranscribing(text, mLocale, offsetInTicks, durationInTicks, string.Empty, true), nameof(ISpeechServiceDelegate.OnTranscribing));
                SafeInvokeDelegate(() => mDelegate.OnTranscribed(text, mLocale, offsetInTicks, durationInTicks, string.Empty), nameof(ISpeechServiceDelegate.OnTranscribed));
            }
            else
            {
                SafeInvokeDelegate(() => mDelegate.OnTranscribing(text, mLocale, offsetInTicks, durationInTicks, string.Empty, false), nameof(ISpeechServiceDelegate.OnTranscribing));
            }
        }

        /// <summary>
        /// 持續呼叫 pullCallback.Read 直到取消或讀到結尾，將音訊寫入 Channel。
        /// 結束時以 TryComplete 關閉 Channel。
        /// </summary>
        private async Task FeedFromPullAsync(PullAudioInputStreamCallback pullCallback, CancellationToken ct)
        {
            // 3200 bytes @ 16kHz mono 16-bit = 100ms。
            var pullBuf = new byte[3200];
            try
            {
                // The loop ends on cancellation, when Read returns zero or less, or through one of
                // the catches below.
                while (!ct.IsCancellationRequested)
                {
                    var n = pullCallback.Read(pullBuf, (uint)pullBuf.Length);
                    if (n <= 0) break;
                    // pullBuf is reused on every pass, so each write queues its own copy;
                    // WriteAsync waits while all 600 slots are full.
                    await mChannel.Writer.WriteAsync(pullBuf.AsSpan(0, n).ToArray(), ct).ConfigureAwait(false);
                }
            }
            catch (OperationCanceledException) { }
            catch (ChannelClosedException) { }
            catch (Exception ex) { App.LogException(ex, nameof(FeedFromPullAsync)); }
            finally
            {
                // The finally block ends the consumer's input even after an error; if RunAsync or
                // Dispose already completed the writer, TryComplete just returns false.
                mChannel.Writer.TryComplete();
            }
        }

        /// <summary>呼叫 delegate 並記錄、吞下其中拋出的例外，
        /// 避免 handler 的未處理例外傳回呼叫執行緒。</summary>
        private static void SafeInvokeDelegate(Action action, string source)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                App.LogException(ex, "LocalAsrSpeechSession." + source);
            }
        }
    }
}
