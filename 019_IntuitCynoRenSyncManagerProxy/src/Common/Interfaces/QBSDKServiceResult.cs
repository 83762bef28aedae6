namespace Intuit.CynoRen.SyncManagerProxy.Common.Interfaces
{
    /// <summary>
    /// What the desktop's request processor answered a write-back: the qbXML response and diagnostic information.
    /// </summary>
    public class QBSDKServiceResult
    {
        public string SDKResponse { get; set; }

        public string SDKDiagnosticInfo { get; set; }
    }
}
