/*
 * Turns the license state held by the LicenseManager service into plan labels, AI model choices,
 * usage charges and recording-restriction notices for the rest of the app. Most members fetch
 * LicenseManager, AppSettings and LanguageHelper through App.GetService on each call, so they read
 * current values rather than a private copy; CurrentPlanName is the one cached plan value. Display
 * text is written into generated observable properties that the UI can bind to. Usage charges
 * mostly go through HandlePointUsageRecordAsync, which calls the server and then re-runs
 * DeterminePlan so the title, remaining text and stored model follow the new quota. A counter
 * tracks the unlimited-plan usage lock, while a one-shot Timer guarded by a SemaphoreSlim watches
 * a recording restriction window; Dispose stops that timer and drops the messenger registrations
 * made in the constructor.
 */
using com.dormetro.windows.license.enums;
using com.dormetro.windows.license.structs;
using com.dormetro.windows.license.utils;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.UI.Xaml;
using Microsoft.Win32;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Pelbenor.ai.Core.Llm;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.Languages;
using WinAppTools.Extensions;

namespace Pelbenor.ai
{
    public partial class PelbenorPlanEngine : ObservableRecipient, IDisposable
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private RegistryKey registryKey = Registry.CurrentUser;
        private RegistryKey EnableAutoUpdateRegistryKey = Registry.CurrentUser;
        /// <summary>
        /// Built once from two literals into a relative subkey path. Both registry fields point at
        /// HKEY_CURRENT_USER, so the open and the fallback create in EnableAutoUpdate work in the
        /// same hive.
        /// </summary>
        private string EnableAutoUpdateRegistryNamePath = string.Format(@"{0}\{1}", "SOFTWARE\\DORMETRO", "Pelbenor.ai");
        /// <summary>
        /// Plan name seen by the previous DeterminePlan call. The starting value "unknown" marks
        /// that no plan has been read yet, and DeterminePlan uses it so that the first read does
        /// not reset the selected AI model.
        /// </summary>
        private string CurrentPlanName = "unknown";

        /// <summary>
        /// The ObservableProperty attribute generates a PlanRemainingTooltip property that raises
        /// change notifications. UpdatePlanRemaining rebuilds it on each refresh, appending further
        /// lines for transcription estimates, basic-plan resets and pending licenses.
        /// </summary>
        [ObservableProperty]
        private string _planRemainingTooltip = "N/A";

        [ObservableProperty]
        private string _planRemaining = "N/A";

        [ObservableProperty]
        private string _planTitle = "N/A";


        [ObservableProperty]
        public Visibility _creditPlanVisibility = Visibility.Collapsed;

        [ObservableProperty]
        public Visibility _nonCreditPlanVisibility;

        /// <summary>
        /// Starts true and stays true until the first DeterminePlan call, which replaces it with
        /// the Points usage flag from the license.
        /// </summary>
        [ObservableProperty]
        public bool _isCreditPlan = true;

        /// <summary>
        /// Set by DeterminePlan to true only while the subscription expiry date lies in the future,
        /// compared in local time.
        /// </summary>
        [ObservableProperty]
        public bool _isSubscriptionPlan;

        /// <summary>
        /// Mirrors the latest TranscriptionStateChangedMessage. It only decides whether the credit
        /// tooltip carries the extra estimated-time line.
        /// </summary>
        private bool _isTranscribing = false;
        /// <summary>
        /// A binary semaphore (initial and maximum count of one) that serializes starting, stopping
        /// and re-checking restriction monitoring with Dispose, so only one restriction timer
        /// exists at a time.
        /// </summary>
        private readonly SemaphoreSlim _monitoringLock = new SemaphoreSlim(1, 1);
        /// <summary>
        /// A one-shot timer due at the restriction end. Start and check both dispose it and create
        /// a new one; the stop helper sets it back to null.
        /// </summary>
        private Timer? _restrictionCheckTimer;
        private bool _disposed = false;

        /// <summary>
        /// Counts the operations that currently rely on the unlimited-plan usage lock. It is
        /// changed only through Interlocked calls, and the server lock is released when the count
        /// falls back to zero.
        /// </summary>
        private int _activeUnlimitPlanOperations = 0;

        /// <summary>
        /// Only bumps the counter; there is no server call here. Each Begin must be paired with an
        /// EndUnlimitPlanOperationAsync call for the count to return to zero.
        /// </summary>
        public void BeginUnlimitPlanOperation()
        {
            Interlocked.Increment(ref _activeUnlimitPlanOperations);
        }

        public async Task EndUnlimitPlanOperationAsync()
        {
            // Keeps the count from going negative when End runs more often than Begin, or after
            // ForceReleaseUnlimitPlanLockAsync has already cleared it.
            if (_activeUnlimitPlanOperations <= 0)
            {
                return;
            }

            // Only the call that takes the count from 1 to 0 contacts the server. For example,
            // after two Begin calls the first End leaves 1 and returns, and the second End reaches
            // 0 and releases the lock.
            if (Interlocked.Decrement(ref _activeUnlimitPlanOperations) == 0)
            {
                var result = await App.GetService<LicenseManager>().ReleaseUnlimitPlanUsageLock();
                // A failed release is only logged. The counter is already zero, so no later End
                // call retries the release.
                if (result.err)
                {
                    Logger.Warn("釋放不限時授權的使用鎖定失敗: " + result.msg);
                }
            }
        }

        public async Task ForceReleaseUnlimitPlanLockAsync()
        {
            // Exchange clears the count and returns its previous value in one atomic step. With
            // three active operations the count becomes 0 and the lock is released once; with none
            // active, no server call is made.
            if (Interlocked.Exchange(ref _activeUnlimitPlanOperations, 0) <= 0)
            {
                return;
            }

            var result = await App.GetService<LicenseManager>().ReleaseUnlimitPlanUsageLock();
            if (result.err)
            {
                Logger.Warn("登出時強制釋放不限時授權的使用鎖定失敗: " + result.msg);
            }
        }

        /// <summary>
        /// The usage lock is released before the server logout. A failed release is only logged, so
        /// the logout runs in either case, and its result is what the method returns.
        /// </summary>
        public async Task<bool> LogoutAsync()
        {
            await ForceReleaseUnlimitPlanLockAsync();
            return await App.GetService<LicenseManager>().LogoutFromServerAsync();
        }

        /// <summary>
        /// Both registrations go to WeakReferenceMessenger.Default, so they do not keep this
        /// instance alive on their own. A language change rebuilds the title and, through
        /// UpdatePlanTitle, the remaining text as well. Dispose removes both registrations.
        /// </summary>
        public PelbenorPlanEngine()
        {
            WeakReferenceMessenger.Default.Register<UiLanguageChangedMessage>(this, (r, m) =>
            {
                UpdatePlanTitle();
            });
            WeakReferenceMessenger.Default.Register<TranscriptionStateChangedMessage>(this, OnTranscriptionStateChanged);
        }

        /// <summary>
        /// The message value is the new transcribing state. The refresh that follows adds or drops
        /// the estimated-time line in the credit tooltip.
        /// </summary>
        private void OnTranscriptionStateChanged(object? recipient, TranscriptionStateChangedMessage message)
        {
            _isTranscribing = message.Value;
            UpdatePlanRemaining();
        }

        /// <summary>
        /// Reads a DWORD under HKCU\SOFTWARE\DORMETRO\Pelbenor.ai, and creates the key if it is missing.
        /// Only an int value of 1 means true; a missing value, another type or any registry error
        /// gives false.
        /// </summary>
        public bool EnableAutoUpdate
        {
            get
            {
                try
                {
                    // The key is opened with write access and is created when it is missing, so
                    // even a first read can leave an empty key behind. The using block disposes
                    // only the subkey and never the shared HKCU root objects.
                    using (RegistryKey key = registryKey.OpenSubKey(EnableAutoUpdateRegistryNamePath, true) ?? EnableAutoUpdateRegistryKey.CreateSubKey(EnableAutoUpdateRegistryNamePath, true))
                    {
                        object tempValue = key!.GetValue("EnableAutoUpdate", 0);
                        if (tempValue is int)
                        {
                            int enableAutoUpdate = (int)tempValue;
                            return enableAutoUpdate == 1;
                        }
                    }
                }
                catch (Exception ex)
                {
                    return false;
                }
                return false;
            }
        }
        /// <summary>
        /// Picks the plan title in three steps: first the server-supplied localization for the UI
        /// culture, then its "en-US" entry, and last a fixed label chosen by plan name. It finishes
        /// by refreshing the remaining-quota text.
        /// </summary>
        private void UpdatePlanTitle()
        {
            string? title = null;
            var languageHelper = App.GetService<LanguageHelper>();
            var licenseManager = App.GetService<LicenseManager>();
            var localization = licenseManager.planNameLocalization;
            if (localization != null)
            {
                var settings = App.GetService<AppSettings>();
                // The stored UI language name is turned into a CultureInfo, and GetValidCulture
                // maps it to a culture the helper supports. That culture's enum-member attribute
                // string becomes the dictionary key.
                var lang = new System.Globalization.CultureInfo(settings.UiLanguage);
                var validCulture = languageHelper.GetValidCulture(lang);
                // If the UI-culture key is missing but an "en-US" entry exists, the English title
                // is shown. If neither key exists, title stays null and the plan-name switch below
                // decides.
                if (localization.TryGetValue(validCulture.ToEnumMemberAttrValue(), out title) || localization.TryGetValue("en-US", out title))
                {
                    // TryGetValue can succeed with a stored null or empty title. In that case the
                    // IsNullOrEmpty check below still runs and overwrites PlanTitle with the fixed
                    // label.
                    PlanTitle = title!;
                }
            }
            if (string.IsNullOrEmpty(title))
            {
                // Groups plan names by tier, so for example "limitAdv", "unlimitAdv" and
                // "lifetimeAdv" all show the Adv label. Any name not listed here, including the
                // other plan names tested later in this class, shows "N/A" unless the server
                // localization supplied a title.
                switch (licenseManager.planName)
                {
                    case "limitBasic":
                        PlanTitle = languageHelper.Basic_;
                        break;
                    case "unlimitTrial":
                        PlanTitle = languageHelper.Trial_;
                        break;
                    case "unlimitAdv":
                    case "limitAdv":
                    case "lifetimeAdv":
                        PlanTitle = languageHelper.Adv_;
                        break;
                    case "unlimitPro":
                    case "limitPro":
                    case "lifetimePro":
                        PlanTitle = languageHelper.Pro_;
                        break;
                    default:
                        PlanTitle = "N/A";
                        break;
                }
            }

            // Runs last so that the title and the remaining text are refreshed together. Language
            // changes reach the remaining text only through this call.
            UpdatePlanRemaining();
        }


        /// <summary>
        /// Turns the credit-conversion display flag back on and saves the settings.
        /// UpdatePlanRemaining calls it on each refresh for hourly, basic-point and time-based
        /// plans, so every such refresh writes the settings.
        /// </summary>
        private void ResetDisplayCreditConversionSetting()
        {
            var configService = App.GetService<AppSettings>();
            configService.ShouldDisplayCreditConversion = true;
            configService.Save();
        }

        /// <summary>
        /// Chooses one of three formats from the license usage flags: minutes for Hourly, credits
        /// for Points, and otherwise a lifetime or days-until-expiry text. Hourly is tested first,
        /// so a license carrying both Hourly and Points shows minutes.
        /// </summary>
        private void UpdatePlanRemaining()
        {
            var languageHelper = App.GetService<LanguageHelper>();
            var licenseManager = App.GetService<LicenseManager>();
            if (IsPlanLimit())
            {
                // The cast truncates, so 29.9 remaining minutes shows as "29". The plural unit is
                // used only above 1, which means 1, 0 and negative values all take the singular
                // word.
                var remaining = (int)licenseManager.remainQuota;
                var unit = remaining > 1 ? languageHelper.Mins_ ?? "" : languageHelper.Min_ ?? "";
                PlanRemaining = $"{remaining} {unit}";
                // Unlike the label, the tooltip puts no space between the number and the unit.
                PlanRemainingTooltip = $"{languageHelper.Remaining_transcription_time_}: {remaining}{unit}";
                this.ResetDisplayCreditConversionSetting();
            }
            else if (IsPointLimit())
            {
                var remaining = licenseManager.remainQuota;
                // The "F1" format rounds to one decimal place using the current culture's decimal
                // separator; for example 12.34 becomes "12.3".
                var stamRemainig = remaining.ToString("F1");
                PlanRemaining = stamRemainig ?? "";
                PlanRemainingTooltip = languageHelper.Remaining_Credits_ + ": " + stamRemainig;

                if (_isTranscribing)
                {
                    PlanRemainingTooltip += "\n";
                    // A null per-function estimate shows an ellipsis placeholder. The placeholder
                    // stays until LicenseManager supplies a value.
                    if (licenseManager.remainQuotaPerFunc == null)
                    {
                        PlanRemainingTooltip += $"{languageHelper.Estimating_remaining_time_} ...";
                    }
                    else
                    {
                        var remainingTimeText = string.Empty;
                        // The estimate is split into hours and minutes, with any fraction
                        // truncated. For example 135 gives 2 hours and 15 minutes ("2 H 15 M"),
                        // while 45 gives only "45 M".
                        var remainingTime = licenseManager.remainQuotaPerFunc.Value;
                        var remainingTimeHour = (int)(remainingTime / 60);
                        var remainingTimeMinute = (int)(remainingTime % 60);
                        if (remainingTimeHour > 0)
                        {
                            remainingTimeText = $"{remainingTimeHour} {languageHelper.H_} {remainingTimeMinute} {languageHelper.M_}";
                        }
                        else
                        {
                            remainingTimeText = $"{remainingTimeMinute} {languageHelper.M_}";
                        }
                        PlanRemainingTooltip += $"{languageHelper.Estimated_time_remaining_}{remainingTimeText}";
                    }
                }

                // Only the "limitBasic" point plan gets the monthly-reset note, set off by a blank
                // line, and the conversion-flag reset.
                if (IsBasicLimit())
                {
                    this.ResetDisplayCreditConversionSetting();
                    PlanRemainingTooltip += "\n\n" + languageHelper.Under_the_basic_plan__credits_are_reset_monthly_;
                }
            }
            else
            {
                // Reached for licenses that have neither the Hourly nor the Points flag. Lifetime
                // licenses show the permanent label; all others count days to endDateTime.
                this.ResetDisplayCreditConversionSetting();
                if (IsPlanPerpetual())
                {
                    PlanRemaining = languageHelper.Permanent_ ?? "";
                    PlanRemainingTooltip = languageHelper.Permanent_ ?? "";
                }
                else
                {
                    if (licenseManager.endDateTime is DateTime expireson)
                    {
                        var remaining = expireson - DateTime.Now;
                        var days = remaining.TotalDays;
                        // Anything under one day, including an end time that has already passed
                        // and so gives a negative span, shows "< 1" with the singular day unit.
                        if (days < 1)
                        {
                            PlanRemaining = "< 1" + languageHelper.Day_;
                            PlanRemainingTooltip = $"{languageHelper.Remaining_days_}: < 1{languageHelper.Day_}";
                        }
                        else
                        {
                            // Partial days round up, so 2.1 days shows as 3 days. Exactly 1.0 day
                            // shows as 1 with the singular unit.
                            var remain = (int)Math.Ceiling(days);
                            var timeUnit = remain > 1 ? languageHelper.Days_ ?? "" : languageHelper.Day_ ?? "";
                            PlanRemaining = $"{remain}{timeUnit}";
                            PlanRemainingTooltip = $"{languageHelper.Remaining_days_}: {remain}{timeUnit}";
                        }
                        // During a trial that has a pending license waiting, a note about the new
                        // plan starting automatically is appended.
                        if (licenseManager.InTrial && licenseManager.hasPendingLicense)
                        {
                            PlanRemainingTooltip += "\n" + languageHelper.Your_new_plan_will_automatically_start_and_the_countdown_will_be_;
                        }
                    }
                    else
                    {
                        // A time-based plan without an end date shows a question mark in front of
                        // the days unit.
                        PlanRemaining = $"?{languageHelper.Days_}";
                        PlanRemainingTooltip = $"?{languageHelper.Days_}";
                    }
                }
            }
        }

        /// <summary>
        /// Reuses the PlanRemaining property, so it returns whatever the last UpdatePlanRemaining
        /// call produced. Point plans get the credits word appended.
        /// </summary>
        public string GetPlanQuotaText()
        {
            if (IsPointLimit())
            {
                var languageHelper = App.GetService<LanguageHelper>();
                return $"{PlanRemaining}" + " " + languageHelper.Credits_;
            }
            return PlanRemaining;
        }

        /// <summary>
        /// Returns an empty string for lifetime plans and for plans with no end date.
        /// </summary>
        public string GetPlanExpiryText()
        {
            if (IsPlanPerpetual())
            {
                return string.Empty;
            }
            var licenseManager = App.GetService<LicenseManager>();
            if (licenseManager.endDateTime is DateTime expireson)
            {
                var languageHelper = App.GetService<LanguageHelper>();
                // In a custom format string "/" stands for the current culture's date separator,
                // so the printed separator follows the user's locale.
                return $"{languageHelper.Expires_} {expireson:yyyy/MM/dd}";
            }
            return string.Empty;
        }

        /// <summary>
        /// Clears the estimate held by LicenseManager and then redraws, so the tooltip can go back
        /// to the placeholder while a new estimate is made.
        /// </summary>
        public void ResetTranscriptionEstimatedRemainingTime()
        {
            var licenseManager = App.GetService<LicenseManager>();
            licenseManager.ResetRemainQuotaPerFunc();
            UpdatePlanRemaining();
        }

        public LicenseManager.CustomizedLicenseFlags GetCustomizedLicense()
        {
            var licenseManager = App.GetService<LicenseManager>();
            return licenseManager.CustomizedLicense;
        }


        public LlmType GetLlmType()
        {
            var settings = App.GetService<AppSettings>();
            // The setting is stored as ulong and goes through long before the enum cast, the same
            // conversion used everywhere in this class.
            var aiModel = (LicenseManager.AIModelSetFlags)(long)settings.AiModel;
            return GetLlmType(aiModel);
        }

        /// <summary>
        /// A pure mapping from a model flag to an LlmType. The switch matches exact values only, so
        /// a combined or unknown flag value falls to the default Gpt4p1.
        /// </summary>
        public static LlmType GetLlmType(LicenseManager.AIModelSetFlags aiModel)
        {
            return aiModel switch
            {
                LicenseManager.AIModelSetFlags.OpenAI_Advanced => LlmType.Gemini25Flash,       // aiModel = 2
                LicenseManager.AIModelSetFlags.OpenAI_Medium => LlmType.Gemini2FlashLite,  // aiModel = 1
                LicenseManager.AIModelSetFlags.OpenAI_Lite => LlmType.Gpt4p1,      // aiModel = 4
                LicenseManager.AIModelSetFlags.AzureOpenAI_Medium => LlmType.Gemini3Flash,           // aiModel = 16
                LicenseManager.AIModelSetFlags.AzureOpenAI_Advanced => LlmType.Gpt5p1,               // aiModel = 32
                LicenseManager.AIModelSetFlags.AzureOpenAI_Lite => LlmType.Gpt5Mini,                 // aiModel = 64
                LicenseManager.AIModelSetFlags.Buddhist_4o => LlmType.Obdelor,                  // aiModel = 256
                _ => LlmType.Gpt4p1
            };
        }

        /// <summary>
        /// Upgrades or downgrades within the selected model family. The advanced path maps Obdelor
        /// to GeminiAdvanced; the basic path leaves Obdelor and unknown values unchanged, so they
        /// reach GetLlmType as they are.
        /// </summary>
        public LlmType GetLlmTypeForSttTranslation(bool useAdvancedModel = false)
        {
            var settings = App.GetService<AppSettings>();
            LicenseManager.AIModelSetFlags selectedAiModel = (LicenseManager.AIModelSetFlags)(long)settings.AiModel;

            // For example, AzureOpenAI_Lite becomes AzureOpenAI_Advanced when the advanced model
            // is requested, which GetLlmType maps to Gpt5p1. Without that request it becomes
            // AzureOpenAI_Medium, which maps to Gemini3Flash.
            if (useAdvancedModel)
            {
                switch (selectedAiModel)
                {
                    case LicenseManager.AIModelSetFlags.OpenAI_Advanced:
                    case LicenseManager.AIModelSetFlags.OpenAI_Medium:
                    case LicenseManager.AIModelSetFlags.OpenAI_Lite:
                    case LicenseManager.AIModelSetFlags.Buddhist_4o:
                        selectedAiModel = LicenseManager.AIModelSetFlags.OpenAI_Advanced;
                        break;
                    case LicenseManager.AIModelSetFlags.AzureOpenAI_Medium:
                    case LicenseManager.AIModelSetFlags.AzureOpenAI_Advanced:
                    case LicenseManager.AIModelSetFlags.AzureOpenAI_Lite:
                        selectedAiModel = LicenseManager.AIModelSetFlags.AzureOpenAI_Advanced;
                        break;
                }
            }
            else
            {
                switch (selectedAiModel)
                {
                    case LicenseManager.AIModelSetFlags.OpenAI_Advanced:
                    case LicenseManager.AIModelSetFlags.OpenAI_Medium:
                    case LicenseManager.AIModelSetFlags.OpenAI_Lite:
                        selectedAiModel = LicenseManager.AIModelSetFlags.OpenAI_Medium;
                        break;
                    case LicenseManager.AIModelSetFlags.AzureOpenAI_Medium:
                    case LicenseManager.AIModelSetFlags.AzureOpenAI_Advanced:
                    case LicenseManager.AIModelSetFlags.AzureOpenAI_Lite:
                        selectedAiModel = LicenseManager.AIModelSetFlags.AzureOpenAI_Medium;
                        break;
                }
            }

            return GetLlmType(selectedAiModel);
        }

        /// <summary>
        /// Returns the advanced member of the selected family. Unlike the other helpers here, it
        /// maps Buddhist_4o explicitly. Unknown values go through
        /// GetLlmTypeForSttTranslation(false), which leaves them unchanged, so GetLlmType returns
        /// its default.
        /// </summary>
        public LlmType GetAdvancedLlmTypeForSttTranslation()
        {
            var settings = App.GetService<AppSettings>();
            LicenseManager.AIModelSetFlags selectedAiModel = (LicenseManager.AIModelSetFlags)(long)settings.AiModel;
            switch (selectedAiModel)
            {
                case LicenseManager.AIModelSetFlags.OpenAI_Advanced:
                case LicenseManager.AIModelSetFlags.OpenAI_Medium:
                case LicenseManager.AIModelSetFlags.OpenAI_Lite:
                    selectedAiModel = LicenseManager.AIModelSetFlags.OpenAI_Advanced;
                    return GetLlmType(selectedAiModel);
                case LicenseManager.AIModelSetFlags.AzureOpenAI_Medium:
                case LicenseManager.AIModelSetFlags.AzureOpenAI_Advanced:
                case LicenseManager.AIModelSetFlags.AzureOpenAI_Lite:
                    selectedAiModel = LicenseManager.AIModelSetFlags.AzureOpenAI_Advanced;
                    return GetLlmType(selectedAiModel);
                case LicenseManager.AIModelSetFlags.Buddhist_4o:
                    return GetLlmType(LicenseManager.AIModelSetFlags.OpenAI_Advanced);
            }
            return GetLlmTypeForSttTranslation();
        }

        /// <summary>
        /// Returns the medium member of the selected family. For example, OpenAI_Lite becomes
        /// OpenAI_Medium, which GetLlmType maps to Gemini2FlashLite.
        /// </summary>
        public LlmType GetMediumLlmType()
        {
            var settings = App.GetService<AppSettings>();
            LicenseManager.AIModelSetFlags selectedAiModel = (LicenseManager.AIModelSetFlags)(long)settings.AiModel;
            switch (selectedAiModel)
            {
                case LicenseManager.AIModelSetFlags.OpenAI_Advanced:
                case LicenseManager.AIModelSetFlags.OpenAI_Medium:
                case LicenseManager.AIModelSetFlags.OpenAI_Lite:
                    selectedAiModel = LicenseManager.AIModelSetFlags.OpenAI_Medium;
                    return GetLlmType(selectedAiModel);
                case LicenseManager.AIModelSetFlags.AzureOpenAI_Medium:
                case LicenseManager.AIModelSetFlags.AzureOpenAI_Advanced:
                case LicenseManager.AIModelSetFlags.AzureOpenAI_Lite:
                    selectedAiModel = LicenseManager.AIModelSetFlags.AzureOpenAI_Medium;
                    return GetLlmType(selectedAiModel);
            }
            // Obdelor and unknown models use the Gemini basic model here.
            return GetLlmType(LicenseManager.AIModelSetFlags.OpenAI_Medium);
        }

        /// <summary>
        /// Picks LlmType values directly instead of going through GetLlmType, so it can return
        /// Gpt5Dot1Reasoning, which that mapping never produces. Only ModelType.Advanced picks the
        /// first option; any other model type gets the second.
        /// </summary>
        public LlmType GetLlmTypeForSttRefinement(SttRefinementConfig.ModelType modelType)
        {
            var settings = App.GetService<AppSettings>();
            LicenseManager.AIModelSetFlags selectedAiModel = (LicenseManager.AIModelSetFlags)(long)settings.AiModel;
            switch (selectedAiModel)
            {
                case LicenseManager.AIModelSetFlags.OpenAI_Advanced:
                case LicenseManager.AIModelSetFlags.OpenAI_Medium:
                case LicenseManager.AIModelSetFlags.OpenAI_Lite:
                    return modelType == SttRefinementConfig.ModelType.Advanced ? LlmType.Gemini25Flash : LlmType.Gemini2FlashLite;
                case LicenseManager.AIModelSetFlags.AzureOpenAI_Medium:
                case LicenseManager.AIModelSetFlags.AzureOpenAI_Advanced:
                case LicenseManager.AIModelSetFlags.AzureOpenAI_Lite:
                    return modelType == SttRefinementConfig.ModelType.Advanced ? LlmType.Gpt5Dot1Reasoning : LlmType.Gemini3Flash;
            }
            // Unmatched models, Obdelor included, get the older-family pair.
            return modelType == SttRefinementConfig.ModelType.Advanced ? LlmType.Gemini25Flash : LlmType.Gemini2FlashLite;
        }

        /// <summary>
        /// Uses the lite member of each family: OpenAI-family and Buddhist_4o selections end up at
        /// Gpt4p1, and Azure-family selections at Gpt5Mini. Unknown values pass through unchanged
        /// and so reach GetLlmType's default.
        /// </summary>
        public LlmType GetLlmTypeForGenerateTitle()
        {
            var settings = App.GetService<AppSettings>();
            LicenseManager.AIModelSetFlags selectedAiModel = (LicenseManager.AIModelSetFlags)(long)settings.AiModel;
            switch (selectedAiModel)
            {
                case LicenseManager.AIModelSetFlags.OpenAI_Advanced:
                case LicenseManager.AIModelSetFlags.OpenAI_Medium:
                case LicenseManager.AIModelSetFlags.OpenAI_Lite:
                case LicenseManager.AIModelSetFlags.Buddhist_4o:
                    selectedAiModel = LicenseManager.AIModelSetFlags.OpenAI_Lite;
                    break;
                case LicenseManager.AIModelSetFlags.AzureOpenAI_Medium:
                case LicenseManager.AIModelSetFlags.AzureOpenAI_Advanced:
                case LicenseManager.AIModelSetFlags.AzureOpenAI_Lite:
                    // Use 5 mini for title generation with GPT
                    selectedAiModel = LicenseManager.AIModelSetFlags.AzureOpenAI_Lite;
                    break;
            }
            return GetLlmType(selectedAiModel);
        }

        /// <summary>
        /// Refreshes plan-derived state after any license change. The order of steps matters: the
        /// previous plan name is captured before CurrentPlanName is overwritten, because both
        /// comparisons below need it.
        /// </summary>
        public void DeterminePlan()
        {
            var licenseManager = App.GetService<LicenseManager>();
            var currentPlanName = this.CurrentPlanName;
            this.CurrentPlanName = licenseManager.planName;
            // UpdatePlanTitle reads planName from LicenseManager directly, so the title is
            // refreshed whether or not the plan name changed.
            UpdatePlanTitle();
            var isPointLimit = IsPointLimit();
            IsCreditPlan = isPointLimit;
            IsSubscriptionPlan = licenseManager.Subscription.ExpDate is DateTime expdate && expdate > DateTime.Now;
            var settings = App.GetService<AppSettings>();
            LicenseManager.AIModelSetFlags selectedAiModel = (LicenseManager.AIModelSetFlags)(long)settings.AiModel;
            // The stored model is replaced by the license default when the license's ModelSet
            // lacks the selected flag, or when the plan name changed after a real plan had been
            // seen. For example, moving from "limitAdv" to "unlimitPro" resets the model even if
            // it is still allowed, while the first call from "unknown" resets it only when it is
            // disallowed.
            if (!licenseManager.ModelSet.HasFlag(selectedAiModel) || (currentPlanName != CurrentPlanName && currentPlanName != "unknown"))
            {
                selectedAiModel = licenseManager.DefaultModel;
                // The default is written back through the same long-to-ulong conversion used for
                // reading, and saved immediately.
                settings.AiModel = (ulong)(long)selectedAiModel;
                settings.Save();
            }
            // Fires on any plan-name change, including the first move away from "unknown", even
            // though that first move does not reset the model.
            if (currentPlanName != CurrentPlanName)
            {
                WeakReferenceMessenger.Default.Send(new PlanChangedMessage(string.Empty));
            }
        }

        public bool IsUnlimitTrial()
        {
            var licenseManager = App.GetService<LicenseManager>();
            return licenseManager.planName == "unlimitTrial";
        }

        /// <summary>
        /// True when the license has the Hourly usage flag, meaning the quota is counted in
        /// minutes. UpdatePlanRemaining and the minute-charging methods branch on it.
        /// </summary>
        public bool IsPlanLimit()
        {
            var licenseManager = App.GetService<LicenseManager>();
            return licenseManager.Usage.HasFlag(LicenseManager.UsageFlags.Hourly);
        }

        public bool IsBasicLimit()
        {
            var licenseManager = App.GetService<LicenseManager>();
            return licenseManager.planName == "limitBasic";
        }

        /// <summary>
        /// True when the license has the Points usage flag. This gates credit charging in
        /// HandlePointUsageRecordAsync and the credit display.
        /// </summary>
        public bool IsPointLimit()
        {

            var licenseManager = App.GetService<LicenseManager>();
            return licenseManager.Usage.HasFlag(LicenseManager.UsageFlags.Points);
        }

        /// <summary>
        /// Needs both the Points flag and the exact plan name; a different plan name with Points
        /// still gives false.
        /// </summary>
        public bool IsIxdeniaLimitPoint()
        {
            var licenseManager = App.GetService<LicenseManager>();
            return licenseManager.Usage.HasFlag(LicenseManager.UsageFlags.Points) && licenseManager.planName == "limitTPoint";
        }

        public bool IsIxdeniaUnlimitPremium()
        {
            var licenseManager = App.GetService<LicenseManager>();
            return licenseManager.planName == "unlimitTPremium";
        }

        public bool IsIxdeniaPlan()
        {
            // An exact equality test, so a license value that combined several customized flags
            // would not match any single check here.
            return GetCustomizedLicense() == LicenseManager.CustomizedLicenseFlags.TALLEVIK;
        }

        public bool IsCysanixPlan()
        {
            return GetCustomizedLicense() == LicenseManager.CustomizedLicenseFlags.CYSANIX;
        }

        public bool IsSolvofenPlan()
        {
            return GetCustomizedLicense() == LicenseManager.CustomizedLicenseFlags.SOLVOFEN;
        }

        public bool IsTaldatecPlan()
        {
            return GetCustomizedLicense() == LicenseManager.CustomizedLicenseFlags.TALDATEC;
        }

        /// <summary>
        /// True when the license has the Lifetime usage flag. Both display methods skip the days
        /// countdown and the expiry date for such plans.
        /// </summary>
        public bool IsPlanPerpetual()
        {
            var licenseManager = App.GetService<LicenseManager>();
            return licenseManager.Usage.HasFlag(LicenseManager.UsageFlags.Lifetime);
        }

        public bool IsPlanUnlimit()
        {
            var licenseManager = App.GetService<LicenseManager>();
            return licenseManager.Usage.HasFlag(LicenseManager.UsageFlags.Unlimited);
        }

        /// <summary>
        /// Only hourly plans can fail this check; point and time-based plans always pass. The quota
        /// is truncated first, so 0.9 minutes left against the default minimum of 1 fails.
        /// </summary>
        public bool CheckEnoughToDecreaseTranscribePoint(int minimumPoints = 1)
        {
            var licenseManager = App.GetService<LicenseManager>();
            if (IsPlanLimit() && (int)licenseManager.remainQuota < minimumPoints)
            {
                return false;
            }
            return true;
        }

        public async Task<ResponseMessage> DecreaseTranscribeTimeUsage(bool isImportMode)
        {
            var licenseManager = App.GetService<LicenseManager>();
            // Without a token, a fixed error response is returned without calling the server, and
            // plan state is not refreshed.
            if (licenseManager.Token == string.Empty)
            {
                Logger.Error("[DecreaseTranscribeTimeUsage] => Token empty");
                return new ResponseMessage
                {
                    err = true,
                    errno = 45,
                    httpErrorState = HttpErrorStateEnum.Non
                };
            }

            if (IsPlanLimit())
            {
                var chargeableFeatureType = isImportMode ? ChargeableFeatureTypeEnum.TranscribeImport : ChargeableFeatureTypeEnum.TranscribeRecord;
                // Each call charges one unit against the import or record feature. Like the other
                // LicenseManager usage calls here, it passes a fixed "en-US" language.
                var responseMessage = await licenseManager.RecordUsage(chargeableFeatureType, 1, "en-US");
                var success = !responseMessage.err;
                // DeterminePlan runs whether or not the charge succeeded, so the remaining minutes
                // and model selection follow whatever quota the server now reports.
                this.DeterminePlan();
                if (success)
                {
                    // The 30-minute reminder is only checked after a successful charge. It is not
                    // awaited, so this method returns without waiting for any dialog.
                    this.ShowRecordTimeReminderDialog();
                }
                else
                {
                    Logger.Error($"[DecreaseTranscribeTimeUsage] => isImportMode: {isImportMode}, ErrorCode: {responseMessage.errno}, HttpErrorState: {responseMessage.httpErrorState}");
                }
                return responseMessage;
            }
            // Plans without the Hourly flag get a success response, and no server call is made.
            return new ResponseMessage
            {
                err = false,
                errno = 0,
                httpErrorState = HttpErrorStateEnum.Non
            };
        }

        /// <summary>
        /// Records a multi-function transcription charge. When isForStatisticsOnly is set, the call
        /// is recorded even on plans without points, and both the alert and the plan refresh are
        /// skipped.
        /// </summary>
        public Task<ResponseMessage> DecreaseTranscribePointUsage(
        int functionsCode,
        int usage,
        int dictionaryCount,
        int? tchLangs,
        int? tchCapacity,
        string[]? transcribeLanguages = null,
        string[]? translationLanguages = null,
        bool showInsufficientPointMessage = true,
        bool isForStatisticsOnly = false)
        {
            List<KeyValuePair<string, string>>? additionalInfo = null;

            // additionalInfo is created lazily, so it stays null when both language arrays are
            // null or empty. Each non-empty array is stored as a JSON array string, for example
            // ["en-US","ja-JP"] under the key "transcribe".
            void AppendLangs(string key, string[]? langs)
            {
                if (langs == null || langs.Length == 0)
                {
                    return;
                }

                additionalInfo ??= new List<KeyValuePair<string, string>>();
                additionalInfo.Add(new KeyValuePair<string, string>(key, JsonSerializer.Serialize(langs)));
            }

            AppendLangs("transcribe", transcribeLanguages);
            AppendLangs("translation", translationLanguages);

            return HandlePointUsageRecordAsync(
                !isForStatisticsOnly,
                () => App.GetService<LicenseManager>().RecordTranscribeMultiUsage(functionsCode, usage, dictionaryCount, tchLangs, tchCapacity, additionalInfo, "en-US"),
                !isForStatisticsOnly && showInsufficientPointMessage,
                !isForStatisticsOnly,
                nameof(this.DecreaseTranscribePointUsage));
        }
        /// <summary>
        /// The text-assistant charges never show the insufficient-credit alert. They refresh the
        /// plan only when the call is not statistics-only.
        /// </summary>
        public Task<ResponseMessage> DecreaseTextAssistantTranslatePointUsage(int wordCount, bool isForStatisticsOnly = false)
        {
            return HandlePointUsageRecordAsync(
                !isForStatisticsOnly,
                () => App.GetService<LicenseManager>().RecordTextAssistantTranslateUsage(wordCount, "en-US"),
                showInsufficientPointMessage: false,
                shouldUpdatePlan: !isForStatisticsOnly,
                callerName: nameof(this.DecreaseTextAssistantTranslatePointUsage));
        }
        public Task<ResponseMessage> DecreaseTextAssistantTtsPointUsage(int wordCount, bool isForStatisticsOnly = false)
        {
            return HandlePointUsageRecordAsync(
                !isForStatisticsOnly,
                () => App.GetService<LicenseManager>().RecordTextAssistantTtsUsage(wordCount, "en-US"),
                showInsufficientPointMessage: false,
                shouldUpdatePlan: !isForStatisticsOnly,
                callerName: nameof(this.DecreaseTextAssistantTtsPointUsage));
        }
        public Task<ResponseMessage> DecreaseTextAssistantSummaryPointUsage(int wordCount, bool isForStatisticsOnly = false)
        {
            return HandlePointUsageRecordAsync(
                !isForStatisticsOnly,
                () => App.GetService<LicenseManager>().RecordTextAssistantSummaryUsage(wordCount, "en-US"),
                showInsufficientPointMessage: false,
                shouldUpdatePlan: !isForStatisticsOnly,
                callerName: nameof(this.DecreaseTextAssistantSummaryPointUsage));
        }
        public Task<ResponseMessage> DecreaseTextAssistantPolishPointUsage(int wordCount, bool isForStatisticsOnly = false)
        {
            return HandlePointUsageRecordAsync(
                !isForStatisticsOnly,
                () => App.GetService<LicenseManager>().RecordTextAssistantPolishUsage(wordCount, "en-US"),
                showInsufficientPointMessage: false,
                shouldUpdatePlan: !isForStatisticsOnly,
                callerName: nameof(this.DecreaseTextAssistantPolishPointUsage));
        }
        public Task<ResponseMessage> DecreaseTranscriptSummaryUsage(int wordCount, bool isForStatisticsOnly = false)
        {
            return HandlePointUsageRecordAsync(
                !isForStatisticsOnly,
                () => App.GetService<LicenseManager>().RecordTranscriptSummaryUsage(wordCount, "en-US"),
                showInsufficientPointMessage: false,
                shouldUpdatePlan: !isForStatisticsOnly,
                callerName: nameof(this.DecreaseTranscriptSummaryUsage));
        }
        /// <summary>
        /// Unlike its siblings, the auto-title charge shows the insufficient-credit alert whenever
        /// it is not statistics-only.
        /// </summary>
        public Task<ResponseMessage> DecreaseTranscriptAutoTitleUsage(int wordCount, bool isForStatisticsOnly = false)
        {
            return HandlePointUsageRecordAsync(
                !isForStatisticsOnly,
                () => App.GetService<LicenseManager>().RecordTranscriptAutoTtileUsage(wordCount, "en-US"),
                !isForStatisticsOnly,
                shouldUpdatePlan: !isForStatisticsOnly,
                callerName: nameof(this.DecreaseTranscriptAutoTitleUsage));
        }
        public Task<ResponseMessage> DecreaseTranscriptContentQAUsage(int wordCount, bool isForStatisticsOnly = false)
        {
            return HandlePointUsageRecordAsync(
                !isForStatisticsOnly,
                () => App.GetService<LicenseManager>().RecordTranscriptContentQAUsage(wordCount, "en-US"),
                showInsufficientPointMessage: false,
                shouldUpdatePlan: !isForStatisticsOnly,
                callerName: nameof(this.DecreaseTranscriptContentQAUsage));
        }

        /// <summary>
        /// 記錄視覺重點摘要次數。
        /// </summary>
        public async Task<ResponseMessage> RecordVisualSummaryUsage()
        {
            // Unlike the point charges, this path has no points-flag check and always calls
            // DeterminePlan after the server request.
            var licenseManager = App.GetService<LicenseManager>();

            // Developer settings: simulate server-side quota exhaustion.
            var devSettings = App.GetService<Pelbenor.ai.Core.Settings.DeveloperSettings>();
            // Only when the developer flag is on and the quota info reports a usage limit does it
            // return a canned error response, skipping the server call and the plan refresh.
            if (devSettings?.IsVisualSummarySimulateQuotaExhausted == true)
            {
                // Only force-exhaust when QuotaInfo says there IS a server usage limit.
                if (licenseManager.VisualSummaryQuotaInfo?.HasUsageLimit == true)
                {
                    return new ResponseMessage
                    {
                        err = true,
                        errno = 120,
                        msg = "Simulated server quota exhausted (developer)"
                    };
                }
                // If no usage limit on server, fall through to normal behavior
            }

            var result = await licenseManager.RecordVisualSummaryUsage("en-US");
            this.DeterminePlan();
            return result;
        }

        /// <summary>
        /// The shared path for point charges. It optionally skips non-point plans, invokes the
        /// supplied server call, logs failures with the caller's name, refreshes plan state, and
        /// then may show an alert.
        /// </summary>
        private async Task<ResponseMessage> HandlePointUsageRecordAsync(
            bool isPointLimitCheck,
            Func<Task<ResponseMessage>> recordUsage,
            bool showInsufficientPointMessage = true,
            bool shouldUpdatePlan = true,
            [System.Runtime.CompilerServices.CallerMemberName] string callerName = "")
        {
            // When the check is requested on a non-point plan, it returns success without invoking
            // recordUsage. Statistics-only callers pass false here, so their usage is recorded on
            // every plan type.
            if (isPointLimitCheck && !IsPointLimit())
            {
                return new ResponseMessage { err = false };
            }

            // The delegate runs only at this point, so LicenseManager is resolved when the charge
            // is made, not when the public method was called.
            var responseMessage = await recordUsage();
            if (responseMessage.err)
            {
                Logger.Error($"[HandlePointUsageRecordAsync] failed from {callerName} => ErrorCode: {responseMessage.errno}, HttpErrorState: {responseMessage.httpErrorState}, msg: {responseMessage.msg}");
            }
            // The plan is refreshed before the alert is shown, so the alert appears over text that
            // already reflects the server's new quota.
            if (shouldUpdatePlan)
            {
                this.DeterminePlan();
            }
            if (showInsufficientPointMessage && responseMessage.err)
            {
                this.ShowInsufficientPointMessage(responseMessage.errno);
            }
            return responseMessage;
        }

        /// <summary>
        /// Only three error codes raise an alert; any other code is silent here. For codes 80 and
        /// 83 the code number is appended to the title, while code 400 uses a different body text.
        /// </summary>
        public void ShowInsufficientPointMessage(int errorCode)
        {
            var languageHelper = App.GetService<LanguageHelper>();
            if (errorCode == 83 || errorCode == 80)
            {
                // The message carries a function, so the localized title and body are built when
                // the alert is handled.
                WeakReferenceMessenger.Default.Send(new AlertErrorMessage(() => ($"{languageHelper.You_ve_run_out_of_credits_} ({errorCode})", languageHelper.Add_more_credits_to_continue_ ?? "")));
            }
            else if (errorCode == 400)
            {
                WeakReferenceMessenger.Default.Send(new AlertErrorMessage(() => (languageHelper.You_ve_run_out_of_credits_ ?? "", languageHelper.Transcription_has_stopped__Add_more_credits_to_begin_a_new_one_ ?? "")));
            }
        }


        /// <summary>
        /// The reminder fires only when the truncated remaining minutes equal exactly this value.
        /// The dialog text names the same count.
        /// </summary>
        private const int recordTimeReminderThreshold = 30;
        /// <summary>
        /// A latch so that the dialog shows once while the remaining time sits at the threshold. It
        /// is cleared as soon as the value differs or the plan is no longer hourly.
        /// </summary>
        private bool showRecordTimeReminder = false;
        /// <summary>
        /// async void, so callers cannot await it or observe exceptions from the dialog.
        /// </summary>
        public async void ShowRecordTimeReminderDialog()
        {
            if (this.IsPlanLimit())
            {
                var licenseManager = App.GetService<LicenseManager>();

                // For example, 30.4 minutes truncates to 30 and shows the dialog. If one charge
                // moves the value from 31 straight to 29, the reminder is skipped.
                if ((int)licenseManager.remainQuota == recordTimeReminderThreshold)
                {
                    if (!showRecordTimeReminder)
                    {
                        this.showRecordTimeReminder = true;
                        var languageHelper = App.GetService<LanguageHelper>();
                        await App.MainWindow!.AlertMessage(() => (languageHelper.Remaining_Available_Time_Reminder_ ?? "", languageHelper.You_have_30_minutes_of_transcription_time_remaining_ ?? ""));
                    }
                }
                else
                {
                    this.showRecordTimeReminder = false;
                }
            }
            else
            {
                this.showRecordTimeReminder = false;
            }
        }

        /// <summary>
        /// Builds the feature bitmask that is sent as functionsCode. It starts from
        /// SpeechRecognition and ORs in each feature bit only when the license capability and the
        /// config setting are both on; for example, bilingual with diarization gives
        /// SpeechRecognition, BilingualRecognition and SpeakerSeparation.
        /// </summary>
        public PointConsumingTypeEnum GetCurrentPointConsuming(TranscriberConfig config, bool includeCloudTranslation, bool isBatchStt = false)
        {
            var licenseManager = App.GetService<LicenseManager>();

            PointConsumingTypeEnum pointConsumingTypeEnum = PointConsumingTypeEnum.SpeechRecognition;

            // Mark batch STT
            if (isBatchStt)
            {
                pointConsumingTypeEnum |= PointConsumingTypeEnum.IsBatchSTT;
            }

            // Bilingual
            if (licenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.MultipleTranscriptionLanguage) && config.SpokenLanguageLocale2 != string.Empty)
            {
                pointConsumingTypeEnum |= PointConsumingTypeEnum.BilingualRecognition;
            }
            // GPT-RTI
            if (licenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.RealtimeInterpretation) && config.EnableRTI && config.TranslationConfig.LanguageLocale != LanguageInfo.LocaleForOff)
            {
                pointConsumingTypeEnum |= PointConsumingTypeEnum.RealTimeTranslation;
            }
            // 即時翻譯
            if (licenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.TranscriptSingleTranslation) && config.TranslationConfig.LanguageLocale != LanguageInfo.LocaleForOff)
            {
                pointConsumingTypeEnum |= PointConsumingTypeEnum.AIInterpretation;
            }
            // TL_LLM
            if (licenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.ContinuousTranslation) && config.TranslationMode > 0 && config.TranslationConfig.LanguageLocale != LanguageInfo.LocaleForOff)
            {
                pointConsumingTypeEnum |= PointConsumingTypeEnum.SentenceTranslation;
            }
            // SPK
            if (licenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.SpeakerDiarzation) && config.EnableSpeakerDiarization)
            {
                pointConsumingTypeEnum |= PointConsumingTypeEnum.SpeakerSeparation;
            }
            // refine
            if (licenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.SttRefinementBasic) || licenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.SttRefinementAdvanced))
            {
                if (config.SttRefinementConfig.EnableModelType == SttRefinementConfig.ModelType.Basic)
                {
                    pointConsumingTypeEnum |= PointConsumingTypeEnum.RefinementBasic;
                }
                else if (config.SttRefinementConfig.EnableModelType == SttRefinementConfig.ModelType.Advanced)
                {
                    pointConsumingTypeEnum |= PointConsumingTypeEnum.RefinementAdvanced;
                }
            }
            // 雲端翻譯
            if (includeCloudTranslation && HasCloudTranslationCapability())
            {
                if (config.CloudTranslationConfig.InstantMode)
                {
                    pointConsumingTypeEnum |= PointConsumingTypeEnum.CloudTranslationInstantMode;
                }
                if (config.CloudTranslationConfig.TtsAvailability)
                {
                    pointConsumingTypeEnum |= PointConsumingTypeEnum.CloudTranslationTTS;
                }
            }
            return pointConsumingTypeEnum;
        }

        /// <summary>
        /// The developer override wins over license checks. Otherwise the CloudTranslation
        /// capability is required, and point plans additionally need hasTch.
        /// </summary>
        public bool HasCloudTranslationCapability()
        {
            var licenseManager = App.GetService<LicenseManager>();
            bool enableCloudTranslation = false;
            if (App.IsDeveloperForceOpenCloudTranslation())
            {
                enableCloudTranslation = true;
            }
            else if (licenseManager.Capability.HasFlag(LicenseManager.CapabilityFlags.CloudTranslation))
            {
                if (IsPointLimit())
                {
                    enableCloudTranslation = licenseManager.hasTch;
                }
                else
                {
                    enableCloudTranslation = true;
                }
            }
            return enableCloudTranslation;
        }

        public bool HasCloudTranslationSummarizationCapability()
        {
            bool result = false;
            if (HasCloudTranslationCapability())
            {
                var licenseManager = App.GetService<LicenseManager>();
                // The developer override also grants summarization here, as it does for real-time
                // interpretation. The TTS check below does not include that override.
                result = licenseManager.CloudTranslationCapability.HasFlag(LicenseManager.CloudTranslationCapabilityFlags.Summarization) || App.IsDeveloperForceOpenCloudTranslation();
            }
            else
            {
                result = false;
            }
            return result;
        }

        public bool HasCloudTranslationRealtimeInterpretationCapability()
        {
            bool result = false;
            if (HasCloudTranslationCapability())
            {
                var licenseManager = App.GetService<LicenseManager>();
                result = licenseManager.CloudTranslationCapability.HasFlag(LicenseManager.CloudTranslationCapabilityFlags.RealtimeInterpretation) || App.IsDeveloperForceOpenCloudTranslation();
            }
            else
            {
                result = false;
            }
            return result;
        }

        public bool HasCloudTranslationTtsCapability()
        {
            bool result = false;
            if (HasCloudTranslationCapability())
            {
                var licenseManager = App.GetService<LicenseManager>();
                result = licenseManager.CloudTranslationCapability.HasFlag(LicenseManager.CloudTranslationCapabilityFlags.TTS);
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Charges a batch import as batch speech recognition, with cloud translation excluded. A
        /// zero or negative minute count is charged as 1. Point plans are charged; other plans are
        /// recorded for statistics only, and neither shows the credit alert.
        /// </summary>
        public async Task<ResponseMessage> ChargeForBatchImportAsync(TranscriberConfig? config, int totalMinutes)
        {
            var licenseManager = App.GetService<LicenseManager>();
            var usage = licenseManager.Usage;
            var existing = (int)GetCurrentPointConsuming(config, includeCloudTranslation: false, isBatchStt: true);
            var languages = config?.SpeechServiceConfig?.SpeechRecognitionLanguages;
            var points = totalMinutes > 0 ? totalMinutes : 1;

            if (usage.HasFlag(LicenseManager.UsageFlags.Points))
            {
                return await this.DecreaseTranscribePointUsage(existing, points, 0, null, null, languages, null, showInsufficientPointMessage: false, isForStatisticsOnly: false);
            }

            // Non-point plan: still record for statistics, don't show point error
            return await this.DecreaseTranscribePointUsage(existing, points, 0, null, null, languages, null, showInsufficientPointMessage: false, isForStatisticsOnly: true);
        }

        /// <summary>
        /// Holds the monitoring lock for the whole replacement, so the old timer is disposed before
        /// a new one is created or a clear is broadcast.
        /// </summary>
        public async Task StartRecordRestrictionMonitoringAsync(RecordingRestrictionInfo? restrictionInfo)
        {
            await _monitoringLock.WaitAsync();
            try
            {
                // 先停止之前的監控
                StopRecordRestrictionMonitoringInternal();

                try
                {
                    // A restriction whose end time has already passed is treated like no
                    // restriction, and a cleared message is broadcast.
                    if (restrictionInfo?.IsRestricted == true &&
                        restrictionInfo.RestrictedUntil != null &&
                        restrictionInfo.RestrictedUntil > DateTimeOffset.Now)
                    {
                        var delay = restrictionInfo.RestrictedUntil.Value - DateTimeOffset.Now;

                        // A one-shot timer: the due time is the time left until RestrictedUntil
                        // and the period is infinite. For example, 90 seconds left means a single
                        // tick in 90 seconds, which re-checks the restriction with the server.
                        _restrictionCheckTimer = new Timer(
                            async _ => await this.OnRecordRestrictionCheckTimerTickAsync(),
                            null,
                            delay,
                            Timeout.InfiniteTimeSpan);

                        BroadcastRestrictionUpdate(restrictionInfo);
                    }
                    else
                    {
                        BroadcastRestrictionCleared();
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(ex, "啟動轉錄限制監控失敗");
                }
            }
            finally
            {
                _monitoringLock.Release();
            }
        }

        public async Task StopRecordRestrictionMonitoringAsync()
        {
            await _monitoringLock.WaitAsync();
            try
            {
                StopRecordRestrictionMonitoringInternal();
            }
            finally
            {
                _monitoringLock.Release();
            }
        }

        /// <summary>
        /// Stops any timer, asks the server for fresh restriction info, then either re-arms the
        /// timer and broadcasts the restriction or broadcasts that it is cleared. Any exception
        /// also broadcasts cleared.
        /// </summary>
        public async Task CheckRecordRestrictionStatusAsync()
        {
            await _monitoringLock.WaitAsync();
            try
            {
                StopRecordRestrictionMonitoringInternal();

                var licenseManager = App.GetService<LicenseManager>();
                // The returned value is ignored; the result is read back from
                // LicenseManager.RecordingRestrictionInfo on the next line.
                await licenseManager.GetRestrictionInfoAsync("en-US");
                var restrictionInfo = licenseManager.RecordingRestrictionInfo;

                if (restrictionInfo?.IsRestricted == true &&
                    restrictionInfo.RestrictedUntil != null &&
                    restrictionInfo.RestrictedUntil > DateTimeOffset.Now)
                {
                    var delay = restrictionInfo.RestrictedUntil.Value - DateTimeOffset.Now;

                    // This timer is created while the lock is held. Its callback takes the same
                    // lock through CheckRecordRestrictionStatusAsync, so an early tick waits until
                    // this call releases it.
                    _restrictionCheckTimer = new Timer(
                        async _ => await OnRecordRestrictionCheckTimerTickAsync(),
                        null,
                        delay,
                        Timeout.InfiniteTimeSpan);

                    BroadcastRestrictionUpdate(restrictionInfo);
                }
                else
                {
                    BroadcastRestrictionCleared();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "[PelbenorPlanEngine] 檢查轉錄限制狀態失敗");
                BroadcastRestrictionCleared();
            }
            finally
            {
                _monitoringLock.Release();
            }
        }

        /// <summary>
        /// Runs on a thread-pool timer thread. Any exception is caught and logged here, so none
        /// escapes the timer callback.
        /// </summary>
        private async Task OnRecordRestrictionCheckTimerTickAsync()
        {
            try
            {
                await CheckRecordRestrictionStatusAsync();
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "[PelbenorPlanEngine] 計時器回調執行失敗");
            }
        }

        private void BroadcastRestrictionUpdate(RecordingRestrictionInfo restrictionInfo)
        {
            WeakReferenceMessenger.Default.Send(new RecordingRestrictionInfoChangedMessage(restrictionInfo));
        }

        private void BroadcastRestrictionCleared()
        {
            // A null payload tells listeners that there is no active restriction.
            WeakReferenceMessenger.Default.Send(new RecordingRestrictionInfoChangedMessage(null));
        }

        /// <summary>
        /// The caller must already hold the monitoring lock. The field is cleared before Dispose,
        /// so it is null even if Dispose throws.
        /// </summary>
        private void StopRecordRestrictionMonitoringInternal()
        {
            if (_restrictionCheckTimer != null)
            {
                try
                {
                    var timerToDispose = _restrictionCheckTimer;
                    _restrictionCheckTimer = null;
                    timerToDispose.Dispose();
                }
                catch (Exception ex)
                {
                    Logger.Error(ex, "[PelbenorPlanEngine] 清理轉錄限制計時器時發生錯誤");
                }
                finally
                {
                    _restrictionCheckTimer = null;
                }
            }
        }

        #region Dispose

        public void Dispose()
        {
            // The flag is set in the finally block below, so once Dispose has run, even a call
            // that failed part way, later calls return here.
            if (_disposed) return;

            try
            {
                // 停止監控
                _monitoringLock.Wait();
                // The semaphore is released before it is disposed, because calling Release on a
                // disposed SemaphoreSlim throws ObjectDisposedException.
                try
                {
                    StopRecordRestrictionMonitoringInternal();
                }
                finally
                {
                    _monitoringLock.Release();
                }

                // 清理資源
                _monitoringLock?.Dispose();

                // 取消訊息訂閱
                WeakReferenceMessenger.Default.Unregister<UiLanguageChangedMessage>(this);
                // Removes the two registrations made in the constructor, so language and
                // transcription messages no longer reach this instance.
                WeakReferenceMessenger.Default.Unregister<TranscriptionStateChangedMessage>(this);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "PelbenorPlanEngine Dispose 時發生錯誤");
            }
            finally
            {
                _disposed = true;
            }
        }
        #endregion
    }
}
