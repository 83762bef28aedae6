using Interop.QBXMLRP2;
using Intuit.CynoRen.SyncManagerProxy.Common.Interfaces;
using Intuit.CynoRen.SyncManagerProxy.RequestProcessor;

namespace Intuit.CynoRen.SyncManagerProxy.Common
{
    /// <summary>
    /// Applies write-back qbXML through the desktop's qbXML request processor: a connection under the
    /// session's application id and name, a session on the company file, the request, then both closed.
    /// COM errors of the processor are passed on to the caller.
    /// </summary>
    internal class QBSDK : IQBSDKRequestProcessor
    {
        private string appId;
        private string appName;

        public void SetSDKIds(string appId, string appName)
        {
            this.appId = appId;
            this.appName = appName;
        }

        public QBSDKServiceResult ApplyChanges(string pathToCompanyFile, string qbXmlChangesToApply)
        {
            var requestProcessor = new RequestProcessor2();
            requestProcessor.OpenConnection(appId, appName);
            try
            {
                string ticket = requestProcessor.BeginSession(pathToCompanyFile, QBFileMode.qbFileOpenDoNotCare);
                try
                {
                    return new QBSDKServiceResult
                    {
                        SDKResponse = requestProcessor.ProcessRequest(ticket, qbXmlChangesToApply),
                        SDKDiagnosticInfo = string.Format("Application:{0}; Company file:{1}", appName,
                                                          requestProcessor.GetCurrentCompanyFileName(ticket))
                    };
                }
                finally
                {
                    requestProcessor.EndSession(ticket);
                }
            }
            finally
            {
                requestProcessor.CloseConnection();
            }
        }
    }
}
