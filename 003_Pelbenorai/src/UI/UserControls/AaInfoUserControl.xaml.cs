/*
 * Hosts the info user control; the shared resource provider is fetched from the app's service
 * container before InitializeComponent, so it is already set when the markup is built.
 */
using Microsoft.UI.Xaml.Controls;
using Pelbenor.ai.Themes.Resource;

namespace Pelbenor.ai.UI.UserControls;

public sealed partial class AaInfoUserControl : UserControl
{
    private ResourceProvider MyResourceProvider { get; }

    public AaInfoUserControl()
    {
        MyResourceProvider = App.GetService<ResourceProvider>();

        this.InitializeComponent();
    }
}
