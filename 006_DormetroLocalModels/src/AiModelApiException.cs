using System.Net;

namespace Dormetro.LocalModels;

/// <summary>
/// AI 模型 API 呼叫失敗時拋出的例外。
/// </summary>
/// <remarks>
/// 設計理由：API 在 401/403 等錯誤時回傳的 <c>errno</c>（例如 <c>401001</c> 登入逾時）
/// 會被帶出來，呼叫端可依此判斷是否該觸發重新登入。
/// </remarks>
public sealed class AiModelApiException : Exception
{
    /// <summary>HTTP 狀態碼；無法取得時為 null。</summary>
    public HttpStatusCode? StatusCode { get; }

    /// <summary>API 回應中的 <c>errno</c>；無法取得時為 null。</summary>
    public int? Errno { get; }

    /// <summary>是否為使用者未登入或登入逾時（HTTP 401）。</summary>
    public bool IsUnauthorized => StatusCode == HttpStatusCode.Unauthorized;

    /// <summary>
    /// Both statusCode and errno may be null, for example when no errno could be read from the
    /// body.
    /// </summary>
    public AiModelApiException(string message, HttpStatusCode? statusCode, int? errno)
        : base(message)
    {
        StatusCode = statusCode;
        Errno = errno;
    }
}
