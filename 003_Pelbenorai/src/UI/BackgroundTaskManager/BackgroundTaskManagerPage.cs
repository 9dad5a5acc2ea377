/*
 * Shows background transcription and visual summary tasks in two tables whose columns are built in
 * code, so their headers can be re-translated at runtime. On load it builds both column sets,
 * passes the current theme to the view model and existing visual summary items, and clears the
 * badge counts. It also subscribes to UI language change messages, which rebuild each table's
 * columns while keeping their widths; unload unsubscribes and cleans up the view model. Each
 * context menu stores the row it opened on in a field that the matching click handlers read, and
 * double-tap finds the row by walking up the visual tree.
 */
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System;
using System.Collections.Generic;
using Pelbenor.ai.UI.Base;
using TableView = WinUI.TableView.TableView;
using TableViewColumn = WinUI.TableView.TableViewColumn;
using TableViewTemplateColumn = WinUI.TableView.TableViewTemplateColumn;
using TableViewTextColumn = WinUI.TableView.TableViewTextColumn;

namespace Pelbenor.ai.UI.BackgroundTaskManager;

public sealed partial class BackgroundTaskManagerPage : Microsoft.UI.Xaml.Controls.Page
{
  /// <summary>
  /// Created in the constructor before InitializeComponent, so it is already non-null when the page
  /// markup is built and when the Loaded handlers run.
  /// </summary>
  public BackgroundTaskManagerPageViewModel ViewModel { get; }
  /// <summary>
  /// Set from outside the page; in this file it is read only as the window argument for the visual
  /// summary export.
  /// </summary>
  public BaseWindow OwnerWindow { get; set; }

  /// <summary>
  /// Replaced on every transcription menu opening, and set to null when no row resolves, so a click
  /// never acts on a row from an earlier menu; the click handlers return early on null.
  /// </summary>
  private TranscriptionTaskItem? _contextRowItem;
  /// <summary>
  /// Visual summary counterpart of _contextRowItem, set by VisualSummaryRowFlyout_Opening and read
  /// by the three visual summary click handlers.
  /// </summary>
  private VisualSummaryTaskItem? _visualContextRowItem;

  // Track all column headers for translation
  private readonly List<(TableViewColumn Column, Func<Languages.LanguageHelper, string> HeaderSelector)>
    _transcriptionColumnHeaders = new();

  /// <summary>
  /// Stays in step with VisualSummaryTable.Columns: entries are appended only by
  /// AddVisualSummaryColumn and cleared together with the columns during a refresh.
  /// </summary>
  private readonly List<(TableViewColumn Column, Func<Languages.LanguageHelper, string> HeaderSelector)>
    _visualSummaryColumnHeaders = new();

  public BackgroundTaskManagerPage()
  {
    ViewModel = new BackgroundTaskManagerPageViewModel();
    this.InitializeComponent();
  }

  private void ThisPage_Loaded(object sender, RoutedEventArgs e)
  {
    // Both Init methods return early once their table has columns, so calling them here and again
    // from the table Loaded handlers builds each set only once, whichever event comes first.
    InitTranscriptionColumns();
    InitVisualSummaryColumns();

    // The theme is read once at load, so only the visual summary items present at this point get
    // IsDark.
    var darkTheme = ActualTheme == ElementTheme.Dark;
    ViewModel.IsDarkBadgeTheme = darkTheme;
    foreach (var item in ViewModel.VisualSummaryTasks)
      item.IsDark = darkTheme;
    // Opening the page marks every badge kind as seen. The language handler that follows uses the
    // recipient argument instead of capturing this, as the weak messenger expects. It also queues
    // the header rebuild on the page's own dispatcher, whatever thread sends the message.
    Core.Services.BatchJobBadgeTracker.Instance.MarkAllSeen();

    // Register for language change notifications
    WeakReferenceMessenger.Default.Register<Core.Messages.UiLanguageChangedMessage>(
      this,
      (r, _) => ((BackgroundTaskManagerPage)r).DispatcherQueue.TryEnqueue(((BackgroundTaskManagerPage)r).RefreshColumnHeaders));
  }

  private static void MarkTabSeen(string tag)
  {
    // Any tag other than "VisualSummary", including an unexpected one, is counted against file
    // transcription.
    var kind = tag == "VisualSummary"
      ? Core.Services.BatchJobBadgeTracker.TaskKind.VisualSummary
      : Core.Services.BatchJobBadgeTracker.TaskKind.FileTranscription;
    Core.Services.BatchJobBadgeTracker.Instance.MarkSeen(kind);
  }

  private async void ClearFinished_Click(object sender, RoutedEventArgs e)
  {
    var count = ViewModel.CurrentTabFinishedCount;
    // With no finished tasks in the current tab there is nothing to confirm, so no dialog appears.
    if (count == 0) return;
    var dialog = new Dialogs.MessageComfirmationDialog
    {
      XamlRoot = this.XamlRoot,
      RequestedTheme = this.ActualTheme
    };
    // The message is given as a lambda that returns a (title, body) pair; "%@" in the body becomes
    // the count, so with 3 finished tasks it reads with 3 in that place.
    dialog.SetMessage(() =>
    (
      ViewModel.MyLanguageHelper.Clear_finished_records_,
      ViewModel.MyLanguageHelper.Number_of_completed_and_failed_tasks_will_be_cleared_
        .Replace("%@", count.ToString())
    ));
    // If ShowAsync throws, the clear is dropped without telling the user and nothing is removed.
    try
    {
      await dialog.ShowAsync();
    }
    catch
    {
      return;
    }
    // IsOK is true only when the user confirmed the dialog; any other way of closing it leaves the
    // records in place.
    if (dialog.IsOK)
      ViewModel.ClearFinishedCommand.Execute(null);
  }

  private void ThisPage_Unloaded(object sender, RoutedEventArgs e)
  {
    // WeakReferenceMessenger throws when the same recipient registers twice for one message type,
    // so this unregister must run before the page can load again.
    WeakReferenceMessenger.Default.Unregister<Core.Messages.UiLanguageChangedMessage>(this);
    ViewModel.Cleanup();
  }

  private void TranscriptionTable_Loaded(object sender, RoutedEventArgs e)
  {
    InitTranscriptionColumns();
  }

  private void VisualSummaryTable_Loaded(object sender, RoutedEventArgs e)
  {
    InitVisualSummaryColumns();
  }

  private void RefreshColumnHeaders()
  {
    RefreshTranscriptionColumnHeaders();
    RefreshVisualSummaryColumnHeaders();
  }

  // ===== Transcription Table Columns =====

  private void InitTranscriptionColumns()
  {
    // The table is null until markup creates it. A non-empty Columns collection means the set is
    // already built, which is why a refresh has to clear the columns before calling this.
    if (TranscriptionTable == null || TranscriptionTable.Columns.Count > 0) return;

    // The star width lets the name column take whatever space the fixed-width columns leave.
    var nameColumn = new TableViewTemplateColumn
    {
      Width = new GridLength(1, GridUnitType.Star),
      CellTemplate = (Microsoft.UI.Xaml.DataTemplate)Resources["TranscriptionNameCellTemplate"]
    };
    AddTranscriptionColumn(nameColumn, lang => lang.File_Name_);

    var durationColumn = new TableViewTextColumn
    {
      Width = new GridLength(100),
      Binding = new Microsoft.UI.Xaml.Data.Binding { Path = new PropertyPath("Duration") }
    };
    AddTranscriptionColumn(durationColumn, lang => lang.Duration_);

    var languageColumn = new TableViewTextColumn
    {
      Width = new GridLength(150),
      Binding = new Microsoft.UI.Xaml.Data.Binding { Path = new PropertyPath("Language") }
    };
    AddTranscriptionColumn(languageColumn, lang => lang.Language_);

    var statusColumn = new TableViewTemplateColumn
    {
      Width = new GridLength(110),
      CellTemplate = (Microsoft.UI.Xaml.DataTemplate)Resources["TranscriptionStatusCellTemplate"]
    };
    AddTranscriptionColumn(statusColumn, lang => lang.Status_);

    var createdTimeColumn = new TableViewTextColumn
    {
      Width = new GridLength(180),
      Binding = new Microsoft.UI.Xaml.Data.Binding { Path = new PropertyPath("CreatedTime") }
    };
    AddTranscriptionColumn(createdTimeColumn, lang => lang.Created_);

    var elapsedColumn = new TableViewTextColumn
    {
      Width = new GridLength(100),
      Binding = new Microsoft.UI.Xaml.Data.Binding { Path = new PropertyPath("Elapsed") }
    };
    AddTranscriptionColumn(elapsedColumn, lang => lang.Elapsed_);
  }

  private void AddTranscriptionColumn(TableViewColumn column,
    Func<Languages.LanguageHelper, string> headerSelector)
  {
    // The header text comes from the current language now, and the selector is kept so the same
    // text can be looked up again later.
    column.Header = headerSelector(ViewModel.MyLanguageHelper);
    TranscriptionTable.Columns.Add(column);
    _transcriptionColumnHeaders.Add((column, headerSelector));
  }

  private void RefreshTranscriptionColumnHeaders()
  {
    if (TranscriptionTable == null || TranscriptionTable.Columns.Count == 0) return;

    // Widths are captured by index before clearing, because rebuilt columns start at their default
    // widths; a Duration column the user widened to 140 gets 140 back instead of 100.
    var widths = new List<GridLength>();
    foreach (var col in TranscriptionTable.Columns)
      widths.Add(col.Width);

    TranscriptionTable.Columns.Clear();
    // The header list must be cleared together with the columns, or rebuilding would append a
    // second set of entries.
    _transcriptionColumnHeaders.Clear();
    InitTranscriptionColumns();

    // Both counts bound the loop, so a column set that changed size between builds cannot index
    // out of range.
    for (var i = 0; i < widths.Count && i < TranscriptionTable.Columns.Count; i++)
      TranscriptionTable.Columns[i].Width = widths[i];
  }

  // ===== Visual Summary Table Columns =====

  private void InitVisualSummaryColumns()
  {
    // Same build-once guard as the transcription table.
    if (VisualSummaryTable == null || VisualSummaryTable.Columns.Count > 0) return;

    var nameColumn = new TableViewTemplateColumn
    {
      Width = new GridLength(1, GridUnitType.Star),
      CellTemplate = (Microsoft.UI.Xaml.DataTemplate)Resources["VisualSummaryNameCellTemplate"]
    };
    AddVisualSummaryColumn(nameColumn, lang => lang.Source_Record_);

    var typeColumn = new TableViewTextColumn
    {
      Width = new GridLength(150),
      Binding = new Microsoft.UI.Xaml.Data.Binding { Path = new PropertyPath("VisualType") }
    };
    AddVisualSummaryColumn(typeColumn, lang => lang.Type_);

    var statusColumn = new TableViewTemplateColumn
    {
      Width = new GridLength(140),
      CellTemplate = (Microsoft.UI.Xaml.DataTemplate)Resources["VisualSummaryStatusCellTemplate"]
    };
    AddVisualSummaryColumn(statusColumn, lang => lang.Status_);

    var createdTimeColumn = new TableViewTextColumn
    {
      Width = new GridLength(180),
      Binding = new Microsoft.UI.Xaml.Data.Binding { Path = new PropertyPath("CreatedTime") }
    };
    AddVisualSummaryColumn(createdTimeColumn, lang => lang.Created_);

    var elapsedColumn = new TableViewTextColumn
    {
      Width = new GridLength(100),
      Binding = new Microsoft.UI.Xaml.Data.Binding { Path = new PropertyPath("Elapsed") }
    };
    AddVisualSummaryColumn(elapsedColumn, lang => lang.Elapsed_);
  }

  private void AddVisualSummaryColumn(TableViewColumn column,
    Func<Languages.LanguageHelper, string> headerSelector)
  {
    column.Header = headerSelector(ViewModel.MyLanguageHelper);
    VisualSummaryTable.Columns.Add(column);
    _visualSummaryColumnHeaders.Add((column, headerSelector));
  }

  private void RefreshVisualSummaryColumnHeaders()
  {
    if (VisualSummaryTable == null || VisualSummaryTable.Columns.Count == 0) return;

    var widths = new List<GridLength>();
    foreach (var col in VisualSummaryTable.Columns)
      widths.Add(col.Width);

    VisualSummaryTable.Columns.Clear();
    _visualSummaryColumnHeaders.Clear();
    // Rebuilding reads the headers through the selectors again, so they pick up the new language;
    // the loop below then restores the widths saved by index.
    InitVisualSummaryColumns();

    for (var i = 0; i < widths.Count && i < VisualSummaryTable.Columns.Count; i++)
      VisualSummaryTable.Columns[i].Width = widths[i];
  }

  private void TaskSelectorBar_SelectionChanged(SelectorBar sender, SelectorBarSelectionChangedEventArgs args)
  {
    // A selection without a string Tag, such as a cleared selection, is ignored and leaves the
    // current tab unchanged.
    if (sender.SelectedItem?.Tag is not string tag) return;
    ViewModel.CurrentTabTag = tag;
    MarkTabSeen(tag);
  }

  // Resolve the row whose context menu was just opened; falls back to the selected row.
  private TranscriptionTaskItem? ResolveContextRow(object? sender)
  {
    // The flyout's Target is the element it opened on, and its DataContext is that element's row.
    // Otherwise the selected row is used, which gives null when nothing of this type is selected.
    if (sender is MenuFlyout flyout && flyout.Target?.DataContext is TranscriptionTaskItem row)
      return row;
    return TranscriptionTable.SelectedItem as TranscriptionTaskItem;
  }

  // Returns true if the main window's page is currently transcribing.
  private static bool IsMainTranscribing => App.MainWindow?.MainPage?.IsTranscribing ?? false;

  private void TranscriptionRowFlyout_Opening(object sender, object e)
  {
    var row = ResolveContextRow(sender);
    _contextRowItem = row;

    // With no row, every item is hidden and the flyout is closed, so no empty menu appears.
    if (row == null)
    {
      TranscriptionShowMenuItem.Visibility = Visibility.Collapsed;
      TranscriptionRestoreMenuItem.Visibility = Visibility.Collapsed;
      TranscriptionDeleteMenuItem.Visibility = Visibility.Collapsed;
      (sender as MenuFlyout)?.Hide();
      return;
    }

    var hasTranscript = ViewModel.TranscriptExistsForTranscription(row);

    // Show needs a completed task with an existing transcript, and no transcription running in the
    // main window; the double-tap handler checks the same three conditions.
    TranscriptionShowMenuItem.Visibility = row.IsCompleted && hasTranscript && !IsMainTranscribing ? Visibility.Visible : Visibility.Collapsed;
    TranscriptionRestoreMenuItem.Visibility = ViewModel.CanRestoreTranscription(row) ? Visibility.Visible : Visibility.Collapsed;
    TranscriptionDeleteMenuItem.Visibility = row.CanDelete ? Visibility.Visible : Visibility.Collapsed;

    // If no item qualifies for this row, the flyout is closed instead of showing an empty menu.
    if (TranscriptionShowMenuItem.Visibility == Visibility.Collapsed &&
        TranscriptionRestoreMenuItem.Visibility == Visibility.Collapsed &&
        TranscriptionDeleteMenuItem.Visibility == Visibility.Collapsed)
      (sender as MenuFlyout)?.Hide();
  }

  private void TranscriptionShow_Click(object sender, RoutedEventArgs e)
  {
    if (_contextRowItem == null) return;
    ViewModel.ShowTranscriptForTranscription(_contextRowItem);
  }

  private void TranscriptionRestore_Click(object sender, RoutedEventArgs e)
  {
    if (_contextRowItem == null) return;
    ViewModel.RestoreTranscription(_contextRowItem);
  }

  private void TranscriptionDelete_Click(object sender, RoutedEventArgs e)
  {
    if (_contextRowItem == null) return;
    ViewModel.RemoveTranscription(_contextRowItem);
  }

  private VisualSummaryTaskItem? ResolveVisualSummaryContextRow(object? sender)
  {
    if (sender is MenuFlyout flyout && flyout.Target?.DataContext is VisualSummaryTaskItem row)
      return row;
    return VisualSummaryTable.SelectedItem as VisualSummaryTaskItem;
  }

  private void VisualSummaryRowFlyout_Opening(object sender, object e)
  {
    var row = ResolveVisualSummaryContextRow(sender);
    _visualContextRowItem = row;

    if (row == null)
    {
      VisualSummaryShowMenuItem.Visibility = Visibility.Collapsed;
      VisualSummaryExportMenuItem.Visibility = Visibility.Collapsed;
      VisualSummaryDeleteMenuItem.Visibility = Visibility.Collapsed;
      (sender as MenuFlyout)?.Hide();
      return;
    }

    ViewModel.TranscriptExists(row);
    var hasResultImage = ViewModel.HasResultImage(row);
    var hasDisplayableVisualNote = ViewModel.HasDisplayableVisualNote(row);

    // Show uses the displayable-note check, while Export depends only on a result image being
    // present, so a row can offer Export without Show.
    VisualSummaryShowMenuItem.Visibility = row.IsCompleted && hasDisplayableVisualNote && !IsMainTranscribing
      ? Visibility.Visible : Visibility.Collapsed;
    VisualSummaryExportMenuItem.Visibility = hasResultImage ? Visibility.Visible : Visibility.Collapsed;
    VisualSummaryDeleteMenuItem.Visibility = row.CanDelete ? Visibility.Visible : Visibility.Collapsed;

    if (VisualSummaryShowMenuItem.Visibility == Visibility.Collapsed &&
        VisualSummaryExportMenuItem.Visibility == Visibility.Collapsed &&
        VisualSummaryDeleteMenuItem.Visibility == Visibility.Collapsed)
      (sender as MenuFlyout)?.Hide();
  }

  private void VisualSummaryShow_Click(object sender, RoutedEventArgs e)
  {
    if (_visualContextRowItem == null) return;
    ViewModel.ShowVisualSummaryRecord(_visualContextRowItem);
  }

  private async void VisualSummaryExport_Click(object sender, RoutedEventArgs e)
  {
    if (_visualContextRowItem == null) return;
    // OwnerWindow is passed through to the export; this handler does not check it for null.
    await ViewModel.ExportVisualSummaryAsync(_visualContextRowItem, OwnerWindow);
  }

  private void VisualSummaryDelete_Click(object sender, RoutedEventArgs e)
  {
    if (_visualContextRowItem == null) return;
    ViewModel.RemoveVisualSummary(_visualContextRowItem);
  }

  // Walk up the visual tree from the tapped element to the first element whose DataContext is a row item.
  private static T? ResolveDoubleTappedRow<T>(object originalSource) where T : class
  {
    // The walk starts at the tapped element and climbs through its parents until it reaches the
    // root. It returns the nearest ancestor whose DataContext is a T, or null when none is found.
    for (var element = originalSource as DependencyObject;
         element != null;
         element = Microsoft.UI.Xaml.Media.VisualTreeHelper.GetParent(element))
    {
      if (element is FrameworkElement fe && fe.DataContext is T row)
        return row;
    }
    return null;
  }

  private void TranscriptionTable_DoubleTapped(object sender, Microsoft.UI.Xaml.Input.DoubleTappedRoutedEventArgs e)
  {
    var row = ResolveDoubleTappedRow<TranscriptionTaskItem>(e.OriginalSource);
    if (row == null) return;

    // A double-tap on a row that fails any of these checks does nothing, and no message is shown.
    if (row.IsCompleted && ViewModel.TranscriptExistsForTranscription(row) && !IsMainTranscribing)
      ViewModel.ShowTranscriptForTranscription(row);
  }

  private void VisualSummaryTable_DoubleTapped(object sender, Microsoft.UI.Xaml.Input.DoubleTappedRoutedEventArgs e)
  {
    var row = ResolveDoubleTappedRow<VisualSummaryTaskItem>(e.OriginalSource);
    if (row == null) return;

    // These are the same conditions that make the Show item visible in the visual summary context
    // menu.
    if (row.IsCompleted && ViewModel.HasDisplayableVisualNote(row) && !IsMainTranscribing)
      ViewModel.ShowVisualSummaryRecord(row);
  }
}
