namespace com.dormetro.windows.license.enums
{
    /// <summary>
    /// Undefined = 0 catches an unset value. Values 1–3 are personal and 4–6 are enterprise, in the
    /// same environment order.
    /// </summary>
    public enum OperationModeEnum
    {
        Undefined = 0,
        /// <summary>
        /// 个人模式 - 生产环境
        /// </summary>
        Production = 1,
        /// <summary>
        /// 个人模式 - 预览环境
        /// </summary>
        PreProduction = 2,
        /// <summary>
        /// 个人模式 - 开发环境
        /// </summary>
        Development = 3,
        /// <summary>
        /// 企业版模式 - 生产环境
        /// </summary>
        EnterpriseProduction = 4,
        /// <summary>
        /// 企业版模式 - 预览环境
        /// </summary>
        EnterprisePreProduction = 5,
        /// <summary>
        /// 企业版模式 - 开发环境
        /// </summary>
        EnterpriseDevelopment = 6
    }
}
