// Stands in for the transaction history panel (TxnHistory) (namespace TxnHistory.UI.View): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. Declarations only so far; the members 040 calls come next.
using System;
using System.Windows;
using System.Windows.Controls;

namespace TxnHistory.UI.View
{
    public class TxnHistoryUserControl : UserControl
    {
    }
}
