/*
 * Holds application-wide settings shared by the whole program: default values and allowed ranges
 * for font sizes and opacity, caps on counts, reserved Excel sheet names, subtitle window colors,
 * a log file switch and the default AI chat prompt, plus a helper that writes an exception with a
 * message through an NLog logger for this class. Fields not marked const or readonly can be
 * reassigned at runtime, and every reader sees the change.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Pelbenor.ai
{
    internal class Global
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 將例外與說明寫入記錄檔。
        /// </summary>
        public static void LogError(Exception exception, string message) => Logger.Error(exception, message);

        public const double AppContentFontSizeDefault = 16.0;
        public const double AppContentFontSizeMinimum = 8.0;
        public const double AppContentFontSizeMaximum = 128.0;
        public const int AppPriorityLanguageCount = 10;
        public const double SubtitlesWindowFontSizeDefault = 24.0;
        public const double SubtitlesWindowFontSizeMinimum = 8.0;
        public const double SubtitlesWindowFontSizeMaximum = 512.0;
        public const double SubtitlesWindowBackgroundOpacityValueDefault = 0.7;
        public const double SubtitlesWindowBackgroundOpacityValueMinimum = 0.0;
        public const double SubtitlesWindowBackgroundOpacityValueMaximum = 1.0;
        public const int SubtitlesWindowTextCustomColorMaxCount = 4;
        public const int SubtitlesWindowBackgroundCustomColorMaxCount = 2;
        public const int MaxCloudTranslationChannelsCount = 20;
        /// <summary>
        /// The product is computed at compile time and comes to 18,000 seconds.
        /// </summary>
        public const int DefaultRecordableSeconds = 60 /*sec*/ * 60 /*min*/ * 5; // 5 hours
        public const int MaxVisualizeImagesPerUser = 30;

        /// <summary>
        /// This is a get-only property rather than a const, so callers cannot reassign it, and it
        /// is not a compile-time constant in their code.
        /// </summary>
        public static string SpecialExcelSheetName_Terminology
        {
            get { return "#Terminology#"; }
        }

        public static string SpecialExcelSheetName_Fuzzyword
        {
            get { return "#Fuzzy Word#"; }
        }

        public static string SpecialExcelSheetName_Translation
        {
            get { return "#Translation#"; }
        }

        public static Windows.UI.Color SubtitlesWindowOriginalTextColor = Windows.UI.Color.FromArgb(255, 255, 254, 0);// Yellow
        public static Windows.UI.Color SubtitlesWindowTranslationTextColor = Windows.UI.Color.FromArgb(255, 3, 255, 255);// Cyan
        /// <summary>
        /// Static fields initialize in textual order, so the two named colors above are already set
        /// when this array is built; because Color is a struct, the array holds copies, and
        /// reassigning those fields later leaves the array unchanged.
        /// </summary>
        public static readonly Windows.UI.Color[] SubtitlesWindowTextBuiltInColors =
            [ Windows.UI.Color.FromArgb(255, 255, 255, 255),
                SubtitlesWindowOriginalTextColor,
                Windows.UI.Color.FromArgb(255, 1, 255, 2),
                SubtitlesWindowTranslationTextColor,
            ];
        public static readonly Windows.UI.Color[] SubtitlesWindowBackgroundBuiltInColors = [Windows.UI.Color.FromArgb(255, 0, 0, 0), Windows.UI.Color.FromArgb(255, 255, 255, 255)];
        public static Windows.UI.Color SubtitlesWindowBackgroundColorDefault = Windows.UI.Color.FromArgb(255, 0, 0, 0); // Black

        /// <summary>
        /// This field is mutable and starts as false.
        /// </summary>
        public static bool EnableLogFile = false;

        // Default prompt
        public static string AiChatIntelligentAssistantPromptString = "You are a professional reading assistant. I will provide you with a passage, followed by a series of related questions. Please analyze the passage carefully and answer my questions accurately based on its content.";
    }
}
