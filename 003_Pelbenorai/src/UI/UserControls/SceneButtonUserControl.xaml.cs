/*
 * A WinUI scene tile control that exposes its images, text, commands, action-button flags and
 * colours as dependency properties, and re-raises its inner button clicks as its own events. Two
 * plain properties, CurrentTheme and IsHover, carry change notifications and drive what is shown.
 * The theme is read from AppSettings at construction and then replaced whenever a
 * ThemeChangedMessage arrives. Hover is set by pointer enter and exit and also switches the visual
 * state. Static helpers turn these values into images, brushes and visibilities, and
 * GetDisplayTitle localizes titles.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Navigation;
using WinAppTools.MultiLanguage;
using Pelbenor.ai.Core.Extensions;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.UI.Helpers;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.Languages;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.UI;

namespace Pelbenor.ai.UI.UserControls;

public sealed partial class SceneButtonUserControl : UserControl, INotifyPropertyChanged
{
    /// <summary>
    /// Built from AppContext.BaseDirectory rather than the working directory, so the icon paths
    /// point into the application's own folder wherever it is launched from.
    /// </summary>
    private static readonly string AppAssetsDir = Path.Combine(AppContext.BaseDirectory, "Assets");
    private static readonly string AppIconDir = Path.Combine(AppAssetsDir, "Svgs", "Special_Function_Flags");

    /// <summary>
    /// Created once at type initialization and shared by every instance of the control.
    /// Path.Combine yields an absolute file path here, which the Uri constructor accepts as a file
    /// URI.
    /// </summary>
    private static readonly SvgImageSource SvgTextIconDark = new(new Uri(Path.Combine(AppIconDir, "icn_translate_dark.svg")));
    private static readonly SvgImageSource SvgTextIconLight = new(new Uri(Path.Combine(AppIconDir, "icn_translate_light.svg")));
    private static readonly SvgImageSource SvgDialogIconDark = new(new Uri(Path.Combine(AppIconDir, "icn_subtitles_dark.svg")));
    private static readonly SvgImageSource SvgDialogIconLight = new(new Uri(Path.Combine(AppIconDir, "icn_subtitles_light.svg")));
    private static readonly SvgImageSource SvgVolumeIconDark = new(new Uri(Path.Combine(AppIconDir, "icn_tts_2_dark.svg")));
    private static readonly SvgImageSource SvgVolumeIconLight = new(new Uri(Path.Combine(AppIconDir, "icn_tts_2_light.svg")));

    // 通用属性：默认使用 SvgImageSource；另提供 Hover 使用的深/浅色变体。
    public static readonly DependencyProperty DarkImageProperty = DependencyProperty.Register(nameof(DarkImage), typeof(SvgImageSource), typeof(SceneButtonUserControl), new PropertyMetadata(default(SvgImageSource)));
    /// <summary>
    /// Each image property defaults to null. GetMainImage then returns null for that theme and
    /// hover combination rather than falling back to another image.
    /// </summary>
    public static readonly DependencyProperty DarkHoverImageProperty = DependencyProperty.Register(nameof(DarkHoverImage), typeof(SvgImageSource), typeof(SceneButtonUserControl), new PropertyMetadata(default(SvgImageSource)));
    public static readonly DependencyProperty LightImageProperty = DependencyProperty.Register(nameof(LightImage), typeof(SvgImageSource), typeof(SceneButtonUserControl), new PropertyMetadata(default(SvgImageSource)));
    public static readonly DependencyProperty LightHoverImageProperty = DependencyProperty.Register(nameof(LightHoverImage), typeof(SvgImageSource), typeof(SceneButtonUserControl), new PropertyMetadata(default(SvgImageSource)));

    /// <summary>
    /// The default bounds are 100 by 48. The properties are typed int, so fractional sizes cannot
    /// be set.
    /// </summary>
    public static readonly DependencyProperty MaxImageWidthProperty = DependencyProperty.Register(nameof(MaxImageWidth), typeof(int), typeof(SceneButtonUserControl), new PropertyMetadata(100));
    public static readonly DependencyProperty MaxImageHeightProperty = DependencyProperty.Register(nameof(MaxImageHeight), typeof(int), typeof(SceneButtonUserControl), new PropertyMetadata(48));

    public static readonly DependencyProperty MainTextProperty = DependencyProperty.Register(nameof(MainText), typeof(string), typeof(SceneButtonUserControl), new PropertyMetadata(default(string)));

    /// <summary>
    /// Typed as RelayCommand rather than ICommand, so only a RelayCommand instance can be assigned
    /// or bound to these properties.
    /// </summary>
    public static readonly DependencyProperty SettingCommandProperty = DependencyProperty.Register(nameof(SettingCommand), typeof(RelayCommand), typeof(SceneButtonUserControl), new PropertyMetadata(default(RelayCommand)));
    public static readonly DependencyProperty MainCommandProperty = DependencyProperty.Register(nameof(MainCommand), typeof(RelayCommand), typeof(SceneButtonUserControl), new PropertyMetadata(default(RelayCommand)));

    public static readonly DependencyProperty IsSubTextIconEnabledProperty = DependencyProperty.Register(nameof(IsSubTextIconEnabled), typeof(bool), typeof(SceneButtonUserControl), new PropertyMetadata(false));
    public static readonly DependencyProperty IsSubDialogIconEnabledProperty = DependencyProperty.Register(nameof(IsSubDialogIconEnabled), typeof(bool), typeof(SceneButtonUserControl), new PropertyMetadata(false));
    public static readonly DependencyProperty IsSubVolumeIconEnabledProperty = DependencyProperty.Register(nameof(IsSubVolumeIconEnabled), typeof(bool), typeof(SceneButtonUserControl), new PropertyMetadata(false));
    /// <summary>
    /// Default width of 25 for the small text, dialog and volume indicator icons.
    /// </summary>
    public static readonly DependencyProperty MaxSubIconWidthProperty = DependencyProperty.Register(nameof(MaxSubIconWidth), typeof(int), typeof(SceneButtonUserControl), new PropertyMetadata(25));

    /// <summary>
    /// Edit, copy and delete default to shown, and the more button defaults to hidden.
    /// </summary>
    public static readonly DependencyProperty HasEditButtonProperty = DependencyProperty.Register(nameof(HasEditButton), typeof(bool), typeof(SceneButtonUserControl), new PropertyMetadata(true));
    public static readonly DependencyProperty HasCopyButtonProperty = DependencyProperty.Register(nameof(HasCopyButton), typeof(bool), typeof(SceneButtonUserControl), new PropertyMetadata(true));
    public static readonly DependencyProperty HasDeleteButtonProperty = DependencyProperty.Register(nameof(HasDeleteButton), typeof(bool), typeof(SceneButtonUserControl), new PropertyMetadata(true));
    public static readonly DependencyProperty HasMoreButtonProperty = DependencyProperty.Register(nameof(HasMoreButton), typeof(bool), typeof(SceneButtonUserControl), new PropertyMetadata(false));
    /// <summary>
    /// Has effect only through GetSettingVisibility, where it must be true together with
    /// HasMoreButton and hover.
    /// </summary>
    public static readonly DependencyProperty KeepMoreButtonAreaProperty = DependencyProperty.Register(nameof(KeepMoreButtonArea), typeof(bool), typeof(SceneButtonUserControl), new PropertyMetadata(false));

    public static readonly DependencyProperty KeepMainTextAreaProperty = DependencyProperty.Register(nameof(KeepMainTextArea), typeof(bool), typeof(SceneButtonUserControl), new PropertyMetadata(true));

    /// <summary>
    /// The three background states are stored as Color values, not brushes, and all default to
    /// Transparent. ContentTextBrush below is a Brush instead.
    /// </summary>
    public static readonly DependencyProperty ContentBackgroundColorProperty = DependencyProperty.Register(nameof(ContentBackgroundColor), typeof(Windows.UI.Color), typeof(SceneButtonUserControl), new PropertyMetadata(Colors.Transparent));

    public static readonly DependencyProperty ContentPointerOverBackgroundColorProperty = DependencyProperty.Register(nameof(ContentPointerOverBackgroundColor), typeof(Windows.UI.Color), typeof(SceneButtonUserControl), new PropertyMetadata(Colors.Transparent));

    public static readonly DependencyProperty ContentPressedBackgroundColorProperty = DependencyProperty.Register(nameof(ContentPressedBackgroundColor), typeof(Windows.UI.Color), typeof(SceneButtonUserControl), new PropertyMetadata(Colors.Transparent));

    /// <summary>
    /// The default brush is created once, when the property is registered. Every instance that does
    /// not set its own value shares that one SolidColorBrush object.
    /// </summary>
    public static readonly DependencyProperty ContentTextBrushProperty = DependencyProperty.Register(nameof(ContentTextBrush), typeof(Brush), typeof(SceneButtonUserControl), new PropertyMetadata(new SolidColorBrush(Colors.Black)));

    public SvgImageSource DarkImage
    {
        get => (SvgImageSource)GetValue(DarkImageProperty);
        set => SetValue(DarkImageProperty, value);
    }
    public SvgImageSource DarkHoverImage
    {
        get => (SvgImageSource)GetValue(DarkHoverImageProperty);
        set => SetValue(DarkHoverImageProperty, value);
    }

    public SvgImageSource LightImage
    {
        get => (SvgImageSource)GetValue(LightImageProperty);
        set => SetValue(LightImageProperty, value);
    }
    public SvgImageSource LightHoverImage
    {
        get => (SvgImageSource)GetValue(LightHoverImageProperty);
        set => SetValue(LightHoverImageProperty, value);
    }

    public int MaxImageWidth
    {
        get => (int)GetValue(MaxImageWidthProperty);
        set => SetValue(MaxImageWidthProperty, value);
    }
    public int MaxImageHeight
    {
        get => (int)GetValue(MaxImageHeightProperty);
        set => SetValue(MaxImageHeightProperty, value);
    }

    public string MainText
    {
        get => (string)GetValue(MainTextProperty);
        set => SetValue(MainTextProperty, value);
    }

    public RelayCommand SettingCommand
    {
        get => (RelayCommand)GetValue(SettingCommandProperty);
        set => SetValue(SettingCommandProperty, value);
    }
    public RelayCommand MainCommand
    {
        get => (RelayCommand)GetValue(MainCommandProperty);
        set => SetValue(MainCommandProperty, value);
    }

    public bool IsSubTextIconEnabled
    {
        get => (bool)GetValue(IsSubTextIconEnabledProperty);
        set => SetValue(IsSubTextIconEnabledProperty, value);
    }
    public bool IsSubDialogIconEnabled
    {
        get => (bool)GetValue(IsSubDialogIconEnabledProperty);
        set => SetValue(IsSubDialogIconEnabledProperty, value);
    }
    public bool IsSubVolumeIconEnabled
    {
        get => (bool)GetValue(IsSubVolumeIconEnabledProperty);
        set => SetValue(IsSubVolumeIconEnabledProperty, value);
    }
    public int MaxSubIconWidth
    {
        get => (int)GetValue(MaxSubIconWidthProperty);
        set => SetValue(MaxSubIconWidthProperty, value);
    }

    public bool HasEditButton
    {
        get => (bool)GetValue(HasEditButtonProperty);
        set => SetValue(HasEditButtonProperty, value);
    }

    public bool HasCopyButton
    {
        get => (bool)GetValue(HasCopyButtonProperty);
        set => SetValue(HasCopyButtonProperty, value);
    }

    public bool HasDeleteButton
    {
        get => (bool)GetValue(HasDeleteButtonProperty);
        set => SetValue(HasDeleteButtonProperty, value);
    }

    public bool HasMoreButton
    {
        get => (bool)GetValue(HasMoreButtonProperty);
        set => SetValue(HasMoreButtonProperty, value);
    }

    public bool KeepMoreButtonArea
    {
        get => (bool)GetValue(KeepMoreButtonAreaProperty);
        set => SetValue(KeepMoreButtonAreaProperty, value);
    }


    public bool KeepMainTextArea
    {
        get => (bool)GetValue(KeepMainTextAreaProperty);
        set => SetValue(KeepMainTextAreaProperty, value);
    }

    
    public Windows.UI.Color ContentBackgroundColor
    {
        get => (Windows.UI.Color)GetValue(ContentBackgroundColorProperty);
        set => SetValue(ContentBackgroundColorProperty, value);
    }

    public Windows.UI.Color ContentPointerOverBackgroundColor
    {
        get => (Windows.UI.Color)GetValue(ContentPointerOverBackgroundColorProperty);
        set => SetValue(ContentPointerOverBackgroundColorProperty, value);
    }

    public Windows.UI.Color ContentPressedBackgroundColor
    {
        get => (Windows.UI.Color)GetValue(ContentPressedBackgroundColorProperty);
        set => SetValue(ContentPressedBackgroundColorProperty, value);
    }

    public Brush ContentTextBrush
    {
        get => (Brush)GetValue(ContentTextBrushProperty);
        set => SetValue(ContentTextBrushProperty, value);
    }

    /// <summary>
    /// A plain field with PropertyChanged notification rather than a dependency property. Anything
    /// bound to it depends on the INotifyPropertyChanged event.
    /// </summary>
    private ElementTheme currentTheme;
    public ElementTheme CurrentTheme
    {
        get => currentTheme;
        set => SetField(ref currentTheme, value);
    }

    private bool isHover;
    public bool IsHover
    {
        get => isHover;
        // GoToState runs on every set, even when SetField finds the value unchanged and raises no
        // notification. Transitions are played (useTransitions is true).
        set
        {
            SetField(ref isHover, value);
            // nameof yields the member names "PointerOver" and "Normal". Renaming those members
            // therefore changes the state names passed here.
            VisualStateManager.GoToState(this, isHover ? nameof(PointerOver) : nameof(Normal), true);
        }
    }

    private LanguageHelper MyLanguageHelper { get; }

    public event PropertyChangedEventHandler? PropertyChanged;

    private void OnPropertyChanged([CallerMemberName] string? propertyName = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

    /// <summary>
    /// Compares with the default equality comparer and does nothing on equal values.
    /// CallerMemberName supplies the calling property's name, for example "CurrentTheme", as the
    /// notification name.
    /// </summary>
    private bool SetField<T>(ref T field, T value, [CallerMemberName] string? propertyName = null)
    {
        if (EqualityComparer<T>.Default.Equals(field, value))
            return false;

        field = value;
        OnPropertyChanged(propertyName);
        return true;
    }

    public SceneButtonUserControl()
    {
        // Resolved before InitializeComponent, so GetDisplayTitle already has its helper if
        // anything during initialization calls it.
        MyLanguageHelper = App.GetService<LanguageHelper>();

        InitializeComponent();

        // GetMainImage and GetControlBackground throw NotSupportedException for any theme other
        // than Dark or Light. The value stored here and by the message handler must be one of
        // those two when those helpers run.
        CurrentTheme = App.GetService<AppSettings>().Theme.Actual();

        // WeakReferenceMessenger holds this recipient weakly. Each message replaces CurrentTheme,
        // which raises PropertyChanged only when the resolved theme actually differs.
        WeakReferenceMessenger.Default.Register<ThemeChangedMessage>(this, (sender, args) =>
        {
            var theme = args.Value;
            CurrentTheme = theme.Actual();
        });

        // Hover follows the pointer over the whole control, not only over the inner button.
        this.PointerEntered += (_, _) =>
        {
            IsHover = true;
        };

        this.PointerExited += (_, _) =>
        {
            IsHover = false;
        };
    }

    #region Events
    /// <summary>
    /// Each event is raised with the control itself as sender, and the inner button's
    /// RoutedEventArgs is passed through unchanged.
    /// </summary>
    public event RoutedEventHandler? Clicked;
    public event RoutedEventHandler? EditClicked;
    public event RoutedEventHandler? CopyClicked;
    public event RoutedEventHandler? DeleteClicked;
    #endregion

    #region Handlers
    /// <summary>
    /// Forwards the main button click; the subscriber sees this control as the source instead of
    /// the inner button.
    /// </summary>
    private void Button_Click(object sender, RoutedEventArgs e)
    {
        Clicked?.Invoke(this, e);
    }

    private void EditButton_Click(object sender, RoutedEventArgs e)
    {
        EditClicked?.Invoke(this, e);
    }

    private void PelbenorCopyButtonStyle_Click(object sender, RoutedEventArgs e)
    {
        CopyClicked?.Invoke(this, e);
    }

    private void DeleteButton_Click(object sender, RoutedEventArgs e)
    {
        DeleteClicked?.Invoke(this, e);
    }

    private void MoreButtonFlyout_Closed(object sender, object e)
    {
    }
    #endregion

    #region Methods
    /// <summary>
    /// Visible only when all three inputs are true. For example, with a more button and its area
    /// kept but the pointer outside, hover is false and the result is Collapsed.
    /// </summary>
    public static Visibility GetSettingVisibility(bool isHover, bool hasMoreButton, bool keepMoreButtonArea)
    {
        return (keepMoreButtonArea && hasMoreButton && isHover) ? Visibility.Visible : Visibility.Collapsed;
    }

    /// <summary>
    /// Maps true to Visible and false to Collapsed; the same mapping serves any action button flag
    /// passed in.
    /// </summary>
    public static Visibility GetSettingActionVisibility(bool hasActionButton)
    {
        return !hasActionButton ? Visibility.Collapsed : Visibility.Visible;
    }

    /// <summary>
    /// Returns null when the target is not a SceneButtonUserControl. The target is passed in
    /// because the method is static. Example: Light with hover returns LightHoverImage, and Light
    /// without hover returns LightImage.
    /// </summary>
    public static SvgImageSource? GetMainImage(UserControl target, bool isHover, ElementTheme theme)
    {
        if (target is not SceneButtonUserControl control)
        {
            return null;
        }

        return theme switch
        {
            ElementTheme.Dark => isHover ? control.DarkHoverImage : control.DarkImage,
            ElementTheme.Light => isHover ? control.LightHoverImage : control.LightImage,
            _ => throw new NotSupportedException(),
        };
    }

    /// <summary>
    /// Allocates a new brush on every call. In the dark theme, hover lightens the gray from 32 to
    /// 42; in the light theme, hover darkens it from 247 to 235. Any other theme throws.
    /// </summary>
    public static SolidColorBrush GetControlBackground(bool isHover, ElementTheme theme)
    {
        return theme switch
        {
            ElementTheme.Dark => isHover ? new SolidColorBrush(ColorHelper.FromArgb(255, 42, 42, 42)) : new SolidColorBrush(ColorHelper.FromArgb(255, 32, 32, 32)),
            ElementTheme.Light => isHover ? new SolidColorBrush(ColorHelper.FromArgb(255, 235, 235, 235)) : new SolidColorBrush(ColorHelper.FromArgb(255, 247, 247, 247)),
            _ => throw new NotSupportedException(),
        };
    }

    /// <summary>
    /// Any theme other than Dark, including Default, gets the light icon, unlike GetMainImage,
    /// which throws for such values.
    /// </summary>
    public static SvgImageSource GetSubTextIcon(ElementTheme theme)
    {
        return theme switch
        {
            ElementTheme.Dark => SvgTextIconDark,
            _ => SvgTextIconLight
        };
    }
    /// <summary>
    /// True gives Visible and false gives Collapsed; the flag passed in is expected to be
    /// IsSubTextIconEnabled.
    /// </summary>
    public static Visibility GetSubTextIconVisibility(bool isSubTextIconVisible)
    {
        return !isSubTextIconVisible ? Visibility.Collapsed : Visibility.Visible;
    }

    /// <summary>
    /// Returns the shared static dialog icon. Every theme that is not Dark falls back to the light
    /// variant.
    /// </summary>
    public static SvgImageSource GetSubDialogIcon(ElementTheme theme)
    {
        return theme switch
        {
            ElementTheme.Dark => SvgDialogIconDark,
            _ => SvgDialogIconLight
        };
    }
    /// <summary>
    /// The same bool to Visibility mapping as the text icon, applied to the dialog indicator.
    /// </summary>
    public static Visibility GetSubDialogIconVisibility(bool isSubDialogIconVisible)
    {
        return !isSubDialogIconVisible ? Visibility.Collapsed : Visibility.Visible;
    }

    /// <summary>
    /// Returns the shared static volume icon, with the same fallback to light for every theme that
    /// is not Dark.
    /// </summary>
    public static SvgImageSource GetSubVolumeIcon(ElementTheme theme)
    {
        return theme switch
        {
            ElementTheme.Dark => SvgVolumeIconDark,
            _ => SvgVolumeIconLight
        };
    }

    /// <summary>
    /// The same bool to Visibility mapping, applied to the volume indicator.
    /// </summary>
    public static Visibility GetSubVolumeIconVisibility(bool isSubVolumeIconVisible)
    {
        return !isSubVolumeIconVisible ? Visibility.Collapsed : Visibility.Visible;
    }

    /// <summary>
    /// The only helper in this group that is an instance method, because it needs the
    /// LanguageHelper resolved in the constructor. SceneTitleLocalizer produces the title for the
    /// given culture.
    /// </summary>
    public string GetDisplayTitle(string title, LocaleCulture culture)
    {
        return SceneTitleLocalizer.GetDisplayTitle(MyLanguageHelper, title, culture);
    }
    #endregion
}
