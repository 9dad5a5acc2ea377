/*
 * Tracks in-flight visual generations so that one running request per transcript, mode and locale
 * can be found and awaited again. VisualizeTaskManager keeps records in a concurrent dictionary
 * under a composite key. Register replaces whatever sat under that key, and finished records stay
 * there until Remove is called. Each record wraps a TaskCompletionSource whose first Complete,
 * Fail or Cancel call fixes the ResultTask outcome; later calls are ignored.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelbenor.ai.Core.VisualSummary;

namespace Pelbenor.ai.Core.Services
{
    public class VisualizeTaskRecord
    {
        /// <summary>
        /// Continuations run asynchronously, so code awaiting ResultTask does not execute inline on
        /// the thread that calls Complete or a Fail method.
        /// </summary>
        private readonly TaskCompletionSource<byte[]> _tcs =
            new(TaskCreationOptions.RunContinuationsAsynchronously);

        public string TranscriptUuid { get; }
        public VisualMode Mode { get; }
        public string LanguageLocale { get; }
        public long StartTickMs { get; }
        public CancellationTokenSource Cts { get; }
        public Task<byte[]> ResultTask => _tcs.Task;
        public bool IsCompleted => _tcs.Task.IsCompleted;
        /// <summary>預期生成耗時（秒）。</summary>
        public double ExpectedDurationSeconds { get; }

        public VisualizeTaskRecord(string uuid, VisualMode mode, string locale, CancellationTokenSource cts,
            double expectedDurationSeconds)
        {
            TranscriptUuid = uuid;
            Mode = mode;
            LanguageLocale = locale;
            // TickCount64 is a monotonic millisecond count, so elapsed time is a later TickCount64
            // minus this value.
            StartTickMs = Environment.TickCount64;
            Cts = cts;
            ExpectedDurationSeconds = expectedDurationSeconds;
        }

        public void Complete(byte[] bytes) => _tcs.TrySetResult(bytes);
        public void FailWithApiError(string errorMessage) => _tcs.TrySetException(new VisualApiErrorException(errorMessage));
        public void FailWithQuotaExhausted() => _tcs.TrySetException(new VisualQuotaExhaustedException());
        public void Cancel() => _tcs.TrySetCanceled();
    }

    public class VisualApiErrorException : Exception
    {
        public VisualApiErrorException(string message) : base(message) { }
    }

    public class VisualQuotaExhaustedException : Exception { }

    public class VisualizeTaskManager
    {
        private readonly ConcurrentDictionary<string, VisualizeTaskRecord> _tasks = new();

        /// <summary>
        /// Finished records stay in the dictionary until Remove, so only records whose task has not
        /// yet completed count here.
        /// </summary>
        public bool HasActiveTasks => _tasks.Values.Any(r => !r.IsCompleted);

        /// <summary>
        /// Example: uuid "t1", a mode whose numeric value is 2 and locale "en-US" give
        /// "t1|2|en-US".
        /// </summary>
        private static string Key(string uuid, VisualMode mode, string locale)
            => $"{uuid}|{(int)mode}|{locale}";

        public VisualizeTaskRecord? FindActive(string uuid, VisualMode mode, string locale)
        {
            var key = Key(uuid, mode, locale);
            // A record that has already completed is treated as absent, even though it is still
            // stored.
            if (_tasks.TryGetValue(key, out var record) && !record.IsCompleted)
                return record;
            return null;
        }

        public VisualizeTaskRecord Register(string uuid, VisualMode mode, string locale, CancellationTokenSource cts,
            double expectedDurationSeconds)
        {
            var record = new VisualizeTaskRecord(uuid, mode, locale, cts, expectedDurationSeconds);
            // Overwrites any record under the same key without completing or cancelling the old
            // one, so anyone still awaiting the old record keeps waiting on it.
            _tasks[Key(uuid, mode, locale)] = record;
            return record;
        }

        public void Remove(string uuid, VisualMode mode, string locale)
        {
            _tasks.TryRemove(Key(uuid, mode, locale), out _);
        }
    }
}
