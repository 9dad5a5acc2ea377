using com.dormetro.windows.suncake.enums;
using com.dormetro.windows.suncake.utils;
using Pelbenor.ai.Core.Features.CloudTranslation.Interfaces;
using Pelbenor.ai.Core.Features.CloudTranslation.Models;
using Pelbenor.ai.Core.Features.CloudTranslation.Services;
using Pelbenor.ai.Core.Models;

namespace Pelbenor.ai.Core.Features.CloudTranslation
{
    /// <summary>
    /// Module for Cloud Translation feature using Suncake ResellerConnector
    /// </summary>
    public class CloudTranslationModule : IDisposable
	{
        /// <summary>
        /// Created in the constructor and owned here; Dispose detaches the handlers and disposes
        /// it.
        /// </summary>
        private readonly ICloudTranslationService _translationService;
        private LicenseModeEnum _licenseMode;
        private ApiSiteEnum _apiSite;
        private string _token = string.Empty;
        /// <summary>
        /// The channel that the next connect will use. Disconnect, close and a failed
        /// CheckValidChannel set it to null. Event handlers change it in place.
        /// </summary>
        private ChannelInfo? _currentChannel;
        /// <summary>
        /// Never assigned in this class, so it stays null unless set elsewhere.
        /// </summary>
        private List<LanguageEnum> _languages;
        private bool _enableTts;
		/// <summary>
		/// Persists the selected channel together with the token.
		/// </summary>
		private Core.Services.CloudTranslationSettingsService _cloudTranslationSettingsService;
		/// <summary>
		/// Event raised when translation result is received.
		/// </summary>
		public event EventHandler<TranslationResultEventArgs>? TranslationResultReceived;

        /// <summary>
        /// Gets the current channel, or null if not connected to a channel.
        /// </summary>
        public ChannelInfo? CurrentChannel => _currentChannel;

        /// <summary>
        /// Gets the list of languages supported by the current channel.
        /// </summary>
        public List<LanguageEnum> Languages => _languages;

        /// <summary>
        /// Gets whether TTS (Text-to-Speech) is enabled.
        /// </summary>
        public bool EnableTts => _enableTts;

        /// <summary>
        /// Initializes a new instance of the CloudTranslationModule class
        /// </summary>
        public CloudTranslationModule()
        {
            // Handlers are attached right after the service is created. Dispose removes the same
            // three, so adding one here means removing it there too.
            _translationService = new CloudTranslationService();
            _cloudTranslationSettingsService = new Core.Services.CloudTranslationSettingsService();
            _translationService.TranslationResultReceived += OnTranslationResultReceived;
            _translationService.TranslationViewerSizeReceived += OnTranslationViewerSizeReceived;
            _translationService.RefreshTimeReceived += OnRefreshTimeReceived;
        }

        /// <summary>
        /// Sets the license mode (normal or PLPE).
        /// Must be called before initializing the service.
        /// </summary>
        public void SetLicenseMode(LicenseModeEnum licenseMode)
        {
            // Kept locally because GetViewerPageHost chooses its domain from this value.
            _licenseMode = licenseMode;
            _translationService.SetLicenseMode(licenseMode);
        }

        /// <summary>
        /// Sets the API site.
        /// Must be called before initializing the service.
        /// </summary>
        public void SetApiSite(ApiSiteEnum apiSite)
        {
            // Kept locally for viewer host selection and for the flag used in SaveChannelAsync.
            _apiSite = apiSite;
            _translationService.SetApiSite(apiSite);
        }

        /// <summary>
        /// Sets the token for authentication.
        /// Must be called before initializing the service.
        /// </summary>
        public void SetToken(string token)
        {
            // Cached for SaveChannelAsync; connect calls take their own token argument.
            _token = token;
            _translationService.SetToken(token);
        }

        /// <summary>
        /// Gets all available channels
        /// </summary>
        /// <returns>List of available channels</returns>
        public async Task<List<ChannelInfo>> GetChannelsAsync()
        {
            try
            {
                // Any failure, network or auth, comes back as an empty list, so callers cannot
                // tell "no channels" from an error.
                return await _translationService.GetChannelsAsync();
            }
            catch (Exception)
            {
                return new List<ChannelInfo>();
            }
        }

        /// <summary>
        /// Creates a new channel
        /// </summary>
        /// <param name="title">Channel title</param>
        /// <param name="viewerCountLimit">Viewer count limit</param>
        /// <param name="genders">Available voice genders for the channel</param>
        /// <param name="languages">Languages for the channel</param>
        /// <param name="is_fgs">FGS flag for the channel</param>
        /// <returns>Created channel info</returns>
        public async Task<ChannelInfo> CreateChannelAsync(
            string title, 
            int viewerCountLimit, 
            VoiceGenderEnum[] genders, 
            LanguageEnum[] languages, 
            bool is_fgs,
            CustomizedLicenseEnum customizedLicense
            )
        {
            try
            {
                return await _translationService.CreateChannelAsync(title, viewerCountLimit, genders, languages, is_fgs,customizedLicense);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Modifies an existing channel
        /// </summary>
        /// <param name="channel">Channel to modify</param>
        /// <param name="newTitle">New title</param>
        /// <param name="newViewerCountLimit">New viewer count limit</param>
        /// <param name="newLanguages">New languages</param>
        public async Task ModifyChannelAsync(ChannelInfo channel, string newTitle, int newViewerCountLimit, LanguageEnum[] newLanguages)
        {
            // Checked before the Id, so a bad title, a limit of 0 or less, or no languages is
            // reported first. A null newLanguages array throws NullReferenceException, not
            // ArgumentException.
            if (string.IsNullOrEmpty(newTitle) || newViewerCountLimit <= 0 || newLanguages.Length == 0)
            {
                throw new ArgumentException("Problems caused by parameters.");
            }

            if (string.IsNullOrWhiteSpace(channel.Id))
            {
                throw new ArgumentException("Channel Id cannot be empty.");
            }

            try
            {
                await _translationService.ModifyChannelAsync(channel, newTitle, newViewerCountLimit, newLanguages);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Deletes a channel.
        /// </summary>
        public async Task DeleteChannelAsync(ChannelInfo channel)
        {
            if (string.IsNullOrWhiteSpace(channel.Id))
            {
                throw new ArgumentException("Channel Id cannot be empty.");
            }

            await _translationService.DeleteChannelAsync(
                channel.Id);
        }
        /// <summary>
        /// Purges a channel.
        /// </summary>
        /// <param name="channel">Channel to purge</param>
        public async Task PurgeAsync(ChannelInfo channel)
        {
            if (string.IsNullOrWhiteSpace(channel.Id))
            {
                throw new ArgumentException("Channel Id cannot be empty.");
            }

            await _translationService.PurgeAsync(channel.Id);
        }

        /// <summary>
        /// Triggers a summary for the channel.
        /// </summary>
        /// <param name="channel">Channel to summarize</param>
        /// <returns>Success flag and message</returns>
        public async Task<(bool, string)> TriggerSummaryAsync(ChannelInfo channel)
        {
            // Unlike delete and purge, this reports problems as a (false, message) tuple instead
            // of throwing; whitespace-only ids pass this check.
            if (string.IsNullOrEmpty(channel.Id))
            {
                return (false, "Channel id is empty");
            }

            try
            {
                return await _translationService.TriggerSummaryAsync(channel.Id);
            }
            catch (Exception ex)
            {
                return (false, ex.Message);
            }
        }

        /// <summary>
        /// Connect to current channel
        /// </summary>
        /// <param name="token">Authentication token</param>
        /// <returns>True if connection successful</returns>
        public async Task<bool> ConnectToCurrentChannelAsync(string token)
        {
            // Returns false without trying when no channel is selected or the token is empty. A
            // failed connection throws from ConnectToChannelAsync and does not return false.
            if (_currentChannel == null)
            {
                return false;
            }

            if (string.IsNullOrEmpty(token))
            {
                return false;
            }

            await ConnectToChannelAsync(_currentChannel, token);
            return true;
        }

        /// <summary>
        /// Updates current channel info from server refresh.
        /// This keeps the selected channel's title/capacity/languages in sync
        /// with the latest server data.
        /// </summary>
        public void UpdateCurrentChannel(ChannelInfo channel)
        {
            if (channel == null)
            {
                return;
            }

            if (_currentChannel == null)
            {
                return;
            }

            if (_currentChannel.Id != channel.Id)
            {
                return;
            }

            // Changes the shared instance in place, so anything holding CurrentChannel sees the
            // new values without a new object.
            if (_currentChannel.Title != channel.Title)
            {
                _currentChannel.Title = channel.Title;
            }

            if (_currentChannel.Capacity != channel.Capacity)
            {
                _currentChannel.Capacity = channel.Capacity;
            }

            // If either side is null the languages are treated as changed. A null incoming list
            // becomes an empty array, so Languages is never left null by this method.
            bool languagesChanged = _currentChannel.Languages is null ||
                                    channel.Languages is null ||
                                    !_currentChannel.Languages.SequenceEqual(channel.Languages);

            if (languagesChanged)
            {
                // Copies the array so later changes to the incoming channel do not reach the
                // current one.
                _currentChannel.Languages = channel.Languages?.ToArray() ?? Array.Empty<LanguageEnum>();
            }
        }

        /// <summary>
        /// Explicitly selects a channel for the next connection, then reconnects.
        /// </summary>
        public async Task<bool> SelectChannelAndConnectAsync(string token, ChannelInfo channel)
        {
            // Selects the channel before connecting; if the token is empty the channel stays
            // selected even though false is returned.
            _currentChannel = channel;
            return await ConnectToCurrentChannelAsync(token);
        }

        /// <summary>
        /// Builds the host for the public current-channel viewer page.
        /// PLPE is rewritten to environment-aware viewer domains.
        /// </summary>
        public string GetViewerPageHost()
        {
            // Develop and PP2 share one PLPE host, and every other site uses the default PLPE
            // host.
            if (_licenseMode == LicenseModeEnum.Enterprise)
            {
                return _apiSite switch
                {
                    ApiSiteEnum.Developer => "live.plpe.viewer.example",
                    ApiSiteEnum.PreProduction => "live.plpe.viewer.example",
                    _ => "live.lpe.viewer.example"
                };
            }

            return _apiSite switch
            {
                ApiSiteEnum.Developer => "dev-live.viewer.example",
                ApiSiteEnum.PreProduction => "pp2-live.viewer.example",
                _ => "live.viewer.example"
            };
        }

        public string GetViewerPageUri()
        {
            return $"https://{GetViewerPageHost()}/";
        }

        /// <summary>
        /// Connect to a specific channel's translation service
        /// </summary>
        /// <param name="channelInfo">Channel information to connect to</param>
        /// <param name="token">Authentication token</param>
        public async Task ConnectToChannelAsync(ChannelInfo channelInfo, string token)
        {
            if (channelInfo == null)
            {
                throw new ArgumentNullException(nameof(channelInfo));
            }

            // The token goes both into the query string and to the service call; it is not
            // URL-escaped here.
            var wsUrl = API.GetUrl($"channels/{channelInfo.Id}/ws/?t={token}");

            // Convert http/https and protocol-relative URLs to ws/wss.
            wsUrl = WebSocketClient.NormalizeWebSocketUrl(wsUrl);

            await _translationService.ConnectToTranslationServiceAsync(wsUrl, token);
        }

        /// <summary>
        /// Translates a sentence by sending translation requests for all channel languages except the source.
        /// </summary>
        /// <param name="eventId">Live segment id used for the translation request</param>
        /// <param name="sentence">Sentence with speaker, text, and locale information</param>
        /// <param name="isCompleteSentence">Whether this is a complete (committed) sentence</param>
        /// <param name="pretranslatedDictionary">Optional dictionary of pretranslated text by language</param>
		/// <param name="willTranslate">Languages to translate; see ICloudTranslationService.SendTranslationRequestAsync</param>
		public async Task TranslateSentenceAsync(
			string eventId,
			Pelbenor.ai.Core.Models.Sentence sentence,
			bool isCompleteSentence,
			Dictionary<string, string>? pretranslatedDictionary = null,
			string[]? willTranslate = null)
		{
			// Parse the display text locale string into a LanguageEnum — the source language.
			if (!Core.Extensions.EnumExtensions.TryParseFromEnumMember<LanguageEnum>(sentence.TextLocale ?? string.Empty, out var sourceLanguage))
			{
				// Sentences whose TextLocale does not parse to a LanguageEnum, including null, are
				// dropped silently with no request sent.
				return;
			}

			await _translationService.SendTranslationRequestAsync(
				eventId,
				sentence,
				isCompleteSentence,
				sourceLanguage,
				pretranslatedDictionary,
				willTranslate);
		}

		public async Task UpdateMessageAsync(string eventId, Pelbenor.ai.Core.Models.Sentence sentence)
		{
			// Parse the display text locale string into a LanguageEnum — the source language.
			if (!Core.Extensions.EnumExtensions.TryParseFromEnumMember<LanguageEnum>(sentence.TextLocale ?? string.Empty, out var sourceLanguage))
			{
				return;
			}

			await _translationService.UpdateMessageAsync(eventId, sentence, sourceLanguage);
		}

		/// <summary>
		/// Updates the stored translation of a sentence for one language.
		/// </summary>
		public async Task UpdateSentenceTranslationAsync(
			string eventId,
			Pelbenor.ai.Core.Models.Sentence sentence,
			string translationLocale)
		{
			await _translationService.UpdateSentenceTranslationAsync(eventId, sentence, translationLocale);
		}

		public async Task UpdateLicenseCustomizationAsync(CustomizedLicenseEnum customizedLicense)
		{
			await _translationService.UpdateLicenseCustomizationAsync(customizedLicense);
		}

		/// <summary>
		/// Publishes a speaker update event. Entries of <paramref name="speakerTable"/>
		/// with a null value are left out of the outbound payload.
		/// </summary>
		public async Task UpdateSpeakerInfoAsync(
			string eventId,
			Dictionary<string, string?>? speakerTable = null,
			Dictionary<string, int>? colorIndexTable = null,
			string? from = null,
			string? to = null,
			string? messageId = null)
		{
			// Null means no speaker table was given; an empty dictionary means one was given but
			// every value was null. The service gets these as different inputs.
			Dictionary<string, string>? filtered = null;
			if (speakerTable is not null)
			{
				filtered = new Dictionary<string, string>(speakerTable.Count);
				foreach (var kv in speakerTable)
				{
					if (kv.Value is not null) filtered[kv.Key] = kv.Value;
				}
			}
			await _translationService.UpdateSpeakerInfoAsync(eventId, filtered, colorIndexTable, from, to, messageId);
		}

		public async Task SetTtsEnabled(bool isEnabled)
		{
			// Store the TTS enabled state in the module
			_enableTts = isEnabled;

			// Set TTS enabled in the translation service
			await _translationService.SetTtsEnabled(isEnabled);
		}

		public async Task DisconnectAsync()
        {
            await _translationService.DisconnectAsync();
            // Cleared only after the service disconnects; if DisconnectAsync throws, the channel
            // stays selected.
            _currentChannel = null;
		}

        private void OnTranslationResultReceived(object? sender, TranslationResultEventArgs e)
        {
            TranslationResultReceived?.Invoke(this, e);
        }

        private void OnTranslationViewerSizeReceived(object? sender, int viewerSize)
        {
            // Update current channel viewer count
            if (_currentChannel != null)
            {
                // Viewer-count and refresh events arriving with no channel selected are ignored.
                _currentChannel.ViewrCount = viewerSize;
            }
        }

        private void OnRefreshTimeReceived(object? sender, DateTime refreshTime)
        {
            // Update current channel expiration time
            if (_currentChannel != null)
            {
                // The expiry is the server refresh time plus 3 days, e.g. a refresh at 10:00 gives
                // expiry at 10:00 three days later. CheckValidChannel compares this against
                // DateTime.UtcNow.
                _currentChannel.ExpiresAt = refreshTime.AddSeconds(3 * 24 * 3600);
            }
        }

        /// <summary>
        /// Checks if currently connected to a translation service
        /// </summary>
        public bool IsConnected()
        {
            return _translationService.IsConnected();
        }


        /// <summary>
        /// Clears the current channel and saves the cleared selection
        /// </summary>
        /// <returns>Task</returns>
        public async Task CloseChannelAsync()
        {
            _currentChannel = null;
            // Saving null stores the cleared selection so it is not restored on the next start.
            await SaveChannelAsync(null);
        }

        public async Task SaveChannelAsync(ChannelInfo? channel)
        {
            // The flag passed as isPLPE comes from the API site being Production, not from
            // _licenseMode.
            bool isPLPE = _apiSite == ApiSiteEnum.Production;
            await _cloudTranslationSettingsService.SaveChannelAsync(isPLPE, _token, channel);
        }

        /// <summary>
        /// Checks whether the selected channel still has at least one day left
        /// before expiration. If not, the cached channel is cleared.
        /// </summary>
        /// <returns>True when the selected channel is still valid.</returns>
        public bool CheckValidChannel()
        {
            if (_currentChannel != null)
            {
                // If ExpiresAt is not UTC, the difference is off by the local offset.
                var timeDiff = _currentChannel.ExpiresAt - DateTime.UtcNow ;
                // Require more than 24 hours remaining before allowing the cached channel
                // to be reused.
                if (timeDiff.TotalSeconds > 24 * 3600)
                    return true;
                // With 24 hours or less remaining, for example 23.5 hours, the cached channel is
                // dropped from memory only; the saved copy is not changed here.
                _currentChannel = null;
            }
            return false;
        }

        /// <summary>
        /// Releases resources used by the module
        /// </summary>
        public void Dispose()
        {
            // Safe to call more than once for the handlers, but the service's Dispose is called
            // again on each call.
            if (_translationService != null)
            {
                _translationService.TranslationResultReceived -= OnTranslationResultReceived;
                _translationService.TranslationViewerSizeReceived -= OnTranslationViewerSizeReceived;
                _translationService.RefreshTimeReceived -= OnRefreshTimeReceived;
                _translationService.Dispose();
            }
        }
    }
}
