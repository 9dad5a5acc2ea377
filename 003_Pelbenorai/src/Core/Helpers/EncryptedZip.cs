/*
 * Builds and reads password-protected ZIP archives with SharpZipLib. Archives are written either
 * from one file to a path or from a whole directory tree into a byte array, and AES-256 is set per
 * entry only when a password is given and AES is requested. Reading goes three ways: copying one
 * named file out of an archive path or stream, unpacking every entry of an in-memory archive, or
 * building a text summary of the entries. Every extracted entry name passes through EntryPath,
 * which refuses names that resolve outside the output directory. During single-file extraction,
 * password-like failures become InvalidDataException, and the path-based Extract switches to
 * System.IO.Compression when SharpZipLib reports an unsupported compression method.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Zip.Compression;

namespace Pelbenor.ai.Core.Helpers;

/// <summary>
/// ZIP 加密工具類別
/// 使用 ICSharpCode.SharpZipLib.NETStandard 函式庫，支援 AES 加密（對應 .NET 10）
/// 
/// 支援功能：
/// 1. 創建 AES 加密的 ZIP 檔案
/// 2. 解壓縮加密的 ZIP 檔案
/// 3. 支援 Stream 和 byte[] 兩種輸出格式
/// 4. 支援檔案和目錄兩種輸入方式
/// 
/// 使用範例：
/// // 創建加密 ZIP 檔案
/// EncryptedZip.Create(jsonFilePath, zipOutputPath, password);
/// 
/// // 從目錄創建加密 ZIP
/// byte[] zipBytes = await EncryptedZip.CreateFromDirectoryAsync(directoryPath, password);
/// 
/// // 解壓縮加密 ZIP 檔案
/// string extractedPath = EncryptedZip.Extract(zipPath, outputDirectory, "filename.json", password);
/// </summary>
public static class EncryptedZip
{
    /// <summary>
    /// 建立加密的 ZIP 檔案（SharpZipLib）
    /// </summary>
    /// <param name="jsonPath">要壓縮的 JSON 檔案路徑</param>
    /// <param name="outPath">輸出的 ZIP 檔案路徑</param>
    /// <param name="password">壓縮密碼，預設為空字串</param>
    /// <param name="useAes">是否使用 AES 加密，預設為 true</param>
    /// <exception cref="FileNotFoundException">當輸入檔案不存在時拋出</exception>
    /// <exception cref="DirectoryNotFoundException">當輸出目錄不存在時拋出</exception>
    public static void Create(string jsonPath, string outPath, string password = "", bool useAes = true)
    {
        // Checked before touching the output, so a missing source never creates or truncates
        // outPath.
        if (!File.Exists(jsonPath))
        {
            throw new FileNotFoundException($"找不到檔案: {jsonPath}");
        }

        string? directory = Path.GetDirectoryName(outPath);
        // An empty directory means outPath is a bare file name relative to the current directory,
        // so nothing needs creating.
        if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
        {
            try
            {
                Directory.CreateDirectory(directory);
            }
            catch (Exception ex)
            {
                // Any creation failure (permissions, invalid path) is reported as
                // DirectoryNotFoundException, with the original kept as the inner exception.
                throw new DirectoryNotFoundException($"無法建立輸出目錄 '{directory}': {ex.Message}", ex);
            }
        }

        // Only the file name is stored as the entry name, so the archive holds a single top-level
        // entry with no folders.
        string fileName = Path.GetFileName(jsonPath);

        // AES needs a key derived from a password, so an empty password turns AES off whatever
        // useAes says; with a password and useAes false, the password still applies through the
        // library's classic ZIP encryption.
        bool shouldUseAes = useAes && !string.IsNullOrEmpty(password);

        // FileMode.Create below overwrites any existing file at outPath; if anything fails, the
        // catch deletes whatever was written.
        try
        {
            // 建立檔案串流
            using (FileStream fileStream = new FileStream(outPath, FileMode.Create))
            {
                using (var zipStream = new ZipOutputStream(fileStream))
                {
                    // Level 9 is the strongest Deflate setting, trading speed for size.
                    zipStream.SetLevel(9);

                    if (!string.IsNullOrEmpty(password))
                    {
                        // Set before PutNextEntry, because encryption is set up for each entry as
                        // it is opened.
                        zipStream.Password = password;
                    }

                    // The entry timestamp comes from the source file's local last-write time, so
                    // extraction can restore it.
                    var entry = new ZipEntry(fileName)
                    {
                        DateTime = File.GetLastWriteTime(jsonPath),
                        CompressionMethod = CompressionMethod.Deflated,
                    };
                    
                    // 使用 AES 加密
                    if (shouldUseAes)
                    {
                        // The key size is set on each entry; leaving it at zero keeps the entry
                        // out of AES.
                        entry.AESKeySize = 256; // AES-256
                    }

                    // Writes the local header; the entry's data must follow before CloseEntry.
                    zipStream.PutNextEntry(entry);

                    // 寫入檔案資料
                    using (FileStream inputStream = File.OpenRead(jsonPath))
                    {
                        inputStream.CopyTo(zipStream);
                    }

                    // Finishes the entry's compressed data; disposing zipStream afterwards writes
                    // the central directory.
                    zipStream.CloseEntry();
                }
            }
        }
        catch (Exception)
        {
            // 發生錯誤時清理可能建立的不完整檔案
            try
            {
                // Removes the partial archive so a failed call leaves no half-written ZIP; a file
                // that already existed at outPath was truncated by then and is removed too.
                if (File.Exists(outPath))
                {
                    File.Delete(outPath);
                }
            }
            catch { /* 忽略清理時的錯誤 */ }
            
            // A bare throw keeps the original exception and its stack trace.
            throw;
        }
    }

    /// <summary>
    /// 從記憶體中的目錄內容建立加密的 ZIP（返回 byte[]）
    /// </summary>
    /// <param name="sourceDir">來源目錄路徑</param>
    /// <param name="password">壓縮密碼，預設為空字串</param>
    /// <param name="useAes">是否使用 AES 加密，預設為 true</param>
    /// <returns>加密的 ZIP 檔案內容</returns>
    public static async Task<byte[]> CreateFromDirectoryAsync(string sourceDir, string password = "", bool useAes = true)
    {
        if (!Directory.Exists(sourceDir))
        {
            throw new DirectoryNotFoundException($"找不到目錄: {sourceDir}");
        }

        // Same AES rule as Create: no password means no AES.
        bool shouldUseAes = useAes && !string.IsNullOrEmpty(password);
        
        // Collects files from every subfolder; empty folders produce no entries, and a tree with
        // no files gives an archive with no entries.
        string[] allFiles = Directory.GetFiles(sourceDir, "*", SearchOption.AllDirectories);
        (string relativePath, DateTime lastWrite, byte[] contents)[] fileContents = new (string, DateTime, byte[])[allFiles.Length];
        
        // Everything is read into memory first with async reads; the archive is then written
        // synchronously from these buffers, so memory holds all file contents plus the archive.
        for (int i = 0; i < allFiles.Length; i++)
        {
            string file = allFiles[i];
            // Example: sourceDir C:\data and file C:\data\sub\a.json give sub/a.json; backslashes
            // become the forward slashes that ZIP entry names use.
            string relativePath = Path.GetRelativePath(sourceDir, file).Replace('\\', '/');
            DateTime lastWrite = File.GetLastWriteTime(file);
            byte[] contents = await File.ReadAllBytesAsync(file);
            
            fileContents[i] = (relativePath, lastWrite, contents);
        }

        using var memoryStream = new MemoryStream();
        // IsStreamOwner = false keeps memoryStream open when the zip stream is disposed, so
        // ToArray below can still read it.
        using (var zipStream = new ZipOutputStream(memoryStream) { IsStreamOwner = false })
        {
            zipStream.SetLevel(9);
            if (!string.IsNullOrEmpty(password))
            {
                zipStream.Password = password;
            }
            
            foreach (var (relativePath, lastWrite, contents) in fileContents)
            {
                var entry = new ZipEntry(relativePath)
                {
                    DateTime = lastWrite,
                    CompressionMethod = CompressionMethod.Deflated
                };
                
                if (shouldUseAes)
                {
                    entry.AESKeySize = 256;
                }

                zipStream.PutNextEntry(entry);
                // Writes the whole buffer as the entry's data; a zero-length file yields an empty
                // entry.
                zipStream.Write(contents, 0, contents.Length);
                zipStream.CloseEntry();
            }
        } // 確保 ZipOutputStream 被正確釋放

        // Read only after the inner using block ends, because the central directory is written on
        // disposal and the bytes would be incomplete before that.
        return memoryStream.ToArray();
    }

    /// <summary>
    /// 從 ZIP 檔案中解壓縮並返回指定檔案的路徑（SharpZipLib）
    /// </summary>
    /// <param name="zipPath">ZIP 檔案路徑</param>
    /// <param name="outputDirectory">解壓縮輸出目錄</param>
    /// <param name="targetFileName">目標檔案名稱（不含路徑）</param>
    /// <param name="password">解壓縮密碼，預設為空字串</param>
    /// <returns>解壓縮後的檔案完整路徑</returns>
    public static string Extract(string zipPath, string outputDirectory, string targetFileName, string password = "")
    {
        try
        {
            return ExtractWithSharpZipLib(zipPath, outputDirectory, targetFileName, password);
        }
        catch (ZipException zipEx) when (zipEx.Message.Contains("compression method") || zipEx.Message.Contains("not supported"))
        {
            // Reached only when the SharpZipLib message mentions an unsupported compression
            // method; other ZipExceptions propagate to the caller.
            Console.WriteLine("[WARN] SharpZipLib 不支援此檔案格式，降級使用 System.IO.Compression（不支援密碼保護）...");
            Console.WriteLine($"[WARN] 錯誤詳情: {zipEx.Message}");
            // The fallback throws NotSupportedException when password is non-empty, so only
            // archives without a password can succeed here.
            return ExtractWithSystemIOCompression(zipPath, outputDirectory, targetFileName, password);
        }
    }

    /// <summary>
    /// 從已載入記憶體/串流的 ZIP 檔案解壓縮指定內容（SharpZipLib）
    /// </summary>
    /// <param name="zipStream">ZIP 檔案串流</param>
    /// <param name="outputDirectory">解壓縮輸出目錄</param>
    /// <param name="targetFileName">目標檔案名稱（不含路徑）</param>
    /// <param name="password">解壓縮密碼，預設為空字串</param>
    /// <returns>解壓縮後的檔案完整路徑</returns>
    public static string Extract(Stream zipStream, string outputDirectory, string targetFileName, string password = "")
    {
        try
        {
            return ExtractWithSharpZipLib(zipStream, outputDirectory, targetFileName, password);
        }
        catch (ZipException zipEx) when (zipEx.Message.Contains("compression method") || zipEx.Message.Contains("not supported"))
        {
            Console.WriteLine("[WARN] SharpZipLib 不支援此檔案格式，降級使用 System.IO.Compression（不支援密碼保護）...");
            Console.WriteLine($"[WARN] 錯誤詳情: {zipEx.Message}");
            // Returns an empty string instead of a path in this case; callers must check for it.
            return "";
        }
    }

    /// <summary>
    /// 將 ZIP bytes 解壓縮到指定目錄（並保留相對路徑）
    /// </summary>
    /// <param name="zipBytes">ZIP 檔案內容</param>
    /// <param name="outputDirectory">解壓縮輸出目錄</param>
    /// <param name="password">解壓縮密碼，預設為空字串</param>
    public static void ExtractAllToDirectory(byte[] zipBytes, string outputDirectory, string password = "")
    {
        // Created first, so the root exists even when the archive has no file entries.
        Directory.CreateDirectory(outputDirectory);

        using var memoryStream = new MemoryStream(zipBytes);
        // ZipFile reads the central directory, which gives random access to each entry.
        using var zip = new ZipFile(memoryStream);
        
        if (!string.IsNullOrEmpty(password))
        {
            zip.Password = password;
        }

        foreach (ZipEntry entry in zip)
        {
            // Directory entries are skipped; their folders are created below from the file paths
            // instead.
            if (!entry.IsFile) continue;

            // Entry names use '/', which is converted to the local separator before EntryPath
            // checks that the result stays under outputDirectory; a name that escapes throws and
            // stops the whole extraction, leaving files already written in place.
            string outputPath = EntryPath(outputDirectory, entry.Name.Replace('/', Path.DirectorySeparatorChar));
            string? directoryName = Path.GetDirectoryName(outputPath);

            if (!string.IsNullOrEmpty(directoryName))
            {
                Directory.CreateDirectory(directoryName);
            }

            using Stream zipEntryStream = zip.GetInputStream(entry);
            using FileStream outputStream = File.Create(outputPath);
            // File.Create overwrites any existing file at the same path.
            zipEntryStream.CopyTo(outputStream);
        }
    }

    /// <summary>
    /// 獲取 ZIP 檔案資訊
    /// </summary>
    /// <param name="zipPath">ZIP 檔案路徑</param>
    /// <returns>ZIP 檔案資訊字串</returns>
    public static string GetFileInfo(string zipPath)
    {
        // Only a missing file throws; any later read failure is appended to the text instead.
        if (!File.Exists(zipPath))
        {
            throw new FileNotFoundException($"找不到檔案: {zipPath}");
        }

        var info = new System.Text.StringBuilder();
        info.AppendLine($"檔案: {Path.GetFileName(zipPath)}");
        info.AppendLine($"大小: {new FileInfo(zipPath).Length:N0} bytes");
        
        try
        {
            using (var fileStream = new FileStream(zipPath, FileMode.Open, FileAccess.Read))
            {
                // Entries are read in order from their local headers; if an exception occurs
                // part-way, the lines already appended are kept and an error line is added.
                using (var zipInputStream = new ZipInputStream(fileStream))
                {
                    ZipEntry? entry;
                    int fileCount = 0;
                    long totalSize = 0;
                    
                    while ((entry = zipInputStream.GetNextEntry()) != null)
                    {
                        if (entry.IsFile)
                        {
                            fileCount++;
                            // totalSize sums the uncompressed sizes of file entries only.
                            totalSize += entry.Size;
                            info.AppendLine($"包含檔案: {entry.Name}");
                            info.AppendLine($"  原始大小: {entry.Size:N0} bytes");
                            info.AppendLine($"  壓縮大小: {entry.CompressedSize:N0} bytes");
                            // Percentage saved: Size 1000 and CompressedSize 250 give (1 - 0.25) *
                            // 100 = 75.0%; Size 0 shows 0 to avoid dividing by zero.
                            info.AppendLine($"  壓縮比: {(entry.Size > 0 ? (1.0 - (double)entry.CompressedSize / entry.Size) * 100 : 0):F1}%");
                            // A non-zero AESKeySize is shown as, for example, AES-256; any other
                            // entry gets the generic possibly-protected label.
                            info.AppendLine($"  加密: {(entry.AESKeySize > 0 ? "AES-" + entry.AESKeySize : "可能有密碼保護")}");
                            info.AppendLine($"  修改時間: {entry.DateTime}");
                        }
                    }
                    
                    info.AppendLine($"檔案總數: {fileCount}");
                    info.AppendLine($"總原始大小: {totalSize:N0} bytes");
                }
            }
        }
        catch (Exception ex)
        {
            // Errors are reported inside the returned text, so callers get partial information
            // instead of an exception.
            info.AppendLine($"讀取檔案資訊時發生錯誤: {ex.Message}");
        }

        return info.ToString();
    }

    #region 私有輔助方法

    /// <summary>
    /// 使用 SharpZipLib 從串流解壓縮
    /// </summary>
    private static string ExtractWithSharpZipLib(Stream zipStream, string outputDirectory, string targetFileName, string password = "")
    {
        // The output directory is created before the archive is opened, even if no entry ends up
        // matching.
        Directory.CreateDirectory(outputDirectory);
        string? extractedFilePath = null;

        try
        {
            using (var zip = new ZipFile(zipStream))
            {
                if (!string.IsNullOrEmpty(password))
                {
                    zip.Password = password;
                }

                // Counts file entries up to and including the match; it ends at 0 only if the
                // archive has no file entries at all.
                int totalFiles = 0;

                foreach (ZipEntry entry in zip)
                {
                    if (!entry.IsFile) continue;

                    totalFiles++;

                    // Compares only the name part, ignoring case: entry data/Config.json matches
                    // targetFileName config.json. The first match wins, and later entries with the
                    // same name are ignored.
                    if (string.Equals(Path.GetFileName(entry.Name), targetFileName, StringComparison.OrdinalIgnoreCase))
                    {
                        // Keeps the entry's folder path under outputDirectory; EntryPath throws if
                        // the name would land outside it.
                        extractedFilePath = EntryPath(outputDirectory, entry.Name);

                        string? directoryName = Path.GetDirectoryName(extractedFilePath);
                        if (!string.IsNullOrEmpty(directoryName))
                        {
                            Directory.CreateDirectory(directoryName);
                        }

                        // Decryption and inflation happen as the entry is read, so a wrong
                        // password can surface when the stream is opened or during CopyTo; both
                        // are covered by the message filters.
                        using (Stream zipEntryStream = zip.GetInputStream(entry))
                        using (FileStream outputStream = File.Create(extractedFilePath))
                        {
                            try
                            {
                                zipEntryStream.CopyTo(outputStream);
                            }
                            catch (Exception ex) when (IsPasswordException(ex))
                            {
                                // Adds the entry name and encryption kind to help diagnose which
                                // entry failed.
                                throw new InvalidDataException($"密碼錯誤或檔案損壞 (條目: {entry.Name}, 加密: {(entry.AESKeySize > 0 ? "AES-" + entry.AESKeySize : "可能有密碼保護")})", ex);
                            }
                        }

                        try
                        {
                            // Restores the archived timestamp; a failure here does not fail the
                            // extraction.
                            File.SetLastWriteTime(extractedFilePath, entry.DateTime);
                        }
                        catch { /* 忽略修改時間設定失敗 */ }

                        // Stops after the first match, so only one file is written.
                        break;
                    }
                }

                // Separates an archive with no files from one whose files exist but none matched,
                // which is handled at the return.
                if (totalFiles == 0)
                {
                    throw new InvalidDataException("ZIP 檔案中沒有找到任何檔案");
                }
            }
        }
        catch (ZipException zipEx) when (zipEx.Message.Contains("compression method") || zipEx.Message.Contains("not supported"))
        {
            // Rethrown unchanged and ahead of the password filters, so Extract's own filter still
            // recognises it and chooses the fallback.
            throw;
        }
        catch (ZipException zipEx) when (zipEx.Message.Contains("Invalid password") || zipEx.Message.Contains("password for AES") || zipEx.Message.Contains("AES"))
        {
            // A ZipException whose message mentions AES or a password becomes
            // InvalidDataException, so callers see one exception type for these cases.
            throw new InvalidDataException("密碼錯誤或檔案損壞", zipEx);
        }
        catch (Exception ex) when (IsPasswordException(ex))
        {
            // Other exceptions accepted by IsPasswordException's message and type checks get the
            // same wrapping.
            throw new InvalidDataException("密碼錯誤或檔案損壞", ex);
        }

        // Null here means file entries exist but none had the target name.
        return extractedFilePath ?? throw new InvalidDataException("解壓縮過程中未找到任何檔案");
    }

    /// <summary>
    /// 使用 SharpZipLib 從檔案路徑解壓縮
    /// </summary>
    private static string ExtractWithSharpZipLib(string zipPath, string outputDirectory, string targetFileName, string password = "")
    {
        // Checked up front, so a missing path raises FileNotFoundException rather than a library
        // error.
        if (!File.Exists(zipPath))
        {
            throw new FileNotFoundException($"找不到檔案: {zipPath}");
        }

        Directory.CreateDirectory(outputDirectory);
        string? extractedFilePath = null;

        try
        {
            // Opens the archive from the path; the rest mirrors the stream overload step for step,
            // including the first-match rule and the exception mapping.
            using (var zip = new ZipFile(zipPath, (StringCodec?)null))
            {
                if (!string.IsNullOrEmpty(password))
                {
                    zip.Password = password;
                }

                int totalFiles = 0;

                foreach (ZipEntry entry in zip)
                {
                    if (!entry.IsFile) continue;

                    totalFiles++;

                    if (string.Equals(Path.GetFileName(entry.Name), targetFileName, StringComparison.OrdinalIgnoreCase))
                    {
                        extractedFilePath = EntryPath(outputDirectory, entry.Name);

                        string? directoryName = Path.GetDirectoryName(extractedFilePath);
                        if (!string.IsNullOrEmpty(directoryName))
                        {
                            Directory.CreateDirectory(directoryName);
                        }

                        using (Stream zipEntryStream = zip.GetInputStream(entry))
                        using (FileStream outputStream = File.Create(extractedFilePath))
                        {
                            try
                            {
                                zipEntryStream.CopyTo(outputStream);
                            }
                            catch (Exception ex) when (IsPasswordException(ex))
                            {
                                throw new InvalidDataException($"密碼錯誤或檔案損壞 (條目: {entry.Name}, 加密: {(entry.AESKeySize > 0 ? "AES-" + entry.AESKeySize : "可能有密碼保護")})", ex);
                            }
                        }

                        try
                        {
                            File.SetLastWriteTime(extractedFilePath, entry.DateTime);
                        }
                        catch { /* 忽略修改時間設定失敗 */ }

                        break;
                    }
                }

                if (totalFiles == 0)
                {
                    throw new InvalidDataException("ZIP 檔案中沒有找到任何檔案");
                }
            }
        }
        catch (ZipException zipEx) when (zipEx.Message.Contains("compression method") || zipEx.Message.Contains("not supported"))
        {
            // Kept as a ZipException so Extract(string, ...) can switch to System.IO.Compression.
            throw;
        }
        catch (ZipException zipEx) when (zipEx.Message.Contains("Invalid password") || zipEx.Message.Contains("password for AES") || zipEx.Message.Contains("AES"))
        {
            throw new InvalidDataException("密碼錯誤或檔案損壞", zipEx);
        }
        catch (Exception ex) when (IsPasswordException(ex))
        {
            throw new InvalidDataException("密碼錯誤或檔案損壞", ex);
        }

        return extractedFilePath ?? throw new InvalidDataException("解壓縮過程中未找到任何檔案");
    }

    /// <summary>
    /// 使用 System.IO.Compression 解壓縮（無密碼支援，作為最後手段）
    /// </summary>
    private static string ExtractWithSystemIOCompression(string zipPath, string outputDirectory, string targetFileName, string password = "")
    {
        if (!File.Exists(zipPath))
        {
            throw new FileNotFoundException($"找不到檔案: {zipPath}");
        }

        // System.IO.Compression cannot decrypt, so a non-empty password stops here before anything
        // is written.
        if (!string.IsNullOrEmpty(password))
        {
            throw new NotSupportedException("System.IO.Compression 不支援密碼保護的 ZIP 檔案");
        }

        Directory.CreateDirectory(outputDirectory);
        string? extractedFilePath = null;

        try
        {
            using (var archive = System.IO.Compression.ZipFile.OpenRead(zipPath))
            {
                // Unlike the SharpZipLib path, every entry is extracted, not only the target; the
                // returned path is that of the last entry written.
                foreach (var entry in archive.Entries)
                {
                    // Names ending in a separator are directory entries and are skipped.
                    if (entry.FullName.EndsWith("/") || entry.FullName.EndsWith("\\")) continue;

                    extractedFilePath = EntryPath(outputDirectory, entry.FullName);

                    string? directoryName = Path.GetDirectoryName(extractedFilePath);
                    if (!string.IsNullOrEmpty(directoryName))
                    {
                        Directory.CreateDirectory(directoryName);
                    }

                    // The third argument, true, overwrites existing files.
                    System.IO.Compression.ZipFileExtensions.ExtractToFile(entry, extractedFilePath, true);
                }
            }
        }
        catch (Exception ex)
        {
            // Any failure, including an EntryPath rejection, is wrapped with the original message.
            throw new InvalidDataException("使用 System.IO.Compression 解壓縮失敗: " + ex.Message, ex);
        }

        // Null only when the archive held no file entries.
        return extractedFilePath ?? throw new InvalidDataException("ZIP 檔案中沒有找到任何檔案");
    }

    /// <summary>
    /// 條目在輸出目錄內的路徑；超出輸出目錄的條目名稱不解壓縮
    /// </summary>
    internal static string EntryPath(string outputDirectory, string entryName)
    {
        // The full path of the output folder with exactly one trailing separator, so a sibling
        // such as out2 cannot pass the prefix check for out.
        string root = Path.GetFullPath(outputDirectory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        string path = Path.Combine(outputDirectory, entryName);
        // Example: with outputDirectory out, entry ../x.json resolves to the parent of out, fails
        // StartsWith and throws, and a rooted entry name replaces the folder in Path.Combine and
        // fails the same way. Entry sub/a.json resolves under out, and the combined, possibly
        // relative path is returned. The ordinal comparison is case-sensitive.
        return Path.GetFullPath(path).StartsWith(root, StringComparison.Ordinal) ? path : throw new InvalidDataException($"條目路徑超出輸出目錄: {entryName}");
    }

    /// <summary>
    /// 檢查是否為密碼相關的通用異常
    /// </summary>
    private static bool IsPasswordException(Exception ex)
    {
        // Matching uses case-sensitive substrings of the message plus two exception types: since
        // "password" is in the list, any message containing that word counts, and every
        // InvalidDataException or UnauthorizedAccessException counts whatever its message.
        string msg = ex.Message;
        return msg.Contains("Invalid password") ||
               msg.Contains("Wrong Central Directory") ||
               msg.Contains("Invalid data") ||
               msg.Contains("No password") ||
               msg.Contains("password for AES") ||
               msg.Contains("password") ||
               ex is InvalidDataException ||
               ex is UnauthorizedAccessException;
    }

    #endregion
}
