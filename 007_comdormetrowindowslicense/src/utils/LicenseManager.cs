/*
 * Tracks the license state of one product and keeps its login session. Server requests go through
 * a strategy chosen by license mode, and results are cached for offline checks. The token, user
 * and license data are stored per license mode and API site in a session vault. The constructor
 * must run in a fixed order: it derives the token value names, sets the registry path and creates
 * the vault. It then decides once whether legacy registry data still needs migrating, runs the
 * migrations and restores the session. Migrated values are held in memory until the first
 * successful SaveCurrentSession writes them to the vault. After that write, the legacy registry
 * values are deleted once.
 */
using System;
using Microsoft.Win32;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Threading.Tasks;
using com.dormetro.windows.license.structs;
using com.dormetro.windows.license.Interfaces;
using com.dormetro.windows.license.strategies;
using com.dormetro.windows.license.enums;

namespace com.dormetro.windows.license.utils
{

    public partial class LicenseManager
    {
        #region definEvent
        /// <summary>
        /// Raised by SwitchLicenseMode only when the mode really changes, after the new strategy
        /// and _currentMode are in place and before the mode is written to the registry.
        /// </summary>
        public event EventHandler<LicenseModeEnum> OnLicenseModeChanged;

        public event EventHandler<WordSetsTimestampDidUpdateEventArgs> OnWordSetsTimestampDidUpdate;

        public event EventHandler<FilesTimestampDidUpdateEventArgs> OnFilesTimestampDidUpdate;

        /// <summary>
        /// 一般日誌事件，由呼叫方訂閱以介接自己的 logger 系統。
        /// 事件參數為單一字串，格式為：
        /// [LicenseManager] &lt;行為&gt; => &lt;結果&gt;
        /// 若不訂閱此事件，LicenseManager 不會寫出任何日誌。
        /// </summary>
        public event EventHandler<string> OnLogMessage;
        #endregion

        #region DefineVariable
        /// <summary>
        /// Sent as its integer value in every server request and appended to the token value names,
        /// so each product has its own token.
        /// </summary>
        private ProductCodeEnum productCode;
        /// <summary>
        /// Performs every server call made here, and is replaced together with _currentMode so
        /// requests always follow the active mode.
        /// </summary>
        private ILicenseStrategy _currentStrategy;
        private LicenseModeEnum _currentMode;
        /// <summary>
        /// Stays empty unless a folder name is passed to the constructor. When it is empty, the
        /// operation-mode and legacy-registry migrations are skipped, and so is the per-folder part
        /// of the legacy deletion.
        /// </summary>
        private string regAppSubPath = string.Empty;
        /// <summary>
        /// HKEY_CURRENT_USER; every registry read, write and delete in this class is relative to
        /// this hive.
        /// </summary>
        private RegistryKey registryKey = Registry.CurrentUser;
        /// <summary>
        /// string.Format with no arguments returns the literal unchanged, so this is the fixed root
        /// under which the legacy token values are kept.
        /// </summary>
        private string RegKey = string.Format(@"SOFTWARE\DORMETRO");
        // token 與 tokenDate 的 registry 值名稱：以 DES 加密後的名稱加上 productCode 組成。
        private readonly object _tokenLock = new object();
        /// <summary>
        /// Assigned only in the constructor, with the plain-text form as a fallback if encryption
        /// throws.
        /// </summary>
        private readonly string _tokenKey;
        private readonly string _tokenDateKey;

        /// <summary>
        /// 擴充 OS 能力值，預設全為 0。
        /// </summary>
        private string _capabilityValue = "0x0,0x0,0x0,0x0,0x0,0x0";
        /// <summary>
        /// Written only under _tokenLock. ApplyTokenToMemory turns null into an empty string, so
        /// after startup Api.Token is never given null from here.
        /// </summary>
        private String _token;
        // 遷移後的舊 registry 鍵只刪除一次。
        private bool _legacyKeysDeleted = false;

        /// <summary>
        /// 建構時判定：operationMode 已存在或 vault 已初始化時視為已完成遷移，
        /// 此時略過舊鍵遷移與舊鍵刪除。
        /// </summary>
        private bool _alreadyMigratedAtStartup = false;

        /// <summary>
        /// Also written under _tokenLock; it stays null when no legacy date can be decrypted and
        /// parsed and the vault session has none.
        /// </summary>
        private DateTime? _tokenDate;

        /// <summary>
        /// Holds the combined license mode and API site, encrypted, and replaces the older
        /// LicenseMode, ApiSiteMode and IsDeveloperMode values.
        /// </summary>
        private const string OperationModeValueName = "OperationMode";

        /// <summary>
        /// Created in the constructor from regAppSubPath; methods still test it for null before
        /// use.
        /// </summary>
        private ILicenseSessionStorage _sessionStorage;
        // 由舊 registry 遷移讀回的授權資訊，於 vault 尚無資料時作為 SaveCurrentSession 的寫入值。
        private string _pendingLicenseRaw = null;
        // 由舊 registry 遷移讀回的 email，於 vault 尚無 email 時作為 GetAccountMailFromRegedit 的回傳值。
        private string _pendingEmail = null;
        #endregion

        #region defineParameter
        /// <summary>
        /// 當前的授權模式 (個人或企業)。
        /// </summary>
        public LicenseModeEnum CurrentMode => _currentMode;

        /// <summary>
        /// 授權開始時間。
        /// </summary>
        public DateTime? startDateTime { get; private set; }

        /// <summary>
        /// 授權結束時間。
        /// </summary>
        public DateTime? endDateTime { get; private set; }

        /// <summary>
        /// 當前授權是否為永久授權。
        /// </summary>
        public bool isPerpetualLicense { get; private set; } = false;

        /// <summary>
        /// 授權是否仍然有效。
        /// </summary>
        public bool isLicenseActive { get; private set; } = false;

        /// <summary>
        /// 是否找到對應的產品授權資訊。
        /// </summary>
        public bool haveProduct { get; private set; } = false;

        /// <summary>
        /// 是否有試用授權。
        /// </summary>
        public bool hasTrialLicense { get; private set; }

        /// <summary>
        /// 是否試用中。
        /// </summary>
        public bool InTrial { get; private set; }

        /// <summary>
        /// 是否登入狀態(本機端已經登入序號)。
        /// </summary>
        public bool hasPendingLicense { get; private set; } = false;

        /// <summary>
        /// 方案名稱。
        /// </summary>
        public string planName { get; private set; } = "none";

        /// <summary>
        /// 方案名稱多語系對照表（可能為 null）。
        /// </summary>
        public Dictionary<string, string> planNameLocalization { get; private set; } = null;

        /// <summary>
        /// 是否有 TCH 授權。
        /// </summary>
        public bool hasTch { get; private set; } = false;

        /// <summary>
        /// 剩餘配額。
        /// </summary>
        public float remainQuota { get; private set; } = 0;

        /// <summary>
        /// 各功能剩餘配額。
        /// </summary>
        public float? remainQuotaPerFunc { get; private set; } = null;

        /// <summary>
        /// 授權類型。
        /// </summary>
        public int? licenseType { get; private set; } = null;

        /// <summary>
        /// 會員UserId
        /// </summary>
        public string userId { get; private set; } = null;

        /// <summary>
        /// 會員ID(登入帳號)
        /// </summary>
        public string eMail { get; private set; } = null;
        #endregion

        #region user session structs & members

        /// <summary>
        /// 目前的會員資訊。
        /// </summary>
        public UserInfo CurrentUser { get; private set; } = null;

        /// <summary>
        /// 會員名稱，無會員資訊時為空字串。
        /// </summary>
        public string UserName => CurrentUser?.FullName ?? string.Empty;
        #endregion

        #region proxy

        /// <summary>
        /// 錄音功能使用限制
        /// </summary>
        public RecordingRestrictionInfo RecordingRestrictionInfo { get; private set; }

        /// <summary>
        /// Visual Summary 配額資訊，無此資訊時為 null。
        /// </summary>
        public VisualSummaryQuotaInfo VisualSummaryQuotaInfo { get; private set; }

        /// <summary>
        /// 訂閱資訊。
        /// </summary>
        public SubscriptionInfo Subscription { get; private set; }
        #endregion


        /// <summary>
        /// 建構 LicenseManager 實例。
        /// 建構時會推導 token 的 registry 值名稱、遷移舊版 registry 資料，並自 vault 還原會話。
        /// </summary>
        public LicenseManager(ProductCodeEnum productCode, string regFolderName = null, LicenseModeEnum initialMode = LicenseModeEnum.Personal)
        {
            // Stored first because the token value names derived below embed it.
            this.productCode = productCode;
            _currentMode = initialMode;
            // An unsupported initial mode makes CreateStrategy throw ArgumentException, so
            // construction fails before any registry access.
            _currentStrategy = CreateStrategy(initialMode);
            // Api receives the product code before any request is made or any log is forwarded.
            Api.SetProductCode(productCode);
            // 轉發 Api 層的 log 事件至 OnLogMessage。
            Api.OnLogMessage += HandleApiLog;

            // For a product code with value 3, both names end in ":3", which keeps the values of
            // different products apart under the same key.
            try
            {
                // Value names take the form <encrypted name>:<product code number>, so each
                // product keeps its own token under the shared SOFTWARE\DORMETRO key.
                _tokenKey = $"{DesEncrypt.Encrypt("token")}:{(int)productCode}";
                _tokenDateKey = $"{DesEncrypt.Encrypt("tokenDate")}:{(int)productCode}";
            }
            catch (Exception) // DES 加密失敗時改用明碼 key
            {
                // Plain names, for example "token:3" and "tokenDate:3" for a product code with
                // value 3.
                _tokenKey = $"token:{(int)productCode}";
                _tokenDateKey = $"tokenDate:{(int)productCode}";
            }

            // 初始化登入資料。
            ResetLoginInfo();

            // Start from default restriction and subscription data; a null VisualSummaryQuotaInfo
            // means no quota information is available.
            RecordingRestrictionInfo = RecordingRestrictionInfo.CreateDefault();
            VisualSummaryQuotaInfo = null;
            Subscription = SubscriptionInfo.Default;

            // 指定資料夾名稱時，應用程式的 registry 路徑為 SOFTWARE\DORMETRO\<regFolderName>。
            if (!string.IsNullOrEmpty(regFolderName))
            {
                // For example, a folder name of "App" gives the path SOFTWARE\DORMETRO\App under
                // HKEY_CURRENT_USER.
                regAppSubPath = $@"{RegKey}\{regFolderName}";
            }

            // The vault is given the same sub-path, which may be empty.
            _sessionStorage = new LicenseSessionStorage(regAppSubPath);

            // operationMode 已存在或 vault 已初始化時，視為已完成遷移。
            bool alreadyMigrated = OperationModeValueExists() || _sessionStorage?.IsInitialized() == true;
            // The flag is computed before any migration runs. MigrateOperationModeIfNeeded writes
            // operationMode, so a later check would see that value and skip the remaining
            // migrations.
            _alreadyMigratedAtStartup = alreadyMigrated;

            // All three migrations get the same startup decision. The operation-mode one runs
            // first so its value is written before the session is restored.
            MigrateOperationModeIfNeeded(alreadyMigrated);
            MigrateLegacyRegistryIfNeeded(alreadyMigrated);
            // The token lives under the root key, not under regAppSubPath, so this migration can
            // run even when no folder name was given.
            MigrateTokenIfNeeded(alreadyMigrated);
            // Runs after every migration and before the session lookup.
            Api.SetApiSite(ApiSiteMode);
            // Runs last. A token read by MigrateTokenIfNeeded survives if the vault session holds
            // no token, because ApplyTokenToMemory only overwrites it with a non-empty value.
            RestoreSessionFromStorage();
        }

        /// <summary>
        /// 切換授權模式 (個人/企業)。<br/>
        /// 模式改變時重新建立策略、記錄至 registry 並清除登入資訊。
        /// </summary>
        /// <param name="mode"></param>
        public void SwitchLicenseMode(LicenseModeEnum mode)
        {
            // When the mode is unchanged, the strategy is not rebuilt, no event is raised and
            // login info is kept; only a stale registry record is repaired.
            if (_currentMode == mode)
            {
                // 已是對應模式：registry 記錄的模式不一致時補寫一次。
                if (OperationMode.ToLicenseMode(ReadOperationMode()) != mode)
                {
                    RecordLicenseModeToRegedit(mode);
                }
                return;
            }

            // The strategy and mode are both replaced before the event, so handlers already see
            // the new CurrentMode.
            _currentStrategy = CreateStrategy(mode);
            _currentMode = mode;
            OnLicenseModeChanged?.Invoke(this, mode);
            // The registry is written after handlers run, and the cached license fields are
            // cleared last.
            RecordLicenseModeToRegedit(mode);

            // 切換模式後清掉上次登入結果。
            ResetLoginInfo();
        }

        /// <summary>
        /// Returns a new strategy instance on each call; only Personal and Enterprise are handled.
        /// </summary>
        private ILicenseStrategy CreateStrategy(LicenseModeEnum mode)
        {
            switch (mode)
            {
                case LicenseModeEnum.Personal:
                    return new PersonalLicenseStrategy();
                case LicenseModeEnum.Enterprise:
                    return new EnterpriseLicenseStrategy();
                default:
                    // Any other enum value, including an undefined cast integer, ends up here.
                    throw new ArgumentException($"不支援的授權模式: {mode}", nameof(mode));
            }
        }

        /// <summary>
        /// 重置記憶體中的授權資訊。<br/>
        /// 主要用於初始化或模式切換。
        /// </summary>
        private void ResetLoginInfo()
        {
            // Clears only the license result fields. Token, user, email, userId, trial flags,
            // hasTch and the plan localization keep their values.
            this.startDateTime = null;
            this.endDateTime = null;
            this.isPerpetualLicense = false;
            this.isLicenseActive = false;
            this.haveProduct = false;
            this.planName = "none";
            this.remainQuota = 0;
            this.remainQuotaPerFunc = 0;
            this.licenseType = null;
            this.Subscription = SubscriptionInfo.Default;
        }

        private void RaiseLogEvent(string message)
        {
            // Exceptions thrown by subscriber handlers are swallowed, so a failing logger cannot
            // interrupt a license operation.
            try
            {
                OnLogMessage?.Invoke(this, message);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 將 Api 層 log 事件加上 [API] 前綴後轉發至 LicenseManager.OnLogMessage。
        /// </summary>
        private void HandleApiLog(object sender, string message)
        {
            // A message such as "x" is forwarded as "[API] x".
            RaiseLogEvent("[API] " + message);
        }

        /// <summary>
        /// 清除各功能剩餘配額。
        /// </summary>
        public void ResetRemainQuotaPerFunc()
        {
            // Null means that no per-function quota information is held.
            remainQuotaPerFunc = null;
        }

        #region Public Business Methods

        /// <summary>
        /// 取得當前時間點的最低安裝版本
        /// </summary>
        public async Task<string> GetMinimumVersionInfoAsync()
        {
            // Only the product code is sent; no protocol version is included here, unlike the
            // license query.
            var parameter = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("productCode", ((int)productCode).ToString()),
            };

            try
            {
                // The locale is fixed to en-US for this request.
                var response = await _currentStrategy.GetProductVersionInfoAsync(parameter, "en-US");

                // A server error and a thrown exception both give an empty string, so callers
                // cannot tell them apart from an empty version.
                if (response.err)
                {
                    return "";
                }
                // Only the Windows entry of the version data is returned.
                return response.data.Win;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// 取得產品授權狀態。
        /// 有網路時向伺服器查詢並記錄結果；離線時以上次記錄的授權資訊判斷。
        /// </summary>
        /// <returns></returns>
        public async Task<(LicenseDetectStateEnum state, ResponseMessage? responseMessage)> DetectLicenseAccessPermissionAsync(
            Func<Task<(LicenseDetectStateEnum state, ResponseMessage? responseMessage)>> uploadLocalLicenseFunction = null)
        {
            ResponseMessage responseMessage;
            // The online path runs only when IsNetworkAvailable(0) returns true; otherwise the
            // cached record decides the result.
            if (IsNetworkAvailable(0))
            {
                // Queries the server and records the response for later offline use.
                responseMessage = await GetProductLicenseInfoAndRecordAsync();
                if (responseMessage.err)
                {
                    // Any error in the response, including an HTTP failure, gives
                    // ProductNotFeasible together with the response.
                    return (LicenseDetectStateEnum.ProductNotFeasible, responseMessage);
                }

                // Online, only hasProduct is checked, whereas the offline path also accepts a
                // trial license.
                if ((bool)responseMessage.data.hasProduct)
                {
                    return (LicenseDetectStateEnum.Viliable, responseMessage);
                }
                else
                {
                    return (LicenseDetectStateEnum.NoAnyLicense, responseMessage);
                }
            }
            else
            {
                //離線判斷
                var responseMessageJsonStr = GetLastLoginInfoFromReg();
                // Called before the empty check, so ParseLastLoginInfo also receives an empty
                // record.
                ParseLastLoginInfo(responseMessageJsonStr);
                if (string.IsNullOrEmpty(responseMessageJsonStr))
                {
                    // Without a cached record, the state is ProductNotFeasible and no message is
                    // returned.
                    return (LicenseDetectStateEnum.ProductNotFeasible, null);
                }
                // Offline results never return the deserialized message; it is only used for the
                // checks below.
                responseMessage = JsonConvert.DeserializeObject<ResponseMessage>(responseMessageJsonStr);
                // A cached record that holds an error falls through to the final
                // ProductNotFeasible.
                if (!responseMessage.err)
                {
                    if ((bool)responseMessage.data.hasProduct)
                    {
                        return (LicenseDetectStateEnum.Viliable, null);
                    }
                    else
                    {
                        //有試用授權時視為可用
                        if ((bool)responseMessage.data.hasTrialLicense)
                        {
                            return (LicenseDetectStateEnum.Viliable, null);
                        }
                        return (LicenseDetectStateEnum.NoAnyLicense, null);
                    }
                }
            }
            // Reached only offline, when the cached response has err set.
            return (LicenseDetectStateEnum.ProductNotFeasible, null);
        }

        private async Task<ResponseMessage> GetProductLicenseInfoAndRecordAsync()
        {
            // Both values are fixed for every license query; protocolVer is sent as given.
            var parameter = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("productCode", ((int)productCode).ToString()),
                new KeyValuePair<string, string>("protocolVer", "2025080101"),
            };

            var response = await _currentStrategy.GetProductLicenseInfoAsync(parameter, "en-US");
            // Called on every response, failed ones included, before anything is recorded.
            DetectTokenExpire(response);

            //只在網路正常存取能取得正確回應的情況下儲存，否則應維持上次健全的已登入紀錄。
            if (response.httpErrorState == default)
            {
                // If the request got through but the server reports an error, an empty string is
                // recorded and the cache is cleared. Only HTTP-level failures keep the previous
                // record.
                var tmpResponseStr = response.err ? string.Empty : JsonConvert.SerializeObject(response);

                // Parsing comes before recording, so the in-memory fields and the stored record
                // match.
                ParseLastLoginInfo(tmpResponseStr);
                RecordLastLoginInfo(tmpResponseStr);
            }
            return response;
        }


        #endregion


        #region ===Mail Reg專用功能集===

        /// <summary>
        /// 取得註冊帳號，回傳空白表示沒有註冊過。
        /// </summary>
        /// <returns></returns>
        public string GetAccountMailFromRegedit()
        {
            // Reads the vault session for the current mode and site, so a different mode or site
            // can give a different email.
            try
            {
                // 依目前的授權模式與站點讀取 vault
                var currentSession = _sessionStorage?.GetCurrent(_currentMode, ApiSiteMode);
                string tmpMail;
                // Lookup order: vault email, then the migrated or last recorded _pendingEmail,
                // then an empty string.
                if (currentSession?.User != null && !string.IsNullOrEmpty(currentSession.User.Email))
                {
                    tmpMail = currentSession.User.Email;
                }
                else
                {
                    // vault 尚無 email 時，回退到遷移讀回的 _pendingEmail。
                    tmpMail = _pendingEmail ?? string.Empty;
                }
                // Also sets the eMail property as a side effect.
                eMail = tmpMail;
                return tmpMail;
            }
            catch (Exception e)
            {
                RaiseLogEvent("[LicenseManager] GetAccountMailFromRegedit Exception => " + e.Message);
                // On an exception, eMail is left unchanged and an empty string is returned.
                return string.Empty;
            }
        }

        /// <summary>
        /// 記錄註冊帳號。
        /// </summary>
        public void RecordAccountMailToRegedit(string mail)
        {
            try
            {
                // Memory is updated first. The address survives even when no vault session exists,
                // and GetAccountMailFromRegedit can fall back to it.
                eMail = mail;
                _pendingEmail = mail;
                // 依目前的授權模式與站點寫入 vault
                var currentSession = _sessionStorage?.GetCurrent(_currentMode, ApiSiteMode);
                // Without a session for this mode and site, the address stays only in memory until
                // SaveCurrentSession writes eMail.
                if (currentSession != null)
                {
                    if (currentSession.User == null)
                    {
                        // A missing user is created with the current userId, which may still be
                        // null at this point.
                        currentSession.User = new UserInfo { UserId = userId };
                    }
                    currentSession.User.Email = mail;
                    // The modified session object is written back whole.
                    _sessionStorage.SetCurrent(currentSession);
                }
            }
            catch (Exception e)
            {
                RaiseLogEvent("[LicenseManager] RecordAccountMailToRegedit Exception => " + e.Message);
            }
        }

        /// <summary>
        /// 把當前 token / TokenDate、使用者與授權資訊，以目前的授權模式與站點寫進 vault，
        /// 成功後刪除已遷移的舊 registry 鍵。<br/>
        /// 沒有 token 或 userId 時不寫入。
        /// </summary>
        private void SaveCurrentSession()
        {
            // Every failure, including a vault write error, is only logged, so callers never see
            // an exception from here.
            try
            {
                if (_sessionStorage == null)
                {
                    return;
                }
                // Nothing is saved without both a token and a userId, and in that case the legacy
                // keys are not deleted either.
                if (string.IsNullOrEmpty(Token) || string.IsNullOrEmpty(userId))
                {
                    return;
                }

                UserInfo user;
                // CurrentUser is reused only when it belongs to the same userId; otherwise a
                // minimal user is built from userId and eMail.
                if (CurrentUser != null && CurrentUser.UserId == userId)
                {
                    user = CurrentUser;
                }
                else
                {
                    user = new UserInfo { UserId = userId, Email = eMail };
                }
                // Fills a missing email from eMail; when CurrentUser was reused, this changes that
                // object too.
                if (string.IsNullOrEmpty(user.Email))
                {
                    user.Email = eMail;
                }

                // 沿用 vault 既有的授權資訊。
                string tmpLicenseRaw = null;
                var currentSession = _sessionStorage.GetCurrent(_currentMode, ApiSiteMode);

                // License data already in the vault has priority over the migrated value.
                tmpLicenseRaw = currentSession?.LicenseRaw;
                // vault 尚無授權資訊時，改用遷移讀回的 _pendingLicenseRaw。
                if (string.IsNullOrEmpty(tmpLicenseRaw))
                {
                    // Right after a migration, this carries the decrypted lastAuthorizedInfo into
                    // the vault.
                    tmpLicenseRaw = _pendingLicenseRaw;
                }

                // The session is keyed by the current mode and site, so each combination keeps its
                // own token and user.
                var session = new UserSession
                {
                    LicenseMode = _currentMode,
                    ApiSiteMode = ApiSiteMode,
                    Token = Token,
                    TokenDate = TokenDate,
                    User = user,
                    LicenseRaw = tmpLicenseRaw
                };

                // SetCurrent must return without throwing before deletion runs. If it throws, the
                // legacy values stay in the registry and can still be read.
                _sessionStorage.SetCurrent(session);
                // Only the first successful save deletes anything, and only if migration was still
                // pending at startup.
                DeleteMigratedLegacyKeysOnce();
            }
            catch (Exception e)
            {
                RaiseLogEvent("[LicenseManager] SaveCurrentSession 失敗 => " + e.Message);
            }
        }

        /// <summary>
        /// 尚未遷移時，從舊版 HKCU\SOFTWARE\DORMETRO\&lt;regFolderName&gt; 讀回 lastAuthorizedInfo 與 AccountMail，
        /// 暫存於記憶體，待 SaveCurrentSession 寫入 vault。
        /// </summary>
        private void MigrateLegacyRegistryIfNeeded(bool alreadyMigrated)
        {
            // Both guards return before the registry is touched.
            if (string.IsNullOrEmpty(regAppSubPath)) return;
            if (alreadyMigrated) return;
            try
            {
                // A missing sub-key gives null, and then there is nothing to migrate.
                using (var key = registryKey.OpenSubKey(regAppSubPath, writable: true))
                {
                    if (key == null) return;
                    // Each helper catches its own errors, so a failure reading the license data
                    // does not stop the email migration.
                    MigrateLastAuthorizedInfo(key);
                    MigrateAccountMail(key);
                }
            }
            catch (Exception) { }
        }

        private void MigrateLastAuthorizedInfo(RegistryKey key)
        {
            try
            {
                string decodedRaw = string.Empty;
                // 舊版以 DES 加密寫入 registry 的 lastAuthorizedInfo
                string encrypted = key.GetValue("lastAuthorizedInfo", string.Empty)?.ToString() ?? string.Empty;
                if (!string.IsNullOrEmpty(encrypted))
                {
                    // A value that fails to decrypt is treated as empty and leaves
                    // _pendingLicenseRaw unchanged.
                    try { decodedRaw = DesEncrypt.Decrypt(encrypted); }
                    catch (Exception) { decodedRaw = string.Empty; }
                }
                if (!string.IsNullOrEmpty(decodedRaw))
                {
                    // Held in memory until SaveCurrentSession finds no license data in the vault.
                    _pendingLicenseRaw = decodedRaw;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 尚未遷移時，將舊版的 LicenseMode 與 ApiSiteMode（或更舊的 IsDeveloperMode）合併為 operationMode，
        /// 加密後寫入 registry，並刪除舊鍵。
        /// </summary>
        private void MigrateOperationModeIfNeeded(bool alreadyMigrated)
        {
            if (string.IsNullOrEmpty(regAppSubPath)) return;
            if (alreadyMigrated) return;
            try
            {
                // 需以可寫模式開啟，供寫入 operationMode 並刪除舊鍵之用
                using (var key = registryKey.OpenSubKey(regAppSubPath, writable: true)
                                 ?? registryKey.CreateSubKey(regAppSubPath, writable: true))
                {
                    // Reached only if both opening and creating the sub-key returned null.
                    if (key == null) return;

                    // 舊 LicenseMode 值 → LicenseModeEnum（解碼失敗/缺鍵 → Personal）。
                    var licenseMode = LicenseModeEnum.Personal;
                    // A missing value defaults to empty, so the mode stays Personal.
                    string rawMode = key.GetValue("LicenseMode", string.Empty)?.ToString();
                    if (!string.IsNullOrEmpty(rawMode))
                    {
                        try
                        {
                            // Decrypts, then parses by name or number; text that neither decrypts
                            // nor parses leaves Personal.
                            if (Enum.TryParse<LicenseModeEnum>(DesEncrypt.Decrypt(rawMode), out var parsedMode))
                            {
                                licenseMode = parsedMode;
                            }
                        }
                        catch (Exception) { /* 解碼失敗 → 維持 Personal */ }
                    }

                    // 舊 ApiSiteMode 值 → LicensePortalApiSiteEnum（無此值時改讀 IsDeveloperMode）。
                    LicensePortalApiSiteEnum apiSite = LicensePortalApiSiteEnum.Production;
                    // Only a DWORD value unboxes as int, so a string value gives null and the
                    // IsDeveloperMode fallback is used.
                    int? storedSite = key.GetValue("ApiSiteMode") as int?;
                    if (storedSite.HasValue && Enum.IsDefined(typeof(LicensePortalApiSiteEnum), storedSite))
                    {
                        apiSite = (LicensePortalApiSiteEnum)storedSite.Value;
                    }
                    else
                    {
                        int? storedDev = key.GetValue("IsDeveloperMode") as int?;
                        // An IsDeveloperMode value of 1 maps to Developer and any other stored value
                        // maps to PreProduction. When neither value exists the site stays Production.
                        if (storedDev.HasValue) apiSite = (storedDev.Value == 1) ? LicensePortalApiSiteEnum.Developer : LicensePortalApiSiteEnum.PreProduction;
                    }

                    // 將 mode 與 site 合併為 OperationMode，加密後存入 registry。
                    key.SetValue(OperationModeValueName,
                        DesEncrypt.Encrypt(OperationMode.Compose(licenseMode, apiSite).ToString()),
                        RegistryValueKind.String);
                    // Runs only after SetValue succeeds, because an exception jumps to the catch
                    // and keeps the old values.
                    DeleteLegacyModeKeys(key);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 移除 registry 中已由 operationMode 取代的舊鍵值。
        /// </summary>
        private void DeleteLegacyModeKeys(RegistryKey key)
        {
            // Each deletion has its own try, so one failure does not block the others; missing
            // values are ignored.
            try { key.DeleteValue("LicenseMode", throwOnMissingValue: false); } catch { }
            try { key.DeleteValue("ApiSiteMode", throwOnMissingValue: false); } catch { }
            try { key.DeleteValue("IsDeveloperMode", throwOnMissingValue: false); } catch { }
        }

        private void MigrateAccountMail(RegistryKey key)
        {
            try
            {
                string tmpMail = string.Empty;
                // Read the same way as lastAuthorizedInfo: missing or undecryptable values leave
                // _pendingEmail unchanged.
                string encrypted = key.GetValue("AccountMail", string.Empty)?.ToString() ?? string.Empty;
                if (!string.IsNullOrEmpty(encrypted))
                {
                    try { tmpMail = DesEncrypt.Decrypt(encrypted); }
                    catch (Exception) { tmpMail = string.Empty; }
                }
                if (!string.IsNullOrEmpty(tmpMail))
                {
                    // This value becomes the email fallback for GetAccountMailFromRegedit and is
                    // kept until RecordAccountMailToRegedit replaces it.
                    _pendingEmail = tmpMail;
                }
            }
            catch (Exception) { }
        }

        // 尚未遷移時，將舊 registry 中的 token 與 tokenDate 解密讀入記憶體。
        private void MigrateTokenIfNeeded(bool alreadyMigrated)
        {
            // There is no check on regAppSubPath, because the token is stored under the root key.
            if (alreadyMigrated) return;
            try
            {
                // Opening the key may return null, for example when the root key does not exist,
                // and then nothing is read.
                using (RegistryKey regedit = registryKey.OpenSubKey(RegKey, writable: true))
                {
                    if (regedit == null)
                    {
                        return;
                    }

                    // 舊 token（DES 加密存於 registry）
                    string valueStr = regedit.GetValue(TokenKey, string.Empty)?.ToString() ?? string.Empty;
                    // tokenDate is read only when a token value exists.
                    if (!string.IsNullOrEmpty(valueStr))
                    {
                        try
                        {
                            // A decryption error leaves _token unset; the date is still tried in
                            // the next block.
                            string decrypted = DesEncrypt.Decrypt(valueStr);
                            if (!string.IsNullOrEmpty(decrypted))
                            {
                                // The field and Api.Token are updated together under the lock.
                                lock (_tokenLock)
                                {
                                    _token = decrypted;
                                    Api.Token = decrypted;
                                }
                            }
                        }
                        catch (Exception) { }

                        // tokenDate：解密並解析，失敗則略過。
                        try
                        {
                            // The "as string" cast ignores values that are not strings.
                            string valueDateStr = regedit.GetValue(TokenDateKey) as string;
                            if (!string.IsNullOrEmpty(valueDateStr))
                            {
                                string tokenDate = DesEncrypt.Decrypt(valueDateStr);
                                // DateTime.TryParse uses the current culture, so a date that does
                                // not parse leaves _tokenDate null.
                                if (DateTime.TryParse(tokenDate, out var parsedDateTime))
                                {
                                    lock (_tokenLock)
                                    {
                                        _tokenDate = parsedDateTime;
                                    }
                                }
                            }
                        }
                        catch (Exception) { }
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// vault 寫入成功後刪除已遷移的舊 registry 鍵，只執行一次。
        /// 建構時已判定為已遷移則不執行。
        /// </summary>
        private void DeleteMigratedLegacyKeysOnce()
        {
            // Whether deletion is needed was decided at startup and is never reconsidered.
            if (_alreadyMigratedAtStartup)
            {
                return;
            }

            if (_legacyKeysDeleted) return;
            // The flag is set before the attempt, so a deletion that fails is not retried later in
            // this instance.
            _legacyKeysDeleted = true;
            try
            {
                if (!string.IsNullOrEmpty(regAppSubPath))
                {
                    using (var key = registryKey.OpenSubKey(regAppSubPath, writable: true))
                    {
                        if (key != null)
                        {
                            // Missing values are ignored, and each deletion is attempted on its
                            // own.
                            try { key.DeleteValue("lastAuthorizedInfo", throwOnMissingValue: false); } catch (Exception) { }
                            try { key.DeleteValue("AccountMail", throwOnMissingValue: false); } catch (Exception) { }
                        }
                    }
                }
                // The token value names carry the product code, so only this product's legacy
                // token is removed.
                using (RegistryKey regedit = registryKey.OpenSubKey(RegKey, writable: true))
                {
                    if (regedit != null)
                    {
                        try { regedit.DeleteValue(TokenKey, throwOnMissingValue: false); } catch (Exception) { }
                        try { regedit.DeleteValue(TokenDateKey, throwOnMissingValue: false); } catch (Exception) { }
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 啟動時依 registry 記錄的 operationMode（未設定時用目前的模式與站點）自 vault 還原 token 與使用者。
        /// </summary>
        private void RestoreSessionFromStorage()
        {
            try
            {
                // Reads the combined value stored in the registry, which the operation-mode
                // migration may have just written.
                var legacyMode = ReadOperationMode();
                // When operationMode is Undefined, the current mode and site are used instead, so the
                // session that is looked up always matches a stored or in-memory choice.
                var resolvedMode = legacyMode != OperationModeEnum.Undefined
                    ? OperationMode.ToLicenseMode(legacyMode)
                    : _currentMode;
                var resolvedSite = legacyMode != OperationModeEnum.Undefined
                    ? OperationMode.ToApiSite(legacyMode)
                    : ApiSiteMode;
                // The lookup uses the stored choice, which can differ from the initialMode passed
                // to the constructor.
                var session = _sessionStorage?.GetCurrent(resolvedMode, resolvedSite);
                // Called even when no session exists, so _token becomes at least an empty string
                // and is pushed to Api.
                ApplyTokenToMemory(session);

                if (session == null)
                {
                    return;
                }

                // CurrentUser is set only when a session was found; it stays null otherwise.
                CurrentUser = session.User;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 自 session 套用 token / tokenDate 到記憶體，並同步至 Api。
        /// </summary>
        private void ApplyTokenToMemory(UserSession session)
        {
            lock (_tokenLock)
            {
                // A session without a token keeps the token already in memory. For example, a
                // migrated token stays in place when session.Token is empty.
                if (session != null && !string.IsNullOrEmpty(session.Token))
                {
                    _token = session.Token;
                    _tokenDate = session.TokenDate;
                }
                // Normalises null to an empty string, so Api always gets a string here.
                if (_token == null)
                {
                    _token = string.Empty;
                }
                // Api.Token is updated inside the lock, so it always matches _token.
                Api.Token = _token;
            }
        }
        #endregion

        #region ====DefineFunction====
        /// <summary>
        /// 設定辨識檔案狀態
        /// </summary>
        public AIModelSetFlags DefaultModel { get; private set; } = AIModelSetFlags.OpenAI_Medium;

        #endregion
    }
}
