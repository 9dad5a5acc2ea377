// Older variant of the speaker-alias command (another program version: MainPageViewModel, DialogService, StringResHelper, SpeakerAliasDialog, LocalService); nothing binds or calls it; kept out of the build (<Compile Remove="src\UI\OlderVariants\**" />).
using System.Linq;
using CommunityToolkit.Mvvm.Input;

namespace Pelbenor.ai.UI;

public partial class TranscriptRecordPageViewModel
{
    /// <summary>
    /// Opens the speaker-alias dialog; for Cloud transcripts it shows an informational dialog
    /// instead and stops.
    /// </summary>
    [RelayCommand]
    private void ShowSpeakerAlias()
    {
        var currentTranscriberEngine = LocalService.GetCurrentTranscriptEngineType(Transcript.DetailData.Subtype);
        if (currentTranscriberEngine == Pelbenor.ai.Library.Enums.TranscriptEngineType.Cloud)
        {
            // Each resource string is split on commas and index 1 is passed before index 0, so the
            // string must contain at least one comma or the indexing throws.
            DialogService.CreateCommonContentDialog(
                StringResHelper.GetString("Transcriber_SpeakerAlias_Desc, Title").Split(',')[1],
                StringResHelper.GetString("Transcriber_SpeakerAlias_Desc, Title").Split(',')[0],
                StringResHelper.GetString("Transcriber_SpeakerAlias_Desc_OK"),
                null,
                null,
                true
            );
            return;
        }

        // The shared dialog view model is pointed at this transcript's subtype and id before its
        // speaker list is filled.
        MainPageViewModel.SpeakerAliasDialogViewModel.TranscriberSource = Transcript.DetailData.Subtype;
        MainPageViewModel.SpeakerAliasDialogViewModel.TranscriptId = Transcript.Id;

        // A null or empty contents list gives the dialog an empty speaker collection.
        if (Transcript.TranscriptContents == null || Transcript.TranscriptContents.Count == 0)
        {
            MainPageViewModel.SpeakerAliasDialogViewModel.Speakers = new();
        }
        else
        {
            var sSpeakers = Transcript.DetailData.SSpeakers;

            // Stored speakers take priority when the list is non-null and has at least one entry.
            if (sSpeakers is { Count: > 0 })
            {
                MainPageViewModel.SpeakerAliasDialogViewModel.Speakers = new(sSpeakers);
            }
            else
            {
                // Otherwise speakers come from content rows whose Alias is exactly the empty
                // string; a null Alias yields a null length and is excluded. For rows A (alias
                // ""), A (alias "") and B (alias null), the list is just [A].
                var currentSpeakers = Transcript.TranscriptContents
                    .Where(x => x.Alias?.Length == 0)
                    .Select(x => x.Speaker)
                    .Distinct()
                    .ToList();
                MainPageViewModel.SpeakerAliasDialogViewModel.Speakers = new(currentSpeakers);
            }
        }

        // Removing before adding keeps a single subscription even when the command runs again.
        MainPageViewModel.SpeakerAliasDialogViewModel.OnSpeakerAliasUpdated -= OnSpeakerAliasDialogViewModelOnOnSpeakerAliasUpdated;
        MainPageViewModel.SpeakerAliasDialogViewModel.OnSpeakerAliasUpdated += OnSpeakerAliasDialogViewModelOnOnSpeakerAliasUpdated;

        var speakerAliasDialog = DialogService.CreateCommonContentDialog(
            StringResHelper.GetString("Transcriber_SpeakerAlias_Dialog, Title").Split(',')[1],
            StringResHelper.GetString("Transcriber_SpeakerAlias_Dialog, Title").Split(',')[0],
            StringResHelper.GetString("History_ReNameDialog_Save"),
            StringResHelper.GetString("History_ReSummarizeDialog_Cancel"),
            null,
            true,
            userControl: new SpeakerAliasDialog(MainPageViewModel.SpeakerAliasDialogViewModel)
        );
        // Saving awaits UpdateAll and only then detaches the update handler.
        speakerAliasDialog.PrimaryButtonClick += async (dialog, args) =>
        {
            await MainPageViewModel.SpeakerAliasDialogViewModel.UpdateAll();
            MainPageViewModel.SpeakerAliasDialogViewModel.OnSpeakerAliasUpdated -= OnSpeakerAliasDialogViewModelOnOnSpeakerAliasUpdated;
        };
    }

    private void OnSpeakerAliasDialogViewModelOnOnSpeakerAliasUpdated(int transcriptId, string transcriberSource)
    {
        // Only updates for this same transcript id and subtype are acted on.
        if (Transcript.Id == transcriptId && Transcript.DetailData.Subtype == transcriberSource)
        {
            Transcript = Transcript;
        }
    }
}
