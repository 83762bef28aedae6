// Stands in for ROAHelper's sign-in pieces the features bridge (040) calls and the stand-in lacked: the OAuth token
// manager, the .dat file migration, the realm user role answers and the step-up status codes. Declarations only so
// far; the members 040 calls come next.
namespace ROAHelper.Utils
{
    public static class ManageOAuthToken
    {
    }

    public static class MigrateDatFile
    {
    }

    public enum RealmUserBusinessRole
    {
    }

    public enum RealmUserExecStatus
    {
    }
}

namespace ROAHelper.StepUpUtils
{
    public enum IUSStatusDetailCode
    {
    }

    public class StepUpMgr
    {
    }
}
