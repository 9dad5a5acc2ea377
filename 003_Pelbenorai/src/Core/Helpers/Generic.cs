using System;
using System.Numerics;
using Windows.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Media;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Security;

namespace Pelbenor.ai.Core.Helpers
{
    internal class Generic
    {
        public static string CreateUUID() => Guid.NewGuid().ToString().ToUpper();

        /// <summary>
        /// Scrolls the first ScrollViewer found among the grandchildren of the control's visual
        /// tree; a control whose template nests it deeper is left unscrolled.
        /// </summary>
        public static void ScrollToBottom(Control textBox)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(textBox); ++i)
            {
                var child = VisualTreeHelper.GetChild(textBox, i);

                for (var j = 0; j <= VisualTreeHelper.GetChildrenCount(child) - 1; j++)
                {
                    if (VisualTreeHelper.GetChild(child, j) is ScrollViewer scroll)
                    {
                        // Vertical offset is set to the full extent height; ChangeView clamps it
                        // to the scrollable maximum, and true disables the animation.
                        scroll.ChangeView(0, scroll.ExtentHeight, 1, true);
                        // Break only leaves the inner loop, so every direct child is still
                        // searched and each matching ScrollViewer is scrolled.
                        break;
                    }
                }
            }
        }

        public static void ScrollToBottom(ScrollViewer scrollViewer)
        {
            scrollViewer.ChangeView(0, scrollViewer.ExtentHeight, 1, true);
        }

        //
        // Summary:
        //     Tries to parse the string representation of a Windows.UI.Color.
        //
        // Parameters:
        //   colorString:
        //     The string representation of a Windows.UI.Color.
        //
        //   color:
        //     When this method returns, contains the Windows.UI.Color equivalent
        //     of the value contained in colorString if the conversion succeeded, or the default color if the
        //     conversion failed.
        //
        // Returns:
        //     true if colorString was converted successfully; otherwise, false.
        public static bool TryParseColor(string colorString, out Color color)
        {
            // Default Color is all channels zero, which is what the out value holds on every false
            // return.
            color = new Color();

            if (string.IsNullOrEmpty(colorString))
            {
                return false;
            }

            // Parse the form #AARRGGBB
            if (colorString[0] == '#')
            {
                // Exactly nine characters are expected; a shorter string makes Substring throw and
                // lands in the catch, while characters past the ninth are ignored.
                try
                {
                    // Example: "#FF102030" gives A=255, R=16, G=32, B=48.
                    byte a = Convert.ToByte(colorString.Substring(1, 2), 16);
                    byte r = Convert.ToByte(colorString.Substring(3, 2), 16);
                    byte g = Convert.ToByte(colorString.Substring(5, 2), 16);
                    byte b = Convert.ToByte(colorString.Substring(7, 2), 16);

                    color = Color.FromArgb(a, r, g, b);
                    return true;
                }
                catch
                {
                    return false;
                }
            }

            return false;
        }

        public static string ColorToHexString(Color color)
        {
            // Produces the same #AARRGGBB form TryParseColor reads, so the two round-trip.
            return $"#{color.A:X2}{color.R:X2}{color.G:X2}{color.B:X2}"; // alpha, r, g, b
        }
    }
}
