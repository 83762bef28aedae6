/*
 * Writes every log level to the console through one shared path, so levels look identical in the
 * output and the source argument is never printed.
 */
using Intuit.FenriVex.EventUploader.Interface;

namespace Intuit.FenriVex.EventUploader
{
    using System;
    internal class DebugLogger : ILogger
    {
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

        private void WriteLog(string source, string message, object[] args)
        {
            Console.WriteLine(GetLogMessage(source, message, args));
        }

        /// <summary>
        /// String.Format runs only when arguments are given: LogError("S", "Missing {0}", "file")
        /// prints "Missing file", while a message with braces and no arguments prints unchanged.
        /// </summary>
        private string GetLogMessage(string source, string message, params object[] args)
        {
            string messageToBeLogged = message;
            if (args != null && args.Length != 0)
            {
                messageToBeLogged = string.Format(message, args);
            }

            return messageToBeLogged;
        }
    }
}
