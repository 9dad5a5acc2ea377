/*
 * Provides the account/license button in the header: a main button that opens an account flyout, a
 * restriction alert shown while recording is time-limited, and a hidden Shift+Alt click gesture.
 * Services are resolved in the constructor, and messenger subscriptions keep the theme and
 * restriction state in sync with the rest of the app. Each time the flyout opens, it resets to the
 * main panel and rebuilds the account name and plan list. Most menu actions hide the flyout first
 * and then raise a public event for the host to handle, so this control does no logout, redeem or
 * account switching itself.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using com.dormetro.windows.license.enums;
using com.dormetro.windows.license.structs;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Pelbenor.ai.Core.Messages;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Settings;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.Dialogs;
using Pelbenor.ai;
using Pelbenor.ai.Themes.Resource;
using NLog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Windows.System;
using Microsoft.UI;
using Microsoft.UI.Xaml.Media.Imaging;
using com.dormetro.windows.license.utils;
using LicenseManager = com.dormetro.windows.license.utils.LicenseManager;
using Pelbenor.ai.Core.Extensions;
using Microsoft.UI.Xaml.Media;

namespace Pelbenor.ai.UI.UserControls;

public sealed partial class LicenseStateButtonUserControl : INotifyPropertyChanged
{
    /// <summary>
    /// Bindable command for the host; its default is null.
    /// </summary>
    public static readonly DependencyProperty MainCommandProperty =
        DependencyProperty.Register(
            "MainCommand",
            typeof(RelayCommand),
            typeof(LicenseStateButtonUserControl),
            new PropertyMetadata(null)
        );

    public RelayCommand MainCommand
    {
        get => (RelayCommand)GetValue(MainCommandProperty);
        set => SetValue(MainCommandProperty, value);
    }

    /// <summary>
    /// Selects the license portal environment. It defaults to Production and is passed to
    /// ApiSiteColor to tint the button.
    /// </summary>
    public static readonly DependencyProperty ApiSiteProperty =
        DependencyProperty.Register(
            "ApiSite",
            typeof(LicensePortalApiSiteEnum),
            typeof(LicenseStateButtonUserControl),
            new PropertyMetadata(LicensePortalApiSiteEnum.Production)
        );

    public LicensePortalApiSiteEnum ApiSite
    {
        get => (LicensePortalApiSiteEnum)GetValue(ApiSiteProperty);
        set => SetValue(ApiSiteProperty, value);
    }

    /// <summary>
    /// The change callback broadcasts every new value to the rest of the app as a
    /// TranscriptionStateChangedMessage.
    /// </summary>
    public static readonly DependencyProperty IsTranscribingProperty =
        DependencyProperty.Register(
            nameof(IsTranscribing),
            typeof(bool),
            typeof(LicenseStateButtonUserControl),
            new PropertyMetadata(false, OnIsTranscribingChanged));

    public bool IsTranscribing
    {
        get => (bool)GetValue(IsTranscribingProperty);
        set => SetValue(IsTranscribingProperty, value);
    }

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
        // The visual state is applied even when SetField finds no change, so the template always
        // matches the last pointer event.
        set
        {
            SetField(ref isHover, value);
            VisualStateManager.GoToState(this, IsHover ? "PointerOver" : "Normal", useTransitions: true);
        }
    }

    private bool isRestrictionAlertVisible;

    public bool IsRestrictionAlertVisible
    {
        get => isRestrictionAlertVisible;
        set => SetField(ref isRestrictionAlertVisible, value);
    }

    private RecordingRestrictionInfo? currentRestrictionInfo;

    private RecordingRestrictionInfo? CurrentRestrictionInfo
    {
        get => currentRestrictionInfo;
        // The alert shows only for a restriction that has not yet ended. For example,
        // RestrictedUntil ten minutes ahead with IsRestricted true shows it, while a past or
        // missing RestrictedUntil hides it whatever IsRestricted says.
        set
        {
            currentRestrictionInfo = value;
            if (currentRestrictionInfo is null
                || !currentRestrictionInfo.RestrictedUntil.HasValue
                || currentRestrictionInfo.RestrictedUntil <= DateTimeOffset.Now)
            {
                IsRestrictionAlertVisible = false;
                return;
            }

            IsRestrictionAlertVisible = currentRestrictionInfo.IsRestricted;
        }
    }

    private LanguageHelper MyLanguageHelper { get; }
    private PelbenorPlanEngine MyPelbenorPlanEngine { get; }
    private LicenseManager MyLicenseManager { get; }
    private ResourceProvider MyResourceProvider { get; }

    public ObservableCollection<AccountPlanItemModel> Plans { get; } = [];

    /// <summary>
    /// Services are resolved before InitializeComponent, and handlers are attached to the named
    /// elements only after it, because those elements exist only once the XAML has loaded.
    /// </summary>
    public LicenseStateButtonUserControl()
    {
        MyLanguageHelper = App.GetService<LanguageHelper>();
        MyPelbenorPlanEngine = App.GetService<PelbenorPlanEngine>();
        MyLicenseManager = App.GetService<LicenseManager>();
        MyResourceProvider = App.GetService<ResourceProvider>();

        InitializeComponent();

        AccountButton_Flyout.Opened += OnFlyoutOpened;
        SwitchAccountPage.BackRequested += ShowAccountMainPanel;
        SwitchAccountPage.SwitchRequested += OnSwitchAccountRequested;
        SwitchAccountPage.AddRequested += OnAddAccountRequested;

        var settings = App.GetService<AppSettings>();
        CurrentTheme = settings.Theme.Actual();

        WeakReferenceMessenger.Default.Register<ThemeChangedMessage>(this, (_, args) =>
        {
            var theme = args.Value;
            CurrentTheme = theme.Actual();
        });

        // For plans that are not unlimited the alert is only hidden and the incoming info is not
        // stored. Both branches marshal through DispatcherQueue so the bound properties change on
        // this control's UI thread.
        WeakReferenceMessenger.Default.Register<RecordingRestrictionInfoChangedMessage>(this, (_, message) =>
        {
            if (MyPelbenorPlanEngine.IsPlanUnlimit() is false)
            {
                DispatcherQueue.TryEnqueue(() =>
                {
                    IsRestrictionAlertVisible = false;
                });
                return;
            }

            DispatcherQueue.TryEnqueue(() =>
            {
                CurrentRestrictionInfo = message.Value;
            });
        });

        // Add Pointer event to update IsHover because Tooltip in HeaderItemControl trigged Mouse Exited event
        PointerEntered += (_, _) => IsHover = true;
        PointerExited += (_, _) => IsHover = false;
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    private void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Returns false without raising PropertyChanged when the new value equals the old one under
    /// the default comparer. The property name comes from the calling setter.
    /// </summary>
    private bool SetField<T>(ref T field, T value, [CallerMemberName] string? propertyName = null)
    {
        if (EqualityComparer<T>.Default.Equals(field, value)) return false;
        field = value;
        OnPropertyChanged(propertyName);
        return true;
    }

    private static void OnIsTranscribingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is LicenseStateButtonUserControl)
        {
            var isTranscribing = (bool)e.NewValue;
            WeakReferenceMessenger.Default.Send(new TranscriptionStateChangedMessage(isTranscribing));
        }
    }

    public event RoutedEventHandler? Clicked;
    public event RoutedEventHandler? LogoutClicked;
    public event RoutedEventHandler? RedeemClicked;
    public event Action<UserSession>? SwitchToAccountRequested;
    public event Action? AddAccountRequested;
    public event RoutedEventHandler? SecretGestureDetected;

    private const int SecretGestureClickCount = 10;
    private const long SecretGestureMaxIntervalMs = 600;
    private int secretGestureClicks;
    private long secretGestureLastClickTick;

    /// <summary>
    /// A click with Shift and Alt held only counts toward the hidden gesture. A plain click clears
    /// that count, raises Clicked and opens the flyout attached to MainButton.
    /// </summary>
    private void Button_Click(object sender, RoutedEventArgs e)
    {
        if (IsSecretGestureModifierDown())
        {
            AccumulateSecretGestureClick(e);
            return;
        }

        secretGestureClicks = 0;

        Clicked?.Invoke(this, e);
        FlyoutBase.ShowAttachedFlyout(MainButton);
    }

    private static bool IsSecretGestureModifierDown()
    {
        // The Alt key is reported as VirtualKey.Menu, and both keys must read as Down for the
        // gesture to count.
        var shift = InputKeyboardSource.GetKeyStateForCurrentThread(VirtualKey.Shift);
        var alt = InputKeyboardSource.GetKeyStateForCurrentThread(VirtualKey.Menu);
        return shift.HasFlag(Windows.UI.Core.CoreVirtualKeyStates.Down)
               && alt.HasFlag(Windows.UI.Core.CoreVirtualKeyStates.Down);
    }

    /// <summary>
    /// Counts clicks that each come within 600 ms of the previous one. A larger gap restarts the
    /// count from 1, and the event fires on the tenth click, after which the count restarts. The
    /// last-click tick starts at 0 while TickCount64 counts milliseconds since boot, so the first
    /// click always restarts the count.
    /// </summary>
    private void AccumulateSecretGestureClick(RoutedEventArgs e)
    {
        var now = Environment.TickCount64;
        if (now - secretGestureLastClickTick > SecretGestureMaxIntervalMs)
        {
            secretGestureClicks = 0;
        }

        secretGestureLastClickTick = now;
        secretGestureClicks++;

        if (secretGestureClicks < SecretGestureClickCount)
        {
            return;
        }

        secretGestureClicks = 0;
        SecretGestureDetected?.Invoke(this, e);
    }

    private void LogoutButton_Click(object sender, RoutedEventArgs e)
    {
        AccountButton_Flyout.Hide();
        LogoutClicked?.Invoke(this, e);
    }

    /// <summary>
    /// The flyout is hidden before the browser launch is awaited, so it does not stay open while
    /// the launch runs.
    /// </summary>
    private async void LicenseDetailsButton_Click(object sender, RoutedEventArgs e)
    {
        AccountButton_Flyout.Hide();
        await OpenLicensePortalLinkAsync(LicensePortalUrls.MyProducts);
    }

    private async void AccountManagerButton_Click(object sender, RoutedEventArgs e)
    {
        AccountButton_Flyout.Hide();
        await OpenLicensePortalLinkAsync(LicensePortalUrls.UserProfile);
    }

    /// <summary>
    /// Opens the given portal page with the current license token appended as the token query
    /// parameter. An empty URL or token only logs a warning, and launch failures are logged rather
    /// than thrown to the async void callers.
    /// </summary>
    private async Task OpenLicensePortalLinkAsync(string baseUrl)
    {
        var token = MyLicenseManager.Token;
        if (string.IsNullOrEmpty(baseUrl) || string.IsNullOrEmpty(token))
        {
            LogManager.GetCurrentClassLogger().Warn($"無法開啟 License Portal 連結：baseUrl 或 token 為空。baseUrl={baseUrl}");
            return;
        }

        try
        {
            await Windows.System.Launcher.LaunchUriAsync(new Uri($"{baseUrl}?token={token}"));
        }
        catch (Exception ex)
        {
            LogManager.GetCurrentClassLogger().Error(ex, "開啟 License Portal 連結失敗");
        }
    }

    private void RedeemMenuButton_Click(object sender, RoutedEventArgs e)
    {
        AccountButton_Flyout.Hide();
        RedeemClicked?.Invoke(this, e);
    }

    /// <summary>
    /// The dialog needs both the limit and the RestrictedUntil time, so a missing value only logs a
    /// warning. The dialog takes this control's theme and XamlRoot so it appears in the same window
    /// and style.
    /// </summary>
    private async void BtnRecordLimitAlert_Click(object sender, RoutedEventArgs e)
    {
        if (CurrentRestrictionInfo is null || !CurrentRestrictionInfo.RestrictedUntil.HasValue)
        {
            LogManager.GetCurrentClassLogger().Warn(
                $"轉錄限制資訊為空，無法顯示限制訊息對話框。{CurrentRestrictionInfo}");
            return;
        }

        var dialog = new RecordRestrictedMessageDialog(
            CurrentRestrictionInfo.LimitSeconds,
            CurrentRestrictionInfo.RestrictedUntil)
        {
            RequestedTheme = CurrentTheme,
            XamlRoot = XamlRoot
        };
        try
        {
            await dialog.ShowAsync();
        }
        catch (Exception)
        {
        }
    }

    #region Account flyout

    /// <summary>
    /// Opening always returns to the main panel, so a switch-account page left open earlier is not
    /// shown again.
    /// </summary>
    private void OnFlyoutOpened(object sender, object e)
    {
        ShowAccountMainPanel();
        RefreshAccountInfo();
        RefreshPlans();
    }

    /// <summary>
    /// Reloads the switch page before showing it, so it lists the current sessions.
    /// </summary>
    private void SwitchAccountButton_Click(object sender, RoutedEventArgs e)
    {
        SwitchAccountPage.Reload();
        AccountMainPanel.Visibility = Visibility.Collapsed;
        SwitchAccountPage.Visibility = Visibility.Visible;
    }

    private void ShowAccountMainPanel()
    {
        SwitchAccountPage.Visibility = Visibility.Collapsed;
        AccountMainPanel.Visibility = Visibility.Visible;
    }

    /// <summary>
    /// The flyout is hidden and reset to its main panel before the host is told, so its next
    /// opening starts clean.
    /// </summary>
    private void OnSwitchAccountRequested(UserSession session)
    {
        AccountButton_Flyout.Hide();
        ShowAccountMainPanel();
        SwitchToAccountRequested?.Invoke(session);
    }

    private void OnAddAccountRequested()
    {
        AccountButton_Flyout.Hide();
        ShowAccountMainPanel();
        AddAccountRequested?.Invoke();
    }

    /// <summary>
    /// The display name falls back to the part of the email before the first '@'. When '@' is
    /// missing or at index 0, the whole email is shown, and with no stored email both text blocks
    /// are empty.
    /// </summary>
    private void RefreshAccountInfo()
    {
        var email = MyLicenseManager.GetAccountMailFromRegedit() ?? string.Empty;
        MyAccountTextBlock.Text = email;

        var displayName = MyLicenseManager.UserName;
        if (!string.IsNullOrWhiteSpace(displayName))
        {
            DisplayNameTextBlock.Text = displayName;
            return;
        }

        var atIndex = email.IndexOf('@');
        DisplayNameTextBlock.Text = atIndex > 0 ? email[..atIndex] : email;
    }

    /// <summary>
    /// Rebuilds the list as exactly one selected item for the current plan. HasExpiry is false when
    /// the engine returns an empty or null expiry text.
    /// </summary>
    private void RefreshPlans()
    {
        Plans.Clear();

        var expiryText = MyPelbenorPlanEngine.GetPlanExpiryText();

        var item = new AccountPlanItemModel
        {
            Title = MyPelbenorPlanEngine.PlanTitle,
            QuotaText = MyPelbenorPlanEngine.GetPlanQuotaText(),
            ExpiryText = expiryText,
            HasExpiry = !string.IsNullOrEmpty(expiryText),
            IsSelected = true
        };

        Plans.Add(item);
    }

    /// <summary>
    /// Shows a hand cursor over the alert and marks the event handled so it stops routing to
    /// ancestor handlers.
    /// </summary>
    private void BtnRecordLimitAlert_PointerEntered(object sender, PointerRoutedEventArgs e)
    {
        ProtectedCursor = InputSystemCursor.Create(InputSystemCursorShape.Hand);
        e.Handled = true;
    }

    private void BtnRecordLimitAlert_PointerExited(object sender, PointerRoutedEventArgs e)
    {
        ProtectedCursor = null;
        e.Handled = true;
    }

    /// <summary>
    /// Yellow for PreProduction and red for Developer. Production and any other value get a fully
    /// transparent brush (alpha 0), so no tint appears.
    /// </summary>
    public SolidColorBrush ApiSiteColor(LicensePortalApiSiteEnum apiSiteEnum)
    {
        return apiSiteEnum switch
        {
            LicensePortalApiSiteEnum.PreProduction => new SolidColorBrush(Windows.UI.Color.FromArgb(255, 255, 255, 0)),
            LicensePortalApiSiteEnum.Developer => new SolidColorBrush(Windows.UI.Color.FromArgb(255, 255, 0, 0)),
            _ => new SolidColorBrush(Windows.UI.Color.FromArgb(0, 0, 0, 0))
        };
    }

    #endregion
}
