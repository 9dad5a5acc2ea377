/*
 * Shows a banner with a task's outcome, a title, a subtitle and a view button, and hides it after
 * six seconds unless it is dismissed sooner. Show fills in the text, stores the view callback and
 * restarts the countdown. Dismiss stops the timer, clears the callback, collapses the control and
 * raises Dismissed. The timer's Tick handler is detached on unload and reattached on load.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Pelbenor.ai.Languages;

namespace Pelbenor.ai.UI.UserControls;

public sealed partial class TaskNotificationUserControl : UserControl
{
    private const int AutoDismissSeconds = 6;

    private readonly DispatcherTimer _autoDismissTimer;
    private Action? _onView;

    private LanguageHelper MyLanguageHelper { get; } = App.GetService<LanguageHelper>();

    public Pelbenor.ai.Themes.Resource.ResourceProvider MyResourceProvider { get; } =
        App.GetService<Pelbenor.ai.Themes.Resource.ResourceProvider>();

    public bool IsShowing => Visibility == Visibility.Visible;

    public event EventHandler? Dismissed;

    public TaskNotificationUserControl()
    {
        InitializeComponent();

        _autoDismissTimer = new DispatcherTimer
        {
            Interval = TimeSpan.FromSeconds(AutoDismissSeconds)
        };
        _autoDismissTimer.Tick += OnAutoDismissTimerTick;

        Loaded += (_, _) =>
        {
            // Removing first keeps the handler from being attached twice, because the constructor
            // already added it before the first Loaded.
            _autoDismissTimer.Tick -= OnAutoDismissTimerTick;
            _autoDismissTimer.Tick += OnAutoDismissTimerTick;
            // Unloaded stopped the countdown; a banner still showing gets it back.
            if (IsShowing) _autoDismissTimer.Start();
        };

        Unloaded += (_, _) =>
        {
            _autoDismissTimer.Stop();
            _autoDismissTimer.Tick -= OnAutoDismissTimerTick;
        };
    }

    public void Show(bool success, string title, string subtitle, Action onView)
    {
        ViewButton.Content = success ? MyLanguageHelper.View_Result_ : MyLanguageHelper.View_Details_;
        TitleText.Text = title;
        SubtitleText.Text = subtitle;
        _onView = onView;
        Visibility = Visibility.Visible;

        // Stopping before starting restarts the interval, so a second Show on a visible banner
        // gets a full six seconds, not what was left of the first countdown.
        _autoDismissTimer.Stop();
        _autoDismissTimer.Start();
    }

    public void Dismiss()
    {
        // This guard makes repeat calls do nothing, so Dismissed fires once per shown banner even
        // if a close click and a tick both reach here.
        if (!IsShowing) return;

        _autoDismissTimer.Stop();
        _onView = null;
        Visibility = Visibility.Collapsed;
        Dismissed?.Invoke(this, EventArgs.Empty);
    }

    private void OnAutoDismissTimerTick(object? sender, object e) => Dismiss();

    private void ViewButton_Click(object sender, RoutedEventArgs e)
    {
        // The callback is copied first because Dismiss clears _onView, so the banner is already
        // collapsed when the action runs.
        var viewAction = _onView;
        Dismiss();
        viewAction?.Invoke();
    }

    private void CloseButton_Click(object sender, RoutedEventArgs e) => Dismiss();
}
