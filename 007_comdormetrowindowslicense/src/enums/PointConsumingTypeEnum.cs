using System;

namespace com.dormetro.windows.license.enums
{
    /// <summary>
    /// Checks the feature flags 
    /// North American version 
    ///  >= 65536 text assistant
    /// </summary>
    [Flags]
    public enum PointConsumingTypeEnum
    {
        /// <summary>
        /// Speech-to-text service
        /// 语音转文本服务 - Pro feature
        /// </summary>
        SpeechRecognition = 1,
        /// <summary>
        /// Note service / Transcribe
        /// 笔记服务/ 录音转写— Pro feature
        /// </summary>
        BilingualRecognition = 2,
        /// <summary>
        /// AI interpretation service
        /// AI 翻译
        /// </summary>
        AIInterpretation = 4,
        /// <summary>
        /// Voice tracking
        /// 声音追踪
        /// </summary>
        SpeakerSeparation = 8,
        /// <summary>
        /// Sentence translation
        /// deprecated
        /// </summary>
        SentenceTranslation = 16,
        /// <summary>
        /// instant translation
        /// deprecated
        /// </summary>
        RealTimeTranslation = 32,
        /// <summary>
        /// Linguistic polishing service
        /// Translation base
        ///Secondary computing status point consumption
        ///语句润饰服务
        ///基础版Translation
        ///二次运算状态点消费
        /// </summary>
        RefinementBasic = 64,
        /// <summary>
        /// Senior version Translation
        /// Secondary computing status point consumption
        /// 高級版Translation
        /// 二次运算状态点消费
        /// </summary>
        RefinementAdvanced = 128,
        /// <summary>
        /// Whether to identify the list
        /// 是否批度STT
        /// </summary>
        IsBatchSTT = 1 << 8,
        /// <summary>
        /// Summarize
        /// 摘要
        /// </summary>
        Summary = 1 << 12,
        /// <summary>
        /// Automatic title
        /// 自动标题
        /// </summary>
        AutoTitle = 1 << 13,
        /// <summary>
        /// Content Q&A
        /// 内容问答
        /// </summary>
        ContentQA = 1 << 14,

        /// <summary>
        /// Text-assisted Translation
        /// 文字助理翻译
        /// </summary>
        TextAssistTranslate = 1 << 16,

        /// <summary>
        /// Text-assisted TTS
        /// 文字助理TTS
        /// </summary>
        TextAssistantTTS = 1 << 17,

        /// <summary>
        /// Text-assisted Summary
        /// 文字助理摘要
        /// </summary>
        TextAssistantSummary = 1 << 18,

        /// <summary>
        /// Text-assisted Polish
        /// 文字助理润饰
        /// </summary>
        TextAssistPolish = 1 << 19,

        /// <summary>
        /// Cloud Translation - Instant Mode
        /// 云端翻译 - 实时模式
        /// </summary>
        CloudTranslationInstantMode = 1 << 20,

        /// <summary>
        /// Cloud Translation - TTS Reading
        /// 云端翻译 - TTS朗读
        /// </summary>
        CloudTranslationTTS = 1 << 21,

        /// <summary>
        /// Visual Summary
        /// 视觉摘要
        /// </summary>
        VisualSummary = 1 << 24
    }
}
