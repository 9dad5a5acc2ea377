/*
 * Saves and loads cloud translation settings as JSON files in a CloudTranslation folder under
 * PathHelper.VocalAssistantOutputFolder. ChannelInfo and Languages mirror the last values saved or
 * loaded. session.json is used in two shapes. SaveChannelAsync and LoadChannelAsync keep a
 * dictionary whose keys carry a prod- or dev- prefix and hold a token next to the channel.
 * SaveCloudTranslationChannelInfoAsync and LoadCloudTranslationChannelInfo write and read a bare
 * ChannelInfo. Every method logs exceptions and swallows them, and the properties change only
 * after a write or parse succeeds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using com.dormetro.windows.suncake.enums; // For LanguageEnum
using Newtonsoft.Json;
using NLog;
using Pelbenor.ai.Core.Features.CloudTranslation.Models;
using Pelbenor.ai.Core.Helpers;

namespace Pelbenor.ai.Core.Services
{
    /// <summary>
    /// Manages the persistence and retrieval of cloud translation settings.
    /// Handles tasks such as saving/loading the selected Enterprise Channel and 
    /// saving/loading the selected Language List to local storage.
    /// </summary>
    internal class CloudTranslationSettingsService
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        
        /// <summary>
        /// These paths are static and are computed once, when the type is initialized.
        /// </summary>
        public static readonly string MyCloudTranslationSettingFolder = Path.Combine(PathHelper.VocalAssistantOutputFolder, "CloudTranslation");
        public static readonly string MyCloudTranslationSessionInfoPath = Path.Combine(MyCloudTranslationSettingFolder, "session.json");
        public static readonly string MyCloudTranslationLanguagesPath = Path.Combine(MyCloudTranslationSettingFolder, "languages.json");

        public ChannelInfo ChannelInfo { get; private set; }
        public List<LanguageEnum> Languages { get; private set; }

        public static ScenesManager shared = new ScenesManager();
        
        public CloudTranslationSettingsService() 
        {
            ChannelInfo = new ChannelInfo();
            Languages = new List<LanguageEnum>();
            EnsureDirectoryExists();
            // The constructor loads only the language list; ChannelInfo stays a new default until
            // one of the channel loaders is called.
            LoadCloudTranslationLanguages();
        }

        private void EnsureDirectoryExists()
        {
            if (!Directory.Exists(MyCloudTranslationSettingFolder))
            {
                Directory.CreateDirectory(MyCloudTranslationSettingFolder);
            }
        }

        /// <summary>
        /// The existing dictionary is merged rather than replaced. Saving with isProduction true
        /// rewrites only the prod- token and session keys and leaves the dev- ones in place.
        /// </summary>
        public async Task SaveChannelAsync(bool isProduction, string token, ChannelInfo channel)
        {
            try
            {
                if (channel == null)
                {
                    throw new ArgumentNullException("channel is null.");
                }

                string filePath = MyCloudTranslationSessionInfoPath;

                // 确保目录存在
                Directory.CreateDirectory(MyCloudTranslationSettingFolder);

                string existingJson = string.Empty;
                if (File.Exists(filePath))
                {
                    existingJson = await File.ReadAllTextAsync(filePath);
                }

                // A missing or empty file gives an empty string, which deserializes to null and
                // falls back to a new dictionary. A file that is not a JSON object throws, so
                // nothing is written and ChannelInfo is unchanged.
                var sessionDict = JsonConvert.DeserializeObject<Dictionary<string, object>>(existingJson) ?? new Dictionary<string, object>();

                // 构建键
                string prefix = isProduction ? "prod-" : "dev-";
                string tokenKey = prefix + "CloudTranslatorToken";
                string sessionKey = prefix + "CloudTranslatorSession";

                // 更新字典中的值
                sessionDict[tokenKey] = token;
                sessionDict[sessionKey] = channel;

                // 序列化并保存
                string updatedJson = JsonConvert.SerializeObject(sessionDict, Formatting.Indented);
                await File.WriteAllTextAsync(filePath, updatedJson);


                // ChannelInfo is updated only after the file write has succeeded.
                ChannelInfo = channel;
            }
            catch (Exception ex)
            {
                string errorMsg = "SaveChannelAsync Exception => " + ex.Message;
                Logger.Error(errorMsg);
            }
        }

        /// <summary>
        /// ChannelInfo changes only when both prefixed keys exist, the stored token is non-empty
        /// and equal to token, and the channel decodes to a non-null value. In every other case the
        /// current value is kept.
        /// </summary>
        public async Task LoadChannelAsync(bool isProduction, string token)
        {
            try
            {
                string filePath = MyCloudTranslationSessionInfoPath;

                if (!File.Exists(filePath))
                {
                    return;
                }

                string json = await File.ReadAllTextAsync(filePath);

                if (string.IsNullOrWhiteSpace(json))
                {
                    return;
                }

                var sessionDict = JsonConvert.DeserializeObject<Dictionary<string, object>>(json);

                if (sessionDict == null)
                {
                    return;
                }

                // 构建键
                string prefix = isProduction ? "prod-" : "dev-";
                string tokenKey = prefix + "CloudTranslatorToken";
                string sessionKey = prefix + "CloudTranslatorSession";

                if (!sessionDict.ContainsKey(tokenKey) || !sessionDict.ContainsKey(sessionKey))
                {
                    return;
                }

                string cloudTranslatorToken = sessionDict[tokenKey]?.ToString();
                if (string.IsNullOrEmpty(cloudTranslatorToken))
                {
                    return;
                }

                if (cloudTranslatorToken != token)
                {
                    return;
                }

                if (sessionDict[sessionKey] != null)
                {
                    try
                    {
                        // Values read as object come back as Newtonsoft JSON tokens, so the
                        // channel is serialized again and deserialized into ChannelInfo.
                        var tempChannelInfo = JsonConvert.DeserializeObject<ChannelInfo>(JsonConvert.SerializeObject(sessionDict[sessionKey]));
                        if (tempChannelInfo != null)
                        {
                            ChannelInfo = tempChannelInfo;
                        }
                        return;
                    }
                    catch (JsonException ex)
                    {
                        // On a decode failure, execution falls through without changing
                        // ChannelInfo.
                        Logger.Warn($"無法解碼 channel 資訊: {ex.Message}");
                    }
                }
            }
            catch (Exception ex)
            {
                string errorMsg = "LoadChannelAsync Exception => " + ex.Message;
                Logger.Error(errorMsg);
            }
        }

        /// <summary>
        /// Serializes the channel on its own and replaces the whole content of session.json,
        /// prefixed token and session keys included.
        /// </summary>
        public async Task SaveCloudTranslationChannelInfoAsync(ChannelInfo channel)
        {
            try
            {
                
                string filePath = MyCloudTranslationSessionInfoPath;

                // 确保目录存在
                Directory.CreateDirectory(MyCloudTranslationSettingFolder);

                string json = JsonConvert.SerializeObject(channel);
                await File.WriteAllTextAsync(filePath, json);

                ChannelInfo = channel;
            }
            catch (Exception ex)
            {
                string errorMsg = "SaveCloudTranslationChannelInfo Exception => " + ex.Message;
                Logger.Error(errorMsg);
            }
        }

        /// <summary>
        /// Unlike LoadChannelAsync, this loader resets ChannelInfo to a new default whenever the
        /// file is missing, deserializes to null or throws.
        /// </summary>
        public void LoadCloudTranslationChannelInfo()
        {
            try
            {
                string filePath = MyCloudTranslationSessionInfoPath;

                if (File.Exists(filePath))
                {
                    string json = File.ReadAllText(filePath);
                    var loadedChannelListInfo = JsonConvert.DeserializeObject<ChannelInfo>(json);

                    if (loadedChannelListInfo != null)
                    {
                        ChannelInfo loadedChannel = loadedChannelListInfo;
                        ChannelInfo = loadedChannel; // 赋值为已有的或新创建的Channel
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                string errorMsg = "LoadCloudTranslationChannelInfo Exception => " + ex.Message;
                Logger.Error(errorMsg);
            }
            
            ChannelInfo = new ChannelInfo(); // 回退到默认Channel
        }

        public async Task SaveCloudTranslationLanguagesAsync(List<LanguageEnum> languages)
        {
            try
            {
                string filePath = MyCloudTranslationLanguagesPath;


                // 确保目录存在
                Directory.CreateDirectory(MyCloudTranslationSettingFolder);


                string json = JsonConvert.SerializeObject(languages);
                await File.WriteAllTextAsync(filePath, json);

                // The caller's list instance is stored as is, so later changes the caller makes to
                // it also show through Languages.
                Languages = languages;
            }
            catch (Exception ex)
            {
                string errorMsg = "SaveCloudTranslationLanguagesAsync Exception => " + ex.Message;
                Logger.Error(errorMsg);
            }
        }

        /// <summary>
        /// A missing file, a null result or an exception all leave Languages as a new empty list.
        /// </summary>
        public void LoadCloudTranslationLanguages()
        {
            try
            {
                string filePath = MyCloudTranslationLanguagesPath;

                if (File.Exists(filePath))
                {
                    string json = File.ReadAllText(filePath);
                    var loadedLanguagesListInfo = JsonConvert.DeserializeObject<List<LanguageEnum>>(json);

                    if (loadedLanguagesListInfo != null)
                    {
                        List<LanguageEnum> loadedLanguages = loadedLanguagesListInfo;
                        Languages = loadedLanguages; // 赋值为已有的或新创建的Languages
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                string errorMsg = "LoadCloudTranslationLanguages Exception => " + ex.Message;
                Logger.Error(errorMsg);
            }

            Languages = new List<LanguageEnum>(); // 回退到默认Languages
        }
    }
}
