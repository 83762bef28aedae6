/*
 * Appends timestamped, levelled lines to a trace file. The four level methods all go through
 * Write, which rebuilds the path on each call, creates the folder if needed and appends one line
 * under a lock.
 */
using System;
using System.IO;
using ManagedCommon.Log;

namespace ManagedCommon.Utils.Tracing
{
    /// <summary>
    /// The product's trace log: one line a message, with time and level, appended to
    /// ManagedTrace.log in the log folder the host gives (LogSettings.LogFolder).
    /// </summary>
    public static class TraceMessage
    {
        private static readonly object sync = new object();

        public static string LogFile
        {
            get
            {
                // Built on each read, so a changed LogFolder applies from the next message.
                return Path.Combine(LogSettings.LogFolder, "ManagedTrace.log");
            }
        }

        public static void Error(string message) { Write("ERROR", message); }

        public static void Warning(string message) { Write("WARNING", message); }

        public static void Info(string message) { Write("INFO", message); }

        public static void Debug(string message) { Write("DEBUG", message); }

        private static void Write(string level, string message)
        {
            // I/O and access errors are swallowed, so a failed write loses that line but never
            // reaches the caller.
            try
            {
                // The lock orders writers only within this process.
                lock (sync)
                {
                    string file = LogFile;
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    File.AppendAllText(file, string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}{3}", DateTime.Now, level, message, Environment.NewLine));
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }
}
