/*
 * Keeps the signed-in identity in memory in step with a session storage keyed by license mode and
 * API site, and keeps a few settings in the registry. Activating or switching to a session copies
 * that session's token and user into the manager's fields. When the target pair has no valid
 * session, those fields are cleared instead. Login details and the remembered email now live only
 * in memory fields and the current stored session. The registry keeps only the EULA flag and an
 * encrypted operation mode, which is read back at startup to pick the license mode and strategy.
 */
using com.dormetro.windows.license.Interfaces;
using com.dormetro.windows.license.enums;
using com.dormetro.windows.license.structs;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;

namespace com.dormetro.windows.license.utils
{
    public partial class LicenseManager
    {
        /// <summary>
        /// Apply the identity of a session to memory.
        /// </summary>
        private void ApplyIdentityToMemory(UserSession session)
        {
            // Resets first so nothing from the previous identity survives, then copies the token
            // and user; session.User must be non-null or this throws, which both public callers
            // catch.
            ResetLoginInfo();
            ApplyTokenToMemory(session);
            CurrentUser = session.User;
            userId = session.User.UserId;
            eMail = session.User.Email ?? string.Empty;
        }

        private bool TrySetApiSite(LicensePortalApiSiteEnum site)
        {
            ApiSiteMode = site;
            // Reads the property back after assigning it, so the method returns false and logs
            // whenever the stored value differs from the requested site.
            if (ApiSiteMode == site)
                return true;

            RaiseLogEvent($"[LicenseManager] TrySetApiSite 未落地 => target={site}, actual={ApiSiteMode}");
            return false;
        }

        /// <summary>
        /// Return all sessions from storage
        /// </summary>
        public List<UserSession> GetAllSessions()
        {
            // Returns an empty list rather than null when no storage is attached.
            return _sessionStorage?.LoadAll() ?? new List<UserSession>();
        }

        /// <summary>
        /// Restore a session from memory storage.
        /// </summary>
        public bool ActivateStoredSession(UserSession session)
        {
            if (session == null || !session.IsValid)
                return false;

            try
            {
                RaiseLogEvent($"[LicenseManager] ActivateStoredSession target userId={session.User?.UserId}, mode={session.LicenseMode}, site={session.ApiSiteMode}, tokenLen={session.Token?.Length}");

                // Mode and site are switched before the session is stored as current, so the
                // closing log's GetCurrent lookup uses the session's own mode and site pair.
                if (_currentMode != session.LicenseMode)
                    SwitchLicenseMode(session.LicenseMode);

                if (ApiSiteMode != session.ApiSiteMode)
                {
                    // On failure this returns without touching storage or the in-memory identity,
                    // but a license-mode switch made just above stays in effect.
                    if (!TrySetApiSite(session.ApiSiteMode))
                        return false;
                }

                _sessionStorage?.SetCurrent(session);
                ApplyIdentityToMemory(session);
                RaiseLogEvent($"[LicenseManager] ActivateStoredSession done. userId={userId}, mode={_currentMode}, site={ApiSiteMode}, memTokenLen={_token?.Length}, storeCurrentUserId={_sessionStorage?.GetCurrent(_currentMode, ApiSiteMode)?.User?.UserId}");
                return true;
            }
            catch (Exception ex)
            {
                RaiseLogEvent("[LicenseManager] ActivateStoredSession 失敗 => " + ex.Message);
                return false;
            }
        }

        public bool SwitchApiSite(LicensePortalApiSiteEnum site)
        {
            try
            {
                if (!TrySetApiSite(site))
                    return false;

                // Storage keeps one current session per mode and site, so the lookup uses the
                // already-switched site with the unchanged license mode.
                var restored = _sessionStorage?.GetCurrent(_currentMode, site);
                if (restored != null && restored.IsValid)
                {
                    ApplyIdentityToMemory(restored);
                }
                else
                {
                    // If the target site has no valid session, restore it to a signed-out state to avoid carrying the old token/status.
                    ResetLoginInfo();
                    // ResetLoginInfo alone is not enough here; this also blanks the token, user,
                    // id and email fields.
                    ClearLoginStateInMemory();
                }

                RaiseLogEvent($"[LicenseManager] SwitchApiSite -> {site}, restored userId={userId}, memTokenLen={_token?.Length}");
                return true;
            }
            catch (Exception ex)
            {
                // If an exception occurs after TrySetApiSite succeeded, the site stays changed
                // even though false is returned.
                RaiseLogEvent("[LicenseManager] SwitchApiSite 失敗 => " + ex.Message);
                return false;
            }
        }

        private string CurrentIdentityKey()
        {
            // Prefers the userId field and falls back to CurrentUser only when that field is null
            // or empty; returns null when neither is available.
            if (!string.IsNullOrEmpty(userId))
                return UserSession.MakeIdentityKey(userId);

            if (CurrentUser != null)
                return UserSession.MakeIdentityKey(CurrentUser.UserId);

            return null;
        }

        /// <summary>
        /// Sign out the current memory session.
        /// </summary>
        private void ClearLoginStateInMemory()
        {
            Token = string.Empty;
            CurrentUser = null;
            userId = null;
            eMail = string.Empty;
        }

        public bool IsSignedOut()
        {
            // Reports false, not signed out, when no storage is attached.
            return _sessionStorage?.IsSignedOut(_currentMode, ApiSiteMode) ?? false;
        }

        /// <summary>
        /// Previously recorded the user's last login email; now memory-only, no persistence needed
        /// </summary>
        public void RemoveAccountMailFromRegedit()
        {
            // Clears only in-memory state: the pending email here, and the pending license string
            // through DeleteLastLoginInfoFromRegedit; no registry value is deleted.
            _pendingEmail = null;
            try
            {
                DeleteLastLoginInfoFromRegedit();
            }
            catch (Exception ex)
            {
                RaiseLogEvent($"[LicenseManager] RemoveAccountMailFromRegedit Exception => {ex.Message}");
            }
        }
        public void RecordAlreadyShowEula(bool value)
        {
            //EULA consent is UI state; its loss only causes a harmless re-prompt.
            using (RegistryKey key = registryKey.OpenSubKey(regAppSubPath, true) ?? registryKey.CreateSubKey(regAppSubPath, true))
            {
                try
                {
                    // Stored as a DWORD of 1 or 0, which GetAlreadyShowEula compares as the text
                    // "1".
                    key.SetValue("AlreadyShowEula", value ? 1 : 0, RegistryValueKind.DWord);
                }
                catch (Exception) { /* swallow: EULA flag is UI state, loss => harmless re-prompt */ }
            }
        }

        public bool GetAlreadyShowEula()
        {
            // Opens the key writable and creates it if missing, so even a read can create the
            // subkey.
            using (Microsoft.Win32.RegistryKey key = registryKey.OpenSubKey(regAppSubPath, true) ?? registryKey.CreateSubKey(regAppSubPath, true))
            {
                // A missing value yields the default 0, so the result is false until
                // RecordAlreadyShowEula(true) has run.
                String strRetrunValue = key.GetValue("AlreadyShowEula", 0).ToString();
                return strRetrunValue == "1";
            }
        }

        /// <summary>
        /// No longer written to the registry in memory mode.
        /// </summary>
        public bool DeleteLastLoginInfoFromRegedit()
        {
            _pendingLicenseRaw = null;
            return true;
        }

        /// <summary>
        /// Record the license string to the current memory session.
        /// </summary>
        private void RecordLastLoginInfo(string strInfo)
        {
            try
            {
                // The pending field is set first, so it keeps the string even when no current
                // session exists or storage throws; all exceptions are swallowed.
                _pendingLicenseRaw = strInfo;
                var current = _sessionStorage?.GetCurrent(_currentMode, ApiSiteMode);
                if (current != null)
                {
                    current.LicenseRaw = strInfo;
                    // The modified session is saved again so storage holds the license string for
                    // the current mode and site pair.
                    _sessionStorage.SetCurrent(current);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Store the login reply as the last-login record.
        /// </summary>
        private void SaveLoginInfoToReg(string strInfo)
        {
            RecordLastLoginInfo(strInfo);
        }

        /// <summary>
        /// Persistence: OperationMode value under the application's registry subkey.
        /// Values are stored as DesEncrypt ciphertext and are treated as a clean state when unreadable.
        /// </summary>
        private bool OperationModeValueExists()
        {
            if (string.IsNullOrEmpty(regAppSubPath))
                return false;

            try
            {
                using (RegistryKey key = registryKey.OpenSubKey(regAppSubPath, false))
                    return key?.GetValue(OperationModeValueName) != null;
            }
            catch (Exception)
            {
                return false; // swallow: unreadable registry => treat as clean state
            }
        }

        private OperationModeEnum ReadOperationMode()
        {
            if (string.IsNullOrEmpty(regAppSubPath))
                return OperationModeEnum.Undefined;

            try
            {
                using (RegistryKey key = registryKey.OpenSubKey(regAppSubPath, false))
                {
                    string cipher = key?.GetValue(OperationModeValueName) as string;
                    if (string.IsNullOrEmpty(cipher))
                        return OperationModeEnum.Undefined;
                    string plain = DesEncrypt.Decrypt(cipher);
                    // Enum.TryParse also accepts numeric text, so a decrypted "99" parses;
                    // IsDefined rejects such out-of-range values, and they fall through to
                    // Undefined.
                    if (Enum.TryParse(plain, out OperationModeEnum parsed)
                        && Enum.IsDefined(typeof(OperationModeEnum), parsed))
                        return parsed;
                }
            }
            catch (Exception ex)
            {
                RaiseLogEvent($"[LicenseManager] ReadOperationMode 失敗 => {ex.Message}");
            }
            return OperationModeEnum.Undefined;
        }

        private void WriteOperationMode(OperationModeEnum op)
        {
            if (string.IsNullOrEmpty(regAppSubPath))
                return;

            try
            {
                using (RegistryKey key = registryKey.OpenSubKey(regAppSubPath, true) ?? registryKey.CreateSubKey(regAppSubPath, true))
                {
                    // The enum name is encrypted and stored as a string, which ReadOperationMode
                    // decrypts and parses back.
                    key.SetValue(OperationModeValueName, DesEncrypt.Encrypt(op.ToString()), RegistryValueKind.String);
                }
            }
            catch (Exception ex)
            {
                RaiseLogEvent($"[LicenseManager] WriteOperationMode 失敗 => {ex.Message}");
            }
        }

        public void RecordLicenseModeToRegedit(LicenseModeEnum mode)
        {
            // The current ApiSiteMode is combined with the mode, so the site in effect at call
            // time is saved along with it.
            WriteOperationMode(OperationMode.Compose(mode, ApiSiteMode));
        }


        public void GetLicenseModeFromRegedit()
        {
            try
            {
                OperationModeEnum op = ReadOperationMode();
                // Undefined covers a missing value, a failed decrypt and an unparsable value
                // alike, and all of them give Personal.
                _currentMode = op == OperationModeEnum.Undefined
                    ? LicenseModeEnum.Personal   // Undefined (new machine / decrypt failure) => default Personal
                    : OperationMode.ToLicenseMode(op);
            }
            catch (Exception ex)
            {
                RaiseLogEvent($"[LicenseManager] GetLicenseModeFromRegedit Exception => {ex.Message}");
                _currentMode = LicenseModeEnum.Personal;
            }
            finally
            {
                // Runs on success and failure alike, so a strategy is always rebuilt and listeners
                // are always notified once _currentMode is set.
                _currentStrategy = CreateStrategy(CurrentMode);
                OnLicenseModeChanged?.Invoke(this, CurrentMode);
            }
        }
    }
}
