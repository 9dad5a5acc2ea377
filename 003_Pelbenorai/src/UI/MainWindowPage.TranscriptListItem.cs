/*
 * Builds in code the list row for one transcript. The row is a root panel bound to the transcript,
 * holding a panel for the transcribing state and a details grid with the creation time, a bound
 * title and an actions button. Visibility and title are bindings against the root's DataContext,
 * so they follow later property changes, while the creation time is read once. Converters are
 * looked up in the page's resources first, then in the application's.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services.Interfaces;
using Pelbenor.ai.UI.Base;

namespace Pelbenor.ai.UI;

public sealed partial class MainWindowPage : BaseWindowPage, ISignInFlowHost
{
    /// <summary>
    /// Number of menu entries created for each row's actions flyout; each entry carries the
    /// transcript as its command parameter.
    /// </summary>
    private const int TranscriptMenuItemCount = 11;

    private StackPanel CreateTranscriptItem(Transcript transcript)
    {
        // The child bindings set no Source, so they resolve against this DataContext.
        var root = new StackPanel { DataContext = transcript };

        var transcribingPanel = new StackPanel();
        transcribingPanel.SetBinding(UIElement.VisibilityProperty, new Binding
        {
            Path = new PropertyPath(nameof(Transcript.IsTranscribing)),
            Mode = BindingMode.OneWay,
            Converter = FindConverter("BoolToVisibilityConverter")
        });
        root.Children.Add(transcribingPanel);

        var detailsGrid = new Grid();
        // Bound to the same flag as the transcribing panel, but through a different converter.
        detailsGrid.SetBinding(UIElement.VisibilityProperty, new Binding
        {
            Path = new PropertyPath(nameof(Transcript.IsTranscribing)),
            Mode = BindingMode.OneWay,
            Converter = FindConverter("BoolToCollapsedConverter")
        });

        // A null transcript gives empty text; this is a one-time copy, not a binding, so it does
        // not refresh.
        var createdAtText = new TextBlock
        {
            Text = transcript?.CreatedAt.ToString() ?? string.Empty
        };
        detailsGrid.Children.Add(createdAtText);

        var titleText = new TextBlock();
        titleText.SetBinding(TextBlock.TextProperty, new Binding
        {
            Path = new PropertyPath(nameof(Transcript.Title)),
            Mode = BindingMode.OneWay
        });
        detailsGrid.Children.Add(titleText);

        var actionsFlyout = new MenuFlyout();
        for (int i = 0; i < TranscriptMenuItemCount; i++)
        {
            actionsFlyout.Items.Add(new MenuFlyoutItem { CommandParameter = transcript });
        }
        detailsGrid.Children.Add(new Button { Flyout = actionsFlyout });

        root.Children.Add(detailsGrid);
        return root;
    }

    private IValueConverter FindConverter(string key)
    {
        // Page resources take precedence, and a key missing there is read from application
        // resources; the cast throws if the entry is not a converter.
        return Resources.ContainsKey(key)
            ? (IValueConverter)Resources[key]
            : (IValueConverter)Application.Current.Resources[key];
    }
}
