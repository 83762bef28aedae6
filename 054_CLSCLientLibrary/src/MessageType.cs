namespace CLSCLientLibrary
{
    /// <summary>
    /// Kind of a log record; sent to the service by name. Information, Warning and Error are also
    /// the levels the library reports to an ICLSLogger.
    /// </summary>
    public enum MessageType
    {
        Information,
        Warning,
        Error,
        LED,
        TRACKING,
        STT,
        Enterprise
    }
}
