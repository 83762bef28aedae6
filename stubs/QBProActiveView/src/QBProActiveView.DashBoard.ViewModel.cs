// Stands in for the proactive alerts and diagnostics dashboard (QBProActiveView) (namespace QBProActiveView.DashBoard.ViewModel): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. Declarations only so far; the members 040 calls come next.
using System;
using System.Windows;
using System.Windows.Controls;

namespace QBProActiveView.DashBoard.ViewModel
{
    public class DashboardViewModel
    {
    }
}
