/*
 * A WinUI user control that shows a main text and a sub text, follows the app's resolved theme and
 * pointer hover, and passes its inner button clicks to the host as its own events. Bindable inputs
 * such as the texts, the commands and the more-button flags are dependency properties.
 * CurrentTheme and IsHover are plain fields that raise PropertyChanged through SetField, so
 * bindings on them refresh. The constructor first sets the theme from the stored settings, then
 * listens for theme-change messages and pointer enter and exit. GetSettingVisibility combines
 * hover with the two more-button flags into a Visibility.
 */
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.UI.Xaml;
using Pelbenor.ai.Core.Extensions;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.Languages;

namespace Pelbenor.ai.UI.UserControls
{
    public sealed partial class LanguageInfoButtonUserControl : global::Microsoft.UI.Xaml.Controls.UserControl, global::System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Holds the result of Actual() on a theme value, not the raw setting, both at construction
        /// and on each ThemeChangedMessage.
        /// </summary>
        private global::Microsoft.UI.Xaml.ElementTheme currentTheme;
        private bool isHover;

        public string MainText
        {
            get => (string)(GetValue(MainTextProperty));
            set => SetValue(MainTextProperty, value);
        }

        public string SubText
        {
            get => (string)(GetValue(SubTextProperty));
            set => SetValue(SubTextProperty, value);
        }

        public global::CommunityToolkit.Mvvm.Input.RelayCommand SettingCommand
        {
            get => (global::CommunityToolkit.Mvvm.Input.RelayCommand)(GetValue(SettingCommandProperty));
            set => SetValue(SettingCommandProperty, value);
        }

        public global::CommunityToolkit.Mvvm.Input.RelayCommand MainCommand
        {
            get => (global::CommunityToolkit.Mvvm.Input.RelayCommand)(GetValue(MainCommandProperty));
            set => SetValue(MainCommandProperty, value);
        }

        public bool HasMoreButton
        {
            get => (bool)(GetValue(HasMoreButtonProperty));
            set => SetValue(HasMoreButtonProperty, value);
        }

        public bool KeepMoreButtonArea
        {
            get => (bool)(GetValue(KeepMoreButtonAreaProperty));
            set => SetValue(KeepMoreButtonAreaProperty, value);
        }

        public global::Microsoft.UI.Xaml.ElementTheme CurrentTheme
        {
            get => currentTheme;
            set => SetField(ref currentTheme, value);
        }
        public bool IsHover
        {
            get => isHover;
            // GoToState runs on every set, even when SetField finds the value unchanged and raises
            // no PropertyChanged; passing true lets the state change use its transitions.
            set
            {
                SetField(ref isHover, value);
                VisualStateManager.GoToState(this, value ? "PointerOver" : "Normal", true);
            }
        }

        /// <summary>
        /// The initializer runs before the constructor body, so the helper is fetched from the
        /// service container once for each control instance.
        /// </summary>
        private LanguageHelper MyLanguageHelper { get; } = App.GetService<LanguageHelper>();

        public LanguageInfoButtonUserControl() {
            InitializeComponent();
            // Sets the starting theme because no ThemeChangedMessage may arrive before the control
            // is shown; later changes come only through the messenger below.
            CurrentTheme = App.GetService<AppSettings>().Theme.Actual();
            // WeakReferenceMessenger holds this recipient weakly, so the registration does not by
            // itself keep the control alive.
            WeakReferenceMessenger.Default.Register<ThemeChangedMessage>(this, (sender, args) =>
            {
                var theme = args.Value;
                CurrentTheme = theme.Actual();
            });

            // Entering and leaving the pointer only flips IsHover; its setter changes the visual
            // state and notifies bindings.
            PointerEntered += (_, _) =>
            {
                IsHover = true;
            };

            PointerExited += (_, _) =>
            {
                IsHover = false;
            };
        }

        /// <summary>
        /// Takes the three values as arguments instead of reading the properties. The result is
        /// Visible only when all three are true; for example, with keepMoreButtonArea and
        /// hasMoreButton true but isHover false, it returns Collapsed.
        /// </summary>
        public Microsoft.UI.Xaml.Visibility GetSettingVisibility(bool isHover, bool hasMoreButton, bool keepMoreButtonArea)
        {
            return (keepMoreButtonArea && hasMoreButton && isHover)?Visibility.Visible:Visibility.Collapsed;
        }
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([global::System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Uses the default equality comparer for T, so an equal value leaves the field as it is,
        /// raises no event and returns false. CallerMemberName fills in the calling property's
        /// name.
        /// </summary>
        private bool SetField<T>(ref T field, T value, [global::System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            if (global::System.Collections.Generic.EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        public event global::Microsoft.UI.Xaml.RoutedEventHandler Clicked;
        public event global::Microsoft.UI.Xaml.RoutedEventHandler DeleteClicked;

        /// <summary>
        /// Raises Clicked with this control as the sender, not the inner button, and passes the
        /// original event args through.
        /// </summary>
        private void Button_Click(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
        {
            Clicked?.Invoke(this, e);
        }

        private void DeleteButton_Click(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
        {
            DeleteClicked?.Invoke(this, e);
        }

        public static readonly global::Microsoft.UI.Xaml.DependencyProperty MainTextProperty = global::Microsoft.UI.Xaml.DependencyProperty.Register("MainText", typeof(string), typeof(global::Pelbenor.ai.UI.UserControls.LanguageInfoButtonUserControl), new global::Microsoft.UI.Xaml.PropertyMetadata(null));
        public static readonly global::Microsoft.UI.Xaml.DependencyProperty SubTextProperty = global::Microsoft.UI.Xaml.DependencyProperty.Register("SubText", typeof(string), typeof(global::Pelbenor.ai.UI.UserControls.LanguageInfoButtonUserControl), new global::Microsoft.UI.Xaml.PropertyMetadata(null));
        public static readonly global::Microsoft.UI.Xaml.DependencyProperty SettingCommandProperty = global::Microsoft.UI.Xaml.DependencyProperty.Register("SettingCommand", typeof(global::CommunityToolkit.Mvvm.Input.RelayCommand), typeof(global::Pelbenor.ai.UI.UserControls.LanguageInfoButtonUserControl), new global::Microsoft.UI.Xaml.PropertyMetadata(null));
        public static readonly global::Microsoft.UI.Xaml.DependencyProperty MainCommandProperty = global::Microsoft.UI.Xaml.DependencyProperty.Register("MainCommand", typeof(global::CommunityToolkit.Mvvm.Input.RelayCommand), typeof(global::Pelbenor.ai.UI.UserControls.LanguageInfoButtonUserControl), new global::Microsoft.UI.Xaml.PropertyMetadata(null));
        /// <summary>
        /// Both bool flags default to false, so GetSettingVisibility returns Collapsed until the
        /// host sets them to true.
        /// </summary>
        public static readonly global::Microsoft.UI.Xaml.DependencyProperty HasMoreButtonProperty = global::Microsoft.UI.Xaml.DependencyProperty.Register("HasMoreButton", typeof(bool), typeof(global::Pelbenor.ai.UI.UserControls.LanguageInfoButtonUserControl), new global::Microsoft.UI.Xaml.PropertyMetadata(false));
        public static readonly global::Microsoft.UI.Xaml.DependencyProperty KeepMoreButtonAreaProperty = global::Microsoft.UI.Xaml.DependencyProperty.Register("KeepMoreButtonArea", typeof(bool), typeof(global::Pelbenor.ai.UI.UserControls.LanguageInfoButtonUserControl), new global::Microsoft.UI.Xaml.PropertyMetadata(false));
    }
}
