namespace Pelbenor.ai.UI.UserControls {
    
    public sealed partial class SearchReplaceBarUserControl : global::Microsoft.UI.Xaml.Controls.UserControl {

        public SearchReplaceBarUserControl()
        {
            this.InitializeComponent();
        }

        public static readonly global::Microsoft.UI.Xaml.DependencyProperty SearchTextProperty =
            global::Microsoft.UI.Xaml.DependencyProperty.Register(
                nameof(SearchText), typeof(string), typeof(SearchReplaceBarUserControl), new global::Microsoft.UI.Xaml.PropertyMetadata(default(string)));

        public string SearchText { get => (string)GetValue(SearchTextProperty); set => SetValue(SearchTextProperty, value); }

        public static readonly global::Microsoft.UI.Xaml.DependencyProperty ReplaceTextProperty =
            global::Microsoft.UI.Xaml.DependencyProperty.Register(
                nameof(ReplaceText), typeof(string), typeof(SearchReplaceBarUserControl), new global::Microsoft.UI.Xaml.PropertyMetadata(default(string)));

        public string ReplaceText { get => (string)GetValue(ReplaceTextProperty); set => SetValue(ReplaceTextProperty, value); }

        public static readonly global::Microsoft.UI.Xaml.DependencyProperty CanFindPrevProperty =
            global::Microsoft.UI.Xaml.DependencyProperty.Register(
                nameof(CanFindPrev), typeof(bool), typeof(SearchReplaceBarUserControl), new global::Microsoft.UI.Xaml.PropertyMetadata(default(bool)));

        public bool CanFindPrev { get => (bool)GetValue(CanFindPrevProperty); set => SetValue(CanFindPrevProperty, value); }

        public static readonly global::Microsoft.UI.Xaml.DependencyProperty CanFindNextProperty =
            global::Microsoft.UI.Xaml.DependencyProperty.Register(
                nameof(CanFindNext), typeof(bool), typeof(SearchReplaceBarUserControl), new global::Microsoft.UI.Xaml.PropertyMetadata(default(bool)));

        public bool CanFindNext { get => (bool)GetValue(CanFindNextProperty); set => SetValue(CanFindNextProperty, value); }

        public static readonly global::Microsoft.UI.Xaml.DependencyProperty CanReplaceProperty =
            global::Microsoft.UI.Xaml.DependencyProperty.Register(
                nameof(CanReplace), typeof(bool), typeof(SearchReplaceBarUserControl), new global::Microsoft.UI.Xaml.PropertyMetadata(default(bool)));

        public bool CanReplace { get => (bool)GetValue(CanReplaceProperty); set => SetValue(CanReplaceProperty, value); }

        public static readonly global::Microsoft.UI.Xaml.DependencyProperty PrevCommandProperty =
            global::Microsoft.UI.Xaml.DependencyProperty.Register(
                nameof(PrevCommand), typeof(global::System.Windows.Input.ICommand), typeof(SearchReplaceBarUserControl), new global::Microsoft.UI.Xaml.PropertyMetadata(default(global::System.Windows.Input.ICommand)));

        public global::System.Windows.Input.ICommand PrevCommand { get => (global::System.Windows.Input.ICommand)GetValue(PrevCommandProperty); set => SetValue(PrevCommandProperty, value); }

        public static readonly global::Microsoft.UI.Xaml.DependencyProperty NextCommandProperty =
            global::Microsoft.UI.Xaml.DependencyProperty.Register(
                nameof(NextCommand), typeof(global::System.Windows.Input.ICommand), typeof(SearchReplaceBarUserControl), new global::Microsoft.UI.Xaml.PropertyMetadata(default(global::System.Windows.Input.ICommand)));

        public global::System.Windows.Input.ICommand NextCommand { get => (global::System.Windows.Input.ICommand)GetValue(NextCommandProperty); set => SetValue(NextCommandProperty, value); }

        public static readonly global::Microsoft.UI.Xaml.DependencyProperty ReplaceCommandProperty =
            global::Microsoft.UI.Xaml.DependencyProperty.Register(
                nameof(ReplaceCommand), typeof(global::System.Windows.Input.ICommand), typeof(SearchReplaceBarUserControl), new global::Microsoft.UI.Xaml.PropertyMetadata(default(global::System.Windows.Input.ICommand)));

        public global::System.Windows.Input.ICommand ReplaceCommand { get => (global::System.Windows.Input.ICommand)GetValue(ReplaceCommandProperty); set => SetValue(ReplaceCommandProperty, value); }

        public static readonly global::Microsoft.UI.Xaml.DependencyProperty ReplaceAllCommandProperty =
            global::Microsoft.UI.Xaml.DependencyProperty.Register(
                nameof(ReplaceAllCommand), typeof(global::System.Windows.Input.ICommand), typeof(SearchReplaceBarUserControl), new global::Microsoft.UI.Xaml.PropertyMetadata(default(global::System.Windows.Input.ICommand)));

        public global::System.Windows.Input.ICommand ReplaceAllCommand { get => (global::System.Windows.Input.ICommand)GetValue(ReplaceAllCommandProperty); set => SetValue(ReplaceAllCommandProperty, value); }

        public event global::Windows.Foundation.TypedEventHandler<global::Microsoft.UI.Xaml.Controls.AutoSuggestBox, global::Microsoft.UI.Xaml.Controls.AutoSuggestBoxTextChangedEventArgs> SearchTextChanged;

        public static readonly global::Microsoft.UI.Xaml.DependencyProperty SearchPlaceholderTextProperty =
            global::Microsoft.UI.Xaml.DependencyProperty.Register(
                nameof(SearchPlaceholderText), typeof(string), typeof(SearchReplaceBarUserControl), new global::Microsoft.UI.Xaml.PropertyMetadata(global::System.String.Empty));

        public string SearchPlaceholderText { get => (string)GetValue(SearchPlaceholderTextProperty); set => SetValue(SearchPlaceholderTextProperty, value); }

        public static readonly global::Microsoft.UI.Xaml.DependencyProperty ReplacePlaceholderTextProperty =
            global::Microsoft.UI.Xaml.DependencyProperty.Register(
                nameof(ReplacePlaceholderText), typeof(string), typeof(SearchReplaceBarUserControl), new global::Microsoft.UI.Xaml.PropertyMetadata(global::System.String.Empty));

        public string ReplacePlaceholderText { get => (string)GetValue(ReplacePlaceholderTextProperty); set => SetValue(ReplacePlaceholderTextProperty, value); }

        public static readonly global::Microsoft.UI.Xaml.DependencyProperty ReplaceButtonTextProperty =
            global::Microsoft.UI.Xaml.DependencyProperty.Register(
                nameof(ReplaceButtonText), typeof(string), typeof(SearchReplaceBarUserControl), new global::Microsoft.UI.Xaml.PropertyMetadata(global::System.String.Empty));

        public string ReplaceButtonText { get => (string)GetValue(ReplaceButtonTextProperty); set => SetValue(ReplaceButtonTextProperty, value); }

        public static readonly global::Microsoft.UI.Xaml.DependencyProperty ReplaceAllButtonTextProperty =
            global::Microsoft.UI.Xaml.DependencyProperty.Register(
                nameof(ReplaceAllButtonText), typeof(string), typeof(SearchReplaceBarUserControl), new global::Microsoft.UI.Xaml.PropertyMetadata(global::System.String.Empty));

        public string ReplaceAllButtonText { get => (string)GetValue(ReplaceAllButtonTextProperty); set => SetValue(ReplaceAllButtonTextProperty, value); }

        public static readonly global::Microsoft.UI.Xaml.DependencyProperty PrevTooltipProperty =
            global::Microsoft.UI.Xaml.DependencyProperty.Register(
                nameof(PrevTooltip), typeof(string), typeof(SearchReplaceBarUserControl), new global::Microsoft.UI.Xaml.PropertyMetadata(global::System.String.Empty));

        public string PrevTooltip { get => (string)GetValue(PrevTooltipProperty); set => SetValue(PrevTooltipProperty, value); }

        public static readonly global::Microsoft.UI.Xaml.DependencyProperty NextTooltipProperty =
            global::Microsoft.UI.Xaml.DependencyProperty.Register(
                nameof(NextTooltip), typeof(string), typeof(SearchReplaceBarUserControl), new global::Microsoft.UI.Xaml.PropertyMetadata(global::System.String.Empty));

        public string NextTooltip { get => (string)GetValue(NextTooltipProperty); set => SetValue(NextTooltipProperty, value); }

        public event global::Microsoft.UI.Xaml.Controls.TextChangedEventHandler ReplaceTextChanged;

        private void SearchBox_TextChanged(global::Microsoft.UI.Xaml.Controls.AutoSuggestBox sender, global::Microsoft.UI.Xaml.Controls.AutoSuggestBoxTextChangedEventArgs args)
        {
            SearchTextChanged?.Invoke(sender, args);
        }

        private void ReplaceBox_TextChanged(object sender, global::Microsoft.UI.Xaml.Controls.TextChangedEventArgs e)
        {
            ReplaceTextChanged?.Invoke(sender, e);
        }

        public void FocusSearchBox()
        {
            SearchBox?.Focus(global::Microsoft.UI.Xaml.FocusState.Programmatic);
        }
    }
}
