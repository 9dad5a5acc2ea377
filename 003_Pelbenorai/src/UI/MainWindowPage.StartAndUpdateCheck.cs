using System.Security.Claims;
using Pelbenor.ai.Core;
using Pelbenor.ai.Core.Data;
using Pelbenor.ai.Core.Enums;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services.Interfaces;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.BackgroundTaskManager;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.Dialogs;
using Pelbenor.ai.UI.Helpers;
using Pelbenor.ai.UI.Login;
using Pelbenor.ai.UI.Settings;
using CommunityToolkit.WinUI;
using com.dormetro.windows.license.enums;
using DevWinUI;
using Microsoft.UI;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using NLog;
using WinUIEx;
using com.dormetro.windows.license.structs;
using Pelbenor.ai.UI.ModelManager;
using WinAppTools.AutoUpdate;
using Windows.Services.Store;
using Windows.Storage;
using DispatcherQueue = Microsoft.UI.Dispatching.DispatcherQueue;

#if !PACKAGE
using LicenseManager = com.dormetro.windows.license.utils.LicenseManager;
#else
using WindowMessageMonitor = WinUIEx.Messaging.SwapDevicesMonitor;
using Windows.ApplicationModel.Activation;
#endif

namespace Pelbenor.ai.UI;

public sealed partial class MainWindowPage : BaseWindowPage, ISignInFlowHost
{


    #region -- Handles --

    private async void StartTranscribeHandler(object sender)
    {
        TranscriberConfig config = (TranscriberConfig)sender;

        var usage = MyLicenseManager.Usage;

        // Create transcript
        var uuid = Generic.CreateUUID();
        string audio = uuid;
        DateTime dt = DateTime.Now;

        var userLang = System.Globalization.CultureInfo.GetCultureInfo(MyAppSettings.UiLanguage);
        string title = dt.ToString(userLang);

        config.SpeechAudioCapturerConfig.OutputFolderPath = PathHelper.MyAudioDataOutputFolder;
        config.SpeechAudioCapturerConfig.OutputFileName = audio;

        if (config.SpeechServiceConfig.AudioFilenamePath is { } path) {
            var file = await StorageFile.GetFileFromPathAsync(path);

            if (file is not null)
                title = file.DisplayName;
        }
        

        var transcript = new Transcript {
            Uuid = uuid,
            Title = title,
            CreatedAt = dt,
            ModifiedAt = dt,
            Audio = audio,
            ContentType = config.ContentType,
            TranscriberConfig = config
        };

        int minutes = 0;
        bool isImportFile = config.IsImportFile();

        if (isImportFile) {
            var seconds = transcript.TranscriberConfig.SpeechServiceConfig.AudioFileSeconds;

            if (seconds > 0d)
                minutes = (int)Math.Ceiling(seconds / 60d);
        }
        else {
            minutes = 1;
        }

        var lang = config?.TranslationConfig.LanguageLocale;
        var locales = config?.SpeechServiceConfig?.SpeechRecognitionLanguages;
        string[]? multiSpokenLangList = null;

        if (string.IsNullOrEmpty(lang) == false) {
            if (lang == LanguageInfo.LocaleForBiT) {
                var list = new List<string>(2);

                if (string.IsNullOrEmpty(config.SpokenLanguageLocale1) == false)
                    list.Add(config.SpokenLanguageLocale1);

                if (string.IsNullOrEmpty(config.SpokenLanguageLocale2) == false)
                    list.Add(config.SpokenLanguageLocale2);

                multiSpokenLangList = list.Count > 0 ? (from e in list select e).ToArray() : null;
            }
            else {
                multiSpokenLangList = new[] { lang };
            }
        }

        transcript.FeaturesRequiringPoints = (int)MyPelbenorPlanEngine.GetCurrentPointConsuming(config, false) ;

        if (usage.HasFlag(LicenseManager.UsageFlags.Points)) {
            var res = await MyPelbenorPlanEngine.DecreaseTranscribePointUsage(
                transcript.FeaturesRequiringPoints, 
                minutes, 
                0, 
                null, null, 
                transcribeLanguages:locales, 
                translationLanguages:multiSpokenLangList);

            if (res.err) {
                Logger logger = NLog.LogManager.GetCurrentClassLogger();
                logger.Error($"Transcribe Point Deduction Failed => ErrorNo: {res.errno}, HttpErrorState: {res.httpErrorState}, ErrorMsg:{res.msg}, FunctionsCode: {transcript.FeaturesRequiringPoints}, Minutes: {minutes}");

                HandleCreditsDeductionError(res);

                // if you can't deduct points, cancel the activity

                MyDispatcherQueue.TryEnqueue(() => StartTranscribingLoadingProgressRing.Visibility = Visibility.Collapsed);

                return;
            }

            transcript.MaxRecordableMinutes = (int)(config.MaxRecordSeconds / 60d);
        }
        else if (!usage.HasFlag(LicenseManager.UsageFlags.Hourly)){
            var res = await MyPelbenorPlanEngine.DecreaseTranscribePointUsage(
                transcript.FeaturesRequiringPoints, 
                minutes, 
                0, 
                null, null, 
                transcribeLanguages:locales, 
                translationLanguages:multiSpokenLangList, 
                isForStatisticsOnly: true);

            transcript.MaxRecordableMinutes = (int)(config.MaxRecordSeconds / 60d);

            if (res.err) {
                // Even if there is a recording statistics error, it won't affect the use of the technology.
                Logger logger = NLog.LogManager.GetCurrentClassLogger();
                logger.Error($"Statistical transcription information failed failed (Unlimited plan) => ErrorNo: {res.errno}, HttpErrorState: {res.httpErrorState}, ErrorMsg:{res.msg}, FunctionsCode: {transcript.FeaturesRequiringPoints}, Minutes: {minutes}");
                
                // 118 → 	Unlimited Plan Transcription is in progress on other devices. Another active session is using this licence.
                // if you meet this error, cancel the activity
                if (res.errno == 118) {
                    ShowError(MyLanguageHelper.Concurrent_Execution_Limit_,
                        MyLanguageHelper.This_account_is_currently_in_use_on_another_device__so_this_acti_);

                    MyDispatcherQueue.TryEnqueue(() => StartTranscribingLoadingProgressRing.Visibility = Visibility.Collapsed);
                    return;
                }
				
            }

            MyPelbenorPlanEngine.BeginUnlimitPlanOperation();
            _transcribeUnlimitPlanBegun = true;
        }
        // Time Unlimited
        // Billing the record time
        else {
            var res = await MyPelbenorPlanEngine.DecreaseTranscribeTimeUsage( isImportMode: isImportFile);

			if (res.err) {
                HandleCreditsDeductionError(res);

                MyDispatcherQueue.TryEnqueue(() => StartTranscribingLoadingProgressRing.Visibility = Visibility.Collapsed);

                return;
            }
        }
        transcript.DetailData.Note = "";
        transcript.IsTranscribing = true;

        await MyLibraryService.AddTranscriptToLibraryAsync(transcript);

        // Transcript works like a loading file for the main record page
        // we can use this to load the current settings state

        ViewModel.FilterAndSortRecords();
        ViewModel.SelectedHistoryItem = transcript;

        MyDispatcherQueue.TryEnqueue(() => {
            ViewModel.IsRecording = true;
            StartTranscribingLoadingProgressRing.Visibility = Visibility.Collapsed;
        });
    }

    #endregion --------

    private async Task CheckUpdateAsync(bool isUserTrigger = false)
    {
        var currVersion = ProjectHelper.GetVersion();
        System.Version? newVersion = null;
        System.Version? requireVersion = null;

        //Check latest version from Microsoft Store and Dx-api API
        if (PackageHelper.IsFromMsStore())
        {
            try
            {
                var updates = await StoreContext.GetDefault().GetAppAndOptionalStorePackageUpdatesAsync();
                if (updates.Any())
                {
                    var updateInfo = updates.First();
                    newVersion = new System.Version(updateInfo.Package.Id.Version.Major + "." +
                                                    updateInfo.Package.Id.Version.Minor + "." +
                                                    updateInfo.Package.Id.Version.Build + "." +
                                                    updateInfo.Package.Id.Version.Revision);
                }
            }
            catch (Exception){ }
        }
        else if(MyPelbenorPlanEngine.EnableAutoUpdate)
        {
            var version = await App.GetService<AutoUpdateHelper>().CallVersionAsync();
            if (version != null && version.Status != VersionTicket.TicketStatus.Error && System.Version.TryParse(version.Version.Version, out var result) && currVersion.CompareTo(result) < 0)
            {
                newVersion = result;
            }
        }

        string resultMessage;
        
        // Get sign-in limit minimum version
        try
        {
            resultMessage = await MyLicenseManager.GetMinimumVersionInfoAsync();
            if (string.IsNullOrEmpty(resultMessage) == false)
            {
                requireVersion = new System.Version(resultMessage);
            }
        }
        catch (Exception) { }

        var checkVerState = CheckUpdateState.NoUpdate;

        if (currVersion < requireVersion)
        {
            checkVerState = CheckUpdateState.RequireUpdate;
            if (newVersion == null || newVersion < requireVersion)
                newVersion = requireVersion;
        }
        else if (newVersion != null && (currVersion < newVersion))
        {
            checkVerState = CheckUpdateState.UpdateAvailable;
        }

        //if there is no new version to update, stop the process.
        if (checkVerState == CheckUpdateState.NoUpdate && !isUserTrigger)
        {
            return;
        }

        CheckUpdateResultMessageDialog messageDialog = new(GetBaseWindow());
        await messageDialog.ShowState(checkVerState, newVersion);
    }

    public async Task<bool> ShowMessageWithConfirmationAsync(string confirmMessage)
    {
        var confirmationTextBlock = new TextBlock
        {
            Text = confirmMessage,
            TextWrapping = TextWrapping.Wrap,
            HorizontalAlignment = HorizontalAlignment.Left
        };

        ContentDialog dialog = new()
        {
            Title = MyLanguageHelper.Please_Confirm_,
            Content = confirmationTextBlock,
            PrimaryButtonText = MyLanguageHelper.Confirm_,
            SecondaryButtonText = MyLanguageHelper.Cancel_,
            DefaultButton = ContentDialogButton.Secondary,
            XamlRoot = this.XamlRoot,
            Margin = new Thickness(10)
        };

        var result = await dialog.ShowAsync();

        return result == ContentDialogResult.Primary;
    }

    #region --- Copy Paste Block ---

    #region --- API Connections ---

    #endregion

    #region --- AD Connections ---

    #endregion

    #region --- Copy Paste Fields ---

    #region --- Card Views Fields ---

    #endregion

    #region --- Encryption Strings ---

    #endregion

    #region --- Popup Dialogs ---
    


   
    #endregion

    #region --- Delegates ---

    

    #region -- Menu Selection-Based Delegates --
    
    #endregion
    #endregion

    

    #region --- Database Handlers ---

    #endregion

    #region --- Notification Handlers ---

    #endregion

    #region --- Transcript Object Handlers ---
    #endregion

    #region --- Events ---
    #endregion

    #region --- Subscribers Setup ---

    #endregion

    #region --- Timers ---
    #endregion

    #endregion --- Copy Paste Block ---

    #region --- Window Handlers ---
    #endregion

    #region --- Speech Service Handlers ---

    #endregion

    #region -- Updatable Fields and Properties --

    #endregion

    #region -- ToolTips, Visibility and Activities controls --

    #endregion

    #region --- Shortcut Key Event ---
    #endregion

    #region --- Heartbeat and status updaters ---


    #endregion -- Heartbeat and status updaters ---

    #region --- Client tasks ---

    #endregion --- Client tasks ---

    #region --- Dictionary Manager ---
    #endregion

    #region --- Castar ---

    #endregion --- Castar ---

    #region --- UI Updaters ---

    #endregion -- UI Updaters --
    
    #region --- File Management Helpers ---

    #endregion --- File Management Helpers ---

    #region --- Windowing Controls ---

    #endregion --- Windowing Controls ---
    #endregion

    #region --- View Model Delegates ---

    #endregion --- View Model Delegates ---
}
