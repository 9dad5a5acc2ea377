using System.Net.Http.Json;
using System.Text.Json.Serialization;
using CommunityToolkit.Mvvm.DependencyInjection;
using Microsoft.UI.Dispatching;
using NLog;
using Pelbenor.ai.Core.Diagnostics;
using Pelbenor.ai.Core.NetWorkings;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Services.Interfaces;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.ReleaseNote;

namespace Pelbenor.ai.Core.Services;

/// <summary>
/// release note 服務：決定 /release-note/win 頁面要帶的語系，並依版號判斷是否自動彈出 release note 視窗。
///
/// 規則：
///   - last_seen 存在且 >= 目前版號 → 不彈
///   - api 取到的版號 <= last_seen → 不彈
///   條件皆通過才彈；關窗時 mark seen 為 api 端回傳版號
/// </summary>
public class ReleaseNoteService : IReleaseNoteService
{
    // 哪些語系會被解析進入釋出說明的紀錄 (如us, jp, tw, uk, de, fr, es, it, pt)
    private const string ReleaseNotePageUrlFormat = "https://redirect.releases.example/{0}/release-note/win";
    private const string DefaultReleaseNoteLang = "us";

    private readonly AppSettings _appSettings;
    private ReleaseNoteWindow? _currentWindow;

    // 開窗時鎖定要 mark 進 settings 的版號，視窗關閉事件再寫盤。
    private string? _pendingSeenVersion;

    public ReleaseNoteService(AppSettings appSettings)
    {
        _appSettings = appSettings;
    }

    /// <summary>
    /// 依 UI 語言決定 /release-note/win 要帶的 lang portal 代碼（如 us/jp/tw/uk/de）：
    /// app UI 語言 override → OS 首選語言清單 → CurrentUICulture；都對不到就用 us。
    /// </summary>
    public Uri BuildReleaseNotePageUrl()
    {
        string lang = ResolveReleaseNoteLang();
        return new Uri(string.Format(ReleaseNotePageUrlFormat, lang));
    }

    private string ResolveReleaseNoteLang()
    {
        var candidates = new List<string>();

        var appLang = _appSettings.UiLanguage;
        if (!string.IsNullOrEmpty(appLang))
        {
            candidates.Add(appLang);
        }

        try
        {
            candidates.AddRange(Windows.System.UserProfile.GlobalizationPreferences.Languages);
        }
        catch
        {
            // OS preferred languages 取不到就只用 CurrentUICulture 兜底。
        }

        candidates.Add(System.Globalization.CultureInfo.CurrentUICulture.Name);

        // Candidates are tried in the order app setting, OS list, then CurrentUICulture, and the
        // first one that maps wins. For example, ["ko", "fr-CA"] gives "fr". If nothing maps, "us"
        // is used.
        return candidates.Select(MapToReleaseNoteLang).FirstOrDefault(lang => lang != null)
               ?? DefaultReleaseNoteLang;
    }

    // 直接 prefix 對應到單一 portal 前綴的代表語系
    private static readonly string[] DirectMappedLangs = ["de", "fr", "es", "it", "pt"];

    private static string? MapToReleaseNoteLang(string identifier)
    {
        if (string.IsNullOrEmpty(identifier))
        {
            return null;
        }

        // Underscores are normalised so identifiers like "en_GB" match the same prefixes as
        // "en-GB".
        var lower = identifier.Replace('_', '-').ToLowerInvariant();

        // en-GB 必須排在 en 前面，否則會被 fallthrough 成 us
        if (lower.StartsWith("en-gb", StringComparison.Ordinal)) return "uk";
        if (lower.StartsWith("en", StringComparison.Ordinal)) return DefaultReleaseNoteLang;

        // Only Traditional Chinese tags map to "tw". Other zh tags such as zh-CN fall through to
        // null, and the next candidate is tried.
        if (lower.StartsWith("zh-hant", StringComparison.Ordinal) ||
            lower.StartsWith("zh-tw", StringComparison.Ordinal) ||
            lower.StartsWith("zh-hk", StringComparison.Ordinal) ||
            lower.StartsWith("zh-mo", StringComparison.Ordinal))
            return "tw";

        if (lower.StartsWith("ja", StringComparison.Ordinal)) return "jp";

        foreach (var code in DirectMappedLangs)
        {
            if (lower.StartsWith(code, StringComparison.Ordinal)) return code;
        }

        return null;
    }

    /// <summary>
    /// 版號只比較到 Build（三段），Revision 捨去。
    /// </summary>
    private static Version TruncateToBuild(Version version)
    {
        // Version.TryParse on "3.3" leaves Build at -1, which is clamped to 0. For example, "3.3"
        // and "3.3.0" both become 3.3.0.
        return new Version(version.Major, version.Minor, version.Build < 0 ? 0 : version.Build);
    }

    /// <summary>
    /// 把外部來源（settings 字串、官網版號字串）解析成截到 Build 的 Version。
    /// Parse 不出來回傳 null（例如 "v3.3.3" 之類帶前綴的字串）。
    /// </summary>
    private static Version? ParseNormalizedVersion(string? raw)
    {
        return Version.TryParse(raw, out var v) ? TruncateToBuild(v) : null;
    }

    /// <summary>
    /// 啟動時的自動流程。
    ///
    /// 規則：
    ///   1) last_seen 存在且 >= 目前版號 → 不彈
    ///   2) 網路不通，或取不到 api 版號 → 不彈
    ///   3) api 版號 <= last_seen → 不彈
    ///   條件皆通過才在 UI 執行緒彈出；關窗時 mark seen 為 api 端回傳版號
    /// </summary>
    public async Task AutoPresentIfNeededAsync(BaseWindow parent)
    {
        var currentVersion = TruncateToBuild(ProjectHelper.GetVersion());
        var lastSeen = ParseNormalizedVersion(_appSettings.LastSeenReleaseNoteVersion);

        // A stored value that fails to parse gives null, which behaves as if no release note was
        // ever seen.
        if (lastSeen != null && currentVersion.CompareTo(lastSeen) <= 0)
        {
            return;
        }

        // 網路不通就安靜 skip。
        if (!NetworkUtils.IsNetworkAvailable())
        {
            return;
        }

        var webVersion = ParseNormalizedVersion(await FetchWebVersionAsync());
        if (webVersion == null)
        {
            return;
        }

        // 規則 3：api 版號 <= last_seen 不彈。
        if (lastSeen != null && webVersion.CompareTo(lastSeen) <= 0)
        {
            return;
        }

        // UI 操作必須回到 UI 執行緒
        parent.DispatcherQueue.TryEnqueue(DispatcherQueuePriority.Normal, () =>
        {
            Present(parent, webVersion.ToString());
        });
    }

    /// <summary>使用者從 Help 主動開啟 → 不看條件直接彈。</summary>
    public void PresentManually(BaseWindow parent)
    {
        Present(parent, null);
    }

    /// <summary>
    /// 真正的開窗實作。markSeenOnClose 非 null 代表關窗時要把此版號 mark 進 settings
    /// （自動流程會帶 webVersion，手動流程給 null）。
    /// </summary>
    private void Present(BaseWindow parent, string? markSeenOnClose)
    {
        // 不得在 app 關閉過程中彈視窗。
        if (BaseModalWindow.IsApplicationExiting) return;

        // A parent that has no AppWindow or Content yet cannot host the modal, so the call is
        // dropped silently.
        if (parent.AppWindow == null || parent.Content == null)
        {
            return;
        }

        // 記下要 mark 的版號；若視窗已開，會在它關閉時一併寫入。
        if (markSeenOnClose != null)
        {
            _pendingSeenVersion = markSeenOnClose;
        }

        // 不要開多個視窗。
        if (_currentWindow != null) return;

        // The state is reset both in Closed and in the catch, so a later call can open a new
        // window after either path.
        try
        {
            var window = new ReleaseNoteWindow(parent);
            _currentWindow = window;
            window.Closed += (_, _) =>
            {
                if (_pendingSeenVersion != null)
                {
                    SaveLastSeenVersion(_pendingSeenVersion);
                    _pendingSeenVersion = null;
                }
                _currentWindow = null;
            };
            window.ShowModal(BaseModalWindow.ModalType.ParentCenter, null);
        }
        catch (Exception ex)
        {
            // 開窗失敗：清掉狀態並寫 log。
            _currentWindow = null;
            Logger.Warn(ex, "開啟 release note 視窗失敗，本次不彈");
        }
    }

    #region CGI

    // 固定打 Prod host 取得 release-version。
    private const string ReleaseVersionCgiUrl = "https://redirect.releases.example/release-version/win";
    private static readonly TimeSpan CgiTimeout = TimeSpan.FromSeconds(15);

    private class ReleaseVersionResponse
    {
        [JsonPropertyName("status")]
        public bool Status { get; set; }

        [JsonPropertyName("data")]
        public string? Data { get; set; }
    }

    /// <summary>
    /// GET /release-version/win 取得官網最新版號。
    /// 回 null = 不彈：CGI 失敗 / status=false / data 為空 / 網路層錯誤。
    /// 回傳值是 3~4 hop 字串（"3.3.0" 或 "3.3.0.1"），由呼叫端做 Version.Parse。
    /// </summary>
    private async Task<string?> FetchWebVersionAsync()
    {
        // The token and HttpClient.Timeout share the same 15-second limit, so whichever fires
        // first aborts the request into the catch below.
        using var cts = new System.Threading.CancellationTokenSource(CgiTimeout);
        string releaseVersionUrl = string.IsNullOrEmpty(_appSettings.ReleaseVersionUrl) ? ReleaseVersionCgiUrl : _appSettings.ReleaseVersionUrl;
        using var client = ProxyHelper.GetWebProxyClient(releaseVersionUrl) ?? new HttpClient();
        client.Timeout = CgiTimeout;
        try
        {
            var result = await client.GetFromJsonAsync<ReleaseVersionResponse>(releaseVersionUrl, cts.Token);
            if (result == null || !result.Status || string.IsNullOrEmpty(result.Data))
            {
                Logger.Warn($"release-version CGI 回應不符預期: status={result?.Status}, data={result?.Data}");
                return null;
            }
            return result.Data;
        }
        catch (Exception ex)
        {
            // DNS / timeout / 非 200 / JSON parse error 全部不彈。
            // 任何時候 CGI 不通都不該影響 App 正常啟動 — 不彈窗，僅寫 log 供追查。
            Logger.Warn(ex, "取得官網 release note 版號失敗，本次不彈");
            return null;
        }
    }
    #endregion

    #region Last seen 持久化

    /// <summary>
    /// The in-memory value is set even when Save throws, so the same window will not reappear
    /// during this run.
    /// </summary>
    private void SaveLastSeenVersion(string version)
    {
        _appSettings.LastSeenReleaseNoteVersion = version;
        try
        {
            _appSettings.Save();
        }
        catch (Exception ex)
        {
            // 寫盤失敗不影響 UI。
            Logger.Warn(ex, "寫入 LastSeenReleaseNoteVersion 失敗: " + version);
        }
    }
    #endregion

    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
}
