using System;
using Intuit.CynoRen.SyncManagerServiceCommonTypes;

namespace Intuit.CynoRen.SyncManagerProxy.Common
{
    /// <summary>
    /// A company file could not be authorized for sync; ErrorCode says why (sent back in an AuthorizeAccessFault).
    /// </summary>
    internal class CFAuthorizationException : Exception
    {
        public CFAuthorizationException(CompanyFileAuthorizationStatusCodes errorCode, string message)
            : base(message)
        {
            ErrorCode = errorCode;
        }

        public CFAuthorizationException(CompanyFileAuthorizationStatusCodes errorCode, string message, Exception innerException)
            : base(message, innerException)
        {
            ErrorCode = errorCode;
        }

        public CompanyFileAuthorizationStatusCodes ErrorCode { get; private set; }
    }
}
