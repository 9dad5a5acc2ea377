namespace Pelbenor.ai.Lanneno_XamlTypeInfo
{
    internal partial class XamlTypeInfoProvider
    {
        private object get_576_SettingsExpander_ItemsSource(object instance)
        {
            return ((global::CommunityToolkit.WinUI.Controls.SettingsExpander)instance).ItemsSource;
        }
        private void set_576_SettingsExpander_ItemsSource(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.Controls.SettingsExpander)instance).ItemsSource = (object)Value;
        }
        private object get_577_SettingsExpander_ItemTemplate(object instance)
        {
            return ((global::CommunityToolkit.WinUI.Controls.SettingsExpander)instance).ItemTemplate;
        }
        private void set_577_SettingsExpander_ItemTemplate(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.Controls.SettingsExpander)instance).ItemTemplate = (object)Value;
        }
        private object get_578_SettingsExpander_ItemContainerStyleSelector(object instance)
        {
            return ((global::CommunityToolkit.WinUI.Controls.SettingsExpander)instance).ItemContainerStyleSelector;
        }
        private void set_578_SettingsExpander_ItemContainerStyleSelector(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.Controls.SettingsExpander)instance).ItemContainerStyleSelector = (global::Microsoft.UI.Xaml.Controls.StyleSelector)Value;
        }
        private object get_579_SettingsExpander_Description(object instance)
        {
            return ((global::CommunityToolkit.WinUI.Controls.SettingsExpander)instance).Description;
        }
        private void set_579_SettingsExpander_Description(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.Controls.SettingsExpander)instance).Description = (object)Value;
        }
        private object get_580_SettingsExpander_HeaderIcon(object instance)
        {
            return ((global::CommunityToolkit.WinUI.Controls.SettingsExpander)instance).HeaderIcon;
        }
        private void set_580_SettingsExpander_HeaderIcon(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.Controls.SettingsExpander)instance).HeaderIcon = (global::Microsoft.UI.Xaml.Controls.IconElement)Value;
        }
        private object get_581_SettingsExpander_ItemsHeader(object instance)
        {
            return ((global::CommunityToolkit.WinUI.Controls.SettingsExpander)instance).ItemsHeader;
        }
        private void set_581_SettingsExpander_ItemsHeader(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.Controls.SettingsExpander)instance).ItemsHeader = (global::Microsoft.UI.Xaml.UIElement)Value;
        }
        private object get_582_SettingsExpander_ItemsFooter(object instance)
        {
            return ((global::CommunityToolkit.WinUI.Controls.SettingsExpander)instance).ItemsFooter;
        }
        private void set_582_SettingsExpander_ItemsFooter(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.Controls.SettingsExpander)instance).ItemsFooter = (global::Microsoft.UI.Xaml.UIElement)Value;
        }
        private object get_583_SelectorBarSegmented_SelectedItems(object instance)
        {
            return (global::System.Collections.Generic.IReadOnlyList<object>)((global::DevWinUI.SelectorBarSegmented)instance).SelectedItems;
        }
        private object get_584_SelectorBarSegmented_SelectedIndex(object instance)
        {
            return ((global::DevWinUI.SelectorBarSegmented)instance).SelectedIndex;
        }
        private void set_584_SelectorBarSegmented_SelectedIndex(object instance, object Value)
        {
            ((global::DevWinUI.SelectorBarSegmented)instance).SelectedIndex = (int)Value;
        }
        private object get_585_SelectorBarSegmented_SelectionMode(object instance)
        {
            return ((global::DevWinUI.SelectorBarSegmented)instance).SelectionMode;
        }
        private void set_585_SelectorBarSegmented_SelectionMode(object instance, object Value)
        {
            ((global::DevWinUI.SelectorBarSegmented)instance).SelectionMode = (global::Microsoft.UI.Xaml.Controls.ItemsViewSelectionMode)Value;
        }
        private object get_586_SelectorBarSegmented_Orientation(object instance)
        {
            return ((global::DevWinUI.SelectorBarSegmented)instance).Orientation;
        }
        private void set_586_SelectorBarSegmented_Orientation(object instance, object Value)
        {
            ((global::DevWinUI.SelectorBarSegmented)instance).Orientation = (global::Microsoft.UI.Xaml.Controls.Orientation)Value;
        }
        private object get_587_LanguageInfoButtonUserControl_HasMoreButton(object instance)
        {
            return ((global::Pelbenor.ai.UI.UserControls.LanguageInfoButtonUserControl)instance).HasMoreButton;
        }
        private void set_587_LanguageInfoButtonUserControl_HasMoreButton(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.UserControls.LanguageInfoButtonUserControl)instance).HasMoreButton = (bool)Value;
        }
        private object get_588_LanguageInfoButtonUserControl_KeepMoreButtonArea(object instance)
        {
            return ((global::Pelbenor.ai.UI.UserControls.LanguageInfoButtonUserControl)instance).KeepMoreButtonArea;
        }
        private void set_588_LanguageInfoButtonUserControl_KeepMoreButtonArea(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.UserControls.LanguageInfoButtonUserControl)instance).KeepMoreButtonArea = (bool)Value;
        }
        private object get_589_LanguageInfoButtonUserControl_MainText(object instance)
        {
            return ((global::Pelbenor.ai.UI.UserControls.LanguageInfoButtonUserControl)instance).MainText;
        }
        private void set_589_LanguageInfoButtonUserControl_MainText(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.UserControls.LanguageInfoButtonUserControl)instance).MainText = (string)Value;
        }
        private object get_590_LanguageInfoButtonUserControl_SubText(object instance)
        {
            return ((global::Pelbenor.ai.UI.UserControls.LanguageInfoButtonUserControl)instance).SubText;
        }
        private void set_590_LanguageInfoButtonUserControl_SubText(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.UserControls.LanguageInfoButtonUserControl)instance).SubText = (string)Value;
        }
        private object get_591_LanguageInfoButtonUserControl_SettingCommand(object instance)
        {
            return ((global::Pelbenor.ai.UI.UserControls.LanguageInfoButtonUserControl)instance).SettingCommand;
        }
        private void set_591_LanguageInfoButtonUserControl_SettingCommand(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.UserControls.LanguageInfoButtonUserControl)instance).SettingCommand = (global::CommunityToolkit.Mvvm.Input.RelayCommand)Value;
        }
        private object get_592_LanguageInfoButtonUserControl_MainCommand(object instance)
        {
            return ((global::Pelbenor.ai.UI.UserControls.LanguageInfoButtonUserControl)instance).MainCommand;
        }
        private void set_592_LanguageInfoButtonUserControl_MainCommand(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.UserControls.LanguageInfoButtonUserControl)instance).MainCommand = (global::CommunityToolkit.Mvvm.Input.RelayCommand)Value;
        }
        private object get_593_LanguageInfoButtonUserControl_CurrentTheme(object instance)
        {
            return ((global::Pelbenor.ai.UI.UserControls.LanguageInfoButtonUserControl)instance).CurrentTheme;
        }
        private void set_593_LanguageInfoButtonUserControl_CurrentTheme(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.UserControls.LanguageInfoButtonUserControl)instance).CurrentTheme = (global::Microsoft.UI.Xaml.ElementTheme)Value;
        }
        private object get_594_LanguageInfoButtonUserControl_IsHover(object instance)
        {
            return ((global::Pelbenor.ai.UI.UserControls.LanguageInfoButtonUserControl)instance).IsHover;
        }
        private void set_594_LanguageInfoButtonUserControl_IsHover(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.UserControls.LanguageInfoButtonUserControl)instance).IsHover = (bool)Value;
        }
        private object get_595_TranscriberConfigDialog_ViewModel(object instance)
        {
            return ((global::Pelbenor.ai.UI.TranscriberConfigDialog)instance).ViewModel;
        }
        private object get_596_TranscriberConfigDialog_FinishConfig(object instance)
        {
            return ((global::Pelbenor.ai.UI.TranscriberConfigDialog)instance).FinishConfig;
        }
        private object get_597_TranscriberConfigDialog_ConfirmSnapshot(object instance)
        {
            return ((global::Pelbenor.ai.UI.TranscriberConfigDialog)instance).ConfirmSnapshot;
        }
        private object get_598_TranscriberConfigDialog_FlyAnimationTask(object instance)
        {
            return ((global::Pelbenor.ai.UI.TranscriberConfigDialog)instance).FlyAnimationTask;
        }
        private object get_599_TranscriberConfigDialog_ConfirmSnapshotSize(object instance)
        {
            return ((global::Pelbenor.ai.UI.TranscriberConfigDialog)instance).ConfirmSnapshotSize;
        }
        private object get_600_SearchReplaceBarUserControl_CanFindNext(object instance)
        {
            return ((global::Pelbenor.ai.UI.UserControls.SearchReplaceBarUserControl)instance).CanFindNext;
        }
        private void set_600_SearchReplaceBarUserControl_CanFindNext(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.UserControls.SearchReplaceBarUserControl)instance).CanFindNext = (bool)Value;
        }
        private object get_601_SearchReplaceBarUserControl_CanFindPrev(object instance)
        {
            return ((global::Pelbenor.ai.UI.UserControls.SearchReplaceBarUserControl)instance).CanFindPrev;
        }
        private void set_601_SearchReplaceBarUserControl_CanFindPrev(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.UserControls.SearchReplaceBarUserControl)instance).CanFindPrev = (bool)Value;
        }
        private object get_602_SearchReplaceBarUserControl_CanReplace(object instance)
        {
            return ((global::Pelbenor.ai.UI.UserControls.SearchReplaceBarUserControl)instance).CanReplace;
        }
        private void set_602_SearchReplaceBarUserControl_CanReplace(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.UserControls.SearchReplaceBarUserControl)instance).CanReplace = (bool)Value;
        }
        private object get_603_SearchReplaceBarUserControl_NextCommand(object instance)
        {
            return ((global::Pelbenor.ai.UI.UserControls.SearchReplaceBarUserControl)instance).NextCommand;
        }
        private void set_603_SearchReplaceBarUserControl_NextCommand(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.UserControls.SearchReplaceBarUserControl)instance).NextCommand = (global::System.Windows.Input.ICommand)Value;
        }
        private object get_604_SearchReplaceBarUserControl_NextTooltip(object instance)
        {
            return ((global::Pelbenor.ai.UI.UserControls.SearchReplaceBarUserControl)instance).NextTooltip;
        }
        private void set_604_SearchReplaceBarUserControl_NextTooltip(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.UserControls.SearchReplaceBarUserControl)instance).NextTooltip = (string)Value;
        }
        private object get_605_SearchReplaceBarUserControl_PrevCommand(object instance)
        {
            return ((global::Pelbenor.ai.UI.UserControls.SearchReplaceBarUserControl)instance).PrevCommand;
        }
        private void set_605_SearchReplaceBarUserControl_PrevCommand(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.UserControls.SearchReplaceBarUserControl)instance).PrevCommand = (global::System.Windows.Input.ICommand)Value;
        }
        private object get_606_SearchReplaceBarUserControl_PrevTooltip(object instance)
        {
            return ((global::Pelbenor.ai.UI.UserControls.SearchReplaceBarUserControl)instance).PrevTooltip;
        }
        private void set_606_SearchReplaceBarUserControl_PrevTooltip(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.UserControls.SearchReplaceBarUserControl)instance).PrevTooltip = (string)Value;
        }
        private object get_607_SearchReplaceBarUserControl_ReplaceAllButtonText(object instance)
        {
            return ((global::Pelbenor.ai.UI.UserControls.SearchReplaceBarUserControl)instance).ReplaceAllButtonText;
        }
        private void set_607_SearchReplaceBarUserControl_ReplaceAllButtonText(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.UserControls.SearchReplaceBarUserControl)instance).ReplaceAllButtonText = (string)Value;
        }
        private object get_608_SearchReplaceBarUserControl_ReplaceAllCommand(object instance)
        {
            return ((global::Pelbenor.ai.UI.UserControls.SearchReplaceBarUserControl)instance).ReplaceAllCommand;
        }
        private void set_608_SearchReplaceBarUserControl_ReplaceAllCommand(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.UserControls.SearchReplaceBarUserControl)instance).ReplaceAllCommand = (global::System.Windows.Input.ICommand)Value;
        }
        private object get_609_SearchReplaceBarUserControl_ReplaceButtonText(object instance)
        {
            return ((global::Pelbenor.ai.UI.UserControls.SearchReplaceBarUserControl)instance).ReplaceButtonText;
        }
        private void set_609_SearchReplaceBarUserControl_ReplaceButtonText(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.UserControls.SearchReplaceBarUserControl)instance).ReplaceButtonText = (string)Value;
        }
        private object get_610_SearchReplaceBarUserControl_ReplaceCommand(object instance)
        {
            return ((global::Pelbenor.ai.UI.UserControls.SearchReplaceBarUserControl)instance).ReplaceCommand;
        }
        private void set_610_SearchReplaceBarUserControl_ReplaceCommand(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.UserControls.SearchReplaceBarUserControl)instance).ReplaceCommand = (global::System.Windows.Input.ICommand)Value;
        }
        private object get_611_SearchReplaceBarUserControl_ReplacePlaceholderText(object instance)
        {
            return ((global::Pelbenor.ai.UI.UserControls.SearchReplaceBarUserControl)instance).ReplacePlaceholderText;
        }
        private void set_611_SearchReplaceBarUserControl_ReplacePlaceholderText(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.UserControls.SearchReplaceBarUserControl)instance).ReplacePlaceholderText = (string)Value;
        }
        private object get_612_SearchReplaceBarUserControl_ReplaceText(object instance)
        {
            return ((global::Pelbenor.ai.UI.UserControls.SearchReplaceBarUserControl)instance).ReplaceText;
        }
        private void set_612_SearchReplaceBarUserControl_ReplaceText(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.UserControls.SearchReplaceBarUserControl)instance).ReplaceText = (string)Value;
        }
        private object get_613_SearchReplaceBarUserControl_SearchPlaceholderText(object instance)
        {
            return ((global::Pelbenor.ai.UI.UserControls.SearchReplaceBarUserControl)instance).SearchPlaceholderText;
        }
        private void set_613_SearchReplaceBarUserControl_SearchPlaceholderText(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.UserControls.SearchReplaceBarUserControl)instance).SearchPlaceholderText = (string)Value;
        }
        private object get_614_SearchReplaceBarUserControl_SearchText(object instance)
        {
            return ((global::Pelbenor.ai.UI.UserControls.SearchReplaceBarUserControl)instance).SearchText;
        }
        private void set_614_SearchReplaceBarUserControl_SearchText(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.UserControls.SearchReplaceBarUserControl)instance).SearchText = (string)Value;
        }
        private object get_615_ToggleSplitButton_IsChecked(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.ToggleSplitButton)instance).IsChecked;
        }
        private void set_615_ToggleSplitButton_IsChecked(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ToggleSplitButton)instance).IsChecked = (bool)Value;
        }
        private object get_616_CloudTranslationSplitButtonExtensions_ArrowButtonEnabled(object instance)
        {
            return global::Pelbenor.ai.Core.Extensions.CloudTranslationSplitButtonExtensions.GetArrowButtonEnabled((global::Microsoft.UI.Xaml.DependencyObject)instance);
        }
        private void set_616_CloudTranslationSplitButtonExtensions_ArrowButtonEnabled(object instance, object Value)
        {
            global::Pelbenor.ai.Core.Extensions.CloudTranslationSplitButtonExtensions.SetArrowButtonEnabled((global::Microsoft.UI.Xaml.DependencyObject)instance, (bool)Value);
        }
        private object get_617_CloudTranslationSplitButtonExtensions_ConnectionIndicatorVisibility(object instance)
        {
            return global::Pelbenor.ai.Core.Extensions.CloudTranslationSplitButtonExtensions.GetConnectionIndicatorVisibility((global::Microsoft.UI.Xaml.DependencyObject)instance);
        }
        private void set_617_CloudTranslationSplitButtonExtensions_ConnectionIndicatorVisibility(object instance, object Value)
        {
            global::Pelbenor.ai.Core.Extensions.CloudTranslationSplitButtonExtensions.SetConnectionIndicatorVisibility((global::Microsoft.UI.Xaml.DependencyObject)instance, (global::Microsoft.UI.Xaml.Visibility)Value);
        }
        private object get_618_CloudTranslationSplitButtonExtensions_IsConnected(object instance)
        {
            return global::Pelbenor.ai.Core.Extensions.CloudTranslationSplitButtonExtensions.GetIsConnected((global::Microsoft.UI.Xaml.DependencyObject)instance);
        }
        private void set_618_CloudTranslationSplitButtonExtensions_IsConnected(object instance, object Value)
        {
            global::Pelbenor.ai.Core.Extensions.CloudTranslationSplitButtonExtensions.SetIsConnected((global::Microsoft.UI.Xaml.DependencyObject)instance, (bool)Value);
        }
        private object get_619_TranscriptRecordPage_ViewModel(object instance)
        {
            return ((global::Pelbenor.ai.UI.TranscriptRecordPage)instance).ViewModel;
        }
        private object get_620_TranscriptRecordPage_SharedSubtitlesPageViewModel(object instance)
        {
            return ((global::Pelbenor.ai.UI.TranscriptRecordPage)instance).SharedSubtitlesPageViewModel;
        }
        private object get_621_LanguagePickerPanelUserControl_ViewModel(object instance)
        {
            return ((global::Pelbenor.ai.UI.UserControls.LanguagePickerPanelUserControl)instance).ViewModel;
        }
        private object get_622_LanguagePickerPanelUserControl_IsClickOk(object instance)
        {
            return ((global::Pelbenor.ai.UI.UserControls.LanguagePickerPanelUserControl)instance).IsClickOk;
        }
        private object get_623_LanguagePickerPanelUserControl_ResultLanguageInfos(object instance)
        {
            return ((global::Pelbenor.ai.UI.UserControls.LanguagePickerPanelUserControl)instance).ResultLanguageInfos;
        }
        private object get_624_LanguagePickerPanelUserControl_ResultLanguageInfo(object instance)
        {
            return ((global::Pelbenor.ai.UI.UserControls.LanguagePickerPanelUserControl)instance).ResultLanguageInfo;
        }
        private object get_625_LanguagePickerPanelUserControl_MaxSelectionCount(object instance)
        {
            return ((global::Pelbenor.ai.UI.UserControls.LanguagePickerPanelUserControl)instance).MaxSelectionCount;
        }
        private object get_626_LanguagePickerWindow_ViewModel(object instance)
        {
            return ((global::Pelbenor.ai.UI.UserControls.LanguagePickerWindow)instance).ViewModel;
        }
        private object get_627_LanguagePickerWindow_IsClickOk(object instance)
        {
            return ((global::Pelbenor.ai.UI.UserControls.LanguagePickerWindow)instance).IsClickOk;
        }
        private object get_628_LanguagePickerWindow_ResultLanguageInfo(object instance)
        {
            return ((global::Pelbenor.ai.UI.UserControls.LanguagePickerWindow)instance).ResultLanguageInfo;
        }
        private object get_629_ExcelImporter_PackList(object instance)
        {
            return ((global::Pelbenor.ai.UI.WordSetUI.ExcelImporter)instance).PackList;
        }
        private void set_629_ExcelImporter_PackList(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.WordSetUI.ExcelImporter)instance).PackList = (global::System.Collections.ObjectModel.ObservableCollection<string>)Value;
        }
        private object get_630_ExcelImporter_SelectedPack(object instance)
        {
            return ((global::Pelbenor.ai.UI.WordSetUI.ExcelImporter)instance).SelectedPack;
        }
        private void set_630_ExcelImporter_SelectedPack(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.WordSetUI.ExcelImporter)instance).SelectedPack = (string)Value;
        }
        private object get_631_ExcelImporter_PhraseModel(object instance)
        {
            return ((global::Pelbenor.ai.UI.WordSetUI.ExcelImporter)instance).PhraseModel;
        }
        private void set_631_ExcelImporter_PhraseModel(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.WordSetUI.ExcelImporter)instance).PhraseModel = (global::Pelbenor.ai.UI.WordSetUI.Models.LocaleModel)Value;
        }
        private object get_632_ExcelImporter_FuzzyModel(object instance)
        {
            return ((global::Pelbenor.ai.UI.WordSetUI.ExcelImporter)instance).FuzzyModel;
        }
        private void set_632_ExcelImporter_FuzzyModel(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.WordSetUI.ExcelImporter)instance).FuzzyModel = (global::Pelbenor.ai.UI.WordSetUI.Models.LocaleModel)Value;
        }
        private object get_633_ExcelImporter_TranOriginModel(object instance)
        {
            return ((global::Pelbenor.ai.UI.WordSetUI.ExcelImporter)instance).TranOriginModel;
        }
        private void set_633_ExcelImporter_TranOriginModel(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.WordSetUI.ExcelImporter)instance).TranOriginModel = (global::Pelbenor.ai.UI.WordSetUI.Models.LocaleModel)Value;
        }
        private object get_634_ExcelImporter_TranTargetModel(object instance)
        {
            return ((global::Pelbenor.ai.UI.WordSetUI.ExcelImporter)instance).TranTargetModel;
        }
        private void set_634_ExcelImporter_TranTargetModel(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.WordSetUI.ExcelImporter)instance).TranTargetModel = (global::Pelbenor.ai.UI.WordSetUI.Models.LocaleModel)Value;
        }
        private object get_635_Divider_Content(object instance)
        {
            return ((global::DevWinUI.Divider)instance).Content;
        }
        private void set_635_Divider_Content(object instance, object Value)
        {
            ((global::DevWinUI.Divider)instance).Content = (object)Value;
        }
        private object get_636_Divider_ContentPadding(object instance)
        {
            return ((global::DevWinUI.Divider)instance).ContentPadding;
        }
        private void set_636_Divider_ContentPadding(object instance, object Value)
        {
            ((global::DevWinUI.Divider)instance).ContentPadding = (global::Microsoft.UI.Xaml.Thickness)Value;
        }
        private object get_637_Divider_Orientation(object instance)
        {
            return ((global::DevWinUI.Divider)instance).Orientation;
        }
        private void set_637_Divider_Orientation(object instance, object Value)
        {
            ((global::DevWinUI.Divider)instance).Orientation = (global::Microsoft.UI.Xaml.Controls.Orientation)Value;
        }
        private object get_638_Divider_LineStroke(object instance)
        {
            return ((global::DevWinUI.Divider)instance).LineStroke;
        }
        private void set_638_Divider_LineStroke(object instance, object Value)
        {
            ((global::DevWinUI.Divider)instance).LineStroke = (global::Microsoft.UI.Xaml.Media.Brush)Value;
        }
        private object get_639_Divider_LineStrokeThickness(object instance)
        {
            return ((global::DevWinUI.Divider)instance).LineStrokeThickness;
        }
        private void set_639_Divider_LineStrokeThickness(object instance, object Value)
        {
            ((global::DevWinUI.Divider)instance).LineStrokeThickness = (double)Value;
        }
        private object get_640_Divider_LineStrokeDashArray(object instance)
        {
            return ((global::DevWinUI.Divider)instance).LineStrokeDashArray;
        }
        private void set_640_Divider_LineStrokeDashArray(object instance, object Value)
        {
            ((global::DevWinUI.Divider)instance).LineStrokeDashArray = (global::Microsoft.UI.Xaml.Media.DoubleCollection)Value;
        }
        private object get_641_LanguageResourcesConvertToWordSet_CustomGlossaryString(object instance)
        {
            return ((global::Pelbenor.ai.UI.WordSetUI.LanguageResourcesConvertToWordSet)instance).CustomGlossaryString;
        }
        private void set_641_LanguageResourcesConvertToWordSet_CustomGlossaryString(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.WordSetUI.LanguageResourcesConvertToWordSet)instance).CustomGlossaryString = (string)Value;
        }
        private object get_642_LanguageResourcesConvertToWordSet_FuzzyWordCorrectionString(object instance)
        {
            return ((global::Pelbenor.ai.UI.WordSetUI.LanguageResourcesConvertToWordSet)instance).FuzzyWordCorrectionString;
        }
        private void set_642_LanguageResourcesConvertToWordSet_FuzzyWordCorrectionString(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.WordSetUI.LanguageResourcesConvertToWordSet)instance).FuzzyWordCorrectionString = (string)Value;
        }
        private object get_643_LanguageResourcesConvertToWordSet_TranslationDictionaryString(object instance)
        {
            return ((global::Pelbenor.ai.UI.WordSetUI.LanguageResourcesConvertToWordSet)instance).TranslationDictionaryString;
        }
        private void set_643_LanguageResourcesConvertToWordSet_TranslationDictionaryString(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.WordSetUI.LanguageResourcesConvertToWordSet)instance).TranslationDictionaryString = (string)Value;
        }
        private object get_644_LanguageResourcesConvertToWordSet_PhraseModel(object instance)
        {
            return ((global::Pelbenor.ai.UI.WordSetUI.LanguageResourcesConvertToWordSet)instance).PhraseModel;
        }
        private void set_644_LanguageResourcesConvertToWordSet_PhraseModel(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.WordSetUI.LanguageResourcesConvertToWordSet)instance).PhraseModel = (global::Pelbenor.ai.UI.WordSetUI.Models.LocaleModel)Value;
        }
        private object get_645_LanguageResourcesConvertToWordSet_FuzzyModel(object instance)
        {
            return ((global::Pelbenor.ai.UI.WordSetUI.LanguageResourcesConvertToWordSet)instance).FuzzyModel;
        }
        private void set_645_LanguageResourcesConvertToWordSet_FuzzyModel(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.WordSetUI.LanguageResourcesConvertToWordSet)instance).FuzzyModel = (global::Pelbenor.ai.UI.WordSetUI.Models.LocaleModel)Value;
        }
        private object get_646_LanguageResourcesConvertToWordSet_TranOriginModel(object instance)
        {
            return ((global::Pelbenor.ai.UI.WordSetUI.LanguageResourcesConvertToWordSet)instance).TranOriginModel;
        }
        private void set_646_LanguageResourcesConvertToWordSet_TranOriginModel(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.WordSetUI.LanguageResourcesConvertToWordSet)instance).TranOriginModel = (global::Pelbenor.ai.UI.WordSetUI.Models.LocaleModel)Value;
        }
        private object get_647_LanguageResourcesConvertToWordSet_TranTargetModel(object instance)
        {
            return ((global::Pelbenor.ai.UI.WordSetUI.LanguageResourcesConvertToWordSet)instance).TranTargetModel;
        }
        private void set_647_LanguageResourcesConvertToWordSet_TranTargetModel(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.WordSetUI.LanguageResourcesConvertToWordSet)instance).TranTargetModel = (global::Pelbenor.ai.UI.WordSetUI.Models.LocaleModel)Value;
        }
        private object get_648_LanguageResourcesConvertToWordSet_ImportedWordSet(object instance)
        {
            return ((global::Pelbenor.ai.UI.WordSetUI.LanguageResourcesConvertToWordSet)instance).ImportedWordSet;
        }
        private object get_649_LocaleLister_Header(object instance)
        {
            return ((global::Pelbenor.ai.UI.WordSetUI.LocaleLister)instance).Header;
        }
        private void set_649_LocaleLister_Header(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.WordSetUI.LocaleLister)instance).Header = (string)Value;
        }
        private object get_650_LocaleLister_HeaderMargin(object instance)
        {
            return ((global::Pelbenor.ai.UI.WordSetUI.LocaleLister)instance).HeaderMargin;
        }
        private void set_650_LocaleLister_HeaderMargin(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.WordSetUI.LocaleLister)instance).HeaderMargin = (global::Microsoft.UI.Xaml.Thickness)Value;
        }
        private object get_651_LocaleLister_AllLocale(object instance)
        {
            return ((global::Pelbenor.ai.UI.WordSetUI.LocaleLister)instance).AllLocale;
        }
        private void set_651_LocaleLister_AllLocale(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.WordSetUI.LocaleLister)instance).AllLocale = (global::System.Collections.ObjectModel.ObservableCollection<Pelbenor.ai.UI.WordSetUI.Models.LocaleModel>)Value;
        }
        private object get_652_LocaleModel_LocaleString(object instance)
        {
            return ((global::Pelbenor.ai.UI.WordSetUI.Models.LocaleModel)instance).LocaleString;
        }
        private void set_652_LocaleModel_LocaleString(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.WordSetUI.Models.LocaleModel)instance).LocaleString = (string)Value;
        }
        private object get_653_LocaleModel_DisplayText(object instance)
        {
            return ((global::Pelbenor.ai.UI.WordSetUI.Models.LocaleModel)instance).DisplayText;
        }
        private void set_653_LocaleModel_DisplayText(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.WordSetUI.Models.LocaleModel)instance).DisplayText = (string)Value;
        }
        private object get_654_LocaleLister_SelectedLocale(object instance)
        {
            return ((global::Pelbenor.ai.UI.WordSetUI.LocaleLister)instance).SelectedLocale;
        }
        private void set_654_LocaleLister_SelectedLocale(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.WordSetUI.LocaleLister)instance).SelectedLocale = (global::Pelbenor.ai.UI.WordSetUI.Models.LocaleModel)Value;
        }
        private object get_655_LocaleLister_AddCommand(object instance)
        {
            return ((global::Pelbenor.ai.UI.WordSetUI.LocaleLister)instance).AddCommand;
        }
        private void set_655_LocaleLister_AddCommand(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.WordSetUI.LocaleLister)instance).AddCommand = (global::CommunityToolkit.Mvvm.Input.IRelayCommand)Value;
        }
        private object get_656_LocaleLister_DelCommand(object instance)
        {
            return ((global::Pelbenor.ai.UI.WordSetUI.LocaleLister)instance).DelCommand;
        }
        private void set_656_LocaleLister_DelCommand(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.WordSetUI.LocaleLister)instance).DelCommand = (global::CommunityToolkit.Mvvm.Input.IRelayCommand)Value;
        }
        private object get_657_TextBox_Content(object instance)
        {
            return ((global::DevWinUI.TextBox)instance).Content;
        }
        private void set_657_TextBox_Content(object instance, object Value)
        {
            ((global::DevWinUI.TextBox)instance).Content = (object)Value;
        }
        private object get_658_TextBoxVerticalCenterBehavior_ForceCentral(object instance)
        {
            return global::Pelbenor.ai.UI.AttachProperty.TextBoxVerticalCenterBehavior.GetForceCentral((global::Microsoft.UI.Xaml.DependencyObject)instance);
        }
    }
}
