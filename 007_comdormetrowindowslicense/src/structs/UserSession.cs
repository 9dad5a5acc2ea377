/*
 * Holds the signed-in state for one user: license mode, portal site, token and its date, user info
 * and the raw license text, all serialized with Newtonsoft.Json. IsValid and IdentityKey are
 * computed on each read and left out of the JSON.
 */
using com.dormetro.windows.license.enums;
using com.dormetro.windows.license.structs;
using Newtonsoft.Json;
using System;

namespace com.dormetro.windows.license.structs
{
    public class UserSession
    {
        [JsonProperty("licenseMode")]
        public LicenseModeEnum LicenseMode { get; set; }

        [JsonProperty("apiSiteMode")]
        public LicensePortalApiSiteEnum ApiSiteMode { get; set; }

        [JsonProperty("token")]
        public string Token { get; set; }

        [JsonProperty("tokenDate")]
        public DateTime? TokenDate { get; set; }

        [JsonProperty("user")]
        public UserInfo User { get; set; }

        [JsonProperty("licenseRaw")]
        public string LicenseRaw { get; set; }

        /// <summary>
        /// True only when the token and the user id are both non-empty; a null User also makes it
        /// false.
        /// </summary>
        [JsonIgnore]
        public bool IsValid => !string.IsNullOrEmpty(Token) && !string.IsNullOrEmpty(User?.UserId);

        /// <summary>
        /// 計算身份唯一鍵，供快取檔名使用。
        /// </summary>
        [JsonIgnore]
        public string IdentityKey
        {
            get
            {
                return User == null ? null : MakeIdentityKey(User.UserId);
            }
        }

        /// <summary>
        /// 將 userId 轉成可用於快取檔名的身份鍵。
        /// </summary>
        /// <param name="userId">身份的 Id。</param>
        /// <returns>格式化後的 userId。</returns>
        public static string MakeIdentityKey(string userId)
        {
            if (string.IsNullOrEmpty(userId))
            {
                return null;
            }

            // userId 可直接作為身份鍵
            return "user:" + userId;
        }
    }
}
