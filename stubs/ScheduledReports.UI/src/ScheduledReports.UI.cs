// Stands in for the scheduled reports screens (ScheduledReports.UI) (namespace ScheduledReports.UI): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. No window opens: the scheduler window's launch is recorded in ScreenCalls.log.
using System;
using System.Windows;
using System.Windows.Controls;

namespace ScheduledReports.UI
{
    public static class LaunchSchedulerWindow
    {
        public static void LaunchWindow()
        {
            ScreenCalls.Record("LaunchSchedulerWindow.LaunchWindow");
        }
    }
}
