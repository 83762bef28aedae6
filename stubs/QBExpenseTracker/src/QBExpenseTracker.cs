// Stands in for the expense tracker screens (QBExpenseTracker) (namespace QBExpenseTracker): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. 040 only shows the view (through QB2WPFBridge) and calls none of its members.
using System;
using System.Windows;
using System.Windows.Controls;

namespace QBExpenseTracker
{
    public class QBExpenseTrackerView : UserControl
    {
    }
}
