/*
 * Carries one translated text with its source and target languages to event handlers; all three
 * values are set in the constructor and read-only afterwards.
 */
using com.dormetro.windows.suncake.enums;
using System;

namespace Pelbenor.ai.Core.Features.CloudTranslation.Models;

public class TranslationResultEventArgs : EventArgs
{
    public string TranslatedText { get; }
    public LanguageEnum SourceLanguage { get; }
    public LanguageEnum TargetLanguage { get; }

    public TranslationResultEventArgs(string translatedText, LanguageEnum sourceLanguage, LanguageEnum targetLanguage)
    {
        TranslatedText = translatedText;
        SourceLanguage = sourceLanguage;
        TargetLanguage = targetLanguage;
    }
}
