/*
 * Wraps the license portal's user endpoints as static async methods. Each method forwards its
 * arguments to a utils.Api helper, together with a fixed HTTP verb and a URL. The URL comes from
 * the GetUrl overload that takes only an endpoint name, ApiVersion.v1 and PrefixKey.User; unlike
 * Enterprise, it passes no LicenseModeEnum. Most calls go through GetResult, while the word-set
 * upload uses GetResultForZipUpload, the custom-data upload GetResultForFileUpload and the
 * custom-data download GetResultForFileDownload. The class holds no state. Its methods cover every
 * ILicenseStrategy operation except GetAzureAdAuthorizeUrl, and it adds CheckLicense, which has no
 * interface counterpart.
 */
using com.dormetro.windows.license.structs;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
namespace com.dormetro.windows.license.api
{
    public static class LicensePortalV1
    {
        /// <summary>
        /// POSTs the caller's pairs to "login". When lang is omitted it defaults to "en-US", here
        /// and in every other method of this class.
        /// </summary>
        public static async Task<ResponseMessage> Login(List<KeyValuePair<string, string>> data, string lang = SupportLang.English)
        {
            return await utils.Api.GetResult
            (
                HttpMethod.Post,
                data,
                utils.Api.GetUrl("login", ApiVersion.v1, PrefixKey.User),
                lang
            );
        }

        /// <summary>
        /// Only sends the request; this method touches no stored session.
        /// </summary>
        public static async Task<ResponseMessage> Logout(List<KeyValuePair<string, string>> data, string lang = SupportLang.English)
        {
            return await utils.Api.GetResult
            (
                HttpMethod.Post,
                data,
                utils.Api.GetUrl("logout", ApiVersion.v1, PrefixKey.User),
                lang
            );
        }

        /// <summary>
        /// Uses POST, like GetProductLicenseInfo, even though both calls only read information.
        /// </summary>
        public static async Task<ResponseMessage> GetProductVersionInfo(List<KeyValuePair<string, string>> data, string lang = SupportLang.English)
        {
            return await utils.Api.GetResult
             (
                HttpMethod.Post,
                data,
                utils.Api.GetUrl("getProductVersionInfo", ApiVersion.v1, PrefixKey.User),
                lang
                );
        }

        public static async Task<ResponseMessage> GetProductLicenseInfo(List<KeyValuePair<string, string>> data, string lang = SupportLang.English)
        {
            return await utils.Api.GetResult
            (
                HttpMethod.Post,
                data,
                utils.Api.GetUrl("getProductLicenseInfo", ApiVersion.v1, PrefixKey.User),
                lang
            );
        }

        /// <summary>
        /// PATCH is created from its name string. The three license-removal calls
        /// (DeleteAllLicense, DeleteTrailLicense and ExpireAllLicense) all use PATCH rather than
        /// DELETE.
        /// </summary>
        public static async Task<ResponseMessage> DeleteAllLicense(List<KeyValuePair<string, string>> data, string lang = SupportLang.English)
        {
            return await utils.Api.GetResult
            (
                new HttpMethod("PATCH"),
                data,
                utils.Api.GetUrl("deleteAllLicense", ApiVersion.v1, PrefixKey.User),
                lang
            );
        }

        /// <summary>
        /// POSTs to "checkLicense"; no ILicenseStrategy member has this name.
        /// </summary>
        public static async Task<ResponseMessage> CheckLicense(List<KeyValuePair<string, string>> data, string lang = SupportLang.English)
        {
            return await utils.Api.GetResult
            (
                HttpMethod.Post,
                data,
                utils.Api.GetUrl("checkLicense", ApiVersion.v1, PrefixKey.User),
                lang
            );
        }

        /// <summary>
        /// The three license-adding calls (InsertTrialLicense, ImportLocalLicense and AddLicense)
        /// all send PUT.
        /// </summary>
        public static async Task<ResponseMessage> InsertTrialLicense(List<KeyValuePair<string, string>> data, string lang = SupportLang.English)
        {
            return await utils.Api.GetResult
            (
                HttpMethod.Put,
                data,
                utils.Api.GetUrl("insertTrialLicense", ApiVersion.v1, PrefixKey.User),
                lang
            );
        }

        public static async Task<ResponseMessage> ImportLocalLicense(List<KeyValuePair<string, string>> data, string lang = SupportLang.English)
        {
            return await utils.Api.GetResult
            (
                HttpMethod.Put,
                data,
                utils.Api.GetUrl("importLocalLicense", ApiVersion.v1, PrefixKey.User),
                lang
            );
        }

        public static async Task<ResponseMessage> AddLicense(List<KeyValuePair<string, string>> data, string lang = SupportLang.English)
        {
            return await utils.Api.GetResult
            (
                HttpMethod.Put,
                data,
                utils.Api.GetUrl("addLicense", ApiVersion.v1, PrefixKey.User),
                lang
            );
        }

        /// <summary>
        /// The endpoint string is spelled like the method name, and editing it changes the URL that
        /// GetUrl builds.
        /// </summary>
        public static async Task<ResponseMessage> DeleteTrailLicense(List<KeyValuePair<string, string>> data, string lang = SupportLang.English)
        {
            return await utils.Api.GetResult
            (
                new HttpMethod("PATCH"),
                data,
                utils.Api.GetUrl("deleteTrailLicense", ApiVersion.v1, PrefixKey.User),
                lang
            );
        }


        /// <summary>
        /// Sends PATCH to "expireAllLicense", the same verb the other license-removal calls use.
        /// </summary>
        public static async Task<ResponseMessage> ExpireAllLicense(List<KeyValuePair<string, string>> data, string lang = SupportLang.English)
        {
            return await utils.Api.GetResult
            (
                new HttpMethod("PATCH"),
                data,
                utils.Api.GetUrl("expireAllLicense", ApiVersion.v1, PrefixKey.User),
                lang
            );
        }

        /// <summary>
        /// new HttpMethod("PUT") sends the same verb as HttpMethod.Put, which Enterprise uses for
        /// its usage call.
        /// </summary>
        public static async Task<ResponseMessage> RecordUsage(List<KeyValuePair<string, string>> data, string lang = SupportLang.English)
        {
            return await utils.Api.GetResult
            (
                new HttpMethod("PUT"),
                data,
                utils.Api.GetUrl("recordUsage", ApiVersion.v1, PrefixKey.User),
                lang
            );
        }

        /// <summary>
        /// Uses the same endpoint name as Enterprise.RecordMultiUsage, but the URL is built without
        /// the Enterprise mode argument.
        /// </summary>
        public static async Task<ResponseMessage> RecordMultiUsage(List<KeyValuePair<string, string>> data, string lang = SupportLang.English)
        {
            return await utils.Api.GetResult
            (
                new HttpMethod("PUT"),
                data,
                utils.Api.GetUrl("recordMultiUsage", ApiVersion.v1, PrefixKey.User),
                lang
            );
        }

        /// <summary>
        /// POSTs to the multi-segment endpoint "social/apple/webkit/loginByResultToken". Only data
        /// and lang reach the request, so any Apple token must already be among the pairs.
        /// </summary>
        public static async Task<ResponseMessage> LoginByAppleToken(List<KeyValuePair<string, string>> data, string lang = SupportLang.English)
        {
            return await utils.Api.GetResult
            (
                HttpMethod.Post,
                data,
                utils.Api.GetUrl("social/apple/webkit/loginByResultToken", ApiVersion.v1, PrefixKey.User),
                lang
            );
        }

        /// <summary>
        /// POSTs to "social/google/app/signin". As with the Apple login, any token must be carried
        /// inside data.
        /// </summary>
        public static async Task<ResponseMessage> LoginByGoogleToken(List<KeyValuePair<string, string>> data, string lang = SupportLang.English)
        {
            return await utils.Api.GetResult
            (
                HttpMethod.Post,
                data,
                utils.Api.GetUrl("social/google/app/signin", ApiVersion.v1, PrefixKey.User),
                lang
            );
        }

        /// <summary>
        /// Sends the data list with GET; how the pairs are encoded is up to GetResult.
        /// </summary>
        public static async Task<ResponseMessage> GetProfileInfo(List<KeyValuePair<string, string>> data, string lang = SupportLang.English)
        {
            return await utils.Api.GetResult
            (
                HttpMethod.Get,
                data,
                utils.Api.GetUrl("getProfileInfo", ApiVersion.v1, PrefixKey.User),
                lang
            );
        }

        /// <summary>
        /// The server's answer is returned unchanged; this class does no decryption.
        /// </summary>
        public static async Task<ResponseMessage> FetchEncryptedServiceKey(List<KeyValuePair<string, string>> data, string lang = SupportLang.English)
        {
            return await utils.Api.GetResult
            (
                HttpMethod.Post,
                data,
                utils.Api.GetUrl("fetchEncryptedServiceKey", ApiVersion.v1, PrefixKey.User),
                lang
            );
        }

        /// <summary>
        /// Only sends the refresh request; storing any token that comes back is left to the caller.
        /// </summary>
        public static async Task<ResponseMessage> RefreshToken(List<KeyValuePair<string, string>> data, string lang = SupportLang.English)
        {
            return await utils.Api.GetResult
            (
                HttpMethod.Post,
                data,
                utils.Api.GetUrl("refreshToken", ApiVersion.v1, PrefixKey.User),
                lang
            );
        }

        /// <summary>
        /// GETs "config/wordSets/download", the same endpoint name that Enterprise uses.
        /// </summary>
        public static async Task<ResponseMessage> GetWordSetsVwssData(List<KeyValuePair<string, string>> data, string lang = SupportLang.English)
        {
            return await utils.Api.GetResult
             (
                HttpMethod.Get,
                data,
                utils.Api.GetUrl("config/wordSets/download", ApiVersion.v1, PrefixKey.User),
                lang
             );
        }

        /// <summary>
        /// POSTs the zip bytes, the file name and the timestamp through GetResultForZipUpload to
        /// "config/wordSets/upload".
        /// </summary>
        public static async Task<ResponseMessage> UploadWordSetsVwssData(string wordSetTimeStamp, byte[] zipFileData, string fileName, string lang = SupportLang.English)
        {
            return await utils.Api.GetResultForZipUpload
             (
                 HttpMethod.Post,
                 wordSetTimeStamp,
                 zipFileData,
                 fileName,
                 utils.Api.GetUrl("config/wordSets/upload", ApiVersion.v1, PrefixKey.User),
                 lang
             );
        }

        /// <summary>
        /// Sends DELETE to "config/wordSets/reset" with the caller's pairs.
        /// </summary>
        public static async Task<ResponseMessage> ResetWordSetsData(List<KeyValuePair<string, string>> data, string lang = SupportLang.English)
        {
            return await utils.Api.GetResult
            (
                HttpMethod.Delete,
                data,
                utils.Api.GetUrl("config/wordSets/reset", ApiVersion.v1, PrefixKey.User),
                lang
            );
        }


        /// <summary>
        /// Unlike the word-set upload, this goes through GetResultForFileUpload and adds
        /// "application/octet-stream", the generic binary media type, as a final argument. Here the
        /// first parameter is named fileTimeStamp, whereas the interface calls it wordSetTimeStamp.
        /// </summary>
        public static async Task<ResponseMessage> UploadCustomData(string fileTimeStamp, byte[] fileData, string fileName, string lang = SupportLang.English)
        {
            return await utils.Api.GetResultForFileUpload
             (
                 HttpMethod.Post,
                 fileTimeStamp,
                 fileData,
                 fileName,
                 utils.Api.GetUrl("config/upload", ApiVersion.v1, PrefixKey.User),
                lang,
                "application/octet-stream"
             );
        }

        /// <summary>
        /// Uses GetResultForFileDownload rather than GetResult, so the returned ResponseMessage
        /// comes from the download helper.
        /// </summary>
        public static async Task<ResponseMessage> GetCustomData(List<KeyValuePair<string, string>> data, string lang = SupportLang.English)
        {
            return await utils.Api.GetResultForFileDownload
            (
                HttpMethod.Get,
                data,
                utils.Api.GetUrl("config/download", ApiVersion.v1, PrefixKey.User),
                lang
            );
        }

        /// <summary>
        /// Sends DELETE to "config/reset", the custom-data counterpart of ResetWordSetsData.
        /// </summary>
        public static async Task<ResponseMessage> ResetCustomData(List<KeyValuePair<string, string>> data, string lang = SupportLang.English)
        {
            return await utils.Api.GetResult
            (
                HttpMethod.Delete,
                data,
                utils.Api.GetUrl("config/reset", ApiVersion.v1, PrefixKey.User),
                lang
            );
        }

        /// <summary>
        /// GETs "usage/restrictionInfo", the same endpoint name Enterprise uses, but without a mode
        /// argument.
        /// </summary>
        public static async Task<ResponseMessage> GetRestrictionInfo(List<KeyValuePair<string, string>> data, string lang = SupportLang.English)
        {
            return await utils.Api.GetResult
            (
                HttpMethod.Get,
                data,
                utils.Api.GetUrl("usage/restrictionInfo", ApiVersion.v1, PrefixKey.User),
                lang
            );
        }

        /// <summary>
        /// Sends DELETE to "usage/releaseLock"; Enterprise has no method with this name.
        /// </summary>
        public static async Task<ResponseMessage> ReleaseUsageLock(List<KeyValuePair<string, string>> data, string lang = SupportLang.English)
        {
            return await utils.Api.GetResult
            (
                HttpMethod.Delete,
                data,
                utils.Api.GetUrl("usage/releaseLock", ApiVersion.v1, PrefixKey.User),
                lang
            );
        }

    }
}
