// Stand-in for WinUIEx.WindowManager (package WinUIEx, not served here); not the real library.
namespace WinUIEx;

public static class WindowManager
{
    /// <summary>Where window placement is kept between runs; set by the app at start.</summary>
    public static IDictionary<string, object> PersistenceStorage { get; set; }
}
