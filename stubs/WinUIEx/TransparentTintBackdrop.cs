// Stand-in for WinUIEx.TransparentTintBackdrop (package WinUIEx, not served here); not the real
// library: a SystemBackdrop that leaves the window background as the system draws it.
using Microsoft.UI.Xaml.Media;

namespace WinUIEx;

public class TransparentTintBackdrop : SystemBackdrop
{
}
