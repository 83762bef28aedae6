/*
 * Exception type that only passes its message to the base Exception.
 */
using System;

namespace FENRIZA.Selrirex.Telemetry
{
    public class PayloadAlreadyDispatchedException : Exception
    {
        public PayloadAlreadyDispatchedException(string message)
            : base(message)
        { }
    }
}
