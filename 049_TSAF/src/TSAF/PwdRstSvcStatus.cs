using System.Runtime.InteropServices;

namespace TSAF
{
    /// <summary>
    /// Result of a PasswordResetSvc call, returned to the COM caller as int.
    /// </summary>
    [ComVisible(true)]
    public enum PwdRstSvcStatus
    {
        SUCCESS = 0,
        FAILED,
        EXCEPTION,
        WEB_EXCEPTION,
        USED,
        INVALID
    }
}
