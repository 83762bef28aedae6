using System.Linq;

namespace Intuit.QBDT.Webconnector.BusinessModel.Services.RemoteService
{
    /// <summary>
    /// Status Codes from the Server to the client
    /// </summary>
    public enum StatusCodes
    {
        /// <summary>
        /// StatusOK is 0, so a status that is never set reads as success.
        /// </summary>
        StatusOK = 0,
        StatusComError,//1
        StatusExeError,//2
        StatusAuthTokenExpiry,//3
    }

    /// <summary>
    /// Severity levels of the status sent from the Server to the client
    /// </summary>
    public enum StatusSeverityCode
    {
        /// <summary>
        /// Implicit values: INFO is 0, WARNING is 1 and ERROR is 2.
        /// </summary>
        INFO, WARNING, ERROR
    }
}
