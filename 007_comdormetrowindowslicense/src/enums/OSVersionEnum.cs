namespace com.dormetro.windows.license.enums
{
    /// <summary>
    /// Supported operating system version / 支持的操作系统版本
    /// </summary>
    public enum OSVersionEnum
    {
        /// <summary>
        /// Not recognized
        /// </summary>
        None = 0,
        /// <summary>
        /// 微软系统的  windows10
        /// </summary>
        Windows10 = 1,
        /// <summary>
        /// 微软系统 的 windows11 
        /// </summary>
        Windows11 = 2
    }
}
