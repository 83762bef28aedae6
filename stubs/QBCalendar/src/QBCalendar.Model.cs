// Stands in for the calendar screen (QBCalendar) (namespace QBCalendar.Model): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives; only the members 040 calls.
using System;

namespace QBCalendar.Model
{
    /// <summary>A transaction the host hands to the calendar (entered or due on a day), as the host's texts.</summary>
    public class QBTransaction
    {
        /// <summary>"TRUE" once the transaction carries its id (QBUniqueID), else "FALSE".</summary>
        public string IsValidStr
        {
            get { return string.IsNullOrEmpty(QBUniqueID) ? "FALSE" : "TRUE"; }
        }

        /// <summary>"TRUE": the managed object exists (the bridge answers "FALSE" itself when none is attached).</summary>
        public string ObjectConstructedStr
        {
            get { return "TRUE"; }
        }

        public string TxnTypeStr { get; set; }

        public string QBUniqueID { get; set; }

        public string ReferenceNumber { get; set; }

        public string FullName { get; set; }

        public string Notes { get; set; }

        public string Amount { get; set; }

        public string BalanceRemaining { get; set; }

        public string Contact { get; set; }

        public string TxnDateStr { get; set; }

        public string DueDateStr { get; set; }

        public string PaidStr { get; set; }

        public string MemoString { get; set; }

        public string QtyBuiltString { get; set; }

        public string AccountName { get; set; }

        public string AccountTo { get; set; }
    }
}
