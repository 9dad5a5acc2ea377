using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;

namespace Pelbenor.ai.UI.UserControls;

/// <summary>An icon, a title and a description shown in place of an empty list.</summary>
public sealed partial class EmptyStatePanelUserControl : UserControl
{
    /// <summary>
    /// Null unless set; the getter then returns null, so bindings must allow a missing icon.
    /// </summary>
    public static readonly DependencyProperty IconSourceProperty =
        DependencyProperty.Register(nameof(IconSource), typeof(ImageSource), typeof(EmptyStatePanelUserControl), new PropertyMetadata(null));

    /// <summary>
    /// Both texts default to the empty string rather than null.
    /// </summary>
    public static readonly DependencyProperty TitleTextProperty =
        DependencyProperty.Register(nameof(TitleText), typeof(string), typeof(EmptyStatePanelUserControl), new PropertyMetadata(string.Empty));

    public static readonly DependencyProperty DescriptionTextProperty =
        DependencyProperty.Register(nameof(DescriptionText), typeof(string), typeof(EmptyStatePanelUserControl), new PropertyMetadata(string.Empty));

    public EmptyStatePanelUserControl()
    {
        // Loads the XAML; named elements are unusable before this runs.
        InitializeComponent();
    }

    public ImageSource IconSource
    {
        get => (ImageSource)GetValue(IconSourceProperty);
        set => SetValue(IconSourceProperty, value);
    }

    public string TitleText
    {
        get => (string)GetValue(TitleTextProperty);
        set => SetValue(TitleTextProperty, value);
    }

    public string DescriptionText
    {
        get => (string)GetValue(DescriptionTextProperty);
        set => SetValue(DescriptionTextProperty, value);
    }
}
