/*
 * Downloads a model's zip into a per-guid staging area, checks it, extracts it, moves the files
 * into the model directory and writes the model's info JSON. DownloadAsync drives a phase machine
 * that is saved in a staging state file. Downloading runs TransferZipAsync and the MD5 check,
 * Downloaded runs extraction, and Extracting verifies the files and lands them. Each phase is
 * written before the next one starts, so a later call resumes from the last recorded phase. The
 * zip transfer itself resumes from the partial file's length with Range requests.
 */
using System.Diagnostics;
using System.IO.Compression;
using System.Net;
using System.Security.Cryptography;

namespace Dormetro.LocalModels;

/// <summary>
/// 本機模型下載器（Plan2 階段4 Task3）：下 zip → 解壓 → 正式區 → (guid).json；支援斷點續傳。
/// (US1, Journey 2)
///
/// <para>注意：並發呼叫同一 guid 的 <see cref="DownloadAsync"/> 會並存讀寫同一個 staging 路徑
/// （Exists→Length、解壓目錄刪除重建、<c>Directory.Move</c> 落地、狀態檔 <c>File.WriteAllText</c>），
/// 行為未定義；由呼叫端（模型重整 UI）負責互斥——同 guid 下完成後再次觸發是無害的
/// idempotent 短路。</para>
/// </summary>
public sealed class ModelDownloader
{
    private readonly ModelStore store;
    private readonly AiModelApiClient api;
    private readonly HttpClient transferClient;
    /// <summary>
    /// Copy buffer size; progress is reported once per read, so each report covers at most 1 MiB.
    /// </summary>
    private const int BufferSize = 1024 * 1024;
    /// <summary>
    /// Limit on failed or incomplete passes; the counter throws on the ninth such pass within one
    /// call.
    /// </summary>
    private const int MaxTransferAttempts = 8;

    public ModelDownloader(ModelStore store, AiModelApiClient api, HttpClient transferClient)
    {
        ArgumentNullException.ThrowIfNull(store);
        ArgumentNullException.ThrowIfNull(api);
        ArgumentNullException.ThrowIfNull(transferClient);
        this.store = store;
        this.api = api;
        this.transferClient = transferClient;
    }

    /// <summary>取得總清單並寫到正式區 <c>Infos/{guid}.json</c>（產品目錄，非狀態）。</summary>
    public async Task<IReadOnlyList<ModelInfo>> SyncInfosAsync(CancellationToken cancellationToken = default)
    {
        // Each info overwrites only its own file, so info files for guids no longer listed stay on
        // disk.
        var infos = await api.GetInfosAsync(cancellationToken);
        Directory.CreateDirectory(store.ModelsRoot);
        foreach (var info in infos)
        {
            File.WriteAllText(store.GetInfoPath(info.Guid), info.ToJson());
        }
        return infos;
    }

    /// <summary>
    /// 下載單一模型 zip 並解壓到正式區。冪等：已下載 skip；半成品續傳，
    /// 傳輸完成後先做 MD5 檢查再進下一步。
    /// </summary>
    public async Task DownloadAsync(
        ModelInfo info,
        IProgress<DownloadProgress>? progress = null,
        CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(info);
        var guid = info.Guid;

        // When the model is already landed, Available is reported with the zip size as both
        // counts, and staging is not touched.
        if (store.IsModelAvailable(guid))
        {
            progress?.Report(new DownloadProgress
            {
                Guid = guid,
                Phase = ModelPhase.Available,
                BytesDownloaded = info.Zip.SizeBytes,
                TotalBytes = info.Zip.SizeBytes,
            });
            return;
        }

        // Ensures the staging directory exists before any staging file is written.
        Directory.CreateDirectory(store.GetStagingDirectory(guid));
        var state = LoadOrInitState(info);
        var partPath = store.GetStagingPartPath(guid);

        // The phases fall through in order, so a run that starts in a later phase skips the
        // earlier blocks.
        if (state.Phase == ModelPhase.Downloading)
        {
            state = await TransferZipAsync(info, state, progress, cancellationToken);
            // On a mismatch the part file is deleted and the exception propagates while the saved
            // state still says Downloading, so the next call downloads from byte 0.
            VerifyMd5OrReset(partPath, info.Zip.Md5);
            state = state with { Phase = ModelPhase.Downloaded };
            WriteState(guid, state);
            progress?.Report(new DownloadProgress
            {
                Guid = guid,
                Phase = ModelPhase.Downloaded,
                BytesDownloaded = state.TotalBytes,
                TotalBytes = state.TotalBytes,
            });
        }

        if (state.Phase == ModelPhase.Downloaded)
        {
            ExtractToStaging(guid, partPath);
            // Extracting is recorded only after extraction finishes; if extraction throws, the
            // state stays Downloaded and the next call re-extracts into a fresh directory.
            state = state with { Phase = ModelPhase.Extracting };
            WriteState(guid, state);
            progress?.Report(new DownloadProgress
            {
                Guid = guid,
                Phase = ModelPhase.Extracting,
                BytesDownloaded = state.TotalBytes,
                TotalBytes = state.TotalBytes,
            });
        }

        if (state.Phase == ModelPhase.Extracting)
        {
            // If this throws, the state stays Extracting, so a retry verifies the already
            // extracted files again without touching the zip.
            VerifyExtractedFiles(guid, info);
            LandAndFinalize(guid, info);
            progress?.Report(new DownloadProgress
            {
                Guid = guid,
                Phase = ModelPhase.Available,
                BytesDownloaded = state.TotalBytes,
                TotalBytes = state.TotalBytes,
            });
        }
    }

    /// <summary>
    /// Reuses the saved state only when its MD5 matches the current zip's MD5, ignoring case.
    /// Otherwise, or when no state file exists, it starts a Downloading state with no ETag and the
    /// info's size, and saves it at once.
    /// </summary>
    private LocalDownloadInfo LoadOrInitState(ModelInfo info)
    {
        var guid = info.Guid;
        var statePath = store.GetStagingStatePath(guid);
        if (File.Exists(statePath))
        {
            var existing = LocalDownloadInfo.Parse(File.ReadAllText(statePath));
            if (string.Equals(existing.Md5, info.Zip.Md5, StringComparison.OrdinalIgnoreCase))
            {
                return existing;
            }
            // manifest zip md5 變：殘段作廢重新來（對應 ETag mid-resume mismatch 策略）。
            ResetStaging(guid);
        }
        var state = new LocalDownloadInfo
        {
            Guid = guid,
            TotalBytes = info.Zip.SizeBytes,
            Md5 = info.Zip.Md5,
            ETag = null,
            Phase = ModelPhase.Downloading,
        };
        WriteState(guid, state);
        return state;
    }

    private async Task<LocalDownloadInfo> TransferZipAsync(
        ModelInfo info,
        LocalDownloadInfo state,
        IProgress<DownloadProgress>? progress,
        CancellationToken cancellationToken)
    {
        var guid = info.Guid;
        var partPath = store.GetStagingPartPath(guid);
        long initialBytes = File.Exists(partPath) ? new FileInfo(partPath).Length : 0;
        // The session start is fixed here so the speed counts only bytes fetched in this call, not
        // bytes left by earlier runs.
        long sessionStartBytes = initialBytes;
        var stopwatch = Stopwatch.StartNew();

        progress?.Report(BuildDownloadingProgress(guid, initialBytes, state.TotalBytes, sessionStartBytes, stopwatch));

        int attemptCount = 0;
        while (true)
        {
            cancellationToken.ThrowIfCancellationRequested();

            long currentOffset = File.Exists(partPath) ? new FileInfo(partPath).Length : 0;
            // Completion by length is decided only when the total is known; with TotalBytes 0 the
            // loop must send a request.
            if (state.TotalBytes > 0 && currentOffset >= state.TotalBytes)
            {
                break;
            }

            try
            {
                // A new link is requested on every pass, including retries.
                var link = await api.GetDownloadLinkAsync(guid, cancellationToken);
                using var request = new HttpRequestMessage(HttpMethod.Get, link.Url);
                if (currentOffset > 0)
                {
                    // Resumes from the current length: a 300-byte part file sends bytes=300-.
                    request.Headers.Range = new System.Net.Http.Headers.RangeHeaderValue(currentOffset, null);
                    if (state.ETag is not null)
                    {
                        // If-Match ties the resume to the first object seen; a changed object
                        // answers 412, which is handled below.
                        request.Headers.TryAddWithoutValidation("If-Match", state.ETag);
                    }
                }
                using var response = await transferClient.SendAsync(
                    request,
                    HttpCompletionOption.ResponseHeadersRead,
                    cancellationToken);

                if (response.StatusCode == HttpStatusCode.RequestedRangeNotSatisfiable)
                {
                    break; // 對端已無尾端：offset 可能已達成。
                }
                if (response.StatusCode == HttpStatusCode.PreconditionFailed)
                {
                    // A changed object invalidates the partial data, so staging is cleared and a
                    // fresh state is saved; this path does not add to the attempt counter.
                    ResetStaging(guid);
                    state = state with { ETag = null, Phase = ModelPhase.Downloading };
                    WriteState(guid, state);
                    continue;
                }

                // A 200 answer to a Range request carries the whole body, so writing restarts at
                // 0, which makes AppendBodyAsync truncate the part file.
                if (currentOffset > 0 && response.StatusCode == HttpStatusCode.OK)
                {
                    currentOffset = 0;
                }

                response.EnsureSuccessStatusCode();
                // Headers are captured before the body is read, so the ETag and total are saved
                // even if the body transfer breaks.
                state = CaptureHeaders(guid, state, response, currentOffset);
                await AppendBodyAsync(
                    guid,
                    partPath,
                    response,
                    currentOffset,
                    state.TotalBytes,
                    sessionStartBytes,
                    stopwatch,
                    progress,
                    cancellationToken);
            }
            catch (Exception ex) when (ex is HttpRequestException or IOException)
            {
                // Only network and I/O errors are retried; cancellation and other exceptions
                // escape at once.
                if (++attemptCount > MaxTransferAttempts)
                {
                    throw;
                }
                continue;
            }

            long finalBytes = File.Exists(partPath) ? new FileInfo(partPath).Length : 0;
            // A body that ends short of the total counts as a failed pass, and the loop resumes
            // from the new length.
            if (state.TotalBytes > 0 && finalBytes >= state.TotalBytes)
            {
                break;
            }
            if (++attemptCount > MaxTransferAttempts)
            {
                throw new IOException($"續傳重試超過上限（{MaxTransferAttempts}）仍未完成：{guid:D}。");
            }
        }

        return state;
    }

    private LocalDownloadInfo CaptureHeaders(Guid guid, LocalDownloadInfo state, HttpResponseMessage response, long offset)
    {
        // The first ETag seen is kept, and later responses cannot replace it.
        var newEtag = state.ETag ?? response.Headers.ETag?.Tag;
        var newTotal = state.TotalBytes;
        // The total is derived only when it is unknown. Content-Range's full length is preferred;
        // otherwise offset plus body length is used, so offset 400 with Content-Length 600 gives
        // 1000.
        if (newTotal <= 0)
        {
            if (response.Content.Headers.ContentRange is { Length: { } rangeTotal })
            {
                newTotal = rangeTotal;
            }
            else if (response.Content.Headers.ContentLength is { } len)
            {
                newTotal = offset + len;
            }
        }
        // The state file is rewritten only when the ETag or total changed.
        if (newEtag != state.ETag || newTotal != state.TotalBytes)
        {
            state = state with { ETag = newEtag, TotalBytes = newTotal };
            WriteState(guid, state);
        }
        return state;
    }

    private async Task AppendBodyAsync(
        Guid guid,
        string partPath,
        HttpResponseMessage response,
        long offset,
        long total,
        long sessionStartBytes,
        Stopwatch stopwatch,
        IProgress<DownloadProgress>? progress,
        CancellationToken cancellationToken)
    {
        // Offset 0 truncates the file. Otherwise the file is opened and writes go to its end,
        // which equals the offset because the offset was measured from the file's length.
        var mode = offset == 0 ? FileMode.Create : FileMode.OpenOrCreate;
        await using var fileStream = new FileStream(partPath, mode, FileAccess.Write, FileShare.None);
        if (offset > 0)
        {
            fileStream.Seek(0, SeekOrigin.End);
        }
        await using var body = await response.Content.ReadAsStreamAsync(cancellationToken);
        var buffer = new byte[BufferSize];
        // Counts absolute bytes in the file, so progress lines up with the total.
        long written = offset;
        int read;
        while ((read = await body.ReadAsync(buffer, cancellationToken)) > 0)
        {
            await fileStream.WriteAsync(buffer.AsMemory(0, read), cancellationToken);
            written += read;
            progress?.Report(BuildDownloadingProgress(guid, written, total, sessionStartBytes, stopwatch));
        }
    }

    private static DownloadProgress BuildDownloadingProgress(
        Guid guid,
        long written,
        long total,
        long sessionStartBytes,
        Stopwatch stopwatch)
    {
        // Speed counts only this session's bytes. With a session start of 100 MB and 150 MB
        // written after 10 s, speed is 5 MB/s, and a 200 MB total gives an ETA of 10 s.
        long sessionBytes = Math.Max(0, written - sessionStartBytes);
        double seconds = stopwatch.Elapsed.TotalSeconds;
        double bytesPerSecond = seconds > 0 ? sessionBytes / seconds : 0;
        // The ETA stays null until both the speed and the total are known.
        TimeSpan? eta = bytesPerSecond > 0 && total > 0
            ? TimeSpan.FromSeconds((total - written) / bytesPerSecond)
            : null;
        return new DownloadProgress
        {
            Guid = guid,
            Phase = ModelPhase.Downloading,
            BytesDownloaded = written,
            TotalBytes = total,
            BytesPerSecond = bytesPerSecond,
            Eta = eta,
        };
    }

    private static void VerifyMd5OrReset(string partPath, string? expectedMd5)
    {
        // A null or empty expected hash skips the check.
        if (string.IsNullOrEmpty(expectedMd5))
        {
            return;
        }
        string actualMd5;
        using (var fileStream = File.OpenRead(partPath))
        {
            // ToHexString gives uppercase hex; the comparison ignores case, so lowercase manifest
            // hashes still match.
            actualMd5 = Convert.ToHexString(MD5.HashData(fileStream));
        }
        if (!string.Equals(actualMd5, expectedMd5, StringComparison.OrdinalIgnoreCase))
        {
            File.Delete(partPath);
            throw new InvalidDataException($"zip MD5 不符：期望 {expectedMd5}，實得 {actualMd5}。");
        }
    }

    private void ExtractToStaging(Guid guid, string partPath)
    {
        string extractedDir = store.GetStagingExtractedDirectory(guid);
        // Clearing first keeps leftovers from an interrupted extraction out; ExtractToDirectory
        // without overwrite throws on files that already exist.
        if (Directory.Exists(extractedDir))
        {
            Directory.Delete(extractedDir, recursive: true);
        }
        Directory.CreateDirectory(extractedDir);
        ZipFile.ExtractToDirectory(partPath, extractedDir);
    }

    private void VerifyExtractedFiles(Guid guid, ModelInfo info)
    {
        string extractedDir = store.GetStagingExtractedDirectory(guid);
        // Only listed files are checked, by presence and exact byte length; extra files in the
        // archive are not rejected.
        foreach (var file in info.Files)
        {
            string filePath = Path.Combine(extractedDir, file.Name);
            if (!File.Exists(filePath))
            {
                throw new InvalidDataException($"解壓後缺少檔案：{file.Name}（{guid:D}）。");
            }
            long actualSize = new FileInfo(filePath).Length;
            if (actualSize != file.SizeBytes)
            {
                throw new InvalidDataException($"解壓後檔案大小不符：{file.Name} 期望 {file.SizeBytes}，實得 {actualSize}（{guid:D}）。");
            }
        }
    }

    private void LandAndFinalize(Guid guid, ModelInfo info)
    {
        string extractedDir = store.GetStagingExtractedDirectory(guid);
        string finalDir = store.GetModelDirectory(guid);
        // When the model directory already exists, the extracted copy is not moved and is removed
        // with the staging directory below.
        if (!Directory.Exists(finalDir))
        {
            Directory.Move(extractedDir, finalDir);
        }
        File.WriteAllText(store.GetInfoPath(guid), info.ToJson());
        // Writes the info JSON after landing, then removes the whole staging directory
        // recursively.
        Directory.Delete(store.GetStagingDirectory(guid), recursive: true);
    }

    /// <summary>
    /// Removes the part file, the extracted directory and the state file, each only if present, and
    /// leaves the staging directory itself in place.
    /// </summary>
    private void ResetStaging(Guid guid)
    {
        string partPath = store.GetStagingPartPath(guid);
        if (File.Exists(partPath))
        {
            File.Delete(partPath);
        }
        string extractedDir = store.GetStagingExtractedDirectory(guid);
        if (Directory.Exists(extractedDir))
        {
            Directory.Delete(extractedDir, recursive: true);
        }
        string statePath = store.GetStagingStatePath(guid);
        if (File.Exists(statePath))
        {
            File.Delete(statePath);
        }
    }

    private void WriteState(Guid guid, LocalDownloadInfo state)
    {
        // Replaces the whole state file with the given state on every call.
        File.WriteAllText(store.GetStagingStatePath(guid), state.ToJson());
    }
}
