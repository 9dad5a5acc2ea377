#pragma warning disable 1591

namespace Pelbenor.ai.UI.FeaturePages
{
    /// <summary>
    /// SubtitlesWindow.
    /// </summary>
    public sealed partial class SubtitlesWindow : global::WinUIEx.WindowEx, global::Microsoft.UI.Xaml.Markup.IComponentConnector
    {
        private partial class SubtitlesWindow_obj115_Bindings :
            global::Microsoft.UI.Xaml.IDataTemplateExtension,
            global::Microsoft.UI.Xaml.Markup.IDataTemplateComponent,
            global::Microsoft.UI.Xaml.Markup.IComponentConnector,
            ISubtitlesWindow_Bindings
        {
            private partial class SubtitlesWindow_obj115_BindingsTracking
            {
                public void UpdateChildListeners_(global::Pelbenor.ai.Core.Models.Sentence obj)
                {
                    global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow.SubtitlesWindow_obj115_Bindings bindings = TryGetBindingObject();
                    if (bindings != null)
                    {
                        if (bindings.dataRoot != null)
                        {
                            ((global::System.ComponentModel.INotifyPropertyChanged)bindings.dataRoot).PropertyChanged -= PropertyChanged_;
                        }
                        if (obj != null)
                        {
                            bindings.dataRoot = obj;
                            ((global::System.ComponentModel.INotifyPropertyChanged)obj).PropertyChanged += this.PropertyChanged_;
                        }
                    }
                }
            }
        };

        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2604")]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::WinRT.WinRTRuntimeClassName("Microsoft.UI.Xaml.Markup.IComponentConnector")]
        [global::WinRT.WinRTExposedType(typeof(global::WinRT.Pelbenor_aiVtableClasses.Lanneno_UI_Diagnostic_NetworkDiagnosticWindowWinRTTypeDetails))]
        private partial class SubtitlesWindow_obj1_Bindings :
            global::Microsoft.UI.Xaml.Markup.IComponentConnector,
            ISubtitlesWindow_Bindings
        {
            private global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow dataRoot;
            private bool initialized;
            private const int NOT_PHASED = (1 << 31);
            private const int DATA_CHANGED = (1 << 30);
            // IComponentConnector connections.
            private global::Microsoft.UI.Xaml.Controls.Grid obj10;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj11;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj12;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj13;
            private global::Microsoft.UI.Xaml.Controls.Border obj14;
            private global::Microsoft.UI.Xaml.Controls.Border obj15;
            private global::Microsoft.UI.Xaml.Controls.Border obj16;
            private global::Microsoft.UI.Xaml.Controls.ComboBox obj17;
            private global::Microsoft.UI.Xaml.Controls.Grid obj18;
            private global::Microsoft.UI.Xaml.Controls.Image obj23;
            private global::Microsoft.UI.Xaml.Controls.Button obj25;
            private global::Microsoft.UI.Xaml.Controls.Button obj26;
            private global::Microsoft.UI.Xaml.Controls.Button obj27;
            private global::Microsoft.UI.Xaml.Controls.Button obj29;
            private global::Microsoft.UI.Xaml.Controls.Button obj30;
            private global::Microsoft.UI.Xaml.Controls.Button obj31;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj32;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj33;
            private global::Microsoft.UI.Xaml.Controls.ToggleSwitch obj34;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj35;
            private global::Microsoft.UI.Xaml.Controls.ItemsControl obj39;
            private global::Microsoft.UI.Xaml.Controls.ItemsControl obj40;
            private global::Microsoft.UI.Xaml.Controls.Button obj41;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj42;
            private global::AK.Toolkit.WinUI3.NumberBoxEx obj43;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj44;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj45;
            private global::Microsoft.UI.Xaml.Controls.ItemsControl obj46;
            private global::Microsoft.UI.Xaml.Controls.ItemsControl obj50;
            private global::Microsoft.UI.Xaml.Controls.Button obj51;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj52;
            private global::Microsoft.UI.Xaml.Controls.ItemsControl obj53;
            private global::Microsoft.UI.Xaml.Controls.ItemsControl obj57;
            private global::Microsoft.UI.Xaml.Controls.Button obj58;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj59;
            private global::AK.Toolkit.WinUI3.NumberBoxEx obj60;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj61;
            private global::Microsoft.UI.Xaml.Controls.Grid obj62;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj63;
            private global::Microsoft.UI.Xaml.Controls.ComboBox obj64;
            private global::Microsoft.UI.Xaml.Controls.ComboBoxItem obj65;
            private global::Microsoft.UI.Xaml.Controls.ComboBoxItem obj66;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj67;
            private global::Microsoft.UI.Xaml.Controls.ComboBox obj68;
            private global::Microsoft.UI.Xaml.Controls.ComboBoxItem obj69;
            private global::Microsoft.UI.Xaml.Controls.ComboBoxItem obj70;
            private global::Microsoft.UI.Xaml.Controls.ComboBoxItem obj71;
            private global::Microsoft.UI.Xaml.Controls.ComboBoxItem obj72;
            private global::Microsoft.UI.Xaml.Controls.ComboBoxItem obj73;
            private global::Microsoft.UI.Xaml.Controls.ComboBoxItem obj74;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj75;
            private global::CommunityToolkit.WinUI.Controls.Segmented obj76;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj77;
            private global::Microsoft.UI.Xaml.Controls.ComboBox obj78;
            private global::Microsoft.UI.Xaml.Controls.ComboBoxItem obj79;
            private global::Microsoft.UI.Xaml.Controls.ComboBoxItem obj80;
            private global::Microsoft.UI.Xaml.Controls.ComboBoxItem obj81;
            private global::Microsoft.UI.Xaml.Shapes.Rectangle obj83;
            private global::Microsoft.UI.Xaml.Controls.Grid obj84;
            private global::Microsoft.UI.Xaml.Controls.Grid obj85;
            private global::Microsoft.UI.Xaml.Controls.Grid obj86;
            private global::Microsoft.UI.Xaml.Controls.Grid obj87;
            private global::Microsoft.UI.Xaml.Media.ScaleTransform obj88;
            private global::Microsoft.UI.Xaml.Controls.Grid obj89;
            private global::Microsoft.UI.Xaml.Controls.ListView obj90;
            private global::Microsoft.UI.Xaml.Controls.Button obj91;
            private global::Microsoft.UI.Xaml.Controls.Grid obj92;
            private global::Microsoft.UI.Xaml.Controls.ScrollViewer obj93;
            private global::Microsoft.UI.Xaml.Controls.Grid obj94;
            private global::DevWinUI.LoadingIndicator obj95;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj96;
            private global::Microsoft.UI.Xaml.Media.ScaleTransform obj97;
            private global::Microsoft.UI.Xaml.Media.ScaleTransform obj104;
            private global::Microsoft.UI.Xaml.Controls.Grid obj105;
            private global::Microsoft.UI.Xaml.Controls.ListView obj106;
            private global::Microsoft.UI.Xaml.Controls.Button obj107;
            private global::Microsoft.UI.Xaml.Controls.Grid obj108;
            private global::Microsoft.UI.Xaml.Controls.ScrollViewer obj109;
            private global::Microsoft.UI.Xaml.Controls.Grid obj110;
            private global::DevWinUI.LoadingIndicator obj111;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj112;
            private global::Microsoft.UI.Xaml.Media.ScaleTransform obj113;
            private global::Microsoft.UI.Xaml.Controls.ComboBoxItem obj120;
            private global::Microsoft.UI.Xaml.Controls.ComboBoxItem obj121;
            private global::Microsoft.UI.Xaml.Controls.ComboBoxItem obj122;
            private SubtitlesWindow_obj1_BindingsTracking bindingsTracking;

            private System.Collections.Generic.Dictionary<string, InvokeFunctionDelegate> PendingFunctionBindings
                = new System.Collections.Generic.Dictionary<string, InvokeFunctionDelegate>();

            public SubtitlesWindow_obj1_Bindings()
            {
                bindingsTracking = new SubtitlesWindow_obj1_BindingsTracking(this);
            }

            public void Connect(int connectionId, object target)
            {
                switch(connectionId)
                {
                    default:
                        break;
                    case 10:
                        this.obj10 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
                        break;
                    case 11:
                        this.obj11 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    case 12:
                        this.obj12 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    case 13:
                        this.obj13 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    case 14:
                        this.obj14 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Border>(target);
                        break;
                    case 15:
                        this.obj15 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Border>(target);
                        break;
                    case 16:
                        this.obj16 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Border>(target);
                        break;
                    case 17:
                        this.obj17 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ComboBox>(target);
                        break;
                    case 18:
                        this.obj18 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
                        break;
                    case 23:
                        this.obj23 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Image>(target);
                        break;
                    case 25:
                        this.obj25 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                        break;
                    case 26:
                        this.obj26 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                        break;
                    case 27:
                        this.obj27 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                        break;
                    case 29:
                        this.obj29 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                        break;
                    case 30:
                        this.obj30 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                        break;
                    case 31:
                        this.obj31 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                        break;
                    case 32:
                        this.obj32 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    case 33:
                        this.obj33 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    case 34:
                        this.obj34 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ToggleSwitch>(target);
                        bindingsTracking.RegisterTwoWayListener_34(this.obj34);
                        break;
                    case 35:
                        this.obj35 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    case 39:
                        this.obj39 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ItemsControl>(target);
                        break;
                    case 40:
                        this.obj40 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ItemsControl>(target);
                        break;
                    case 41:
                        this.obj41 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                        break;
                    case 42:
                        this.obj42 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    case 43:
                        this.obj43 = global::WinRT.CastExtensions.As<global::AK.Toolkit.WinUI3.NumberBoxEx>(target);
                        bindingsTracking.RegisterTwoWayListener_43(this.obj43);
                        break;
                    case 44:
                        this.obj44 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    case 45:
                        this.obj45 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    case 46:
                        this.obj46 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ItemsControl>(target);
                        break;
                    case 50:
                        this.obj50 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ItemsControl>(target);
                        break;
                    case 51:
                        this.obj51 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                        break;
                    case 52:
                        this.obj52 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    case 53:
                        this.obj53 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ItemsControl>(target);
                        break;
                    case 57:
                        this.obj57 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ItemsControl>(target);
                        break;
                    case 58:
                        this.obj58 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                        break;
                    case 59:
                        this.obj59 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    case 60:
                        this.obj60 = global::WinRT.CastExtensions.As<global::AK.Toolkit.WinUI3.NumberBoxEx>(target);
                        bindingsTracking.RegisterTwoWayListener_60(this.obj60);
                        break;
                    case 61:
                        this.obj61 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    case 62:
                        this.obj62 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
                        break;
                    case 63:
                        this.obj63 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    case 64:
                        this.obj64 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ComboBox>(target);
                        bindingsTracking.RegisterTwoWayListener_64(this.obj64);
                        break;
                    case 65:
                        this.obj65 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ComboBoxItem>(target);
                        break;
                    case 66:
                        this.obj66 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ComboBoxItem>(target);
                        break;
                    case 67:
                        this.obj67 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    case 68:
                        this.obj68 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ComboBox>(target);
                        bindingsTracking.RegisterTwoWayListener_68(this.obj68);
                        break;
                    case 69:
                        this.obj69 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ComboBoxItem>(target);
                        break;
                    case 70:
                        this.obj70 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ComboBoxItem>(target);
                        break;
                    case 71:
                        this.obj71 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ComboBoxItem>(target);
                        break;
                    case 72:
                        this.obj72 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ComboBoxItem>(target);
                        break;
                    case 73:
                        this.obj73 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ComboBoxItem>(target);
                        break;
                    case 74:
                        this.obj74 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ComboBoxItem>(target);
                        break;
                    case 75:
                        this.obj75 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    case 76:
                        this.obj76 = global::WinRT.CastExtensions.As<global::CommunityToolkit.WinUI.Controls.Segmented>(target);
                        bindingsTracking.RegisterTwoWayListener_76(this.obj76);
                        break;
                    case 77:
                        this.obj77 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    case 78:
                        this.obj78 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ComboBox>(target);
                        bindingsTracking.RegisterTwoWayListener_78(this.obj78);
                        break;
                    case 79:
                        this.obj79 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ComboBoxItem>(target);
                        break;
                    case 80:
                        this.obj80 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ComboBoxItem>(target);
                        break;
                    case 81:
                        this.obj81 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ComboBoxItem>(target);
                        break;
                    case 83:
                        this.obj83 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Shapes.Rectangle>(target);
                        break;
                    case 84:
                        this.obj84 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
                        break;
                    case 85:
                        this.obj85 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
                        break;
                    case 86:
                        this.obj86 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
                        break;
                    case 87:
                        this.obj87 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
                        break;
                    case 88:
                        this.obj88 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Media.ScaleTransform>(target);
                        break;
                    case 89:
                        this.obj89 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
                        break;
                    case 90:
                        this.obj90 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ListView>(target);
                        break;
                    case 91:
                        this.obj91 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                        break;
                    case 92:
                        this.obj92 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
                        break;
                    case 93:
                        this.obj93 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ScrollViewer>(target);
                        break;
                    case 94:
                        this.obj94 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
                        break;
                    case 95:
                        this.obj95 = global::WinRT.CastExtensions.As<global::DevWinUI.LoadingIndicator>(target);
                        break;
                    case 96:
                        this.obj96 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    case 97:
                        this.obj97 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Media.ScaleTransform>(target);
                        break;
                    case 104:
                        this.obj104 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Media.ScaleTransform>(target);
                        break;
                    case 105:
                        this.obj105 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
                        break;
                    case 106:
                        this.obj106 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ListView>(target);
                        break;
                    case 107:
                        this.obj107 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                        break;
                    case 108:
                        this.obj108 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
                        break;
                    case 109:
                        this.obj109 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ScrollViewer>(target);
                        break;
                    case 110:
                        this.obj110 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
                        break;
                    case 111:
                        this.obj111 = global::WinRT.CastExtensions.As<global::DevWinUI.LoadingIndicator>(target);
                        break;
                    case 112:
                        this.obj112 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    case 113:
                        this.obj113 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Media.ScaleTransform>(target);
                        break;
                    case 120:
                        this.obj120 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ComboBoxItem>(target);
                        break;
                    case 121:
                        this.obj121 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ComboBoxItem>(target);
                        break;
                    case 122:
                        this.obj122 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ComboBoxItem>(target);
                        break;
                }
            }

            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2604")]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::Microsoft.UI.Xaml.Markup.IComponentConnector GetBindingConnector(int connectionId, object target)
            {
                global::Microsoft.UI.Xaml.Markup.IComponentConnector returnValue = null;
                return returnValue;
            }

            /// <summary>
            /// Initialize
            /// </summary>
            public void Initialize()
            {
                if (!this.initialized)
                {
                    Update();
                }
            }

            /// <summary>
            /// Update
            /// </summary>
            public void Update()
            {
                this.Update_(dataRoot, NOT_PHASED);
                initialized = true;
            }

            /// <summary>
            /// StopTracking
            /// </summary>
            public void StopTracking()
            {
                bindingsTracking.ReleaseAllListeners();
                initialized = false;
            }

            /// <summary>
            /// DisconnectUnloadedObject
            /// </summary>
            public void DisconnectUnloadedObject(int connectionId)
            {
                throw new global::System.ArgumentException("No unloadable elements to disconnect.");
            }

            /// <summary>
            /// SetDataRoot
            /// </summary>
            public bool SetDataRoot(object newDataRoot)
            {
                bindingsTracking.ReleaseAllListeners();
                if (newDataRoot != null)
                {
                    this.dataRoot = global::WinRT.CastExtensions.As<global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow>(newDataRoot);
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Activated
            /// </summary>
            public void Activated(object obj, global::Microsoft.UI.Xaml.WindowActivatedEventArgs data)
            {
                Initialize();
            }

            /// <summary>
            /// Loading
            /// </summary>
            public void Loading(global::Microsoft.UI.Xaml.FrameworkElement src, object data)
            {
                Initialize();
            }

            // Static fields and functions for 'this' x:Bind evaluation
            private bool TryGet_ViewModel_SelectedSubtitleSpacingIndex(out int val)
            {
                global::Pelbenor.ai.UI.FeaturePages.SubtitlesPageViewModel obj;
                if(TryGet_ViewModel(out obj))
                {
                    if (obj != null)
                    {
                        val = obj.SelectedSubtitleSpacingIndex;
                        return true;
                    }
                }
                val = default(int);
                return false;
            }

            private bool TryGet_ViewModel(out global::Pelbenor.ai.UI.FeaturePages.SubtitlesPageViewModel val)
            {
                global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow obj;
                if(TryGet_(out obj))
                {
                    if (obj != null)
                    {
                        val = obj.ViewModel;
                        return true;
                    }
                }
                val = default(global::Pelbenor.ai.UI.FeaturePages.SubtitlesPageViewModel);
                return false;
            }

            private bool TryGet_(out global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow val)
            {
                val = dataRoot;
                return true;
            }

            private bool TryGet_ViewModel_TextFontSize(out double val)
            {
                global::Pelbenor.ai.UI.FeaturePages.SubtitlesPageViewModel obj;
                if(TryGet_ViewModel(out obj))
                {
                    if (obj != null)
                    {
                        val = obj.TextFontSize;
                        return true;
                    }
                }
                val = default(double);
                return false;
            }

            private bool TryGet_ViewModel_SelectedTextModeIndex(out int val)
            {
                global::Pelbenor.ai.UI.FeaturePages.SubtitlesPageViewModel obj;
                if(TryGet_ViewModel(out obj))
                {
                    if (obj != null)
                    {
                        val = obj.SelectedTextModeIndex;
                        return true;
                    }
                }
                val = default(int);
                return false;
            }

            private bool TryGet_SharedSubtitlesPageViewModel_IsAlwaysOnTop(out bool val)
            {
                global::Pelbenor.ai.UI.FeaturePages.SubtitlesPageViewModel obj;
                if(TryGet_SharedSubtitlesPageViewModel(out obj))
                {
                    if (obj != null)
                    {
                        val = obj.IsAlwaysOnTop;
                        return true;
                    }
                }
                val = default(bool);
                return false;
            }

            private bool TryGet_SharedSubtitlesPageViewModel(out global::Pelbenor.ai.UI.FeaturePages.SubtitlesPageViewModel val)
            {
                global::Pelbenor.ai.UI.FeaturePages.SubtitlesWindow obj;
                if(TryGet_(out obj))
                {
                    if (obj != null)
                    {
                        val = obj.SharedSubtitlesPageViewModel;
                        return true;
                    }
                }
                val = default(global::Pelbenor.ai.UI.FeaturePages.SubtitlesPageViewModel);
                return false;
            }

            private bool TryGet_ViewModel_IsMirrorTranslationTextGrid(out bool val)
            {
                global::Pelbenor.ai.UI.FeaturePages.SubtitlesPageViewModel obj;
                if(TryGet_ViewModel(out obj))
                {
                    if (obj != null)
                    {
                        val = obj.IsMirrorTranslationTextGrid;
                        return true;
                    }
                }
                val = default(bool);
                return false;
            }

            private bool TryGet_ViewModel_IsNewestOnTop(out bool val)
            {
                global::Pelbenor.ai.UI.FeaturePages.SubtitlesPageViewModel obj;
                if(TryGet_ViewModel(out obj))
                {
                    if (obj != null)
                    {
                        val = obj.IsNewestOnTop;
                        return true;
                    }
                }
                val = default(bool);
                return false;
            }

            private bool TryGet_SharedSubtitlesPageViewModel_SelectedLineLimitIndex(out int val)
            {
                global::Pelbenor.ai.UI.FeaturePages.SubtitlesPageViewModel obj;
                if(TryGet_SharedSubtitlesPageViewModel(out obj))
                {
                    if (obj != null)
                    {
                        val = obj.SelectedLineLimitIndex;
                        return true;
                    }
                }
                val = default(int);
                return false;
            }

            private bool TryGet_ViewModel_IsSubtitleHistory(out bool val)
            {
                global::Pelbenor.ai.UI.FeaturePages.SubtitlesPageViewModel obj;
                if(TryGet_ViewModel(out obj))
                {
                    if (obj != null)
                    {
                        val = obj.IsSubtitleHistory;
                        return true;
                    }
                }
                val = default(bool);
                return false;
            }

            private bool TryGet_ViewModel_Transcript_TranscribingSentence(out global::Pelbenor.ai.Core.Models.Sentence val)
            {
                global::Pelbenor.ai.Core.Models.Transcript obj;
                if(TryGet_ViewModel_Transcript(out obj))
                {
                    if (obj != null)
                    {
                        val = obj.TranscribingSentence;
                        return true;
                    }
                }
                val = default(global::Pelbenor.ai.Core.Models.Sentence);
                return false;
            }

            private bool TryGet_ViewModel_Transcript(out global::Pelbenor.ai.Core.Models.Transcript val)
            {
                global::Pelbenor.ai.UI.FeaturePages.SubtitlesPageViewModel obj;
                if(TryGet_ViewModel(out obj))
                {
                    if (obj != null)
                    {
                        val = obj.Transcript;
                        return true;
                    }
                }
                val = default(global::Pelbenor.ai.Core.Models.Transcript);
                return false;
            }

            private bool TryGet_ViewModel_Transcript_TranscribingSentence_TextByLocale2(out string val)
            {
                global::Pelbenor.ai.Core.Models.Sentence obj;
                if(TryGet_ViewModel_Transcript_TranscribingSentence(out obj))
                {
                    if (obj != null)
                    {
                        val = obj.TextByLocale2;
                        return true;
                    }
                }
                val = default(string);
                return false;
            }

            private bool TryGet_ViewModel_Transcript_TranscribingSentence_TranslationDisplayText(out string val)
            {
                global::Pelbenor.ai.Core.Models.Sentence obj;
                if(TryGet_ViewModel_Transcript_TranscribingSentence(out obj))
                {
                    if (obj != null)
                    {
                        val = obj.TranslationDisplayText;
                        return true;
                    }
                }
                val = default(string);
                return false;
            }

            private bool TryGet_ViewModel_Transcript_TranscribingSentence_IsTextByLocale1Original(out bool val)
            {
                global::Pelbenor.ai.Core.Models.Sentence obj;
                if(TryGet_ViewModel_Transcript_TranscribingSentence(out obj))
                {
                    if (obj != null)
                    {
                        val = obj.IsTextByLocale1Original;
                        return true;
                    }
                }
                val = default(bool);
                return false;
            }

            private bool TryGet_ViewModel_OriginalTextBrush(out global::Microsoft.UI.Xaml.Media.SolidColorBrush val)
            {
                global::Pelbenor.ai.UI.FeaturePages.SubtitlesPageViewModel obj;
                if(TryGet_ViewModel(out obj))
                {
                    if (obj != null)
                    {
                        val = obj.OriginalTextBrush;
                        return true;
                    }
                }
                val = default(global::Microsoft.UI.Xaml.Media.SolidColorBrush);
                return false;
            }

            private bool TryGet_ViewModel_TranslationTextBrush(out global::Microsoft.UI.Xaml.Media.SolidColorBrush val)
            {
                global::Pelbenor.ai.UI.FeaturePages.SubtitlesPageViewModel obj;
                if(TryGet_ViewModel(out obj))
                {
                    if (obj != null)
                    {
                        val = obj.TranslationTextBrush;
                        return true;
                    }
                }
                val = default(global::Microsoft.UI.Xaml.Media.SolidColorBrush);
                return false;
            }

            private bool TryGet_ViewModel_IsMirrorOriginalTextGrid(out bool val)
            {
                global::Pelbenor.ai.UI.FeaturePages.SubtitlesPageViewModel obj;
                if(TryGet_ViewModel(out obj))
                {
                    if (obj != null)
                    {
                        val = obj.IsMirrorOriginalTextGrid;
                        return true;
                    }
                }
                val = default(bool);
                return false;
            }

            private bool TryGet_ViewModel_Transcript_TranscribingSentence_TextByLocale1(out string val)
            {
                global::Pelbenor.ai.Core.Models.Sentence obj;
                if(TryGet_ViewModel_Transcript_TranscribingSentence(out obj))
                {
                    if (obj != null)
                    {
                        val = obj.TextByLocale1;
                        return true;
                    }
                }
                val = default(string);
                return false;
            }

            private bool TryGet_ViewModel_Transcript_TranscribingSentence_OriginalDisplayText(out string val)
            {
                global::Pelbenor.ai.Core.Models.Sentence obj;
                if(TryGet_ViewModel_Transcript_TranscribingSentence(out obj))
                {
                    if (obj != null)
                    {
                        val = obj.OriginalDisplayText;
                        return true;
                    }
                }
                val = default(string);
                return false;
            }
        };
    };
}
