namespace Pelbenor.ai;

/// <summary>Fixed addresses the screens hand to the user.</summary>
public static class Constant
{
    /// <summary>The plus-plan page that the visual summary limit dialogs copy to the clipboard.</summary>
    public const string SiteLanneNo_UrlForPlus = "https://www.app-site.example/plus";
}
