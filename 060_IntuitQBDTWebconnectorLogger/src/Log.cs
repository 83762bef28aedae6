/*
 * Static entry point for every log call. Each public method fixes a level, and Write reduces the
 * compiler-supplied caller path to a bare file name, wraps the entry in LoggerEventArgs and raises
 * Logged. Loggers receive entries only between Attach and Dettach, which LoggerBase.Initialize and
 * Dispose call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

namespace Intuit.QBDT.Webconnector.Logger
{
    public static class Log
    {
        /// <summary>
        /// Multicast delegate holding each attached logger's Write method; it is null when no
        /// logger is attached.
        /// </summary>
        private static Action<LoggerEventArgs> Logged;

        /// <summary>
        /// Attaching the same logger twice makes it receive every entry twice.
        /// </summary>
        public static void Attach(ILogger logger)
        {
            Logged += logger.Write;
        }

        public static void Dettach(ILogger logger)
        {
            Logged -= logger.Write;
        }

        public static void Error(string error, Exception e, [CallerMemberName]string callerName = null, [CallerFilePath]string fileName = null)
        {
            if (e != null)
            {
                // The exception's ToString output, which includes type, message and stack trace,
                // is appended after a single space.
                error = error + " "+  e.ToString();
            }

            Write(LogLevel.Error, error, callerName, fileName);
        }
        public static void Error(string error,  [CallerMemberName]string callerName = null, [CallerFilePath]string fileName = null)
        {
            Write(LogLevel.Error, error, callerName, fileName);
        }

        public static void Warning(string message, [CallerMemberName]string callerName = null, [CallerFilePath]string fileName = null)
        {
            Write(LogLevel.Warning, message, callerName, fileName);
        }

        public static void Info(string message, [CallerMemberName]string callerName = null, [CallerFilePath]string fileName = null)
        {
            Write(LogLevel.Info, message, callerName, fileName);
        }

        public static void Debug(string message, [CallerMemberName]string callerName = null, [CallerFilePath]string fileName = null)
        {
            Write(LogLevel.Debug, message, callerName, fileName);
        }
        
        /// <summary>
        /// Only this method passes key-value pairs, which FileLogger prints and SplunkLogger sends
        /// as metadata.
        /// </summary>
        public static void Tracking(string message, IDictionary<string, string> keyValuePairs, [CallerMemberName]string callerName = null, [CallerFilePath]string fileName = null)
        {
            Write(LogLevel.Tracking, message, callerName, fileName, keyValuePairs);
        }

        private static void Write(LogLevel level, string message, string callerName, string callerClass, IDictionary<string, string> keyValuePairs = null)
        {
            // callerClass holds the [CallerFilePath] path, so a call made from src\Sync.cs is
            // logged with caller file Sync.
            string file = Path.GetFileNameWithoutExtension(callerClass);

            if (string.IsNullOrEmpty(file))
            {
                file = Path.GetFileName(callerClass.Split('.')[0]);
            }

            // With no logger attached, the entry is dropped. Otherwise the handlers run in attach
            // order on the calling thread.
            if (Logged != null)
            {
                Logged(new LoggerEventArgs(level, message, callerName, file, keyValuePairs));
            }
        } 
    }
}
