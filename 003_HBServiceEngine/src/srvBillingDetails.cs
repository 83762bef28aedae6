using System.Collections.ObjectModel;

namespace HBServiceEngine
{
    /// <summary>The cards and bank accounts a purchase may be paid from, and the chosen ones.</summary>
    public class srvBillingDetails
    {
        public srvBillingDetails()
        {
            CreditCards = new ObservableCollection<CreditCard>();
            EChecks = new ObservableCollection<ECheck>();
        }

        public ObservableCollection<CreditCard> CreditCards { get; set; }

        public ObservableCollection<ECheck> EChecks { get; set; }

        public CreditCard SelectedCreditCard { get; set; }

        public ECheck SelectedECheck { get; set; }
    }

    /// <summary>
    /// Carries the billing details to the validators of a purchase; ValidationStatus starts false and
    /// the handlers set it.
    /// </summary>
    public class BillingDetailEventArgs : System.EventArgs
    {
        public BillingDetailEventArgs(srvBillingDetails billingDetails)
        {
            BillingDetails = billingDetails;
        }

        public srvBillingDetails BillingDetails { get; private set; }

        public bool ValidationStatus { get; set; }
    }
}
