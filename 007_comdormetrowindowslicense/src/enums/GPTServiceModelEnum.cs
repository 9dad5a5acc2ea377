/*
 * Bit flags naming GPT service models, which can be combined with OR; for example, OpenAI_Medium |
 * AzureOpenAI_Lite gives 1 + 64 = 65.
 */
using System;

namespace com.dormetro.windows.license.enums
{
    [Flags]
    public enum GPTServiceModelEnum
    {
        // OpenAI
        OpenAI_Medium = 1 << 0,   // 1
        OpenAI_Advanced = 1 << 1, // 2
        OpenAI_Lite = 1 << 2,     // 4

        // Azure OpenAI
        AzureOpenAI_Medium = 1 << 4,   // 16
        AzureOpenAI_Advanced = 1 << 5, // 32
        AzureOpenAI_Lite = 1 << 6,     // 64
        Buddhist_4o = 1 << 8,          // 256
        Apim = 1 << 12                 // 4096
    }
}
