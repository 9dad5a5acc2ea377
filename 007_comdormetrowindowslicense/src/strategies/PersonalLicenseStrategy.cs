/*
 * Implements the license strategy for personal mode, where nearly every call is forwarded
 * unchanged to the static LicensePortalV1 API class and awaited. The form data and language tag
 * pass straight through, so validation, network access and localized messages are left to
 * LicensePortalV1. It matches the enterprise strategy method for method, but the split is
 * different. The trial, license, usage, social sign-in, usage lock and custom data calls are
 * forwarded here, and Azure AD authorization is the single call answered locally with an error.
 * The class keeps no fields, so its methods do not depend on one another or on call order.
 */
using com.dormetro.windows.license.api;
using com.dormetro.windows.license.Interfaces;
using com.dormetro.windows.license.structs;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace com.dormetro.windows.license.strategies
{
    public class PersonalLicenseStrategy : ILicenseStrategy
    {
        /// <summary>
        /// 建立個人版不支援端點的統一回應，並覆寫為明確的語言中性訊息。
        /// </summary>
        /// <param name="featureName">功能名稱。</param>
        /// <returns>包含不支援訊息的回應。</returns>
        private Task<ResponseMessage> CreateUnsupportedResponse(string featureName)
        {
            // The message names the license portal rather than the enterprise edition, so the text
            // shows which strategy refused the call. lang is not used, and the response has err
            // set to true.
            return Task.FromResult(new ResponseMessage
            {
                err = true,
                msg = $"License Protal 不支援 {featureName} 功能"
            });
        }
        /// <summary>
        /// Each forwarded method awaits the LicensePortalV1 task and returns its response as is, so
        /// exceptions thrown there reach the caller through the returned task.
        /// </summary>
        public async Task<ResponseMessage> LoginAsync(List<KeyValuePair<string, string>> data, string lang = "en-US")
        {
            return await LicensePortalV1.Login(data, lang);
        }

        public async Task<ResponseMessage> LogoutAsync(List<KeyValuePair<string, string>> data, string lang = "en-US")
        {
            return await LicensePortalV1.Logout(data, lang);
        }

        public async Task<ResponseMessage> GetProductVersionInfoAsync(List<KeyValuePair<string, string>> data, string lang = "en-US")
        {
            return await LicensePortalV1.GetProductVersionInfo(data, lang);
        }

        public async Task<ResponseMessage> GetProductLicenseInfoAsync(List<KeyValuePair<string, string>> data, string lang = "en-US")
        {
            return await LicensePortalV1.GetProductLicenseInfo(data, lang);
        }

        public async Task<ResponseMessage> RecordMultiUsageAsync(List<KeyValuePair<string, string>> data, string lang = "en-US")
        {
            return await LicensePortalV1.RecordMultiUsage(data, lang);
        }

        public async Task<ResponseMessage> FetchEncryptedServiceKeyAsync(List<KeyValuePair<string, string>> data, string lang = "en-US")
        {
            return await LicensePortalV1.FetchEncryptedServiceKey(data, lang);
        }

        public async Task<ResponseMessage> RefreshTokenAsync(List<KeyValuePair<string, string>> data, string lang = "en-US")
        {
            return await LicensePortalV1.RefreshToken(data, lang);
        }

        public async Task<ResponseMessage> GetWordSetsVwssDataAsync(List<KeyValuePair<string, string>> data, string lang = "en-US")
        {
            return await LicensePortalV1.GetWordSetsVwssData(data, lang);
        }

        /// <summary>
        /// Uploads take the word set timestamp, the zip bytes and a file name rather than form
        /// pairs. They pass them on without checking for null or empty input.
        /// </summary>
        public async Task<ResponseMessage> UploadWordSetsVwssDataAsync(string wordSetTimeStamp, byte[] zipFileData, string fileName, string lang = "en-US")
        {
            return await LicensePortalV1.UploadWordSetsVwssData(wordSetTimeStamp, zipFileData, fileName, lang);
        }

        public async Task<ResponseMessage> ResetWordSetsDataAsync(List<KeyValuePair<string, string>> data, string lang = "en-US")
        {
            return await LicensePortalV1.ResetWordSetsData(data, lang);
        }

        /// <summary>
        /// The enterprise strategy refuses custom data, but this strategy forwards upload, download
        /// and reset of the user settings files.
        /// </summary>
        public async Task<ResponseMessage> UploadCustomDataAsync(string wordSetTimeStamp, byte[] zipFileData, string fileName, string lang = "en-US")
        {
            return await LicensePortalV1.UploadCustomData(wordSetTimeStamp, zipFileData, fileName, lang);
        }

        public async Task<ResponseMessage> GetCustomDataAsync(List<KeyValuePair<string, string>> data, string lang = "en-US")
        {
            return await LicensePortalV1.GetCustomData(data, lang);
        }

        public async Task<ResponseMessage> ResetCustomDataAsync(List<KeyValuePair<string, string>> data, string lang = "en-US")
        {
            return await LicensePortalV1.ResetCustomData(data, lang);
        }

        // --- 個人版進階功能 (DORMETRO Pen 不需要實作，直接轉發即可) ---
        public async Task<ResponseMessage> InsertTrialLicenseAsync(List<KeyValuePair<string, string>> data, string lang = "en-US")
        {
            // The trial and license management calls below are forwarded as is; the enterprise
            // strategy answers every one of them with an unsupported response.
            return await LicensePortalV1.InsertTrialLicense(data, lang);
        }

        public async Task<ResponseMessage> AddLicenseAsync(List<KeyValuePair<string, string>> data, string lang = "en-US")
        {
            return await LicensePortalV1.AddLicense(data, lang);
        }

        public async Task<ResponseMessage> ImportLocalLicenseAsync(List<KeyValuePair<string, string>> data, string lang = "en-US")
        {
            return await LicensePortalV1.ImportLocalLicense(data, lang);
        }

        public async Task<ResponseMessage> DeleteAllLicenseAsync(List<KeyValuePair<string, string>> data, string lang = "en-US")
        {
            return await LicensePortalV1.DeleteAllLicense(data, lang);
        }

        public async Task<ResponseMessage> DeleteTrailLicenseAsync(List<KeyValuePair<string, string>> data, string lang = "en-US")
        {
            return await LicensePortalV1.DeleteTrailLicense(data, lang);
        }

        public async Task<ResponseMessage> ExpireAllLicenseAsync(List<KeyValuePair<string, string>> data, string lang = "en-US")
        {
            return await LicensePortalV1.ExpireAllLicense(data, lang);
        }

        /// <summary>
        /// RecordUsageAsync is forwarded only in this strategy, while both strategies forward
        /// RecordMultiUsageAsync.
        /// </summary>
        public async Task<ResponseMessage> RecordUsageAsync(List<KeyValuePair<string, string>> data, string lang = "en-US")
        {
            return await LicensePortalV1.RecordUsage(data, lang);
        }

        public async Task<ResponseMessage> GetProfileInfoAsync(List<KeyValuePair<string, string>> data, string lang = "en-US")
        {
            return await LicensePortalV1.GetProfileInfo(data, lang);
        }

        public async Task<ResponseMessage> GetRestrictionInfoAsync(List<KeyValuePair<string, string>> data, string lang = "en-US")
        {
            return await LicensePortalV1.GetRestrictionInfo(data, lang);
        }

        /// <summary>
        /// Apple and Google token sign-in go to LicensePortalV1 here, whereas in enterprise mode
        /// only LoginAsync reaches a server.
        /// </summary>
        public async Task<ResponseMessage> LoginByAppleTokenAsync(List<KeyValuePair<string, string>> data, string lang = "en-US")
        {
            return await LicensePortalV1.LoginByAppleToken(data, lang);
        }

        public async Task<ResponseMessage> LoginByGoogleTokenAsync(List<KeyValuePair<string, string>> data, string lang = "en-US")
        {
            return await LicensePortalV1.LoginByGoogleToken(data, lang);
        }
        public async Task<ResponseMessage> ReleaseUsageLockAsync(List<KeyValuePair<string, string>> data, string lang = "en-US")
        {
            return await LicensePortalV1.ReleaseUsageLock(data, lang);
        }

        public async Task<ResponseMessage> GetAzureAdAuthorizeUrlAsync(List<KeyValuePair<string, string>> data, string lang = "en-US")
        {
            // This is the only refused call in this strategy. Awaiting the already completed task
            // returns the error response at once, with no network request.
            return await CreateUnsupportedResponse("取得 Azure AD 授權 url");
        }
    }
}
