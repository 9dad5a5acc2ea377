using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.UI.Xaml.Controls;
using Pelbenor.ai.Core.Diagnostics;

namespace Pelbenor.ai.UI.Diagnostic;

/// <summary>
/// Maps aggregated probe results to a single user-facing suggestion.
/// Pure function — no IO dependencies.
///
/// Rules (evaluated top to bottom, first match wins):
///   1. Network adapter failure                       → error   (highest — eliminates all other
///                                                               causes if physical link is down)
///   2. All DNS lookups dead + external IP dead       → error
///   3. Clock skew &gt; 300s + LicenseAPI dead         → error   (clock = licence/JWT path killer)
///   4. Proxy configured + LicenseAPI dead            → warning
///   5. MITM certificate detected                     → warning (corporate SSL inspection)
///   6. Primary DNS = private pool + any nslookup dead → warning
///   7. Country = CN + ≥2 provider/AI-PaaS DNS dead    → warning
///   8. Latency stats poor                            → warning
///   9. LicenseApi dead, others alive                 → warning
///  10. All healthy                                   → success (END-state — always
///                                                     suggests "save logs")
/// </summary>
public static class DiagnosticAdvisor
{
    private const string Disclaimer = "（以上為自動判定，實際以 DORMETRO 客服建議為準）";

    /// <summary>
    /// Inputs gathered from various probes. Nullable to tolerate partial
    /// failure (e.g. ExternalIpService offline → IpInfo null).
    /// </summary>
    public record Context(
        NetworkDiagnosticItem NetworkAdapter,
        NetworkDiagnosticItem LicenseApi,
        NetworkDiagnosticItem ClockOffset,
        NetworkDiagnosticItem ProxyInfo,
        NetworkDiagnosticItem Latency,
        NetworkDiagnosticItem ExternalIp,
        IReadOnlyList<NetworkDiagnosticItem> DnsItems,
        ExternalIpService.IpInfo? IpInfo,
        IReadOnlyList<SystemDiagnosticsHelper.DnsAdapterInfo>? DnsAdapters,
        bool MitmDetected,
        string? MitmVendorHint,
        double? ClockOffsetSeconds,
        double? LatencyAvgMs,
        double? LatencyJitterMs);

    public record Advice(string Text, InfoBarSeverity Severity);

    public static Advice Build(Context c)
    {
        // ------------------------------------------------------------
        // 1) Network adapter — gate everything else. If the physical link
        // isn't up, nothing else matters.
        // ------------------------------------------------------------
        if (c.NetworkAdapter.Status == NetworkDiagnosticStatus.Failure)
        {
            return new Advice(
                "請檢查實體網路線、Wi-Fi 或飛航模式設定。" + Disclaimer,
                InfoBarSeverity.Error);
        }

        bool licenseDown = c.LicenseApi.Status == NetworkDiagnosticStatus.Failure;
        int dnsFailures = c.DnsItems.Count(i => i.Status == NetworkDiagnosticStatus.Failure);
        // ExternalIp is treated as dead when it failed outright, or when it reported Info yet
        // produced no IpInfo; a null ExternalIp item never counts as dead, so rule 2 cannot fire
        // without it.
        bool externalIpDead = c.ExternalIp?.Status == NetworkDiagnosticStatus.Failure
                              || (c.ExternalIp?.Status == NetworkDiagnosticStatus.Info
                                  && c.IpInfo == null);

        // ------------------------------------------------------------
        // 2) Full-network outage — every DNS probe AND external IP probe
        // failed. Adapter is physically up but no traffic, e.g., gateway
        // failure or ISP-side outage.
        // ------------------------------------------------------------
        if (dnsFailures == c.DnsItems.Count && c.DnsItems.Count > 0 && externalIpDead)
        {
            return new Advice(
                "網卡已連線但完全無法對外連線（可能 default gateway 異常或 ISP 端問題）。" + Disclaimer,
                InfoBarSeverity.Error);
        }

        // ------------------------------------------------------------
        // 3) Clock skew — it poisons TLS handshakes / JWT validation /
        // OAuth flows, so together with a dead License API the clock is
        // the more likely root cause.
        // ------------------------------------------------------------
        if (c.ClockOffsetSeconds is > 300 or < -300 && licenseDown)
        {
            return new Advice(
                $"系統時間偏移 {c.ClockOffsetSeconds.Value:0} 秒，可能造成 TLS 憑證驗證失敗。" +
                $"請先校正系統時間（控制台 → 日期和時間 → 與網際網路時間同步）。{Disclaimer}",
                InfoBarSeverity.Error);
        }

        // Proxy counts as configured only when the probe reported Info with a detail text that
        // lacks the "no proxy" phrase; the check depends on that exact wording in MessageDetail,
        // so changing the probe's text changes this result.
        bool proxyConfigured =
            c.ProxyInfo?.Status == NetworkDiagnosticStatus.Info &&
            c.ProxyInfo.MessageDetail is not null &&
            !c.ProxyInfo.MessageDetail.Contains("未使用 Proxy");
        if (proxyConfigured && licenseDown)
        {
            return new Advice(
                "偵測到系統有 Proxy 設定，且 License API 連線失敗。" +
                "請確認 Proxy 設定正確且已通過認證；如有需要請聯絡公司 IT。" + Disclaimer,
                InfoBarSeverity.Warning);
        }

        // ------------------------------------------------------------
        // 5) Out-of-band TLS rewriting (MITM cert detected).
        // ------------------------------------------------------------
        if (c.MitmDetected)
        {
            // A null vendor hint falls back to a generic SSL inspection label so the message
            // always names something.
            string vendor = c.MitmVendorHint ?? "企業 SSL Inspection 設備";
            return new Advice(
                $"偵測到企業 MITM 憑證（{vendor}）。" +
                $"請聯絡公司 IT 把 *.dormetro.com / *.pelbenor.ai 加入 SSL Inspection 白名單。{Disclaimer}",
                InfoBarSeverity.Warning);
        }

        // ------------------------------------------------------------
        // Corporate internal DNS hijack signal — primary adapter on RFC1918
        // DNS pool while any external DNS fails.
        // ------------------------------------------------------------
        bool primaryDnsPrivate = c.DnsAdapters?.FirstOrDefault(a => a.IsPrimary)
            ?.DnsServers.Any(SystemDiagnosticsHelper.IsPrivateRangeDns) == true;

        // Runs after rules 2–5, so it only sees partial DNS failure (total failure with dead
        // external IP already returned). A missing DnsAdapters list or no primary adapter yields
        // false, not an exception.
        if (dnsFailures > 0 && primaryDnsPrivate)
        {
            return new Advice(
                "DNS 解析有失敗，且主要網卡正使用公司內網 DNS，可能擋掉部分外網域名。" +
                "請聯絡 IT 確認 DNS 解析規則。" + Disclaimer,
                InfoBarSeverity.Warning);
        }

        // Country-level GFW heuristic — if client geolocates to CN and a
        // meaningful number of provider/AI-PaaS DNS lookups failed, flag.
        bool countryCN = string.Equals(c.IpInfo?.Country, "CN", StringComparison.OrdinalIgnoreCase);
        // Only failed items whose title mentions Azure or OpenAI count; e.g. three failures with
        // two such titles gives 2, enough to trigger when the country is CN. Country comparison
        // ignores case and a null IpInfo never matches.
        int cnLikeFailures = c.DnsItems.Count(i =>
            i.Status == NetworkDiagnosticStatus.Failure &&
            (i.Title.Contains("Azure", StringComparison.OrdinalIgnoreCase) ||
             i.Title.Contains("OpenAI", StringComparison.OrdinalIgnoreCase)));

        // Placed after the private-DNS rule, so a CN client on internal DNS gets the corporate DNS
        // hint instead.
        if (countryCN && cnLikeFailures >= 2)
        {
            return new Advice(
                "客戶位於中國，且多項 Azure / OpenAI 服務 DNS 失敗，可能受 GFW 影響。" + Disclaimer,
                InfoBarSeverity.Warning);
        }

        // Latency stats outliers
        if ((c.LatencyAvgMs is >= 500) || (c.LatencyJitterMs is > 200))
        {
            // Either value alone can trigger; the other may be null and then formats as empty text
            // in the message. Average must be at least 500 ms, jitter strictly above 200 ms.
            return new Advice(
                "網路延遲偏高" +
                $"（平均 {c.LatencyAvgMs:0}ms / jitter {c.LatencyJitterMs:0}ms），" +
                $"轉錄與即時翻譯體驗會受影響。{Disclaimer}",
                InfoBarSeverity.Warning);
        }

        // ------------------------------------------------------------
        // 9) License API dead while everything else checked out.
        // ------------------------------------------------------------
        if (licenseDown)
        {
            // Reached only when no earlier rule explained the licence failure, so the network is
            // presented as fine.
            return new Advice(
                "網路本身正常，但 DORMETRO License API 暫時無回應，請稍後重試。" + Disclaimer,
                InfoBarSeverity.Warning);
        }

        // ------------------------------------------------------------
        // All healthy — END state. Always suggest save-log so the user has
        // a documented artifact to send to support.
        // ------------------------------------------------------------
        return new Advice(
            "網路狀態正常；若仍有問題請點「儲存為檔案」回報日誌給 DORMETRO 客服。",
            InfoBarSeverity.Success);
    }
}
