using System.Runtime.Serialization;

namespace Intuit.CynoRen.SyncManagerServiceCommonTypes
{
    /// <summary>
    /// Fault of the company-file authorization operations: the status code, the message and the error's details.
    /// </summary>
    [DataContract]
    public class AuthorizeAccessFault
    {
        public AuthorizeAccessFault(CompanyFileAuthorizationStatusCodes errorCode, string message, string details)
        {
            ErrorCode = errorCode;
            Message = message;
            Details = details;
        }

        [DataMember]
        public CompanyFileAuthorizationStatusCodes ErrorCode { get; private set; }

        [DataMember]
        public string Message { get; private set; }

        [DataMember]
        public string Details { get; private set; }
    }

    /// <summary>
    /// Fault of a COM error raised by the desktop's request processor: its HRESULT, message and details.
    /// </summary>
    [DataContract]
    public class COMFault
    {
        public COMFault(int errorCode, string message, string details)
        {
            ErrorCode = errorCode;
            Message = message;
            Details = details;
        }

        [DataMember]
        public int ErrorCode { get; private set; }

        [DataMember]
        public string Message { get; private set; }

        [DataMember]
        public string Details { get; private set; }
    }

    /// <summary>
    /// Fault of any other error: message and details.
    /// </summary>
    [DataContract]
    public class GenericFault
    {
        public GenericFault(string message, string details)
        {
            Message = message;
            Details = details;
        }

        [DataMember]
        public string Message { get; private set; }

        [DataMember]
        public string Details { get; private set; }
    }
}
