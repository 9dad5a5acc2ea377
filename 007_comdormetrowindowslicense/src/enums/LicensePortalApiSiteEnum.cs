namespace com.dormetro.windows.license.enums
{
    /// <summary>
    /// There are no explicit values, so inserting a member in the middle shifts the values of the
    /// ones after it.
    /// </summary>
    public enum LicensePortalApiSiteEnum
    {
        /// <summary>
        /// 研发版
        /// </summary>
        Developer,
        /// <summary>
        /// 生产版
        /// </summary>
        Production,
        /// <summary>
        /// 生产预览版
        /// </summary>
        PreProduction
    }
}
