/*
 * Holds one network check's title, description and icon glyph, plus its changeable status and
 * message. It turns the status into per-state visibilities, a flag for showing the message and an
 * InfoBar severity for binding. Changing Status raises every derived property again, and changing
 * MessageDetail raises HasMessageDetail again, so bindings stay current without extra calls.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace Pelbenor.ai.UI.Diagnostic;

/// <summary>
/// A single network diagnostic check and its status.
/// </summary>
public partial class NetworkDiagnosticItem : ObservableObject
{
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(PendingVisibility))]
    [NotifyPropertyChangedFor(nameof(RunningVisibility))]
    [NotifyPropertyChangedFor(nameof(SuccessVisibility))]
    [NotifyPropertyChangedFor(nameof(InfoVisibility))]
    [NotifyPropertyChangedFor(nameof(WarningVisibility))]
    [NotifyPropertyChangedFor(nameof(FailureVisibility))]
    [NotifyPropertyChangedFor(nameof(HasMessageDetail))]
    [NotifyPropertyChangedFor(nameof(MessageDetailSeverity))]
    private NetworkDiagnosticStatus _status;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HasMessageDetail))]
    private string _messageDetail = string.Empty;

    /// <summary>
    /// Title, description and glyph are fixed here; the glyph defaults to an empty string when
    /// omitted.
    /// </summary>
    public NetworkDiagnosticItem(string title, string description, string typeIconGlyph = "")
    {
        Title = title;
        Description = description;
        TypeIconGlyph = typeIconGlyph;
    }

    public string Title { get; }
    public string Description { get; }
    public string TypeIconGlyph { get; }

    /// <summary>
    /// Each visibility compares Status with a different value, so at most one of the six is Visible
    /// at a time.
    /// </summary>
    public Visibility PendingVisibility =>
        Status == NetworkDiagnosticStatus.Pending ? Visibility.Visible : Visibility.Collapsed;

    public Visibility RunningVisibility =>
        Status == NetworkDiagnosticStatus.Running ? Visibility.Visible : Visibility.Collapsed;

    public Visibility SuccessVisibility =>
        Status == NetworkDiagnosticStatus.Success ? Visibility.Visible : Visibility.Collapsed;

    public Visibility InfoVisibility =>
        Status == NetworkDiagnosticStatus.Info ? Visibility.Visible : Visibility.Collapsed;

    public Visibility WarningVisibility =>
        Status == NetworkDiagnosticStatus.Warning ? Visibility.Visible : Visibility.Collapsed;

    public Visibility FailureVisibility =>
        Status == NetworkDiagnosticStatus.Failure ? Visibility.Visible : Visibility.Collapsed;

    /// <summary>
    /// A message shows only when it is non-empty and the status is Info, Warning or Failure; a
    /// Success item with text still returns false.
    /// </summary>
    public bool HasMessageDetail =>
        !string.IsNullOrEmpty(MessageDetail) &&
        (Status == NetworkDiagnosticStatus.Info ||
         Status == NetworkDiagnosticStatus.Warning ||
         Status == NetworkDiagnosticStatus.Failure);

    /// <summary>
    /// Statuses other than Info, Warning and Failure fall back to Informational, though
    /// HasMessageDetail is false for them.
    /// </summary>
    public InfoBarSeverity MessageDetailSeverity => Status switch
    {
        NetworkDiagnosticStatus.Info => InfoBarSeverity.Informational,
        NetworkDiagnosticStatus.Warning => InfoBarSeverity.Warning,
        NetworkDiagnosticStatus.Failure => InfoBarSeverity.Error,
        _ => InfoBarSeverity.Informational
    };
}
