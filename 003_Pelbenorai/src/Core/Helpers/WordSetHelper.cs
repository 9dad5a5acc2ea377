/*
 * Packs WordSet data into password-protected zip archives and reads it back, with a JSON file in
 * the system temp folder as the go-between in every public method here. Writing runs object →
 * SerializeToJson → WriteJsonToTempFile → CompressToFile, and a TempFileManager in a using scope
 * deletes the scratch files afterwards. Reading runs EncryptedZip.Extract into a GUID-named temp
 * directory, then reads the text and passes it to DeserializeFromJson. Serialization and
 * deserialization both use DefaultJsonOptions, so archives written here are read back with the
 * same property naming rules.
 */
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using Pelbenor.ai.Core.Features.WordSetModule.Models;

namespace Pelbenor.ai.Core.Helpers;

public static class WordSetHelper
{
    /// <summary>
    /// Shared by serialization and deserialization: output keys are camelCase, while
    /// PropertyNameCaseInsensitive lets reading also match keys in other casings, such as
    /// PascalCase.
    /// </summary>
    private static readonly JsonSerializerOptions DefaultJsonOptions = new()
    {
        WriteIndented = true,
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
        PropertyNameCaseInsensitive = true,
        // 配置 System.Text.Json 不對中文（及其他 Unicode）字元做 HTML 實體轉義
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
    };

    /// <summary>
    /// Owns one scratch directory and at most one scratch zip path, and deletes both on Dispose;
    /// callers put it in a using declaration so cleanup runs whether the compress step succeeds or
    /// throws.
    /// </summary>
    private sealed class TempFileManager : IDisposable
    {
        public string ExtractDir { get; }
        private string? _tempZipPath;
        private bool _disposed = false;

        public TempFileManager()
        {
            // Only the path is computed here; the directory is created later by
            // WriteJsonToTempFile, and Dispose checks that it exists before deleting it.
            ExtractDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        }

        public TempFileManager(string extractDir)
        {
            ExtractDir = extractDir ?? throw new ArgumentNullException(nameof(extractDir));
        }

        public string CreateTempZipFile(string? fileName = null)
        {
            // A second call would overwrite the only tracked path, and Dispose would then never
            // delete the first file, so it is refused.
            if (_tempZipPath != null)
                throw new InvalidOperationException("每個 TempFileManager 實例只能管理一個暫存 ZIP 檔案");

            // Without a name, Path.GetTempFileName creates a unique empty file. With a name such
            // as "wordsets.vwss", the path is that fixed name directly in the temp folder, so it
            // is not unique per call.
            _tempZipPath = string.IsNullOrEmpty(fileName) ? Path.GetTempFileName() : Path.Combine(Path.GetTempPath(), fileName);
            return _tempZipPath;
        }


        public void Dispose()
        {
            // The flag makes repeated Dispose calls do nothing after the first.
            if (!_disposed)
            {
                CleanupResources();
                _disposed = true;
            }
        }

        private void CleanupResources()
        {
            try
            {
                // 清理暫存 ZIP 檔案
                if (!string.IsNullOrEmpty(_tempZipPath) && File.Exists(_tempZipPath))
                {
                    File.Delete(_tempZipPath);
                }

                // 清理暫存目錄
                if (Directory.Exists(ExtractDir))
                {
                    // The recursive delete also removes the JSON file that CreateTempJsonFile
                    // wrote inside ExtractDir.
                    Directory.Delete(ExtractDir, true);
                }
            }
            catch (Exception)
            {
                // 忽略清理錯誤，避免遮蔽原始異常
            }
        }
    }

    /// <summary>
    /// 從 base64 編碼的加密 zip 資料中提取 WordSet 資訊
    /// </summary>
    /// <param name="base64ZipData">base64 編碼的 zip 檔案資料</param>
    /// <param name="password">解密密碼</param>
    /// <param name="targetFileName">目標檔案名稱，預設為 wordsets.json</param>
    /// <returns>WordSet 集合，如果失敗則返回空集合</returns>
    public static async Task<List<WordSet>> ExtractWordSetFromBase64(string base64ZipData, string password, string targetFileName = "wordsets.json")
    {
        // This is the only failure the caller sees as an exception; everything inside the try
        // below ends in an empty list instead.
        if (string.IsNullOrWhiteSpace(base64ZipData))
            throw new ArgumentException("Base64 資料不能為空", nameof(base64ZipData));

        // 建立暫存目錄和檔案
        var tempZipPath = Path.GetTempFileName();
        // A fresh GUID per call keeps concurrent extractions from sharing a directory.
        var tempExtractDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        try
        {
            // 解碼 base64 資料
            var zipBytes = Convert.FromBase64String(base64ZipData);

            // 寫入暫存 zip 檔案
            await File.WriteAllBytesAsync(tempZipPath, zipBytes);

            // 建立解壓縮目錄
            Directory.CreateDirectory(tempExtractDir);

            // 使用 EncryptedZip 解壓縮並獲取實際的檔案路徑
            // *使用 tempExtractDir 作為輸出目錄，targetFileName 作為指定檔案名*
            var actualExtractedPath = EncryptedZip.Extract(tempZipPath, tempExtractDir, targetFileName, password);

            // 驗證提取出來的檔案名稱是否符合預期
            var actualExtractedFileName = Path.GetFileName(actualExtractedPath);


            // Extract returns the path it actually wrote, and its file name is compared
            // case-insensitively, so "WordSets.JSON" passes for the default "wordsets.json", while
            // any other name is treated as a failure.
            if (!string.Equals(actualExtractedFileName, targetFileName, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidOperationException($"解壓縮得到的檔案名稱 '{actualExtractedFileName}' 不符合預期的 '{targetFileName}'");
            }

            // 讀取解壓縮後的 JSON 檔案
            var jsonContent = await File.ReadAllTextAsync(actualExtractedPath, Encoding.UTF8);

            // 反序列化為 WordSet 集合
            var wordSet = DeserializeFromJson<List<WordSet>>(jsonContent, "List<WordSet>");

            // DeserializeFromJson yields default for blank or malformed JSON, so this return
            // carries that result rather than the empty list from the catch below.
            return wordSet;
        }
        catch (Exception)
        {
            // Invalid base64 (FormatException), any exception from Extract, a name mismatch and
            // I/O errors all land here and are reported as an empty list.
            return [];
        }
        finally
        {
            // 清理暫存檔案和目錄
            try
            {
                if (File.Exists(tempZipPath))
                    File.Delete(tempZipPath);

                if (Directory.Exists(tempExtractDir))
                    Directory.Delete(tempExtractDir, true);
            }
            catch (Exception cleanupEx)
            {
                // Cleanup errors are only written to the console so they cannot replace the
                // method's result.
                Console.WriteLine($"暫存檔案清理失敗: {cleanupEx.Message}");
            }
        }
    }

    /// <summary>
    /// 通用的 JSON 序列化方法
    /// </summary>
    /// <typeparam name="T">要序列化的物件類型</typeparam>
    /// <param name="data">要序列化的物件</param>
    /// <param name="dataTypeName">資料類型描述（用於錯誤訊息）</param>
    /// <returns>序列化後的 JSON 字串</returns>
    private static string SerializeToJson<T>(T data, string? dataTypeName = null)
    {
        // Checked before serializing, so a null input raises ArgumentNullException rather than
        // being written as the JSON literal null.
        if (data == null)
            throw new ArgumentNullException(nameof(data));

        try
        {
            return JsonSerializer.Serialize(data, DefaultJsonOptions);
        }
        catch (JsonException ex)
        {
            // The caller's label (for example "WordSet 集合") is preferred over the bare CLR type
            // name in the message; the original JsonException stays as the inner exception.
            var typeName = dataTypeName ?? typeof(T).Name;
            throw new InvalidOperationException($"無法序列化 {typeName}: {ex.Message}", ex);
        }
    }

    /// <summary>
    /// 通用的 JSON 反序列化方法
    /// </summary>
    /// <typeparam name="T">反序列化的目標類型</typeparam>
    /// <param name="jsonContent">JSON 字串</param>
    /// <param name="dataTypeName">資料類型描述（用於錯誤訊息）</param>
    /// <returns>反序列化後的物件，失敗時返回 null</returns>
    private static T? DeserializeFromJson<T>(string jsonContent, string? dataTypeName = null)
    {
        // Blank input returns default (null for the reference types used here) without calling the
        // serializer.
        if (string.IsNullOrWhiteSpace(jsonContent))
            return default;

        try
        {
            // Only JsonException is caught below; other exceptions the serializer may throw reach
            // the caller.
            return JsonSerializer.Deserialize<T>(jsonContent, DefaultJsonOptions);
        }
        catch (JsonException ex)
        {
            var typeName = dataTypeName ?? typeof(T).Name;
            // 記錄錯誤但返回 null 而不拋出異常
            System.Diagnostics.Debug.WriteLine($"無法反序列化 {typeName}: {ex.Message}");
            // Malformed JSON is reported only through Debug output, so callers must treat null as
            // the failure signal.
            return default;
        }
    }
    /// <summary>
    /// 建立包含 WordSet 集合的 JSON 暫存檔案
    /// </summary>
    /// <param name="wordSets">要序列化的 WordSet 集合</param>
    /// <param name="tempDir">暫存目錄</param>
    /// <returns>暫存 JSON 檔案的完整路徑</returns>
    private static async Task<string> CreateTempJsonFile(List<WordSet> wordSets, string tempDir, string fileName)
    {
        // The list overload; the JSON array is written under the given file name inside tempDir.
        var json = SerializeToJson(wordSets, "WordSet 集合");
        return await WriteJsonToTempFile(json, tempDir, fileName);
    }

    /// <summary>
    /// 建立包含單一 WordSet 的 JSON 暫存檔案
    /// </summary>
    /// <param name="wordSet">要序列化的 WordSet</param>
    /// <param name="tempDir">暫存目錄</param>
    /// <returns>暫存 JSON 檔案的完整路徑</returns>
    private static async Task<string> CreateTempJsonFile(WordSet wordSet, string tempDir, string fileName)
    {
        // The single-object overload, used for .vws archives that hold one WordSet.
        var json = SerializeToJson(wordSet, "WordSet");
        return await WriteJsonToTempFile(json, tempDir, fileName);
    }

    /// <summary>
    /// 將 JSON 內容寫入暫存檔案
    /// </summary>
    /// <param name="jsonContent">JSON 字串</param>
    /// <param name="tempDir">暫存目錄</param>
    /// <param name="fileName">檔案名稱</param>
    /// <returns>暫存 JSON 檔案的完整路徑</returns>
    private static async Task<string> WriteJsonToTempFile(string jsonContent, string tempDir, string fileName)
    {
        var tempJsonPath = Path.Combine(tempDir, fileName);
        // CreateDirectory does nothing when the directory already exists, so repeated writes into
        // the same ExtractDir are fine.
        Directory.CreateDirectory(tempDir);

        // Encoding.UTF8 includes its byte-order mark, which File.ReadAllTextAsync and StreamReader
        // recognise and strip when the file is read back.
        await File.WriteAllTextAsync(tempJsonPath, jsonContent, Encoding.UTF8);
        return tempJsonPath;
    }

    /// <summary>
    /// 將檔案壓縮並加密到指定輸出路徑
    /// </summary>
    /// <param name="inputPath">輸入檔案路徑</param>
    /// <param name="outputPath">壓縮檔輸出路徑</param>
    /// <param name="password">加密密碼</param>
    private static async Task CompressToFile(string inputPath, string outputPath, string password)
    {
        // 執行 zip 壓縮
        try
        {
            // Create is a synchronous call, so the whole archive is written before the method
            // reaches its first await.
            EncryptedZip.Create(inputPath, outputPath, password, true);
        }
        catch (Exception)
        {
            throw;
        }

        // Yielding makes the returned task finish asynchronously after the archive already exists
        // on disk.
        await Task.Yield();
    }

    /// <summary>
    /// 將 WordSet 集合壓縮為 byte[] 格式
    /// </summary>
    /// <param name="wordSets">要壓縮的 WordSet 集合 (不可為 null)</param>
    /// <param name="password">加密密碼</param>
    /// <param name="targetFileName">目標 JSON 檔案名稱 (可選，預設為 wordsets.json)</param>
    /// <returns>壓縮後的檔案資料</returns>
    /// <exception cref="ArgumentException">當 wordSets 為 null 時拋出</exception>
    /// <exception cref="InvalidOperationException">當壓縮過程發生錯誤時拋出</exception>
    public static async Task<byte[]> CompressWordSetsToBytesAsync(List<WordSet> wordSets, string password, string targetFileName = "wordsets.json")
    {
        // Only null is rejected; an empty list is accepted and serializes to an empty JSON array.
        if (wordSets == null)
        {
            throw new ArgumentException("WordSet 集合不能為空", nameof(wordSets));
        }

        // Disposed when the method leaves, after the bytes below have been read into memory, so
        // the returned array does not depend on the temp files.
        using var tempFiles = new TempFileManager();

        try
        {
            // 建立暫存 ZIP 檔案路徑
            string tempZipPath = tempFiles.CreateTempZipFile("wordsets.vwss");

            // The JSON sits in the manager's ExtractDir, so Dispose removes it along with the zip.
            string tempJsonPath = await CreateTempJsonFile(wordSets, tempFiles.ExtractDir, targetFileName);
            await CompressToFile(tempJsonPath, tempZipPath, password);

            // 讀取加密後的檔案資料
            byte[] compressedData = await File.ReadAllBytesAsync(tempZipPath);

            // The bytes are the whole encrypted archive, in the same form ExtractWordSetFromBase64
            // expects once it is base64-encoded.
            return compressedData;
        }
        catch (Exception ex) when (ex is not (ArgumentException or ArgumentNullException or InvalidOperationException))
        {
            // The filter lets argument and InvalidOperationException errors (including those from
            // SerializeToJson) pass unchanged; anything else, such as IOException, is wrapped once
            // here.
            throw new InvalidOperationException($"壓縮過程發生錯誤: {ex.Message}", ex);
        }
    }

    /// <summary>
    /// 將 WordSet 集合壓縮為 .vwss 檔案
    /// </summary>
    /// <param name="wordSets">要壓縮的 WordSet 集合</param>
    /// <param name="password">加密密碼</param>
    /// <param name="vwssOutPath">輸出的 .vwss 檔案路徑</param>
    /// <returns>Task</returns>
    /// <exception cref="ArgumentException">當 wordSets 為 null 或空集合時拋出</exception>
    public static async Task CompressWordSetsToFileAsync(List<WordSet> wordSets, string password, string vwssOutPath)
    {
        // Unlike the byte-array variant, an empty list is rejected here as well as null.
        if (wordSets is null || !wordSets.Any())
        {
            throw new ArgumentException("WordSet 不能為空", nameof(wordSets));
        }

        using var tempFiles = new TempFileManager();

        try
        {
            // The entry name inside the archive is fixed to "wordsets.json"; the caller chooses
            // only the archive path.
            string jsonPath = await CreateTempJsonFile(wordSets, tempFiles.ExtractDir, "wordsets.json");
            await CompressToFile(jsonPath, vwssOutPath, password);
        }
        catch (Exception)
        {
            throw;
        }
    }

    /// <summary>
    /// Packs a single WordSet as an entry named "wordset.json" into the archive at vwsOutPath. The
    /// scratch JSON is deleted by TempFileManager, while the output archive is left in place.
    /// </summary>
    public static async Task CompressWordSetToFileAsync(WordSet wordSet, string password, string vwsOutPath)
    {
        if (wordSet is null)
        {
            throw new ArgumentException("WordSet 不能為空", nameof(wordSet));
        }

        using var tempFiles = new TempFileManager();

        try
        {
            string jsonPath = await CreateTempJsonFile(wordSet, tempFiles.ExtractDir, "wordset.json");
            await CompressToFile(jsonPath, vwsOutPath, password);
        }
        catch (Exception)
        {
            throw;
        }
    }
    /// <summary>
    /// 將 .vwss 加密壓縮檔解壓縮，並取出 WordSets.json 內容
    /// </summary>
    /// <param name="vwssInputPath">輸入的 .vwss 檔案路徑</param>
    /// <param name="password">解密密碼</param>
    /// <returns>反序列化後的 WordSet 集合，如果反序列化失敗則返回 null</returns>
    public static async Task<List<WordSet>?> ExtractVwssToWordSets(string vwssInputPath, string password)
    {
        // A GUID-named directory per call; Extract is given this path to write into.
        var tmpDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        string outputPath = string.Empty;
        try
        {
            // 直接解壓到暫存資料夾
            outputPath = EncryptedZip.Extract(vwssInputPath, tmpDir, "WordSets.json", password);

            // 檢查檔案是否存在
            if (!File.Exists(outputPath))
            {
                throw new FileNotFoundException($"解壓縮後的檔案不存在");
            }

            // 讀取 JSON 檔案內容
            string jsonContent;
            // FileShare.Read lets other readers open the extracted file while it is being read;
            // the 4096-byte buffer is the stream's read buffer size.
            using (FileStream fs = new FileStream(outputPath, FileMode.Open, FileAccess.Read, FileShare.Read, 4096))
            using (StreamReader reader = new StreamReader(fs, Encoding.UTF8))
            {
                jsonContent = await reader.ReadToEndAsync();
            }

            // 驗證內容不為空
            if (string.IsNullOrWhiteSpace(jsonContent))
            {
                throw new InvalidDataException("解壓縮後的檔案內容為空");
            }

            // A missing file or blank content raises an exception above, but malformed JSON comes
            // back as null from here.
            var wordSets = DeserializeFromJson<List<WordSet>>(jsonContent, "List<WordSet>");

            return wordSets;
        }
        catch (Exception)
        {

            throw;
        }
        finally
        {
            // 清理暫存檔案
            if (!string.IsNullOrEmpty(outputPath) && File.Exists(outputPath))
            {
                // The extracted file is deleted first, then the directory itself with a
                // non-recursive Directory.Delete.
                File.Delete(outputPath);
            }
            if (Directory.Exists(tmpDir))
            {
                Directory.Delete(tmpDir);
            }
        }
    }

    /// <summary>
    /// 將 .vws 加密壓縮檔解壓縮，並取出 WordSet.json 內容
    /// </summary>
    /// <param name="vwssInputPath">輸入的 .vws 檔案路徑</param>
    /// <param name="password">解密密碼</param>
    /// <returns>反序列化後的 WordSet 物件</returns>
    public static async Task<WordSet?> ExtractVwsToWordSet(string vwssInputPath, string password)
    {
        // Same flow as ExtractVwssToWordSets, but it asks Extract for "WordSet.json" and reads it
        // with File.ReadAllTextAsync.
        var tmpDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        string outputPath = string.Empty;
        try
        {
            // 直接解壓到暫存資料夾
            outputPath = EncryptedZip.Extract(vwssInputPath, tmpDir, "WordSet.json", password);

            // 檢查檔案是否存在
            if (!File.Exists(outputPath))
            {
                throw new FileNotFoundException($"解壓縮後的檔案不存在");
            }

            // 讀取 JSON 檔案內容
            string jsonContent = await File.ReadAllTextAsync(outputPath, Encoding.UTF8);

            // 驗證內容不為空
            if (string.IsNullOrWhiteSpace(jsonContent))
            {
                throw new InvalidDataException("解壓縮後的檔案內容為空");
            }

            // Deserializes one object rather than a list, so a .vws archive must hold a single
            // JSON object; malformed JSON yields null.
            var wordSet = DeserializeFromJson<WordSet>(jsonContent, "WordSet");

            return wordSet;
        }
        catch (Exception)
        {
            throw;
        }
        finally
        {
            // 清理暫存檔案
            if (!string.IsNullOrEmpty(outputPath) && File.Exists(outputPath))
            {
                File.Delete(outputPath);
            }
            if (Directory.Exists(tmpDir))
            {
                Directory.Delete(tmpDir);
            }
        }
    }
    /// <summary>
    /// 將 .vws stream 加密壓縮檔解壓縮，並取出 WordSet.json 內容
    /// </summary>
    /// <param name="vwssStream">輸入的 .vws 的 stream</param>
    /// <param name="password">解密密碼</param>
    /// <returns>反序列化後的 WordSet 物件</returns>
    public static async Task<WordSet?> ExtractVwsToWordSet(Stream vwssStream, string password)
    {
        // The stream overload differs from the path overload only in what is handed to Extract;
        // the reading, checks and cleanup are the same.
        var tmpDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        string outputPath = string.Empty;
        try
        {
            // 直接解壓到暫存資料夾
            outputPath = EncryptedZip.Extract(vwssStream, tmpDir, "WordSet.json", password);

            // 檢查檔案是否存在
            if (!File.Exists(outputPath))
            {
                throw new FileNotFoundException($"解壓縮後的檔案不存在");
            }

            // 讀取 JSON 檔案內容
            string jsonContent = await File.ReadAllTextAsync(outputPath, Encoding.UTF8);

            // 驗證內容不為空
            if (string.IsNullOrWhiteSpace(jsonContent))
            {
                throw new InvalidDataException("解壓縮後的檔案內容為空");
            }

            var wordSet = DeserializeFromJson<WordSet>(jsonContent, "WordSet");

            return wordSet;
        }
        catch (Exception)
        {
            throw;
        }
        finally
        {
            // 清理暫存檔案
            if (!string.IsNullOrEmpty(outputPath) && File.Exists(outputPath))
            {
                File.Delete(outputPath);
            }
            if (Directory.Exists(tmpDir))
            {
                Directory.Delete(tmpDir);
            }
        }
    }
}
