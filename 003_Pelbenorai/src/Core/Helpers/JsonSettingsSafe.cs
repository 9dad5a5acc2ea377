/*
 * Loads Nucs.JsonSettings files so that a file which fails to load is logged and renamed aside
 * with a .corrupt suffix. The caller then gets either fresh defaults or a false result instead of
 * an exception.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Nucs.JsonSettings;
using NLog;

namespace Pelbenor.ai.Core.Helpers
{
    internal static class JsonSettingsSafe
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public static T LoadOrDefault<T>(string path) where T : JsonSettings, new()
        {
            try
            {
                return JsonSettings.Load<T>(path);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, $"Settings load failed, quarantining and recreating default ({path})");
                QuarantineCorruptFile(path);
                // Setting FileName points the defaults at the original path, so a later save
                // recreates the file where the corrupt one was.
                var defaults = new T { FileName = path };
                return defaults;
            }
        }

        public static bool TryLoad<T>(string path, [NotNullWhen(true)] out T? settings) where T : JsonSettings, new()
        {
            settings = null;

            // A missing file is not treated as an error: the method returns false without logging
            // or quarantining.
            if (!File.Exists(path))
            {
                return false;
            }

            try
            {
                settings = JsonSettings.Load<T>(path);
                return true;
            }
            catch (Exception ex)
            {
                Logger.Error(ex, $"Settings load failed, quarantining ({path})");
                QuarantineCorruptFile(path);
                settings = null;
                return false;
            }
        }

        public static void QuarantineCorruptFile(string path)
        {
            try
            {
                if (!File.Exists(path)) return;
                var backupPath = path + ".corrupt";
                // Only one backup is kept, so an older .corrupt file is replaced by the newest
                // failure. Errors here are logged and swallowed so the caller's fallback still
                // runs.
                if (File.Exists(backupPath)) File.Delete(backupPath);
                File.Move(path, backupPath);
            }
            catch (Exception renameEx)
            {
                Logger.Error(renameEx, $"Quarantine corrupt settings failed ({path})");
            }
        }
    }
}
