using System;

namespace Intuit.CynoRen.SyncManagerProxy.Common.RequestProcessor
{
    /// <summary>
    /// A write-back request was refused before it reached the request processor; Error says why.
    /// </summary>
    internal class RequestProcessorException : Exception
    {
        public enum ErrorCode
        {
            QBUsernameOrPasswordInvalid = 1
        }

        public RequestProcessorException(string message, ErrorCode error)
            : base(message)
        {
            Error = error;
        }

        public ErrorCode Error { get; private set; }
    }
}
