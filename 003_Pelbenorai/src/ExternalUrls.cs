// Outside addresses the app opens in the browser (Contact Support), and the launcher that opens them.
using System.Diagnostics;

namespace Pelbenor.ai.Common
{
    internal static class ExternalUrls
    {
        public const string Support = "https://www.vendor.example/support";
    }
}

namespace Pelbenor.ai
{
    internal static class ProcessLauncher
    {
        /// <summary>
        /// Opens the address in the default browser; UseShellExecute must be true for .NET to open a URL.
        /// </summary>
        public static void OpenUrlWithBrowser(string url)
        {
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }
    }
}
