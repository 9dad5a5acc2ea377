/*
 * Base for background-task list items. Subclasses report completion and failure, and the status
 * colour and its two brushes are recomputed from those two flags each time a binding reads them.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Media;
using Pelbenor.ai.Core.Messages;

namespace Pelbenor.ai.UI.BackgroundTaskManager;

public abstract class BackgroundTaskItemBase : ObservableObject
{
    /// <summary>
    /// Resolved from the service container on every read instead of being stored in the item.
    /// </summary>
    public Pelbenor.ai.Languages.LanguageHelper MyLanguageHelper => App.GetService<Pelbenor.ai.Languages.LanguageHelper>();

    public abstract bool IsCompleted { get; }
    public abstract bool IsFailed { get; }

    // Derived on each access via the shared palette. StatusForegroundBrush/StatusBackgroundBrush
    // feed the XAML bindings.
    private Windows.UI.Color StatusColor => StatusPalette.ColorFor(IsFailed, IsCompleted);

    /// <summary>
    /// A new SolidColorBrush is built on every read, so a binding shows a new colour only after it
    /// reads this property again.
    /// </summary>
    public Brush StatusForegroundBrush => new SolidColorBrush(StatusColor);

    public Brush StatusBackgroundBrush => StatusPalette.TintBrush(StatusColor);
}
