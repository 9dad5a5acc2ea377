/*
 * Backs an AI features settings page. It lists the licensed AI models and a fixed set of custom
 * speech-to-text endpoints, and maps stored settings to selection indexes and options. The
 * constructor pulls four services, fills both option lists and seeds the selections. Seeding
 * either runs under a guard flag or writes backing fields directly, so it writes nothing back.
 * After that, each generated change handler writes the user's pick either to AppSettings, which is
 * saved, or to RuntimeSettings, which is not saved here. Visibility flags are read from the plan
 * engine on each access.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using com.dormetro.windows.license.utils;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Pelbenor.ai.Core.Enums;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.Base;
using WinAppTools.Extensions;

namespace Pelbenor.ai.UI.Settings;

/// <summary>
/// Pairs a model flag with the text shown for it. The flag, cast to ulong, is what gets stored as
/// the selected model.
/// </summary>
public class AiModelOption
{
    public LicenseManager.AIModelSetFlags Flag { get; }
    public string DisplayName { get; }

    public AiModelOption(LicenseManager.AIModelSetFlags flag, string displayName)
    {
        Flag = flag;
        DisplayName = displayName;
    }
}

/// <summary>
/// Pairs an endpoint value with its label. Selecting an option writes its Endpoint to
/// RuntimeSettings.
/// </summary>
public class CustomSttOption
{
    public string Endpoint { get; }
    public string DisplayName { get; }

    public CustomSttOption(string endpoint, string displayName)
    {
        Endpoint = endpoint;
        DisplayName = displayName;
    }
}

public partial class AiFeaturesSettingsPageViewModel : BasePageViewModel
{
    private readonly AppSettings _appSettings;
    private readonly LicenseManager _licenseManager;
    private readonly PelbenorPlanEngine _planEngine;
    private readonly RuntimeSettings _runtimeSettings;
    /// <summary>
    /// True while the code sets a selection itself, so the AI model and custom STT change handlers
    /// return without writing settings.
    /// </summary>
    private bool _isInitializingSelection;

    [ObservableProperty]
    private AiModelOption _selectedAiModel;

    [ObservableProperty]
    private int _selectedVoiceGenderIndex;

    [ObservableProperty]
    private int _selectedAutoTitleLanguageIndex;

    [ObservableProperty]
    private CustomSttOption _selectedCustomStt;

    [ObservableProperty]
    private bool _taldatecCustomSttEnabled;

    public ObservableCollection<AiModelOption> AiModels { get; } = new();
    public ObservableCollection<CustomSttOption> CustomSttOptions { get; } = new();

    public AiFeaturesSettingsPageViewModel()
    {
        _appSettings = App.GetService<AppSettings>();
        _licenseManager = App.GetService<LicenseManager>();
        _planEngine = App.GetService<PelbenorPlanEngine>();
        _runtimeSettings = App.GetService<RuntimeSettings>();

        BuildAiModelOptions();
        BuildCustomSttOptions();
        // Backing fields are assigned directly, bypassing the generated setters, so the change
        // handlers do not fire during construction.
        _selectedVoiceGenderIndex = VoiceGenderToIndex(_appSettings.VoiceGender);
        _selectedAutoTitleLanguageIndex = _appSettings.AutoTitleSummaryLanguageType == AutoTitleSummaryLanguageType.TranscriptMajor ? 1 : 0;
        _taldatecCustomSttEnabled = _runtimeSettings.FgsCustomStt;
    }

    private void BuildAiModelOptions()
    {
        PopulateAiModels();

        var currentAiModel = _appSettings.AiModel;
        _isInitializingSelection = true;
        // The stored AiModel is a ulong compared with each option's cast flag. If none matches,
        // for example because the license no longer includes it, the first option is shown, or
        // null when the list is empty.
        SelectedAiModel = AiModels.FirstOrDefault(x => (ulong)x.Flag == currentAiModel)
            ?? AiModels.FirstOrDefault();
        _isInitializingSelection = false;
    }

    private void PopulateAiModels()
    {
        var licensedModels = _licenseManager.ModelSet;
        var allModels = Enum.GetValues(typeof(LicenseManager.AIModelSetFlags));

        // Values come from Enum.GetValues, so the list follows their ascending numeric order. None
        // and the value 375 are never offered.
        foreach (LicenseManager.AIModelSetFlags model in allModels)
        {
            if (model == LicenseManager.AIModelSetFlags.None || (ulong)model == 375)
                continue;

            // HasFlag is true only when every bit of the value is set in the licensed set, so a
            // combined value appears only if all its bits are licensed.
            if (licensedModels.HasFlag(model))
            {
                AiModels.Add(new AiModelOption(model, GetAiModelName(model)));
            }
        }
    }

    public void RefreshAiModelOptions()
    {
        // Rebuilds the list from the current license. The guard flag is not raised here, so if the
        // stored model is gone and the first option is picked, the change handler saves that
        // option's flag.
        AiModels.Clear();
        PopulateAiModels();
        var currentAiModel = _appSettings.AiModel;
        SelectedAiModel = AiModels.FirstOrDefault(x => (ulong)x.Flag == currentAiModel)
            ?? AiModels.FirstOrDefault();
    }

    private string GetAiModelName(LicenseManager.AIModelSetFlags model)
    {
        return model switch
        {
            LicenseManager.AIModelSetFlags.OpenAI_Lite => MyLanguageHelper.OpenAI_Lite_,
            LicenseManager.AIModelSetFlags.OpenAI_Medium => MyLanguageHelper.OpenAI_Medium_,
            LicenseManager.AIModelSetFlags.OpenAI_Advanced => MyLanguageHelper.OpenAI_Advanced_,
            LicenseManager.AIModelSetFlags.AzureOpenAI_Lite => MyLanguageHelper.Azure_OpenAI_Lite_,
            LicenseManager.AIModelSetFlags.AzureOpenAI_Medium => MyLanguageHelper.Azure_OpenAI_Medium_,
            LicenseManager.AIModelSetFlags.AzureOpenAI_Advanced => MyLanguageHelper.Azure_OpenAI_Advanced_,
            LicenseManager.AIModelSetFlags.Buddhist_4o => MyLanguageHelper.Buddhist_4o_,
            _ => model.ToEnumMemberAttrValue()
        };
    }

    /// <summary>
    /// Index 0 is Auto, 1 is Male and 2 covers every other gender. IndexToVoiceGender reads 2 and
    /// any other index as Female, so a round trip turns any value other than Auto or Male into
    /// Female.
    /// </summary>
    private static int VoiceGenderToIndex(LanguageInfo.VoiceGender gender)
    {
        return gender switch
        {
            LanguageInfo.VoiceGender.Male => 1,
            LanguageInfo.VoiceGender.Auto => 0,
            _ => 2
        };
    }

    private static LanguageInfo.VoiceGender IndexToVoiceGender(int index)
    {
        return index switch
        {
            0 => LanguageInfo.VoiceGender.Auto,
            1 => LanguageInfo.VoiceGender.Male,
            _ => LanguageInfo.VoiceGender.Female
        };
    }

    partial void OnSelectedAiModelChanged(AiModelOption value)
    {
        if (_isInitializingSelection)
            return;

        if (value == null)
            return;

        var modelFlag = (ulong)value.Flag;
        // Saving only on a real change avoids a write when the same model is reselected.
        if (_appSettings.AiModel == modelFlag)
            return;

        _appSettings.AiModel = modelFlag;
        _appSettings.Save();
    }

    partial void OnSelectedVoiceGenderIndexChanged(int value)
    {
        // Negative indexes are ignored and leave the stored gender unchanged.
        if (value < 0)
            return;

        var newGender = IndexToVoiceGender(value);
        if (_appSettings.VoiceGender == newGender)
            return;

        _appSettings.VoiceGender = newGender;
        _appSettings.Save();
    }

    partial void OnSelectedAutoTitleLanguageIndexChanged(int value)
    {
        if (value < 0)
            return;

        // Index 1 selects TranscriptMajor; 0 and any other non-negative index select Default,
        // matching how the constructor seeds 1 or 0.
        var newType = value == 1
            ? AutoTitleSummaryLanguageType.TranscriptMajor
            : AutoTitleSummaryLanguageType.Default;

        if (_appSettings.AutoTitleSummaryLanguageType == newType)
            return;

        _appSettings.AutoTitleSummaryLanguageType = newType;
        _appSettings.Save();
    }

    /// <summary>
    /// Each property asks the plan engine on every read, and nothing in this class raises a change
    /// notification for them.
    /// </summary>
    public bool ShowCustomTranslation => _planEngine.IsIxdeniaPlan();
    public bool ShowTallevikCustomStt => _planEngine.IsIxdeniaPlan();
    public bool ShowTaldatecCustomStt => _planEngine.IsTaldatecPlan();

    private void BuildCustomSttOptions()
    {
        var options = new System.Collections.Generic.List<CustomSttOption>
        {
            new("<custom-stt-endpoint-id-a>", "A. TALLEVIK-Jargon Audio-Trained"),
            new("", "B. General-Purpose"),
            new("<custom-stt-endpoint-id-c>", "C. TALLEVIK-Jargon Text-Trained"),
            new("<custom-stt-endpoint-id-d>", "D. TALLEVIK-Jargon Hybrid Based Version"),
            new("<custom-stt-endpoint-id-e>", "E. TALLEVIK-Jargon Hybrid Alternative model"),
        };

        foreach (var opt in options)
        {
            CustomSttOptions.Add(opt);
        }

        // A null endpoint is compared as empty. Matching ignores case, and with no match the first
        // option is selected.
        var current = _runtimeSettings.CustomSttEndpoint ?? string.Empty;
        _isInitializingSelection = true;
        SelectedCustomStt = CustomSttOptions.FirstOrDefault(x => string.Equals(x.Endpoint, current, StringComparison.OrdinalIgnoreCase))
                            ?? CustomSttOptions.FirstOrDefault();
        _isInitializingSelection = false;
    }

    partial void OnSelectedCustomSttChanged(CustomSttOption value)
    {
        if (_isInitializingSelection)
            return;

        if (value == null)
            return;

        // The endpoint goes to RuntimeSettings with no Save call, unlike the AppSettings handlers.
        _runtimeSettings.CustomSttEndpoint = value.Endpoint;
    }

    partial void OnTaldatecCustomSttEnabledChanged(bool value)
    {
        // Writes straight through on every change, with no guard and no equality check.
        _runtimeSettings.FgsCustomStt = value;
    }
}
