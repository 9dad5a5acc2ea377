/*
 * Runs a modal window where the user picks a pack and four languages (phrase, fuzzy, translation
 * origin and translation target) before an XLSX file is imported into a word set. The constructor
 * stores the path and service, fills the pack list, preselects its first entry, and gives all four
 * language properties one shared placeholder whose locale string is empty. Property setters go
 * through SetField, which raises PropertyChanged only when a value actually changes.
 * GetOkButtonEnabled decides from the pack and the four languages whether import may start.
 * Callers await TryToImport, which shows the window and then returns the word set that the import
 * button stored, or null if nothing was stored.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Pelbenor.ai.Core.Features.WordSetModule.Interfaces;
using Pelbenor.ai.Core.Features.WordSetModule.Models;
using Pelbenor.ai.UI.Base;
using Pelbenor.ai.UI.Dialogs;
using Pelbenor.ai.UI.UserControls;
using Pelbenor.ai.UI.WordSetUI.Models;

namespace Pelbenor.ai.UI.WordSetUI;

/// <summary>
/// 用於匯入單字集的 Excel
/// </summary>
/// <date>2025/6/18</date>
public sealed partial class ExcelImporter : BaseModalWindow, INotifyPropertyChanged
{
    //--------------
    // Data Holding
    //--------------
    
    
    /// <summary>
    /// 限定為 XLSX 檔的路徑
    /// </summary>
    private readonly string excelPath;

    /// <summary>
    /// 用於匯入至單字集的相關服務
    /// </summary>
    private readonly IWordSetService wordSetService;

    /// <summary>
    /// 專案群集
    /// </summary>
    private ObservableCollection<string> packList;
    
    /// <summary>
    /// 指定的專案
    /// </summary>
    private string selectedPack;
    
    /// <summary>
    /// 辭彙語言選擇
    /// </summary>
    private LocaleModel phraseModel;
    
    /// <summary>
    /// 模糊語言選擇
    /// </summary>
    private LocaleModel fuzzyModel;
    
    /// <summary>
    /// 翻譯來源選擇
    /// </summary>
    private LocaleModel tranOriginModel;
    
    /// <summary>
    /// 翻譯目標選擇
    /// </summary>
    private LocaleModel tranTargetModel;
    
    /// <summary>
    /// 專案群集
    /// </summary>
    public ObservableCollection<string> PackList
    {
        get => packList;
        // SetField takes the property name from CallerMemberName, so each setter reports its own
        // name, here PackList, without passing it.
        set => SetField(ref packList, value);
    }
    
    /// <summary>
    /// 指定的專案
    /// </summary>
    public string SelectedPack
    {
        get => selectedPack;
        set => SetField(ref selectedPack, value);
    }
    
    // Locales //----------
    
    /// <summary>
    /// 辭彙語言選擇
    /// </summary>
    public LocaleModel PhraseModel
    {
        get => phraseModel;
        set => SetField(ref phraseModel, value);
    }
    
    /// <summary>
    /// 模糊語言選擇
    /// </summary>
    public LocaleModel FuzzyModel
    {
        get => fuzzyModel;
        set => SetField(ref fuzzyModel, value);
    }
    
    /// <summary>
    /// 翻譯來源選擇
    /// </summary>
    public LocaleModel TranOriginModel
    {
        get => tranOriginModel;
        set => SetField(ref tranOriginModel, value);
    }
    
    /// <summary>
    /// 翻譯目標選擇
    /// </summary>
    public LocaleModel TranTargetModel
    {
        get => tranTargetModel;
        set => SetField(ref tranTargetModel, value);
    }
    
    /// <summary>
    /// 已匯入的單字集
    /// </summary>
    private WordSet ImportedWordSet;
    
    
    /// <summary>
    /// 模態視窗用的初始化
    /// </summary>
    /// <param name="parentWindow">母視窗</param>
    /// <param name="excelPath">xlsx 路徑</param>
    /// <param name="packList">包裝清單</param>
    /// <param name="wordSetService">專案的服務</param>
    public ExcelImporter(BaseWindow parentWindow, string excelPath, string[] packList, IWordSetService wordSetService) : base(parentWindow)
    {
        this.excelPath = excelPath ?? throw new ArgumentNullException(nameof(excelPath));
        this.wordSetService = wordSetService ?? throw new ArgumentNullException(nameof(wordSetService));
        
        // The collection is filled before InitializeComponent runs, so it already exists when the
        // XAML content is created; an empty array gives an empty collection.
        this.PackList = new ObservableCollection<string>(packList);
        InitializeComponent();
        
        // 因為是 Refork 過的，所以要補過來...
        this.AppWindow.TitleBar.PreferredHeightOption = TitleBarHeightOption.Tall;
        this.ExtendsContentIntoTitleBar = true;
        // The custom TitleBar element becomes the drag region once content is extended into the
        // title bar area.
        this.SetTitleBar(this.TitleBar);

        // 選第一個項目
        if (this.PackList.Count > 0)
        {
            // Only the first pack is preselected; with no packs, SelectedPack stays null and
            // GetOkButtonEnabled returns false.
            SelectedPack = this.PackList[0];
        }

        // 初始化
        this.PhraseModel = this.FuzzyModel = this.TranOriginModel = this.TranTargetModel = new LocaleModel
        {
            DisplayText = MyResourceProvider.Locale.Select_Language_,
            LocaleString = string.              Empty,
        };
        
        // 強制要用
        if (this.AppWindow.Presenter is OverlappedPresenter overlappedPresenter)
        {
            // Modality is set only when the presenter is an OverlappedPresenter; other presenter
            // types are left as they are.
            overlappedPresenter.IsModal = true;
        }
    }
    
    /// <summary>
    /// 通知屬性變更
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;
        
    /// <summary>
    /// 通知屬性變更
    /// </summary>
    /// <param name="propertyName">屬性名稱</param>
    private void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
        
    /// <summary>
    /// 設定欄位
    /// </summary>
    /// <typeparam name="T">欄位型別</typeparam>
    /// <param name="field">指定欄位</param>
    /// <param name="value">指定值</param>
    /// <param name="propertyName">屬性名稱</param>
    /// <returns>true 變更成功<br/>false 變更失敗</returns>
    private bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
    {
        // Equal values return false without notifying, so assigning the same pack name again
        // raises no PropertyChanged; LocaleModel values are compared with their type's default
        // equality.
        if (EqualityComparer<T>.Default.Equals(field, value)) return false;
        field = value;
        // The notification is raised after the field is written, so handlers that read the
        // property see the new value.
        OnPropertyChanged(propertyName);
        return true;
    }
    
    // User Events //----------
    
    /// <summary>
    /// 可用語言按鈕的點擊
    /// </summary>
    /// <param name="sender">發送者</param>
    /// <param name="e">事件參數</param>
    private async void CommonLocaleButton_OnClick(object sender, RoutedEventArgs e)
    {
        if (sender is Button button)
        {
            // The picker is created with this window as its owner and the default language
            // options.
            var dialog = new LanguagePickerDialog(this, LanguagePickerPanelUserControlViewModel.DataOptions.Default);
            await dialog.ShowAsync();
            // The pattern passes only when OK was clicked and ResultLanguageInfo and its Locale
            // are both non-null; a whitespace-only locale is also rejected, which leaves the
            // button content unchanged.
            if (dialog is { IsClickOk: true, ResultLanguageInfo.Locale: var selectedLanguage and not null } &&
                !string.IsNullOrWhiteSpace(selectedLanguage))
            {
                // The picked language becomes the clicked button's content as a new LocaleModel;
                // this method does not itself assign PhraseModel, FuzzyModel, TranOriginModel or
                // TranTargetModel.
                button.Content = new LocaleModel()
                {
                    DisplayText = dialog.ResultLanguageInfo.LocalizedTitle,
                    LocaleString = dialog.ResultLanguageInfo.Locale,
                };
            }
        }
    }

    /// <summary>
    /// 關閉視窗按鈕的點擊
    /// </summary>
    /// <param name="sender">發送者</param>
    /// <param name="e">事件參數</param>
    private void CancelButton_OnClick(object sender, RoutedEventArgs e)
    {
        // Closing here leaves ImportedWordSet null, so TryToImport returns null.
        this.Close();
    }

    /// <summary>
    /// 匯入按鈕的點擊
    /// </summary>
    /// <param name="sender">發送者</param>
    /// <param name="e">事件參數</param>
    private async void OkButton_OnClick(object sender, RoutedEventArgs e)
    {
        // Locale strings are passed in the order origin, target, fuzzy, phrase, and this order
        // must match the service method's parameters.
        var importResult = await wordSetService.ImportWordSetFromExcelSheetAsync(excelPath, this.SelectedPack, this.TranOriginModel.LocaleString, this.TranTargetModel.LocaleString, this.FuzzyModel.LocaleString, this.PhraseModel.LocaleString);
        // Only the third tuple item is kept; the first two are not read here.
        this.ImportedWordSet = importResult.Item3;

        // The window closes after the awaited import finishes, whether or not Item3 is null.
        this.Close();
    }

    /// <summary>
    /// 取得是否可以使用匯入按鈕
    /// </summary>
    /// <param name="selectedPack">是否有選擇專案。null 或空字串表示沒有</param>
    /// <param name="phraseModel">選擇的辭彙。null 表示沒有</param>
    /// <param name="fuzzyModel">選擇的模糊。null 表示沒有</param>
    /// <param name="tranOriginModel">選擇的來源。null 表示沒有</param>
    /// <param name="tranTargetModel">選擇的目標。null 表示沒有</param>
    /// <returns>true 啟用<br/>false 反向</returns>
    public static bool GetOkButtonEnabled(string selectedPack, LocaleModel phraseModel, LocaleModel fuzzyModel, LocaleModel tranOriginModel, LocaleModel tranTargetModel)
    {
        // Import needs a non-empty pack, four locale strings that are not blank, and an origin
        // that differs from the target. For example, pack "A" with all locales set but origin "en"
        // and target "en" gives false, and the initial placeholders also give false because their
        // locale strings are empty.
        return !string.IsNullOrEmpty(selectedPack)
               && !string.IsNullOrWhiteSpace(phraseModel?.LocaleString)
               && !string.IsNullOrWhiteSpace(fuzzyModel?.LocaleString)
               && !string.IsNullOrWhiteSpace(tranOriginModel?.LocaleString)
               && !string.IsNullOrWhiteSpace(tranTargetModel?.LocaleString)
               && tranOriginModel?.LocaleString != tranTargetModel?.LocaleString;
    }
    
    // External Entry //----------

    /// <summary>
    /// 嘗試匯入指定的東西
    /// </summary>
    /// <returns>匯入好的單字集。若找到任何嚴重缺失，就會是 null</returns>
    public async Task<WordSet> TryToImport()
    {
        // The result is read only after the awaited ShowModalAsync completes, and ImportedWordSet
        // is assigned only by the import button.
        await this.ShowModalAsync(ModalType.ParentCenter);
        return this.ImportedWordSet;
    }
}
