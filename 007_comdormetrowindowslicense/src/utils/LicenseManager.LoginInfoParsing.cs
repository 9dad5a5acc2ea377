/*
 * Turns the JSON text of the last login response into LicenseManager's license state fields and
 * raises events when word-set or file timestamps arrive. Empty or malformed input, a missing data
 * object, or a response without a product each end in ResetLoginInfo and stop parsing. Later
 * sections each sit in their own try block. A bad subscription, quota, timestamp, files or visual
 * summary value therefore falls back to a default and is logged, and the rest of the parse still
 * runs. The capability value is settled last, after every other field has been written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using com.dormetro.windows.license.enums;
using com.dormetro.windows.license.structs;
using com.dormetro.windows.license.utils;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;



namespace com.dormetro.windows.license.utils
{
    public partial class LicenseManager
    {
        /// <summary>
        /// The early exits below all hand off to ResetLoginInfo. Apart from haveProduct, no license
        /// field is written until hasProduct is confirmed true.
        /// </summary>
        private void ParseLastLoginInfo(string loginInfo)
        {
            // 1. 验证输入有效性
            if (string.IsNullOrEmpty(loginInfo))
            {
                ResetLoginInfo();
                return;
            }
            // 2. 解析顶层响应结构
            ResponseMessage r;
            try
            {
                // Any deserialization exception, such as truncated or non-JSON text, is handled
                // the same way as an empty string.
                r = JsonConvert.DeserializeObject<ResponseMessage>(loginInfo);
            }
            catch (Exception) // 捕获JSON格式错误
            {
                ResetLoginInfo();
                return;
            }
            // 3. 验证关键数据完整性
            if (r.data == null)
            {
                ResetLoginInfo();
                return;
            }
            // 4. 获取产品许可状态
            haveProduct = r.data.hasProduct != null ? (bool)r.data.hasProduct : false;
            // A missing or null hasProduct counts as false, so the response is reset just as if
            // the server had reported no product.
            if (!haveProduct)
            {
                ResetLoginInfo();
                return;
            }
            // 5. 解析当前许可详细信息
            isLicenseActive = r.data.active != null ? (bool)r.data.active : false;
            // The raw strings are read first so the "N/A" placeholder can be detected. Only other
            // values are converted to DateTime?, so "N/A" gives null while a date string becomes a
            // date.
            var endDate = (string) r.data.endDate;
            var startDate = (string) r.data.startDate;

            if (startDate == null || startDate == "N/A") {
                startDateTime = null;
            }
            else
            {
                startDateTime = (DateTime?) r.data.startDate;
            }
            
            if (endDate == null || endDate == "N/A") {
                endDateTime = null;
            }
            else
            {
               endDateTime = (DateTime?) r.data.endDate; 
            }

            
            // isPerpetualLicense is set only when endDate is the literal "N/A" and expiryDays is
            // -1. This method never writes false to it, so in every other case it keeps its
            // previous value.
            if (endDate != null)
            {
                if (endDate == "N/A" && r.data.expiryDays == -1)
                {
                    isPerpetualLicense = true;
                }
            }

            // 6. 解析试用标识
            hasTrialLicense = r.data.hasTrialLicense != null ? (bool)r.data.hasTrialLicense : false;
            InTrial = r.data.InTrial != null ? (bool)r.data.InTrial : false;

            // 7. 解析待定许可标识
            hasPendingLicense = r.data.hasPendingLicense != null ? (bool)r.data.hasPendingLicense : false;

            // 8. 解析方案名称
            planName = r.data.planName != null ? (string)r.data.planName : "none";
            // When planNameLocalization is absent, this field is not touched. When it is present
            // but not an object of string values, the cast or conversion throws and the field
            // becomes null.
            if (r.data.planNameLocalization != null)
            {
                try
                {
                    planNameLocalization = ((JObject)r.data.planNameLocalization).ToObject<Dictionary<string, string>>();
                }
                catch (Exception)
                {
                    planNameLocalization = null;
                }
            }

            hasTch = r.data.hasTch != null ? (bool)r.data.hasTch : false;

            // subscription 信息判断
            try
            {
                // A missing or non-object subscriptionInfo gives SubscriptionInfo.Default. An
                // expDate that cannot be read as a date throws inside Value, which also ends on
                // Default and adds a log entry.
                var subInfo = r.data.subscriptionInfo as JObject;
                if (subInfo != null)
                {
                    bool isSubscription = subInfo.Value<bool?>("isSubscription") ?? false;
                    DateTime? expDate = subInfo.Value<DateTime?>("expDate");
                    Subscription = new SubscriptionInfo()
                    {
                        IsSubscription = isSubscription,
                        ExpDate = expDate
                    };
                }
                else
                {
                    Subscription = SubscriptionInfo.Default;
                }
            }
            catch (Exception ex)
            {
                Subscription = SubscriptionInfo.Default;
                RaiseLogEvent("[LicenseManager] ParseLastLoginInfo Exception in parse subscriptionInfo => " + ex.Message);
            }

            // remainQuota 解析
            try
            {
                // A null remainQuota becomes 0. A value that cannot be cast to float is caught,
                // logged and also becomes 0.
                if (r.data.remainQuota == null)
                {
                    remainQuota = 0;
                }
                else
                {
                    remainQuota = (float)r.data.remainQuota;
                }
            }
            catch (Exception ex)
            {
                remainQuota = 0;
                RaiseLogEvent("[LicenseManager] ParseLastLoginInfo Exception in parse remainQuota => " + ex.Message);
            }

            licenseType = (int?)r.data.licenseType;
            // Held until the end of the method, where a non-null capability takes precedence over
            // AssignCapabilityValue.
            string by = (string)r.data.capability;

            if (r.data.wordSetTimeStamp != null)
            {
                int? wordSetTimeStamp = (int?)r.data.wordSetTimeStamp;
                try
                {
                    var wordSetTimestampArgs = new WordSetsTimestampDidUpdateEventArgs(wordSetTimeStamp);
                    // The try also wraps the event invocation, so an exception thrown by a
                    // subscriber is logged rather than escaping this method.
                    OnWordSetsTimestampDidUpdate?.Invoke(this, wordSetTimestampArgs);
                }
                catch (Exception ex)
                {
                    RaiseLogEvent("[LicenseManager] ParseLastLoginInfo Exception in parse wordSetTimeStamp => " + ex.Message);
                }
            }

            // Parse 'files' array -> FileTimestampInfo list => OnFilesTimestampDidUpdate
            if (r.data.files != null)
            {
                try
                {
                    var filesArr = r.data.files as JArray;
                    if (filesArr != null)
                    {
                        var infoList = new List<FileTimestampInfo>();
                        // Non-object entries are skipped, and an object is kept only when it has a
                        // non-empty filename and a timestamp key. For example,
                        // [{"filename":"a","timestamp":5},{"filename":""},"x"] yields a single
                        // entry for "a".
                        foreach (var fileObj in filesArr.OfType<JObject>())
                        {
                            string filename = fileObj.Value<string>("filename");
                            if (!string.IsNullOrEmpty(filename) && fileObj["timestamp"] != null)
                            {
                                long? ts = fileObj.Value<long?>("timestamp");
                                infoList.Add(new FileTimestampInfo(filename, ts));
                            }
                        }

                        // No event fires when nothing usable was found, so subscribers never
                        // receive an empty list.
                        if (infoList.Count > 0)
                        {
                            var fileArgs = new FilesTimestampDidUpdateEventArgs(infoList);
                            OnFilesTimestampDidUpdate?.Invoke(this, fileArgs);
                        }
                    }
                }
                catch (Exception ex)
                {
                    RaiseLogEvent("[LicenseManager] ParseLastLoginInfo Exception in parse files => " + ex.Message);
                }
            }

            // Parse 'visualSummary' object -> VisualSummaryQuotaInfo
            try
            {
                // There are three outcomes. With no visualSummary key the field is null. With a
                // key whose value is not an object, for example JSON null, HasUsageLimit is false.
                // With an object, HasUsageLimit is true and each missing number is read as 0.
                var visualSummaryToken = (JObject)r.data;
                if (!visualSummaryToken.ContainsKey("visualSummary"))
                {
                    VisualSummaryQuotaInfo = null;
                }
                else
                {
                    var visualSummary = visualSummaryToken["visualSummary"] as JObject;
                    if (visualSummary != null)
                    {
                        VisualSummaryQuotaInfo = new VisualSummaryQuotaInfo()
                        {
                            HasUsageLimit = true,
                            CurrentUsage = visualSummary.Value<int?>("quotaUsage") ?? 0,
                            Limit = visualSummary.Value<int?>("quotaLimit") ?? 0,
                            Remaining = visualSummary.Value<int?>("quotaRemaining") ?? 0,
                            NextResetAt = visualSummary.Value<long?>("nextResetAt") ?? 0
                        };
                    }
                    else
                    {
                        VisualSummaryQuotaInfo = new VisualSummaryQuotaInfo()
                        {
                            HasUsageLimit = false
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                VisualSummaryQuotaInfo = null;
                RaiseLogEvent("[LicenseManager] ParseLastLoginInfo Exception in parse visualSummary => " + ex.Message);
            }

            // Runs after every other field is set. AssignCapabilityValue is called only when the
            // response carried no capability string.
            CapabilityValue = by != null ? by : AssignCapabilityValue();
        }
    }
}
