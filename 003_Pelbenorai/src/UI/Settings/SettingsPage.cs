/*
 * Hosts the settings screen: a navigation list on one side and a content frame that shows the
 * chosen settings sub-page. On its first load the page selects the first visible list item. Each
 * selection change then navigates the frame to the matching sub-page. The owner window from
 * SetOwnerWindow is passed only to the AI features and export sub-pages, so it should be set
 * before those items are chosen.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media.Animation;
using Pelbenor.ai.Languages;
using Pelbenor.ai.Themes.Resource;
using WinUIEx;

namespace Pelbenor.ai.UI.Settings
{
    public sealed partial class SettingsPage : Page
    {
        /// <summary>
        /// 取得與 XAML 綁定用的多語系輔助類別
        /// </summary>
        public LanguageHelper MyLanguageHelper { get; }

        /// <summary>
        /// 取得與 XAML 綁定用的圖示資源提供者
        /// </summary>
        public ResourceProvider MyResourceProvider { get; }

        /// <summary>
        /// 設定頁的擁有者視窗，導覽時會傳給 AI 功能與匯出分頁。
        /// </summary>
        private WindowEx? _ownerWindow;

        /// <summary>
        /// Both flags are constant true; nothing in this class changes them.
        /// </summary>
        public bool CanUseBackgroundTaskManager => true;
        public bool CanUseRunInBackground => true;

        public SettingsPage()
        {
            // Resolved before InitializeComponent so the properties are already set when the XAML
            // that binds to them is built.
            MyLanguageHelper = App.GetService<LanguageHelper>();
            MyResourceProvider = App.GetService<ResourceProvider>();
            InitializeComponent();
            Loaded += SettingsPage_Loaded;
        }

        /// <summary>
        /// 由宿主視窗呼叫，指出目前包住這個頁面的視窗。
        /// </summary>
        public void SetOwnerWindow(WindowEx window)
        {
            _ownerWindow = window;
        }

        private void SettingsPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing means the default selection is made only once, even if the page loads
            // again.
            Loaded -= SettingsPage_Loaded;
            // 選取第一個可見的導覽項目。
            NavList.SelectedIndex = FirstVisibleNavIndex();
        }

        /// <summary>
        /// Returns the index of the first visible ListViewItem; if items 0 and 1 are collapsed,
        /// this gives 2. It falls back to 0 when none is visible.
        /// </summary>
        private int FirstVisibleNavIndex()
        {
            for (int i = 0; i < NavList.Items.Count; i++)
            {
                if (NavList.Items[i] is ListViewItem item &&
                    item.Visibility == Visibility.Visible)
                {
                    return i;
                }
            }

            return 0;
        }

        private void NavList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Suppressing the transition makes switching between sub-pages instant.
            var noTransition = new SuppressNavigationTransitionInfo();
            // An index of -1 (no selection) or above 5 matches no case, so the frame keeps its
            // current page.
            switch (NavList.SelectedIndex)
            {
                case 0: ContentFrame.Navigate(typeof(GeneralSettingsPage), null, noTransition); break;
                case 1: ContentFrame.Navigate(typeof(AppearanceSettingsPage), null, noTransition); break;
                case 2: ContentFrame.Navigate(typeof(AiFeaturesSettingsPage), _ownerWindow, noTransition); break;
                case 3: ContentFrame.Navigate(typeof(ExportSettingsPage), _ownerWindow, noTransition); break;
                case 4: ContentFrame.Navigate(typeof(MeetingReminderSettingsPage), null, noTransition); break;
                case 5: ContentFrame.Navigate(typeof(BackgroundTasksSettingsPage), null, noTransition); break;
            }
        }
    }
}
