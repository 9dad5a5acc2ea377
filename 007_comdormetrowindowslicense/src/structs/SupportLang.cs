namespace com.dormetro.windows.license.structs
{
    /// <summary>
    /// Support language version information
    /// 支持的语言版本信息
    /// </summary>
    public struct SupportLang
    {
        /// <summary>
        /// 繁体中文-台湾
        /// </summary>
        public const string Taiwan = "zh-TW";

        /// <summary>
        ///  英语-美国
        /// </summary>
        public const string English = "en-US";

        /// <summary>
        /// 简体中文-中国
        /// </summary>
        public const string China = "zh-CN";

        /// <summary>
        /// 德语-德国
        /// </summary>
        public const string Germany = "de-De";
        /// <summary>
        /// 西班牙语
        /// </summary>
        public const string Spain = "es";
        /// <summary>
        /// 芬兰语-芬兰
        /// </summary>
        public const string Finland = "fi-FI";
        /// <summary>
        /// 法语
        /// </summary>
        public const string France = "fr";
        /// <summary>
        /// 意大利语
        /// </summary>
        public const string Italy = "it";
        /// <summary>
        /// 日语-日本
        /// </summary>
        public const string Japan = "ja-JP";
        /// <summary>
        /// 韩语-韩国
        /// </summary>
        public const string Korea = "ko-KR";
        /// <summary>
        /// 荷兰语
        /// </summary>
        public const string Netherlands = "nl";
        /// <summary>
        /// 俄语-俄罗斯
        /// </summary>
        public const string Russia = "ru-RU";
        /// <summary>
        /// 泰语-泰国
        /// </summary>
        public const string Thailand = "th-TH";
    }
}
