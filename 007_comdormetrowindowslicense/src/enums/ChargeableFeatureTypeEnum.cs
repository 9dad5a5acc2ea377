namespace com.dormetro.windows.license.enums
{
    /// <summary>
    /// P2P的功能编号
    /// </summary>
    public enum ChargeableFeatureTypeEnum
    {
        /// <summary>
        /// "TRANSCRIBE_RECORD",
        /// </summary>
        TranscribeRecord = 1,
        /// <summary>
        /// "TRANSCRIBE_IMPORT"
        /// </summary>
        TranscribeImport = 2,
        /// <summary>
        ///  "TTS"
        /// </summary>
        TTS = 3
    }
}
