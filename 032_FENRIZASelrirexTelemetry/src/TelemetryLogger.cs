using FENRIZA.Selrirex.Telemetry.Interfaces;
using System;
using System.IO;

namespace FENRIZA.Selrirex.Telemetry
{
    /// <summary>
    /// Appends "time level source: message" lines to &lt;appName&gt;.Telemetry.log in the temp folder.
    /// The constructor throws when that file cannot be opened, so Factory keeps its DebugLogger.
    /// </summary>
    internal class TelemetryLogger : ILogger
    {
        private readonly object sync = new object();
        private readonly string logFile;

        public TelemetryLogger(string appName)
        {
            logFile = Path.Combine(Path.GetTempPath(), appName + ".Telemetry.log");
            File.AppendAllText(logFile, string.Empty);
        }

        public void LogDebug(string source, string message, params object[] args)
        {
            WriteLog("Debug", source, message, args);
        }

        public void LogWarning(string source, string message, params object[] args)
        {
            WriteLog("Warning", source, message, args);
        }

        public void LogError(string source, string message, params object[] args)
        {
            WriteLog("Error", source, message, args);
        }

        private void WriteLog(string level, string source, string message, object[] args)
        {
            try
            {
                string logMessage = (args != null && args.Length > 0) ? string.Format(message, args) : message;
                lock (sync)
                {
                    File.AppendAllText(logFile, string.Format("{0:O} {1} {2}: {3}{4}", DateTime.Now, level, source, logMessage, Environment.NewLine));
                }
            }
            catch (Exception)
            {
                // Logging must not fail the telemetry call.
            }
        }
    }
}
