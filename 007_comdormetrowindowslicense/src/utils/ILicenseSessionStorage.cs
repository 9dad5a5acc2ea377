using com.dormetro.windows.license.enums;
using com.dormetro.windows.license.structs;
using System.Collections.Generic;

namespace com.dormetro.windows.license.utils
{
    /// <summary>
    /// Stores sessions keyed by mode and apiSite. Several identities can be signed in under one
    /// key.
    /// </summary>
    public interface ILicenseSessionStorage
    {
        List<UserSession> LoadAll();
        bool IsInitialized();
        void Save(List<UserSession> sessions);

        /// <summary>
        /// The current session is chosen per mode and site pair, so personal and enterprise
        /// sessions are kept apart.
        /// </summary>
        UserSession GetCurrent(LicenseModeEnum mode, LicensePortalApiSiteEnum apiSite);
        void SetCurrent(UserSession session);

        /// <summary>
        /// Removes by mode and site. RemoveIdentity removes a single identity and leaves the others
        /// signed in.
        /// </summary>
        void Remove(LicenseModeEnum mode, LicensePortalApiSiteEnum apiSite);
        /// <summary>
        /// 按身分 Key 刪除指定 session（用於單一身分登出，不影響其他已登入身分）。
        /// </summary>
        void RemoveIdentity(LicenseModeEnum mode, LicensePortalApiSiteEnum apiSite, string identityKey);

        /// <summary>
        /// 檢查指定 mode + apiSite 的登出狀態
        /// true = 無任何身分已登入（完全登出狀態）
        /// false = 仍有至少一個身分已登入
        /// </summary>
        bool IsSignedOut(LicenseModeEnum mode, LicensePortalApiSiteEnum apiSite);

        /// <summary>
        /// 將指定 mode + apiSite 標記為登出狀態
        /// </summary>
        void MarkSignedOut(LicenseModeEnum mode, LicensePortalApiSiteEnum apiSite);

        /// <summary>
        /// 完全清除登入狀態（登出、導向登入頁）
        /// </summary>
        void Clear();
    }
}
