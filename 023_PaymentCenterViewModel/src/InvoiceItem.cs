using System.Globalization;

namespace PaymentCenter.ViewModel
{
    /// <summary>
    /// One open invoice of a customer, as the host hands it (all values are the host's strings).
    /// Id is the invoice's record number, the one the e-mail commands list.
    /// </summary>
    public class InvoiceItem : BaseItem
    {
        // New invoices start checked, as the view model's "select all" box does.
        private bool _SelectedInMassEmail = true;

        public InvoiceItem(string id, string txnType, string createDate, string dueDate, string aging, string openBalance, string number)
        {
            Id = id;
            TxnType = txnType;
            CreateDate = createDate;
            DueDate = dueDate;
            Aging = aging;
            OpenBalance = openBalance;
            Number = number;
        }

        public string Id { get; private set; }
        public string TxnType { get; private set; }
        public string CreateDate { get; private set; }
        public string DueDate { get; private set; }
        public string Aging { get; private set; }
        public string OpenBalance { get; private set; }
        public string Number { get; private set; }

        public bool SelectedInMassEmail
        {
            get { return _SelectedInMassEmail; }
            set
            {
                if (_SelectedInMassEmail != value)
                {
                    _SelectedInMassEmail = value;
                    NotifyPropertyChanged("SelectedInMassEmail");
                }
            }
        }

        /// <summary>
        /// Days past due (0 when the host's text is no whole number).
        /// </summary>
        public int AgingInDays
        {
            get
            {
                int days;
                return int.TryParse(Aging, NumberStyles.Integer, CultureInfo.CurrentCulture, out days) ? days : 0;
            }
        }

        public double OpenBalanceInDouble
        {
            get { return PaymentItem.ParseAmount(OpenBalance); }
        }
    }
}
