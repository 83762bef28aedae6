using System;
using System.IO;

namespace Utilities
{
    /// <summary>
    /// The tool's log, QBFileDr.log in the user's application data folder: WriteToLog for details,
    /// WriteToFileInfo for the steps a support reader follows (marked INFO).
    /// </summary>
    public static class Logger
    {
        private static readonly object Sync = new object();

        public static string LogFile { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "QBFileDr.log");

        public static void WriteToLog(string message)
        {
            Write("     ", message);
        }

        public static void WriteToFileInfo(string message)
        {
            Write("INFO ", message);
        }

        private static void Write(string kind, string message)
        {
            try
            {
                lock (Sync)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(LogFile)));
                    File.AppendAllText(LogFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + kind + message + Environment.NewLine);
                }
            }
            catch (Exception)
            {
                // logging never stops the tool
            }
        }
    }
}
