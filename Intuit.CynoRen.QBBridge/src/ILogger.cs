namespace Intuit.CynoRen.QBBridge
{
    /// <summary>
    /// Log of the sync-manager bridge: each line names its source and is a format with its arguments.
    /// </summary>
    public interface ILogger
    {
        void LogInfo(string source, string format, params object[] args);

        void LogDebug(string source, string format, params object[] args);

        void LogError(string source, string format, params object[] args);
    }
}
