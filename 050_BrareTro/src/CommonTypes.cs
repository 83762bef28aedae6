/*
 * Shared declarations: an enum of operation codes, three small interfaces and two structs of
 * string fields for native interop. The interfaces cover reading an integer setting from an ini
 * file, building a web request from an ISPATaskModel and turning a request into a response string.
 */
using System.Net;
using System.Runtime.InteropServices;

namespace BrareTro
{
    internal enum ICN_OPERATAION
    {
        ICN_OPERATION_GETLINK = 0,
        ICN_OPERATION_UPDATE = 1,
        ICN_OPERATION_SENDPDF = 2,
        ICN_OPERATION_DELETE = 3,
        ICN_OPERATION_VOID = 4,
    }

    public interface IIniFileReader
    {
        uint GetPrivateProfileInt(string lpAppName, string lpKeyName, int nDefault, string lpFileName = null);
    }

    public interface IWebRequestFactory
    {
        WebRequest MakeWebRequest(ISPATaskModel model);
    }

    public interface IWebResponseGenerator
    {
        string GetWebResponse(WebRequest webrequest);
    }

    /// <summary>
    /// Each field is marshaled as a pointer to a null-terminated ANSI string. The struct uses
    /// default sequential layout, so its field order is the order native code reads and must not
    /// change.
    /// </summary>
    public struct SPAEligibilityStatus
    {
        [MarshalAs(UnmanagedType.LPStr)]
        public string status;
        [MarshalAs(UnmanagedType.LPStr)]
        public string ipnlogin;
        [MarshalAs(UnmanagedType.LPStr)]
        public string qbms;
        [MarshalAs(UnmanagedType.LPStr)]
        public string ipn;
    }

    public struct SPAMigrationStatus
    {
        [MarshalAs(UnmanagedType.LPStr)]
        public string realmId;
        [MarshalAs(UnmanagedType.LPStr)]
        public string emailAddress;
        [MarshalAs(UnmanagedType.LPStr)]
        public string status;
        [MarshalAs(UnmanagedType.LPStr)]
        public string orderId;
        [MarshalAs(UnmanagedType.LPStr)]
        public string merchantAccountNumber;
    }
}
