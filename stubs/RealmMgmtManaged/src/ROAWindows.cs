// Stands in for RealmMgmtManaged's sign-in windows (the pre-ROA/ROA window and the ROA re-login window), which the
// features bridge (040) opens and keeps; the user management add-on's usage tracking is recorded in ScreenCalls.log.
using System.Windows;
using SetUp.Utils;

namespace RealmMgmtManaged.window
{
    public class PREROAROAWindow : Window
    {
        public static void UserMgmtAddlTracking(RoaStatus status)
        {
            ScreenCalls.Record("UserMgmtAddlTracking", status);
        }
    }

    public class ReLoginROAV2Window : Window
    {
    }
}
