/*
 * Appends timestamped lines to the file manager's log file. Each message gets a level, and each
 * append runs under one lock. I/O and permission failures are dropped, so a locked or unwritable
 * log does not reach the caller.
 */
using System;
using System.Globalization;
using System.IO;

namespace QfmCommon.Utilities
{
    /// <summary>
    /// Writes the File Manager's log (QfmLog.txt in the data folder).
    /// </summary>
    public static class QfmLogger
    {
        /// <summary>
        /// Serializes appends among threads of this process only.
        /// </summary>
        private static readonly object _lock = new object();

        public static void LogMessage(string message)
        {
            // The padding to five characters keeps messages aligned with ERROR.
            Write("INFO ", message);
        }

        public static void LogErrorMessage(string message)
        {
            Write("ERROR", message);
        }

        public static void LogException(Exception ex)
        {
            Write("ERROR", ex == null ? string.Empty : ex.ToString());
        }

        public static void LogEmptyLines(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Append(string.Empty);
            }
        }

        private static void Write(string level, string message)
        {
            // Local time with a fixed invariant-culture format, so digits and separators do not
            // change with the user's locale.
            Append(string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss} {1} {2}", DateTime.Now, level, message));
        }

        private static void Append(string line)
        {
            try
            {
                lock (_lock)
                {
                    // The path is read on each append, so the data folder is recreated if it was
                    // deleted.
                    File.AppendAllText(QfmFileUtilities.LogFile, line + Environment.NewLine);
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
