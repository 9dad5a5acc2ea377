// Stand-in for CommunityToolkit.WinUI.Behaviors.KeyDownTriggerBehavior (package
// CommunityToolkit.WinUI.Behaviors, not served here); not the real library. Runs its actions when
// the given key is pressed on the element, and marks the key as handled.
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Input;
using Microsoft.Xaml.Interactivity;
using Windows.System;

namespace CommunityToolkit.WinUI.Behaviors;

public partial class KeyDownTriggerBehavior : Trigger<FrameworkElement>
{
    public static readonly DependencyProperty KeyProperty = DependencyProperty.Register(
        nameof(Key), typeof(VirtualKey), typeof(KeyDownTriggerBehavior), new PropertyMetadata(VirtualKey.None));

    public VirtualKey Key
    {
        get => (VirtualKey)GetValue(KeyProperty);
        set => SetValue(KeyProperty, value);
    }

    protected override void OnAttached() => AssociatedObject.KeyDown += OnKeyDown;

    protected override void OnDetaching() => AssociatedObject.KeyDown -= OnKeyDown;

    private void OnKeyDown(object sender, KeyRoutedEventArgs e)
    {
        if (e.Key != Key) return;
        e.Handled = true;
        Interaction.ExecuteActions(sender, Actions, e);
    }
}
