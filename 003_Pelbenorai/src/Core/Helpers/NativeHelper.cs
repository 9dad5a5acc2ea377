/*
 * Wraps a few Win32 and Windows App SDK calls for a WinUI window: a package-identity check, a
 * display work-area lookup, rectangle text conversion and containment tests, and window icon
 * loading. Every member is static and no state is kept between calls. The constants mirror values
 * passed to the imported user32 and app-model functions. The icon methods turn the Window into an
 * HWND through WindowNative, size images from GetSystemMetrics, load them from a file path with
 * LoadImage, then apply the handles with WM_SETICON. RectToString and TryParseRect share one
 * comma-separated, invariant-culture layout, so a saved rectangle parses back the same under any
 * locale.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.UI;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using WinRT.Interop;

namespace Pelbenor.ai.Core.Helpers
{
    class NativeHelper
    {
        /// <summary>
        /// Return codes for GetCurrentPackageId; of these, IsAppPackaged compares only against
        /// APPMODEL_ERROR_NO_PACKAGE.
        /// </summary>
        public const int ERROR_SUCCESS = 0;
        public const int ERROR_INSUFFICIENT_BUFFER = 0x0000007A;
        public const int APPMODEL_ERROR_NO_PACKAGE = 0x00003D54;

        /// <summary>
        /// LoadImage type and load flags; the icon methods pass IMAGE_ICON with LR_LOADFROMFILE, so
        /// the name argument is read as a file path.
        /// </summary>
        public const int IMAGE_BITMAP = 0;
        public const int IMAGE_ICON = 1;
        public const int IMAGE_CURSOR = 2;
        public const int IMAGE_ENHMETAFILE = 3;
        public const int LR_DEFAULTCOLOR = 0x00000000;
        public const int LR_MONOCHROME = 0x00000001;
        public const int LR_COLOR = 0x00000002;
        public const int LR_COPYRETURNORG = 0x00000004;
        public const int LR_COPYDELETEORG = 0x00000008;
        public const int LR_LOADFROMFILE = 0x00000010;

        /// <summary>
        /// wParam values for WM_SETICON that choose which icon slot of the window is replaced.
        /// </summary>
        public const int ICON_SMALL = 0;
        public const int ICON_BIG = 1;
        public const int ICON_SMALL2 = 2;

        public const int WM_GETICON = 0x007F;
        public const int WM_SETICON = 0x0080;

        /// <summary>
        /// GetSystemMetrics indexes used to size the loaded icons in pixels.
        /// </summary>
        public const int SM_CXICON = 11;
        public const int SM_CYICON = 12;
        public const int SM_CXSMICON = 50;
        public const int SM_CYSMICON = 50;

        /// <summary>
        /// Called with a zero buffer length only to learn whether the process has package identity;
        /// the returned code, not the buffer, carries the answer.
        /// </summary>
        [DllImport("api-ms-win-appmodel-runtime-l1-1-1", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.U4)]
        internal static extern UInt32 GetCurrentPackageId(ref Int32 pBufferLength, out Byte pBuffer);

        [DllImport("user32.dll")]
        public static extern int GetSystemMetrics(int nIndex);


        [DllImport("User32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr LoadImage(IntPtr hInst, string lpszName, uint uType, int cxDesired, int cyDesired, uint fuLoad);

        [DllImport("User32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern int SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        public static bool IsAppPackaged
        {
            get
            {
                // A zero length means no package data is copied; only the status code matters.
                Int32 length = 0;
                byte value = 0;
                UInt32 ret = GetCurrentPackageId(ref length, out value);
                bool isPackaged = true;
                // Any code other than APPMODEL_ERROR_NO_PACKAGE, ERROR_INSUFFICIENT_BUFFER
                // included, leaves the result true.
                if (ret == APPMODEL_ERROR_NO_PACKAGE)
                {
                    isPackaged = false;
                }

                return isPackaged;
            }
        }

        /// <param name="window">The calling window.</param>
        /// <returns>The display area rect that current window occupies.</returns>
        public static Windows.Graphics.RectInt32 GetCurrentScreenRect(Window window)
        {
            // Maps the XAML Window to its HWND and then to the WindowId that the DisplayArea
            // lookup needs.
            IntPtr hwnd = WindowNative.GetWindowHandle(window);
            WindowId windowId = Win32Interop.GetWindowIdFromWindow(hwnd);
            // With the Primary fallback, a window that lies on no display gets the primary
            // display; WorkArea excludes reserved space such as the taskbar.
            DisplayArea displayArea = DisplayArea.GetFromWindowId(windowId, DisplayAreaFallback.Primary);
            return displayArea.WorkArea;
        }

        /// <summary>
        /// Converts a Rect to a string representation in the format "X,Y,Width,Height".
        /// </summary>
        /// <param name="rect">The rectangle to convert.</param>
        /// <returns>A string representation of the rectangle.</returns>
        public static string RectToString(Windows.Foundation.Rect rect)
        {
            // Invariant formatting keeps '.' as the decimal separator, so commas only split
            // fields; Rect(10, 20, 300.5, 400) becomes "10,20,300.5,400".
            return FormattableString.Invariant($"{rect.X},{rect.Y},{rect.Width},{rect.Height}");
        }
        public static bool TryParseRect(string? rectString, out Windows.Foundation.Rect rect)
        {
            // rect stays default on every path that returns false.
            rect = default;
            if (string.IsNullOrWhiteSpace(rectString)) return false;

            var parts = rectString.Split(',');
            // Exactly four fields are required: "1,2,3" fails, and a value written with a decimal
            // comma also fails because it adds fields.
            if (parts.Length != 4) return false;

            // Each field parses with invariant culture and Float style (sign, decimal point,
            // exponent); the && chain stops at the first failure.
            if (double.TryParse(parts[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double x) &&
                double.TryParse(parts[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double y) &&
                double.TryParse(parts[2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double width) &&
                double.TryParse(parts[3], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double height))
            {
                rect = new Windows.Foundation.Rect(x, y, width, height);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether the second Rect is completely inside the first Rect.
        /// </summary>
        /// <param name="outerRect">The outer rectangle.</param>
        /// <param name="innerRect">The inner rectangle to check.</param>
        /// <returns>True if the inner rectangle is completely inside the outer rectangle; otherwise, false.</returns>
        public static bool IsRectCompletelyInside(Windows.Foundation.Rect outerRect, Windows.Foundation.Rect innerRect)
        {
            // Edges are inclusive: inner (10,10,90x90) in outer (0,0,100x100) has Right 100 <=
            // 100, so true; an identical rectangle also counts as inside.
            return innerRect.Left >= outerRect.Left &&
                   innerRect.Top >= outerRect.Top &&
                   innerRect.Right <= outerRect.Right &&
                   innerRect.Bottom <= outerRect.Bottom;
        }

        /// <summary>
        /// Determines whether the inner rectangle is completely inside the outer rectangle.
        /// </summary>
        /// <param name="outerRect">The outer rectangle.</param>
        /// <param name="innerRect">The inner rectangle to check.</param>
        /// <returns>True if the inner rectangle is completely inside the outer rectangle; otherwise, false.</returns>
        public static bool IsRectCompletelyInside(Windows.Graphics.RectInt32 outerRect, Windows.Graphics.RectInt32 innerRect)
        {
            // Right and bottom edges are formed as X+Width and Y+Height; outer (0,0,1920x1040)
            // with inner (100,50,800x600) gives 900 <= 1920 and 650 <= 1040, so true.
            return innerRect.X >= outerRect.X &&
                   innerRect.Y >= outerRect.Y &&
                   innerRect.X + innerRect.Width <= outerRect.X + outerRect.Width &&
                   innerRect.Y + innerRect.Height <= outerRect.Y + outerRect.Height;
        }

        /// <summary>
        /// Reads the same icon file twice, at small and large system sizes, so each WM_SETICON slot
        /// gets an image of its own size.
        /// </summary>
        public static void SetWindowIcon(Window window, string iconPath)
        {
            IntPtr windowHandle = WindowNative.GetWindowHandle(window);

            int width = GetSystemMetrics(SM_CXSMICON);
            int height = GetSystemMetrics(SM_CYSMICON);
            // LoadImage gives a zero handle if the file cannot be loaded as an icon.
            IntPtr hSmallIcon = LoadImage(IntPtr.Zero, iconPath, IMAGE_ICON, width, height, LR_LOADFROMFILE);

            int width_big = GetSystemMetrics(SM_CXICON);
            int height_big = GetSystemMetrics(SM_CYICON);
            IntPtr hBigIcon = LoadImage(IntPtr.Zero, iconPath, IMAGE_ICON, width_big, height_big, LR_LOADFROMFILE);

            // The int slot constants convert implicitly to IntPtr for wParam; lParam carries the
            // icon handle.
            SendMessage(windowHandle, WM_SETICON, ICON_SMALL, hSmallIcon);
            SendMessage(windowHandle, WM_SETICON, ICON_BIG, hBigIcon);
        }

        /// <summary>
        /// Sends the same two messages as SetWindowIcon but with handles loaded beforehand, so one
        /// pair from LoadBigIconImage and LoadSmallIconImage can be applied to several windows.
        /// </summary>
        public static void SetIcon(Window window, IntPtr bigIcon, IntPtr smallIcon)
        {
            IntPtr windowHandle = WindowNative.GetWindowHandle(window);

            SendMessage(windowHandle, WM_SETICON, ICON_SMALL, smallIcon);
            SendMessage(windowHandle, WM_SETICON, ICON_BIG, bigIcon);
        }

        /// <summary>
        /// Returns the raw handle sized for the small slot; pass it as SetIcon's smallIcon.
        /// </summary>
        public static IntPtr LoadSmallIconImage(string iconPath)
        {
            int width = GetSystemMetrics(SM_CXSMICON);
            int height = GetSystemMetrics(SM_CYSMICON);
            return LoadImage(IntPtr.Zero, iconPath, IMAGE_ICON, width, height, LR_LOADFROMFILE);
        }

        /// <summary>
        /// Returns the raw handle sized for the large slot; pass it as SetIcon's bigIcon.
        /// </summary>
        public static IntPtr LoadBigIconImage(string iconPath)
        {
            int width_big = GetSystemMetrics(SM_CXICON);
            int height_big = GetSystemMetrics(SM_CYICON);
            return LoadImage(IntPtr.Zero, iconPath, IMAGE_ICON, width_big, height_big, LR_LOADFROMFILE);
        }


    }
}
