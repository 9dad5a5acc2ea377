namespace Pelbenor.ai.Lanneno_XamlTypeInfo
{
    using global::System;
    using global::System.CodeDom.Compiler;
    using global::System.Diagnostics;
    using global::System.Runtime.CompilerServices;
    using global::Microsoft.UI.Xaml;
    using global::Microsoft.UI.Xaml.Data;
    using global::Microsoft.UI.Xaml.Interop;
    using global::Microsoft.UI.Xaml.Media;
    using global::System.Collections.Generic;
    using global::Pelbenor.ai.Lanneno_XamlTypeInfo;
    
    internal partial class XamlTypeInfoProvider
    {
        private void set_189_SettingsCard_ContentAlignment(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.Controls.SettingsCard)instance).ContentAlignment = (global::CommunityToolkit.WinUI.Controls.ContentAlignment) Value;
        }
        private object get_190_SettingsCard_IsActionIconVisible(object instance)
        {
            return (object)(bool)((global::CommunityToolkit.WinUI.Controls.SettingsCard)instance).IsActionIconVisible;
        }
        private void set_190_SettingsCard_IsActionIconVisible(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.Controls.SettingsCard)instance).IsActionIconVisible = (bool) Value;
        }
        private object get_191_ItemsRepeater_ItemTemplate(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.ItemsRepeater)instance).ItemTemplate;
        }
        private void set_191_ItemsRepeater_ItemTemplate(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ItemsRepeater)instance).ItemTemplate = (object) Value;
        }
        private object get_192_ItemsRepeater_ItemsSource(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.ItemsRepeater)instance).ItemsSource;
        }
        private void set_192_ItemsRepeater_ItemsSource(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ItemsRepeater)instance).ItemsSource = (object) Value;
        }
        private object get_193_ItemsRepeater_Layout(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.ItemsRepeater)instance).Layout;
        }
        private void set_193_ItemsRepeater_Layout(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ItemsRepeater)instance).Layout = (global::Microsoft.UI.Xaml.Controls.Layout) Value;
        }
        private object get_194_ItemsRepeater_Background(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.ItemsRepeater)instance).Background;
        }
        private void set_194_ItemsRepeater_Background(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ItemsRepeater)instance).Background = (global::Microsoft.UI.Xaml.Media.Brush) Value;
        }
        private object get_195_ItemsRepeater_HorizontalCacheLength(object instance)
        {
            return (object)(double)((global::Microsoft.UI.Xaml.Controls.ItemsRepeater)instance).HorizontalCacheLength;
        }
        private void set_195_ItemsRepeater_HorizontalCacheLength(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ItemsRepeater)instance).HorizontalCacheLength = (double) Value;
        }
        private object get_196_ItemsRepeater_ItemTransitionProvider(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.ItemsRepeater)instance).ItemTransitionProvider;
        }
        private void set_196_ItemsRepeater_ItemTransitionProvider(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ItemsRepeater)instance).ItemTransitionProvider = (global::Microsoft.UI.Xaml.Controls.ItemCollectionTransitionProvider) Value;
        }
        private object get_197_ItemsRepeater_ItemsSourceView(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.ItemsRepeater)instance).ItemsSourceView;
        }
        private object get_198_ItemsRepeater_VerticalCacheLength(object instance)
        {
            return (object)(double)((global::Microsoft.UI.Xaml.Controls.ItemsRepeater)instance).VerticalCacheLength;
        }
        private void set_198_ItemsRepeater_VerticalCacheLength(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ItemsRepeater)instance).VerticalCacheLength = (double) Value;
        }
        private object get_199_StackLayout_Spacing(object instance)
        {
            return (object)(double)((global::Microsoft.UI.Xaml.Controls.StackLayout)instance).Spacing;
        }
        private void set_199_StackLayout_Spacing(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.StackLayout)instance).Spacing = (double) Value;
        }
        private object get_200_StackLayout_Orientation(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.StackLayout)instance).Orientation;
        }
        private void set_200_StackLayout_Orientation(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.StackLayout)instance).Orientation = (global::Microsoft.UI.Xaml.Controls.Orientation) Value;
        }
        private object get_201_Layout_IndexBasedLayoutOrientation(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.Layout)instance).IndexBasedLayoutOrientation;
        }
        private object get_202_ProgressRing_IsActive(object instance)
        {
            return (object)(bool)((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).IsActive;
        }
        private void set_202_ProgressRing_IsActive(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).IsActive = (bool) Value;
        }
        private object get_203_ProgressRing_IsIndeterminate(object instance)
        {
            return (object)(bool)((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).IsIndeterminate;
        }
        private void set_203_ProgressRing_IsIndeterminate(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).IsIndeterminate = (bool) Value;
        }
        private object get_204_ProgressRing_Maximum(object instance)
        {
            return (object)(double)((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).Maximum;
        }
        private void set_204_ProgressRing_Maximum(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).Maximum = (double) Value;
        }
        private object get_205_ProgressRing_Minimum(object instance)
        {
            return (object)(double)((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).Minimum;
        }
        private void set_205_ProgressRing_Minimum(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).Minimum = (double) Value;
        }
        private object get_206_ProgressRing_TemplateSettings(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).TemplateSettings;
        }
        private object get_207_ProgressRing_Value(object instance)
        {
            return (object)(double)((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).Value;
        }
        private void set_207_ProgressRing_Value(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ProgressRing)instance).Value = (double) Value;
        }
        private object get_208_DiagnosticToolPage_ViewModel(object instance)
        {
            return (object)((global::Pelbenor.ai.UI.Diagnostic.DiagnosticToolPage)instance).ViewModel;
        }
        private object get_209_Expander_IsExpanded(object instance)
        {
            return (object)(bool)((global::Microsoft.UI.Xaml.Controls.Expander)instance).IsExpanded;
        }
        private void set_209_Expander_IsExpanded(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.Expander)instance).IsExpanded = (bool) Value;
        }
        private object get_210_Expander_Header(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.Expander)instance).Header;
        }
        private void set_210_Expander_Header(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.Expander)instance).Header = (object) Value;
        }
        private object get_211_Expander_ExpandDirection(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.Expander)instance).ExpandDirection;
        }
        private void set_211_Expander_ExpandDirection(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.Expander)instance).ExpandDirection = (global::Microsoft.UI.Xaml.Controls.ExpandDirection) Value;
        }
        private object get_212_Expander_HeaderTemplate(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.Expander)instance).HeaderTemplate;
        }
        private void set_212_Expander_HeaderTemplate(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.Expander)instance).HeaderTemplate = (global::Microsoft.UI.Xaml.DataTemplate) Value;
        }
        private object get_213_Expander_HeaderTemplateSelector(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.Expander)instance).HeaderTemplateSelector;
        }
        private void set_213_Expander_HeaderTemplateSelector(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.Expander)instance).HeaderTemplateSelector = (global::Microsoft.UI.Xaml.Controls.DataTemplateSelector) Value;
        }
        private object get_214_Expander_TemplateSettings(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.Expander)instance).TemplateSettings;
        }
        private object get_215_NetworkDiagnosticPage_ViewModel(object instance)
        {
            return (object)((global::Pelbenor.ai.UI.Diagnostic.NetworkDiagnosticPage)instance).ViewModel;
        }
        private object get_216_BaseContentDialog_MyParentWindow(object instance)
        {
            return (object)((global::Pelbenor.ai.UI.Base.BaseContentDialog)instance).MyParentWindow;
        }
        private object get_217_BaseContentDialog_MyDispatcherQueue(object instance)
        {
            return (object)((global::Pelbenor.ai.UI.Base.BaseContentDialog)instance).MyDispatcherQueue;
        }
        private object get_218_BaseContentDialog_MyResourceProvider(object instance)
        {
            return (object)((global::Pelbenor.ai.UI.Base.BaseContentDialog)instance).MyResourceProvider;
        }
        private object get_219_BaseContentDialog_MyLanguageHelper(object instance)
        {
            return (object)((global::Pelbenor.ai.UI.Base.BaseContentDialog)instance).MyLanguageHelper;
        }
        private object get_220_BaseContentDialog_IsOK(object instance)
        {
            return (object)(bool)((global::Pelbenor.ai.UI.Base.BaseContentDialog)instance).IsOK;
        }
        private object get_221_ProgressBar_IsIndeterminate(object instance)
        {
            return (object)(bool)((global::Microsoft.UI.Xaml.Controls.ProgressBar)instance).IsIndeterminate;
        }
        private void set_221_ProgressBar_IsIndeterminate(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ProgressBar)instance).IsIndeterminate = (bool) Value;
        }
        private object get_222_ProgressBar_ShowError(object instance)
        {
            return (object)(bool)((global::Microsoft.UI.Xaml.Controls.ProgressBar)instance).ShowError;
        }
        private void set_222_ProgressBar_ShowError(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ProgressBar)instance).ShowError = (bool) Value;
        }
        private object get_223_ProgressBar_ShowPaused(object instance)
        {
            return (object)(bool)((global::Microsoft.UI.Xaml.Controls.ProgressBar)instance).ShowPaused;
        }
        private void set_223_ProgressBar_ShowPaused(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ProgressBar)instance).ShowPaused = (bool) Value;
        }
        private object get_224_ProgressBar_TemplateSettings(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.ProgressBar)instance).TemplateSettings;
        }
        private object get_225_CheckUpdateResultMessageDialog_UpdateHelper(object instance)
        {
            return (object)((global::Pelbenor.ai.UI.Dialogs.CheckUpdateResultMessageDialog)instance).UpdateHelper;
        }
        private object get_226_Thickness_Left(object instance)
        {
            global::Microsoft.UI.Xaml.Thickness caster = (global::Microsoft.UI.Xaml.Thickness)instance;
            return (object) (double) caster.Left;
        }
        private void set_226_Thickness_Left(object instance, object Value)
        {
            global::Microsoft.UI.Xaml.Thickness caster = (global::Microsoft.UI.Xaml.Thickness)instance;
            caster.Left = (double) Value;
        }
        private object get_227_Thickness_Top(object instance)
        {
            global::Microsoft.UI.Xaml.Thickness caster = (global::Microsoft.UI.Xaml.Thickness)instance;
            return (object) (double) caster.Top;
        }
        private void set_227_Thickness_Top(object instance, object Value)
        {
            global::Microsoft.UI.Xaml.Thickness caster = (global::Microsoft.UI.Xaml.Thickness)instance;
            caster.Top = (double) Value;
        }
        private object get_228_Thickness_Right(object instance)
        {
            global::Microsoft.UI.Xaml.Thickness caster = (global::Microsoft.UI.Xaml.Thickness)instance;
            return (object) (double) caster.Right;
        }
        private void set_228_Thickness_Right(object instance, object Value)
        {
            global::Microsoft.UI.Xaml.Thickness caster = (global::Microsoft.UI.Xaml.Thickness)instance;
            caster.Right = (double) Value;
        }
        private object get_229_Thickness_Bottom(object instance)
        {
            global::Microsoft.UI.Xaml.Thickness caster = (global::Microsoft.UI.Xaml.Thickness)instance;
            return (object) (double) caster.Bottom;
        }
        private void set_229_Thickness_Bottom(object instance, object Value)
        {
            global::Microsoft.UI.Xaml.Thickness caster = (global::Microsoft.UI.Xaml.Thickness)instance;
            caster.Bottom = (double) Value;
        }
        private object get_230_DuplicateUploadsDialog_MyLanguageHelper(object instance)
        {
            return (object)((global::Pelbenor.ai.UI.Dialogs.DuplicateUploadsDialog)instance).MyLanguageHelper;
        }
        private object get_231_DuplicateUploadsDialog_MyResourceProvider(object instance)
        {
            return (object)((global::Pelbenor.ai.UI.Dialogs.DuplicateUploadsDialog)instance).MyResourceProvider;
        }
        private object get_232_DuplicateUploadsDialog_Result(object instance)
        {
            return (object)((global::Pelbenor.ai.UI.Dialogs.DuplicateUploadsDialog)instance).Result;
        }
        private object get_233_FileImportFailedDialog_MyLanguageHelper(object instance)
        {
            return (object)((global::Pelbenor.ai.UI.Dialogs.FileImportFailedDialog)instance).MyLanguageHelper;
        }
        private object get_234_LanguagePickerDialog_ViewModel(object instance)
        {
            return (object)((global::Pelbenor.ai.UI.Dialogs.LanguagePickerDialog)instance).ViewModel;
        }
        private object get_235_LanguagePickerDialog_IsClickOk(object instance)
        {
            return (object)(bool)((global::Pelbenor.ai.UI.Dialogs.LanguagePickerDialog)instance).IsClickOk;
        }
        private object get_236_LanguagePickerDialog_ResultLanguageInfo(object instance)
        {
            return (object)((global::Pelbenor.ai.UI.Dialogs.LanguagePickerDialog)instance).ResultLanguageInfo;
        }
        private object get_237_LanguagePickerDialog_ResultLanguageInfos(object instance)
        {
            return (object)((global::Pelbenor.ai.UI.Dialogs.LanguagePickerDialog)instance).ResultLanguageInfos;
        }
        private object get_238_LanguageInfo_Locale(object instance)
        {
            return (object)((global::Pelbenor.ai.Languages.LanguageInfo)instance).Locale;
        }
        private object get_239_LanguageInfo_Title(object instance)
        {
            return (object)((global::Pelbenor.ai.Languages.LanguageInfo)instance).Title;
        }
        private object get_240_LanguageInfo_SupportAzureTTS(object instance)
        {
            return (object)(bool)((global::Pelbenor.ai.Languages.LanguageInfo)instance).SupportAzureTTS;
        }
        private object get_241_LimitBasicFileImportFailedDialog_MyLanguageHelper(object instance)
        {
            return (object)((global::Pelbenor.ai.UI.Dialogs.LimitBasicFileImportFailedDialog)instance).MyLanguageHelper;
        }
        private object get_242_MessageComfirmationDialog_MyLanguageHelper(object instance)
        {
            return (object)((global::Pelbenor.ai.UI.Dialogs.MessageComfirmationDialog)instance).MyLanguageHelper;
        }
        private object get_243_MessageDialog_MyLanguageHelper(object instance)
        {
            return (object)((global::Pelbenor.ai.UI.Dialogs.MessageDialog)instance).MyLanguageHelper;
        }
        private object get_244_DoubleToObjectConverter_GreaterThan(object instance)
        {
            return (object)(double)((global::CommunityToolkit.WinUI.Converters.DoubleToObjectConverter)instance).GreaterThan;
        }
        private void set_244_DoubleToObjectConverter_GreaterThan(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.Converters.DoubleToObjectConverter)instance).GreaterThan = (double) Value;
        }
        private object get_245_DoubleToObjectConverter_TrueValue(object instance)
        {
            return (object)((global::CommunityToolkit.WinUI.Converters.DoubleToObjectConverter)instance).TrueValue;
        }
        private void set_245_DoubleToObjectConverter_TrueValue(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.Converters.DoubleToObjectConverter)instance).TrueValue = (object) Value;
        }
        private object get_246_DoubleToObjectConverter_FalseValue(object instance)
        {
            return (object)((global::CommunityToolkit.WinUI.Converters.DoubleToObjectConverter)instance).FalseValue;
        }
        private void set_246_DoubleToObjectConverter_FalseValue(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.Converters.DoubleToObjectConverter)instance).FalseValue = (object) Value;
        }
        private object get_247_DoubleToObjectConverter_NullValue(object instance)
        {
            return (object)((global::CommunityToolkit.WinUI.Converters.DoubleToObjectConverter)instance).NullValue;
        }
        private void set_247_DoubleToObjectConverter_NullValue(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.Converters.DoubleToObjectConverter)instance).NullValue = (object) Value;
        }
        private object get_248_DoubleToObjectConverter_LessThan(object instance)
        {
            return (object)(double)((global::CommunityToolkit.WinUI.Converters.DoubleToObjectConverter)instance).LessThan;
        }
        private void set_248_DoubleToObjectConverter_LessThan(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.Converters.DoubleToObjectConverter)instance).LessThan = (double) Value;
        }
        private object get_249_PipsPager_NumberOfPages(object instance)
        {
            return (object)(int)((global::Microsoft.UI.Xaml.Controls.PipsPager)instance).NumberOfPages;
        }
        private void set_249_PipsPager_NumberOfPages(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.PipsPager)instance).NumberOfPages = (int) Value;
        }
        private object get_250_PipsPager_SelectedPageIndex(object instance)
        {
            return (object)(int)((global::Microsoft.UI.Xaml.Controls.PipsPager)instance).SelectedPageIndex;
        }
        private void set_250_PipsPager_SelectedPageIndex(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.PipsPager)instance).SelectedPageIndex = (int) Value;
        }
        private object get_251_PipsPager_MaxVisiblePips(object instance)
        {
            return (object)(int)((global::Microsoft.UI.Xaml.Controls.PipsPager)instance).MaxVisiblePips;
        }
        private void set_251_PipsPager_MaxVisiblePips(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.PipsPager)instance).MaxVisiblePips = (int) Value;
        }
        private object get_252_PipsPager_NextButtonStyle(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.PipsPager)instance).NextButtonStyle;
        }
        private void set_252_PipsPager_NextButtonStyle(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.PipsPager)instance).NextButtonStyle = (global::Microsoft.UI.Xaml.Style) Value;
        }
        private object get_253_PipsPager_NextButtonVisibility(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.PipsPager)instance).NextButtonVisibility;
        }
        private void set_253_PipsPager_NextButtonVisibility(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.PipsPager)instance).NextButtonVisibility = (global::Microsoft.UI.Xaml.Controls.PipsPagerButtonVisibility) Value;
        }
        private object get_254_PipsPager_NormalPipStyle(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.PipsPager)instance).NormalPipStyle;
        }
        private void set_254_PipsPager_NormalPipStyle(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.PipsPager)instance).NormalPipStyle = (global::Microsoft.UI.Xaml.Style) Value;
        }
        private object get_255_PipsPager_Orientation(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.PipsPager)instance).Orientation;
        }
        private void set_255_PipsPager_Orientation(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.PipsPager)instance).Orientation = (global::Microsoft.UI.Xaml.Controls.Orientation) Value;
        }
        private object get_256_PipsPager_PreviousButtonStyle(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.PipsPager)instance).PreviousButtonStyle;
        }
        private void set_256_PipsPager_PreviousButtonStyle(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.PipsPager)instance).PreviousButtonStyle = (global::Microsoft.UI.Xaml.Style) Value;
        }
        private object get_257_PipsPager_PreviousButtonVisibility(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.PipsPager)instance).PreviousButtonVisibility;
        }
        private void set_257_PipsPager_PreviousButtonVisibility(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.PipsPager)instance).PreviousButtonVisibility = (global::Microsoft.UI.Xaml.Controls.PipsPagerButtonVisibility) Value;
        }
        private object get_258_PipsPager_SelectedPipStyle(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.PipsPager)instance).SelectedPipStyle;
        }
        private void set_258_PipsPager_SelectedPipStyle(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.PipsPager)instance).SelectedPipStyle = (global::Microsoft.UI.Xaml.Style) Value;
        }
        private object get_259_PipsPager_TemplateSettings(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.PipsPager)instance).TemplateSettings;
        }
        private object get_260_PipsPager_WrapMode(object instance)
        {
            return (object)((global::Microsoft.UI.Xaml.Controls.PipsPager)instance).WrapMode;
        }
        private void set_260_PipsPager_WrapMode(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.PipsPager)instance).WrapMode = (global::Microsoft.UI.Xaml.Controls.PipsPagerWrapMode) Value;
        }
        private object get_261_PresetGuideDialog_ViewModel(object instance)
        {
            return (object)((global::Pelbenor.ai.UI.Dialogs.PresetGuideDialog)instance).ViewModel;
        }
        private object get_262_QuickStartGuideDialog_ViewModel(object instance)
        {
            return (object)((global::Pelbenor.ai.UI.Dialogs.QuickStartGuideDialog)instance).ViewModel;
        }
        private object get_263_RecordRestrictedMessageDialog_MyLanguageHelper(object instance)
        {
            return (object)((global::Pelbenor.ai.UI.Dialogs.RecordRestrictedMessageDialog)instance).MyLanguageHelper;
        }
        private object get_264_ReplaceSpeakerNameMessageDialog_MyLanguageHelper(object instance)
        {
            return (object)((global::Pelbenor.ai.UI.Dialogs.ReplaceSpeakerNameMessageDialog)instance).MyLanguageHelper;
        }
        private object get_265_UnsavedChangesDialog_MyLanguageHelper(object instance)
        {
            return (object)((global::Pelbenor.ai.UI.Dialogs.UnsavedChangesDialog)instance).MyLanguageHelper;
        }
        private object get_266_UnsavedChangesDialog_Result(object instance)
        {
            return (object)((global::Pelbenor.ai.UI.Dialogs.UnsavedChangesDialog)instance).Result;
        }
        private object get_267_UniformGrid_Columns(object instance)
        {
            return (object)(int)((global::CommunityToolkit.WinUI.Controls.UniformGrid)instance).Columns;
        }
        private void set_267_UniformGrid_Columns(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.Controls.UniformGrid)instance).Columns = (int) Value;
        }
        private object get_268_UniformGrid_FirstColumn(object instance)
        {
            return (object)(int)((global::CommunityToolkit.WinUI.Controls.UniformGrid)instance).FirstColumn;
        }
        private void set_268_UniformGrid_FirstColumn(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.Controls.UniformGrid)instance).FirstColumn = (int) Value;
        }
        private object get_269_UniformGrid_Orientation(object instance)
        {
            return (object)((global::CommunityToolkit.WinUI.Controls.UniformGrid)instance).Orientation;
        }
        private void set_269_UniformGrid_Orientation(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.Controls.UniformGrid)instance).Orientation = (global::Microsoft.UI.Xaml.Controls.Orientation) Value;
        }
        private object get_270_UniformGrid_Rows(object instance)
        {
            return (object)(int)((global::CommunityToolkit.WinUI.Controls.UniformGrid)instance).Rows;
        }
        private void set_270_UniformGrid_Rows(object instance, object Value)
        {
            ((global::CommunityToolkit.WinUI.Controls.UniformGrid)instance).Rows = (int) Value;
        }
        private object get_271_UniformGrid_AutoLayout(object instance)
        {
            return (object)global::CommunityToolkit.WinUI.Controls.UniformGrid.GetAutoLayout((global::Microsoft.UI.Xaml.FrameworkElement)instance);
        }
        private void set_271_UniformGrid_AutoLayout(object instance, object Value)
        {
            global::CommunityToolkit.WinUI.Controls.UniformGrid.SetAutoLayout((global::Microsoft.UI.Xaml.FrameworkElement)instance, (global::System.Nullable<bool>) Value);
        }
        private object get_272_VisualModePickerDialog_SelectedMode(object instance)
        {
            return (object)((global::Pelbenor.ai.UI.Dialogs.VisualModePickerDialog)instance).SelectedMode;
        }
        private object get_273_VisualModePickerDialog_SelectedProvider(object instance)
        {
            return (object)((global::Pelbenor.ai.UI.Dialogs.VisualModePickerDialog)instance).SelectedProvider;
        }
        private object get_274_VisualModePickerDialog_IsConfirmed(object instance)
        {
            return (object)(bool)((global::Pelbenor.ai.UI.Dialogs.VisualModePickerDialog)instance).IsConfirmed;
        }
        private object get_275_VisualModePickerDialog_WasBlockedClickRejected(object instance)
        {
            return (object)(bool)((global::Pelbenor.ai.UI.Dialogs.VisualModePickerDialog)instance).WasBlockedClickRejected;
        }
        private object get_276_VisualModePickerDialog_WasFeatureLockedClickRejected(object instance)
        {
            return (object)(bool)((global::Pelbenor.ai.UI.Dialogs.VisualModePickerDialog)instance).WasFeatureLockedClickRejected;
        }
        private object get_277_VisualModePickerDialog_RemainingCountVisibility(object instance)
        {
            return (object)((global::Pelbenor.ai.UI.Dialogs.VisualModePickerDialog)instance).RemainingCountVisibility;
        }
        private object get_278_VisualModePickerDialog_LimitReachedTooltip(object instance)
        {
            return (object)((global::Pelbenor.ai.UI.Dialogs.VisualModePickerDialog)instance).LimitReachedTooltip;
        }
        private object get_279_VisualModePickerDialog_NextResetInfoVisibility(object instance)
        {
            return (object)((global::Pelbenor.ai.UI.Dialogs.VisualModePickerDialog)instance).NextResetInfoVisibility;
        }
        private object get_280_VisualModePickerDialog_Cards(object instance)
        {
            return (object)((global::Pelbenor.ai.UI.Dialogs.VisualModePickerDialog)instance).Cards;
        }
        private object get_281_VisualModeCard_ModeTag(object instance)
        {
            return (object)(int)((global::Pelbenor.ai.UI.Dialogs.VisualModeCard)instance).ModeTag;
        }
        private void set_281_VisualModeCard_ModeTag(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.Dialogs.VisualModeCard)instance).ModeTag = (int) Value;
        }
        private object get_282_VisualModeCard_Name(object instance)
        {
            return (object)((global::Pelbenor.ai.UI.Dialogs.VisualModeCard)instance).Name;
        }
        private void set_282_VisualModeCard_Name(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.Dialogs.VisualModeCard)instance).Name = (string) Value;
        }
        private object get_283_VisualModeCard_Tooltip(object instance)
        {
            return (object)((global::Pelbenor.ai.UI.Dialogs.VisualModeCard)instance).Tooltip;
        }
        private void set_283_VisualModeCard_Tooltip(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.Dialogs.VisualModeCard)instance).Tooltip = (string) Value;
        }
        private object get_284_VisualModeCard_IsGeneratedVisibility(object instance)
        {
            return (object)((global::Pelbenor.ai.UI.Dialogs.VisualModeCard)instance).IsGeneratedVisibility;
        }
        private object get_285_VisualModeCard_InProgressBadgeVisibility(object instance)
        {
            return (object)((global::Pelbenor.ai.UI.Dialogs.VisualModeCard)instance).InProgressBadgeVisibility;
        }
        private object get_286_VisualModeCard_BadgeBackgroundBrush(object instance)
        {
            return (object)((global::Pelbenor.ai.UI.Dialogs.VisualModeCard)instance).BadgeBackgroundBrush;
        }
        private object get_287_VisualModeCard_BadgeForegroundBrush(object instance)
        {
            return (object)((global::Pelbenor.ai.UI.Dialogs.VisualModeCard)instance).BadgeForegroundBrush;
        }
        private object get_288_VisualModeCard_SectorGeometry(object instance)
        {
            return (object)((global::Pelbenor.ai.UI.Dialogs.VisualModeCard)instance).SectorGeometry;
        }
        private object get_289_VisualModeCard_IsRecommended(object instance)
        {
            return (object)(bool)((global::Pelbenor.ai.UI.Dialogs.VisualModeCard)instance).IsRecommended;
        }
        private void set_289_VisualModeCard_IsRecommended(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.Dialogs.VisualModeCard)instance).IsRecommended = (bool) Value;
        }
        private object get_290_VisualModeCard_IsRecommendedVisibility(object instance)
        {
            return (object)((global::Pelbenor.ai.UI.Dialogs.VisualModeCard)instance).IsRecommendedVisibility;
        }
        private object get_291_VisualModeCard_PreviewBg(object instance)
        {
            return (object)((global::Pelbenor.ai.UI.Dialogs.VisualModeCard)instance).PreviewBg;
        }
        private void set_291_VisualModeCard_PreviewBg(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.Dialogs.VisualModeCard)instance).PreviewBg = (string) Value;
        }
        private object get_292_VisualModeCard_IsDark(object instance)
        {
            return (object)(bool)((global::Pelbenor.ai.UI.Dialogs.VisualModeCard)instance).IsDark;
        }
        private void set_292_VisualModeCard_IsDark(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.Dialogs.VisualModeCard)instance).IsDark = (bool) Value;
        }
        private object get_293_VisualModeCard_PreviewBackground(object instance)
        {
            return (object)((global::Pelbenor.ai.UI.Dialogs.VisualModeCard)instance).PreviewBackground;
        }
        private object get_294_VisualModeCard_IsSelectedVisibility(object instance)
        {
            return (object)((global::Pelbenor.ai.UI.Dialogs.VisualModeCard)instance).IsSelectedVisibility;
        }
        private object get_295_VisualModeCard_SelectedBorderBrush(object instance)
        {
            return (object)((global::Pelbenor.ai.UI.Dialogs.VisualModeCard)instance).SelectedBorderBrush;
        }
        private object get_296_VisualModeCard_IsGenerated(object instance)
        {
            return (object)(bool)((global::Pelbenor.ai.UI.Dialogs.VisualModeCard)instance).IsGenerated;
        }
        private void set_296_VisualModeCard_IsGenerated(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.Dialogs.VisualModeCard)instance).IsGenerated = (bool) Value;
        }
        private object get_297_VisualModeCard_IsInProgress(object instance)
        {
            return (object)(bool)((global::Pelbenor.ai.UI.Dialogs.VisualModeCard)instance).IsInProgress;
        }
        private void set_297_VisualModeCard_IsInProgress(object instance, object Value)
        {
            ((global::Pelbenor.ai.UI.Dialogs.VisualModeCard)instance).IsInProgress = (bool) Value;
        }
        private object get_298_VisualModeCard_Progress(object instance)
        {
            return (object)((global::Pelbenor.ai.UI.Dialogs.VisualModeCard)instance).Progress;
        }
    }
}
