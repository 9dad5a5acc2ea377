/*
 * Declares event data, derived from EventArgs, that carries a single boolean flag to handlers.
 */
using CommunityToolkit.WinUI.Controls;
using Microsoft.UI;
using Microsoft.UI.Text;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using System;
using System.Text.Json;
using Pelbenor.ai.UI;
using Pelbenor.ai.UI.UserControls;
using Windows.ApplicationModel.DataTransfer;
using Windows.System;

namespace Pelbenor.ai.UI.UserControls;

public class CopyCompletedEventArgs : EventArgs {
	/// <summary>
	/// Because the accessor is init, this can only be set when the object is created, so handlers
	/// can read it but never change it.
	/// </summary>
	public bool IsSelection { get; init; }
}
