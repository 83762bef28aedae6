using Intuit.CynoRen.SyncManagerServiceCommonTypes;

namespace Intuit.CynoRen.SyncManagerProxy.AuthManagement
{
    /// <summary>
    /// Creates FenriVex login credentials for the sync manager and removes the users it has made.
    /// </summary>
    internal interface IQBCredentialProvider
    {
        QBCredentials CreateNew();
        void DeleteSyncManagerUsers();
    }
}
