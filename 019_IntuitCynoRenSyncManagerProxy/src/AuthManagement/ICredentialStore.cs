using Intuit.CynoRen.SyncManagerServiceCommonTypes;

namespace Intuit.CynoRen.SyncManagerProxy.AuthManagement
{
    /// <summary>
    /// Interface to centralize how the Credentails get stored. This was done to allow
    /// for flexible placement of storage scheme/location.
    /// </summary>
    interface ICredentialStore
    {
        /// <summary>
        /// Store the credentials and OAuth token off the disk encrypted.
        /// </summary>
        /// <param name="realmId">Also known as the IntuitAppId. This is the tid in QB. "SyncManager" for restore.</param>
        /// <param name="credentials">The new password to Store</param>
        /// <param name="oAuthCredentials">The oAuthToken to Store.</param>
        void StoreCredentials(string realmId, QBCredentials credentials, Intuit.CynoRen.SyncManagerServiceCommonTypes.OAuthCredentials oAuthCredentials);
        /// <summary>
        /// Reads back credentials stored under realmId; protectKey is passed through alongside the
        /// OAuth credentials.
        /// </summary>
        QBCredentials GetCredentials(string realmId, Intuit.CynoRen.SyncManagerServiceCommonTypes.OAuthCredentials oAuthCredentials, byte[] protectKey);
    }
}
