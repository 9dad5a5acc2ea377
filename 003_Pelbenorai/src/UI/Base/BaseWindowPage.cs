/*
 * A page that hosts a window's content and holds that window only through a weak reference.
 * SetWindow must run first, or GetBaseWindow returns null and the title-bar methods return without
 * doing anything. MakeWindowCustomTitleBar extends the content into a tall title bar built from
 * TitleBar. It re-marks the TitleBarElements as clickable regions whenever the title bar resizes.
 * Derived pages supply both elements.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using Pelbenor.ai.Core.Helpers;
using Pelbenor.ai.UI.Base;
using System;
using System.Linq;
using Windows.UI;
using Windows.UI.Core;
using WinRT.Interop;
using Window = Microsoft.UI.Xaml.Window;
using Microsoft.UI.Windowing;

namespace Pelbenor.ai.UI.Base;

public class BaseWindowPage : BasePage
{
    public BaseWindowPage() : base()
    {
    }

    protected override BaseWindow? GetBaseWindow()
    {
        // Replaces the visual-tree search of BasePage. The result is null before SetWindow is
        // called or once the window has been collected.
        return MyWindowWeakReference?.Target as BaseWindow;
    }

    protected WeakReference? MyWindowWeakReference { get; set; }

    public void SetWindow(BaseWindow window)
    {
        MyWindowWeakReference = new WeakReference(window);
    }


    /// <summary>
    /// The base class returns null; derived pages override these properties with their real
    /// elements.
    /// </summary>
    public virtual FrameworkElement TitleBar => default!;
    public virtual FrameworkElement[] TitleBarElements => default!;

    public void MakeWindowCustomTitleBar()
    {
        if (MyWindowWeakReference is null || !MyWindowWeakReference.IsAlive)
        {
            return;
        }

        if (MyWindowWeakReference.Target is Window windowForTitleBar)
        {
            windowForTitleBar.ExtendsContentIntoTitleBar = true;
            windowForTitleBar.AppWindow.TitleBar.PreferredHeightOption =
                Microsoft.UI.Windowing.TitleBarHeightOption.Tall;
            windowForTitleBar.SetTitleBar(TitleBar);
            // The regions are recomputed on each resize because their pixel rectangles move when
            // the layout changes.
            TitleBar.SizeChanged += (_, _) => SetRegionsHittableForCustomTitleBar();
        }
    }
    protected void SetRegionsHittableForCustomTitleBar()
    {
        if (MyWindowWeakReference is null || !MyWindowWeakReference.IsAlive)
        {
            return;
        }

        if (MyWindowWeakReference.Target is Window windowForTitleBar)
        {
            // The scale converts the elements' layout bounds into the physical pixels that the
            // window's regions use.
            var rasterizationScale = TitleBar.XamlRoot.RasterizationScale;
            TitleBarHelper.MakeRegionsHittable(windowForTitleBar.AppWindow.Id, TitleBarElements.ToList(), rasterizationScale);
        }
    }

    /// <summary>
    /// Falls back to the page's own RequestedTheme once the window is gone.
    /// </summary>
    public ElementTheme CurrentTheme => GetBaseWindow()?.ActiveTheme ?? this.RequestedTheme;
}
