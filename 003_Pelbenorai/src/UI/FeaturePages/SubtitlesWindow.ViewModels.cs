/*
 * Exposes the subtitles view model to the window's bindings under two property names, both set
 * from App.SharedSubtitlesPageViewModel at construction.
 */
using WinUIEx;

namespace Pelbenor.ai.UI.FeaturePages
{
    public sealed partial class SubtitlesWindow : WindowEx
    {
        #region Data Binding Fields

        public SubtitlesPageViewModel ViewModel { get; set; } = App.SharedSubtitlesPageViewModel;
        /// <summary>
        /// Each setter replaces only its own property, so the two can diverge later.
        /// </summary>
        public SubtitlesPageViewModel SharedSubtitlesPageViewModel { get; set; } = App.SharedSubtitlesPageViewModel;

        #endregion Data Binding Fields
    }
}
