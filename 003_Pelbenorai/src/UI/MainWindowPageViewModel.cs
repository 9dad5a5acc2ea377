/*
 * Backs the main window: it holds the full transcript history, a filtered and sorted view of it,
 * the current selection, and commands to delete, export, auto-title, sort, split and merge
 * records. Messenger updates are saved through MyLibraryService when the transcript is in
 * HistoryItems, and sort messages move a single row in place. FilterAndSortRecords rebuilds the
 * view from HistoryItems, then ApplySorting swaps in a sorted copy, and callers restore the
 * selection by Uuid. MyLibraryService is set only by ReloadLibraryService, so that call must come
 * before any handler or command that uses it. Split and merge share one flow: progress dialog,
 * edit, add results, refresh, then optional deletion of the originals.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using NLog;
using Pelbenor.ai.Core.Enums;
using Pelbenor.ai.Core.Features.FileTranscriptionModule.Interfaces;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Core.Services.Interfaces;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.Dialogs;
using com.dormetro.windows.license.enums;
using com.dormetro.windows.license.utils;

namespace Pelbenor.ai.UI;

public partial class MainWindowPageViewModel : BaseWindowPageViewModel,
    IRecipient<UpdateTranscriptMessage>,
    IRecipient<UpdateTranscriptDetailDataMessage>,
    IRecipient<UpdateTranscriptAllMessage>,
    IRecipient<UpdateHistoryRecordSortMessage>,
    IRecipient<ThemeChangedMessage>
{
    /// <summary>
    /// Badge state for background tasks; the three Show…Dot properties derive from it, and each is
    /// true for exactly one non-None value.
    /// </summary>
    public enum TaskBadgeKind
    {
        None,
        InProgress,
        Failed,
        Completed
    }

    /// <summary>
    /// Assigned only in ReloadLibraryService; the message handlers, delete, export and edit flows
    /// all use it.
    /// </summary>
    private LibraryService     MyLibraryService  {get; set;}
    public PelbenorPlanEngine     MyPelbenorPlanEngine { get;}
    public AppSettings         MyAppSettings     { get; }
    public RuntimeSettings     MyRuntimeSettings { get; }
    
    [ObservableProperty]
    bool _isShowTitleToolbox = false;

    [ObservableProperty]
    bool _isShowTitleFontResizer = false;

    [ObservableProperty]
    bool isShowSidebar = true;
    
    [ObservableProperty]
    bool _isRecording = false;

    [ObservableProperty]
    LicensePortalApiSiteEnum _apiSite = LicensePortalApiSiteEnum.Production;
    
    [ObservableProperty]
    bool _canCheckUpdateManual = false;
    
    [ObservableProperty]
    bool _licenseInformationPageVisible = false;
    
    /// <summary>
    /// The full history list. When FilterText is empty, FilterAndSortRecords briefly points
    /// FilterMyRecordModels at this same instance, before ApplySorting replaces it with a new
    /// collection.
    /// </summary>
    [ObservableProperty]
    ObservableCollection<Transcript> _historyItems = new();
    
    [ObservableProperty]
    Transcript? _selectedHistoryItem;
    
    /// <summary>
    /// -1 means no history row is selected. This property and SelectedModeIndex clear each other
    /// through their change handlers, so at most one of them is non-negative after a user
    /// selection.
    /// </summary>
    [ObservableProperty]
    int _selectedHistoryIndex = -1;

    [ObservableProperty]
    int _selectedModeIndex = 0; // -1, 0, 1

    [ObservableProperty]
    bool _isDebugMode = false;
    
    /// <summary>
    /// Left unset by the constructor; FilterAndSortRecords or ApplySorting gives it a value.
    /// Sorting always assigns a new collection instead of reordering in place.
    /// </summary>
    [ObservableProperty]
    ObservableCollection<Transcript> _filterMyRecordModels;

    [ObservableProperty]
    bool _hasSelectedMultipleItems = false;

    [ObservableProperty]
    string _filterText = "";

    [ObservableProperty]
    bool _isAscending = true;

    [ObservableProperty]
    SortCategory _currentSortCategory = SortCategory.CreatedTime;

    /// <summary>
    /// Changing the badge raises change notifications for all three dot properties, so bindings to
    /// ShowFailedDot, ShowInProgressDot and ShowCompletedDot refresh together.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(ShowFailedDot))]
    [NotifyPropertyChangedFor(nameof(ShowInProgressDot))]
    [NotifyPropertyChangedFor(nameof(ShowCompletedDot))]
    TaskBadgeKind _taskBadgeState = TaskBadgeKind.None;

    [ObservableProperty]
    bool _canMergeSelectedTranscripts = false;

    [ObservableProperty]
    bool _isWelcomeMessageDisplayed = false;

    /// <summary>
    /// Evaluated through PackageHelper on every read; the value is not cached.
    /// </summary>
    public bool IsPackagedMode => PackageHelper.IsAppPackaged();

    public MainWindowPageViewModel()
    {
        MyAppSettings     = App.GetService<AppSettings>();
        MyPelbenorPlanEngine = App.GetService<PelbenorPlanEngine>();
        MyRuntimeSettings = App.GetService<RuntimeSettings>();
        InitializeHistoryObservables();
        // Manual update checks are offered for store installs, or for unpackaged installs when the
        // plan engine enables auto update. Packaged installs from outside the store get false.
        CanCheckUpdateManual      = PackageHelper.IsFromMsStore() || (!PackageHelper.IsAppPackaged() && MyPelbenorPlanEngine.EnableAutoUpdate) ;
        LicenseInformationPageVisible = false;
    }

    /// <summary>
    /// Selecting a history row sets the mode index to -1. The mode handler returns early on
    /// negative values, so the two handlers do not bounce back and forth. Example: index 2 sets
    /// mode -1, and the font resizer is shown.
    /// </summary>
    partial void OnSelectedHistoryIndexChanged(int oldValue, int newValue)
    {
        if (newValue < 0) return;
        SelectedModeIndex = -1;
        IsShowTitleFontResizer = true;
    }

    /// <summary>
    /// Choosing a mode clears the history selection to -1, which the history handler ignores. The
    /// font resizer appears for every mode except 0; for example, mode 1 shows it and mode 0 hides
    /// it.
    /// </summary>
    partial void OnSelectedModeIndexChanged(int oldValue, int newValue)
    {
        if (newValue < 0) return;
        SelectedHistoryIndex = -1;
        IsShowTitleFontResizer = newValue != 0;
    }

    /// <summary>
    /// Resolves the library service from the app container again, replacing any earlier instance
    /// used by the handlers and commands.
    /// </summary>
    public void ReloadLibraryService()
    {
        MyLibraryService = App.GetService<LibraryService>();
    }
    
    /// <summary>
    /// 處理更新記錄訊息
    /// </summary>
    public async void Receive(UpdateTranscriptMessage m)
    {
        try
        {
            if (HistoryItems.Contains(m.Value)) {
                await MyLibraryService.UpdateTranscriptAsync(m.Value);
            }
        }
        catch (Exception ex)
        {
            App.LogException(ex, "Receive(UpdateTranscriptMessage)");
        }
    }

    /// <summary>
    /// 處理更新記錄詳細內容訊息
    /// </summary>
    public async void Receive(UpdateTranscriptDetailDataMessage m)
    {
        // Saves only the detail data of a transcript that is in HistoryItems; failures are logged,
        // not rethrown.
        try
        {
            if (HistoryItems.Contains(m.Value)) {
                await MyLibraryService.UpdateTranscriptDetailDataAsync(m.Value);
            }
        }
        catch (Exception ex)
        {
            App.LogException(ex, "Receive(UpdateTranscriptDetailDataMessage)");
        }
    }

    /// <summary>
    /// 處理完整更新訊息（同時更新記錄和詳細內容）
    /// </summary>
    public async void Receive(UpdateTranscriptAllMessage m)
    {
        try
        {
            // Saves the record first, then its detail data. If the first save throws, the detail
            // save is skipped and the exception is logged.
            if (HistoryItems.Contains(m.Value)) {
                await MyLibraryService.UpdateTranscriptAsync(m.Value);
                await MyLibraryService.UpdateTranscriptDetailDataAsync(m.Value);
            }
        }
        catch (Exception ex)
        {
            App.LogException(ex, "Receive(UpdateTranscriptAllMessage)");
        }
    }

    /// <summary>
    /// Runs synchronously on the caller's thread and repositions the row through
    /// UpdateSelectRecordIndex, but only for transcripts held in HistoryItems.
    /// </summary>
    public void Receive(UpdateHistoryRecordSortMessage m)
    {
        try
        {
            if (HistoryItems.Contains(m.Value)) {
                UpdateSelectRecordIndex(m.Value);
            }
        }
        catch (Exception ex)
        {
            App.LogException(ex, "Receive(UpdateHistoryRecordSortMessage)");
        }
    }

    /// <summary>
    /// Returns the first transcript with a matching Uuid, or null when there is no match or
    /// HistoryItems is null.
    /// </summary>
    public Transcript? FindHistoryItemByUuid(string uuid)
    {
        return HistoryItems?.FirstOrDefault(t => t.Uuid == uuid);
    }

    void InitializeHistoryObservables()
    {
    }

    /// <summary>
    /// Lower-cases only the source, so callers must pass text already lower-cased, as
    /// IsMatchSearchCriteria's callers do with FilterText.ToLower(). A null or empty source never
    /// matches.
    /// </summary>
    private bool ContainsText(string source, string text) {
        return !string.IsNullOrEmpty(source) && source.ToLower().Contains(text);
    }

    /// <summary>
    /// True only while UpdateSelectRecordIndex changes the filtered collection; the finally block
    /// resets it even when an exception occurs.
    /// </summary>
    public bool IsReorderingHistory { get; private set; }

    // Helper to insert without triggering full sort
    public void UpdateSelectRecordIndex(Transcript transcript) {
        // Moves the filtered list by one item instead of rebuilding it. Matching and present: the
        // selected row moves to its sorted slot. Matching and absent: the transcript is inserted
        // at its sorted position and selected. Present but no longer matching: it is removed.
        // Neither: nothing changes. An empty or unset list is left alone.
        if(FilterMyRecordModels == null || FilterMyRecordModels.Count == 0) return;
        

        // Captured before any change, so the selected row's current slot can be compared with its
        // slot in the re-sorted copy.
        int oldIndex = SelectedHistoryItem != null ? FilterMyRecordModels.IndexOf(SelectedHistoryItem) : -1;
        bool isMatch = IsMatchSearchCriteria(transcript, FilterText.ToLower());
        // Membership is tested by Uuid, so an equal record held as a different instance still
        // counts as contained.
        Transcript? isContained = FilterMyRecordModels.FirstOrDefault(x => x.Uuid == transcript.Uuid);
        if (!isMatch && isContained == null) return;


        try {
            IsReorderingHistory = true;
            // Only the selected row is moved. Example: the selected row sits at index 3, and the
            // re-sorted copy puts it at 0, so it is removed at 3 and inserted at 0. A changed row
            // that is not selected keeps its position.
            if (isMatch && isContained != null) {//更新

                List<Transcript> sortedItems = FilterMyRecordModels.ToList();
                // Descending on a bool puts transcribing rows (true) first; the chosen category
                // then sorts within each group. This mirrors ApplySorting.
                var G = sortedItems.OrderByDescending(x => x.IsTranscribing);
                switch (CurrentSortCategory) {
                    case SortCategory.Title:
                        sortedItems = IsAscending ? G.ThenBy(x => x.Title).ToList() : G.ThenByDescending(x => x.Title).ToList();
                        break;
                    case SortCategory.CreatedTime:
                        sortedItems = IsAscending ? G.ThenBy(x => x.CreatedAt).ToList() : G.ThenByDescending(x => x.CreatedAt).ToList();
                        break;
                    case SortCategory.ModifiedTime:
                        // Ascending puts never-modified rows (HasValue false) before modified ones
                        // and then orders by ModifiedAt, falling back to CreatedAt. Descending
                        // reverses both keys, so modified rows come first.
                        sortedItems = IsAscending ? G.ThenBy(x => x.ModifiedAt.HasValue).ThenBy(x => x.ModifiedAt ?? x.CreatedAt).ToList() : G.ThenByDescending(x => x.ModifiedAt.HasValue).ThenByDescending(x => x.ModifiedAt ?? x.CreatedAt).ToList();
                        break;
                }
                if (SelectedHistoryItem != null && oldIndex >= 0) {
                    int newIndex = sortedItems.IndexOf(SelectedHistoryItem);
                    if (newIndex != oldIndex) {
                        Transcript item = FilterMyRecordModels[oldIndex];
                        FilterMyRecordModels.RemoveAt(oldIndex);
                        FilterMyRecordModels.Insert(newIndex, item);
                        // Re-assigns the moved item so the selection points at it again after the
                        // remove and insert.
                        SelectedHistoryItem = item;
                    }
                }
            } else {
                if (isMatch) {//新加入
                    // Find correct sorted position
                    int insertIndex = FindInsertIndex( transcript);
                    FilterMyRecordModels.Insert(insertIndex, transcript);
                    SelectedHistoryItem = transcript;
                } else {//移除
                    FilterMyRecordModels.Remove(transcript);
                }
            }
        }
        finally {
            IsReorderingHistory = false;
        }
    }

    /// <summary>
    /// searchText must already be lower-case. Checks the title, summary, note and every sentence
    /// text, and stops at the first hit. An empty search matches everything. Without DetailData,
    /// only the title is checked.
    /// </summary>
    private bool IsMatchSearchCriteria(Transcript recordItem, string searchText) {
        if (string.IsNullOrEmpty(searchText)) return true;

        // 比對標題
        if (ContainsText(recordItem.Title, searchText))
            return true;

        if (recordItem.DetailData == null) return false;

        // 比對摘要
        if (ContainsText(recordItem.DetailData.Summary, searchText))
            return true;

        // 比對重點
        if (ContainsText(recordItem.DetailData.Note, searchText))
            return true;

        // 比對逐字稿內容
        if (recordItem.DetailData.Sentences != null && recordItem.DetailData.Sentences.Count > 0) {
            for (int j = 0; j < recordItem.DetailData.Sentences.Count; j++) {
                if (ContainsText(recordItem.DetailData.Sentences[j].Text, searchText))
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Linear scan that returns the first index the new transcript should precede. A transcribing
    /// transcript goes before the first non-transcribing row. A non-transcribing one skips every
    /// transcribing row, because neither if applies to it.
    /// </summary>
    private int FindInsertIndex(Transcript newTranscript) {
        if (FilterMyRecordModels.Count == 0) {
            return 0;
        }
        for (int i = 0; i < FilterMyRecordModels.Count; i++) {
            Transcript t = FilterMyRecordModels[i];

            if (newTranscript.IsTranscribing && !t.IsTranscribing) {
                return i;
            }

            if (newTranscript.IsTranscribing == t.IsTranscribing) {

                // Ties leave comparison at 0, so insertHere stays false and the new item lands
                // after equal items. Example: ascending CreatedTime list 10:00, 11:00, 12:00 and a
                // new 11:30 gives comparisons 1, 1, -1, so it is inserted at index 2.
                int comparison = 0;
                switch (CurrentSortCategory) {
                    case SortCategory.Title:
                        comparison = string.Compare(newTranscript.Title, t.Title);
                        break;
                    case SortCategory.CreatedTime:
                        if (newTranscript.CreatedAt < t.CreatedAt) comparison = -1;
                        else if (newTranscript.CreatedAt > t.CreatedAt) comparison = 1;
                        else comparison = 0;
                        break;
                    case SortCategory.ModifiedTime:
                        // Compares each row's effective date, ModifiedAt when present and
                        // CreatedAt otherwise.
                        DateTime? date1 = newTranscript.ModifiedAt.HasValue ? newTranscript.ModifiedAt : newTranscript.CreatedAt;
                        DateTime? date2 = t.ModifiedAt.HasValue ? t.ModifiedAt : t.CreatedAt;
                        
                        if (date1 < date2) comparison = -1;
                        else if (date1 > date2) comparison = 1;
                        else comparison = 0;
                        break;
                }

                // 應用排序方向
                bool insertHere = false;
                // Ascending inserts before the first strictly later or greater row; descending
                // inserts before the first strictly earlier or smaller row.
                if (IsAscending && comparison < 0) insertHere = true;
                if (!IsAscending && comparison > 0) insertHere = true;

                if (insertHere) return i;
            }
        }
        // No earlier slot was found, so the item is appended at the end.
        return FilterMyRecordModels.Count;
    }


    /// <summary>
    /// The selected Uuid is remembered because sorting assigns a new collection. Afterward the
    /// selection becomes the row with the same Uuid, or null if the filter dropped it. If the
    /// result is empty, the selection is left untouched.
    /// </summary>
    public void FilterAndSortRecords() {

        string? oldSelectUuid = null;
        if (SelectedHistoryItem != null) {
            oldSelectUuid = SelectedHistoryItem.Uuid;
        }


        // 1. 初始篩選
        if (FilterText == "" ) {
            // No search text: the whole history is used. ApplySorting then replaces it with a
            // sorted copy, so HistoryItems itself is never reordered.
            FilterMyRecordModels = HistoryItems;
        } else {
            string lowerKeyword = FilterText.ToLower();
            ObservableCollection<Transcript> filteredCollection = new();

            foreach (Transcript recordItem in HistoryItems) {
                // Transcribing rows are kept whatever the search text, so in-progress work stays
                // visible while filtering.
                if (recordItem.IsTranscribing || IsMatchSearchCriteria(recordItem, lowerKeyword)) {
                    filteredCollection.Add(recordItem);
                }
            }
            FilterMyRecordModels = filteredCollection;
        }

        // 2. 執行外部排序方法
        ApplySorting();
        if (oldSelectUuid != null) {
            if(FilterMyRecordModels != null && FilterMyRecordModels.Count > 0){
                var transcript = FilterMyRecordModels.FirstOrDefault(x => x.Uuid == oldSelectUuid);
                SelectedHistoryItem = transcript;
            }
        }
    }

    /// <summary>
    /// Sorts a copy and assigns a new ObservableCollection, so bound lists get one whole-collection
    /// change. Transcribing rows go first, then Title, CreatedTime or ModifiedTime in the current
    /// direction. Any other category leaves the collection as it was.
    /// </summary>
    public void ApplySorting()
    {
        List<Transcript> sortedItems = FilterMyRecordModels.ToList();

        List<Transcript>? results = null;

        var G = sortedItems.OrderByDescending(x => x.IsTranscribing);

        switch (CurrentSortCategory)
        {
            case SortCategory.Title:
                results = IsAscending ? G.ThenBy(x => x.Title).ToList() : G.ThenByDescending(x => x.Title).ToList();
                break;
            case SortCategory.CreatedTime:
                results = IsAscending ? G.ThenBy(x => x.CreatedAt).ToList() : G.ThenByDescending(x => x.CreatedAt).ToList();
                break;
            case SortCategory.ModifiedTime:
                results = IsAscending ? G.ThenBy(x => x.ModifiedAt.HasValue).ThenBy(x => x.ModifiedAt ?? x.CreatedAt).ToList() : G.ThenByDescending(x => x.ModifiedAt.HasValue).ThenByDescending(x => x.ModifiedAt ?? x.CreatedAt).ToList();
                break;
        }
        if (results != null) {

            FilterMyRecordModels = new ObservableCollection<Transcript>(results);
        }
        

    }

    /// <summary>
    /// After confirmation, deletes every selected row. The index of the last entry in SelectedItems
    /// is recorded before deletion and reused afterward, so the selection moves to the row now at
    /// that position. Example: the last selected row is index 5, and after deletion six rows
    /// remain, so index 5 is selected.
    /// </summary>
    [RelayCommand]
    private async Task OnDeleteSelectedItems(ListView listView)
    {
        MainWindow window = App.MainWindow;
        MessageComfirmationDialog confirmationDialog = new()
        {
            RequestedTheme = window.ActiveTheme,
            XamlRoot = window.Content.XamlRoot,
        };
        confirmationDialog.SetMessage(() => (
            MyLanguageHelper.Are_you_sure_you_want_to_delete_the_selected_records_,
            MyLanguageHelper.Upon_confirmation__the_system_will_simultaneously_delete_the_aud_
        ));
        // Exceptions from showing the dialog are swallowed; whether to continue depends only on
        // IsOK afterward.
        try
        {
            await confirmationDialog.ShowAsync();
        }catch (Exception) {}

        if(confirmationDialog.IsOK == false){
            return;
        }
        List<Transcript> items = listView.SelectedItems.Cast<Transcript>().ToList();
        int lastItemIndex = FilterMyRecordModels.IndexOf(items.Last());
        await MyLibraryService.DeleteTranscriptsAsync(items);
        FilterAndSortRecords();

        // If the old index is past the end, the first row is selected. An empty list switches to
        // mode 0, which also clears the history index.
        if (FilterMyRecordModels.Count > 0) {
            if (lastItemIndex < FilterMyRecordModels.Count) {
                SelectedHistoryItem = FilterMyRecordModels[lastItemIndex];
            } else {
                SelectedHistoryItem = FilterMyRecordModels[0];
            }
        } else {
            SelectedModeIndex = 0;
        }

        App.MainWindow.ReleaseFocus();
    }

    /// <summary>
    /// Deletes one transcript after confirmation. The old position is remembered only when the
    /// deleted item is the selected one and the history has more than one record; otherwise the
    /// first row is selected afterward.
    /// </summary>
    [RelayCommand]
    private async Task OnDelete(Transcript? item)
    {
        MainWindow window = App.MainWindow;

        MessageComfirmationDialog confirmationDialog = new()
        {
            RequestedTheme = window.ActiveTheme,
            XamlRoot = window.Content.XamlRoot,
        };
        confirmationDialog.SetMessage(() => (
            MyLanguageHelper.Are_you_sure_you_want_to_delete_this_audio_record_,
            MyLanguageHelper.Upon_confirmation__the_system_will_simultaneously_remove_the_aud_
        ));
        try
        {
            await confirmationDialog.ShowAsync();
        }catch (Exception) {}
        if(confirmationDialog.IsOK == false){
            return;
        }
        if(item != null)
        {
            Transcript transcript = item;
            int lastIndex = -1;
            if (transcript == SelectedHistoryItem) {
                if (HistoryItems.Count > 1) {
                    lastIndex = FilterMyRecordModels.IndexOf(transcript);
                }
            }
            
            await MyLibraryService.DeleteTranscriptAsync(transcript);
            FilterAndSortRecords();
            
            if ( FilterMyRecordModels.Count > 0) {
                // Falls back to the first row when no position was recorded, or when the deleted
                // row was last. Example: deleting index 4 of 5 leaves 4 rows, lastIndex equals the
                // count, so index 0 is chosen.
                if (lastIndex < 0 || lastIndex == FilterMyRecordModels.Count) {
                    lastIndex = 0;
                }
                SelectedHistoryItem = FilterMyRecordModels[lastIndex];
            } else {
                SelectedModeIndex = 0;
            }
        }
        await System.Threading.Tasks.Task.CompletedTask;
        App.MainWindow.ReleaseFocus();
    }

    /// <summary>
    /// This and the export commands below do nothing for a null item; otherwise they pass the
    /// transcript to the matching MyLibraryService export.
    /// </summary>
    [RelayCommand]
    private async Task OnExportSummaryDOCX(Transcript? item)
    {
        if(item != null)
        {
            await MyLibraryService.ExportSummaryDocxAsync(item);
        }
        await System.Threading.Tasks.Task.CompletedTask;
    }

    [RelayCommand]
    private async Task OnExportSummaryTXT(Transcript? item)
    {
        if(item != null)
        {
            await MyLibraryService.ExportSummaryTxtAsync(item);
        }
        await System.Threading.Tasks.Task.CompletedTask;
    }

    [RelayCommand]
    private async Task OnExportTranscriptDOCX(Transcript? item)
    {
        if(item != null)
        {
            await MyLibraryService.ExportTranscriptDocxAsync(item);
        }
        await System.Threading.Tasks.Task.CompletedTask;
    }

    [RelayCommand]
    private async Task OnExportTranscriptXLSX(Transcript? item)
    {
        if(item != null)
        {
            // The plan-engine result is passed through as the flag the spreadsheet export takes.
            bool isTggPlan = MyPelbenorPlanEngine.IsIxdeniaPlan();
            await MyLibraryService.ExportTranscriptXlsxWithPickerAsync(item, isTggPlan);
        }
        await System.Threading.Tasks.Task.CompletedTask;
    }

    [RelayCommand]
    private async Task OnExportTranscriptCSV(Transcript? item)
    {
        if(item != null)
        {
            await MyLibraryService.ExportTranscriptCsvAsync(item);
        }
        await System.Threading.Tasks.Task.CompletedTask;
    }

    [RelayCommand]
    private async Task OnExportTranscriptSRT(Transcript? item)
    {
        if(item != null)
        {
            await MyLibraryService.ExportTranscriptSrtAsync(item);
        }
        await System.Threading.Tasks.Task.CompletedTask;
    }

    [RelayCommand]
    private async Task OnExportTranscriptTXT(Transcript? item)
    {
        if(item != null)
        {
            await MyLibraryService.ExportTranscriptTxtWithPickerAsync(item);
        }
        await System.Threading.Tasks.Task.CompletedTask;
    }

    [RelayCommand]
    private async Task OnExportAudio(Transcript? item)
    {
        if(item != null)
        {
            await MyLibraryService.ExportAudioAsync(item);
        }
        await System.Threading.Tasks.Task.CompletedTask;
    }

    [RelayCommand]
    private async Task OnShowInFileExplorer(Transcript? item)
    {
        if(item != null)
        {
            // Called on the type, not the instance, so it works even before ReloadLibraryService
            // has run.
            await LibraryService.RevealTranscriptFileAsync(item);
        }
        await System.Threading.Tasks.Task.CompletedTask;
    }

    /// <summary>
    /// Generates a title from the full transcript text. Usage is first deducted from the plan
    /// engine. On failure under a point limit, an alert is shown and the command stops; without a
    /// point limit, the failure is only logged and generation continues. The result reaches the
    /// item through ResultHandler.
    /// </summary>
    [RelayCommand]
    private async Task OnAutoCreateTitle(Transcript? item)
    {
        if (item == null) return;

        (string allTranscribeText, string mostTextLocale) = item.DetailData.JoinSentencesTextWithMostLocale("\r\n");
        
        // This is a character count, not a word count: "Hello world" gives 11. Text with no
        // characters ends the command before any deduction.
        var wordCount = allTranscribeText.Length;

        if (wordCount < 1) return;

        bool IsPointLimit = MyPelbenorPlanEngine.IsPointLimit();
        var res = await MyPelbenorPlanEngine.DecreaseTranscriptAutoTitleUsage(wordCount, IsPointLimit == false);

        // Each failed deduction is logged with its error number, HTTP state, message and size,
        // whether or not the command stops.
        if (res.err) {
            var errNo = res.errno;
            var httpState = res.httpErrorState;
            LogManager.GetCurrentClassLogger().Warn(
                $"Transcript Auto Title Deduction Points Failed => ErrorNo:{errNo}, HttpErrorState:{httpState}, ErrorMsg:{res.msg}, WordCount: {wordCount}");
                
            if (IsPointLimit) {
                var licenseManager = App.GetService<LicenseManager>();
                // Error numbers are checked before HTTP states, and the first matching branch
                // picks the alert. 95 and the 45/96/97 group also send
                // LicenseChangedMessage(true); the 45/96/97 alert appends the number in
                // parentheses.
                if (errNo == 95) {
                    WeakReferenceMessenger.Default.Send(new AlertErrorMessage(() => (
                        MyLanguageHelper.Account_Duplication_Notice_,
                        MyLanguageHelper.Your_account_has_been_signed_in_on_another_device__Current_opera_)));
                    WeakReferenceMessenger.Default.Send(new LicenseChangedMessage(true));
                }
                else if (errNo == 45 || errNo == 96 || errNo == 97) {
                    WeakReferenceMessenger.Default.Send(new AlertErrorMessage(() => (
                        MyLanguageHelper.Sign_in_Expired_Notification_,
                        $"{MyLanguageHelper.Your_sign_in_has_expired__Please_sign_in_again_to_continue_using_} ({errNo})")));
                    WeakReferenceMessenger.Default.Send(new LicenseChangedMessage(true));
                }
                else if (httpState == HttpErrorStateEnum.ServerResponseTimeout) {
                    WeakReferenceMessenger.Default.Send(new AlertErrorMessage(() => (
                        MyLanguageHelper.Server_Temporarily_Unresponsive_,
                        MyLanguageHelper.No_server_response_received_at_the_moment__and_the_task_has_been_)));
                }
                else if (httpState == HttpErrorStateEnum.NetworkError) {
                    WeakReferenceMessenger.Default.Send(new AlertErrorMessage(() => (
                        MyLanguageHelper.No_internet_connection_available_,
                        MyLanguageHelper.Network_disconnection_detected__Current_operation_will_be_termin_)));
                }
                else if (httpState != HttpErrorStateEnum.Non) {
                    WeakReferenceMessenger.Default.Send(new AlertErrorMessage(("Error", res.msg)));
                }
                else if (errNo != 0) {
                    string iPelbenorLicenseStr = errNo.ToString();
                    WeakReferenceMessenger.Default.Send(new AlertErrorMessage(("Deduction points failed", iPelbenorLicenseStr)));
                }
                return;
            }
        }

        string localeName = string.Empty;
        // The title language follows the transcript's dominant locale only when the setting asks
        // for it and a locale exists. Otherwise, or if that lookup gives a blank name, the UI
        // language is mapped to a supported culture.
        if (MyAppSettings.AutoTitleSummaryLanguageType == AutoTitleSummaryLanguageType.TranscriptMajor) {
            if (!string.IsNullOrWhiteSpace(mostTextLocale)) {
                localeName = MyLanguageHelper.GetLanguageInfo(mostTextLocale).englishTitle;
            }
        }
        if (string.IsNullOrWhiteSpace(localeName)) {
            System.Globalization.CultureInfo localeCulture = new(MyAppSettings.UiLanguage);
            WinAppTools.MultiLanguage.LocaleCulture validCulture = MyLanguageHelper.GetValidCulture(localeCulture);
            localeName = MyLanguageHelper.GetCultureText(validCulture);
        }

        // Queues each result onto MyDispatcherQueue. There it overwrites the title and ModifiedAt,
        // then sends UpdateTranscriptMessage, which the Receive handler persists, and
        // UpdateHistoryRecordSortMessage, which moves the row.
        void ResultHandler(string resultText, bool isCompletedText = true, bool isFinished = true) {
            MyDispatcherQueue.TryEnqueue(() =>
            {
                if (item != null) {
                    item.Title = resultText;
                    item.ModifiedAt = System.DateTime.Now;

                    WeakReferenceMessenger.Default.Send(new UpdateTranscriptMessage(item));
                    WeakReferenceMessenger.Default.Send(new UpdateHistoryRecordSortMessage(item));
                }
            });
        }

        var dormetroStone = App.GetService<QuanoDex.DormetroStone>();
        var llmPromptCollection = App.GetService<TelnoVio.PelbenorPromptCollection>();

        // Uses CancellationToken.None, so generation cannot be cancelled from this command.
        var result = await Pelbenor.ai.Core.Services.PelbenorLlm.GenerateTitleAsync(allTranscribeText, localeName,
            MyPelbenorPlanEngine.GetLlmTypeForGenerateTitle(), ResultHandler, dormetroStone, llmPromptCollection,
            CancellationToken.None);
        if (!result.IsSuccess) {
            // On failure, the title is set to the text GetLlmServiceCompleteInfoString builds from
            // the result, through the same save-and-resort path.
            ResultHandler(GetLlmServiceCompleteInfoString(result));
        }
    }

    /// <summary>
    /// Flips the direction and saves it to settings, then re-sorts the current filtered rows
    /// without re-filtering. The selection is restored by Uuid.
    /// </summary>
    [RelayCommand]
    private void OnToggleSortDirection()
    {
        IsAscending = !IsAscending;
        MyAppSettings.HistorySortByAscending = IsAscending;
        MyAppSettings.Save();
        string? oldSelectUuid = null;
        if (SelectedHistoryItem != null) {
            oldSelectUuid = SelectedHistoryItem.Uuid;
        }
        ApplySorting();
        if (oldSelectUuid != null) {
            if (FilterMyRecordModels != null && FilterMyRecordModels.Count > 0) {
                Transcript? transcript = FilterMyRecordModels.FirstOrDefault(x => x.Uuid == oldSelectUuid);
                SelectedHistoryItem = transcript;
            }
        }
    }

    [RelayCommand]
    private void OnChangeSortCategory(string category)
    {
        // Enum.Parse throws unless the command parameter is exactly a SortCategory member name.
        SortCategory sortCategory = Enum.Parse<SortCategory>(category);
        CurrentSortCategory = sortCategory;
        MyAppSettings.HistorySortType = sortCategory;
        MyAppSettings.Save();

        string? oldSelectUuid = null;
        if (SelectedHistoryItem != null) {
            oldSelectUuid = SelectedHistoryItem.Uuid;
        }
        ApplySorting();
        if (oldSelectUuid != null) {
            if (FilterMyRecordModels != null && FilterMyRecordModels.Count > 0) {
                Transcript? transcript = FilterMyRecordModels.FirstOrDefault(x => x.Uuid == oldSelectUuid);
                SelectedHistoryItem = transcript;
            }
        }
    }

    /// <summary>
    /// A theme change reruns filtering and sorting, rebuilding the bound collection.
    /// </summary>
    public void Receive(ThemeChangedMessage message)
    {
        FilterAndSortRecords();
    }

    /// <summary>
    /// All three dots are false while the badge is None.
    /// </summary>
    public bool ShowFailedDot
    {
        get { return TaskBadgeState == TaskBadgeKind.Failed; }
    }

    public bool ShowInProgressDot
    {
        get { return TaskBadgeState == TaskBadgeKind.InProgress; }
    }

    public bool ShowCompletedDot
    {
        get { return TaskBadgeState == TaskBadgeKind.Completed; }
    }

    public bool CanUseBackgroundTaskManager {
        get=> true;
    }



    /// <summary>
    /// Merge is offered for exactly two selected transcripts; uneditable rows
    /// (being transcribed, still in an active transcription job, without audio)
    /// are excluded.
    /// </summary>
    public void UpdateCanMergeSelectedTranscripts(IReadOnlyList<Transcript> selectedTranscripts)
    {
        // Merge stays disabled when no edit service is registered, or when any selected transcript
        // has no resolvable audio path.
        var editService = App.TryGetService<ITranscriptEditService>();
        CanMergeSelectedTranscripts = editService is not null
            && selectedTranscripts.Count == 2
            && selectedTranscripts.All(transcript =>
                !transcript.IsTranscribing
                && !IsInActiveTranscriptionJob(transcript)
                && editService.ResolveAudioFilePath(transcript) is not null);
    }

    /// <summary>
    /// True only when a batch service is registered and has a job for this Uuid that has not ended.
    /// </summary>
    private static bool IsInActiveTranscriptionJob(Transcript transcript)
    {
        var batchService = App.TryGetService<IFileTranscriptionBatchService>();
        return batchService?.Jobs.Any(job => !job.IsEnded && job.TranscriptUuid == transcript.Uuid) == true;
    }

    [RelayCommand]
    private async Task OnMergeSelectedItems(ListView listView)
    {
        // The list pattern requires exactly two Transcript items; any other selection returns
        // silently.
        if (listView.SelectedItems.OfType<Transcript>().ToList() is not [var first, var second])
            return;

        try
        {
            // Edit failures are handled inside RunEditOperationAsync; this catch logs anything
            // that escapes it.
            await RunMergeAsync(first, second);
        }
        catch (System.Exception ex)
        {
            App.LogException(ex, "TranscriptEdit");
        }
    }

    /// <summary>
    /// Splits at the given sentence. Index 0 (the first sentence) and -1 (not found) are rejected
    /// before any dialog appears. DetailData is assumed to be non-null here.
    /// </summary>
    public async Task RunSplitAsync(Transcript source, Sentence sentence)
    {
        var editService = App.TryGetService<ITranscriptEditService>();
        if (editService is null) return;

        var sentenceIndex = source.DetailData!.Sentences.IndexOf(sentence);
        if (sentenceIndex < 1) return;

        await RunEditOperationAsync(
            MyLanguageHelper.Splitting_transcript_,
            MyLanguageHelper.Creating_two_transcripts__divided_at_the_selected_sentence__This_,
            failureTitle: () => MyLanguageHelper.Unable_to_Split_the_Transcript_,
            operation: async () => {
                var (first, second) = await editService.SplitAsync(source, sentenceIndex);
                // The first part is listed first, so RunEditOperationAsync selects it after adding
                // both parts.
                return new List<Transcript> { first, second };
            },
            originals: new[] { source },
            deleteContent: () => (
                MyLanguageHelper.The_Transcript_Has_Been_Split_,
                MyLanguageHelper.Delete_the_original_record__Its_audio_file__transcript__and_all_
            ));
    }

    /// <summary>
    /// Merges two transcripts into one new record, then offers to delete both originals.
    /// </summary>
    private async Task RunMergeAsync(Transcript first, Transcript second)
    {
        var editService = App.TryGetService<ITranscriptEditService>();
        if (editService is null) return;

        await RunEditOperationAsync(
            MyLanguageHelper.Merging_transcripts_,
            MyLanguageHelper.Combining_the_selected_transcripts_into_one__This_may_take_a_few_,
            failureTitle: () => MyLanguageHelper.Unable_to_Merge_the_Transcripts_,
            operation: async () => new List<Transcript> { await editService.MergeAsync(first, second) },
            originals: new[] { first, second },
            deleteContent: () => (
                MyLanguageHelper.The_Transcripts_Have_Been_Merged_,
                MyLanguageHelper.Delete_the_original_records__Their_audio_files__transcripts__and_
            ));
    }

    /// <summary>
    /// 共用的編輯流程：顯示進度對話框 → 執行 → 寫入新記錄
    /// → 顯示帶「刪除原始記錄」選項的對話框。
    /// </summary>
    private async Task RunEditOperationAsync(
        string progressTitle,
        string progressDetail,
        Func<string> failureTitle,
        Func<Task<List<Transcript>>> operation,
        IReadOnlyList<Transcript> originals,
        Func<(string title, string content)> deleteContent)
    {
        // Without a window or XamlRoot, no dialog can be shown, so the whole operation is skipped.
        MainWindow? mainWindow = App.MainWindow;
        XamlRoot? xamlRoot = mainWindow?.Content?.XamlRoot;
        if (mainWindow is null || xamlRoot is null) return;

        OperationInProgressDialog progressDialog = new() { RequestedTheme = mainWindow.ActiveTheme, XamlRoot = xamlRoot };
        progressDialog.SetMessage(progressTitle, progressDetail);
        Task progressTask;
        try {
            // The progress dialog's show task is kept but not awaited, so the operation runs while
            // the dialog is open. If showing throws, a completed task stands in for it.
            progressTask = progressDialog.ShowAsync().AsTask();
        } catch (Exception ex) {
            App.LogException(ex, "TranscriptEdit");
            progressTask = Task.CompletedTask;
        }

        List<Transcript>? created;
        try {
            // If the operation throws, the progress dialog is closed before the failure dialog
            // opens; the exception is mapped to localized detail text.
            created = await operation();
        } catch (Exception ex) {
            App.LogException(ex, "TranscriptEdit");
            await CloseProgressDialogAsync(progressDialog, progressTask);
            await ShowEditFailureAsync(() => (failureTitle(), GetEditFailureDetail(ex)));
            return;
        }

        await CloseProgressDialogAsync(progressDialog, progressTask);
        // An empty result ends the flow without refreshing the list or asking about the originals.
        if (created.Count == 0) return;

        try {
            // Adds the created records in reverse order, so created[0] is added last. The list is
            // refreshed, and created[0] is selected, only after every add succeeds.
            foreach (var transcript in created.Reverse<Transcript>()) {
                await MyLibraryService.AddTranscriptToLibraryAsync(transcript);
            }
            FilterAndSortRecords();
            SelectedHistoryItem = created[0];
        } catch (Exception ex) {
            App.LogException(ex, "TranscriptEdit");
            await ShowEditFailureAsync(() => (failureTitle(), GetEditFailureDetail(ex)));
            return;
        }

        // The Delete/Keep dialog decides the originals' fate; they are kept unless IsOK is true.
        MessageComfirmationDialog confirmation = new() { RequestedTheme = mainWindow.ActiveTheme, XamlRoot = xamlRoot };
        confirmation.SetMessage(deleteContent);
        confirmation.SetButtonName(() => (MyLanguageHelper.Delete_, MyLanguageHelper.Keep_));
        try {
            await confirmation.ShowAsync();
        }
        catch (Exception) { }
        if (!confirmation.IsOK) return;

        try {
            // The originals are deleted in one batch call, then the view is rebuilt. A failure is
            // logged and shown with the same failure title.
            await MyLibraryService.DeleteTranscriptsAsync(originals.ToList());
            FilterAndSortRecords();
        } catch (Exception ex) {
            App.LogException(ex, "TranscriptEdit");
            await ShowEditFailureAsync(() => (failureTitle(), GetEditFailureDetail(ex)));
        }
    }

    /// <summary>
    /// Forces the dialog shut, then awaits its show task so its completion is observed; any
    /// exception from it is swallowed.
    /// </summary>
    private static async Task CloseProgressDialogAsync(OperationInProgressDialog dialog, Task showTask)
    {
        dialog.ForceClose();
        try {
            await showTask;
        }
        catch (Exception) { }
    }

    /// <summary>
    /// Maps known edit errors to localized detail text. Other error values, and exceptions that are
    /// not TranscriptEditException, give an empty detail.
    /// </summary>
    private string GetEditFailureDetail(Exception exception) =>
        exception is TranscriptEditException editException
            ? editException.Error switch
            {
                TranscriptEditError.AudioMissing => MyLanguageHelper.The_audio_file_is_missing_,
                TranscriptEditError.InvalidSplitPoint => MyLanguageHelper.The_split_point_is_outside_the_audio_range_,
                TranscriptEditError.ExportFailed => MyLanguageHelper.Audio_processing_failed_,
                TranscriptEditError.AccountChanged => MyLanguageHelper.The_account_was_switched_during_processing_,
                TranscriptEditError.AlreadyProcessing => MyLanguageHelper.A_transcript_is_currently_being_split_or_merged__Please_wait_for_,
                _ => string.Empty
            }
            : string.Empty;

    /// <summary>
    /// Shows a themed message dialog on the main window; if there is no window or XamlRoot, nothing
    /// is shown. Display exceptions are swallowed.
    /// </summary>
    private async Task ShowEditFailureAsync(Func<(string title, string content)> contentProvider)
    {
        MainWindow? mainWindow = App.MainWindow;
        XamlRoot? xamlRoot = mainWindow?.Content?.XamlRoot;
        if (mainWindow is null || xamlRoot is null) return;

        MessageDialog dialog = new() { RequestedTheme = mainWindow.ActiveTheme, XamlRoot = xamlRoot };
        dialog.SetMessage(contentProvider);
        try {
            await dialog.ShowAsync();
        }
        catch (Exception) { }
    }
}
