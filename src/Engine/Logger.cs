/*
 * Appends timestamped INFO and ERROR lines to a per-day log file in the config data directory. The
 * file name uses the local date and is rebuilt on every write, so lines written after midnight go
 * to the next day's file. Writes are skipped while ConfigStore saving is suspended, and I/O errors
 * are swallowed so logging never throws to callers.
 */
namespace Glide.Engine
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using Glide.Core;

    public static class Logger
    {
        /// <summary>
        /// Serializes appends from different threads in this process so their lines do not
        /// interleave.
        /// </summary>
        private static readonly object syncRoot = new object();

        public static string LogDirectory()
        {
            return ConfigStore.GetDataDirectory();
        }

        public static string LogFilePath()
        {
            return System.IO.Path.Combine(LogDirectory(), @"WELVIZA.Glide-" + DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture) + @".log");
        }

        public static void LogInfo(string message)
        {
            Write(@"INFO", message);
        }

        /// <summary>
        /// Formats as "where =&gt; TypeName: message", with the stack trace on the following lines.
        /// A null exception logs just the where text.
        /// </summary>
        public static void LogError(string where, Exception e)
        {
            var text = e == null ? where : where + @" => " + e.GetType().Name + @": " + e.Message;
            if (e != null && e.StackTrace != null)
            {
                text = text + Environment.NewLine + e.StackTrace;
            }
            Write(@"ERROR", text);
        }

        private static void Write(string level, string message)
        {
            if (ConfigStore.GetSaveSuspended())
            {
                return;
            }
            try
            {
                lock (syncRoot)
                {
                    // The directory is created before every append, so a deleted data folder is
                    // recreated on the next write.
                    Directory.CreateDirectory(LogDirectory());
                    var line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture)
                        + @" [" + level + @"] " + message + Environment.NewLine;
                    // UTF-8 without a byte-order mark, so appending to an existing file never adds
                    // a stray BOM in the middle.
                    File.AppendAllText(LogFilePath(), line, new UTF8Encoding(false));
                }
            }
            catch
            {
            }
        }
    }
}
