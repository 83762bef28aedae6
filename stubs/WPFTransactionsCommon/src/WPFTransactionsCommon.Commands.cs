// Stands in for the common transaction screen pieces (WPFTransactionsCommon) (namespace WPFTransactionsCommon.Commands): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives: the arguments the entity loaders hand the bridge's event classes.
using System;

namespace WPFTransactionsCommon.Commands
{
    /// <summary>
    /// Asks the host for the transactions dated from..to (the AllTransactionLoadCommand of a
    /// WPFEntityLoader). The host answers by setting the screen's MoneyBarXML and says through
    /// moreToLoad whether another batch follows; _entityType names one transaction type to load in
    /// full (partialLoad false) instead of all. Same shape as the money bar's load arguments.
    /// </summary>
    public class AllTransactionLoadCmdArgs : EventArgs
    {
        public DateTime fromDate;
        public DateTime toDate;
        public bool moreToLoad;
        public bool partialLoad = true;
        public string _entityType = string.Empty;

        public AllTransactionLoadCmdArgs(DateTime from, DateTime to)
        {
            fromDate = from;
            toDate = to;
        }
    }
}
