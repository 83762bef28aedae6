/*
 * Sends the engine's log lines to the host's trace as "source : message". Debug, info and warning
 * lines are checked against the LogLevel of the IEngineConfig that Factory returns at each call,
 * so Factory must be able to supply that config whenever the engine logs. Error lines are always
 * traced.
 */
using Intuit.FenriVex.FactsEngine.Interfaces;
using ManagedCommon.Utils.Tracing;

namespace Intuit.FenriVex.FactsEngine.Helpers
{
    /// <summary>
    /// The engine's log in the host's trace, from the engine config's LogLevel up.
    /// </summary>
    public class QBFactsEngineLogger : ILogger
    {
        public void LogDebug(string source, string message, params object[] args)
        {
            if (IsOn(LogLevel.Debug))
            {
                TraceMessage.Debug(GetLogMessage(source, message, args));
            }
        }

        public void LogInfo(string source, string message, params object[] args)
        {
            if (IsOn(LogLevel.Info))
            {
                TraceMessage.Info(GetLogMessage(source, message, args));
            }
        }

        public void LogWarning(string source, string message, params object[] args)
        {
            if (IsOn(LogLevel.Warning))
            {
                TraceMessage.Warning(GetLogMessage(source, message, args));
            }
        }

        public void LogError(string source, string message, params object[] args)
        {
            // No level check, so errors are traced whatever LogLevel is set.
            TraceMessage.Error(GetLogMessage(source, message, args));
        }

        private static bool IsOn(LogLevel level)
        {
            // A line passes when its level is at or above the configured one in LogLevel's enum
            // order.
            return level >= Factory.GetInstance<IEngineConfig>().LogLevel;
        }

        private static string GetLogMessage(string source, string message, params object[] args)
        {
            string logMessage = message;
            // With no args the message is used as it is, so literal braces in it do not make
            // string.Format throw.
            if (args != null && args.Length > 0)
            {
                logMessage = string.Format(message, args);
            }
            // For example, source "Engine", message "ran {0}" and args [3] give "Engine : ran 3".
            return string.Format("{0} : {1}", source, logMessage);
        }
    }
}
