// Stand-in for DevWinUI.DelegateCommand / IDelegateCommand (package DevWinUI, not served here);
// not the real library: an ICommand over a delegate.
using System.Windows.Input;

namespace DevWinUI;

public interface IDelegateCommand : ICommand
{
    void RaiseCanExecuteChanged();
}

public partial class DelegateCommand : IDelegateCommand
{
    private readonly Action<object> _execute;
    private readonly Func<object, bool> _canExecute;

    public DelegateCommand(Action<object> execute, Func<object, bool> canExecute = null)
    {
        _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        _canExecute = canExecute;
    }

    public event EventHandler CanExecuteChanged;

    public static DelegateCommand Create(Action execute) => new(_ => execute());

    /// <summary>A command that starts the asynchronous action and does not wait for it.</summary>
    public static DelegateCommand Create(Func<Task> execute) => new(async _ => await execute());

    public bool CanExecute(object parameter) => _canExecute?.Invoke(parameter) ?? true;

    public void Execute(object parameter) => _execute(parameter);

    public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
}
