using System;

namespace Pelbenor.ai.UI.SummaryTemplateManager;

/// <summary>
/// 指示 PDF 檔案需要密碼才能開啟的例外。
/// </summary>
internal sealed class PdfPasswordRequiredException(string filePath) : Exception($"PDF file requires a password: {filePath}")
{
}
