/*
 * Sends audio to a cloud batch transcription endpoint and polls for the transcript, using one
 * shared HttpClient plus an endpoint and a token held in static fields. SetApiSite, SetEndpoint
 * and SetToken affect every later call. GetResultAsync builds its URL from whatever endpoint is
 * current, so one job must be uploaded and polled under the same endpoint. Both calls read the
 * reply as an Envelope and return failures as result objects; they rethrow only a cancellation
 * requested through their own token.
 */
using System.Globalization;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using com.dormetro.windows.license.enums;

namespace Pelbenor.ai.Core.Features.FileTranscriptionModule.Services;

/// <summary>
/// Static client for the cloud batch transcription endpoint, built like VisualizedImageService:
/// one process-wide endpoint and token. UploadAsync sends one audio file with its options and gets
/// a job id back; GetResultAsync polls that job until the transcript JSON is ready.
/// </summary>
public static class TranscriptionBatchApiService
{
    /// <summary>
    /// Maps each license-portal site to its batch URL; _endpoint starts at the Production entry.
    /// </summary>
    private static readonly IReadOnlyDictionary<LicensePortalApiSiteEnum, string> EndpointMap = new Dictionary<LicensePortalApiSiteEnum, string>
    {
        { LicensePortalApiSiteEnum.Developer, "https://rp-api-dev.example/core/api/transcription/batch" },
        { LicensePortalApiSiteEnum.PreProduction, "https://rp-api-pp.example/core/api/transcription/batch" },
        { LicensePortalApiSiteEnum.Production, "https://rp-api.example/core/api/transcription/batch" },
    };

    /// <summary>
    /// One client serves all calls. The ten-minute timeout covers each whole upload or poll;
    /// running past it raises a TaskCanceledException that Classify reports as Timeout.
    /// </summary>
    private static readonly HttpClient HttpClient = new() { Timeout = TimeSpan.FromMinutes(10) };
    /// <summary>
    /// CamelCase names the serialized upload options. Case-insensitive matching lets reply fields
    /// such as jobID or executionStatus bind to the Envelope properties.
    /// </summary>
    private static readonly JsonSerializerOptions JsonOptions = new() { PropertyNameCaseInsensitive = true, PropertyNamingPolicy = JsonNamingPolicy.CamelCase };
    private static string _endpoint = EndpointMap[LicensePortalApiSiteEnum.Production];
    private static string _token = "";

    public static string CurrentEndpoint => _endpoint;

    public static void SetToken(string token) => _token = token;

    /// <summary>A site missing from the map leaves the endpoint as it was.</summary>
    public static void SetApiSite(LicensePortalApiSiteEnum apiSite)
    {
        if (EndpointMap.TryGetValue(apiSite, out var endpoint))
            _endpoint = endpoint;
    }

    /// <summary>Points the client at another server, e.g. the stand-in on this machine.</summary>
    public static void SetEndpoint(string endpoint) => _endpoint = endpoint;

    /// <summary>
    /// The reply shape both calls share: an error flag, an optional error number and message, and a
    /// data block.
    /// </summary>
    private sealed class Envelope
    {
        public bool Err { get; set; }
        public int? Errno { get; set; }
        public string? Msg { get; set; }
        public EnvelopeData? Data { get; set; }
    }

    private sealed class EnvelopeData
    {
        public string? JobID { get; set; }
        public int? ExecutionStatus { get; set; }
        /// <summary>
        /// Kept as raw JSON because the transcript may arrive either as a JSON string or as an
        /// object.
        /// </summary>
        public JsonElement? Result { get; set; }
    }

    private static HttpRequestMessage NewRequest(HttpMethod method, string url)
    {
        var request = new HttpRequestMessage(method, url);
        // Every request carries the current UI culture name, e.g. en-US, in a lang header; the
        // token, when set, becomes the whole Authorization value.
        request.Headers.Add("lang", CultureInfo.CurrentUICulture.Name);
        if (!string.IsNullOrEmpty(_token))
            request.Headers.Add("Authorization", _token);
        return request;
    }

    /// <summary>
    /// Uploads the audio. An error body on a 4xx answer is a rejection (bad audio, quota) that a
    /// retry won't change; any other error body or a network fault may be retried.
    /// </summary>
    public static async Task<TranscriptionUploadResult> UploadAsync(string filePath, TranscriptionUploadOptions options, CancellationToken ct = default)
    {
        try
        {
            using var request = NewRequest(HttpMethod.Post, _endpoint);
            using var form = new MultipartFormDataContent();
            // The file stream stays open until the send finishes. The form owns the StreamContent
            // and releases it when it is disposed at the end of the method.
            await using var audio = File.OpenRead(filePath);
            var audioContent = new StreamContent(audio);
            audioContent.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
            form.Add(audioContent, "audio", Path.GetFileName(filePath));
            form.Add(new StringContent(JsonSerializer.Serialize(options, JsonOptions), Encoding.UTF8, "application/json"), "options");
            request.Content = form;

            using var response = await HttpClient.SendAsync(request, ct);
            var body = await response.Content.ReadAsStringAsync(ct);
            var parsed = TryParse(body);
            // Success needs both Err false and a non-empty job id, so a 200 reply without a job id
            // falls through to the error path.
            if (parsed is { Err: false } && !string.IsNullOrEmpty(parsed.Data?.JobID))
                return TranscriptionUploadResult.FromJobId(parsed.Data!.JobID!);

            // Fallbacks when the body is no envelope: a 503 with an empty body gives Errno 503 and
            // the reason phrase as Msg, and a non-JSON body becomes the Msg itself.
            var error = new TranscriptionApiError
            {
                Err = true,
                Errno = parsed?.Errno ?? (int)response.StatusCode,
                Msg = parsed?.Msg ?? (string.IsNullOrEmpty(body) ? response.ReasonPhrase : body),
            };
            var status = (int)response.StatusCode;
            // Only a 4xx whose body parsed as an envelope is tagged Rejected. A 4xx HTML page, any
            // 5xx, or a 200 without a job id goes through FromError.
            return status is >= 400 and < 500 && parsed is not null
                ? TranscriptionUploadResult.FromTransient(TranscriptionErrorKind.Rejected, error)
                : TranscriptionUploadResult.FromError(error);
        }
        catch (OperationCanceledException) when (ct.IsCancellationRequested)
        {
            // Cancellation requested by the caller propagates. Other cancellations, such as the
            // client timeout, fall to the next catch.
            throw;
        }
        catch (Exception ex)
        {
            return TranscriptionUploadResult.FromException(Classify(ex), ex);
        }
    }

    /// <summary>
    /// Polls one job: executionStatus 3 with a result is completed, 4 or 5 (or an error body) is
    /// failed, anything else is still pending. Network faults are transient.
    /// </summary>
    public static async Task<TranscriptionFetchResult> GetResultAsync(string jobId, CancellationToken ct = default)
    {
        try
        {
            using var request = NewRequest(HttpMethod.Get, ResultEndpoint(jobId));
            using var response = await HttpClient.SendAsync(request, ct);
            var body = await response.Content.ReadAsStringAsync(ct);
            var parsed = TryParse(body);
            // An unreadable body, such as a gateway error page, counts as a transient fault of
            // kind Other; the HTTP status code itself is not checked.
            if (parsed is null)
                return TranscriptionFetchResult.Transient(TranscriptionErrorKind.Other);

            // -1 stands for a missing data block or status. Unless Err is set, it ends up as
            // Pending(-1).
            var status = parsed.Data?.ExecutionStatus ?? -1;
            if (parsed.Err || status is 4 or 5)
            {
                return TranscriptionFetchResult.Failed(new TranscriptionApiError
                {
                    Err = true,
                    Errno = parsed.Errno ?? -1,
                    Msg = parsed.Msg,
                });
            }

            if (status == 3 && parsed.Data?.Result is { } result)
            {
                // A string result is returned unwrapped; an object result is returned as its raw
                // JSON text.
                return TranscriptionFetchResult.Completed(result.ValueKind == JsonValueKind.String ? result.GetString() ?? "" : result.GetRawText());
            }

            // Status 3 without a result also lands here, as Pending(3).
            return TranscriptionFetchResult.Pending(status);
        }
        catch (OperationCanceledException) when (ct.IsCancellationRequested)
        {
            throw;
        }
        catch (Exception ex)
        {
            return TranscriptionFetchResult.Transient(Classify(ex), ex);
        }
    }

    private static Envelope? TryParse(string body)
    {
        try
        {
            return JsonSerializer.Deserialize<Envelope>(body, JsonOptions);
        }
        catch (JsonException)
        {
            return null;
        }
    }

    /// <summary>".../transcription/batch" with job "a b" gives ".../transcription/result/a%20b".</summary>
    private static string ResultEndpoint(string jobId)
    {
        // The match ignores case and takes the last /batch. An endpoint without /batch keeps its
        // whole URL and gets /result/{id} appended.
        var index = _endpoint.LastIndexOf("/batch", StringComparison.OrdinalIgnoreCase);
        var baseUrl = index >= 0 ? _endpoint[..index] : _endpoint;
        return $"{baseUrl}/result/{Uri.EscapeDataString(jobId)}";
    }

    private static TranscriptionErrorKind Classify(Exception ex)
    {
        // Walks the inner-exception chain because HttpClient wraps socket errors; the first
        // SocketException found decides the kind. Without one, only the outermost exception type
        // counts.
        for (var inner = ex; inner is not null; inner = inner.InnerException)
        {
            if (inner is SocketException se)
            {
                return se.SocketErrorCode is SocketError.HostNotFound or SocketError.NetworkDown or SocketError.NetworkUnreachable
                    ? TranscriptionErrorKind.NoInternet
                    : TranscriptionErrorKind.ConnectionLost;
            }
        }
        return ex switch
        {
            TaskCanceledException => TranscriptionErrorKind.Timeout,
            HttpRequestException or IOException => TranscriptionErrorKind.ConnectionLost,
            _ => TranscriptionErrorKind.Other,
        };
    }
}
