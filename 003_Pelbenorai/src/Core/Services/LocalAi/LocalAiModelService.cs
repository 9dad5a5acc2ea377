/*
 * Wraps a model downloader and an on-disk model store to sync a model catalog, download and delete
 * local transcription models, and resolve the file paths a local Whisper engine needs. Catalog
 * entries are <guid>.json files in the store root, and every lookup reads them back through
 * TryReadInfoSafe, so catalog state lives on disk rather than in memory. Sync and download calls
 * share one lazily built downloader and its HTTP clients, rebuilt under a lock when the license
 * site or mode changes. Downloads run one at a time per Guid, can be cancelled per Guid, and
 * report throttled progress and terminal states through ModelStatusChanged.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Dormetro.LocalASR.Core;
using Dormetro.LocalASR.Core.Whisper;
using Dormetro.LocalModels;
using com.dormetro.windows.license.enums;
using com.dormetro.windows.license.utils;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Models;

namespace Pelbenor.ai.Core.Services.LocalAi
{
    /// <summary>
    /// 內建本地轉錄模型(AI 型錄)的 SDK 門面。
    /// 持有 <see cref="ModelDownloader"/>+<see cref="ModelStore"/>(Bearer 來自 LicenseManager.Token)。
    /// API/傳輸 HttpClient 於 LicenseManager 的 ApiSiteMode 或 CurrentMode 變更時重建。
    /// </summary>
    public sealed class LocalAiModelService : IDisposable
    {
        // 進度推送節流(≥250 ms 或階段切換才觸及狀態更新)
        private static readonly TimeSpan ProgressThrottle = TimeSpan.FromMilliseconds(250);

        /// <summary>
        /// The API client carries the bearer handler and a 30-second timeout; the transfer client
        /// has neither, and the two are replaced together whenever the downloader is rebuilt.
        /// </summary>
        private HttpClient? mApiHttpClient;
        private HttpClient? mTransferHttpClient;
        private ModelDownloader? mDownloader;
        /// <summary>
        /// The (API site, license mode) pair the current clients were built for; a different pair
        /// on the next GetDownloaderAsync call triggers a rebuild.
        /// </summary>
        private (LicensePortalApiSiteEnum, LicenseModeEnum)? mClientKey;
        /// <summary>
        /// Guards building and swapping the clients and downloader, so concurrent callers never
        /// build two sets.
        /// </summary>
        private readonly SemaphoreSlim mClientLock = new SemaphoreSlim(1, 1);
        /// <summary>
        /// One single-slot gate per model Guid, created on first download and kept until Dispose,
        /// so two downloads of the same model run one after the other.
        /// </summary>
        private readonly System.Collections.Concurrent.ConcurrentDictionary<Guid, SemaphoreSlim> mDownloadLocks = new();
        /// <summary>
        /// Holds the linked token source of each running download so CancelDownload can reach it;
        /// DownloadAsync adds and removes the entry.
        /// </summary>
        private readonly System.Collections.Concurrent.ConcurrentDictionary<Guid, CancellationTokenSource> mDownloadCts = new();

        public LocalAiModelService()
        {
            Store = new ModelStore(PathHelper.MyLocalModelsFolder);
        }

        public ModelStore Store { get; }

        /// <summary>是否需要(重新)登入：型錄回應未授權時為 true。</summary>
        public bool RequiresSignIn { get; private set; }

        /// <summary>
        /// 模型狀態變更通知(AI 型錄 SY-2)：下載進度、下載終態(成功／取消／失敗)、
        /// 刪除後觸發。參數為變更的模型 Guid 與其 <see cref="LocalModelStatus"/>。
        /// </summary>
        public event Action<Guid, LocalModelStatus>? ModelStatusChanged;

        /// <summary>
        /// 同步 ai-models 型錄至本地模型資料夾。
        /// 失敗回 false 並寫 log，呼叫端以既有 json(若有)繼續作業。
        /// </summary>
        public async Task<bool> SyncInfosAsync(CancellationToken ct = default)
        {
            // Cancellation returns false without touching RequiresSignIn. An API error sets it
            // from IsUnauthorized, so a later non-auth API failure clears it again. Any other
            // error leaves it as it was.
            try
            {
                var downloader = await GetDownloaderAsync(ct);
                await downloader.SyncInfosAsync(ct);
                RequiresSignIn = false;
                return true;
            }
            catch (OperationCanceledException)
            {
                return false;
            }
            catch (AiModelApiException ex)
            {
                RequiresSignIn = ex.IsUnauthorized;
                App.LogException(ex, nameof(SyncInfosAsync));
                return false;
            }
            catch (Exception ex)
            {
                App.LogException(ex, nameof(SyncInfosAsync));
                return false;
            }
        }

        /// <summary>
        /// 依型錄 guid 下載單一模型並驗證解壓。
        /// 回 false ⇔ 失敗、使用者取消或 token 失效。
        /// </summary>
        public async Task<bool> DownloadAsync(Guid guid, IProgress<DownloadProgress>? progress = null,
            CancellationToken ct = default)
        {
            // 同一 Guid 不得併發下載。
            var gate = mDownloadLocks.GetOrAdd(guid, _ => new SemaphoreSlim(1, 1));
            // The wait happens before the try block, so a cancel while queued throws to the caller
            // without releasing a gate it never took.
            await gate.WaitAsync(ct);
            // The linked source lets either the caller's token or CancelDownload stop this one
            // download; it is disposed only after the finally block has removed it from
            // mDownloadCts.
            using var cts = CancellationTokenSource.CreateLinkedTokenSource(ct);
            mDownloadCts[guid] = cts;
            try
            {
                var info = Store.TryReadInfo(guid);
                if (info is null)
                {
                    // 尚無本地 metadata：先靜默同步一次型錄
                    if (!await SyncInfosAsync(cts.Token))
                        return false;
                    // A second miss after a successful sync means the backend catalog has no entry
                    // for this Guid.
                    info = Store.TryReadInfo(guid);
                    if (info is null)
                    {
                        App.LogException(new InvalidOperationException($"模型 {guid} 不在後端型錄中"), nameof(DownloadAsync));
                        return false;
                    }
                }

                var downloader = await GetDownloaderAsync(cts.Token);
                var throttled = CreateThrottledProgress(guid, progress);
                // The downloader runs on a thread-pool thread. The result then comes from
                // Store.IsModelAvailable, so a download that finishes without leaving a usable
                // model still returns false.
                await Task.Run(() => downloader.DownloadAsync(info, throttled, cts.Token), cts.Token);
                // Every exit path, success or failure, raises ModelStatusChanged with the store's
                // current status, so listeners see the terminal state.
                NotifyStatus(guid);
                return Store.IsModelAvailable(guid);
            }
            catch (OperationCanceledException)
            {
                // 一般取消：呼叫端同時接收 ModelStatusChanged 取消資料(與清單即時更新)
                NotifyStatus(guid);
                return false;
            }
            catch (AiModelApiException ex)
            {
                RequiresSignIn = ex.IsUnauthorized;
                App.LogException(ex, nameof(DownloadAsync));
                NotifyStatus(guid);
                return false;
            }
            catch (Exception ex)
            {
                App.LogException(ex, nameof(DownloadAsync));
                NotifyStatus(guid);
                return false;
            }
            finally
            {
                // The entry is removed before the gate is released, so the next download of this
                // Guid registers its own token source.
                mDownloadCts.TryRemove(guid, out _);
                gate.Release();
            }
        }

        /// <summary>
        /// Whisper 轉文字「型錄驅動 bundle」：先同步型錄,再依 <see cref="SupportedModels"/>
        /// 列舉循序下載 Required、主模型與(需要時)預覽模型。
        /// </summary>
        public async Task<bool> DownloadWhisperAsync(bool includePreview = false,
            IProgress<DownloadProgress>? progress = null, CancellationToken ct = default)
        {
            // Downloading proceeds even when this sync returns false, using whatever catalog files
            // are already on disk.
            await SyncInfosAsync(ct);
            var req = SupportedModels.For(typeof(WhisperEngineFactory));
            // Fails early when no main candidate has readable catalog info; GetWhisperBundleGuids
            // then selects the main model again for the list.
            var main = SelectWhisperMainCandidate(req.MainCandidates);
            if (main is null)
            {
                App.LogException(new InvalidOperationException("後端型錄中找不到任何 Whisper 主模型候選"), nameof(DownloadWhisperAsync));
                return false;
            }
            var guids = GetWhisperBundleGuids(includePreview);
            // Downloads run one at a time in list order and stop at the first false, leaving
            // models that already finished in place.
            foreach (var guid in guids)
            {
                if (!await DownloadAsync(guid, progress, ct))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// 型錄驅動 bundle 下載(<see cref="SttEngineType"/> 語義)：
        /// WhisperTaigi → [Required, WhisperTaigi](不含預覽)；其餘 → Whisper bundle(含預覽)。
        /// locale 保留未用。
        /// </summary>
        public async Task<bool> DownloadBundleAsync(SttEngineType engineType, string locale,
            IProgress<DownloadProgress>? progress = null, CancellationToken ct = default)
        {
            // Every engine type other than LocalWhisperTaigi takes the Whisper path with the
            // preview model included.
            if (engineType != SttEngineType.LocalWhisperTaigi)
                return await DownloadWhisperAsync(includePreview: true, progress, ct);
            await SyncInfosAsync(ct);
            var taigiInfo = FindCatalogModelByRole("WhisperTaigi", false);
            if (taigiInfo is null)
            {
                App.LogException(new InvalidOperationException("型錄中找不到 WhisperTaigi 模型"), nameof(DownloadBundleAsync));
                return false;
            }
            var req = SupportedModels.For(typeof(WhisperEngineFactory));
            // 所有 Required 成員 + WhisperTaigi；不含預覽
            var needed = new System.Collections.Generic.List<Guid>(req.Required);
            needed.Add(taigiInfo.Guid);
            // Same stop-at-first-failure order as the Whisper bundle: Required models first, then
            // the Taigi model.
            foreach (var guid in needed)
            {
                if (!await DownloadAsync(guid, progress, ct))
                    return false;
            }
            return true;
        }

        /// <summary>依引擎目前「必備」模型尚未完整的剩餘位元組(型錄 Zip.SizeBytes 減已下載)。</summary>
        public long GetBundleRemainingBytes(SttEngineType engineType, string locale)
        {
            // For Taigi, the total counts the Taigi model plus each Required model; a model whose
            // catalog info can't be read adds nothing.
            if (engineType == SttEngineType.LocalWhisperTaigi)
            {
                long remaining = 0;
                var taigiInfo = FindCatalogModelByRole("WhisperTaigi", false);
                if (taigiInfo is not null) remaining += RemainingBytesOf(taigiInfo);
                var req = SupportedModels.For(typeof(WhisperEngineFactory));
                foreach (var guid in req.Required)
                {
                    var info = TryReadInfoSafe(guid);
                    if (info is not null) remaining += RemainingBytesOf(info);
                }
                return remaining;
            }
            return GetWhisperBundleStatus(includePreview: true).RemainingBytes;
        }

        private long RemainingBytesOf(ModelInfo info)
        {
            if (Store.IsModelAvailable(info.Guid)) return 0;
            // Example: a zip size of 0 with files of 100 and 50 bytes gives a total of 150; with
            // 40 bytes downloaded the result is 110, and a downloaded count above the total clamps
            // to 0.
            long total = info.Zip.SizeBytes > 0 ? info.Zip.SizeBytes : info.Files.Sum(f => f.SizeBytes);
            var downloaded = GetStatusSafe(info.Guid).BytesDownloaded;
            return Math.Max(0, total - downloaded);
        }

        // 取消「指定模型」的進行中下載(AI 型錄 SY-3)。
        public void CancelDownload(Guid guid)
        {
            // Only a download currently registered in mDownloadCts is affected; an unknown or
            // finished Guid is a no-op, and a source disposed between lookup and Cancel is
            // ignored.
            if (mDownloadCts.TryGetValue(guid, out var cts))
            {
                try { cts.Cancel(); }
                catch (ObjectDisposedException) { }
            }
        }

        /// <summary>Whisper 主模型與 VAD 是否齊備。</summary>
        public bool IsWhisperReady => TryResolveWhisperPaths(out _, out _, out _);

        /// <summary>型錄驅動的 Whisper bundle GUID 列舉 = Required + 對應主模型 + (includePreview ? Optional : [])。</summary>
        public System.Collections.Generic.IReadOnlyList<Guid> GetWhisperBundleGuids(bool includePreview)
        {
            var req = SupportedModels.For(typeof(WhisperEngineFactory));
            // Order is Required, then the selected main candidate, then Optional entries.
            var gs = new System.Collections.Generic.List<Guid>(req.Required);
            var main = SelectWhisperMainCandidate(req.MainCandidates);
            if (main.HasValue) gs.Add(main.Value);
            if (includePreview)
                gs.AddRange(req.Optional.Where(g => !gs.Contains(g)));
            return gs;
        }

        // 回 (Ready, Done, Total, RemainingBytes)
        public (bool Ready, int Done, int Total, long RemainingBytes) GetWhisperBundleStatus(bool includePreview = false)
        {
            var guids = GetWhisperBundleGuids(includePreview);
            int done = 0;
            long remaining = 0;
            foreach (var guid in guids)
            {
                // An available model counts as done; a missing one adds its remaining bytes,
                // computed as in RemainingBytesOf, and a missing catalog entry adds nothing.
                if (Store.IsModelAvailable(guid)) done++;
                else
                {
                    var info = TryReadInfoSafe(guid);
                    if (info is not null)
                    {
                        var total = info.Zip.SizeBytes > 0 ? info.Zip.SizeBytes : info.Files.Sum(f => f.SizeBytes);
                        var downloaded = GetStatusSafe(guid).BytesDownloaded;
                        remaining += Math.Max(0, total - downloaded);
                    }
                }
            }
            // Ready comes from IsWhisperReady, which needs only an available main model and VAD,
            // so with includePreview it can be true while Done is still below Total.
            return (IsWhisperReady, done, guids.Count, remaining);
        }

        /// <summary>
        /// 解析 Whisper 主模型檔與 VAD 檔路徑，兩者皆存在才回 true。
        /// 預覽檔可為 null，不影響本判定。
        /// </summary>
        public bool TryResolveWhisperPaths(out string modelPath, out string vadPath, out string previewPath)
        {
            modelPath = string.Empty;
            vadPath = string.Empty;
            previewPath = null;
            if (!TryResolveEngineSelection(SttEngineType.LocalWhisper, string.Empty,
                    out LocalEngineSelection? sel)
                || sel is null || sel.MainModelFilePath is null || sel.VadPath is null)
                return false;
            modelPath = sel.MainModelFilePath;
            vadPath = sel.VadPath;
            previewPath = sel.PreviewPath;
            return true;
        }

        // 型錄驅動的本地引擎選擇：依 SupportedModels.For(<引擎工廠>) 與型錄 JSON 填路徑。
        public bool TryResolveEngineSelection(SttEngineType engineType, string locale, out LocalEngineSelection? selection)
        {
            selection = null;
            try
            {
                // Even the Taigi branch takes its VAD and preview candidates from the Whisper
                // engine factory's requirement lists.
                var req = SupportedModels.For(typeof(WhisperEngineFactory));
                ModelInfo? main;
                if (engineType == SttEngineType.LocalWhisperTaigi)
                {
                    // For Taigi, the main model is the first available catalog model whose Role
                    // matches, ignoring case.
                    main = FindCatalogModelByRole("WhisperTaigi", onlyAvailable: true);
                }
                else
                {
                    var candidates = req.MainCandidates;
                    var sel = SelectWhisperMainCandidate(candidates, onlyAvailable: true);
                    main = sel is { } mainGuid ? TryReadInfoSafe(mainGuid) : null;
                }
                if (main is null) return false;
                var main2 = main.Guid;
                // VadPath comes from the first Required model that is already available.
                var vad = req.Required.Select(TryReadInfoSafe).OfType<ModelInfo>().FirstOrDefault(i => Store.IsModelAvailable(i.Guid));
                if (vad is null) return false;
                string? preview = null;
                // A main model listed in WhisperNoPreviewCandidates gets no preview; otherwise the
                // first available Optional model other than the main one supplies it.
                if (!SupportedModels.WhisperNoPreviewCandidates.Contains(main2))
                {
                    var p = req.Optional.Where(g => g != main2).Select(TryReadInfoSafe).OfType<ModelInfo>().FirstOrDefault(i => Store.IsModelAvailable(i.Guid));
                    preview = p is null ? null : SingleFilePath(p);
                }
                selection = new LocalEngineSelection(
                    main.Role, main2, Store.GetModelDirectory(main2),
                    SingleFilePath(main), SingleFilePath(vad), preview);
                return true;
            }
            catch (Exception ex)
            {
                // Any exception, including an empty Files list reaching SingleFilePath, ends in a
                // logged false with selection left null.
                App.LogException(ex, nameof(TryResolveEngineSelection));
                return false;
            }
        }

        // 優先選 Role 為 WhisperTurbo 的候選，否則取第一個候選。
        private Guid? SelectWhisperMainCandidate(System.Collections.Generic.IReadOnlyList<Guid> candidates, bool onlyAvailable = false)
        {
            // Candidates without readable catalog info drop out; with onlyAvailable, so do models
            // not yet in the store.
            var infos = candidates.Select(TryReadInfoSafe).OfType<ModelInfo>().Where(i => !onlyAvailable || Store.IsModelAvailable(i.Guid)).ToList();
            // Example: candidates [B, A] where A's Role is "whisperturbo" pick A, since the match
            // ignores case; with no turbo role B wins as first in candidate order, and null is
            // returned when none remain.
            var chosen = infos.FirstOrDefault(i => string.Equals(i.Role, "WhisperTurbo", StringComparison.OrdinalIgnoreCase))
                         ?? infos.FirstOrDefault();
            return chosen is null ? (Guid?)null : chosen.Guid;
        }

        /// <summary>
        /// Resolves only the first entry of the model's file list, inside its model directory.
        /// </summary>
        private string SingleFilePath(ModelInfo info)
        {
            var dir = Store.GetModelDirectory(info.Guid);
            return System.IO.Path.Combine(dir, info.Files[0].Name);
        }

        // 依 Role 於型錄中尋找模型。
        private ModelInfo? FindCatalogModelByRole(string role, bool onlyAvailable)
        {
            // Returns the first match in file enumeration order; with onlyAvailable, matching
            // entries not yet downloaded are passed over.
            return EnumerateCatalogGuids()
                .Select(TryReadInfoSafe)
                .OfType<ModelInfo>()
                .Where(i => string.Equals(i.Role, role, StringComparison.OrdinalIgnoreCase))
                .FirstOrDefault(i => !onlyAvailable || Store.IsModelAvailable(i.Guid));
        }

        public LocalModelStatus GetStatusSafe(Guid guid)
        {
            try
            {
                // On any store error the model is reported NotPresent with zero bytes, so
                // remaining-byte figures fall back to the full catalog size.
                return Store.GetModelStatus(guid);
            }
            catch (Exception ex)
            {
                App.LogException(ex, nameof(GetStatusSafe));
                return new LocalModelStatus { Phase = ModelPhase.NotPresent, BytesDownloaded = 0, TotalBytes = 0 };
            }
        }

        public System.Collections.Generic.IReadOnlyList<ModelInfo> GetKnownInfos()
        {
            var list = new System.Collections.Generic.List<ModelInfo>();
            // An error mid-enumeration is logged, and the entries read so far are still returned.
            try
            {
                foreach (var guid in EnumerateCatalogGuids())
                {
                    var info = TryReadInfoSafe(guid);
                    if (info is not null) list.Add(info);
                }
            }
            catch (Exception ex)
            {
                App.LogException(ex, nameof(GetKnownInfos));
            }
            return list;
        }

        public void SweepStagingOrphans()
        {
            try
            {
                var stagingRoot = System.IO.Path.Combine(Store.ModelsRoot, ".staging");
                if (!System.IO.Directory.Exists(stagingRoot)) return;
                var knownGuids = EnumerateCatalogGuids().ToHashSet();
                foreach (var dir in System.IO.Directory.EnumerateDirectories(stagingRoot))
                {
                    // 只清 GUID 子目錄；非 GUID 的 .staging 內容不得誤刪
                    if (!Guid.TryParse(System.IO.Path.GetFileName(dir), out var guid)) continue;
                    // Example: the staging folder of a model that is already available is deleted;
                    // a folder for a Guid with no <guid>.json is deleted only when the catalog has
                    // at least one entry, so an empty or missing catalog never removes staging
                    // data.
                    if (Store.IsModelAvailable(guid) || (knownGuids.Count > 0 && !knownGuids.Contains(guid)))
                        System.IO.Directory.Delete(dir, recursive: true);
                }
            }
            catch (Exception ex)
            {
                App.LogException(ex, nameof(SweepStagingOrphans));
            }
        }

        public bool DeleteModel(Guid guid)
        {
            try
            {
                // Removes only the model's directory; a missing directory still counts as success,
                // and listeners are notified either way.
                var dir = Store.GetModelDirectory(guid);
                if (System.IO.Directory.Exists(dir))
                    System.IO.Directory.Delete(dir, recursive: true);
                NotifyStatus(guid);
                return true;
            }
            catch (Exception ex)
            {
                App.LogException(ex, nameof(DeleteModel));
                return false;
            }
        }

        public void Dispose()
        {
            // Running downloads are cancelled before the clients, the client lock and the per-Guid
            // gates are disposed.
            foreach (var cts in mDownloadCts.Values)
            {
                try { cts.Cancel(); }
                catch (ObjectDisposedException) { }
            }
            mApiHttpClient?.Dispose();
            mTransferHttpClient?.Dispose();
            mClientLock.Dispose();
            foreach (var gate in mDownloadLocks.Values) gate.Dispose();
        }

        private async Task<ModelDownloader> GetDownloaderAsync(CancellationToken ct)
        {
            var licenseManager = App.GetService<LicenseManager>();
            // The key is read before taking the lock; when it equals the stored key, the cached
            // downloader is reused.
            var key = (licenseManager.ApiSiteMode, licenseManager.CurrentMode);
            await mClientLock.WaitAsync(ct);
            try
            {
                if (mDownloader is not null && mClientKey == key)
                    return mDownloader;
                mApiHttpClient?.Dispose();
                mTransferHttpClient?.Dispose();
                // Both replacement clients target the domain returned for the current license
                // mode. The base address gets a trailing slash so that relative API paths append
                // to it instead of replacing its last segment.
                var domain = Api.GetApiSiteDomain(licenseManager.CurrentMode);
                var baseAddress = domain.EndsWith('/') ? domain : domain + "/";
                mApiHttpClient = new HttpClient(new BearerTokenHandler(CreateInnerHandler(domain)))
                {
                    BaseAddress = new Uri(baseAddress),
                    Timeout = TimeSpan.FromSeconds(30)
                };
                // zip 傳輸不設整體逾時(大檔)
                mTransferHttpClient = new HttpClient(CreateInnerHandler(domain))
                {
                    Timeout = Timeout.InfiniteTimeSpan
                };
                // The store, the API client and the transfer client are bundled into one
                // downloader, cached together with the key.
                mDownloader = new ModelDownloader(Store, new AiModelApiClient(mApiHttpClient), mTransferHttpClient);
                mClientKey = key;
                return mDownloader;
            }
            finally
            {
                mClientLock.Release();
            }
        }

        private static HttpClientHandler CreateInnerHandler(string domain)
        {
            var handler = new HttpClientHandler();
            // The proxy is resolved for an https URL on port 443 with the domain's host, whatever
            // scheme or port the domain itself carries.
            var proxy = ProxyHelper.GetSystemWebProxy($"https://{new Uri(domain).Host}:443");
            // When no proxy is found, the handler keeps its default settings.
            if (proxy is not null)
            {
                handler.Proxy = proxy;
                handler.UseProxy = true;
            }
            return handler;
        }

        /// <summary>單一型錄檔讀取／解析失敗不拖垮整個列舉(略過該檔)。</summary>
        private ModelInfo? TryReadInfoSafe(Guid guid)
        {
            // Only JSON parse errors are absorbed here; other exceptions from the store still
            // reach the caller.
            try { return Store.TryReadInfo(guid); }
            catch (System.Text.Json.JsonException ex)
            {
                App.LogException(ex, nameof(TryReadInfoSafe));
                return null;
            }
        }

        /// <summary>
        /// 列舉型錄 guid：模型根目錄下的 &lt;guid&gt;.json。
        /// </summary>
        private System.Collections.Generic.IEnumerable<Guid> EnumerateCatalogGuids()
        {
            // The enumeration is lazy. A missing root yields nothing, and .json files whose names
            // aren't GUIDs are skipped.
            if (!System.IO.Directory.Exists(Store.ModelsRoot)) yield break;
            foreach (var file in System.IO.Directory.EnumerateFiles(Store.ModelsRoot, "*.json"))
            {
                if (Guid.TryParse(System.IO.Path.GetFileNameWithoutExtension(file), out var g))
                    yield return g;
            }
        }

        /// <summary>
        /// 節流進度回報：階段切換、Transitioning 或完成(≥100%)時立即轉送，
        /// 其餘至少間隔 <see cref="ProgressThrottle"/> 才轉送給 inner 並觸發狀態變更。
        /// </summary>
        private IProgress<DownloadProgress> CreateThrottledProgress(Guid guid, IProgress<DownloadProgress>? inner)
        {
            // These captured variables belong to one progress wrapper, so throttling state is
            // separate for each DownloadAsync call.
            DateTime lastReport = DateTime.MinValue;
            ModelPhase? lastPhase = null;
            return new AnonymousProgress<DownloadProgress>(p =>
            {
                var now = DateTime.UtcNow;
                bool phaseChanged = p.Phase != lastPhase;
                // Transitioning 與完成訊號恆放行，確保終態訊息不被丟
                bool isCompletion = p.Phase == ModelPhase.Transitioning || p.Percent >= 100.0;
                // Example: the first report always passes because lastPhase starts null; a
                // same-phase report 100 ms later is dropped, one at 300 ms passes, and any report
                // at Percent 100 or more passes at once.
                if (!phaseChanged && !isCompletion && now - lastReport < ProgressThrottle)
                    return;   // 未達節流間隔則略過
                lastReport = now;
                lastPhase = p.Phase;
                inner?.Report(p);
                // Each forwarded report also raises ModelStatusChanged with a status built from
                // the progress values, not re-read from the store.
                RaiseStatusChanged(guid, new LocalModelStatus
                {
                    Phase = p.Phase,
                    BytesDownloaded = p.BytesDownloaded,
                    TotalBytes = p.TotalBytes
                });
            });
        }

        private void NotifyStatus(Guid guid)
        {
            // Reads the store's status at call time, so listeners get what is on disk after the
            // operation.
            RaiseStatusChanged(guid, GetStatusSafe(guid));
        }

        private void RaiseStatusChanged(Guid guid, LocalModelStatus status)
        {
            // Subscriber exceptions are logged and swallowed, so a failing listener can't turn a
            // finished download into a failure.
            try { ModelStatusChanged?.Invoke(guid, status); }
            catch (Exception ex) { App.LogException(ex, nameof(RaiseStatusChanged)); }
        }

        /// <summary>附上最新 LicenseManager.Token 作為 ai-models API 的 Bearer。</summary>
        private sealed class BearerTokenHandler(HttpMessageHandler inner) : DelegatingHandler(inner)
        {
            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                // The token is read on every request, so a renewed token applies without
                // rebuilding the client; with an empty token the request goes out without an
                // Authorization header.
                var token = App.GetService<LicenseManager>().Token;
                if (!string.IsNullOrEmpty(token))
                    request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
                return base.SendAsync(request, cancellationToken);
            }
        }

        /// <summary>IProgress 的自訂實作：同步直接呼叫 handler。</summary>
        private sealed class AnonymousProgress<T>(Action<T> handler) : IProgress<T>
        {
            /// <summary>
            /// Calls the handler synchronously on the reporting thread, without the
            /// synchronization-context posting that Progress&lt;T&gt; does.
            /// </summary>
            public void Report(T value) => handler(value);
        }
    }
}
