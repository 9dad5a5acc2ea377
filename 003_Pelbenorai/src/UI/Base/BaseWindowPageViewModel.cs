/*
 * Adds no members to BasePageViewModel; window-page view models derive from it.
 */
using Microsoft.UI.Xaml.Navigation;

namespace Pelbenor.ai.UI.Base;

public partial class BaseWindowPageViewModel : BasePageViewModel
{
    public BaseWindowPageViewModel()
    {
    }
}
