/*
 * Manages a page with two template trees: built-in system templates, where only the disabled flag
 * can change, and user templates, which can be edited and are saved through
 * ISummaryTemplateService. Selecting an item copies it into TemplateName, EditorContent and
 * IsTemplateDisabled, stores those starting values, and sets SelectionState, from which every Has*
 * flag is computed. Edits are compared with the stored values to set HasTemplatePendingChanges,
 * and _suppressPendingChanges hides changes the code makes itself. File or pasted text can be
 * turned into a new user template: an LLM streams an outline into the editor, and the result is
 * saved automatically. Changes to the tree structure update the in-memory lists first and then
 * save the whole user tree, so InitializeAsync must fill those lists before anything else runs.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Microsoft.UI.Windowing;
using Microsoft.Win32;
using NLog;
using QuanoDex;
using System.Collections.Concurrent;
using System.Text;
using UglyToad.PdfPig;
using TelnoVio;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.Core.Llm;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.Core.Services.Interfaces;
using Pelbenor.ai.UI.Base;
using Windows.Storage;
using Windows.Storage.AccessCache;
using Windows.Storage.Pickers;
using WinRT.Interop;
using Microsoft.UI.Dispatching;
using Pelbenor.ai.Languages;

namespace Pelbenor.ai.UI.SummaryTemplateManager;

public partial class SummaryTemplateManagerViewModel : BasePageViewModel
{
    /// <summary>
    /// Resolved once in the constructor; every load, file operation and save in this view model
    /// goes through it.
    /// </summary>
    private readonly ISummaryTemplateService _summaryTemplateService;

    /// <summary>
    /// Both lists are replaced as a whole by InitializeAsync; every other method changes them in
    /// place and passes MyTemplates back to the service to be saved.
    /// </summary>
    public List<SummaryTemplateItem> SystemTemplates { get; private set; } = [];
    public List<SummaryTemplateItem> MyTemplates { get; private set; } = [];

    /// <summary>
    /// Holds the text of system and user templates, keyed by Id, or by Title when Id is null. It is
    /// filled on select, save, copy and generation, and entries are removed on delete, so a later
    /// select does not read the file again.
    /// </summary>
    private readonly Dictionary<string, string> _contentCache = [];
    /// <summary>
    /// Several methods compare this with an item by reference to decide whether a save or
    /// generation result still belongs to the current selection.
    /// </summary>
    [ObservableProperty] private SummaryTemplateItem? _selectedItem;
    [ObservableProperty] private TemplateSelectionState _selectionState;

    /// <summary>
    /// Each template select cancels and replaces this source, so only the most recent load can
    /// write into the editor.
    /// </summary>
    private CancellationTokenSource? _selectCts;

    public event EventHandler? UserItemSaved;

    /// <summary>
    /// The Has* flags are computed from SelectionState rather than stored, so each one has to be
    /// re-announced whenever the state changes.
    /// </summary>
    partial void OnSelectionStateChanged(TemplateSelectionState value)
    {
        OnPropertyChanged(nameof(HasNoSelection));
        OnPropertyChanged(nameof(HasSelectedSystemRoot));
        OnPropertyChanged(nameof(HasSelectedUserRoot));
        OnPropertyChanged(nameof(HasSelectedRootNode));
        OnPropertyChanged(nameof(HasSelectedSystemFolder));
        OnPropertyChanged(nameof(HasSelectedUserFolder));
        OnPropertyChanged(nameof(HasSelectedFolder));
        OnPropertyChanged(nameof(HasSelectedSystemTemplate));
        OnPropertyChanged(nameof(HasSelectedUserTemplate));
        OnPropertyChanged(nameof(HasSelectedTemplate));
        OnPropertyChanged(nameof(HasSelectedOnlyUserItem));
        OnPropertyChanged(nameof(HasMultipleItemsSelected));
        OnPropertyChanged(nameof(HasSelectedSystemRootItem));
    }

    /// <summary>
    /// Name and content edits re-check pending changes; the disabled checkbox does not, because its
    /// handler saves straight away.
    /// </summary>
    partial void OnTemplateNameChanged(string value) => RefreshPendingChanges();

    partial void OnEditorContentChanged(string value) => RefreshPendingChanges();

    /// <summary>
    /// Saves the disabled flag as soon as the checkbox changes instead of marking a pending edit.
    /// The save is skipped while values are being set in code or when nothing is selected; user
    /// folders and user templates both take the user path.
    /// </summary>
    partial void OnIsTemplateDisabledChanged(bool value)
    {
        if (_suppressPendingChanges || SelectedItem == null)
            return;

        if (IsSystemSelected)
        {
            // The task is discarded because property-change callbacks cannot await; any exception
            // from the save is not observed here.
            _ = SaveSystemDisabledAsync(SelectedItem, value);
            return;
        }

        _ = SaveUserDisabledAsync(SelectedItem, value);
    }

    public bool HasNoSelection => SelectionState == TemplateSelectionState.None;
    public bool HasSelectedSystemRoot => SelectionState == TemplateSelectionState.SystemRoot;
    public bool HasSelectedUserRoot => SelectionState == TemplateSelectionState.UserRoot;
    public bool HasSelectedRootNode => SelectionState is TemplateSelectionState.SystemRoot or TemplateSelectionState.UserRoot;
    public bool HasSelectedSystemFolder => SelectionState == TemplateSelectionState.SystemFolder;
    public bool HasSelectedUserFolder => SelectionState == TemplateSelectionState.UserFolder;
    public bool HasSelectedFolder => SelectionState is TemplateSelectionState.SystemFolder or TemplateSelectionState.UserFolder;
    public bool HasSelectedSystemTemplate => SelectionState == TemplateSelectionState.SystemTemplate;
    public bool HasSelectedUserTemplate => SelectionState == TemplateSelectionState.UserTemplate;
    public bool HasSelectedTemplate => SelectionState is TemplateSelectionState.SystemTemplate or TemplateSelectionState.UserTemplate;

    /// <summary>
    /// True for a single user folder or template, or for a multi-selection with no system item; for
    /// example, three user templates plus one system template gives false.
    /// </summary>
    public bool HasSelectedOnlyUserItem =>
        SelectionState is TemplateSelectionState.UserFolder or TemplateSelectionState.UserTemplate ||
        (SelectionState == TemplateSelectionState.MultiSelect && !_multiSelectHasSystemItem);

    /// <summary>
    /// True when any system node is involved, including a multi-selection that contains at least
    /// one system item.
    /// </summary>
    public bool HasSelectedSystemRootItem =>
        SelectionState is TemplateSelectionState.SystemRoot or TemplateSelectionState.SystemFolder or TemplateSelectionState.SystemTemplate ||
        (SelectionState == TemplateSelectionState.MultiSelect && _multiSelectHasSystemItem);

    public bool HasMultipleItemsSelected => SelectionState == TemplateSelectionState.MultiSelect;

    /// <summary>
    /// Roots are not included, so Save, Cancel and the checkbox handler treat a system root like a
    /// user item; roots also leave SelectedItem null through ClearEditState.
    /// </summary>
    private bool IsSystemSelected => SelectionState is TemplateSelectionState.SystemFolder or TemplateSelectionState.SystemTemplate;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(MultiSelectInfoText))]
    private int _multiSelectedCount;

    private bool _multiSelectHasUserItem;
    /// <summary>
    /// Set by SelectMultiple before SelectionState changes, so the notifications raised by the
    /// state change already read the new value.
    /// </summary>
    private bool _multiSelectHasSystemItem;

    /// <summary>
    /// The localized text has a "%@" placeholder that is replaced with the count; a count of 3 puts
    /// "3" in its place.
    /// </summary>
    public string MultiSelectInfoText => MyLanguageHelper.Multiple_selections_of_information_from_the_right_side_of_the_tree_view_.Replace("%@", MultiSelectedCount.ToString());

    /// <summary>
    /// The flags are written before SelectionState so the change handler sees them. The two
    /// explicit notifications cover a second multi-selection while the state is already
    /// MultiSelect: the generated setter raises nothing when the value does not change, but the
    /// flags may still differ.
    /// </summary>
    public void SelectMultiple(int count, bool hasUserItem, bool hasSystemItem)
    {
        _multiSelectHasUserItem = hasUserItem;
        _multiSelectHasSystemItem = hasSystemItem;
        MultiSelectedCount = count;
        SelectionState = TemplateSelectionState.MultiSelect;
        OnPropertyChanged(nameof(HasSelectedOnlyUserItem));
        OnPropertyChanged(nameof(HasSelectedSystemRootItem));
    }

    [ObservableProperty] private string _templateName = string.Empty;
    [ObservableProperty] private string _editorContent = string.Empty;
    [ObservableProperty] private bool _isMarkdownMode = true;
    [ObservableProperty] private bool _isTemplateDisabled;
    [ObservableProperty] private bool _hasTemplatePendingChanges;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsPageLoadingVisible))]
    private bool _isLoading;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsPageLoadingVisible))]
    private bool _isGeneratingTemplate;

    /// <summary>
    /// One overlay flag covers both normal loading and outline generation, so it stays visible
    /// while either is running.
    /// </summary>
    public bool IsPageLoadingVisible => IsGeneratingTemplate || IsLoading;

    /// <summary>
    /// These are the values last loaded or saved; Cancel restores them, and RefreshPendingChanges
    /// compares the current name and content against them.
    /// </summary>
    private string _originalTemplateName = string.Empty;
    private string _originalEditorContent = string.Empty;
    private bool _originalIsTemplateDisabled;
    /// <summary>
    /// Must be set to true around every assignment made in code and reset to false afterwards.
    /// While it is true, change handlers neither mark pending edits nor save the disabled flag; if
    /// it is left true, user edits stop being tracked.
    /// </summary>
    private bool _suppressPendingChanges;

    public SummaryTemplateManagerViewModel()
    {
        _summaryTemplateService = App.GetService<ISummaryTemplateService>();
    }

    /// <summary>
    /// Only name and content count, and system folders never report changes. For example, if the
    /// original name is "A" and the user types "AB", the result is true; deleting the "B" makes it
    /// false again.
    /// </summary>
    private void RefreshPendingChanges()
    {
        if (_suppressPendingChanges)
        {
            HasTemplatePendingChanges = false;
            return;
        }

        if (SelectionState == TemplateSelectionState.SystemFolder)
        {
            HasTemplatePendingChanges = false;
            return;
        }

        HasTemplatePendingChanges =
            TemplateName != _originalTemplateName ||
            EditorContent != _originalEditorContent;
    }

    /// <summary>
    /// The two loads run one after the other. IsLoading is cleared even when a load throws, and the
    /// exception still reaches the caller.
    /// </summary>
    public async Task InitializeAsync()
    {
        IsLoading = true;

        try
        {
            SystemTemplates = await _summaryTemplateService.LoadSystemTemplatesAsync();
            MyTemplates = await _summaryTemplateService.LoadUserTemplatesAsync();
        }
        finally
        {
            IsLoading = false;
        }
    }

    /// <summary>
    /// Suppression keeps the clearing from counting as an edit. IsTemplateDisabled and the stored
    /// original values are left as they were.
    /// </summary>
    private void ClearEditState()
    {
        _suppressPendingChanges = true;
        SelectedItem = null;
        TemplateName = string.Empty;
        EditorContent = string.Empty;
        HasTemplatePendingChanges = false;
        _suppressPendingChanges = false;
    }

    /// <summary>
    /// The current flag is inverted, with null treated as enabled, and the call goes to the system
    /// or user save path chosen by the caller.
    /// </summary>
    public Task ToggleItemDisabledAsync(SummaryTemplateItem item, bool isSystemTemplate)
    {
        var newDisabled = !item.IsDisabled.GetValueOrDefault();
        return isSystemTemplate ? SaveSystemDisabledAsync(item, newDisabled) : SaveUserDisabledAsync(item, newDisabled);
    }

    /// <summary>
    /// If any item is enabled, all items become disabled; they are all re-enabled only when every
    /// item was already disabled. For example, one disabled item and one null item gives
    /// willDisable true, and both end up true. An empty input saves nothing.
    /// </summary>
    public async Task BatchToggleItemDisabledAsync(IEnumerable<SummaryTemplateItem> items)
    {
        var list = items.ToList();
        if (list.Count == 0)
            return;

        var willDisable = list.Any(i => !(i.IsDisabled ?? false));
        var hasSystemItems = false;
        var hasUserItems = false;

        foreach (var item in list)
        {
            // Enabled is stored as null rather than false, matching the single-item save paths.
            item.IsDisabled = willDisable ? true : null;
            item.UpdatedAt = DateTime.UtcNow.ToString("o");

            // The IsSysBuiltIn flag of each item decides which store must be saved; an item can
            // mark both stores, and each one is saved at most once.
            if (item.IsSysBuiltIn == true)
                hasSystemItems = true;
            else
                hasUserItems = true;
        }

        // The batch is closed in finally, so it ends even when a save throws.
        _summaryTemplateService.BeginBatchOperation();
        try
        {
            if (hasSystemItems)
            {
                // The full set of disabled ids is collected from the whole system tree, not just
                // the items that changed, because that set represents the entire disabled state of
                // the system templates.
                var ids = CollectDisabledSystemFolderIds(SystemTemplates);
                var templateIds = CollectDisabledSystemTemplateIds(SystemTemplates);
                await _summaryTemplateService.SaveSystemDisabledAsync(ids, templateIds);
            }

            if (hasUserItems)
            {
                await _summaryTemplateService.SaveAllUserTemplatesAsync(MyTemplates);
            }
        }
        finally
        {
            await _summaryTemplateService.EndBatchOperationAsync();
        }
    }

    /// <summary>
    /// System template files are not rewritten; only the lists of disabled folder ids and template
    /// ids are saved. If the item is still selected after the await, the checkbox and its original
    /// value are updated under suppression so the change handler does not start another save.
    /// </summary>
    private async Task SaveSystemDisabledAsync(SummaryTemplateItem item, bool isDisabled)
    {
        item.IsDisabled = isDisabled ? true : null;
        item.UpdatedAt = DateTime.UtcNow.ToString("o");

        var ids = CollectDisabledSystemFolderIds(SystemTemplates);
        var templateIds = CollectDisabledSystemTemplateIds(SystemTemplates);
        await _summaryTemplateService.SaveSystemDisabledAsync(ids, templateIds);

        if (SelectedItem == item)
        {
            _suppressPendingChanges = true;
            IsTemplateDisabled = isDisabled;
            _originalIsTemplateDisabled = isDisabled;
            _suppressPendingChanges = false;
        }
    }

    /// <summary>
    /// The user tree is saved as a whole, then the checkbox is synced under suppression in the same
    /// way as in the system path.
    /// </summary>
    private async Task SaveUserDisabledAsync(SummaryTemplateItem item, bool isDisabled)
    {
        item.IsDisabled = isDisabled ? true : null;
        item.UpdatedAt = DateTime.UtcNow.ToString("o");

        await _summaryTemplateService.SaveAllUserTemplatesAsync(MyTemplates);

        if (SelectedItem == item)
        {
            _suppressPendingChanges = true;
            IsTemplateDisabled = isDisabled;
            _originalIsTemplateDisabled = isDisabled;
            _suppressPendingChanges = false;
        }
    }

    /// <summary>
    /// Recurses only into folders, collecting every disabled folder, including ones nested under a
    /// disabled parent. Templates and items with an empty Id are skipped.
    /// </summary>
    private static List<string> CollectDisabledSystemFolderIds(List<SummaryTemplateItem> items)
    {
        var ids = new List<string>();

        foreach (var item in items)
        {
            if (item.IsFolder)
            {
                if (item.IsDisabled == true && !string.IsNullOrEmpty(item.Id))
                    ids.Add(item.Id);

                if (item.Children != null)
                    ids.AddRange(CollectDisabledSystemFolderIds(item.Children));
            }
        }

        return ids;
    }

    /// <summary>
    /// Collects disabled templates at any depth; folders are only walked into, never collected
    /// themselves.
    /// </summary>
    private static List<string> CollectDisabledSystemTemplateIds(List<SummaryTemplateItem> items)
    {
        var ids = new List<string>();

        foreach (var item in items)
        {
            if (!item.IsFolder)
            {
                if (item.IsDisabled == true && !string.IsNullOrEmpty(item.Id))
                    ids.Add(item.Id);
            }
            else if (item.Children != null)
            {
                ids.AddRange(CollectDisabledSystemTemplateIds(item.Children));
            }
        }

        return ids;
    }

    /// <summary>
    /// 讀檔案 → 文字萃取 → 大綱生成 → 建立並自動儲存範本
    /// 範本內容為當次提煉結果（Markdown 大綱），無定稿流程
    /// </summary>
    public async Task<SummaryTemplateItem?> ImportFileAndCreateTemplateAsync(StorageFile file, SummaryTemplateItem? parentFolder = null)
    {
        // A password-protected PDF is logged as a warning and rethrown as its own exception type
        // so the caller can tell it apart. Any other read error is logged and rethrown. Blank
        // text, including the empty result for an unsupported extension, returns null without
        // creating a template.
        string rawText;
        try
        {
            rawText = await ExtractFileTextAsync(file);
        }
        catch (PdfPasswordRequiredException ppex)
        {
            Logger.Warn(ppex, "PDF 需要密碼，無法讀取");
            throw;
        }
        catch (Exception ex)
        {
            Logger.Error(ex, "讀取匯入檔案失敗");
            throw;
        }

        if (string.IsNullOrWhiteSpace(rawText))
            return null;

        return await CreateTemplateFromTextAsync(rawText, parentFolder);
    }

    /// <summary>
    /// 貼上文字 → 大綱生成 → 建立並自動儲存範本
    /// 範本內容為當次提煉結果（Markdown 大綱），無定稿流程
    /// </summary>
    public async Task<SummaryTemplateItem?> ImportTextAndCreateTemplateAsync(string text, SummaryTemplateItem? parentFolder = null)
    {
        // Blank or whitespace-only text returns null, and no template is created.
        if (string.IsNullOrWhiteSpace(text))
            return null;

        return await CreateTemplateFromTextAsync(text, parentFolder);
    }

    /// <summary>
    /// Creates and saves an untitled user template first, selects it with an empty editor, detects
    /// the language, and then streams the generated outline into the editor. It returns the new
    /// item whether or not the generation produced content.
    /// </summary>
    private async Task<SummaryTemplateItem?> CreateTemplateFromTextAsync(string text, SummaryTemplateItem? parentFolder = null)
    {
        var untitledTitle = MyLanguageHelper.Untitled_Template_;
        // No initial content is passed, so AddTemplateAsync creates the file and saves the user
        // tree before generation begins.
        var newItem = await AddTemplateAsync(untitledTitle, parentFolder, initialContent: null);

        // The selection is set directly instead of through SelectUserTemplateAsync, so no file is
        // read; suppression keeps these assignments from counting as edits or saving the disabled
        // flag.
        _suppressPendingChanges = true;
        SelectedItem = newItem;
        TemplateName = newItem.Title;
        IsTemplateDisabled = false;
        _originalTemplateName = newItem.Title;
        _originalIsTemplateDisabled = false;
        HasTemplatePendingChanges = false;
        SelectionState = TemplateSelectionState.UserTemplate;
        EditorContent = string.Empty;
        _originalEditorContent = string.Empty;
        // Keeps the page overlay visible until the finished result has been applied on the
        // dispatcher.
        IsGeneratingTemplate = true;
        _suppressPendingChanges = false;

        var uiLanguage = MyLanguageHelper.UiLanguageInfos.First(x => x.Item1 == MyLanguageHelper.CurrentCulture).Item2;

        var dormetroStone = App.GetService<DormetroStone>();
        var pelbenorPromptCollection = App.GetService<PelbenorPromptCollection>();

        var engine = App.GetService<PelbenorPlanEngine>();
        // The outline is generated with the medium model type, while language detection uses the
        // model type meant for titles.
        var llmType = engine.GetMediumLlmType();

        var sourceLanguage = string.Empty;
        // Any detection failure, whether an error result or an exception, leaves sourceLanguage
        // empty, and generation still goes ahead.
        try
        {
            var detectLlmType = engine.GetLlmTypeForGenerateTitle();
            // 只需要看開頭判斷語系，不需要整份文字；截 500 字送出更快、更省 token。
            var detectText = text.Length > 500
                ? text[..500]
                : text;
            // Only the final text of the detection callback is kept; partial results are ignored.
            var languageResult = await Pelbenor.ai.Core.Services.PelbenorLlm.DetectLanguageAsync(detectText, detectLlmType, (resultText, isCompletedText, isFinished) =>
            {
                if (isFinished)
                    sourceLanguage = resultText;
            }, dormetroStone, pelbenorPromptCollection, CancellationToken.None, true);
            if (!languageResult.IsSuccess)
                sourceLanguage = string.Empty;
        }
        catch
        {
            sourceLanguage = string.Empty;
        }

        // Partial chunks (isCompletedText false) build up in responsingText and completed chunks
        // in confirmedText. The finished display is built from the completed text only.
        var responsingText = new StringBuilder();
        var confirmedText = new StringBuilder();
        var generationSucceeded = false;
        var finalContent = string.Empty;

        // May be called off the UI thread, so all property updates are queued on
        // MyDispatcherQueue. generationSucceeded and finalContent are only set inside that queued
        // work.
        void ResultHandler(string resultText, bool isCompletedText = true, bool isFinished = true)
        {

            if (isCompletedText)
            {
                confirmedText.Append(resultText);
            }
            else
            {
                responsingText.Append(resultText);
            }

            // While streaming, the partial buffer is shown; once finished, the confirmed buffer is
            // shown. isFinished is also passed to the parser so it can treat the text as complete.
            var raw = isFinished ? confirmedText.ToString() : responsingText.ToString();
            var displayText = OutlineResponseParser.ExtractContent(raw, isFinished);

            MyDispatcherQueue.TryEnqueue(() =>
            {
                // Streamed text is written under suppression, so it does not count as a user edit.
                _suppressPendingChanges = true;
                EditorContent = displayText;
                _suppressPendingChanges = false;

                if (isFinished)
                {
                    var fullRaw = confirmedText.ToString();
                    finalContent = OutlineResponseParser.ExtractContent(fullRaw, isFinished: true);
                    // If the parser returns nothing usable, the raw confirmed text becomes the
                    // content, so a finished result never ends up blank when the model did return
                    // text.
                    if (string.IsNullOrWhiteSpace(finalContent))
                        finalContent = fullRaw;

                    // AI 產生大綱時會在開頭輸出 <title> 行，自動更新名稱欄位
                    var aiTitle = OutlineResponseParser.ExtractTitle(fullRaw);
                    if (!string.IsNullOrWhiteSpace(aiTitle))
                    {
                        _suppressPendingChanges = true;
                        TemplateName = aiTitle;
                        // The AI title also becomes the original name, so it does not show up as a
                        // pending change.
                        _originalTemplateName = aiTitle;
                        _suppressPendingChanges = false;
                    }

                    generationSucceeded = true;
                    // Both buffers are cleared after the final result so their contents are not
                    // reused.
                    confirmedText.Clear();
                    responsingText.Clear();
                    IsGeneratingTemplate = false;
                }
            });
        }

        // CancellationToken.None is passed, so generation cannot be stopped from this method.
        var result = await Pelbenor.ai.Core.Services.PelbenorLlm.GenerateOutlineFromTextAsync(text, sourceLanguage,
            llmType, ResultHandler, dormetroStone, pelbenorPromptCollection, CancellationToken.None, true);
        if (!result.IsSuccess)
        {
            // A failed result is sent through the handler as completed and finished text, so the
            // service message appears in the editor and the overlay is cleared.
            ResultHandler(GetLlmServiceCompleteInfoString(result), true, true);
        }

        // LLM 生成成功後自動儲存一次（確保內容寫入檔案），之後的修改由使用者透過「儲存修改」控制
        if (generationSucceeded && !string.IsNullOrWhiteSpace(finalContent) && SelectedItem == newItem)
        {
            try
            {
                // A blank name keeps the untitled title.
                if (!string.IsNullOrWhiteSpace(TemplateName))
                    newItem.Title = TemplateName;
                await _summaryTemplateService.SaveTemplateContentAsync(newItem, finalContent, MyTemplates);

                // The cache and the original values are updated to the saved text, so the editor
                // shows no pending changes after the automatic save.
                _contentCache[newItem.Id ?? newItem.Title] = finalContent;
                _originalEditorContent = finalContent;
                _originalTemplateName = TemplateName;
                HasTemplatePendingChanges = false;

                // Lets listeners on the page know that a user item was written.
                UserItemSaved?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                // A failed automatic save is only logged; the new item is still returned and stays
                // selected.
                Logger.Error(ex, "自動儲存生成內容失敗");
            }
        }

        return newItem;
    }

    /// <summary>
    /// The extension is lowercased before matching, so ".PDF" is handled like ".pdf". PDF and Word
    /// parsing run on Task.Run to keep them off the calling thread. Any other extension returns an
    /// empty string, which makes the import return null.
    /// </summary>
    private static async Task<string> ExtractFileTextAsync(StorageFile file)
    {
        var ext = file.FileType.ToLowerInvariant();
        if (ext == ".pdf")
            return await Task.Run(() => ExtractPdfText(file.Path));
        if (ext is ".docx" or ".doc")
            return await Task.Run(() => ExtractDocxText(file.Path));
        if (ext == ".txt")
            return await ExtractTxtTextAsync(file);
        return string.Empty;
    }

    private static async Task<string> ExtractTxtTextAsync(StorageFile file) => await FileIO.ReadTextAsync(file);

    /// <summary>
    /// The password check runs before opening the document. Letters are appended in page order with
    /// no separators added between pages.
    /// </summary>
    internal static string ExtractPdfText(string filePath)
    {
        if (IsPdfPasswordProtected(filePath))
            throw new PdfPasswordRequiredException(filePath);

        var sb = new StringBuilder();
        using var doc = PdfDocument.Open(filePath);
        foreach (var page in doc.GetPages())
        {
            foreach (var letter in page.Letters)
            {
                // Null characters are replaced with spaces in the extracted text.
                sb.Append(letter.Value == "\0" ? " " : letter.Value);
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// 以 byte scan 偵測 PDF 尾端是否含 /Encrypt dictionary key（標準 PDF 加密標記）。
    /// </summary>
    private static bool IsPdfPasswordProtected(string filePath)
    {
        // Only the last part of the file, at most 4096 bytes, is scanned. A 10,000-byte file is
        // read from offset 5,904, and a 1,000-byte file is read from offset 0. Latin1 maps each
        // byte to exactly one character, so the ASCII marker can be found directly.
        using var fs = System.IO.File.OpenRead(filePath);
        var scanFrom = Math.Max(0, fs.Length - 4096);
        fs.Seek(scanFrom, System.IO.SeekOrigin.Begin);
        var buf = new byte[fs.Length - fs.Position];
        fs.Read(buf, 0, buf.Length);
        return System.Text.Encoding.Latin1.GetString(buf).Contains("/Encrypt");
    }

    /// <summary>
    /// The document is opened read-only. Only paragraphs that are direct children of the body are
    /// read, each on its own line; a missing body gives an empty string.
    /// </summary>
    internal static string ExtractDocxText(string filePath)
    {
        var sb = new StringBuilder();
        using var doc = WordprocessingDocument.Open(filePath, false);
        var body = doc.MainDocumentPart?.Document?.Body;
        if (body == null) return string.Empty;
        foreach (var paragraph in body.Elements<Paragraph>())
        {
            sb.AppendLine(paragraph.InnerText);
        }
        return sb.ToString();
    }

    /// <summary>
    /// Restores the last loaded or saved values under suppression. It does nothing when there is no
    /// selection or when a system folder or template is selected.
    /// </summary>
    [RelayCommand]
    private void Cancel()
    {
        if (SelectedItem == null || IsSystemSelected) return;

        _suppressPendingChanges = true;
        TemplateName = _originalTemplateName;
        EditorContent = _originalEditorContent;
        IsTemplateDisabled = _originalIsTemplateDisabled;
        HasTemplatePendingChanges = false;
        _suppressPendingChanges = false;
    }

    /// <summary>
    /// The new folder gets a fresh Guid, is marked as not built-in, and starts with an empty
    /// Children list. A parent with null Children gets a list first; with no parent, the folder
    /// goes at the root. The whole user tree is then saved.
    /// </summary>
    public async Task<SummaryTemplateItem> AddFolderAsync(string title, SummaryTemplateItem? parentFolder = null)
    {
        const bool isSysBuiltIn = false;
        var now = DateTime.UtcNow.ToString("o");
        var newFolder = new SummaryTemplateItem
        {
            Id = Guid.NewGuid().ToString(),
            Type = "folder",
            IsSysBuiltIn = isSysBuiltIn,
            Title = title,
            CreatedAt = now,
            UpdatedAt = now,
            Children = []
        };

        if (parentFolder != null)
        {
            parentFolder.Children ??= [];
            parentFolder.Children.Add(newFolder);
        }
        else
        {
            MyTemplates.Add(newFolder);
        }

        await _summaryTemplateService.SaveAllUserTemplatesAsync(MyTemplates);

        return newFolder;
    }

    /// <summary>
    /// The item is inserted into the tree before its file is created. Content is saved only when
    /// initialContent is non-empty; otherwise just the tree is saved, so an empty string is treated
    /// the same as no content.
    /// </summary>
    public async Task<SummaryTemplateItem> AddTemplateAsync(string title, SummaryTemplateItem? parentFolder = null, string? initialContent = null)
    {
        const bool isSysBuiltIn = false;
        var now = DateTime.UtcNow.ToString("o");
        var newItem = new SummaryTemplateItem
        {
            Id = Guid.NewGuid().ToString(),
            Type = "template",
            IsSysBuiltIn = isSysBuiltIn,
            Title = title,
            CreatedAt = now,
            UpdatedAt = now
        };

        if (parentFolder != null)
        {
            parentFolder.Children ??= [];
            parentFolder.Children.Add(newItem);
        }
        else
        {
            MyTemplates.Add(newItem);
        }

        await _summaryTemplateService.CreateTemplateFileAsync(newItem);

        if (!string.IsNullOrEmpty(initialContent))
        {
            await _summaryTemplateService.SaveTemplateContentAsync(newItem, initialContent, MyTemplates);
        }
        else
        {
            await _summaryTemplateService.SaveAllUserTemplatesAsync(MyTemplates);
        }

        return newItem;
    }

    /// <summary>
    /// 將系統模板複製到使用者範本（My Templates 根目錄）
    /// </summary>
    public async Task<SummaryTemplateItem> CopySystemTemplateToMyTemplatesAsync(string title, string content)
    {
        // The copy always goes at the end of the user root. The content comes from the caller and
        // is cached under the new Id, so selecting the copy needs no file read.
        var now = DateTime.UtcNow.ToString("o");
        var newItem = new SummaryTemplateItem
        {
            Id = Guid.NewGuid().ToString(),
            Type = "template",
            IsSysBuiltIn = false,
            Title = title,
            CreatedAt = now,
            UpdatedAt = now,
        };

        MyTemplates.Add(newItem);
        await _summaryTemplateService.CreateTemplateFileAsync(newItem);
        await _summaryTemplateService.SaveTemplateContentAsync(newItem, content, MyTemplates);
        _contentCache[newItem.Id] = content;

        return newItem;
    }

    /// <summary>
    /// 將系統模板「節點／資料夾」複製到使用者範本樹狀結構的指定位置（供拖曳 + 複製使用）。
    /// 不改動系統原檔（與 <see cref="CopySystemTemplateToMyTemplatesAsync"/> 同語意）。
    /// - <paramref name="systemItem"/> 為資料夾時：遞迴複製整個子樹。
    /// - <paramref name="systemItem"/> 為節點時：僅複製該節點本身。
    /// 複製出的項目皆為 <c>IsSysBuiltIn=false</c>、新 Guid、在地化標題（<see cref="SummaryTemplateTitleHelper.GetLocalizedTitle"/>）。
    /// </summary>
    /// <param name="systemItem">來源系統資料夾或節點。</param>
    /// <param name="targetParent">目標父資料夾。<c>null</c> = <c>MyTemplates</c> 根目錄。</param>
    /// <param name="targetSibling">參考節點。<c>null</c> = 直接 Add 到清單末端。</param>
    /// <param name="insertBefore">
    /// <c>true</c> = 插在 <paramref name="targetSibling"/> 之前；<c>false</c> = 插在其之後。
    /// </param>
    /// <returns>複製後新增至使用者端的對應項目。</returns>
    public async Task<SummaryTemplateItem> CopySystemTemplateAtPositionAsync(
        SummaryTemplateItem systemItem,
        SummaryTemplateItem? targetParent,
        SummaryTemplateItem? targetSibling,
        bool insertBefore)
    {
        // Each new template and its content are collected here, so that all file writes happen in
        // one batch after the copy has been placed in the tree.
        var leafContentPairs = new List<(SummaryTemplateItem Item, string Content)>();
        SummaryTemplateItem newItem;

        if (systemItem.IsFolder)
        {
            newItem = await BuildCopiedSystemFolderAsync(systemItem, leafContentPairs);
        }
        else
        {
            // A system template that has already been viewed is copied from the cache; otherwise
            // its content is read through the service.
            var cacheKey = systemItem.Id ?? systemItem.Title;
            if (!_contentCache.TryGetValue(cacheKey, out var sourceContent))
                sourceContent = await _summaryTemplateService.GetSystemTemplateContentAsync(systemItem, CancellationToken.None);

            var now = DateTime.UtcNow.ToString("o");
            newItem = new SummaryTemplateItem
            {
                Id = Guid.NewGuid().ToString(),
                Type = "template",
                IsSysBuiltIn = false,
                Title = SummaryTemplateTitleHelper.GetLocalizedTitle(systemItem),
                CreatedAt = now,
                UpdatedAt = now
            };

            leafContentPairs.Add((newItem, sourceContent));
        }

        // When there is a target parent with no list, a list is created for it. A null parent
        // means the new item goes into the MyTemplates root.
        targetParent?.Children ??= [];
        var targetList = targetParent?.Children ?? MyTemplates;

        if (targetSibling == null)
        {
            targetList.Add(newItem);
        }
        else
        {
            // If the sibling is at index 2, insertBefore places the copy at index 2 and otherwise
            // at index 3.
            var index = targetList.IndexOf(targetSibling);
            if (index < 0)
            {
                // 找不到參考節點，保險起見仍 Add 到末端
                targetList.Add(newItem);
            }
            else
            {
                var insertIndex = insertBefore ? index : index + 1;
                targetList.Insert(insertIndex, newItem);
            }
        }

        // Every file is created and written inside one batch, which is ended in finally even if a
        // write throws.
        _summaryTemplateService.BeginBatchOperation();
        try
        {
            foreach (var (leafItem, leafContent) in leafContentPairs)
            {
                await _summaryTemplateService.CreateTemplateFileAsync(leafItem);
                await _summaryTemplateService.SaveTemplateContentAsync(
                    leafItem,
                    leafContent,
                    MyTemplates);
                _contentCache[leafItem.Id ?? leafItem.Title] = leafContent;
            }

            // Copying a folder with no templates performs no content save, so the user tree is
            // saved directly instead.
            if (leafContentPairs.Count == 0)
            {
                await _summaryTemplateService.SaveAllUserTemplatesAsync(MyTemplates);
            }
        }
        finally
        {
            await _summaryTemplateService.EndBatchOperationAsync();
        }

        return newItem;
    }

    /// <summary>
    /// 遞迴深拷貝系統資料夾子樹到使用者範本端。
    /// </summary>
    private async Task<SummaryTemplateItem> BuildCopiedSystemFolderAsync(
        SummaryTemplateItem sourceFolder,
        List<(SummaryTemplateItem Item, string Content)> leafContentPairs)
    {
        // Copies the folder depth-first, keeping the original child order and adding each template
        // copy to the shared list in that same order. Content reads for uncached templates happen
        // one at a time.
        var now = DateTime.UtcNow.ToString("o");
        var newFolder = new SummaryTemplateItem
        {
            Id = Guid.NewGuid().ToString(),
            Type = "folder",
            IsSysBuiltIn = false,
            Title = SummaryTemplateTitleHelper.GetLocalizedTitle(sourceFolder),
            CreatedAt = now,
            UpdatedAt = now,
            Children = []
        };

        if (sourceFolder.Children != null)
        {
            foreach (var child in sourceFolder.Children)
            {
                if (child.IsFolder)
                {
                    var childFolder = await BuildCopiedSystemFolderAsync(child, leafContentPairs);
                    newFolder.Children.Add(childFolder);
                }
                else
                {
                    var childSourceContent = _contentCache.TryGetValue(child.Id ?? child.Title, out var cachedChildSystem)
                        ? cachedChildSystem
                        : await _summaryTemplateService.GetSystemTemplateContentAsync(child, CancellationToken.None);

                    var childNow = DateTime.UtcNow.ToString("o");
                    var childCopy = new SummaryTemplateItem
                    {
                        Id = Guid.NewGuid().ToString(),
                        Type = "template",
                        IsSysBuiltIn = false,
                        Title = SummaryTemplateTitleHelper.GetLocalizedTitle(child),
                        CreatedAt = childNow,
                        UpdatedAt = childNow
                    };

                    leafContentPairs.Add((childCopy, childSourceContent));
                    newFolder.Children.Add(childCopy);
                }
            }
        }

        return newFolder;
    }

    /// <summary>
    /// System items and null are ignored. The caller supplies the descendants; each one's file is
    /// deleted and its cache entry dropped. Only the item itself is then removed from the tree,
    /// which takes its subtree along, and the tree is saved. The selection is cleared only when the
    /// deleted item itself was selected.
    /// </summary>
    public async Task DeleteUserTemplateAsync(SummaryTemplateItem item, IReadOnlyList<SummaryTemplateItem>? descendants = null)
    {
        if (item == null || item.IsSysBuiltIn == true) return;

        if (descendants != null)
        {
            foreach (var descendant in descendants)
            {
                await _summaryTemplateService.DeleteTemplateFileAsync(descendant);
                _contentCache.Remove(descendant.Id ?? descendant.Title);
            }
        }

        await _summaryTemplateService.DeleteTemplateFileAsync(item);
        _contentCache.Remove(item.Id ?? item.Title);
        SummaryTemplateTreeHelper.RemoveFromTree(MyTemplates, item);
        await _summaryTemplateService.SaveAllUserTemplatesAsync(MyTemplates);

        if (SelectedItem == item)
            ClearSelectionPublic();
    }

    /// <summary>
    /// For a system selection, only the disabled state is saved. A user folder saves just the tree,
    /// while a user template also writes the editor content. A blank name keeps the old title.
    /// Errors are logged and not rethrown; the original values stay unchanged, so the pending flag
    /// remains set after a failure.
    /// </summary>
    [RelayCommand]
    private async Task SaveAsync()
    {
        if (SelectedItem == null) return;

        if (IsSystemSelected)
        {
            await SaveSystemDisabledAsync(SelectedItem, IsTemplateDisabled);
            return;
        }

        IsLoading = true;

        try
        {
            if (!string.IsNullOrWhiteSpace(TemplateName))
                SelectedItem.Title = TemplateName;

            SelectedItem.IsDisabled = IsTemplateDisabled ? true : null;

            if (SelectionState == TemplateSelectionState.UserFolder)
            {
                await _summaryTemplateService.SaveAllUserTemplatesAsync(MyTemplates);
            }
            else
            {
                await _summaryTemplateService.SaveTemplateContentAsync(SelectedItem, EditorContent, MyTemplates);
                _contentCache[SelectedItem.Id ?? SelectedItem.Title] = EditorContent;
                _originalEditorContent = EditorContent;
            }

            _originalTemplateName = TemplateName;
            _originalIsTemplateDisabled = IsTemplateDisabled;
            HasTemplatePendingChanges = false;

            UserItemSaved?.Invoke(this, EventArgs.Empty);
        }
        catch (Exception ex)
        {
            Logger.Error(ex, "儲存失敗");
        }
        finally
        {
            IsLoading = false;
        }
    }

    /// <summary>
    /// Lets the page wrap several calls, such as multiple moves, in one service batch.
    /// </summary>
    public void BeginBatchOperation() => _summaryTemplateService.BeginBatchOperation();
    public Task EndBatchOperationAsync() => _summaryTemplateService.EndBatchOperationAsync();

    /// <summary>
    /// Returns without changes if the item is not found in the user tree. Removing it first means
    /// the sibling index is taken after removal: moving A after C in [A,B,C] gives [B,C] with C at
    /// index 1, so A is inserted at 2, giving [B,C,A]. The clamp keeps the index within the list.
    /// </summary>
    public async Task MoveUserTemplateAsync(SummaryTemplateItem dragItem, SummaryTemplateItem? targetParent,
        SummaryTemplateItem? targetSibling, bool insertBefore)
    {
        if (!SummaryTemplateTreeHelper.RemoveFromTree(MyTemplates, dragItem))
            return;

        targetParent?.Children ??= [];
        var targetList = targetParent?.Children ?? MyTemplates;

        if (targetSibling == null)
        {
            targetList.Add(dragItem);
        }
        else
        {
            var index = targetList.IndexOf(targetSibling);
            if (index < 0)
            {
                targetList.Add(dragItem);
            }
            else
            {
                var insertIndex = insertBefore ? index : index + 1;
                insertIndex = Math.Clamp(insertIndex, 0, targetList.Count);
                targetList.Insert(insertIndex, dragItem);
            }
        }

        // Only the moved item's timestamp changes; the whole tree is then saved.
        dragItem.UpdatedAt = DateTime.UtcNow.ToString("o");

        await _summaryTemplateService.SaveAllUserTemplatesAsync(MyTemplates);
    }

    /// <summary>
    /// Clears SelectedItem and the editor before switching to the root state.
    /// </summary>
    public void SelectSystemRoot()
    {
        ClearEditState();
        SelectionState = TemplateSelectionState.SystemRoot;
    }

    public void SelectUserRoot()
    {
        ClearEditState();
        SelectionState = TemplateSelectionState.UserRoot;
    }

    /// <summary>
    /// The localized title is shown, and no content is loaded; EditorContent and its original value
    /// are left as they were.
    /// </summary>
    public void SelectSystemFolder(SummaryTemplateItem folder)
    {
        _suppressPendingChanges = true;

        SelectedItem = folder;
        var localizedName = SummaryTemplateTitleHelper.GetLocalizedTitle(folder);
        TemplateName = localizedName;
        IsTemplateDisabled = folder.IsDisabled == true;
        _originalTemplateName = localizedName;
        _originalIsTemplateDisabled = folder.IsDisabled == true;
        HasTemplatePendingChanges = false;
        SelectionState = TemplateSelectionState.SystemFolder;

        _suppressPendingChanges = false;
    }

    public void SelectUserFolder(SummaryTemplateItem folder)
    {
        _suppressPendingChanges = true;

        SelectedItem = folder;
        TemplateName = folder.Title;
        IsTemplateDisabled = folder.IsDisabled == true;
        _originalTemplateName = folder.Title;
        _originalIsTemplateDisabled = folder.IsDisabled == true;
        HasTemplatePendingChanges = false;
        SelectionState = TemplateSelectionState.UserFolder;

        _suppressPendingChanges = false;
    }

    /// <summary>
    /// Cancels any earlier load, fills the fields under suppression, and either returns at once on
    /// a cache hit or reads the file. Suppression stays on until the load finishes. For example, if
    /// A is loading slowly and B is selected, A's token is cancelled, A writes nothing, and its
    /// finally leaves the flags alone because B now owns them.
    /// </summary>
    public async Task SelectSystemTemplateAsync(SummaryTemplateItem item)
    {
        if (item == null || item.IsFolder) return;

        // 快速切換時取消前一個請求
        _selectCts?.Cancel();
        _selectCts?.Dispose();
        _selectCts = new CancellationTokenSource();
        var token = _selectCts.Token;

        _suppressPendingChanges = true;

        SelectedItem = item;
        var localizedName = SummaryTemplateTitleHelper.GetLocalizedTitle(item);
        TemplateName = localizedName;
        IsTemplateDisabled = item.IsDisabled == true;
        _originalTemplateName = localizedName;
        _originalIsTemplateDisabled = item.IsDisabled == true;
        HasTemplatePendingChanges = false;
        SelectionState = TemplateSelectionState.SystemTemplate;

        var cacheKey = item.Id ?? item.Title;
        if (_contentCache.TryGetValue(cacheKey, out var systemCachedContent))
        {
            _originalEditorContent = systemCachedContent;
            EditorContent = systemCachedContent;
            IsLoading = false;
            _suppressPendingChanges = false;
            return;
        }

        IsLoading = true;

        try
        {
            // 傳入 token 讓 IO 層可提前中斷，節省資源（雙重保險）
            var fileContent = await _summaryTemplateService.GetSystemTemplateContentAsync(item, token);
            // The token is checked again after the await in case the read finished even though
            // cancellation was requested.
            if (token.IsCancellationRequested) return;

            _contentCache[cacheKey] = fileContent;
            _originalEditorContent = fileContent;
            EditorContent = fileContent;
        }
        catch (OperationCanceledException)
        {
        }
        finally
        {
            // Only the current request clears loading and suppression; a cancelled one leaves them
            // to the newer call.
            if (!token.IsCancellationRequested)
            {
                IsLoading = false;
                _suppressPendingChanges = false;
            }
        }
    }

    /// <summary>
    /// Follows the same cancel, cache and load pattern as the system version, but reads user
    /// template content from the service.
    /// </summary>
    public async Task SelectUserTemplateAsync(SummaryTemplateItem item)
    {
        if (item == null || item.IsFolder) return;

        // 快速切換時取消前一個請求
        _selectCts?.Cancel();
        _selectCts?.Dispose();
        _selectCts = new CancellationTokenSource();
        var token = _selectCts.Token;

        _suppressPendingChanges = true;

        SelectedItem = item;
        TemplateName = item.Title;
        IsTemplateDisabled = item.IsDisabled == true;
        _originalTemplateName = item.Title;
        _originalIsTemplateDisabled = item.IsDisabled == true;
        HasTemplatePendingChanges = false;
        SelectionState = TemplateSelectionState.UserTemplate;

        var cacheKey = item.Id ?? item.Title;
        if (_contentCache.TryGetValue(cacheKey, out var cachedContent))
        {
            _originalEditorContent = cachedContent;
            EditorContent = cachedContent;
            IsLoading = false;
            _suppressPendingChanges = false;
            return;
        }

        IsLoading = true;

        try
        {
            // 傳入 token 讓 IO 層可提前中斷，節省資源（雙重保險）
            var fileContent = await _summaryTemplateService.GetTemplateContentAsync(item, token);
            if (token.IsCancellationRequested) return;

            _contentCache[cacheKey] = fileContent;
            _originalEditorContent = fileContent;
            EditorContent = fileContent;
        }
        catch (OperationCanceledException)
        {
        }
        finally
        {
            if (!token.IsCancellationRequested)
            {
                IsLoading = false;
                _suppressPendingChanges = false;
            }
        }
    }

    /// <summary>
    /// Used after a delete and by the page to return to an empty selection with the editor cleared.
    /// </summary>
    public void ClearSelectionPublic()
    {
        ClearEditState();
        SelectionState = TemplateSelectionState.None;
    }

    /// <summary>
    /// Shared by all instances; the messages it logs include import, auto-save and save failures.
    /// </summary>
    private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
}
