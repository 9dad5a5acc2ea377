/*
 * Holds the page's observable state for playback and transcription, and keeps the bound Transcript
 * in step with edits to its title, note and selected summary template. Title and note edits are
 * written into the Transcript right away, but they are only pushed out (update and sort messages,
 * or UpdateTranscriptDetailData) while it is not transcribing. Choosing another summary template
 * changes the content type and, when idle, asks for confirmation before either reverting or
 * summarizing again.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using DevWinUI;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Pelbenor.ai.Core.Enums;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.Base;
using Timer = System.Timers.Timer;
using ElapsedEventHandler = System.Timers.ElapsedEventHandler;
using WinUIVisibility = Microsoft.UI.Xaml.Visibility;

namespace Pelbenor.ai.UI;

public partial class TranscriptRecordPageViewModel : BasePageViewModel, IRecipient<LogoutMessage>, IRecipient<TranscriptRecordStopMessage>, IRecipient<UiLanguageChangedMessage>, ITranscriberDelegate
{
#region Player Block

    #region Properties

    [ObservableProperty] private double _playerPositionPercentage = 0;

    #endregion

#endregion
#region Transcribing

    #region Properties

    [ObservableProperty] private bool _isOpenCaptionMode = false;
    [ObservableProperty] private bool _isEnableRTI = true;

    [ObservableProperty] private bool _stoppingTranscriber = false;
    [ObservableProperty] private bool _isImportFile = false;
    [ObservableProperty] private double _transcribingFileProgress;
    [ObservableProperty] private double _transcribingImportFileTotalTicks;
    [ObservableProperty] private bool _isTranscribePaused;
    [ObservableProperty] private bool _canShowChannelLevelMonitor;
    [ObservableProperty] private bool _isLoadingLocalEngine = false;
    [ObservableProperty] private bool _enableRealtimeCloudTranslation;

    [ObservableProperty] private bool _enableCloudTranslationTts;

    [ObservableProperty] private bool _isUnsupportedCloudInstantTranslation;

    [ObservableProperty] private bool _isSttDisconnectedUnexpectedly;

    [ObservableProperty] private bool _isVolumeNotEnough;

    [ObservableProperty] private QualityLevel _volumeQualityLevel = QualityLevel.NoData;
    [ObservableProperty] private QualityLevel _snrQualityLevel = QualityLevel.NoData;
    [ObservableProperty] private bool _isAudioAvailable = true;

    /// <summary>
    /// NotifyPropertyChangedRecipients also broadcasts each change of this flag through the
    /// messenger, so other recipients can react to transcription starting or stopping.
    /// </summary>
    [ObservableProperty, NotifyPropertyChangedRecipients]
    private bool _isTranscribing = false;

    [ObservableProperty, NotifyPropertyChangedRecipients]
    private bool _isLoadingViewModel = true;

    /// <summary>
    /// Unhooks the outgoing transcript before the swap, so only the current transcript drives
    /// OnTranscriptInnerPropertyChanged; OnTranscriptChanged hooks the new one.
    /// </summary>
    partial void OnTranscriptChanging(Transcript oldValue, Transcript newValue)
    {
        if (oldValue != null)
        {
            oldValue.PropertyChanged -= OnTranscriptInnerPropertyChanged;
        }
    }

    partial void OnTranscriptChanged(Transcript value)
    {
        value.PropertyChanged += OnTranscriptInnerPropertyChanged;
        NotifyTranscriptDependentProperties();
        UpdateVisualSummaryAvailability();
    }

    partial void OnTitleTextChanged(string oldValue, string newValue)
    {
        // A null old value is skipped, so the first title set does not mark the transcript as
        // renamed or send update messages.
        if (oldValue == null)
        {
            return;
        }

        if (oldValue == newValue)
        {
            return;
        }

        // An empty title is refused by restoring the old text. For example, clearing "Meeting"
        // sets TitleText back to "Meeting", which reruns this handler and stops at the
        // Transcript.Title check below because the title was never changed.
        if (newValue == null || newValue.Length == 0)
        {
            TitleText = oldValue;
            return;
        }

        if (Transcript.Title == newValue)
        {
            return;
        }

        Transcript.Title = newValue;
        IsTitleChanged = true;

        try
        {
            // During transcription the new title stays in memory only, and the modified time, save
            // and history re-sort messages are sent once idle.
            if (!Transcript.IsTranscribing)
            {
                Transcript.ModifiedAt = DateTime.Now;
                WeakReferenceMessenger.Default.Send(new UpdateTranscriptMessage(Transcript));
                WeakReferenceMessenger.Default.Send(new UpdateHistoryRecordSortMessage(Transcript));
            }
        }
        catch (Exception ex)
        {
            App.LogException(ex, nameof(OnTitleTextChanged));
        }
    }

    [ObservableProperty]
    private string _readMeText;

    partial void OnNoteTextChanged(string oldValue, string newValue)
    {
        if (oldValue == newValue)
        {
            return;
        }

        // Returns early when the note already matches, avoiding a redundant detail-data update.
        if (Transcript.DetailData.Note == newValue)
        {
            return;
        }

        Transcript.DetailData.Note = newValue;

        if (!Transcript.IsTranscribing)
        {
            UpdateTranscriptDetailData();
        }
    }

    #endregion

    #region Commands

    /// <summary>
    /// Assigning the item also runs OnSelectedSummaryTemplateItemChanged whenever it differs from
    /// the current selection, before this method summarizes.
    /// </summary>
    [RelayCommand]
    private async Task ChangeTranscriberContentType(SummaryTemplateItem item)
    {
        SelectedSummaryTemplateItem = item;
        await DoGptSummarize();
    }

    #endregion
#endregion Block

    #region Regenerate Summary

    /// <summary>
    /// Ignores the initial selection (null old value) and items without an Id.
    /// </summary>
    async partial void OnSelectedSummaryTemplateItemChanged(SummaryTemplateItem oldValue, SummaryTemplateItem newValue)
    {
        if (oldValue is null || newValue.Id is not { } selectedContentId)
        {
            return;
        }

        // The visual summary state is reset before the content-type comparison, so selecting an
        // item with the same content type still clears it.
        ResetVisualizeState();

        if (Transcript.ContentType == selectedContentId)
        {
            return;
        }

        Transcript.ContentType = selectedContentId;
        if (Transcript.TranscriberConfig is { } config)
        {
            config.ContentType = selectedContentId;
        }

        // While transcribing, only the content type is recorded, with no dialog or regeneration.
        if (Transcript.IsTranscribing)
        {
            return;
        }

        var confirmed = await ShowConfirmationDialogAsync();
        // Declining restores the old content type and selection; reassigning the selection
        // re-enters this handler, which resets the visuals and then returns because the content
        // type already matches.
        if (!confirmed && oldValue.Id is { } oldContentType)
        {
            Transcript.ContentType = oldContentType;
            if (Transcript.TranscriberConfig is { } currentConfig)
            {
                currentConfig.ContentType = oldContentType;
            }

            SelectedSummaryTemplateItem = oldValue;
            return;
        }

        await DoGptSummarize(false, true);
    }


    #endregion Regenerate Summary
}
