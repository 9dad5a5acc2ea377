using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.UI.Xaml;
using Newtonsoft.Json;
using Nucs.JsonSettings;
using Pelbenor.ai.Core.Enums;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Languages;

namespace Pelbenor.ai.Core.Settings;

public partial class AppSettings : JsonSettings, INotifyPropertyChanged
{
    /// <summary>
    /// Each settings class persists to its own JSON file named here; two classes sharing a name
    /// would overwrite each other's data.
    /// </summary>
    public override string FileName { get; set; } = "AppSettings.json";
    public string LastSeenReleaseNoteVersion { get; set; } = "";
    /// <summary>
    /// Address of the release-version check; empty uses the built-in release server.
    /// </summary>
    public string ReleaseVersionUrl { get; set; } = "";
    public string MinIgnoreUpdateVersion { get; set; }
    /// <summary>
    /// Address of the update version file; empty uses the built-in update server.
    /// </summary>
    public string UpdateSourceUrl { get; set; } = "";
    /// <summary>
    /// Address of the cloud-translation channel service (001's production site); empty uses the
    /// built-in server.
    /// </summary>
    public string CloudTranslationApiUrl { get; set; } = "";
    /// <summary>
    /// Domain of the licence portal (007's Api.CustomApiDomain, also the model catalogue); empty
    /// uses the built-in site.
    /// </summary>
    public string LicensePortalDomain { get; set; } = "";
    /// <summary>
    /// Base address of the app service (visual summary and batch transcription under
    /// /core/api/...); empty uses the built-in server.
    /// </summary>
    public string AppServiceUrl { get; set; } = "";
    public bool IsAutoDetectSystemProxySettings { get; set; } = true;
    public bool ShouldDisplayCreditConversion { get; set; } = true;
    public bool QuickStartGuideHadSeen { get; set; }
    public bool PresetGuideHadSeen { get; set; }
    public string UiLanguage { get; set; } = "";
    public List<string> PriorityLanguage { get; set; } = [];
    /// <summary>
    /// Every assignment broadcasts the new size, even when SetProperty found it unchanged and
    /// raised no PropertyChanged.
    /// </summary>
    public double ContentFontSize
    {
        get;
        set
        {
            // The field keyword targets the compiler-generated backing field, so the initializer
            // of 16 seeds that field directly without sending a message.
            SetProperty(ref field, value);
            WeakReferenceMessenger.Default.Send(new ContentFontSizeChangedMessage(value));
        }
    } = 16;
    public ulong AiModel { get; set; } = 1;
    public string AiChatSpokenLanguage { get; set; } = "en-US";
    public string AiTranslateSpokenLanguage1 { get; set; } = "en-US";
    public string AiTranslateSpokenLanguage2 { get; set; } = "es-ES";
    public string MicrophoneName { get; set; } = "Default";
    /// <summary>
    /// The Safe converters on enum properties let an unreadable or unknown stored value be handled
    /// by the converter instead of failing the whole file load.
    /// </summary>
    [JsonConverter(typeof(SafeSortCategoryEnumConverter))]
    public SortCategory HistorySortType { get; set; } = SortCategory.CreatedTime;
    public bool HistorySortByAscending { get; set; }
    [JsonConverter(typeof(SafeVoiceGenderEnumConverter))]
    public LanguageInfo.VoiceGender VoiceGender { get; set; }
    [JsonConverter(typeof(SafeElementThemeEnumConverter))]
    public ElementTheme Theme { get; set; } = ElementTheme.Default;
    public bool EnableMeetingStartDialog { get; set; } = true;
    public bool EnableMeetingEndDialog { get; set; } = true;
    public List<string> DisabledMeetingApps { get; set; } = new();
    [JsonConverter(typeof(AutoTitleSummaryLanguageTypeEnumConverter))]
    public AutoTitleSummaryLanguageType AutoTitleSummaryLanguageType { get; set; }
    [JsonConverter(typeof(SafeRecordNamingMethodEnumConverter))]
    public RecordNamingMethod RecordNamingMethod { get; set; }
    [JsonConverter(typeof(SafeRetentionPeriodEnumConverter))]
    public RetentionPeriod BackgroundTaskRetention { get; set; } = RetentionPeriod.Days30;
    public bool NotifyOnBackgroundTaskCompleted { get; set; } = true;
    public bool NotifyOnBackgroundTaskFailed { get; set; } = true;

    public event PropertyChangedEventHandler? PropertyChanged;

    protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Returns false and raises nothing when the value is equal by
    /// EqualityComparer&lt;T&gt;.Default, so repeated assignments of the same value stay silent.
    /// </summary>
    protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string? propertyName = null)
    {
        if (EqualityComparer<T>.Default.Equals(storage, value))
            return false;
        storage = value;
        OnPropertyChanged(propertyName);
        return true;
    }
}
