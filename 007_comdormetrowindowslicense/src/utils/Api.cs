/*
 * Sends the licensing backend's HTTP requests through one static gateway. Callers first set the
 * product, site, timeout, proxy and token through the setters, then build endpoint URLs with
 * GetUrl and call one of the GetResult methods. Each request method adds the same standard
 * headers, sends through the shared client, and turns the outcome into a ResponseMessage,
 * deserializing JSON or base64-wrapping binary bodies on success. Failures pass through
 * HandleHttpError or HandleRequestException, which share one static consecutive-failure counter
 * that any success resets and that raises the error state to NotAccept. Diagnostic text goes out
 * only through the OnLogMessage event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using com.dormetro.windows.license.enums;
using com.dormetro.windows.license.structs;
using Newtonsoft.Json;

namespace com.dormetro.windows.license.utils {
    public static class Api {
        /// <summary>
        /// Shared by both clients below, so a proxy swap reaches every request without rebuilding
        /// either client.
        /// </summary>
        private static readonly SwappableHttpMessageHandler _swappableHandler;

        /// <summary>
        /// Client used by every request method in this class; SetTimeout changes only this one.
        /// </summary>
        private static readonly HttpClient _httpClient;
        /// <summary>
        /// Exposed through the HttpClient property for outside callers; it keeps the timeout set in
        /// the static constructor because SetTimeout does not touch it.
        /// </summary>
        private static readonly HttpClient _publicClient;
        private const string URL_STRING_FORMAT = "{0}/{1}/{2}/{3}";

        /// <summary>
        /// Limit for consecutive failures across all request methods. Reaching it turns an
        /// unclassified failure into NotAccept, and any successful status resets failCount to 0.
        /// </summary>
        private static readonly int _maxFailCount = 2;
        private static int failCount;
        /// <summary>
        /// Null until SetApiSite is called; ApiSite reads it as Production in the meantime.
        /// </summary>
        private static LicensePortalApiSiteEnum? _apiSite;

        public static string Token { get; set; }
        public static HttpClient HttpClient => _publicClient;

        public static double? Timeout { get; private set; }

        public static string ProductVersion { get; private set; }

        public static ProductCodeEnum ProductCodeEnum { get; private set; }

        public static string ProductName { get; private set; }

        static Api () {
            // Timeout is always null when the type initializer runs, so both clients start at 60
            // seconds.
            if (!Timeout.HasValue) {
                Timeout = 60;
            }

            _swappableHandler = new SwappableHttpMessageHandler(new HttpClientHandler());
            // Passing false for disposeHandler keeps the shared handler alive if either client is
            // disposed.
            _httpClient = new HttpClient(_swappableHandler, false) {
              Timeout = TimeSpan.FromSeconds(Timeout.Value),
            };
            _publicClient = new HttpClient(_swappableHandler, false) {
              Timeout = TimeSpan.FromSeconds(Timeout.Value),
            };
        }

        /// <summary>
        ///   設置全域產品版本
        /// </summary>
        public static void SetProductVersion (string productVersion) {
            ProductVersion = productVersion;
        }

        /// <summary>
        ///   API 站點設定（私有 setter，透過 SetApiSite 方法設定）
        /// </summary>
        public static LicensePortalApiSiteEnum ApiSite {
            get => _apiSite ?? LicensePortalApiSiteEnum.Production;
            private set => _apiSite = value;
        }

        /// <summary>
        ///   唯一的 API 站點設定入口，外部使用者只能透過此方法設定站點
        /// </summary>
        public static void SetApiSite (LicensePortalApiSiteEnum apiSite) {
            ApiSite = apiSite;
        }

        /// <summary>
        ///   設置全域產品類型
        /// </summary>
        public static void SetProductCode (ProductCodeEnum productCodeEnum) {
            ProductCodeEnum = productCodeEnum;
            // Unrecognized codes still yield a non-null value for the Product-Name header.
            ProductName = productCodeEnum switch {
              ProductCodeEnum.SNAP_CAPTURE_OCR => "SnapCapture OCR",
              ProductCodeEnum.VOCAL_ASSISTANT => "Pelbenor.ai",
              _ => "Unknown Product",
            };
        }

        /// <summary>
        ///   設置授權相關 API 的請求超時時間（單位：秒，預設 60 秒）。
        ///   <para>
        ///     若 HttpClient 已開始送出請求，則無法修改，維持原設定並記錄日誌。
        ///   </para>
        /// </summary>
        public static void SetTimeout (int timeout) {
            try {
                // The client is changed first, so Timeout only changes once the client accepts the
                // value. HttpClient rejects timeout changes after its first request, and that case
                // lands in the catch.
                _httpClient.Timeout = TimeSpan.FromSeconds(timeout);
                Timeout = timeout;
            } catch (InvalidOperationException ex) {
                Log($"SetTimeout 無法套用（HttpClient 已開始送出請求），維持原設定 {Timeout} 秒: {ex.Message}");
            }
        }

        public static void SetProxy (string address, string username, string password, bool bypassOnLocal = false) {
            // With bypassOnLocal true, local addresses skip the proxy; the credentials are sent to
            // the proxy, not to the backend.
            var proxy = new WebProxy(address, bypassOnLocal) {
              Credentials = new NetworkCredential(username, password)
            };

            var newHandler = new HttpClientHandler {
              Proxy = proxy,
              UseProxy = true,
            };

            // Installed into the handler both clients share, so later requests through either
            // client go through the proxy.
            _swappableHandler.Swap(newHandler);
        }

        /// <summary>
        /// Same as the overload above, but the caller supplies the proxy with its own credentials
        /// and bypass rules.
        /// </summary>
        public static void SetProxy (WebProxy proxy) {
            var newHandler = new HttpClientHandler {
                Proxy = proxy,
                UseProxy = true,
            };

            _swappableHandler.Swap(newHandler);
        }

        /// <summary>
        ///   自訂後端 domain（例如 http://127.0.0.1:5080），設定後取代站點對應的 domain；null 還原
        /// </summary>
        public static string CustomApiDomain { get; set; }

        public static string GetApiSiteDomain (LicenseModeEnum mode) {
            // A non-empty custom domain wins over any site; setting it to null or empty returns to
            // the site lookup.
            if (!string.IsNullOrEmpty(CustomApiDomain)) {
                return CustomApiDomain;
            }
            // When no site was set, ApiSite yields Production, so both branches resolve the site
            // the same way.
            if (!_apiSite.HasValue) {
                return BackendApi.GetDomain(mode, ApiSite);
            }

            return BackendApi.GetDomain(mode, _apiSite!.Value);
        }

        public static string GetApiSiteURL (LicenseModeEnum mode) {
            if (!string.IsNullOrEmpty(CustomApiDomain)) {
                // Only /api is appended here; the version and prefix segments are added by GetUrl.
                return CustomApiDomain + "/api";
            }
            if (!_apiSite.HasValue) {
                return BackendApi.GetApiBaseUrl(mode, ApiSite);
            }

            return BackendApi.GetApiBaseUrl(mode, _apiSite!.Value);
        }

        /// <summary>使用預設 Personal 模式產生授權 API URL，保留向後兼容</summary>
        public static string GetUrl(string apiName, string version = "v1", string prefixKey = "user") {
            // Example: with CustomApiDomain set to D and apiName login, this yields
            // D/api/v1/user/login.
            return string.Join("/", GetApiSiteURL(LicenseModeEnum.Personal), version, prefixKey, apiName);
        }

        /// <summary>依傳入的授權模式產生 API URL</summary>
        public static string GetUrl(string apiName, LicenseModeEnum mode, string version = "v1", string prefixKey = "user") {
            // Joins the segments the same way as the overload above; only the mode passed to the
            // site lookup differs.
            return string.Join("/", GetApiSiteURL(mode), version, prefixKey, apiName);
        }

        /// <summary>
        ///   設置緩存控制標頭，防止快取代理或瀏覽器快取
        /// </summary>
        private static void SetCacheControlHeaders (HttpRequestMessage request, bool disableCache) {
            // The only caller, AddStandardHeaders, passes true, so every request built here
            // carries both headers.
            if (disableCache) {
                // 要求不快取：no-cache（使用快取前需驗證）、no-store（完全不快取）、must-revalidate（強制驗證）
                request.Headers.Add("Cache-Control", "no-cache, no-store, must-revalidate");

                // HTTP/1.0 相容的不快取標頭
                request.Headers.Add("Pragma", "no-cache");
            }
        }

        /// <summary>重置失敗次數（當 API 請求成功時調用）</summary>
        private static void ResetFailCount () {
            failCount = 0;
        }
        /// <summary>根據異常類型分類網路錯誤</summary>
        private static HttpErrorStateEnum ClassifyNetworkError(Exception ex) {
            // 檢查常見的網路異常類型
            switch (ex) {
                // A cancellation with an inner exception is classified by that cause; one without
                // is taken as the client timeout.
                case TaskCanceledException tce:
                    // TaskCanceledException 通常表示超時
                    return tce.InnerException is not null ? ClassifyNetworkError(tce.InnerException)
                                                          : HttpErrorStateEnum.ServerResponseTimeout;
                // This pattern must stay above the plain HttpRequestException case, which would
                // otherwise take socket failures too.
                case HttpRequestException { InnerException: SocketException sockEx }:
                    return ClassifyNetworkError(sockEx);
                case HttpRequestException:
                    // 檢查是否為SSL相關錯誤
                    return ex.Message.Contains("SSL") || ex.Message.Contains("certificate") || ex.Message.Contains("TLS")
                           ? HttpErrorStateEnum.SslError
                           : HttpErrorStateEnum.Accept;
                case WebException webEx:
                    // WebException 通常表示網路連線問題
                    if (webEx.Status == WebExceptionStatus.Timeout) {
                        return HttpErrorStateEnum.ServerResponseTimeout;
                    }
                    if (webEx.Status == WebExceptionStatus.ConnectFailure ||
                        webEx.Status == WebExceptionStatus.NameResolutionFailure ||
                        webEx.Status == WebExceptionStatus.UnknownError || webEx.Status == WebExceptionStatus.RequestCanceled) {
                        return HttpErrorStateEnum.NetworkError;
                    }
                    // Other WebException statuses leave the switch and end as Accept.
                    break;
                case SocketException socketEx:
                    // Socket 異常
                    if (socketEx.SocketErrorCode == SocketError.TimedOut) {
                        return HttpErrorStateEnum.ServerResponseTimeout;
                    }
                    if (socketEx.SocketErrorCode == SocketError.ConnectionRefused) {
                        return HttpErrorStateEnum.ConnectionRefused;
                    }
                    // Any other socket error code counts as a general network error.
                    return HttpErrorStateEnum.NetworkError;
            }

            // 其他未知異常
            return HttpErrorStateEnum.Accept; // 保持原有行為作為後備
        }

        /// <summary>獲取異常對應的錯誤訊息</summary>
        private static string GetExceptionErrorMessage(Exception ex, HttpErrorStateEnum errorState) {
            // The prefix follows the classified state, so the same exception message is labelled
            // by its category.
            return errorState switch {
              HttpErrorStateEnum.ServerResponseTimeout => $"伺服器回應逾時: {ex.Message}",
              HttpErrorStateEnum.ConnectionRefused => $"伺服器拒絕連線: {ex.Message}",
              HttpErrorStateEnum.SslError => $"SSL/TLS 錯誤: {ex.Message}",
              HttpErrorStateEnum.NetworkError => $"網路連線錯誤: {ex.Message}",
              _ => $"API 請求異常: {ex.Message}"
            };
        }

        /// <summary>
        ///   Log事件 - 外部可以訂閱這個事件來獲取詳細的Api類內部日誌
        /// </summary>
        public static event EventHandler<string> OnLogMessage;

        /// <summary>
        ///   內部Log方法
        /// </summary>
        private static void Log(string message) {
            try {
                // The sender is null because the class is static. Subscriber exceptions are
                // swallowed so logging can never turn a request into a failure.
                OnLogMessage?.Invoke(null, message);
            } catch (Exception) {
                // 安靜地忽略日誌錯誤
            }
        }

        /// <summary>
        ///   添加標準HTTP請求標頭
        /// </summary>
        private static void AddStandardHeaders(HttpRequestMessage request, string lang, bool includeAuth = true) {
            request.Headers.Add("Accept", "application/json");
            request.Headers.Add("lang", lang);
            request.Headers.Add("Country", SystemInfo.GetCountry());
            request.Headers.Add("OS-Type", "Windows");
            request.Headers.Add("OS-Version", SystemInfo.GetOSVersionDetails());
            request.Headers.Add("Product-Name", ProductName);
            request.Headers.Add("Product-Version", ProductVersion);

            SetCacheControlHeaders(request, true);

            if (includeAuth) {
                // Read once into a local, so the check and the header use the same value even if
                // Token changes in between.
                var tk = Token;
                if (!string.IsNullOrEmpty(tk)) {
                    // A null or empty token sends no Authorization header rather than an empty
                    // bearer.
                    request.Headers.Add("Authorization", $"Bearer {tk}");
                }
            }
        }

        /// <summary>
        ///   統一的HTTP錯誤處理方法
        /// </summary>
        private static ResponseMessage HandleHttpError(HttpStatusCode statusCode, string result, string url, string operationContext = "API 請求") {
            // Starts as Accept and is raised to NotAccept only once the shared counter reaches the
            // limit.
            var errorState = HttpErrorStateEnum.Accept;
            var errorMsg = $"{operationContext}失敗 : StatusCode: {statusCode}";

            Log($"{operationContext}失敗 - URL: {url}, StatusCode: {statusCode}, Response: {result}");

            // Example: two non-success responses in a row give failCount 1 (Accept), then 2
            // (NotAccept). Every further failure stays NotAccept until a success resets the
            // counter.
            failCount++;
            if (failCount >= _maxFailCount) {
                errorState = HttpErrorStateEnum.NotAccept;
                Log($"API 全域連續失敗次數達到上限 - FailCount: {failCount}, URL: {url}");
            }

            return new ResponseMessage {
              err = true,
              msg = errorMsg,
              httpErrorState = errorState
            };
        }

        /// <summary>
        ///   統一的HTTP請求結果處理（用於回傳 ResponseMessage 的方法）
        /// </summary>
        private static ResponseMessage HandleRequestException(Exception ex, string url) {
            var errorState = ClassifyNetworkError(ex);
            var errorMsg = GetExceptionErrorMessage(ex, errorState);

            Log($"API 請求異常 - URL: {url}, Error: {errorMsg}, Exception: {ex.GetType().Name}");

            // Classified network errors (timeout, refused, SSL, network) are reported as such and
            // leave the counter untouched; only unclassified exceptions count.
            if (errorState == HttpErrorStateEnum.Accept) {
                failCount++;
                if (failCount >= _maxFailCount) {
                    errorState = HttpErrorStateEnum.NotAccept;
                    Log($"API 全域連續失敗(異常)次數達到上限 - FailCount: {failCount}, URL: {url}");
                }
            }

            return new ResponseMessage {
              err = true,
              msg = errorMsg,
              httpErrorState = errorState
            };
        }

        public static async Task<ResponseMessage> GetResult(HttpMethod httpMethod, List<KeyValuePair<string, string>> data, string url, string lang) {
            // data must not be null even for GET, since its Count is read. Keys and values are
            // escaped and null becomes empty, so the pair (q, "a b") appends ?q=a%20b.
            if (httpMethod == HttpMethod.Get && data.Count > 0) {
                url = $"{url}?{string.Join("&", data.Select(result => $"{Uri.EscapeDataString(result.Key ?? "")}={Uri.EscapeDataString(result.Value ?? "")}"))}";
            }

            // 檢查是否為登入請求，登入請求不附上 Authorization header
            var isLoginURL = Regex.IsMatch(url, @"(social/apple/webkit/loginByResultToken|social/google/app/signin|login)$");

            // The end-anchored login pattern is tested after the query is appended, so a GET URL
            // with data never counts as a login. Any URL ending in login, including longer words
            // ending that way, skips the Authorization header.
            using (var request = new HttpRequestMessage(httpMethod, url)) {
                // 添加標準headers，依 url 是否需要 token 決定是否附上 Authorization header
                AddStandardHeaders(request, lang, !isLoginURL);

                // Non-GET requests carry the pairs as a form-urlencoded body instead of a query
                // string.
                if (httpMethod != HttpMethod.Get) {
                    request.Content = new FormUrlEncodedContent(data);
                }

                try {
                    // Non-success status codes do not throw here and reach HandleHttpError below;
                    // transport errors and timeouts throw into the catch.
                    var response = await _httpClient.SendAsync(request);
                    var result = await response.Content.ReadAsStringAsync();
                    if (response.IsSuccessStatusCode) {
                        // API 請求成功，重置失敗次數
                        ResetFailCount();
                        // A zip response skips JSON parsing and is returned as base64 text in
                        // data.
                        if (response.Content.Headers.ContentType?.MediaType == "application/zip") {
                            var fileData = await response.Content.ReadAsByteArrayAsync();
                            var returnValue = new ResponseMessage {
                              err = false,
                              msg = "zip data received",
                              errno = 0,
                              data = Convert.ToBase64String(fileData),
                              httpErrorState = HttpErrorStateEnum.Non
                            };

                            return returnValue;
                        }
                        // A body that is not valid JSON, or that deserializes to null, throws
                        // inside the try. It is then reported through HandleRequestException as an
                        // unclassified failure, even though the counter was just reset.
                        var apiResponse = JsonConvert.DeserializeObject<ResponseMessage>(result);

                        if (!apiResponse.err) {
                            if (apiResponse.data != null) {
                                dynamic data1 = apiResponse.data;

                                // The canLogin member is read and the result discarded; the login
                                // response is returned as received.
                                if (isLoginURL) {
                                    _ = data1.canLogin != null;
                                    return apiResponse;
                                }

                                // A logout that returned data is replaced by a bare success
                                // message, which drops the server's data and leaves httpErrorState
                                // at its default.
                                if (url.EndsWith("/logout")) {
                                    return new ResponseMessage {
                                      err = false,
                                      msg = "logout success"
                                    };
                                }
                            }
                        }

                        // Server error bodies and responses without data are returned as parsed.
                        return apiResponse;
                    }

                    // The body text is used only for the log entry; the caller gets a generic
                    // message with the status code.
                    return HandleHttpError(response.StatusCode, result, url);
                } catch (Exception ex) {
                    return HandleRequestException(ex, url);
                }
            }
        }

        /// <summary>
        /// Returns any successful body as base64 in data, whatever its content type. Unlike
        /// GetResult, it always sends the token and never parses JSON.
        /// </summary>
        public static async Task<ResponseMessage> GetResultForFileDownload(HttpMethod httpMethod, List<KeyValuePair<string, string>> data, string url, string lang) {
            if (httpMethod == HttpMethod.Get && data.Count > 0) {
                url = url + "?" + string.Join("&", data.Select(r => Uri.EscapeDataString(r.Key ?? "") + "=" + Uri.EscapeDataString(r.Value ?? "")));
            }

            using (var request = new HttpRequestMessage(httpMethod, url)) {
                // 添加標準headers（檔案下載仍需要授權）
                AddStandardHeaders(request, lang, true);

                if (httpMethod != HttpMethod.Get) {
                    request.Content = new FormUrlEncodedContent(data);
                }

                try {
                    var response = await _httpClient.SendAsync(request);

                    if (response.IsSuccessStatusCode) {
                        // API 請求成功，重置失敗次數
                        ResetFailCount();

                        // 讀取檔案的二進位內容
                        var fileData = await response.Content.ReadAsByteArrayAsync();

                        var returnValue = new ResponseMessage {
                          err = false,
                          msg = "file data received",
                          errno = 0,
                          data = Convert.ToBase64String(fileData),
                          httpErrorState = HttpErrorStateEnum.Non
                        };

                        return returnValue;
                    } else {
                        // The error body is read only here, for the log entry.
                        var result = await response.Content.ReadAsStringAsync();
                        return HandleHttpError(response.StatusCode, result, url, "File download");
                    }
                } catch (Exception ex) {
                    return HandleRequestException(ex, url);
                }
            }
        }

        /// <summary>
        ///   上傳 ZIP 檔案到指定的 API
        /// </summary>
        /// <param name="httpMethod"> HTTP 方法（通常為 POST） </param>
        /// <param name="wordSetTimeStamp"> 詞集時間戳記 </param>
        /// <param name="zipFileData"> ZIP 檔案的二進制數據 </param>
        /// <param name="fileName"> ZIP 檔案名稱（包含副檔名） </param>
        /// <param name="url"> API 端點 URL </param>
        /// <param name="lang"> 語言設定 </param>
        /// <returns> 回應訊息 </returns>
        public static async Task<ResponseMessage> GetResultForZipUpload(HttpMethod httpMethod, string wordSetTimeStamp, byte[] zipFileData, string fileName, string url, string lang) {
            // Invalid input is answered without sending a request and without touching the failure
            // counter.
            if (zipFileData == null || zipFileData.Length == 0) {
                return new ResponseMessage {
                  err = true,
                  msg = "ZIP file data is required and cannot be null or empty"
                };
            }

            if (string.IsNullOrEmpty(fileName)) {
                return new ResponseMessage {
                  err = true,
                  msg = "File name is required and cannot be null or empty"
                };
            }

            // A GET is treated as a caller error and throws instead of returning a
            // ResponseMessage.
            if (httpMethod == HttpMethod.Get) {
                throw new ArgumentException("檔案上傳不能使用 GET 方法", nameof(httpMethod));
            }

            using (var request = new HttpRequestMessage(httpMethod, url)) {
                // 添加標準headers（檔案上傳需要授權）
                AddStandardHeaders(request, lang, true);

                // 建立 multipart/form-data 內容
                var multipartContent = new MultipartFormDataContent();

                // 添加 wordSetTimeStamp 參數
                multipartContent.Add(new StringContent(wordSetTimeStamp), "wordSetTimeStamp");

                // 添加 ZIP 檔案
                var fileContent = new ByteArrayContent(zipFileData);
                // The zip part is labelled application/zip and sent under the field name file with
                // the caller's file name.
                fileContent.Headers.ContentType = MediaTypeHeaderValue.Parse("application/zip");
                multipartContent.Add(fileContent, "file", fileName);

                // Disposing the request at the end of the using block also disposes this content.
                request.Content = multipartContent;

                try {
                    var response = await _httpClient.SendAsync(request);
                    var result = await response.Content.ReadAsStringAsync();

                    if (response.IsSuccessStatusCode) {
                        // API 請求成功，重置失敗次數
                        ResetFailCount();

                        // As in GetResult, unparsable or empty JSON throws into the catch and
                        // counts as an unclassified failure.
                        var apiResponse = JsonConvert.DeserializeObject<ResponseMessage>(result);

                        if (!apiResponse.err) {
                            // On success only the server's data is kept, with a fixed message and
                            // the Non state; a server-side error body is returned unchanged.
                            var returnValue = new ResponseMessage {
                              err = false,
                              msg = "ZIP file uploaded successfully",
                              data = apiResponse.data,
                              httpErrorState = HttpErrorStateEnum.Non
                            };
                            return returnValue;
                        }

                        return apiResponse;
                    }

                    return HandleHttpError(response.StatusCode, result, url, "ZIP upload");
                } catch (Exception ex) {
                    return HandleRequestException(ex, url);
                }
            }
        }

        /// <summary>
        ///   上傳檔案到指定的 API
        /// </summary>
        /// <param name="httpMethod"> HTTP 方法（通常為 POST） </param>
        /// <param name="fileTimestamp"> 檔案時間戳記 </param>
        /// <param name="fileData"> 檔案數據 </param>
        /// <param name="fileName"> 檔案名稱（包含副檔名） </param>
        /// <param name="url"> API 端點 URL </param>
        /// <param name="lang"> 語言設定 </param>
        /// <param name="contentType"> 檔案的 MIME 類型 </param>
        /// <returns> 回應訊息 </returns>
        public static async Task<ResponseMessage> GetResultForFileUpload(HttpMethod httpMethod, string fileTimestamp, byte[] fileData, string fileName, string url, string lang, string contentType = "application/octet-stream") {
            // Same checks and flow as GetResultForZipUpload, but with a caller-chosen content type
            // and a fileTimestamp field.
            if (fileData == null || fileData.Length == 0) {
                return new ResponseMessage {
                  err = true,
                  msg = "File data is required and cannot be null or empty"
                };
            }

            if (string.IsNullOrEmpty(fileName)) {
                return new ResponseMessage {
                  err = true,
                  msg = "File name is required and cannot be null or empty"
                };
            }

            if (httpMethod == HttpMethod.Get) {
                throw new ArgumentException("檔案上傳不能使用 GET 方法", nameof(httpMethod));
            }

            using (var request = new HttpRequestMessage(httpMethod, url)) {
                // 添加標準headers（檔案上傳需要授權）
                AddStandardHeaders(request, lang, true);

                // 建立 multipart/form-data 內容
                var multipartContent = new MultipartFormDataContent();

                // 添加 fileTimestamp 參數
                multipartContent.Add(new StringContent(fileTimestamp), "fileTimestamp");

                // 添加檔案
                var fileContent = new ByteArrayContent(fileData);
                // Parse throws FormatException on a malformed type. This runs outside the try, so
                // the exception reaches the caller instead of becoming a ResponseMessage.
                fileContent.Headers.ContentType = MediaTypeHeaderValue.Parse(contentType);
                multipartContent.Add(fileContent, "file", fileName);

                request.Content = multipartContent;

                try {
                    var response = await _httpClient.SendAsync(request);
                    var result = await response.Content.ReadAsStringAsync();

                    if (response.IsSuccessStatusCode) {
                        // API 請求成功，重置失敗次數
                        ResetFailCount();

                        var apiResponse = JsonConvert.DeserializeObject<ResponseMessage>(result);

                        if (!apiResponse.err) {
                            var returnValue = new ResponseMessage {
                              err = false,
                              msg = "File uploaded successfully",
                              data = apiResponse.data,
                              httpErrorState = HttpErrorStateEnum.Non
                            };
                            return returnValue;
                        }

                        return apiResponse;
                    }

                    return HandleHttpError(response.StatusCode, result, url, "File upload");
                } catch (Exception ex) {
                    return HandleRequestException(ex, url);
                }
            }
        }
    }
}
