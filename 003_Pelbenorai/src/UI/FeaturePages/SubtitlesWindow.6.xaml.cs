using Microsoft.UI.Dispatching;
using System.Runtime.InteropServices;       // すべて P/Invoke
using Pelbenor.ai.UI.UserControls;

namespace Pelbenor.ai.UI.FeaturePages;

public sealed partial class SubtitlesWindow : WindowEx
{
    /// <summary>
    /// Matches the Win32 low-level keyboard hook callback signature, so parameters stay
    /// pointer-sized nint.
    /// </summary>
    private delegate nint LowLevelKeyboardProc(int nCode, nint wParam, nint lParam);

    /// <summary>
    /// Field order X then Y must match the Win32 POINT layout for interop.
    /// </summary>
    public struct POINT { public int X, Y; }
}
