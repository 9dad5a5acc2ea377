/*
 * A Page base that captures the creating thread's dispatcher queue and resolves the resource and
 * language services at construction. It finds its window through the nearest BaseWindowPage
 * ancestor in the visual tree.
 */
using Microsoft.UI.Xaml.Controls;
using Pelbenor.ai.Languages;
using Pelbenor.ai.Themes.Resource;
using Microsoft.UI.Dispatching;
using Pelbenor.ai.Core.Helpers;

namespace Pelbenor.ai.UI.Base;

public class BasePage : Page
{
    public DispatcherQueue MyDispatcherQueue { get; }
    public ResourceProvider MyResourceProvider { get; }

    public LanguageHelper MyLanguageHelper { get; }

    public BasePage()
    {
        MyDispatcherQueue = DispatcherQueue.GetForCurrentThread();

        MyResourceProvider = App.GetService<ResourceProvider>();

        MyLanguageHelper = App.GetService<LanguageHelper>();
    }

    /// <summary>
    /// The visual tree is searched on every access. The result is null when the page is not under a
    /// BaseWindowPage, for example before it is added to the tree.
    /// </summary>
    protected BaseWindowPage? BaseWindowPage => VisualHelper.GetAncestorOfType<BaseWindowPage>(this);

    protected virtual BaseWindow? GetBaseWindow()
    {
        return BaseWindowPage?.GetBaseWindow();
    }
}
