// Stands in for LeftNavigationPane's alert transaction (namespace LeftNavigationPane.AlertsAndNotifications.Model): the
// data class the features bridge (040, Module1.8/Module1.9) hands to the alerts section; the host sets and reads its texts.
namespace LeftNavigationPane.AlertsAndNotifications.Model
{
    /// <summary>A transaction the host shows under alerts and notifications (due, overdue, ...), as the host's texts.</summary>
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

        /// <summary>The id of the name (customer, vendor, ...) the transaction is for.</summary>
        public string EntityID { get; set; }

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
