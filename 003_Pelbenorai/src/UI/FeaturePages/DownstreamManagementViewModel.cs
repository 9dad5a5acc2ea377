using CommunityToolkit.Mvvm.ComponentModel;
using Pelbenor.ai.Core.Features.CloudTranslation.Models;

namespace Pelbenor.ai.UI.FeaturePages;

/// <summary>
/// The cloud-translation channel a recording sends its transcript down to, chosen in
/// DownstreamManagementWindow. One instance is registered in App, so the recording page reads the
/// choice the window made; null means no channel.
/// </summary>
public partial class DownstreamManagementViewModel : ObservableObject
{
    [ObservableProperty]
    private ChannelInfo? _selectedChannel;
}
