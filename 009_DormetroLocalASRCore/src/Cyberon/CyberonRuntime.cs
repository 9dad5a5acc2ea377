using System;
using System.IO;

namespace Dormetro.LocalASR.Core.Cyberon
{
    internal static class CyberonRuntime
    {
        /// <summary>
        /// Resolves the Cyberon runtime directory next to the application at call time.
        /// Throws if missing.
        /// </summary>
        public static string RuntimeDirectory
        {
            get
            {
                // Resolved against the application base directory on every access, not cached, so
                // a missing folder is reported each time.
                string candidate = Path.Combine(AppContext.BaseDirectory, "Cyberon");
                if (!Directory.Exists(candidate))
                {
                    throw new DirectoryNotFoundException(
                        "Cyberon runtime directory not found: " + candidate);
                }

                return candidate;
            }
        }

        /// <summary>
        /// Path of the CeasrHL license file bundled in the runtime directory.
        /// Throws if missing.
        /// </summary>
        public static string LicensePath
        {
            get
            {
                // The license file must sit inside the runtime folder; either one missing throws
                // with the full path checked.
                string path = Path.Combine(RuntimeDirectory, "Cyb_CeasrHL_License.bin");
                if (!File.Exists(path))
                {
                    throw new FileNotFoundException(
                        "CeasrHL license file not found: " + path, path);
                }

                return path;
            }
        }
    }
}
