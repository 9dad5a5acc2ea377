/*
 * Fetches the object in a public property named ViewModel on a frame's current page through
 * reflection, returning null when the frame, its content or that property is missing.
 */
using Microsoft.UI.Xaml.Controls;
using System.Reflection;

namespace Pelbenor.ai.Core.Extensions;

public static class FrameExtensions
{
    public static object GetPageViewModel(this Frame frame)
    {
        if (frame == null)
            return null;

        var page = frame.Content;
        if (page == null)
            return null;

        var viewModelProperty = page.GetType().GetProperty("ViewModel");
        if (viewModelProperty == null)
            return null;

        return viewModelProperty.GetValue(frame.Content);
    }
}
