/*
 * Holds the bindable state of one entry in an account switch list, with avatar, group header and
 * current-account flags, plus the UserSession the entry stands for.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using com.dormetro.windows.license.structs;
using Microsoft.UI.Xaml.Media;

namespace Pelbenor.ai.Core.Models;

public partial class AccountSwitchItemModel : ObservableObject
{
    [ObservableProperty]
    private string _userId = string.Empty;

    [ObservableProperty]
    private string _displayName = string.Empty;

    [ObservableProperty]
    private string _secondaryText = string.Empty;

    [ObservableProperty]
    private string _avatarInitial = string.Empty;

    [ObservableProperty]
    private Brush? _avatarColor;

    [ObservableProperty]
    private bool _isCurrent;

    [ObservableProperty]
    private string? _groupTitle;

    [ObservableProperty]
    private bool _hasGroupHeader;

    /// <summary>
    /// True only when SecondaryText has a non-whitespace character, so a value of "  " yields
    /// false.
    /// </summary>
    public bool HasSecondaryText => !string.IsNullOrWhiteSpace(SecondaryText);

    /// <summary>
    /// A plain property, so assigning it raises no change notification.
    /// </summary>
    public UserSession? Session { get; set; }
}
