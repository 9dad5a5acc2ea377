#nullable disable

namespace com.dormetro.windows.license.utils
{
    using System;
    using System.Net.Http;
    using System.Net.NetworkInformation;
    using System.Security;
    using System.Security.Cryptography;

    using Microsoft.Win32;

    using com.dormetro.windows.license.enums;
    using com.dormetro.windows.license.structs;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System.Net.Http.Headers;

    /// <summary>
    /// 授權管理器基類，提供方法存取 ip 授權伺服器
    /// </summary>
    public partial class LicenseManager
    {
        #region Enums

        /// <summary>
        /// 登入結果枚舉
        /// </summary>
        public enum LoginResult
        {
            /// <summary>
            /// 登入成功，Access Token 已取得
            /// </summary>
            Success = 9527,
            /// <summary>
            /// 帳號或密碼為空
            /// </summary>
            UsernameOrPasswordEmpty = 9528,
            /// <summary>
            /// 線上驗證失敗，再依序嘗試快去授權及 7 天內離線登入成功
            /// </summary>
            CanNotLogIn = 9529,
            /// <summary>
            /// 線上驗證成功，但 Access Token 為空
            /// </summary>
            CanNotLogInTokenIsNull = 9530,
            /// <summary>
            /// 登入過程發生例外狀況
            /// </summary>
            Exception = 9531,
            /// <summary>
            /// 上次（線上）登入成功的資訊為空，無法啟用離線登入機制
            /// </summary>
            LastLoginInfoEmpty = 9532,
            /// <summary>
            /// 離線登入失敗，已超過離線可容忍的時間（EndDate）
            /// </summary>
            EndDateExpired = 9533,
            /// <summary>
            /// 離線登入失敗，EndDate 解析失敗
            /// </summary>
            EndDateParseFailed = 9534,
            /// <summary>
            /// 登入成功，但是屬於體驗授權
            /// </summary>
            HasTrialLicense = 9535,
            /// <summary>
            /// 登入成功，但是沒有購買任何軟體
            /// </summary>
            NoAnyLicense = 9536,
            /// <summary>
            /// 等入成功，但是沒有符合的方案可以使用
            /// </summary>
            ProductNotFeasible = 9537,
        }

        /// <summary>
        /// 橡不同項目定義的程式功能
        /// </summary>
        [Flags]
        public enum CapabilityFlags : ulong
        {
            None = 0,
            /// <summary>
            /// 單人轉譯 @Deprecated
            /// </summary>
            SingleTranscriptionLanguage = 1UL,
            /// <summary>
            /// 多國語言轉譯
            /// </summary>
            MultipleTranscriptionLanguage = 2UL,
            /// <summary>
            /// 說話者辨識
            /// </summary>
            SpeakerDiarzation = 4UL,
            /// <summary>
            /// 系統音源作為籌錄來源
            /// </summary>
            SystemAudioSource = 16UL,
            /// <summary>
            /// 高音質錄音
            /// </summary>
            HighQualityRecording = 32UL,
            /// <summary>
            /// 專業辭典 submenu control
            /// </summary>
            ProfessionalGlossary = 64UL,
            /// <summary>
            /// @Deprecated
            /// </summary>
            GlossaryMini = 256UL,
            /// <summary>
            /// @Deprecated
            /// </summary>
            GlossaryNormal = 512UL,
            /// <summary>
            /// @Deprecated
            /// </summary>
            GlossaryMax = 1024UL,
            /// <summary>
            /// @Deprecated
            /// </summary>
            FuzzyWordCollectionMini = 4096UL,
            /// <summary>
            /// @Deprecated
            /// </summary>
            FuzzyWordCollectionNormal = 8192UL,
            /// <summary>
            /// @Deprecated
            /// </summary>
            FuzzyWordCollectionMax = 16384UL,
            /// <summary>
            /// 字幕單項翻譯
            /// </summary>
            TranscriptSingleTranslation = 65536UL,
            /// <summary>
            /// 字幕雙向翻譯
            /// </summary>
            TranscriptBiDirectionalTranslation = 131072UL,
            /// <summary>
            /// 辨識結果基礎修正
            /// </summary>
            SttRefinementBasic = 262144UL,
            /// <summary>
            /// 辨識結果進階修正
            /// </summary>
            SttRefinementAdvanced = 524288UL,
            /// <summary>
            /// 同步視窗翻譯
            /// </summary>
            SimultaneousTranslationNormal = 1048576UL,
            /// <summary>
            /// 同步視窗反向翻譯
            /// </summary>
            SimultaneousTranslationPrecise = 2097152UL,
            /// <summary>
            /// 翻譯辭典
            /// </summary>
            TranslationDictionaryMini = 16777216UL,
            TranslationDictionaryNormal = 33554432UL,
            TranslationDictionaryMax = 67108864UL,
            /// <summary>
            /// 即時口譯
            /// </summary>
            RealtimeInterpretation = 268435456UL,
            /// <summary>
            /// 聽障字幕-文字編輯器
            /// </summary>
            Caption = 536870912UL,
            /// <summary>
            /// 逐字稿- AI 助理
            /// </summary>
            TranscriptAssistant = 1073741824UL,
            /// <summary>
            /// 雲端翻譯
            /// </summary>
            CloudTranslation = 2147483648UL,
            /// <summary>
            /// 字幕輪詢翻譯
            /// </summary>
            PollingTranslation = 4294967296UL,
            /// <summary>
            /// 字幕連續翻譯
            /// </summary>
            ContinuousTranslation = 8589934592UL,
            /// <summary>
            /// AI 聊天室
            /// </summary>
            AiChat = 17179869184UL,
            /// <summary>
            /// @Deprecated 文字助理
            /// </summary>
            TextAssistant = 34359738368UL,
            /// <summary>
            /// @Deprecated 文字助理-字數
            /// </summary>
            TextAssistantStringLengthMini = 68719476736UL,
            /// <summary>
            /// @Deprecated 文字助理-字數
            /// </summary>
            TextAssistantStringLengthNormal = 137438953472UL,
            /// <summary>
            /// @Deprecated 文字助理-字數
            /// </summary>
            TextAssistantStringLengthMax = 274877906944UL,
            /// <summary>
            /// @Deprecated 文字助理TTS
            /// </summary>
            TextAssistantTTS = 1099511627776UL,
            /// <summary>
            /// @Deprecated 文字助理Q&amp;A
            /// </summary>
            TextAssistantQA = 2199023255552UL,
            /// <summary>
            /// 批次語音轉錄模型
            /// </summary>
            BatchTranscription = 17592186044416UL,
            /// <summary>
            /// 雲端同步功能
            /// </summary>
            CloudSync = 35184372088832UL,
            /// <summary>
            /// 逐字稿-會議摘要助理
            /// </summary>
            VisualSummary = 70368744177664UL,
            TranscriptionLanguageMini = 281474976710656UL,
            TranscriptionLanguageNormal = 562949953421312UL,
            TranscriptionLanguageMax = 1125899906842624UL,
            All = 2097318283147127UL,
        }

        /// <summary>
        /// 橡不同項去定義雲端翻譯的某功能行為
        /// </summary>
        [Flags]
        public enum CloudTranslationCapabilityFlags : ulong
        {
            None = 0,
            LanguageCount_1 = 1,
            LanguageCount_2 = 2,
            LanguageCount_4 = 4,
            LanguageCount_8 = 8,
            LanguageCount_16 = 16,
            LanguageCount_32 = 32,
            LanguageCount_64 = 64,
            LanguageCount_128 = 128,
            Summarization = 256,
            TTS = 512,
            RealtimeInterpretation = 1024UL,
            Capacity_10 = 65536,
            Capacity_25 = 131072,
            Capacity_50 = 262144,
            Capacity_100 = 524288,
            Capacity_500 = 1048576,
            Capacity_1000 = 2097152,
            Capacity_2000 = 4194304,
            Capacity_5000 = 8388608,
            Capacity_10000 = 16777216,
            Capacity_15000 = 33554432,
            Capacity_20000 = 67108864,
            Capacity_25000 = 134217728,
            Capacity_30000 = 268435456,
            All = 536807423,
        }

        /// <summary>
        /// AI 模型集
        /// </summary>
        [Flags]
        public enum AIModelSetFlags : ulong
        {
            None = 0x0,
            OpenAI_Medium = 0x1,
            OpenAI_Advanced = 0x2,
            OpenAI_Lite = 0x4,
            AzureOpenAI_Medium = 0x10,
            AzureOpenAI_Advanced = 0x20,
            AzureOpenAI_Lite = 0x40,
            Buddhist_4o = 0x100,
            All = 375,
        }

        /// <summary>
        /// AI Token 的使用方式
        /// </summary>
        [Flags]
        public enum UsageFlags : ulong
        {
            None = 0x0,
            Lifetime = 0x1,
            Unlimited = 0x2,
            Hourly = 0x4,
            Points = 0x8,
            All = 7,
        }

        public enum CustomizedLicenseFlags : ulong
        {
            Standard = 0,

            TALLEVIK,

            CYSANIX,

            TALDATEC,

            SOLVOFEN,

            /// <summary>
            /// Customer licence whose icons the app keeps under Svgs_dalvevel.
            /// </summary>
            dalvevel,
        }
        #endregion
    }
}
