namespace com.dormetro.windows.license.structs
{
    /// <summary>
    /// Version parameters of the opening API interface
    /// 开放API接口的版本参数
    /// </summary>
    public struct ApiVersion
    {
        /// <summary>
        /// Used as a path segment when GetUrl builds every endpoint URL.
        /// </summary>
        public const string v1 = "v1";
    }
}
