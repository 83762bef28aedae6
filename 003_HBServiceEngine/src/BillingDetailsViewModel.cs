using System;
using System.ComponentModel;
using EISIntegration;
using ManagedCommon.Utils;
using ManagedCommon.Utils.Tracing;

namespace HBServiceEngine
{
    /// <summary>
    /// The payment side of a purchase (the BillingDetails window): the cards and bank accounts to pay
    /// from, the chosen method, and the service's order actions. A card added through the New Credit
    /// Card dialog goes first through the ValidateCreditCard subscribers (the service tokenizes it).
    /// </summary>
    public class BillingDetailsViewModel : INotifyPropertyChanged
    {
        public delegate void OnPlaceOrder();
        public delegate void OnEditOrder();
        public delegate void OnTryAgain();

        private PAYMENT_TYPE _paymentType = PAYMENT_TYPE.PAYMENT_TYPE_ECHECK;

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<CreditCardEventArgs> ValidateCreditCard;
        public event EventHandler<BillingDetailEventArgs> ValidateBillingProfile;

        public BillingDetailsViewModel()
        {
            BillingDetails = new srvBillingDetails();
            SupportedPaymentType = PAYMENT_TYPE.PAYMENT_TYPE_ECHECK_CC;
            AddNewCreditCardCommand = new Command(o => new NewCreditCard(CreateNewCreditCardViewModel()).ShowDialog(), true);
            AddNewECheckCommand = new Command(o => new NewBankAccount(CreateNewBankAccountViewModel()).ShowDialog(), true);
            PlaceOrderCommand = new Command(o => PlaceOrder(), true);
            EditOrderCommand = new Command(o => { if (MyEditOrder != null) MyEditOrder(); }, true);
        }

        public srvBillingDetails BillingDetails { get; private set; }

        public PAYMENT_TYPE SupportedPaymentType { get; set; }

        public PAYMENT_TYPE PaymentType
        {
            get { return _paymentType; }
            set { _paymentType = value; NotifyPropertyChanged("PaymentType"); }
        }

        public CreditCard SelectedCreditCard
        {
            get { return BillingDetails.SelectedCreditCard; }
            set { BillingDetails.SelectedCreditCard = value; NotifyPropertyChanged("SelectedCreditCard"); }
        }

        public ECheck SelectedECheck
        {
            get { return BillingDetails.SelectedECheck; }
            set { BillingDetails.SelectedECheck = value; NotifyPropertyChanged("SelectedECheck"); }
        }

        public OnPlaceOrder MyPlaceOrder { get; set; }

        public OnEditOrder MyEditOrder { get; set; }

        public OnTryAgain MyTryAgain { get; set; }

        public Command AddNewCreditCardCommand { get; private set; }

        public Command AddNewECheckCommand { get; private set; }

        public Command PlaceOrderCommand { get; private set; }

        public Command EditOrderCommand { get; private set; }

        public void AddNewCreditCard(CreditCard card)
        {
            BillingDetails.CreditCards.Add(card);
        }

        public void AddNewECheck(ECheck echeck)
        {
            BillingDetails.EChecks.Add(echeck);
        }

        /// <summary>
        /// The New Credit Card dialog's view model: its cards go through ValidateCreditCard, and an
        /// accepted card is added and chosen.
        /// </summary>
        public NewCreditCardViewModel CreateNewCreditCardViewModel()
        {
            NewCreditCardViewModel vm = new NewCreditCardViewModel();
            vm.ValidateCreditCard += (s, e) =>
            {
                EventHandler<CreditCardEventArgs> validate = ValidateCreditCard;
                if (validate != null)
                {
                    validate(this, e);
                }
            };
            vm.NewCreditCardAdded += (s, e) =>
            {
                AddNewCreditCard(e._newcreditcard);
                SelectedCreditCard = e._newcreditcard;
                PaymentType = PAYMENT_TYPE.PAYMENT_TYPE_CC;
            };
            return vm;
        }

        /// <summary>The New Bank Account dialog's view model: an accepted account is added and chosen.</summary>
        public NewBankAccountViewModel CreateNewBankAccountViewModel()
        {
            NewBankAccountViewModel vm = new NewBankAccountViewModel();
            vm.NewECheckAdded += (s, e) =>
            {
                AddNewECheck(e._echeck);
                SelectedECheck = e._echeck;
                PaymentType = PAYMENT_TYPE.PAYMENT_TYPE_ECHECK;
            };
            return vm;
        }

        /// <summary>Forgets the cards and bank accounts and the choice among them.</summary>
        public void Reset()
        {
            BillingDetails.CreditCards.Clear();
            BillingDetails.EChecks.Clear();
            SelectedCreditCard = null;
            SelectedECheck = null;
        }

        /// <summary>
        /// Adds the cards of the customer's EIS billing profiles (the host signs the customer in to
        /// EIS); the first becomes the chosen card when none is.
        /// </summary>
        public void FillEISCreditCardDetails()
        {
            try
            {
                EISCustomer customer = EISData.GetEISDataInstance().GetBillingProfile();
                if (customer == null)
                {
                    return;
                }
                foreach (EISCustBillingProfile profile in customer.BillingProfileList)
                {
                    EISCreditCardInfo info = profile.CreditCardInfo;
                    CreditCard card = new CreditCard(CardTypeName(info.AccountType), info.AccountNumber,
                        info.ExpirationMonth.ToString("00"), info.ExpirationYear.ToString(), info.AccountName);
                    card.CVV = info.CID;
                    AddNewCreditCard(card);
                }
                if (SelectedCreditCard == null && BillingDetails.CreditCards.Count > 0)
                {
                    SelectedCreditCard = BillingDetails.CreditCards[0];
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("Error in FillEISCreditCardDetails : " + e.ToString());
            }
        }

        /// <summary>
        /// Chooses the first bank account when none is chosen. The accounts come from the service (the
        /// app card's account) and the New Bank Account dialog; no other store of them is kept.
        /// </summary>
        public void FillBankAccountDetails()
        {
            if (SelectedECheck == null && BillingDetails.EChecks.Count > 0)
            {
                SelectedECheck = BillingDetails.EChecks[0];
            }
        }

        /// <summary>The ValidateBillingProfile subscribers must accept the details before the service places the order.</summary>
        private void PlaceOrder()
        {
            BillingDetailEventArgs args = new BillingDetailEventArgs(BillingDetails);
            EventHandler<BillingDetailEventArgs> validate = ValidateBillingProfile;
            if (validate != null)
            {
                validate(this, args);
            }
            if (args.ValidationStatus && MyPlaceOrder != null)
            {
                MyPlaceOrder();
            }
        }

        private static string CardTypeName(EISCreditCardInfo.CreditCardAccountType type)
        {
            switch (type)
            {
                case EISCreditCardInfo.CreditCardAccountType.MASTERCARD: return "MasterCard";
                case EISCreditCardInfo.CreditCardAccountType.AMEX: return "American Express";
                case EISCreditCardInfo.CreditCardAccountType.DISCOVER: return "Discover";
                default: return "VISA";
            }
        }

        public virtual void NotifyPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
