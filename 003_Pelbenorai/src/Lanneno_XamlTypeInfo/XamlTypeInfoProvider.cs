/*
 * Finds where a type name or a System.Type sits in two lookup tables, and supplies factory methods
 * that create framework, toolkit and application objects on demand. Each lookup checks its own
 * table field. When that field is null, it calls InitTypeTables first, then scans from index 0 and
 * returns the first matching position, or -1 when nothing matches. The Activate_ methods take no
 * arguments and keep no state. Each one calls a single parameterless constructor and returns the
 * new object as object. Only the lookups touch the shared fields _typeNameTable and _typeTable.
 */
namespace Pelbenor.ai.Lanneno_XamlTypeInfo;

#nullable disable

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2604")]
[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
internal partial class XamlTypeInfoProvider
{
    /// <summary>
    /// Returns the position of a type name in _typeNameTable by a plain linear scan, so the cost
    /// grows with the table's length. The result is an index into that table, or -1 when the name
    /// is absent. It shares lazy setup with LookupTypeIndexByType, but it tests only its own table
    /// before scanning.
    /// </summary>
    private int LookupTypeIndexByName(string typeName)
    {
        // The null check makes the first call build the tables, and later calls skip it. The loop
        // below reads _typeNameTable.Length, so if InitTypeTables left the field null, the next
        // line would throw a NullReferenceException. Only _typeNameTable is tested here, not
        // _typeTable.
        if(_typeNameTable==null){InitTypeTables();}
        // The loop stops at the first equal entry, so a name stored twice resolves to its lower
        // index, and the later copy can never be reached by name. With an empty table the body
        // never runs and the method falls through to -1.
        for(int i=0;i<_typeNameTable.Length;i++)
        {
            // CompareOrdinal matches by exact characters, ignoring case rules and culture.
            // "Pelbenor.ai.UI.MainWindow" and "pelbenor.ai.ui.mainwindow" are different keys. A null
            // typeName equals only a null table entry, so with no null entries it falls through to
            // -1.
            if(string.CompareOrdinal(_typeNameTable[i], typeName)==0)
            {
                // The returned i is the lowest matching position. For example, with entries A, B,
                // B and typeName B, the loop compares indices 0 and 1, then returns 1 without
                // looking at index 2.
                return i;
            }
        }
        // -1 is the not-found result and is never a valid array index, so callers must test for it
        // before indexing with it. A table of five names with no match makes five comparisons and
        // then reaches this line.
        return -1;
    }
    /// <summary>
    /// Performs the same lookup as the by-name method, but keyed on System.Type over _typeTable,
    /// using the Type equality operator instead of an ordinal string compare. Matching is exact: a
    /// derived class, or an interface the type implements, does not match an entry for the base
    /// type.
    /// </summary>
    private int LookupTypeIndexByType(global::System.Type type)
    {
        // Builds the tables lazily when _typeTable is still null. Because each lookup tests a
        // different field, a call here after a by-name lookup skips setup only if the earlier
        // InitTypeTables call filled _typeTable as well.
        if(_typeTable==null){InitTypeTables();}
        // Scans from index 0, so the first equal entry wins, and a lookup costs up to
        // _typeTable.Length comparisons.
        for(int i=0;i<_typeTable.Length;i++)
        {
            // System.Type's == operator compares runtime types, so closed generics such as
            // List<int> and List<string> are unequal, and each needs its own entry to be found. A
            // null type argument equals only a null entry.
            if(type == _typeTable[i])
            {
                // Returns the lowest index whose entry equals type. If the type sits at index 3,
                // the loop compares indices 0, 1, 2 and 3 and returns 3.
                return i;
            }
        }
        // Reached when no entry matched, including when type is null and the table holds no null
        // entries. As with the name lookup, -1 must be checked before use as an index.
        return -1;
    }
    /// <summary>
    /// Every Activate_ method below calls one parameterless constructor and returns the result
    /// typed as object, so a caller must cast it to reach its members. None of them caches, so two
    /// calls give two distinct objects. Any exception thrown by a constructor propagates unchanged
    /// to whoever called the factory.
    /// </summary>
    private object Activate_0_XamlControlsResources() {
        return new global::Microsoft.UI.Xaml.Controls.XamlControlsResources();
    }
    private object Activate_7_StringFormatConverter() {
        return new global::CommunityToolkit.WinUI.Converters.StringFormatConverter();
    }
    private object Activate_8_BoolNegationConverter() {
        return new global::CommunityToolkit.WinUI.Converters.BoolNegationConverter();
    }
    private object Activate_9_BoolToVisibilityConverter() {
        return new global::CommunityToolkit.WinUI.Converters.BoolToVisibilityConverter();
    }
    private object Activate_10_BoolToObjectConverter() {
        return new global::CommunityToolkit.WinUI.Converters.BoolToObjectConverter();
    }
    private object Activate_12_SummaryTemplateTitleConverter() {
        return new global::Pelbenor.ai.Core.Converters.SummaryTemplateTitleConverter();
    }
    private object Activate_13_PercentAtFormatConverter() {
        return new global::Pelbenor.ai.Core.Converters.PercentAtFormatConverter();
    }
    private object Activate_14_PelbenorCopyButtonStyle() {
        return new global::Pelbenor.ai.Themes.CustomControls.PelbenorCopyButtonStyle();
    }
    private object Activate_17_PersonPicture() {
        return new global::Microsoft.UI.Xaml.Controls.PersonPicture();
    }
    /// <summary>
    /// Contact comes from Windows.ApplicationModel.Contacts rather than from a XAML control
    /// library, yet it is created the same way. The new contact holds only the defaults its
    /// constructor sets, and this call does not store it anywhere.
    /// </summary>
    private object Activate_22_Contact() {
        return new global::Windows.ApplicationModel.Contacts.Contact();
    }
    private object Activate_24_SplitButton() {
        return new global::Microsoft.UI.Xaml.Controls.SplitButton();
    }
    private object Activate_27_TeachingTip() {
        return new global::Microsoft.UI.Xaml.Controls.TeachingTip();
    }
    private object Activate_37_TeachingTipTemplateSettings() {
        return new global::Microsoft.UI.Xaml.Controls.TeachingTipTemplateSettings();
    }
    private object Activate_38_AnimatedIcon() {
        return new global::Microsoft.UI.Xaml.Controls.AnimatedIcon();
    }
    private object Activate_41_SwitchAccountView() {
        return new global::Pelbenor.ai.UI.Account.SwitchAccountView();
    }
    private object Activate_43_LanguageHelper() {
        return new global::Pelbenor.ai.Languages.LanguageHelper();
    }
    private object Activate_44_LocalizationHelperBase() {
        return new global::WinAppTools.MultiLanguage.LocalizationHelperBase();
    }
    private object Activate_47_BaseWindow() {
        return new global::Pelbenor.ai.UI.Base.BaseWindow();
    }
    private object Activate_48_WindowEx() {
        return new global::WinUIEx.WindowEx();
    }
    private object Activate_61_UserSession() {
        // The path starting with global:: binds to UserSession in exactly that namespace. A type
        // with the same simple name in Pelbenor.ai or elsewhere cannot be picked up instead, even
        // if using directives would make it visible.
        return new global::com.dormetro.windows.license.structs.UserSession();
    }
    private object Activate_62_StatusPill() {
        return new global::Pelbenor.ai.UI.BackgroundTaskManager.StatusPill();
    }
    private object Activate_64_SwitchPresenter() {
        return new global::CommunityToolkit.WinUI.Controls.SwitchPresenter();
    }
    private object Activate_66_CaseCollection() {
        // A new CaseCollection starts empty. Case objects from Activate_68_Case are separate
        // instances that belong to no collection until someone adds them.
        return new global::CommunityToolkit.WinUI.Controls.CaseCollection();
    }
    private object Activate_68_Case() {
        return new global::CommunityToolkit.WinUI.Controls.Case();
    }
    private object Activate_71_TableView() {
        return new global::WinUI.TableView.TableView();
    }
    private object Activate_93_TableViewColumnsCollection() {
        return new global::WinUI.TableView.TableViewColumnsCollection();
    }
    private object Activate_94_ObservableCollection() {
        // The new ObservableCollection<TableViewColumn> starts with Count 0 and raises
        // CollectionChanged on later Add, Remove and Clear calls. The plain
        // Collection<TableViewColumn> from the next factory raises no change notifications at all.
        return new global::System.Collections.ObjectModel.ObservableCollection<global::WinUI.TableView.TableViewColumn>();
    }
    private object Activate_95_Collection() {
        // With no arguments, Collection<T> wraps a new empty List<T>, so the result is writable
        // and starts with Count 0. As a reference-type collection, it also accepts null elements.
        return new global::System.Collections.ObjectModel.Collection<global::WinUI.TableView.TableViewColumn>();
    }
    private object Activate_99_TableViewColumnHeader() {
        return new global::WinUI.TableView.TableViewColumnHeader();
    }
    private object Activate_103_EmptyStatePanelUserControl() {
        return new global::Pelbenor.ai.UI.UserControls.EmptyStatePanelUserControl();
    }
    private object Activate_104_SelectorBar() {
        return new global::Microsoft.UI.Xaml.Controls.SelectorBar();
    }
    private object Activate_106_SelectorBarItem() {
        return new global::Microsoft.UI.Xaml.Controls.SelectorBarItem();
    }
    private object Activate_107_ItemContainer() {
        return new global::Microsoft.UI.Xaml.Controls.ItemContainer();
    }
    private object Activate_108_BackgroundTaskManagerPage() {
        return new global::Pelbenor.ai.UI.BackgroundTaskManager.BackgroundTaskManagerPage();
    }
    private object Activate_110_BackgroundTaskManagerPageViewModel() {
        return new global::Pelbenor.ai.UI.BackgroundTaskManager.BackgroundTaskManagerPageViewModel();
    }
    private object Activate_111_BasePageViewModel() {
        return new global::Pelbenor.ai.UI.Base.BasePageViewModel();
    }
    private object Activate_116_BaseWindowPage() {
        return new global::Pelbenor.ai.UI.Base.BaseWindowPage();
    }
    private object Activate_117_BasePage() {
        return new global::Pelbenor.ai.UI.Base.BasePage();
    }
    private object Activate_120_InfoBar() {
        return new global::Microsoft.UI.Xaml.Controls.InfoBar();
    }
    private object Activate_124_InfoBarTemplateSettings() {
        return new global::Microsoft.UI.Xaml.Controls.InfoBarTemplateSettings();
    }
    private object Activate_125_SettingsCard() {
        return new global::CommunityToolkit.WinUI.Controls.SettingsCard();
    }
    private object Activate_127_ItemsRepeater() {
        return new global::Microsoft.UI.Xaml.Controls.ItemsRepeater();
    }
    private object Activate_129_ItemCollectionTransitionProvider() {
        return new global::Microsoft.UI.Xaml.Controls.ItemCollectionTransitionProvider();
    }
    private object Activate_131_StackLayout() {
        return new global::Microsoft.UI.Xaml.Controls.StackLayout();
    }
    private object Activate_132_VirtualizingLayout() {
        return new global::Microsoft.UI.Xaml.Controls.VirtualizingLayout();
    }
    private object Activate_135_ProgressRing() {
        return new global::Microsoft.UI.Xaml.Controls.ProgressRing();
    }
    private object Activate_137_DiagnosticToolPage() {
        return new global::Pelbenor.ai.UI.Diagnostic.DiagnosticToolPage();
    }
    private object Activate_138_DiagnosticToolPageViewModel() {
        return new global::Pelbenor.ai.UI.Diagnostic.DiagnosticToolPageViewModel();
    }
    private object Activate_140_Expander() {
        return new global::Microsoft.UI.Xaml.Controls.Expander();
    }
    private object Activate_144_NetworkDiagnosticPage() {
        return new global::Pelbenor.ai.UI.Diagnostic.NetworkDiagnosticPage();
    }
    private object Activate_145_NetworkDiagnosticPageViewModel() {
        return new global::Pelbenor.ai.UI.Diagnostic.NetworkDiagnosticPageViewModel();
    }
    private object Activate_150_ProgressBar() {
        return new global::Microsoft.UI.Xaml.Controls.ProgressBar();
    }
    private object Activate_157_DuplicateUploadsDialog() {
        return new global::Pelbenor.ai.UI.Dialogs.DuplicateUploadsDialog();
    }
    private object Activate_162_LanguageInfo() {
        return new global::Pelbenor.ai.Languages.LanguageInfo();
    }
    private object Activate_163_List() {
        // Two factories return List<T>: this one for LanguageInfo, and Activate_191_List for
        // VisualModeCard. Only the generic argument tells them apart. Passing the wrong element
        // type through the non-generic IList.Add throws an ArgumentException instead of storing
        // it.
        return new global::System.Collections.Generic.List<global::Pelbenor.ai.Languages.LanguageInfo>();
    }
    private object Activate_164_LimitBasicFileImportFailedDialog() {
        return new global::Pelbenor.ai.UI.Dialogs.LimitBasicFileImportFailedDialog();
    }
    private object Activate_165_MessageComfirmationDialog() {
        return new global::Pelbenor.ai.UI.Dialogs.MessageComfirmationDialog();
    }
    private object Activate_166_MessageDialog() {
        return new global::Pelbenor.ai.UI.Dialogs.MessageDialog();
    }
    private object Activate_168_OperationInProgressDialog() {
        return new global::Pelbenor.ai.UI.Dialogs.OperationInProgressDialog();
    }
    private object Activate_169_DoubleToVisibilityConverter() {
        return new global::CommunityToolkit.WinUI.Converters.DoubleToVisibilityConverter();
    }
    private object Activate_170_DoubleToObjectConverter() {
        return new global::CommunityToolkit.WinUI.Converters.DoubleToObjectConverter();
    }
    private object Activate_171_PipsPager() {
        return new global::Microsoft.UI.Xaml.Controls.PipsPager();
    }
    private object Activate_176_PresetGuideDialogViewModel() {
        return new global::Pelbenor.ai.UI.Dialogs.PresetGuideDialogViewModel();
    }
    private object Activate_178_QuickStartGuideDialogViewModel() {
        return new global::Pelbenor.ai.UI.Dialogs.QuickStartGuideDialogViewModel();
    }
    private object Activate_180_ReplaceSpeakerNameMessageDialog() {
        return new global::Pelbenor.ai.UI.Dialogs.ReplaceSpeakerNameMessageDialog();
    }
    private object Activate_181_UnsavedChangesDialog() {
        return new global::Pelbenor.ai.UI.Dialogs.UnsavedChangesDialog();
    }
    private object Activate_183_UniformGrid() {
        return new global::CommunityToolkit.WinUI.Controls.UniformGrid();
    }
    private object Activate_191_List() {
        // Uses the same shape as Activate_163_List but with VisualModeCard elements. The new list
        // has Count 0 and Capacity 0 until its first Add allocates storage.
        return new global::System.Collections.Generic.List<global::Pelbenor.ai.UI.Dialogs.VisualModeCard>();
    }
    private object Activate_192_VisualModeCard() {
        return new global::Pelbenor.ai.UI.Dialogs.VisualModeCard();
    }
    private object Activate_195_AboutPage() {
        return new global::Pelbenor.ai.UI.FeaturePages.AboutPage();
    }
    private object Activate_196_AboutPageViewModel() {
        return new global::Pelbenor.ai.UI.FeaturePages.AboutPageViewModel();
    }
    private object Activate_198_TransparentTintBackdrop() {
        return new global::WinUIEx.TransparentTintBackdrop();
    }
    private object Activate_201_AiChatIntelligentAssistantPage() {
        return new global::Pelbenor.ai.UI.FeaturePages.AiChatIntelligentAssistantPage();
    }
    private object Activate_202_AiChatIntelligentAssistantPageViewModel() {
        return new global::Pelbenor.ai.UI.FeaturePages.AiChatIntelligentAssistantPageViewModel();
    }
    private object Activate_205_BehaviorCollection() {
        // A BehaviorCollection, and the ActionCollection made further down, both start empty.
        // Behaviors and actions such as KeyDownTriggerBehavior and InvokeCommandAction have their
        // own factories and are not placed in either collection by these calls.
        return new global::Microsoft.Xaml.Interactivity.BehaviorCollection();
    }
    private object Activate_206_KeyDownTriggerBehavior() {
        return new global::CommunityToolkit.WinUI.Behaviors.KeyDownTriggerBehavior();
    }
    private object Activate_210_ActionCollection() {
        return new global::Microsoft.Xaml.Interactivity.ActionCollection();
    }
    private object Activate_212_InvokeCommandAction() {
        return new global::Microsoft.Xaml.Interactivity.InvokeCommandAction();
    }
    private object Activate_214_AiChatPage() {
        return new global::Pelbenor.ai.UI.FeaturePages.AiChatPage();
    }
    private object Activate_215_AiChatPageViewModel() {
        return new global::Pelbenor.ai.Mvvm.ViewModels.AiChatPageViewModel();
    }
    private object Activate_217_AiTranslatePage() {
        return new global::Pelbenor.ai.UI.FeaturePages.AiTranslatePage();
    }
    private object Activate_218_AiTranslatePageViewModel() {
        return new global::Pelbenor.ai.UI.FeaturePages.AiTranslatePageViewModel();
    }
    private object Activate_221_SeatColorConverter() {
        return new global::Pelbenor.ai.Core.Converters.SeatColorConverter();
    }
    private object Activate_222_ChannelLevelMonitorWindow() {
        return new global::Pelbenor.ai.UI.FeaturePages.ChannelLevelMonitorWindow();
    }
    private object Activate_223_ObservableCollection() {
        // This ObservableCollection, the Collection below it and ChannelLevelItem itself each have
        // separate factories. Building a filled collection of three items therefore takes four
        // calls: one for the collection and one per item.
        return new global::System.Collections.ObjectModel.ObservableCollection<global::Pelbenor.ai.UI.FeaturePages.ChannelLevelItem>();
    }
    private object Activate_224_Collection() {
        return new global::System.Collections.ObjectModel.Collection<global::Pelbenor.ai.UI.FeaturePages.ChannelLevelItem>();
    }
    private object Activate_225_ChannelLevelItem() {
        return new global::Pelbenor.ai.UI.FeaturePages.ChannelLevelItem();
    }
    private object Activate_226_CloudTranslationChannelEditorPage() {
        return new global::Pelbenor.ai.UI.FeaturePages.CloudTranslationChannelEditorPage();
    }
    private object Activate_227_CloudTranslationChannelEditorPageViewModel() {
        return new global::Pelbenor.ai.UI.FeaturePages.CloudTranslationChannelEditorPageViewModel();
    }
    private object Activate_231_ChannelInfo() {
        return new global::Pelbenor.ai.Core.Features.CloudTranslation.Models.ChannelInfo();
    }
    private object Activate_234_DropDownButton() {
        return new global::Microsoft.UI.Xaml.Controls.DropDownButton();
    }
    private object Activate_235_AttachedDropShadow() {
        return new global::CommunityToolkit.WinUI.AttachedDropShadow();
    }
    private object Activate_236_CloudTranslationLinkPage() {
        return new global::Pelbenor.ai.UI.FeaturePages.CloudTranslationLinkPage();
    }
    private object Activate_237_CloudTranslationLinkPageViewModel() {
        return new global::Pelbenor.ai.UI.FeaturePages.CloudTranslationLinkPageViewModel();
    }
    private object Activate_239_CustomTranslationServiceSettingsPage() {
        return new global::Pelbenor.ai.UI.FeaturePages.CustomTranslationServiceSettingsPage();
    }
    private object Activate_240_CustomTranslationServiceSettingsPageViewModel() {
        return new global::Pelbenor.ai.UI.FeaturePages.CustomTranslationServiceSettingsPageViewModel();
    }
    private object Activate_242_DeveloperPage() {
        return new global::Pelbenor.ai.UI.FeaturePages.DeveloperPage();
    }
    private object Activate_243_DeveloperWindow() {
        return new global::Pelbenor.ai.UI.FeaturePages.DeveloperWindow();
    }
    private object Activate_245_LanguageResourceSelectWindowViewModel() {
        return new global::Pelbenor.ai.UI.FeaturePages.LanguageResourceSelectWindowViewModel();
    }
    private object Activate_246_LiveTranslationChannelManagementPage() {
        return new global::Pelbenor.ai.UI.FeaturePages.LiveTranslationChannelManagementPage();
    }
    private object Activate_247_LiveTranslationChannelManagementPageViewModel() {
        return new global::Pelbenor.ai.UI.FeaturePages.LiveTranslationChannelManagementPageViewModel();
    }
    private object Activate_248_AppSettings() {
        return new global::Pelbenor.ai.Core.Settings.AppSettings();
    }
    private object Activate_250_PelbenorPlanEngine() {
        // global::PelbenorPlanEngine names a type in the global namespace, outside Pelbenor.ai and
        // every other namespace used here. Moving that type into a namespace would break this
        // reference.
        return new global::PelbenorPlanEngine();
    }
    private object Activate_252_MeetingNotificationUserControl() {
        return new global::Pelbenor.ai.UI.UserControls.MeetingNotificationUserControl();
    }
    private object Activate_253_MeetingNotificationWindow() {
        return new global::Pelbenor.ai.UI.FeaturePages.MeetingNotificationWindow();
    }
    private object Activate_254_NavigationViewItemSeparator() {
        return new global::Microsoft.UI.Xaml.Controls.NavigationViewItemSeparator();
    }
    private object Activate_256_ColorPicker() {
        // Two factories share the simple name ColorPicker. This one creates the
        // CommunityToolkit.WinUI.Controls type, while Activate_257_ColorPicker creates the
        // Microsoft.UI.Xaml.Controls one. Only the fully qualified names here keep the two apart,
        // so the name alone cannot choose between them.
        return new global::CommunityToolkit.WinUI.Controls.ColorPicker();
    }
    private object Activate_257_ColorPicker() {
        return new global::Microsoft.UI.Xaml.Controls.ColorPicker();
    }
    private object Activate_258_ObservableCollection() {
        // Windows.UI.Color is a value type, so each color is copied into and out of this
        // collection. Changing a Color read from it does not change the stored element until that
        // element is assigned back by index, and assigning by index raises CollectionChanged as a
        // Replace.
        return new global::System.Collections.ObjectModel.ObservableCollection<global::Windows.UI.Color>();
    }
    private object Activate_259_Collection() {
        return new global::System.Collections.ObjectModel.Collection<global::Windows.UI.Color>();
    }
    private object Activate_264_NumberBoxEx() {
        // NumberBoxEx from AK.Toolkit.WinUI3 and the platform NumberBox on the next factory are
        // separate types. Each factory creates only its own type, so choosing one does not yield
        // the other.
        return new global::AK.Toolkit.WinUI3.NumberBoxEx();
    }
    private object Activate_265_NumberBox() {
        return new global::Microsoft.UI.Xaml.Controls.NumberBox();
    }
    private object Activate_271_Segmented() {
        return new global::CommunityToolkit.WinUI.Controls.Segmented();
    }
    private object Activate_273_SegmentedItem() {
        return new global::CommunityToolkit.WinUI.Controls.SegmentedItem();
    }
    private object Activate_275_LoadingIndicator() {
        return new global::DevWinUI.LoadingIndicator();
    }
    private object Activate_278_SubtitlesPageViewModel() {
        return new global::Pelbenor.ai.UI.FeaturePages.SubtitlesPageViewModel();
    }
    private object Activate_279_RuntimeSettings() {
        return new global::Pelbenor.ai.Core.Settings.RuntimeSettings();
    }
    private object Activate_280_TaskNotificationUserControl() {
        return new global::Pelbenor.ai.UI.UserControls.TaskNotificationUserControl();
    }
    private object Activate_281_TaskNotificationWindow() {
        return new global::Pelbenor.ai.UI.FeaturePages.TaskNotificationWindow();
    }
    private object Activate_282_TextAssistantPage() {
        return new global::Pelbenor.ai.UI.FeaturePages.TextAssistantPage();
    }
    private object Activate_283_TextAssistantPageViewModel() {
        return new global::Pelbenor.ai.UI.FeaturePages.TextAssistantPageViewModel();
    }
    private object Activate_286_LicenseActivateResultAlertView() {
        return new global::Pelbenor.ai.UI.License.LicenseActivateResultAlertView();
    }
    private object Activate_287_LicenseActivateResultAlertViewModel() {
        return new global::Pelbenor.ai.UI.License.LicenseActivateResultAlertViewModel();
    }
    private object Activate_288_WrapPanel() {
        return new global::CommunityToolkit.WinUI.Controls.WrapPanel();
    }
    private object Activate_290_LicenseAgreementAlertView() {
        return new global::Pelbenor.ai.UI.License.LicenseAgreementAlertView();
    }
    private object Activate_291_LicenseExtendResultAlertView() {
        return new global::Pelbenor.ai.UI.License.LicenseExtendResultAlertView();
    }
    private object Activate_292_LicenseExtendResultAlertViewModel() {
        return new global::Pelbenor.ai.UI.License.LicenseExtendResultAlertViewModel();
    }
    private object Activate_293_LicenseRedeemConfirmAlertView() {
        return new global::Pelbenor.ai.UI.License.LicenseRedeemConfirmAlertView();
    }
    private object Activate_294_LicenseSerialKeyInput() {
        return new global::Pelbenor.ai.UI.License.LicenseSerialKeyInput();
    }
    private object Activate_295_LicenseActivationDialog() {
        return new global::Pelbenor.ai.UI.License.LicenseActivationDialog();
    }
    private object Activate_296_LicenseUpgradeMessageView() {
        return new global::Pelbenor.ai.UI.License.LicenseUpgradeMessageView();
    }
    private object Activate_298_LicenseInformationDialogViewModel() {
        return new global::Pelbenor.ai.UI.License.LicenseInformationDialogViewModel();
    }
    private object Activate_299_BaseWindowPageViewModel() {
        return new global::Pelbenor.ai.UI.Base.BaseWindowPageViewModel();
    }
    private object Activate_300_LicenseNoInternetDialog() {
        return new global::Pelbenor.ai.UI.License.LicenseNoInternetDialog();
    }
    private object Activate_306_AccountNotCertifiedAlertView() {
        return new global::Pelbenor.ai.UI.Login.AccountNotCertifiedAlertView();
    }
    private object Activate_307_LicenseLoginFailedAlertView() {
        return new global::Pelbenor.ai.UI.Login.LicenseLoginFailedAlertView();
    }
    private object Activate_308_SocialLoginAlreadyAssociatedAlertView() {
        return new global::Pelbenor.ai.UI.Login.SocialLoginAlreadyAssociatedAlertView();
    }
    private object Activate_309_SocialLoginAlreadyAssociatedAlertViewModel() {
        return new global::Pelbenor.ai.UI.Login.SocialLoginAlreadyAssociatedAlertViewModel();
    }
    private object Activate_310_SocialLoginFailedAlertView() {
        return new global::Pelbenor.ai.UI.Login.SocialLoginFailedAlertView();
    }
    private object Activate_311_SocialLoginFailedAlertViewModel() {
        return new global::Pelbenor.ai.UI.Login.SocialLoginFailedAlertViewModel();
    }
    private object Activate_312_WebView2() {
        return new global::Microsoft.UI.Xaml.Controls.WebView2();
    }
    private object Activate_315_AzureADLoginPage() {
        return new global::Pelbenor.ai.UI.Login.AzureADLoginPage();
    }
    private object Activate_318_ImplicitAnimationSet() {
        return new global::CommunityToolkit.WinUI.Animations.ImplicitAnimationSet();
    }
    private object Activate_319_OpacityAnimation() {
        return new global::CommunityToolkit.WinUI.Animations.OpacityAnimation();
    }
    private object Activate_333_TranslationAnimation() {
        return new global::CommunityToolkit.WinUI.Animations.TranslationAnimation();
    }
    private object Activate_339_EnterpriseLoginDialogViewModel() {
        return new global::Pelbenor.ai.UI.Login.EnterpriseLoginDialogViewModel();
    }
    private object Activate_342_SocialLoginApplePage() {
        return new global::Pelbenor.ai.UI.Login.SocialLoginApplePage();
    }
    private object Activate_344_SocialLoginGooglePage() {
        return new global::Pelbenor.ai.UI.Login.SocialLoginGooglePage();
    }
    private object Activate_346_MainWindowPage() {
        return new global::Pelbenor.ai.UI.MainWindowPage();
    }
    private object Activate_347_MainWindowPageViewModel() {
        return new global::Pelbenor.ai.UI.MainWindowPageViewModel();
    }
    private object Activate_348_MainWindow() {
        return new global::Pelbenor.ai.UI.MainWindow();
    }
    private object Activate_349_BoolToSortGlyphConverter() {
        return new global::Pelbenor.ai.Core.Converters.BoolToSortGlyphConverter();
    }
    private object Activate_350_EnumToBooleanConverter() {
        return new global::Pelbenor.ai.Core.Converters.EnumToBooleanConverter();
    }
    private object Activate_351_StackedNotificationsBehavior() {
        return new global::CommunityToolkit.WinUI.Behaviors.StackedNotificationsBehavior();
    }
    private object Activate_354_ScenesPage() {
        return new global::Pelbenor.ai.UI.ScenesPage();
    }
    private object Activate_355_RadioMenuFlyoutItem() {
        return new global::Microsoft.UI.Xaml.Controls.RadioMenuFlyoutItem();
    }
    private object Activate_358_LicenseStateButtonUserControl() {
        return new global::Pelbenor.ai.UI.UserControls.LicenseStateButtonUserControl();
    }
    private object Activate_361_ObservableCollection() {
        // AccountPlanItemModel gets three factories: an observable collection, a plain collection
        // and the element type. The two collections start empty and are not filled from one
        // another, so items created by Activate_363_AccountPlanItemModel must be added explicitly.
        return new global::System.Collections.ObjectModel.ObservableCollection<global::Pelbenor.ai.Core.Models.AccountPlanItemModel>();
    }
    private object Activate_362_Collection() {
        return new global::System.Collections.ObjectModel.Collection<global::Pelbenor.ai.Core.Models.AccountPlanItemModel>();
    }
    private object Activate_363_AccountPlanItemModel() {
        return new global::Pelbenor.ai.Core.Models.AccountPlanItemModel();
    }
    private object Activate_364_ModelManagerPage() {
        return new global::Pelbenor.ai.UI.ModelManager.ModelManagerPage();
    }
    private object Activate_367_ReleaseNotePage() {
        return new global::Pelbenor.ai.UI.ReleaseNote.ReleaseNotePage();
    }
    private object Activate_369_SceneButtonUserControl() {
        return new global::Pelbenor.ai.UI.UserControls.SceneButtonUserControl();
    }
    private object Activate_371_AiFeaturesSettingsPage() {
        return new global::Pelbenor.ai.UI.Settings.AiFeaturesSettingsPage();
    }
    private object Activate_372_AiFeaturesSettingsPageViewModel() {
        return new global::Pelbenor.ai.UI.Settings.AiFeaturesSettingsPageViewModel();
    }
    private object Activate_373_AppearanceSettingsPage() {
        return new global::Pelbenor.ai.UI.Settings.AppearanceSettingsPage();
    }
    private object Activate_374_AppearanceSettingsPageViewModel() {
        return new global::Pelbenor.ai.UI.Settings.AppearanceSettingsPageViewModel();
    }
    private object Activate_375_BackgroundTasksSettingsPage() {
        return new global::Pelbenor.ai.UI.Settings.BackgroundTasksSettingsPage();
    }
    private object Activate_376_BackgroundTasksSettingsPageViewModel() {
        return new global::Pelbenor.ai.UI.Settings.BackgroundTasksSettingsPageViewModel();
    }
    private object Activate_377_ExportSettingsPage() {
        return new global::Pelbenor.ai.UI.Settings.ExportSettingsPage();
    }
    private object Activate_378_ExportSettingsPageViewModel() {
        return new global::Pelbenor.ai.UI.Settings.ExportSettingsPageViewModel();
    }
    private object Activate_379_GeneralSettingsPage() {
        return new global::Pelbenor.ai.UI.Settings.GeneralSettingsPage();
    }
    private object Activate_380_GeneralSettingsPageViewModel() {
        return new global::Pelbenor.ai.UI.Settings.GeneralSettingsPageViewModel();
    }
    private object Activate_381_MeetingReminderSettingsPage() {
        return new global::Pelbenor.ai.UI.Settings.MeetingReminderSettingsPage();
    }
    private object Activate_382_MeetingReminderSettingsPageViewModel() {
        return new global::Pelbenor.ai.UI.Settings.MeetingReminderSettingsPageViewModel();
    }
    private object Activate_383_SettingsPage() {
        return new global::Pelbenor.ai.UI.Settings.SettingsPage();
    }
    private object Activate_386_MarkdownViewerUserControl() {
        return new global::Pelbenor.ai.UI.UserControls.MarkdownViewerUserControl();
    }
    private object Activate_387_TemplateTreeControl() {
        return new global::Pelbenor.ai.UI.SummaryTemplateManager.TemplateTreeControl();
    }
    private object Activate_388_SummaryTemplateManagerPage() {
        return new global::Pelbenor.ai.UI.SummaryTemplateManager.SummaryTemplateManagerPage();
    }
    private object Activate_390_StringVisibilityConverter() {
        return new global::CommunityToolkit.WinUI.Converters.StringVisibilityConverter();
    }
    private object Activate_391_EmptyStringToObjectConverter() {
        return new global::CommunityToolkit.WinUI.Converters.EmptyStringToObjectConverter();
    }
    private object Activate_392_EmptyObjectToObjectConverter() {
        return new global::CommunityToolkit.WinUI.Converters.EmptyObjectToObjectConverter();
    }
    private object Activate_393_SpeakerColorConverter() {
        return new global::Pelbenor.ai.Core.Converters.SpeakerColorConverter();
    }
    private object Activate_394_SeatIconConverter() {
        return new global::Pelbenor.ai.Core.Converters.SeatIconConverter();
    }
    private object Activate_395_SegmentationSpeedThumbToolTipValueConverter() {
        return new global::Pelbenor.ai.Core.Converters.SegmentationSpeedThumbToolTipValueConverter();
    }
    private object Activate_396_TabView() {
        return new global::Microsoft.UI.Xaml.Controls.TabView();
    }
    private object Activate_400_TabViewItem() {
        return new global::Microsoft.UI.Xaml.Controls.TabViewItem();
    }
    private object Activate_401_TabViewItemTemplateSettings() {
        return new global::Microsoft.UI.Xaml.Controls.TabViewItemTemplateSettings();
    }
    private object Activate_402_SettingsExpander() {
        return new global::CommunityToolkit.WinUI.Controls.SettingsExpander();
    }
    private object Activate_404_SelectorBarSegmented() {
        return new global::DevWinUI.SelectorBarSegmented();
    }
    private object Activate_407_LanguageInfoButtonUserControl() {
        return new global::Pelbenor.ai.UI.UserControls.LanguageInfoButtonUserControl();
    }
    private object Activate_411_TranscriberConfig() {
        return new global::Pelbenor.ai.Core.Models.TranscriberConfig();
    }
    private object Activate_415_SpeakerNumberConverter() {
        return new global::Pelbenor.ai.Core.Converters.SpeakerNumberConverter();
    }
    private object Activate_416_GenderSymbolConverter() {
        return new global::Pelbenor.ai.Core.Converters.GenderSymbolConverter();
    }
    private object Activate_417_EnumEqualityConverter() {
        return new global::Pelbenor.ai.Core.Converters.EnumEqualityConverter();
    }
    private object Activate_418_SearchReplaceBarUserControl() {
        return new global::Pelbenor.ai.UI.UserControls.SearchReplaceBarUserControl();
    }
    private object Activate_419_ToggleSplitButton() {
        return new global::Microsoft.UI.Xaml.Controls.ToggleSplitButton();
    }
    private object Activate_421_OffsetAnimation() {
        return new global::CommunityToolkit.WinUI.Animations.OffsetAnimation();
    }
    private object Activate_422_TranscriptRecordPage() {
        return new global::Pelbenor.ai.UI.TranscriptRecordPage();
    }
    private object Activate_423_TranscriptRecordPageViewModel() {
        return new global::Pelbenor.ai.UI.TranscriptRecordPageViewModel();
    }
    private object Activate_424_AaInfoUserControl() {
        return new global::Pelbenor.ai.UI.UserControls.AaInfoUserControl();
    }
    private object Activate_425_LanguagePickerPanelUserControl() {
        return new global::Pelbenor.ai.UI.UserControls.LanguagePickerPanelUserControl();
    }
    private object Activate_428_ObservableCollection() {
        // Creates an empty ObservableCollection<string>. Because string is a reference type, null
        // can be stored as an element. Adding null still raises CollectionChanged like any other
        // Add.
        return new global::System.Collections.ObjectModel.ObservableCollection<string>();
    }
    private object Activate_429_Collection() {
        return new global::System.Collections.ObjectModel.Collection<string>();
    }
    private object Activate_430_LocaleModel() {
        return new global::Pelbenor.ai.UI.WordSetUI.Models.LocaleModel();
    }
    private object Activate_431_Divider() {
        return new global::DevWinUI.Divider();
    }
    private object Activate_434_WordSet() {
        return new global::Pelbenor.ai.Core.Features.WordSetModule.Models.WordSet();
    }
    private object Activate_435_LocaleLister() {
        return new global::Pelbenor.ai.UI.WordSetUI.LocaleLister();
    }
    private object Activate_436_ObservableCollection() {
        return new global::System.Collections.ObjectModel.ObservableCollection<global::Pelbenor.ai.UI.WordSetUI.Models.LocaleModel>();
    }
    private object Activate_437_Collection() {
        return new global::System.Collections.ObjectModel.Collection<global::Pelbenor.ai.UI.WordSetUI.Models.LocaleModel>();
    }
    private object Activate_439_TextBox() {
        // DevWinUI.TextBox shares its simple name with the platform TextBox. This factory creates
        // only the DevWinUI type, so code expecting Microsoft.UI.Xaml.Controls.TextBox would fail
        // a cast on the returned object.
        return new global::DevWinUI.TextBox();
    }
    private object Activate_442_TableViewSearcher() {
        return new global::Pelbenor.ai.UI.WordSetUI.TableViewSearcher();
    }
    private object Activate_444_GridSplitter() {
        return new global::CommunityToolkit.WinUI.Controls.GridSplitter();
    }
    private object Activate_451_ObservableCollection() {
        // Creates an empty ObservableCollection<DictWrapper>. Its paired Collection<DictWrapper>
        // factory below produces the same element type without change notification, so only this
        // variant reports Add, Remove and Clear, the last as a Reset.
        return new global::System.Collections.ObjectModel.ObservableCollection<global::Pelbenor.ai.Core.Features.WordSetModule.Models.DictWrapper>();
    }
    private object Activate_452_Collection() {
        return new global::System.Collections.ObjectModel.Collection<global::Pelbenor.ai.Core.Features.WordSetModule.Models.DictWrapper>();
    }
    private object Activate_454_ObservableCollection() {
        return new global::System.Collections.ObjectModel.ObservableCollection<global::Pelbenor.ai.Core.Features.WordSetModule.Models.FuzzyWord>();
    }
    private object Activate_455_Collection() {
        return new global::System.Collections.ObjectModel.Collection<global::Pelbenor.ai.Core.Features.WordSetModule.Models.FuzzyWord>();
    }
    private object Activate_456_FuzzyWord() {
        return new global::Pelbenor.ai.Core.Features.WordSetModule.Models.FuzzyWord();
    }
    private object Activate_457_ObservableCollection() {
        return new global::System.Collections.ObjectModel.ObservableCollection<global::Pelbenor.ai.Core.Features.WordSetModule.Models.PhraseWrapper>();
    }
    private object Activate_458_Collection() {
        return new global::System.Collections.ObjectModel.Collection<global::Pelbenor.ai.Core.Features.WordSetModule.Models.PhraseWrapper>();
    }
    private object Activate_459_PhraseWrapper() {
        return new global::Pelbenor.ai.Core.Features.WordSetModule.Models.PhraseWrapper();
    }
    private object Activate_460_CompositionShadow() {
        // Like every factory above, this returns a fresh DevWinUI.CompositionShadow on each call.
        // Reusing one shadow across places is up to the caller holding the returned object.
        return new global::DevWinUI.CompositionShadow();
    }
}
