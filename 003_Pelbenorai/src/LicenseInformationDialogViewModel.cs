/*
 * Works out once, when the dialog is built, which license plan to show, and fills the bound text
 * properties from the license manager and plan engine that App.GetService returns. The plan type
 * is chosen first because the date text depends on it. Points text depends only on whether a point
 * limit exists. The generated observable properties raise change notifications, so the view's
 * plan-type flags follow CurrentPlanType.
 */
using Pelbenor.ai.UI.Base;
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using
    com.dormetro.windows.license.structs;
using
    com.dormetro.windows.license.utils;
using
    System.Linq;
namespace
    Pelbenor.ai.UI.License;

public partial class LicenseInformationDialogViewModel : BaseWindowPageViewModel
{
    public enum LicensePlanType
    {
        Subscription,
        Credits,
        Unlimited
    }

    private readonly LicenseManager MyLicenseManager;
    private readonly PelbenorPlanEngine MyPelbenorPlanEngine;

    /// <summary>
    /// The generated CurrentPlanType setter also raises notifications for IsSubscriptionPlan,
    /// IsCreditsPlan and IsUnlimitedPlan, so bindings on those flags update with it.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsSubscriptionPlan))]
    [NotifyPropertyChangedFor(nameof(IsCreditsPlan))]
    [NotifyPropertyChangedFor(nameof(IsUnlimitedPlan))]
    private LicensePlanType _currentPlanType;

    [ObservableProperty]
    private string _remainingPoints;

    [ObservableProperty]
    private string _expiryDateText;

    [ObservableProperty]
    private string _nextAllocationDateText;

    [ObservableProperty]
    private string _planName;

    [ObservableProperty]
    private bool _isSubscriptionCancel;

    public bool IsSubscriptionPlan => CurrentPlanType == LicensePlanType.Subscription;
    public bool IsCreditsPlan => CurrentPlanType == LicensePlanType.Credits;
    public bool IsUnlimitedPlan => CurrentPlanType == LicensePlanType.Unlimited;

    /// <summary>
    /// 除非语言切换，不然不需要刷新，进来就得到结果
    /// </summary>
    public LicenseInformationDialogViewModel()
    {
        MyLicenseManager = App.GetService<LicenseManager>();
        MyPelbenorPlanEngine = App.GetService<PelbenorPlanEngine>();

        // This starting value is always replaced by one of the branches below.
        LicensePlanType planType = LicensePlanType.Credits;

        // 1. Credits / PointLimit 检查
        bool hasPointLimit = MyPelbenorPlanEngine.IsPointLimit();


        // A subscription outranks a point limit only while its expiry date is later than the local
        // current time. A missing or past date falls through to Credits if points are limited,
        // otherwise Unlimited.
        SubscriptionInfo subInfo = MyLicenseManager.Subscription;

        // 2. Subscription 检查
        if (subInfo.ExpDate.HasValue && subInfo.ExpDate.Value > DateTime.Now)
        {
            planType = LicensePlanType.Subscription;
        }
        else if (hasPointLimit)
        {
            planType = LicensePlanType.Credits;
        }
        else
        {
            planType = LicensePlanType.Unlimited;
        }

        CurrentPlanType = planType;
        PlanName = MyPelbenorPlanEngine.PlanTitle;
        if(hasPointLimit)
        {
            // F1 keeps one decimal place, so a quota of 12.34 shows as "12.3".
            RemainingPoints = $"{MyLicenseManager.remainQuota:F1}";
        }
        else
        {
            RemainingPoints = string.Empty;
        }

        switch (planType)
        {
            case LicensePlanType.Subscription:
                // A subscription that is no longer renewing shows its date as the expiry. A
                // renewing one shows the same date as the next allocation.
                IsSubscriptionCancel = !subInfo.IsSubscription;
                if (IsSubscriptionCancel)
                    ExpiryDateText = subInfo.ExpDate?.ToString("yyyy-MM-dd") ?? string.Empty;
                else
                    NextAllocationDateText = subInfo.ExpDate?.ToString("yyyy-MM-dd") ?? string.Empty;
                break;

            case LicensePlanType.Credits:
            case LicensePlanType.Unlimited:
                // A lifetime license takes precedence over an end date; with neither,
                // ExpiryDateText is left unassigned.
                if (MyLicenseManager.Usage.HasFlag(LicenseManager.UsageFlags.Lifetime))
                    ExpiryDateText = "Perpetual";
                else if (MyLicenseManager.endDateTime.HasValue)
                    ExpiryDateText = MyLicenseManager.endDateTime.Value.ToString("yyyy-MM-dd");
                break;
        }

    }
}
