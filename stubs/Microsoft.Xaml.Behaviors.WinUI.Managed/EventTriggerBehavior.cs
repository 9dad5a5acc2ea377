// Stand-in for Microsoft.Xaml.Interactivity.EventTriggerBehavior and InvokeCommandAction (package
// Microsoft.Xaml.Behaviors.WinUI.Managed, not served here); not the real library.
using System.Reflection;
using System.Windows.Input;
using Microsoft.UI.Xaml;

namespace Microsoft.Xaml.Interactivity;

/// <summary>Runs its actions when the named event of the element is raised.</summary>
public sealed class EventTriggerBehavior : Trigger
{
    public static readonly DependencyProperty EventNameProperty = DependencyProperty.Register(
        nameof(EventName), typeof(string), typeof(EventTriggerBehavior), new PropertyMetadata("Loaded"));

    private EventInfo _event;
    private Delegate _handler;

    public string EventName
    {
        get => (string)GetValue(EventNameProperty);
        set => SetValue(EventNameProperty, value);
    }

    protected override void OnAttached()
    {
        // The event is looked up once, on attach, so a later change of EventName has no effect,
        // where the library moves the handler to the newly named event.
        _event = AssociatedObject.GetType().GetEvent(EventName);
        if (_event == null)
            throw new ArgumentException($"'{AssociatedObject.GetType().Name}' has no event '{EventName}'.");
        _handler = Delegate.CreateDelegate(_event.EventHandlerType, this,
            typeof(EventTriggerBehavior).GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance));
        _event.AddEventHandler(AssociatedObject, _handler);
    }

    protected override void OnDetaching()
    {
        if (_event != null && _handler != null) _event.RemoveEventHandler(AssociatedObject, _handler);
        _event = null;
        _handler = null;
    }

    private void OnEvent(object sender, object args) => Interaction.ExecuteActions(AssociatedObject, Actions, args);
}

/// <summary>Runs a command when its trigger fires.</summary>
public sealed class InvokeCommandAction : DependencyObject, IAction
{
    public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
        nameof(Command), typeof(ICommand), typeof(InvokeCommandAction), new PropertyMetadata(null));

    public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register(
        nameof(CommandParameter), typeof(object), typeof(InvokeCommandAction), new PropertyMetadata(null));

    public ICommand Command
    {
        get => (ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public object CommandParameter
    {
        get => GetValue(CommandParameterProperty);
        set => SetValue(CommandParameterProperty, value);
    }

    public object Execute(object sender, object parameter)
    {
        var command = Command;
        if (command == null) return false;
        var arg = CommandParameter ?? parameter;
        if (!command.CanExecute(arg)) return false;
        command.Execute(arg);
        return true;
    }
}
