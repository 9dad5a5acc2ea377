/*
 * Holds the bindable state of one account plan row: title, quota text, expiry text and selection;
 * each ObservableProperty field generates a property that raises change notifications.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace Pelbenor.ai.Core.Models;

public partial class AccountPlanItemModel : ObservableObject
{
    [ObservableProperty]
    private string _title = string.Empty;

    [ObservableProperty]
    private string _quotaText = string.Empty;

    [ObservableProperty]
    private string _expiryText = string.Empty;

    [ObservableProperty]
    private bool _hasExpiry;

    [ObservableProperty]
    private bool _isSelected;
}
