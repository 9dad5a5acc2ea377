/*
 * Packs one JSON file into a password-protectable ZIP container and reads it back out. Create
 * writes a single Deflate entry at level 9, using AES-256 when a password is given and useAes is
 * true, and traditional PKWARE encryption when only a password is given. Both Extract overloads
 * try SharpZipLib first, which copies out the first file entry whose name matches targetFileName.
 * A ZipException about an unsupported compression method sends the path overload to a
 * System.IO.Compression fallback, while the stream overload returns an empty string. GetFileInfo
 * walks the entries and returns a readable summary instead of throwing on read errors.
 */
using System;
using System.IO;
using System.Text;
using IO = System.IO; // 明確指定使用 System.IO 的 Path
using ICSharpCode.SharpZipLib.Zip;

namespace Pelbenor.ai.Core.Helpers
{
    /// <summary>
    /// VWSS (Pelbenor Workspace) 檔案格式處理器 - 支援密碼保護和 AES 加密
    /// 
    /// 使用範例:
    /// 1. 建立 .vwss 檔案:
    ///    VwssZip.Create("input.json", "output.vwss", "mypassword");
    ///    
    /// 2. 解壓縮 .vwss 檔案:
    ///    string resultPath = VwssZip.Extract("output.vwss", "outputDir", "input.json", "mypassword");
    ///    
    /// 3. 查看檔案資訊:
    ///    string info = VwssZip.GetFileInfo("output.vwss");
    /// </summary>
    public static class VwssZip
    {
        /// <summary>
        /// jsonPath must exist, and the directory of vwssOutPath is created on demand. An empty
        /// password gives an unencrypted archive whatever useAes says; useAes only chooses between
        /// AES-256 and traditional encryption when a password is present.
        /// </summary>
        public static void Create(string jsonPath, string vwssOutPath, string password = "", bool useAes = true)
        {
            if (!File.Exists(jsonPath))
            {
                throw new FileNotFoundException($"找不到檔案: {jsonPath}");
            }

            // 確保輸出目錄存在
            string outputDir = IO.Path.GetDirectoryName(vwssOutPath);
            // GetDirectoryName returns an empty string for a bare name such as "out.vwss", so the
            // current directory is used and nothing is created.
            if (!string.IsNullOrEmpty(outputDir) && !Directory.Exists(outputDir))
            {
                try
                {
                    Directory.CreateDirectory(outputDir);
                }
                catch (Exception ex)
                {
                    // The creation error is wrapped as DirectoryNotFoundException, with the
                    // original exception kept as InnerException.
                    throw new DirectoryNotFoundException($"無法建立輸出目錄 '{outputDir}': {ex.Message}", ex);
                }
            }

            // Only the file name is stored: C:\data\ws.json becomes the entry "ws.json", which is
            // the name Extract later compares against targetFileName.
            string entryName = IO.Path.GetFileName(jsonPath); // 檔案在ZIP中的名稱
            // This is true only when both conditions hold. For example, useAes=true with "" gives
            // false, and the archive then has no encryption at all.
            bool doEncrypt = useAes && !string.IsNullOrEmpty(password);

            try
            {
                // FileMode.Create truncates an existing file at vwssOutPath, so an earlier archive
                // at that path is replaced.
                using (FileStream fs = new FileStream(vwssOutPath, FileMode.Create))
                using (ZipOutputStream zipOutputStream = new ZipOutputStream(fs))
                {
                    zipOutputStream.SetLevel(9); // 最大壓縮率

                    // Password is set in both branches. What differs is whether the entry below
                    // gets an AES key size, and that key size is what selects AES over traditional
                    // encryption for the entry.
                    if (doEncrypt)
                    {
                        zipOutputStream.Password = password;
                    }
                    else if (!string.IsNullOrEmpty(password))
                    {
                        zipOutputStream.Password = password; // 傳統 PKWARE 加密
                    }

                    ZipEntry entry = new ZipEntry(entryName)
                    {
                        DateTime = File.GetLastWriteTime(jsonPath),
                        CompressionMethod = CompressionMethod.Deflated // 明確指定使用標準 Deflate 壓縮
                    };
                    
                    if (doEncrypt)
                    {
                        // 256 selects AES-256. Without it, the entry keeps the stream's
                        // traditional password encryption.
                        entry.AESKeySize = 256; // 設定 AES 密鑰長度
                    }

                    // The password and the entry settings above must already be in place, because
                    // PutNextEntry starts writing this entry.
                    zipOutputStream.PutNextEntry(entry);

                    using (FileStream jsonFileStream = File.OpenRead(jsonPath))
                    {
                        jsonFileStream.CopyTo(zipOutputStream);
                    }

                    // CloseEntry finishes the entry. Disposing zipOutputStream before fs then
                    // completes the archive while the file is still open.
                    zipOutputStream.CloseEntry();
                }
            }
            catch (Exception)
            {
                // 如果建立過程失敗，清理不完整的檔案
                try
                {
                    // The output is deleted so that no half-written archive is left behind. A
                    // failure to delete is swallowed so that the original error is the one that
                    // surfaces.
                    if (File.Exists(vwssOutPath))
                    {
                        File.Delete(vwssOutPath);
                    }
                }
                catch
                {
                    // 忽略清理失敗
                }
                // A bare throw keeps the original stack trace.
                throw; // 重新拋出原始異常
            }
        }

        /// <summary>
        /// The fallback fires only for a ZipException whose message mentions the compression method
        /// or "not supported". Other failures, wrong passwords included, surface as
        /// InvalidDataException from ExtractWithSharpZipLib. When a password was passed, the
        /// fallback throws NotSupportedException, so the fallback can only succeed for unprotected
        /// archives.
        /// </summary>
        public static string Extract(string vwssPath, string outputDirectory, string targetFileName, string password = "")
        {
            try
            {
                return ExtractWithSharpZipLib(vwssPath, outputDirectory, targetFileName, password);
            }
            catch (ZipException ex) when (ex.Message.Contains("compression method") || ex.Message.Contains("not supported"))
            {
                // The warnings go to the console only; no exception is raised for the switch
                // itself.
                Console.WriteLine($"[WARN] SharpZipLib 不支援此檔案格式，降級使用 System.IO.Compression（不支援密碼保護）...");
                Console.WriteLine($"[WARN] 錯誤詳情: {ex.Message}");
                // 降級時不支援密碼，若有密碼需求則拋出例外
                return ExtractWithSystemIOCompression(vwssPath, outputDirectory, targetFileName, password);
            }
        }
        
        /// <summary>
        /// Extract 支援直接從 Stream 解壓縮，避免 SharpZipLib 檔案路徑問題
        /// </summary>
        /// <param name="vwssStream">vwss 檔案串流</param>
        /// <param name="outputDirectory">輸出目錄</param>
        /// <param name="targetFileName">目標檔案名稱</param>
        /// <param name="password">密碼（可選）</param>
        /// <returns>解壓縮後的檔案完整路徑，如果壓縮方法不支援則返回空字串</returns>
        public static string Extract(Stream vwssStream, string outputDirectory, string targetFileName, string password = "")
        {
            // Callers must check for the empty string before treating the result as a path,
            // because this overload has no file-based fallback.
            try
            {
                return ExtractWithSharpZipLib(vwssStream, outputDirectory, targetFileName, password);
            }
            catch (ZipException ex) when (ex.Message.Contains("compression method") || ex.Message.Contains("not supported"))
            {
                Console.WriteLine($"[WARN] SharpZipLib 不支援此檔案格式，降級使用 System.IO.Compression（不支援密碼保護）...");
                Console.WriteLine($"[WARN] 錯誤詳情: {ex.Message}");
                // System.IO.Compression 不支援從 Stream 解壓縮密碼保護檔案，返回空字串
                return "";
            }
        }
        
        /// <summary>
        /// 使用 Stream 進行解壓縮 (避免檔案系統問題)
        /// </summary>
        /// <param name="vwssStream">vwss 檔案串流</param>
        /// <param name="outputDirectory">輸出目錄</param>
        /// <param name="targetFileName">目標檔案名稱</param>
        /// <param name="password">密碼（可選）</param>
        /// <returns>解壓縮後的檔案完整路徑</returns>
        /// <exception cref="InvalidDataException">當找不到指定檔案或密碼錯誤時</exception>
        private static string ExtractWithSharpZipLib(Stream vwssStream, string outputDirectory, string targetFileName, string password = "")
        {
            // 確保輸出目錄存在
            Directory.CreateDirectory(outputDirectory);

            // This stays null unless a matching entry is found, and that null decides the throw at
            // the end of the method.
            string extractedFilePath = null;

            try
            {
                // ZipFile reads the archive's central directory, so the stream has to support
                // seeking.
                using (ZipFile zipFile = new ZipFile(vwssStream))
                {
                    // 設置密碼（如果有的話）
                    if (!string.IsNullOrEmpty(password))
                    {
                        // The password is applied only when it is non-empty. Opening an encrypted
                        // entry without one fails in GetInputStream or during the copy, and the
                        // handlers below map that failure to InvalidDataException.
                        zipFile.Password = password;
                    }

                    // This counts every file entry seen before the loop stops. Its only job is to
                    // tell an archive with no files apart from one that lacks the target.
                    int totalFiles = 0;

                    // 尋找並解壓縮目標檔案
                    foreach (ZipEntry entry in zipFile)
                    {
                        if (entry.IsFile)
                        {
                            totalFiles++;
                            
                            string fileName = IO.Path.GetFileName(entry.Name);
                            
                            // Only the last path segment is compared, ignoring case. For example,
                            // entry "data/WS.JSON" matches targetFileName "ws.json". The first
                            // such entry in archive order wins.
                            if (string.Equals(fileName, targetFileName, StringComparison.OrdinalIgnoreCase))
                            {
                                extractedFilePath = EncryptedZip.EntryPath(outputDirectory, entry.Name);
                                // Any subdirectory in the computed path is created first, because
                                // File.Create fails when the folder is missing.
                                string entryDir = IO.Path.GetDirectoryName(extractedFilePath);
                                
                                // 確保檔案所在的目錄存在
                                if (!string.IsNullOrEmpty(entryDir))
                                {
                                    Directory.CreateDirectory(entryDir);
                                }
                                
                                // 使用更安全的方式解壓縮檔案
                                using (Stream entryStream = zipFile.GetInputStream(entry))
                                using (FileStream outputStream = File.Create(extractedFilePath))
                                {
                                    try 
                                    {
                                        // Decryption and decompression happen during the copy, so
                                        // a wrong password or corrupt data shows up here. The
                                        // wrapper adds the entry name and its key size, for
                                        // example "AES-256" for archives Create made with useAes.
                                        entryStream.CopyTo(outputStream);
                                    }
                                    catch (Exception ex) when (ex.Message.Contains("Invalid password") || 
                                                             ex.Message.Contains("Wrong Central Directory") ||
                                                             ex.Message.Contains("Invalid data") ||
                                                             ex.Message.Contains("No password") ||
                                                             ex.Message.Contains("password for AES") ||
                                                             ex.Message.Contains("password") ||
                                                             ex is InvalidDataException ||
                                                             ex is UnauthorizedAccessException)
                                    {
                                        throw new InvalidDataException($"密碼錯誤或檔案損壞 (條目: {entry.Name}, 加密: {(entry.AESKeySize > 0 ? $"AES-{entry.AESKeySize}" : "可能有密碼保護")})", ex);
                                    }
                                }
                                
                                // 設置檔案時間戳
                                try
                                {
                                    // The entry's stored modification time is copied onto the
                                    // extracted file. A failure here is ignored because the
                                    // content is already written.
                                    File.SetLastWriteTime(extractedFilePath, entry.DateTime);
                                }
                                catch
                                {
                                    // 忽略時間戳設置失敗
                                }
                                
                                // Stopping at the first match means any later entry with the same
                                // name is never extracted.
                                break; // 找到目標檔案後停止搜尋
                            }
                        }
                    }

                    // 檢查是否找到了任何檔案
                    if (totalFiles == 0)
                    {
                        // An archive holding only directory entries, or nothing at all, ends up
                        // here. This InvalidDataException is then caught by the last handler below
                        // and rewrapped with the generic message, with the original kept as
                        // InnerException.
                        throw new InvalidDataException("ZIP 檔案中沒有找到任何檔案");
                    }
                }
            }
            catch (ZipException zipEx) when (zipEx.Message.Contains("compression method") || zipEx.Message.Contains("not supported"))
            {
                // 讓上層處理壓縮方法不支援
                throw;
            }
            catch (ZipException zipEx) when (zipEx.Message.Contains("Invalid password") || 
                                           zipEx.Message.Contains("password for AES") ||
                                           zipEx.Message.Contains("AES"))
            {
                // AES-related ZipExceptions become InvalidDataException, so callers see one
                // exception type for bad passwords.
                throw new InvalidDataException($"密碼錯誤或檔案損壞", zipEx);
            }
            catch (Exception ex) when (ex.Message.Contains("Invalid password") || 
                                     ex.Message.Contains("Wrong Central Directory") ||
                                     ex.Message.Contains("Invalid data") ||
                                     ex.Message.Contains("No password") ||
                                     ex.Message.Contains("password for AES") ||
                                     ex.Message.Contains("password") ||
                                     ex is InvalidDataException ||
                                     ex is UnauthorizedAccessException)
            {
                // This also rewraps the InvalidDataExceptions thrown inside the block. Their
                // specific text is therefore only reachable through InnerException.
                throw new InvalidDataException($"密碼錯誤或檔案損壞", ex);
            }

            // This is reached when file entries exist but none matches targetFileName. The throw
            // sits outside the try, so its message is not rewrapped.
            return extractedFilePath ?? throw new InvalidDataException("解壓縮過程中未找到任何檔案");
        }

        /// <summary>
        /// 原有的解壓縮方法，增強錯誤處理，並支援 AES256 加密
        /// </summary>
        /// <param name="vwssPath">vwss 檔案路徑</param>
        /// <param name="outputDirectory">輸出目錄</param>
        /// <param name="targetFileName">目標檔案名稱</param>
        /// <param name="password">密碼（可選）</param>
        /// <returns>解壓縮後的檔案完整路徑</returns>
        /// <exception cref="FileNotFoundException">當 vwss 檔案不存在時</exception>
        /// <exception cref="InvalidDataException">當找不到指定檔案或 ZIP 格式無效時</exception>
        private static string ExtractWithSharpZipLib(string vwssPath, string outputDirectory, string targetFileName, string password = "")
        {
            // This mirrors the stream version step for step. The differences are this existence
            // check and that ZipFile opens the archive by path.
            if (!File.Exists(vwssPath))
            {
                throw new FileNotFoundException($"找不到檔案: {vwssPath}");
            }

            // 確保輸出目錄存在
            Directory.CreateDirectory(outputDirectory);

            string extractedFilePath = null;

            try
            {
                // The ZipFile owns the file handle for the whole loop and releases it when
                // disposed.
                using (ZipFile zipFile = new ZipFile(vwssPath))
                {
                    // 設置密碼（如果有的話）
                    if (!string.IsNullOrEmpty(password))
                    {
                        zipFile.Password = password;
                    }

                    int totalFiles = 0;

                    // 尋找並解壓縮目標檔案
                    foreach (ZipEntry entry in zipFile)
                    {
                        if (entry.IsFile)
                        {
                            totalFiles++;
                            
                            string fileName = IO.Path.GetFileName(entry.Name);
                            
                            // Matching is the same as in the stream version: file name only,
                            // case-insensitive, first match wins.
                            if (string.Equals(fileName, targetFileName, StringComparison.OrdinalIgnoreCase))
                            {
                                extractedFilePath = EncryptedZip.EntryPath(outputDirectory, entry.Name);
                                string entryDir = IO.Path.GetDirectoryName(extractedFilePath);
                                
                                // 確保檔案所在的目錄存在
                                if (!string.IsNullOrEmpty(entryDir))
                                {
                                    Directory.CreateDirectory(entryDir);
                                }
                                
                                // 使用更安全的方式解壓縮檔案
                                using (Stream entryStream = zipFile.GetInputStream(entry))
                                using (FileStream outputStream = File.Create(extractedFilePath))
                                {
                                    try 
                                    {
                                        // A wrong password or corrupt data surfaces during this
                                        // copy and is wrapped with the entry name and key size.
                                        entryStream.CopyTo(outputStream);
                                    }
                                    catch (Exception ex) when (ex.Message.Contains("Invalid password") || 
                                                             ex.Message.Contains("Wrong Central Directory") ||
                                                             ex.Message.Contains("Invalid data") ||
                                                             ex.Message.Contains("No password") ||
                                                             ex.Message.Contains("password for AES") ||
                                                             ex.Message.Contains("password") ||
                                                             ex is InvalidDataException ||
                                                             ex is UnauthorizedAccessException)
                                    {
                                        throw new InvalidDataException($"密碼錯誤或檔案損壞 (條目: {entry.Name}, 加密: {(entry.AESKeySize > 0 ? $"AES-{entry.AESKeySize}" : "可能有密碼保護")})", ex);
                                    }
                                }
                                
                                // 設置檔案時間戳
                                try
                                {
                                    // The timestamp is best effort; a failure does not undo the
                                    // extraction.
                                    File.SetLastWriteTime(extractedFilePath, entry.DateTime);
                                }
                                catch
                                {
                                    // 忽略時間戳設置失敗
                                }
                                
                                break; // 找到目標檔案後停止搜尋
                            }
                        }
                    }

                    // 檢查是否找到了任何檔案
                    if (totalFiles == 0)
                    {
                        // As in the stream version, this message ends up as the InnerException of
                        // the generic error below.
                        throw new InvalidDataException("ZIP 檔案中沒有找到任何檔案");
                    }
                }
            }
            catch (ZipException zipEx) when (zipEx.Message.Contains("compression method") || zipEx.Message.Contains("not supported"))
            {
                // 讓上層降級處理
                throw;
            }
            catch (ZipException zipEx) when (zipEx.Message.Contains("Invalid password") || 
                                           zipEx.Message.Contains("password for AES") ||
                                           zipEx.Message.Contains("AES"))
            {
                throw new InvalidDataException($"密碼錯誤或檔案損壞", zipEx);
            }
            catch (Exception ex) when (ex.Message.Contains("Invalid password") || 
                                     ex.Message.Contains("Wrong Central Directory") ||
                                     ex.Message.Contains("Invalid data") ||
                                     ex.Message.Contains("No password") ||
                                     ex.Message.Contains("password for AES") ||
                                     ex.Message.Contains("password") ||
                                     ex is InvalidDataException ||
                                     ex is UnauthorizedAccessException)
            {
                throw new InvalidDataException($"密碼錯誤或檔案損壞", ex);
            }

            // A null result here means file entries existed but none had the requested name.
            return extractedFilePath ?? throw new InvalidDataException("解壓縮過程中未找到任何檔案");
        }

        /// <summary>
        /// 使用 System.IO.Compression 解壓縮 vwss 檔案
        /// </summary>
        /// <param name="vwssPath">vwss 檔案路徑</param>
        /// <param name="outputDirectory">輸出目錄</param>
        /// <param name="targetFileName">目標檔案名稱</param>
        /// <param name="password">密碼（不支援，這個版本不支援密碼保護）</param>
        /// <returns>最後解壓縮的檔案完整路徑</returns>
        /// <exception cref="FileNotFoundException">當 vwss 檔案不存在時</exception>
        /// <exception cref="NotSupportedException">當嘗試解壓密碼保護檔案時</exception>
        /// <exception cref="InvalidDataException">當解壓縮失敗或找不到檔案時</exception>
        private static string ExtractWithSystemIOCompression(string vwssPath, string outputDirectory, string targetFileName, string password = "")
        {
            // This is used only as the fallback for archives SharpZipLib cannot decompress, and it
            // receives the caller's original arguments.
            if (!File.Exists(vwssPath))
            {
                throw new FileNotFoundException($"找不到檔案: {vwssPath}");
            }

            // Any password is rejected up front because this API cannot decrypt. A protected
            // archive with an unsupported method therefore ends in NotSupportedException.
            if (!string.IsNullOrEmpty(password))
            {
                throw new NotSupportedException("System.IO.Compression 不支援密碼保護的 ZIP 檔案");
            }

            // 確保輸出目錄存在
            Directory.CreateDirectory(outputDirectory);

            // This holds the path of each extracted entry in turn, so after the loop it names the
            // last one.
            string extractedFilePath = null;

            try
            {
                // Unlike the SharpZipLib path, every file entry is extracted here. For example,
                // entries a.json then b.json both land on disk, and the b.json path is returned.
                using (System.IO.Compression.ZipArchive archive = System.IO.Compression.ZipFile.OpenRead(vwssPath))
                {
                    // 解壓縮所有檔案
                    foreach (System.IO.Compression.ZipArchiveEntry entry in archive.Entries)
                    {
                        // Entries ending in a slash or backslash are directories and are skipped.
                        // Their folders are created when files beneath them are written.
                        if (entry.FullName.EndsWith("/") || entry.FullName.EndsWith("\\"))
                        {
                            continue;
                        }

                        extractedFilePath = EncryptedZip.EntryPath(outputDirectory, entry.FullName);
                        string entryDir = IO.Path.GetDirectoryName(extractedFilePath);
                        
                        // 確保檔案所在的目錄存在
                        if (!string.IsNullOrEmpty(entryDir))
                        {
                            // Creating the folder first keeps ExtractToFile from failing on a
                            // nested entry path.
                            Directory.CreateDirectory(entryDir);
                        }
                        
                        // 解壓縮檔案
                        System.IO.Compression.ZipFileExtensions.ExtractToFile(entry, extractedFilePath, overwrite: true);
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure, IO errors included, becomes InvalidDataException with the
                // original message appended.
                throw new InvalidDataException($"使用 System.IO.Compression 解壓縮失敗: {ex.Message}", ex);
            }

            // Null here means the archive held only directory entries, or no entries at all.
            if (extractedFilePath == null)
            {
                throw new InvalidDataException("ZIP 檔案中沒有找到任何檔案");
            }

            return extractedFilePath;
        }

        /// <summary>
        /// 獲取 vwss 檔案資訊，增強錯誤處理
        /// </summary>
        /// <param name="vwssPath">vwss 檔案路徑</param>
        /// <returns>檔案資訊字串</returns>
        /// <exception cref="FileNotFoundException">當檔案不存在時</exception>
        public static string GetFileInfo(string vwssPath)
        {
            // No password is supplied; the summary is built from entry headers.
            if (!File.Exists(vwssPath))
            {
                throw new FileNotFoundException($"找不到檔案: {vwssPath}");
            }

            StringBuilder info = new StringBuilder();
            info.AppendLine($"檔案: {IO.Path.GetFileName(vwssPath)}");
            // N0 adds group separators, for example 12345 becomes "12,345" in an en-US culture.
            info.AppendLine($"大小: {new FileInfo(vwssPath).Length:N0} bytes");
            
            try
            {
                // ZipInputStream reads the entries front to back from their local headers, rather
                // than from the central directory that ZipFile uses.
                using (FileStream fs = new FileStream(vwssPath, FileMode.Open, FileAccess.Read))
                using (ZipInputStream zipStream = new ZipInputStream(fs))
                {
                    ZipEntry entry;
                    int fileCount = 0;
                    long totalOriginalSize = 0;
                    
                    while ((entry = zipStream.GetNextEntry()) != null)
                    {
                        if (entry.IsFile)
                        {
                            fileCount++;
                            // The sizes are summed across all file entries and reported after the
                            // loop.
                            totalOriginalSize += entry.Size;
                            info.AppendLine($"包含檔案: {entry.Name}");
                            info.AppendLine($"  原始大小: {entry.Size:N0} bytes");
                            info.AppendLine($"  壓縮大小: {entry.CompressedSize:N0} bytes");
                            // For a 1000-byte entry compressed to 250 bytes, this gives (1 -
                            // 250/1000) * 100 = 75.0%. An entry of size 0 shows 0 so that nothing
                            // is divided by zero.
                            info.AppendLine($"  壓縮比: {(entry.Size > 0 ? (1.0 - (double)entry.CompressedSize / entry.Size) * 100 : 0):F1}%");
                            // Any entry without an AES key size gets the same fallback text,
                            // unencrypted ones included.
                            info.AppendLine($"  加密: {(entry.AESKeySize > 0 ? $"AES-{entry.AESKeySize}" : "可能有密碼保護")}");
                            info.AppendLine($"  修改時間: {entry.DateTime}");
                        }
                    }
                    
                    info.AppendLine($"檔案總數: {fileCount}");
                    info.AppendLine($"總原始大小: {totalOriginalSize:N0} bytes");
                }
            }
            catch (Exception ex)
            {
                // Read errors are appended rather than thrown. The caller still gets the name and
                // size lines plus every entry read before the failure.
                info.AppendLine($"讀取檔案資訊時發生錯誤: {ex.Message}");
            }

            return info.ToString();
        }
    }
}
