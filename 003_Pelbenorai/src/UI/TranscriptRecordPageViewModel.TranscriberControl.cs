/*
 * Drives the transcriber's lifecycle from the page view model: starting it (optionally after
 * prewarming a local speech engine), pausing with a periodic keep-alive point call, resuming, and
 * stopping. While transcription runs, a 10-second autosave loop writes the transcript through the
 * library service. A device watch reacts to microphone or speaker removal by switching to fallback
 * devices or stopping. The file also links TTS playback to speech-to-text suppression, and ties
 * the subtitles window to IsOpenCaptionMode. Start, pause and stop share state through fields such
 * as mTranscriber, _autoSaveCts, _pauseKeepAliveCts and the watched device names, and each stop
 * path undoes what the matching start set up.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using com.dormetro.windows.license.enums;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.UI.Xaml;
using NLog;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.UI.FeaturePages;

namespace Pelbenor.ai.UI
{
	public partial class TranscriptRecordPageViewModel : global::Pelbenor.ai.UI.Base.BasePageViewModel, global::CommunityToolkit.Mvvm.Messaging.IRecipient<global::Pelbenor.ai.Core.Messages.LogoutMessage>, global::CommunityToolkit.Mvvm.Messaging.IRecipient<global::Pelbenor.ai.Core.Messages.TranscriptRecordStopMessage>, global::CommunityToolkit.Mvvm.Messaging.IRecipient<global::Pelbenor.ai.Core.Messages.UiLanguageChangedMessage>, global::Pelbenor.ai.Core.Services.ITranscriberDelegate
	{
		/// <summary>
		/// true attaches the four playback handlers, opens the alert through MyDelegate and resumes
		/// the player; false pauses the player and detaches the same handlers. Pause calls this
		/// with false and resume with true, so each += here is paired with a matching -= in the
		/// other branch.
		/// </summary>
		private void OnStartOrStopRTI(bool value)
		{
			if (value)
			{
				MyTtsRtiPlayer.TtsPlaybackStarted += MyTtsRtiPlayer_TtsPlaybackStarted;
				MyTtsRtiPlayer.TtsPlaybackCompleted += MyTtsRtiPlayer_TtsPlaybackCompleted;
				MyTtsRtiPlayer.TtsPlaybackCanceled += MyTtsRtiPlayer_TtsPlaybackCanceled;
				MyTtsRtiPlayer.TtsPlaybackError += MyTtsRtiPlayer_TtsPlaybackError;
				MyDelegate?.OpenRTIAlert();
				MyTtsRtiPlayer.Resume();
			}
			else
			{
				MyTtsRtiPlayer.Pause();
				MyTtsRtiPlayer.TtsPlaybackStarted -= MyTtsRtiPlayer_TtsPlaybackStarted;
				MyTtsRtiPlayer.TtsPlaybackCompleted -= MyTtsRtiPlayer_TtsPlaybackCompleted;
				MyTtsRtiPlayer.TtsPlaybackCanceled -= MyTtsRtiPlayer_TtsPlaybackCanceled;
				MyTtsRtiPlayer.TtsPlaybackError -= MyTtsRtiPlayer_TtsPlaybackError;
			}
		}

		/// <summary>
		/// Error, cancel and completion all go through OnTtsPlaybackEnded, so suppression is lifted
		/// however playback ends.
		/// </summary>
		private void MyTtsRtiPlayer_TtsPlaybackError(object? sender, Exception e)
		{
			OnTtsPlaybackEnded();
		}

		private void MyTtsRtiPlayer_TtsPlaybackCanceled(object? sender, TTSPlaybackEventArgs e)
		{
			OnTtsPlaybackEnded();
		}

		private void MyTtsRtiPlayer_TtsPlaybackCompleted(object? sender, TTSPlaybackEventArgs e)
		{
			OnTtsPlaybackEnded();
		}

		private void MyTtsRtiPlayer_TtsPlaybackStarted(object? sender, TTSPlaybackEventArgs e)
		{
			// Suppression is turned on only when the developer setting TtsRtiPlayerSuppressStt is
			// enabled, but OnTtsPlaybackEnded clears it unconditionally.
			if (mTranscriber != null && App.GetService<DeveloperSettings>().TtsRtiPlayerSuppressStt)
			{
				mTranscriber.IsSuppressStt = true;
			}
		}

		private void OnTtsPlaybackEnded()
		{
			if (mTranscriber != null)
			{
				mTranscriber.IsSuppressStt = false;
			}
		}

		/// <summary>
		/// With isShow true, the window receives the transcript and a flag that is true when a
		/// translation language is selected. Its Closed handler resets IsOpenCaptionMode when the
		/// window is closed directly. With false, the handler is detached before Destroy runs.
		/// </summary>
		[RelayCommand]
		private void OnShowSubtitlesWindow(bool isShow)
		{
			if (isShow)
			{
				SubtitlesWindow.Show(Transcript, !SelectedTranslateLanguageInfo.IsOff());

				SubtitlesWindow? mSubtitlesWindow = SubtitlesWindow.Instance;
				if (mSubtitlesWindow != null)
				{
					mSubtitlesWindow.Closed += Instance_Closed;
				}

			}
			else
			{
				SubtitlesWindow? mSubtitlesWindow = SubtitlesWindow.Instance;
				if (mSubtitlesWindow != null)
				{
					mSubtitlesWindow.Closed -= Instance_Closed;
				}

				SubtitlesWindow.Destroy();
			}
		}

		private void Instance_Closed(object sender, WindowEventArgs args)
		{
			IsOpenCaptionMode = false;
		}

		/// <summary>
		/// Treats FeaturesRequiringPoints as a bit mask and sets or clears only the bits of
		/// featureType. For example, mask 5 with featureType 4 disabled gives 1, and mask 5 with
		/// featureType 2 enabled gives 7. The keep-alive loop sends this mask to
		/// DecreaseTranscribePointUsage.
		/// </summary>
		public void UpdateFeaturePoints(PointConsumingTypeEnum featureType, bool enable)
		{
			if (enable)
			{
				Transcript.FeaturesRequiringPoints |= (int)featureType;
			}
			else
			{
				Transcript.FeaturesRequiringPoints &= ~(int)featureType;
			}
		}

		public void PauseResumeTranscriber()
		{
			if (IsTranscribePaused)
			{
				OnResumeTranscriber();
			}
			else
			{
				OnPauseTranscriber();
			}
		}

		public void StopTranscriber()
		{
			OnStopTranscriber();
		}

		/// <summary>
		/// A non-null _autoSaveCts marks the loop as running, so a second call does nothing until
		/// StopAutoSaveAsync clears it.
		/// </summary>
		private void StartAutoSave()
		{
			if (_autoSaveCts != null)
			{
				return;
			}

			_autoSaveCts = new CancellationTokenSource();
			_autoSaveTask = Task.Run(() => AutoSaveLoopAsync(_autoSaveCts.Token));
		}

		/// <summary>
		/// Both fields are taken and cleared before awaiting, so a new StartAutoSave can begin
		/// while the old loop winds down. The old token source is disposed only after the loop has
		/// ended or the 8-second wait has timed out.
		/// </summary>
		private async Task StopAutoSaveAsync()
		{

			var cts = _autoSaveCts;
			if (cts == null)
			{
				return;
			}

			_autoSaveCts = null;
			var task = _autoSaveTask;
			_autoSaveTask = null;

			await cts.CancelAsync();

			if (task != null)
			{
				try
				{
					// Cancellation makes PeriodicTimer.WaitForNextTickAsync throw
					// OperationCanceledException, so that exception is the normal way for this
					// wait to end.
					await task.WaitAsync(TimeSpan.FromSeconds(8));
				}
				catch (OperationCanceledException)
				{
					// 正常取消，忽略
				}
				catch (TimeoutException)
				{
					Logger.Warn("StopAutoSaveAsync timeout: autosave loop did not stop within 8 seconds.");
				}
				catch (Exception e)
				{
					Logger.Error(e, "StopAutoSaveAsync failed while awaiting autosave task.");
				}
			}

			cts.Dispose();
		}

		/// <summary>
		/// Owns cts and disposes it on every exit path, including the early return. The first call
		/// comes 20 seconds after pausing and then every minute after that, for example at 20s, 80s
		/// and 140s. The loop ends when the point limit is reached or the token is cancelled.
		/// </summary>
		private async Task StartPauseKeepAliveAsync(CancellationTokenSource cts)
		{
			if (cts.IsCancellationRequested)
			{
				cts.Dispose();
				return;
			}

			try
			{
				var ct = cts.Token;
				var delay = TimeSpan.FromSeconds(20);
				while (true)
				{
					await Task.Delay(delay, ct);
					delay = TimeSpan.FromMinutes(1);
					// The point limit is checked before each call, so no keep-alive is sent once
					// the limit has been hit.
					if (MyPelbenorPlanEngine.IsPointLimit())
					{
						break;
					}

					var result = await MyPelbenorPlanEngine.DecreaseTranscribePointUsage(Transcript.FeaturesRequiringPoints, 0, 0, null, null, null, null, false, true);
					if (result.err)
					{
						Logger.Warn($"[PauseKeepAlive] keep-alive 失敗 => ErrorNo: {result.errno}, " +
						            $"HttpErrorState: {result.httpErrorState}");
					}
				}
			}
			catch (OperationCanceledException)
			{
			}
			catch (Exception e)
			{
				// fire-and-forget：例外不能外拋炸 app，吞掉並記錄
				Logger.Error(e, "[PauseKeepAlive] 未預期的例外");
			}
			finally
			{
				// The field is cleared only if it still holds this source, so a newer keep-alive
				// started by a later pause is not cleared by an older loop finishing.
				if (ReferenceEquals(_pauseKeepAliveCts, cts))
				{
					_pauseKeepAliveCts = null;
				}

				cts.Dispose();
			}
		}

		/// <summary>
		/// Detaches the field first, then cancels. Disposal is left to the loop's finally block,
		/// which may already have run, hence the ObjectDisposedException catch.
		/// </summary>
		private void StopPauseKeepAlive()
		{
			var cts = _pauseKeepAliveCts;
			_pauseKeepAliveCts = null;

			try
			{
				cts?.Cancel();
			}
			catch (ObjectDisposedException)
			{
			}
		}

		private async Task AutoSaveLoopAsync(CancellationToken ct)
		{
			// The first save happens one full period after start, not immediately. Each save is
			// awaited before the next tick is waited on.
			using var timer = new PeriodicTimer(TimeSpan.FromSeconds(10));

			while (await timer.WaitForNextTickAsync(ct))
			{
				await SaveTranscriptNowAsync();
			}
		}

		private async Task SaveTranscriptNowAsync()
		{
			// _isAutoSaving goes 0 to 1 atomically. A call that arrives while a save is in
			// progress returns at once instead of queueing.
			if (Interlocked.CompareExchange(ref _isAutoSaving, 1, 0) != 0)
			{
				// 上一輪還在存，這輪跳過
				return;
			}

			try
			{
				await MyLibraryService.UpdateTranscriptAsync(Transcript);
				await MyLibraryService.UpdateTranscriptDetailDataAsync(Transcript);
			}
			catch (Exception ex)
			{
				Logger.Error(ex, "定時儲存逐字稿失敗");
			}
			finally
			{
				// The flag is reset in finally, so one failed save does not block all later saves.
				Interlocked.Exchange(ref _isAutoSaving, 0);
			}
		}

		[RelayCommand]
		private void OpenChannelLevelMonitor()
		{
			App.OpenChannelLevelMonitor();
		}

		private void StartTranscriber()
		{
			// A transcript without a config gets a default TranscriberConfig.
			var config = Transcript.TranscriberConfig ?? new TranscriberConfig();

			// All local engines currently route through LocalAsr -> use
			// the concrete prewarm path.
			if (config.SpeechServiceConfig.Engine != global::Pelbenor.ai.Core.Models.SttEngineType.Azure
				&& App.GetService<global::Pelbenor.ai.Core.Services.ExperimentalFeatureService>().IsEnabled)
			{
				// The prewarm task is not awaited, so StartTranscriber returns before the engine
				// loads. The actual start happens later, inside that task.
				PrewarmLocalEngineThenStartAsync(config);
				return;
			}

			StartTranscriberCore(config);
		}

		private async Task PrewarmLocalEngineThenStartAsync(global::Pelbenor.ai.Core.Models.TranscriberConfig config)
		{
			// The abort flag is reset at the start of each load, so only a stop issued during this
			// load can cancel it. IsLoadingLocalEngine lets OnStopTranscriber detect the pending
			// load.
			_abortPendingEngineLoad = false;
			IsLoadingLocalEngine = true;

			try
			{
				var provider = App.GetService<global::Pelbenor.ai.Core.Services.LocalAsr.LocalAsrEngineProvider>();
				var speechConfig = config.SpeechServiceConfig;
				// The first recognition language is used as the locale, and "en-US" is used when
				// the array is empty.
				var locale = speechConfig.SpeechRecognitionLanguages.Length > 0
					? speechConfig.SpeechRecognitionLanguages[0]
					: "en-US";

				await Task.Run(() =>
					provider.GetOrCreateEngineAsync(speechConfig.Engine, locale, global::System.Threading.CancellationToken.None));
			}
			catch (Exception ex)
			{
				// Log-and-proceed (not log-and-abort): this is only a
				// best-effort prewarm that hides the first-start gap.
				App.LogException(ex, nameof(PrewarmLocalEngineThenStartAsync));
			}
			finally
			{
				IsLoadingLocalEngine = false;
			}

			// Set by OnStopTranscriber while loading. The transcriber is then never created, even
			// though the engine may now be cached by the provider.
			if (_abortPendingEngineLoad)
			{
				return;
			}

			LogManager.GetCurrentClassLogger().Info("[本機轉錄診斷] 引擎預熱完成，交棒 StartTranscriberCore");
			StartTranscriberCore(config);
		}

		/// <summary>
		/// The sequence number and SNR state are reset per session. The device watch and autosave
		/// are set up before StartAsync runs on the thread pool, so they are active from the first
		/// captured audio.
		/// </summary>
		private void StartTranscriberCore(global::Pelbenor.ai.Core.Models.TranscriberConfig config)
		{
			// Reset 新一次轉錄的 seq / SNR 狀態
			_sttSeqNo = 0;
			mSnrIndicator.Reset();
			mSnrClock.Restart();

			mTranscriber = new Transcriber(this, config);
			mTranscriber.ChannelLevelsUpdated += global::Pelbenor.ai.UI.FeaturePages.ChannelLevelMonitorService.Publish;

			StartDeviceUnplugWatch(config);
			StartAutoSave();
			_ = Task.Run(async () => { await mTranscriber.StartAsync(); });
		}

		/// <summary>
		/// Clears any earlier watch first. A name is watched only when it resolves to a device that
		/// currently exists; a localized "default device" name is mapped to the current default
		/// device. If neither the microphone nor the speaker resolves, no event is subscribed.
		/// </summary>
		private void StartDeviceUnplugWatch(global::Pelbenor.ai.Core.Models.TranscriberConfig config)
		{
			StopDeviceUnplugWatch();

			// 轉錄用麥克風（使用者指定優先）
			var micName = config.SpeechAudioCapturerConfig?.InputMicrophone;
			if (global::Pelbenor.ai.UI.Helpers.AudioDeviceNameLocalizer.IsLocalizedDefaultDeviceName(this.MyLanguageHelper, micName))
			{
				micName = Pelbenor.ai.Core.Audio.AudioDeviceMonitor.Instance.DefaultMicrophone?.Name;
			}
			if (!string.IsNullOrEmpty(micName)
				&& Pelbenor.ai.Core.Audio.AudioDeviceMonitor.Instance.Microphones.Any(m => m.Name == micName))
			{
				_watchedMicName = micName;
			}

			// 轉錄用喇叭（SA / DS 必有；null = 輸入麥克風模式不 watch）
			var speakerName = config.SpeechAudioCapturerConfig?.InputSpeaker;
			if (global::Pelbenor.ai.UI.Helpers.AudioDeviceNameLocalizer.IsLocalizedDefaultDeviceName(this.MyLanguageHelper, speakerName))
			{
				speakerName = Pelbenor.ai.Core.Audio.AudioDeviceMonitor.Instance.DefaultSpeaker?.Name;
			}
			if (!string.IsNullOrEmpty(speakerName)
				&& Pelbenor.ai.Core.Audio.AudioDeviceMonitor.Instance.Speakers.Any(s => s.Name == speakerName))
			{
				_watchedSpeakerName = speakerName;
			}

			// 兩個都沒有可 watch 的目標 → 不訂閱
			if (_watchedMicName is null && _watchedSpeakerName is null)
			{
				return;
			}

			// The mic separation setting is captured here, and CheckWatchedDevicesPresence later
			// reads it to decide whether a fallback microphone may be chosen.
			_watchedMicSeparation = config.EnableMicSeparation;
			Pelbenor.ai.Core.Audio.AudioDeviceMonitor.Instance.DeviceListChanged += OnAudioDeviceListChangedDuringWatch;
			_deviceUnplugWatchSubscribed = true;
		}

		private void StopDeviceUnplugWatch()
		{
			if (_deviceUnplugWatchSubscribed)
			{
				Pelbenor.ai.Core.Audio.AudioDeviceMonitor.Instance.DeviceListChanged -= OnAudioDeviceListChangedDuringWatch;
				_deviceUnplugWatchSubscribed = false;
			}
			_watchedMicName = null;
			_watchedSpeakerName = null;
		}

		private void OnAudioDeviceListChangedDuringWatch(object? sender, Pelbenor.ai.Core.Audio.AudioDeviceChangedEventArgs e)
		{
			// 把實際判斷丟回 UI thread
			MyDispatcherQueue.TryEnqueue(CheckWatchedDevicesPresence);
		}

		// 兩種裝置任一消失都需要切換：
		//   mic 消失（轉錄中）→ fallback 到其他可用 mic（若有）或純 SA 模式；
		//   speaker 消失（轉錄中）→ fallback 到其他喇叭；兩端都沒有可用裝置 → 停止
		private void CheckWatchedDevicesPresence()
		{
			// Ignores changes when nothing is watched, when transcription has ended, or while a
			// stop is in progress, so events that arrive during shutdown do nothing.
			if (_watchedMicName is null && _watchedSpeakerName is null)
			{
				return;
			}
			if (!Transcript.IsTranscribing || StoppingTranscriber)
			{
				return;
			}

			// Presence is checked by exact name match against the monitor's current lists.
			var micMissing = _watchedMicName is not null
				&& !Pelbenor.ai.Core.Audio.AudioDeviceMonitor.Instance.Microphones.Any(m => m.Name == _watchedMicName);
			var speakerMissing = _watchedSpeakerName is not null
				&& !Pelbenor.ai.Core.Audio.AudioDeviceMonitor.Instance.Speakers.Any(s => s.Name == _watchedSpeakerName);

			if (!micMissing && !speakerMissing)
			{
				return;
			}

			var config = Transcript.TranscriberConfig;
			if (config is null)
			{
				StopTranscriberDueToUnplug(micUnplugged: micMissing);
				return;
			}

			// 以當前 config 的值為預設（沿用未拔除的裝置）
			Pelbenor.ai.Core.Audio.IAudioDevice? newMicDevice = null;
			Pelbenor.ai.Core.Audio.IAudioDevice? newSpeakerDevice = null;
			var newMic = config.SpeechAudioCapturerConfig.InputMicrophone;
			// For example, if watched "Mic A" is removed and default "Mic B" remains, newMic
			// becomes "Mic B". With mic separation on, newMic becomes "", and the speaker keeps
			// its configured value unless it is also missing.
			if (micMissing)
			{
				// EnableMicSeparation 模式下拔掉麥克風不找替代麥克風
				newMicDevice = _watchedMicSeparation ? null : PickFallbackMicrophone(_watchedMicName);
				newMic = newMicDevice?.Name ?? "";
			}

			var newSpeaker = config.SpeechAudioCapturerConfig.InputSpeaker;
			if (speakerMissing)
			{
				newSpeakerDevice = PickFallbackSpeaker(_watchedSpeakerName);
				newSpeaker = newSpeakerDevice?.Name ?? "";
			}

			// 兩端都沒有可用裝置 → 直接停
			if (string.IsNullOrEmpty(newMic) && string.IsNullOrEmpty(newSpeaker))
			{
				StopTranscriberDueToUnplug(micUnplugged: micMissing);
				return;
			}

			// The watched names follow the replacements, so the next device change checks the new
			// devices. A side with no fallback becomes null and is no longer checked.
			if (micMissing)
			{
				_watchedMicName = newMicDevice?.Name;
			}
			if (speakerMissing)
			{
				_watchedSpeakerName = newSpeakerDevice?.Name;
			}

			// 用新 config 重啟 transcriber
			SwitchCaptureDevicesOnUnplug(newMic, newSpeaker, micMissing, speakerMissing);
		}

		/// <summary>
		/// Stops first, then sends an alert. The alert's strings are built lazily by a delegate,
		/// and the body differs depending on whether the microphone or another audio device was
		/// lost.
		/// </summary>
		private void StopTranscriberDueToUnplug(bool micUnplugged)
		{
			StopTranscriber();

			Func<(string title, string body)> message = micUnplugged
				? () => (MyLanguageHelper.Transcription_stopped_, MyLanguageHelper.Microphone_disconnected__Reconnect_to_start_again_)
				: () => (MyLanguageHelper.Transcription_stopped_, MyLanguageHelper.Audio_device_disconnected__Reconnect_to_start_again_);

			WeakReferenceMessenger.Default.Send(
				new global::Pelbenor.ai.Core.Messages.AlertErrorMessage(message));
		}

		// 找一個可作為 fallback 的麥克風：優先預設裝置，否則第一個清單項目；移除的那個不算
		private Pelbenor.ai.Core.Audio.IAudioDevice? PickFallbackMicrophone(string? removedMicName)
		{
			var candidates = Pelbenor.ai.Core.Audio.AudioDeviceMonitor.Instance.Microphones
				.Where(m => m.Name != removedMicName)
				.ToList();
			if (candidates.Count == 0)
			{
				return null;
			}

			// For example, with [A, B, C] and A removed, a default of C returns C, while a default
			// of A, or no default, returns B.
			var defaultMic = Pelbenor.ai.Core.Audio.AudioDeviceMonitor.Instance.DefaultMicrophone;
			if (defaultMic is not null && defaultMic.Name != removedMicName)
			{
				var match = candidates.FirstOrDefault(m => m.Name == defaultMic.Name);
				if (match is not null)
				{
					return match;
				}
			}

			return candidates[0];
		}

		// 找一個可作為 fallback 的喇叭：優先預設喇叭，否則第一個清單項目；移除的那個不算
		private Pelbenor.ai.Core.Audio.IAudioDevice? PickFallbackSpeaker(string? removedSpeakerName)
		{
			var candidates = Pelbenor.ai.Core.Audio.AudioDeviceMonitor.Instance.Speakers
				.Where(s => s.Name != removedSpeakerName)
				.ToList();
			if (candidates.Count == 0)
			{
				return null;
			}

			// Same selection rule as PickFallbackMicrophone, applied to the speaker list.
			var defaultSpeaker = Pelbenor.ai.Core.Audio.AudioDeviceMonitor.Instance.DefaultSpeaker;
			if (defaultSpeaker is not null && defaultSpeaker.Name != removedSpeakerName)
			{
				var match = candidates.FirstOrDefault(s => s.Name == defaultSpeaker.Name);
				if (match is not null)
				{
					return match;
				}
			}

			return candidates[0];
		}

		// 拔除麥克風或喇叭後，用新裝置名稱 config 重啟 transcriber，並通知使用者
		// - micMissing=true 且 newMic 空白：純 SA 模式（mic 被拔且無 fallback）
		// - speakerMissing=true 且 newSpeaker 空白：純麥克風模式（喇叭被拔且無 fallback）
		// - 兩端都空白：呼叫者應該提前調用 StopTranscriberDueToUnplug，不該進到這裡
		private void SwitchCaptureDevicesOnUnplug(string? newMic, string? newSpeaker, bool micMissing, bool speakerMissing)
		{
			// Any missing config or transcriber stops transcription instead of switching. A
			// failure while cloning the config does the same.
			var config = Transcript.TranscriberConfig;
			if (config is null)
			{
				StopTranscriberDueToUnplug(micUnplugged: micMissing);
				return;
			}

			var transcriber = mTranscriber;
			if (transcriber is null)
			{
				StopTranscriberDueToUnplug(micUnplugged: micMissing);
				return;
			}

			TranscriberConfig newConfig;
			try
			{
				// 深拷貝後再覆蓋路徑、限制與裝置名稱
				newConfig = global::Pelbenor.ai.Core.Helpers.Json.DeepClone(config);
				newConfig.SpeechAudioCapturerConfig.OutputFolderPath = config.SpeechAudioCapturerConfig.OutputFolderPath;
				newConfig.SpeechAudioCapturerConfig.OutputFileName = config.SpeechAudioCapturerConfig.OutputFileName;
				newConfig.SpeechServiceConfig.AudioFilenamePath = config.SpeechServiceConfig.AudioFilenamePath;
				newConfig.SpeechServiceConfig.AudioFileSeconds = config.SpeechServiceConfig.AudioFileSeconds;
				newConfig.SpeechServiceConfig.LogFilePath = config.SpeechServiceConfig.LogFilePath;
				newConfig.SpeechServiceConfig.GlossaryArray = config.SpeechServiceConfig.GlossaryArray;
				newConfig.IsRecordRestricted = config.IsRecordRestricted;
				newConfig.MaxRecordSeconds = config.MaxRecordSeconds;
				newConfig.SpeechAudioCapturerConfig.InputMicrophone = newMic;
				newConfig.SpeechAudioCapturerConfig.InputSpeaker = newSpeaker;
			}
			catch (Exception ex)
			{
				App.LogException(ex, nameof(SwitchCaptureDevicesOnUnplug));
				StopTranscriberDueToUnplug(micUnplugged: micMissing);
				return;
			}

			// 把 Transcript 的 config 也對齊新裝置
			Transcript.TranscriberConfig = newConfig;

			if (micMissing)
			{
				// An empty newMic means capture continues from system audio only, and any other
				// value means another microphone was chosen.
				var (toastTitle, toastBody) = string.IsNullOrEmpty(newMic)
					? (MyLanguageHelper.Microphone_disconnected_, MyLanguageHelper.Continuing_transcription_with_system_audio_only_)
					: (MyLanguageHelper.Microphone_switched_, MyLanguageHelper.Switched_to_another_available_microphone_);
				WeakReferenceMessenger.Default.Send(new global::Pelbenor.ai.Core.Messages.GlobalToastMessage((toastTitle, toastBody)));
			}
			if (speakerMissing)
			{
				// An empty newSpeaker means capture continues from the microphone only.
				var (toastTitle, toastBody) = string.IsNullOrEmpty(newSpeaker)
					? (MyLanguageHelper.Audio_device_disconnected_, MyLanguageHelper.Continuing_transcription_with_microphone_only_)
					: (MyLanguageHelper.Audio_device_switched_, MyLanguageHelper.Switched_to_another_available_audio_device_);
				WeakReferenceMessenger.Default.Send(new global::Pelbenor.ai.Core.Messages.GlobalToastMessage((toastTitle, toastBody)));
			}

			_ = Task.Run(async () =>
			{
				try
				{
					// Runs on the thread pool against the transcriber captured above, not on
					// whatever mTranscriber holds by then.
					await transcriber.ModifyAsync(newConfig);
				}
				catch (Exception ex)
				{
					App.LogException(ex, nameof(SwitchCaptureDevicesOnUnplug));
					StopTranscriberDueToUnplug(micUnplugged: micMissing);
				}
			});
		}

		[RelayCommand]
		private void OnPauseTranscriber()
		{
			// Does nothing unless transcribing with a live transcriber. The paused flag and SNR
			// pause take effect at once, before PauseAsync completes.
			if (Transcript.IsTranscribing)
			{
				var transcriber = mTranscriber;
				if (transcriber != null)
				{
					IsTranscribePaused = true;
					mSnrIndicator.Pause();
				// Cancels any previous keep-alive, then stores the new source in the field, so
				// resume or stop can cancel it through StopPauseKeepAlive.
				StopPauseKeepAlive();
				var keepAliveCts = _pauseKeepAliveCts = new CancellationTokenSource();

				_ = Task.Run(async () =>
				{
					bool keepAliveStarted = false;
					try
					{
						await transcriber.PauseAsync();
						OnStartOrStopRTI(false);

						// The keep-alive is started only below the point limit. Once started, it
						// owns keepAliveCts and disposes it itself.
						if (!MyPelbenorPlanEngine.IsPointLimit())
						{
							_ = StartPauseKeepAliveAsync(keepAliveCts);
							keepAliveStarted = true;
						}
					}
					catch (Exception ex)
					{
						Logger.Error(ex, "[OnPauseTranscriber] PauseAsync 失敗");
					}
					finally
					{
						// keep-alive 起來的話由它自己負責 dispose；起不來的話這裡 pair
						if (!keepAliveStarted)
						{
							if (ReferenceEquals(_pauseKeepAliveCts, keepAliveCts))
							{
								_pauseKeepAliveCts = null;
							}
							keepAliveCts.Dispose();
						}
					}
				});
				}
			}
		}

		[RelayCommand]
		private void OnResumeTranscriber()
		{
			if (Transcript.IsTranscribing)
			{
				var transcriber = mTranscriber;
				if (transcriber != null)
				{
					// Cancels the pause keep-alive before resuming so no further keep-alive calls
					// run after the resume.
					StopPauseKeepAlive();

					// Both activity timestamps are set to the same resume time.
					var now = DateTime.Now;
					LastCheckActivityTime = now;
					LastVolumeEnoughTime = now;
					IsTranscribePaused = false;

					_ = Task.Run(async () =>
					{
						// Playback handlers are reattached and the player resumed before the
						// transcriber itself resumes.
						OnStartOrStopRTI(true);

						await transcriber.ResumeAsync(null);
					});
				}
			}
		}

		[RelayCommand]
		private void OnStopTranscriber()
		{
			// A stop during the engine prewarm sets the abort flag, and
			// PrewarmLocalEngineThenStartAsync then returns without creating a transcriber.
			if (IsLoadingLocalEngine)
			{
				_abortPendingEngineLoad = true;
				IsLoadingLocalEngine = false;
			}

			StopPauseKeepAlive();
			StopDeviceUnplugWatch();
			// Set before teardown so device-change checks ignore events during shutdown. Here it
			// is cleared only when there is no transcriber to stop.
			StoppingTranscriber = true;
			CanShowChannelLevelMonitor = false;
			IsOpenCaptionMode = false;
			// IsOpenCaptionMode was just set to false, so this always closes the subtitles window.
			OnShowSubtitlesWindow(IsOpenCaptionMode);
			MyDelegate?.OnDisconnectCloudTranslation();

			_ = Task.Run(async () =>
			{
				// Stopping autosave runs in the background, so this method does not wait for the
				// up-to-8-second shutdown.
				await StopAutoSaveAsync();
			});

			// The var pattern always matches, so the null check decides the branch. The local copy
			// keeps the lambda stopping this instance even if mTranscriber changes later.
			if (mTranscriber is var transcriber && transcriber != null)
			{
				IsTranscribePaused = false;

			_ = Task.Run(async () =>
			{
				await transcriber.StopAsync();
			});

			}
			else
			{
				StoppingTranscriber = false;
			}
		}
	}
}
