/*
 * Wraps license-service calls made through the active strategy and turns thrown exceptions into
 * failed ResponseMessages built by CreateErrorResponse. Some calls also parse their results into
 * cached properties: the visual summary quota, the recording restriction info and CurrentUser.
 * Token state (_token and _tokenDate) is guarded by _tokenLock. Setting Token pushes the value to
 * Api and copies it into the stored session when that session belongs to the current user.
 * Refreshing, profile fetches and sign-out move login data between the server, in-memory state and
 * _sessionStorage, and two static helpers pick the portal domain and check for a usable network
 * interface.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using com.dormetro.windows.license.api;
using com.dormetro.windows.license.Interfaces;
using com.dormetro.windows.license.enums;
using com.dormetro.windows.license.structs;
using Newtonsoft.Json.Linq;

namespace com.dormetro.windows.license.utils
{
    public partial class LicenseManager
    {
        /// <summary>
        /// Sends a simulated request (simulate=true, usage=0) that returns quota figures without
        /// consuming any. On success the "visualSummary" object refreshes VisualSummaryQuotaInfo,
        /// and the server response is returned unchanged.
        /// </summary>
        public async Task<ResponseMessage> GetVisualSummaryQuotaAsync(string lang = "en-US")
        {
            var listPaymentItems = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("productCode", ((int)productCode).ToString()),
                new KeyValuePair<string, string>("funcCode", 16777216.ToString()),
                new KeyValuePair<string, string>("usage", "0"),
                new KeyValuePair<string, string>("simulate", "true")
            };

            try
            {
                var response = await _currentStrategy.RecordMultiUsageAsync(listPaymentItems, lang);
                if (!response.err && response.data is Newtonsoft.Json.Linq.JObject jsonData)
                {
                    try
                    {
                        // When the key is absent, VisualSummaryQuotaInfo keeps whatever value an
                        // earlier call left in it.
                        if (jsonData.ContainsKey("visualSummary"))
                        {
                            var vsData = jsonData["visualSummary"] as Newtonsoft.Json.Linq.JObject;
                            if (vsData != null)
                            {
                                // Missing fields become 0, so {"quotaUsage":3,"quotaLimit":10}
                                // gives CurrentUsage 3, Limit 10, Remaining 0 and NextResetAt 0. A
                                // field holding a non-number makes ToObject throw, which lands in
                                // the inner catch.
                                VisualSummaryQuotaInfo = new structs.VisualSummaryQuotaInfo
                                {
                                    HasUsageLimit = true,
                                    CurrentUsage = vsData["quotaUsage"]?.ToObject<int>() ?? 0,
                                    Limit = vsData["quotaLimit"]?.ToObject<int>() ?? 0,
                                    Remaining = vsData["quotaRemaining"]?.ToObject<int>() ?? 0,
                                    NextResetAt = vsData["nextResetAt"]?.ToObject<long>() ?? 0
                                };
                            }
                            else
                            {
                                // The key is present but holds null or a non-object value, which
                                // is recorded as the plan having no usage limit.
                                VisualSummaryQuotaInfo = new structs.VisualSummaryQuotaInfo
                                {
                                    HasUsageLimit = false
                                };
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A parse failure is reported with errno 0, distinct from the -1 used when
                        // the server call itself fails.
                        return CreateErrorResponse(0, ex.Message);
                    }
                }
                return response;
            }
            catch (Exception ex)
            {
                // Exceptions from the strategy call, such as transport errors, come back as errno
                // -1 instead of propagating.
                return CreateErrorResponse(-1, ex.Message);
            }
        }

        /// <summary>
        /// Runs a simulated usage call to read the remaining quota for a function. It logs and
        /// returns null on an error response, on empty data and on an exception, so callers cannot
        /// tell these cases apart from the return value.
        /// </summary>
        public async Task<float?> GetTranscriptRemainingTime(int functionsCode, int usage, int dictionaryCount, int? tchLangs, int? tchCapacity, string lang = "en-US")
        {
            var listPaymentItems = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("productCode", ((int)productCode).ToString()),
                new KeyValuePair<string, string>("funcCode", functionsCode.ToString()),
                new KeyValuePair<string, string>("usage", usage.ToString()),
                new KeyValuePair<string, string>("dictionaryCount", dictionaryCount.ToString()),
                new KeyValuePair<string, string>("simulate", "true"),
                new KeyValuePair<string, string>("planName", planName)
            };
            // The two tch parameters are sent only as a pair; if either one is null, neither is
            // added.
            if (tchLangs.HasValue && tchCapacity.HasValue)
            {
                listPaymentItems.Add(new KeyValuePair<string, string>("tchLangs", tchLangs.ToString()));
                listPaymentItems.Add(new KeyValuePair<string, string>("tchCapacity", tchCapacity.ToString()));
            }

            try
            {
                var response = await _currentStrategy.RecordMultiUsageAsync(listPaymentItems, lang);
                if (!response.err)
                {
                    // Data that IsEmptyJsonContainer judges empty is logged and falls through to
                    // the null return below.
                    if (response.data != null && !IsEmptyJsonContainer(response.data))
                    {
                        dynamic data = response.data;
                        // Reads remainQuotaPerFunc through dynamic binding, so a value that cannot
                        // convert to float? throws at run time and is caught below.
                        return data.remainQuotaPerFunc ?? null;
                    }
                    RaiseLogEvent($"[LicenseManager] GetTranscriptRemainingTime 資料json為空=> json: {response.data}");
                }
                else
                {
                    RaiseLogEvent($"[LicenseManager] GetTranscriptRemainingTime 取得失敗=> msg: {response.msg}, errno: {response.errno}");
                }
                return null;
            }
            catch (Exception ex)
            {
                RaiseLogEvent($"[LicenseManager] GetTranscriptRemainingTime Exception=> msg: {ex.Message}");
                return null;
            }
        }

        /// <summary>
        /// Builds a failed ResponseMessage. With no arguments it yields errno 0 and msg
        /// "ServerDenied", which is what GetProfileInfo's catch returns.
        /// </summary>
        private ResponseMessage CreateErrorResponse(int errorCode = 0, string message = "ServerDenied")
        {
            return new ResponseMessage
            {
                err = true,
                errno = errorCode,
                msg = message
            };
        }

        /// <summary>
        /// Sends an empty parameter list with a fixed "en-US" language, and exceptions become errno
        /// -1.
        /// </summary>
        public async Task<ResponseMessage> ReleaseUnlimitPlanUsageLock()
        {
            try
            {
                return await _currentStrategy.ReleaseUsageLockAsync(new List<KeyValuePair<string, string>>(), "en-US");
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(-1, ex.Message);
            }
        }

        /// <summary>
        /// Each of the four Record...Usage wrappers passes its own PointConsumingTypeEnum value and
        /// the word count to RecordTextAssistantUsage and returns that task directly.
        /// </summary>
        public Task<ResponseMessage> RecordTextAssistantTranslateUsage(int wordCount, string lang = "en-US")
        {
            return RecordTextAssistantUsage(PointConsumingTypeEnum.TextAssistTranslate, wordCount, lang);
        }

        public Task<ResponseMessage> RecordTextAssistantTtsUsage(int wordCount, string lang = "en-US")
        {
            return RecordTextAssistantUsage(PointConsumingTypeEnum.TextAssistantTTS, wordCount, lang);
        }

        public Task<ResponseMessage> RecordTextAssistantSummaryUsage(int wordCount, string lang = "en-US")
        {
            return RecordTextAssistantUsage(PointConsumingTypeEnum.TextAssistantSummary, wordCount, lang);
        }

        public Task<ResponseMessage> RecordTextAssistantPolishUsage(int wordCount, string lang = "en-US")
        {
            return RecordTextAssistantUsage(PointConsumingTypeEnum.TextAssistPolish, wordCount, lang);
        }

        /// <summary>
        /// minimumSpeed is compared with NetworkInterface.Speed, which is in bits per second, so
        /// passing 10000000 requires an adapter reporting at least 10 Mbps.
        /// </summary>
        public static bool IsNetworkAvailable(long minimumSpeed)
        {
            // Exits early when the OS reports no network at all; otherwise the first interface
            // that passes every filter returns true.
            if (!NetworkInterface.GetIsNetworkAvailable())
                return false;

            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                // An interface qualifies only if it is up, is not loopback or tunnel, and meets
                // the speed. It must also lack "virtual" (in any case) in both its description and
                // its name, and must not carry the loopback adapter description. For example, an
                // adapter named "Virtual Switch" is rejected even when it is up and fast.
                if (ni.OperationalStatus == OperationalStatus.Up &&
                    ni.NetworkInterfaceType != NetworkInterfaceType.Loopback &&
                    ni.NetworkInterfaceType != NetworkInterfaceType.Tunnel &&
                    ni.Speed >= minimumSpeed &&
                    ni.Description.IndexOf("virtual", StringComparison.OrdinalIgnoreCase) < 0 &&
                    ni.Name.IndexOf("virtual", StringComparison.OrdinalIgnoreCase) < 0 &&
                    !ni.Description.Equals("Microsoft Loopback Adapter", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        private string TokenKey => _tokenKey;

        private string TokenDateKey => _tokenDateKey;

        /// <summary>
        /// Returns the in-memory token under _tokenLock and maps null to an empty string; no
        /// storage is read here.
        /// </summary>
        public string GetTokenFromReg()
        {
            lock (_tokenLock)
            {
                return _token ?? string.Empty;
            }
        }

        /// <summary>
        /// The setter updates _token, Api.Token and _tokenDate together inside one lock, then
        /// performs the session write-back after releasing it.
        /// </summary>
        public string Token
        {
            get
            {
                lock (_tokenLock)
                {
                    return _token;
                }
            }
            set
            {
                lock (_tokenLock)
                {
                    // Assigning the current value is a no-op, so re-setting an unchanged token
                    // neither bumps the token date nor rewrites the session.
                    if (_token == value) return;
                    _token = value;
                    Api.Token = _token;
                    // Clearing the token also clears its date, which stops AutoRefreshTokenAsync
                    // from acting; any non-empty token is stamped with the local time.
                    _tokenDate = string.IsNullOrEmpty(_token) ? (DateTime?)null : DateTime.Now;
                }

                // token updated — write it back into the current session if it
                // still belongs to the same user. Outside the lock so we don't
                // hold _tokenLock while doing storage I/O.
                try
                {
                    if (_sessionStorage != null && !string.IsNullOrEmpty(_token))
                    {
                        var cur = _sessionStorage.GetCurrent(_currentMode, ApiSiteMode);
                        // Skips the write-back when userId is not yet known or when the current
                        // session belongs to a different user id.
                        if (cur != null && !string.IsNullOrEmpty(userId) && cur.User?.UserId == userId)
                        {
                            cur.Token = _token;
                            cur.TokenDate = _tokenDate;
                            _sessionStorage.SetCurrent(cur);
                        }
                    }
                }
                catch (Exception ex)
                {
                    RaiseLogEvent("[LicenseManager] Token 寫回 session 失敗 => " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Read by AutoRefreshTokenAsync to decide whether the token was stamped on today's local
        /// date.
        /// </summary>
        private DateTime? TokenDate
        {
            get
            {
                lock (_tokenLock)
                {
                    return _tokenDate;
                }
            }
            set
            {
                lock (_tokenLock)
                {
                    _tokenDate = value;
                }
            }
        }

        /// <summary>
        /// The stored operation mode encodes both _currentMode and the API site, and a stored
        /// Undefined mode is reported as Production.
        /// </summary>
        public LicensePortalApiSiteEnum ApiSiteMode
        {
            get
            {
                var op = ReadOperationMode();
                return op == OperationModeEnum.Undefined
                    ? LicensePortalApiSiteEnum.Production
                    : OperationMode.ToApiSite(op);
            }
            set
            {
                try
                {
                    Api.SetApiSite(value);
                    // Api.SetApiSite runs first, so if it throws, the stored mode is not
                    // rewritten. Either failure is only logged and never reaches the caller.
                    WriteOperationMode(OperationMode.Compose(_currentMode, value));
                }
                catch (Exception ex)
                {
                    RaiseLogEvent("[LicenseManager] ApiSiteMode 設定失敗 => " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Signs out the current account in this order: save its email in _pendingEmail, remove its
        /// stored session, mark the mode and site as signed out, then clear in-memory login state.
        /// </summary>
        private void DeleteToken()
        {
            try
            {
                // remember the email of the account being signed out
                if (CurrentUser != null && !string.IsNullOrEmpty(CurrentUser.Email))
                    _pendingEmail = CurrentUser.Email;

                // remove only the current identity; fall back to the single-slot
                // entry when no identity key is known
                var key = CurrentIdentityKey();
                if (!string.IsNullOrEmpty(key))
                    _sessionStorage?.RemoveIdentity(_currentMode, ApiSiteMode, key);
                else
                    _sessionStorage?.Remove(_currentMode, ApiSiteMode);

                _sessionStorage?.MarkSignedOut(_currentMode, ApiSiteMode);

                ClearLoginStateInMemory();
            }
            catch (Exception ex)
            {
                // storage failures must not block logout; still clear in-memory state
                RaiseLogEvent("[LicenseManager] DeleteToken remove session 失敗 => " + ex.Message);
                ClearLoginStateInMemory();
            }
        }

        /// <summary>
        /// Only an error response with errno 45 triggers DeleteToken; every other error, and every
        /// success, leaves the token in place.
        /// </summary>
        private void DetectTokenExpire(ResponseMessage responseMessage)
        {
            if (responseMessage.err)
            {
                if (responseMessage.errno == 45)
                {
                    DeleteToken();
                }
            }
        }

        /// <summary>
        /// Refreshes at most once per local calendar day. A token stamped at 23:50 yesterday is
        /// refreshed when this runs at 00:10 today, while one stamped at 08:00 today is left alone.
        /// Nothing happens unless both a date and a non-empty token exist.
        /// </summary>
        public async Task AutoRefreshTokenAsync()
        {
            if (TokenDate != null && !string.IsNullOrEmpty(Token))
            {
                var today = DateTime.Now;
                if (TokenDate.Value.Date == today.Date)
                {
                    return;
                }
                // The refresh result is discarded, and a failed refresh leaves Token and TokenDate
                // unchanged.
                await RefreshTokenAsync();
            }
        }

        /// <summary>
        /// On success it updates userId and eMail, records the email, rebuilds CurrentUser from the
        /// full profile and then saves the session. An error response is returned without touching
        /// any of them.
        /// </summary>
        public async Task<ResponseMessage> GetProfileInfo()
        {
            try
            {
                var result = await _currentStrategy.GetProfileInfoAsync(new List<KeyValuePair<string, string>>(), "en-US");
                if (!result.err)
                {
                    dynamic data = result.data;
                    // Missing keys fall back to empty strings before the email is recorded.
                    userId = data["dormetroID"] ?? string.Empty;
                    eMail = data["email"] ?? string.Empty;
                    RecordAccountMailToRegedit(eMail);

                    // 整份 profile 結構化保留到 CurrentUser
                    try
                    {
                        if (result.data is JObject dataObj)
                        {
                            var profile = dataObj.ToObject<structs.UserProfile>();
                            // Uses the values read above when the parsed profile has an empty id
                            // or email. A parse failure only logs and leaves CurrentUser as it
                            // was.
                            CurrentUser = new structs.UserInfo
                            {
                                // dormetroID 為空時退回 userId
                                UserId = string.IsNullOrEmpty(profile.DormetroID) ? userId : profile.DormetroID,
                                FirstName = profile.Name?.FirstName,
                                LastName = profile.Name?.LastName,
                                Email = string.IsNullOrEmpty(profile.Email) ? eMail : profile.Email
                            };
                        }
                    }
                    catch (Exception ex)
                    {
                        RaiseLogEvent("[LicenseManager] GetProfileInfo parse UserInfo 失敗 => " + ex.Message);
                    }

                    // Runs even when the profile could not be parsed into CurrentUser.
                    SaveCurrentSession();
                }
                return result;
            }
            catch
            {
                // Any exception, including one from the dynamic reads above, yields errno 0 with
                // the default "ServerDenied" message, so the exception text is lost.
                return CreateErrorResponse(0);
            }
        }

        /// <summary>
        /// Sends the product code and the model enum's integer value, and returns the response
        /// as-is for the caller to interpret.
        /// </summary>
        public async Task<ResponseMessage> FetchEncryptedServiceKeyAsync(GPTServiceModelEnum models, string lang = "en-US")
        {
            var parameters = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("productCode", ((int)productCode).ToString()),
                new KeyValuePair<string, string>("model", ((int)models).ToString())
            };

            try
            {
                return await _currentStrategy.FetchEncryptedServiceKeyAsync(parameters, lang);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(0, ex.Message);
            }
        }

        /// <summary>
        /// Success needs a JSON object that carries a non-empty "token". Assigning Token then
        /// stamps the token date, updates Api.Token and writes the stored session.
        /// </summary>
        public async Task<ResponseMessage> RefreshTokenAsync()
        {
            try
            {
                var response = await _currentStrategy.RefreshTokenAsync(new List<KeyValuePair<string, string>>(), "en-US");
                if (response.err)
                    return response; // API 回傳錯誤

                // Each of the two validation failures gets its own message, and in both cases the
                // server response itself is not returned.
                if (!(response.data is JObject json))
                    return CreateErrorResponse(0, "RefreshTokenAsync Failed: Response data is not a valid JSON object");

                var newToken = json["token"]?.ToString();
                if (string.IsNullOrEmpty(newToken))
                    return CreateErrorResponse(0, "RefreshTokenAsync Failed: Token is empty in response");

                Token = newToken;
                return response;
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(0, ex.Message);
            }
        }

        /// <summary>
        /// This method and the word-set and custom-data methods that follow only forward to the
        /// strategy and turn exceptions into errno 0 responses.
        /// </summary>
        public async Task<ResponseMessage> GetWordSetsVwssDataAsync(string lang = "en-US")
        {
            try
            {
                return await _currentStrategy.GetWordSetsVwssDataAsync(new List<KeyValuePair<string, string>>(), "en-US");
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(0, ex.Message);
            }
        }

        public async Task<ResponseMessage> UploadWordSetsVwssDataAsync(string wordSetTimeStamp, byte[] zipFileData, string fileName, string lang = "en-US")
        {
            try
            {
                return await _currentStrategy.UploadWordSetsVwssDataAsync(wordSetTimeStamp, zipFileData, fileName, lang);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(0, ex.Message);
            }
        }

        public async Task<ResponseMessage> ResetWordSetsDataAsync(string lang = "en-US")
        {
            try
            {
                return await _currentStrategy.ResetWordSetsDataAsync(new List<KeyValuePair<string, string>>(), lang);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(0, ex.Message);
            }
        }

        public async Task<ResponseMessage> GetCustomDataAsync(string fileName, string lang = "en-US")
        {
            // The file name travels as the single "filename" parameter.
            var parameters = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("filename", fileName)
            };

            try
            {
                return await _currentStrategy.GetCustomDataAsync(parameters, "en-US");
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(0, ex.Message);
            }
        }

        public async Task<ResponseMessage> UploadCustomDataAsync(string fileTimeStamp, byte[] zipFileData, string fileName, string lang = "en-US")
        {
            try
            {
                return await _currentStrategy.UploadCustomDataAsync(fileTimeStamp, zipFileData, fileName, lang);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(0, ex.Message);
            }
        }

        public async Task<ResponseMessage> ResetCustomDataAsync(string lang = "en-US")
        {
            try
            {
                return await _currentStrategy.ResetCustomDataAsync(new List<KeyValuePair<string, string>>(), lang);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(0, ex.Message);
            }
        }

        /// <summary>
        /// On success the parsed values replace RecordingRestrictionInfo. An error response leaves
        /// it unchanged, while an exception resets it to its defaults.
        /// </summary>
        public async Task<ResponseMessage> GetRestrictionInfoAsync(string lang = "en-US")
        {
            try
            {
                var response = await _currentStrategy.GetRestrictionInfoAsync(new List<KeyValuePair<string, string>>(), lang);

                if (!response.err && response.data is JObject json)
                {
                    // Missing fields default to LimitSeconds 0, IsRestricted false and
                    // RestrictedUntil null.
                    RecordingRestrictionInfo = new structs.RecordingRestrictionInfo
                    {
                        LimitSeconds = json["maxRecordLength"]?.ToObject<int>() ?? 0,
                        IsRestricted = json["restricted"]?.ToObject<bool>() ?? false,
                        RestrictedUntil = json["restrictedUntil"]?.ToObject<DateTimeOffset?>()
                    };
                }
                return response;
            }
            catch (Exception ex)
            {
                RecordingRestrictionInfo = structs.RecordingRestrictionInfo.CreateDefault();
                return CreateErrorResponse(0, ex.Message);
            }
        }

        /// <summary>
        /// Sends the email and code as "email" and "loginCode", and returns the strategy's response
        /// unchanged.
        /// </summary>
        public async Task<ResponseMessage> GetAzureAdAuthorizeUrlAsync(string email, string code, string lang = "en-US")
        {
            try
            {
                var parameters = new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("email", email),
                    new KeyValuePair<string, string>("loginCode", code)
                };
                return await _currentStrategy.GetAzureAdAuthorizeUrlAsync(parameters, lang);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(0, ex.Message);
            }
        }


        /// <summary>
        /// Picks the portal base address from the static Api.ApiSite; any site other than
        /// Production or PreProduction gets the development address.
        /// </summary>
        public static string GetLicensePortalDomain()
        {
            if (Api.ApiSite == LicensePortalApiSiteEnum.Production)
                return "https://license.portal.example";
            if (Api.ApiSite == LicensePortalApiSiteEnum.PreProduction)
                return "https://pp2-license.portal.example";
            return "https://dev-license.portal.example";
        }

        /// <summary>
        /// The licence portal of the current site, where the user's licence page is shown.
        /// </summary>
        public string BaseConfig => GetLicensePortalDomain();

        /// <summary>
        /// Both sign-in URL helpers ask Api.GetUrl for v1 routes under "user" and differ only in
        /// the path.
        /// </summary>
        public static string AppleSignInURLString()
        {
            return Api.GetUrl("social/apple/webkit/redirect", "v1", "user");
        }

        public static string AppleSignInCallbackResultURLString()
        {
            return Api.GetUrl("social/apple/webkit/callbackResult", "v1", "user");
        }

        /// <summary>
        /// Performs the same in-memory read as GetTokenFromReg: it returns _token under _tokenLock,
        /// or an empty string when no token is set.
        /// </summary>
        public string ReadTokenFromRegistry()
        {
            lock (_tokenLock)
            {
                return _token ?? string.Empty;
            }
        }
    }
}
