// Stand-in for CommunityToolkit.WinUI.Effects and the attached shadows (packages
// CommunityToolkit.WinUI.Extensions / .Media, not served here); not the real library: holds the
// shadow settings the XAML sets, draws no shadow.
using Microsoft.UI.Xaml;

namespace CommunityToolkit.WinUI;

public static class Effects
{
    public static readonly DependencyProperty ShadowProperty = DependencyProperty.RegisterAttached(
        "Shadow", typeof(AttachedShadowBase), typeof(Effects), new PropertyMetadata(null));

    public static AttachedShadowBase GetShadow(FrameworkElement obj) => (AttachedShadowBase)obj.GetValue(ShadowProperty);

    // Returns the value rather than void: the XAML compiler run on Linux (see winui-linux) takes
    // an attached property's type from its setter's return type unless that is its own void.
    public static AttachedShadowBase SetShadow(FrameworkElement obj, AttachedShadowBase value)
    {
        obj.SetValue(ShadowProperty, value);
        return value;
    }
}

public abstract partial class AttachedShadowBase : DependencyObject
{
    public static readonly DependencyProperty BlurRadiusProperty = DependencyProperty.Register(
        nameof(BlurRadius), typeof(double), typeof(AttachedShadowBase), new PropertyMetadata(12d));

    public static readonly DependencyProperty OpacityProperty = DependencyProperty.Register(
        nameof(Opacity), typeof(double), typeof(AttachedShadowBase), new PropertyMetadata(1d));

    public static readonly DependencyProperty OffsetProperty = DependencyProperty.Register(
        nameof(Offset), typeof(string), typeof(AttachedShadowBase), new PropertyMetadata("0,0,0"));

    public double BlurRadius
    {
        get => (double)GetValue(BlurRadiusProperty);
        set => SetValue(BlurRadiusProperty, value);
    }

    public double Opacity
    {
        get => (double)GetValue(OpacityProperty);
        set => SetValue(OpacityProperty, value);
    }

    public string Offset
    {
        get => (string)GetValue(OffsetProperty);
        set => SetValue(OffsetProperty, value);
    }
}

public partial class AttachedDropShadow : AttachedShadowBase
{
    public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register(
        nameof(CornerRadius), typeof(double), typeof(AttachedDropShadow), new PropertyMetadata(4d));

    public static readonly DependencyProperty CastToProperty = DependencyProperty.Register(
        nameof(CastTo), typeof(UIElement), typeof(AttachedDropShadow), new PropertyMetadata(null));

    public double CornerRadius
    {
        get => (double)GetValue(CornerRadiusProperty);
        set => SetValue(CornerRadiusProperty, value);
    }

    public UIElement CastTo
    {
        get => (UIElement)GetValue(CastToProperty);
        set => SetValue(CastToProperty, value);
    }
}
