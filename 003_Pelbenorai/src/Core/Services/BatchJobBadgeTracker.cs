/*
 * A process-wide singleton that holds a per-kind "last seen" timestamp for the batch-job badge.
 * The timestamps are loaded lazily for the current user from a JSON file and written back on every
 * mark. All state is read and written under _lock. EnsureLoaded reloads whenever
 * PathHelper.GetCurrentUserId changes, so each account gets its own values. SeenStateChanged is
 * raised after each mark so listeners can recount.
 */
using System;
using System.IO;
using System.Text.Json;
using Pelbenor.ai.Core.Helpers;

namespace Pelbenor.ai.Core.Services;

/// <summary>
/// 「批次處理清單的新增數量」badge 的已讀狀態。以本機時間戳記錄，
/// 持久化到 PathHelper.MyBatchJobLastSeenPath，
/// 跨程式執行保留；切換帳號時會 reset（in-memory 快取以 userId 為 key）。
/// </summary>
public sealed class BatchJobBadgeTracker
{
    public static BatchJobBadgeTracker Instance { get; } = new();

    /// <summary>批次任務種類：檔案／線上會議逐字稿轉譯 vs 視覺摘要；各有獨立已讀狀態與 badge 數。</summary>
    public enum TaskKind { FileTranscription, VisualSummary }

    /// <summary>
    /// Starts as null, so the first access loads from disk unless the current user id is null as
    /// well.
    /// </summary>
    private string? _loadedUserId;
    private readonly object _lock = new();
    /// <summary>
    /// MinValue stands for "never seen" and is also the fallback whenever loading fails.
    /// </summary>
    private DateTimeOffset _fileTranscriptionSeen = DateTimeOffset.MinValue;
    private DateTimeOffset _visualSummarySeen = DateTimeOffset.MinValue;

    private BatchJobBadgeTracker() { }

    public event EventHandler? SeenStateChanged;

    public DateTimeOffset GetLastSeen(TaskKind kind)
    {
        lock (_lock)
        {
            EnsureLoaded();
            // Any kind other than FileTranscription reads the visual summary timestamp.
            return kind == TaskKind.FileTranscription ? _fileTranscriptionSeen : _visualSummarySeen;
        }
    }

    public void MarkSeen(TaskKind kind)
    {
        lock (_lock)
        {
            EnsureLoaded();
            var now = DateTimeOffset.Now;
            if (kind == TaskKind.FileTranscription) _fileTranscriptionSeen = now;
            else _visualSummarySeen = now;
            Persist();
        }
        // Raised after the lock is released, so handlers run without holding it.
        SeenStateChanged?.Invoke(this, EventArgs.Empty);
    }

    public void MarkAllSeen()
    {
        lock (_lock)
        {
            EnsureLoaded();
            var now = DateTimeOffset.Now;
            _fileTranscriptionSeen = now;
            _visualSummarySeen = now;
            Persist();
        }
        SeenStateChanged?.Invoke(this, EventArgs.Empty);
    }

    private void EnsureLoaded()
    {
        var currentUserId = PathHelper.GetCurrentUserId();
        if (_loadedUserId == currentUserId) return;

        _loadedUserId = currentUserId;
        // Both values are reset before reading, so a missing or unreadable file gives MinValue
        // rather than the previous user's timestamps.
        _fileTranscriptionSeen = DateTimeOffset.MinValue;
        _visualSummarySeen = DateTimeOffset.MinValue;
        try
        {
            var path = PathHelper.MyBatchJobLastSeenPath;
            if (!File.Exists(path)) return;
            var json = File.ReadAllText(path);
            var data = JsonSerializer.Deserialize<LastSeenData>(json);
            if (data is not null)
            {
                // Properties that are null in the JSON fall back to MinValue.
                _fileTranscriptionSeen = data.FileTranscriptionSeen ?? DateTimeOffset.MinValue;
                _visualSummarySeen = data.VisualSummarySeen ?? DateTimeOffset.MinValue;
            }
        }
        catch (Exception ex)
        {
            App.LogException(ex);
        }
    }

    private void Persist()
    {
        try
        {
            // The folder is created before writing. A write failure is logged, and the in-memory
            // values are kept for the rest of the run.
            Directory.CreateDirectory(PathHelper.UserOutputFolder);
            var data = new LastSeenData { FileTranscriptionSeen = _fileTranscriptionSeen, VisualSummarySeen = _visualSummarySeen };
            var json = JsonSerializer.Serialize(data);
            File.WriteAllText(PathHelper.MyBatchJobLastSeenPath, json);
        }
        catch (Exception ex)
        {
            App.LogException(ex);
        }
    }

    private sealed class LastSeenData
    {
        /// <summary>
        /// Nullable, so a property missing from the JSON deserializes to null instead of failing.
        /// </summary>
        public DateTimeOffset? FileTranscriptionSeen { get; set; }
        public DateTimeOffset? VisualSummarySeen { get; set; }
    }
}
