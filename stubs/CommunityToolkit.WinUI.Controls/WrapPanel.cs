// Stand-in for CommunityToolkit.WinUI.Controls.WrapPanel (packages CommunityToolkit.WinUI.Controls.*,
// not served here); not the real library: lays its children out in rows (or columns) that wrap.
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Windows.Foundation;

namespace CommunityToolkit.WinUI.Controls;

public partial class WrapPanel : Panel
{
    public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register(
        nameof(Orientation), typeof(Orientation), typeof(WrapPanel), new PropertyMetadata(Orientation.Horizontal, OnLayoutChanged));

    public static readonly DependencyProperty HorizontalSpacingProperty = DependencyProperty.Register(
        nameof(HorizontalSpacing), typeof(double), typeof(WrapPanel), new PropertyMetadata(0d, OnLayoutChanged));

    public static readonly DependencyProperty VerticalSpacingProperty = DependencyProperty.Register(
        nameof(VerticalSpacing), typeof(double), typeof(WrapPanel), new PropertyMetadata(0d, OnLayoutChanged));

    public Orientation Orientation
    {
        get => (Orientation)GetValue(OrientationProperty);
        set => SetValue(OrientationProperty, value);
    }

    public double HorizontalSpacing
    {
        get => (double)GetValue(HorizontalSpacingProperty);
        set => SetValue(HorizontalSpacingProperty, value);
    }

    public double VerticalSpacing
    {
        get => (double)GetValue(VerticalSpacingProperty);
        set => SetValue(VerticalSpacingProperty, value);
    }

    private static void OnLayoutChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) => ((WrapPanel)d).InvalidateMeasure();

    protected override Size MeasureOverride(Size availableSize)
    {
        foreach (var child in Children) child.Measure(availableSize);
        return Layout(availableSize, false);
    }

    protected override Size ArrangeOverride(Size finalSize) => Layout(finalSize, true);

    // Works in (u, v): u runs along a line, v across the lines.
    private Size Layout(Size size, bool arrange)
    {
        bool horizontal = Orientation == Orientation.Horizontal;
        double limit = horizontal ? size.Width : size.Height;
        double uGap = horizontal ? HorizontalSpacing : VerticalSpacing;
        double vGap = horizontal ? VerticalSpacing : HorizontalSpacing;
        double u = 0, v = 0, lineV = 0, maxU = 0;
        foreach (var child in Children)
        {
            if (child.Visibility == Visibility.Collapsed) continue;
            var d = child.DesiredSize;
            double cu = horizontal ? d.Width : d.Height, cv = horizontal ? d.Height : d.Width;
            if (u > 0 && u + cu > limit)
            {
                v += lineV + vGap;
                u = 0;
                lineV = 0;
            }
            if (arrange)
                child.Arrange(horizontal ? new Rect(u, v, cu, cv) : new Rect(v, u, cv, cu));
            u += cu + uGap;
            lineV = Math.Max(lineV, cv);
            maxU = Math.Max(maxU, u - uGap);
        }
        double totalV = v + lineV;
        return horizontal ? new Size(maxU, totalV) : new Size(totalV, maxU);
    }
}
