// Stands in for RealmMgmtManaged's user management (the request-for-access workflow and the realm clean-up), which the
// features bridge (040) starts. The user management service is not here: what reaches it is recorded in ScreenCalls.log;
// the request for access starts when the signed-in user ([IUS] User) holds no grant in the company's realm ([Host]
// RealmId not in [IUS] RealmIds).
using System.Linq;
using ManagedCommon.Utils;

namespace RealmMgmtManaged.UserManagement
{
    public static class RequestForAccessExecutor
    {
        /// <summary>True when the company file's open started the request-for-access workflow.</summary>
        public static bool LaunchRFAWorkflowFromCFOpen()
        {
            string user = HostSettings.Read("IUS", "User");
            string realm = HostSettings.Read("Host", "RealmId");
            if (string.IsNullOrEmpty(user) || string.IsNullOrEmpty(realm)
                || (HostSettings.Read("IUS", "RealmIds") ?? string.Empty).Split(',').Select(r => r.Trim()).Contains(realm))
            {
                return false;
            }
            ScreenCalls.Record("LaunchRFAWorkflowFromCFOpen", user, realm);
            return true;
        }
    }

    public static class RealmCleanUp
    {
        public static void TriggerRealmCleanUp()
        {
            ScreenCalls.Record("TriggerRealmCleanUp", HostSettings.Read("Host", "RealmId"));
        }

        public static void sendRealmDataToUMS()
        {
            ScreenCalls.Record("sendRealmDataToUMS", HostSettings.Read("Host", "RealmId"), HostSettings.Read("IUS", "User"));
        }
    }
}
