/*
 * Represents one income-side transaction row, such as an invoice, payment, estimate, sales order
 * or journal entry, for display in a grid. Raw values sit in fields, and each *AsString wrapper
 * formats the value or parses text through the converter utilities, falling back to MinValue, null
 * or 0 when the text does not parse. Most flags compare Type.ToUpper() with fixed labels, and the
 * Type setter rewrites "Credit Memo" to "Credit Note" for UK, so the credit checks accept both
 * labels. The AmountDue setter reads Type and Paid, so those two must be assigned first. Selecting
 * a row calls the repository's HeaderCheckBoxSync, and ActionItems builds a new menu on each read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using QBMoneyBar.Utils;
using ManagedCommon.Utils;

namespace QBMoneyBar.Model
{
    /// <summary>
    /// Holds an income transaction
    /// </summary>
    public class QBAllIncomeTransactionEntity : INotifyPropertyChanged
    {
        /// <summary>
        /// The Type setter uses this to look up the country, and GetActionItems uses it to check
        /// whether sales orders are enabled.
        /// </summary>
        private ManagedCommon.Utils.ProxyToQb _proxyToQb = new ManagedCommon.Utils.ProxyToQb();
        private int _TransId;
        private DateTime _Date;
        private string _Type;
        private string _UnAppliedPaymentsConverter;
        private string _Num;
        private bool _NoPost;
        private string _Name;
        private DateTime? _DueDate;
        private Decimal _AmountDue;
        private Decimal _UnAppliedPayment;
        private Decimal _Total;
        private string _Status;
        private string _SentStatus;
        private bool _isselected;
        private bool _isAccntRecievable;
        private string _Paid;
        private int? _Aging;
        private string _Memo;
        private string _Phonenumber;
        private bool _isActive;
        private string _EmailId;
        private bool _isFullyInvoiced;
        private Decimal _time;
        private decimal _expense;
        private decimal _mileage;
        private decimal _items;

        /// <summary>
        /// Type starts as an empty string, so the ToUpper comparisons in the flags work on a fresh
        /// instance. Date and DueDate both start at DateTime.MinValue rather than null, so
        /// DueDateAsString formats MinValue until a due date is assigned. Aging starts null. The
        /// boolean and time/expense/mileage/item fields keep their default false and 0.
        /// </summary>
        public QBAllIncomeTransactionEntity()
        {
            _TransId = 0;
            _Date = DateTime.MinValue;
            _Type = String.Empty;
            _Num = String.Empty;
            _UnAppliedPaymentsConverter = String.Empty;
            _NoPost = false;
            _Name = String.Empty;
            _DueDate = DateTime.MinValue;
            _AmountDue = 0;
            _UnAppliedPayment = 0;
            _Total = 0;
            _Status = String.Empty;
            _SentStatus = String.Empty;
            _Paid = String.Empty;
            _Aging = null;
            _Memo = String.Empty;
            _Phonenumber = String.Empty;
            _EmailId = string.Empty;
        }

        /// <summary>
        /// TXN ID
        /// </summary>
        public int TransId
        {
            get
            {
                return _TransId;
            }
            set
            {
                _TransId = value;
            }
        }

        /// <summary>
        /// Account Recievable
        /// </summary>
        public bool IsAccntRecievable
        {
            get
            {
                return _isAccntRecievable;
            }
            // Only a General Journal row keeps the value passed in; any other Type forces false.
            // For example, Type "General Journal" upper-cases to "GENERAL JOURNAL", matches, and
            // stores true; Type "Invoice" stores false. Type must therefore be set, and be
            // non-null, before this property.
            set
            {
                var gjRow = Type.ToUpper() == getTransactionString(TxnTypes.GeneralJournal);
                if (gjRow)
                {
                    _isAccntRecievable = value;
                }
                else
                {
                    _isAccntRecievable = false;
                }

            }
        }

        /// <summary>
        /// Date
        /// </summary>
        public DateTime Date
        {
            get
            {
                return _Date;
            }
            set
            {
                _Date = value;
            }
        }

        public DateTime? Txndate 
        { 
            // Date is never null, so the practical effect is to turn the MinValue placeholder into
            // null. That placeholder comes from the constructor or from a DateAsString value that
            // failed to parse. A bound column therefore shows a blank cell instead of the minimum
            // date.
            get 
            { 
                DateTime? dt = Date;
                if ((dt==null) ||(dt == DateTime.MinValue))
                {
                    dt = null;
                }
                return dt;
            }
        }

        /// <summary>
        /// GeneralJournal and TimeAndExpense are the only Type values matched through this enum;
        /// all other labels are compared as literals.
        /// </summary>
        public enum TxnTypes
        {
            GeneralJournal = 0,
            TimeAndExpense
        };

        public string getTransactionString(TxnTypes types)
        {
            // The returned labels are upper case because every caller compares them against
            // Type.ToUpper().
            switch (types)
            {
                case TxnTypes.GeneralJournal:
                    return "GENERAL JOURNAL";
                case TxnTypes.TimeAndExpense:
                    return "TIME & EXPENSE";
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Date Time As String
        /// </summary>
        public string DateAsString
        {
            get
            {
                return DateTimeConverterUtil.Convert(_Date);
            }
            set
            {
                // Text that cannot be parsed sets Date to MinValue, which Txndate then reports as
                // null. The input is parsed twice, once for the check and once for the value.
                _Date = (DateTimeConverterUtil.TryParse(value).HasValue) ? DateTimeConverterUtil.TryParse(value).Value : DateTime.MinValue;
            }
        }

        /// <summary>
        /// Type
        /// </summary>
        public string Type
        {
            get
            {
                return _Type;
            }
            set
            {

                // The country is looked up on every assignment. Only the exact-case string "Credit
                // Memo" is rewritten, which is why the credit-memo checks elsewhere test for both
                // "CREDIT MEMO" and "CREDIT NOTE".
                if (_proxyToQb.IsCountryUK() && value == "Credit Memo")
                {
                    _Type = "Credit Note";
                }
                else
                {
                    _Type = value;
                }
            }
        }

        /// <summary>
        /// Unapplied Payment Converter
        /// </summary>
        public string UnAppliedPaymentsConverter
        {
            get
            {
                return _UnAppliedPaymentsConverter;
            }
            set
            {
                _UnAppliedPaymentsConverter = value;
            }
        }

        /// <summary>
        /// Num
        /// </summary>
        public string Num
        {
            get
            {
                return _Num;
            }
            set
            {
                _Num = value;
            }
        }

        /// <summary>
        /// No Post
        /// </summary>
        public bool NoPost
        {
            get
            {
                return _NoPost;
            }
            set
            {
                _NoPost = value;
            }
        }

        /// <summary>
        /// Name
        /// </summary>
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }

        /// <summary>
        /// Due Date
        /// </summary>
        public DateTime? DueDate
        {
            get
            {
                return _DueDate;
            }
            set
            {
                _DueDate = value;
            }
        }

        /// <summary>
        /// Due Date As String
        /// </summary>
        public string DueDateAsString
        {
            get
            {
                // A missing due date is shown as an empty string rather than as a formatted
                // default date.
                return _DueDate.HasValue ? DateTimeConverterUtil.Convert(_DueDate.Value) : String.Empty;
            }
            set
            {
                // Unlike DateAsString, text that cannot be parsed clears the due date to null
                // instead of storing MinValue.
                if (DateTimeConverterUtil.TryParse(value).HasValue)
                {
                    _DueDate = DateTimeConverterUtil.TryParse(value).Value;
                }
                else
                {
                    _DueDate = null;
                }
            }
        }

        /// <summary>
        /// Amount Due
        /// </summary>
        public Decimal AmountDue
        {
            get
            {
                // For an unpaid payment, where Paid is exactly "false", the getter forces the
                // amount negative and writes it back to the field. For example, 150 becomes -150,
                // and -150 stays -150, so repeated reads give the same result.
                if ((Type == "Payment") && (Paid == "false"))
                {
                    _AmountDue = -(Math.Abs(_AmountDue));
                }
                return _AmountDue;
            }
            set
            {
                // UnAppliedPayment is reset to 0 first, so a row that is no longer an unpaid
                // payment drops any earlier unapplied amount. For an unpaid payment, the raw
                // value, not the negated one, is copied into UnAppliedPayment and the label
                // becomes "Unapplied Payments"; any other row takes its current Type as the label.
                // Because both checks read Type and Paid, assigning AmountDue before them
                // classifies the row by their earlier values.
                _AmountDue = value;
                UnAppliedPayment = 0;
                if ((Type == "Payment") && (Paid == "false"))
                {
                    UnAppliedPayment = value;
                    UnAppliedPaymentsConverter = "Unapplied Payments";
                }
                else
                    UnAppliedPaymentsConverter = _Type;
            }
        }

        /// <summary>
        /// Unapplied Payment
        /// </summary>
        public Decimal UnAppliedPayment
        {
            get
            {
                return _UnAppliedPayment;
            }
            set
            {
                _UnAppliedPayment = value;

            }
        }
        /// <summary>
        /// Amount Due As String
        /// </summary>
        public string AmountDueAsString
        {
            get
            {
                return DecimalConverterUtil.Convert(AmountDue);
            }
            set
            {
                // The value goes through the AmountDue setter rather than the field, so text that
                // cannot be parsed becomes 0 and still updates the unapplied-payment values.
                AmountDue = (DecimalConverterUtil.TryParse(value).HasValue) ? DecimalConverterUtil.TryParse(value).Value : 0;
            }
        }

        /// <summary>
        /// Total
        /// </summary>
        public Decimal Total
        {
            get
            {
                return _Total;
            }
            set
            {
                _Total = value;
            }
        }

        /// <summary>
        /// Total As String
        /// </summary>
        public string TotalAsString
        {
            get
            {
                return DecimalConverterUtil.Convert(_Total);
            }
            set
            {
                // This writes the field directly, so text that cannot be parsed gives a Total of
                // 0.
                _Total = (DecimalConverterUtil.TryParse(value).HasValue) ? DecimalConverterUtil.TryParse(value).Value : 0;
            }
        }

        /// <summary>
        /// Status
        /// </summary>
        public string Status
        {
            get
            {
                return _Status;
            }
            set
            {
                _Status = value;
            }
        }

        /// <summary>
        /// Aging
        /// </summary>
        public int? Aging
        {
            get
            {
                return _Aging;
            }
            set
            {
                _Aging = value;
            }
        }

        /// <summary>
        /// Aging As String
        /// </summary>
        public string AgingAsString
        {
            get
            {
                // A null Aging is boxed as a null object, for which Convert.ToString returns an
                // empty string, so rows without an aging value show a blank cell.
                return Convert.ToString(_Aging);
            }
            set
            {
                _Aging = IntConverter.TryParse(value);
            }
        }

        /// <summary>
        /// Memo
        /// </summary>
        public string Memo
        {
            get
            {
                return _Memo;
            }
            set
            {
                _Memo = value;
            }
        }

        /// <summary>
        /// PhoneNumber
        /// </summary>
        public string PhoneNumber
        {
            get
            {
                return _Phonenumber;
            }
            set
            {
                _Phonenumber = value;
            }
        }  

        /// <summary>
        /// Email
        /// </summary>
        public string Email
        {
            get
            {
                return _EmailId;
            }
            set
            {
                _EmailId = value;
            }
        }

        /// <summary>
        /// Time
        /// </summary>
        public decimal Time
        {
            get
            {
                return _time;
            }
            set
            {
                _time = value;
            }
        }

        public string TimeAsString
        {
            set
            {
                // The same pattern holds for Expense, Mileage and Items below: text that cannot be
                // parsed becomes 0, and the getter formats the stored decimal.
                Time = (DecimalConverterUtil.TryParse(value).HasValue) ? DecimalConverterUtil.TryParse(value).Value : 0;
            }
            get
            {                
                return DecimalConverterUtil.Convert(Time);
            }                 
        }

        /// <summary>
        /// Expense
        /// </summary>
        public decimal Expense
        {
            get
            {
                return _expense;
            }
            set
            {
                _expense = value;
            }
        }

        public string ExpenseAsString
        {
            set
            {
                Expense = (DecimalConverterUtil.TryParse(value).HasValue) ? DecimalConverterUtil.TryParse(value).Value : 0;
            }
            get
            {
                return DecimalConverterUtil.Convert(Expense);
            }
        }
                
        /// <summary>
        /// Mileage
        /// </summary>
        public decimal Mileage
        {
            get
            {
                return _mileage;
            }
            set
            {
                _mileage = value;
            }
        }

        public string MileageAsString
        {
            set
            {
                Mileage = (DecimalConverterUtil.TryParse(value).HasValue) ? DecimalConverterUtil.TryParse(value).Value : 0;
            }
            get
            {                
                return DecimalConverterUtil.Convert(Mileage);
            }
        }
        
        /// <summary>
        /// Items
        /// </summary>
        public decimal Items
        {
            get
            {
                return _items;
            }
            set
            {
                _items = value;
            }
        }

        public string ItemsAsString
        {
            set
            {
                Items = (DecimalConverterUtil.TryParse(value).HasValue) ? DecimalConverterUtil.TryParse(value).Value : 0;
            }
            get
            {
                return DecimalConverterUtil.Convert(Items);
            }
        }

        /// <summary>
        /// Invoice
        /// </summary>
        public bool IsInvoice
        {
            get 
            {
                // These type checks ignore case by upper-casing Type, but they still need an exact
                // spelling and no extra spaces.
                if (Type.ToUpper() == "INVOICE") return true;
                else return false; 
            }
        }

        /// <summary>
        /// Credit Memo
        /// </summary>
        public bool IsCreditMemo
        {
            get
            {
                // Both labels are accepted because the Type setter may store "Credit Note" for UK
                // in place of "Credit Memo".
                if (Type.ToUpper() == "CREDIT MEMO" || Type.ToUpper() == "CREDIT NOTE") return true;
                else return false;
            }
        }

        /// <summary>
        /// Statement Charges
        /// </summary>
        public bool IsStatementCharges
        {
            get
            {
                if (Type.ToUpper() == "STMT CHARGE") return true;
                else return false;
            }
        }

        /// <summary>
        /// General Journal
        /// </summary>
        public bool IsGeneralJournal
        {
            get
            {
                // This shares the label from getTransactionString, so it stays consistent with
                // IsAccntRecievable and GetActionItems.
                if (Type.ToUpper() == getTransactionString(TxnTypes.GeneralJournal)) return true;
                else return false;
            }
        }

        public bool IsTimeAndExpense
        {
            get
            {
                if (Type.ToUpper() == getTransactionString(TxnTypes.TimeAndExpense))
                    return true;
                else return false;
            }
        }

        /// <summary>
        /// Payment
        /// </summary>
        public bool IsPayment
        {
            get
            {
                if (Type.ToUpper() == "PAYMENT") return true;
                else return false;
            }
        }

        /// <summary>
        /// Action Items
        /// </summary>
        
        private System.Windows.Data.CollectionView GetActionItems()
        {
            // Builds a new list on each call, in display order, with "Select" first. The
            // sales-order setting is looked up on every call, although only estimates use it. A
            // Type that matches no branch, for example "Bill", returns an empty view.
            bool salesOrdersEnabled = _proxyToQb.IsSalesOrderEnabled();
            IList<string> actionList = new List<string>();
            if (Type.ToUpper() == "ESTIMATE")
            {
                actionList.Add("Select");
                actionList.Add("Convert to Invoice");
                // An estimate offers "Convert to Sales Order" only when the sales-order setting is
                // on.
                if (salesOrdersEnabled)
                {
                    actionList.Add("Convert to Sales Order");
                }
                actionList.Add("Mark as Inactive");
                actionList.Add("Print Row");
                actionList.Add("Email Row");
            }
            else if (Type.ToUpper() == "INVOICE")
            {                
                actionList.Add("Select");
                actionList.Add("Receive Payment");
                actionList.Add("Print Row");
                actionList.Add("Email Row");
            }
            else if ((Type.ToUpper() == "SALES RECEIPT") || (Type.ToUpper() == "PAYMENT") || (Type.ToUpper() == "CREDIT MEMO") || (Type.ToUpper() =="CREDIT NOTE"))
            {
                actionList.Add("Select");
                actionList.Add("Print Row");
                actionList.Add("Email Row");
            }
            else if (Type.ToUpper() == "STMT CHARGE")
            {
                actionList.Add("Select");
                actionList.Add("Print Row");
            }
            else if (Type.ToUpper() == getTransactionString(TxnTypes.GeneralJournal))
            {
                actionList.Add("Select");
                actionList.Add("Print Row");
            }
            else if (Type.ToUpper() == "SALES ORDER")
            {
                actionList.Add("Select");
                actionList.Add("Convert to Invoice");
                actionList.Add("Print Row");
                actionList.Add("Email Row");
            }
            else if (Type.ToUpper() == getTransactionString(TxnTypes.TimeAndExpense))
            {
                actionList.Add("Select");
                actionList.Add("Create Invoice");
                actionList.Add("Choose Billables");
            }
            // A new CollectionView is wrapped around the list on each call, so every read of
            // ActionItems returns a separate view object.
            return new System.Windows.Data.CollectionView(actionList);
        }

        /// <summary>
        /// Not cached; each binding read rebuilds the menu and queries the setting again. Because
        /// there is no setter, bindings refresh only through NotifyActionItemsOnSelectionChanged.
        /// </summary>
        public System.Windows.Data.CollectionView ActionItems
        {
            get
            {
                return GetActionItems();
            }
        }

        /// <summary>
        /// Is Selected
        /// </summary>
        public bool Isselected
        {
            get
            {
                return _isselected;
            }
            set
            {
                // The field is stored before HeaderCheckBoxSync is called, so the repository sees
                // this row's new state when it recomputes the header checkbox; the change
                // notification is raised after that.
                _isselected = value;
                QBMoneyBarDataRepository.Instance.HeaderCheckBoxSync();
                OnPropertyChanged("Isselected");
            }
        }

        /// <summary>
        /// Estimate
        /// </summary>
        public bool IsEstimate
        {
            get
            {
                if (Type.ToUpper() == "ESTIMATE")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Due Date Time
        /// </summary>
        public DateTime DueDateTime
        {
            get
            {
                // Invoices, credit memos or notes, statement charges and bills fall back to the
                // transaction Date when they have no due date; any other type gets the current
                // time. For example, an invoice dated 1 March with no due date returns 1 March.
                if ((Type.ToUpper() == "INVOICE") || (Type.ToUpper() == "CREDIT MEMO") || ((Type.ToUpper() == "STMT CHARGE")) || (Type.ToUpper() == "CREDIT NOTE") || (Type.ToUpper() == "BILL"))
                {
                    return (DueDate != null) ? DueDate.Value : Date;
                }
                else
                    return DateTime.Now;
            }
        }

        public DateTime DueDateTimeForInvoice
        {
            get
            {
                if ((Type.ToUpper() == "INVOICE"))
                {
                    // Unlike DueDateTime, an invoice with no due date falls back to the current
                    // time rather than to its transaction date.
                    return (DueDate != null) ? DueDate.Value : DateTime.Now;
                }
                else
                    return DateTime.Now;
            }
        }

        public DateTime DueDateTimeForCreditMemo
        {
            get
            {
                if (Type.ToUpper() == "CREDIT MEMO" || Type.ToUpper() == "CREDIT NOTE")
                {
                    // A credit memo or note with no due date also falls back to the current time.
                    return (DueDate != null) ? DueDate.Value : DateTime.Now;
                }
                else
                    return DateTime.Now;
            }
        }

        public DateTime DueDateTimeForStatementCharges
        {
            get
            {
                if ((Type.ToUpper() == "STMT CHARGE"))
                {
                    // A statement charge with no due date falls back to its transaction Date, as
                    // in DueDateTime.
                    return (DueDate != null) ? DueDate.Value : Date;
                }
                else
                    return DateTime.Now;
            }        
        }

        /// <summary>
        /// Sent Status
        /// </summary>
        public string SentStatus
        {
            get
            {
                return _SentStatus;
            }
            set
            {
                _SentStatus = value;
            }
        }


        /// <summary>
        /// Paid 
        /// </summary>
        public string Paid
        {
            get
            {
                return _Paid;
            }
            set
            {
                _Paid = value;
            }
        }

        /// <summary>
        /// Is Paid
        /// </summary>
        public bool Ispaid
        {
            get
            {
                // Only the exact lowercase string "true" counts as paid, so "True" or an empty
                // Paid gives false.
                if (Paid == "true")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public bool IsActive
        {
            get
            {
                return _isActive;
            }
            set
            {
                _isActive = value;
            }
        }

        public bool IsFullyInvoiced
        {
            get
            {
                return _isFullyInvoiced;
            }
            set
            {
                _isFullyInvoiced = value;
            }
        }

        public bool IsSalesReceipt
        {
            get
            {
                if (Type.ToUpper() == "SALES RECEIPT")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public bool IsRecievePayment
        {
            get
            {
                // This test is the same as IsPayment.
                if (Type.ToUpper() == "PAYMENT")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public bool IsSalesOrder
        {
            get
            {
                if (Type.ToUpper() == "SALES ORDER")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public DateTime TransactionDate
        {
            get
            {
                // Unlike Txndate, this returns MinValue as-is when no date was set.
                return Date;
            }
        }


    #region INotifyPropertyChanged Members

    /// <summary>
    /// PropertyChanged
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    #endregion

    /// <summary>
    /// When Property Changes
    /// </summary>
    /// <param name="propertyName"></param>
    protected void OnPropertyChanged(string propertyName)
    {
        // When no handler is attached the event is null, and the call does nothing.
        if (PropertyChanged != null)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Notify Action Items
    /// </summary>
    public void NotifyActionItemsOnSelectionChanged()
    {
        // ActionItems has no setter, so raising its change by hand is what makes bound menus
        // rebuild after the selection changes.
        OnPropertyChanged("ActionItems");
    }
    }
}
