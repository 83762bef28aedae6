/*
 * Keeps three invoice summaries (open, overdue and paid), each holding a count and an amount, and
 * turns them into display strings for the home page income tracker. Initialize reads six saved
 * preference values through Utils.QBProxy and copies them into the summaries, so the previous
 * session's figures can show before any query completes. SetContinuationTask first writes changed,
 * non-zero current values back to preferences, then hands the query task to the summary chosen by
 * its QueryView and registers that summary's GetData with the repository. All three summaries
 * report changes to one handler, which raises notifications for the derived display properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Threading.Tasks;
using HomePageInsights.DataAccess;
using HomePageInsights.Resources;

namespace HomePageInsights.Model
{
    using System.Globalization;

    /// <summary>
    /// Contains all the data on the income tracker that would be used to display in the home page insights tab
    /// </summary>
    public class IncomeTrackerModel : BaseModel
    {
        #region Private Variables
        // preserved states.
        private int _prevSessionOpenInvoiceCount;
        /// <summary>
        /// Filled only by LoadPreservedState and then used by PreserveCurrentState as the baseline
        /// for deciding whether a value has changed.
        /// </summary>
        private int _prevSessionOverdueInvoiceCount;
        private int _prevSessionPaidInvoiceCount;
        private decimal _prevSessionOpenInvoiceAmount;
        private decimal _prevSessionOverdueInvoiceAmount;
        private decimal _prevSessionPaidInvoiceAmount;
        /// <summary>
        /// Preference keys for reading and writing the saved values. Each key is used exactly as
        /// written, capitalization included, so renaming one means values already saved under the
        /// old key are no longer read back.
        /// </summary>
        private readonly string OpenInvoiceCountString = "OpenInvoiceCountString";
        private readonly string OverdueInvoiceCountString = "OverdueInvoiceCountString";
        private readonly string PaidInvoiceCountString = "PaidInvoiceCountString";
        private readonly string OpenInvoiceAmountString = "OpenInvoiceAmountString";
        private readonly string OverdueInvoiceAmountString = "OverdueInvoiceAmountString";
        private readonly string PaidInvoiceAmountString = "PaidInvoiceAMountString";
        #endregion Private Variables

        #region Ux Requirements

        /// <summary>
        /// Writes each current count and amount to preferences, but only when it differs from the
        /// value loaded at Initialize and is not zero.
        /// </summary>
        private void PreserveCurrentState()
        {
            // Zero is never written, so a stored non-zero value survives a session whose data is
            // empty: with a saved count of 5 and a current count of 0, nothing is written and the
            // next session still loads 5.
            if (this._prevSessionOpenInvoiceCount != this.IncomeTrackerOpenInvoiceData.Count && this.IncomeTrackerOpenInvoiceData.Count != 0)
            {
                // Invariant culture gives plain digits that Convert.ToInt32 in LoadPreservedState
                // parses back; the trailing false is the same flag the matching read passes.
                Utils.QBProxy.WritePreferencesToQB(this.OpenInvoiceCountString, this.IncomeTrackerOpenInvoiceData.Count.ToString(CultureInfo.InvariantCulture), false);
            }
            if (this._prevSessionOverdueInvoiceCount != this.IncomeTrackerOverdueInvoiceData.Count && this.IncomeTrackerOverdueInvoiceData.Count != 0)
            {
                Utils.QBProxy.WritePreferencesToQB(this.OverdueInvoiceCountString, this.IncomeTrackerOverdueInvoiceData.Count.ToString(CultureInfo.InvariantCulture), false);
            }

            if (this._prevSessionPaidInvoiceCount != this.IncomeTrackerPaidInvoiceData.Count && IncomeTrackerPaidInvoiceData.Count != 0)
            {
                Utils.QBProxy.WritePreferencesToQB(this.PaidInvoiceCountString, this.IncomeTrackerPaidInvoiceData.Count.ToString(CultureInfo.InvariantCulture), false);
            }
            // Amounts are written with the invariant culture so that 1234.5m is stored as
            // "1234.5", which Convert.ToDecimal with the invariant culture reads back exactly,
            // whatever the user's regional settings.
            if (this._prevSessionOpenInvoiceAmount != this.IncomeTrackerOpenInvoiceData.Amount && this.IncomeTrackerOpenInvoiceData.Amount != 0.0m)
            {
                Utils.QBProxy.WritePreferencesToQB(this.OpenInvoiceAmountString, this.IncomeTrackerOpenInvoiceData.Amount.ToString(CultureInfo.InvariantCulture), false);
            }
            if (this._prevSessionOverdueInvoiceAmount != this.IncomeTrackerOverdueInvoiceData.Amount && this.IncomeTrackerOverdueInvoiceData.Amount != 0.0m)
            {
                Utils.QBProxy.WritePreferencesToQB(this.OverdueInvoiceAmountString, this.IncomeTrackerOverdueInvoiceData.Amount.ToString(CultureInfo.InvariantCulture), false);
            }
            if (this._prevSessionPaidInvoiceAmount != this.IncomeTrackerPaidInvoiceData.Amount && this.IncomeTrackerPaidInvoiceData.Amount != 0.0m)
            {
                Utils.QBProxy.WritePreferencesToQB(this.PaidInvoiceAmountString, this.IncomeTrackerPaidInvoiceData.Amount.ToString(CultureInfo.InvariantCulture), false);
            }
        }       

        /// <summary>
        /// Loads the previous state
        /// </summary>
        private void LoadPreservedState()
        {
            // An empty result is mapped to "0", so a preference that was never saved loads as
            // zero. Any other text that is not a number makes Convert throw FormatException, and
            // that exception is not caught here.
            string preservedDataString = Utils.QBProxy.ReadPreferencesFromQB(this.OpenInvoiceCountString, false);
            preservedDataString = preservedDataString == string.Empty ? "0" : preservedDataString;
            this._prevSessionOpenInvoiceCount = Convert.ToInt32(preservedDataString);

            preservedDataString = Utils.QBProxy.ReadPreferencesFromQB(this.OverdueInvoiceCountString, false);
            preservedDataString = preservedDataString == string.Empty ? "0" : preservedDataString;
            this._prevSessionOverdueInvoiceCount = Convert.ToInt32(preservedDataString);

            preservedDataString = Utils.QBProxy.ReadPreferencesFromQB(this.PaidInvoiceCountString, false);
            preservedDataString = preservedDataString == string.Empty ? "0" : preservedDataString;
            this._prevSessionPaidInvoiceCount = Convert.ToInt32(preservedDataString);

            preservedDataString = Utils.QBProxy.ReadPreferencesFromQB(this.OpenInvoiceAmountString, false);
            preservedDataString = preservedDataString == string.Empty ? "0" : preservedDataString;
            // Decimal values are parsed with the invariant culture to match how
            // PreserveCurrentState formats them.
            this._prevSessionOpenInvoiceAmount = Convert.ToDecimal(preservedDataString, CultureInfo.InvariantCulture);

            preservedDataString = Utils.QBProxy.ReadPreferencesFromQB(this.OverdueInvoiceAmountString, false);
            preservedDataString = preservedDataString == string.Empty ? "0" : preservedDataString;
            this._prevSessionOverdueInvoiceAmount = Convert.ToDecimal(preservedDataString, CultureInfo.InvariantCulture);

            preservedDataString = Utils.QBProxy.ReadPreferencesFromQB(this.PaidInvoiceAmountString, false);
            preservedDataString = preservedDataString == string.Empty ? "0" : preservedDataString;
            this._prevSessionPaidInvoiceAmount = Convert.ToDecimal(preservedDataString, CultureInfo.InvariantCulture);

            // Loaded values are copied into the summaries so the display properties show last
            // session's figures until fresh query data replaces them.
            this.IncomeTrackerOpenInvoiceData.Amount = _prevSessionOpenInvoiceAmount;
            this.IncomeTrackerOverdueInvoiceData.Amount = _prevSessionOverdueInvoiceAmount;
            this.IncomeTrackerPaidInvoiceData.Amount = _prevSessionPaidInvoiceAmount;
            this.IncomeTrackerOpenInvoiceData.Count = this._prevSessionOpenInvoiceCount;
            this.IncomeTrackerOverdueInvoiceData.Count = this._prevSessionOverdueInvoiceCount;
            this.IncomeTrackerPaidInvoiceData.Count = this._prevSessionPaidInvoiceCount;
        }        

        #endregion Ux Requirements

        #region Data Members

        /// <summary>
        /// Public field. The constructor subscribes the handler to this particular instance, so
        /// assigning a new object here would leave that object without the handler.
        /// </summary>
        public IncomeTrackerDataModel IncomeTrackerOpenInvoiceData = new IncomeTrackerDataModel();

        public IncomeTrackerDataModel IncomeTrackerOverdueInvoiceData = new IncomeTrackerDataModel();

        public IncomeTrackerDataModel IncomeTrackerPaidInvoiceData = new IncomeTrackerDataModel();

        #endregion Data Members

        #region Methods

        /// <summary>
        /// Default Parameterless Contructor.
        /// </summary>
        public IncomeTrackerModel()
        {
            // All three summaries share one handler, and the handler ignores the sender. Any
            // change in one summary therefore raises notifications for the matching display
            // properties of all three.
            this.IncomeTrackerOpenInvoiceData.PropertyChanged += this.IncomeTrackerDataModelOnPropertyChanged;
            this.IncomeTrackerOverdueInvoiceData.PropertyChanged += this.IncomeTrackerDataModelOnPropertyChanged;
            this.IncomeTrackerPaidInvoiceData.PropertyChanged += this.IncomeTrackerDataModelOnPropertyChanged;
        }

        /// <summary>
        /// Initializes the model when the tab is initialized
        /// </summary>
        public void Initialize()
        {
            // Needs to run before SetContinuationTask. Without it the _prevSession baselines stay
            // 0, and every non-zero value would count as changed and be written.
            this.LoadPreservedState();
        }    

        /// <summary>
        /// Handles property change in the income tracker data 
        /// </summary>
        /// <param name="sender">IncomeTrackerDataModel object</param>
        /// <param name="propertyChangedEventArgs">Contains property name</param>
        private void IncomeTrackerDataModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Property names are matched with an ordinal comparison, so only the exact casing
            // "Amount" refreshes the amount strings.
            if (string.Compare(propertyChangedEventArgs.PropertyName, "Amount", StringComparison.Ordinal) == 0)
            {
                NotifyPropertyChanged("DisplayOpenInvoiceAmount");
                NotifyPropertyChanged("DisplayOverdueInvoiceAmount");
                NotifyPropertyChanged("DisplayPaidInvoiceAmount");
            }

            // A count change also raises NoDataFound, because that property is computed from the
            // sum of the three counts.
            if (string.Compare(propertyChangedEventArgs.PropertyName, "Count", StringComparison.Ordinal) == 0)
            {
                NotifyPropertyChanged("DisplayOpenInvoiceCount");
                NotifyPropertyChanged("DisplayOverdueInvoiceCount");
                NotifyPropertyChanged("DisplayPaidInvoiceCount");

                NotifyPropertyChanged("DisplayOpenInvoiceCountText");
                NotifyPropertyChanged("DisplayOverdueInvoiceCountText");
                NotifyPropertyChanged("DisplayPaidInvoiceCountText");
            
                NotifyPropertyChanged("NoDataFound");
            }

            // A "FinishedLoading" notification from any one of the summaries triggers this model's
            // FinishedLoading call.
            if (string.Compare(propertyChangedEventArgs.PropertyName, "FinishedLoading", StringComparison.Ordinal) == 0)
            {
                this.FinishedLoading();
            }
        }

        /// <summary>
        /// The dispose method to be invoked from the VM when the Dispose is called on the VM.
        /// </summary>
        public void CleanUp()
        {
            // Delegates to each summary. The PropertyChanged subscriptions made in the constructor
            // are left in place here.
            this.IncomeTrackerOpenInvoiceData.CleanUp();
            this.IncomeTrackerOverdueInvoiceData.CleanUp();
            this.IncomeTrackerPaidInvoiceData.CleanUp();
        }

        /// <summary>
        /// Sets a ContinuationTask to the QBDataModel Object which updates it's data this is run on a background thread
        /// </summary>
        /// <param name="queryKeyValuePair">QueryItem as the Key and a Task&lt;IDataReader&gt; as the value.</param>
        public void SetContinuationTask(KeyValuePair<QueryItem, Task<IDataReader>> queryKeyValuePair)
        {
            // Preserving comes first, so the values saved are those held before the new query's
            // result is applied.
            this.PreserveCurrentState();
            // A QueryView other than the three handled cases matches no branch, so the call only
            // preserves state and registers nothing.
            switch (queryKeyValuePair.Key.QueryView)
            {
                case InsightsQueryView.InsightsOpenInvoice:
                    this.IncomeTrackerOpenInvoiceData.SetTask(queryKeyValuePair);
                    // The summary keeps the task, and the repository is given the same key and
                    // task along with the summary's GetData as the handler it registers for
                    // success.
                    this.InsightsRepositoryInstance.RegisterSucceededHandler(queryKeyValuePair.Key, queryKeyValuePair.Value, this.IncomeTrackerOpenInvoiceData.GetData);
                    break;
                case InsightsQueryView.InsightsOverdueinvoice:
                    this.IncomeTrackerOverdueInvoiceData.SetTask(queryKeyValuePair);
                    this.InsightsRepositoryInstance.RegisterSucceededHandler(queryKeyValuePair.Key, queryKeyValuePair.Value, this.IncomeTrackerOverdueInvoiceData.GetData);
                    break;
                case InsightsQueryView.InsightsPaid:
                    this.IncomeTrackerPaidInvoiceData.SetTask(queryKeyValuePair);
                    this.InsightsRepositoryInstance.RegisterSucceededHandler(queryKeyValuePair.Key, queryKeyValuePair.Value, this.IncomeTrackerPaidInvoiceData.GetData);
                    break;
            }
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// Flag used to inform the ux whether to display NoData Found labels at runtime.
        /// </summary>
        public bool NoDataFound
        {
            get
            {
                // True when the counts add up to zero or less, for example 0 + 0 + 0 gives true
                // and 0 + 2 + 0 gives false. Amounts are not considered.
                return this.IncomeTrackerPaidInvoiceData.Count + 
                       this.IncomeTrackerOpenInvoiceData.Count +
                       this.IncomeTrackerOverdueInvoiceData.Count
                       <= 0;
            }
        }

        /// <summary>
        /// The Display String for the Open Invoice Amount.
        /// </summary>
        public string DisplayOpenInvoiceAmount
        {
            get
            {
                var amount = string.Empty;
                // A negative amount is negated and its magnitude placed into the NegativeAmount
                // resource format. For -1234.5 the text "1,234.50" is inserted into that format,
                // while 1234.5 returns "1,234.50" directly and 0 returns "0.00".
                if (this.IncomeTrackerOpenInvoiceData.Amount < 0)
                {
                    // "N2" with the fixed en-US culture always gives two decimals, a comma as the
                    // group separator and a dot as the decimal point, regardless of the user's
                    // locale.
                    amount = string.Format(DisplayStringResources.NegativeAmount, (-1 * this.IncomeTrackerOpenInvoiceData.Amount).ToString("N2", new CultureInfo("en-US")));
                }
                else
                {
                    amount = this.IncomeTrackerOpenInvoiceData.Amount.ToString("N2", new CultureInfo("en-US"));
                }

                return amount;                                            
            }
        }

        /// <summary>
        /// The Display Stirng for the Overdue Invoice Amount.
        /// </summary>
        public string DisplayOverdueInvoiceAmount
        {
            get
            {
                var amount = string.Empty;
                // Follows the same negative and positive rule as the open amount, applied to the
                // overdue summary.
                if (this.IncomeTrackerOverdueInvoiceData.Amount < 0)
                {
                    amount = string.Format(DisplayStringResources.NegativeAmount, (-1 * this.IncomeTrackerOverdueInvoiceData.Amount).ToString("N2", new CultureInfo("en-US")));
                }
                else
                {
                    amount = this.IncomeTrackerOverdueInvoiceData.Amount.ToString("N2", new CultureInfo("en-US"));
                }

                return amount;
            }
        }

        /// <summary>
        /// The Display String for the Paid invoice Amount.
        /// </summary>
        public string DisplayPaidInvoiceAmount
        {
            get
            {
                // Follows the same rule as the other amount strings, returning straight from each
                // branch instead of going through a local variable.
                if (this.IncomeTrackerPaidInvoiceData.Amount < 0)
                {
                    return string.Format(DisplayStringResources.NegativeAmount, (-1 * this.IncomeTrackerPaidInvoiceData.Amount).ToString("N2", new CultureInfo("en-US")));
                }
                else
                {
                    return this.IncomeTrackerPaidInvoiceData.Amount.ToString("N2", new CultureInfo("en-US"));
                }
            }
        }

        /// <summary>
        /// Fixed resource text. The change handler never raises notifications for it.
        /// </summary>
        public string MoneyInHeaderText
        {
            get
            {
                return DisplayStringResources.MoneyInHeader;
            }
        }

        public string MoneyInButtonText
        {
            get
            {
                return DisplayStringResources.MoneyInButtonText;
            }
        }

        public string DisplayPaidLabel
        {
            get
            {
                return DisplayStringResources.PaidLabelText;
            }
        }

        public string DisplayUnPaidLabel
        {
            get
            {
                return DisplayStringResources.UnpaidLabelText;
            }
        }

        /// <summary>
        /// The Display String for the Open Invoice Count.
        /// </summary>        
        public string DisplayOpenInvoiceCount
        {
            get
            {
                // Invariant formatting has no group separators, so a count of 1500 is shown as
                // "1500".
                return this.IncomeTrackerOpenInvoiceData.Count.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// The Display stirng for the Overdue Invoice Count.
        /// </summary>
        public string DisplayOverdueInvoiceCount
        {
            get
            {
                return this.IncomeTrackerOverdueInvoiceData.Count.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// The Display String for the Paid Invoice Count.
        /// </summary>
        public string DisplayPaidInvoiceCount
        {
            get
            {
                return this.IncomeTrackerPaidInvoiceData.Count.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Static label taken from the resources. Unlike the count strings it never changes, so it
        /// has no change notification.
        /// </summary>
        public string DisplayOpenInvoiceText
        {
            get
            {
                return DisplayStringResources.OpenInvoice;
            }
        }

        public string DisplayOverdueInvoiceText
        {
            get
            {
                return DisplayStringResources.OverDueInvoice;
            }
        }

        public string DisplayPaidInvoiceText
        {
            get
            {
                return DisplayStringResources.PaidInvoice;
            }
        }

        /// <summary>
        /// Returns the shared InsightsRepository.Instance on each access rather than holding its
        /// own copy, so all registrations go to that single repository.
        /// </summary>
        public InsightsRepository InsightsRepositoryInstance
        {
            get
            {
                return InsightsRepository.Instance;
            }
        }
       

        #endregion Properties
    }
}
