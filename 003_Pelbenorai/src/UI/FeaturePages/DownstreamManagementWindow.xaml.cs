/*
 * Channel choices flow from the page's events into the shared view model, and the outcome is kept
 * in a field that ShowModalAsync returns once the modal wait ends.
 */
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Pelbenor.ai.Core.Features.CloudTranslation.Models;
using Pelbenor.ai.UI.Base;
using WinUIEx;

namespace Pelbenor.ai.UI.FeaturePages;

/// <summary>
/// Channel management opened from the main menu: the channel page, where starting a channel makes
/// it the recording's channel and stopping clears it. Either one closes the window with
/// MyResult.OK; any other close is MyResult.Cancel.
/// </summary>
public sealed partial class DownstreamManagementWindow : BaseModalWindow
{
    private readonly DownstreamManagementViewModel _viewModel;

    /// <summary>
    /// Every path starts as Cancel; only the two channel handlers overwrite it before closing.
    /// </summary>
    private MyResult _result = MyResult.Cancel;

    public DownstreamManagementWindow(DownstreamManagementViewModel viewModel, BaseWindow parentWindow)
        : base(parentWindow)
    {
        InitializeComponent();
        _viewModel = viewModel;
        LiveTranslationChannelManagementPage.SetWindow(this);
        // Puts the page in its transcribing state and tells it whether a channel is already
        // connected, judged by the shared view model.
        LiveTranslationChannelManagementPage.ViewModel.SetIsTranscribing(true);
        LiveTranslationChannelManagementPage.ViewModel.SetHasChannelConnected(viewModel.SelectedChannel != null);
        this.SetWindowSize(759, 725);

        LiveTranslationChannelManagementPage.StartSelectedChannel += OnStartSelectedChannel;
        LiveTranslationChannelManagementPage.StopChannelConnect += OnStopChannelConnect;
        Content.KeyDown += (s, e) => { if (e.Key == Windows.System.VirtualKey.Escape) { Close(); e.Handled = true; } };
    }

    /// <summary>
    /// Hides the base method so callers get the result, which is read only after the base await
    /// completes.
    /// </summary>
    public new async Task<MyResult> ShowModalAsync(ModalType modalType)
    {
        await base.ShowModalAsync(modalType);
        return _result;
    }

    private void OnStartSelectedChannel(object? sender, ChannelInfo channel)
    {
        // The shared view model is updated before Close, so the caller already sees the new
        // channel when the await returns.
        _viewModel.SelectedChannel = channel;
        _result = MyResult.OK;
        Close();
    }

    private void OnStopChannelConnect(object? sender, System.EventArgs e)
    {
        _viewModel.SelectedChannel = null;
        _result = MyResult.OK;
        Close();
    }

    private void Page_ExitEvent(object sender, RoutedEventArgs e)
    {
        Close();
    }
}
