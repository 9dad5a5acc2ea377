using System;
using System.Collections.Generic;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using com.dormetro.windows.suncake.utils;

namespace Pelbenor.ai.Core.Services;

/// <summary>
/// 監聽 Core 經 WebSocket 推送的 result 事件，收到含 jobID 的推送時
/// 觸發 <see cref="JobTerminalPushed"/>。
///
/// 連線模型：<see cref="RequestConnection"/>/<see cref="ReleaseConnection"/>
/// 以 owner-based ref counting 加上一條 stoppable 背景迴圈。迴圈每 15 秒 watchdog 檢查
/// 一次並重建死掉的連線；owner 加入時以取消立即喚醒，owner 數量降為 0 時迴圈會
/// tear down 連線並結束。
/// </summary>
public sealed class CoreResultPushMonitor : IDisposable
{
    /// <summary>
    /// All callers share this one instance, so owners from every caller are counted in a single set
    /// and share one socket.
    /// </summary>
    public static CoreResultPushMonitor Instance { get; } = new();

    private const int WatchdogIntervalSeconds = 15;

    private WebSocketClient? _client;
    private bool _loopRunning;
    private CancellationTokenSource? _wakeup;
    private readonly object _lock = new();

    /// <summary>當前想維持連線的 owners。任一 owner 存在就不會 tear down。</summary>
    private readonly HashSet<object> _owners = new();

    // Singleton — use Instance
    private CoreResultPushMonitor()
    {
    }

    /// <summary>
    /// 在 WebSocket client 收到含 jobID 的 result 推送時觸發。
    /// </summary>
    public event EventHandler<string>? JobTerminalPushed;

    /// <summary>
    /// 要求維持一條 WebSocket 連線。首次呼叫會啟動背景迴圈；
    /// 後續呼叫只登記 owner 並喚醒迴圈。owner 必須與 <see cref="ReleaseConnection"/>
    /// 配對；reference semantics 以其 identity 為基礎。
    /// </summary>
    public void RequestConnection(object owner)
    {
        lock (_lock)
        {
            _owners.Add(owner);
            // Only the first owner starts the loop; once the loop is running, more owners just
            // wake it, so there is never a second loop working on _client.
            if (!_loopRunning)
            {
                _loopRunning = true;
                _ = RunAsync();
            }
            else
            {
                // 中斷目前 watchdog sleep 以立即處理新 owner — 否則 push monitor
                // 可能等到下一個 tick（≤15 秒）才執行 ConnectAsync。
                _wakeup?.Cancel();
            }
        }
    }

    /// <summary>
    /// 對先前登記過的 owner 呼叫該方法，讓背景迴圈能收斂到閒置 — 等 owner 數量
    /// 降為 0 後迴圈會 tear down socket 並結束；之後下次 request 再啟動新迴圈。
    /// </summary>
    public void ReleaseConnection(object owner)
    {
        lock (_lock)
        {
            if (!_owners.Remove(owner))
                return;
            if (_owners.Count == 0)
                _wakeup?.Cancel(); // 中斷 sleep → 迴圈會看到 owner 0 並 teardown
        }
    }

    private async Task RunAsync()
    {
        while (true)
        {
            lock (_lock)
            {
                // The owner count is checked under the lock at the top of every pass, so a release
                // that cancels the sleep is seen on the very next pass, and the loop clears
                // _loopRunning in the same lock it exits under.
                if (_owners.Count == 0)
                {
                    TeardownClient();
                    _loopRunning = false;
                    return;
                }
            }

            try
            {
                bool needsConnect;
                lock (_lock)
                {
                    // The state is read under the lock because Dispose or the teardown path can
                    // replace _client at the same moment.
                    needsConnect = _client is null || _client.State != WebSocketState.Open;
                }
                if (needsConnect)
                    await ConnectAsync();
            }
            catch (Exception ex)
            {
                // Connect failures are only logged; the loop keeps going and retries after the
                // next 15 second wait.
                App.LogException(ex, nameof(RunAsync));
            }

            var cts = new CancellationTokenSource();
            // A fresh token source is made for each sleep and published under the lock, so a
            // Cancel from RequestConnection or ReleaseConnection can end only the sleep now in
            // progress.
            lock (_lock) _wakeup = cts;
            try
            {
                await Task.Delay(TimeSpan.FromSeconds(WatchdogIntervalSeconds), cts.Token);
            }
            catch (OperationCanceledException)
            {
            }
            finally
            {
                lock (_lock)
                {
                    // The field is cleared only if it still holds this pass's source, and the
                    // source is disposed after that, so no later Cancel call reaches a disposed
                    // source.
                    if (ReferenceEquals(_wakeup, cts)) _wakeup = null;
                }
                cts.Dispose();
            }
        }
    }

    private async Task ConnectAsync()
    {
        var token = VisualizedImageService.CurrentToken;
        // With no token, the method returns without connecting; the loop tries again every 15
        // seconds until a token is present.
        if (string.IsNullOrEmpty(token)) return; // 未登入

        var url = $"{VisualizedImageService.CurrentWebSocketUrl}?token={Uri.EscapeDataString(token)}";

        WebSocketClient client;
        lock (_lock)
        {
            TeardownClient(); // 重建前清掉舊 client（可能已 dead）
            // The owner check is repeated here because owners can drop to zero between the loop's
            // own check and this point; a client created now would never be torn down by the loop.
            if (_owners.Count == 0) return; // owners 在鎖外等待時消失，放棄
            client = new WebSocketClient(url, token);
            client.MessageReceived += OnMessageReceived;
            _client = client;
        }

        // The connect is awaited outside the lock so that Request and Release calls are not
        // blocked during the handshake.
        await client.ConnectAsync(false);
    }

    private void TeardownClient()
    {
        if (_client is null) return;
        try
        {
            // The handler is detached before disposing, so a disposed client can no longer raise
            // JobTerminalPushed.
            _client.MessageReceived -= OnMessageReceived;
            _client.Dispose();
        }
        catch (Exception ex)
        {
            App.LogException(ex, nameof(TeardownClient));
        }
        _client = null;
    }

    private void OnMessageReceived(object? sender, string message)
    {
        if (string.IsNullOrWhiteSpace(message)) return;

        try
        {
            using var doc = System.Text.Json.JsonDocument.Parse(message);
            var root = doc.RootElement;
            if (root.ValueKind != System.Text.Json.JsonValueKind.Object) return;

            // Core push payload：{ "type": "result_broadcaster.succeed", "data": { ... } }。
            // 容錯也支援 "event" 作為 type 的別名。
            var type = TryGetString(root, "type") ?? TryGetString(root, "event");
            // A message with no type or event field is still checked for a jobID; only a type that
            // does not contain "result" is dropped.
            if (type is not null && !type.Contains("result", StringComparison.OrdinalIgnoreCase))
                return;

            string? jobID = null;
            if (root.TryGetProperty("data", out var dataProp) &&
                dataProp.ValueKind == System.Text.Json.JsonValueKind.Object)
            {
                jobID = TryGetString(dataProp, "jobID")
                        ?? TryGetString(dataProp, "jobId")
                        ?? TryGetString(dataProp, "job_id");
            }
            // The jobID is looked up inside data first and then at the root, each time under three
            // spellings; the first string value found is used.
            jobID ??= TryGetString(root, "jobID") ?? TryGetString(root, "jobId") ?? TryGetString(root, "job_id");

            if (!string.IsNullOrEmpty(jobID))
                JobTerminalPushed?.Invoke(this, jobID);
        }
        catch (System.Text.Json.JsonException)
        {
            // 非 JSON — 忽略。
        }
        catch (Exception ex)
        {
            App.LogException(ex, nameof(OnMessageReceived));
        }
    }

    private static string? TryGetString(System.Text.Json.JsonElement element, string propertyName)
    {
        if (element.TryGetProperty(propertyName, out var prop) &&
            prop.ValueKind == System.Text.Json.JsonValueKind.String)
            return prop.GetString();
        return null;
    }

    public void Dispose()
    {
        lock (_lock)
        {
            // The owners are cleared before cancelling, so a loop that is asleep wakes up, sees
            // zero owners and exits.
            _owners.Clear();
            _wakeup?.Cancel();
            TeardownClient();
        }
    }
}
