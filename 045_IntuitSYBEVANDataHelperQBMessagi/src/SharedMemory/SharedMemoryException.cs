/*
 * An ApplicationException type raised for shared-memory segment failures.
 */
using System;

namespace Intuit.SYBEVAN.DataHelper.QBMessaging.SharedMemory
{
    public class SharedMemoryException : ApplicationException
    {
        public SharedMemoryException(string msg) : base(msg) { }
    }
}
