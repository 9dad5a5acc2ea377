/*
 * Maps a license mode and a portal site to a backend base address chosen from constants. The outer
 * GetDomain and GetApiBaseUrl only dispatch on LicenseModeEnum to the Personal or Enterprise
 * nested class. Each nested class switches on LicensePortalApiSiteEnum to pick one of its three
 * constants, and its GetApiBaseUrl appends "/api" to what its own GetDomain returns. No state is
 * shared and no call order is needed. Any mode or site outside the handled values ends in an
 * ArgumentOutOfRangeException.
 */
using com.dormetro.windows.license.enums;
using System;

namespace com.dormetro.windows.license.structs
{
    /// <summary>
    /// License Portal 後端 domain，底下依用途分出兩組子類別：
    /// <para>1) <see cref="Personal"/> — 個人方案的 <b>B2B API</b>（/api 後綴，給桌面應用）。</para>
    /// <para>2) <see cref="Enterprise"/> — 企業方案的 <b>B2B API</b>（/api 後綴，給桌面應用）。</para>
    /// <para>兩者都依 <see cref="LicensePortalApiSiteEnum"/> 分三站台（Production/Developer/PreProduction）。</para>
    /// </summary>
    public static class BackendApi
    {
        /// <summary>
        /// Only Personal and Enterprise are handled; any other LicenseModeEnum value, such as an
        /// out-of-range integer cast to the enum, throws instead of returning a default domain.
        /// </summary>
        public static string GetDomain(LicenseModeEnum licenseMode, LicensePortalApiSiteEnum site)
        {
            switch (licenseMode)
            {
                case LicenseModeEnum.Personal:
                    return BackendApi.Personal.GetDomain(site);
                case LicenseModeEnum.Enterprise:
                    return BackendApi.Enterprise.GetDomain(site);
                default:
                    throw new ArgumentOutOfRangeException(nameof(licenseMode), licenseMode, "不支援的版本類型");
            }
        }

        /// <summary>
        /// Uses the same dispatch as GetDomain, so the two always agree on mode: for Enterprise and
        /// PreProduction the result is Enterprise.PreProduction followed by "/api".
        /// </summary>
        public static string GetApiBaseUrl(LicenseModeEnum licenseMode, LicensePortalApiSiteEnum site)
        {
            switch (licenseMode)
            {
                case LicenseModeEnum.Personal:
                    return BackendApi.Personal.GetApiBaseUrl(site);
                case LicenseModeEnum.Enterprise:
                    return BackendApi.Enterprise.GetApiBaseUrl(site);
                default:
                    throw new ArgumentOutOfRangeException(nameof(licenseMode), licenseMode, "不支援的版本類型");
            }
        }

        // ====================== Personal ======================

        /// <summary>
        /// 個人方案 License Portal 後端的 B2B API base（/api 後綴，給桌面應用）。
        /// </summary>
        public static class Personal
        {
            /// <summary>
            /// 個人授權 · 正式機（Live）。
            /// </summary>
            public const string Live = "https://api.personal-live.example";

            /// <summary>
            /// 個人授權 · 開發機（Development）。
            /// </summary>
            public const string Development = "https://api.personal-dev.example";

            /// <summary>
            /// 個人授權 · Pre-Production 環境。
            /// </summary>
            public const string PreProduction = "https://api.personal-pp.example";

            /// <summary>
            /// Production maps to Live and Developer maps to Development, so the enum names and
            /// constant names differ; a site value outside the three cases throws.
            /// </summary>
            public static string GetDomain(LicensePortalApiSiteEnum site)
            {
                switch (site)
                {
                    case LicensePortalApiSiteEnum.Production:
                        return BackendApi.Personal.Live;
                    case LicensePortalApiSiteEnum.Developer:
                        return BackendApi.Personal.Development;
                    case LicensePortalApiSiteEnum.PreProduction:
                        return BackendApi.Personal.PreProduction;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(site), site, "不支援的環境類型");
                }
            }
            /// <summary>
            /// This is plain string concatenation with no slash handling, so a constant ending in a
            /// slash would give a double slash before "api".
            /// </summary>
            public static string GetApiBaseUrl(LicensePortalApiSiteEnum site)
            {
                return BackendApi.Personal.GetDomain(site) + "/api";
            }
        }

        // ====================== Enterprise ======================

        /// <summary>
        /// 企業方案 License Portal 後端的 B2B API base（/api 後綴，給桌面應用）。
        /// </summary>
        public static class Enterprise
        {
            /// <summary>
            /// 企業授權 · 正式機（Live）。
            /// </summary>
            public const string Live = "https://api.enterprise-live.example";

            /// <summary>
            /// 企業授權 · 開發機（Development）。
            /// </summary>
            public const string Development = "https://api.enterprise-dev.example";

            /// <summary>
            /// 企業授權 · Pre-Production 環境。
            /// </summary>
            public const string PreProduction = "https://api.enterprise-pp.example";

            /// <summary>
            /// Mirrors Personal.GetDomain case by case with the Enterprise constants, so both plans
            /// cover the same three sites.
            /// </summary>
            public static string GetDomain(LicensePortalApiSiteEnum site)
            {
                switch (site)
                {

                    case LicensePortalApiSiteEnum.Production:
                        return Enterprise.Live;
                    case LicensePortalApiSiteEnum.Developer:
                        return Enterprise.Development;
                    case LicensePortalApiSiteEnum.PreProduction:
                        return Enterprise.PreProduction;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(site), site, "不支援的環境類型");
                }
            }

            /// <summary>
            /// Builds on Enterprise.GetDomain, so an unsupported site throws here too before any
            /// "/api" is appended.
            /// </summary>
            public static string GetApiBaseUrl(LicensePortalApiSiteEnum site)
            {
                return BackendApi.Enterprise.GetDomain(site) + "/api";
            }
        }
    }
}
