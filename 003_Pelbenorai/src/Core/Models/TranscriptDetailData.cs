/*
 * Observable transcript detail that Newtonsoft.Json serializes opt-in, so only the
 * JsonProperty-marked properties generated from these fields reach the file. It holds a note, a
 * summary, summary translations keyed by locale, the sentences, translated languages and
 * recommended templates. The join methods walk Sentences in order into one string. The most-locale
 * variant also picks the dominant locale. The summary-translation accessors create the dictionary
 * on first use.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Newtonsoft.Json;
using Pelbenor.ai.Core.VisualSummary;

namespace Pelbenor.ai.Core.Models;

[JsonObject(MemberSerialization.OptIn)]
public partial class TranscriptDetailData : ObservableObject
{
    [ObservableProperty][property: JsonProperty("note")]
    private string _note = "";
    [ObservableProperty][property: JsonProperty("summary")]
    private string? _summary;
    [ObservableProperty][property: JsonProperty("summaryTranslations")]
    private Dictionary<string, string>? _summaryTranslations;
    [ObservableProperty][property: JsonProperty("sentences")]
    private ObservableCollection<Sentence> _sentences = [];

    [ObservableProperty][property: JsonProperty("translatedLanguages")]
    private HashSet<string> _translatedLanguages = [];
    [ObservableProperty][property: JsonProperty("recommendedTemplates")]
    private List<VisualMode> _recommendedTemplates = [];

    /// <summary>
    /// Separators go only between items, so sentences "A", "B" and "C" give "A\r\nB\r\nC". Any
    /// exception yields "" because text is assigned only after the whole build succeeds.
    /// </summary>
    public string JoinSentencesText(string separator = "\r\n")
    {
        string text = "";
        try
        {
            int cnt = Sentences.Count;
            if (cnt == 0) return text;

            System.Text.StringBuilder sb = new();
            for (int i = 0; i < cnt; i++)
            {
                if (i > 0) sb.Append(separator);
                sb.Append(Sentences[i].Text);
            }
            text = sb.ToString();
        }
        catch (Exception)
        {
            // ignore
        }

        return text;
    }

    /// <summary>
    /// Same loop as JoinSentencesText, but it joins each sentence's TranslatedText instead of its
    /// Text.
    /// </summary>
    public string JoinSentencesTranslatedText(string seperator = "\r\n")
    {
        string text = "";
        try
        {
            int cnt = Sentences.Count;
            if (cnt == 0) return text;

            System.Text.StringBuilder sb = new();
            for (int i = 0; i < cnt; i++)
            {
                if (i > 0) sb.Append(seperator);
                sb.Append(Sentences[i].TranslatedText);
            }
            text = sb.ToString();
        }
        catch (Exception)
        {
            // ignore
        }

        return text;
    }

    /// <summary>
    /// A null or empty locale, or a null text, is ignored, while an empty text is stored. An
    /// existing entry for the locale is overwritten.
    /// </summary>
    public void SetSummaryTranslation(string locale, string text)
    {
        if (string.IsNullOrEmpty(locale) || text is null) return;

        SummaryTranslations ??= [];

        SummaryTranslations[locale] = text;
    }

    /// <summary>
    /// Reading has a side effect: an unknown locale is added with "" and stays in the serialized
    /// SummaryTranslations.
    /// </summary>
    public string GetSummaryTranslation(string locale)
    {
        if (string.IsNullOrEmpty(locale)) return "";

        SummaryTranslations ??= [];

        if (!SummaryTranslations.ContainsKey(locale))
        {
            SummaryTranslations[locale] = "";
        }

        return SummaryTranslations[locale];
    }

    /// <summary>
    /// Returns the joined text plus the locale used by the most sentences, with ties going to the
    /// locale that appeared first. If no sentence has a locale, the locale returned is "".
    /// </summary>
    public (string Text, string ForceTargetLocale) JoinSentencesTextWithMostLocale(string separator = "\r\n")
    {
        string text = "";
        string forceTargetLocale = "";

        try
        {
            int cnt = Sentences.Count;
            if (cnt == 0) return (text, forceTargetLocale);

            System.Text.StringBuilder sb = new();
            // 紀錄 語系 -> 統計資訊 元組 (出現次數, 第一次出現的索引)
            Dictionary<string, (int count, int firstIndex)> localeStats = new(StringComparer.Ordinal);
            int maxCount = 0;
            // 初始設為一個超大值，確保第一個語系一定會被選中
            int minFirstIndex = int.MaxValue;

            for (int i = 0; i < cnt; i++)
            {
                var sentence = Sentences[i];
                if (i > 0) sb.Append(separator);
                sb.Append(sentence.Text);

                string locale = sentence.TextLocale;
                // Blank or whitespace locales count toward neither the statistics nor the choice.
                if (!string.IsNullOrWhiteSpace(locale))
                {
                    // 1. 統計該語系的出現次數與第一次出現的索引
                    (int count, int firstIndex) current;
                    if (localeStats.TryGetValue(locale, out var stat))
                    {
                        current = (stat.count + 1, stat.firstIndex); // 之前已經記錄過第一次出現的索引，這次不用更新
                    }
                    else
                    {
                        current = (1, i); // 如果是第一次遇到這個語系，就記錄當前的索引
                    }
                    localeStats[locale] = current;

                    // 2. 判斷是否全場最大 (加入新比較條件：若次數相同，選第一次出現索引較小者)
                    bool isMaxCount = current.count > maxCount;
                    // Tracing the locales en, zh, zh, en: en leads at (1,0). zh at (1,1) ties but
                    // is later, so en stays. zh at (2,1) wins on count. en at (2,0) ties and
                    // appeared earlier, so en is returned.
                    bool isTieButEarlier = (current.count == maxCount) && (current.firstIndex < minFirstIndex);

                    if (isMaxCount || isTieButEarlier)
                    {
                        maxCount = current.count;
                        minFirstIndex = current.firstIndex;
                        forceTargetLocale = locale;
                    }
                }
            }

            text = sb.ToString();
        }
        catch (Exception)
        {
            // ignore
        }

        return (text, forceTargetLocale);
    }
}
