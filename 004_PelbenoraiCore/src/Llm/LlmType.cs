using System.Runtime.Serialization;

namespace Pelbenor.ai.Core.Llm;

/// <summary>
/// The EnumMember strings are the serialised names, so renaming them breaks stored settings. New
/// values should be appended at the end, because the numeric order is also part of the stored form.
/// </summary>
public enum LlmType
{
    /// <summary>
    /// OpenAI GPT-5.1
    /// Model: gpt-5.1
    /// </summary>
    [EnumMember(Value = "GPT-5.1")]
    Gpt5p1,

    /// <summary>
    /// OpenAI GPT-5
    /// Model: gpt-5
    /// </summary>
    [EnumMember(Value = "GPT-5")]
    Gpt5,

    /// <summary>
    /// OpenAI GPT-5 mini
    /// Model: gpt-5-mini
    /// </summary>
    [EnumMember(Value = "GPT-5 mini")]
    Gpt5Mini,

    /// <summary>
    /// OpenAI GPT-5 nano
    /// Model: gpt-5-nano
    /// </summary>
    [EnumMember(Value = "GPT-5 nano")]
    Gpt5Nano,

    /// <summary>
    /// Azure OpenAI 5.1
    /// </summary>
    [EnumMember(Value = "AOAI 5.1")]
    Aoai5p1,

    /// <summary>
    /// Azure OpenAI 5
    /// </summary>
    [EnumMember(Value = "AOAI 5")]
    Aoai5,

    /// <summary>
    /// Azure OpenAI 5 mini
    /// </summary>
    [EnumMember(Value = "AOAI 5 mini")]
    Aoai5Mini,

    /// <summary>
    /// Azure OpenAI 5 nano
    /// </summary>
    [EnumMember(Value = "AOAI 5 nano")]
    Aoai5Nano,

    /// <summary>
    /// OpenAI GPT-4.1
    /// Model: gpt-4.1
    /// </summary>
    [EnumMember(Value = "GPT-4.1")]
    Gpt4p1,

    /// <summary>
    /// OpenAI GPT-4.1 mini
    /// Model: gpt-4.1-mini
    /// </summary>
    [EnumMember(Value = "GPT-4.1 mini")]
    Gpt4p1Mini,

    /// <summary>
    /// OpenAI GPT-4.1 nano
    /// Model: gpt-4.1-nano
    /// </summary>
    [EnumMember(Value = "GPT-4.1 nano")]
    Gpt4p1Nano,

    /// <summary>
    /// Azure OpenAI 4.1
    /// </summary>
    [EnumMember(Value = "AOAI 4.1")]
    Aoai4p1,

    /// <summary>
    /// Azure OpenAI 4.1 mini
    /// </summary>
    [EnumMember(Value = "AOAI 4.1 mini")]
    Aoai4p1Mini,

    /// <summary>
    /// Azure OpenAI 4.1 nano
    /// </summary>
    [EnumMember(Value = "AOAI 4.1 nano")]
    Aoai4p1Nano,

    /// <summary>
    /// Model: gpt-4o
    /// </summary>
    [EnumMember(Value = "GPT-4o")]
    Gpt4O,

    /// <summary>
    /// Model: gpt-4o-mini
    /// </summary>
    [EnumMember(Value = "GPT-4o mini")]
    Gpt4OMini,

    /// <summary>
    /// Azure model deployment: gpt-4o
    /// </summary>
    [EnumMember(Value = "AOAI 4o")]
    Aoai4O,

    /// <summary>
    /// Azure model deployment: gpt-4o-mini
    /// </summary>
    [EnumMember(Value = "AOAI 4o mini")]
    Aoai4OMini,

    /// <summary>
    /// Model: gpt-4o-mini-2024-07-18 Fine-tuned
    /// </summary>
    [EnumMember(Value = "FGS Fine-Tuned")]
    FgsFineTuned,

    /// <summary>
    /// Model: gemini-2.0-flash-lite
    /// </summary>
    [EnumMember(Value = "Gemini 2.0 Flash Lite")]
    Gemini2FlashLite,

    /// <summary>
    /// Model: gemini-2.5-flash
    /// </summary>
    [EnumMember(Value = "Gemini 2.5 Flash")]
    Gemini25Flash,

    /// <summary>
    /// Model: gemini-2.5-flash-lite
    /// </summary>
    [EnumMember(Value = "Gemini 2.5 Flash Lite")]
    Gemini_2_5_Flash_Lite,

    /// <summary>
    /// Model: gemini-3-flash
    /// </summary>
    [EnumMember(Value = "Gemini 3 Flash")]
    Gemini3Flash,

    /// <summary>
    /// OpenAI GPT-5.1 with reasoning
    /// Model: gpt-5.1
    /// </summary>
    [EnumMember(Value = "GPT-5.1 Reasoning")]
    Gpt5Dot1Reasoning,

    /// <summary>
    /// Model: deepseek-v3.2
    /// </summary>
    [EnumMember(Value = "DeepSeek V3.2")]
    DeepSeekV32,

    /// <summary>
    /// Model: obdelor
    /// </summary>
    [EnumMember(Value = "Obdelor")]
    Obdelor,

    /// <summary>
    /// Model: pelbenor-pilot
    /// </summary>
    [EnumMember(Value = "Pelbenor Pilot")]
    Pelbenor_Pilot,

    /// <summary>
    /// Model: dormetro-marianmt
    /// </summary>
    [EnumMember(Value = "Dormetro MarianMT")]
    Dormetro_MarianMTModel
}
