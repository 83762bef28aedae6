/*
 * Logging contract with one method per severity, each taking a source tag, a format message and
 * its arguments; LogLevel orders severities from Debug at 0 to Error at 3.
 */
using System;

namespace Intuit.FenriVex.RecommendationsLib.Interfaces
{
    [Flags]
    public enum LogLevel
    {
        Debug	  = 0,
        Info	  = 1,
        Warning	  = 2,
        Error	  = 3
    }

    public interface ILogger
    {
        void LogDebug(string source, string message, params object[] args);
        void LogInfo(string source, string message, params object[] args);
        void LogWarning(string source, string message, params object[] args);
        void LogError(string source, string message, params object[] args);
    }
}
