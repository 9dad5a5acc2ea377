using Microsoft.UI;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using Pelbenor.ai.Core.Enums;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Models;
using Windows.Foundation;
using Windows.Foundation.Collections;
using WinUIEx;

namespace Pelbenor.ai.UI
{
    /// <summary>
    /// A dialog that allows the user to configure and start a transcription session.
    /// </summary>
    /// <remarks>
    /// This dialog provides options to select the audio source, language, speaker diarization,
    /// VPR integration, and summarization settings before starting transcription.
    /// </remarks>
    public partial class TranscriberConfigDialog : Base.BaseContentDialog
    {
        /// <summary>
        /// Links the info toggle buttons with their teaching tips.
        /// </summary>
        private void SetUpTeachingTipBindings()
        {
            // Anchor the tip to its button so it opens next to the button instead of at a default
            // position.
            UnsupportInstantTranslateInfoButtonTeachingTip.Target = UnsupportInstantTranslateInfoButton;
            // The path is a string, so renaming ViewModel or UnsupportedInstantTranslationMessage
            // breaks this title silently, with no compile error.
            UnsupportInstantTranslateInfoButtonTeachingTip.SetBinding(TeachingTip.TitleProperty,
                new Binding { Source = this, Path = new PropertyPath("ViewModel.UnsupportedInstantTranslationMessage") });
            // The button's checked state follows the tip's IsOpen, so closing the tip also
            // unchecks the button.
            UnsupportInstantTranslateInfoButton.SetBinding(ToggleButton.IsCheckedProperty,
                new Binding { Source = UnsupportInstantTranslateInfoButtonTeachingTip, Path = new PropertyPath("IsOpen"), Mode = BindingMode.TwoWay });

            // Same pairing as above, but this tip has no bound title.
            SpeakerInfoButtonTeachingTip.Target = SpeakerInfoButton;
            SpeakerInfoButton.SetBinding(ToggleButton.IsCheckedProperty,
                new Binding { Source = SpeakerInfoButtonTeachingTip, Path = new PropertyPath("IsOpen"), Mode = BindingMode.TwoWay });
        }
    }
}
