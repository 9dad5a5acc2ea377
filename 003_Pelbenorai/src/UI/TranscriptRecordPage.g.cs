#pragma warning disable 1591

namespace Pelbenor.ai.UI
{
    /// <summary>
    /// TranscriptRecordPage.
    /// </summary>
    [global::WinRT.WinRTRuntimeClassNameAttribute("Microsoft.UI.Xaml.IUIElementOverrides")]
    [global::WinRT.WinRTExposedTypeAttribute(typeof(global::WinRT.Pelbenor_aiVtableClasses.Lanneno_UI_Login_AzureADLoginPageWinRTTypeDetails))]
    public sealed partial class TranscriptRecordPage : global::Pelbenor.ai.UI.Base.BasePage, global::Pelbenor.ai.UI.ViewModels.ITranscriptRecordPageViewModelDelegate, global::Microsoft.UI.Xaml.Markup.IComponentConnector
    {
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2604")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::WinRT.WinRTRuntimeClassNameAttribute("Microsoft.UI.Xaml.Markup.IComponentConnector")]
        [global::WinRT.WinRTExposedTypeAttribute(typeof(global::WinRT.Pelbenor_aiVtableClasses.Lanneno_UI_Diagnostic_NetworkDiagnosticWindowWinRTTypeDetails))]
        private partial class TranscriptRecordPage_obj1_Bindings : global::Microsoft.UI.Xaml.Markup.IComponentConnector, ITranscriptRecordPage_Bindings
        {
            /// <summary>
            /// Connect(int, object)
            /// </summary>
            public void Connect(int connectionId, object target)
            {
                switch(connectionId)
                {
                    case 20:
                    this.obj20 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
                    break;
                    case 22:
                    this.obj22 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBox>(target);
                    this.bindingsTracking.RegisterTwoWayListener_22(this.obj22);
                    break;
                    case 23:
                    this.obj23 = global::WinRT.CastExtensions.As<global::Pelbenor.ai.UI.UserControls.SearchReplaceBarUserControl>(target);
                    this.bindingsTracking.RegisterTwoWayListener_23(this.obj23);
                    break;
                    case 24:
                    this.obj24 = global::WinRT.CastExtensions.As<global::Pelbenor.ai.UI.UserControls.MarkdownViewerUserControl>(target);
                    break;
                    case 25:
                    this.obj25 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
                    break;
                    case 26:
                    this.obj26 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Image>(target);
                    break;
                    case 27:
                    this.obj27 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
                    break;
                    case 28:
                    this.obj28 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ProgressBar>(target);
                    break;
                    case 29:
                    this.obj29 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                    case 30:
                    this.obj30 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                    case 31:
                    this.obj31 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                    case 32:
                    this.obj32 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.RichEditBox>(target);
                    break;
                    case 33:
                    this.obj33 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                    case 34:
                    this.obj34 = global::WinRT.CastExtensions.As<global::Pelbenor.ai.UI.UserControls.SearchReplaceBarUserControl>(target);
                    this.bindingsTracking.RegisterTwoWayListener_34(this.obj34);
                    break;
                    case 35:
                    this.obj35 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
                    break;
                    case 36:
                    this.obj36 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
                    break;
                    case 37:
                    this.obj37 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
                    break;
                    case 38:
                    this.obj38 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
                    break;
                    case 39:
                    this.obj39 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
                    break;
                    case 40:
                    this.obj40 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
                    break;
                    case 41:
                    this.obj41 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ProgressRing>(target);
                    break;
                    case 42:
                    this.obj42 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                    case 43:
                    this.obj43 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                    break;
                    case 44:
                    this.obj44 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                    break;
                    case 45:
                    this.obj45 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Slider>(target);
                    break;
                    case 46:
                    this.obj46 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ComboBox>(target);
                    this.bindingsTracking.RegisterTwoWayListener_46(this.obj46);
                    break;
                    case 47:
                    this.obj47 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                    case 48:
                    this.obj48 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                    case 49:
                    this.obj49 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.StackPanel>(target);
                    break;
                    case 50:
                    this.obj50 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.StackPanel>(target);
                    break;
                    case 51:
                    this.obj51 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
                    break;
                    case 52:
                    this.obj52 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ToggleSplitButton>(target);
                    this.bindingsTracking.RegisterTwoWayListener_52(this.obj52);
                    break;
                    case 54:
                    this.obj54 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                    break;
                    case 55:
                    this.obj55 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                    break;
                    case 56:
                    this.obj56 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                    break;
                    case 57:
                    this.obj57 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                    case 58:
                    this.obj58 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                    case 59:
                    this.obj59 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ToggleSwitch>(target);
                    this.bindingsTracking.RegisterTwoWayListener_59(this.obj59);
                    break;
                    case 60:
                    this.obj60 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                    case 64:
                    this.obj64 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ItemsControl>(target);
                    break;
                    case 65:
                    this.obj65 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ItemsControl>(target);
                    break;
                    case 66:
                    this.obj66 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                    break;
                    case 67:
                    this.obj67 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                    case 68:
                    this.obj68 = global::WinRT.CastExtensions.As<global::AK.Toolkit.WinUI3.NumberBoxEx>(target);
                    this.bindingsTracking.RegisterTwoWayListener_68(this.obj68);
                    break;
                    case 69:
                    this.obj69 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                    case 70:
                    this.obj70 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                    case 71:
                    this.obj71 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ItemsControl>(target);
                    break;
                    case 75:
                    this.obj75 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ItemsControl>(target);
                    break;
                    case 76:
                    this.obj76 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                    break;
                    case 77:
                    this.obj77 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                    case 78:
                    this.obj78 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ItemsControl>(target);
                    break;
                    case 82:
                    this.obj82 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ItemsControl>(target);
                    break;
                    case 83:
                    this.obj83 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                    break;
                    case 84:
                    this.obj84 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                    case 85:
                    this.obj85 = global::WinRT.CastExtensions.As<global::AK.Toolkit.WinUI3.NumberBoxEx>(target);
                    this.bindingsTracking.RegisterTwoWayListener_85(this.obj85);
                    break;
                    case 86:
                    this.obj86 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                    case 87:
                    this.obj87 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
                    break;
                    case 88:
                    this.obj88 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                    case 89:
                    this.obj89 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ComboBox>(target);
                    this.bindingsTracking.RegisterTwoWayListener_89(this.obj89);
                    break;
                    case 90:
                    this.obj90 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ComboBoxItem>(target);
                    break;
                    case 91:
                    this.obj91 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ComboBoxItem>(target);
                    break;
                    case 92:
                    this.obj92 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                    case 93:
                    this.obj93 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ComboBox>(target);
                    this.bindingsTracking.RegisterTwoWayListener_93(this.obj93);
                    break;
                    case 94:
                    this.obj94 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ComboBoxItem>(target);
                    break;
                    case 95:
                    this.obj95 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ComboBoxItem>(target);
                    break;
                    case 96:
                    this.obj96 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ComboBoxItem>(target);
                    break;
                    case 97:
                    this.obj97 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ComboBoxItem>(target);
                    break;
                    case 98:
                    this.obj98 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ComboBoxItem>(target);
                    break;
                    case 99:
                    this.obj99 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ComboBoxItem>(target);
                    break;
                    case 100:
                    this.obj100 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                    case 101:
                    this.obj101 = global::WinRT.CastExtensions.As<global::CommunityToolkit.WinUI.Controls.Segmented>(target);
                    this.bindingsTracking.RegisterTwoWayListener_101(this.obj101);
                    break;
                    case 102:
                    this.obj102 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                    case 103:
                    this.obj103 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ComboBox>(target);
                    this.bindingsTracking.RegisterTwoWayListener_103(this.obj103);
                    break;
                    case 104:
                    this.obj104 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ComboBoxItem>(target);
                    break;
                    case 105:
                    this.obj105 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ComboBoxItem>(target);
                    break;
                    case 106:
                    this.obj106 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ComboBoxItem>(target);
                    break;
                    case 107:
                    this.obj107 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ToggleSplitButton>(target);
                    break;
                    case 108:
                    this.obj108 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TeachingTip>(target);
                    break;
                    case 109:
                    this.obj109 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.MenuFlyoutItem>(target);
                    break;
                    case 110:
                    this.obj110 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.MenuFlyoutItem>(target);
                    break;
                    case 111:
                    this.obj111 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.MenuFlyoutSubItem>(target);
                    break;
                    case 112:
                    this.obj112 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.MenuFlyoutSubItem>(target);
                    break;
                    case 113:
                    this.obj113 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.MenuFlyoutSeparator>(target);
                    break;
                    case 114:
                    this.obj114 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.MenuFlyoutItem>(target);
                    break;
                    case 115:
                    this.obj115 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.MenuFlyoutItem>(target);
                    break;
                    case 116:
                    this.obj116 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.MenuFlyoutSubItem>(target);
                    break;
                    case 117:
                    this.obj117 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.MenuFlyoutItem>(target);
                    break;
                    case 118:
                    this.obj118 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.MenuFlyoutItem>(target);
                    break;
                    case 119:
                    this.obj119 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.MenuFlyoutItem>(target);
                    break;
                    case 120:
                    this.obj120 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.MenuFlyoutItem>(target);
                    break;
                    case 121:
                    this.obj121 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.MenuFlyoutItem>(target);
                    break;
                    case 122:
                    this.obj122 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ToggleMenuFlyoutItem>(target);
                    this.bindingsTracking.RegisterTwoWayListener_122(this.obj122);
                    break;
                    case 123:
                    this.obj123 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ToggleMenuFlyoutItem>(target);
                    this.bindingsTracking.RegisterTwoWayListener_123(this.obj123);
                    break;
                    case 124:
                    this.obj124 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ToggleMenuFlyoutItem>(target);
                    this.bindingsTracking.RegisterTwoWayListener_124(this.obj124);
                    break;
                    case 125:
                    this.obj125 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ToggleMenuFlyoutItem>(target);
                    this.bindingsTracking.RegisterTwoWayListener_125(this.obj125);
                    break;
                    case 126:
                    this.obj126 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                    break;
                    case 127:
                    this.obj127 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.StackPanel>(target);
                    break;
                    case 128:
                    this.obj128 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.StackPanel>(target);
                    break;
                    case 129:
                    this.obj129 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                    case 130:
                    this.obj130 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ProgressBar>(target);
                    break;
                    case 131:
                    this.obj131 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                    case 132:
                    this.obj132 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                    case 133:
                    this.obj133 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
                    break;
                    case 134:
                    this.obj134 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.StackPanel>(target);
                    break;
                    case 135:
                    this.obj135 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Shapes.Rectangle>(target);
                    break;
                    case 136:
                    this.obj136 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Shapes.Rectangle>(target);
                    break;
                    case 137:
                    this.obj137 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Shapes.Rectangle>(target);
                    break;
                    case 138:
                    this.obj138 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
                    break;
                    case 139:
                    this.obj139 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Shapes.Polygon>(target);
                    break;
                    case 140:
                    this.obj140 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Shapes.Rectangle>(target);
                    break;
                    case 141:
                    this.obj141 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Shapes.Rectangle>(target);
                    break;
                    case 142:
                    this.obj142 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Shapes.Rectangle>(target);
                    break;
                    case 143:
                    this.obj143 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Shapes.Rectangle>(target);
                    break;
                    case 144:
                    this.obj144 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Shapes.Rectangle>(target);
                    break;
                    case 145:
                    this.obj145 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Shapes.Rectangle>(target);
                    break;
                    case 146:
                    this.obj146 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Shapes.Rectangle>(target);
                    break;
                    case 147:
                    this.obj147 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Shapes.Rectangle>(target);
                    break;
                    case 148:
                    this.obj148 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Shapes.Rectangle>(target);
                    break;
                    case 149:
                    this.obj149 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Shapes.Rectangle>(target);
                    break;
                    case 150:
                    this.obj150 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Shapes.Rectangle>(target);
                    break;
                    case 151:
                    this.obj151 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Shapes.Rectangle>(target);
                    break;
                    case 152:
                    this.obj152 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Shapes.Rectangle>(target);
                    break;
                    case 153:
                    this.obj153 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Shapes.Rectangle>(target);
                    break;
                    case 154:
                    this.obj154 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Shapes.Rectangle>(target);
                    break;
                    case 155:
                    this.obj155 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Shapes.Ellipse>(target);
                    break;
                    case 157:
                    this.obj157 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                    break;
                    case 158:
                    this.obj158 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                    break;
                    case 159:
                    this.obj159 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                    break;
                    case 160:
                    this.obj160 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                    case 161:
                    this.obj161 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                    case 162:
                    this.obj162 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ProgressRing>(target);
                    break;
                    case 163:
                    this.obj163 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ListView>(target);
                    this.bindingsTracking.RegisterTwoWayListener_163(this.obj163);
                    break;
                    case 164:
                    this.obj164 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                    break;
                    case 165:
                    this.obj165 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Image>(target);
                    break;
                    case 166:
                    this.obj166 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Image>(target);
                    break;
                    case 187:
                    this.obj187 = global::WinRT.CastExtensions.As<global::Pelbenor.ai.Themes.CustomControls.PelbenorCopyButtonStyle>(target);
                    break;
                    case 188:
                    this.obj188 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TeachingTip>(target);
                    break;
                    case 189:
                    this.obj189 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.StackPanel>(target);
                    break;
                    case 190:
                    this.obj190 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.StackPanel>(target);
                    break;
                    case 191:
                    this.obj191 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
                    break;
                    case 192:
                    this.obj192 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.StackPanel>(target);
                    break;
                    case 193:
                    this.obj193 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.StackPanel>(target);
                    break;
                    case 194:
                    this.obj194 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton>(target);
                    break;
                    case 195:
                    this.obj195 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                    break;
                    case 196:
                    this.obj196 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                    break;
                    case 197:
                    this.obj197 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
                    break;
                    case 198:
                    this.obj198 = global::WinRT.CastExtensions.As<global::Pelbenor.ai.Themes.CustomControls.PelbenorCopyButtonStyle>(target);
                    break;
                    case 199:
                    this.obj199 = global::WinRT.CastExtensions.As<global::Pelbenor.ai.Themes.CustomControls.PelbenorCopyButtonStyle>(target);
                    break;
                    case 200:
                    this.obj200 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TeachingTip>(target);
                    break;
                    case 201:
                    this.obj201 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TeachingTip>(target);
                    break;
                    case 202:
                    this.obj202 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                    break;
                    case 203:
                    this.obj203 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.StackPanel>(target);
                    break;
                    case 204:
                    this.obj204 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                    case 205:
                    this.obj205 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Image>(target);
                    break;
                    case 206:
                    this.obj206 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                    break;
                    case 207:
                    this.obj207 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                    break;
                    case 208:
                    this.obj208 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                    break;
                    case 209:
                    this.obj209 = global::WinRT.CastExtensions.As<global::Pelbenor.ai.Themes.CustomControls.PelbenorCopyButtonStyle>(target);
                    break;
                    case 210:
                    this.obj210 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TeachingTip>(target);
                    break;
                    case 211:
                    this.obj211 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                    case 212:
                    this.obj212 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ProgressRing>(target);
                    break;
                    case 213:
                    this.obj213 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                    case 214:
                    this.obj214 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.DropDownButton>(target);
                    break;
                    case 216:
                    this.obj216 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                    case 217:
                    this.obj217 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                    break;
                    case 218:
                    this.obj218 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                    case 219:
                    this.obj219 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
                    break;
                    case 220:
                    this.obj220 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton>(target);
                    break;
                    case 221:
                    this.obj221 = global::WinRT.CastExtensions.As<global::Pelbenor.ai.Themes.CustomControls.PelbenorCopyButtonStyle>(target);
                    break;
                    case 222:
                    this.obj222 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TeachingTip>(target);
                    break;
                    case 223:
                    this.obj223 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                    break;
                    case 224:
                    this.obj224 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                    case 225:
                    this.obj225 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                    break;
                    case 226:
                    this.obj226 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
                    break;
                    case 227:
                    this.obj227 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
                    break;
                    case 228:
                    this.obj228 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ToggleSplitButton>(target);
                    this.bindingsTracking.RegisterTwoWayListener_228(this.obj228);
                    break;
                    case 229:
                    this.obj229 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Image>(target);
                    break;
                    case 230:
                    this.obj230 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
                    break;
                    case 232:
                    this.obj232 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.MenuFlyoutSubItem>(target);
                    break;
                    case 233:
                    this.obj233 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.MenuFlyoutSubItem>(target);
                    break;
                    case 234:
                    this.obj234 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.MenuFlyoutSubItem>(target);
                    break;
                    case 235:
                    this.obj235 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.MenuFlyoutSubItem>(target);
                    break;
                    case 236:
                    this.obj236 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ToggleMenuFlyoutItem>(target);
                    break;
                    case 237:
                    this.obj237 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ToggleMenuFlyoutItem>(target);
                    break;
                    case 238:
                    this.obj238 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ToggleMenuFlyoutItem>(target);
                    break;
                    case 240:
                    this.obj240 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ToggleMenuFlyoutItem>(target);
                    break;
                    case 241:
                    this.obj241 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ToggleMenuFlyoutItem>(target);
                    break;
                    case 242:
                    this.obj242 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ToggleMenuFlyoutItem>(target);
                    break;
                    case 243:
                    this.obj243 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ProgressRing>(target);
                    break;
                    case 244:
                    this.obj244 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                    case 245:
                    this.obj245 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                    case 246:
                    this.obj246 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.SelectorBarItem>(target);
                    break;
                    case 247:
                    this.obj247 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.SelectorBarItem>(target);
                    break;
                    case 248:
                    this.obj248 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.SelectorBarItem>(target);
                    break;
                    case 249:
                    this.obj249 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBox>(target);
                    this.bindingsTracking.RegisterTwoWayListener_249(this.obj249);
                    break;
                    case 250:
                    this.obj250 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.StackPanel>(target);
                    break;
                    case 251:
                    this.obj251 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                    case 252:
                    this.obj252 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                    break;
                    default:
                    break;
                }
            }
        }
    }
}

#pragma warning restore 1591
