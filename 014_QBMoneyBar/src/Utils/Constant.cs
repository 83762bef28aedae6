/*
 * Defines the numeric usage-event codes for the income tracker's blocks, buttons, combo boxes and
 * create actions. Tracking.TrackEvent casts a code to ulong and hands it to the native
 * TrackFormObjEvent.
 */
namespace QBMoneyBar.Utils
{
    public class Constant
    {
        /// <summary>
        /// The underlying type is ulong, matching the extern parameter, so the cast in
        /// Tracking.TrackEvent keeps the value unchanged.
        /// </summary>
        public enum TrackingCode : ulong
        {
            IncomeTracker_Loaded = 0x97,
            EstimateBlock_Clicked = 0x98,
            InvoiceBlock_Clicked = 0x99,
            SalesOrderBlock_Clicked = 0x9A,
            OverdueBlock_Clicked = 0x9B,
            PaidBlock_Clicked = 0x9C,
            BatchActionInvoiceButton_Clicked = 0x9D,
            ActionButton_Clicked = 0x9E,
            BatchActionCreditMemoButton_Clicked = 0x9F,
            BatchActionSalesOrderButton_Clicked = 0xA0,
            BatchActionSalesReceiptButton_Clicked = 0xA1,
            BatchActionButton_Clicked = 0xA2,
            ShowAllButton_Clicked = 0xA3,
            CustomerComboBox_Clicked = 0xA4,
            TypeComboBox_Clicked = 0xA5,
            StatusComboBox_Clicked = 0xA6,
            DateFilterComboBox_Clicked = 0xA7,
            IndividualPrint_Clicked = 0xA8,
            IndividualEmail_Clicked = 0xA9,
            CreateInvoice_Clicked = 0xAA,
            CreateEstimate_Clicked = 0xAB,
            CreateSalesOrder_Clicked = 0xAC,
            CreateSalesReceipt_Clicked = 0xAD,
            CreateStatementCharges_Clicked = 0xAE,
            CreateReceivePayments_Clicked = 0xAF,
            CreateCreditMemo_Clicked = 0xB0,
            TransactionJournalFromIncomeTracker_Clicked = 0xB1,
            TransactionHistoryFromIncomeTracker_Clicked = 0xB2,
            /// <summary>
            /// The values are not contiguous: they jump from 0xB2 to 0xB8. A new member must use a
            /// value no other member has, or two events would report the same code.
            /// </summary>
            TimeAndExpenseBlock_Clicked = 0xB8,
            CustomizeGear_Clicked = 0xB9,
        }
    }
}
