using Pelbenor.ai.Core.Services.Interfaces;
using Pelbenor.ai.UI.Base;

namespace Pelbenor.ai.UI;

/// <summary>
/// Main window page implementing custom title bar and handling user interactions.
/// </summary>
public sealed partial class MainWindowPage : BaseWindowPage, ISignInFlowHost
{
}
