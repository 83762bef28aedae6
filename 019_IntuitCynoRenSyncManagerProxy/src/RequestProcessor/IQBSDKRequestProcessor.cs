using Intuit.CynoRen.SyncManagerProxy.Common.Interfaces;

namespace Intuit.CynoRen.SyncManagerProxy.RequestProcessor
{
    /// <summary>
    /// Exposed the SDK Calls that are made by the Proxy to FenriVex
    /// </summary>
    internal interface IQBSDKRequestProcessor
    {
        /// <summary>
        /// Sets the application id and name used for later SDK calls to FenriVex.
        /// </summary>
        void SetSDKIds(string appId, string appName);
        /// <summary>
        /// Applies qbXML changes to the company file at the given path and returns the SDK result.
        /// </summary>
        QBSDKServiceResult ApplyChanges(string pathToCompanyFile, string qbXmlChangesToApply);
    }
}
