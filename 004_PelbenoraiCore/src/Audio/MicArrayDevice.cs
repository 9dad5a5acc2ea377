namespace Pelbenor.ai.Core.Audio
{
    /// Recognises the Vocal Transcriber microphone array by its capture endpoint friendly name.
    public static class MicArrayDevice
    {
        /// Friendly-name stem of the Vocal Transcriber array, matched as a case-insensitive substring.
        public const string VocalTranscriberName = "VOCAL TRANSCRIBER";

        /// True when the supplied endpoint friendly name refers to the Vocal Transcriber array.
        public static bool IsVocalTranscriber(string friendlyName)
        {
            // Null or empty names are never a match. The check is a substring test, so extra text
            // around the stem still matches.
            return !string.IsNullOrEmpty(friendlyName)
                   && friendlyName.Contains(VocalTranscriberName, System.StringComparison.OrdinalIgnoreCase);
        }
    }
}
