/*
 * Keeps two kinds of summary prompt templates: built-in ones read from the app's assets folder (a
 * templates.json tree plus text files) and user ones stored under the user output folder as an
 * index.json and one .txt per template. The constructor starts an async load of the index, and the
 * Load methods await it before they return cached lists. Every write goes through one semaphore.
 * It rewrites the index, stamps a Unix-seconds timestamp into the optional settings object, and
 * uploads an encrypted zip of the whole user folder unless a batch is open. SyncAsync compares
 * that timestamp with a cloud value to choose between uploading and downloading.
 */
#nullable enable
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Pelbenor.ai.Core.Extensions;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services.Interfaces;
using Pelbenor.ai.Core.Settings;

namespace Pelbenor.ai.Core.Services
{
    public class SummaryTemplateService : ISummaryTemplateService
    {
        /// <summary>
        /// Shape of index.json. JsonOptions applies camelCase on write and case-insensitive
        /// matching on read, so the keys come out as userRootItems, disabledBuiltInFolderIDs and
        /// disabledBuiltInTemplateIDs.
        /// </summary>
        private class TemplateIndex
        {
            public List<SummaryTemplateItem> UserRootItems { get; set; } = [];
            public List<string> DisabledBuiltInFolderIDs { get; set; } = [];
            public List<string> DisabledBuiltInTemplateIDs { get; set; } = [];
        }

        /// <summary>
        /// One entry of the built-in templates.json. A Type of "folder" marks a node whose Children
        /// are converted recursively, and ContentFile is a path relative to the app Templates
        /// folder.
        /// </summary>
        private class DefaultTemplateDefinition
        {
            [JsonPropertyName("id")]
            public string? Id { get; set; }
            [JsonPropertyName("title")]
            public string Title { get; set; } = string.Empty;
            [JsonPropertyName("description")]
            public string? Description { get; set; }
            [JsonPropertyName("contentFile")]
            public string? ContentFile { get; set; }
            [JsonPropertyName("type")]
            public string? Type { get; set; }
            [JsonPropertyName("children")]
            public List<DefaultTemplateDefinition>? Children { get; set; }
        }

        private static readonly NLog.Logger Logger = LogManager.GetCurrentClassLogger();
        private static readonly JsonSerializerOptions JsonOptions = new()
        {
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
            WriteIndented = true,
            PropertyNameCaseInsensitive = true,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        /// <summary>
        /// These paths are recomputed on each access from PathHelper. The user folder holds
        /// index.json and a templates subfolder, and the whole folder is what gets zipped for
        /// upload.
        /// </summary>
        private string SummaryTemplatesDir => Path.Combine(PathHelper.UserOutputFolder, "SummaryTemplates");
        private string IndexPath => Path.Combine(SummaryTemplatesDir, "index.json");
        private string TemplatesDirPath => Path.Combine(SummaryTemplatesDir, "templates");

        private string AppTemplatesJsonPath => Path.Combine(PathHelper.AppAssetsDir, "SummaryTemplates", "templates.json");
        private string AppTemplatesDirPath => Path.Combine(PathHelper.AppAssetsDir, "SummaryTemplates", "Templates");

        /// <summary>
        /// A null value means not built yet. DownloadFromCloudAsync sets it back to null so that
        /// the next LoadSystemTemplatesAsync rebuilds it with the newly downloaded disabled lists.
        /// </summary>
        private List<SummaryTemplateItem>? _cachedUserTemplates;
        private List<SummaryTemplateItem>? _cachedSystemTemplates;
        private List<string> _cachedDisabledFolderIds = [];
        private List<string> _cachedDisabledTemplateIds = [];
        /// <summary>
        /// Load methods await this so that the caches are filled before they are read.
        /// GetTemplateById and GetAllTemplates do not await it and only see whatever is cached at
        /// the moment they run.
        /// </summary>
        private readonly Task _initTask;

        /// <summary>
        /// Serializes saves, syncs and the final batch upload. SemaphoreSlim is not re-entrant, so
        /// code that holds it must not call another method here that waits on it.
        /// </summary>
        private readonly SemaphoreSlim _saveLock = new(1, 1);

        // 比對更新時間用
        private long _timestamp;

        // 批次操作深度：>0 時跳過中間次的 Upload
        private int _batchDepth;

        // 本地時間戳保存點
        private readonly SummaryTemplatesTimestamp? _timestampSettings;

        /// <summary>
        /// The init task is started but not awaited. Its first synchronous part, creating the
        /// directories, runs on the constructing thread, and because it catches every exception the
        /// task itself does not fault.
        /// </summary>
        public SummaryTemplateService(SummaryTemplatesTimestamp? timestampSettings = null)
        {
            _timestampSettings = timestampSettings;
            _initTask = InitializeCoreAsync();
        }

        private async Task InitializeCoreAsync()
        {
            try
            {
                EnsureDirectoriesExist();

                // On first run an empty index is written, so the read below finds a file.
                if (!File.Exists(IndexPath))
                {
                    Logger.Info("SummaryTemplateService: index.json 不存在，建立空白索引");
                    await WriteIndexToDiskAsync(new TemplateIndex());
                }

                var index = await ReadIndexFromDiskAsync();
                _cachedUserTemplates = index.UserRootItems;
                _cachedDisabledFolderIds = index.DisabledBuiltInFolderIDs;
                _cachedDisabledTemplateIds = index.DisabledBuiltInTemplateIDs;

                // The timestamp comes only from the settings object, never from the index file.
                // Without settings it stays 0, so any positive cloud timestamp passed to SyncAsync
                // is treated as newer and triggers a download.
                _timestamp = _timestampSettings?.SummaryTemplatesTimeStamp ?? 0;
            }
            catch (Exception ex)
            {
                // After a failure all caches are empty lists and the timestamp stays 0.
                Logger.Error(ex, "SummaryTemplateService: 初始化失敗，回傳空索引");
                _cachedUserTemplates = new List<SummaryTemplateItem>();
                _cachedDisabledFolderIds = new List<string>();
                _cachedDisabledTemplateIds = new List<string>();
            }
        }

        /// <summary>
        /// Looks at user templates first, then built-in ones, in both cases only at root items and
        /// their direct children, so deeper nesting is not searched. Legacy ID mapping applies only
        /// to the built-in search.
        /// </summary>
        public SummaryTemplateItem GetTemplateById(string id)
        {
            if (_cachedUserTemplates != null)
            {
                foreach (var item in _cachedUserTemplates)
                {
                    if (item.Id == id) return item;
                    if (item.Children != null)
                    {
                        foreach (var child in item.Children)
                        {
                            if (child.Id == id) return child;
                        }
                    }
                }
            }
            
            // Example: "Meeting2" becomes "Decision Flow" and is then matched against built-in
            // IDs. An unmapped ID passes through unchanged. When nothing matches, the first
            // built-in root entry is returned. DefaultTemplate is returned only when the built-in
            // cache has not been built or is empty.
            if (_cachedSystemTemplates != null && _cachedSystemTemplates.Count > 0)
            {
                // 向下兼容舊英文 ID
                string targetId = id switch
                {
                    "General" => "General",
                    "GeneralDetailed" => "General - Detailed",
                    "Course" => "Lecture",
                    "Meeting" => "Topic Overview",
                    "Meeting2" => "Decision Flow",
                    "Meeting3" => "Formal Record",
                    "Meeting4" => "Quick Highlights",
                    "Meeting5" => "Executive Summary",
                    "Speech" => "Key Takeaways",
                    "Speech2" => "Perspective Flow",
                    "Interview" => "Q&A Summary",
                    "Interview2" => "Perspective Analysis",
                    "LegalConsultation" => "Case Consultation",
                    "MedicalConsultation" => "Medical Consultation",
                    "PreoperativeBriefing" => "Explanation of the Preoperative Procedure",
                    "DentalPreoperativeBriefing" => "Explanation of the Dental Implant Procedure",
                    "HealthCheckupExplanation" => "Explanation of the Health Check Results",
                    _ => id
                };

                foreach (var item in _cachedSystemTemplates)
                {
                    if (item.Id == targetId) return item;
                    if (item.Children != null)
                    {
                        foreach (var child in item.Children)
                        {
                            if (child.Id == targetId) return child;
                        }
                    }
                }
                // 如果還是找不到，回傳第一個可用的系統樣板作為預設值，避免回傳空的 DefaultTemplate
                return _cachedSystemTemplates[0];
            }

            return SummaryTemplateItem.DefaultTemplate;
        }

        /// <summary>
        /// Returns a flat list, built-in items first and then user items. Each root item is
        /// followed by its direct children, and folders are included alongside templates.
        /// </summary>
        public List<SummaryTemplateItem> GetAllTemplates()
        {
            var all = new List<SummaryTemplateItem>();
            if (_cachedSystemTemplates != null)
            {
                foreach (var item in _cachedSystemTemplates)
                {
                    all.Add(item);
                    if (item.Children != null) all.AddRange(item.Children);
                }
            }
            if (_cachedUserTemplates != null)
            {
                foreach (var item in _cachedUserTemplates)
                {
                    all.Add(item);
                    if (item.Children != null) all.AddRange(item.Children);
                }
            }
            return all;
        }

        /// <summary>
        /// A null or false IsSysBuiltIn sends the item to the user-file reader, which looks it up
        /// by Id. Built-in items are looked up by ContentFile.
        /// </summary>
        public async Task<string> GetPromptTemplateAsync(SummaryTemplateItem item)
        {
            if (item.IsSysBuiltIn == true)
            {
                return await GetSystemTemplateContentAsync(item);
            }
            return await GetTemplateContentAsync(item);
        }

        /// <summary>
        /// Waits for init so that the disabled-ID lists are loaded before BuildSystemTemplatesAsync
        /// applies them. Any non-null result is cached, including an empty list after a failure, so
        /// a failed build is not retried until a download clears the cache.
        /// </summary>
        public async Task<List<SummaryTemplateItem>> LoadSystemTemplatesAsync()
        {
            await _initTask;
            if (_cachedSystemTemplates != null) return _cachedSystemTemplates;
            _cachedSystemTemplates = await BuildSystemTemplatesAsync();
            return _cachedSystemTemplates;
        }

        /// <summary>
        /// A missing file or a read error gives an empty string. Cancellation is rethrown so that
        /// callers can tell it apart from missing content.
        /// </summary>
        public async Task<string> GetSystemTemplateContentAsync(SummaryTemplateItem item, CancellationToken cancellationToken = default)
        {
            if (item == null || string.IsNullOrEmpty(item.ContentFile))
                return string.Empty;

            try
            {
                var txtPath = Path.Combine(AppTemplatesDirPath, item.ContentFile);
                if (!File.Exists(txtPath))
                {
                    Logger.Warn("找不到系統內建 txt 檔：" + txtPath);
                    return string.Empty;
                }
                return await File.ReadAllTextAsync(txtPath, cancellationToken);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "讀取系統內建 txt 失敗：" + item.Title);
                return string.Empty;
            }
        }

        /// <summary>
        /// ToList stores copies, so later changes to the caller's lists do not reach the cache. The
        /// order matters: index write, then timestamp, then upload. If the write throws, the
        /// timestamp is not advanced and the exception reaches the caller after being logged.
        /// </summary>
        public async Task SaveSystemDisabledAsync(IReadOnlyList<string> disabledFolderIds, IReadOnlyList<string> disabledTemplateIds)
        {
            await _saveLock.WaitAsync();
            try
            {
                EnsureDirectoriesExist();

                _cachedDisabledFolderIds = disabledFolderIds.ToList();
                _cachedDisabledTemplateIds = disabledTemplateIds.ToList();

                var index = BuildCurrentIndex();
                await WriteIndexToDiskAsync(index);

                var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                _timestamp = now;
                UpdateLocalTimestamp(now);
                if (_batchDepth == 0)
                    await UploadToCloudAsync(now);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "儲存系統樣板停用清單失敗");
                throw;
            }
            finally
            {
                _saveLock.Release();
            }
        }

        /// <summary>
        /// Returns the cached list itself, not a copy. Changes a caller makes to it show up in the
        /// next BuildCurrentIndex.
        /// </summary>
        public async Task<List<SummaryTemplateItem>> LoadUserTemplatesAsync()
        {
            await _initTask;
            return _cachedUserTemplates ?? [];
        }

        /// <summary>
        /// User content lives at templates/&lt;Id&gt;.txt. Folders have no content and give an
        /// empty string.
        /// </summary>
        public async Task<string> GetTemplateContentAsync(SummaryTemplateItem item, CancellationToken cancellationToken = default)
        {
            if (item == null || item.IsFolder)
                return string.Empty;

            try
            {
                var txtPath = GetTxtFilePath(item);
                if (!File.Exists(txtPath))
                {
                    Logger.Warn("找不到使用者樣板 txt 檔：" + txtPath);
                    return string.Empty;
                }

                return await File.ReadAllTextAsync(txtPath, cancellationToken);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "讀取使用者樣板 txt 失敗：" + item.Title);
                return string.Empty;
            }
        }

        /// <summary>
        /// The text file is written before the index. UpdatedAt is set on the passed item in
        /// round-trip ISO 8601 UTC form, so it only reaches index.json if that item is inside
        /// allUserTemplates.
        /// </summary>
        public async Task SaveTemplateContentAsync(SummaryTemplateItem item, string content, List<SummaryTemplateItem> allUserTemplates)
        {
            if (item == null || item.IsFolder) return;

            await _saveLock.WaitAsync();
            try
            {
                EnsureDirectoriesExist();
                item.UpdatedAt = DateTime.UtcNow.ToString("o");
                await File.WriteAllTextAsync(GetTxtFilePath(item), content);
                // The caller's list becomes the cache by reference, replacing the whole user tree.
                _cachedUserTemplates = allUserTemplates;
                await WriteIndexToDiskAsync(BuildCurrentIndex());
                var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                _timestamp = now;
                UpdateLocalTimestamp(now);
                if (_batchDepth == 0)
                    await UploadToCloudAsync(now);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "儲存使用者樣板失敗：" + item.Title);
                throw;
            }
            finally
            {
                _saveLock.Release();
            }
        }

        /// <summary>
        /// Same sequence as SaveTemplateContentAsync but without touching any text file. It is used
        /// when only the tree structure or metadata changes.
        /// </summary>
        public async Task SaveAllUserTemplatesAsync(List<SummaryTemplateItem> allUserTemplates)
        {
            await _saveLock.WaitAsync();
            try
            {
                EnsureDirectoriesExist();
                _cachedUserTemplates = allUserTemplates;
                await WriteIndexToDiskAsync(BuildCurrentIndex());
                var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                _timestamp = now;
                UpdateLocalTimestamp(now);
                if (_batchDepth == 0)
                    await UploadToCloudAsync(now);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "儲存 index.json 失敗");
                throw;
            }
            finally
            {
                _saveLock.Release();
            }
        }

        /// <summary>
        /// Writes an empty file only when none exists, so existing content is kept. It takes no
        /// lock, does not change the timestamp or upload, and only logs failures.
        /// </summary>
        public async Task CreateTemplateFileAsync(SummaryTemplateItem item)
        {
            if (item == null || item.IsFolder) return;
            try
            {
                EnsureDirectoriesExist();
                var txtPath = GetTxtFilePath(item);
                if (!File.Exists(txtPath))
                    await File.WriteAllTextAsync(txtPath, string.Empty);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "建立使用者樣板 txt 失敗：" + item.Title);
            }
        }

        /// <summary>
        /// Synchronous delete wrapped in a completed Task. Errors are logged and not rethrown, and
        /// the index and timestamp are left unchanged.
        /// </summary>
        public Task DeleteTemplateFileAsync(SummaryTemplateItem item)
        {
            if (item == null || item.IsFolder) return Task.CompletedTask;
            try
            {
                var txtPath = GetTxtFilePath(item);
                if (File.Exists(txtPath)) File.Delete(txtPath);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "刪除使用者樣板 txt 失敗：" + item.Title);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// The first equality check avoids waiting on the lock in the common case. It is repeated
        /// under the lock because a save may have changed _timestamp while this call waited.
        /// Example: local 200 and cloud 150 gives an upload, local 150 and cloud 200 gives a
        /// download.
        /// </summary>
        public async Task SyncAsync(long cloudTimestamp)
        {
            if (cloudTimestamp == _timestamp) return;
            await _saveLock.WaitAsync();
            try
            {
                // Returning inside try still releases the lock in finally. An open batch defers
                // syncing until EndBatchOperationAsync uploads.
                if (_batchDepth > 0) return;
                var localTimestamp = _timestamp;
                if (cloudTimestamp == localTimestamp) return;
                if (cloudTimestamp < localTimestamp)
                {
                    await UploadToCloudAsync(localTimestamp);
                }
                else
                {
                    await DownloadFromCloudAsync(cloudTimestamp);
                }
            }
            finally
            {
                _saveLock.Release();
            }
        }

        /// <summary>
        /// Calls may nest. Each Begin needs a matching EndBatchOperationAsync before saves upload
        /// again.
        /// </summary>
        public void BeginBatchOperation() => Interlocked.Increment(ref _batchDepth);

        /// <summary>
        /// Example: Begin, Begin, then End brings depth to 1 and returns, and a second End brings
        /// it to 0 and uploads once with the latest timestamp. An extra End drives the depth
        /// negative, which resets it to 0 without uploading.
        /// </summary>
        public async Task EndBatchOperationAsync()
        {
            var remaining = Interlocked.Decrement(ref _batchDepth);
            if (remaining < 0)
            {
                Interlocked.Exchange(ref _batchDepth, 0);
                Logger.Warn("EndBatchOperationAsync 呼叫次數超過 BeginBatchOperation，已重設 depth");
                return;
            }
            if (remaining > 0) return;
            await _saveLock.WaitAsync();
            try { await UploadToCloudAsync(_timestamp); }
            finally { _saveLock.Release(); }
        }

        /// <summary>
        /// Saves the settings only when the value changes. Failures are logged and swallowed, so
        /// the in-memory timestamp can run ahead of the stored one.
        /// </summary>
        private void UpdateLocalTimestamp(long timestamp)
        {
            try
            {
                var settings = _timestampSettings;
                if (settings == null) return;
                if (settings.SummaryTemplatesTimeStamp == timestamp) return;
                settings.SummaryTemplatesTimeStamp = timestamp;
                settings.Save();
            }
            catch (Exception ex) { Logger.Error(ex, "更新 SummaryTemplates 本地 timestamp 失敗"); }
        }

        /// <summary>
        /// Zips the whole user folder (index plus text files) with the shared password and sends
        /// the timestamp as a string. On failure the local timestamp stays ahead of the cloud one,
        /// so a later SyncAsync with the older cloud value uploads again. Callers shown here do not
        /// use the returned bool.
        /// </summary>
        private async Task<bool> UploadToCloudAsync(long localTimestamp)
        {
            try
            {
                var licenseManager = App.GetService<com.dormetro.windows.license.utils.LicenseManager>();
                if (licenseManager == null)
                {
                    Logger.Error("SummaryTemplate 上傳失敗：無法取得 LicenseManager 服務");
                    return false;
                }
                var dataBytes = await EncryptedZip.CreateFromDirectoryAsync(SummaryTemplatesDir, GetCompressPwd(), true);
                var result = await licenseManager.UploadCustomDataAsync(
                    fileTimeStamp: localTimestamp.ToString(),
                    zipFileData: dataBytes,
                    fileName: "SummaryTemplates.vst",
                    lang: "en-US"
                );
                if (result.err)
                {
                    Logger.Error($"SummaryTemplate 上傳失敗。errno: {result.errno}, msg: {result.msg}");
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                Logger.Error(ex, $"SummaryTemplate 上傳異常 (時間戳: {localTimestamp})");
                return false;
            }
        }

        /// <summary>
        /// Replaces local files from the cloud archive, then reloads the index so that the caches
        /// match the extracted files. The timestamp is adopted only on success, so a failed
        /// download leaves the local value older and a later SyncAsync tries again.
        /// </summary>
        private async Task<bool> DownloadFromCloudAsync(long cloudTimestamp)
        {
            try
            {
                var licenseManager = App.GetService<com.dormetro.windows.license.utils.LicenseManager>();
                if (licenseManager == null)
                {
                    Logger.Error("SummaryTemplate 下載失敗：無法取得 LicenseManager 服務");
                    return false;
                }
                var downloadResult = await licenseManager.GetCustomDataAsync(
                    fileName: "SummaryTemplates.vst",
                    lang: "en-US"
                );
                if (downloadResult.err)
                {
                    Logger.Error($"SummaryTemplate 下載失敗。errno: {downloadResult.errno}, msg: {downloadResult.msg}");
                    return false;
                }
                // The service returns the archive as Base64 text, and a malformed value throws
                // here and ends in the catch below.
                var dataBytes = Convert.FromBase64String(downloadResult.data);
                EnsureDirectoriesExist();
                EncryptedZip.ExtractAllToDirectory(dataBytes, SummaryTemplatesDir, GetCompressPwd());

                var index = await ReadIndexFromDiskAsync();
                _cachedUserTemplates = index.UserRootItems;
                _cachedDisabledFolderIds = index.DisabledBuiltInFolderIDs;
                _cachedDisabledTemplateIds = index.DisabledBuiltInTemplateIDs;

                // 清空系統范樣板快取，下次呼叫 LoadSystemTemplatesAsync 會重建
                _cachedSystemTemplates = null;

                _timestamp = cloudTimestamp;
                UpdateLocalTimestamp(cloudTimestamp);
                return true;
            }
            catch (Exception ex)
            {
                Logger.Error(ex, $"SummaryTemplate 下載異常 (時間戳: {cloudTimestamp})");
                return false;
            }
        }

        /// <summary>
        /// Upload and download both get the archive password from here, so they always use the same
        /// value. The key string is resolved through a service from App and then passed through the
        /// FromBase64 extension.
        /// </summary>
        private static string GetCompressPwd()
        {
            return App.GetService<QuanoDex.DormetroStone>()
                .ToString("RallySummaryTemplatesNipponCompressPwd").FromBase64();
        }

        /// <summary>
        /// A missing file, a null parse result or an exception all give an empty list rather than
        /// an error.
        /// </summary>
        private async Task<List<SummaryTemplateItem>> BuildSystemTemplatesAsync()
        {
            if (!File.Exists(AppTemplatesJsonPath))
            {
                Logger.Error("找不到系統內建 templates.json：" + AppTemplatesJsonPath);
                return [];
            }

            try
            {
                // Folder and template IDs are merged into one set, so an ID from either list
                // disables a matching item of either kind. IsDisabled is set only while the cache
                // is being built.
                var disabledIds = new HashSet<string>(_cachedDisabledFolderIds.Count + _cachedDisabledTemplateIds.Count);
                foreach (var id in _cachedDisabledFolderIds) disabledIds.Add(id);
                foreach (var id in _cachedDisabledTemplateIds) disabledIds.Add(id);

                var json = await File.ReadAllTextAsync(AppTemplatesJsonPath);
                var sysDefs = JsonSerializer.Deserialize<List<DefaultTemplateDefinition>>(json, JsonOptions);

                if (sysDefs == null) return [];

                return ConvertDefsToItems(sysDefs, disabledIds, []);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "建立系統內建樣板清單失敗");
                return [];
            }
        }

        /// <summary>
        /// Recursive conversion that carries the chain of ancestor titles in path. Each level
        /// copies path instead of modifying it, so sibling entries do not see each other's titles.
        /// </summary>
        private static List<SummaryTemplateItem> ConvertDefsToItems(List<DefaultTemplateDefinition> defs, HashSet<string> disabledIds, List<string> path)
        {
            var result = new List<SummaryTemplateItem>();
            
            foreach (var def in defs)
            {
                if (def.Type == "folder")
                {
                    var currentPath = new List<string>(path) { def.Title };
                    // When the JSON gives no id, one is derived from the titles. Example: a folder
                    // "Meetings" without an id gets "system-folder::Meetings", and an unnamed
                    // template "Daily" inside it gets "system-template::Meetings/Daily".
                    var folderId = def.Id ?? "system-folder::" + string.Join("/", currentPath);

                    // IsDisabled is true or null, never false. A disabled folder does not mark its
                    // children as disabled here.
                    var folderItem = new SummaryTemplateItem
                    {
                        Id = folderId,
                        Type = "folder",
                        IsSysBuiltIn = true,
                        Title = def.Title,
                        Description = def.Description,
                        IsDisabled = disabledIds.Contains(folderId) ? true : null
                    };
                    
                    if (def.Children != null)
                    {
                        folderItem.Children = ConvertDefsToItems(def.Children, disabledIds, currentPath);
                    }
                    result.Add(folderItem);
                }
                else
                {
                    var currentPath = new List<string>(path) { def.Title };
                    var templateId = def.Id ?? "system-template::" + string.Join("/", currentPath);

                    // Any Type other than "folder" lands here, defaulting to "template" when
                    // absent. Children on such an entry are ignored.
                    var templateItem = new SummaryTemplateItem
                    {
                        Id = templateId,
                        Type = def.Type ?? "template",
                        IsSysBuiltIn = true,
                        Title = def.Title,
                        Description = def.Description,
                        ContentFile = def.ContentFile,
                        IsDisabled = disabledIds.Contains(templateId) ? true : null
                    };
                    result.Add(templateItem);
                }
            }
            
            return result;
        }
        
        /// <summary>
        /// Shares list references with the caches rather than copying them. An empty list stands in
        /// for a null user cache.
        /// </summary>
        private TemplateIndex BuildCurrentIndex()
        {
            return new TemplateIndex
            {
                UserRootItems = _cachedUserTemplates ?? [],
                DisabledBuiltInFolderIDs = _cachedDisabledFolderIds,
                DisabledBuiltInTemplateIDs = _cachedDisabledTemplateIds
            };
        }

        /// <summary>
        /// Any read or parse error gives an empty index. Callers then replace their caches with
        /// empty lists rather than failing.
        /// </summary>
        private async Task<TemplateIndex> ReadIndexFromDiskAsync()
        {
            try
            {
                var json = await File.ReadAllTextAsync(IndexPath);
                return JsonSerializer.Deserialize<TemplateIndex>(json, JsonOptions) ?? new TemplateIndex();
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "讀取使用者 index.json 失敗");
                return new TemplateIndex();
            }
        }

        /// <summary>
        /// Writing to a .tmp file first and then moving it over index.json means the index is
        /// replaced in one step and never left half written. Exceptions propagate to the calling
        /// save method.
        /// </summary>
        private async Task WriteIndexToDiskAsync(TemplateIndex index)
        {
            var json = JsonSerializer.Serialize(index, JsonOptions);
            var tmpPath = IndexPath + ".tmp";
            await File.WriteAllTextAsync(tmpPath, json);
            File.Move(tmpPath, IndexPath, overwrite: true);
        }

        /// <summary>
        /// The file name is the item's Id, so items that share an Id also share a file.
        /// </summary>
        private string GetTxtFilePath(SummaryTemplateItem item) =>
            Path.Combine(TemplatesDirPath, item.Id + ".txt");

        /// <summary>
        /// Creating TemplatesDirPath would also create its parent. Both checks are kept so each
        /// folder is created only when missing.
        /// </summary>
        private void EnsureDirectoriesExist()
        {
            if (!Directory.Exists(SummaryTemplatesDir))
                Directory.CreateDirectory(SummaryTemplatesDir);
            if (!Directory.Exists(TemplatesDirPath))
                Directory.CreateDirectory(TemplatesDirPath);
        }
    }
}
