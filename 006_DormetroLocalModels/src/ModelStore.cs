namespace Dormetro.LocalModels;

/// <summary>模型本身的下載階段；一顆模型的存在與否只有這五種合法狀態。</summary>
public enum ModelPhase
{
    NotPresent,
    Downloading,
    Downloaded,
    Extracting,
    Available,

    /// <summary>Verifying phase named by the app's progress display; the downloader does not report it.</summary>
    Verifying,

    /// <summary>Transition phase named by the app's progress throttle; the downloader does not report it.</summary>
    Transitioning,
}

/// <summary>
/// 管理模型存放根目錄（ModelsRoot）下的模型儲存庫。
/// 一顆模型：{guid} 目錄 + {guid}.json 型錄檔；下載中則在 .staging/{guid}/
/// （由 StagingPartFileName / StagingStateFileName / StagingExtractedDirectoryName 對應）。
///
/// 由 GetModelStatus 判斷每顆模型的階段：Available / NotPresent /
/// 以 state.json 的 Phase（Downloading、Downloaded、Extracting）對應。
/// </summary>
public sealed class ModelStore
{
    /// <summary>下載中（.staging）目錄名。</summary>
    public const string StagingDirectoryName = ".staging";

    public const string StagingPartFileName = "model.zip.part";

    public const string StagingStateFileName = "state.json";

    public const string StagingExtractedDirectoryName = "extracted";

    public string ModelsRoot
    {
        get;
    }

    public ModelStore(string modelsRoot)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(modelsRoot);
        // The root is made absolute once, so every derived path stays stable even if the current
        // directory later changes.
        ModelsRoot = Path.GetFullPath(modelsRoot);
    }

    public string GetModelDirectory(Guid guid)
    {
        // The "D" format gives the hyphenated lowercase form, which is the name EnumerateInfos and
        // GetInfoPath expect to match.
        return Path.Combine(ModelsRoot, guid.ToString("D"));
    }

    public string GetInfoPath(Guid guid)
    {
        return Path.Combine(ModelsRoot, guid.ToString("D") + ".json");
    }

    public bool IsModelAvailable(Guid guid)
    {
        // Only the unpacked directory counts as available; an info file on its own does not.
        return Directory.Exists(GetModelDirectory(guid));
    }

    /// <summary>
    /// 讀取一顆模型的 info 型錄檔；不存在時回傳 null。
    /// 若檔案存在但格式錯誤，擲 JsonException。
    /// </summary>
    public ModelInfo? TryReadInfo(Guid guid)
    {
        var info = GetInfoPath(guid);
        return File.Exists(info)
            ? ModelInfo.Parse(File.ReadAllText(info))
            : null;
    }

    /// <summary>列出 ModelsRoot 下所有以 guid 命名的 .json 型錄檔，逐一解析。</summary>
    public IEnumerable<ModelInfo> EnumerateInfos()
    {
        if (!Directory.Exists(ModelsRoot))
        {
            yield break;
        }

        foreach (var path in Directory.EnumerateFiles(ModelsRoot, "*.json"))
        {
            // Only files whose name parses as a guid are read, so other json files in the root are
            // skipped; a malformed catalog still throws out of the enumeration.
            if (Guid.TryParse(Path.GetFileNameWithoutExtension(path), out _))
            {
                yield return ModelInfo.Parse(File.ReadAllText(path));
            }
        }
    }

    /// <summary>下載中目錄：ModelsRoot/.staging/{guid}/</summary>
    public string GetStagingDirectory(Guid guid)
    {
        return Path.Combine(ModelsRoot, StagingDirectoryName, guid.ToString("D"));
    }

    public string GetStagingPartPath(Guid guid)
    {
        return Path.Combine(GetStagingDirectory(guid), StagingPartFileName);
    }

    public string GetStagingStatePath(Guid guid)
    {
        return Path.Combine(GetStagingDirectory(guid), StagingStateFileName);
    }

    public string GetStagingExtractedDirectory(Guid guid)
    {
        return Path.Combine(GetStagingDirectory(guid), StagingExtractedDirectoryName);
    }

    /// <summary>
    /// 導出一顆模型目前的狀態。
    /// 判斷優先順序：Available 優先（大小取自型錄的 zip 大小）；否則讀 state.json 的 Phase（Downloading/Downloaded/Extracting）；
    /// 兩者皆無則 NotPresent。BytesDownloaded：Downloading 時以 .part 檔大小即時計算，其餘取 state.json 的 TotalBytes。
    /// </summary>
    public LocalModelStatus GetModelStatus(Guid guid)
    {
        if (IsModelAvailable(guid))
        {
            // An available model with no info file reports zero for both sizes.
            var size = TryReadInfo(guid)?.Zip.SizeBytes ?? 0L;
            return new LocalModelStatus { Phase = ModelPhase.Available, BytesDownloaded = size, TotalBytes = size };
        }

        var statePath = GetStagingStatePath(guid);
        // Without a state file any leftover part file is ignored and the model counts as not
        // present.
        if (!File.Exists(statePath))
        {
            return new LocalModelStatus { Phase = ModelPhase.NotPresent, BytesDownloaded = 0L, TotalBytes = 0L };
        }

        var download = LocalDownloadInfo.Parse(File.ReadAllText(statePath));
        var partPath = GetStagingPartPath(guid);
        // A missing part file counts as zero bytes rather than failing.
        var partSize = File.Exists(partPath) ? new FileInfo(partPath).Length : 0L;

        // Only while downloading is progress read live from the part file, for example 300 of 1000
        // bytes; after that the recorded total stands in for progress.
        var bytesDownloaded = download.Phase == ModelPhase.Downloading ? partSize : download.TotalBytes;
        return new LocalModelStatus { Phase = download.Phase, BytesDownloaded = bytesDownloaded, TotalBytes = download.TotalBytes };
    }
}
