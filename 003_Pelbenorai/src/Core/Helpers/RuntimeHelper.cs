/*
 * Reports whether the process runs with a package identity, asking Windows for the current package
 * name only to read its return code.
 */
using System.Runtime.InteropServices;
using System.Text;
namespace Pelbenor.ai.Core.Helpers;
internal class RuntimeHelper
{
    [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    private static extern int GetCurrentPackageFullName(
        ref int packageFullNameLength,
        StringBuilder packageFullName);

    public static bool IsMSIX
    {
        get
        {
            int length = 0;

            // With a zero length and no buffer, no name is copied out; any return code other than
            // 15700 makes this true.
            return GetCurrentPackageFullName(ref length, null) != 15700L;
        }
    }
}
