// Stands in for RealmMgmtManaged's helper (RealmMgmtManaged.Helper), which the features bridge (040) calls.
// Declaration only so far; the members 040 calls come next.
namespace RealmMgmtManaged
{
    public static class Helper
    {
    }
}
