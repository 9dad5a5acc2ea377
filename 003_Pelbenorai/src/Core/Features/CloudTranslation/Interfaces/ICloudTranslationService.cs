/*
 * Declares a disposable cloud-translation channel service. SetLicenseMode, SetApiSite and SetToken
 * configure it, and the channel methods list, create, change, delete and purge channels by id.
 * ConnectToTranslationServiceAsync takes a uri and a token; IsConnected and DisconnectAsync report
 * on and end that connection. The eventId calls send sentences, translations and speaker data, and
 * the three events deliver results, viewer sizes and refresh times.
 */
using com.dormetro.windows.suncake.enums;
using Pelbenor.ai.Core.Features.CloudTranslation.Models;
using Pelbenor.ai.Core.Models;

namespace Pelbenor.ai.Core.Features.CloudTranslation.Interfaces;

/// <summary>
/// The cloud-translation channel service that CloudTranslationModule drives: channel REST calls
/// and the channel's WebSocket.
/// </summary>
public interface ICloudTranslationService : IDisposable
{
    event EventHandler<TranslationResultEventArgs> TranslationResultReceived;

    event EventHandler<int> TranslationViewerSizeReceived;

    event EventHandler<DateTime> RefreshTimeReceived;

    void SetLicenseMode(LicenseModeEnum licenseMode);

    void SetApiSite(ApiSiteEnum apiSite);

    void SetToken(string token);

    Task<List<ChannelInfo>> GetChannelsAsync();

    /// <summary>
    /// Genders and languages are passed as arrays. The new channel comes back as a ChannelInfo, the
    /// same type GetChannelsAsync lists and ModifyChannelAsync takes.
    /// </summary>
    Task<ChannelInfo> CreateChannelAsync(string title, int viewerCountLimit, VoiceGenderEnum[] genders,
        LanguageEnum[] languages, bool is_fgs, CustomizedLicenseEnum customizedLicense);

    Task ModifyChannelAsync(ChannelInfo channel, string newTitle, int newViewerCountLimit, LanguageEnum[] newLanguages);

    Task DeleteChannelAsync(string channelId);

    Task PurgeAsync(string channelId);

    Task<(bool Success, string Message)> TriggerSummaryAsync(string channelId);

    Task ConnectToTranslationServiceAsync(string uri, string token);

    /// <summary>
    /// Sends a sentence for translation. <paramref name="willTranslate"/> lists the target locales;
    /// null or empty translates into every language of the channel.
    /// </summary>
    Task SendTranslationRequestAsync(string eventId, Sentence sentence, bool isCompleteSentence,
        LanguageEnum sourceLanguage, Dictionary<string, string> pretranslatedDictionary = null,
        string[] willTranslate = null);

    Task UpdateMessageAsync(string eventId, Sentence sentence, LanguageEnum sourceLanguage);

    /// <summary>
    /// Sends one translation of a sentence, chosen by its locale, while UpdateMessageAsync sends
    /// the sentence itself with its source language.
    /// </summary>
    Task UpdateSentenceTranslationAsync(string eventId, Sentence sentence, string translationLocale);

    Task UpdateLicenseCustomizationAsync(CustomizedLicenseEnum customizedLicense);

    Task UpdateSpeakerInfoAsync(string eventId, Dictionary<string, string>? speakerTable = null,
        Dictionary<string, int>? colorIndexTable = null, string? from = null, string? to = null,
        string? messageId = null);

    Task SetTtsEnabled(bool isEnabled);

    bool IsConnected();

    Task DisconnectAsync();
}
