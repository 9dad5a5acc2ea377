/*
 * A WinUI control that searches the text of a bound TableView and steps through the matches. A
 * search starts when the search button is clicked or the search box loses focus; Enter and Escape
 * cause that loss of focus. Each search asks the target table for a new session, moves to the
 * first match and highlights it, and the previous and next buttons move within that session.
 * Setters raise PropertyChanged only when a value really changes, and edits to the search or
 * replace text make the two replace commands re-check whether they can run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Pelbenor.ai.UI.WordSetUI.Helper;
using Pelbenor.ai.Themes.Resource;
using WinUI.TableView;

namespace Pelbenor.ai.UI.WordSetUI;

public sealed partial class TableViewSearcher : UserControl, INotifyPropertyChanged
{
    private string searchText = string.Empty;

    private TableViewSearchSession? searchSession;

    private bool isMatchCase;

    private string replaceText = string.Empty;

    private IRelayCommand? replaceCommand;

    private IRelayCommand? replaceAllCommand;

    private ResourceProvider resProvider;

    public static readonly DependencyProperty TargetTableProperty =
        DependencyProperty.Register(nameof(TargetTable), typeof(TableView), typeof(TableViewSearcher),
            new PropertyMetadata(null));

    /// <summary>
    /// Backed by a dependency property so it can be bound in markup; it defaults to null, and
    /// searching does nothing until it is set.
    /// </summary>
    public TableView? TargetTable
    {
        get => (TableView?)GetValue(TargetTableProperty);
        set => SetValue(TargetTableProperty, value);
    }

    public TableViewSearchSession? SearchSession
    {
        get => searchSession;
        set => SetField(ref searchSession, value);
    }

    public string SearchText
    {
        get => searchText;
        set
        {
            // Only a real change refreshes the commands, so repeated identical assignments do no
            // extra work.
            if (SetField(ref searchText, value))
                RefreshCommandCanExecuteStatus();
        }
    }

    public bool IsMatchCase
    {
        get => isMatchCase;
        set => SetField(ref isMatchCase, value);
    }

    public string ReplaceText
    {
        get => replaceText;
        set
        {
            if (SetField(ref replaceText, value))
                RefreshCommandCanExecuteStatus();
        }
    }

    public IRelayCommand? ReplaceCommand
    {
        get => replaceCommand;
        set => SetField(ref replaceCommand, value);
    }

    public IRelayCommand? ReplaceAllCommand
    {
        get => replaceAllCommand;
        set => SetField(ref replaceAllCommand, value);
    }

    public ResourceProvider ResProvider
    {
        get => resProvider;
        set => this.SetField(ref resProvider, value);
    }

    public TableViewSearcher()
    {
        // Set before InitializeComponent, so it already holds a value when the markup is loaded.
        this.ResProvider = App.GetService<ResourceProvider>();
        this.InitializeComponent();
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    private void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string? propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    private bool SetField<T>(ref T field, T value, [System.Runtime.CompilerServices.CallerMemberName] string? propertyName = null)
    {
        // Uses the type's default comparer, so assigning "abc" twice raises PropertyChanged once
        // and returns false the second time.
        if (System.Collections.Generic.EqualityComparer<T>.Default.Equals(field, value)) return false;
        field = value;
        OnPropertyChanged(propertyName);
        return true;
    }

    private void RefreshCommandCanExecuteStatus()
    {
        ReplaceCommand?.NotifyCanExecuteChanged();
        ReplaceAllCommand?.NotifyCanExecuteChanged();
    }

    private void SearchBox_LostFocus(object sender, RoutedEventArgs e)
    {
        // Each loss of focus starts a new session and jumps back to the first match, even if the
        // text is unchanged.
        SearchButton_OnClick(sender, e);
    }

    private void SearchBox_KeyDown(object sender, KeyRoutedEventArgs e)
    {
        // These keys do not search directly; moving focus to RootGrid makes the box lose focus,
        // which runs the search. Marking the key handled stops it from being processed further.
        if (e.Key is Windows.System.VirtualKey.Enter or Windows.System.VirtualKey.Escape)
        {
            e.Handled = true;
            RootGrid.Focus(FocusState.Programmatic);
        }
    }

    private async void SearchButton_OnClick(object sender, RoutedEventArgs e)
    {
        if (this.TargetTable is null)
            return;

        // Cleared before the empty-text check, so even an empty search drops the current cell.
        this.TargetTable.CurrentCellSlot = null;

        var text = this.SearchBox.Text;
        // With empty text the previous SearchSession stays in place.
        if (string.IsNullOrEmpty(text))
            return;

        // Reads the box's live Text rather than the SearchText property, together with the
        // match-case flag.
        this.SearchSession =
            this.TargetTable.StartTextSearch(text, this.isMatchCase);

        this.SearchSession.MoveFirst();
        await this.SearchSession.HighlightCurrentAsync(true);

        RefreshCommandCanExecuteStatus();
    }

    private async void PreviousButton_OnClick(object sender, RoutedEventArgs e)
    {
        // Null until the first search with non-empty text.
        if (this.searchSession is null)
            return;

        this.searchSession.MovePrevious();
        await this.searchSession.HighlightCurrentAsync(true);
    }

    private async void NextButton_OnClick(object sender, RoutedEventArgs e)
    {
        if (this.searchSession is null)
            return;

        this.searchSession.MoveNext();
        await this.searchSession.HighlightCurrentAsync(true);
    }

    /// <summary>
    /// Turns a zero-based index into a one-based label; index 0 of 5 gives "1 / 5".
    /// </summary>
    public static string GetSearchResultText(int currentIndex, int count)
    {
        return $"{currentIndex + 1} / {count}";
    }
}
