// Stands in for RealmMgmtManaged's user management (the request-for-access workflow and the realm clean-up), which the
// features bridge (040) starts. Declarations only so far; the members 040 calls come next.
namespace RealmMgmtManaged.UserManagement
{
    public static class RequestForAccessExecutor
    {
    }

    public static class RealmCleanUp
    {
    }
}
