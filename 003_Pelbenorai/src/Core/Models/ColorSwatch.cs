/*
 * A palette swatch whose color is made opaque and mirrored into a single brush, with visibility
 * values derived from its built-in and selected state.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using Pelbenor.ai.Core.Helpers;
using Windows.UI;

namespace Pelbenor.ai.Core.Models;

public partial class ColorSwatch : ObservableObject
{
    [ObservableProperty]
    public partial Color Color { get; set; }

    public bool IsBuiltIn { get; }

    public ColorSwatchGroup Group { get; }

    private readonly SolidColorBrush _brush;

    [ObservableProperty]
    public partial bool IsSelected { get; set; }

    public ColorSwatch(Color color, bool isBuiltIn, ColorSwatchGroup group)
    {
        // Alpha is forced to 255, e.g. (128, 10, 20, 30) becomes (255, 10, 20, 30); the brush is
        // built before Color is set because OnColorChanged writes to it.
        var opaque = Color.FromArgb(255, color.R, color.G, color.B);
        _brush = new SolidColorBrush(opaque);
        Color = opaque;
        IsBuiltIn = isBuiltIn;
        Group = group;
    }

    public SolidColorBrush Brush => _brush;

    public Visibility DeleteButtonVisibility =>
        IsBuiltIn ? Visibility.Collapsed : Visibility.Visible;

    public Visibility SelectionVisibility =>
        IsSelected ? Visibility.Visible : Visibility.Collapsed;

    public string ToHex() => Generic.ColorToHexString(Color);

    partial void OnColorChanged(Color value)
    {
        _brush.Color = value;
    }

    /// <summary>
    /// SelectionVisibility is computed, so it needs its own change notification whenever IsSelected
    /// changes.
    /// </summary>
    partial void OnIsSelectedChanged(bool value)
    {
        OnPropertyChanged(nameof(SelectionVisibility));
    }
}
