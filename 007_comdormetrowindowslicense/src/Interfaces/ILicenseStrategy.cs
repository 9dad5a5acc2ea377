/*
 * Declares the asynchronous license-server operations that a strategy object must offer, so that
 * callers holding an ILicenseStrategy can run any implementation through the same calls. Almost
 * every method takes a list of key-value pairs plus a language code and returns a Task of
 * ResponseMessage. The language code defaults to SupportLang.English ("en-US"). The two upload
 * methods are the exception: they take a timestamp string, raw bytes and a file name instead of a
 * pair list.
 */
using com.dormetro.windows.license.structs;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace com.dormetro.windows.license.Interfaces
{
    public interface ILicenseStrategy
    {

        /// <summary>
        /// Default parameter values come from the static type of the call. A call made through
        /// ILicenseStrategy therefore gets "en-US" even if an implementation declares a different
        /// default.
        /// </summary>
        Task<ResponseMessage> LoginAsync(List<KeyValuePair<string, string>> data, string lang = SupportLang.English);
        Task<ResponseMessage> LogoutAsync(List<KeyValuePair<string, string>> data, string lang = SupportLang.English);
        Task<ResponseMessage> GetProductVersionInfoAsync(List<KeyValuePair<string, string>> data, string lang = SupportLang.English);
        Task<ResponseMessage> GetProductLicenseInfoAsync(List<KeyValuePair<string, string>> data, string lang = SupportLang.English);
        Task<ResponseMessage> RecordMultiUsageAsync(List<KeyValuePair<string, string>> data, string lang = SupportLang.English);
        Task<ResponseMessage> FetchEncryptedServiceKeyAsync(List<KeyValuePair<string, string>> data, string lang = SupportLang.English);
        Task<ResponseMessage> RefreshTokenAsync(List<KeyValuePair<string, string>> data, string lang = SupportLang.English);
        Task<ResponseMessage> GetWordSetsVwssDataAsync(List<KeyValuePair<string, string>> data, string lang = SupportLang.English);
        /// <summary>
        /// Carries the zip contents as a byte array, with its file name and a timestamp, instead of
        /// a key-value list.
        /// </summary>
        Task<ResponseMessage> UploadWordSetsVwssDataAsync(string wordSetTimeStamp, byte[] zipFileData, string fileName, string lang = SupportLang.English);
        Task<ResponseMessage> ResetWordSetsDataAsync(List<KeyValuePair<string, string>> data, string lang = SupportLang.English);
        /// <summary>
        /// Has the same parameter list as UploadWordSetsVwssDataAsync, including the name
        /// wordSetTimeStamp, even though it uploads custom data rather than word sets.
        /// </summary>
        Task<ResponseMessage> UploadCustomDataAsync(string wordSetTimeStamp, byte[] zipFileData, string fileName, string lang = SupportLang.English);
        Task<ResponseMessage> GetCustomDataAsync(List<KeyValuePair<string, string>> data, string lang = SupportLang.English);
        Task<ResponseMessage> ResetCustomDataAsync(List<KeyValuePair<string, string>> data, string lang = SupportLang.English);
        Task<ResponseMessage> InsertTrialLicenseAsync(List<KeyValuePair<string, string>> data, string lang = SupportLang.English);
        Task<ResponseMessage> AddLicenseAsync(List<KeyValuePair<string, string>> data, string lang = SupportLang.English);
        Task<ResponseMessage> ImportLocalLicenseAsync(List<KeyValuePair<string, string>> data, string lang = SupportLang.English);
        Task<ResponseMessage> DeleteAllLicenseAsync(List<KeyValuePair<string, string>> data, string lang = SupportLang.English);
        /// <summary>
        /// The name is spelled DeleteTrailLicenseAsync, and implementations must use exactly this
        /// name to satisfy the interface.
        /// </summary>
        Task<ResponseMessage> DeleteTrailLicenseAsync(List<KeyValuePair<string, string>> data, string lang = SupportLang.English);
        Task<ResponseMessage> ExpireAllLicenseAsync(List<KeyValuePair<string, string>> data, string lang = SupportLang.English);
        Task<ResponseMessage> RecordUsageAsync(List<KeyValuePair<string, string>> data, string lang = SupportLang.English);

        Task<ResponseMessage> GetProfileInfoAsync(List<KeyValuePair<string, string>> data, string lang = SupportLang.English);
        Task<ResponseMessage> GetRestrictionInfoAsync(List<KeyValuePair<string, string>> data, string lang = SupportLang.English);
        Task<ResponseMessage> LoginByAppleTokenAsync(List<KeyValuePair<string, string>> data, string lang = SupportLang.English);
        Task<ResponseMessage> LoginByGoogleTokenAsync(List<KeyValuePair<string, string>> data, string lang = SupportLang.English);
        /// <summary>
        /// Of the two static API classes, only Enterprise has a method named
        /// GetAzureAdAuthorizeUrl.
        /// </summary>
        Task<ResponseMessage> GetAzureAdAuthorizeUrlAsync(List<KeyValuePair<string, string>> data, string lang = SupportLang.English);

        /// <summary>
        /// Uses the same pair-list shape as the others; LicensePortalV1 maps its method of this
        /// name to a DELETE request.
        /// </summary>
        Task<ResponseMessage> ReleaseUsageLockAsync(List<KeyValuePair<string, string>> data, string lang = SupportLang.English);


    }
}
