/*
 * Keeps one object of type T in a JSON file with a ".bak" sibling, so reads and writes survive
 * corrupt or half-written files. Load, LoadAsync, SaveAsync and DeleteAsync each hold the
 * instance's one-slot semaphore, so calls through one instance never overlap. SaveAsync writes a
 * uniquely named temp file and then swaps it in, and the previous file becomes the backup. A load
 * that cannot parse the main file copies the backup over it and parses that instead. A missing
 * file, a null result or an unreadable backup all yield a fresh new T().
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Pelbenor.ai.Core.Helpers;

public class SafeJsonManagerAsync<T> where T : class, new()
{
    public string FilePath { get; }
    /// <summary>
    /// For example, "settings.json" gives "settings.json.bak".
    /// </summary>
    public string BackupPath => FilePath + ".bak";

    /// <summary>
    /// The lock belongs to each instance, so two managers pointed at the same path do not block
    /// each other.
    /// </summary>
    private readonly SemaphoreSlim _semaphore = new(1, 1);

    public SafeJsonManagerAsync(string filePath)
    {
        FilePath = filePath;
    }

    public T Load()
    {
        _semaphore.Wait();
        try
        {
            // A missing main file returns a default even when a backup exists; the backup is only
            // used when parsing fails.
            if (!File.Exists(FilePath))
                return new T();

            string json = File.ReadAllText(FilePath);

            try
            {
                var data = JsonConvert.DeserializeObject<T>(json);
                // JSON text "null" deserializes to null, which is replaced by a default so callers
                // never get null.
                if (data == null)
                {
                    data = new T();
                }
                return data;
            }
            catch (JsonException)
            {
                if (File.Exists(BackupPath))
                {
                    // The backup overwrites the main file before it is parsed, so the main file is
                    // replaced even if the backup is also corrupt. Exceptions other than
                    // JsonException, such as I/O errors, propagate after the semaphore is
                    // released.
                    File.Copy(BackupPath, FilePath, true);
                    string backupJson = File.ReadAllText(FilePath);
                    try
                    {
                        var data = JsonConvert.DeserializeObject<T>(backupJson);
                        if (data == null)
                        {
                            data = new T();
                        }
                        return data;
                    }
                    catch (JsonException)
                    {
                        Console.WriteLine("[!] Backup file is also corrupted, returning default");
                        return new T();
                    }
                }
                else
                {
                    Console.WriteLine("[!] Load failed, no valid backup found");
                    return new T();
                }
            }
        }
        finally
        {
            _semaphore.Release();
        }
    }

    /// <summary>
    /// Same steps and fallbacks as Load, but it waits on the semaphore and reads the files
    /// asynchronously.
    /// </summary>
    public async Task<T> LoadAsync()
    {
        await _semaphore.WaitAsync().ConfigureAwait(false);
        try
        {
            if (!File.Exists(FilePath))
                return new T();

            string json = await File.ReadAllTextAsync(FilePath).ConfigureAwait(false);

            try
            {
                var data = JsonConvert.DeserializeObject<T>(json);
                if (data == null)
                {
                    data = new T();
                }
                return data;
            }
            catch (JsonException)
            {
                if (File.Exists(BackupPath))
                {
                    File.Copy(BackupPath, FilePath, true);
                    string backupJson = await File.ReadAllTextAsync(FilePath).ConfigureAwait(false);
                    try
                    {
                        var data = JsonConvert.DeserializeObject<T>(backupJson);
                        if (data == null)
                        {
                            data = new T();
                        }
                        return data;
                    }
                    catch (JsonException)
                    {
                        Console.WriteLine("[!] Backup file is also corrupted, returning default");
                        return new T();
                    }
                }
                else
                {
                    Console.WriteLine("[!] Load failed, no valid backup found");
                    return new T();
                }
            }
        }
        finally
        {
            _semaphore.Release();
        }
    }

    public async Task SaveAsync(T data)
    {
        // Serialization runs before taking the lock so the lock is held only for file work; enums
        // are written as their names, not numbers.
        var settings = new JsonSerializerSettings
        {
            Converters = { new StringEnumConverter() }
        };
        string json = JsonConvert.SerializeObject(data, settings);

        await _semaphore.WaitAsync().ConfigureAwait(false);
        try
        {
            string directory = Path.GetDirectoryName(FilePath);
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            // Clears temp files left by earlier saves that stopped before the swap, so they do not
            // pile up.
            CleanupOrphanedTempFiles();

            string tempPath = $"{FilePath}.{Guid.NewGuid():N}.tmp";
            await File.WriteAllTextAsync(tempPath, json, Encoding.UTF8).ConfigureAwait(false);

            if (File.Exists(FilePath))
            {
                // Read-only attributes are cleared first so the replace is not refused for a
                // read-only target or backup.
                ClearReadOnlyIfExists(FilePath);
                ClearReadOnlyIfExists(BackupPath);
                // In one step the temp file becomes FilePath and the old FilePath becomes
                // BackupPath.
                File.Replace(tempPath, FilePath, BackupPath);
            }
            else
            {
                // On a first save there is no previous file, so no backup is made.
                File.Move(tempPath, FilePath);
            }
        }
        finally
        {
            _semaphore.Release();
        }
    }

    /// <summary>
    /// Best effort: any failure is swallowed and the attribute is left unchanged.
    /// </summary>
    private static void ClearReadOnlyIfExists(string path)
    {
        try
        {
            if (!File.Exists(path)) return;
            var attrs = File.GetAttributes(path);
            if ((attrs & FileAttributes.ReadOnly) != 0)
            {
                File.SetAttributes(path, attrs & ~FileAttributes.ReadOnly);
            }
        }
        catch { }
    }

    private void CleanupOrphanedTempFiles()
    {
        try
        {
            string? directory = Path.GetDirectoryName(FilePath);
            if (string.IsNullOrEmpty(directory) || !Directory.Exists(directory))
                return;

            string fileName = Path.GetFileName(FilePath);
            string prefix = fileName + ".";
            // The wildcard also matches names like "data.json2.tmp"; the prefix check keeps only
            // "data.json.<…>.tmp", compared ignoring case.
            foreach (string path in Directory.GetFiles(directory, fileName + "*.tmp"))
            {
                if (!Path.GetFileName(path).StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                    continue;
                try
                {
                    ClearReadOnlyIfExists(path);
                    File.Delete(path);
                }
                catch { }
            }
        }
        catch { }
    }

    /// <summary>
    /// Runs without the semaphore. It overwrites the backup with the current file and does nothing
    /// if the file is missing.
    /// </summary>
    public void CopyToBackup()
    {
        if (File.Exists(FilePath))
        {
            File.Copy(FilePath, BackupPath, true);
        }
    }

    /// <summary>
    /// Errors are logged, not thrown. Passing false keeps the backup, so a later load that fails to
    /// parse could still restore it.
    /// </summary>
    public async Task DeleteAsync(bool deleteBackup = true)
    {
        await _semaphore.WaitAsync().ConfigureAwait(false);
        try
        {
            if (File.Exists(FilePath))
            {
                ClearReadOnlyIfExists(FilePath);
                File.Delete(FilePath);
            }
            CleanupOrphanedTempFiles();
            if (deleteBackup && File.Exists(BackupPath))
            {
                ClearReadOnlyIfExists(BackupPath);
                File.Delete(BackupPath);
            }
        }
        catch (Exception ex)
        {
            App.LogException(ex, nameof(DeleteAsync));
        }
        finally
        {
            _semaphore.Release();
        }
    }
}
