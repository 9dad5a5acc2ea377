/*
 * Holds one diagnostic check's fixed title, description and icon with a changeable status, and
 * turns that status into per-state Visibility values and a failure flag for binding. Setting
 * Status raises change notifications for all five derived properties, so bound views refresh
 * together.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.UI.Xaml;

namespace Pelbenor.ai.UI.Diagnostic
{
    public partial class DiagnosticItem(string title, string description, string iconGlyph) : ObservableObject
    {
        public string Title { get; } = title;
        public string Description { get; } = description;

        public string IconGlyph { get; } = iconGlyph;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(PendingVisibility))]
        [NotifyPropertyChangedFor(nameof(RunningVisibility))]
        [NotifyPropertyChangedFor(nameof(SuccessVisibility))]
        [NotifyPropertyChangedFor(nameof(FailureVisibility))]
        [NotifyPropertyChangedFor(nameof(IsFailure))]
        private DiagnosticStatus _status;


        /// <summary>
        /// Each visibility tests one state, so with Status set to Running only RunningVisibility
        /// returns Visible.
        /// </summary>
        public Visibility PendingVisibility => Status == DiagnosticStatus.Pending ? Visibility.Visible : Visibility.Collapsed;

        public Visibility RunningVisibility => Status == DiagnosticStatus.Running ? Visibility.Visible : Visibility.Collapsed;

        public Visibility SuccessVisibility => Status == DiagnosticStatus.Success ? Visibility.Visible : Visibility.Collapsed;

        public Visibility FailureVisibility => Status == DiagnosticStatus.Failure ? Visibility.Visible : Visibility.Collapsed;


        /// <summary>
        /// Starts empty and notifies only itself; the derived properties do not depend on it.
        /// </summary>
        [ObservableProperty]
        private string _errorDetail = "";

        public bool IsFailure => Status == DiagnosticStatus.Failure;
    }
}
