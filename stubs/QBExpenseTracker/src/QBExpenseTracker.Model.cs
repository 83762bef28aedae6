// Stands in for the expense tracker screens (QBExpenseTracker) (namespace QBExpenseTracker.Model): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. Declarations only so far; the members 040 calls come next.
using System;
using System.Windows;
using System.Windows.Controls;

namespace QBExpenseTracker.Model
{
    public class QBExpenseTrackerDataRepository
    {
    }
}
