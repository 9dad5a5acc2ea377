/*
 * Shows a dismissable notification whose title, subtitle and primary button text come from a
 * caller-supplied provider, and re-reads that provider when a UI-language-changed message arrives.
 * Show stores the provider, callback and optional context key, then makes the control visible and
 * starts a 30-second auto-dismiss timer. Dismiss is reached by either button, the timer or
 * DismissIfContext; it clears the stored state, collapses the control and raises Dismissed.
 */
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Languages;
using Pelbenor.ai.Themes.Resource;

namespace Pelbenor.ai.UI.UserControls;

public sealed partial class MeetingNotificationUserControl : UserControl
{
    private const int AutoDismissSeconds = 30;

    private readonly DispatcherTimer _autoDismissTimer;

    private Action? _onPrimary;

    private Func<(string Title, string Subtitle, string PrimaryText)>? _contentProvider;

    private string? _contextKey;

    private LanguageHelper MyLanguageHelper { get; } = App.GetService<LanguageHelper>();

    public ResourceProvider MyResourceProvider { get; } = App.GetService<ResourceProvider>();

    public bool IsShowing => Visibility == Visibility.Visible;

    public event EventHandler? Dismissed;

    public MeetingNotificationUserControl()
    {
        InitializeComponent();

        // The timer repeats by default, but every tick calls Dismiss, which stops it, so it fires
        // once per Show.
        _autoDismissTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(AutoDismissSeconds) };
        _autoDismissTimer.Tick += OnAutoDismissTimerTick;

        WeakReferenceMessenger.Default.Register<UiLanguageChangedMessage>(
            this,
            (r, _) =>
            {
                ((MeetingNotificationUserControl)r).DispatcherQueue.TryEnqueue(
                    ((MeetingNotificationUserControl)r).OnUiLanguageChanged);
            });

        Unloaded += (_, _) =>
        {
            // Stopping the timer and unregistering on unload keeps the timer and messenger from
            // calling into an unloaded control.
            _autoDismissTimer.Stop();
            _autoDismissTimer.Tick -= OnAutoDismissTimerTick;
            WeakReferenceMessenger.Default.Unregister<UiLanguageChangedMessage>(this);
        };
    }

    public void Show(
        Func<(string Title, string Subtitle, string PrimaryText)> contentProvider,
        Action onPrimary,
        string? contextKey = null)
    {
        _contentProvider = contentProvider;
        ApplyContent();
        _onPrimary = onPrimary;
        _contextKey = contextKey;

        Visibility = Visibility.Visible;
        // Stop before Start restarts the full 30 seconds when Show replaces a notification that is
        // already visible, without raising Dismissed for the old one.
        _autoDismissTimer.Stop();
        _autoDismissTimer.Start();
    }

    private void ApplyContent()
    {
        if (_contentProvider is null)
        {
            return;
        }

        var (title, subtitle, primaryText) = _contentProvider();
        TitleText.Text = title;
        SubtitleText.Text = subtitle;
        PrimaryButton.Content = primaryText;
    }

    private void OnUiLanguageChanged()
    {
        if (IsShowing && _contentProvider is not null)
        {
            ApplyContent();
        }
    }

    public void Dismiss()
    {
        // Repeat calls do nothing, so Dismissed is raised once per shown notification.
        if (!IsShowing)
        {
            return;
        }

        _autoDismissTimer.Stop();
        _onPrimary = null;
        _contextKey = null;
        _contentProvider = null;
        Visibility = Visibility.Collapsed;
        // Raised after state is cleared, so a handler can call Show again.
        Dismissed?.Invoke(this, EventArgs.Empty);
    }

    public bool DismissIfContext(string contextKey)
    {
        // A notification shown without a key is never matched by a non-null key.
        if (!IsShowing || _contextKey != contextKey)
        {
            return false;
        }

        Dismiss();
        return true;
    }

    private void OnAutoDismissTimerTick(object? sender, object e)
    {
        Dismiss();
    }

    private void PrimaryButton_Click(object sender, RoutedEventArgs e)
    {
        // The callback is saved before Dismiss nulls the field, and runs afterwards so it can open
        // a new notification.
        var onPrimary = _onPrimary;
        Dismiss();
        onPrimary?.Invoke();
    }

    private void NotNowButton_Click(object sender, RoutedEventArgs e)
    {
        Dismiss();
    }
}
