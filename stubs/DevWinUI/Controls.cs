// Stand-in for the DevWinUI controls the app's XAML uses (package DevWinUI, not served here); not
// the real library: plain controls with the properties the XAML sets, no look of their own.
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;

namespace DevWinUI
{
    /// <summary>Holds one child; the shadow it would cast is not drawn.</summary>
    public partial class CompositionShadow : ContentControl
    {
    }

    /// <summary>A text box (the DevWinUI one adds styling only).</summary>
    public partial class TextBox : Microsoft.UI.Xaml.Controls.TextBox
    {
    }
}

namespace DevWinUI.Controls
{
    /// <summary>Shows an image source.</summary>
    public partial class ImageIcon : ContentControl
    {
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register(
            nameof(Source), typeof(ImageSource), typeof(ImageIcon), new PropertyMetadata(null, OnSourceChanged));

        public ImageSource Source
        {
            get => (ImageSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        private static void OnSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) =>
            ((ImageIcon)d).Content = new Image { Source = (ImageSource)e.NewValue, Stretch = Stretch.Uniform };
    }
}
