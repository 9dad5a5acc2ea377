/*
 * Translates between a combined operation mode and its two parts, the license mode and the portal
 * API site, so the pair can be kept as one enum value. Compose builds the combined value, and
 * ToLicenseMode and ToApiSite split it back; for Enterprise or Personal with any of the three
 * known sites, composing and then splitting returns the original pair. Every switch ends in a
 * default branch, so an unrecognized value never throws and falls back to a production or Personal
 * result.
 */
namespace com.dormetro.windows.license.enums
{
    public static class OperationMode
    {
        public static OperationModeEnum Compose(LicenseModeEnum mode, LicensePortalApiSiteEnum site)
        {
            // Only Enterprise gets the enterprise variants; any other license mode, not just
            // Personal, falls through to the plain modes below.
            if (mode == LicenseModeEnum.Enterprise)
            {
                switch (site)
                {
                    case LicensePortalApiSiteEnum.Developer:
                        return OperationModeEnum.EnterpriseDevelopment;
                    case LicensePortalApiSiteEnum.PreProduction:
                        return OperationModeEnum.EnterprisePreProduction;
                    case LicensePortalApiSiteEnum.Production:
                    // An unrecognized site value is treated as Production rather than rejected.
                    default:
                        return OperationModeEnum.EnterpriseProduction;
                }
            }

            switch (site)
            {
                case LicensePortalApiSiteEnum.Developer:
                    return OperationModeEnum.Development;
                case LicensePortalApiSiteEnum.PreProduction:
                    return OperationModeEnum.PreProduction;
                case LicensePortalApiSiteEnum.Production:
                default:
                    return OperationModeEnum.Production;
            }
        }

        public static LicenseModeEnum ToLicenseMode(OperationModeEnum op)
        {
            switch (op)
            {
                case OperationModeEnum.EnterpriseDevelopment:
                case OperationModeEnum.EnterprisePreProduction:
                case OperationModeEnum.EnterpriseProduction:
                    return LicenseModeEnum.Enterprise;
                case OperationModeEnum.Development:
                case OperationModeEnum.PreProduction:
                case OperationModeEnum.Production:
                // Any unrecognized operation mode is reported as Personal.
                default:
                    return LicenseModeEnum.Personal;
            }
        }

        public static LicensePortalApiSiteEnum ToApiSite(OperationModeEnum op)
        {
            switch (op)
            {
                case OperationModeEnum.Development:
                case OperationModeEnum.EnterpriseDevelopment:
                    return LicensePortalApiSiteEnum.Developer;
                case OperationModeEnum.PreProduction:
                case OperationModeEnum.EnterprisePreProduction:
                    return LicensePortalApiSiteEnum.PreProduction;
                case OperationModeEnum.Production:
                case OperationModeEnum.EnterpriseProduction:
                // Unrecognized values map to Production, which matches the site default in
                // Compose.
                default:
                    return LicensePortalApiSiteEnum.Production;
            }
        }
    }
}
