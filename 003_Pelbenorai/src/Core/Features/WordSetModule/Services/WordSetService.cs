/*
 * Keeps the user's word sets in an in-memory list that is loaded from a JSON file and written back
 * to it, and keeps that list in step with a cloud copy by comparing integer Unix-second
 * timestamps. Add, update, copy and delete change the list first, then call SaveAsync, and undo
 * the change if saving fails. By default SaveAsync also stamps a new timestamp and uploads a
 * compressed archive of the whole list. SyncWordSets picks between uploading and downloading, and
 * a download replaces the whole list without starting another upload. Import and export paths
 * convert between word sets and password-compressed archives, Excel workbooks and parsed
 * language-resource strings. A translation cache of text replacers, keyed by set, source locale
 * and target locale, turns a recognized sentence into one version per locale.
 */
using System.Text.Json;
using Pelbenor.ai.Core.Features.WordSetModule.Interfaces;
using Pelbenor.ai.Core.Features.WordSetModule.Models;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Extensions;
using NLog;
using CommunityToolkit.Mvvm.Messaging;
using Pelbenor.ai.Core.Settings;
namespace Pelbenor.ai.Core.Features.WordSetModule.Services;

/// <summary>
/// WordSet服務實現類別，處理WordSet的CRUD和檔案操作
/// </summary>
public class WordSetService : IWordSetService
{
    #region 私有欄位和屬性

    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
    #region Ixdenia 詞集
    /// <summary>
    /// Holds the result of the first successful LoadIxdeniaWordSetAsync call. It is null before
    /// that, and stays null after a failed load because the loader returns null on failure.
    /// </summary>
    private WordSet _ixdeniaWordSet;
    /// <summary>
    /// Reads the field without loading it, so the value is null until LoadIxdeniaWordSetAsync has
    /// succeeded.
    /// </summary>
    public WordSet IxdeniaWordSet => _ixdeniaWordSet;

    /// <summary>
    /// 從 embedded resource 延遲載入詞集。
    /// </summary>
    public async Task<WordSet> LoadIxdeniaWordSetAsync()
    {
        // The load runs whenever the field is null. A failed load therefore is not cached and is
        // tried again on the next call.
        if (_ixdeniaWordSet == null)
        {
            _ixdeniaWordSet = await LoadWordSetFromEmbeddedResourceAsync("Pelbenor.ai.Core.Features.WordSetModule.Datas.IxdeniaWordSet.vws");
        }
        return _ixdeniaWordSet;
    }
    #endregion
    #region Cysanix 詞集
    /// <summary>
    /// The loaded set that LoadCysanixWordSetAsync clones from on each call.
    /// </summary>
    private WordSet _cysanixWordSet;
    /// <summary>
    /// Unlike the load method, this property returns the cached instance itself. It is null until a
    /// load succeeds.
    /// </summary>
    public WordSet CysanixWordSet => _cysanixWordSet;

    /// <summary>
    /// 從 embedded resource 延遲載入詞集，並回傳其複本。
    /// </summary>
    public async Task<WordSet> LoadCysanixWordSetAsync()
    {
        // Same retry rule as the other set: a null field, including one left by a failed load,
        // triggers a new load.
        if (_cysanixWordSet == null)
        {
            _cysanixWordSet = await LoadWordSetFromEmbeddedResourceAsync("Pelbenor.ai.Core.Features.WordSetModule.Datas.CysanixWordSet.vws");
        }
        // The Cysanix set is returned as a deep clone, so callers can change it without touching
        // the cached copy. LoadIxdeniaWordSetAsync, by contrast, returns the shared instance.
        return _cysanixWordSet?.DeepClone(null, true);
    }
    #endregion
    /// <summary>
    /// 通用詞集載入方法，從 embedded resource 讀取詞集檔案
    /// </summary>
    private async Task<WordSet> LoadWordSetFromEmbeddedResourceAsync(string resourceName)
    {
        // There are two catch levels. Failures while extracting are logged by the inner catch. A
        // missing resource, which throws FileNotFoundException below, goes to the outer catch,
        // where it is dropped without logging. Either way the method returns null.
        try
        {
            // Resources are looked up in the assembly that contains this class, so the name must
            // be the full manifest name of the embedded file.
            var assembly = System.Reflection.Assembly.GetExecutingAssembly();
            using (var stream = assembly.GetManifestResourceStream(resourceName))
            {
                if (stream == null)
                {
                    throw new FileNotFoundException();
                }

                try
                {
                    // Extraction uses the same password that every other archive call in this
                    // class passes.
                    var importWordSet = await WordSetHelper.ExtractVwsToWordSet(stream, GetCompressPwd());
                    if (importWordSet == null)
                    {
                        throw new InvalidDataException("解壓縮結果為null，檔案可能已損壞");
                    }
                    return importWordSet;
                }
                catch (Exception ex)
                {
                    var debugMsg = $"WordSets匯入過程中發生錯誤: {ex.Message}";
                    Logger.Error(debugMsg);
                }
            }
        }
        catch (Exception)
        {
        }
        return null;
    }
    /// <summary>
    /// Folder that holds wordsets.json. EnsureDirectoryExists creates it on demand before the file
    /// is read or written.
    /// </summary>
    private readonly string _dataDirectory;
    private readonly string _filePath;
    private readonly JsonSerializerOptions _jsonOptions;
    /// <summary>
    /// The working list that every read and CRUD method uses. It is replaced by a new list on a
    /// user change, on each load path and on rollback in ReplaceAllWordSetsDirectAsync, and edited
    /// in place elsewhere.
    /// </summary>
    private List<WordSet> _cachedWordSets;
    /// <summary>
    /// Unix seconds of the last save that synced with the cloud, or of the last successful
    /// download. It becomes 0 after a user change, and SyncWordSets compares it with the cloud
    /// value.
    /// </summary>
    private int _timestamp;
    /// <summary>
    /// Lets only one SyncWordSets upload or download run at a time; other callers wait for the
    /// release in its finally block.
    /// </summary>
    private readonly SemaphoreSlim _syncLock = new SemaphoreSlim(1, 1);
    /// <summary>
    /// Text replacers keyed as wordSetId_sttLocale_targetLocale, for example ABC_en-US_ja-JP.
    /// Entries for earlier keys stay until ClearTranslationCache runs.
    /// </summary>
    private readonly Dictionary<string, TextReplacerHelper> _replacerCache = new();
    /// <summary>
    /// The wordSetId_sttLocale pair that GetPretranslated last rebuilt for. When a request matches
    /// it, the rebuild is skipped.
    /// </summary>
    private string _currentCacheBaseKey = null;

    #endregion

    #region 建構與初始化

    /// <summary>
    /// Sets the paths, JSON options and the user-change handler only. The list stays empty until
    /// InitializeLocal reads the file.
    /// </summary>
    public WordSetService()
    {
        _dataDirectory = Pelbenor.ai.Core.Helpers.PathHelper.VocalAssistantOutputFolder;
        _filePath = Path.Combine(_dataDirectory, "wordsets.json");
        // Camel-case names combined with case-insensitive reading let files load whichever casing
        // they were written with. Relaxed escaping keeps non-ASCII text, such as the Chinese
        // strings used here, readable in the file instead of turning it into escape sequences.
        _jsonOptions = new JsonSerializerOptions
        {
            WriteIndented = true,
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
            PropertyNameCaseInsensitive = true,
            Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        };
        _cachedWordSets = new List<WordSet>();

        // The messenger holds this service weakly, so the registration does not keep the service
        // alive. On each login change the in-memory list and the timestamp are reset, and the
        // stored timestamp is set to 0. wordsets.json on disk is not touched.
        WeakReferenceMessenger.Default.Register<LoggedInUserChangeMessage>(this, (sender, args) =>
        {
            // The cached list is cleared along with the timestamp, so the previous user's sets are
            // neither shown nor uploaded.
            _cachedWordSets = new List<WordSet>();
            _timestamp = 0;
            var tm = App.GetService<WordsetsTimestamp>();
            if (tm != null)
            {
                // With the stored value at 0, a later SyncWordSets sees any positive cloud
                // timestamp as newer and downloads.
                tm.WordSetsTimeStamp = _timestamp;
                tm.Save();
            }
        });
    }

    /// <summary>
    /// 初始化並載入資料到快取
    /// </summary>
    public void InitializeLocal()
    {
        // Any failure, including failure to create the folder, leaves an empty list without the
        // demo set.
        try
        {
            EnsureDirectoryExists();
            LoadDataFromFileSync();
        }
        catch (Exception)
        {
            _cachedWordSets = new List<WordSet>();
        }
    }

    private void LoadDataFromFileSync()
    {
        try
        {
            // A missing file means there is no saved data. The list then gets only the demo set,
            // and _timestamp is left unchanged. Nothing is written to disk until the next
            // SaveAsync.
            if (!File.Exists(_filePath))
            {
                _cachedWordSets = new List<WordSet>();
                // 若本地端沒有 WordSets，則插入一個示範 Set
                InsertDemoSet();
                return;
            }

            var jsonContent = File.ReadAllText(_filePath, System.Text.Encoding.UTF8);
            if (string.IsNullOrWhiteSpace(jsonContent))
            {
                _cachedWordSets = new List<WordSet>();
                // 若本地端沒有 WordSets，則插入一個示範 Set
                InsertDemoSet();
            }
            else
            {
                // A file that holds the JSON literal null gives an empty list here, and no demo
                // set is added.
                _cachedWordSets = JsonSerializer.Deserialize<List<WordSet>>(jsonContent, _jsonOptions) ?? new List<WordSet>();
                // The timestamp comes from the stored setting, not from the file. A missing value
                // reads as 0.
                _timestamp = App.GetService<WordsetsTimestamp>().WordSetsTimeStamp.GetValueOrDefault();
            }
        }
        catch (Exception ex)
        {
            Logger.Error(ex, "讀取 WordSets 檔案失敗，原始檔案已另存為 .bak");
            // The unreadable file is copied to wordsets.json.bak, overwriting any older backup,
            // before the demo set replaces the list. The next save then overwrites wordsets.json
            // with the new list.
            try { if (File.Exists(_filePath)) File.Copy(_filePath, _filePath + ".bak", true); } catch (Exception) { }
            _cachedWordSets = new List<WordSet>();
            // 若本地端沒有 WordSets，則插入一個示範 Set
            InsertDemoSet();
        }
    }

    /// <summary>
    /// 插入一個示範 WordSet
    /// </summary>
    private void InsertDemoSet()
    {
        try
        {
            // Appends to _cachedWordSets, so every caller sets that field to a new list first.
            // Failures of any kind, including a missing resource, are swallowed and leave the list
            // without a demo.
            using (var stream = System.Reflection.Assembly.GetExecutingAssembly()
                .GetManifestResourceStream("Pelbenor.ai.Core.Features.WordSetModule.Datas.DemoWordSets.json"))
            {
                if (stream == null)
                {
                    throw new FileNotFoundException();
                }

                using (var reader = new StreamReader(stream, System.Text.Encoding.UTF8))
                {
                    var jsonContent = reader.ReadToEnd();
                    if (string.IsNullOrWhiteSpace(jsonContent))
                    {
                        return;
                    }
                    // The resource holds a single WordSet object, not a list.
                    var demoSet = JsonSerializer.Deserialize<WordSet>(jsonContent, _jsonOptions);
                    if (demoSet != null)
                    {
                        // A demo set without an Id gets an upper-case GUID, the same form that
                        // every new set gets in this class.
                        if (string.IsNullOrWhiteSpace(demoSet.Id))
                        {
                            demoSet.Id = Guid.NewGuid().ToString().ToUpper();
                        }
                        _cachedWordSets.Add(demoSet);
                    }
                }
            }
        }
        catch (Exception)
        {
        }
    }

    #endregion

    #region 屬性

    /// <summary>
    /// 快取中的WordSet數量
    /// </summary>
    public int CachedWordSetCount => _cachedWordSets?.Count ?? 0;

    /// <summary>
    /// 取快取中目前的時間戳記
    /// </summary>
    public int Timestamp => _timestamp;

    #endregion

    #region 快取優先的CRUD操作

    /// <summary>
    /// 獲取所有WordSet（從快取）
    /// </summary>
    public List<WordSet> GetAllWordSets()
    {
        try
        {
            // Returns a shallow copy of the list. Adding to or removing from the result does not
            // change the cache, but the WordSet objects inside are shared with it.
            return _cachedWordSets?.ToList() ?? new List<WordSet>();
        }
        catch (Exception)
        {
            return new List<WordSet>();
        }
    }

    /// <summary>
    /// 根據ID獲取WordSet（從快取）
    /// </summary>
    public WordSet GetWordSet(string id)
    {
        try
        {
            if (string.IsNullOrWhiteSpace(id))
                return null;

            // Ids match ignoring case, so "abc" finds "ABC". A cached set with a null Id makes the
            // comparison throw, which the catch below logs before returning null.
            var result = _cachedWordSets?.FirstOrDefault(ws => ws.Id.Equals(id, StringComparison.OrdinalIgnoreCase));
            return result;
        }
        catch (Exception e)
        {
            var debugString = $"WordSetService GetWordSet Exception: {e.Message}";
            Logger.Error(debugString);
            return null;
        }
    }

    /// <summary>
    /// 直接替換所有快取中的WordSet集合
    /// </summary>
    public async Task<bool> ReplaceAllWordSetsDirectAsync(List<WordSet> newWordSets)
    {
        try
        {
            // A null list returns false before the cache is touched.
            if (newWordSets == null)
            {
                return false;
            }

            // 備份原始資料以便回滾
            var originalWordSets = new List<WordSet>(_cachedWordSets);

            // 清除現有的WordSets
            _cachedWordSets.Clear();

            try
            {
                // 直接添加新的WordSets
                foreach (var ws in newWordSets)
                {
                    // Null entries are dropped. Ids are not checked here, so duplicates in the
                    // input are kept.
                    if (ws != null)
                    {
                        _cachedWordSets.Add(ws);
                    }
                }

                // 保存到檔案
                var saveResult = await SaveAsync(false);
                // The save above passes false, so it sets no new timestamp and uploads nothing.
                // DownloadFromCloudAsync sets the timestamp itself after this method succeeds.
                if (!saveResult)
                {
                    // 如果保存失敗，回滾到原始狀態
                    _cachedWordSets = originalWordSets;
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                // 發生異常時回滾到原始狀態
                _cachedWordSets = originalWordSets;
                // Rethrowing after the rollback sends the exception to the outer catch, which logs
                // it and returns false.
                throw;
            }
        }
        catch (Exception e)
        {
            var debugString = $"WordSetService ReplaceAllWordSetsDirectAsync Exception: {e.Message}";
            Logger.Error(debugString);
            return false;
        }
    }

    /// <summary>
    /// 添加單一WordSet
    /// </summary>
    public async Task<bool> AddWordSetAsync(WordSet wordSet)
    {
        try
        {
            if (wordSet == null)
                return false;

            // 檢查是否已存在相同ID的WordSet
            var existingWordSet = _cachedWordSets.FirstOrDefault(ws => ws.Id.Equals(wordSet.Id, StringComparison.OrdinalIgnoreCase));
            // An existing Id, compared ignoring case, rejects the set without saving, and the
            // caller's object is left unchanged.
            if (existingWordSet != null)
            {
                return false;
            }

            // 確保新WordSet有ID
            if (string.IsNullOrWhiteSpace(wordSet.Id))
            {
                wordSet.Id = Guid.NewGuid().ToString().ToUpper();
            }

            // 添加到快取中
            _cachedWordSets.Add(wordSet);

            // 異步保存到檔案和雲端
            var saveResult = await SaveAsync();
            // SaveAsync runs with its default, so a successful add also stamps a new timestamp and
            // uploads the whole list.
            if (!saveResult)
            {
                // 如果保存失敗，從快取中移除
                _cachedWordSets.Remove(wordSet);
                return false;
            }
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// 批量添加WordSet
    /// </summary>
    public async Task<int> AddWordSetsAsync(IEnumerable<WordSet> wordSets, bool syncWithCloud = true)
    {
        try
        {
            if (wordSets == null)
                return 0;

            int addedCount = 0;
            // Holds the upper-cased Ids of the cached sets, and each accepted set adds its own Id,
            // so duplicates within the batch are skipped as well. Example: the cache holds "abc"
            // and the batch is "ABC", "x1", "x1". Only the first "x1" is added, and the method
            // returns 1.
            var existingIds = _cachedWordSets.Select(ws => ws.Id.ToUpperInvariant()).ToHashSet();
            List<WordSet> addedItems = new List<WordSet>();

            // 批量添加到快取中
            foreach (var wordSet in wordSets)
            {
                try
                {
                    // A null item, or an exception while handling one item, skips only that item.
                    if (wordSet == null) { continue; }

                    // 確保新WordSet有ID
                    if (string.IsNullOrWhiteSpace(wordSet.Id))
                    {
                        wordSet.Id = Guid.NewGuid().ToString().ToUpper();
                    }

                    // 檢查重複ID
                    var upperId = wordSet.Id.ToUpperInvariant();
                    if (existingIds.Contains(upperId))
                    {
                        continue;
                    }

                    _cachedWordSets.Add(wordSet);
                    addedItems.Add(wordSet);
                    existingIds.Add(upperId);
                    addedCount++;
                }
                catch (Exception)
                {
                    // ignored
                }
            }

            // 一次性保存所有變更
            if (addedCount > 0)
            {
                // One save covers the whole batch. syncWithCloud is passed through, so callers can
                // add sets without an upload.
                var saveResult = await SaveAsync(syncWithCloud);
                if (!saveResult)
                {
                    // 如果保存失敗，回滾所有變更
                    foreach (var item in addedItems)
                    {
                        _cachedWordSets.Remove(item);
                    }
                    // On a failed save, the sets added in this call are removed and 0 is returned.
                    // Ids that were assigned to them stay changed on the caller's objects.
                    return 0;
                }
            }
            return addedCount;
        }
        catch (Exception)
        {
            return 0;
        }
    }
    /// <summary>
    /// 複製單一WordSet
    /// </summary>
    public async Task<WordSet> CopyWordSetAsync(WordSet sourceWordSet, string newTitle = null)
    {
        try
        {
            if (sourceWordSet == null)
                return null;

            // The clone gets a fresh Id and title before it is added, so it never matches the
            // source by Id.
            var copiedWordSet = sourceWordSet.DeepClone(null, true);
            copiedWordSet.Id = Guid.NewGuid().ToString().ToUpper();
            // Example: a source titled "Medical" with no newTitle becomes "Medical copy". An empty
            // string passed as newTitle is kept as the title.
            copiedWordSet.Title = newTitle ?? sourceWordSet.Title + " copy";

            _cachedWordSets.Add(copiedWordSet);

            var saveResult = await SaveAsync();
            if (!saveResult)
            {
                _cachedWordSets.Remove(copiedWordSet);
                return null;
            }

            return copiedWordSet;
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// 從本地檔案使用ID查詢和讀取資料
    /// </summary>
    public async Task<(bool success, string message)> RestoreWordSetAsync(string id)
    {
        // Reverts one set to the version last saved in wordsets.json. The Id must exist both in
        // the cache and in the file, and the set keeps its position in the list.
        if (string.IsNullOrWhiteSpace(id))
        {
            return (false, "ID 不可為空");
        }
        if (!File.Exists(_filePath))
        {
            return (false, "來源檔案不存在，無法還原");
        }
        try
        {
            // 檢查記憶體中是否有此 WordSet
            var existingIndex = _cachedWordSets.FindIndex(ws => ws.Id.Equals(id, StringComparison.OrdinalIgnoreCase));
            if (existingIndex == -1)
            {
                return (false, "記憶體中找不到指定的 WordSet");
            }
            var originalWordSet = _cachedWordSets[existingIndex];

            // 讀取本地檔案
            var jsonString = await File.ReadAllTextAsync(_filePath, System.Text.Encoding.UTF8);
            if (string.IsNullOrWhiteSpace(jsonString))
            {
                return (false, "檔案內容為空，無法還原");
            }

            // The whole file is parsed to find one set. A parse error reaches the JsonException
            // catch, which returns the same message as an empty list.
            var wordSetList = JsonSerializer.Deserialize<List<WordSet>>(jsonString, _jsonOptions);
            if (wordSetList == null || wordSetList.Count == 0)
            {
                return (false, "檔案格式錯誤，無法解析");
            }

            // 使用LINQ查找
            var restoredWordSet = wordSetList.FirstOrDefault(ws =>
                ws.Id.Equals(id, StringComparison.OrdinalIgnoreCase));

            if (restoredWordSet == null)
            {
                return (false, "檔案中找不到指定的 WordSet");
            }
            // 取代記憶體中對應的 WordSet
            _cachedWordSets[existingIndex] = restoredWordSet;
            // No save follows: the file already holds this version, and the timestamp stays as it
            // was.
            return (true, "成功還原 WordSet: " + restoredWordSet.Title);
        }
        catch (JsonException jsonEx)
        {
            var debugString = $"RestoreWordSetAsync JSON解析錯誤: {jsonEx.Message}";
            Logger.Error(debugString);
            return (false, "檔案格式錯誤，無法解析");
        }
        catch (Exception ex)
        {
            var debugString = $"RestoreWordSetAsync Exception: {ex.Message}";
            Logger.Error(debugString);
            return (false, "還原失敗: " + ex.Message);
        }
    }

    /// <summary>
    /// 更新單一WordSet
    /// </summary>
    public async Task<bool> UpdateWordSetAsync(WordSet wordSet)
    {
        try
        {
            if (wordSet == null || string.IsNullOrWhiteSpace(wordSet.Id))
                return false;

            // The set is matched by Id ignoring case, and the new object takes the old one's
            // position in the list.
            var existingIndex = _cachedWordSets.FindIndex(ws => ws.Id.Equals(wordSet.Id, StringComparison.OrdinalIgnoreCase));
            if (existingIndex == -1)
                return false;

            // 保存原始資料以便失敗時回滾
            var originalWordSet = _cachedWordSets[existingIndex];

            _cachedWordSets[existingIndex] = wordSet;
            var saveResult = await SaveAsync();
            if (!saveResult)
            {
                // Rollback puts the original object back at the same index.
                _cachedWordSets[existingIndex] = originalWordSet;
                return false;
            }

            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// 刪除單一WordSet
    /// </summary>
    public async Task<bool> RemoveWordSetAsync(string id, bool syncWithCloud = true)
    {
        try
        {
            if (string.IsNullOrWhiteSpace(id))
                return false;

            var wordSetToRemove = _cachedWordSets.FirstOrDefault(ws => ws.Id.Equals(id, StringComparison.OrdinalIgnoreCase));
            if (wordSetToRemove == null)
                return false;
            // Remove returns false if the object is no longer in the list, and in that case no
            // save is attempted.
            if (!_cachedWordSets.Remove(wordSetToRemove))
                return false;

            var saveResult = await SaveAsync(syncWithCloud);
            if (!saveResult)
            {
                // A failed save adds the set back at the end of the list, so its position changes.
                _cachedWordSets.Add(wordSetToRemove);
                return false;
            }

            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    #endregion

    #region 雲端同步

    /// <summary>
    /// Chooses the direction by timestamp. Equal values mean there is nothing to do, a larger local
    /// value uploads, and a larger cloud value downloads. Example: local 500 and cloud 400 give an
    /// upload tagged 500.
    /// </summary>
    public async Task SyncWordSets(int cloudTimestamp)
    {
        var localTimestamp = _timestamp;
        if (cloudTimestamp == localTimestamp)
        {
            return;
        }

        // 加鎖
        await _syncLock.WaitAsync();
        try
        {
            if (cloudTimestamp < localTimestamp)
            {
                // The upload is tagged with the existing local timestamp; no new timestamp is made
                // here.
                var result = await UploadToCloudAsync(localTimestamp);
                if (result == false)
                    return;
            }
            else if (cloudTimestamp > localTimestamp)
            {
                // The download's result is not checked. On failure _timestamp stays lower, so a
                // later call with the same cloud value tries the download again.
                await DownloadFromCloudAsync(cloudTimestamp);
            }
        }
        finally
        {
            _syncLock.Release(); // 無論成功失敗都要解鎖
        }
    }

    /// <summary>
    /// 將本地 WordSets 轉為 zip 並回傳為 byte 陣列
    /// </summary>
    public async Task<byte[]> CompressWordSetsToBytesAsync(List<WordSet> wordSets)
    {
        // The archive is built with the shared password and the name wordsets.json, which is the
        // same name UnzipWordSetFromBase64 passes. A null list or any exception gives an empty
        // array, never null.
        try
        {
            if (wordSets == null)
                return Array.Empty<byte>();

            return await WordSetHelper.CompressWordSetsToBytesAsync(wordSets, GetCompressPwd(), "wordsets.json");
        }
        catch (Exception e)
        {
            var debugString = $"WordSetService ExportToVwssFileAsync Exception: {e.Message}";
            Logger.Error(debugString);
            return Array.Empty<byte>();
        }
    }

    /// <summary>
    /// 將 base64 zip後的資料解回WordSets
    /// </summary>
    public async Task<List<WordSet>> UnzipWordSetFromBase64(string base64ZipData)
    {
        // Decodes the base64 text and extracts it with the shared password and the same
        // wordsets.json name that CompressWordSetsToBytesAsync uses.
        var result = await WordSetHelper.ExtractWordSetFromBase64(base64ZipData, GetCompressPwd(), "wordsets.json");
        // A null from extraction is returned as null. ReplaceAllWordSetsDirectAsync then refuses
        // it and the local sets are kept.
        return result;
    }

    #endregion

    #region 檔案操作（簡化版）

    /// <summary>
    /// 同步 (To file and cloud saving)
    /// </summary>
    /// <param name="syncWithCloud">是否同步雲端</param>
    public async Task<bool> SaveAsync(bool syncWithCloud = true)
    {
        // Writes the entire list each time, replacing the file. The return value reflects the file
        // write only: UploadToCloudAsync logs its own failures, and its result does not change
        // what this method returns.
        try
        {
            EnsureDirectoryExists();

            // 將快取資料寫入檔案
            var jsonContent = JsonSerializer.Serialize(_cachedWordSets, _jsonOptions);
            await File.WriteAllTextAsync(_filePath, jsonContent, System.Text.Encoding.UTF8);

            // 同時上傳到雲端
            if (syncWithCloud)
            {
                // The current time in Unix seconds, cast to int. The stored setting, the field and
                // the upload all receive this same value, and the setting is saved before the
                // upload starts.
                var newTimestamp = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                UpdateLocalTimestamp(newTimestamp);
                _timestamp = newTimestamp;
                await UploadToCloudAsync(newTimestamp);
            }

            return true;
        }
        catch (Exception e)
        {
            var debugString = $"WordSetService SaveAsync Exception: {e.Message}";
            Logger.Error(debugString);
            return false;
        }
    }

    /// <summary>
    /// 更新本地暫存的時間戳
    /// </summary>
    private void UpdateLocalTimestamp(int timestamp)
    {
        // Persists the timestamp in the settings object so that LoadDataFromFileSync can read it
        // back after a restart. An unchanged value skips the save.
        try
        {
            // 寫入本地檔案供 SyncWordSets 使用
            var wordsetsUserIdea = App.GetService<WordsetsTimestamp>();
            if (wordsetsUserIdea == null)
            {
                Logger.Warn("WordsetsTimestamp 未設定,無法更新時間戳");
                return;
            }
            if(wordsetsUserIdea.WordSetsTimeStamp.GetValueOrDefault() == timestamp)
            {
                return;
            }
            
            wordsetsUserIdea.WordSetsTimeStamp = timestamp;
            wordsetsUserIdea.Save();

        }
        catch (Exception ex)
        {
            Logger.Error(ex, "更新本地時間戳時發生錯誤");
        }
    }

    /// <summary>
    /// Uploads a compressed snapshot of the whole cache, tagged with the given timestamp as a
    /// decimal string. It returns false when the service is missing, the response reports an error,
    /// or anything throws.
    /// </summary>
    private async Task<bool> UploadToCloudAsync(int localTimestamp)
    {
        try
        {
            var _licenseManager = App.GetService<com.dormetro.windows.license.utils.LicenseManager>();
            if (_licenseManager == null)
            {
                Logger.Error("無法取得 LicenseManager 服務");
                return false;
            }
            // A failed compression gives an empty array, which is not uploaded.
            var data = await CompressWordSetsToBytesAsync(GetAllWordSets());
            if (data == null || data.Length == 0)
            {
                Logger.Error("上傳失敗。壓縮結果為空");
                return false;
            }
            // The file name and locale sent with the upload are fixed values.
            var response = await _licenseManager.UploadWordSetsVwssDataAsync(localTimestamp.ToString(), data, "wordsets.vwss", "en-US");

            // An error flag in the response is logged with its errno and message and turned into
            // false.
            if (response.err)
            {
                Logger.Error("上傳失敗。" + $"errno: {response.errno}, msg: {response.msg}");
                return false;
            }

            return true;
        }
        catch (Exception e)
        {
            Logger.Error(e, $"上傳異常 (時間戳: {localTimestamp})");
            return false;
        }
    }

    /// <summary>
    /// Fetches the archive as base64, replaces the entire cache with it, and only then adopts the
    /// cloud timestamp. Any earlier failure returns false and leaves the local timestamp unchanged.
    /// </summary>
    private async Task<bool> DownloadFromCloudAsync(int cloudTimestamp)
    {
        try
        {
            var _licenseManager = App.GetService<com.dormetro.windows.license.utils.LicenseManager>();
            if (_licenseManager == null)
            {
                Logger.Error("Wordsets下載失敗: 無法取得 LicenseManager 服務");
                return false;
            }
            var response = await _licenseManager.GetWordSetsVwssDataAsync( "en-US");
            if (response.err)
            {
                Logger.Error($"從雲端取得 VWSS 資料失敗。" + $"message: {response.msg}，" + $"errno: {response.errno}");
                return false;
            }
            var newWordsets = await UnzipWordSetFromBase64(response.data);
            // The replacement saves to file without uploading, so the downloaded sets are not sent
            // straight back to the cloud.
            var replaceSuccess = await ReplaceAllWordSetsDirectAsync(newWordsets);
            if (!replaceSuccess)
            {
                var debugString = "DownloadFromCloudAsync: 取代本地資料失敗。";
                Logger.Error(debugString);
                return false;
            }

            // 同步更新本地時間戳記
            UpdateLocalTimestamp(cloudTimestamp);
            // The field is set after the stored setting, so both hold the cloud value. A later
            // SyncWordSets with that same value then returns early.
            _timestamp = cloudTimestamp;

            return true;
        }
        catch (Exception e)
        {
            Logger.Error(e, $"Wordsets下載失敗 (時間戳: {cloudTimestamp})");
            return false;
        }
    }

    /// <summary>
    /// 快速匯出所有WordSets到 .vwss 檔案
    /// </summary>
    /// <param name="exportPath">匯出檔案路徑</param>
    /// <returns>成功與否和訊息</returns>
    public async Task<(bool success, string message)> ExportAllWordSetsAsync(string exportPath)
    {
        try
        {
            if (string.IsNullOrWhiteSpace(exportPath))
            {
                return (false, "匯出路徑為空");
            }
            // Exports a snapshot of the cache. Exceptions become (false, message), where the
            // message carries the exception text.
            var allWordSets = GetAllWordSets();
            // 使用 WordSetHelper 來打包並壓縮
            await WordSetHelper.CompressWordSetsToFileAsync(allWordSets, GetCompressPwd(), exportPath);

            return (true, "Export successed");
        }
        catch (Exception ex)
        {
            var debugString = $"WordSetService ExportAllWordSetsAsync Exception: {ex.Message}";
            Logger.Error(debugString);
            return (false, debugString);
        }
    }

    public async Task<(bool success, string message)> ExportWordSetAsync(string id, string exportPath)
    {
        // Looks the set up by Id, ignoring case, and passes it to the WordSet overload.
        var ws = GetWordSet(id);
        if (ws == null)
        {
            return (true, "Export successed");
        }
        return await ExportWordSetAsync(ws, exportPath);
    }

    /// <summary>
    /// 快速匯出單一WordSet到 .vwss 檔案
    /// </summary>
    /// <param name="wordSet">要匯出的 WordSet 物件</param>
    /// <param name="exportPath">匯出檔案路徑</param>
    /// <returns>成功與否和訊息</returns>
    public async Task<(bool success, string message)> ExportWordSetAsync(WordSet wordSet, string exportPath)
    {
        try
        {
            if (wordSet == null)
            {
                return (false, "WordSet資料為空");
            }
            if (string.IsNullOrWhiteSpace(exportPath))
            {
                return (false, "匯出路徑為空");
            }
            // Writes the single set to exportPath with the shared password.
            await WordSetHelper.CompressWordSetToFileAsync(wordSet, GetCompressPwd(), exportPath);
            return (true, "Export successed");
        }
        catch (Exception ex)
        {
            var debugString = $"WordSetService ExportWordSetAsync Exception: {ex.Message}";
            Logger.Error(debugString);
            return (false, debugString);
        }
    }

    /// <summary>
    /// 驗證匯入檔案路徑的私有方法
    /// </summary>
    private ValidationResult ValidateImportFilePath(string filePath)
    {
        // Checks only that the path is not blank and that the file exists; the file's content is
        // checked later by extraction.
        if (string.IsNullOrWhiteSpace(filePath))
        {
            return new ValidationResult
            {
                IsValid = false,
                ErrorMessage = "匯入路徑不能為空"
            };
        }

        if (!File.Exists(filePath))
        {
            return new ValidationResult
            {
                IsValid = false,
                ErrorMessage = "指定的檔案不存在"
            };
        }

        return new ValidationResult { IsValid = true };
    }

    /// <summary>
    /// Result of ValidateImportFilePath. ErrorMessage stays empty when IsValid is true.
    /// </summary>
    private class ValidationResult
    {
        public bool IsValid { get; set; }
        public string ErrorMessage { get; set; } = string.Empty;
    }

    /// <summary>
    /// 快速從 .vwss 檔案匯入多個 WordSets
    /// </summary>
    /// <param name="filePath">匯入檔案路徑</param>
    /// <returns>成功與否、訊息和匯入的數量</returns>
    public async Task<(bool success, string message, int importedCount)> ImportWordSetsFromVwssFileAsync(string filePath)
    {
        var validation = ValidateImportFilePath(filePath);
        if (!validation.IsValid)
        {
            return (false, validation.ErrorMessage, 0);
        }
        int importedCount = 0;
        try
        {
            // 提取檔案內容
            var importWordSets = await WordSetHelper.ExtractVwssToWordSets(filePath, GetCompressPwd());
            // A null or empty result becomes an InvalidDataException, so the catch returns false
            // with that message and a count of 0.
            if (importWordSets == null)
            {
                throw new InvalidDataException("解壓縮結果為null，檔案可能已損壞");
            }

            if (!importWordSets.Any())
            {
                throw new InvalidDataException("檔案中沒有找到有效的 WordSet 資料");
            }

            // 逐一匯入 WordSets
            foreach (var wordSet in importWordSets)
            {
                if (wordSet != null)
                {
                    try
                    {
                        // 驗證 WordSet 的必要屬性
                        var id = wordSet.Id;
                        var title = wordSet.Title;

                        // 生成新的ID以避免衝突
                        wordSet.Id = Guid.NewGuid().ToString().ToUpper();
                        // Each imported set gets a new Id before it is added, so importing the
                        // same file twice gives two copies of every set. No duplicate check is
                        // made.
                        _cachedWordSets.Add(wordSet);
                        importedCount++;
                    }
                    catch (Exception ex)
                    {
                        var debugStr = $"ImportWordSetsFromVwssFileAsync 處理單個WordSet時發生錯誤: {ex.Message}";
                        Logger.Error(debugStr);
                    }
                }
            }

            if (importedCount > 0)
            {
                await SaveAsync();
            }

            // The count excludes null entries and any set whose handling threw.
            return (true, "匯入成功", importedCount);
        }
        catch (Exception ex)
        {
            var debugStr = $"WordSets匯入過程中發生錯誤: {ex.Message}";
            Logger.Error(debugStr);
            return (false, ex.Message, 0);
        }
    }

    /// <summary>
    /// 快速從 .vws 檔案匯入單一 WordSet
    /// </summary>
    /// <param name="filePath">匯入檔案路徑</param>
    /// <returns>成功與否、訊息和匯入的 WordSet 物件</returns>
    public async Task<(bool success, string message, WordSet wordSet)> ImportWordSetFromVwsFileAsync(string filePath)
    {
        var validation = ValidateImportFilePath(filePath);
        if (!validation.IsValid)
        {
            return (false, validation.ErrorMessage, null);
        }

        try
        {
            // 提取檔案內容
            var importWordSet = await WordSetHelper.ExtractVwsToWordSet(filePath, GetCompressPwd());
            if (importWordSet == null)
            {
                return (false, "無法解析WordSet", null);
            }

            // 重新生成ID以避免衝突
            importWordSet.Id = Guid.NewGuid().ToString().ToUpper();
            // The set is added with a fresh Id. Unlike AddWordSetAsync, this path makes no
            // duplicate check and no rollback.
            _cachedWordSets.Add(importWordSet);

            // 保存到檔案和雲端
            await SaveAsync();
            return (true, "匯入成功", importWordSet);
        }
        catch (Exception ex)
        {
            var debugStr = $"ImportWordSetFromVwsFileAsync Exception: {ex.Message}";
            Logger.Error(debugStr);
            return (false, ex.Message, null);
        }
    }

    /// <summary>
    /// 取得 Excel 檔案中的工作表名稱（支援取消）
    /// </summary>
    public async Task<List<string>> GetExcelSheetNamesAsync(string filePath, CancellationToken cancellationToken = default)
    {
        // Reads the workbook on a thread-pool thread. A missing file or any read error gives an
        // empty list; only cancellation is passed on as an exception.
        return await Task.Run(() =>
        {
            try
            {
                if (!File.Exists(filePath))
                {
                    return new List<string>();
                }

                var sheetNames = new List<string>();

                using (var fs = File.OpenRead(filePath))
                using (var ssDocument = DocumentFormat.OpenXml.Packaging.SpreadsheetDocument.Open(fs, false))
                {
                    var wbPart = ssDocument?.WorkbookPart;
                    if (wbPart == null) { return sheetNames; }

                    var sheets = wbPart.Workbook?.Descendants<DocumentFormat.OpenXml.Spreadsheet.Sheet>().ToList() ?? new List<DocumentFormat.OpenXml.Spreadsheet.Sheet>();
                    foreach (var sheet in sheets)
                    {
                        // Cancellation is checked once per sheet, after the sheet list has been
                        // read.
                        cancellationToken.ThrowIfCancellationRequested();

                        // A sheet without a name appears as an empty string, so the list keeps one
                        // item per sheet in workbook order.
                        var name = sheet.Name?.Value ?? "";

                        sheetNames.Add(name);
                    }
                }

                return sheetNames;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception)
            {
                return new List<string>();
            }
        }, cancellationToken);
    }

    /// <summary>
    /// 匯入 Excel 資料（支援自動偵測多語言）
    /// </summary>
    public async Task<(bool success, string message, WordSet wordSet)> ImportWordSetFromExcelAsync(string filePath)
    {
        // Builds one set from up to three sheets whose names match the terminology, fuzzy-word and
        // translation names in Global; other sheets are ignored. The set takes the file name
        // without its extension as its title.
        try
        {
            using (var fs = File.OpenRead(filePath))
            using (var ssDocument = DocumentFormat.OpenXml.Packaging.SpreadsheetDocument.Open(fs, false))
            {
                var wbPart = ssDocument?.WorkbookPart;
                if (wbPart == null) {
                    var debugString = $"檔案不存在 - {filePath}";
                    return (false, debugString, null); 
                }
                var FileName = Path.GetFileNameWithoutExtension(filePath);
                var wordSet = new WordSet(FileName, "");

                // 處理所有工作表
                var sheets = wbPart.Workbook?.Descendants<DocumentFormat.OpenXml.Spreadsheet.Sheet>().ToList() ?? new List<DocumentFormat.OpenXml.Spreadsheet.Sheet>();
                foreach (var sheet in sheets)
                {
                    var name = sheet.Name?.Value ?? "";
                    var sheetId = sheet.Id?.Value ?? "";

                    // 處理特定工作表（對應Excel中的特定工作表）
                    if (name.Equals(Global.SpecialExcelSheetName_Terminology))
                    {
                        // The sheet's relationship id locates its worksheet part.
                        var worksheetPart = (DocumentFormat.OpenXml.Packaging.WorksheetPart)wbPart.GetPartById(sheetId);
                        // A cell of shared-string type stores an index into this table, and
                        // GetExcelCellValue resolves that index.
                        var sharedStringTable = wbPart.SharedStringTablePart?.SharedStringTable;

                        var rows = worksheetPart.Worksheet?.Descendants<DocumentFormat.OpenXml.Spreadsheet.Row>().ToList() ?? new List<DocumentFormat.OpenXml.Spreadsheet.Row>();
                        // A sheet needs a header row and at least one data row. With fewer rows,
                        // its section is left out of the set.
                        if (rows.Count > 1)
                        {
                            var phraseListData = new Dictionary<string, PhraseList>(); // Key: 列名, Value: 短語清單
                                                                                       // 第一列為標題列，解析語言
                            var headerCells = rows.ElementAt(0).Elements<DocumentFormat.OpenXml.Spreadsheet.Cell>();
                            foreach (var cell in headerCells)
                            {
                                var cellReference = cell.CellReference?.Value;
                                if (cellReference != null)
                                {
                                    // The column key is the letter prefix of the cell reference,
                                    // for example "AB" from "AB12". Cells are therefore matched by
                                    // column even when a row skips empty cells.
                                    var columnKey = new String(cellReference.TakeWhile(c => !char.IsDigit(c)).ToArray());
                                    var columnData = GetExcelCellValue(cell, sharedStringTable);
                                    // Each header cell starts one PhraseList built from that
                                    // header's text. A repeated column key replaces the earlier
                                    // list.
                                    phraseListData[columnKey] = new PhraseList(columnData);
                                }
                            }
                            // 逐行解析數據行
                            for (int i = 1; i < rows.Count(); i++)
                            {
                                var cells = rows.ElementAt(i).Elements<DocumentFormat.OpenXml.Spreadsheet.Cell>().ToList();
                                for (int j = 0; j < cells.Count(); j++)
                                {
                                    var cellReference = cells[j].CellReference?.Value;
                                    if (cellReference != null)
                                    {
                                        var columnKey = new String(cellReference.TakeWhile(c => !char.IsDigit(c)).ToArray());
                                        if (phraseListData.TryGetValue(columnKey, out var phraseList))
                                        {
                                            var value = GetExcelCellValue(cells[j], sharedStringTable)?.Trim() ?? "";
                                            // Blank cells are added as empty strings, and cells in
                                            // columns without a header are ignored.
                                            phraseList.AddPhrase(value);
                                        }
                                    }
                                }
                            }
                            wordSet.PhraseLists = phraseListData.Values.ToList();
                        }
                    }
                    else if (name.Equals(Global.SpecialExcelSheetName_Fuzzyword))
                    {
                        var worksheetPart = (DocumentFormat.OpenXml.Packaging.WorksheetPart)wbPart.GetPartById(sheetId);
                        var sharedStringTable = wbPart.SharedStringTablePart?.SharedStringTable;

                        var rows = worksheetPart.Worksheet?.Descendants<DocumentFormat.OpenXml.Spreadsheet.Row>().ToList() ?? new List<DocumentFormat.OpenXml.Spreadsheet.Row>();
                        if (rows.Count > 1)
                        {
                            var fuzzyWordListData = new Dictionary<string, FuzzyWordList>(); // Key: 語言, Value: 模糊詞清單

                            // 第一列為標題列，解析語言
                            var headerCells = rows.ElementAt(0).Elements<DocumentFormat.OpenXml.Spreadsheet.Cell>().ToList();
                            // Slots 0 to 3 hold the column letters for Locale, Wrong Word, Correct
                            // Word and Case Sensitive, with header text compared exactly. A
                            // missing header leaves its slot empty, so no cell matches it.
                            var orderOfColumn = new List<string>() { "", "", "", "" };
                            foreach (var cell in headerCells)
                            {
                                var cellReference = cell.CellReference?.Value;
                                if (cellReference != null)
                                {
                                    var columnKey = new String(cellReference.TakeWhile(c => !char.IsDigit(c)).ToArray());
                                    var columnData = GetExcelCellValue(cell, sharedStringTable)?.Trim() ?? "";

                                    if (columnData.Equals("Locale"))
                                    {
                                        orderOfColumn[0] = columnKey;
                                    }
                                    else if (columnData.Equals("Wrong Word"))
                                    {
                                        orderOfColumn[1] = columnKey;
                                    }
                                    else if (columnData.Equals("Correct Word"))
                                    {
                                        orderOfColumn[2] = columnKey;
                                    }
                                    else if (columnData.Equals("Case Sensitive"))
                                    {
                                        orderOfColumn[3] = columnKey;
                                    }
                                }
                            }
                            // 逐行解析數據行
                            for (int i = 1; i < rows.Count(); i++)
                            {
                                var cells = rows.ElementAt(i).Elements<DocumentFormat.OpenXml.Spreadsheet.Cell>().ToList();
                                var rowData = new string[4] { "", "", "", "" };
                                for (int j = 0; j < cells.Count(); j++)
                                {
                                    var cellReference = cells[j].CellReference?.Value;
                                    if (cellReference != null)
                                    {
                                        var columnKey = new String(cellReference.TakeWhile(c => !char.IsDigit(c)).ToArray());
                                        var value = GetExcelCellValue(cells[j], sharedStringTable)?.Trim() ?? "";
                                        if (columnKey.Equals(orderOfColumn[0]))
                                        {
                                            rowData[0] = value;
                                        }
                                        else if (columnKey.Equals(orderOfColumn[1]))
                                        {
                                            rowData[1] = value;
                                        }
                                        else if (columnKey.Equals(orderOfColumn[2]))
                                        {
                                            rowData[2] = value;
                                        }
                                        else if (columnKey.Equals(orderOfColumn[3]))
                                        {
                                            rowData[3] = value;
                                        }
                                    }
                                }
                                // A row needs a locale, a wrong word and a correct word; the pair
                                // is case sensitive only when the last cell is v or V. Rows with
                                // the same locale share one FuzzyWordList. Example: rows (en-US,
                                // teh, the, v) and (en-US, adn, and, blank) give one en-US list of
                                // two words, where only the first is case sensitive.
                                if (!string.IsNullOrWhiteSpace(rowData[0]) && !string.IsNullOrWhiteSpace(rowData[1]) && !string.IsNullOrWhiteSpace(rowData[2]))
                                {
                                    if (!fuzzyWordListData.TryGetValue(rowData[0], out var fuzzyWordList))
                                    {
                                        fuzzyWordList = new FuzzyWordList(rowData[0]);
                                        fuzzyWordListData[rowData[0]] = fuzzyWordList;
                                    }
                                    fuzzyWordList.AddFuzzyWord(new FuzzyWord(rowData[1], rowData[2], rowData[3].Equals("v", StringComparison.OrdinalIgnoreCase)));
                                }
                            }
                            wordSet.FuzzyWordLists = fuzzyWordListData.Values.ToList();
                        }
                    }
                    else if (name.Equals(Global.SpecialExcelSheetName_Translation))
                    {
                        var worksheetPart = (DocumentFormat.OpenXml.Packaging.WorksheetPart)wbPart.GetPartById(sheetId);
                        var sharedStringTable = wbPart.SharedStringTablePart?.SharedStringTable;

                        var rows = worksheetPart.Worksheet?.Descendants<DocumentFormat.OpenXml.Spreadsheet.Row>().ToList() ?? new List<DocumentFormat.OpenXml.Spreadsheet.Row>();
                        if (rows.Count > 1)
                        {
                            var wordDictionary = new WordDictionary();

                            // 第一列為標題列，解析語言
                            var headerCells = rows.ElementAt(0).Elements<DocumentFormat.OpenXml.Spreadsheet.Cell>().ToList();
                            // Maps column letters to header text, and that text names the locale
                            // of the column. The Case Sensitive column gets the #Aa# key instead.
                            var orderOfColumn = new Dictionary<string, string>();
                            foreach (var cell in headerCells)
                            {
                                var cellReference = cell.CellReference?.Value;
                                if (cellReference != null)
                                {
                                    var columnKey = new String(cellReference.TakeWhile(c => !char.IsDigit(c)).ToArray());
                                    var columnData = GetExcelCellValue(cell, sharedStringTable)?.Trim() ?? "";
                                    if (columnData.Equals("Case Sensitive"))
                                    {
                                        orderOfColumn[columnKey] = "#Aa#"; // 特殊標記，表示這個欄位是「大小寫敏感」欄位
                                    }
                                    else
                                    {
                                        orderOfColumn[columnKey] = columnData;
                                    }                     
                                }
                            }
                            
                            // 逐行解析數據行
                            for (int i = 1; i < rows.Count(); i++)
                            {
                                var cells = rows.ElementAt(i).Elements<DocumentFormat.OpenXml.Spreadsheet.Cell>().ToList();
                                var rowData = new Dictionary<string, string>();
                                for (int j = 0; j < cells.Count(); j++)
                                {
                                    var cellReference = cells[j].CellReference?.Value;
                                    if (cellReference != null)
                                    {
                                        var columnKey = new String(cellReference.TakeWhile(c => !char.IsDigit(c)).ToArray());
                                        var value = GetExcelCellValue(cells[j], sharedStringTable)?.Trim() ?? "";
                                        if(orderOfColumn.TryGetValue(columnKey, out string language))
                                        {
                                            if(language == "#Aa#")
                                            {
                                                // The case-sensitive cell is stored as "1" for v or
                                                // V and as "0" otherwise. Example: headers A=en-US,
                                                // B=de-DE, C=Case Sensitive and the row (Hello,
                                                // Hallo, v) give { en-US: Hello, de-DE: Hallo, #Aa#:
                                                // 1 }.
                                                rowData[language] = value.Equals("v", StringComparison.OrdinalIgnoreCase) ? "1" : "0";
                                            }
                                            else
                                            {
                                                rowData[language] = value;

                                            }

                                        }
                                    }
                                }
                                // Every data row is passed on, including a row with no recognized
                                // cells.
                                wordDictionary.AddEntry(rowData);
                            }

                            wordSet.Dictionary = wordDictionary;
                        }
                    }
                }

                // A set with no phrase lists, no fuzzy-word lists and no dictionary entries is
                // rejected without being added.
                if (wordSet.PhraseLists.Count == 0 && wordSet.FuzzyWordLists.Count == 0 && wordSet.Dictionary.Count == 0)
                {
                    return (false, "匯入失敗", null);
                }
                // 將 WordSet 添加到快取中
                if (!await this.AddWordSetAsync(wordSet))
                {
                    // AddWordSetAsync has already saved and uploaded when it succeeds. A false
                    // result here means the Id already existed or the save failed.
                    string debugStr = "儲存 WordSet 失敗";
                    return (false, debugStr, null);
                }

                return (true, "匯入成功", wordSet);
            }
        }
        catch (Exception ex)
        {
            var debugStr = $"ImportWordSetFromExcelAsync Exception: {ex.Message}";
            // Errors here go through Global.LogError, wrapped in WordsetsFetchingErrorException,
            // rather than through this class's Logger.
            Global.LogError(new WordsetsFetchingErrorException(debugStr), $"WordSetService ImportWordSetFromExcelAsync Exception: {debugStr}");
            return (false, ex.Message, null);
        }
    }

    /// <summary>
    /// 匯入 Excel 單個 sheet 資料轉換為 WordSet
    /// </summary>
    /// <param name="filePath">Excel 檔案路徑</param>
    /// <param name="sheetName">工作表名稱</param>
    /// <param name="translationOriginalLocale">原始翻譯語言代碼（如 zh-TW）</param>
    /// <param name="translationLocale">翻譯目標語言代碼（如 ja-JP）</param>
    /// <param name="fuzzyWordLocale">模糊詞彙語言代碼（如 en-US）</param>
    /// <param name="phraseListLocale">短語清單語言代碼（如 en-US）</param>
    public async Task<(bool success, string message, WordSet wordSet)> ImportWordSetFromExcelSheetAsync(
        string filePath, string sheetName, string translationOriginalLocale, string translationLocale, string fuzzyWordLocale, string phraseListLocale)
    {
        // The options are built before the try block, so the catch blocks can report progress
        // through them.
        var options = new ExcelImportOptions(translationOriginalLocale, translationLocale, fuzzyWordLocale, phraseListLocale);
        try
        {
            if (!File.Exists(filePath))
            {
                var debugString = $"檔案不存在 - {filePath}";
                return (false, debugString, null);
            }

            if (string.IsNullOrWhiteSpace(sheetName))
            {
                var debugString = "工作表名稱不可為空";
                return (false, debugString, null);
            }

            // 驗證選項
            var validationErrors = options.Validate();
            // Any validation error stops the import before the file is opened, and the errors are
            // joined into one message.
            if (validationErrors.Count > 0)
            {
                var debugString = $"選項驗證失敗 - {string.Join(", ", validationErrors)}";
                return (false, debugString, null);
            }

            // 初始進度：開始
            if (options.ReportProgress)
            {
                // Progress is reported as a value out of 100: 0 on opening, 10 and 20 while
                // reading, 20 to 90 across the data rows, then 90, 95 before saving, and 100 at
                // the end.
                options.OnProgress?.Invoke(0, 100, "正在開啟 Excel 檔案...");
            }

            // 決定 WordSet 標題
            string wordSetTitle = options.Title ?? sheetName;
            // The title falls back to the sheet name when options.Title is null.
            var wordSet = new WordSet(wordSetTitle, options.Info);

            // 讀取並轉換資料
            await ProcessExcelAsync(filePath, sheetName, wordSet, options);

            // 檢查是否生成了有效的 WordSet
            if (wordSet.IsEmpty())
            {
                var debugString = "工作表中沒有有效資料";
                if (options.ReportProgress)
                {
                    options.OnProgress?.Invoke(100, 100, debugString);
                }
                return (false, debugString, null);
            }

            // 將 WordSet 添加到快取中導致保存
            if (options.ReportProgress)
            {
                options.OnProgress?.Invoke(95, 100, "正在儲存 WordSet...");
            }

            if (!await AddWordSetAsync(wordSet))
            {
                string debugStr = "儲存 WordSet 失敗";
                return (false, debugStr, null);
            }

            // 最終進度：完成
            if (options.ReportProgress)
            {
                options.OnProgress?.Invoke(100, 100, "匯入完成！");
            }
            return (true, "匯入成功", wordSet);
        }
        catch (OperationCanceledException)
        {
            var debugString = "操作已被使用者取消";
            // Cancellation sets the reported progress back to 0 with a cancel message.
            if (options?.ReportProgress == true)
            {
                options?.OnProgress?.Invoke(0, 100, "已取消");
            }
            return (false, debugString, null);
        }
        catch (Exception ex)
        {
            var debugStr = $"匯入過程中發生錯誤: {ex.Message}";
            Logger.Error(debugStr);

            if (options?.ReportProgress == true)
            {
                options?.OnProgress?.Invoke(0, 100, "錯誤：" + ex.Message);
            }

            return (false, debugStr, null);
        }
    }

    /// <summary>
    /// 內部處理 Excel 資料的異步方法
    /// </summary>
    private async Task ProcessExcelAsync(string filePath, string sheetName, WordSet wordSet, ExcelImportOptions options)
    {
        // Runs on the thread pool with the options' token. Cancellation before the work starts
        // skips it, and cancellation between rows throws OperationCanceledException to the caller.
        await Task.Run(() =>
        {
            try
            {
                // 報告進度：正在讀取 Excel
                if (options.ReportProgress)
                {
                    options.OnProgress?.Invoke(10, 100, "正在讀取 Excel 資料...");
                }

                using (var fs = File.OpenRead(filePath))
                using (var ssDocument = DocumentFormat.OpenXml.Packaging.SpreadsheetDocument.Open(fs, false))
                {
                    var wbPart = ssDocument?.WorkbookPart;
                    // A workbook without a workbook part, an unknown sheet name or an empty sheet
                    // returns quietly. The set stays empty, and the caller reports that there is
                    // no valid data.
                    if (wbPart == null) { return; }

                    var sheet = wbPart.Workbook?.Descendants<DocumentFormat.OpenXml.Spreadsheet.Sheet>()
                        .FirstOrDefault(s => s.Name?.Value == sheetName);

                    if (sheet?.Id?.Value == null) { return; }

                    var worksheetPart = (DocumentFormat.OpenXml.Packaging.WorksheetPart)wbPart.GetPartById(sheet.Id.Value);
                    var sharedStringTable = wbPart.SharedStringTablePart?.SharedStringTable;

                    var rows = worksheetPart.Worksheet?.Descendants<DocumentFormat.OpenXml.Spreadsheet.Row>().ToList() ?? new List<DocumentFormat.OpenXml.Spreadsheet.Row>();
                    if (rows.Count == 0) { return; }

                    // 報告進度：正在解析表頭
                    if (options.ReportProgress)
                    {
                        options.OnProgress?.Invoke(20, 100, "正在解析表頭...");
                    }

                    // 第一列為標題列
                    var headerRow = rows.First();
                    // Maps the recognized header names to 0-based column indexes, which every data
                    // row then uses.
                    var columnIndexes = ParseHeaderRow(headerRow, sharedStringTable);

                    // The value is never negative, because an empty sheet has already returned.
                    // When it is 0 the loop body never runs, so the progress division below cannot
                    // divide by zero.
                    var dataRowCount = rows.Count - 1;
                    var phrases = new List<string>();
                    var fuzzyWords = new List<(string word, string correction)>();
                    var translations = new List<Dictionary<string, string>>();
                    var processedRows = 0;
                    var lastReportedProgress = 20;

                    // 處理資料行
                    foreach (var row in rows.Skip(1)) // 跳過表頭
                    {
                        options.CancellationToken.ThrowIfCancellationRequested();

                        processedRows++;
                        ProcessDataRow(row, sharedStringTable, columnIndexes, options, phrases, fuzzyWords, translations);

                        // 定期報告進度（每 10% 報告一次，避免過於頻繁）
                        if (options.ReportProgress)
                        {
                            // Progress spans 20 to 90 and is reported only after it rises by 10
                            // points. Example: with 100 data rows, row 15 gives 20 + 10 = 30 and
                            // is reported; rows 16 to 28 stay below 40 and are skipped, and row 29
                            // reports 40.
                            var newProgress = 20 + (int)((double)processedRows / dataRowCount * 70);
                            if (newProgress >= lastReportedProgress + 10)
                            {
                                lastReportedProgress = newProgress;
                                var progressMessage = $"正在處理資料... {processedRows}/{dataRowCount} ({newProgress}%)";
                                options.OnProgress?.Invoke(newProgress, 100, progressMessage);
                            }
                        }
                    }

                    // 報告進度：整理資料
                    if (options.ReportProgress)
                    {
                        options.OnProgress?.Invoke(90, 100, "正在整理資料...");
                    }

                    // 將解析的資料添加到 WordSet
                    AddParsedExcelDataToWordSet(wordSet, options, phrases, fuzzyWords, translations);
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }, options.CancellationToken);
    }

    /// <summary>
    /// 解析 Excel 表頭，識別欄位索引
    /// </summary>
    private Dictionary<string, int> ParseHeaderRow(DocumentFormat.OpenXml.Spreadsheet.Row headerRow, DocumentFormat.OpenXml.Spreadsheet.SharedStringTable stringTable)
    {
        // Recognizes five exact, case-sensitive header names and ignores other headers. If a name
        // repeats, the later column wins.
        var columnIndexes = new Dictionary<string, int>();
        var cells = headerRow.Elements<DocumentFormat.OpenXml.Spreadsheet.Cell>().ToList();

        for (int i = 0; i < cells.Count; i++)
        {
            var cellValue = GetExcelCellValue(cells[i], stringTable);
            if (cellValue == "Glossary" || cellValue == "FuzzyWord" || cellValue == "Correction" || cellValue == "Original" || cellValue == "Translation")
            {
                // The stored index is the 0-based column taken from the cell's letter reference.
                // GetExcelCellValueAtIndex compares it with the column letters of data cells, so
                // gaps in the header row do not shift it.
                columnIndexes[cellValue] = GetExcelColumnIndex(cells[i].CellReference?.Value ?? string.Empty);
            }
        }

        return columnIndexes;
    }

    /// <summary>
    /// 處理 Excel 資料行
    /// </summary>
    private void ProcessDataRow(DocumentFormat.OpenXml.Spreadsheet.Row row,
        DocumentFormat.OpenXml.Spreadsheet.SharedStringTable stringTable,
        Dictionary<string, int> columnIndexes,
        ExcelImportOptions options,
        List<string> phrases,
        List<(string word, string correction)> fuzzyWords,
        List<Dictionary<string, string>> translations)
    {
        // Appends to the three lists that all rows share. Each kind is read only when every header
        // column it needs was found.
        var cells = row.Elements<DocumentFormat.OpenXml.Spreadsheet.Cell>().ToList();

        // 處理短語清單
        if (columnIndexes.TryGetValue("Glossary", out int glossaryIdx))
        {
            var glossaryValue = GetExcelCellValueAtIndex(cells, glossaryIdx, stringTable);
            if (!string.IsNullOrWhiteSpace(glossaryValue))
            {
                phrases.Add(glossaryValue.Trim());
            }
        }

        // 處理模糊詞彙
        if (columnIndexes.TryGetValue("FuzzyWord", out int fuzzyIdx) && columnIndexes.TryGetValue("Correction", out int correctionIdx))
        {
            var wordValue = GetExcelCellValueAtIndex(cells, fuzzyIdx, stringTable);
            var correctionValue = GetExcelCellValueAtIndex(cells, correctionIdx, stringTable);
            // A fuzzy pair needs both cells to be non-blank. One row can add to all three kinds at
            // once.
            if (!string.IsNullOrWhiteSpace(wordValue) && !string.IsNullOrWhiteSpace(correctionValue))
            {
                fuzzyWords.Add((wordValue.Trim(), correctionValue.Trim()));
            }
        }

        // 處理翻譯詞典
        if (columnIndexes.TryGetValue("Original", out int originalIdx) && columnIndexes.TryGetValue("Translation", out int translationIdx))
        {
            var originalValue = GetExcelCellValueAtIndex(cells, originalIdx, stringTable);
            var translationValue = GetExcelCellValueAtIndex(cells, translationIdx, stringTable);
            if (!string.IsNullOrWhiteSpace(originalValue) && !string.IsNullOrWhiteSpace(translationValue))
            {
                // Example: options en-US to ja-JP with Original "cat " and Translation "neko" give
                // { en-US: cat, ja-JP: neko }. Identical locales in the options would make this
                // initializer throw on the duplicate key.
                var entry = new Dictionary<string, string>
                {
                    { options.TranslationOriginalLocale, originalValue.Trim() },
                    { options.TranslationLocale, translationValue.Trim() }
                };
                translations.Add(entry);
            }
        }
    }

    /// <summary>
    /// 從 cells 列表中根據索引直接獲取 Excel 儲存格值
    /// </summary>
    private string GetExcelCellValueAtIndex(List<DocumentFormat.OpenXml.Spreadsheet.Cell> cells, int columnIndex, DocumentFormat.OpenXml.Spreadsheet.SharedStringTable sharedStringTable)
    {
        if (columnIndex == -1)
            return string.Empty;

        // Finds the cell by its column letters rather than its position in the list, so a row that
        // omits empty cells still lines up. A missing cell gives an empty string.
        var cell = cells.FirstOrDefault(c => GetExcelColumnIndex(c.CellReference?.Value ?? string.Empty) == columnIndex);
        if (cell == null)
            return string.Empty;

        return GetExcelCellValue(cell, sharedStringTable);
    }

    /// <summary>
    /// 獲取 Excel 儲存格的值（支援共享字串）
    /// </summary>
    private string GetExcelCellValue(DocumentFormat.OpenXml.Spreadsheet.Cell cell, DocumentFormat.OpenXml.Spreadsheet.SharedStringTable sharedStringTable)
    {
        if (cell == null)
            return string.Empty;

        // A cell's InnerText is its raw stored value, so numbers come back as stored, without any
        // number formatting.
        string value = cell.InnerText;

        // 如果是共享字串，需要從共享字串表查找
        if (cell.DataType != null && cell.DataType.Value == DocumentFormat.OpenXml.Spreadsheet.CellValues.SharedString && sharedStringTable != null)
        {
            // For a shared string the stored value is an index into the table; for example "3"
            // picks the fourth item.
            return sharedStringTable.ElementAt(int.Parse(value)).InnerText;
        }

        return value ?? string.Empty;
    }

    /// <summary>
    /// 將 Excel 儲存格的列名（如 "A1"）轉換為 數字索引（如 0）
    /// </summary>
    private int GetExcelColumnIndex(string cellReference)
    {
        if (string.IsNullOrEmpty(cellReference))
            return -1;

        // Reads the letters as a base-26 number in which A is 1. Example: "AB12" gives the letters
        // AB, then 0*26+1 = 1, then 1*26+2 = 28, returned as 27. "A1" gives 0, and an empty
        // reference gives -1.
        var columnName = new string(cellReference.TakeWhile(c => !char.IsDigit(c)).ToArray());
        int index = 0;
        foreach (char c in columnName)
        {
            index = index * 26 + (char.ToUpper(c) - 'A' + 1);
        }
        return index - 1; // 返回 0-based 索引
    }

    /// <summary>
    /// 將 Excel 解析結果添加到 WordSet
    /// </summary>
    private void AddParsedExcelDataToWordSet(WordSet wordSet, ExcelImportOptions options,
        List<string> phrases, List<(string word, string correction)> fuzzyWords,
        List<Dictionary<string, string>> translations)
    {
        // 添加短語清單
        if (phrases.Count > 0)
        {
            // Phrases join the set's existing list for the option's phrase locale, or a new list
            // created for that locale.
            var existingPhraseList = wordSet.PhraseLists.FirstOrDefault(p => p.Locale == options.PhraseListLocale);
            if (existingPhraseList == null)
            {
                existingPhraseList = new PhraseList(options.PhraseListLocale);
                wordSet.PhraseLists.Add(existingPhraseList);
            }

            foreach (var phrase in phrases)
            {
                existingPhraseList.AddPhrase(phrase);
            }
        }

        // 添加模糊詞彙
        if (fuzzyWords.Count > 0)
        {
            var existingFuzzyList = wordSet.FuzzyWordLists.FirstOrDefault(f => f.Locale == options.FuzzyWordLocale);
            if (existingFuzzyList == null)
            {
                existingFuzzyList = new FuzzyWordList(options.FuzzyWordLocale);
                wordSet.FuzzyWordLists.Add(existingFuzzyList);
            }

            foreach (var fuzzyWord in fuzzyWords)
            {
                // Fuzzy words from this path are always added as not case sensitive.
                existingFuzzyList.AddFuzzyWord(fuzzyWord.word, fuzzyWord.correction, false);
            }
        }

        // 添加翻譯詞典
        if (translations.Count > 0)
        {
            // Translation entries are passed to the set as a batch, each entry keyed by the two
            // option locales.
            wordSet.AddTranslationEntries(translations);
        }
    }

    /// <summary>
    /// 從 LanguageResources 資料匯入 WordSet
    /// </summary>
    public async Task<(bool success, string message, WordSet wordSet)> ImportWordSetFromLanguageResourcesAsync(
        Pelbenor.ai.Core.Models.LanguageResourcesConfig languageResourcesConfig,
        string title,
        string translationOriginalLocale,
        string translationLocale,
        string fuzzyWordLocale,
        string phraseListLocale)
    {
        // The options supply the locales, the Info text and the cancellation token. Unlike the
        // sheet import, this path does not call Validate.
        var options = new ExcelImportOptions(translationOriginalLocale, translationLocale, fuzzyWordLocale, phraseListLocale);

        try
        {
            // 建立 WordSet
            var wordSet = new WordSet(title, options.Info);

            // 處理 LanguageResources 資料（異步轉換）
            await ProcessLanguageResourcesAsync(languageResourcesConfig, wordSet, options);

            // 檢查是否有有效資料
            if (wordSet.IsEmpty())
            {
                // Returns the same no-valid-data message as the Excel sheet path.
                var debugString = "工作表中沒有有效資料";
                return (false, debugString, null);
            }

            // 儲存 WordSet
            if (!await AddWordSetAsync(wordSet))
            {
                string debugStr = "儲存 WordSet 失敗";
                return (false, debugStr, null);
            }

            return (true, "匯入成功", wordSet);
        }
        catch (OperationCanceledException)
        {
            var debugString = "操作已被使用者取消";
            return (false, debugString, null);
        }
        catch (Exception ex)
        {
            var debugStr = $"匯入過程中發生錯誤: {ex.Message}";
            Logger.Error(debugStr);
            return (false, debugStr, null);
        }
    }

    /// <summary>
    /// 異步處理 LanguageResources 資料轉換
    /// </summary>
    private async Task ProcessLanguageResourcesAsync(Pelbenor.ai.Core.Models.LanguageResourcesConfig languageResourcesConfig, WordSet wordSet,
        ExcelImportOptions options)
    {
        await Task.Run(() =>
        {
            try
            {
                // 解析短語清單並添加（如果有）
                var phrases = LanguageResourcesHelper.ParseCustomGlossaryArray(languageResourcesConfig.CustomGlossaryString);
                // LanguageResourcesHelper parses the three config strings into phrases, fuzzy
                // pairs and source-to-target pairs. Each fuzzy pair is turned into a tuple, so the
                // same merge used by the Excel sheet import can take it.
                var fuzzyWords = LanguageResourcesHelper.ParseFuzzyWordCorrectionDictionary(languageResourcesConfig.FuzzyWordCorrectionString)
                    .Select(kvp => (kvp.Key, kvp.Value)).ToList();
                var translations = new List<Dictionary<string, string>>();
                var translationDict = LanguageResourcesHelper.ParseTranslationDictionary(languageResourcesConfig.TranslationDictionaryString);

                foreach (var kvp in translationDict)
                {
                    // Example: the pair ("hello ", "hallo") with locales en-US and de-DE becomes {
                    // en-US: hello, de-DE: hallo }.
                    translations.Add(new Dictionary<string, string>
                    {
                        { options.TranslationOriginalLocale, kvp.Key.Trim() },
                        { options.TranslationLocale, kvp.Value.Trim() }
                    });
                }

                AddParsedExcelDataToWordSet(wordSet, options, phrases, fuzzyWords, translations);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }, options.CancellationToken);
    }

    /// <summary>
    /// 【支援多語言】從 LanguageResources 資料匯入 WordSet，支持多語言且可挑選語言欄位（用於UI匯入）
    /// - 使用新的多語言二維字典
    /// - 允許用戶從 UI 選擇特定的語言欄位名稱
    /// </summary>
    public async Task<(bool success, string message, WordSet wordSet)> ImportWordSetFromLanguageResourcesAsync(
        string title,
        Pelbenor.ai.Core.Models.LanguageResourcesConfig languageResourcesConfig,
        List<string> phraseListLocales,
        List<string> fuzzyWordLocales,
        List<(string translationOriginalLocale, string translationLocale)> translationsLocales)
    {
        try
        {
            // Unlike the other overload, the same parsed data is copied under every locale the
            // caller chose: each phrase into each phrase locale, each fuzzy pair into each fuzzy
            // locale, and each translation into one entry per locale pair.
            var wordSet = new WordSet(title, "");

            // This work runs without a cancellation token, so only an exception thrown inside it
            // ends it early.
            await Task.Run(() =>
            {
                try
                {
                    // 從 Slot-1 ParseCustomGlossaryArray
                    var phrases = LanguageResourcesHelper.ParseCustomGlossaryArray(languageResourcesConfig.CustomGlossaryString);
                    if (phrases.Count > 0)
                    {
                        foreach (var locale in phraseListLocales)
                        {
                            // Blank locales are skipped. A locale listed twice reuses the same
                            // list, so its phrases are added a second time.
                            if (!string.IsNullOrWhiteSpace(locale))
                            {
                                var existingPhraseList = wordSet.PhraseLists.FirstOrDefault(p => p.Locale == locale);
                                if (existingPhraseList == null)
                                {
                                    existingPhraseList = new PhraseList(locale);
                                    wordSet.PhraseLists.Add(existingPhraseList);
                                }

                                foreach (var phrase in phrases)
                                {
                                    existingPhraseList.AddPhrase(phrase);
                                }
                            }
                        }
                    }

                    // 從 Slot-1 ParseFuzzyWordCorrectionDictionary
                    var fuzzyWords = LanguageResourcesHelper.ParseFuzzyWordCorrectionDictionary(languageResourcesConfig.FuzzyWordCorrectionString)
                        .Select(kvp => (kvp.Key, kvp.Value)).ToList();
                    if (fuzzyWords.Count > 0)
                    {
                        foreach (var locale in fuzzyWordLocales)
                        {
                            if (!string.IsNullOrWhiteSpace(locale))
                            {
                                var existingFuzzyList = wordSet.FuzzyWordLists.FirstOrDefault(f => f.Locale == locale);
                                if (existingFuzzyList == null)
                                {
                                    existingFuzzyList = new FuzzyWordList(locale);
                                    wordSet.FuzzyWordLists.Add(existingFuzzyList);
                                }

                                foreach (var fuzzyWord in fuzzyWords)
                                {
                                    existingFuzzyList.AddFuzzyWord(fuzzyWord.Key, fuzzyWord.Value, false);
                                }
                            }
                        }
                    }

                    // 從 Slot-1 ParseTranslationDictionary
                    var translationDict = LanguageResourcesHelper.ParseTranslationDictionary(languageResourcesConfig.TranslationDictionaryString);
                    var translations = new List<Dictionary<string, string>>();

                    foreach (var kvp in translationDict)
                    {
                        // Example: two dictionary pairs with the locale pairs (en-US, ja-JP) and
                        // (en-US, de-DE) give four entries, two for each source pair.
                        foreach (var (translationOriginalLocale, translationLocale) in translationsLocales)
                        {
                            if (!string.IsNullOrWhiteSpace(translationOriginalLocale) && !string.IsNullOrWhiteSpace(translationLocale))
                            {
                                translations.Add(new Dictionary<string, string>
                                {
                                    { translationOriginalLocale, kvp.Key.Trim() },
                                    { translationLocale, kvp.Value.Trim() }
                                });
                            }
                        }
                    }

                    if (translations.Count > 0)
                    {
                        wordSet.AddTranslationEntries(translations);
                    }
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception)
                {
                    throw;
                }
            });

            // 檢查是否有有效資料
            if (wordSet.IsEmpty())
            {
                var debugString = "工作表中沒有有效資料";
                return (false, debugString, null);
            }

            // 儲存 WordSet
            if (!await AddWordSetAsync(wordSet))
            {
                string debugStr = "儲存 WordSet 失敗";
                return (false, debugStr, null);
            }
            return (true, "匯入成功", wordSet);
        }
        catch (OperationCanceledException)
        {
            var debugString = "操作已被使用者取消";
            return (false, debugString, null);
        }
        catch (Exception ex)
        {
            var debugStr = $"匯入過程中發生錯誤: {ex.Message}";
            Logger.Error(debugStr);
            return (false, debugStr, null);
        }
    }

    #endregion

    #region 翻譯快取
    /// <summary>
    /// 初始化翻譯快取，回傳支援的語言清單
    /// </summary>
    /// <param name="sttLocale">STT 語言代碼</param>
    /// <param name="wordSetId">詞集 ID</param>
    /// <returns>支援的語言清單</returns>
    public (bool success, List<string> supportedLocales, string errorMessage) InitializeTranslationCache(string sttLocale, string wordSetId)
    {
        try
        {
            // Checks the inputs and that sttLocale is one of the set's dictionary locales, then
            // clears and rebuilds the cache and reports which target locales received a replacer.
            if (string.IsNullOrEmpty(sttLocale))
            {
                return (false, new List<string>(), "STT locale is empty");
            }

            if (string.IsNullOrEmpty(wordSetId))
            {
                return (false, new List<string>(), "WordSet ID is empty");
            }

            // 獲取詞集
            var wordSet = GetWordSet(wordSetId);
            if (wordSet == null)
            {
                return (false, new List<string>(), "WordSet not found");
            }

            // 獲取支援的語言
            var locales = wordSet.Dictionary.Locales;
            if (locales == null || locales.Count == 0)
            {
                return (false, new List<string>(), "No locales available in WordSet");
            }

            // 驗證 STT locale 是否在詞集中
            if (!locales.Contains(sttLocale))
            {
                return (false, new List<string>(), $"STT locale '{sttLocale}' not supported");
            }
            // Clear the previous TranslationCache.
            this.ClearTranslationCache();
            // 建立新的快取
            RebuildCache(sttLocale, wordSetId, wordSet);
            // 計算支援的語言清單（排除 STT 語言本身）
            var cacheBaseKey = $"{wordSetId}_{sttLocale}";
            // Target locales are read back from the cache keys. Example: the base key ABC_en-US
            // with the keys ABC_en-US_ja-JP and ABC_en-US_de-DE gives ja-JP and de-DE. The clear
            // above leaves _currentCacheBaseKey null, so the next GetPretranslated call rebuilds
            // the same entries again.
            var supportedLocales = _replacerCache.Keys
                .Where(k => k.StartsWith(cacheBaseKey + "_"))
                .Select(k => k.Substring(cacheBaseKey.Length + 1))
                .ToList();

            // 如果沒有建立任何快取，表示詞典為空或無法建立
            if (supportedLocales.Count == 0)
            {
                // No matching keys means RebuildCache found nothing to replace for any target
                // locale.
                return (false, new List<string>(), "No translations available");
            }
            return (true, supportedLocales, null);
        }
        catch (Exception ex)
        {
            return (false, new List<string>(), $"Error: {ex.Message}");
        }
    }

    /// <summary>
    /// 根據 STT 句子和指定的 STT 語言及詞集ID，返回該句子在所有支援語言下的翻譯結果
    /// </summary>
    /// <param name="sentenceText">STT 辨識完成後的句子</param>
    /// <param name="sttLocale">STT 句子所使用的語言 locale</param>
    /// <param name="wordSetId">詞集的 ID</param>
    /// <returns>字典：key=支援的語言 locale，value=翻譯後的句子</returns>
    public Dictionary<string, string> GetPretranslated(string sentenceText, string sttLocale, string wordSetId)
    {
        // Returns one entry per dictionary locale. The STT locale maps to the sentence itself, a
        // locale with a replacer maps to the replaced text, and any other locale maps to the
        // unchanged sentence. Missing arguments or an unknown set give an empty dictionary.
        var result = new Dictionary<string, string>();
        // 早期退出檢查
        if (string.IsNullOrEmpty(sentenceText) || string.IsNullOrEmpty(sttLocale) || string.IsNullOrEmpty(wordSetId))
        {
            return result;
        }

        // 獲取指定的詞集
        var wordSet = GetWordSet(wordSetId);
        if (wordSet == null)
        {
            return result;
        }

        var cacheBaseKey = $"{wordSetId}_{sttLocale}";
        // 確保快取最新（避免重複重建相同的快取）
        if (_currentCacheBaseKey != cacheBaseKey)
        {
            // A new set or locale pair is rebuilt on top of existing entries without clearing
            // them. A matching key skips the rebuild, so edits to the same set show up only after
            // ClearTranslationCache or InitializeTranslationCache.
            RebuildCache(sttLocale, wordSetId, wordSet);
            _currentCacheBaseKey = cacheBaseKey;
        }

        // 從詞典取得所有支援的語言
        var supportedLocales = wordSet.Dictionary.Locales;

        foreach (var targetLocale in supportedLocales)
        {
            if (targetLocale == sttLocale)
            {
                // STT 語言直接返回原句
                result[targetLocale] = sentenceText;
            }
            else
            {
                // 查找對應的快取，若無詞彙快取則直接返回原句
                var cacheKey = $"{cacheBaseKey}_{targetLocale}";
                if (_replacerCache.TryGetValue(cacheKey, out var replacer))
                {
                    // Replace returns a tuple, and only its replacedText is used.
                    var replaceResult = replacer.Replace(sentenceText);
                    result[targetLocale] = replaceResult.replacedText;
                }
                else
                {
                    result[targetLocale] = sentenceText;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// 重建快取（內部方法）
    /// </summary>
    private void RebuildCache(string sttLocale, string wordSetId, WordSet wordSet)
    {
        // 驗證詞集和詞典
        if (!wordSet.Dictionary.Locales.Contains(sttLocale))
        {
            // When sttLocale is not a dictionary locale, no replacer is made, and GetPretranslated
            // then returns the original sentence for every locale.
            return; // 詞典中不存在此語言，無需建立快取
        }

        // 建立翻譯字典以優化查詢效能
        var translationDict = BuildDictionary(wordSet, sttLocale);
        if (translationDict.Count == 0)
        {
            return; // 無有效翻譯
        }

        // 快取 key 基礎
        var cacheBaseKey = $"{wordSetId}_{sttLocale}";

        // 為每個可能的目標語言預快取替換方案
        foreach (var targetLocale in wordSet.Dictionary.Locales)
        {
            if (targetLocale == sttLocale)
            {
                continue; // 跳過 STT 語言本身
            }

            // Each target locale gets its own replacer from the same source dictionary. A locale
            // without translations gets no key, so GetPretranslated returns the original sentence
            // for it.
            var replacements = BuildReplacementsForLocale(translationDict, targetLocale);
            // 如果沒有此語言的替換規則，則不建立快取
            if (replacements.Count == 0)
            {
                continue;
            }

            // 建立 replacer 並快取（key 包含目標語言）
            var cacheKey = $"{cacheBaseKey}_{targetLocale}";
            // An existing entry with the same key is overwritten, and entries under other keys
            // stay.
            _replacerCache[cacheKey] = new TextReplacerHelper(replacements);
        }
    }

    /// <summary>
    /// 建立翻譯字典（內部方法）
    /// 將多語言詞典轉換為優化的嵌套字典，便於快速查詢
    /// </summary>
    private Dictionary<string, Dictionary<string, string>> BuildDictionary(WordSet wordSet, string textLocale)
    {
        var dictEntries = wordSet.Dictionary.Entries;
        // Maps source text to { locale: text } for each entry that has non-empty text in
        // textLocale and at least two non-empty locales. When two entries share the same source
        // text, the first one wins. Example: {en-US: cat, ja-JP: neko} followed by {en-US: cat,
        // de-DE: Katze} keeps only the first under "cat".
        var dictionary = new Dictionary<string, Dictionary<string, string>>(dictEntries.Count);

        foreach (var entry in dictEntries)
        {
            var originalText = entry[textLocale];
            if (string.IsNullOrEmpty(originalText) || dictionary.ContainsKey(originalText))
            {
                continue;
            }

            var entryKeys = entry.GetKeys();
            // An entry with fewer than two locales cannot pair a source with a translation, so it
            // is skipped before any copying.
            if (entryKeys.Count() < 2)
            {
                continue;
            }
            

            // 將該條目的所有語言翻譯建立字典
            var translations = new Dictionary<string, string>(entryKeys.Count());
            foreach (var locale in entryKeys)
            {
                var val = entry[locale];
                if (!string.IsNullOrEmpty(val))
                {
                    translations[locale] = val;
                }
            }
            // Empty values are dropped, so an entry with two keys and one empty value is left out.
            // The kept map also includes the source locale itself.
            if (translations.Count > 1)
            {
                dictionary[originalText] = translations;
            }
        }

        return dictionary;
    }

    /// <summary>
    /// 為指定的目標語言建立替換清單（內部方法）
    /// </summary>
    private List<Tuple<string, string, bool>> BuildReplacementsForLocale(
        Dictionary<string, Dictionary<string, string>> dictionary,
        string targetLocale)
    {
        // Each rule is (source text, target text, case-sensitive flag). Entries without the target
        // locale give no rule.
        var replacements = new List<Tuple<string, string, bool>>();
        foreach (var kvp in dictionary)
        {
            var originalText = kvp.Key;
            var translations = kvp.Value;

            // 只為有目標語言翻譯的條目建立替換規則
            if (translations.TryGetValue(targetLocale, out var translatedText))
            {
                var caseSensitive = ShouldBeCaseSensitive(originalText, translations);
                replacements.Add(new Tuple<string, string, bool>(originalText, translatedText, caseSensitive));
            }
        }

        return replacements;
    }

    /// <summary>
    /// 判斷是否應該啟用大小寫敏感（內部方法）
    /// </summary>
    private bool ShouldBeCaseSensitive(string originalText, Dictionary<string, string> translations)
    {
        // 啟發式規則：使用大小寫敏感若符合其中之一條件
        // 1. 原文包含空格
        // 2. 條目含有多種語言的翻譯
        // 3. 原文包含大寫字母

        // 規則 1：原文包含空格（通常是專有名詞或短語）
        if (originalText.Contains(' '))
        {
            return true;
        }

        // 規則 2：條目含有多種語言的翻譯
        if (translations.Count > 1)
        {
            // Every map that BuildDictionary keeps has more than one translation. For replacements
            // built from it, this check returns true whenever rule 1 did not, and rule 3 is never
            // reached.
            return true;
        }

        // 規則 3：原文包含大寫字母（可能是專有名詞）
        if (originalText.Any(char.IsUpper))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 清除快取（釋放記憶體）
    /// </summary>
    public void ClearTranslationCache()
    {
        // Clearing the key makes the next GetPretranslated call rebuild, even for the same set and
        // locale.
        _replacerCache.Clear();
        _currentCacheBaseKey = null;
    }
    #endregion

    #region 工具方法

    private void EnsureDirectoryExists()
    {
        // CreateDirectory also creates any missing parent folders.
        if (!Directory.Exists(_dataDirectory))
        {
            Directory.CreateDirectory(_dataDirectory);
        }
    }

    /// <summary>
    /// 獲取壓縮密碼
    /// </summary>
    private static string GetCompressPwd()
    {
        // Resolved from an App service on every call and decoded from base64. Every compress and
        // extract call in this class passes this same value.
        return App.GetService<QuanoDex.DormetroStone>().ToString("RallyWordSetNipponCompressPwd").FromBase64();
    }

    #endregion
}
