// Stands in for RealmMgmtManaged's helper (RealmMgmtManaged.Helper), which the features bridge (040) calls: the
// realm management configuration's flags (RealmMgmtManaged.cfg), here section [RealmMgmt] Flags of the host settings
// ($QBHOST_INI), one character per flag.
using ManagedCommon.Utils;

namespace RealmMgmtManaged
{
    public static class Helper
    {
        public static int GetFlagCharacterCount()
        {
            return (HostSettings.Read("RealmMgmt", "Flags") ?? string.Empty).Length;
        }
    }
}
