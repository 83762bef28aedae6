/*
 * A view model for the new credit card dialog that holds one CreditCard being edited, the fixed
 * lists its pickers bind to, and an add command that runs a two-stage check. First
 * LocalValidateCreditCard lets the window check the form. If that passes, ValidateCreditCard lets
 * another subscriber check the card. NewCreditCardAdded is raised only when both report success.
 * Each stage gets fresh args, so a status set in one stage never carries into the next. Exceptions
 * in the command are traced and swallowed.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel; //for INotifyPropertyChanged
using ManagedCommon.Utils;
using ManagedCommon.Utils.Tracing;
namespace HBServiceEngine
{
    public class NewCreditCardViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raised order in AddNew: LocalValidateCreditCard, then ValidateCreditCard, then
        /// NewCreditCardAdded, each later one only if the one before set ValidationStatus to true.
        /// </summary>
        public event EventHandler<CreditCardEventArgs> NewCreditCardAdded;
        public event EventHandler<CreditCardEventArgs> ValidateCreditCard;
        public event EventHandler<CreditCardEventArgs> LocalValidateCreditCard;
        public ObservableCollection<string> CreditCardTypes { get; private set; }
        public ObservableCollection<string> CreditCardExpiryMonths { get; private set; }
        public ObservableCollection<string> CreditCardExpiryYears { get; private set; }
        public Command AddNewCreditCardCommand { get; private set; }
        
        /// <summary>
        /// The card starts with five empty strings; the constructor then fills in type, expiry
        /// month and expiry year.
        /// </summary>
        private CreditCard _newcreditCard = new CreditCard("", "", "", "","");
        public NewCreditCardViewModel()
        {
            AddNewCreditCardCommand = new Command(AddNew, true);
            CreditCardTypes = new ObservableCollection<string>();
            CreditCardTypes.Add("VISA");
            CreditCardTypes.Add("MasterCard");
            CreditCardTypes.Add("Discover");
            CreditCardTypes.Add("American Express");
            // Selecting index 0 of each list right after filling it gives a new card the defaults
            // "VISA", "01" and the first listed year, so the pickers start with a valid selection.
            this.NewCreditCard.Type = CreditCardTypes[0];

            CreditCardExpiryMonths = new ObservableCollection<string>();
            CreditCardExpiryMonths.Add("01");
            CreditCardExpiryMonths.Add("02");
            CreditCardExpiryMonths.Add("03");
            CreditCardExpiryMonths.Add("04");
            CreditCardExpiryMonths.Add("05");
            CreditCardExpiryMonths.Add("06");
            CreditCardExpiryMonths.Add("07");
            CreditCardExpiryMonths.Add("08");
            CreditCardExpiryMonths.Add("09");
            CreditCardExpiryMonths.Add("10");
            CreditCardExpiryMonths.Add("11");
            CreditCardExpiryMonths.Add("12");
            this.NewCreditCard.ExpiryMonth = CreditCardExpiryMonths[0];

            // A fixed list of eight years; its first entry becomes the default expiry year.
            CreditCardExpiryYears = new ObservableCollection<string>();
            CreditCardExpiryYears.Add("2013");
            CreditCardExpiryYears.Add("2014");
            CreditCardExpiryYears.Add("2015");
            CreditCardExpiryYears.Add("2016");
            CreditCardExpiryYears.Add("2017");
            CreditCardExpiryYears.Add("2018");
            CreditCardExpiryYears.Add("2019");
            CreditCardExpiryYears.Add("2020");
            this.NewCreditCard.ExpiryYear = CreditCardExpiryYears[0];
        }
        /// <summary>
        /// The setter raises no PropertyChanged, so bindings see a replaced card only if
        /// NotifyPropertyChanged("NewCreditCard") is called separately.
        /// </summary>
        public CreditCard NewCreditCard
        {
            get
            {
                return this._newcreditCard;
            }
            set
            {
                this._newcreditCard = value;
            }
        }
     

        public virtual void NotifyPropertyChanged(String propertyName)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The win command parameter is ignored. All three args objects wrap the same CreditCard
        /// instance, so handlers see the values bound from the form.
        /// </summary>
        private void AddNew(object win)
        {
            try
            {
                EventHandler<CreditCardEventArgs> localValidateCreditCard = this.LocalValidateCreditCard;
                CreditCardEventArgs localArgs = new CreditCardEventArgs(this._newcreditCard);
                if (localValidateCreditCard != null)
                {
                    localValidateCreditCard(this, localArgs);
                } 

                
                // Stage one gate: if no window handler is attached, ValidationStatus stays false
                // and the method returns silently.
                if (!localArgs.ValidationStatus)
                {
                    return;
                }

                // Stage two, the outside check, starts from a new args object with
                // ValidationStatus false, so the local result does not count here.
                EventHandler<CreditCardEventArgs> temp = ValidateCreditCard;
                CreditCardEventArgs args = new CreditCardEventArgs(this._newcreditCard);
                if (temp != null)
                {
                    temp(this, args);
                }
                // Without a ValidateCreditCard subscriber this stays false, so the card is never
                // reported as added even after passing the local checks.
                if (args.ValidationStatus)
                {
                    EventHandler<CreditCardEventArgs> newCreditCardAdded = this.NewCreditCardAdded;
                    if (newCreditCardAdded != null)
                    {
                        CreditCardEventArgs receivedData = new CreditCardEventArgs(this._newcreditCard);
                        newCreditCardAdded(this, receivedData);

                       
                    }
                }
            }
            catch (Exception ex)
            {
                // Handler exceptions from any of the three events end here, so the dialog stays
                // open with no error shown.
                TraceMessage.Error("Error in AddNew : " + ex.ToString());
            }
            
        }

    }

    /// <summary>
    /// Carries the card and a ValidationStatus flag that a handler writes to answer the raiser.
    /// </summary>
    public class CreditCardEventArgs : EventArgs
    {
        public CreditCard _newcreditcard;
        public CreditCardEventArgs(CreditCard card)
        {
            _newcreditcard = card;
        }
        public bool ValidationStatus { get; set; }
        
    }
}
