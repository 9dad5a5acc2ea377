// Stand-in for the value converters of CommunityToolkit.WinUI.Converters (package
// CommunityToolkit.WinUI.Converters, not served here); not the real library: the converters the
// app's pages name, written from how they are used.
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;

namespace CommunityToolkit.WinUI.Converters;

/// <summary>true ↔ false.</summary>
public partial class BoolNegationConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, string language) => !(value is bool b && b);

    public object ConvertBack(object value, Type targetType, object parameter, string language) => !(value is bool b && b);
}

/// <summary>true → TrueValue, false → FalseValue (Visible and Collapsed unless set otherwise).</summary>
public partial class BoolToVisibilityConverter : DependencyObject, IValueConverter
{
    public Visibility TrueValue { get; set; } = Visibility.Visible;
    public Visibility FalseValue { get; set; } = Visibility.Collapsed;

    public object Convert(object value, Type targetType, object parameter, string language)
    {
        bool b = value is bool v && v;
        if (parameter is string p && bool.TryParse(p, out bool invert) && invert) b = !b;
        return b ? TrueValue : FalseValue;
    }

    public object ConvertBack(object value, Type targetType, object parameter, string language)
    {
        bool b = value is Visibility v && v == TrueValue;
        if (parameter is string p && bool.TryParse(p, out bool invert) && invert) b = !b;
        return b;
    }
}

/// <summary>A number above GreaterThan (and below LessThan, where set) → Visible, else Collapsed.</summary>
public partial class DoubleToVisibilityConverter : DependencyObject, IValueConverter
{
    public double GreaterThan { get; set; } = double.NaN;
    public double LessThan { get; set; } = double.NaN;

    public object Convert(object value, Type targetType, object parameter, string language)
    {
        double d;
        try { d = System.Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture); }
        catch { return Visibility.Collapsed; }
        bool ok = (double.IsNaN(GreaterThan) || d > GreaterThan) && (double.IsNaN(LessThan) || d < LessThan);
        if (double.IsNaN(GreaterThan) && double.IsNaN(LessThan)) ok = d != 0;
        return ok ? Visibility.Visible : Visibility.Collapsed;
    }

    public object ConvertBack(object value, Type targetType, object parameter, string language) => throw new NotSupportedException();
}

/// <summary>Formats the value with the parameter as a composite format string ("Case{0}").</summary>
public partial class StringFormatConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, string language)
    {
        if (value == null) return null;
        if (parameter is not string format || string.IsNullOrEmpty(format)) return value;
        try { return string.Format(format, value); }
        catch (FormatException) { return value; }
    }

    public object ConvertBack(object value, Type targetType, object parameter, string language) => throw new NotSupportedException();
}

/// <summary>A non-empty string → Visible, else Collapsed.</summary>
public partial class StringVisibilityConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, string language) =>
        string.IsNullOrEmpty(value as string) ? Visibility.Collapsed : Visibility.Visible;

    public object ConvertBack(object value, Type targetType, object parameter, string language) => throw new NotSupportedException();
}
