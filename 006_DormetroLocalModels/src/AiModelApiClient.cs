/*
 * Wraps GET calls to an AI model API whose JSON body is an envelope of err, msg, errno and data,
 * and turns every failure into an AiModelApiException. Both public methods go through SendAsync,
 * which reads the body before checking the HTTP status so that error responses can still supply
 * msg and errno. TryReadPayloadAsync maps unreadable bodies to null, leaving SendAsync to choose
 * the error. The paths are relative, so the injected HttpClient needs a BaseAddress.
 */
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dormetro.LocalModels;

/// <summary>
/// AI 模型 API 的封裝。內部處理 <see cref="ApiResponse{T}"/> 結構與 API 層錯誤判定。
/// </summary>
/// <remarks>
/// 設計理由：API 在 HTTP 非 2xx 時仍可能回傳含有 <c>err</c>、<c>msg</c> 的結構化內容
/// （如 401 登入逾時）。統一在這裡判斷、拋 <see cref="AiModelApiException"/>，
/// 上層推理服務與圖形介面才能依 <see cref="AiModelApiException.Errno"/> 切換處理流程
/// （例如 401001 觸發重新登入）。
/// </remarks>
public sealed class AiModelApiClient
{
    /// <summary>API JSON 使用 camelCase。</summary>
    private static readonly JsonSerializerOptions SerializerOptions = new()
    {
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase
    };

    private readonly HttpClient httpClient;

    public AiModelApiClient(HttpClient httpClient)
    {
        ArgumentNullException.ThrowIfNull(httpClient);
        this.httpClient = httpClient;
    }

    /// <summary>
    /// 取得全部分離式 AI 模型資訊。
    /// </summary>
    public async Task<IReadOnlyList<ModelInfo>> GetInfosAsync(
        CancellationToken cancellationToken = default)
    {
        List<InfoItem> items = await SendAsync<List<InfoItem>>(
            "api/v1/user/aiModel/infos", cancellationToken);

        // Strips the jsonInfo wrapper from each item; an empty data array gives an empty list.
        return items.Select(item => item.JsonInfo).ToList();
    }

    /// <summary>
    /// 取得指定模型的下載連結與有效秒數。
    /// </summary>
    public async Task<DownloadLink> GetDownloadLinkAsync(
        Guid guid, CancellationToken cancellationToken = default) =>
        await SendAsync<DownloadLink>(
            $"api/v1/user/aiModel/{guid:D}/download", cancellationToken);

    private async Task<T> SendAsync<T>(string path, CancellationToken cancellationToken)
    {
        HttpResponseMessage response = await httpClient.GetAsync(path, cancellationToken);

        using (response)
        {
            // Read before the status check, because a 401 body may carry errno 401001 that would
            // otherwise be lost.
            ApiResponse<T>? payload = await TryReadPayloadAsync<T>(response, cancellationToken);

            // The message prefers the API's msg and falls back to text such as "HTTP 401
            // Unauthorized". Errno is null only when the body could not be parsed; a parsed body
            // without errno gives 0.
            if (!response.IsSuccessStatusCode)
            {
                // 4xx 多半帶 err/msg，把 API 給的錯誤碼帶出來，呼叫端才能判斷 401001 等狀況。
                string reason = payload?.Msg is { Length: > 0 } msg
                    ? msg
                    : $"HTTP {(int)response.StatusCode} {response.ReasonPhrase}";

                throw new AiModelApiException(
                    $"API 呼叫失敗：{reason}",
                    response.StatusCode,
                    payload?.Errno);
            }

            if (payload is null)
            {
                throw new AiModelApiException(
                    "API 回應內容為 null 或非預期格式。",
                    response.StatusCode,
                    null);
            }

            // A 2xx response can still report err true, so success status alone is not enough.
            if (payload.Err is true)
            {
                throw new AiModelApiException(
                    $"API 回應錯誤：{payload.Msg}",
                    response.StatusCode,
                    payload.Errno);
            }

            if (payload.Data is null)
            {
                throw new AiModelApiException(
                    "API 回應 data 為 null。",
                    response.StatusCode,
                    payload.Errno);
            }

            return payload.Data;
        }
    }

    /// <summary>
    /// Returns null for malformed or empty JSON (JsonException), for a content type the JSON reader
    /// refuses (NotSupportedException), and for a literal null body. I/O and cancellation
    /// exceptions still propagate.
    /// </summary>
    private static async Task<ApiResponse<T>?> TryReadPayloadAsync<T>(
        HttpResponseMessage response, CancellationToken cancellationToken)
    {
        try
        {
            return await response.Content.ReadFromJsonAsync<ApiResponse<T>>(
                SerializerOptions, cancellationToken);
        }
        catch (JsonException)
        {
            return null;
        }
        catch (NotSupportedException)
        {
            return null;
        }
    }

    /// <summary>
    /// Fields missing from the body keep their defaults: Err false, Msg empty, Errno 0.
    /// </summary>
    private sealed record ApiResponse<T>
    {
        public bool Err { get; init; }

        public string Msg { get; init; } = string.Empty;

        public int Errno { get; init; }

        public T? Data { get; init; }
    }

    private sealed record InfoItem
    {
        /// <summary>
        /// Because this is required, an item without jsonInfo makes deserialization throw.
        /// TryReadPayloadAsync turns that into null, and SendAsync then reports an unexpected
        /// format.
        /// </summary>
        public required ModelInfo JsonInfo { get; init; }
    }
}
