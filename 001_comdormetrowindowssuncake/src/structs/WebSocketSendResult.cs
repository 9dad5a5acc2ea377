using System.Net.WebSockets;

namespace com.dormetro.windows.suncake.structs
{
  /// <summary>
  /// 表示 WebSocket 發送訊息操作的結果
  /// </summary>
  public class WebSocketSendResult
  {
    /// <summary>
    /// 指示操作是否成功
    /// </summary>
    public bool IsSuccess { get; set; }

    /// <summary>
    /// 失敗時的錯誤訊息
    /// </summary>
    public string ErrorMessage { get; set; } = string.Empty;

    /// <summary>
    /// 嘗試發送的原始訊息
    /// </summary>
    public string SentMessage { get; set; } = string.Empty;

    /// <summary>
    /// 發送時的 WebSocket 狀態
    /// </summary>
    public WebSocketState WebSocketState { get; set; }

    /// <summary>
    /// 操作執行時間
    /// </summary>
    public DateTime Timestamp { get; set; } = DateTime.UtcNow;

    /// <summary>
    /// 建立成功的發送結果
    /// </summary>
    /// <param name="message">成功發送的訊息</param>
    /// <param name="state">當前 WebSocket 狀態</param>
    /// <returns>成功的發送結果</returns>
    public static WebSocketSendResult Success(string message, WebSocketState state)
    {
      // Always records the UTC time at which the result was made, not the moment the socket sent
      // the data.
      return new WebSocketSendResult
      {
        IsSuccess = true,
        SentMessage = message,
        WebSocketState = state,
        Timestamp = DateTime.UtcNow
      };
    }

    /// <summary>
    /// 建立失敗的發送結果
    /// </summary>
    /// <param name="message">嘗試發送的訊息</param>
    /// <param name="errorMessage">失敗原因</param>
    /// <param name="state">當前 WebSocket 狀態</param>
    /// <returns>失敗的發送結果</returns>
    public static WebSocketSendResult Failure(string message, string errorMessage, WebSocketState state)
    {
      // SentMessage holds the text that was attempted even though it was not sent, so callers can
      // retry with it.
      return new WebSocketSendResult
      {
        IsSuccess = false,
        SentMessage = message,
        ErrorMessage = errorMessage,
        WebSocketState = state,
        Timestamp = DateTime.UtcNow
      };
    }
  }
}
