using Microsoft.UI.Xaml.Controls;

namespace Pelbenor.ai.Themes.CustomControls;

/// <summary>
/// The app's copy button: a plain button that shows the copy glyph.
/// </summary>
public partial class PelbenorCopyButtonStyle : Button
{
    public PelbenorCopyButtonStyle()
    {
        Content = new FontIcon { Glyph = "\uE8C8" };
    }
}
