// Stand-in for the behavior base classes of Microsoft.Xaml.Interactivity (package
// Microsoft.Xaml.Behaviors.WinUI.Managed, not served here); not the real library.
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Markup;

namespace Microsoft.Xaml.Interactivity;

public abstract class Behavior : DependencyObject, IBehavior
{
    public DependencyObject AssociatedObject { get; private set; }

    public void Attach(DependencyObject associatedObject)
    {
        // A second, different object simply replaces the first here, where the library throws when
        // a behavior is attached to more than one object.
        AssociatedObject = associatedObject;
        OnAttached();
    }

    public void Detach()
    {
        OnDetaching();
        AssociatedObject = null;
    }

    protected virtual void OnAttached() { }
    protected virtual void OnDetaching() { }
}

public abstract class Behavior<T> : Behavior where T : DependencyObject
{
    public new T AssociatedObject => (T)base.AssociatedObject;
}

/// <summary>A behavior that runs its actions when something happens.</summary>
[ContentProperty(Name = nameof(Actions))]
public abstract class Trigger : Behavior
{
    public static readonly DependencyProperty ActionsProperty = DependencyProperty.Register(
        nameof(Actions), typeof(ActionCollection), typeof(Trigger), new PropertyMetadata(null));

    public ActionCollection Actions
    {
        get
        {
            var actions = (ActionCollection)GetValue(ActionsProperty);
            if (actions == null)
            {
                actions = new ActionCollection();
                SetValue(ActionsProperty, actions);
            }
            return actions;
        }
    }
}

[ContentProperty(Name = nameof(Actions))]
public abstract class Trigger<T> : Trigger where T : DependencyObject
{
    public new T AssociatedObject => (T)base.AssociatedObject;
}
