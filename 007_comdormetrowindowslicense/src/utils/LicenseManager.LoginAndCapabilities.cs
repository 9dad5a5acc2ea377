/*
 * Signs a user in through one of four credential paths, decides whether the license can be used,
 * and turns the plan's capability string into flag properties. Each login method builds form
 * fields that include the product code, clears the quota, user id and mail, calls the current
 * strategy, and passes the response to HandleLoginAndDetectLicense. That method stores the token
 * and runs DetectLicenseAccessPermissionAsyncEx. Detection asks the server when
 * IsNetworkAvailableEx reports a usable adapter, and otherwise falls back to login JSON kept in
 * the registry, which is saved after a login whose detection returns Viliable. CapabilityValue
 * parses a comma-separated hex list, such as the ones AssignCapabilityValue returns, into flag
 * properties, and the nested set classes list those flags one bit at a time.
 */
using com.dormetro.windows.license.Interfaces;
using com.dormetro.windows.license.enums;
using com.dormetro.windows.license.structs;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Threading.Tasks;
using System.Timers;
using System.Net.Http;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Globalization;
using System.Net.NetworkInformation;
using NetworkInterface = System.Net.NetworkInformation.NetworkInterface;
using OperationalStatus = System.Net.NetworkInformation.OperationalStatus;
using NetworkInterfaceType = System.Net.NetworkInformation.NetworkInterfaceType;

namespace com.dormetro.windows.license.utils
{
    public partial class LicenseManager
    {
        /// <summary>
        /// Reports whether a value is null, an empty JArray or an empty JObject; any other value,
        /// including a non-empty container or a scalar, gives false.
        /// </summary>
        public static bool IsEmptyJsonContainer(object value)
        {
            // The null test goes through dynamic, so the runtime binder applies the value's own
            // dynamic equality rules, not a plain reference check.
            if ((dynamic)value == null)
                return true;

            var jArray = value as JArray;
            if (jArray != null)
                return jArray.Count == 0;

            var jObject = value as JObject;
            return jObject != null && jObject.Count == 0;
        }

        /// <summary>
        /// Returns true when at least one adapter is up, is not loopback or tunnel, is at least
        /// minimumSpeed fast, and has no "virtual" in its name or description. With a minimumSpeed
        /// of 0, the speed test passes for any non-negative speed.
        /// </summary>
        public static bool IsNetworkAvailableEx(long minimumSpeed)
        {
            try
            {
                // A quick system-wide check comes first, so the per-adapter scan runs only when
                // Windows already reports some network.
                if (!NetworkInterface.GetIsNetworkAvailable())
                    return false;

                var interfaces = NetworkInterface.GetAllNetworkInterfaces();
                if (interfaces == null || interfaces.Length == 0)
                    return false;

                return interfaces.Any(ni =>
                    ni.OperationalStatus == OperationalStatus.Up &&
                    ni.NetworkInterfaceType != NetworkInterfaceType.Loopback &&
                    ni.NetworkInterfaceType != NetworkInterfaceType.Tunnel &&
                    ni.Speed >= minimumSpeed &&
                    ni.Description.IndexOf("virtual", StringComparison.OrdinalIgnoreCase) < 0 &&
                    ni.Name.IndexOf("virtual", StringComparison.OrdinalIgnoreCase) < 0 &&
                    !ni.Description.Equals("Microsoft Loopback Adapter", StringComparison.OrdinalIgnoreCase));
            }
            catch (NetworkInformationException)
            {
                // A failure while querying adapters counts as available, so callers such as
                // DetectLicenseAccessPermissionAsyncEx take the online path and let the server
                // call decide.
                return true;
            }
            catch (Exception)
            {
                return true;
            }
        }

        /// <summary>
        /// Username and password login; an empty username or password returns ProductNotFeasible
        /// with a client-side code and never reaches the server.
        /// </summary>
        public async Task<(LicenseDetectStateEnum, ResponseMessage)> LoginFromServerAsyncEx(string username, string password, string lang = "en-US")
        {
            if (username == string.Empty || password == string.Empty)
            {
                return (LicenseDetectStateEnum.ProductNotFeasible, LoginResultToMsg(LoginResult.UsernameOrPasswordEmpty));
            }

            var _data = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("productCode", ((int) productCode).ToString()),
                new KeyValuePair<string, string>("username", username),
                new KeyValuePair<string, string>("password", password)
            };

            // These fields are cleared before the request, so values from an earlier account do
            // not survive a login that fails.
            remainQuotaPerFunc = 0.0f;
            userId = string.Empty;
            eMail = string.Empty;
            var loginResult = await _currentStrategy.LoginAsync(_data, lang);

            return await HandleLoginAndDetectLicense(loginResult);
        }

        /// <summary>
        /// Enterprise login uses the "email" field instead of "username", and adds "loginCode" only
        /// when an enterprise code is given.
        /// </summary>
        public async Task<(LicenseDetectStateEnum, ResponseMessage)> LoginFromServerWithEnterpriseCodeAsyncEx(string enterpriseCode, string mail, string password, string lang = "en-US")
        {
            if (string.IsNullOrEmpty(mail) || string.IsNullOrEmpty(password))
            {
                return (LicenseDetectStateEnum.ProductNotFeasible, LoginResultToMsg(LoginResult.UsernameOrPasswordEmpty));
            }

            var _data = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("productCode", ((int)productCode).ToString()),
                new KeyValuePair<string, string>("email", mail),
                new KeyValuePair<string, string>("password", password)
            };

            // When enterpriseCode is null or empty, the request carries only the product code, the
            // mail and the password.
            if (!string.IsNullOrEmpty(enterpriseCode))
            {
                _data.Add(new KeyValuePair<string, string>("loginCode", enterpriseCode));
            }

            remainQuotaPerFunc = 0.0f;
            userId = string.Empty;
            eMail = string.Empty;
            var loginResult = await _currentStrategy.LoginAsync(_data, lang);

            return await HandleLoginAndDetectLicense(loginResult);
        }

        /// <summary>
        /// Apple token login has no empty-token check; the token goes to the strategy as it is.
        /// </summary>
        public async Task<(LicenseDetectStateEnum, ResponseMessage)> LoginByAppleTokenAsyncEx(string token, string lang = "en-US")
        {
            var _data = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("productCode", ((int)productCode).ToString()),
                new KeyValuePair<string, string>("token", token)
            };
            
            remainQuotaPerFunc = 0.0f;
            userId = string.Empty;
            eMail = string.Empty;
            var loginResult = await _currentStrategy.LoginByAppleTokenAsync(_data, lang);
            return await HandleLoginAndDetectLicense(loginResult);
        }

        /// <summary>
        /// Google token login also sends "origin" set to "windows", along with the product code and
        /// the token.
        /// </summary>
        public async Task<(LicenseDetectStateEnum, ResponseMessage)> LoginByGoogleTokenAsyncEx(string token, string lang = "en-US")
        {
            var _data = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("productCode", ((int)productCode).ToString()),
                new KeyValuePair<string, string>("token", token),
                new KeyValuePair<string, string>("origin", "windows")
            };

            remainQuotaPerFunc = 0.0f;
            userId = string.Empty;
            eMail = string.Empty;
            var loginResult = await _currentStrategy.LoginByGoogleTokenAsync(_data, lang);

            return await HandleLoginAndDetectLicense(loginResult);
        }

        /// <summary>
        /// Common tail of every login. A failed login response is returned unchanged with
        /// ProductNotFeasible. A successful one sets Token from data.token (null if data is null)
        /// and then runs license detection.
        /// </summary>
        private async Task<(LicenseDetectStateEnum, ResponseMessage)> HandleLoginAndDetectLicense(ResponseMessage loginResult)
        {
            if (!loginResult.err)
            {
                Token = (string)loginResult.data?.token;
                var detectResult = await DetectLicenseAccessPermissionAsyncEx();

                // The login response is persisted and parsed only when detection returns Viliable,
                // so a login without a usable license leaves the stored record as it was.
                if (detectResult.Item1 == LicenseDetectStateEnum.Viliable)
                {
                    // The whole login response is serialized here; the offline branch of
                    // DetectLicenseAccessPermissionAsyncEx later deserializes such JSON as a
                    // ResponseMessage and reads data.hasProduct and data.hasTrialLicense.
                    SaveLoginInfoToReg(JsonConvert.SerializeObject(loginResult));
                    ParseLastLoginInfo(JsonConvert.SerializeObject(loginResult));
                }

                return detectResult;
            }

            return (LicenseDetectStateEnum.ProductNotFeasible, loginResult);
        }

        public class WordSetsTimestampDidUpdateEventArgs : EventArgs
        {
            public int? NewValue { get; }

            public WordSetsTimestampDidUpdateEventArgs(int? newValue)
            {
                NewValue = newValue;
            }
        }

        public class FileTimestampInfo
        {
            public string FileName { get; }
            public long? NewValue { get; }

            public FileTimestampInfo(string fileName, long? newValue)
            {
                FileName = fileName;
                NewValue = newValue;
            }
        }

        public class FilesTimestampDidUpdateEventArgs : EventArgs
        {
            public IReadOnlyList<FileTimestampInfo> Files { get; }

            public FilesTimestampDidUpdateEventArgs(IReadOnlyList<FileTimestampInfo> files)
            {
                Files = files;
            }
        }

        /// <summary>
        /// Online, the server's answer decides: err gives ProductNotFeasible, data.hasProduct gives
        /// Viliable, and anything else gives NoAnyLicense, each paired with the server response.
        /// Offline, the stored login JSON decides, and the message is a client-side code built by
        /// LoginResultToMsg.
        /// </summary>
        public async Task<(LicenseDetectStateEnum, ResponseMessage)> DetectLicenseAccessPermissionAsyncEx()
        {
            ResponseMessage lastLoginResult;

            if (IsNetworkAvailableEx(0))
            {
                lastLoginResult = await GetProductLicenseInfoAndRecordAsync();

                if (lastLoginResult.err)
                {
                    return (LicenseDetectStateEnum.ProductNotFeasible, lastLoginResult);
                }

                if ((bool)lastLoginResult.data.hasProduct)
                {
                    _ = isPerpetualLicense;
                    return (LicenseDetectStateEnum.Viliable, lastLoginResult);
                }
                else
                {
                    return (LicenseDetectStateEnum.NoAnyLicense, lastLoginResult);
                }
            }
            else
            {
                // Offline branch: ParseLastLoginInfo runs before the empty check, so it is handed
                // the registry string even when that string is null or empty.
                var loginInfoStr = GetLastLoginInfoFromReg();

                ParseLastLoginInfo(loginInfoStr);

                if (string.IsNullOrEmpty(loginInfoStr))
                {
                    // No stored login record means no offline decision can be made, so the result
                    // is ProductNotFeasible with the LastLoginInfoEmpty code.
                    return (LicenseDetectStateEnum.ProductNotFeasible, LoginResultToMsg(LoginResult.LastLoginInfoEmpty));
                }
                else
                {
                    var lastLoginInfo = JsonConvert.DeserializeObject<ResponseMessage>(loginInfoStr);

                    // Offline outcomes: a stored error gives ProductNotFeasible; hasProduct gives
                    // Viliable; otherwise hasTrialLicense gives Expired, and with neither flag set
                    // the result is NoAnyLicense.
                    if (!lastLoginInfo.err)
                    {
                        if ((bool)lastLoginInfo.data.hasProduct)
                        {
                            _ = (string)lastLoginInfo.data.endDate;
                            return (LicenseDetectStateEnum.Viliable, LoginResultToMsg(LoginResult.Success));
                        }
                        else
                        {
                            if ((bool)lastLoginInfo.data.hasTrialLicense)
                            {
                                return (LicenseDetectStateEnum.Expired, LoginResultToMsg(LoginResult.HasTrialLicense));
                            }
                            else
                            {
                                return (LicenseDetectStateEnum.NoAnyLicense, LoginResultToMsg(LoginResult.NoAnyLicense));
                            }
                        }
                    }
                    else
                    {
                        return (LicenseDetectStateEnum.ProductNotFeasible, LoginResultToMsg(LoginResult.ProductNotFeasible));
                    }
                }
            }
        }

        /// <summary>
        /// Wraps a client-side LoginResult as an error response whose code is the enum value; an
        /// enum value of 3, for example, would give the message "Client: 3".
        /// </summary>
        private ResponseMessage LoginResultToMsg(LoginResult result)
        {
            return CreateErrorResponse((int)result, $"Client: {(int)result}");
        }

        /// <summary>
        /// Adds up the language-count bits that are set. For example, with LanguageCount_4 and
        /// LanguageCount_1 set, the result is 4 + 1 = 5; with none set, it is 0.
        /// </summary>
        public int NumberOfCloudTranslationLanguages() {
            var numberOfSupportedLanguages = 0;
            
            if (CloudTranslationCapability.HasFlag(CloudTranslationCapabilityFlags.LanguageCount_1)) numberOfSupportedLanguages += 1;
            if (CloudTranslationCapability.HasFlag(CloudTranslationCapabilityFlags.LanguageCount_2)) numberOfSupportedLanguages += 2;
            if (CloudTranslationCapability.HasFlag(CloudTranslationCapabilityFlags.LanguageCount_4)) numberOfSupportedLanguages += 4;
            if (CloudTranslationCapability.HasFlag(CloudTranslationCapabilityFlags.LanguageCount_8)) numberOfSupportedLanguages += 8;
            if (CloudTranslationCapability.HasFlag(CloudTranslationCapabilityFlags.LanguageCount_16)) numberOfSupportedLanguages += 16;
            if (CloudTranslationCapability.HasFlag(CloudTranslationCapabilityFlags.LanguageCount_32)) numberOfSupportedLanguages += 32;
            if (CloudTranslationCapability.HasFlag(CloudTranslationCapabilityFlags.LanguageCount_64)) numberOfSupportedLanguages += 64;
            if (CloudTranslationCapability.HasFlag(CloudTranslationCapabilityFlags.LanguageCount_128)) numberOfSupportedLanguages += 128;
            
            return numberOfSupportedLanguages;
        }
        
        /// <summary>
        /// Checks the capacity flags from largest to smallest and returns the first one found. If
        /// both Capacity_1000 and Capacity_500 are set, the result is 1000; with no capacity flag
        /// set, it is 0.
        /// </summary>
        public int MaxCloudTranslationCapacity() {
            if (CloudTranslationCapability.HasFlag(CloudTranslationCapabilityFlags.Capacity_30000)) { return 30000; }
            if (CloudTranslationCapability.HasFlag(CloudTranslationCapabilityFlags.Capacity_25000)) { return 25000; }
            if (CloudTranslationCapability.HasFlag(CloudTranslationCapabilityFlags.Capacity_20000)) { return 20000; }
            if (CloudTranslationCapability.HasFlag(CloudTranslationCapabilityFlags.Capacity_15000)) { return 15000; }
            if (CloudTranslationCapability.HasFlag(CloudTranslationCapabilityFlags.Capacity_10000)) { return 10000; }
            if (CloudTranslationCapability.HasFlag(CloudTranslationCapabilityFlags.Capacity_5000)) { return 5000; }
            if (CloudTranslationCapability.HasFlag(CloudTranslationCapabilityFlags.Capacity_2000)) { return 2000; }
            if (CloudTranslationCapability.HasFlag(CloudTranslationCapabilityFlags.Capacity_1000)) { return 1000; }
            if (CloudTranslationCapability.HasFlag(CloudTranslationCapabilityFlags.Capacity_500)) { return 500; }
            if (CloudTranslationCapability.HasFlag(CloudTranslationCapabilityFlags.Capacity_100)) { return 100; }
            if (CloudTranslationCapability.HasFlag(CloudTranslationCapabilityFlags.Capacity_50)) { return 50; }
            if (CloudTranslationCapability.HasFlag(CloudTranslationCapabilityFlags.Capacity_25)) { return 25; }
            if (CloudTranslationCapability.HasFlag(CloudTranslationCapabilityFlags.Capacity_10)) { return 10; }

            return 0;
        }

        /// <summary>
        /// Picks a capability string for planName, written in the comma-separated hex format that
        /// the CapabilityValue setter parses; any plan name not listed gets the default string. The
        /// method only returns the string and does not assign CapabilityValue itself.
        /// </summary>
        public string AssignCapabilityValue()
        {
            switch (planName)
            {
                case "unlimitTrial":
                    {
                        return "0x1134F72334476,0x33,0x2,0x8,0x0,0x5F5E101";
                    }
                case "limitBasic":
                    {
                        return "0x102900010121,0x11,0x1,0x8,0x0,0x5F5E102";
                    }
                case "limitAdv":
                    {
                        return "0x102D01011271,0x11,0x1,0x4,0x0,0x0";
                    }
                case "unlimitAdv":
                    {
                        return "0x102D01011271,0x11,0x1,0x2,0x0,0x0";
                    }
                case "lifetimeAdv":
                    {
                        return "0x102D01011271,0x11,0x1,0x1,0x0,0x0";
                    }
                case "limitPro":
                    {
                        return "0x2134F61232476,0x22,0x2,0x4,0x0,0x0";
                    }
                case "unlimitPro":
                    {
                        return "0x2134F61272476,0x22,0x2,0x2,0x0,0x0";
                    }
                case "lifetimePro":
                    {
                        return "0x2134F61272476,0x22,0x2,0x1,0x0,0x0";
                    }
                case "limitPoint":
                    {
                        return "0x2134BF42F4476,0x22,0x2,0x8,0x7C0608,0x0";
                    }
                case "limitTPoint":
                    {
                        return "0x121000742F2476,0x20,0x20,0x8,0x0,0x1";
                    }
                default:
                    {
                        return "0x2134F72234476,0x0,0x0,0x0,0x0,0x0";
                    }
            }
        }
        
        /// <summary>
        /// Holds the raw capability string and, on set, decodes it. Positions 0 to 3 fill
        /// Capability, ModelSet, DefaultModel and Usage; positions 4 and 5 are optional and fill
        /// the cloud translation and customized flags.
        /// </summary>
        public string CapabilityValue
        {
            get {
                return _capabilityValue;
            }
            set {
                // A null assignment is ignored, and every flag property keeps its previous value.
                if (value == null) return;

                _capabilityValue = value;

                // Each comma-separated part has "0x" removed and is parsed as hexadecimal;
                // HexNumber allows spaces around the digits. Parts that fail to parse are dropped,
                // so any values after them move down one position.
                var values = _capabilityValue.Split(',')
                    .Select(hexValue => {
                        if (ulong.TryParse(hexValue.Replace("0x", ""), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var parsedValue))
                        {
                            return (ulong?) parsedValue;
                        }

                        return null;
                    })
                    .Where(parsedValue => parsedValue.HasValue)
                    .Select(parsedValue => parsedValue.Value)
                    .ToArray();

                // With fewer than four parsed values, the string is still stored but Capability,
                // ModelSet, DefaultModel and Usage stay as they were.
                if (values.Length >= 4)
                {
                    Capability = (CapabilityFlags)values[0];
                    ModelSet = (AIModelSetFlags)values[1];
                    var defaultModelFlags = (AIModelSetFlags)values[2];
                    // The third value is used as the default model only when it shares a bit with
                    // the 0x177 mask. For example, 0x2 & 0x177 = 0x2 keeps it, while 0x8 & 0x177 =
                    // 0 falls back to OpenAI_Medium.
                    if (((ulong)defaultModelFlags & 0x177UL) != 0UL)
                    {
                        DefaultModel = defaultModelFlags;
                    }
                    else
                    {
                        DefaultModel = AIModelSetFlags.OpenAI_Medium;
                    }
                    Usage = (UsageFlags)values[3];
                }
                // When the string has only four values, CloudTranslationCapability and
                // CustomizedLicense keep their earlier values instead of being cleared.
                if (values.Length >= 5)
                {
                    CloudTranslationCapability = (CloudTranslationCapabilityFlags) values[4];
                }
                if (values.Length >= 6)
                {
                    CustomizedLicense = (CustomizedLicenseFlags) values[5];
                }
            }
        }
        
        /// <summary>
        /// These flag properties are assigned by the CapabilityValue setter and are read by
        /// NumberOfCloudTranslationLanguages, MaxCloudTranslationCapacity and Feature.
        /// </summary>
        public CapabilityFlags Capability { get; private set; }
        public AIModelSetFlags ModelSet { get; private set; }
        public UsageFlags Usage { get; private set; }
        public CloudTranslationCapabilityFlags CloudTranslationCapability { get; private set; }
        public CustomizedLicenseFlags CustomizedLicense { get; private set; }

        /// <summary>
        /// Lists each set bit of a CapabilityFlags value as its own flag, from the lowest bit to
        /// the highest; a zero value gives no items.
        /// </summary>
        public class CapabilitySet : IEnumerable<CapabilityFlags>
        {
            private readonly CapabilityFlags capabilities;

            public CapabilitySet(CapabilityFlags capabilities)
            {
                this.capabilities = capabilities;
            }

            public IEnumerator<CapabilityFlags> GetEnumerator()
            {
                var remainingFlags = (ulong)capabilities;

                while (remainingFlags != 0)
                {
                    // x & (~x + 1) isolates the lowest set bit. For 0b1100, it gives 0b0100, and
                    // clearing that bit leaves 0b1000 for the next pass.
                    var currentFlag = remainingFlags & (~remainingFlags + 1);

                    remainingFlags &= ~currentFlag;

                    yield return (CapabilityFlags)currentFlag;
                }
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return (System.Collections.IEnumerator) GetEnumerator();
            }
        }
        
        /// <summary>
        /// Lists each set AIModelSetFlags bit separately, lowest first, in the same way as
        /// CapabilitySet.
        /// </summary>
        public class AIModelSetEnumerator : IEnumerable<AIModelSetFlags>
        {
            private readonly AIModelSetFlags models;
            
            public AIModelSetEnumerator(AIModelSetFlags models) {
                this.models = models;
            }

            public IEnumerator<AIModelSetFlags> GetEnumerator()
            {
                var remainingFlags = (ulong) models;

                while (remainingFlags != 0)
                {
                    // Two's-complement trick: ~x + 1 equals -x, and ANDing it with x keeps only
                    // the lowest set bit.
                    var currentFlag = remainingFlags & (~remainingFlags + 1);

                    remainingFlags &= ~currentFlag;

                    yield return (AIModelSetFlags) currentFlag;
                }
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return (System.Collections.IEnumerator) GetEnumerator();
            }
        }
        
        /// <summary>
        /// Lists each set UsageFlags bit separately, lowest first; the loop ends once every bit has
        /// been cleared.
        /// </summary>
        public class UsageSet : IEnumerable<UsageFlags>
        {
            private readonly UsageFlags usage;

            public UsageSet(UsageFlags usage)
            {
                this.usage = usage;
            }

            public IEnumerator<UsageFlags> GetEnumerator()
            {
                var remainingFlags = (ulong)usage;

                while (remainingFlags != 0)
                {
                    // Each pass yields one bit and removes it, so a value with k set bits gives
                    // exactly k items.
                    var currentFlag = remainingFlags & (~remainingFlags + 1);

                    remainingFlags &= ~currentFlag;

                    yield return (UsageFlags)currentFlag;
                }
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return (System.Collections.IEnumerator) GetEnumerator();
            }
        }

        public partial class CloudTranslationCapabilitySet : IEnumerable<CloudTranslationCapabilityFlags>
        {
            /// <summary>
            /// The cloud translation flags are captured once in the constructor; enumeration later
            /// reads this copy, not CloudTranslationCapability.
            /// </summary>
            private readonly CloudTranslationCapabilityFlags capabilities;

            public CloudTranslationCapabilitySet(CloudTranslationCapabilityFlags capabilities)
            {
                this.capabilities = capabilities;
            }

            public IEnumerator<CloudTranslationCapabilityFlags> GetEnumerator()
            {
                var remainingFlags = (ulong)capabilities;

                while (remainingFlags != 0)
                {
                    // Same lowest-bit step as the other sets. For example, LanguageCount bits and
                    // Capacity bits come out as separate single-bit values, in ascending bit
                    // order.
                    var currentFlag = remainingFlags & (~remainingFlags + 1);

                    remainingFlags &= ~currentFlag;

                    yield return (CloudTranslationCapabilityFlags)currentFlag;
                }
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return (System.Collections.IEnumerator) GetEnumerator();
            }
        }

        /// <summary>
        /// The licensed features by name, read from Capability (Feature.VisualSummary.IsSupported).
        /// </summary>
        public LicensedFeatureSet Feature => new LicensedFeatureSet(Capability);

        /// <summary>
        /// Exposes named features as IsSupported checks against the flags captured when the set was
        /// built. Feature builds a new set on every read, so it reflects Capability as of that
        /// read.
        /// </summary>
        public class LicensedFeatureSet
        {
            private readonly CapabilityFlags capabilities;

            public LicensedFeatureSet(CapabilityFlags capabilities)
            {
                this.capabilities = capabilities;
            }

            /// <summary>
            /// Builds a new result on each access from a HasFlag test on the captured flags.
            /// </summary>
            public LicensedFeature VisualSummary => new LicensedFeature(capabilities.HasFlag(CapabilityFlags.VisualSummary));
        }

        /// <summary>
        /// A single yes/no answer for one feature, fixed when the object is created.
        /// </summary>
        public class LicensedFeature
        {
            public LicensedFeature(bool isSupported)
            {
                IsSupported = isSupported;
            }

            public bool IsSupported { get; }
        }
    }
}
