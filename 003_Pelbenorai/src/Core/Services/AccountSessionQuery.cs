/*
 * Builds the account-switcher list from the license manager's stored sessions. GetAccounts keeps
 * valid sessions, limits them to the current API site unless the experimental feature is on, and
 * sorts them by environment and then license mode. It then turns each session into an
 * AccountSwitchItemModel with text lines, an initial, a hashed avatar color, a current flag and an
 * optional section header. The helpers are static and share only the palette.
 */
using System.Collections.Generic;
using System.Linq;
using com.dormetro.windows.license.enums;
using com.dormetro.windows.license.utils;
using Pelbenor.ai.Core.Models;
using Pelbenor.ai.Core.Services.Interfaces;
using Windows.UI;

namespace Pelbenor.ai.Core.Services;

public class AccountSessionQuery : IAccountSessionQuery
{
    private readonly LicenseManager _licenseManager;
    private readonly ExperimentalFeatureService _experimentalFeatureService;

    // Stable avatar color palette (hashed by account identity).
    private static readonly Color[] AvatarPalette =
    [
        Color.FromArgb(0xFF, 0x00, 0x7A, 0xFF),
        Color.FromArgb(0xFF, 0xFF, 0x3B, 0x30),
        Color.FromArgb(0xFF, 0xAF, 0x52, 0xDE),
        Color.FromArgb(0xFF, 0xFF, 0x95, 0x00),
        Color.FromArgb(0xFF, 0x34, 0xC7, 0x59),
        Color.FromArgb(0xFF, 0x30, 0xB0, 0xC7),
        Color.FromArgb(0xFF, 0xFF, 0x2D, 0x55),
    ];

    public AccountSessionQuery(LicenseManager licenseManager, ExperimentalFeatureService experimentalFeatureService)
    {
        _licenseManager = licenseManager;
        _experimentalFeatureService = experimentalFeatureService;
    }

    public IReadOnlyList<AccountSwitchItemModel> GetAccounts()
    {
        var currentId = _licenseManager.userId;
        var currentMode = _licenseManager.CurrentMode;
        var currentSite = _licenseManager.ApiSiteMode;
        var showAllSites = _experimentalFeatureService.IsEnabled;

        // The pattern `s is { IsValid: true }` also drops null sessions.
        var all = _licenseManager.GetAllSessions()
            .Where(s => s is { IsValid: true })
            .Where(s => showAllSites || s.ApiSiteMode == currentSite) // site scope
            .ToList();

        var hasEnterprise = all.Any(s => s.LicenseMode == LicenseModeEnum.Enterprise);
        var showEnvironment = showAllSites; // group by environment (exp)

        // LINQ OrderBy is stable, so sessions with equal sort indexes keep the order
        // GetAllSessions returned.
        var ordered = all.OrderBy(s => OperationSortIndex(s.LicenseMode, s.ApiSiteMode)).ToList();

        var result = new List<AccountSwitchItemModel>();
        OperationModeEnum? previousOp = null;
        foreach (var session in ordered)
        {
            var op = OperationMode.Compose(session.LicenseMode, session.ApiSiteMode);
            string? groupTitle = null;
            // Headers appear only if an enterprise session exists or environments are shown. A
            // header goes on the first item and on each item whose composed mode differs from the
            // previous one, so grouping depends on the sort keeping equal modes together.
            if ((hasEnterprise || showEnvironment) && op != previousOp)
            {
                groupTitle = SectionHeaderTitle(session.LicenseMode, session.ApiSiteMode, hasEnterprise, showEnvironment);
            }
            previousOp = op;

            var (firstLine, secondLine) = DisplayLines(session.User);
            var identity = IdentityString(session);
            // Mode, site and user id must all match the license manager's, and an empty current id
            // marks no session as current.
            var isCurrent = session.LicenseMode == currentMode && session.ApiSiteMode == currentSite
                && !string.IsNullOrEmpty(currentId) && session.User?.UserId == currentId;

            result.Add(new AccountSwitchItemModel
            {
                UserId = session.User?.UserId ?? string.Empty,
                DisplayName = firstLine,
                SecondaryText = secondLine,
                AvatarInitial = InitialOf(firstLine),
                AvatarColor = AvatarBrush(identity),
                IsCurrent = isCurrent,
                GroupTitle = groupTitle,
                HasGroupHeader = groupTitle != null,
                Session = session,
            });
        }
        return result;
    }

    /// <summary>
    /// Returns the full name with the email below it, else the email alone, else "Unknown", so the
    /// first line is never empty.
    /// </summary>
    private static (string First, string Second) DisplayLines(com.dormetro.windows.license.structs.UserInfo? user)
    {
        var name = user?.FullName ?? string.Empty;
        var email = user?.Email ?? string.Empty;
        if (!string.IsNullOrWhiteSpace(name))
        {
            return (name, email);
        }
        if (!string.IsNullOrWhiteSpace(email))
        {
            return (email, string.Empty);
        }
        return ("Unknown", string.Empty);
    }

    private static string InitialOf(string source)
    {
        if (string.IsNullOrEmpty(source))
        {
            return string.Empty;
        }

        return source.Substring(0, 1).ToUpperInvariant();
    }

    /// <summary>
    /// Falls back to the email only when UserId is null; an empty UserId is used as is.
    /// </summary>
    private static string IdentityString(com.dormetro.windows.license.structs.UserSession session)
        => session.User?.UserId ?? session.User?.Email ?? string.Empty;

    /// <summary>
    /// Sums the character codes modulo the palette size, so one identity always gets one color. For
    /// example, "ab" gives 97 + 98 = 195, and 195 % 7 = 6, the last entry; an empty identity gives
    /// index 0.
    /// </summary>
    private static Microsoft.UI.Xaml.Media.Brush AvatarBrush(string identity)
    {
        var value = 0;
        foreach (var c in identity)
        {
            value += c;
        }

        var color = AvatarPalette[System.Math.Abs(value) % AvatarPalette.Length];
        return new Microsoft.UI.Xaml.Media.SolidColorBrush(color);
    }

    /// <summary>
    /// Any other site, Production included, is labelled "Live".
    /// </summary>
    private static string EnvironmentName(LicensePortalApiSiteEnum site) => site switch
    {
        LicensePortalApiSiteEnum.Developer => "Development",
        LicensePortalApiSiteEnum.PreProduction => "Pre-production",
        _ => "Live",
    };

    /// <summary>
    /// showFront receives hasEnterprise. With both flags on, an enterprise pre-production session
    /// gets "Enterprise - Pre-production".
    /// </summary>
    private static string? SectionHeaderTitle(com.dormetro.windows.license.enums.LicenseModeEnum mode, LicensePortalApiSiteEnum site, bool showFront, bool showEnvironment)
    {
        var parts = new List<string>();
        if (showFront)
        {
            parts.Add(mode == LicenseModeEnum.Enterprise ? "Enterprise" : "Individual");
        }
        if (showEnvironment)
        {
            parts.Add(EnvironmentName(site));
        }
        return parts.Count == 0 ? null : string.Join(" - ", parts);
    }

    /// <summary>
    /// Production Individual maps to 0 and Production Enterprise to 1. PreProduction maps to 2 and
    /// 3, and any other site to 4 and 5.
    /// </summary>
    private static int OperationSortIndex(com.dormetro.windows.license.enums.LicenseModeEnum mode, LicensePortalApiSiteEnum site)
    {
        var env = site switch
        {
            LicensePortalApiSiteEnum.Production => 0,
            LicensePortalApiSiteEnum.PreProduction => 1,
            _ => 2,
        };
        var front = mode == LicenseModeEnum.Enterprise ? 1 : 0;
        return env * 2 + front;
    }
}
