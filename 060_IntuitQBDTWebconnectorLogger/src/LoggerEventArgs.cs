/*
 * Immutable carrier for one log entry, built by Log.Write and passed to every attached logger.
 */
using System;
using System.Collections.Generic;

namespace Intuit.QBDT.Webconnector.Logger
{
    public class LoggerEventArgs : EventArgs
    {
        public LogLevel Level { get; private set; }
        public string Message { get; private set; }
        public string CallerName { get; private set; }
        public string CallerClass { get; private set; }
        /// <summary>
        /// The dictionary reference is stored as given, so when SplunkLogger adds AppName, it adds
        /// it to the caller's own dictionary.
        /// </summary>
        public IDictionary<string,string> KeyValueSearchPair { get; private set; }
        public LoggerEventArgs(LogLevel l, string message, string callername, string callerClass, IDictionary<string,string> keyValuePairs = null)
        {
            Level = l;
            Message = message;
            CallerName = callername;
            CallerClass = callerClass;
            KeyValueSearchPair = keyValuePairs;
        }
    }
}
