// Stands in for the scheduled reports screens (ScheduledReports.UI) (namespace ScheduledReports.UI.View): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. CreateScheduleReportCenterHost hosts this view in the host's
// window through QB2WPFBridge; here it is an empty WPF control (the scheduler's launch is in ScheduledReports.UI.cs).
using System;
using System.Windows;
using System.Windows.Controls;

namespace ScheduledReports.UI.View
{
    public class ScheduleReportCenterView : UserControl
    {
    }
}
