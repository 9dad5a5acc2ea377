// Stand-in for AK.Toolkit.WinUI3.NumberBoxEx (package AK.Toolkit.WinUI3.NumberBoxEx, not served
// here); not the real library: the plain WinUI NumberBox, without the extra look.
using Microsoft.UI.Xaml.Controls;

namespace AK.Toolkit.WinUI3;

public partial class NumberBoxEx : NumberBox
{
}
