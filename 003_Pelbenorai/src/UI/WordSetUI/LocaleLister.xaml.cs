/*
 * A WinUI user control that exposes a header text, header margin, a collection of LocaleModel
 * items, the selected locale and add and delete commands as dependency properties, so a hosting
 * view can supply each of them through bindings. Each CLR property only wraps GetValue and
 * SetValue on its registered property, and the constructor replaces two registered defaults.
 */
using CommunityToolkit.Mvvm.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using System.Collections.ObjectModel;
using Pelbenor.ai.UI.WordSetUI.Models;

namespace Pelbenor.ai.UI.WordSetUI;

public sealed partial class LocaleLister : UserControl
{
    public LocaleLister()
    {
        InitializeComponent();
        // A local value set here overrides the registered null default, so Header reads as an
        // empty string until a caller or binding replaces it.
        Header = string.Empty;
        // Thickness(left, top, right, bottom): 10 on the left, top and bottom, 0 on the right,
        // overriding the all-zero registered default.
        HeaderMargin = new Thickness(10, 10, 0, 10);
    }

    public static readonly DependencyProperty HeaderProperty =
        DependencyProperty.Register(nameof(Header), typeof(string), typeof(LocaleLister), new PropertyMetadata(null));

    public static readonly DependencyProperty HeaderMarginProperty =
        DependencyProperty.Register(nameof(HeaderMargin), typeof(Thickness), typeof(LocaleLister), new PropertyMetadata(default(Thickness)));

    /// <summary>
    /// With a null default, AllLocale returns null rather than an empty collection until a parent
    /// supplies one.
    /// </summary>
    public static readonly DependencyProperty AllLocaleProperty =
        DependencyProperty.Register(nameof(AllLocale), typeof(ObservableCollection<LocaleModel>), typeof(LocaleLister), new PropertyMetadata(null));

    public static readonly DependencyProperty SelectedLocaleProperty =
        DependencyProperty.Register(nameof(SelectedLocale), typeof(LocaleModel), typeof(LocaleLister), new PropertyMetadata(null));

    /// <summary>
    /// Both commands default to null, so the control holds no add or delete command of its own
    /// until one is bound.
    /// </summary>
    public static readonly DependencyProperty AddCommandProperty =
        DependencyProperty.Register(nameof(AddCommand), typeof(IRelayCommand), typeof(LocaleLister), new PropertyMetadata(null));

    public static readonly DependencyProperty DelCommandProperty =
        DependencyProperty.Register(nameof(DelCommand), typeof(IRelayCommand), typeof(LocaleLister), new PropertyMetadata(null));

    public string Header
    {
        get => (string)GetValue(HeaderProperty);
        set => SetValue(HeaderProperty, value);
    }

    public Thickness HeaderMargin
    {
        get => (Thickness)GetValue(HeaderMarginProperty);
        set => SetValue(HeaderMarginProperty, value);
    }

    public ObservableCollection<LocaleModel> AllLocale
    {
        get => (ObservableCollection<LocaleModel>)GetValue(AllLocaleProperty);
        set => SetValue(AllLocaleProperty, value);
    }

    public LocaleModel SelectedLocale
    {
        get => (LocaleModel)GetValue(SelectedLocaleProperty);
        set => SetValue(SelectedLocaleProperty, value);
    }

    public IRelayCommand AddCommand
    {
        get => (IRelayCommand)GetValue(AddCommandProperty);
        set => SetValue(AddCommandProperty, value);
    }

    public IRelayCommand DelCommand
    {
        get => (IRelayCommand)GetValue(DelCommandProperty);
        set => SetValue(DelCommandProperty, value);
    }
}
