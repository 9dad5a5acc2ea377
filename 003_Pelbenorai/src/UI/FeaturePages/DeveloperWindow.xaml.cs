using Pelbenor.ai.UI.Base;

namespace Pelbenor.ai.UI.FeaturePages;

/// <summary>
/// The developer tools window; one at a time (App.OpenDeveloperWindow).
/// </summary>
public sealed partial class DeveloperWindow : BaseWindow
{
    public DeveloperWindow()
    {
        InitializeComponent();
        Title = "Developer";
        Width = 480;
        Height = 640;
    }

    /// <summary>Refreshes the developer page's tools.</summary>
    public void UpdateContainer() => MyDeveloperPage.UpdateContainer();
}
