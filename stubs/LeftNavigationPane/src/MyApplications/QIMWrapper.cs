// Stand-in for LeftNavigationPane's QIMWrapper (the host's identity manager: the company's realm and the signed-in
// user). The answers come from the host settings ($QBHOST_INI): [Host] RealmId and [IUS] User.
using ManagedCommon.Utils;

namespace LeftNavigationPane.MyApplications.Model
{
    public static class QIMWrapper
    {
        public static string GetRealmId()
        {
            return HostSettings.Read("Host", "RealmId") ?? string.Empty;
        }

        public static string GetSignedInUserName()
        {
            return HostSettings.Read("IUS", "User") ?? string.Empty;
        }
    }
}
