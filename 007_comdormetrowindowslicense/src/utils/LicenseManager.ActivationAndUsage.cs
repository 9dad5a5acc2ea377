/*
 * Handles license activation, server-side license maintenance, logout and chargeable usage
 * recording. Each server call builds a list of key/value parameters, usually including the integer
 * product code, and passes it to the current strategy object. It then turns the result's err flag
 * and errno into a boolean, a tuple or the raw ResponseMessage. Thrown exceptions become failure
 * values instead of propagating. Most maintenance calls pass the result to DetectTokenExpire
 * before judging it. Successful usage calls update the shared quota fields and
 * RecordingRestrictionInfo, and a successful logout resets them.
 */
using com.dormetro.windows.license.Interfaces;
using com.dormetro.windows.license.structs;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace com.dormetro.windows.license.utils
{
    using com.dormetro.windows.license.enums;

    public partial class LicenseManager
    {
        /// <summary>
        /// Returns true only when endDateTime is set and lies strictly after the local current
        /// time. A null or past end date gives false, and the `?? default` fallback is never
        /// reached because HasValue is checked first.
        /// </summary>
        public bool CheckEndDate()
        {
            if (endDateTime.HasValue && DateTime.Compare(endDateTime ?? default, DateTime.Now) > 0)
                return true;
            return false;
        }

        /// <summary>
        /// Prefers the raw license of the current session for the active mode and ApiSiteMode. When
        /// there is no session storage, no session or an empty license, it falls back to
        /// _pendingLicenseRaw and then to an empty string, so the result is never null.
        /// </summary>
        private string GetLastLoginInfoFromReg()
        {
            var session = _sessionStorage?.GetCurrent(_currentMode, ApiSiteMode);
            if (session != null && !string.IsNullOrEmpty(session.LicenseRaw))
                return session.LicenseRaw;

            return _pendingLicenseRaw ?? string.Empty;
        }

        public async Task<bool> ActiveTrialLicenseAsync(int trialDays = 15)
        {
            var paramList = new List<KeyValuePair<string, string>>()
            {
                new("productCode", ((int)productCode).ToString()),
                new("days", trialDays.ToString())
            };

            try
            {
                var result = await _currentStrategy.InsertTrialLicenseAsync(paramList);
                // Success needs both a false err flag and errno 26. Any other errno returns false
                // even when the server reported no error.
                if (!result.err && result.errno == 26)
                    return true;
                return false;
            }
            catch
            {
                return false;
            }
        }

        public async Task<Tuple<bool, int>> ActiveFormalLicenseAsync(string strLicense, bool migration = true)
        {
            // The tuple holds success plus a code. -1 means the input was exactly the empty
            // string, -2 means the strategy call threw, and otherwise the code is the server's
            // errno.
            if (strLicense == string.Empty)
                return Tuple.Create(false, -1);
            // Formats the license as a one-element JSON-style array string, so "ABC" becomes ["ABC
            // "] exactly as written, including the space before the closing quote.
            var final = string.Format("[\"{0} \"]", strLicense);
            var paramList = new List<KeyValuePair<string, string>>()
            {
                new("licenses", final),
                new("migration", migration.ToString())
            };

            try
            {
                var result = await _currentStrategy.AddLicenseAsync(paramList);
                return Tuple.Create(!result.err, result.errno);
            }
            catch
            {
                return Tuple.Create(false, -2);
            }
        }

        public async Task<bool> UploadLocalLicenseToServerAsync(string license, DateTime activeDateTime, DateTime expireDateTime)
        {
            // Rejects an empty license and any window where activation is not strictly before
            // expiry, so equal timestamps also fail before any request is sent.
            if (license == string.Empty || DateTime.Compare(activeDateTime, expireDateTime) >= 0)
                return false;

            // Formats to whole seconds with the local UTC offset appended, for example a suffix
            // such as +08:00, so the server receives both times in the same offset form.
            var active_timestamp = activeDateTime.ToString("yyyy-MM-ddTHH:mm:sszzz");
            var expire_timestamp = expireDateTime.ToString("yyyy-MM-ddTHH:mm:sszzz");

            var paramList = new List<KeyValuePair<string, string>>()
            {
                new("license", license),
                new("createTime", active_timestamp),
                new("expiryTime", expire_timestamp),
                new("productCode", ((int)productCode).ToString())
            };

            try
            {
                var result = await _currentStrategy.ImportLocalLicenseAsync(paramList);
                // Runs before the success check, so token-expiry handling happens for failed
                // responses as well as successful ones.
                DetectTokenExpire(result);
                return !result.err && result.errno == 26;
            }
            catch
            {
                return false;
            }
        }

        public async Task<bool> DeleteTrialLicenseFromServerAsync()
        {
            var paramList = new List<KeyValuePair<string, string>>()
            {
                new("productCode", ((int)productCode).ToString())
            };
            try
            {
                var result = await _currentStrategy.DeleteTrailLicenseAsync(paramList);
                DetectTokenExpire(result);
                return !result.err && result.errno == 26;
            }
            catch
            {
                return false;
            }
        }

        public async Task<bool> DeleteAllLicenseFromServerAsync()
        {
            var paramList = new List<KeyValuePair<string, string>>()
            {
                new("productCode", ((int)productCode).ToString())
            };
            try
            {
                var result = await _currentStrategy.DeleteAllLicenseAsync(paramList);
                DetectTokenExpire(result);
                return !result.err && result.errno == 26;
            }
            catch
            {
                return false;
            }
        }

        public async Task<bool> ExpireAllLicenseFromServerAsync()
        {
            var paramList = new List<KeyValuePair<string, string>>()
            {
                new("productCode", ((int)productCode).ToString())
            };
            try
            {
                var result = await _currentStrategy.ExpireAllLicenseAsync(paramList);
                DetectTokenExpire(result);
                return !result.err && result.errno == 26;
            }
            catch
            {
                return false;
            }
        }

        public async Task<bool> LogoutFromServerAsync()
        {
            // bSuccess is set true before DeleteToken runs. If DeleteToken throws, the catch turns
            // it back to false, so local state is only reset when both the server call and the
            // token deletion complete.
            bool bSuccess;
            try
            {
                var result = await _currentStrategy.LogoutAsync(new List<KeyValuePair<string, string>>());
                DetectTokenExpire(result);
                bSuccess = !result.err;
                if (bSuccess)
                {
                    DeleteToken();
                }
            }
            catch
            {
                bSuccess = false;
            }

            // Local login info, recording restrictions and the visual summary quota are cleared
            // after the try block and only on success. A failed logout leaves the client's login
            // state unchanged.
            if (bSuccess)
            {
                ResetLoginInfo();
                RecordingRestrictionInfo = RecordingRestrictionInfo.CreateDefault();
                VisualSummaryQuotaInfo = null;
            }

            return bSuccess;
        }

        public async Task<ResponseMessage> RecordUsage(ChargeableFeatureTypeEnum type, int usage, string lang = "en-US")
        {
            var paramList = new List<KeyValuePair<string, string>>()
            {
                new("productCode", ((int)productCode).ToString()),
                new("funcCode", ((int)type).ToString()),
                new("usage", usage.ToString()),
                new("planName", planName)
            };
            try
            {
                var result = await _currentStrategy.RecordUsageAsync(paramList, lang);
                if (!result.err)
                {
                    // Keeps the previous remainQuota when the response carries null, so a reply
                    // without a quota does not erase the known value.
                    remainQuota = result.data.remainQuota ?? remainQuota;
                }
                return result;
            }
            catch (Exception ex)
            {
                // Exceptions become an error response with code -1 and the exception message, so
                // callers always receive a ResponseMessage rather than a thrown error.
                return CreateErrorResponse(-1, ex.Message);
            }
        }

        public async Task<ResponseMessage> RecordTranscribeMultiUsage(int functionsCode, int usage, int dictionaryCount, int? tchLangs, int? tchCapacity, List<KeyValuePair<string,string>> additionalInfo = null, string lang = "en-US")
        {
            var paramList = new List<KeyValuePair<string, string>>()
            {
                new("productCode", ((int)productCode).ToString()),
                new("funcCode", functionsCode.ToString()),
                new("usage", usage.ToString()),
                new("dictionaryCount", dictionaryCount.ToString()),
                new("planName", planName)
            };
            // Both values must be present for either to be sent. Supplying only one of tchLangs or
            // tchCapacity drops it silently.
            if (tchLangs != null && tchCapacity != null)
            {
                paramList.Add(new("tchLangs", tchLangs.ToString()));
                paramList.Add(new("tchCapacity", tchCapacity.ToString()));
            }
            if (additionalInfo != null && additionalInfo.Count > 0)
            {
                // Extra pairs are appended after the standard parameters without checking for
                // duplicate keys, so a repeated key is sent twice.
                paramList.AddRange(additionalInfo);
            }
            try
            {
                var result = await _currentStrategy.RecordMultiUsageAsync(paramList, lang);
                // Skips all state updates when data is an empty JSON container, so a reply with no
                // payload leaves the quotas and restriction info as they were.
                if (!result.err && !IsEmptyJsonContainer(result.data))
                {
                    remainQuota = result.data.remainQuota ?? remainQuota;
                    // functionsCode is treated as a flag set. Per-function quotas are kept only
                    // when at least one transcription-language flag is present, for example a code
                    // combining single-language transcription with another flag still qualifies.
                    // Any other code clears them.
                    if (((CapabilityFlags)functionsCode).HasFlag(CapabilityFlags.SingleTranscriptionLanguage) || ((CapabilityFlags)functionsCode).HasFlag(CapabilityFlags.MultipleTranscriptionLanguage))
                    {
                        remainQuotaPerFunc = result.data.remainQuotaPerFunc ?? remainQuotaPerFunc;
                    }
                    else
                    {
                        remainQuotaPerFunc = null;
                    }

                    try
                    {
                        // Restriction info is rebuilt only when data is a JObject. Missing fields
                        // default to 0 seconds, not restricted and no end time, and a value that
                        // fails to convert makes the catch reset everything to the defaults.
                        if (result.data is JObject dataObj)
                        {
                            RecordingRestrictionInfo = new RecordingRestrictionInfo
                            {
                                LimitSeconds = dataObj["maxRecordLength"]?.ToObject<int>() ?? 0,
                                IsRestricted = dataObj["restricted"]?.ToObject<bool>() ?? false,
                                RestrictedUntil = dataObj["restrictedUntil"]?.ToObject<DateTimeOffset?>()
                            };
                        }
                    }
                    catch
                    {
                        RecordingRestrictionInfo = RecordingRestrictionInfo.CreateDefault();
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(-1, ex.Message);
            }
        }

        public async Task<ResponseMessage> RecordTranscriptSummaryUsage(int wordCount, string lang = "en-US")
        {
            // Uses the multi-usage endpoint with a fixed function code and reports a word count
            // instead of a usage amount.
            var paramList = new List<KeyValuePair<string, string>>()
            {
                new("productCode", ((int)productCode).ToString()),
                new("funcCode", 4096.ToString()),
                new("wordCount", wordCount.ToString()),
                new("planName", planName)
            };
            try
            {
                var result = await _currentStrategy.RecordMultiUsageAsync(paramList, lang);
                // On a non-empty successful reply the per-function quotas are always cleared,
                // since this call carries no transcription-language flags.
                if (!result.err && !IsEmptyJsonContainer(result.data))
                {
                    // Update remaining quota from response
                    remainQuota = result.data.remainQuota ?? remainQuota;
                    // Clear per-function quotas
                    remainQuotaPerFunc = null;
                }
                return result;
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(-1, ex.Message);
            }
        }
    }
}
