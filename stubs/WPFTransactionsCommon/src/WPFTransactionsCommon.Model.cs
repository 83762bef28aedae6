// Stands in for the common transaction screen pieces (WPFTransactionsCommon) (namespace WPFTransactionsCommon.Model): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. 040 only hands a transaction entity to the host through a GC handle and calls none of its members.
using System;
using System.Windows;
using System.Windows.Controls;

namespace WPFTransactionsCommon.Model
{
    public class WPFTransactionEntity
    {
    }
}
