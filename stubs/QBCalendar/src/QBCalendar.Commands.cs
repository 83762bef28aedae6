// Stands in for the calendar screen (QBCalendar) (namespace QBCalendar.Commands): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives; only the members 040 calls.
using System;
using QBCalendar.Model;

namespace QBCalendar.Commands
{
    /// <summary>Raised when the user opens a transaction from the calendar; the host opens its form.</summary>
    public class ExecutedCalendarCommandEventArgs : EventArgs
    {
        public ExecutedCalendarCommandEventArgs(QBTransaction transaction)
        {
            Transaction = transaction;
        }

        /// <summary>The transaction to open (the host finds it by TxnTypeStr and QBUniqueID).</summary>
        public QBTransaction Transaction { get; private set; }
    }
}
