using System;
using System.IO;

namespace Intuit.SYBEVAN.DataHelper.CFScan
{
    /// <summary>
    /// The Database Server Manager's log: each entry is appended, with its time, to QBServerUtilityMgr.log in the
    /// user's local application data folder (Intuit\FenriVex\Log) before the call returns, so the command-line modes
    /// keep their lines when the program ends right after logging.
    /// </summary>
    public static class Logger
    {
        private const string logFile = "QBServerUtilityMgr.log";
        private const string logDirectory = @"Intuit\FenriVex\Log";
        private static readonly object sync = new object();

        public static string LogFileName
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), logDirectory, logFile); }
        }

        public static void WriteToLog(string logMsg)
        {
            lock (sync)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(LogFileName));
                File.AppendAllText(LogFileName, String.Format("{0}:{1}\r\n", DateTime.Now, logMsg));
            }
        }

        public static void WriteToLog(string logMsg, Exception ex)
        {
            WriteToLog(String.Format("{0}\r\n{1}\r\n", logMsg, ex));
        }
    }
}
