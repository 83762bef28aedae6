// Stands in for the user service integrator COM library (IUSIntegrator) (namespace IUSIntegrator): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives: the signed-in user's standing in a company realm. The identity service is not
// here: the answers come from section [IUS] of the host settings ($QBHOST_INI): User (signed in), RealmIds (the realms
// the user holds a grant in) and RealmRole (MMA, CA or another role).
using System;
using System.Linq;
using ManagedCommon.Utils;
using ROAHelper.Utils;

namespace IUSIntegrator
{
    public class IUSIntegratorClass
    {
        public bool IsUserMMAOfRealm(string realm)
        {
            return HasGrant(realm) && string.Equals(HostSettings.Read("IUS", "RealmRole"), "MMA", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Failure when no user is signed in or the user holds no grant in the realm; else the user's role.</summary>
        public RealmUserExecutionStatus GetUserBusinessRole(string realm, string authId, ref RealmUserBusinessRole businessRole)
        {
            if (!HasGrant(realm))
            {
                return RealmUserExecutionStatus.Failure;
            }
            string role = HostSettings.Read("IUS", "RealmRole") ?? string.Empty;
            if (role.Equals("MMA", StringComparison.OrdinalIgnoreCase))
            {
                businessRole = RealmUserBusinessRole.MasterAdmin;
            }
            else if (role.Equals("CA", StringComparison.OrdinalIgnoreCase))
            {
                businessRole = RealmUserBusinessRole.CompanyAdmin;
            }
            else
            {
                businessRole = RealmUserBusinessRole.User;
            }
            return RealmUserExecutionStatus.Success;
        }

        public bool doesCoreOrPayrollGrantExists(string realm)
        {
            return HasGrant(realm);
        }

        private static bool HasGrant(string realm)
        {
            if (string.IsNullOrEmpty(HostSettings.Read("IUS", "User")) || string.IsNullOrEmpty(realm))
            {
                return false;
            }
            return (HostSettings.Read("IUS", "RealmIds") ?? string.Empty).Split(',').Select(r => r.Trim()).Contains(realm);
        }
    }
}
