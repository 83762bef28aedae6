/*
 * Adapts the recommendation library's ILogger calls to TraceMessage at the matching level, each
 * message first formatted and prefixed with its source by GetLogMessage.
 */
using Intuit.FenriVex.RecommendationsLib.Interfaces;
using ManagedCommon.Utils.Tracing;

namespace Intuit.FenriVex.QBRecommendations
{
    /// Wrapper class around Fenrivex logger
    public class WrapperToQBLogger: ILogger
    {
        public void LogDebug(string source, string message, params object[] args)
        {
            TraceMessage.Debug(GetLogMessage(source, message, args));
        }

        public void LogInfo(string source, string message, params object[] args)
        {
            TraceMessage.Info(GetLogMessage(source, message, args));
        }

        public void LogWarning(string source, string message, params object[] args)
        {
            TraceMessage.Warning(GetLogMessage(source, message, args));
        }

        public void LogError(string source, string message, params object[] args)
        {
            TraceMessage.Error(GetLogMessage(source, message, args));
        }

        /// Format the log message with its arguments and prefix it with the source
        private string GetLogMessage(string source, string message, params object[] args)
        {
            string strLogMessage = message;

            // Formatting only when arguments are supplied lets a message containing literal braces
            // pass through unchanged when there are no args.
            if(args != null && args.Length > 0)
            {
                strLogMessage = string.Format(message, args);
            }

            // Example: source "Engine", message "got {0}" and argument 3 give "Engine : got 3".
            strLogMessage = string.Format("{0} : {1}", source, strLogMessage);
            return strLogMessage;
        }
    }
}
