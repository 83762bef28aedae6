/*
 * Passes each bridge log call to the matching trace level of the product log, with the message
 * prefixed by its source.
 */
using ManagedCommon.Utils.Tracing;

namespace Intuit.CynoRen.QBBridge
{
    /// <summary>
    /// Writes the bridge's log lines to the product's managed trace log.
    /// </summary>
    internal class Logger : ILogger
    {
        public void LogInfo(string source, string format, params object[] args)
        {
            TraceMessage.Info(Line(source, format, args));
        }

        public void LogDebug(string source, string format, params object[] args)
        {
            TraceMessage.Debug(Line(source, format, args));
        }

        public void LogError(string source, string format, params object[] args)
        {
            TraceMessage.Error(Line(source, format, args));
        }

        private static string Line(string source, string format, object[] args)
        {
            // Formats only when arguments are given, so a message with literal braces and no
            // arguments is logged as it stands; LogError("Sync", "took {0}ms", 12) gives "Sync:
            // took 12ms".
            return string.Format("{0}: {1}", source, args == null || args.Length == 0 ? format : string.Format(format, args));
        }
    }
}
