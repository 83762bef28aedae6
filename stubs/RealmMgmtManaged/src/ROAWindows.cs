// Stands in for RealmMgmtManaged's sign-in windows (the pre-ROA/ROA window and the ROA re-login window), which the
// features bridge (040) opens and keeps. Declarations only so far; the members 040 calls come next.
using System.Windows;

namespace RealmMgmtManaged.window
{
    public class PREROAROAWindow : Window
    {
    }

    public class ReLoginROAV2Window : Window
    {
    }
}
