/*
 * Keeps one ClientWebSocket connected to a ws/wss URI with an optional bearer token and proxy,
 * raising MessageReceived for each non-pong text message and ConnectionStateChanged at connect,
 * close, receive failure and disconnect. ConnectAsync starts a ping timer and a background receive
 * loop; the timer sends {"type":"ping"} each keep-alive interval and, once no "pong" has come
 * within the keep-alive timeout, stops itself and starts ReconnectAsync. Connect errors, send
 * failures, close frames and receive errors also reconnect unless DisconnectAsync or Dispose set
 * the manual flag. Pings and caller sends share one semaphore, so only one send runs at a time.
 */
using com.dormetro.windows.suncake.structs;
using Newtonsoft.Json;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Timers;

namespace com.dormetro.windows.suncake.utils;

public class WebSocketClient : IDisposable
{
  // 用於保護發送操作的併發性
  private readonly SemaphoreSlim _sendLock = new(1, 1);
  /// <summary>
  /// Guards _lastPongReceivedTime, written by the receive loop and read on timer threads.
  /// </summary>
  private readonly object _pongLock = new();

  private ClientWebSocket? _client;
  private CancellationTokenSource? _cts;
  private string? _uri;
  private string? _token;
  /// <summary>
  /// True while a ReconnectAsync loop runs, so later triggers from the timer, sends or the receive
  /// loop return at once.
  /// </summary>
  private bool _isReconnecting;
  /// <summary>
  /// Set by DisconnectAsync and Dispose, cleared by a ConnectAsync not made from ReconnectAsync;
  /// while set, no path starts or continues reconnecting.
  /// </summary>
  private bool _manualDisconnect;
  private System.Timers.Timer? _pingTimer;
  /// <summary>
  /// Reset on each successful connect and each pong; the timer measures the silence from here.
  /// </summary>
  private DateTime _lastPongReceivedTime;
  private WebProxy? _webProxy;

  // 添加事件來通知訊息接收和連接狀態變化
  public event EventHandler<string>? MessageReceived;

  public event EventHandler<WebSocketState>? ConnectionStateChanged;

  public bool IsClientNull()
  {
    return _client == null;
  }

  public WebSocketState State
  {
    // Reads None when there is no client, as after Dispose.
    get { return _client?.State ?? WebSocketState.None; }
  }

  /// <summary>
  /// Seconds between pings; multiplied by 1000 for the timer interval.
  /// </summary>
  private int _keepAliveTime = 5;

  /// <summary>
  /// Seconds without a pong before the link counts as dead. Example: defaults 5 and 60 allow about
  /// twelve unanswered pings before a reconnect.
  /// </summary>
  private int _keepAliveTimeout = 60;

  /// <summary>
  /// Seconds ReconnectAsync waits before each attempt.
  /// </summary>
  private int _reconnectDelay = 3;

  /// <summary>
  /// The timer is built here but only started by ConnectAsync.
  /// </summary>
  private WebSocketClient()
  {
    _client = new ClientWebSocket();
    _cts = new CancellationTokenSource();
    InitializePingTimer();
  }

  private WebSocketClient(string uri) : this()
  {
    _uri = NormalizeWebSocketUrl(uri);
  }

  public WebSocketClient(string uri, string token) : this(uri)
  {
    // A null token becomes empty, which ConnectAsync treats as no Authorization header.
    _token = token ?? string.Empty;
  }

  /// <summary>
  /// The timer already exists at this point, built with the default 5 s interval, and this
  /// constructor updates it through SetKeepAliveTime.
  /// </summary>
  public WebSocketClient(string uri, string token, int keepAliveTime, int keepAliveTimeout)
    : this(uri, token)
  {
    SetKeepAliveTime(keepAliveTime);
    // The timeout is read at each timer tick, so the timer needs no update.
    _keepAliveTimeout = keepAliveTimeout;
  }

  public void SetUri(string uri)
  {
    // Only read by the next ConnectAsync; an open connection keeps its URI.
    _uri = NormalizeWebSocketUrl(uri);
  }

  public void SetToken(string token)
  {
    _token = token ?? string.Empty;
  }

  public void SetKeepAliveTime(int keepAliveTime)
  {
    _keepAliveTime = keepAliveTime;

    if (_pingTimer != null)
    {
      // Milliseconds: 10 becomes 10000. System.Timers.Timer rejects zero or negative intervals
      // with an exception.
      _pingTimer.Interval = _keepAliveTime * 1000;
    }
  }

  public void SetKeepAliveTimeout(int keepAliveTimeout)
  {
    _keepAliveTimeout = keepAliveTimeout;
  }

  #region Proxy 設定

  /// <summary>
  /// 設定 WebSocket 連線使用的 Proxy
  /// </summary>
  /// <param name="address">proxy 位址（包含埠號）</param>
  /// <param name="username">proxy 使用者名稱</param>
  /// <param name="password">proxy 密碼</param>
  /// <param name="bypassOnLocal">本機位址是否繞過 proxy</param>
  public void SetProxy(string address, string username, string password, bool bypassOnLocal = false)
  {
    // A new client is created, so the proxy applies from the next ConnectAsync.
    _webProxy = new WebProxy(address, bypassOnLocal)
    {
      Credentials = new NetworkCredential(username, password)
    };

    // 重新初始化 client 並套用 proxy
    InitializeClient();
  }

  /// <summary>
  /// 設定 WebSocket 連線使用的 Proxy
  /// </summary>
  /// <param name="proxy">WebProxy 物件</param>
  public void SetProxy(WebProxy proxy)
  {
    _webProxy = proxy;

    // 重新初始化 client 並套用 proxy
    InitializeClient();
  }

  /// <summary>
  /// 初始化 ClientWebSocket
  /// </summary>
  private void InitializeClient()
  {
    // Also replaces the cancellation source; ReconnectAsync disposes the old client and source
    // before calling this.
    _client = new ClientWebSocket();
    _cts = new CancellationTokenSource();

    // 如果有設定 proxy，則套用到 ClientWebSocket
    if (_webProxy != null)
    {
      _client.Options.Proxy = _webProxy;
    }
  }

  #endregion Proxy 設定

  // 初始化 Ping 計時器
  private void InitializePingTimer()
  {
    if (_pingTimer != null)
    {
      _pingTimer.Stop();
      _pingTimer.Elapsed -= OnPingTimerElapsed;
      _pingTimer.Dispose();
    }

    _pingTimer = new System.Timers.Timer(_keepAliveTime * 1000);
    _pingTimer.Elapsed += OnPingTimerElapsed;
    // Keeps ticking until stopped; the dead-link check and ReconnectAsync stop it, and
    // ConnectAsync starts it again.
    _pingTimer.AutoReset = true;
  }

  // 處理 Ping 計時器事件
  private async void OnPingTimerElapsed(object? sender, ElapsedEventArgs e)
  {
    // Every exception is swallowed, since one escaping an async void handler would be raised on
    // the thread pool and end the process.
    try
    {
      // 檢查最後一次收到 Pong 的時間
      TimeSpan timeSinceLastPong;

      lock (_pongLock)
      {
        timeSinceLastPong = DateTime.UtcNow - _lastPongReceivedTime;
      }

      // Example: last pong 61 s ago with a 60 s timeout reconnects; at 60 s or less it pings
      // again.
      if (timeSinceLastPong.TotalSeconds > _keepAliveTimeout)
      {
        // 連線已死，執行斷線重連
        _pingTimer!.Stop();

        if (!_manualDisconnect)
        {
          // Not awaited; the timer restarts only when ConnectAsync succeeds inside the reconnect
          // loop.
          _ = ReconnectAsync();
        }

        return;
      }

      await SendPingAsync();
    }
    catch (Exception)
    {
    }
  }

  private async Task SendPingAsync()
  {
    try
    {
      var pingMessage = new Dictionary<string, object>
      {
        ["type"] = "ping"
      };

      string jsonMessage;
      try
      {
        jsonMessage = System.Text.Json.JsonSerializer.Serialize(pingMessage, new System.Text.Json.JsonSerializerOptions
        {
          WriteIndented = true
        });
      }
      catch (Exception)
      {
        // Same object as the serialized form, without indentation.
        jsonMessage = "{\"type\":\"ping\"}";
      }

      // Pings are skipped when the socket isn't open; the pong timeout then decides.
      if (_client?.State == WebSocketState.Open)
      {
        var buffer = Encoding.UTF8.GetBytes(jsonMessage);

        // Shared with SendAsync because ClientWebSocket allows only one send at a time.
        await _sendLock.WaitAsync(_cts?.Token ?? CancellationToken.None);
        try
        {
          await _client.SendAsync(new ArraySegment<byte>(buffer), WebSocketMessageType.Text, true, _cts!.Token);
        }
        finally
        {
          _sendLock.Release();
        }
      }
    }
    catch (Exception)
    {
    }
  }

  /// <summary>
  /// Outside callers pass false, which clears the manual flag so automatic reconnects work again.
  /// </summary>
  public async Task ConnectAsync(bool isReconnecting = false)
  {
    if (!isReconnecting)
    {
      _manualDisconnect = false;
    }

    try
    {
      // A ClientWebSocket can connect only once, so any client past None is replaced.
      if (_client == null || _client.State != WebSocketState.None)
      {
        InitializeClient();
      }

      if (!string.IsNullOrEmpty(_token))
      {
        // Headers belong to the client instance, so each fresh client gets the token again.
        _client!.Options.SetRequestHeader("Authorization", "Bearer " + _token);
      }

      await _client!.ConnectAsync(new Uri(_uri!), _cts!.Token);

      // 重置最後接收 Pong 的時間
      lock (_pongLock)
      {
        // Counts the connect as a pong so the timeout runs from now.
        _lastPongReceivedTime = DateTime.UtcNow;
      }

      // 開始發送 Ping
      _pingTimer?.Start();
      ConnectionStateChanged?.Invoke(this, _client.State);

      // 開始接收消息
      _ = ReceiveLoopAsync();
    }
    catch (Exception)
    {
      // 發生錯誤時嘗試重連
      if (!_manualDisconnect)
      {
        // Failures never reach the caller; they show only as a reconnect and the State value.
        _ = ReconnectAsync();
      }
    }
  }

  private async Task ReconnectAsync()
  {
    // Returns at once if a loop is running or the user disconnected.
    if (_isReconnecting || _manualDisconnect)
    {
      return;
    }

    _isReconnecting = true;
    _pingTimer?.Stop();

    try
    {
      int attempts = 0;

      // Retries without a limit until a connect leaves the socket Open or a manual disconnect.
      while (!_manualDisconnect)
      {
        attempts++;
        // Example: with the default 3 s, one attempt about every 3 s plus connect time.
        await Task.Delay(_reconnectDelay * 1000);

        try
        {
          // 釋放舊資源
          _client?.Dispose();
          _cts?.Dispose();

          // 重新初始化客戶端
          InitializeClient();

          // 嘗試重新連接
          await ConnectAsync(true);

          // 若連接成功，退出重連循環
          if (_client?.State == WebSocketState.Open)
          {
            // ConnectAsync swallows its errors, and its own ReconnectAsync call returns at once
            // because _isReconnecting is set, so success is judged only by the Open state.
            return; // 退出重連
          }
        }
        catch (Exception)
        {
        }
      }
    }
    finally
    {
      // Cleared on every exit so a later failure can start a new loop.
      _isReconnecting = false;
    }
  }

  private async Task ReceiveLoopAsync()
  {
    // 4096-byte reads are gathered in ms until EndOfMessage, so longer messages arrive whole.
    var buffer = new byte[4096];
    using var ms = new MemoryStream();

    try
    {
      while (_client?.State == WebSocketState.Open)
      {
        ms.SetLength(0);
        WebSocketReceiveResult result;

        do
        {
          result = await _client.ReceiveAsync(new ArraySegment<byte>(buffer), _cts!.Token);
          ms.Write(buffer, 0, result.Count);
        }
        while (!result.EndOfMessage);

        if (result.MessageType == WebSocketMessageType.Text)
        {
          var message = Encoding.UTF8.GetString(ms.ToArray());

          // 檢查是否為 Pong 回應
          if (IsPongMessage(message))
          {
            lock (_pongLock)
            {
              _lastPongReceivedTime = DateTime.UtcNow;
            }

            continue; // 不觸發 MessageReceived 事件
          }

          // 觸發業務訊息事件
          MessageReceived?.Invoke(this, message);

          try
          {
            JsonConvert.DeserializeObject(message);
          }
          catch
          {
            continue;
          }
        }
        else if (result.MessageType == WebSocketMessageType.Close)
        {
          // The server began the close; this sends the closing reply, then a non-manual close
          // reconnects.
          await _client.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "Bye", _cts.Token);
          ConnectionStateChanged?.Invoke(this, _client.State);

          if (_manualDisconnect)
          {
            break;
          }

          _ = ReconnectAsync();
          return;
        }
      }
    }
    catch (WebSocketException)
    {
      ConnectionStateChanged?.Invoke(this, _client?.State ?? WebSocketState.Aborted);

      if (!_manualDisconnect)
      {
        if (_client?.State != WebSocketState.Open)
        {
          _ = ReconnectAsync();
        }
      }
    }
    catch (Exception)
    {
      // Cancellation from DisconnectAsync lands here; the manual flag then stops a reconnect.
      ConnectionStateChanged?.Invoke(this, _client?.State ?? WebSocketState.Aborted);

      if (!_manualDisconnect)
      {
        if (_client?.State != WebSocketState.Open)
        {
          _ = ReconnectAsync();
        }
      }
    }
  }

  private bool IsPongMessage(string message)
  {
    try
    {
      // Only the exact, case-sensitive text "pong" matches; a JSON pong object goes to
      // MessageReceived.
      if (message.Equals("pong"))
      {
        return true;
      }
    }
    catch
    {
    }

    return false;
  }

  /// <summary>
  /// Returns failures as WebSocketSendResult instead of throwing.
  /// </summary>
  public async Task<WebSocketSendResult> SendAsync(string message)
  {
    WebSocketState currentState = _client?.State ?? WebSocketState.None;

    // Nothing is queued: a send while not Open fails at once and, unless manual, triggers a
    // reconnect.
    if (currentState != WebSocketState.Open)
    {
      var errorMessage = $"無法發送訊息，WebSocket尚未連線或已關閉。目前狀態: {currentState}";

      // 嘗試重新連接
      if (!_manualDisconnect)
      {
        _ = ReconnectAsync();
      }

      return WebSocketSendResult.Failure(message, errorMessage, currentState);
    }

    try
    {
      var buffer = Encoding.UTF8.GetBytes(message);

      await _sendLock.WaitAsync(_cts?.Token ?? CancellationToken.None);
      try
      {
        await _client!.SendAsync(new ArraySegment<byte>(buffer), WebSocketMessageType.Text, true, _cts!.Token);
      }
      finally
      {
        _sendLock.Release();
      }

      // Reports the state read before sending.
      return WebSocketSendResult.Success(message, currentState);
    }
    catch (Exception ex)
    {
      // 發生異常時嘗試重新連接
      if (!_manualDisconnect)
      {
        _ = ReconnectAsync();
      }

      return WebSocketSendResult.Failure(message, ex.Message, _client?.State ?? WebSocketState.Aborted);
    }
  }

  public async Task DisconnectAsync()
  {
    // Set first so reconnect loops and receive-loop error paths that see it stop.
    _manualDisconnect = true;
    _pingTimer?.Stop();

    try
    {
      // 如果連線狀態是 Open，才嘗試關閉連線
      if (_client?.State == WebSocketState.Open)
      {
        try
        {
          // Sends the close frame without waiting for the server's reply, then aborts.
          await _client.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "手動中斷連線", _cts!.Token);

          // 強制中止連線
          _client?.Abort();
        }
        catch (Exception)
        {
          // 如果正常關閉失敗，直接中止連接
          _client?.Abort();
        }
      }
    }
    catch (Exception)
    {
      // Abort is still tried if the outer step throws; the source is cancelled afterwards either
      // way.
      try
      {
        // 確保即使發生異常也嘗試中止連接
        _client?.Abort();
      }
      catch
      {
        // 忽略任何二次異常
      }
    }
    finally
    {
      // 告知 ReceiveLoopAsync 應該停止
      _cts?.Cancel();
    }

    // 確保事件最終被觸發，表明連接已經關閉
    ConnectionStateChanged?.Invoke(this, _client?.State ?? WebSocketState.Closed);
  }

  /// <summary>
  /// 將 HTTP(S) 開頭的 URL 正規化為 WS(S) 開頭
  /// </summary>
  /// <param name="uri">原始 URI</param>
  /// <returns>正規化後的 WebSocket URI</returns>
  public static string NormalizeWebSocketUrl(string uri)
  {
    // Other schemes are returned unchanged, and new Uri in ConnectAsync decides whether they are
    // valid.
    if (uri.StartsWith("wss://", StringComparison.OrdinalIgnoreCase) ||
       uri.StartsWith("ws://", StringComparison.OrdinalIgnoreCase))
    {
      return uri;
    }

    if (uri.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
    {
      return "wss://" + uri[8..]; // 取出 https:// 後面的內容
    }

    if (uri.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
    {
      return "ws://" + uri[7..]; // 取出 http:// 後面的內容
    }

    // 如果沒有 http 或 https 前綴，則不做任何變更
    return uri;
  }

  // 解構
  public void Dispose()
  {
    // Marks the client manual so loops and timer ticks stop reconnecting; the nulled fields make
    // State read None and SendAsync fail.
    _manualDisconnect = true;
    _pingTimer?.Stop();
    _pingTimer?.Dispose();
    _client?.Dispose();
    _cts?.Dispose();
    _client = null!;
    _cts = null!;
    _pingTimer = null!;
  }
}
