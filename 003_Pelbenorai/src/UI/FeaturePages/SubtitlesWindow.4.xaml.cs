using WinUIEx;

namespace Pelbenor.ai.UI.FeaturePages
{
    public sealed partial class SubtitlesWindow : WindowEx
    {
        #region Data Binding Fields

        /// <summary>
        /// Resolved from the DI container when the window is constructed, so the service must be
        /// registered before the window is created.
        /// </summary>
        public SubtitlesPageViewModel ViewModel { get; set; } = DependencyInjectionService.GetService<SubtitlesPageViewModel>();
        /// <summary>
        /// Resolved separately from ViewModel.
        /// </summary>
        public SharedSubtitlesPageViewModel SharedSubtitlesPageViewModel { get; set; } = DependencyInjectionService.GetService<SharedSubtitlesPageViewModel>();

        #endregion Data Binding Fields
    }
}
