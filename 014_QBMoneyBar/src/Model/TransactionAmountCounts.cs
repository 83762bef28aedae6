/*
 * Holds the amount text and count for each of the six income tracker blocks as field pairs behind
 * properties that raise a change notice, so a view bound to them refreshes when a caller sets any
 * one. Each amount starts as "0.00" and each count as 0, the same values InitializeBlockData
 * writes back, so a new object and a reset one look the same to the view.
 */
using ManagedCommon.BusienssObjects;

namespace QBMoneyBar.Model
{
    /// <summary>
    /// Amount (en-US "N" text) and count of each income tracker block; the view binds to them.
    /// </summary>
    public class TransactionAmountCounts : BusinessBase
    {
        /// <summary>
        /// Amounts are kept as ready-made text, not numbers, so callers format before setting and
        /// nothing here adds, compares or parses them.
        /// </summary>
        private string _estimateAmount = "0.00";
        private int _estimateCount;

        public string EstimateAmount
        {
            get { return _estimateAmount; }
            // Every setter notifies on each assignment, even when the value is unchanged, and
            // passes the property's name as text, so renaming a property means changing its string
            // too.
            set { _estimateAmount = value; NotifyPropertyChanged("EstimateAmount"); }
        }

        public int EstimateCount
        {
            get { return _estimateCount; }
            set { _estimateCount = value; NotifyPropertyChanged("EstimateCount"); }
        }

        private string _salesOrderAmount = "0.00";
        private int _salesOrderCount;

        public string SalesOrderAmount
        {
            get { return _salesOrderAmount; }
            set { _salesOrderAmount = value; NotifyPropertyChanged("SalesOrderAmount"); }
        }

        public int SalesOrderCount
        {
            get { return _salesOrderCount; }
            set { _salesOrderCount = value; NotifyPropertyChanged("SalesOrderCount"); }
        }

        private string _timeAndExpenseAmount = "0.00";
        private int _timeAndExpenseCount;

        public string TimeAndExpenseAmount
        {
            get { return _timeAndExpenseAmount; }
            set { _timeAndExpenseAmount = value; NotifyPropertyChanged("TimeAndExpenseAmount"); }
        }

        public int TimeAndExpenseCount
        {
            get { return _timeAndExpenseCount; }
            set { _timeAndExpenseCount = value; NotifyPropertyChanged("TimeAndExpenseCount"); }
        }

        private string _invoiceAmount = "0.00";
        private int _invoiceCount;

        public string InvoiceAmount
        {
            get { return _invoiceAmount; }
            set { _invoiceAmount = value; NotifyPropertyChanged("InvoiceAmount"); }
        }

        public int InvoiceCount
        {
            get { return _invoiceCount; }
            set { _invoiceCount = value; NotifyPropertyChanged("InvoiceCount"); }
        }

        private string _overDueInvoicesAmount = "0.00";
        private int _overDueInvoicesCount;

        public string OverDueInvoicesAmount
        {
            get { return _overDueInvoicesAmount; }
            set { _overDueInvoicesAmount = value; NotifyPropertyChanged("OverDueInvoicesAmount"); }
        }

        public int OverDueInvoicesCount
        {
            get { return _overDueInvoicesCount; }
            set { _overDueInvoicesCount = value; NotifyPropertyChanged("OverDueInvoicesCount"); }
        }

        private string _paiditemAmount = "0.00";
        private int _paidItemCount;

        /// <summary>
        /// The lower-case i in PaiditemAmount differs from PaidItemCount; bindings and the notice
        /// text must use each spelling as it stands.
        /// </summary>
        public string PaiditemAmount
        {
            get { return _paiditemAmount; }
            set { _paiditemAmount = value; NotifyPropertyChanged("PaiditemAmount"); }
        }

        public int PaidItemCount
        {
            get { return _paidItemCount; }
            set { _paidItemCount = value; NotifyPropertyChanged("PaidItemCount"); }
        }

        /// <summary>Sets every block back to no transactions.</summary>
        public void InitializeBlockData()
        {
            // Each assignment goes through its property rather than its field, so one reset raises
            // twelve separate notices, one per property, and bound blocks show zero again.
            EstimateAmount = "0.00";
            EstimateCount = 0;
            SalesOrderAmount = "0.00";
            SalesOrderCount = 0;
            TimeAndExpenseAmount = "0.00";
            TimeAndExpenseCount = 0;
            InvoiceAmount = "0.00";
            InvoiceCount = 0;
            OverDueInvoicesAmount = "0.00";
            OverDueInvoicesCount = 0;
            PaiditemAmount = "0.00";
            PaidItemCount = 0;
        }
    }
}
