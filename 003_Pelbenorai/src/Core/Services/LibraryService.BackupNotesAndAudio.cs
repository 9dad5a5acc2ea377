/*
 * Handles file-side chores for the library service: a once-per-UTC-day copy of the library JSON
 * with pruning of old copies, inference of spoken, translation and speaker-identification settings
 * from transcript sentences, PNG Visual Note files keyed by transcript, mode suffix and locale,
 * and audio export. Visual Note and audio operations log failures through App.LogException instead
 * of throwing. The one exception is BackupLibraryIfNeededAsync, which has no handler of its own.
 * Save, load, exists and delete all build the same path from GetVisualNoteSuffix, so a note saved
 * under one mode and locale is found only with that same pair.
 */
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Text.Json;
using System.Threading;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.Core.VisualSummary;
using Pelbenor.ai.Languages;
using Windows.Storage;

namespace Pelbenor.ai.Core.Services
{
	/// <summary>
	/// ライブラリの読み込み、保存、更新を担当するサービスクラス
	/// </summary>
	internal partial class LibraryService
	{
		/// <summary>
		/// ライブラリファイルの日次バックアップを作成
		/// 当日分のバックアップが存在しない場合のみ作成し、30日より古いバックアップを自動削除する
		/// </summary>
		private Task BackupLibraryIfNeededAsync()
		{
			// Without a library file nothing is copied and old backups are not pruned either.
			if (!File.Exists(PathHelper.MyLibraryPath)) return Task.CompletedTask;

			string backupFolder = Path.Combine(PathHelper.UserOutputFolder, "backup");
			if (!Directory.Exists(backupFolder))
			{
				Directory.CreateDirectory(backupFolder);
			}

			// 当日分のバックアップが存在するか確認
			string todayPrefix = $"library_{DateTime.UtcNow:yyyyMMdd}";
			// Only the date part of the name is matched, so any backup already made this UTC day
			// blocks another one, and pruning runs only on the day's first backup.
			string[] existingToday = Directory.GetFiles(backupFolder, todayPrefix + "*.json.bak");
			if (existingToday.Length == 0)
			{
				string backupPath = Path.Combine(backupFolder, $"library_{DateTime.UtcNow:yyyyMMdd_HHmmss}Z.json.bak");
				// File.Copy does not overwrite, and this method catches nothing, so copy or delete
				// errors reach the caller.
				File.Copy(PathHelper.MyLibraryPath, backupPath);

				// 30日より古いバックアップを削除
				DateTime cutoff = DateTime.UtcNow.AddDays(-30);
				// The library_ prefix keeps pruning away from any other file in the folder.
				string[] allBackups = Directory.GetFiles(backupFolder, "library_*.json.bak");
				foreach (string filePath in allBackups)
				{
					// Age comes from the file's creation time, not from the timestamp in its name.
					if (File.GetCreationTimeUtc(filePath) < cutoff)
					{
						File.Delete(filePath);
					}
				}
			}
			return Task.CompletedTask;
		}

		/// <summary>
		/// Counts each non-empty TextLocale and keeps the two highest, e.g. ja=5, en=3, fr=1 gives
		/// ("ja", "en"). An empty collection gives ("", "").
		/// </summary>
		private static (string primary, string secondary) InferSpokenLocales(ObservableCollection<Sentence> sentences)
		{
			Dictionary<string, int> frequency = [];
			foreach (var s in sentences)
			{
				if (!string.IsNullOrEmpty(s.TextLocale))
				{
					frequency[s.TextLocale] = frequency.GetValueOrDefault(s.TextLocale) + 1;
				}
			}
			string primary = "", secondary = "";
			int primaryCount = 0, secondaryCount = 0;
			foreach (var (locale, count) in frequency)
			{
				// The comparison is strict, so on a tie the locale enumerated first keeps its
				// place. A new leader pushes the old primary down to secondary.
				if (count > primaryCount)
				{
					secondary = primary;
					secondaryCount = primaryCount;
					primary = locale;
					primaryCount = count;
				}
				else if (count > secondaryCount)
				{
					secondary = locale;
					secondaryCount = count;
				}
			}
			return (primary, secondary);
		}

		// 翻訳先の言語コードを推定する
		// 二言語の相互翻訳であれば二言語用のコードを、それ以外は翻訳言語の先頭を返す
		private static string InferTranslateLocale(TranscriptDetailData? detailData)
		{
			// A missing detail object yields an empty locale code.
			if (detailData is null) return "";

			if (IsBilingualTranslation(detailData.Sentences)) return LanguageInfo.LocaleForBiT;

			// Returns "" when TranslatedLanguages is null or empty.
			return detailData.TranslatedLanguages?.FirstOrDefault() ?? "";
		}

		private static bool IsBilingualTranslation(ObservableCollection<Sentence> sentences)
		{
			// 原文の言語がちょうど2種類であることを確認する
			string primary = "";
			string secondary = "";
			foreach (var s in sentences)
			{
				// Example: locales ja, en, ja give primary ja and secondary en. A third distinct
				// locale returns false at once.
				if (string.IsNullOrEmpty(s.TextLocale)) continue;
				if (primary == "") primary = s.TextLocale;
				else if (s.TextLocale != primary && secondary == "") secondary = s.TextLocale;
				else if (s.TextLocale != primary && s.TextLocale != secondary) return false;
			}
			// Text in a single language can never be a mutual translation.
			if (secondary == "") return false;

			// 1件以上の訳あり・逆言語1件・二言語のみで合致すれば true
			bool hasTranslated = false;
			foreach (var s in sentences)
			{
				// Untranslated sentences are allowed, but at least one sentence must carry a
				// translation.
				if (s.Translations?.Count is null or 0) continue;
				hasTranslated = true;
				// A sentence with an empty TextLocale differs from primary, so its opposite is
				// taken to be primary.
				string oppositeLocale = s.TextLocale == primary ? secondary : primary;
				// A ja sentence translated only to en passes. Translations {en, fr} or {ja} fail.
				if (s.Translations.Count != 1 || !s.Translations.ContainsKey(oppositeLocale)) return false;
			}
			return hasTranslated;
		}

		/// 話者識別が行われたかを推定する
		/// 不明以外の話者 ID を持つ文が1件以上あれば true
		private static bool InferIdentifySpeaker(ObservableCollection<Sentence> sentences)
		{
			// Null, empty and "Unknown" speaker IDs all count as unidentified.
			return sentences.Any(s => !string.IsNullOrEmpty(s.SpeakerId) && s.SpeakerId != "Unknown");
		}

		/// <summary>
		/// Probes uuid plus each entry of AudioExtensions in order and returns the first existing
		/// file. Returns null if the folder or all candidates are missing.
		/// </summary>
		private static string? FindAudioFile(string uuid)
		{
			string folder = PathHelper.MyAudioDataOutputFolder;
			if (!Directory.Exists(folder))
				return null;

			foreach (var ext in AudioExtensions)
			{
				string path = Path.Combine(folder, uuid + ext);
				if (File.Exists(path))
					return path;
			}
			return null;
		}

		// Visual Summary 画像ファイルのサフィックスを返す
		// VisualMode ごとに _key_card / _info_graphic / _mind_map / _flowchart / _timeline /
		// _decision_tree / _comic / _storyboard を割り当てる
		private static string GetVisualNoteSuffix(VisualMode mode) =>
			mode switch
			{
				VisualMode.KeyCard      => "_key_card",
				VisualMode.InfoGraph  => "_info_graphic",
				VisualMode.MindMap      => "_mind_map",
				VisualMode.Flowchart    => "_flowchart",
				VisualMode.Timeline     => "_timeline",
				VisualMode.DecisionTree => "_decision_tree",
				VisualMode.Comic        => "_comic",
				VisualMode.Storyboard   => "_storyboard",
				_                       => "_visual",
			};

		/// <summary>
		/// Visual Summary 画像ファイルを PNG 形式で保存する。
		/// </summary>
		public async Task SaveVisualNoteAsync(Transcript transcript, VisualMode mode, byte[] imageBytes, string locale)
		{
			try
			{
				// Writing replaces an earlier note with the same transcript, mode and locale.
				Directory.CreateDirectory(PathHelper.MyVisualNotesFolder);
				string path = PathHelper.GetVisualNoteFilePath(transcript, GetVisualNoteSuffix(mode), locale);
				await File.WriteAllBytesAsync(path, imageBytes);
			}
			catch (Exception ex)
			{
				// The failure is swallowed, so callers cannot tell that the save did not happen.
				App.LogException(ex, nameof(SaveVisualNoteAsync));
			}
		}

		/// <summary>
		/// 指定した転写・モードの Visual Note を読み込む。見つからない場合は null を返す。
		/// </summary>
		public async Task<byte[]?> LoadVisualNoteAsync(Transcript transcript, VisualMode mode, string locale)
		{
			try
			{
				string path = PathHelper.GetVisualNoteFilePath(transcript, GetVisualNoteSuffix(mode), locale);
				// Null covers both a missing file and a read error caught below.
				if (!File.Exists(path)) return null;
				return await File.ReadAllBytesAsync(path);
			}
			catch (Exception ex)
			{
				App.LogException(ex, nameof(LoadVisualNoteAsync));
				return null;
			}
		}

		/// <summary>
		/// 指定した転写に1つ以上の Visual Note が存在するかチェック
		/// </summary>
		public bool AnyVisualNoteExists(Transcript transcript)
		{
			// Without this guard the pattern would become "*.png" and match every note.
			if (string.IsNullOrEmpty(transcript.Uuid)) return false;
			if (!Directory.Exists(PathHelper.MyVisualNotesFolder)) return false;
			// Matches by UUID prefix alone, so any mode and any locale counts.
			return Directory.EnumerateFiles(PathHelper.MyVisualNotesFolder, $"{transcript.Uuid}*.png").Any();
		}

		/// <summary>
		/// 指定した転写・モードの Visual Note が存在するかチェック
		/// </summary>
		public bool VisualNoteExists(Transcript transcript, VisualMode mode, string locale)
		{
			return File.Exists(PathHelper.GetVisualNoteFilePath(transcript, GetVisualNoteSuffix(mode), locale));
		}

		/// <summary>
		/// 指定した転写・モードの Visual Note を削除する。
		/// </summary>
		public void DeleteVisualNote(Transcript transcript, VisualMode mode, string locale)
		{
			try
			{
				string path = PathHelper.GetVisualNoteFilePath(transcript, GetVisualNoteSuffix(mode), locale);
				// A file that is already absent is not an error.
				if (File.Exists(path)) File.Delete(path);
			}
			catch (Exception ex)
			{
				App.LogException(ex, nameof(DeleteVisualNote));
			}
		}

		/// <summary>
		/// 指定した転写に関連する Visual Note を全て削除する。
		/// ファイル名: {transcript.Uuid}*.png を検索して全て削除
		/// </summary>
		public void DeleteVisualNotes(Transcript transcript)
		{
			// An empty UUID would turn the pattern into "*.png" and delete all notes.
			if (string.IsNullOrEmpty(transcript.Uuid)) return;
			try
			{
				// A missing folder makes GetFiles throw, and that is caught and logged below.
				foreach (string file in Directory.GetFiles(PathHelper.MyVisualNotesFolder, $"{transcript.Uuid}*.png"))
					File.Delete(file);
			}
			catch (Exception ex)
			{
				App.LogException(ex, nameof(DeleteVisualNotes));
			}
		}

		/// <summary>
		/// A count of 1 lets one holder in at a time. Being static, it is shared across every
		/// instance.
		/// </summary>
		private static readonly SemaphoreSlim _autoExportLock = new SemaphoreSlim(1, 1);

		/// <summary>
		/// The order decides which file FindAudioFile returns when several extensions exist for one
		/// UUID.
		/// </summary>
		private static readonly string[] AudioExtensions = { ".m4a", ".mp3", ".wma", ".wav" };

		/// <summary>
		/// 録音音声を自動エクスポートフォルダへコピーする。
		/// コピーに失敗した場合は作成したファイルを削除する
		/// </summary>
		internal async Task AutoExportAudioAsync(Transcript transcript)
		{
			var settings = App.GetService<AutoExportFileSettings>();
			// Runs only when auto export is on and audio export is selected.
			if (!settings.IsEnabled || !settings.HasAudioM4a) return;
			if (transcript.Audio is null) return;

			string sourcePath = PathHelper.GetAudioFilePath(transcript.Audio);
			try
			{
				var sourceFile = await StorageFile.GetFileFromPathAsync(sourcePath);
				var folder = await StorageFolder.GetFolderFromPathAsync(settings.FolderPath);

				// The name comes from the creation time with an empty second argument, and the
				// extension is always .m4a.
				var autoExportFile = await ReserveAutoExportFileAsync(
					folder, GetVoiceFileName(transcript.CreatedAt, ""), ".m4a");
				try
				{
					await sourceFile.CopyAndReplaceAsync(autoExportFile);
				}
				catch (Exception)
				{
					// コピーに失敗したファイルを削除
					await DeleteQuietlyAsync(autoExportFile);
					// The reserved file is removed first so no empty file is left behind, then the
					// outer handler logs the error.
					throw;
				}
			}
			catch (Exception ex)
			{
				App.LogException(ex, "AutoExportAudio");
			}
		}

		/// <summary>
		/// ファイルを完全に削除する。失敗した場合はログのみ記録する
		/// </summary>
		private static async Task DeleteQuietlyAsync(StorageFile file)
		{
			try
			{
				// PermanentDelete skips the recycle bin.
				await file.DeleteAsync(StorageDeleteOption.PermanentDelete);
			}
			catch (Exception ex)
			{
				App.LogException(ex, nameof(DeleteQuietlyAsync));
			}
		}

		/// <summary>
		/// 保存先をユーザーに選択させて音声ファイルをエクスポートする
		/// </summary>
		internal async Task ExportAudioAsync(Transcript transcript)
		{
			if (transcript.Audio is null) return;

			string audioFolder = PathHelper.MyAudioDataOutputFolder;
			string sourcePath = PathHelper.GetAudioFilePath(transcript.Audio);
			string sourceExt = Path.GetExtension(sourcePath);
			string sourceBaseName = Path.GetFileNameWithoutExtension(sourcePath);

			var extensions = new List<string> { ".m4a", ".mp3", ".wma", ".wav" };
			// Puts the source extension first: a .wav source gives [.wav, .m4a, .mp3, .wma]. An
			// extension not in the list is simply inserted at the front.
			extensions.Remove(sourceExt);
			extensions.Insert(0, sourceExt);

			foreach (var ext in extensions)
			{
				// Looks in MyAudioDataOutputFolder with the source's base name, whatever folder
				// the source path points to.
				string path = Path.Combine(audioFolder, sourceBaseName + ext);
				if (!File.Exists(path)) continue;

				try
				{
					StorageFile sourceFile = await StorageFile.GetFileFromPathAsync(path);

					var picker = new Windows.Storage.Pickers.FileSavePicker();
					// ピッカーをメインウィンドウに関連付ける
					IntPtr hWnd = WinRT.Interop.WindowNative.GetWindowHandle(App.MainWindow);
					// In a desktop app the picker needs an owner window handle to be shown.
					WinRT.Interop.InitializeWithWindow.Initialize(picker, hWnd);

					picker.SuggestedStartLocation = Windows.Storage.Pickers.PickerLocationId.DocumentsLibrary;
					// Only the found file's own type is offered, under an empty label.
					picker.FileTypeChoices.Add("", new List<string> { sourceFile.FileType });
					picker.SuggestedFileName = transcript.Title;

					StorageFile? destFile = await picker.PickSaveFileAsync();
					// Cancelling moves on to the next existing extension, which shows the picker
					// again.
					if (destFile is null) continue;

					// Deferring updates before the copy and completing them afterwards lets the
					// destination's provider act only once the data is written.
					CachedFileManager.DeferUpdates(destFile);
					await sourceFile.CopyAndReplaceAsync(destFile);
					await CachedFileManager.CompleteUpdatesAsync(destFile);
					return;
				}
				catch (Exception ex)
				{
					// A failure here is logged and the loop tries the next extension.
					App.LogException(ex, "ExportAudio");
				}
			}

			// Reached when no candidate file exists or every attempt was cancelled or failed.
			await Task.CompletedTask;
		}
	}
}
