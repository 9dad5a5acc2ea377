/*
 * Partial-method handlers that the CommunityToolkit source generator calls after observable
 * properties of the transcriber configuration view model change. They keep dependent state in
 * step: engine constraints, diarization flags and availability, translation validation, and the
 * transcript enhancement flag. The enhancement flag is kept mutually exclusive with cloud instant
 * translation. Engine and diarization handlers wait for IsInitConfigFinished, so values set during
 * initial loading do not trigger recalculation.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using DevWinUI;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.Win32;
using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Text.Json.Serialization;
using Pelbenor.ai.Core.Enums;
using Pelbenor.ai.Core.Features.WordSetModule.Models;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.Base;
using Windows.Foundation.Collections;
using Windows.Storage;
using Windows.Storage.AccessCache;
using Windows.Storage.Pickers;
using Windows.Storage.Streams;
using WinRT.Interop;
using WinUI.TableView;
using HorizontalAlignment = Microsoft.UI.Xaml.HorizontalAlignment;
using ListViewSelectionMode = Microsoft.UI.Xaml.Controls.ListViewSelectionMode;
using NotifyCollectionChangedAction = System.Collections.Specialized.NotifyCollectionChangedAction;
using SolidColorBrush = Microsoft.UI.Xaml.Media.SolidColorBrush;
using Window = Microsoft.UI.Xaml.Window;

namespace Pelbenor.ai.UI;

public partial class TranscriberConfigDialogViewModel : BaseWindowPageViewModel, IRecipient<UiLanguageChangedMessage>
{
    // ==================== 属性变更处理方法 ====================

    partial void OnSelectedSttEngineIndexChanged(int value)
    {
        // Skipped until initial config loading has finished, so restoring a saved engine index
        // does not re-apply engine constraints over loaded values.
        if (IsInitConfigFinished)
        {
            ApplyEngineConstraints();
        }
    }

    /// <summary>
    /// Expand the segmentation pane when semantic segmentation is turned off.
    /// </summary>
    partial void OnEnableSemanticSegmentationChanged(bool value)
    {
        if (!value)
        {
            SegmentationExpanded = true;
        }
    }

    partial void OnCanUseSpeakerDiarizationChanged(bool value)
    {
        // Both capability flags feed the same recomputation, so a change to either one refreshes
        // which diarization modes can be chosen.
        UpdateDiarizationModeAvailability();
    }

    partial void OnCanUseMicSeparationChanged(bool value)
    {
        UpdateDiarizationModeAvailability();
    }

    partial void OnSelectedDiarizationModeChanged(SpeakerDiarizationMode value)
    {
        // The single mode selection is split into two booleans: speaker identification and mic
        // separation.
        var (identify, separate) = value.ToFlags();
        EnableSpeakerDiarization = identify;
        EnableMicSeparation = separate;
        if (IsInitConfigFinished)
        {
            // The returned task is discarded, so the handler returns without waiting for the
            // remaining-time estimate.
            _ = CalculateAndDisplayRemainingTimeAsync();
        }
    }

    partial void OnSelectedTranslateLanguageInfoChanged(LanguageInfo oldValue, LanguageInfo newValue)
    {
        ValidateTranslationAvailable();
    }

    async partial void OnSttRefinementEnableModelTypeChanged(SttRefinementConfig.ModelType oldValue,
        SttRefinementConfig.ModelType newValue)
    {
        // The confirmation prompt is only considered while enhancement is still off, which is the
        // case when it is being switched on from Off.
        if (!TurnOnSttRefinement)
        {
            // Transcript enhancement is turned on while translation is on: ask to switch to full-sentence translation.
            // Cancel -> revert back to off; OK -> switch.
            if ((TranslateSimultaneousMode > 0 || CloudTranslationInstantMode) &&
                oldValue == SttRefinementConfig.ModelType.Off && newValue != SttRefinementConfig.ModelType.Off)
            {
                var result = await new WindowedContentDialog
                {
                    Title = MyResourceProvider.Locale.Switch_Translation_Mode_Required_,
                    Content = MyResourceProvider.Locale
                        .Transcript_enhancement_requires_full_sentence_translation_mode_ +
                        Environment
                            .NewLine + MyResourceProvider.Locale.Switch_to_full_sentence_translation_,
                    SecondaryButtonText = MyLanguageHelper.OK_,
                    PrimaryButtonText = MyLanguageHelper.Cancel_,
                    OwnerWindow = App.MainWindow,
                    RequestedTheme = App.MainWindow.ActiveTheme,
                    SecondaryButtonStyle = Application.Current.Resources["AccentButtonStyle"] as Style
                }.ShowAsync(true);
                // Buttons are swapped here: Primary carries the Cancel text, so a Primary result
                // means the user declined the switch.
                if (result == ContentDialogResult.Primary)
                {
                    // The revert is queued on the dispatcher rather than assigned inline. It
                    // re-enters this handler with newValue Off, which skips the prompt and clears
                    // the flags through the else branch.
                    MyDispatcherQueue.TryEnqueue(() => SttRefinementEnableModelType = SttRefinementConfig.ModelType.Off);
                    // Returning here leaves TurnOnSttRefinement unchanged, so the enhancement
                    // stays off.
                    return;
                }
            }
        }

        // Any model type other than Off turns enhancement on, for example switching from Off to a
        // model sets it true.
        TurnOnSttRefinement = newValue != SttRefinementConfig.ModelType.Off;
        UpdateUnsupportInstantTranslation();

        // Transcript enhancement and instant translation are mutually exclusive
        if (TurnOnSttRefinement)
        {
            // Turning enhancement on forces cloud instant translation off to keep the two
            // exclusive.
            if (CloudTranslationInstantMode)
                CloudTranslationInstantMode = false;

            // "%@ is not currently supported in instant translation mode."
            var instantUnsupportedMessage =
                MyLanguageHelper.Is_not_currently_supported_in_instant_translation_mode_;
            // The localized template uses %@ as its placeholder, which is filled with the
            // localized feature name.
            UnsupportedCloudInstantTranslationMessage =
                instantUnsupportedMessage.Replace("%@", MyLanguageHelper.Transcript_Enhancement_);
            IsUnsupportedCloudInstantTranslation = true;
        }
        else
        {
            // With enhancement off, the notice is cleared and instant translation is reported as
            // supported again.
            UnsupportedCloudInstantTranslationMessage = string.Empty;
            IsUnsupportedCloudInstantTranslation = false;
        }
    }
}
