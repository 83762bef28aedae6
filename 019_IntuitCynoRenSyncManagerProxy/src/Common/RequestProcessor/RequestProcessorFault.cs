using System.Runtime.Serialization;

namespace Intuit.CynoRen.SyncManagerProxy.Common.RequestProcessor
{
    /// <summary>
    /// Fault of a refused write-back request: the RequestProcessorException's error code, message and details.
    /// </summary>
    [DataContract]
    public class RequestProcessorFault
    {
        internal RequestProcessorFault(RequestProcessorException.ErrorCode errorCode, string message, string details)
        {
            ErrorCode = (int)errorCode;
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
}
