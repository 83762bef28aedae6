// Stand-in for ROAHelper's realm role check (asks the identity service whether the signed-in user is the company
// realm's master admin or company admin). Answered from the host settings ($QBHOST_INI): [IUS] User must be set,
// and [IUS] RealmRole is MMA or CA for an admin.
using System;
using ManagedCommon.Utils;

namespace ROAHelper.Utils
{
    public enum RealmUserExecutionStatus
    {
        UnKnown = 0,
        Success = 1,
        Failure = 2,
    }

    public static class ProxyToQb
    {
        public static bool IsUserMMAorCAofRealm(ref RealmUserExecutionStatus status)
        {
            if (string.IsNullOrEmpty(HostSettings.Read("IUS", "User")))
            {
                status = RealmUserExecutionStatus.Failure;
                return false;
            }
            status = RealmUserExecutionStatus.Success;
            string role = HostSettings.Read("IUS", "RealmRole") ?? "";
            return role.Equals("MMA", StringComparison.OrdinalIgnoreCase) || role.Equals("CA", StringComparison.OrdinalIgnoreCase);
        }
    }
}
