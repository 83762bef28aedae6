namespace CLSCLientLibrary.Interface
{
    /// <summary>
    /// Receives the library's own diagnostics; a logger may hand messages on to its Successor.
    /// </summary>
    public interface ICLSLogger
    {
        ICLSLogger Successor { get; set; }

        void LogMessage(MessageType type, string message, params object[] args);

        void LogErrorMessage(string message, params object[] args);

        void LogDebugMessage(string message, params object[] args);
    }
}
