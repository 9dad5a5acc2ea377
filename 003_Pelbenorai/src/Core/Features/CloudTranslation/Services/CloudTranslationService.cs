/*
 * Wraps the SunCake channel REST calls and one WebSocket connection used for live translation.
 * Channel methods call the static Channels API and check its result. On failure most of them log
 * and throw ArgumentException, but listing returns an empty list and summary returns a failure
 * tuple. ConnectToTranslationServiceAsync must run first, because it creates the WebSocketClient
 * that every send method reads from _webSocketClient; the send methods throw
 * InvalidOperationException while it is null. Each send builds a dictionary, serializes it with
 * System.Text.Json and logs a failed send instead of throwing. Incoming messages are parsed with
 * Newtonsoft into viewer-size and refresh-time events, and _connectionLock with _isDisconnecting
 * coordinates connect, disconnect and dispose.
 */
using static com.dormetro.windows.suncake.api.V1;
using static com.dormetro.windows.suncake.dto.channelDTO;
using com.dormetro.windows.suncake.enums;
using com.dormetro.windows.suncake.utils;
using com.dormetro.windows.suncake.structs;
using Pelbenor.ai.Core.Extensions;
using Pelbenor.ai.Core.Features.CloudTranslation.Interfaces;
using Pelbenor.ai.Core.Features.CloudTranslation.Models;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Models;
using System.Net.WebSockets;
using System.Text.Json;
using Newtonsoft.Json.Linq;
using EnumExtensions = Pelbenor.ai.Core.Extensions.EnumExtensions;

namespace Pelbenor.ai.Core.Features.CloudTranslation.Services;

/// <summary>
/// SunCake雲端翻譯服務實作
/// </summary>
public class CloudTranslationService : ICloudTranslationService, IDisposable
{
    /// <summary>
    /// The single live client. It is replaced or cleared only inside _connectionLock, while the
    /// send methods read it once without the lock and then use that local copy.
    /// </summary>
    private WebSocketClient _webSocketClient;
    /// <summary>
    /// Guards every swap of _webSocketClient and every change of _isDisconnecting, so connect,
    /// disconnect and dispose see the two in a consistent state.
    /// </summary>
    private readonly object _connectionLock = new object();
    /// <summary>
    /// True only while DisconnectAsync runs. ConnectToTranslationServiceAsync checks it before
    /// creating a client and again after ConnectAsync returns, and gives up if it is set.
    /// </summary>
    private volatile bool _isDisconnecting;
    /// <summary>
    /// Set once by Dispose and never cleared; after that DisconnectAsync returns immediately.
    /// </summary>
    private volatile bool _disposed;

    private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

    public event EventHandler<TranslationResultEventArgs> TranslationResultReceived;

    /// <summary>
    /// Raised from OnWebSocketMessageReceived with the integer value of a viewer_size field.
    /// </summary>
    public event EventHandler<int> TranslationViewerSizeReceived;

    /// <summary>
    /// Raised with the refreshed_at field of a WebSocket message, read as Unix seconds.
    /// </summary>
    public event EventHandler<DateTime> RefreshTimeReceived;

    #region 授權函式

    /// <summary>
    /// 設定授權模式
    /// </summary>
    /// <param name="licenseMode">授權模式</param>
    public void SetLicenseMode(LicenseModeEnum licenseMode)
    {
        // Forwards to API and keeps no state in this instance; SetApiSite and SetToken below do
        // the same.
        API.SetLicenseMode(licenseMode);
    }

    /// <summary>
    /// 設定連接站台
    /// </summary>
    /// <param name="apiSite">連接站台</param>
    public void SetApiSite(ApiSiteEnum apiSite)
    {
        API.SetApiSite(apiSite);
    }

    /// <summary>
    /// 設置Azure授權Token
    /// </summary>
    /// <param name="token">Token</param>
    public void SetToken(string token)
    {
        API.SetToken(token);
    }

    #endregion

    #region 頻道函式

    /// <summary>
    /// 獲取頻道列表
    /// </summary>
    /// <returns>頻道列表</returns>
    public async Task<List<ChannelInfo>> GetChannelsAsync()
    {
        try
        {
            var result = await Channels.GetChannels();

            // A failed call with a non-null result is logged. A null result, or a success whose
            // data is not a JArray, falls through to the empty list without any log.
            if (result != null && result.Value.isSuccess)
            {
                var dataObj = result.Value.data;

                // 檢查是否為陣列
                if (dataObj is JArray jArray)
                {
                    // Sorted newest first because LastActivity holds each channel's refreshed_at.
                    // Channels refreshed at 10:00 and 11:00 come back in the order 11:00, 10:00.
                    return ParseFromJArray(jArray).OrderByDescending(channel => channel.LastActivity).ToList();
                }
            }
            else if (result != null)
            {
                Logger.Error($"GetChannelsAsync Failed => {result?.message}");
            }
        }
        catch (Exception ex)
        {
            Logger.Error($"GetChannelsAsync Exception => {ex.Message}");
        }

        // Every failure path, exceptions included, ends here, so callers get an empty list and
        // never an exception.
        return new List<ChannelInfo>();
    }

    /// <summary>
    /// Builds a ChannelInfo from each JSON object and drops any entry that lacks a required field
    /// or fails to parse. The result keeps the array's order and may be shorter than the input.
    /// </summary>
    private static List<ChannelInfo> ParseFromJArray(JArray jsonArray)
    {
        var channels = new List<ChannelInfo>();

        foreach (var channelId in jsonArray)
        {
            // Non-object entries, such as bare strings or numbers, are skipped with a console
            // message instead of a logger entry.
            if (channelId is not JObject obj)
            {
                Console.WriteLine("跳過非物件項目");
                continue;
            }

            try
            {
                var languages = new List<LanguageEnum>();

                // === Required 欄位 ===
                var id = obj["id"]?.ToString() ?? string.Empty;
                // id, code, capacity, title, refreshed_at, is_fgs, languages and expired_at are
                // all required. A missing, blank or unparsable value skips the whole channel
                // through continue.
                if (string.IsNullOrWhiteSpace(id)) continue;

                var code = obj["code"]?.ToString() ?? string.Empty;
                if (string.IsNullOrWhiteSpace(code)) continue;

                var capacityToken = obj["capacity"];
                // Capacity must parse as a positive int, so "0", "-5" and "abc" all drop the
                // channel. It is read through ToString, so both a JSON number 50 and a string "50"
                // pass.
                if (capacityToken == null || !int.TryParse(capacityToken.ToString(), out var capacity) ||
                    capacity <= 0)
                {
                    continue;
                }

                var viewerCountLimit = capacity;
                var title = obj["title"]?.ToString() ?? string.Empty;
                if (string.IsNullOrWhiteSpace(title)) continue;

                var refreshToken = obj["refreshed_at"];
                // DateTime.TryParse reads the text with the current culture. The parsed value
                // becomes LastActivity, which drives the sort in GetChannelsAsync.
                if (refreshToken == null || !DateTime.TryParse(refreshToken.ToString(), out var refreshTime))
                    continue;

                var lastActivity = refreshTime;

                var fgsToken = obj["is_fgs"];
                // bool.TryParse runs on the token's string form. A JSON true becomes "True" and
                // parses, while 1 or "yes" do not, so the channel is skipped.
                if (fgsToken == null || !bool.TryParse(fgsToken.ToString(), out var isFGS)) continue;

                var languagesToken = obj["languages"];
                if (languagesToken == null || !languagesToken.HasValues) continue;

                try
                {
                    // ToObject throws if an element cannot become a string, and the catch below
                    // turns that into skipping the channel.
                    var langArray = languagesToken.ToObject<string[]>();
                    if (langArray == null || langArray.Length == 0) continue;

                    // Unknown language codes are dropped without a log. Only an empty JSON array
                    // skips the channel, so a channel whose codes all fail is still created, with
                    // an empty language array.
                    foreach (var lang in langArray)
                    {
                        // 嘗試轉換字串為LanguageEnum
                        if (EnumExtensions.TryParseFromEnumMember(lang, out LanguageEnum langEnum))
                        {
                            languages.Add(langEnum);
                        }
                    }
                }
                catch (Exception)
                {
                    // This continue leaves the inner try and moves the outer foreach on to the
                    // next entry.
                    continue;
                }

                var expiredToken = obj["expired_at"];
                if (expiredToken == null || !DateTime.TryParse(expiredToken.ToString(), out var expiredTime)) continue;
                var expiredAt = expiredTime;

                var onAirToken = obj["is_on_air"];
                // is_on_air and is_editable are optional. Missing or unparsable values default to
                // false instead of skipping the channel.
                var isOnAir = false;
                if (onAirToken != null && bool.TryParse(onAirToken.ToString(), out var onAir))
                {
                    isOnAir = onAir;
                }

                var isEditableToken = obj["is_editable"];
                var isEditable = false;
                if (isEditableToken != null && bool.TryParse(isEditableToken.ToString(), out var editable))
                {
                    isEditable = editable;
                }

                // 創建頻道物件
                var channel = new ChannelInfo(code, title, viewerCountLimit, id, languages.ToArray(), isFGS, expiredAt)
                {
                    LastActivity = lastActivity,
                    IsOnAir = isOnAir,
                    IsEditable = isEditable
                };

                channels.Add(channel);
            }
            catch (Exception)
            {
                // Any other exception while reading this entry drops only that entry, so one bad
                // channel does not fail the whole list.
                continue;
            }
        }

        return channels;
    }

    /// <summary>
    /// 創建新頻道
    /// </summary>
    /// <param name="title">頻道標題</param>
    /// <param name="viewerCountLimit">觀眾數量限制</param>
    /// <param name="genders">語音性別設定</param>
    /// <param name="languages">支援語言設定</param>
    /// <param name="is_fgs"></param>
    /// <param name="customizedLicense">自訂授權</param>
    /// <returns>創建的頻道</returns>
    public async Task<ChannelInfo> CreateChannelAsync(string title, int viewerCountLimit,
        VoiceGenderEnum[] genders,
        LanguageEnum[] languages, bool is_fgs, CustomizedLicenseEnum customizedLicense)
    {
        // The is_fgs argument is sent as is_taldatec, and the license enum is sent as its int
        // value.
        var channelreq = new ChannelCreateReq()
        {
            title = title,
            capacity = viewerCountLimit,
            genders = genders,
            languages = languages,
            license = (int)customizedLicense,
            is_taldatec = is_fgs
        };

        try
        {
            var result = await Channels.CreateChannel(channelreq);

            var channel = new ChannelInfo();

            if (result != null)
            {
                if (result.Value.isSuccess)
                {
                    // On success, code and id come from the response data and fall back to empty
                    // strings when absent. result is a nullable struct, which is why ?. is applied
                    // to it.
                    string code = result?.data["code"] ?? string.Empty;
                    // The expiry is not read from the response. It is set locally to three days
                    // after the current UTC time, and languages and is_fgs simply echo the
                    // arguments.
                    string id = result?.data["id"] ?? string.Empty;
                    // 創建頻道
                    channel = new ChannelInfo(code, title, viewerCountLimit, id, languages, is_fgs,
                        DateTime.UtcNow.AddDays(3));
                }
                else
                {
                    // An API-response failure reports its status code and any other failure
                    // reports the message. Either way the catch below logs the ArgumentException a
                    // second time and rethrows it.
                    if (result.Value.isApiResponse)
                    {
                        Logger.Error($"CreateChannelAsync Failed => {result?.statusCode}");
                        throw new ArgumentException($"CreateChannelAsync Failed ({result?.statusCode})");
                    }
                    else
                    {
                        Logger.Error($"CreateChannelAsync Failed => {result?.message}");
                        throw new ArgumentException($"CreateChannelAsync Failed ({result?.message})");
                    }
                }
            }
            else
            {
                Logger.Error($"CreateChannelAsync response is null.");
                throw new ArgumentException($"CreateChannelAsync response is null.");
            }

            return channel;
        }
        catch (Exception ex)
        {
            Logger.Error($"CreateChannelAsync Exception => {ex.Message}");
            throw;
        }
    }

    /// <summary>
    /// 修改頻道
    /// </summary>
    /// <param name="channel">要修改的頻道</param>
    /// <param name="newTitle">新標題</param>
    /// <param name="newViewerCountLimit">新觀眾數量限制</param>
    /// <param name="newLanguages">新支援語言</param>
    public async Task ModifyChannelAsync(ChannelInfo channel, string newTitle,
        int newViewerCountLimit, LanguageEnum[] newLanguages)
    {
        // This check runs before the try, so its ArgumentException reaches the caller without the
        // catch's log line.
        if (channel == null || string.IsNullOrWhiteSpace(channel.Id))
        {
            throw new ArgumentException("Channel cannot be null or Id cannot be empty.");
        }

        try
        {
            var channelreq = new ChannelUpdateReq()
            {
                title = newTitle,
                capacity = newViewerCountLimit,
                languages = newLanguages
            };

            var result = await Channels.UpdateChannel(channel.Id, channelreq);
            // Only a non-null, unsuccessful result throws. A null result returns normally here,
            // whereas DeleteChannelAsync and PurgeAsync throw for it.
            if (result != null && !result.Value.isSuccess)
            {
                if (result.Value.isApiResponse)
                {
                    Logger.Error($"ModifyChannelAsync Failed => {result?.statusCode}");
                    throw new ArgumentException($"ModifyChannelAsync Failed ({result?.statusCode})");
                }
                else
                {
                    Logger.Error($"ModifyChannelAsync Failed => {result?.message}");
                    throw new ArgumentException($"ModifyChannelAsync Failed ({result?.message})");
                }
            }
        }
        catch (Exception ex)
        {
            Logger.Error($"ModifyChannelAsync Exception => {ex.Message}");
            throw;
        }
    }

    /// <summary>
    /// 刪除頻道
    /// </summary>
    /// <param name="channelId">頻道ID</param>
    public async Task DeleteChannelAsync(string channelId)
    {
        if (string.IsNullOrWhiteSpace(channelId))
        {
            throw new ArgumentException("Channel Id cannot be empty.");
        }

        try
        {
            var channelreq = new ChannelsReq()
            {
                id = channelId
            };

            // Delete and Purge both send a ChannelsReq that carries only the id.
            var result = await Channels.DeleteChannel(channelreq);

            if (result != null)
            {
                if (!result.Value.isSuccess)
                {
                    if (result.Value.isApiResponse)
                    {
                        Logger.Error($"DeleteChannelAsync Failed => {result?.statusCode}");
                        throw new ArgumentException($"DeleteChannelAsync Failed ({result?.statusCode})");
                    }
                    else
                    {
                        Logger.Error($"DeleteChannelAsync Failed => {result?.message}");
                        throw new ArgumentException($"DeleteChannelAsync Failed ({result?.message})");
                    }
                }
            }
            else
            {
                // This null-result exception is logged only by the catch, with no earlier Error
                // line.
                throw new ArgumentException($"DeleteChannelAsync response is null.");
            }
        }
        catch (Exception ex)
        {
            Logger.Error($"DeleteChannelAsync Exception => {ex.Message}");
            throw;
        }
    }

    /// <summary>
    /// 清空頻道資料
    /// </summary>
    /// <param name="channelId">頻道ID</param>
    public async Task PurgeAsync(string channelId)
    {
        if (string.IsNullOrWhiteSpace(channelId))
        {
            throw new ArgumentException("Channel Id cannot be empty.");
        }

        try
        {
            var channelreq = new ChannelsReq()
            {
                id = channelId
            };

            var result = await Channels.Purge(channelreq);
            if (result != null)
            {
                if (!result.Value.isSuccess)
                {
                    // Uses the status code for API responses and the message otherwise; the
                    // failure is logged once, by the catch.
                    var msg = result.Value.isApiResponse
                        ? $"PurgeAsync Failed ({result.Value.statusCode})"
                        : $"PurgeAsync Failed ({result.Value.message})";
                    throw new ArgumentException(msg);
                }
            }
            else
            {
                throw new ArgumentException($"PurgeAsync response is null.");
            }
        }
        catch (Exception ex)
        {
            Logger.Error($"PurgeAsync Exception => {ex.Message}");
            throw;
        }
    }

    /// <summary>
    /// 觸發 Summary 任務
    /// </summary>
    /// <param name="channelId">頻道ID</param>
    /// <returns>成功狀態與訊息</returns>
    public async Task<(bool Success, string Message)> TriggerSummaryAsync(string channelId)
    {
        // This method never throws and does not validate channelId. Null results, failures and
        // exceptions all come back as (false, message).
        try
        {
            var channelreq = new ChannelsReq()
            {
                id = channelId
            };

            var result = await Channels.Summary(channelreq);
            if (result == null)
            {
                return (false, "API returned null response");
            }

            if (result.Value.isSuccess)
            {
                return (true, result?.message ?? string.Empty);
            }

            // For API responses the message joins code and text; status 403 with message "denied"
            // gives "403:denied".
            var msg = result.Value.isApiResponse
                ? $"{result.Value.statusCode}:{result.Value.message}"
                : result?.message ?? string.Empty;
            Logger.Error($"TriggerSummaryAsync Failed => {msg}");
            return (false, msg);
        }
        catch (Exception ex)
        {
            Logger.Error($"TriggerSummaryAsync Exception => {ex.Message}");
            return (false, ex.Message);
        }
    }

    #endregion

    #region WebSocket函式

    /// <summary>
    /// 建立WebSocket事件連接
    /// </summary>
    /// <param name="uri">SunCake連線端點</param>
    /// <param name="token">Token字串</param>
    public async Task ConnectToTranslationServiceAsync(string uri, string token)
    {
        WebSocketClient localClient;

        // Setup runs under the lock, but ConnectAsync runs outside it so a slow handshake does not
        // block DisconnectAsync or Dispose. The second lock then checks what changed during the
        // wait.
        lock (_connectionLock)
        {
            // A connect that starts while DisconnectAsync is running does nothing and returns
            // without error.
            if (_isDisconnecting)
            {
                Logger.Warn("連線操作已被中止,因為正在執行斷線");
                return;
            }

            // 如果已經有連線，先安全斷線
            if (_webSocketClient != null)
            {
                // The previous client is unsubscribed before it is disposed, so its
                // MessageReceived no longer reaches this service.
                _webSocketClient.MessageReceived -= OnWebSocketMessageReceived;
                _webSocketClient?.Dispose();
                _webSocketClient = null;
            }

            _webSocketClient = new WebSocketClient(uri, token);
            localClient = _webSocketClient;
            // 設定 Proxy
            var uriObj = new Uri(uri);
            var proxy = ProxyHelper.GetSystemWebProxy($"https://{uriObj.Host}:443");
            if (proxy != null)
            {
                localClient.SetProxy(proxy);
            }

            // 訂閱 WebSocket 訊息事件
            localClient.MessageReceived += OnWebSocketMessageReceived;
        }

        var localClientForConnect = localClient;

        // An exception from ConnectAsync propagates to the caller. The new client then stays in
        // _webSocketClient with its handler still attached.
        await localClientForConnect.ConnectAsync();

        lock (_connectionLock)
        {
            // A DisconnectAsync that began during the handshake wins. The fresh client is
            // unsubscribed and disposed, and the field is cleared only if it still points at this
            // client.
            if (_isDisconnecting)
            {
                Logger.Info("連線完成但立即被中斷");
                localClientForConnect.MessageReceived -= OnWebSocketMessageReceived;
                localClientForConnect.Dispose();
                if (_webSocketClient == localClientForConnect)
                {
                    _webSocketClient = null;
                }

                return;
            }

            // Another connect call replaced the client during the wait. This older one is
            // discarded and the newer one is left in place.
            if (_webSocketClient != localClientForConnect)
            {
                Logger.Info("WebSocket客戶端在連線期間被替換");
                localClientForConnect.MessageReceived -= OnWebSocketMessageReceived;
                localClientForConnect.Dispose();
                return;
            }

            // A handshake that ends in any state other than Open is only logged. The client stays
            // in _webSocketClient and no exception reaches the caller.
            if (localClientForConnect.State != WebSocketState.Open)
            {
                Logger.Error($"WebSocket連線失敗 => 狀態: {localClientForConnect.State}");
            }
        }
    }

    /// <summary>
    /// 處理 WebSocket 訊息
    /// </summary>
    private void OnWebSocketMessageReceived(object sender, string message)
    {
        // A message may carry viewer_size, refreshed_at, both or neither. Each key is handled
        // independently and other keys are ignored.
        try
        {
            if (string.IsNullOrWhiteSpace(message))
            {
                Logger.Warn("OnWebSocketMessageReceived => 收到空的 WebSocket 訊息");
                return;
            }

            // 解析 JSON 訊息
            JObject root = null;

            // Malformed JSON is logged with the raw text and dropped. The outer catch covers
            // everything else, including exceptions thrown by event handlers.
            try
            {
                root = JObject.Parse(message);
            }
            catch (Newtonsoft.Json.JsonReaderException jsonEx)
            {
                Logger.Error($"OnWebSocketMessageReceived => JSON 解析失敗: {jsonEx.Message}, 原始訊息: {message}");
                return;
            }

            // 其他特定訊息類型處理
            if (root.TryGetValue("viewer_size", out var viewerSizeUpdate))
            {
                // Only a JSON integer is accepted: 12 raises the event, while "12" or 12.0 logs a
                // warning instead.
                if (viewerSizeUpdate.Type == Newtonsoft.Json.Linq.JTokenType.Integer)
                {
                    var viewerSize = viewerSizeUpdate.Value<int>();
                    TranslationViewerSizeReceived?.Invoke(this, viewerSize);
                }
                else
                {
                    Logger.Warn(
                        $"OnWebSocketMessageReceived => viewer_size 不是整數類型: {viewerSizeUpdate.Type}");
                }
            }

            if (root.TryGetValue("refreshed_at", out var refreshTimeUpdate))
            {
                if (refreshTimeUpdate.Type == Newtonsoft.Json.Linq.JTokenType.Integer)
                {
                    // The value is seconds since the Unix epoch, so 3600 becomes one hour past the
                    // epoch. DateTimeOffset.DateTime returns the UTC clock time with
                    // DateTimeKind.Unspecified, not converted to local time.
                    var refreshTime = DateTimeOffset.FromUnixTimeSeconds(refreshTimeUpdate.Value<long>()).DateTime;
                    RefreshTimeReceived?.Invoke(this, refreshTime);
                }
                else
                {
                    Logger.Warn(
                        $"OnWebSocketMessageReceived => refreshed_at 不是整數類型: {refreshTimeUpdate.Type}");
                }
            }
        }
        catch (Exception ex)
        {
            Logger.Error($"OnWebSocketMessageReceived Exception => {ex.Message}, message: {message}");
        }
    }

    /// <summary>
    /// 發送翻譯請求
    /// </summary>
    /// <param name="eventId">事件ID</param>
    /// <param name="sentence">要翻譯的內容</param>
    /// <param name="sourceLanguage">來源語言代碼</param>
    /// <param name="isCompleteSentence">是否為完整句子</param>
    /// <param name="pretranslatedDictionary">預失翻譯字典(可選)</param>
    /// <param name="willTranslate">指定翻譯目標語言列表(可選)，若為null則翻譯到所有支援語言</param>
    public async Task SendTranslationRequestAsync(string eventId, Sentence sentence, bool isCompleteSentence,
        LanguageEnum sourceLanguage,
        Dictionary<string, string> pretranslatedDictionary = null, string[] willTranslate = null)
    {
        // The field is read once, so a concurrent DisconnectAsync that sets it to null cannot
        // cause a null dereference further down. Every send method follows this same
        // snapshot-and-check pattern.
        var currentClient = _webSocketClient;
        if (currentClient == null)
        {
            throw new InvalidOperationException("WebSocket客戶端未初始化，請先調用ConnectToTranslationServiceAsync方法");
        }

        // 使用動態物件構建JSON內容
        var eventData = new Dictionary<string, object>
        {
            ["type"] = "message", // 原先的 Event 類型
            ["event_id"] = eventId,
            ["created_at"] = (long)DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalMilliseconds *
                             1000, // USTimeMilliseconds
            ["message"] = sentence.Text, // 翻譯內容
            ["speaker"] = sentence.SpeakerId, // 說話者ID (直接使用Sentence的SpeakerID)
            ["location"] = sentence.OffsetInTicks, // 偏移量
            ["id"] = sentence.UniqueId, // LocalSentenceID
            ["is_finished"] = isCompleteSentence // 是否為完整句子
        };

        // 可選：若知道Sentence本身的長度（duration），可加在這裡
        if (sentence.DurationInTicks.HasValue)
        {
            // duration is added only when the sentence has one, taken unchanged from
            // DurationInTicks, as location is from OffsetInTicks. created_at above is whole
            // milliseconds since the Unix epoch times 1000, so 1,234.9 ms becomes 1,234,000.
            eventData["duration"] = sentence.DurationInTicks.Value;
        }


        // This is the locale whose pretranslation is copied into pretranslatedText. It stays
        // "en-US" unless willTranslate is non-empty, in which case the first entry is used.
        var pretranslatedSpeckLocale = "en-US";

        // 添加預翻值(如果提供)
        if (willTranslate != null && willTranslate.Length != 0)
        {
            // will_translate is left out entirely for a null or empty array; ToArray sends a copy
            // of the array.
            eventData["will_translate"] = willTranslate.ToArray();
            pretranslatedSpeckLocale = willTranslate[0];
        }


        if (pretranslatedDictionary is not null)
        {
            // With willTranslate ["ja-JP","fr-FR"] and a dictionary holding "ja-JP",
            // pretranslatedText gets that value. If the entry is missing or empty the key is left
            // out, but the whole dictionary still goes out under pretranslated.
            if (pretranslatedDictionary.TryGetValue(pretranslatedSpeckLocale, out var value) &&
                !string.IsNullOrEmpty(value))
            {
                eventData["pretranslatedText"] = value;
            }


            eventData["pretranslated"] = pretranslatedDictionary;
        }

        // 使用EnumExtensions將LanguageEnum轉換為語言代碼
        var localeString = EnumExtensions.GetEnumMemberValue(sourceLanguage);
        // locale is the enum's EnumMember string, the same form that ParseFromJArray reads back
        // with TryParseFromEnumMember.
        eventData["locale"] = localeString;

        // 使用System.Text.Json序列化為JSON字串
        string contentJson;
        try
        {
            // WriteIndented only adds whitespace. A serialization failure sends "{}" instead of
            // throwing.
            contentJson = JsonSerializer.Serialize(eventData, new JsonSerializerOptions
            {
                WriteIndented = true
            });
        }
        catch (Exception ex)
        {
            Logger.Error($"SendTranslationRequestAsync Exception => {ex.Message}");
            contentJson = "{}";
        }

        // 發送JSON訊息
        var result = await currentClient.SendAsync(contentJson);

        // A failed send is logged together with the socket state, and the returned task completes
        // normally either way.
        if (!result.IsSuccess)
        {
            Logger.Warn($"SendTranslationRequestAsync Failed => {result.ErrorMessage}, WebSocket狀態: {result.WebSocketState}");
        }
    }

    /// <summary>
    /// 修改之前發送過的字句
    /// </summary>
    /// <param name="eventId">事件ID</param>
    /// <param name="sentence"></param>
    /// <param name="sourceLanguage"></param>
    public async Task UpdateMessageAsync(string eventId, Sentence sentence, LanguageEnum sourceLanguage)
    {
        // The message_update payload carries only the event, the sentence's UniqueId, its current
        // text and the source locale.
        var currentClient = _webSocketClient;
        if (currentClient == null)
        {
            throw new InvalidOperationException("WebSocket客戶端未初始化，請先調用ConnectToTranslationServiceAsync方法");
        }

        // 使用動態物件構建JSON內容
        var eventData = new Dictionary<string, object>
        {
            ["type"] = "message_update", // 原先的 Event 類型
            ["event_id"] = eventId,
            ["id"] = sentence.UniqueId, // LocalSentenceID
            ["message"] = sentence.Text, // 翻譯內容
        };

        // 使用EnumExtensions將LanguageEnum轉換為語言代碼
        var localeString = EnumExtensions.GetEnumMemberValue(sourceLanguage);
        eventData["locale"] = localeString;

        // 使用System.Text.Json序列化為JSON字串
        string contentJson;
        try
        {
            contentJson = JsonSerializer.Serialize(eventData, new JsonSerializerOptions
            {
                WriteIndented = true
            });
        }
        catch (Exception ex)
        {
            Logger.Error($"UpdateMessageAsync Exception => {ex.Message}");
            contentJson = "{}";
        }

        // 發送JSON訊息
        var result = await currentClient.SendAsync(contentJson);

        if (!result.IsSuccess)
        {
            Logger.Warn($"UpdateMessageAsync Failed => {result.ErrorMessage}, WebSocket狀態: {result.WebSocketState}");
        }
    }

    /// <summary>
    /// 修改之前發送過的字句的翻譯
    /// </summary>
    /// <param name="eventId">事件ID</param>
    /// <param name="sentence"></param>
    /// <param name="translationLocale"></param>
    public async Task UpdateSentenceTranslationAsync(string eventId, Sentence sentence, string translationLocale)
    {
        // Sends the sentence's translation for translationLocale as sync_message, next to the
        // original text. The locale is passed through as given and is not converted through
        // GetEnumMemberValue.
        var currentClient = _webSocketClient;
        if (currentClient == null)
        {
            throw new InvalidOperationException("WebSocket客戶端未初始化，請先調用ConnectToTranslationServiceAsync方法");
        }

        // 使用動態物件構建JSON內容
        var eventData = new Dictionary<string, object>
        {
            ["type"] = "sync_translation", // 原先的 Event 類型
            ["event_id"] = eventId,
            ["id"] = sentence.UniqueId, // LocalSentenceID
            ["sync_message"] = sentence.GetTranslation(translationLocale), // 同步內容
            ["message"] = sentence.Text, // 原文內容
            ["speaker"] = sentence.SpeakerId,
            ["locale"] = translationLocale // 翻譯內容語言
        };

        // 使用System.Text.Json序列化為JSON字串
        string contentJson;
        try
        {
            contentJson = JsonSerializer.Serialize(eventData, new JsonSerializerOptions
            {
                WriteIndented = true
            });
        }
        catch (Exception ex)
        {
            Logger.Error($"UpdateSentenceTranslationAsync Exception => {ex.Message}");
            contentJson = "{}";
        }

        // 發送JSON訊息
        var result = await currentClient.SendAsync(contentJson);

        if (!result.IsSuccess)
        {
            Logger.Warn(
                $"UpdateSentenceTranslationAsync Failed => {result.ErrorMessage}, WebSocket狀態: {result.WebSocketState}");
        }
    }

    /// <summary>
    /// 發送授權變更
    /// </summary>
    /// <param name="customizedLicense"></param>
    public async Task UpdateLicenseCustomizationAsync(CustomizedLicenseEnum customizedLicense)
    {
        // license_change sends only the enum's int value and carries no event_id.
        var currentClient = _webSocketClient;
        if (currentClient == null)
        {
            throw new InvalidOperationException("WebSocket客戶端未初始化，請先調用ConnectToTranslationServiceAsync方法");
        }

        // 使用動態物件構建JSON內容
        var eventData = new Dictionary<string, object>
        {
            ["type"] = "license_change", // 原先的 Event 類型
            ["license"] = (int)customizedLicense, // 自訂授權
        };

        // 使用System.Text.Json序列化為JSON字串
        string contentJson;
        try
        {
            contentJson = JsonSerializer.Serialize(eventData, new JsonSerializerOptions
            {
                WriteIndented = true
            });
        }
        catch (Exception ex)
        {
            Logger.Error($"UpdateLicenseCustomizationAsync Exception => {ex.Message}");
            contentJson = "{}";
        }

        // 發送JSON訊息
        var result = await currentClient.SendAsync(contentJson);

        if (!result.IsSuccess)
        {
            Logger.Warn(
                $"UpdateLicenseCustomizationAsync Failed => {result.ErrorMessage}, WebSocket狀態: {result.WebSocketState}");
        }
    }

    /// <summary>
    /// 更新說話者資訊
    /// </summary>
    /// <param name="eventId">事件ID</param>
    /// <param name="speakerTable">說話者表 (ID -> 名稱)</param>
    /// <param name="colorIndexTable">顏色索引表 (ID -> 顏色索引)</param>
    /// <param name="from">要從哪個ID更新到哪個ID</param>
    /// <param name="to">要更新到哪個ID</param>
    /// <param name="messageId">訊息ID</param>
    public async Task UpdateSpeakerInfoAsync(string eventId,
        Dictionary<string, string>? speakerTable = null,
        Dictionary<string, int>? colorIndexTable = null,
        string? from = null, string? to = null, string? messageId = null)
    {
        // speaker_update always carries type and event_id. Every other field appears only when its
        // argument is non-null.
        var currentClient = _webSocketClient;
        if (currentClient == null)
        {
            throw new InvalidOperationException("WebSocket客戶端未初始化，請先調用ConnectToTranslationServiceAsync方法");
        }

        // 使用動態物件構建JSON內容
        var contentData = new Dictionary<string, object>
        {
            ["type"] = "speaker_update", // 原先的 Event 類型
            ["event_id"] = eventId
        };

        // 添加說話者表
        if (speakerTable != null)
        {
            contentData["speaker"] = speakerTable;
        }

        // 添加顏色索引表
        if (colorIndexTable != null)
        {
            contentData["colorIndex"] = colorIndexTable;
        }

        // 添加說話者ID轉換
        if (from != null && to != null)
        {
            // from and to are sent only as a pair, so supplying just one of them leaves both out.
            contentData["from"] = from;
            contentData["to"] = to;
        }

        // 添加訊息ID
        if (messageId != null)
        {
            contentData["id"] = messageId;
        }

        // 使用System.Text.Json序列化為JSON字串
        string contentJson;
        try
        {
            contentJson = JsonSerializer.Serialize(contentData, new JsonSerializerOptions
            {
                WriteIndented = true
            });
        }
        catch (Exception ex)
        {
            Logger.Error($"UpdateSpeakerInfoAsync Exception => {ex.Message}");
            contentJson = "{}";
        }

        // 發送JSON訊息
        var result = await currentClient.SendAsync(contentJson);

        if (!result.IsSuccess)
        {
            Logger.Warn(
                $"UpdateSpeakerInfoAsync Failed => {result.ErrorMessage}, WebSocket狀態: {result.WebSocketState}");
        }
    }

    /// <summary>
    /// 設定TTS功能啟用狀態
    /// </summary>
    /// <param name="isEnabled">是否啟用TTS功能</param>
    public async Task SetTtsEnabled(bool isEnabled)
    {
        // Sends a setCapability message holding a single tts flag. As with the other sends, a
        // failure is only logged.
        var currentClient = _webSocketClient;
        if (currentClient == null)
        {
            throw new InvalidOperationException("WebSocket客戶端未初始化，請先調用ConnectToTranslationServiceAsync方法");
        }

        // 使用動態物件構建JSON內容
        var contentData = new Dictionary<string, object>
        {
            ["type"] = "setCapability",
            ["tts"] = isEnabled
        };

        // 使用System.Text.Json序列化為JSON字串
        string contentJson;
        try
        {
            contentJson = JsonSerializer.Serialize(contentData, new JsonSerializerOptions
            {
                WriteIndented = true
            });
        }
        catch (Exception ex)
        {
            Logger.Error($"SetTtsEnabled Exception => {ex.Message}");
            contentJson = "{}";
        }

        // 發送JSON訊息
        var result = await currentClient.SendAsync(contentJson);

        if (!result.IsSuccess)
        {
            Logger.Warn($"SetTtsEnabled Failed => {result.ErrorMessage}, WebSocket狀態: {result.WebSocketState}");
        }
    }

    /// <summary>
    /// 檢查是否已連接到翻譯服務
    /// </summary>
    /// <returns>是否已連接</returns>
    public bool IsConnected()
    {
        // 直接檢查WebSocket客戶端是否存在且狀態是否有效
        return _webSocketClient?.IsClientNull() == false;
    }


    /// <summary>
    /// 異步斷開與翻譯服務的WebSocket連接
    /// </summary>
    public async Task DisconnectAsync()
    {
        // This early check runs without the lock and is repeated inside it, because Dispose can
        // set _disposed between the two checks.
        if (_disposed) return;

        WebSocketClient clientToDisconnect = null;

        lock (_connectionLock)
        {
            if (_disposed) return;

            // Once the client is taken out of the field under the lock, sends and new connects see
            // null. The flag also makes a connect that is still handshaking discard its client.
            _isDisconnecting = true;
            clientToDisconnect = _webSocketClient;
            _webSocketClient = null;
        }

        if (clientToDisconnect != null)
        {
            try
            {
                // 取消訊息事件訂閱
                clientToDisconnect.MessageReceived -= OnWebSocketMessageReceived;

                // 斷開連接
                await clientToDisconnect.DisconnectAsync();
            }
            catch (Exception ex)
            {
                Logger.Error($"DisconnectAsync Exception => {ex.Message}");
            }
            finally
            {
                // Dispose runs in finally so the client is released even when its DisconnectAsync
                // throws; that exception is only logged.
                clientToDisconnect.Dispose();
            }
        }

        lock (_connectionLock)
        {
            // The flag is cleared even when no client existed, so later connects are allowed
            // again.
            _isDisconnecting = false;
        }
    }

    /// <summary>
    /// 釋放資源
    /// </summary>
    public void Dispose()
    {
        // _disposed is set before the lock, so a DisconnectAsync that starts afterwards returns at
        // once. The client is then unsubscribed and disposed directly, without a graceful
        // DisconnectAsync.
        if (_disposed) return;

        _disposed = true;

        lock (_connectionLock)
        {
            if (_webSocketClient != null)
            {
                _webSocketClient.MessageReceived -= OnWebSocketMessageReceived;
                _webSocketClient.Dispose();
                _webSocketClient = null;
            }
        }
    }

    #endregion
}
