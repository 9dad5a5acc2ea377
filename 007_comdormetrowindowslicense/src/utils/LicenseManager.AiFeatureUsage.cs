/*
 * Reports AI feature consumption to the licensing backend and refreshes the manager's cached quota
 * state from the reply. Each method builds a parameter list and sends it through the active
 * strategy's RecordMultiUsageAsync. On a successful, non-empty reply it overwrites remainQuota and
 * clears remainQuotaPerFunc. The visual summary path also reads per-feature quota and recording
 * restriction fields. Exceptions are returned as error responses rather than thrown, so callers
 * must inspect the returned message instead of catching.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using com.dormetro.windows.license.structs;
using com.dormetro.windows.license.enums;
using com.dormetro.windows.license.Interfaces;


namespace com.dormetro.windows.license.utils
{
    public partial class LicenseManager
    {

        /// <summary>
        /// Charges the auto title function by word count. productCode and planName are read from
        /// shared manager state, so they must be set before the call for the usage to be recorded
        /// under the right plan.
        /// </summary>
        public async Task<com.dormetro.windows.license.structs.ResponseMessage> RecordTranscriptAutoTtileUsage(int wordCount, string lang = "en-US")
        {
            var updatedParams = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("productCode", ((int)productCode).ToString()),
                new KeyValuePair<string, string>("funcCode", ((int)PointConsumingTypeEnum.AutoTitle).ToString()),
                new KeyValuePair<string, string>("wordCount", wordCount.ToString()),
                new KeyValuePair<string, string>("planName", planName)
            };

            try
            {
                ResponseMessage response = await _currentStrategy.RecordMultiUsageAsync(updatedParams, lang);
                // The cache is updated only when err is false and data has content; a failed or
                // empty reply leaves remainQuota as it was.
                if (response.err == false && !IsEmptyJsonContainer(response.data))
                {
                    // If the reply has no remainQuota, the current value is kept.
                    // remainQuotaPerFunc is set to null so no per-function figures from before
                    // this charge remain cached.
                    remainQuota = response.data.remainQuota ?? this.remainQuota;
                    remainQuotaPerFunc = null;
                }
                return response;
            }
            catch (Exception response)
            {
                // Any exception from the call or the cache update becomes an error response with
                // code -1.
                return CreateErrorResponse(-1, response.Message);
            }
        }

        /// <summary>
        /// Same flow as the auto title method, charged under the ContentQA function code.
        /// </summary>
        public async Task<ResponseMessage> RecordTranscriptContentQAUsage(int wordCount, string lang = "en-US")
        {
            var updatedParams = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("productCode", ((int)productCode).ToString()),
                new KeyValuePair<string, string>("funcCode", ((int)PointConsumingTypeEnum.ContentQA).ToString()),
                new KeyValuePair<string, string>("wordCount", wordCount.ToString()),
                new KeyValuePair<string, string>("planName", planName)
            };

            try
            {
                ResponseMessage response = await _currentStrategy.RecordMultiUsageAsync(updatedParams, lang);
                if (response.err == false && !IsEmptyJsonContainer(response.data))
                {
                    remainQuota = response.data.remainQuota ?? this.remainQuota;
                    remainQuotaPerFunc = null;
                }
                return response;
            }
            catch (Exception response)
            {
                return CreateErrorResponse(-1, response.Message);
            }
        }

        /// <summary>
        /// Shared body for word-counted text assistant charges, with the caller choosing the
        /// function code through funcType; the parameters and cache update match the public record
        /// methods.
        /// </summary>
        private async Task<ResponseMessage> RecordTextAssistantUsage(
            PointConsumingTypeEnum funcType,
            int wordCount,
            string lang = "en-US")
        {
            var updatedParams = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("productCode", ((int)productCode).ToString()),
                new KeyValuePair<string, string>("funcCode", ((int)funcType).ToString()),
                new KeyValuePair<string, string>("wordCount", wordCount.ToString()),
                new KeyValuePair<string, string>("planName", planName)
            };

            try
            {
                ResponseMessage response = await _currentStrategy.RecordMultiUsageAsync(updatedParams, lang);
                if (response.err == false && !IsEmptyJsonContainer(response.data))
                {
                    remainQuota = response.data.remainQuota ?? this.remainQuota;
                    remainQuotaPerFunc = null;
                }
                return response;
            }
            catch (Exception response)
            {
                return CreateErrorResponse(-1, response.Message);
            }
        }

        /// <summary>
        /// Visual summary is charged per use rather than per word: it sends a fixed usage of "0"
        /// and no wordCount or planName.
        /// </summary>
        public async Task<ResponseMessage> RecordVisualSummaryUsage(string lang = "en-US")
        {
            var updatedParams = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("productCode", ((int)productCode).ToString()),
                new KeyValuePair<string, string>("funcCode", ((int)PointConsumingTypeEnum.VisualSummary).ToString()),
                new KeyValuePair<string, string>("usage", "0")
            };

            try
            {
                ResponseMessage response = await _currentStrategy.RecordMultiUsageAsync(updatedParams, lang);

                // Only a JObject payload is parsed here; any other data type is returned untouched
                // and no cached fields change.
                if (response.err == false && !IsEmptyJsonContainer(response.data))
                {
                    // VisualSummary 特定配額資訊
                    if (response.data is JObject jObject)
                    {
                        // Parse errors here return code 0, unlike the -1 of the outer catch.
                        // Fields assigned before the failing read, such as remainQuota, stay
                        // updated.
                        try
                        {
                            // 更新 API 提供的通用資料
                            remainQuota = jObject["remainQuota"]?.ToObject<float>() ?? this.remainQuota;

                            // 解析 visualSummary 專用的配額資訊
                            if (jObject.ContainsKey("visualSummary"))
                            {
                                // If the key holds something that is not an object, such as JSON
                                // null, the else branch records that there is no usage limit. If
                                // the key is absent, VisualSummaryQuotaInfo keeps its value from
                                // earlier calls.
                                var visualSummaryData = jObject["visualSummary"] as JObject;
                                if (visualSummaryData != null)
                                {
                                    // Missing counters default to zero and are not derived from
                                    // each other. For example, a reply with only quotaLimit 10
                                    // gives Limit 10, CurrentUsage 0 and Remaining 0.
                                    VisualSummaryQuotaInfo = new VisualSummaryQuotaInfo
                                    {
                                        HasUsageLimit = true,
                                        CurrentUsage = visualSummaryData["quotaUsage"]?.ToObject<int>() ?? 0,
                                        Limit = visualSummaryData["quotaLimit"]?.ToObject<int>() ?? 0,
                                        Remaining = visualSummaryData["quotaRemaining"]?.ToObject<int>() ?? 0,
                                        NextResetAt = visualSummaryData["nextResetAt"]?.ToObject<long>() ?? 0L
                                    };
                                }
                                else
                                {
                                    VisualSummaryQuotaInfo = new VisualSummaryQuotaInfo
                                    {
                                        HasUsageLimit = false
                                    };
                                }
                            }

                            // 解析錄影時長限制（允許存取被限制的狀態）
                            RecordingRestrictionInfo = new RecordingRestrictionInfo
                            {
                                LimitSeconds = jObject["maxRecordLength"]?.ToObject<int>() ?? 0,
                                IsRestricted = jObject["restricted"]?.ToObject<bool>() ?? false,
                                RestrictedUntil = jObject["restrictedUntil"]?.ToObject<DateTimeOffset?>()
                            };
                        }
                        catch (Exception ex)
                        {
                            return CreateErrorResponse(0, ex.Message);
                        }
                    }
                }

                // The server's response is passed back unchanged, whether or not any cached fields
                // were refreshed.
                return response;
            }
            catch (Exception ex)
            {
                // Failures from the strategy call itself end up here, with code -1.
                return CreateErrorResponse(-1, ex.Message);
            }
        }
    }
}
