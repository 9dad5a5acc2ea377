/*
 * User control that lists accounts for switching: the constructor builds a view model from the
 * account session query service and re-raises its switch, add and back events as its own, so hosts
 * subscribe to this view. Click handlers pass list and button clicks to the view model's commands,
 * Reload refreshes the list, and ApplyWindowLayout adapts the layout for embedding.
 */
using Microsoft.UI.Xaml.Controls;
using Pelbenor.ai.Languages;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai;


namespace Pelbenor.ai.UI.Account
{
    /// <summary>
    /// 帳號切換子畫面。
    /// </summary>
    public sealed partial class SwitchAccountView : UserControl
    {
        public LanguageHelper MyLanguageHelper { get; } = App.GetService<LanguageHelper>();
        public SwitchAccountViewModel ViewModel { get; }

        /// <summary>使用者選擇了某個帳號（傳出該 UserSession）</summary>
        public event Action<com.dormetro.windows.license.structs.UserSession>? SwitchRequested;
        /// <summary>使用者要新增帳號</summary>
        public event Action? AddRequested;
        /// <summary>使用者取消、返回設定畫面</summary>
        public event Action? BackRequested;

        public SwitchAccountView()
        {
            // ViewModel is set and its events wired before InitializeComponent, so it is non-null
            // when the XAML loads.
            ViewModel = new SwitchAccountViewModel(App.GetService<Core.Services.Interfaces.IAccountSessionQuery>());
            // The lambda reads the view's event when fired, so later subscribers still receive it;
            // with none, nothing happens.
            ViewModel.SwitchRequested += session => SwitchRequested?.Invoke(session);
            ViewModel.AddRequested += () => AddRequested?.Invoke();
            ViewModel.BackRequested += () => BackRequested?.Invoke();
            InitializeComponent();
        }

        /// <summary>重新載入帳號清單。</summary>
        public void Reload() => ViewModel.LoadAccounts();

        /// <summary>
        /// Appends one ellipsis character, e.g. "Add" becomes "Add…".
        /// </summary>
        public string WithEllipsis(string text) => text + "…";

        private void AccountListView_ItemClick(object sender, Microsoft.UI.Xaml.Controls.ItemClickEventArgs e)
        {
            // Clicked items of any other type are ignored.
            if (e.ClickedItem is AccountSwitchItemModel item)
                ViewModel.SelectAccountCommand.Execute(item);
        }

        private void BackButton_Click(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
            => ViewModel.BackCommand.Execute(null);

        private void AddButton_Click(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
            => ViewModel.AddCommand.Execute(null);
        /// <summary>
        /// 切換為子畫面佈局：隱藏標題列、清空根面板的 400px 寬度（由父層提供內容區寬度）。
        /// </summary>
        public void ApplyWindowLayout()
        {
            HeaderGrid.Visibility = Microsoft.UI.Xaml.Visibility.Collapsed;
            // NaN clears the fixed width, letting the panel size to its parent.
            RootPanel.Width = double.NaN;
        }
    }
}
