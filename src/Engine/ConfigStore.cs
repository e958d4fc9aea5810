using System;
using System.IO;
using System.Text;
using System.Web.Script.Serialization;
using Glide.Core;
using Resources;

namespace Glide.Engine
{
    // Tolerant, crash-safe config load/save. Invalid input NEVER throws into the app; it returns
    // null and lets the caller fall back to defaults.
    public static class ConfigStore {

        private static readonly JavaScriptSerializer Json = new JavaScriptSerializer();
        /// <summary>
        /// Serializes Load and Save within this process only; other processes are not covered.
        /// </summary>
        private static readonly object FileLock = new object();

        // When true, Save() is a no-op that reports success.
        private static bool _saveSuspended;

        public static bool GetSaveSuspended() {
            return _saveSuspended;
        }

        public static void SetSaveSuspended(bool value) {
            _saveSuspended = value;
        }

        /// <summary>
        /// The environment variable overrides the default location only when it is non-blank.
        /// </summary>
        public static string GetDataDirectory() {
            string env = Environment.GetEnvironmentVariable(ResourceStrings.StringResource20());
            if (!string.IsNullOrWhiteSpace(env)) return env;
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                ResourceStrings.StringResource21(), ResourceStrings.StringResource22()); // LocalAppData
        }

        public static string GetConfigPath() {
            return Path.Combine(GetDataDirectory(), ResourceStrings.StringResource23());
        }

        /// <summary>
        /// Tries the main file first, then the backup that AtomicWrite leaves behind. If both fail,
        /// it uses defaults. Ensure clamps whatever was read.
        /// </summary>
        public static AppConfig Load() {
            lock (FileLock) {
                AppConfig c = LoadFrom(GetConfigPath());
                if (c == null) c = LoadFrom(GetConfigPath() + ResourceStrings.StringResource24());
                if (c == null) c = new AppConfig();
                return c.Ensure();
            }
        }

        // Never throws; returns false on failure so the app keeps running in memory.
        public static bool Save(AppConfig c) {
            // A null config and a suspended save both report success, so the caller cannot tell a
            // skipped write from a real one.
            if (c == null || GetSaveSuspended()) return true;
            lock (FileLock) {
                try {
                    AtomicWrite(GetConfigPath(), Json.Serialize(c));
                    return true;
                } catch (Exception ex) {
                    Logger.LogError(ResourceStrings.StringResource25(), ex);
                    return false;
                }
            }
        }

        private static AppConfig LoadFrom(string path) {
            try {
                if (!File.Exists(path)) return null;
                string raw = File.ReadAllText(path, Encoding.UTF8);
                // A whitespace-only file counts as missing, so Load moves on to the backup.
                if (string.IsNullOrWhiteSpace(raw)) return null;
                return Json.Deserialize<AppConfig>(raw);
            } catch (Exception ex) {
                Logger.LogError(ResourceStrings.StringResource26() + path, ex);
                return null;
            }
        }

        /// <summary>
        /// The temp file is written first, so a failed write leaves the current file untouched. The
        /// old file is deleted before the move because File.Move fails when the target exists.
        /// Until the move completes, the backup still holds the previous content.
        /// </summary>
        private static void AtomicWrite(string path, string data) {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            string tmp = path + ResourceStrings.StringResource27();
            File.WriteAllText(tmp, data, new UTF8Encoding(false));
            if (File.Exists(path)) {
                // The backup is best effort. A failed copy must not block replacing the file.
                try { File.Copy(path, path + ResourceStrings.StringResource24(), true); } catch { }
                File.Delete(path);
            }
            File.Move(tmp, path);
        }
    }
}
