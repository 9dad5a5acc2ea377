/*
 * Keeps license sessions in one value under a HKCU subkey, encrypted with DesEncrypt, together
 * with the (mode, site) pairs the user signed out of. Most public methods take the lock, load the
 * whole store through LoadStore, change it in memory and, when something changed, write it back
 * through SaveStore. Nothing is cached, so each call sees the current registry. Loading and saving
 * both drop sessions whose IsValid is false. A value that fails to decrypt or parse reads as no
 * sessions and has its raw text backed up once. An empty subpath makes reads empty and writes
 * no-ops.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.dormetro.windows.license.enums;
using com.dormetro.windows.license.structs;
using Microsoft.Win32;
using Newtonsoft.Json;

namespace com.dormetro.windows.license.utils
{
    /// <summary>
    /// Serialized shape of the stored value. Both lists start empty, so a fresh store needs no null
    /// checks, though JSON may still set them to null.
    /// </summary>
    internal class LicenseSessionStore
    {
        [JsonProperty("sessions")]
        public List<UserSession> Sessions { get; set; } = new List<UserSession>();

        /// <summary>
        /// Holds keys built by SignedOutKey, such as "Personal_Production" for mode Personal on
        /// site Production.
        /// </summary>
        [JsonProperty("signedOut")]
        public List<string> SignedOutKeys { get; set; } = new List<string>();
    }

    /// <summary>
    /// Session 的預設儲存（HKCU 登錄檔）實作 — 責任「只管存取」：
    /// <list type="bullet">
    ///   <item>解密：<see cref="DesEncrypt.Decrypt"/>；還原：<see cref="ParseStore"/>。</item>
    ///   <item>讀取與寫回時皆剔除無效（<c>IsValid</c> 為 false）的 session。</item>
    ///   <item>CRUD 依 (mode, apiSite) 一併區分，並記錄使用者主動登出的站台（signedOut）。</item>
    /// </list>
    /// </summary>
    public class LicenseSessionStorage : ILicenseSessionStorage
    {
        /// <summary>
        /// 登錄檔 value 名稱
        /// </summary>
        private const string SessionsValueName = "LicenseSessions";

        /// <summary>
        /// 指定登錄檔的應用程式子路徑
        /// </summary>
        private readonly string _regAppSubPath;

        /// <summary>
        /// 操作登錄檔物件
        /// </summary>
        private readonly RegistryKey _registryKey = Registry.CurrentUser;

        /// <summary>
        /// 保護 store 讀寫的鎖（避免多執行緒交錯造成資料遺失）
        /// </summary>
        private readonly object _lock = new object();

        /// <summary>
        /// 建構子
        /// </summary>
        /// <param name="regAppSubPath">登錄檔相對於 HKCU 的子路徑</param>
        public LicenseSessionStorage(string regAppSubPath)
        {
            // The path is not checked here; a null or empty path makes every registry operation
            // below a no-op or an empty result.
            this._regAppSubPath = regAppSubPath;
        }

        #region Persistence Helpers

        /// <summary>
        /// 從儲存體載入整個 store。
        /// 解密用 <see cref="DesEncrypt.Decrypt"/>、還原用 <see cref="ParseStore"/>。
        /// 解密／反序列化失敗不改寫主值，只把原值另存一份備份。
        /// </summary>
        private LicenseSessionStore LoadStore()
        {
            if (string.IsNullOrEmpty(this._regAppSubPath))
            {
                return new LicenseSessionStore();
            }

            // Declared outside the try so the catch can back up whatever raw text was read before
            // the failure; if the read itself failed, it stays null and no backup is made.
            string encrypted = null;
            try
            {
                // A missing subkey gives null, so the value read is null and an empty store is
                // returned.
                using (RegistryKey subKey = this._registryKey.OpenSubKey(this._regAppSubPath, writable: false))
                {
                    encrypted = subKey?.GetValue(LicenseSessionStorage.SessionsValueName) as string;
                }

                if (string.IsNullOrEmpty(encrypted))
                {
                    return new LicenseSessionStore();
                }

                // Any exception from decryption or parsing goes to the catch below.
                string decrypted = DesEncrypt.Decrypt(encrypted);
                LicenseSessionStore store = this.ParseStore(decrypted);
                // Null entries and sessions whose IsValid is false are dropped on every load, so
                // callers never see them even before the next save rewrites the value.
                store.Sessions = (store.Sessions ?? new List<UserSession>())
                    .Where(s => s != null && s.IsValid)
                    .ToList();
                // An explicit "signedOut": null in the JSON would leave this list null, and later
                // methods call Contains on it without a check.
                if (store.SignedOutKeys == null)
                {
                    store.SignedOutKeys = new List<string>();
                }

                return store;
            }
            catch (Exception)
            {
                // 解密／還原失敗：不改寫主值，只把原值另存一份備份；視同無 session，由使用者重新登入。
                this.BackupCorruptValueOnce(encrypted);
                return new LicenseSessionStore();
            }
        }

        /// <summary>
        /// 把解密/反序列化失敗的原始值另存到備份 value（LicenseSessions_corrupt），以便日後救援分析；
        /// 僅在備份 value 尚不存在時寫入一次（首次失敗的那次），不覆蓋既有備份。
        /// 不改動主 value。
        /// </summary>
        private void BackupCorruptValueOnce(string encrypted)
        {
            if (string.IsNullOrEmpty(this._regAppSubPath) || string.IsNullOrEmpty(encrypted))
            {
                return;
            }

            try
            {
                using (RegistryKey regKey = this._registryKey.OpenSubKey(this._regAppSubPath, writable: true))
                {
                    if (regKey == null) return;
                    // Only the first corrupt value is kept; later failures, even with different
                    // text, leave the existing backup untouched.
                    if (regKey.GetValue("LicenseSessions_corrupt") == null)
                    {
                        regKey.SetValue("LicenseSessions_corrupt", encrypted, RegistryValueKind.String);
                    }
                }
            }
            catch (Exception)
            {
                // 備份失敗不影響主流程
            }
        }

        /// <summary>
        /// 還原（反序列化）一段 JSON：相容「新版包 store（{sessions, signedOut}）」與「舊版裸陣列
        /// （Session[]）」兩種 schema。
        /// </summary>
        private LicenseSessionStore ParseStore(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return new LicenseSessionStore();
            }

            // Leading whitespace is ignored when telling the legacy bare array from the wrapped
            // store object, so "  [{...}]" takes the legacy path.
            string head = json.TrimStart();
            if (head.Length > 0 && head[0] == '[')
            {
                // 舊版：直接是陣列
                List<UserSession> legacy = JsonConvert.DeserializeObject<List<UserSession>>(json)
                    ?? new List<UserSession>();
                return new LicenseSessionStore { Sessions = legacy };
            }

            // A JSON literal null deserializes to null, which falls back to an empty store here.
            LicenseSessionStore store = JsonConvert.DeserializeObject<LicenseSessionStore>(json)
                ?? new LicenseSessionStore();
            return store;
        }

        /// <summary>
        /// 寫回新版包 store（含 signedOut），並略過已失效者。
        /// </summary>
        private void SaveStore(LicenseSessionStore store)
        {
            if (string.IsNullOrEmpty(this._regAppSubPath))
            {
                return;
            }

            try
            {
                // Opens the subkey for writing and creates it when it does not exist yet.
                using (RegistryKey regKey = this._registryKey.OpenSubKey(this._regAppSubPath, writable: true)
                    ?? this._registryKey.CreateSubKey(this._regAppSubPath, writable: true))
                {
                    // 寫回前剔除無效者
                    List<UserSession> kept = (store.Sessions ?? new List<UserSession>())
                        .Where(s => s != null && s.IsValid)
                        .ToList();
                    // With no valid sessions the whole value is deleted instead of writing an
                    // empty store. This also discards the signedOut list held in the same value
                    // and makes IsInitialized return false.
                    if (kept.Count == 0)
                    {
                        try { regKey.DeleteValue(LicenseSessionStorage.SessionsValueName, false); } catch (Exception) { }
                        return;
                    }

                    // Assigning the filtered list back also changes the store object passed in by
                    // the caller.
                    store.Sessions = kept;
                    string for_save = JsonConvert.SerializeObject(store);
                    string encrypted = DesEncrypt.Encrypt(for_save);
                    regKey.SetValue(LicenseSessionStorage.SessionsValueName, encrypted, RegistryValueKind.String);
                }
            }
            catch (Exception)
            {
                // 儲存失敗不影響登入流程
            }
        }
        #endregion

        #region ILicenseSessionStorage Implementation

        /// <summary>
        /// 取出全部 session（已剔除無效者）。
        /// </summary>
        public List<UserSession> LoadAll()
        {
            // Returns the list from a fresh load, so changing it does not reach the registry
            // unless it is passed to Save.
            lock (this._lock)
            {
                LicenseSessionStore store = this.LoadStore();
                return store.Sessions;
            }
        }

        /// <summary>
        /// session 儲存是否已初始化（登錄檔中已有 session value）。
        /// </summary>
        public bool IsInitialized()
        {
            if (string.IsNullOrEmpty(this._regAppSubPath)) return false;
            lock (this._lock)
            {
                try
                {
                    using (RegistryKey subKey = this._registryKey.OpenSubKey(this._regAppSubPath, writable: false))
                    {
                        // Returns true only when the value exists, whatever its contents, so a
                        // corrupt value still counts as initialized.
                        return subKey?.GetValue(LicenseSessionStorage.SessionsValueName) != null;
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// 整體覆寫整個 session 陣列（僅供初始化／遷移，平常不用）。
        /// </summary>
        public void Save(List<UserSession> sessions)
        {
            lock (this._lock)
            {
                // Loads first so the existing signedOut keys survive; a null list becomes empty,
                // which SaveStore turns into deleting the value.
                LicenseSessionStore store = this.LoadStore();
                store.Sessions = sessions ?? new List<UserSession>();
                this.SaveStore(store);
            }
        }

        /// <summary>
        /// 取「指定 (mode, apiSite) 目前正在使用」的 session；
        /// 該站台被標記為「已被使用者登出」（signedOut）時回 null（與 session 是否存在脫鉤）。
        /// </summary>
        public UserSession GetCurrent(LicenseModeEnum mode, LicensePortalApiSiteEnum apiSite)
        {
            lock (this._lock)
            {
                LicenseSessionStore store = this.LoadStore();
                string key = LicenseSessionStorage.SignedOutKey(mode, apiSite);
                // The signed-out check comes before the lookup, so a stored session for that site
                // stays hidden until SetCurrent removes the mark.
                if (store.SignedOutKeys.Contains(key))
                {
                    return null; // 使用者主動登出 → 無 session
                }
                // Picks the first matching session in list order. SetCurrent inserts at index 0,
                // so the most recently set session for a (mode, site) wins when several identities
                // exist.
                return store.Sessions.FirstOrDefault(s => s.LicenseMode == mode && s.ApiSiteMode == apiSite);
            }
        }

        /// <summary>
        /// 將指定 session 設定為目前使用中（若已存在則覆蓋並移到最前面）。
        /// 設定 session 視同「主動登入」→ 解除該站台的「已登出」標記。
        /// </summary>
        public void SetCurrent(UserSession session)
        {
            // Null or invalid sessions are ignored silently, leaving both the list and the
            // signed-out mark as they were.
            if (session == null || !session.IsValid) return;
            lock (this._lock)
            {
                LicenseSessionStore store = this.LoadStore();
                List<UserSession> list = store.Sessions;
                // Only the entry with the same mode, site and IdentityKey is replaced; other
                // identities for that site stay, behind the new one.
                list.RemoveAll(s => s.LicenseMode == session.LicenseMode && s.ApiSiteMode == session.ApiSiteMode && s.IdentityKey == session.IdentityKey);
                list.Insert(0, session);
                store.Sessions = list;
                // Removing a key that is not present has no effect, so this runs on every call.
                store.SignedOutKeys.Remove(LicenseSessionStorage.SignedOutKey(session.LicenseMode, session.ApiSiteMode)); // 登入 → 非登出態
                this.SaveStore(store);
            }
        }

        // ---------- 已登出標記（signedOut） ----------

        /// <summary>
        /// 登出標記用的 key（僅供區分 mode/apiSite）。
        /// </summary>
        private static string SignedOutKey(LicenseModeEnum mode, LicensePortalApiSiteEnum apiSite)
            => mode.ToString() + "_" + apiSite.ToString();

        /// <summary>
        /// 該 (mode, apiSite) 是否被使用者主動登出（與 session 是否存在脫鉤）。
        /// </summary>
        public bool IsSignedOut(LicenseModeEnum mode, LicensePortalApiSiteEnum apiSite)
        {
            lock (this._lock)
            {
                LicenseSessionStore store = this.LoadStore();
                return store.SignedOutKeys.Contains(SignedOutKey(mode, apiSite));
            }
        }

        /// <summary>
        /// 標記該站台已被使用者登出（即使 session 仍存在亦停用）。
        /// </summary>
        public void MarkSignedOut(LicenseModeEnum mode, LicensePortalApiSiteEnum apiSite)
        {
            lock (this._lock)
            {
                LicenseSessionStore store = this.LoadStore();
                string key = SignedOutKey(mode, apiSite);
                // If the pair is already marked there is nothing to write, which avoids a
                // duplicate key and a needless registry write.
                if (store.SignedOutKeys.Contains(key)) return;
                store.SignedOutKeys.Add(key);
                this.SaveStore(store);
            }
        }

        /// <summary>
        /// 刪除指定 (mode, apiSite) 的 session（所有該 (mode, apiSite) 的 session 都會被移除）。
        /// 刪除 session 時與此站台的「已登出」標記無關。
        /// </summary>
        public void Remove(LicenseModeEnum mode, LicensePortalApiSiteEnum apiSite)
        {
            lock (this._lock)
            {
                LicenseSessionStore store = this.LoadStore();
                List<UserSession> list = store.Sessions;
                // Removes every identity for the pair but leaves the signed-out mark alone; when
                // nothing matched, no write happens.
                int removed = list.RemoveAll(s => s.LicenseMode == mode && s.ApiSiteMode == apiSite);
                if (removed > 0)
                {
                    store.Sessions = list;
                    this.SaveStore(store);
                }
            }
        }

        /// <summary>
        /// 刪除指定帳號（identityKey）在 (mode, apiSite) 下的 session。
        /// </summary>
        public void RemoveIdentity(LicenseModeEnum mode, LicensePortalApiSiteEnum apiSite, string identityKey)
        {
            // A null or empty identity key returns at once instead of matching sessions whose
            // IdentityKey is empty.
            if (string.IsNullOrEmpty(identityKey)) return;
            lock (this._lock)
            {
                LicenseSessionStore store = this.LoadStore();
                List<UserSession> list = store.Sessions;
                int removed = list.RemoveAll(s => s.LicenseMode == mode
                    && s.ApiSiteMode == apiSite
                    && s.IdentityKey == identityKey);
                if (removed > 0)
                {
                    store.Sessions = list;
                    this.SaveStore(store);
                }
            }
        }

        /// <summary>
        /// 清除所有 session（含 signedOut 標記）。
        /// </summary>
        public void Clear()
        {
            // Deletes the value directly without loading it, so signed-out marks go too; the
            // LicenseSessions_corrupt backup value is not touched.
            if (string.IsNullOrEmpty(this._regAppSubPath)) return;
            lock (this._lock)
            {
                try
                {
                    using (RegistryKey regKey = this._registryKey.OpenSubKey(this._regAppSubPath, writable: true))
                    {
                        // Passing false means a missing value is not an error.
                        regKey?.DeleteValue(LicenseSessionStorage.SessionsValueName, false);
                    }
                }
                catch (Exception)
                {
                    // 移除失敗不影響啟動流程
                }
            }
        }
        #endregion
    }
}
