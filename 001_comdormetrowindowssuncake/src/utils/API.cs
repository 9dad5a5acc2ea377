using com.dormetro.windows.suncake.enums;
using com.dormetro.windows.suncake.interfaces;
using com.dormetro.windows.suncake.structs;
using System.Net;
using System.Net.Http.Headers;
using System.Text;

namespace com.dormetro.windows.suncake.utils;

/// <summary>
/// Process-wide HTTP state: site, version, licence mode, token, proxy and timeout are static, so
/// every caller in the process shares the last value set.
/// </summary>
public static class API
{
  private static HttpClientHandler? _HttpClientHandler;
  private static HttpClient HttpClient;
  private static string _token = null!;
  private static ApiSiteEnum? _apiSite;
  private static ApiVersionEnum? _apiVersion;
  private static LicenseModeEnum _licenseMode = LicenseModeEnum.Standard;

  /// <summary>
  /// 自訂 production 環境的 URL（當 LicenseMode 為 Standard 且 ApiSite 為 Production 時使用）
  /// </summary>
  private static string? _customProductionUrl = string.Empty;

  /// <summary>
  /// timeout 時間
  /// </summary>
  private static int _timeout = 30;

  /// <summary>
  /// Runs before any static member is used; afterwards the fields can never be null again, so the
  /// null checks only matter on this first run.
  /// </summary>
  static API()
  {
    if (_apiSite == null)
    {
      SetApiSite(ApiSiteEnum.Developer);
    }

    if (_apiVersion == null)
    {
      SetApiVersion(ApiVersionEnum.V1);
    }

    // Built without a proxy; a later SetProxy or SetTimeout replaces this client.
    HttpClient = new HttpClient()
    {
      Timeout = TimeSpan.FromSeconds(_timeout)
    };
  }

  /// <summary>
  /// 設定快取控制標頭
  /// </summary>
  /// <param name="request">HTTP 請求訊息</param>
  /// <param name="disableCache">是否禁用快取</param>
  private static void SetCacheControlHeaders(HttpRequestMessage request, bool disableCache)
  {
    if (disableCache)
    {
      request.Headers.Add("Cache-Control", "no-cache, no-store, must-revalidate");
      request.Headers.Add("Pragma", "no-cache");
    }
  }

  /// <summary>
  /// 設定 proxy
  /// </summary>
  /// <param name="address">proxy 位置</param>
  /// <param name="username">proxy 帳號</param>
  /// <param name="password">proxy 密碼</param>
  /// <param name="bypassOnLocal">是否略過本地 proxy</param>
  public static void SetProxy(string address, string username, string password, bool bypassOnLocal = false)
  {
    // Replaces the shared HttpClient with a new proxied one, so requests already in flight keep
    // using the old client and the old instance is not disposed.
    var webProxy = new WebProxy(address, bypassOnLocal)
    {
      Credentials = new NetworkCredential(username, password)
    };

    _HttpClientHandler = new HttpClientHandler()
    {
      Proxy = webProxy,
      UseProxy = true
    };

    HttpClient = new HttpClient(_HttpClientHandler)
    {
      Timeout = TimeSpan.FromSeconds(_timeout)
    };
  }

  /// <summary>
  /// 設定 proxy
  /// </summary>
  /// <param name="proxy">proxy 物件</param>
  public static void SetProxy(WebProxy proxy)
  {
    // 建立 HttpClientHandler 並設定 proxy
    _HttpClientHandler = new HttpClientHandler()
    {
      Proxy = proxy,
      UseProxy = true
    };

    // 建立 HttpClient 並設定 handler
    HttpClient = new HttpClient(_HttpClientHandler)
    {
      Timeout = TimeSpan.FromSeconds(_timeout)
    };
  }

  /// <summary>
  /// 設定授權模式（Standard / Enterprise）
  /// </summary>
  public static void SetLicenseMode(LicenseModeEnum licenseMode)
  {
    _licenseMode = licenseMode;
  }

  /// <summary>
  /// 設定儲存於 API 的環境（必須等於授權模式），預設使用 Developer，版本使用 V1
  /// </summary>
  /// <param name="apiSite">ApiSiteEnum</param>
  public static void SetApiSite(ApiSiteEnum apiSite)
  {
    _apiSite = apiSite;
  }

  /// <summary>
  /// 設定 Standard 模式下 API Site 為 Production 時使用的 URL
  /// </summary>
  /// <param name="productionUrl">Production 環境的 URL</param>
  public static void SetProductionUrl(string productionUrl)
  {
    _customProductionUrl = productionUrl;
  }

  /// <summary>
  /// 清除自訂的 Production URL，恢復為預設值（https://live-api.translate.example）
  /// </summary>
  public static void ClearProductionUrl()
  {
    _customProductionUrl = string.Empty;
  }

  /// <summary>
  /// 設定 timeout 時間
  /// </summary>
  /// <param name="timeout">timeout 時間</param>
  public static void SetTimeout(int timeout)
  {
    // Stores the field and replaces the shared client, since a client that has sent a request
    // cannot change its timeout; a client created later by SetProxy keeps the same timeout.
    // HttpClient rejects zero or negative seconds, so such values throw here.
    _timeout = timeout;
    HttpClient = _HttpClientHandler != null
      ? new HttpClient(_HttpClientHandler) { Timeout = TimeSpan.FromSeconds(_timeout) }
      : new HttpClient() { Timeout = TimeSpan.FromSeconds(_timeout) };
  }

  /// <summary>
  /// 設定儲存於 API 的版本，預設使用 Developer，版本使用 V1
  /// </summary>
  /// <param name="apiVersion">ApiVersionEnum</param>
  public static void SetApiVersion(ApiVersionEnum apiVersion)
  {
    _apiVersion = apiVersion;
  }

  /// <summary>
  /// 設定 token
  /// </summary>
  public static void SetToken(string token)
  {
    _token = token;
  }

  public static string GetUrl(string apiName)
  {
    const string Separator = "/";

    ReadOnlySpan<string> urlDivisions =
    [
      GetApiSite(),
      GetApiVersion(),
      apiName,
    ];

    return string.Join(Separator, urlDivisions);
  }

  /// <summary>
  /// Standard mode picks the URL by environment. In Enterprise mode Developer and PreProduction
  /// share one URL, and the custom production URL is never used.
  /// </summary>
  private static string GetApiSite() => _licenseMode switch
  {
    LicenseModeEnum.Standard => _apiSite switch
    {
      ApiSiteEnum.Developer => "https://dev-api.translate.example",
      ApiSiteEnum.Production => GetProductionUrl(),
      ApiSiteEnum.PreProduction => "https://pp2-api.translate.example",
      _ => string.Empty
    },
    LicenseModeEnum.Enterprise => _apiSite switch
    {
      ApiSiteEnum.Developer => "https://live-api.plpe.translate.example",
      ApiSiteEnum.Production => "https://live-api.lpe.translate.example",
      ApiSiteEnum.PreProduction => "https://live-api.plpe.translate.example",
      _ => string.Empty
    },
    _ => string.Empty
  };

  /// <summary>
  /// 取得 Production 環境的 URL
  /// </summary>
  private static string GetProductionUrl()
  {
    // Null or empty both fall back to the default, so ClearProductionUrl and never setting one
    // behave the same.
    if (!string.IsNullOrEmpty(_customProductionUrl))
    {
      return _customProductionUrl;
    }

    return "https://live-api.translate.example";
  }

  private static string GetApiVersion() => _apiVersion switch
  {
    ApiVersionEnum.V1 => "v1",
    _ => string.Empty
  };

  /// <summary>
  /// Never throws for transport or HTTP failures: a non-2xx status or an exception becomes a result
  /// with isApiResponse false, so isSuccess is false. The token is sent only when needToken is set
  /// and a non-empty token exists.
  /// </summary>
  public static async Task<ResponseMessage?> GetResult(HttpMethod httpMethod, string url, bool needToken = false)
  {
    using var request = new HttpRequestMessage(httpMethod, url);

    if (needToken && !string.IsNullOrEmpty(_token))
    {
      request.Headers.Add("Authorization", $"Bearer {_token}");
    }

    try
    {
      using var response = await HttpClient.SendAsync(request);
      var responseString = await response.Content.ReadAsStringAsync();
      if (response.IsSuccessStatusCode)
      {
        // A 2xx body that is not the expected JSON throws inside the try and is reported as "API
        // Request Exception".
        var apiResult = FromApiResponseJson(responseString);
        return apiResult;
      }

      return new ResponseMessage
      {
        isApiResponse = false,
        message = $"API Request Failed : StatusCode: {response.StatusCode}"
      };
    }
    catch (Exception ex)
    {
      return new ResponseMessage
      {
        isApiResponse = false,
        message = $"API Request Exception : {ex.Message}"
      };
    }
  }

  /// <summary>
  /// Form values are appended to the URL only for GET; every other method sends the whole DTO as
  /// JSON instead, so the form pairs are used for GET alone.
  /// </summary>
  public static async Task<ResponseMessage?> GetResult<T>(
    HttpMethod httpMethod,
    T dto,
    string url,
    bool needToken = false) where T : IDto
  {
    // Kept constant so every DTO request asks intermediaries not to cache.
    const bool disableCache = true;

    List<KeyValuePair<string, string>> formData = dto.ToFormData();

    if (httpMethod == HttpMethod.Get)
    {
      // Keys and values are URL-encoded before joining. For example, {id = "a1"} gives "url?id=a1".
      url = formData.Count > 0
        ? $"{url}?{string.Join("&", formData.Select(result => $"{Uri.EscapeDataString(result.Key)}={Uri.EscapeDataString(result.Value ?? string.Empty)}"))}"
        : url;
    }

    using var request = new HttpRequestMessage(httpMethod, url);

    // 設定快取控制標頭
    SetCacheControlHeaders(request, disableCache);

    if (needToken && !string.IsNullOrEmpty(_token))
    {
      request.Headers.Add("Authorization", $"Bearer {_token}");
    }

    if (httpMethod != HttpMethod.Get)
    {
      var jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(dto);
      request.Content = new StringContent(jsonString, Encoding.UTF8, "application/json");
    }

    try
    {
      using var response = await HttpClient.SendAsync(request);
      var responseString = await response.Content.ReadAsStringAsync();
      if (response.IsSuccessStatusCode)
      {
        var apiResult = FromApiResponseJson(responseString);
        return apiResult;
      }

      return new ResponseMessage
      {
        isApiResponse = false,
        message = $"API Request Failed : StatusCode: {response.StatusCode}"
      };
    }
    catch (Exception ex)
    {
      return new ResponseMessage
      {
        isApiResponse = false,
        message = $"API Request Exception : {ex.Message}"
      };
    }
  }

  /// <summary>
  /// Marks any parsed body as an API response, so isSuccess then depends only on the statusCode in
  /// the body. A body of "null" makes the deserialized value null, and reading its fields throws.
  /// </summary>
  public static ResponseMessage FromApiResponseJson(string json)
  {
    ResponseMessage apiResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<ResponseMessage>(json);

    return new ResponseMessage
    {
      statusCode = apiResponse.statusCode,
      message = apiResponse.message,
      data = apiResponse.data,
      isApiResponse = true
    };
  }
}
