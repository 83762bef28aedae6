namespace FENRIZA.Selrirex.Telemetry.Interfaces
{
    /// <summary>
    /// Telemetry's own diagnostics log; the message is a format string for args.
    /// </summary>
    public interface ILogger
    {
        void LogDebug(string source, string message, params object[] args);

        void LogWarning(string source, string message, params object[] args);

        void LogError(string source, string message, params object[] args);
    }
}
