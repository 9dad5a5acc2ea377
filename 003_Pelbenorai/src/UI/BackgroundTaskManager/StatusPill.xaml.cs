/*
 * A WinUI user control for a small status label that exposes its text, foreground brush and
 * background brush as dependency properties, so markup can bind, style or animate them. Each CLR
 * property only forwards to GetValue or SetValue on its registered property, and the control's
 * XAML presumably reads these values to draw the pill.
 */
using Microsoft.UI.Xaml.Controls;

namespace Pelbenor.ai.UI.BackgroundTaskManager;

public sealed partial class StatusPill : UserControl {
    /// <summary>
    /// Defaults to string.Empty, so Text reads as empty rather than null until a value is assigned.
    /// </summary>
    public static readonly Microsoft.UI.Xaml.DependencyProperty TextProperty =
        Microsoft.UI.Xaml.DependencyProperty.Register(
            nameof(Text), typeof(string), typeof(StatusPill),
            new Microsoft.UI.Xaml.PropertyMetadata(string.Empty));

    /// <summary>
    /// Both brushes default to null, so no brush is supplied until a caller or binding sets one.
    /// </summary>
    public static readonly Microsoft.UI.Xaml.DependencyProperty PillForegroundProperty =
        Microsoft.UI.Xaml.DependencyProperty.Register(
            nameof(PillForeground), typeof(Microsoft.UI.Xaml.Media.Brush), typeof(StatusPill),
            new Microsoft.UI.Xaml.PropertyMetadata(null));

    public static readonly Microsoft.UI.Xaml.DependencyProperty PillBackgroundProperty =
        Microsoft.UI.Xaml.DependencyProperty.Register(
            nameof(PillBackground), typeof(Microsoft.UI.Xaml.Media.Brush), typeof(StatusPill),
            new Microsoft.UI.Xaml.PropertyMetadata(null));

    public StatusPill() {
        // Loads the XAML half of this partial class; named elements from the markup exist only
        // after this call.
        this.InitializeComponent();
    }

    public string Text {
        // XAML bindings set the dependency property directly without calling this setter, so logic
        // added to these wrappers would not run for bound values.
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public Microsoft.UI.Xaml.Media.Brush PillForeground {
        get => (Microsoft.UI.Xaml.Media.Brush)GetValue(PillForegroundProperty);
        set => SetValue(PillForegroundProperty, value);
    }

    public Microsoft.UI.Xaml.Media.Brush PillBackground {
        get => (Microsoft.UI.Xaml.Media.Brush)GetValue(PillBackgroundProperty);
        set => SetValue(PillBackgroundProperty, value);
    }
}
