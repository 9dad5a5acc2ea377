/*
 * Wraps the Enterprise-mode license server endpoints as static async calls. Each method passes its
 * key-value list and language straight to utils.Api.GetResult, except the word-set upload, which
 * uses GetResultForZipUpload. Every call supplies a fixed HTTP verb and a URL from
 * utils.Api.GetUrl, built from an endpoint name, LicenseModeEnum.Enterprise, ApiVersion.v1 and a
 * prefix. The ResponseMessage the helper produces is returned unchanged. The class keeps no state
 * and enforces no call order. Its 13 method names match ILicenseStrategy operations without the
 * Async suffix.
 */
using com.dormetro.windows.license.structs;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace com.dormetro.windows.license.api
{
    public static class Enterprise
    {
        /// <summary>
        /// POSTs the caller's pairs to the Enterprise "login" endpoint under the user prefix. When
        /// lang is omitted it defaults to "en-US", here and in every other method of this class.
        /// </summary>
        public static async Task<ResponseMessage> Login(List<KeyValuePair<string, string>> data, string lang = SupportLang.English)
        {
            return await utils.Api.GetResult
            (
                HttpMethod.Post,
                data,
                utils.Api.GetUrl("login", enums.LicenseModeEnum.Enterprise, ApiVersion.v1, PrefixKey.User),
                lang
            );
        }

        /// <summary>
        /// Only sends the logout request; this method reads and clears no stored session.
        /// </summary>
        public static async Task<ResponseMessage> Logout(List<KeyValuePair<string, string>> data, string lang = SupportLang.English)
        {
            return await utils.Api.GetResult
            (
                HttpMethod.Post,
                data,
                utils.Api.GetUrl("logout", enums.LicenseModeEnum.Enterprise, ApiVersion.v1, PrefixKey.User),
                lang
            );
        }

        /// <summary>
        /// Uses POST, like GetProductLicenseInfo, even though both calls only fetch information.
        /// </summary>
        public static async Task<ResponseMessage> GetProductVersionInfo(List<KeyValuePair<string, string>> data, string lang = SupportLang.English)
        {
            return await utils.Api.GetResult
            (
                HttpMethod.Post,
                data,
                utils.Api.GetUrl("getProductVersionInfo", enums.LicenseModeEnum.Enterprise, ApiVersion.v1, PrefixKey.User),
                lang
            );
        }

        public static async Task<ResponseMessage> GetProductLicenseInfo(List<KeyValuePair<string, string>> data, string lang = SupportLang.English)
        {
            return await utils.Api.GetResult
            (
                HttpMethod.Post,
                data,
                utils.Api.GetUrl("getProductLicenseInfo", enums.LicenseModeEnum.Enterprise, ApiVersion.v1, PrefixKey.User),
                lang
            );
        }

        public static async Task<ResponseMessage> RefreshToken(List<KeyValuePair<string, string>> data, string lang = SupportLang.English)
        {
            return await utils.Api.GetResult
            (
                HttpMethod.Post,
                data,
                utils.Api.GetUrl("refreshToken", enums.LicenseModeEnum.Enterprise, ApiVersion.v1, PrefixKey.User),
                lang
            );
        }

        /// <summary>
        /// This is the only PUT call in this class; the other calls use POST, GET or DELETE.
        /// </summary>
        public static async Task<ResponseMessage> RecordMultiUsage(List<KeyValuePair<string, string>> data, string lang = SupportLang.English)
        {
            return await utils.Api.GetResult
            (
                HttpMethod.Put,
                data,
                utils.Api.GetUrl("recordMultiUsage", enums.LicenseModeEnum.Enterprise, ApiVersion.v1, PrefixKey.User),
                lang
            );
        }


        /// <summary>
        /// The server's answer is returned as is; this class does no decryption.
        /// </summary>
        public static async Task<ResponseMessage> FetchEncryptedServiceKey(List<KeyValuePair<string, string>> data, string lang = SupportLang.English)
        {
            return await utils.Api.GetResult
            (
                HttpMethod.Post,
                data,
                utils.Api.GetUrl("fetchEncryptedServiceKey", enums.LicenseModeEnum.Enterprise, ApiVersion.v1, PrefixKey.User),
                lang
            );
        }

        /// <summary>
        /// Sends the data list with GET; how the pairs are encoded into the request is decided
        /// inside GetResult.
        /// </summary>
        public static async Task<ResponseMessage> GetProfileInfo(List<KeyValuePair<string, string>> data, string lang = SupportLang.English)
        {
            return await utils.Api.GetResult
            (
                HttpMethod.Get,
                data,
                utils.Api.GetUrl("getProfileInfo", enums.LicenseModeEnum.Enterprise, ApiVersion.v1, PrefixKey.User),
                lang
            );
        }

        /// <summary>
        /// Endpoint names may span several path segments, as "config/wordSets/download" does here,
        /// and GetUrl receives them as one string.
        /// </summary>
        public static async Task<ResponseMessage> GetWordSetsVwssData(List<KeyValuePair<string, string>> data, string lang = SupportLang.English)
        {
            return await utils.Api.GetResult
            (
                HttpMethod.Get,
                data,
                utils.Api.GetUrl("config/wordSets/download", enums.LicenseModeEnum.Enterprise, ApiVersion.v1, PrefixKey.User),
                lang
            );
        }

        /// <summary>
        /// Takes zip bytes, a file name and a timestamp instead of a pair list, and POSTs them
        /// through GetResultForZipUpload to "config/wordSets/upload".
        /// </summary>
        public static async Task<ResponseMessage> UploadWordSetsVwssData(string wordSetTimeStamp, byte[] zipFileData, string fileName, string lang = SupportLang.English)
        {
            return await utils.Api.GetResultForZipUpload
             (
                HttpMethod.Post,
                 wordSetTimeStamp,
                 zipFileData,
                 fileName,
                 utils.Api.GetUrl("config/wordSets/upload", enums.LicenseModeEnum.Enterprise, ApiVersion.v1, PrefixKey.User),
                 lang
             );
        }

        /// <summary>
        /// Sends DELETE to "config/wordSets/reset"; the data list is still passed on to GetResult.
        /// </summary>
        public static async Task<ResponseMessage> ResetWordSetsData(List<KeyValuePair<string, string>> data, string lang = SupportLang.English)
        {
            return await utils.Api.GetResult
            (
                HttpMethod.Delete,
                data,
                utils.Api.GetUrl("config/wordSets/reset", enums.LicenseModeEnum.Enterprise, ApiVersion.v1, PrefixKey.User),
                lang
            );
        }

        /// <summary>
        /// This is the only call in the class that passes the literal "auth" instead of
        /// PrefixKey.User, so its URL differs from the others in that prefix argument.
        /// </summary>
        public static async Task<ResponseMessage> GetAzureAdAuthorizeUrl(List<KeyValuePair<string, string>> data, string lang = SupportLang.English)
        {
            return await utils.Api.GetResult
            (
                HttpMethod.Post,
                data,
                utils.Api.GetUrl("azure-ad/url", enums.LicenseModeEnum.Enterprise, ApiVersion.v1, "auth"),
                lang
            );
        }

        /// <summary>
        /// LicensePortalV1 GETs the same "usage/restrictionInfo" endpoint name, but without the
        /// Enterprise mode argument.
        /// </summary>
        public static async Task<ResponseMessage> GetRestrictionInfo(List<KeyValuePair<string, string>> data, string lang = SupportLang.English)
        {
            return await utils.Api.GetResult
            (
                HttpMethod.Get,
                data,
                utils.Api.GetUrl("usage/restrictionInfo", enums.LicenseModeEnum.Enterprise, ApiVersion.v1, PrefixKey.User),
                lang
            );
        }
    }
}
