/*
 * Reads and writes typed settings through a dictionary of key to JSON text, loaded from the
 * settings file on first use and then kept in memory. Every read and save takes the same semaphore
 * and loads the file if needed. Each save rewrites the whole file with the updated dictionary.
 */
using Newtonsoft.Json;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services.Contracts;

namespace Pelbenor.ai.Core.Services;

/// <summary>
/// Keeps named settings in one JSON file (LocalSettingsOptions: the user's local data folder and
/// LocalSettings.json), each value stored as its own JSON text.
/// </summary>
internal class LocalSettingsService : ILocalSettingsService
{
    private readonly IFileService _fileService;
    private readonly LocalSettingsOptions _options;
    /// <summary>
    /// A semaphore is used rather than lock because the guarded code awaits. It also keeps two
    /// first calls from loading the file twice.
    /// </summary>
    private readonly SemaphoreSlim _lock = new(1, 1);
    private Dictionary<string, string>? _settings;

    public LocalSettingsService(IFileService fileService, LocalSettingsOptions? options = null)
    {
        _fileService = fileService;
        _options = options ?? new LocalSettingsOptions();
        _options.ApplicationDataFolder ??= PathHelper.UserLocalDataFolder;
        _options.LocalSettingsFile ??= "LocalSettings.json";
    }

    private async Task InitializeAsync()
    {
        // A null result from Read starts an empty dictionary. Once set, the dictionary is never
        // reloaded, so later outside edits to the file are not seen.
        _settings ??= await Task.Run(() => _fileService.Read<Dictionary<string, string>>(_options.ApplicationDataFolder, _options.LocalSettingsFile))
            ?? new Dictionary<string, string>();
    }

    public async Task<T?> ReadSettingAsync<T>(string key)
    {
        await _lock.WaitAsync();
        try
        {
            await InitializeAsync();
            // A missing key gives default(T), for example 0 for int or null for a class.
            return _settings!.TryGetValue(key, out var json) ? JsonConvert.DeserializeObject<T>(json) : default;
        }
        finally
        {
            _lock.Release();
        }
    }

    public async Task SaveSettingAsync<T>(string key, T value)
    {
        await _lock.WaitAsync();
        try
        {
            await InitializeAsync();
            // Each value is stored as its own JSON text: true becomes "true" and the string abc
            // becomes "\"abc\"". A reader must therefore ask for the same type that was saved.
            _settings![key] = JsonConvert.SerializeObject(value);
            await Task.Run(() => _fileService.Save(_options.ApplicationDataFolder, _options.LocalSettingsFile, _settings));
        }
        finally
        {
            _lock.Release();
        }
    }
}
