namespace com.dormetro.windows.license.enums
{
    /// <summary>
    /// The operating system type / 操作系统类型
    /// </summary>
    public enum OSEnum
    {
        /// <summary>
        /// MicrosoftWindows / 微软操作系统
        /// </summary>
        Windows = 3
    }
}
