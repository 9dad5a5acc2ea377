namespace com.dormetro.windows.license.enums
{
    /// <summary>
    /// The numbers are explicit, and the value names the product.
    /// </summary>
    public enum ProductCodeEnum
    {
        /// <summary>
        /// 11 截图文字识别
        /// </summary>
        SNAP_CAPTURE_OCR = 11,
        /// <summary>
        /// 12 AI聊天助手
        /// </summary>
        VOCAL_ASSISTANT = 12
    }
}
