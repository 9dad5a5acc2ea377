/*
 * Persists an optional custom translation service as an enabled flag plus an endpoint and token,
 * both empty by default.
 */
using Nucs.JsonSettings;
using Windows.Storage;

namespace Pelbenor.ai.Core.Settings;

public partial class CustomTranslationServiceSettings : JsonSettings
{
    public override string FileName { get; set; } = "CustomTranslationServiceSettings.json";

    public bool IsEnabled { get; set; }
    public string Endpoint { get; set; } = "";
    public string Token { get; set; } = "";
}
