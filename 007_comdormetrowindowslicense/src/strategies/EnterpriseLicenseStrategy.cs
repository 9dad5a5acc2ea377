/*
 * Implements the license strategy for enterprise mode by forwarding each supported call unchanged
 * to the static Enterprise API class and awaiting its response. The form data list and language
 * tag are passed through as given, so validation, network access and localization happen inside
 * Enterprise. Personal-only features are not forwarded: trial and purchased licenses, usage-hour
 * recording, Apple or Google token sign-in, the usage lock and custom settings files. Each of
 * these returns an error response built locally without any network request. The class holds no
 * fields, so its methods do not depend on one another or on call order.
 */
using com.dormetro.windows.license.api;
using com.dormetro.windows.license.Interfaces;
using com.dormetro.windows.license.structs;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace com.dormetro.windows.license.strategies
{
    public class EnterpriseLicenseStrategy : ILicenseStrategy
    {
        /// <summary>
        /// 建立企業版不支援端點的統一回應，並覆寫為明確的語言中性訊息。
        /// </summary>
        /// <param name="featureName">功能名稱。</param>
        /// <returns>包含不支援訊息的回應。</returns>
        private Task<ResponseMessage> CreateUnsupportedResponse(string featureName)
        {
            // The returned task is already completed and carries err = true with a fixed message.
            // It ignores the caller's lang, so the text is the same in every language.
            return Task.FromResult(new ResponseMessage
            {
                err = true,
                msg = $"企業版不支援 {featureName} 功能"
            });
        }
        /// <summary>
        /// Nothing is added to data or lang here, so whatever the enterprise endpoint needs has to
        /// be supplied by the caller.
        /// </summary>
        public async Task<ResponseMessage> LoginAsync(List<KeyValuePair<string, string>> data, string lang = "en-US")
        {
            return await Enterprise.Login(data, lang);
        }

        public async Task<ResponseMessage> LogoutAsync(List<KeyValuePair<string, string>> data, string lang = "en-US")
        {
            return await Enterprise.Logout(data, lang);
        }

        public async Task<ResponseMessage> GetProductVersionInfoAsync(List<KeyValuePair<string, string>> data, string lang = "en-US")
        {
            return await Enterprise.GetProductVersionInfo(data, lang);
        }

        public async Task<ResponseMessage> GetProductLicenseInfoAsync(List<KeyValuePair<string, string>> data, string lang = "en-US")
        {
            return await Enterprise.GetProductLicenseInfo(data, lang);
        }

        public async Task<ResponseMessage> RecordMultiUsageAsync(List<KeyValuePair<string, string>> data, string lang = "en-US")
        {
            return await Enterprise.RecordMultiUsage(data, lang);
        }

        public async Task<ResponseMessage> FetchEncryptedServiceKeyAsync(List<KeyValuePair<string, string>> data, string lang = "en-US")
        {
            return await Enterprise.FetchEncryptedServiceKey(data, lang);
        }

        public async Task<ResponseMessage> RefreshTokenAsync(List<KeyValuePair<string, string>> data, string lang = "en-US")
        {
            return await Enterprise.RefreshToken(data, lang);
        }

        public async Task<ResponseMessage> GetWordSetsVwssDataAsync(List<KeyValuePair<string, string>> data, string lang = "en-US")
        {
            return await Enterprise.GetWordSetsVwssData(data, lang);
        }

        /// <summary>
        /// Upload takes raw zip bytes and a file name instead of form pairs. All four arguments go
        /// straight to Enterprise, so a null or empty array is left for that call to handle.
        /// </summary>
        public async Task<ResponseMessage> UploadWordSetsVwssDataAsync(string wordSetTimeStamp, byte[] zipFileData, string fileName, string lang = "en-US")
        {
            return await Enterprise.UploadWordSetsVwssData(wordSetTimeStamp, zipFileData, fileName, lang);
        }

        public async Task<ResponseMessage> ResetWordSetsDataAsync(List<KeyValuePair<string, string>> data, string lang = "en-US")
        {
            return await Enterprise.ResetWordSetsData(data, lang);
        }

        /// <summary>
        /// Azure AD authorization is served only by this strategy; the personal strategy answers
        /// this call with an unsupported response.
        /// </summary>
        public async Task<ResponseMessage> GetAzureAdAuthorizeUrlAsync(List<KeyValuePair<string, string>> data, string lang = "en-US")
        {
            return await Enterprise.GetAzureAdAuthorizeUrl(data, lang);
        }

        public async Task<ResponseMessage> GetProfileInfoAsync(List<KeyValuePair<string, string>> data, string lang = "en-US")
        {
            return await Enterprise.GetProfileInfo(data, lang);
        }

        public async Task<ResponseMessage> GetRestrictionInfoAsync(List<KeyValuePair<string, string>> data, string lang = "en-US")
        {
            return await Enterprise.GetRestrictionInfo(data, lang);
        }

        // --- 個人版進階功能 (本方案不支援，回傳不支援訊息) ---
        public Task<ResponseMessage> InsertTrialLicenseAsync(List<KeyValuePair<string, string>> data, string lang = "en-US")
        {
            // None of the unsupported methods read data or lang. Each is declared without async
            // and returns the ready task from CreateUnsupportedResponse directly.
            return CreateUnsupportedResponse("試用授權");
        }

        public Task<ResponseMessage> AddLicenseAsync(List<KeyValuePair<string, string>> data, string lang = "en-US")
        {
            return CreateUnsupportedResponse("新增授權");
        }

        public Task<ResponseMessage> ImportLocalLicenseAsync(List<KeyValuePair<string, string>> data, string lang = "en-US")
        {
            return CreateUnsupportedResponse("匯入本地授權");
        }

        public Task<ResponseMessage> DeleteAllLicenseAsync(List<KeyValuePair<string, string>> data, string lang = "en-US")
        {
            return CreateUnsupportedResponse("刪除所有授權");
        }

        public Task<ResponseMessage> DeleteTrailLicenseAsync(List<KeyValuePair<string, string>> data, string lang = "en-US")
        {
            return CreateUnsupportedResponse("刪除試用授權");
        }

        public Task<ResponseMessage> ExpireAllLicenseAsync(List<KeyValuePair<string, string>> data, string lang = "en-US")
        {
            return CreateUnsupportedResponse("過期授權");
        }

        /// <summary>
        /// RecordUsageAsync is refused while RecordMultiUsageAsync above is forwarded, so in
        /// enterprise mode only the multi-usage endpoint reports usage.
        /// </summary>
        public Task<ResponseMessage> RecordUsageAsync(List<KeyValuePair<string, string>> data, string lang = "en-US")
        {
            return CreateUnsupportedResponse("時數制授權");
        }

        public Task<ResponseMessage> LoginByAppleTokenAsync(List<KeyValuePair<string, string>> data, string lang = "en-US")
        {
            // Apple and Google token sign-in are both refused; only the plain LoginAsync path
            // reaches Enterprise.
            return CreateUnsupportedResponse("Apple Token 登入");
        }

        public Task<ResponseMessage> LoginByGoogleTokenAsync(List<KeyValuePair<string, string>> data, string lang = "en-US")
        {
            return CreateUnsupportedResponse("Google Token 登入");
        }

        public Task<ResponseMessage> ReleaseUsageLockAsync(List<KeyValuePair<string, string>> data, string lang = "en-US")
        {
            return CreateUnsupportedResponse("釋放不限時授權的使用鎖定");
        }

        /// <summary>
        /// This shares the upload signature of UploadWordSetsVwssDataAsync but discards the zip
        /// bytes and file name and returns the error response.
        /// </summary>
        public Task<ResponseMessage> UploadCustomDataAsync(string wordSetTimeStamp, byte[] zipFileData, string fileName, string lang = "en-US")
        {
            return CreateUnsupportedResponse("上傳使用者設定檔案");
        }

        public Task<ResponseMessage> GetCustomDataAsync(List<KeyValuePair<string, string>> data, string lang = "en-US")
        {
            return CreateUnsupportedResponse("下載使用者設定檔案");
        }

        public Task<ResponseMessage> ResetCustomDataAsync(List<KeyValuePair<string, string>> data, string lang = "en-US")
        {
            return CreateUnsupportedResponse("重置並清除使用者設定檔案配置");
        }
    }
}
