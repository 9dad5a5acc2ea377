/*
 * Declares three attached properties that any DependencyObject, such as a split button, can carry:
 * a connection flag, a visibility for a connection indicator, and whether the arrow part is
 * enabled. Each pair of static Get/Set methods reads or writes its property through GetValue and
 * SetValue, the pattern XAML needs to use them as attached properties.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace Pelbenor.ai.Core.Extensions;

public static class CloudTranslationSplitButtonExtensions
{
    public static readonly DependencyProperty IsConnectedProperty =
        DependencyProperty.RegisterAttached(
            "IsConnected",
            typeof(bool),
            typeof(CloudTranslationSplitButtonExtensions),
            new PropertyMetadata(false));

    public static bool GetIsConnected(DependencyObject obj) => (bool)obj.GetValue(IsConnectedProperty);
    public static void SetIsConnected(DependencyObject obj, bool value) => obj.SetValue(IsConnectedProperty, value);

    public static readonly DependencyProperty ConnectionIndicatorVisibilityProperty =
        DependencyProperty.RegisterAttached(
            "ConnectionIndicatorVisibility",
            typeof(Visibility),
            typeof(CloudTranslationSplitButtonExtensions),
            new PropertyMetadata(Visibility.Visible));

    public static Visibility GetConnectionIndicatorVisibility(DependencyObject obj) => (Visibility)obj.GetValue(ConnectionIndicatorVisibilityProperty);
    public static void SetConnectionIndicatorVisibility(DependencyObject obj, Visibility value) => obj.SetValue(ConnectionIndicatorVisibilityProperty, value);

    public static readonly DependencyProperty ArrowButtonEnabledProperty =
        DependencyProperty.RegisterAttached(
            "ArrowButtonEnabled",
            typeof(bool),
            typeof(CloudTranslationSplitButtonExtensions),
            new PropertyMetadata(true));

    public static bool GetArrowButtonEnabled(DependencyObject obj) => (bool)obj.GetValue(ArrowButtonEnabledProperty);
    public static void SetArrowButtonEnabled(DependencyObject obj, bool value) => obj.SetValue(ArrowButtonEnabledProperty, value);
}
