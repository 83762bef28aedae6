namespace CLSCLientLibrary
{
    /// <summary>
    /// Outcome of a send. Failure is the default of a new CLSResponse; SUCCESS is the same value
    /// as Success.
    /// </summary>
    public enum Status
    {
        Failure,
        Success,
        SUCCESS = Success
    }
}
