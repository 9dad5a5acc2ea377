/*
 * Keeps one TranscriberConfig as indented JSON at a fixed path, loads it back, and makes
 * independent copies through a JSON round-trip. Each method catches all exceptions and logs them,
 * then returns null, a new default config, or nothing.
 */
namespace Pelbenor.ai.Core.Features.FileTranscriptionModule.Services;

using Newtonsoft.Json;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Models;

/// <summary>
/// 持久化「使用者上次成功提交作業時的 TranscriberConfig」到磁碟。
/// 用於 Batch 轉錄視窗：每次開啟自動預填。
/// 存檔位置由 PathHelper.MyFileTranscriptionLastConfigPath 決定。
/// 存檔失敗會被吞掉（只記錄 log），避免阻擋 UI。
/// </summary>
public static class BatchTranscriberConfigStore
{
    /// <summary>
    /// 載入先前存的 config；檔案不存在或解析失敗都回 null。
    /// </summary>
    public static TranscriberConfig? Load()
    {
        try
        {
            var path = PathHelper.MyFileTranscriptionLastConfigPath;
            // A missing file is the normal first-run case, so it returns null without logging.
            if (!File.Exists(path)) return null;

            var json = File.ReadAllText(path);
            // JSON text of null also deserializes to null, so callers must handle null even when
            // the file exists.
            return JsonConvert.DeserializeObject<TranscriberConfig>(json);
        }
        catch (Exception ex)
        {
            App.LogException(ex, nameof(Load));
            return null;
        }
    }

    /// <summary>
    /// 將目前的 config 存到使用者資料夾。
    /// </summary>
    public static void Save(TranscriberConfig config)
    {
        try
        {
            Directory.CreateDirectory(PathHelper.UserOutputFolder);
            var json = JsonConvert.SerializeObject(config, Formatting.Indented);
            // The file is overwritten whole, and a failed write is only logged, so the caller
            // cannot tell that nothing was saved.
            File.WriteAllText(PathHelper.MyFileTranscriptionLastConfigPath, json);
        }
        catch (Exception ex)
        {
            App.LogException(ex, nameof(Save));
        }
    }

    /// <summary>
    /// 透過 JSON round-trip 產生獨立副本；失敗時回傳新的預設 config。
    /// </summary>
    public static TranscriberConfig DeepClone(TranscriberConfig source)
    {
        try
        {
            var json = JsonConvert.SerializeObject(source);
            // Only what Newtonsoft serializes is copied, so the result shares no object references
            // with source. A null result falls back to defaults, so this never returns null.
            return JsonConvert.DeserializeObject<TranscriberConfig>(json) ?? new TranscriberConfig();
        }
        catch (Exception ex)
        {
            App.LogException(ex, nameof(DeepClone));
            return new TranscriberConfig();
        }
    }
}
