using System;

namespace CCExceptionHandling
{
    /// <summary>
    /// Error raised by the customer-central config readers: a short message and the details of
    /// the failure behind it.
    /// </summary>
    public class CCExceptionBase : Exception
    {
        public CCExceptionBase(string message, string details)
            : base(message + ": " + details)
        {
        }
    }
}
