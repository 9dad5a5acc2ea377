/*
 * Lets clicks reach XAML controls placed inside a window's caption area. Each element's on-screen
 * bounds are converted to physical pixels, and the window's non-client input source marks those
 * rectangles as passthrough.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.UI;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
namespace Pelbenor.ai.Core.Helpers;
internal class TitleBarHelper
{
    /// <summary>
    /// Pass every element that must stay clickable in one call, with scale as the window's display
    /// scale factor, because the rectangles are set as one group for the Passthrough kind.
    /// </summary>
    public static void MakeRegionsHittable(
    WindowId windowId,
    List<FrameworkElement> frameworks,
    double scale)
    {
        var rectArray = frameworks
            .Select(x => GetRectInt32(x, scale))
            .ToArray();

        var inputNonClientPointerSource =
            InputNonClientPointerSource.GetForWindowId(windowId);

        inputNonClientPointerSource.SetRegionRects(
            NonClientRegionKind.Passthrough,
            rectArray);
    }

    private static Windows.Graphics.RectInt32 GetRectInt32(
        FrameworkElement targetElement, double scale)
    {
        // TransformToVisual(null) maps the element's own box into window-root coordinates, still
        // in device-independent units.
        var bounds = targetElement.TransformToVisual(null)
            .TransformBounds(new Windows.Foundation.Rect(
                0, 0,
                targetElement.ActualWidth,
                targetElement.ActualHeight));
        return GetRectInt32(bounds, scale);
    }

    private static Windows.Graphics.RectInt32 GetRectInt32(
        Windows.Foundation.Rect bounds, double scale)
    {
        // Each value is scaled, then rounded to even at .5. At scale 1.5, X 10.3 becomes 15.45 and
        // then 15, and width 40 becomes 60.
        return new Windows.Graphics.RectInt32(
            (int)Math.Round(bounds.X * scale),
            (int)Math.Round(bounds.Y * scale),
            (int)Math.Round(bounds.Width * scale),
            (int)Math.Round(bounds.Height * scale));
    }
}
