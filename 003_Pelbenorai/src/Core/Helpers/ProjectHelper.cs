using System;
using System.Reflection;

namespace Pelbenor.ai.Core.Helpers;

public static class ProjectHelper
{
    /// <summary>
    /// The packaged check and version come from PackageHelper. Unpackaged builds fall back to the
    /// assembly version, and to 0.0 if there is none.
    /// </summary>
    public static Version GetVersion()
    {
        if (PackageHelper.IsAppPackaged())
        {
            var version = PackageHelper.GetVersion();
            return new Version(version.Major, version.Minor, version.Build, version.Revision);
        }

        var assembly = Assembly.GetExecutingAssembly();
        return assembly.GetName().Version ?? new Version();
    }

}
