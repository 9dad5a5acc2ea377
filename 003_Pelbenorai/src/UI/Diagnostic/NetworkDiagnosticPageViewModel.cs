/*
 * Builds the network diagnostics page state: a fixed set of check items grouped into four bindable
 * collections, a run command that refreshes them, and a plain-text report for the clipboard. The
 * constructor creates every item once, including DNS items derived from the current license mode
 * and API site, and subscribes to each item's status changes. A run resets every item to Pending,
 * runs the system and network-config checks synchronously, then awaits the API probe, external IP
 * lookup and all DNS lookups together. Those checks also fill private snapshot fields, which are
 * passed with the items to DiagnosticAdvisor to produce the advice text. The summary properties
 * are derived from item statuses on every read rather than stored.
 */
using Microsoft.UI.Xaml.Controls;

using Pelbenor.ai.Core.Diagnostics;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.UI.Base;

using com.dormetro.windows.license.enums;
using com.dormetro.windows.license.structs;
using com.dormetro.windows.license.utils;
using LicenseManager = com.dormetro.windows.license.utils.LicenseManager;
using Pelbenor.ai.Core.NetWorkings;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

using System;
using System.Threading.Tasks;
using System.Net.Http;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Net.NetworkInformation;
using System.Net;

namespace Pelbenor.ai.UI.Diagnostic
{
    public partial class NetworkDiagnosticPageViewModel : BasePageViewModel
    {
        private const string IconNetworkAdapter = "\uE8B9";          // Ethernet（FluentSystemIcons BMP）
        private const string IconHttpEndpoint = "\uE70C";           // WiFi (FluentSystemIcons BMP)
        private const string IconCloudService = "\U000F0385";       // Material Symbols cloud_outline（生成式雲端）
        private const string IconLockedService = "\U000F003B";      // Material Symbols lock（需申請權限的服務）
        private const string IconChatService = "\U000F0338";        // Material Symbols chat（對話式）
        private const string IconSystemInfo = "\uE946";             // Info（FluentSystemIcons BMP）
        private const string IconClock = "\uE823";                   // Clock（FluentSystemIcons BMP）
        private const string IconProxy = "\uE8A5";                   // Proxy / 通道（FluentSystemIcons BMP）
        private const string IconDnsServer = "\U000F0381";            // Material Symbols lan（區域網路）
        private const string IconGlobe = "\U000F12D7";                 // Material Symbols 外網 / web
        private const string IconLatency = "\U000F04D1";              // Material Symbols 速度 / 時鐘

        /// <summary>
        /// Resolved from the app's service container in the constructor; only its current mode and
        /// API site are read, once, so a mode change after construction is not reflected on this
        /// page.
        /// </summary>
        private readonly LicenseManager _licenseManager;
        /// <summary>
        /// Built once from mode and site; the same URL is used by the proxy lookup, the connection
        /// probe and the latency sampling, so all three describe the same endpoint.
        /// </summary>
        private readonly string _licenseApiHealthCheckUrl;

        // ─── Item 快取（在 CTOR 一次建立，RunDiagnosticsAsync 修改其狀態）─────
        private readonly NetworkDiagnosticItem _osInfoItem;
        private readonly NetworkDiagnosticItem _clockOffsetItem;
        private readonly NetworkDiagnosticItem _proxyItem;
        private readonly NetworkDiagnosticItem _networkAdapterItem;
        private readonly NetworkDiagnosticItem _dnsServersItem;
        private readonly NetworkDiagnosticItem _externalIpItem;
        private readonly NetworkDiagnosticItem _licenseApiItem;
        private readonly NetworkDiagnosticItem _latencyItem;
        /// <summary>
        /// Snapshot values written by the checks during a run and read only when building the
        /// advice context; they are cleared at the start of each run so values from a previous run
        /// cannot reach the advisor.
        /// </summary>
        private double? _clockOffsetSeconds;
        private double? _latencyAvgMs;
        private double? _latencyJitterMs;
        private bool _mitmDetected;
        private string? _mitmVendorHint;
        private ExternalIpService.IpInfo? _ipInfo;
        /// <summary>
        /// Set by RunNetworkConfigChecks and left null if that lookup throws, in which case the
        /// advisor receives null for the DNS adapter list.
        /// </summary>
        private System.Collections.Generic.IReadOnlyList<Pelbenor.ai.Core.Diagnostics.SystemDiagnosticsHelper.DnsAdapterInfo>? _dnsAdapters;

        /// <summary>
        /// The NotifyPropertyChangedFor attributes matter because both summary properties branch on
        /// IsRunning first; without them the bar would keep showing the running state after a run
        /// ends.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(OverallSeverity))]
        [NotifyPropertyChangedFor(nameof(OverallMessage))]
        private bool _isRunning;

        /// <summary>
        /// Set only after a run finishes building advice; it keeps its last value when the advice
        /// is cleared at the start of the next run.
        /// </summary>
        [ObservableProperty]
        private InfoBarSeverity _overallAdviceSeverity;

        // 環境標籤（個人/企業 · Prod/PreProd/Dev）
        public string EnvironmentLabel { get; }

        // ─── 公開集合（綁定用）──────────────────────────────────────────
        public ObservableCollection<NetworkDiagnosticItem> SystemInfoItems { get; }
            = new ObservableCollection<NetworkDiagnosticItem>();

        /// <summary>
        /// Each collection is filled only in the constructor and its items are reused across runs,
        /// so bindings keep the same instances and only their Status and MessageDetail change.
        /// </summary>
        public ObservableCollection<NetworkDiagnosticItem> NetworkConfigItems { get; }
            = new ObservableCollection<NetworkDiagnosticItem>();

        public ObservableCollection<NetworkDiagnosticItem> BasicItems { get; }
            = new ObservableCollection<NetworkDiagnosticItem>();

        public ObservableCollection<NetworkDiagnosticItem> DnsItems { get; }
            = new ObservableCollection<NetworkDiagnosticItem>();

        // DNS item → 對應 DomainData 目標（CTOR 動態加入 DORMETRO + 共用靜態）
        private readonly System.Collections.Generic.Dictionary<NetworkDiagnosticItem, Pelbenor.ai.Core.Diagnostics.DomainData> _dnsItemTargets
            = new();

        /// <summary>
        /// Empty means no advice yet; it is cleared at the start of each run and replaced with the
        /// advisor's text once all checks have completed.
        /// </summary>
        [ObservableProperty]
        private string _overallAdvice = string.Empty;

        /// <summary>
        /// Computed rather than generated, so it only refreshes when OnPropertyChanged is raised
        /// for it explicitly, as RunDiagnosticsAsync does after setting the advice.
        /// </summary>
        public bool HasOverallAdvice => !string.IsNullOrEmpty(OverallAdvice);

        // ─── CTOR 無狀態常駐 item（B-1：避免 RunDiagnosticsAsync 重複 new）──
        public NetworkDiagnosticPageViewModel()
        {
            // The service lookup must come first because mode and site decide the environment
            // label, the health URL and which DNS items are created.
            _licenseManager = App.GetService<LicenseManager>();
            var mode = _licenseManager.CurrentMode;
            var site = _licenseManager.ApiSiteMode;
            // For example, Enterprise mode on the PreProduction site gives "企業 · PreProd"; values
            // outside the switch arms fall back to their enum names.
            EnvironmentLabel = $"{FormatMode(mode)} · {FormatSite(site)}";

            // ─── SystemInfo：OS 環境 / 系統時鐘 / Proxy 判定 (3 個 deterministic item) ───
            _osInfoItem = new NetworkDiagnosticItem("系統版本資訊", "OS、.NET、應用程式版本", IconSystemInfo);
            SystemInfoItems.Add(_osInfoItem);

            _clockOffsetItem = new NetworkDiagnosticItem("系統時鐘", "與 DORMETRO 伺服器時間比對", IconClock);
            SystemInfoItems.Add(_clockOffsetItem);

            _proxyItem = new NetworkDiagnosticItem("系統 Proxy 設定", "目前對 DORMETRO API 套用的 Proxy", IconProxy);
            SystemInfoItems.Add(_proxyItem);

            // ─── NetworkConfig：網卡 / DNS 伺服器 / 外網 IP ───
            _networkAdapterItem = new NetworkDiagnosticItem("網路卡可用性", "確認系統有可用的網路介面", IconNetworkAdapter);
            NetworkConfigItems.Add(_networkAdapterItem);

            _dnsServersItem = new NetworkDiagnosticItem("預設 DNS 伺服器", "目前每張活躍網卡的 DNS 設定", IconDnsServer);
            NetworkConfigItems.Add(_dnsServersItem);

            _externalIpItem = new NetworkDiagnosticItem("外網 IP + 地理位置", "查詢 ipinfo.io", IconGlobe);
            NetworkConfigItems.Add(_externalIpItem);

            // ─── 基本連線：License API + 延遲統計 (HttpDiagnosticsHelper wrapper) ───
            // 根據當前 mode + apiSite 拼 URL
            // health endpoint：企業 /v1/user，個人 /v1/other/getAllCountry
            string healthPath = mode == LicenseModeEnum.Enterprise ? "/v1/user" : "/v1/other/getAllCountry";
            // Enterprise appends "/v1/user"; every other mode, Personal included, appends
            // "/v1/other/getAllCountry" to the base URL for the same mode and site.
            _licenseApiHealthCheckUrl = BackendApi.GetApiBaseUrl(mode, site) + healthPath;

            _licenseApiItem = new NetworkDiagnosticItem(
                $"DORMETRO License API ({FormatSite(site)})",
                _licenseApiHealthCheckUrl,
                IconHttpEndpoint);
            BasicItems.Add(_licenseApiItem);

            _latencyItem = new NetworkDiagnosticItem(
                "License API 延遲統計",
                "連續多次量測 RTT / jitter",
                IconLatency);
            BasicItems.Add(_latencyItem);

            // ─── DNS 解析：動態（DORMETRO 服務 by 環境）+ 靜態（共用雲端服務）───
            // 靜態清單來自 DiagnosticTargets.StaticCloudDnsTargets
            AddDormetroDnsTargets(mode, site);
            // The mode-specific DNS items are added before the shared static targets, so they
            // appear first in the UI and in the copied report.
            foreach (var target in Pelbenor.ai.Core.Diagnostics.DiagnosticTargets.StaticCloudDnsTargets)
            {
                var icon = ResolveIconForTarget(target);
                var item = new NetworkDiagnosticItem(target.DisplayName, target.Domain, icon);
                DnsItems.Add(item);
                _dnsItemTargets[item] = target;
            }

            // ─── 訂閱所有 item 的 PropertyChanged 以更新 Overall* computed properties ───
            foreach (var item in EnumerateAllItems())
            {
                // This runs after every collection is filled; an item added later would not be
                // subscribed and would not update the summary bar.
                item.PropertyChanged += OnItemPropertyChanged;
            }
        }

        // ─── 私有拼接方法：DORMETRO 服務 DNS targets ─────────────────────────

        // 當前 env 對應的 host（透過 BackendApi / LicensePortal）
        private void AddDormetroDnsTargets(LicenseModeEnum mode, LicensePortalApiSiteEnum site)
        {
            // The backend domain may be a full URL, so only its host name is kept for DNS
            // resolution.
            string apiHost = ExtractHost(BackendApi.GetDomain(mode, site));
            string apiTitle = mode == LicenseModeEnum.Enterprise
                ? $"Enterprise Backend API ({FormatSite(site)})"
                : $"License Portal API ({FormatSite(site)})";
            AddDynamicDnsItem(apiTitle, apiHost);

            // Personal 模式還會用到 LicensePortal
            if (mode == LicenseModeEnum.Personal)
            {
                // The portal web host is resolved only in Personal mode, so Enterprise mode gets
                // one mode-specific DNS item and Personal mode gets two.
                string lpHost = ExtractHost(LicensePortal.GetDomain(site));
                AddDynamicDnsItem($"License Portal Web ({FormatSite(site)})", lpHost);
            }
        }

        private void AddDynamicDnsItem(string title, string host)
        {
            // An empty expected-IP list is passed because these hosts vary by environment; the
            // result depends on how DnsUtils.ResolveAsync treats an empty list.
            var target = new Pelbenor.ai.Core.Diagnostics.DomainData(title, host, Array.Empty<string>());
            var item = new NetworkDiagnosticItem(title, host);
            DnsItems.Add(item);
            _dnsItemTargets[item] = target;
        }

        // 從完整 URL 抽 host
        // 解析失敗或無 host 時 fallback 原字串
        private static string ExtractHost(string url)
        {
            if (!Uri.TryCreate(url, System.UriKind.Absolute, out var uri))
            {
                return url;
            }
            return uri.Host;
        }

        /// <summary>
        /// Produces the first half of EnvironmentLabel; unlisted modes show their enum name.
        /// </summary>
        private static string FormatMode(LicenseModeEnum mode) => mode switch
        {
            LicenseModeEnum.Personal => "個人",
            LicenseModeEnum.Enterprise => "企業",
            _ => mode.ToString()
        };

        /// <summary>
        /// Used in the environment label and in the API and DNS item titles, so the site name reads
        /// the same everywhere on the page.
        /// </summary>
        private static string FormatSite(LicensePortalApiSiteEnum site) => site switch
        {
            LicensePortalApiSiteEnum.Developer => "Dev",
            LicensePortalApiSiteEnum.PreProduction => "PreProd",
            LicensePortalApiSiteEnum.Production => "Production",
            _ => site.ToString()
        };

        // 根據 target host 推 icon（UI 靜態 mapping）
        // 規則：
        //   - host 含 "dormetro.com" / "pelbenor.ai" → 雲端 icon（公司服務）
        //   - host 含 "openai.com" → 鎖頭（需額外申請的服務）
        //   - 其他 → 雲端 icon (generic service)
        private static string ResolveIconForTarget(Pelbenor.ai.Core.Diagnostics.DomainData target)
        {
            // Matching is a case-insensitive substring test on the domain; the first and last
            // branches return the same cloud glyph, so only the lock-keyword check changes the
            // result.
            var host = target.Domain;
            // DORMETRO / Pelbenor 公司服務 → 雲端 icon
            if (host.Contains("dormetro.com", System.StringComparison.OrdinalIgnoreCase)
                || host.Contains("pelbenor.ai", System.StringComparison.OrdinalIgnoreCase))
            {
                return IconCloudService;
            }
            // OpenAI → 鎖頭（需申請的特殊服務）
            if (host.Contains("openai.com", System.StringComparison.OrdinalIgnoreCase))
            {
                return IconLockedService;
            }
            // 其他 generic targets → 雲端 icon
            return IconCloudService;
        }

        // 所有 items（DNS + 非 DNS）共用輔助遍歷
        private IEnumerable<NetworkDiagnosticItem> EnumerateAllItems()
        {
            // Order matches the page sections; the reset loop, the status counts and the event
            // subscription all rely on this covering every item exactly once.
            foreach (var item in SystemInfoItems) yield return item;
            foreach (var item in NetworkConfigItems) yield return item;
            foreach (var item in BasicItems) yield return item;
            foreach (var item in DnsItems) yield return item;
        }

        // item.Status 變動 → 通知 Overall* computed properties 重算
        private void OnItemPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Only Status changes affect the summary, so MessageDetail updates are ignored here to
            // avoid needless recomputation.
            if (e.PropertyName == nameof(NetworkDiagnosticItem.Status))
            {
                OnPropertyChanged(nameof(OverallSeverity));
                OnPropertyChanged(nameof(OverallMessage));
            }
        }

        // ─── Attention bar 三層狀態（OverallSeverity / OverallMessage / OverallAdvice / OverallAdviceSeverity）───
        // 設計語意：
        //   - Severity / Message = bar 樣式 + 狀態敘述（failed/warning/success 色塊 + 「X 項失敗」一行）
        //   - Advice / AdviceSeverity = 行動建議（原因 + 客戶指引）
        //   - 兩者並列顯示「我看到的問題」與「為什麼 / 怎麼辦」

        // 全局狀態 severity：跑中 / 有失敗 / 有警告 / 全通過
        // 'Pending' / 'Info' 不算失敗也不算警告
        public InfoBarSeverity OverallSeverity
        {
            // Both counts walk every item on each read; with a few dozen items this is cheap, and
            // it keeps the summary in step with item statuses without cached counters.
            get
            {
                // 跑測試中先顯示 Informational（藍色「檢測中」）—— 避免半途顯示 failure 紅色干擾
                if (IsRunning) return InfoBarSeverity.Informational;

                // Pending, Running and Info are counted by neither check, so a run where every
                // item is Info still reports Success.
                int failures = CountStatus(NetworkDiagnosticStatus.Failure);
                int warnings = CountStatus(NetworkDiagnosticStatus.Warning);

                if (failures > 0) return InfoBarSeverity.Error;
                if (warnings > 0) return InfoBarSeverity.Warning;
                return InfoBarSeverity.Success;
            }
        }

        // 對應顯示文字（IsOpen=True 的 bar 主訊息）：X 項失敗 / Y 項警告 / 全部 N 項都通過 / 正在檢測…
        public string OverallMessage
        {
            get
            {
                // The total counts only Success, Warning and Failure items; Info items, such as
                // the OS and proxy entries, are left out of the figure.
                int total = EnumerateAllItems().Count(i => i.Status is
                    NetworkDiagnosticStatus.Success or
                    NetworkDiagnosticStatus.Warning or
                    NetworkDiagnosticStatus.Failure);

                if (IsRunning) return "正在檢測…";

                int failures = CountStatus(NetworkDiagnosticStatus.Failure);
                int warnings = CountStatus(NetworkDiagnosticStatus.Warning);

                // For example, 12 Success items, 5 Info items and no warnings or failures give "全部
                // 12 個項目都通過", not 17.
                if (failures == 0 && warnings == 0) return $"全部 {total} 個項目都通過";

                var parts = new List<string>();
                if (failures > 0) parts.Add($"{failures} 項失敗");
                if (warnings > 0) parts.Add($"{warnings} 項警告");
                // For example, 2 failures and 1 warning among 20 judged items give "2 項失敗、1 項警告（共
                // 20 項判定型項目）".
                return $"{string.Join("、", parts)}（共 {total} 項判定型項目）";
            }
        }

        private int CountStatus(NetworkDiagnosticStatus status) =>
            EnumerateAllItems().Count(i => i.Status == status);

        // ─── RunDiagnosticsAsync ─────────────────────────────────────────

        [RelayCommand(CanExecute = nameof(CanRunDiagnostics))]
        private async Task RunDiagnosticsAsync()
        {
            // Setting IsRunning before the reset loop makes the summary show the running state
            // while every status drops to Pending, instead of briefly reporting zero items.
            IsRunning = true;
            RunDiagnosticsCommand.NotifyCanExecuteChanged();

            // 重設所有 item（保留常駐 instance，避免 UI ItemsControl 閃爍）
            foreach (var item in EnumerateAllItems())
            {
                // MessageDetail is cleared too, because a DNS Match leaves detail untouched and
                // would otherwise keep text from the previous run.
                item.Status = NetworkDiagnosticStatus.Pending;
                item.MessageDetail = string.Empty;
            }

            // 重設診斷狀態快照 + 清除上次 advice
            _clockOffsetSeconds = null;
            _latencyAvgMs = null;
            _latencyJitterMs = null;
            _mitmDetected = false;
            _mitmVendorHint = null;
            _ipInfo = null;
            _dnsAdapters = null;
            OverallAdvice = string.Empty;

            // 60 秒 hard ceiling — 弱網時提供明確結果而非無限等
            using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(60));

            // The 60-second token reaches the API probe, latency sampling and external IP lookup;
            // the DNS lookups are not given it.
            try
            {
                // These two run synchronously before any await, so their items already hold final
                // results when the asynchronous checks start.
                RunSystemInfoChecks();
                RunNetworkConfigChecks();
                // The task is started here without awaiting, so the API, external IP and DNS
                // checks all run concurrently.
                var licenseApiTask = RunLicenseApiCombinedAsync(cts.Token);

                var externalIpTask = RunExternalIpCheckAsync(cts.Token);

                // Select is lazy, so each DNS check starts when Concat is enumerated inside
                // WhenAll, alongside the two tasks already started.
                var dnsTasks = _dnsItemTargets.Select(p => CheckDnsAsync(p.Key, p.Value));
                // If any task throws, WhenAll rethrows, advice building is skipped and the finally
                // block still clears IsRunning and re-enables the command.
                await Task.WhenAll(new[] { licenseApiTask, externalIpTask }.Concat(dnsTasks));

                // ─── 診斷建議 ──────────
                var advice = DiagnosticAdvisor.Build(new DiagnosticAdvisor.Context(
                    NetworkAdapter: _networkAdapterItem,
                    LicenseApi: _licenseApiItem,
                    ClockOffset: _clockOffsetItem,
                    ProxyInfo: _proxyItem,
                    Latency: _latencyItem,
                    ExternalIp: _externalIpItem,
                    DnsItems: DnsItems,
                    IpInfo: _ipInfo,
                    DnsAdapters: _dnsAdapters,
                    MitmDetected: _mitmDetected,
                    MitmVendorHint: _mitmVendorHint,
                    ClockOffsetSeconds: _clockOffsetSeconds,
                    LatencyAvgMs: _latencyAvgMs,
                    LatencyJitterMs: _latencyJitterMs));

                // Advice is built only after every task has finished, because it reads the final
                // item statuses and the snapshot fields the tasks fill in.
                OverallAdvice = advice.Text;
                OverallAdviceSeverity = advice.Severity;
                // Raised by hand because HasOverallAdvice is a plain computed property with no
                // generated notification.
                OnPropertyChanged(nameof(HasOverallAdvice));
            }
            finally
            {
                // Resetting in finally keeps the command usable even when a check throws, and the
                // IsRunning change recomputes both summary properties.
                IsRunning = false;
                RunDiagnosticsCommand.NotifyCanExecuteChanged();
            }
        }

        /// <summary>
        /// Combined with the NotifyCanExecuteChanged calls, this keeps a second run from starting
        /// while one is already in progress.
        /// </summary>
        private bool CanRunDiagnostics() => !IsRunning;

        // ─── 系統資訊項目（環境 / 時鐘 / Proxy）──────────────────────────

        private void RunSystemInfoChecks()
        {
            // OS 環境：純資訊呈現（永遠 Info 中性狀態）
            try
            {
                // This item is informational, so success always gives Info; only an exception from
                // the helper turns it into Failure.
                var env = Pelbenor.ai.Core.Diagnostics.SystemDiagnosticsHelper.GetEnvironmentInfo();
                _osInfoItem.MessageDetail =
                    $"OS: {env.OsDescription} ({env.OsArchitecture})\n" +
                    $".NET: {env.Runtime}\n" +
                    $"Pelbenor.ai: {env.AppVersion ?? "(unknown)"}";
                // A null app version is shown as "(unknown)" rather than failing the item.
                _osInfoItem.Status = NetworkDiagnosticStatus.Info;
            }
            catch (Exception ex)
            {
                _osInfoItem.MessageDetail = $"取得系統資訊失敗：{ex.Message}";
                _osInfoItem.Status = NetworkDiagnosticStatus.Failure;
            }

            // Proxy 判定：用 ProxyHelper.GetWebProxyUri
            try
            {
                // Proxy resolution uses the health URL, so it reports the proxy for that endpoint,
                // which can differ from the proxy used for other hosts.
                var proxyUri = ProxyHelper.GetWebProxyUri(_licenseApiHealthCheckUrl);
                if (proxyUri == null)
                {
                    _proxyItem.MessageDetail = "未使用 Proxy";
                    // Both the no-proxy and proxy branches set Info; only an exception from the
                    // lookup marks the item Failure.
                    _proxyItem.Status = NetworkDiagnosticStatus.Info;
                }
                else
                {
                    _proxyItem.MessageDetail = $"Proxy: {proxyUri.AbsoluteUri}";
                    _proxyItem.Status = NetworkDiagnosticStatus.Info;
                }
            }
            catch (Exception ex)
            {
                _proxyItem.MessageDetail = $"無法判定 Proxy 設定：{ex.Message}";
                _proxyItem.Status = NetworkDiagnosticStatus.Failure;
            }

            // 時鐘偏移交給 RunLicenseApiCombinedAsync 從 probe response 一次拿到 → 這裡只重設 Status
            _clockOffsetItem.Status = NetworkDiagnosticStatus.Running;
        }

        // ─── 網路設定項目（網卡 + DNS 伺服器）──────────────────────────

        private void RunNetworkConfigChecks()
        {
            // Network Adapter
            try
            {
                // A non-empty result counts as Success; the adapter names and types are listed so
                // support can see what the system considered usable.
                IReadOnlyCollection<NetworkInterface> activeAdapters = NetworkUtils.GetActiveRealAdapters();
                if (activeAdapters.Count > 0)
                {
                    string names = string.Join("、",
                        activeAdapters.Select(a => $"{a.Name} ({a.NetworkInterfaceType})"));
                    _networkAdapterItem.MessageDetail = $"可用網卡：{names}";
                    _networkAdapterItem.Status = NetworkDiagnosticStatus.Success;
                }
                else
                {
                    // On failure every interface is listed with its type and operational status,
                    // so a reader can see what exists even though none qualified.
                    var all = NetworkInterface.GetAllNetworkInterfaces();
                    string names = string.Join("、", all.Select(ni => $"{ni.Name}/{ni.NetworkInterfaceType}/{ni.OperationalStatus}"));
                    _networkAdapterItem.MessageDetail =
                        $"未偵測到可路由的實體網卡 (虛擬卡與 APIPA 不算)。請檢查網路線、Wi-Fi 或飛航模式設定。\n" +
                        $"目前系統介面：{names}";
                    _networkAdapterItem.Status = NetworkDiagnosticStatus.Failure;
                }
            }
            catch (Exception ex)
            {
                _networkAdapterItem.MessageDetail = $"檢測網卡時發生錯誤：{ex.Message}";
                _networkAdapterItem.Status = NetworkDiagnosticStatus.Failure;
            }

            // DNS Servers — 給企業 NOC 看「客戶現在 DNS 指向誰」
            try
            {
                // The list is also kept for the advisor; an empty list is treated as Failure,
                // while an adapter with no servers is still listed, marked "(無)".
                _dnsAdapters = SystemDiagnosticsHelper.GetSystemDnsServers();
                if (_dnsAdapters.Count == 0)
                {
                    _dnsServersItem.MessageDetail = "未偵測到任何 DNS 伺服器設定";
                    _dnsServersItem.Status = NetworkDiagnosticStatus.Failure;
                }
                else
                {
                    var sb = new StringBuilder();
                    foreach (var adapter in _dnsAdapters)
                    {
                        // Adapters flagged as primary get a star prefix and the rest get matching
                        // spaces, so the adapter names line up in the detail text.
                        string prefix = adapter.IsPrimary ? "⭐ " : "   ";
                        string servers = adapter.DnsServers.Count > 0
                            ? string.Join(", ", adapter.DnsServers)
                            : "(無)";
                        sb.AppendLine($"{prefix}{adapter.AdapterName}: {servers}");
                    }
                    // TrimEnd drops the final line break from AppendLine; the inner line breaks
                    // stay and are split again by FormatItem in the report.
                    _dnsServersItem.MessageDetail = sb.ToString().TrimEnd();
                    _dnsServersItem.Status = NetworkDiagnosticStatus.Info;
                }
            }
            catch (Exception ex)
            {
                _dnsServersItem.MessageDetail = $"無法取得 DNS 伺服器設定：{ex.Message}";
                _dnsServersItem.Status = NetworkDiagnosticStatus.Failure;
            }
        }

        // ─── License API 合併檢測（HTTP + jitter）──────────────

        private async Task RunLicenseApiCombinedAsync(CancellationToken cancellationToken)
        {
            // The latency item is marked Running here too, because its result depends on this
            // probe and is set later in this method.
            _licenseApiItem.Status = NetworkDiagnosticStatus.Running;
            _latencyItem.Status = NetworkDiagnosticStatus.Running;

            // One probe supplies connectivity, certificate details and the server Date header, so
            // the API and clock checks cost a single request.
            var probe = await HttpDiagnosticsHelper.MeasureWithCertAsync(
                _licenseApiHealthCheckUrl,
                DiagnosticTargets.ApiTimeout,
                cancellationToken);

            // 1. License API 連線判定（含憑證資訊）
            ApplyLicenseApiProbeResult(probe);

            // 2. 時鐘偏移（從 probe response 一次拿到）
            ApplyClockOffsetResult(probe);

            // 3. jitter 量測（連線 OK 後才跑，各次量測共用同一 HttpClient）
            if (probe.Succeeded)
            {
                // Latency sampling runs only after a successful probe, so an unreachable endpoint
                // does not add the sampling delays to the run.
                try
                {
                    // One client is shared by all samples so connection reuse is measured
                    // consistently; it is disposed once the sampling finishes.
                    using var sharedClient = new HttpClient();
                    var stats = await HttpDiagnosticsHelper.MeasureLatencyAsync(
                        sharedClient,
                        _licenseApiHealthCheckUrl,
                        samples: 5,
                        interSampleDelay: TimeSpan.FromSeconds(5),
                        cancellationToken: cancellationToken);

                    // Five samples with a five-second gap mean at least twenty seconds of delay, a
                    // large part of the sixty-second ceiling on the whole run.
                    ApplyLatencyStats(stats);
                }
                catch (Exception ex)
                {
                    _latencyItem.MessageDetail = $"量測延遲時發生錯誤：{ex.Message}";
                    _latencyItem.Status = NetworkDiagnosticStatus.Failure;
                }
            }
            else
            {
                // Marked Failure rather than left Pending, so a failed probe counts twice in the
                // summary: once for the API and once for latency.
                _latencyItem.MessageDetail = "因 License API 連線失敗，未量測延遲";
                _latencyItem.Status = NetworkDiagnosticStatus.Failure;
            }
        }

        // 把 probe 結果套到 NetworkDiagnosticItem 內，包含憑證 issuer / 到期日資訊
        // Root CA 若為已知 MITM 廠商 CA → 標記疑似企業 MITM
        private void ApplyLicenseApiProbeResult(HttpDiagnosticsHelper.HttpProbeResult probe)
        {
            // Detail lines are built from the connection result and then the certificate details,
            // and written to the item once at the end.
            var source = new StringBuilder();

            if (!probe.Succeeded)
            {
                source.AppendLine($"連線失敗：{probe.ErrorMessage}");
                _licenseApiItem.MessageDetail = source.ToString().TrimEnd();
                _licenseApiItem.Status = NetworkDiagnosticStatus.Failure;
            }
            else
            {
                // A missing status code becomes 0, which is below 500 and so is reported as "HTTP
                // 0" with Success.
                int sc = probe.StatusCode ?? 0;
                // Only 5xx is a Warning, because reaching the server proves the network path; any
                // lower code, including 4xx, counts as Success.
                if (sc >= 500)
                {
                    source.AppendLine($"伺服器回應 {sc}（網路通路正常，後端可能異常）");
                    _licenseApiItem.Status = NetworkDiagnosticStatus.Warning;
                }
                else
                {
                    // 4xx 統一為成功（health endpoint 只認 5xx 為異常）
                    source.AppendLine($"HTTP {sc} · RTT {probe.Elapsed.TotalMilliseconds:0}ms");
                    _licenseApiItem.Status = NetworkDiagnosticStatus.Success;
                }
            }

            // 憑證資訊（Leaf Issuer + Root CA）
            if (!string.IsNullOrEmpty(probe.LeafIssuer))
            {
                source.AppendLine($"Leaf Issuer: {probe.LeafIssuer}");
            }
            // Certificate lines are added even when the connection failed, if the probe captured
            // them.
            if (!string.IsNullOrEmpty(probe.RootSubject))
            {
                string tag;
                // The MITM check runs before the public-CA check, so a subject matching both lists
                // is tagged as MITM.
                if (HttpDiagnosticsHelper.IsKnownMitmCa(probe.RootSubject))
                {
                    tag = " ⚠ 疑似企業 MITM 憑證";
                    _mitmDetected = true;
                    _mitmVendorHint = ExtractMitmVendorName(probe.RootSubject);
                    // A MITM root only downgrades Success to Warning; an existing Warning or
                    // Failure is left as is, so a 5xx or failed connection keeps its status.
                    if (_licenseApiItem.Status == NetworkDiagnosticStatus.Success)
                    {
                        _licenseApiItem.Status = NetworkDiagnosticStatus.Warning;
                    }
                }
                else if (HttpDiagnosticsHelper.IsKnownPublicCa(probe.RootSubject))
                {
                    tag = " ✓ 公共 CA";
                }
                else
                {
                    tag = " (未識別)";
                }
                source.AppendLine($"Root CA: {probe.RootSubject}{tag}");
            }
            // The expiry date uses yyyy-MM-dd regardless of the current culture.
            if (probe.LeafNotAfter.HasValue)
            {
                source.AppendLine($"憑證有效至: {probe.LeafNotAfter.Value:yyyy-MM-dd}");
            }

            // This final assignment carries every line added above, including the certificate
            // lines after a connection failure.
            _licenseApiItem.MessageDetail = source.ToString().TrimEnd();
        }

        // 從 response Date 解出時鐘偏移 (local time - server time)
        // 伺服器回應可能不帶 Date header → ServerDate = null → 標記為 Failure
        private void ApplyClockOffsetResult(HttpDiagnosticsHelper.HttpProbeResult probe)
        {
            // Runs even when the probe failed; any probe without a server date marks the clock
            // item Failure instead of leaving it Running.
            if (probe.ServerDate is not { } serverDate)
            {
                _clockOffsetItem.MessageDetail = "無法從伺服器回應取得 Date header";
                _clockOffsetItem.Status = NetworkDiagnosticStatus.Failure;
                return;
            }

            // 補償 RTT/2 (single-hop 近似)
            var serverTimeAtResponsePoint = serverDate.AddMilliseconds(probe.Elapsed.TotalMilliseconds / 2.0);
            // UtcNow is taken here, after the probe returned, so any time spent between the
            // response and this line adds to the measured offset.
            var localNow = DateTimeOffset.UtcNow;
            // Positive means the local clock is ahead: with a server date of 12:00:00 and an 800
            // ms RTT, the estimate is 12:00:00.4, and a local 12:00:45.4 gives +45 s.
            var offset = localNow - serverTimeAtResponsePoint;
            double offsetSeconds = offset.TotalSeconds;
            _clockOffsetSeconds = offsetSeconds;

            // Negative values already carry their minus sign, so only non-negative values get a
            // "+" added.
            string sign = offsetSeconds >= 0 ? "+" : "";
            string rttNote = $" (補償 RTT/2={probe.Elapsed.TotalMilliseconds / 2.0:0}ms)";
            string detail = $"本機時間 {sign}{offsetSeconds:0.#} 秒{rttNote}";
            double abs = Math.Abs(offsetSeconds);

            // Up to 30 s is Success, above 30 up to 60 s is Info, and beyond 60 s is Warning; the
            // +45 s example above lands in Info.
            if (abs <= 30)
            {
                _clockOffsetItem.MessageDetail = detail;
                _clockOffsetItem.Status = NetworkDiagnosticStatus.Success;
            }
            else if (abs <= 60)
            {
                _clockOffsetItem.MessageDetail = detail;
                _clockOffsetItem.Status = NetworkDiagnosticStatus.Info;
            }
            else
            {
                _clockOffsetItem.MessageDetail = detail + "\n時鐘偏移過大，可能導致 TLS 憑證驗證失敗。請校正系統時間。";
                _clockOffsetItem.Status = NetworkDiagnosticStatus.Warning;
            }
        }

        // 把 5 次量測的統計套到 latency item（avg / max / jitter）
        // Status 仍以「偏高不穩定」為判定（業務角度：連線但慢 / 抖動大）
        private void ApplyLatencyStats(HttpDiagnosticsHelper.LatencyStats stats)
        {
            // The stats fields are TimeSpans despite their Ms suffix, so they are converted to
            // milliseconds here.
            double avg = stats.AvgMs.TotalMilliseconds;
            double max = stats.MaxMs.TotalMilliseconds;
            double jitter = stats.JitterMs.TotalMilliseconds;
            double handshake = stats.Handshake.TotalMilliseconds;

            // Only the average and jitter are kept for the advisor; max and handshake appear only
            // in the detail text.
            _latencyAvgMs = avg;
            _latencyJitterMs = jitter;

            string info = $"avg {avg:0}ms · max {max:0}ms · jitter {jitter:0}ms · handshake {handshake:0}ms" +
                          (stats.Errors > 0 ? $" · 失敗 {stats.Errors} 次" : "");

            // Both limits must hold in a tier: avg 150/jitter 80 is Success, avg 300/jitter 150 is
            // Info, and avg 300/jitter 250 is Warning.
            if (avg < 200 && jitter < 100)
            {
                _latencyItem.MessageDetail = info;
                _latencyItem.Status = NetworkDiagnosticStatus.Success;
            }
            else if (avg < 500 && jitter < 200)
            {
                _latencyItem.MessageDetail = info;
                _latencyItem.Status = NetworkDiagnosticStatus.Info;
            }
            else
            {
                _latencyItem.MessageDetail = info + "\n延遲偏高或不穩定，影響轉錄與即時翻譯體驗。";
                _latencyItem.Status = NetworkDiagnosticStatus.Warning;
            }
        }

        /// <summary>
        /// Returns the first list entry found in the subject, case-insensitively, so earlier
        /// entries win when several match; null means the root was flagged but no keyword was
        /// found.
        /// </summary>
        private static string? ExtractMitmVendorName(string rootSubject)
        {
            // 從 Root CA Subject 拿出最有辨識度的關鍵字
            string[] known = new[]
            {
                "Zscaler", "Cisco Umbrella", "Forcepoint", "Blue Coat", "Palo Alto",
                "Check Point", "Fortinet", "FortiGate", "SonicWall", "Sophos",
                "McAfee", "Trend Micro", "Kaspersky", "Squid", "Bitdefender", "ESET"
            };
            // A new keyword that is a substring of a longer one should go after it in the list, or
            // the shorter name will always win.
            foreach (var vendor in known)
            {
                if (rootSubject.Contains(vendor, System.StringComparison.OrdinalIgnoreCase))
                    return vendor;
            }
            return null;
        }

        // ─── 外網 IP 檢測 ─────────────────────────────────────────────────

        private async Task RunExternalIpCheckAsync(CancellationToken cancellationToken)
        {
            // This check never sets Failure: an unavailable service and any exception are both
            // reported as Info.
            _externalIpItem.Status = NetworkDiagnosticStatus.Running;

            try
            {
                var info = await Pelbenor.ai.Core.Diagnostics.ExternalIpService
                    .GetExternalIpInfoAsync(TimeSpan.FromSeconds(3), cancellationToken);
                _ipInfo = info;

                // A null result is Info because an unavailable lookup service does not show that
                // the client has no network.
                if (info == null)
                {
                    _externalIpItem.MessageDetail = "無法取得外網 IP (ipinfo.io 暫時不可用，不一定代表客戶沒網路)";
                    _externalIpItem.Status = NetworkDiagnosticStatus.Info;
                    return;
                }

                // The IP is always shown first, followed by country, city and organisation when
                // each one is present.
                var detail = new System.Collections.Generic.List<string> { info.Ip };
                if (!string.IsNullOrEmpty(info.Country)) detail.Add(info.Country);
                if (!string.IsNullOrEmpty(info.City)) detail.Add(info.City);
                if (!string.IsNullOrEmpty(info.Org)) detail.Add(info.Org);
                _externalIpItem.MessageDetail = string.Join(" · ", detail);

                // The country compare is case-insensitive; a match appends the notice and raises
                // the item to Warning.
                if (System.String.Equals(info.Country, "CN", System.StringComparison.OrdinalIgnoreCase))
                {
                    _externalIpItem.MessageDetail += "\n⚠ 客戶位於中國，部分 Azure / OpenAI 服務可能被 GFW 擋住。";
                    _externalIpItem.Status = NetworkDiagnosticStatus.Warning;
                }
                else
                {
                    _externalIpItem.Status = NetworkDiagnosticStatus.Info;
                }
            }
            catch (Exception ex)
            {
                // The exception message is shown but the status stays Info, in line with the
                // null-result case.
                _externalIpItem.MessageDetail = $"查詢外網 IP 失敗：{ex.Message}";
                _externalIpItem.Status = NetworkDiagnosticStatus.Info;
            }
        }

        // ─── DNS 解析 ───

        private async Task CheckDnsAsync(NetworkDiagnosticItem item, Pelbenor.ai.Core.Diagnostics.DomainData target)
        {
            // Each DNS item is checked separately, so one lookup failing does not affect the
            // others.
            item.Status = NetworkDiagnosticStatus.Running;

            try
            {
                // The domain and expected IPs come from the target stored with this item, so
                // dynamic targets pass an empty expected list.
                var (dnsResult, actualIps) = await DnsUtils.ResolveAsync(target.Domain, target.ExpectedIps);

                switch (dnsResult)
                {
                    // A match leaves MessageDetail as the empty string set at the start of the
                    // run.
                    case DnsCheckResultEnum.Match:
                        item.Status = NetworkDiagnosticStatus.Success;
                        break;
                    case DnsCheckResultEnum.Mismatch:
                        item.MessageDetail = "DNS 解析成功，但 IP 與預期不符。實際解析到：" + string.Join(", ", actualIps);
                        item.Status = NetworkDiagnosticStatus.Warning;
                        break;
                    case DnsCheckResultEnum.NotResolvable:
                        item.MessageDetail = "DNS 無法解析此網域，可能是 DNS 伺服器無回應或網域被擋下。";
                        item.Status = NetworkDiagnosticStatus.Failure;
                        break;
                    // Error and any unknown result are both reported as Failure with the same
                    // message.
                    case DnsCheckResultEnum.Error:
                    default:
                        item.MessageDetail = "檢測過程發生錯誤，請確認網路連線。";
                        item.Status = NetworkDiagnosticStatus.Failure;
                        break;
                }
            }
            catch (Exception ex)
            {
                item.MessageDetail = $"檢測失敗：{ex.Message}";
                item.Status = NetworkDiagnosticStatus.Failure;
            }
        }

        // ─── 診斷報告（給「複製結果」按鈕與測試使用）────────────────────

        // 純文字報告：含 ⚠ 敏感資訊警示行
        public string BuildReportText()
        {
            // The report reads the current item state, so copying during a run shows the running
            // summary and "[...]" or "[-]" tags.
            var sb = new StringBuilder();
            sb.AppendLine("# Pelbenor.ai 網路診斷報告");
            sb.AppendLine("# 警告：本檔案含外網 IP、ISP、Proxy 設定等敏感資訊");
            sb.AppendLine("#      回報給客服前，請確認內容可以分享");
            sb.AppendLine("# " + new string('-', 60));
            // DateTime.Now is local time, so the timestamp follows the machine's time zone.
            sb.AppendLine($"時間：{DateTime.Now:yyyy-MM-dd HH:mm:ss}");
            sb.AppendLine($"環境：{EnvironmentLabel}");
            sb.AppendLine($"整體：{OverallMessage}");
            // The advice line is omitted while advice is empty, such as before the first run
            // finishes.
            if (!string.IsNullOrEmpty(OverallAdvice))
            {
                sb.AppendLine();
                sb.AppendLine($"建議：{OverallAdvice}");
            }

            // Sections follow the order of the page collections, the same order used by
            // EnumerateAllItems.
            AppendSection(sb, "系統環境", SystemInfoItems);
            AppendSection(sb, "網路設定", NetworkConfigItems);
            AppendSection(sb, "基本連線", BasicItems);
            AppendSection(sb, "DNS 解析", DnsItems);
            return sb.ToString();
        }

        /// <summary>
        /// A blank line and a "== title ==" heading come before each group, and each item then
        /// takes one or more lines.
        /// </summary>
        private static void AppendSection(StringBuilder sb, string title, IEnumerable<NetworkDiagnosticItem> items)
        {
            sb.AppendLine();
            sb.AppendLine($"== {title} ==");
            foreach (var item in items)
            {
                sb.AppendLine(FormatItem(item));
            }
        }

        /// <summary>
        /// The report is built when the command runs, so it reflects the statuses visible at that
        /// moment.
        /// </summary>
        [RelayCommand]
        private void CopyResults()
        {
            // Any exception from clipboard access is swallowed, so a failed copy gives the user no
            // visible error.
            try
            {
                var package = new Windows.ApplicationModel.DataTransfer.DataPackage();
                package.SetText(BuildReportText());
                Windows.ApplicationModel.DataTransfer.Clipboard.SetContent(package);
            }
            catch (Exception)
            {
                // 剪貼簿暫時不可用時忽略，避免 UI 崩潰
            }
        }

        private static string FormatItem(NetworkDiagnosticItem item)
        {
            // Pending and any other unlisted status fall through to "[-]".
            string tag = item.Status switch
            {
                NetworkDiagnosticStatus.Success => "[OK]",
                NetworkDiagnosticStatus.Info => "[INFO]",
                NetworkDiagnosticStatus.Warning => "[WARN]",
                NetworkDiagnosticStatus.Failure => "[FAIL]",
                NetworkDiagnosticStatus.Running => "[...]",
                _ => "[-]"
            };

            string head = $"{tag} {item.Title}";
            if (!string.IsNullOrEmpty(item.Description))
            {
                head = $"{head} — {item.Description}";
            }

            if (!string.IsNullOrEmpty(item.MessageDetail))
            {
                // Splitting on '\n' alone leaves a trailing '\r' on lines built with AppendLine on
                // Windows, such as the DNS server list; TrimEnd('\r') removes it.
                foreach (var raw in item.MessageDetail.Split('\n'))
                {
                    // Each detail line is indented six spaces under the heading, for example
                    // "[INFO] 預設 DNS 伺服器 — ..." followed by one indented line per adapter.
                    head = $"{head}\n      {raw.TrimEnd('\r')}";
                }
            }

            // The item text has no trailing newline; AppendSection adds one with AppendLine.
            return head;
        }
    }
}
