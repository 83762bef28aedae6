/*
 * Writes every log call to the console the same way regardless of level. It prints only the
 * message text, formatted with string.Format when arguments are present.
 */
namespace Intuit.FenriVex.FactsEngine
{
    using System;
    using Intuit.FenriVex.FactsEngine.Interfaces;

    class DebugLogger : ILogger
    {
        #region ILogger Members

        public void LogDebug(string source, string message, params object[] args)
        {
            WriteLog(source, message, args);
        }

        public void LogInfo(string source, string message, params object[] args)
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

        #endregion

        #region Private Members

        private void WriteLog(string source, string message, object[] args)
        {
            Console.WriteLine(GetLogMessage(source, message, args));
        }

        /// <summary>
        /// Formatting runs only for a non-empty args array, so a call like LogError(source, msg,
        /// null) prints msg unchanged, braces included.
        /// </summary>
        private string GetLogMessage(string source, string message, params object[] args)
        {
            string logMessage = message;
            if (args != null && args.Length > 0)
            {
                logMessage = string.Format(message, args);
            }
            return logMessage;
        }
        #endregion
    }
}
