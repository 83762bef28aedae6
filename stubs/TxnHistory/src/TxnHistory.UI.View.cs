// Stands in for the transaction history panel (TxnHistory) (namespace TxnHistory.UI.View): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. An empty WPF control keeping the transaction it shows.
using System;
using System.Windows;
using System.Windows.Controls;

namespace TxnHistory.UI.View
{
    public class TxnHistoryUserControl : UserControl
    {
        public TxnHistoryUserControl(uint txnId, int txnType)
        {
            TxnId = txnId;
            TxnType = txnType;
        }

        public uint TxnId { get; private set; }

        public int TxnType { get; private set; }
    }
}
