using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace PaymentCenter.ViewModel
{
    /// <summary>
    /// One customer row of the collections center, filled by the host through the bridge: the
    /// customer's contact data, its total balance and its open invoices. GroupTitle is the group the
    /// host put the customer in ("Overdue" or the almost-due group's title).
    /// </summary>
    public class PaymentItem : BaseItem
    {
        private const string kOverdueGroupTitle = "Overdue";

        private readonly ObservableCollection<InvoiceItem> _InvoiceItemCollection = new ObservableCollection<InvoiceItem>();
        private string _Title;
        private string _GroupTitle;
        private string _SubGroupTitle;
        private string _Name;
        private string _Phone;
        private string _Email;
        private string _TotalAmount;
        private string _TxnNotes;
        private long _CustRecNum;
        private bool _IsSelected;

        public string Title
        {
            get { return _Title; }
            set { _Title = value; NotifyPropertyChanged("Title"); }
        }

        public string GroupTitle
        {
            get { return _GroupTitle; }
            set { _GroupTitle = value; NotifyPropertyChanged("GroupTitle"); }
        }

        public string SubGroupTitle
        {
            get { return _SubGroupTitle; }
            set { _SubGroupTitle = value; NotifyPropertyChanged("SubGroupTitle"); }
        }

        public string Name
        {
            get { return _Name; }
            set { _Name = value; NotifyPropertyChanged("Name"); }
        }

        public string Phone
        {
            get { return _Phone; }
            set { _Phone = value; NotifyPropertyChanged("Phone"); }
        }

        public string Email
        {
            get { return _Email; }
            set { _Email = value; NotifyPropertyChanged("Email"); }
        }

        /// <summary>
        /// The customer's open balance as the host formats it.
        /// </summary>
        public string TotalAmount
        {
            get { return _TotalAmount; }
            set
            {
                _TotalAmount = value;
                NotifyPropertyChanged("TotalAmount");
                NotifyPropertyChanged("TotalAmountInDouble");
            }
        }

        public long CustRecNum
        {
            get { return _CustRecNum; }
            set { _CustRecNum = value; NotifyPropertyChanged("CustRecNum"); }
        }

        public string TxnNotes
        {
            get { return _TxnNotes; }
            set { _TxnNotes = value; NotifyPropertyChanged("TxnNotes"); }
        }

        public bool IsSelected
        {
            get { return _IsSelected; }
            set { _IsSelected = value; NotifyPropertyChanged("IsSelected"); }
        }

        public ObservableCollection<InvoiceItem> InvoiceItemCollection
        {
            get { return _InvoiceItemCollection; }
        }

        /// <summary>
        /// TotalAmount as a number, for sorting (0 when it does not parse).
        /// </summary>
        public double TotalAmountInDouble
        {
            get { return ParseAmount(TotalAmount); }
        }

        /// <summary>
        /// The aging of the customer's oldest invoice, in days (0 with no invoices).
        /// </summary>
        public int MaxAging
        {
            get { return _InvoiceItemCollection.Count == 0 ? 0 : _InvoiceItemCollection.Max(i => i.AgingInDays); }
        }

        public bool IsOverdue()
        {
            return GroupTitle == kOverdueGroupTitle;
        }

        public void AddInvoiceItem(string id, string txnType, string createDate, string dueDate, string aging, string openBalance, string number)
        {
            _InvoiceItemCollection.Add(new InvoiceItem(id, txnType, createDate, dueDate, aging, openBalance, number));
            NotifyPropertyChanged("MaxAging");
        }

        public bool DoesContainInvoiceItemByRecNum(string recNum)
        {
            return _InvoiceItemCollection.Any(i => i.Id == recNum);
        }

        public void UpdateBalanceSortingInInvoiceItemCollection(ListSortDirection direction)
        {
            SortInvoiceItems(i => i.OpenBalanceInDouble, direction);
        }

        public void UpdateAgingSortingInInvoiceItemCollection(ListSortDirection direction)
        {
            SortInvoiceItems(i => i.AgingInDays, direction);
        }

        /// <summary>
        /// Arguments of the host's e-mail command for this customer, in the form the mass e-mail
        /// uses for one customer: "type=O|A&amp;&lt;CustRecNum&gt;=&lt;invoice;...&gt;&amp;", all open invoices.
        /// </summary>
        public string GetQBCommandSendEmailArgStr()
        {
            string invoiceIds = string.Concat(_InvoiceItemCollection.Select(i => i.Id + ";"));
            return "type=" + (IsOverdue() ? "O" : "A") + "&" + CustRecNum.ToString(CultureInfo.InvariantCulture) + "=" + invoiceIds + "&";
        }

        /// <summary>
        /// The same arguments for the host's text-message command: the host texts the phone it has
        /// on record for CustRecNum.
        /// </summary>
        public string GetQBCommandSendTextMessageArgStr()
        {
            return GetQBCommandSendEmailArgStr();
        }

        /// <summary>
        /// Reorders the invoices in place (the collection stays the one the view is bound to).
        /// </summary>
        private void SortInvoiceItems<TKey>(Func<InvoiceItem, TKey> key, ListSortDirection direction)
        {
            List<InvoiceItem> sorted = direction == ListSortDirection.Ascending
                ? _InvoiceItemCollection.OrderBy(key).ToList()
                : _InvoiceItemCollection.OrderByDescending(key).ToList();
            for (int i = 0; i < sorted.Count; i++)
            {
                _InvoiceItemCollection.Move(_InvoiceItemCollection.IndexOf(sorted[i]), i);
            }
        }

        internal static double ParseAmount(string amount)
        {
            double value;
            return double.TryParse(amount, NumberStyles.Any, CultureInfo.CurrentCulture, out value) ? value : 0;
        }
    }
}
