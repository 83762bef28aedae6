// Stands in for the company file data sync (DataSyncUtils) (namespace DataSyncUtils): a plain stand-in for the product's
// screen/service assembly that the features bridge (040) drives. The company name is the host's (FeaturesBridge.DLL
// GetCompanyName); the sync starter keeps the tokens and realm it is handed and records the start in ScreenCalls.log
// (no sync service here).
using System.Runtime.InteropServices;
using Intuit.CynoRen.SyncManagerServiceCommonTypes;

namespace DataSyncUtils
{
    public static class QBInformation
    {
        [DllImport("FeaturesBridge.DLL", EntryPoint = "GetCompanyName")]
        private static extern string NativeGetCompanyName();

        /// <summary>The name of the open company.</summary>
        public static string GetCurrentCompanyName()
        {
            return NativeGetCompanyName();
        }
    }

    public class CompanyFileSyncStarter
    {
        private static readonly CompanyFileSyncStarter instance = new CompanyFileSyncStarter();

        public static CompanyFileSyncStarter Instance()
        {
            return instance;
        }

        /// <summary>The signed-in user's tokens the sync runs with.</summary>
        public OAuthCredentials Tokens { get; private set; }

        /// <summary>The realm (cloud company) the company file is synced to.</summary>
        public string RealmId { get; private set; }

        public void SetSyncParameters(OAuthCredentials tokens, string realmId)
        {
            Tokens = tokens;
            RealmId = realmId;
        }

        /// <summary>Starts the company file's set-up with the realm at once.</summary>
        public void StartSetupForCompanyFileNow()
        {
            ScreenCalls.Record("CompanyFileSyncStarter.StartSetupForCompanyFileNow", RealmId);
        }
    }
}
