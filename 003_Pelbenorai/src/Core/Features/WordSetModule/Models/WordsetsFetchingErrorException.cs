namespace Pelbenor.ai.Core.Features.WordSetModule.Models;

/// <summary>
/// 讀取或匯入 WordSet 失敗時記錄用的例外。
/// </summary>
public class WordsetsFetchingErrorException(string message) : Exception(message);
