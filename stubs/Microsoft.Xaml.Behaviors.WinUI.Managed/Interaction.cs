// Stand-in for Microsoft.Xaml.Interactivity.Interaction (package Microsoft.Xaml.Behaviors.WinUI.Managed,
// not served here); not the real library. Attaches the behaviors set in XAML to their element.
using Microsoft.UI.Xaml;

namespace Microsoft.Xaml.Interactivity;

public interface IBehavior
{
    DependencyObject AssociatedObject { get; }
    void Attach(DependencyObject associatedObject);
    void Detach();
}

public interface IAction
{
    object Execute(object sender, object parameter);
}

public sealed class Interaction
{
    private Interaction() { }

    public static readonly DependencyProperty BehaviorsProperty = DependencyProperty.RegisterAttached(
        "Behaviors", typeof(BehaviorCollection), typeof(Interaction), new PropertyMetadata(null, OnBehaviorsChanged));

    public static BehaviorCollection GetBehaviors(DependencyObject obj)
    {
        var behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
        if (behaviors == null)
        {
            behaviors = new BehaviorCollection();
            obj.SetValue(BehaviorsProperty, behaviors);
        }
        return behaviors;
    }

    // Returns the value rather than void: the XAML compiler run on Linux (see winui-linux) takes
    // an attached property's type from its setter's return type unless that is its own void.
    public static BehaviorCollection SetBehaviors(DependencyObject obj, BehaviorCollection value)
    {
        obj.SetValue(BehaviorsProperty, value);
        return value;
    }

    private static void OnBehaviorsChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
    {
        (args.OldValue as BehaviorCollection)?.Detach();
        (args.NewValue as BehaviorCollection)?.Attach(sender);
    }

    /// <summary>Runs each action in turn and returns their results.</summary>
    public static IEnumerable<object> ExecuteActions(object sender, ActionCollection actions, object parameter)
    {
        var results = new List<object>();
        if (actions == null) return results;
        foreach (var item in actions)
        {
            if (item is IAction action) results.Add(action.Execute(sender, parameter));
        }
        return results;
    }
}

/// <summary>The behaviors of one element; each is attached when it is added.</summary>
public sealed class BehaviorCollection : DependencyObjectCollection
{
    public DependencyObject AssociatedObject { get; private set; }

    public BehaviorCollection()
    {
        VectorChanged += (_, _) =>
        {
            if (AssociatedObject == null) return;
            foreach (var item in this)
                if (item is IBehavior b && b.AssociatedObject == null) b.Attach(AssociatedObject);
        };
    }

    public void Attach(DependencyObject associatedObject)
    {
        if (AssociatedObject == associatedObject) return;
        AssociatedObject = associatedObject;
        foreach (var item in this)
            (item as IBehavior)?.Attach(associatedObject);
    }

    public void Detach()
    {
        foreach (var item in this)
            (item as IBehavior)?.Detach();
        AssociatedObject = null;
    }
}

public sealed class ActionCollection : DependencyObjectCollection
{
}
