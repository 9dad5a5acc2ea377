namespace Pelbenor.ai.Core.Services.Contracts;

/// <summary>
/// Named settings kept on this machine (theme, preferred languages, ...).
/// </summary>
public interface ILocalSettingsService
{
    Task<T?> ReadSettingAsync<T>(string key);

    Task SaveSettingAsync<T>(string key, T value);
}
