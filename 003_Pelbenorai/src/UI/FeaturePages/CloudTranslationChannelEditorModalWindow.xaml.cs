using Pelbenor.ai.Core.Features.CloudTranslation.Models;
using Pelbenor.ai.UI.Base;

namespace Pelbenor.ai.UI.FeaturePages;

public sealed partial class CloudTranslationChannelEditorModalWindow : BaseModalWindow
{
    /// <summary>
    /// True if the user confirmed; false if cancelled.
    /// </summary>
    public bool IsConfirmed { get; private set; }

    /// <summary>
    /// The channel the user confirmed with, or null if cancelled.
    /// </summary>
    public ChannelInfo? ResultChannel { get; private set; }

    public CloudTranslationChannelEditorModalWindow(BaseWindow parentWindow, ChannelInfo? channelInfo = null)
        : base(parentWindow)
    {
        InitializeComponent();
        CloudTranslationChannelEditorPage.SetWindow(this);

        // Confirm is subscribed with += while cancel is assigned, so only one cancel handler is
        // ever active.
        CloudTranslationChannelEditorPage.OnConfirmedAction += OnPageConfirmed;
        CloudTranslationChannelEditorPage.OnCancelAction = OnPageCancel;

        // A supplied channel opens the page in edit mode; null opens it for creating a new
        // channel.
        if (channelInfo != null)
            CloudTranslationChannelEditorPage.LoadChannelData(channelInfo);
        else
            CloudTranslationChannelEditorPage.InitializeForCreate();

        // Close this modal window on Esc.
        Content.KeyDown += (s, e) => { if (e.Key == Windows.System.VirtualKey.Escape) { Close(); e.Handled = true; } };
    }

    private void OnPageConfirmed(ChannelInfo channel)
    {
        IsConfirmed = true;
        ResultChannel = channel;
        Close();
    }

    /// <summary>
    /// Cancel clears any result so callers never read a stale channel.
    /// </summary>
    private void OnPageCancel()
    {
        IsConfirmed = false;
        ResultChannel = null;
        Close();
    }
}
