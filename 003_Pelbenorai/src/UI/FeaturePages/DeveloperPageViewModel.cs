/*
 * View model for a developer page that mirrors the license-portal site, license mode, log-file
 * flag and several developer toggles, and writes edits back to settings, global state or a feature
 * service through the generated property-changed hooks. The constructor and UpdateContainer both
 * read the current API site and license mode, then call UpdateTester to resync tester status and
 * toggles from stored settings. Most effects reach the rest of the app as WeakReferenceMessenger
 * messages rather than direct calls. The license removal and expiry commands act only off the
 * Production site and for accounts the tester helper accepts.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using com.dormetro.windows.license.enums;
using com.dormetro.windows.license.utils;
using Microsoft.UI.Xaml;
using NLog;
using System.Threading.Tasks;
using Pelbenor.ai.Core;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.Helpers;
using WinAppTools.Extensions;

namespace Pelbenor.ai.UI.FeaturePages;

public partial class DeveloperPageViewModel : BasePageViewModel
{
    /// <summary>
    /// The three derived properties below read SelectedSite, so each change re-raises their
    /// notifications as well.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsProductionMode))]
    [NotifyPropertyChangedFor(nameof(CanControlLicense))]
    [NotifyPropertyChangedFor(nameof(IsDeveloperSite))]
    private LicensePortalApiSiteEnum _selectedSite;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(CanControlLicense))]
    private LicenseModeEnum _licenseMode;

    [ObservableProperty]
    private DeveloperSettings _myDeveloperSettings;

    [ObservableProperty]
    private RuntimeSettings _myRuntimeSettings;

    [ObservableProperty]
    private bool _enableLogFile;

    /// <summary>
    /// Developer: force open cloud translation test UI even when licenses do not grant it.
    /// </summary>
    [ObservableProperty]
    private bool _isForceOpenCloudTranslation;

    /// <summary>
    /// Simulate visual summary quota exhausted (Dev-only toggle, mirrors settings).
    /// </summary>
    [ObservableProperty]
    private bool _isVisualSummarySimulateQuotaExhausted;

    /// <summary>
    /// Developer toggle for experimental features (Document 2.0 etc.).
    /// Persists to registry via ExperimentalFeatureService.
    /// </summary>
    [ObservableProperty]
    private bool _isExperimentalFeaturesEnabled;
    
    [ObservableProperty]
    private bool _isDevelopmentFeatureTest;
    
    [ObservableProperty]
    private bool _isFeatureTest;
    
    private ExperimentalFeatureService MyExperimentalFeatureService { get; }

    public DeveloperPageViewModel()
    {
        var licenseManager = App.GetService<LicenseManager>();
        MyDeveloperSettings = App.GetService<DeveloperSettings>();
        MyRuntimeSettings = App.GetService<RuntimeSettings>();
        MyExperimentalFeatureService = App.GetService<ExperimentalFeatureService>();
        // The value comes from Api.ApiSite, so OnSelectedSiteChanged sees no difference and sends
        // no site-change message during construction.
        SelectedSite = Api.ApiSite;
        EnableLogFile = Global.EnableLogFile;
        LicenseMode = licenseManager.CurrentMode;

        UpdateTester();
    }

    public bool IsProductionMode => SelectedSite == LicensePortalApiSiteEnum.Production;
    
    /// <summary>
    /// True only off Production and in Personal mode: for example, Developer plus Personal gives
    /// true, and Production plus Personal gives false.
    /// </summary>
    public bool CanControlLicense => SelectedSite != LicensePortalApiSiteEnum.Production && LicenseMode == LicenseModeEnum.Personal;
    
    public bool IsDeveloperSite => SelectedSite == LicensePortalApiSiteEnum.Developer;
    
    partial void OnSelectedSiteChanged(LicensePortalApiSiteEnum value)
    {
        // Only a real difference from the active API site is announced, so the resyncs in the
        // constructor and UpdateContainer stay silent.
        if (Api.ApiSite != value)
        {
            WeakReferenceMessenger.Default.Send(new DeveloperApiSiteModeChangedMessage(value));
        }
    }

    [RelayCommand]
    private void OnToggleThemeButton()
    {
        if (App.MainWindow is { } window)
        {
            // Dark becomes Light, and any other active theme, including Default, becomes Dark.
            var newTheme = window.ActiveTheme == ElementTheme.Dark
                ? ElementTheme.Light
                : ElementTheme.Dark;

            // Notify all listeners of the theme change.
            WeakReferenceMessenger.Default.Send(new ThemeChangedMessage(newTheme));

            // Persist the new theme setting.
            var appSettings = App.GetService<AppSettings>();
            appSettings.Theme = window.ActiveTheme;
            appSettings.Save();
        }
    }

    [RelayCommand]
    private void OnToggleLanguage()
    {
        var appSettings = App.GetService<AppSettings>();
        string currentLang = appSettings.UiLanguage;
        var langInfos = MyLanguageHelper.UiLanguageInfos;

        // FindIndex returns -1 when the stored code matches no entry, and (−1 + 1) % Count then
        // picks the first language. From the last of three entries, (2 + 1) % 3 wraps back to 0.
        int currentIndex = langInfos.FindIndex(x => x.Item1.ToEnumMemberAttrValue() == currentLang);
        currentIndex = (currentIndex + 1) % langInfos.Count;

        var newCulture = langInfos[currentIndex].Item1;
        var newCultureCode = newCulture.ToEnumMemberAttrValue();

        // The culture is applied before the message goes out, so handlers of
        // UiLanguageChangedMessage already run under the new culture.
        MyLanguageHelper.SetCulture(newCulture);
        appSettings.UiLanguage = newCultureCode;
        
        WeakReferenceMessenger.Default.Send(new UiLanguageChangedMessage(newCultureCode));
    }

    partial void OnEnableLogFileChanged(bool value)
    {
        Global.EnableLogFile = value;
    }

    partial void OnIsForceOpenCloudTranslationChanged(bool value)
    {
        // The value is written and saved only when it differs, so pushing the stored value back
        // from UpdateTester causes no extra save. The message below is sent either way.
        if (MyDeveloperSettings.IsForceOpenCloudTranslation != value)
        {
            MyDeveloperSettings.IsForceOpenCloudTranslation = value;
            MyDeveloperSettings.Save();
        }

        WeakReferenceMessenger.Default.Send(new DeveloperCloudTranslationChangedMessage(""));
    }

    partial void OnIsVisualSummarySimulateQuotaExhaustedChanged(bool value)
    {
        // Only the in-memory settings value changes here, with no Save call.
        if (MyDeveloperSettings.IsVisualSummarySimulateQuotaExhausted != value)
        {
            MyDeveloperSettings.IsVisualSummarySimulateQuotaExhausted = value;
        }
    }

    partial void OnIsExperimentalFeaturesEnabledChanged(bool value)
    {
        MyExperimentalFeatureService.IsEnabled = value;
    }

    [RelayCommand]
    private async Task OnRemoveAllLicenseButton()
    {
        // Returns before any server call on Production, and the tester check below adds a second
        // gate.
        if (Api.ApiSite == LicensePortalApiSiteEnum.Production) return;

        var licenseManager = App.GetService<LicenseManager>();
        if (TesterHelper.IsTester(licenseManager.GetAccountMailFromRegedit()))
        {
            await licenseManager.DeleteAllLicenseFromServerAsync();
            // Removal sends true, while the expiry command sends false.
            WeakReferenceMessenger.Default.Send(new LicenseChangedMessage(true));
        }
              
        await Task.CompletedTask;
    }

    [RelayCommand]
    private async Task OnExpireAllLicenseButton()
    {
        if (Api.ApiSite == LicensePortalApiSiteEnum.Production) return;

        var licenseManager = App.GetService<LicenseManager>();
        if (TesterHelper.IsTester(licenseManager.GetAccountMailFromRegedit()))
        {
            await licenseManager.ExpireAllLicenseFromServerAsync();
            WeakReferenceMessenger.Default.Send(new LicenseChangedMessage(false));
        }
        await Task.CompletedTask;
    }

    [RelayCommand]
    private void OnResetAllPresetsButton()
    {
        WeakReferenceMessenger.Default.Send(new ResetAllPresetsMessage(""));
    }

    /// <summary>
    /// Public refresh path that re-reads the site, mode and tester state, in the same order as the
    /// constructor.
    /// </summary>
    public void UpdateContainer()
    {
        var licenseManager = App.GetService<LicenseManager>();

        SelectedSite = Api.ApiSite;
        LicenseMode = licenseManager.CurrentMode;
        UpdateTester();
    }
    
    private void UpdateTester()
    {
        string mail = App.GetService<LicenseManager>().GetAccountMailFromRegedit();
        IsFeatureTest = TesterHelper.IsTester(mail);

        // Always start with a dev toggle spirit that mirrors stored settings.
        MyExperimentalFeatureService.Reload();
        // The value is read after Reload, so the toggle reflects the freshly loaded registry
        // state. Assigning it calls OnIsExperimentalFeaturesEnabledChanged, which writes the value
        // back to the service.
        IsExperimentalFeaturesEnabled = MyExperimentalFeatureService.IsEnabledInRegistry;
        
        // Dev-only: make sure toggle starts OFF
        MyDeveloperSettings.IsVisualSummarySimulateQuotaExhausted = false;
        // The stored flag is cleared first, so the property always ends false and its change hook
        // finds the values already equal.
        IsVisualSummarySimulateQuotaExhausted = MyDeveloperSettings.IsVisualSummarySimulateQuotaExhausted;

        // Off Production, the tester check and the stored force flag drive the toggles. On
        // Production, development testing is switched off.
        if (Api.ApiSite != LicensePortalApiSiteEnum.Production)
        {
            IsDevelopmentFeatureTest = TesterHelper.IsTester(mail);
            IsForceOpenCloudTranslation = MyDeveloperSettings.IsForceOpenCloudTranslation;
        }
        else
        {
            IsDevelopmentFeatureTest = false;
            if (MyDeveloperSettings.IsForceOpenCloudTranslation)
            {
                // The property is set while the stored flag is still true, so its hook finds them
                // equal and skips saving. The stored flag is then cleared and saved, and on the
                // next load under Production it reads false.
                IsForceOpenCloudTranslation = MyDeveloperSettings.IsForceOpenCloudTranslation;
                MyDeveloperSettings.IsForceOpenCloudTranslation = false;
                MyDeveloperSettings.Save();
            }
        }

        // Sent after all toggles are synced, so listeners re-evaluate cloud translation against
        // the final state.
        WeakReferenceMessenger.Default.Send(new DeveloperCloudTranslationChangedMessage(""));
    }

}
