/*
 * Every level is logged the same way: each method forwards to WriteLog, which drops the level and
 * prints the source and message to the console.
 */
using FENRIZA.Selrirex.Telemetry.Interfaces;
using System;

namespace FENRIZA.Selrirex.Telemetry
{
    /// <summary>
    /// Writes every level to the console; Factory's logger when TelemetryLogger cannot be created.
    /// </summary>
    internal class DebugLogger : ILogger
    {
        public void LogDebug(string source, string message, params object[] args)
        {
            WriteLog(source, message, args);
        }

        public void LogWarning(string source, string message, params object[] args)
        {
            WriteLog(source, message, args);
        }

        public void LogError(string source, string message, params object[] args)
        {
            WriteLog(source, message, args);
        }

        private void WriteLog(string source, string message, object[] args)
        {
            string logMessage = message;
            // The message is formatted only when args are given, so literal braces pass through
            // unchanged without args. For example, LogError("X", "{0} failed", "load") prints "X:
            // load failed".
            if (args != null && args.Length > 0)
            {
                logMessage = string.Format(message, args);
            }
            Console.WriteLine("{0}: {1}", source, logMessage);
        }
    }
}
