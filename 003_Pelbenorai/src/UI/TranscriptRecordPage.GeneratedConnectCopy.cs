/*
 * Connects the page's markup to its code: the XAML framework calls Connect with a connection id
 * and the object created for that id, and the switch keeps the object in a named field, subscribes
 * page handlers to its events, or both. GetBindingConnector gets the same kind of id and builds
 * binding objects for the root and two grids, rooted at the page or at the grid's DataContext.
 * Several handlers are shared by more than one element, so they must tell their senders apart.
 * Three helpers at the end scroll the sentence list to its top, write a speaker name into a text
 * box only while it still shows the intended sentence, and ask the view model whether a visual
 * note exists.
 */
#pragma warning disable 1591

using System;
using Microsoft.UI.Xaml.Controls;
using Pelbenor.ai.Core.VisualSummary;

namespace Pelbenor.ai.UI;

/// <summary>
/// TranscriptRecordPage
/// </summary>
public sealed partial class TranscriptRecordPage : global::Pelbenor.ai.UI.Base.BasePage, ITranscriptRecordPageViewModelDelegate, global::Microsoft.UI.Xaml.Markup.IComponentConnector
{

    /// <summary>
    /// Connect()
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2604")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void Connect(int connectionId, object target)
    {
        // Connection ids are sparse and come from the markup. An id with no case drops to default
        // and is ignored, so that element gets no field and no handler. Field cases use WinRT
        // CastExtensions.As, while handler-only cases use a plain C# cast. A plain cast throws
        // InvalidCastException if the target has a different type.
        switch(connectionId)
        {
            // Id 1 is the root element, typed as BasePage. GetBindingConnector also handles it and
            // attaches the page-level bindings to that same object's Loading event, so this
            // element has both a field and a bindings object.
            case 1:
            #line 69 "..\..\..\Pages\TranscriptRecordPage.xaml"
            // ThisPage is assigned before the Loaded subscription below reads it back through a
            // cast to FrameworkElement. Reversing the two steps would subscribe on a field that is
            // still unset.
            ThisPage = global::WinRT.CastExtensions.As<global::Pelbenor.ai.UI.Base.BasePage>(target);
            #line default
            #line 213 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.FrameworkElement)ThisPage).Loaded += this.ThisPage_Loaded;
            #line default
            break;
            // The accelerator is not stored. Its only link to the page is the Invoked handler, so
            // there is no field through which page code can reach or change it later.
            case 18:
            #line 115 "..\..\..\Pages\TranscriptRecordPage.xaml"
            global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Input.KeyboardAccelerator>(target).Invoked += this.CopyImageKeyboardAccelerator_Invoked;
            #line default
            break;
            case 19:
            #line 143 "..\..\..\Pages\TranscriptRecordPage.xaml"
            // ContentArea is a plain reference to a layout Grid with no events; page code that
            // reads it depends on this case having run first.
            ContentArea = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
            #line default
            break;
            case 21:
            #line 154 "..\..\..\Pages\TranscriptRecordPage.xaml"
            HiddenButton = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
            #line default
            break;
            // The note box gets a field and a CopyingToClipboard handler. Copying is intercepted
            // in the same way on the summary edit box (32), the sentence RichEditBox (170) and the
            // translation TextBox (171), each with its own handler.
            case 22:
            #line 169 "..\..\..\Pages\TranscriptRecordPage.xaml"
            MyNoteTextBox = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBox>(target);
            #line default
            #line 249 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.Controls.TextBox)MyNoteTextBox).CopyingToClipboard += this.NoteTextBox_CopyingToClipboard;
            #line default
            break;
            // The summary bar (23) and the transcript bar (34) use the same control type but send
            // their events to separate handler pairs. Search and replace text for the two panes
            // therefore goes through different methods. Each bar raises ReplaceTextChanged and
            // SearchTextChanged as separate events, so the order of the two subscriptions makes no
            // difference.
            case 23:
            #line 170 "..\..\..\Pages\TranscriptRecordPage.xaml"
            SummarySearchReplaceBar = global::WinRT.CastExtensions.As<global::Pelbenor.ai.UI.UserControls.SearchReplaceBarUserControl>(target);
            #line default
            #line 253 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Pelbenor.ai.UI.UserControls.SearchReplaceBarUserControl)SummarySearchReplaceBar).ReplaceTextChanged += this.SummaryReplaceText_TextChanged;
            #line 252 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Pelbenor.ai.UI.UserControls.SearchReplaceBarUserControl)SummarySearchReplaceBar).SearchTextChanged += this.SummarySearchText_TextChanged;
            #line default
            break;
            // CopyCompleted is an event of the custom markdown viewer. The page is told when that
            // control finishes a copy and does not run the copy itself.
            case 24:
            #line 171 "..\..\..\Pages\TranscriptRecordPage.xaml"
            MyMarkdownViewerUserControl = global::WinRT.CastExtensions.As<global::Pelbenor.ai.UI.UserControls.MarkdownViewerUserControl>(target);
            #line default
            #line 269 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Pelbenor.ai.UI.UserControls.MarkdownViewerUserControl)MyMarkdownViewerUserControl).CopyCompleted += this.MyMarkdownViewerUserControl_CopyCompleted;
            #line default
            break;
            case 26:
            #line 247 "..\..\..\Pages\TranscriptRecordPage.xaml"
            MyVisualizedImage = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Image>(target);
            #line default
            break;
            // The summary editor is kept as a field. TextChanged fires on each edit in it, and
            // CopyingToClipboard fires when text is copied out of it.
            case 32:
            #line 336 "..\..\..\Pages\TranscriptRecordPage.xaml"
            MySummaryEditRichEditBox = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.RichEditBox>(target);
            #line default
            #line 368 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.Controls.RichEditBox)MySummaryEditRichEditBox).CopyingToClipboard += this.MySummaryEditRichEditBox_CopyingToClipboard;
            #line 349 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.Controls.RichEditBox)MySummaryEditRichEditBox).TextChanged += this.MySummaryEditRichEditBox_TextChanged;
            #line default
            break;
            case 34:
            #line 379 "..\..\..\Pages\TranscriptRecordPage.xaml"
            TranscribeSearchReplaceBar = global::WinRT.CastExtensions.As<global::Pelbenor.ai.UI.UserControls.SearchReplaceBarUserControl>(target);
            #line default
            #line 399 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Pelbenor.ai.UI.UserControls.SearchReplaceBarUserControl)TranscribeSearchReplaceBar).ReplaceTextChanged += this.ReplaceTextBox_TextChanged;
            #line 398 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Pelbenor.ai.UI.UserControls.SearchReplaceBarUserControl)TranscribeSearchReplaceBar).SearchTextChanged += this.SearchText_TextChanged;
            #line default
            break;
            // MyPlayerToolbar, PlayButton (43) and sliderPosition (45) are kept only as fields,
            // with no events attached here. Slider or play-button interaction does not reach the
            // page through Connect.
            case 38:
            #line 473 "..\..\..\Pages\TranscriptRecordPage.xaml"
            MyPlayerToolbar = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
            #line default
            break;
            case 43:
            #line 474 "..\..\..\Pages\TranscriptRecordPage.xaml"
            PlayButton = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
            #line default
            break;
            case 45:
            #line 478 "..\..\..\Pages\TranscriptRecordPage.xaml"
            sliderPosition = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Slider>(target);
            #line default
            break;
            // EnableFloatingWindowButton is a ToggleSplitButton kept as a field only. Unlike
            // CloudTranslationButton (107), none of its events is subscribed here.
            case 52:
            #line 480 "..\..\..\Pages\TranscriptRecordPage.xaml"
            EnableFloatingWindowButton = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ToggleSplitButton>(target);
            #line default
            break;
            // The settings flyout has no field. The page learns of it only when it closes. The
            // cast to FlyoutBase reaches Closed, which is declared on that base.
            case 53:
            #line 483 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.Controls.Primitives.FlyoutBase)global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Flyout>(target)).Closed += this.SettingsFlyout_Closed;
            #line default
            break;
            // The double cast first requires a Button, then reaches Click through ButtonBase,
            // where the event is declared. The eraser, pin (55) and unpin (56) buttons each get
            // their own handler.
            case 54:
            #line 492 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.Controls.Primitives.ButtonBase)(global::Microsoft.UI.Xaml.Controls.Button)target).Click += this.BtnEraser_Click;
            #line default
            break;
            case 55:
            #line 523 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.Controls.Primitives.ButtonBase)(global::Microsoft.UI.Xaml.Controls.Button)target).Click += this.BtnPin_Click;
            #line default
            break;
            case 56:
            #line 557 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.Controls.Primitives.ButtonBase)(global::Microsoft.UI.Xaml.Controls.Button)target).Click += this.BtnUnpin_Click;
            #line default
            break;
            // Each color group (background 61–66, translation 72–76, original 79–83) has the same
            // layout: a custom-color row, a flyout, a picker and an add button, each mapped to the
            // same kind of field or handler.
            case 61:
            #line 661 "..\..\..\Pages\TranscriptRecordPage.xaml"
            TrBackgroundCustomColorRow = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.StackPanel>(target);
            #line default
            break;
            // The three color flyouts share ColorFlyout_Closed, so that handler receives a
            // different flyout as its sender for each group. Each group has its own Opened
            // handler. The field is assigned first, and both subscriptions go through it.
            case 62:
            #line 662 "..\..\..\Pages\TranscriptRecordPage.xaml"
            TrBackgroundColorFlyout = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Flyout>(target);
            #line default
            #line 920 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.Controls.Primitives.FlyoutBase)TrBackgroundColorFlyout).Closed += this.ColorFlyout_Closed;
            #line default
            #line 913 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.Controls.Primitives.FlyoutBase)TrBackgroundColorFlyout).Opened += this.TrBackgroundColorFlyout_Opened;
            #line default
            break;
            // The field has the toolkit ColorPicker type, but ColorChanged is reached through a
            // cast to the WinUI ColorPicker it derives from. Each of the three pickers sends this
            // event to its own handler.
            case 63:
            #line 669 "..\..\..\Pages\TranscriptRecordPage.xaml"
            TrBackgroundColorPicker = global::WinRT.CastExtensions.As<global::CommunityToolkit.WinUI.Controls.ColorPicker>(target);
            #line default
            #line 895 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.Controls.ColorPicker)TrBackgroundColorPicker).ColorChanged += this.TrBackgroundColorPicker_ColorChanged;
            #line default
            break;
            case 66:
            #line 774 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.Controls.Primitives.ButtonBase)(global::Microsoft.UI.Xaml.Controls.Button)target).Click += this.TrBackgroundColorAddButton_Click;
            #line default
            break;
            case 72:
            #line 871 "..\..\..\Pages\TranscriptRecordPage.xaml"
            TrTranslationCustomColorRow = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.StackPanel>(target);
            #line default
            break;
            case 73:
            #line 872 "..\..\..\Pages\TranscriptRecordPage.xaml"
            TrTranslationColorFlyout = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Flyout>(target);
            #line default
            #line 1223 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.Controls.Primitives.FlyoutBase)TrTranslationColorFlyout).Closed += this.ColorFlyout_Closed;
            #line default
            #line 1216 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.Controls.Primitives.FlyoutBase)TrTranslationColorFlyout).Opened += this.TrTranslationColorFlyout_Opened;
            #line default
            break;
            case 74:
            #line 879 "..\..\..\Pages\TranscriptRecordPage.xaml"
            TrTranslationColorPicker = global::WinRT.CastExtensions.As<global::CommunityToolkit.WinUI.Controls.ColorPicker>(target);
            #line default
            #line 1198 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.Controls.ColorPicker)TrTranslationColorPicker).ColorChanged += this.TrTranslationColorPicker_ColorChanged;
            #line default
            break;
            case 76:
            #line 984 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.Controls.Primitives.ButtonBase)(global::Microsoft.UI.Xaml.Controls.Button)target).Click += this.TrTranslationColorAddButton_Click;
            #line default
            break;
            case 79:
            #line 1081 "..\..\..\Pages\TranscriptRecordPage.xaml"
            TrOriginalCustomColorRow = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.StackPanel>(target);
            #line default
            break;
            case 80:
            #line 1082 "..\..\..\Pages\TranscriptRecordPage.xaml"
            TrOriginalColorFlyout = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Flyout>(target);
            #line default
            #line 1533 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.Controls.Primitives.FlyoutBase)TrOriginalColorFlyout).Closed += this.ColorFlyout_Closed;
            #line default
            #line 1526 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.Controls.Primitives.FlyoutBase)TrOriginalColorFlyout).Opened += this.TrOriginalColorFlyout_Opened;
            #line default
            break;
            case 81:
            #line 1089 "..\..\..\Pages\TranscriptRecordPage.xaml"
            TrOriginalColorPicker = global::WinRT.CastExtensions.As<global::CommunityToolkit.WinUI.Controls.ColorPicker>(target);
            #line default
            #line 1508 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.Controls.ColorPicker)TrOriginalColorPicker).ColorChanged += this.TrOriginalColorPicker_ColorChanged;
            #line default
            break;
            case 83:
            #line 1194 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.Controls.Primitives.ButtonBase)(global::Microsoft.UI.Xaml.Controls.Button)target).Click += this.TrOriginalColorAddButton_Click;
            #line default
            break;
            // CloudTranslationButton is a ToggleSplitButton, but Click comes from its SplitButton
            // base. The handler therefore runs for a click on the primary part, not on the
            // drop-down arrow.
            case 107:
            #line 1236 "..\..\..\Pages\TranscriptRecordPage.xaml"
            CloudTranslationButton = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ToggleSplitButton>(target);
            #line default
            #line 1245 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.Controls.SplitButton)CloudTranslationButton).Click += this.CloudTranslationButton_Click;
            #line default
            break;
            // The copy toasts are TeachingTip fields with no events. CopySuccessToast,
            // CopyAllNoteToast (188), CopyAllSummaryToast (200), CopySummaryEditToast (201),
            // CopyImageToast (210) and CopyAllTranscriptToast (222) are reached only through these
            // fields.
            case 108:
            #line 1253 "..\..\..\Pages\TranscriptRecordPage.xaml"
            CopySuccessToast = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TeachingTip>(target);
            #line default
            break;
            // Menu items 122 and 123 share OnEnableCloudTranslationTts_Click and neither is kept
            // in a field. The handler can tell them apart only through its sender. The cast to
            // MenuFlyoutItem reaches Click, which ToggleMenuFlyoutItem inherits.
            case 122:
            #line 1278 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.Controls.MenuFlyoutItem)(global::Microsoft.UI.Xaml.Controls.ToggleMenuFlyoutItem)target).Click += this.OnEnableCloudTranslationTts_Click;
            #line default
            break;
            case 123:
            #line 1287 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.Controls.MenuFlyoutItem)(global::Microsoft.UI.Xaml.Controls.ToggleMenuFlyoutItem)target).Click += this.OnEnableCloudTranslationTts_Click;
            #line default
            break;
            // ImportFileProgress is only a field here. Any progress values reach it through page
            // code or bindings, not through an event attached here.
            case 130:
            #line 1399 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ImportFileProgress = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ProgressBar>(target);
            #line default
            break;
            // The recording ellipse and its ScaleTransform (156) come in as separate ids and
            // fields. Code can change the transform's scale directly without walking the ellipse's
            // RenderTransform.
            case 155:
            #line 1848 "..\..\..\Pages\TranscriptRecordPage.xaml"
            RecordingIndicator = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Shapes.Ellipse>(target);
            #line default
            break;
            case 156:
            #line 1850 "..\..\..\Pages\TranscriptRecordPage.xaml"
            RecordingIndicatorScaleTransform = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Media.ScaleTransform>(target);
            #line default
            break;
            // MySentencesView is the list that ScrollToFirstSentence reads. That helper needs this
            // case to have run, or the field is still unset when it is dereferenced.
            case 163:
            #line 1899 "..\..\..\Pages\TranscriptRecordPage.xaml"
            MySentencesView = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ListView>(target);
            #line default
            break;
            // The aim button has no field. Its Click is the only link between it and the page.
            case 164:
            #line 1901 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.Controls.Primitives.ButtonBase)(global::Microsoft.UI.Xaml.Controls.Button)target).Click += this.AimButton_Click;
            #line default
            break;
            // Grid 168 has no field. Its pointer enter and exit handlers are attached here, and
            // GetBindingConnector gives it its own bindings object that follows its DataContext.
            case 168:
            #line 1940 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.UIElement)(global::Microsoft.UI.Xaml.Controls.Grid)target).PointerEntered += this.SentenceGrid_PointerEntered;
            #line 1940 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.UIElement)(global::Microsoft.UI.Xaml.Controls.Grid)target).PointerExited += this.SentenceGrid_PointerExited;
            #line default
            break;
            // PointerPressed on grid 169 is the only event attached to it. A press anywhere inside
            // that grid's bounds runs GuestGridLine_PointerPressed.
            case 169:
            #line 1941 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.UIElement)(global::Microsoft.UI.Xaml.Controls.Grid)target).PointerPressed += this.GuestGridLine_PointerPressed;
            #line default
            break;
            // The RichEditBox with id 170 gets five handlers and no field. Its KeyDown handler,
            // TextBox_KeyDown, is also attached to the TextBox with id 249, so it receives either
            // a RichEditBox or a TextBox as sender. DataContextChanged lets the box react when it
            // is given a different data item.
            case 170:
            #line 1919 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.Controls.RichEditBox)target).CopyingToClipboard += this.RichEditBox_CopyingToClipboard;
            #line default
            #line 1911 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.FrameworkElement)(global::Microsoft.UI.Xaml.Controls.RichEditBox)target).DataContextChanged += this.SentenceRichEditBox_DataContextChanged;
            #line 1922 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.UIElement)(global::Microsoft.UI.Xaml.Controls.RichEditBox)target).KeyDown += this.TextBox_KeyDown;
            #line 1923 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.UIElement)(global::Microsoft.UI.Xaml.Controls.RichEditBox)target).LostFocus += this.SentenceRichEditBox_LostFocus;
            #line 1921 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.Controls.RichEditBox)target).SelectionChanged += this.MyRichEditBox_SelectionChanged;
            #line default
            break;
            // The translation TextBox (171) has its own KeyDown and LostFocus handlers, kept apart
            // from the sentence box's, plus a CopyingToClipboard handler. It is not stored in a
            // field.
            case 171:
            #line 1935 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.Controls.TextBox)target).CopyingToClipboard += this.TextBox_CopyingToClipboard;
            #line default
            #line 1936 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.UIElement)(global::Microsoft.UI.Xaml.Controls.TextBox)target).KeyDown += this.TranslationTextBox_KeyDown;
            #line 1937 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.UIElement)(global::Microsoft.UI.Xaml.Controls.TextBox)target).LostFocus += this.TranslationTextBox_LostFocus;
            #line default
            break;
            // The sentence "more" menu flyout is reached only through Opened and Closed. Both are
            // declared on FlyoutBase, which explains the cast.
            case 175:
            #line 1983 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.Controls.Primitives.FlyoutBase)((global::Microsoft.UI.Xaml.Controls.MenuFlyout)target)).Closed += this.SentenceMoreFlyout_Closed;
            #line 1980 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.Controls.Primitives.FlyoutBase)((global::Microsoft.UI.Xaml.Controls.MenuFlyout)target)).Opened += this.SentenceMoreFlyout_Opened;
            #line default
            break;
            case 178:
            #line 1756 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.Controls.Primitives.ButtonBase)(global::Microsoft.UI.Xaml.Controls.Button)target).Click += this.GenderButton_Click;
            #line default
            break;
            // The speaker TextBox gets GettingFocus, KeyDown and LostFocus. GettingFocus is raised
            // before the box actually receives focus, so its handler runs ahead of any
            // focus-dependent code.
            case 180:
            #line 1786 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.Controls.TextBox)target).GettingFocus += this.SpeakerTextBox_GettingFocus;
            #line 1788 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.UIElement)(global::Microsoft.UI.Xaml.Controls.TextBox)target).KeyDown += this.SpeakerTextBox_KeyDown;
            #line 1789 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.UIElement)(global::Microsoft.UI.Xaml.Controls.TextBox)target).LostFocus += this.SpeakerTextBox_LostFocus;
            #line default
            break;
            // ShowTransitions and HideTransitions (185) are ImplicitAnimationSet resources kept as
            // fields, with no events. Page code can only pass them on or read them.
            case 184:
            #line 22 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ShowTransitions = global::WinRT.CastExtensions.As<global::CommunityToolkit.WinUI.Animations.ImplicitAnimationSet>(target);
            #line default
            break;
            case 185:
            #line 26 "..\..\..\Pages\TranscriptRecordPage.xaml"
            HideTransitions = global::WinRT.CastExtensions.As<global::CommunityToolkit.WinUI.Animations.ImplicitAnimationSet>(target);
            #line default
            break;
            // ContentSelectorBar is a SelectorBar kept as a field only. No selection event is
            // subscribed here.
            case 186:
            #line 141 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ContentSelectorBar = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.SelectorBar>(target);
            #line default
            break;
            // The note, summary (199) and transcript (221) copy buttons are
            // PelbenorCopyButtonStyle instances. Each is cast to ButtonBase for Click, so that
            // type must derive from ButtonBase, or the cast throws.
            case 187:
            #line 185 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.Controls.Primitives.ButtonBase)(global::Pelbenor.ai.Themes.CustomControls.PelbenorCopyButtonStyle)target).Click += this.CopyNoteTextButton_Click;
            #line default
            break;
            case 188:
            #line 200 "..\..\..\Pages\TranscriptRecordPage.xaml"
            CopyAllNoteToast = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TeachingTip>(target);
            #line default
            break;
            case 199:
            #line 276 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.Controls.Primitives.ButtonBase)(global::Pelbenor.ai.Themes.CustomControls.PelbenorCopyButtonStyle)target).Click += this.CopySummaryTextButton_Click;
            #line default
            break;
            case 200:
            #line 291 "..\..\..\Pages\TranscriptRecordPage.xaml"
            CopyAllSummaryToast = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TeachingTip>(target);
            #line default
            break;
            case 201:
            #line 307 "..\..\..\Pages\TranscriptRecordPage.xaml"
            CopySummaryEditToast = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TeachingTip>(target);
            #line default
            break;
            // The visualize (206) and regenerate (207) image buttons have only Click handlers.
            // CopyImageButton (209) is kept as a field but gets no event here.
            case 206:
            #line 391 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.Controls.Primitives.ButtonBase)(global::Microsoft.UI.Xaml.Controls.Button)target).Click += this.VisualizeButton_Click;
            #line default
            break;
            case 207:
            #line 414 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.Controls.Primitives.ButtonBase)(global::Microsoft.UI.Xaml.Controls.Button)target).Click += this.RegenerateVisualizedImageButton_Click;
            #line default
            break;
            case 209:
            #line 420 "..\..\..\Pages\TranscriptRecordPage.xaml"
            CopyImageButton = global::WinRT.CastExtensions.As<global::Pelbenor.ai.Themes.CustomControls.PelbenorCopyButtonStyle>(target);
            #line default
            break;
            case 210:
            #line 429 "..\..\..\Pages\TranscriptRecordPage.xaml"
            CopyImageToast = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TeachingTip>(target);
            #line default
            break;
            // The summary menu flyout is stored, and its Opening event is used rather than Opened.
            // The handler runs before the menu is shown, so it can still change the menu's items.
            case 215:
            #line 455 "..\..\..\Pages\TranscriptRecordPage.xaml"
            MySummaryMenuFlyout = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.MenuFlyout>(target);
            #line default
            #line 459 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.Controls.Primitives.FlyoutBase)MySummaryMenuFlyout).Opening += this.MySummaryMenuFlyout_Opening;
            #line default
            break;
            case 217:
            #line 463 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.Controls.Primitives.ButtonBase)(global::Microsoft.UI.Xaml.Controls.Button)target).Click += this.DisplaySelectSummaryTranslateLanguageDialogButton_Click;
            #line default
            break;
            case 221:
            #line 518 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.Controls.Primitives.ButtonBase)(global::Pelbenor.ai.Themes.CustomControls.PelbenorCopyButtonStyle)target).Click += this.CopyTranscriptTextButton_Click;
            #line default
            break;
            case 222:
            #line 533 "..\..\..\Pages\TranscriptRecordPage.xaml"
            CopyAllTranscriptToast = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TeachingTip>(target);
            #line default
            break;
            // The assistant button is both stored in a field and given a Click handler. The field
            // is assigned first because the subscription reads it.
            case 223:
            #line 539 "..\..\..\Pages\TranscriptRecordPage.xaml"
            OpenIntelligentAssistantButton = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
            #line default
            #line 543 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.Controls.Primitives.ButtonBase)OpenIntelligentAssistantButton).Click += this.OpenIntelligentAssistantButton_Click;
            #line default
            break;
            // This button gets Click, plus IsEnabledChanged from Control. The second handler runs
            // each time the button's IsEnabled value flips, not only when it is clicked.
            case 225:
            #line 565 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.Controls.Primitives.ButtonBase)(global::Microsoft.UI.Xaml.Controls.Button)target).Click += this.DisplaySelectTranslateLanguageDialogButton_Click;
            #line 568 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.Controls.Control)(global::Microsoft.UI.Xaml.Controls.Button)target).IsEnabledChanged += this.DisplaySelectTranslateLanguageDialogButton_IsEnabledChanged;
            #line default
            break;
            case 226:
            #line 573 "..\..\..\Pages\TranscriptRecordPage.xaml"
            TranslateProcessGrid = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
            #line default
            break;
            // TtsButton, TtsDisabledImage (229) and TranslateProcessGrid (226) are fields only.
            // The TTS menu flyout (231) has no field and is reached only through its Opening
            // handler.
            case 228:
            #line 632 "..\..\..\Pages\TranscriptRecordPage.xaml"
            TtsButton = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ToggleSplitButton>(target);
            #line default
            break;
            case 229:
            #line 635 "..\..\..\Pages\TranscriptRecordPage.xaml"
            TtsDisabledImage = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Image>(target);
            #line default
            break;
            case 231:
            #line 1262 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.Controls.Primitives.FlyoutBase)((global::Microsoft.UI.Xaml.Controls.MenuFlyout)target)).Opening += this.TtsMenuFlyout_Opening;
            #line default
            break;
            // The three submenus with ids 232, 234 and 235 are stored so page code can fill or
            // clear them. No events are attached to them.
            case 232:
            #line 1267 "..\..\..\Pages\TranscriptRecordPage.xaml"
            Rti_OutputDeviceFlyoutSubItems = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.MenuFlyoutSubItem>(target);
            #line default
            break;
            case 234:
            #line 1269 "..\..\..\Pages\TranscriptRecordPage.xaml"
            Rti_LanguageFlyoutSubItems = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.MenuFlyoutSubItem>(target);
            #line default
            break;
            case 235:
            #line 1271 "..\..\..\Pages\TranscriptRecordPage.xaml"
            Rti_PlaybackModeSubItems = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.MenuFlyoutSubItem>(target);
            #line default
            break;
            // The suppress-STT toggle item is stored and also gets a Click handler. The handler
            // can read the item's state through either the field or the sender.
            case 236:
            #line 1291 "..\..\..\Pages\TranscriptRecordPage.xaml"
            Rti_SuppressSttFlyoutItem = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ToggleMenuFlyoutItem>(target);
            #line default
            #line 1292 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.Controls.MenuFlyoutItem)Rti_SuppressSttFlyoutItem).Click += this.OnRti_SuppressSttItem_Click;
            #line default
            break;
            // Playback-mode items 237–239 share OnRti_PlaybackModeItem_Click. Each is also stored,
            // so the handler can compare its sender with these three fields to find which one was
            // chosen.
            case 237:
            #line 1299 "..\..\..\Pages\TranscriptRecordPage.xaml"
            Rti_PlaybackModeNormalFlyoutItem = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ToggleMenuFlyoutItem>(target);
            #line default
            #line 1300 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.Controls.MenuFlyoutItem)Rti_PlaybackModeNormalFlyoutItem).Click += this.OnRti_PlaybackModeItem_Click;
            #line default
            break;
            case 238:
            #line 1307 "..\..\..\Pages\TranscriptRecordPage.xaml"
            Rti_PlaybackModeFasterFlyoutItem = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ToggleMenuFlyoutItem>(target);
            #line default
            #line 1308 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.Controls.MenuFlyoutItem)Rti_PlaybackModeFasterFlyoutItem).Click += this.OnRti_PlaybackModeItem_Click;
            #line default
            break;
            case 239:
            #line 1315 "..\..\..\Pages\TranscriptRecordPage.xaml"
            Rti_PlaybackModeLocalFlyoutItem = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ToggleMenuFlyoutItem>(target);
            #line default
            #line 1316 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.Controls.MenuFlyoutItem)Rti_PlaybackModeLocalFlyoutItem).Click += this.OnRti_PlaybackModeItem_Click;
            #line default
            break;
            // Speech-rate items 240–242 follow the same shared-handler pattern with
            // OnRti_SpeechRateItem_Click. Each is also kept in its own field.
            case 240:
            #line 1323 "..\..\..\Pages\TranscriptRecordPage.xaml"
            Rti_RateNormalFlyoutItem = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ToggleMenuFlyoutItem>(target);
            #line default
            #line 1324 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.Controls.MenuFlyoutItem)Rti_RateNormalFlyoutItem).Click += this.OnRti_SpeechRateItem_Click;
            #line default
            break;
            case 241:
            #line 1331 "..\..\..\Pages\TranscriptRecordPage.xaml"
            Rti_RateFastFlyoutItem = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ToggleMenuFlyoutItem>(target);
            #line default
            #line 1332 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.Controls.MenuFlyoutItem)Rti_RateFastFlyoutItem).Click += this.OnRti_SpeechRateItem_Click;
            #line default
            break;
            case 242:
            #line 1339 "..\..\..\Pages\TranscriptRecordPage.xaml"
            Rti_RateVeryFastFlyoutItem = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ToggleMenuFlyoutItem>(target);
            #line default
            #line 1340 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.Controls.MenuFlyoutItem)Rti_RateVeryFastFlyoutItem).Click += this.OnRti_SpeechRateItem_Click;
            #line default
            break;
            // The TextBox with id 249 reuses TextBox_KeyDown, the same handler as the sentence
            // RichEditBox with id 170.
            case 249:
            #line 673 "..\..\..\Pages\TranscriptRecordPage.xaml"
            ((global::Microsoft.UI.Xaml.UIElement)(global::Microsoft.UI.Xaml.Controls.TextBox)target).KeyDown += this.TextBox_KeyDown;
            #line default
            break;
            default:
            break;
        }
        // The flag is set on every call, whatever the id, including ids that fall through to
        // default.
        this._contentLoaded = true;
    }

    /// <summary>
    /// GetBindingConnector(int connectionId, object target)
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2604")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Microsoft.UI.Xaml.Markup.IComponentConnector GetBindingConnector(int connectionId, object target)
    {
        // Starts as null and stays null for any id without a case. Only ids 1, 12 and 168 return a
        // bindings object.
        global::Microsoft.UI.Xaml.Markup.IComponentConnector returnValue = null;
        switch(connectionId)
        {
            // The root's bindings are rooted at the page itself, not at a DataContext, so they do
            // not move when the root's DataContext changes.
            case 1:
                {
                    global::Pelbenor.ai.UI.Base.BasePage element1 = (global::Pelbenor.ai.UI.Base.BasePage)target;
                    TranscriptRecordPage_obj1_Bindings bindings = new TranscriptRecordPage_obj1_Bindings();
                    returnValue = bindings;
                    bindings.SetDataRoot(this);
                    bindings.SetConverterLookupRoot(this);
                    // The page keeps the root bindings object in Bindings. It is the only one of
                    // the three bindings objects kept in a page field.
                    this.Bindings = bindings;
                    // The bindings object's Loading handler is attached to the root's Loading
                    // event. WinUI raises Loading before Loaded, so this runs ahead of
                    // ThisPage_Loaded on the same element.
                    element1.Loading += bindings.Loading;
                }
                break;
            // Grid 12 is rooted at its current DataContext. If DataContext is still null here, the
            // bindings start with a null root and are set again when DataContextChanged fires.
            case 12:
                {
                    global::Microsoft.UI.Xaml.Controls.Grid element12 = (global::Microsoft.UI.Xaml.Controls.Grid)target;
                    TranscriptRecordPage_obj12_Bindings bindings = new TranscriptRecordPage_obj12_Bindings();
                    returnValue = bindings;
                    bindings.SetDataRoot(element12.DataContext);
                    element12.DataContextChanged += bindings.DataContextChangedHandler;
                    // Attaching the bindings object to the element through both
                    // DataTemplate.SetExtensionInstance and
                    // XamlBindingHelper.SetDataTemplateComponent registers it as that element's
                    // template component.
                    global::Microsoft.UI.Xaml.DataTemplate.SetExtensionInstance(element12, bindings);
                    global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.SetDataTemplateComponent(element12, bindings);
                }
                break;
            // Grid 168 follows the same DataContext pattern as grid 12 and is also the grid whose
            // pointer handlers Connect attaches.
            case 168:
                {
                    global::Microsoft.UI.Xaml.Controls.Grid element168 = (global::Microsoft.UI.Xaml.Controls.Grid)target;
                    TranscriptRecordPage_obj168_Bindings bindings = new TranscriptRecordPage_obj168_Bindings();
                    returnValue = bindings;
                    bindings.SetDataRoot(element168.DataContext);
                    // Unlike grid 12, grid 168 also passes the page as its converter lookup root.
                    bindings.SetConverterLookupRoot(this);
                    element168.DataContextChanged += bindings.DataContextChangedHandler;
                    global::Microsoft.UI.Xaml.DataTemplate.SetExtensionInstance(element168, bindings);
                    global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.SetDataTemplateComponent(element168, bindings);
                }
                break;
            default:
                break;
        }
        // Callers get null for ids without bindings.
        return returnValue;
    }

    /// <summary>
    /// Moves the sentence list back to its first item and stamps LastAutoScrollTime, so code that
    /// reads that time can tell this scroll was made by code.
    /// </summary>
    private void ScrollToFirstSentence()
    {
        // Without this check, Items[0] below throws ArgumentOutOfRangeException on an empty list.
        // An empty list leaves the scroll mode and LastAutoScrollTime unchanged.
        if (MySentencesView.Items.Count == 0)
        {
            return;
        }

        // The pattern match fails when ItemsPanelRoot is null, for example before the panel is
        // realized, or when it is another panel type. In that case the scroll still happens with
        // whatever mode the panel already has.
        if (MySentencesView.ItemsPanelRoot is ItemsStackPanel panel)
        {
            // KeepScrollOffset replaces the panel's default KeepItemsInView, so later inserts keep
            // the viewport at the same offset and do not shift it. The change stays on the panel
            // after this method returns.
            panel.ItemsUpdatingScrollMode = ItemsUpdatingScrollMode.KeepScrollOffset;
        }

        // The time is local DateTime.Now and is written before the scroll is requested, so any
        // scroll events raised during ScrollIntoView already see the new stamp.
        LastAutoScrollTime = DateTime.Now;
        // ScrollIntoView uses the item object itself, not its index, to find the item to show.
        MySentencesView.ScrollIntoView(MySentencesView.Items[0]);
    }

    /// <summary>
    /// Takes state by ref, reads its sentence and text box, and writes only to the text box. The
    /// state value passed in is not changed.
    /// </summary>
    private static void ApplySpeakerNameIfCurrent(string name, ref kk state)
    {
        // The sentence is read into a local once, so the check and any later use refer to the same
        // object.
        var currentSentence = state.currentSentence;
        // DataContext is typed as object, so == compares references. The name is written only when
        // the box still holds this exact sentence. If the box now shows another item, the call
        // does nothing, so the name never lands in the wrong row.
        if (state.textBox.DataContext == currentSentence)
            state.textBox.Text = name;
    }

    /// <summary>
    /// Forwards the check to the view model without guarding it. ViewModel must already be set, or
    /// this throws NullReferenceException.
    /// </summary>
    private bool IsVisualNoteGenerated(VisualMode m)
    {
        return ViewModel.IsVisualNoteGenerated(m);
    }
}

#pragma warning restore 1591
