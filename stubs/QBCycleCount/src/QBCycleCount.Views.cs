// Stands in for the cycle count widget (QBCycleCount) (namespace QBCycleCount.Views): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. OpenCycleCountWindow hosts this widget in the host's window
// through QB2WPFBridge; here it is an empty WPF control (the view model is in QBCycleCount.Viewmodels.cs).
using System;
using System.Windows;
using System.Windows.Controls;

namespace QBCycleCount.Views
{
    public class CycleCountWidget : UserControl
    {
    }
}
