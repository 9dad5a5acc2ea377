using System.Net.Sockets;
using Pelbenor.ai.Core;
using Pelbenor.ai.Languages;
using Pelbenor.ai.UI.Base;
using CommunityToolkit.WinUI;
using CommunityToolkit.WinUI.Controls;
using DevWinUI;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Windows.ApplicationModel;
using Windows.ApplicationModel.DataTransfer;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.Storage.Pickers;
using Windows.System;
using Windows.UI.Core;
using WinRT.Interop;


namespace Pelbenor.ai.UI
{
    /// <summary>
    /// This dialog contains the Transcriber config for Pelbenor AI.
    /// </summary>
    public partial class TranscriberConfigDialog : BaseContentDialog
    {

    }
}
