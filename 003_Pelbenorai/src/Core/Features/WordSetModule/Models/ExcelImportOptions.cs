using System;
using System.Collections.Generic;
using System.Threading;

namespace Pelbenor.ai.Core.Features.WordSetModule.Models;

/// <summary>
/// 表示匯入 Excel (WordSet) 時使用的選項。
/// </summary>
public class ExcelImportOptions
{
    /// <summary>
    /// 翻譯原文（來源語言）Locale。
    /// 例：en-US、zh-TW。必須為 BCP 47 格式。
    /// </summary>
    public string TranslationOriginalLocale { get; set; } = "en-US";

    /// <summary>
    /// 翻譯譯文（目標語言）Locale。
    /// 例：en-US、zh-TW。必須為 BCP 47 格式。
    /// </summary>
    public string TranslationLocale { get; set; } = "en-US";

    /// <summary>
    /// 模糊字詞（Fuzzy Word）使用的語言 Locale。
    /// </summary>
    public string FuzzyWordLocale { get; set; } = "en-US";

    /// <summary>
    /// 片語列表（PhraseList / Info 標籤）使用的語言 Locale。
    /// </summary>
    public string PhraseListLocale { get; set; } = "en-US";

    /// <summary>
    /// 語料庫名稱（Title）。
    /// </summary>
    public string Title { get; set; }
    /// <summary>
    /// 附加資訊（Info）。
    /// </summary>
    public string Info { get; set; } = string.Empty;

    /// <summary>
    /// 是否回報匯入進度。
    /// 若為 true，匯入服務會多次呼叫 <see cref="OnProgress"/>。
    /// </summary>
    public bool ReportProgress { get; set; } = false;

    /// <summary>
    /// 匯入進度回呼。
    /// 當 <see cref="ReportProgress"/> = true 時用來接收階段與百分比。
    /// </summary>
    public ImportProgressHandler OnProgress { get; set; }

    /// <summary>
    /// 允許中途取消匯入操作的 Token。
    /// 預設為 <see cref="CancellationToken.None"/>（無法取消）。
    /// </summary>
    public CancellationToken CancellationToken { get; set; } = CancellationToken.None;


    /// <summary>
    /// The private parameterless constructor keeps callers outside the class on the four-locale
    /// constructor, so the "en-US" initializers act only as values overwritten there.
    /// </summary>
    private ExcelImportOptions() { }

    /// <summary>
    /// 建立匯入選項。
    /// </summary>
    /// <param name="translationOriginalLocale">翻譯原文語言 Locale（來源語言）。</param>
    /// <param name="translationLocale">翻譯譯文語言 Locale（目標語言）。</param>
    /// <param name="fuzzyWordLocale">模糊字詞語言 Locale。</param>
    /// <param name="phraseListLocale">片語語言 Locale。</param>
    public ExcelImportOptions(
        string translationOriginalLocale,
        string translationLocale,
        string fuzzyWordLocale,
        string phraseListLocale)
    {

        // Each blank locale throws immediately, so only the first bad argument is reported;
        // Validate instead collects every problem.
        if (string.IsNullOrWhiteSpace(translationOriginalLocale))
            throw new ArgumentException("翻譯原文語言代碼不可為空", nameof(translationOriginalLocale));
        if (string.IsNullOrWhiteSpace(translationLocale))
            throw new ArgumentException("翻譯譯文語言代碼不可為空", nameof(translationLocale));
        if (string.IsNullOrWhiteSpace(fuzzyWordLocale))
            throw new ArgumentException("模糊字詞語言代碼不可為空", nameof(fuzzyWordLocale));
        if (string.IsNullOrWhiteSpace(phraseListLocale))
            throw new ArgumentException("片語語言代碼不可為空", nameof(phraseListLocale));

        // Assignments follow all checks, so a throwing constructor never leaves a half-filled
        // object.
        TranslationOriginalLocale = translationOriginalLocale;
        TranslationLocale = translationLocale;
        FuzzyWordLocale = fuzzyWordLocale;
        PhraseListLocale = phraseListLocale;
    }

    /// <summary>
    /// 驗證選項內容是否完整有效。
    /// </summary>
    /// <returns>若驗證失敗會回傳錯誤訊息清單；否則回傳空清單。</returns>
    public List<string> Validate()
    {
        // A fresh list is built on each call, so the caller may keep or change it; an empty list
        // means valid.
        var errors = new List<string>();

        // Validate re-checks what the constructor already enforced because every locale property
        // has a public setter and can be set to null or whitespace after construction.
        if (string.IsNullOrWhiteSpace(TranslationOriginalLocale))
            errors.Add("翻譯原文語言代碼不可為空");

        if (string.IsNullOrWhiteSpace(TranslationLocale))
            errors.Add("翻譯譯文語言代碼不可為空");

        if (string.IsNullOrWhiteSpace(FuzzyWordLocale))
            errors.Add("模糊字詞語言代碼不可為空");

        if (string.IsNullOrWhiteSpace(PhraseListLocale))
            errors.Add("片語語言代碼不可為空");

        // A missing callback is reported only when ReportProgress is on; OnProgress without
        // ReportProgress passes validation.
        if (ReportProgress && OnProgress == null)
            errors.Add("啟用進度回報時必須設定 OnProgress 處理器");

        return errors;
    }

    /// <summary>
    /// 指示選項是否有效（通過驗證）。
    /// </summary>
    public bool IsValid => Validate().Count == 0;
}

/// <summary>
/// 匯入進度回呼：目前進度、總量與階段說明。
/// </summary>
public delegate void ImportProgressHandler(int current, int total, string message);
