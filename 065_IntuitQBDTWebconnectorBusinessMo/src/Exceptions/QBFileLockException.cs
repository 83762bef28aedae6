using System;

namespace Intuit.QBDT.Webconnector.BusinessModel.Core.Exceptions
{
    /// <summary>
    /// An exception class to wrap all the cases where ExclusiveMode is lost
    /// </summary>
    public class QBFileLockException : ApplicationException
    {
        /// <summary>
        /// Derives from ApplicationException; catch it apart from OperationFailedException.
        /// </summary>
        public QBFileLockException(string message) : base(message) { }
        public QBFileLockException(string message, Exception innerException) : base(message, innerException) { }
    }
}
