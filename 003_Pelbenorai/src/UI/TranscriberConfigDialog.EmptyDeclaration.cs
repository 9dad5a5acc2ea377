using DevWinUI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using Pelbenor.ai.Core.Services;
using Pelbenor.ai.UI.Base;
using Windows.ApplicationModel.Resources;

namespace Pelbenor.ai.UI;

public partial class TranscriberConfigDialog : BaseContentDialog
{
}
