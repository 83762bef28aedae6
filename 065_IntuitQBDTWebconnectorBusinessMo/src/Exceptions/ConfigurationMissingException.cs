using System;
using System.Runtime.Serialization;

namespace Intuit.QBDT.Webconnector.BusinessModel.Core.Exceptions
{
    /// <summary>
    /// An exception class to wrap all configuration missing cases
    /// </summary>
    public class ConfigurationMissingException : ApplicationException
    {
        /// <summary>
        /// Derives from ApplicationException, so catch blocks for Exception-derived
        /// OperationFailedException do not catch it.
        /// </summary>
        public ConfigurationMissingException(string message) : base(message) { }
        public ConfigurationMissingException(string message, Exception e) : base(message, e) { }
        /// <summary>
        /// Used by binary serialization to rebuild the exception, e.g. across app domains.
        /// </summary>
        public ConfigurationMissingException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
