namespace Intuit.FenriVex.FactsEngine.Interfaces
{
    /// <summary>
    /// Log levels of the engine configuration.
    /// </summary>
    public enum LogLevel
    {
        Debug = 0,
        Info = 1,
        Warning = 2,
        Error = 3
    }

    /// <summary>
    /// Contract of the engine's loggers; the message is a format string for args.
    /// </summary>
    public interface ILogger
    {
        void LogDebug(string source, string message, params object[] args);

        void LogInfo(string source, string message, params object[] args);

        void LogWarning(string source, string message, params object[] args);

        void LogError(string source, string message, params object[] args);
    }
}
