/*
 * Turns audio quality levels into colors and tooltips for a three-bar meter, and maps SNR levels
 * onto those quality levels. It also decides whether a transcript can be split at a given
 * sentence, and sends the split request. The split command runs the same check before it posts a
 * SplitTranscriptRequestMessage through the default weak-reference messenger. The rest of the file
 * declares observable state that the recording page binds to.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.UI.Xaml.Media;
using CommunityToolkit.Mvvm.Input;
using NLog;
using Pelbenor.ai.Core.Audio;
using Pelbenor.ai.Core.Audio.Analysis;
using Pelbenor.ai.Core.Editing;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Languages;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.UI.Base;
using static Microsoft.UI.Xaml.Visibility;

namespace Pelbenor.ai.UI;

public partial class TranscriptRecordPageViewModel : BasePageViewModel, IRecipient<LogoutMessage>, IRecipient<TranscriptRecordStopMessage>, IRecipient<UiLanguageChangedMessage>, ITranscriberDelegate
{
    #region UI convert properties

    /// <summary>
    /// The first bar lights for every known level: green for High, amber for Medium, red for Low.
    /// NoData shows gray. Each call builds a new brush.
    /// </summary>
    public SolidColorBrush QualityBar1Brush(QualityLevel level) => level switch
    {
        QualityLevel.High => new(Windows.UI.Color.FromArgb(255, 116, 186, 0)),
        QualityLevel.Medium => new(Windows.UI.Color.FromArgb(255, 255, 194, 15)),
        QualityLevel.Low => new(Windows.UI.Color.FromArgb(255, 255, 0, 0)),
        _ => new(Windows.UI.Color.FromArgb(255, 128, 128, 128))
    };

    /// <summary>
    /// The second bar is colored only for Medium and High, so Low and NoData leave it gray.
    /// </summary>
    public SolidColorBrush QualityBar2Brush(QualityLevel level) => level switch
    {
        QualityLevel.High => new(Windows.UI.Color.FromArgb(255, 116, 186, 0)),
        QualityLevel.Medium => new(Windows.UI.Color.FromArgb(255, 255, 194, 15)),
        _ => new(Windows.UI.Color.FromArgb(255, 128, 128, 128))
    };

    /// <summary>
    /// The third bar is green only for High, so a full green meter means High.
    /// </summary>
    public SolidColorBrush QualityBar3Brush(QualityLevel level) => level switch
    {
        QualityLevel.High => new(Windows.UI.Color.FromArgb(255, 116, 186, 0)),
        _ => new(Windows.UI.Color.FromArgb(255, 128, 128, 128))
    };

    /// <summary>
    /// Tooltip for loudness bars.
    /// </summary>
    public string VolumeQualityTooltip(QualityLevel level) => level switch
    {
        QualityLevel.High => "Good – Voice is clear",
        QualityLevel.Medium => "Fair – Try speaking louder or closer to the mic",
        QualityLevel.Low => "Poor – Voice too weak, please move closer to the mic",
        _ => ""
    };

    /// <summary>
    /// Elapsed time of mSnrClock, in seconds.
    /// </summary>
    private double SnrNowSeconds => mSnrClock.Elapsed.TotalSeconds;

    /// <summary>
    /// Any SnrLevel outside High, Medium and Low becomes NoData. The bar brushes show NoData as
    /// gray, and the tooltips return an empty string for it.
    /// </summary>
    private static QualityLevel ToQualityLevel(SnrLevel level) => level switch
    {
        SnrLevel.High => QualityLevel.High,
        SnrLevel.Medium => QualityLevel.Medium,
        SnrLevel.Low => QualityLevel.Low,
        _ => QualityLevel.NoData
    };

    /// <summary>Tooltip for the SNR indicator bar.</summary>
    public string SnrQualityTooltip(QualityLevel level) => level switch
    {
        QualityLevel.High => "SNR: ●●● High (≥ 15 dB)",
        QualityLevel.Medium => "SNR: ●●○ Medium (6 ~ 15 dB)",
        QualityLevel.Low => "SNR: ●○○ Low (< 6 dB)",
        _ => ""
    };

    /// <summary>
    /// Returns false when there is no sentence or transcript, when transcription is still running,
    /// or when audio is unavailable.
    /// </summary>
    public bool CanSplitFromSentence(Sentence? sentence)
    {
        if (sentence is null || Transcript is null || Transcript.IsTranscribing || !IsAudioAvailable)
            return false;

        var sentences = Transcript.DetailData.Sentences;
        var index = sentences.IndexOf(sentence);
        // A value below 1 covers both a sentence that is not in the list (-1) and the first
        // sentence (0). The split point needs a preceding sentence.
        if (index < 1)
            return false;

        var previous = sentences[index - 1];
        // The previous sentence ends at its offset plus its duration, with a missing duration
        // counted as 0. For example, offset 1000 and duration 500 give an end of 1500. The split
        // is allowed only when ComputeCutTicks(1500, sentence offset) is positive.
        return TranscriptEditMath.ComputeCutTicks(previous.OffsetInTicks + (previous.DurationInTicks ?? 0), sentence.OffsetInTicks) > 0;
    }

    /// <summary>
    /// Runs the same checks again, so Transcript and sentence are non-null when the null-forgiving
    /// operators below send the message.
    /// </summary>
    [RelayCommand]
    private void OnSplitFromSentence(Sentence? sentence)
    {
        if (!CanSplitFromSentence(sentence))
            return;

        WeakReferenceMessenger.Default.Send(new SplitTranscriptRequestMessage(Transcript!, sentence!));
    }
    #endregion

    #region Capture+mic state changed

    [ObservableProperty]
    private bool _isRecoveringAudio = false;

    #endregion

    /// <summary>
    /// Feature-availability flags. Each one starts false.
    /// </summary>
    [ObservableProperty]
    private bool _canUseIntelligentAssistant = false;

    [ObservableProperty]
    private bool _canUseRTI = false;

    [ObservableProperty]
    private bool _canUseCloudTranslation = false;

    [ObservableProperty]
    private bool _canUseCloudTranslationRealtimeInterpretation = false;

    [ObservableProperty]
    private bool _canUseFloatingWindow = false;

    [ObservableProperty]
    private bool _hasCloudTranslationSummarization = false;

    [ObservableProperty]
    private bool _hasCloudTranslationTTS = false;

    [ObservableProperty]
    private bool _isUserScrolling = false;

    [ObservableProperty]
    private string? _AudioTotalTime;

    [ObservableProperty]
    private SummaryTemplateItem _selectedSummaryTemplateItem;

    [ObservableProperty]
    private bool _isShowTranslatedView = false;

    /// <summary>
    /// Translation language selections start at LanguageInfo.Off.
    /// </summary>
    [ObservableProperty]
    private LanguageInfo _selectedTranslateLanguageInfo = LanguageInfo.Off;

    [ObservableProperty]
    private LanguageInfo? _deductionPointsTranslateLanguage = LanguageInfo.Off;

    [ObservableProperty]
    private bool _isShowTranslateProgress = false;

    [ObservableProperty]
    private LanguageInfo _selectedSummaryTranslateLanguageInfo = LanguageInfo.Off;

    /// <summary>
    /// Changing IsSummarizing also raises change notifications for IsSummaryOperationActive and
    /// IsVisualizeButtonEnabled, so bindings to those dependent properties refresh.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsSummaryOperationActive))]
    [NotifyPropertyChangedFor(nameof(IsVisualizeButtonEnabled))]
    private bool _isSummarizing = false;
}
