/*
 * Resolves the license portal address for a site by switching LicensePortalApiSiteEnum onto three
 * constants, independent of license mode.
 */
using com.dormetro.windows.license.enums;
using System;

namespace com.dormetro.windows.license.structs
{
    /// <summary>
    /// License Portal 授權入口網站的 domain（固定三站台：Live/Development/PreProduction）。
    /// </summary>
    public static class LicensePortal
    {
        /// <summary>
        /// 授權門戶 · 正式機（Live）。
        /// </summary>
        public const string Live = "https://portal.live.example";

        /// <summary>
        /// 授權門戶 · 開發機（Development）。
        /// </summary>
        public const string Development = "https://portal.dev.example";

        /// <summary>
        /// 授權門戶 · Pre-Production 環境。
        /// </summary>
        public const string PreProduction = "https://portal.pp.example";

        /// <summary>
        /// Production returns Live and Developer returns Development. Unlike BackendApi there is no
        /// Personal or Enterprise split, and any other site value throws
        /// ArgumentOutOfRangeException instead of falling back to a default.
        /// </summary>
        public static string GetDomain(LicensePortalApiSiteEnum site)
        {
            switch (site)
            {
                case LicensePortalApiSiteEnum.Production:
                    return LicensePortal.Live;

                case LicensePortalApiSiteEnum.Developer:
                    return LicensePortal.Development;

                case LicensePortalApiSiteEnum.PreProduction:
                    return LicensePortal.PreProduction;

                default:
                    throw new ArgumentOutOfRangeException(nameof(site), site, "不支援的環境類型");
            }
        }
    }
}
