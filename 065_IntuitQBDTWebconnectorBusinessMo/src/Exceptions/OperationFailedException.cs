using System;
using System.Runtime.Serialization;

namespace Intuit.QBDT.Webconnector.BusinessModel.Core.Exceptions
{
    /// <summary>
    /// Base exception class to be used if there is no other explicit exception class to use 
    /// </summary>
    public class OperationFailedException : Exception
    {
        /// <summary>
        /// Derives from Exception directly, unlike the other exception classes here.
        /// </summary>
        public OperationFailedException(string message) : base(message) { }
        public OperationFailedException(string message, Exception e) : base(message, e) { }
        /// <summary>
        /// Used by binary serialization to rebuild the exception, e.g. across app domains.
        /// </summary>
        public OperationFailedException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
