namespace Intuit.QBDT.Webconnector.BusinessModel.Services.RemoteService
{
    /// <summary>
    /// Error codes of a message received from the cloud (MessageReceivedEventArgs.ErrorCode).
    /// </summary>
    public static class ErrorCode
    {
        public const int SUCCESS = 0;
        public const int FAILURE = 1;
    }
}
