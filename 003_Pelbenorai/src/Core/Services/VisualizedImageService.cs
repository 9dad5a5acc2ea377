/*
 * Talks to the visual-mode HTTP service to turn a summary into an image, either in one blocking
 * POST or as a batch job that is submitted and then polled. All calls share static state: the
 * endpoint chosen by SetApiSite or SetEndpoint, the token, and one HttpClient that SetProxy may
 * replace, so these setters affect every later request. GenerateAsync and GenerateBatchAsync build
 * the same JSON body through BuildRequestData, and GetResultAsync derives its URL from the same
 * endpoint. Failures during sending and reading become result objects tagged with an error kind,
 * while cancellation through the caller's token is rethrown.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using com.dormetro.windows.license.enums;
using Pelbenor.ai.Core.VisualSummary;

namespace Pelbenor.ai.Core.Services
{
    public static class VisualizedImageService
    {
        /// <summary>
        /// Maps each API site to its generate URL; SetApiSite leaves the endpoint unchanged for a
        /// site that is not in this table.
        /// </summary>
        private static readonly IReadOnlyDictionary<LicensePortalApiSiteEnum, string> EndpointMap = new Dictionary<LicensePortalApiSiteEnum, string>
        {
            { LicensePortalApiSiteEnum.Developer, "https://rp-api-dev.example/core/api/visual-mode/generate" },
            { LicensePortalApiSiteEnum.PreProduction,  "https://rp-api-pp.example/core/api/visual-mode/generate" },
            { LicensePortalApiSiteEnum.Production, "https://rp-api.example/core/api/visual-mode/generate" },
        };

        /// <summary>
        /// Held so that SetProxy can dispose it together with the client it feeds.
        /// </summary>
        private static HttpClientHandler? _httpClientHandler;
        private static HttpClient HttpClient;
        /// <summary>
        /// Requests go to the Production entry until a setter changes it.
        /// </summary>
        private static string _endpoint = EndpointMap[LicensePortalApiSiteEnum.Production];
        private static string _token = "";
        /// <summary>
        /// Case-insensitive names let lower-case JSON fields such as err, errno and msg bind to the
        /// Pascal-case properties; every deserialization in this class uses these options.
        /// </summary>
        private static readonly JsonSerializerOptions JsonOptions = new() { PropertyNameCaseInsensitive = true };
        public static string CurrentEndpoint => _endpoint;
        public static string CurrentToken => _token;
        public static string CurrentWebSocketUrl
        {
            get
            {
                // An http endpoint yields ws, and anything else, https included, yields wss; host
                // and port are kept and the path is replaced by /ws. The Uri constructor throws if
                // the endpoint is not an absolute URI.
                var uri = new Uri(_endpoint);
                return $"{(uri.Scheme == Uri.UriSchemeHttp ? "ws" : "wss")}://{uri.Authority}/ws";
            }
        }

        static VisualizedImageService()
        {
            HttpClient = new HttpClient();
            // 300 seconds bounds a single request. When it expires, SendAsync fails with a
            // TaskCanceledException that the catch blocks below classify as Timeout.
            HttpClient.Timeout = TimeSpan.FromSeconds(300);
        }

        public static void SetToken(string token)
        {
            // The value is sent verbatim as the Authorization header, with no scheme prefix added;
            // an empty string means the header is left out.
            _token = token;
        }

        /// <summary>Points the client at another server, e.g. the stand-in on this machine.</summary>
        public static void SetEndpoint(string endpoint)
        {
            // Replaces the whole generate URL; ResultEndpoint and CurrentWebSocketUrl derive from
            // whatever is set here.
            _endpoint = endpoint;
        }

        public static void SetApiSite(LicensePortalApiSiteEnum apiSite)
        {
            if (EndpointMap.TryGetValue(apiSite, out var endpoint))
            {
                _endpoint = endpoint;
            }
        }

        public static void SetProxy(System.Net.WebProxy proxy)
        {
            // The old client and handler are disposed before their replacements exist. The new
            // client repeats the 300-second timeout because nothing is copied from the old one.
            HttpClient.Dispose();
            _httpClientHandler?.Dispose();
            _httpClientHandler = new HttpClientHandler
            {
                Proxy = proxy,
                UseProxy = true
            };
            HttpClient = new HttpClient(_httpClientHandler)
            {
                Timeout = TimeSpan.FromSeconds(300)
            };
        }

        private static void SetCacheControlHeaders(HttpRequestMessage request, bool disableCache)
        {
            // Every caller in this class passes true, so each request carries both no-cache
            // headers.
            if (disableCache)
            {
                request.Headers.Add("Cache-Control", "no-cache, no-store, must-revalidate");
                request.Headers.Add("Pragma", "no-cache");
            }
        }

        public static async Task<GenerateResult> GenerateAsync(
            VisualMode type,
            string summary,
            ImageProvider provider,
            string? language = null,
            ImageOptions? imageOptions = null,
            string? customPrompt = null,
            string? responseMsgLang = null,
            CancellationToken ct = default)
        {
            // A custom mode with a blank prompt is rejected before any network use, with Errno -1.
            if (type == VisualMode.Custom && string.IsNullOrWhiteSpace(customPrompt))
            {
                return GenerateResult.FromError(new ApiErrorResponse
                {
                    Err = true,
                    Errno = -1,
                    Msg = "VisualMode.Custom 必須提供 customPrompt",
                    Data = null,
                });
            }

            var requestData = BuildRequestData(type, summary, provider, language, imageOptions, customPrompt);

            using var request = new HttpRequestMessage(HttpMethod.Post, _endpoint);
            SetCacheControlHeaders(request, true);
            // The server's message language falls back to the current UI culture name, for example
            // "zh-TW".
            request.Headers.Add("lang", responseMsgLang ?? CultureInfo.CurrentUICulture.Name);
            if (!string.IsNullOrEmpty(_token))
            {
                request.Headers.Add("Authorization", _token);
            }

            var jsonContent = JsonSerializer.Serialize(requestData);
            request.Content = new StringContent(jsonContent, Encoding.UTF8, "application/json");

            try
            {
                using var response = await HttpClient.SendAsync(request, ct);
                var contentType = response.Content.Headers.ContentType?.MediaType;

                // An image media type counts as success whatever the status code. Any other type,
                // even with a 2xx status, goes through error parsing below.
                if (contentType != null && contentType.StartsWith("image/", StringComparison.OrdinalIgnoreCase))
                {
                    return GenerateResult.FromImage(await response.Content.ReadAsByteArrayAsync(ct));
                }

                var responseContent = await response.Content.ReadAsStringAsync(ct);
                try
                {
                    // Deserializing the literal JSON null returns null, which falls back to the
                    // HTTP status code and reason phrase.
                    var errorResult = JsonSerializer.Deserialize<ApiErrorResponse>(responseContent, JsonOptions);
                    if (errorResult == null)
                    {
                        errorResult = new ApiErrorResponse
                        {
                            Err = true,
                            Errno = (int)response.StatusCode,
                            Msg = response.ReasonPhrase ?? "Unknown error",
                            Data = null,
                        };
                    }
                    return GenerateResult.FromError(errorResult);
                }
                catch (JsonException)
                {
                    // A body that is not JSON becomes the message verbatim, with the status code
                    // as Errno.
                    return GenerateResult.FromError(new ApiErrorResponse
                    {
                        Err = true,
                        Errno = (int)response.StatusCode,
                        Msg = responseContent,
                        Data = null,
                    });
                }
            }
            catch (OperationCanceledException) when (ct.IsCancellationRequested)
            {
                throw;
            }
            catch (TaskCanceledException ex)
            {
                // Example: a timeout with no SocketException inside gets null from
                // ClassifyBySocketError and so becomes Timeout, while a reset socket inside
                // becomes ConnectionLost.
                return GenerateResult.FromException(ClassifyBySocketError(ex) ?? VisualSummaryErrorKind.Timeout, ex);
            }
            catch (HttpRequestException ex)
            {
                return GenerateResult.FromException(ClassifyBySocketError(ex) ?? VisualSummaryErrorKind.ConnectionLost, ex);
            }
            catch (IOException ex)
            {
                return GenerateResult.FromException(VisualSummaryErrorKind.ConnectionLost, ex);
            }
            catch (Exception ex)
            {
                // Any other exception raised inside the try is reported as Other rather than
                // thrown.
                return GenerateResult.FromException(VisualSummaryErrorKind.Other, ex);
            }
        }

        /// <summary>
        /// Enums go out as their numeric values, and dictionary keys keep the exact spelling given
        /// because default serializer options do not rename them. Example: Custom mode, resolution
        /// K2 and provider OpenAI produce type, summary, provider, imageOptions with resolution
        /// "2048x2048", and customPrompt; a null language adds no language key.
        /// </summary>
        private static Dictionary<string, object?> BuildRequestData(
            VisualMode type,
            string summary,
            ImageProvider provider,
            string? language,
            ImageOptions? imageOptions,
            string? customPrompt)
        {
            var requestData = new Dictionary<string, object?>
            {
                { "type", (int)type },
                { "summary", summary }
            };

            if (!string.IsNullOrEmpty(language))
            {
                requestData["language"] = language;
            }

            requestData["provider"] = (int)provider;

            if (imageOptions != null)
            {
                var imageOptionsDict = new Dictionary<string, object?>();

                // A null or Default resolution adds nothing, and an options object left empty is
                // omitted from the body altogether.
                if (imageOptions.Resolution is { } resolution && resolution != ImageResolution.Default)
                {
                    imageOptionsDict["resolution"] = resolution.ToApiValue(provider);
                }

                if (imageOptionsDict.Count > 0)
                {
                    requestData["imageOptions"] = imageOptionsDict;
                }
            }

            if (type == VisualMode.Custom)
            {
                // customPrompt is sent only for the Custom mode; other modes drop it even when one
                // is passed.
                requestData["customPrompt"] = customPrompt;
            }

            return requestData;
        }

        /// <summary>
        /// Success needs Err false and a non-empty Data.JobID; any other reply is handled as an
        /// error.
        /// </summary>
        private sealed class BatchSubmitResponse
        {
            public bool Err { get; set; }
            public BatchSubmitData? Data { get; set; }
        }

        private sealed class BatchSubmitData
        {
            public string? JobID { get; set; }
        }

        public static async Task<BatchSubmitResult> GenerateBatchAsync(
            VisualMode type,
            string summary,
            ImageProvider provider,
            string? language = null,
            ImageOptions? imageOptions = null,
            string? customPrompt = null,
            string? responseMsgLang = null,
            CancellationToken ct = default)
        {
            if (type == VisualMode.Custom && string.IsNullOrWhiteSpace(customPrompt))
            {
                return BatchSubmitResult.FromError(new ApiErrorResponse
                {
                    Err = true,
                    Errno = -1,
                    Msg = "VisualMode.Custom 必須提供 customPrompt",
                    Data = null,
                });
            }

            var requestData = BuildRequestData(type, summary, provider, language, imageOptions, customPrompt);
            // The batch flag is the only difference from the body GenerateAsync sends.
            requestData["batch"] = true;

            using var request = new HttpRequestMessage(HttpMethod.Post, _endpoint);
            SetCacheControlHeaders(request, true);
            request.Headers.Add("lang", responseMsgLang ?? CultureInfo.CurrentUICulture.Name);
            if (!string.IsNullOrEmpty(_token))
            {
                request.Headers.Add("Authorization", _token);
            }
            request.Content = new StringContent(JsonSerializer.Serialize(requestData), Encoding.UTF8, "application/json");

            try
            {
                using var response = await HttpClient.SendAsync(request, ct);
                var body = await response.Content.ReadAsStringAsync(ct);

                // This parse sits outside the inner try. A body that is not JSON throws here and
                // ends in the catch-all below as Other, which SubmitError reports as Transient.
                var parsed = JsonSerializer.Deserialize<BatchSubmitResponse>(body, JsonOptions);
                if (parsed != null && !parsed.Err && !string.IsNullOrEmpty(parsed.Data?.JobID))
                {
                    return BatchSubmitResult.FromJobId(parsed.Data!.JobID!);
                }

                ApiErrorResponse? errBody = null;
                // A failed second parse is ignored and the raw body becomes the message. A reply
                // that parses but carries no job id is returned as an ApiError result, even when
                // its err field is false.
                try { errBody = JsonSerializer.Deserialize<ApiErrorResponse>(body, JsonOptions); }
                catch (JsonException) { }
                errBody ??= new ApiErrorResponse
                {
                    Err = true,
                    Errno = (int)response.StatusCode,
                    Msg = body,
                    Data = null,
                };
                return BatchSubmitResult.FromError(errBody);
            }
            catch (OperationCanceledException) when (ct.IsCancellationRequested)
            {
                throw;
            }
            catch (TaskCanceledException ex)
            {
                return BatchSubmitResult.FromException(ClassifyBySocketError(ex) ?? VisualSummaryErrorKind.Timeout, ex);
            }
            catch (HttpRequestException ex)
            {
                return BatchSubmitResult.FromException(ClassifyBySocketError(ex) ?? VisualSummaryErrorKind.ConnectionLost, ex);
            }
            catch (IOException ex)
            {
                return BatchSubmitResult.FromException(VisualSummaryErrorKind.ConnectionLost, ex);
            }
            catch (Exception ex)
            {
                return BatchSubmitResult.FromException(VisualSummaryErrorKind.Other, ex);
            }
        }

        /// <summary>
        /// Pending means the job had not finished at the last check, and Completed carries image
        /// bytes. Failed carries the server's error, while TransientError marks a network or parse
        /// problem that leaves the job state unknown.
        /// </summary>
        public enum BatchResultStatus
        {
            Pending,
            Completed,
            Failed,
            TransientError
        }

        public sealed class BatchFetchResult
        {
            public BatchResultStatus Status { get; private init; }
            public byte[]? ImageBytes { get; private init; }
            public ApiErrorResponse? ErrorResponse { get; private init; }
            public VisualSummaryErrorKind ErrorKind { get; private init; }

            public static BatchFetchResult Pending() => new() { Status = BatchResultStatus.Pending };
            public static BatchFetchResult Completed(byte[] imageBytes) =>
                new() { Status = BatchResultStatus.Completed, ImageBytes = imageBytes };
            public static BatchFetchResult Failed(ApiErrorResponse error) =>
                new() { Status = BatchResultStatus.Failed, ErrorResponse = error, ErrorKind = VisualSummaryErrorKind.ApiError };
            /// <summary>
            /// ErrorResponse stays null when no exception is given, as when the body parses to
            /// null.
            /// </summary>
            public static BatchFetchResult Transient(VisualSummaryErrorKind kind, Exception? ex) =>
                new()
                {
                    Status = BatchResultStatus.TransientError,
                    ErrorKind = kind,
                    ErrorResponse = ex is null
                        ? null
                        : new ApiErrorResponse { Err = true, Errno = -1, Msg = ex.Message, Data = null },
                };
        }

        private sealed class BatchResultResponse
        {
            public bool Err { get; set; }
            public int? Errno { get; set; }
            public string? Msg { get; set; }
            public BatchResultData? Data { get; set; }
        }

        private sealed class BatchResultData
        {
            /// <summary>
            /// GetResultAsync treats 4 and 5 as failure; any other value, or a missing one, reads
            /// as pending.
            /// </summary>
            public int? ExecutionStatus { get; set; }
            public int? Errno { get; set; }
            public string? Msg { get; set; }
        }

        public static async Task<BatchFetchResult> GetResultAsync(string jobId, string? responseMsgLang = null, CancellationToken ct = default)
        {
            // The poll uses the endpoint current at this moment, so changing the site between
            // submit and poll sends the poll to another server.
            using var request = new HttpRequestMessage(HttpMethod.Get, ResultEndpoint(jobId));
            SetCacheControlHeaders(request, true);
            request.Headers.Add("lang", responseMsgLang ?? CultureInfo.CurrentUICulture.Name);
            if (!string.IsNullOrEmpty(_token))
            {
                request.Headers.Add("Authorization", _token);
            }

            try
            {
                using var response = await HttpClient.SendAsync(request, ct);
                var contentType = response.Content.Headers.ContentType?.MediaType;

                // An image body is the finished result; the JSON branch below only ever yields
                // Pending, Failed or TransientError.
                if (contentType != null && contentType.StartsWith("image/", StringComparison.OrdinalIgnoreCase))
                {
                    return BatchFetchResult.Completed(await response.Content.ReadAsByteArrayAsync(ct));
                }

                var body = await response.Content.ReadAsStringAsync(ct);
                // A body that is not JSON throws here and is caught below as a transient Other
                // error, not a failure.
                var parsed = JsonSerializer.Deserialize<BatchResultResponse>(body, JsonOptions);
                if (parsed == null)
                {
                    return BatchFetchResult.Transient(VisualSummaryErrorKind.Other, null);
                }

                // A missing status becomes -1, which reads as Pending unless Err is set. Example:
                // {"err":false,"data":{"executionStatus":5,"errno":7}} yields Failed with Errno 7.
                var status = parsed.Data?.ExecutionStatus ?? -1;
                if (parsed.Err || status == 4 || status == 5)
                {
                    return BatchFetchResult.Failed(new ApiErrorResponse
                    {
                        Err = true,
                        Errno = parsed.Errno ?? parsed.Data?.Errno ?? -1,
                        Msg = parsed.Msg ?? parsed.Data?.Msg,
                        Data = null,
                    });
                }

                // Every other status value, known or not, is reported as Pending.
                return BatchFetchResult.Pending();
            }
            catch (OperationCanceledException) when (ct.IsCancellationRequested)
            {
                throw;
            }
            catch (TaskCanceledException ex)
            {
                return BatchFetchResult.Transient(ClassifyBySocketError(ex) ?? VisualSummaryErrorKind.Timeout, ex);
            }
            catch (HttpRequestException ex)
            {
                return BatchFetchResult.Transient(ClassifyBySocketError(ex) ?? VisualSummaryErrorKind.ConnectionLost, ex);
            }
            catch (IOException ex)
            {
                return BatchFetchResult.Transient(VisualSummaryErrorKind.ConnectionLost, ex);
            }
            catch (Exception ex)
            {
                return BatchFetchResult.Transient(VisualSummaryErrorKind.Other, ex);
            }
        }

        private static string ResultEndpoint(string jobId)
        {
            // The match ignores case, and the last "/generate" is cut together with anything after
            // it. Example: an endpoint ending "/visual-mode/generate" and job id "a b" give
            // ".../visual-mode/result/a%20b"; an endpoint without "/generate" gets "/result/..."
            // appended whole.
            var generateIndex = _endpoint.LastIndexOf("/generate", StringComparison.OrdinalIgnoreCase);
            var baseUrl = generateIndex >= 0 ? _endpoint[..generateIndex] : _endpoint;
            return $"{baseUrl}/result/{Uri.EscapeDataString(jobId)}";
        }

        /// <summary>沿 InnerException 向下尋找 SocketException，把其錯誤碼映射到 VisualSummaryErrorKind；找不到則回傳 null。</summary>
        private static VisualSummaryErrorKind? ClassifyBySocketError(Exception? ex)
        {
            // The first SocketException down the chain decides. Codes outside the four no-internet
            // ones all end up ConnectionLost, and null tells the caller to apply its own fallback
            // kind.
            for (var inner = ex; inner is not null; inner = inner.InnerException)
            {
                if (inner is not SocketException se) continue;
                return se.SocketErrorCode switch
                {
                    SocketError.HostNotFound
                        or SocketError.NetworkDown
                        or SocketError.NetworkUnreachable
                        or SocketError.AddressNotAvailable
                        => VisualSummaryErrorKind.NoInternet,
                    SocketError.ConnectionAborted
                        or SocketError.ConnectionReset
                        or SocketError.ConnectionRefused
                        or SocketError.TimedOut
                        or SocketError.NetworkReset
                        or SocketError.NoBufferSpaceAvailable
                        or SocketError.IsConnected
                        or SocketError.NotConnected
                        or SocketError.Shutdown
                        => VisualSummaryErrorKind.ConnectionLost,
                    _ => VisualSummaryErrorKind.ConnectionLost,
                };
            }
            return null;
        }

        public sealed class ApiErrorResponse
        {
            public bool Err { get; set; }
            public int Errno { get; set; }
            public string? Msg { get; set; }
            public object? Data { get; set; }
        }

        /// <summary>
        /// FromImage leaves ErrorKind at its default value, so IsSuccess is the property to test
        /// first.
        /// </summary>
        public sealed class GenerateResult
        {
            public bool IsSuccess { get; private init; }
            public byte[]? ImageBytes { get; private init; }
            public ApiErrorResponse? ErrorResponse { get; private init; }
            public VisualSummaryErrorKind ErrorKind { get; private init; }

            public static GenerateResult FromImage(byte[] imageBytes) =>
                new()
                {
                    IsSuccess = true,
                    ImageBytes = imageBytes,
                    ErrorResponse = null
                };

            public static GenerateResult FromError(ApiErrorResponse error) =>
                new()
                {
                    IsSuccess = false,
                    ImageBytes = null,
                    ErrorResponse = error,
                    ErrorKind = VisualSummaryErrorKind.ApiError
                };

            /// <summary>
            /// Network and other faults carry Errno -1 and the exception message, so they differ
            /// from server errors only by ErrorKind.
            /// </summary>
            public static GenerateResult FromException(VisualSummaryErrorKind kind, Exception ex) =>
                new()
                {
                    IsSuccess = false,
                    ImageBytes = null,
                    ErrorResponse = new ApiErrorResponse
                    {
                        Err = true,
                        Errno = -1,
                        Msg = ex.Message,
                        Data = null,
                    },
                    ErrorKind = kind
                };
        }

        /// <summary>批次送審結果：成功帶回 jobId；失敗帶 ErrorResponse（與 GenerateResult 相同分類）。</summary>
        public sealed class BatchSubmitResult
        {
            public bool IsSuccess { get; private init; }
            public string? JobId { get; private init; }
            public ApiErrorResponse? ErrorResponse { get; private init; }
            public VisualSummaryErrorKind ErrorKind { get; private init; }
            /// <summary>An error body from the server is final; network and other faults may be retried.</summary>
            public BatchSubmitError SubmitError => IsSuccess ? BatchSubmitError.None : ErrorKind == VisualSummaryErrorKind.ApiError ? BatchSubmitError.Fatal : BatchSubmitError.Transient;

            public static BatchSubmitResult FromJobId(string jobId) =>
                new() { IsSuccess = true, JobId = jobId };

            public static BatchSubmitResult FromError(ApiErrorResponse error) =>
                new() { IsSuccess = false, ErrorResponse = error, ErrorKind = VisualSummaryErrorKind.ApiError };

            /// <summary>
            /// These kinds are never ApiError, so SubmitError reports them as Transient.
            /// </summary>
            public static BatchSubmitResult FromException(VisualSummaryErrorKind kind, Exception ex) =>
                new()
                {
                    IsSuccess = false,
                    ErrorResponse = new ApiErrorResponse
                    {
                        Err = true,
                        Errno = -1,
                        Msg = ex.Message,
                        Data = null,
                    },
                    ErrorKind = kind
                };
        }
    }

    public sealed class ImageOptions
    {
        /// <summary>
        /// Null and Default both mean that no resolution is sent.
        /// </summary>
        public ImageResolution? Resolution { get; init; }
    }

    public static class ImageResolutionExtensions
    {
        /// <summary>
        /// ImageProvider.OpenAI takes pixel sizes and falls back to "auto"; every other provider
        /// takes 1K, 2K or 4K labels and falls back to "1K". Example: K4 gives "3840x2160" for the
        /// first and "4K" for the rest.
        /// </summary>
        public static string ToApiValue(this ImageResolution resolution, ImageProvider provider)
        {
            if (provider == ImageProvider.OpenAI)
            {
                return resolution switch
                {
                    ImageResolution.K1 => "1024x1024",
                    ImageResolution.K2 => "2048x2048",
                    ImageResolution.K4 => "3840x2160",
                    _ => "auto",
                };
            }

            return resolution switch
            {
                ImageResolution.K1 => "1K",
                ImageResolution.K2 => "2K",
                ImageResolution.K4 => "4K",
                _ => "1K"
            };
        }
    }
}
