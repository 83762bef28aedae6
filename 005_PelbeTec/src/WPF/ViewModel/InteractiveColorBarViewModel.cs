namespace PelbeTec.WPF.ViewModel
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Windows.Input;
    using ManagedCommon.Commands;
    using Resources;

    /// <summary>
    /// InteractiveColorBarViewModel class.
    /// </summary>
    public class InteractiveColorBarViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets InteractiveColorBarViewModel singleton instance.
        /// </summary>
        public static InteractiveColorBarViewModel CurrentInstance = new InteractiveColorBarViewModel();

        /// <summary>
        /// Indicates whether the transaction list has been invoked.
        /// </summary>
        public bool IsTransactionListInvoked;

        /// <summary>
        /// Indicates whether the event is subscribed or not.
        /// </summary>
        public bool IsTotalTxnCountEventSubscribed;

        /// <summary>
        /// These fixed widths are compared by string in the label getters, and a short label is
        /// chosen exactly when a segment received one. They must differ from every star value; none
        /// of them ends in "*", so they never collide.
        /// </summary>
        private const string MinWidth = "44";
        /// <summary>
        /// Rule-applied uses its own minimum width, so its label getter must compare against this
        /// constant and not MinWidth.
        /// </summary>
        private const string MinWidth3 = "50";

        /// <summary>
        /// Widths start empty, so the full labels are shown until the first count change runs
        /// UpdateWidths.
        /// </summary>
        private string _widthRuleAppld = string.Empty;
        private string _widthUnmatchedAndRuleAppld = string.Empty;
        private string _widthUnmatched = string.Empty;
        private string _widthAutoMatchd = string.Empty;
        private string _widthManAdded = string.Empty;
        private string _widthSeparator = string.Empty;

        private IColorBarContainer _container;

        private bool _isManuallyAddedButtonVisible = true;
        private bool _isAutoMatchedButtonVisible = true;
        private bool _isRulesAppliedButtonVisible = true;
        private bool _isUnMatchedButtonVisible = true;
        private int _txnCntRuleAppld;
        private int _txnCntUnmatched;
        private int _txnCntAutoMatchd;
        private int _txnCntManAdded;
        private int _totTxnsFromBank;

        /// <summary>
        /// Initializes a new instance of the <see cref="InteractiveColorBarViewModel" /> class.
        /// </summary>
        public InteractiveColorBarViewModel()
        {
            this.LaunchUnmatchedCommand = new DelegateCommand<object>(this.OnLaunchUnmatchedCommand);
            this.LaunchRuleAppliedCommand = new DelegateCommand<object>(this.OnLaunchRuleAppliedCommand);
            this.LaunchAutoMatchedCommand = new DelegateCommand<object>(this.OnLaunchAutoMatchedCommand);
            this.LaunchManuallyAddedCommand = new DelegateCommand<object>(this.OnLaunchManuallyAddedCommand);
        }

        /// <summary>
        /// Gets or sets command for launching unmatched button drill-down.
        /// </summary>
        public ICommand LaunchUnmatchedCommand { get; set; }

        /// <summary>
        /// Gets or sets command for launching rule applied button drill-down.
        /// </summary>
        public ICommand LaunchRuleAppliedCommand { get; set; }

        /// <summary>
        /// Gets or sets command for launching auto matched button drill-down.
        /// </summary>
        public ICommand LaunchAutoMatchedCommand { get; set; }

        /// <summary>
        /// Gets or sets command for launching manually added button drill-down.
        /// </summary>
        public ICommand LaunchManuallyAddedCommand { get; set; }

        /// <summary>
        /// Used to get or set Manually Added Button Visibility.
        /// </summary>
        public bool IsManuallyAddedButtonVisible
        {
            get
            {
                return this._isManuallyAddedButtonVisible;
            }

            set
            {
                this._isManuallyAddedButtonVisible = value;
                this.NotifyPropertyChanged("IsManuallyAddedButtonVisible");
            }
        }

        /// <summary>
        /// Used to get or set Auto Matched Button Visibility.
        /// </summary>
        public bool IsAutoMatchedButtonVisible
        {
            get
            {
                return this._isAutoMatchedButtonVisible;
            }

            set
            {
                this._isAutoMatchedButtonVisible = value;
                this.NotifyPropertyChanged("IsAutoMatchedButtonVisible");
            }
        }

        /// <summary>
        /// Used to get or set Rules Applied Button Visibility.
        /// </summary>
        public bool IsRulesAppliedButtonVisible
        {
            get
            {
                return this._isRulesAppliedButtonVisible;
            }

            set
            {
                this._isRulesAppliedButtonVisible = value;
                this.NotifyPropertyChanged("IsRulesAppliedButtonVisible");
            }
        }

        /// <summary>
        /// Used to get or set UnMatched Button Visibility.
        /// </summary>
        public bool IsUnMatchedButtonVisible
        {
            get
            {
                return this._isUnMatchedButtonVisible;
            }

            set
            {
                this._isUnMatchedButtonVisible = value;
                this.NotifyPropertyChanged("IsUnMatchedButtonVisible");
            }
        }

        /// <summary>
        /// Structure for encapsulating Total transaction count for the day and account.
        /// </summary>
        /// <param name="TotalTxnCount">Total transaction count for the day and account.</param>
        public delegate void setTotalTransactionCount(int TotalTxnCount);

        /// <summary>
        /// Total transaction count for the day and account.
        /// </summary>
        public event setTotalTransactionCount SetTotalTransactionCount;

        /// <summary>
        /// New Transaction Label.
        /// </summary>
        public string NewTxnsLabel
        {
            get
            {
                return Resource.StatusBar_NewTxnsLabel.ToUpper();
            }
        }

        /// <summary>
        /// Transaction in Registry Label.
        /// </summary>
        public string TxnsInRegLabel
        {
            get
            {
                return Resource.StatusBar_TxnsInRegLabel.ToUpper();
            }
        }

        /// <summary>
        /// Transaction count Label for Unmatched.
        /// </summary>
        public string TxnCntTotalToReviewLabel
        {
            get
            {
                // The short label pairs with the fixed minimum width assigned in UpdateWidths.
                // Changing which constant either side uses breaks the pairing.
                return this.WidthUnmatched.Equals(InteractiveColorBarViewModel.MinWidth) ?
                    Resource.StatusBar_TxnCntUnmatchedLabelSmall.ToUpper() :
                    Resource.StatusBar_TxnCntUnmatchedLabel.ToUpper();
            }
        }

        /// <summary>
        /// Transaction count Label for Rule Applied.
        /// </summary>
        public string TxnCntRuleAppldLabel
        {
            get
            {
                return this.WidthRuleAppld.Equals(InteractiveColorBarViewModel.MinWidth3) ?
                                    Resource.StatusBar_TxnCntRuleAppldLabelSmall.ToUpper() :
                                    Resource.StatusBar_TxnCntRuleAppldLabel.ToUpper();
            }
        }

        /// <summary>
        /// Transaction count Label for Auto  Matched.
        /// </summary>
        public string TxnCntAutoMatchdLabel
        {
            get
            {
                return this.WidthAutoMatchd.Equals(InteractiveColorBarViewModel.MinWidth) ?
                                    Resource.StatusBar_TxnCntAutoMatchdLabelSmall.ToUpper() :
                                    Resource.StatusBar_TxnCntAutoMatchdLabel.ToUpper();
            }
        }

        /// <summary>
        /// Transaction count Label for Manually Added.
        /// </summary>
        public string TxnCntManAddedLabel
        {
            get
            {
                return this.WidthManAdded.Equals(InteractiveColorBarViewModel.MinWidth) ?
                                    Resource.StatusBar_TxnCntManAddedLabelSmall.ToUpper() :
                                    Resource.StatusBar_TxnCntManAddedLabel.ToUpper();
            }
        }

        /// <summary>
        /// Invalidates bar if any transaction are updated.
        /// </summary>
        private void UpdateWidths()
        {
            // Unmatched and rule-applied together form the to-review group. Their own shares are
            // taken against that group, not against the whole bar, so the two split the to-review
            // segment between them.
            int txnsCntToReview = this.TxnCntUnmatched + this.TxnCntRuleAppld;
            int txnsCntAll = txnsCntToReview + this.TxnCntAutoMatchd + this.TxnCntManAdded;
            double percentageTotalToBeReviewed = 0;
            double percentageUnmatched = 0;
            double percentageRuleAppld = 0;
            double percentageAutoMatchd = 0;
            double percentageManAdded = 0;
            // A share below 0.16 gets a fixed width instead of a star value, so a tiny count still
            // leaves a readable, clickable segment.
            const double BarMinimumPart = 0.16;   // each bar is minimum 1/6th the size of the total bar
            // The to-review group as a whole uses double the threshold (0.32) and falls back to
            // ToReviewWidth.
            const double BarMinimumPartTotal = BarMinimumPart * 2;
            const string ToReviewWidth = "90";

            // Every share stays 0 when all counts are zero, which gives "0*" widths rather than a
            // division by zero.
            percentageTotalToBeReviewed = txnsCntAll > 0 ? (Convert.ToDouble(txnsCntToReview) / txnsCntAll) : 0;
            percentageAutoMatchd = txnsCntAll > 0 ? (Convert.ToDouble(this.TxnCntAutoMatchd) / txnsCntAll) : 0;
            percentageManAdded = txnsCntAll > 0 ? (Convert.ToDouble(this.TxnCntManAdded) / txnsCntAll) : 0;

            if (txnsCntToReview > 0)
            {
                percentageRuleAppld = txnsCntToReview > 0 ? (Convert.ToDouble(this.TxnCntRuleAppld) / txnsCntToReview) : 0;
                percentageUnmatched = txnsCntToReview > 0 ? (Convert.ToDouble(this.TxnCntUnmatched) / txnsCntToReview) : 0;
            }

            // The gap is only drawn when both the to-review group and the other segments are
            // non-empty.
            this.WidthSeparator = ((txnsCntToReview == 0) || (txnsCntToReview == txnsCntAll)) ? "0" : "10";
            // Example: counts of 1 unmatched, 9 rule-applied, 30 auto-matched and 60 manually
            // added give a to-review share of 10/100 = 0.1. That is below 0.32, so the group width
            // is "90". Rule-applied is 9/10 = 0.9, giving "0.9*". Unmatched is 1/10 = 0.1, below
            // 0.16, giving "44". Auto-matched becomes "0.3*", manually added "0.6*" and the
            // separator "10".
            this.WidthRuleAppld = ((this.TxnCntRuleAppld > 0) && (percentageRuleAppld < BarMinimumPart)) ?
                MinWidth3 :
                percentageRuleAppld.ToString(CultureInfo.InvariantCulture) + "*";
            // A zero count never takes the minimum width: its share is 0, so it gets "0*".
            this.WidthUnmatched = ((this.TxnCntUnmatched > 0) && (percentageUnmatched < BarMinimumPart)) ?
                MinWidth :
                percentageUnmatched.ToString(CultureInfo.InvariantCulture) + "*";
            this.WidthUnmatchedAndRuleAppld = ((txnsCntToReview > 0) && (percentageTotalToBeReviewed < BarMinimumPartTotal)) ?
                ToReviewWidth :
                percentageTotalToBeReviewed.ToString(CultureInfo.InvariantCulture) + "*";
            this.WidthAutoMatchd = ((this.TxnCntAutoMatchd > 0) && (percentageAutoMatchd < BarMinimumPart)) ?
                MinWidth :
                percentageAutoMatchd.ToString(CultureInfo.InvariantCulture) + "*";
            this.WidthManAdded = ((this.TxnCntManAdded > 0) && (percentageManAdded < BarMinimumPart)) ?
                MinWidth :
                percentageManAdded.ToString(CultureInfo.InvariantCulture) + "*";

            // The visibility flags are recomputed from the counts on every update, overwriting any
            // value set through their public setters.
            this.IsUnMatchedButtonVisible = this.TxnCntUnmatched > 0;
            this.IsManuallyAddedButtonVisible = this.TxnCntManAdded > 0;
            this.IsRulesAppliedButtonVisible = this.TxnCntRuleAppld > 0;
            this.IsAutoMatchedButtonVisible = this.TxnCntAutoMatchd > 0;
        }

        /// <summary>
        /// Gets or sets number of txn with Rule Applied.
        /// </summary>
        public int TxnCntRuleAppld
        {
            get
            {
                return this._txnCntRuleAppld;
            }

            set
            {
                // Assigning the current value does nothing; widths are only recomputed on a real
                // change.
                if (this._txnCntRuleAppld != value)
                {
                    this._txnCntRuleAppld = value;
                    // Widths are recomputed before the count is announced, so bound widths and
                    // labels are already current when the count notification arrives.
                    this.UpdateWidths();
                    this.NotifyPropertyChanged("TxnCntRuleAppld");
                    // TxnCntTotalToReview has no setter, so both of its contributing counts raise
                    // its notification.
                    this.NotifyPropertyChanged("TxnCntTotalToReview");
                }
            }
        }

        /// <summary>
        /// Gets or sets number of txns Unmatched.
        /// </summary>
        public int TxnCntUnmatched
        {
            get
            {
                return this._txnCntUnmatched;
            }

            set
            {
                if (this._txnCntUnmatched != value)
                {
                    this._txnCntUnmatched = value;
                    this.UpdateWidths();
                    this.NotifyPropertyChanged("TxnCntUnmatched");
                    this.NotifyPropertyChanged("TxnCntTotalToReview");
                }
            }
        }

        /// <summary>
        /// Gets number of transaction to review.
        /// </summary>
        public int TxnCntTotalToReview
        {
            get
            {
                return this._txnCntUnmatched + this._txnCntRuleAppld;
            }
        }

        /// <summary>
        /// Gets or sets number of transactions Auto Matched.
        /// </summary>
        public int TxnCntAutoMatchd
        {
            get
            {
                return this._txnCntAutoMatchd;
            }

            set
            {
                if (this._txnCntAutoMatchd != value)
                {
                    this._txnCntAutoMatchd = value;
                    this.UpdateWidths();
                    this.NotifyPropertyChanged("TxnCntAutoMatchd");
                }
            }
        }

        /// <summary>
        /// Gets or sets number of transactions manually added.
        /// </summary>
        public int TxnCntManAdded
        {
            get
            {
                return this._txnCntManAdded;
            }

            set
            {
                if (this._txnCntManAdded != value)
                {
                    this._txnCntManAdded = value;
                    this.UpdateWidths();
                    this.NotifyPropertyChanged("TxnCntManAdded");
                }
            }
        }

        /// <summary>
        /// Gets or sets total number of transactions for this date from bank.
        /// </summary>
        public int TotalTxnsFromBank
        {
            get
            {
                return this._totTxnsFromBank;
            }

            set
            {
                // Unlike the count setters, this has no equality check, so assigning the same
                // total raises the event and the notification again.
                this._totTxnsFromBank = value;
                // The event is raised directly, so this flag may only be true while a handler is
                // attached.
                if (this.IsTotalTxnCountEventSubscribed)
                {
                    // Subscribers receive the total minus manually added transactions. Example: a
                    // total of 100 with 60 manually added reports 40.
                    this.SetTotalTransactionCount(this.TotalTxnsFromBank - this.TxnCntManAdded);
                }

                this.NotifyPropertyChanged("TotalTxnsFromBank");
            }
        }

        /// <summary>
        /// Gets or sets width of RuleApplied to size it propotionately compared to others.
        /// </summary>
        public string WidthRuleAppld
        {
            get
            {
                return this._widthRuleAppld;
            }

            set
            {
                if (value != this._widthRuleAppld)
                {
                    this._widthRuleAppld = value;
                    this.NotifyPropertyChanged("WidthRuleAppld");
                    // The label text depends on this width, so bindings to the label are refreshed
                    // with it.
                    this.NotifyPropertyChanged("TxnCntRuleAppldLabel");
                }
            }
        }

        /// <summary>
        /// Gets or sets width of UnmatchedAndRuleAppld to size it propotionately compared to others.
        /// </summary>
        public string WidthUnmatchedAndRuleAppld
        {
            get
            {
                return this._widthUnmatchedAndRuleAppld;
            }

            set
            {
                if (value != this._widthUnmatchedAndRuleAppld)
                {
                    this._widthUnmatchedAndRuleAppld = value;
                    this.NotifyPropertyChanged("WidthUnmatchedAndRuleAppld");
                }
            }
        }

        /// <summary>
        /// Gets or sets width of separator to size it propotionately compared to others.
        /// </summary>
        public string WidthSeparator
        {
            get
            {
                return this._widthSeparator;
            }

            set
            {
                if (value != this._widthSeparator)
                {
                    this._widthSeparator = value;
                    this.NotifyPropertyChanged("WidthSeparator");
                }
            }
        }

        /// <summary>
        /// Gets or sets width of UnMatched to size it propotionately compared to others.
        /// </summary>
        public string WidthUnmatched
        {
            get
            {
                return this._widthUnmatched;
            }

            set
            {
                if (value != this._widthUnmatched)
                {
                    this._widthUnmatched = value;
                    this.NotifyPropertyChanged("WidthUnmatched");
                    this.NotifyPropertyChanged("TxnCntTotalToReviewLabel");
                }
            }
        }

        /// <summary>
        /// Gets or sets width of Automatched to size it propotionately compared to others.
        /// </summary>
        public string WidthAutoMatchd
        {
            get
            {
                return this._widthAutoMatchd;
            }

            set
            {
                if (value != this._widthAutoMatchd)
                {
                    this._widthAutoMatchd = value;
                    this.NotifyPropertyChanged("WidthAutoMatchd");
                    this.NotifyPropertyChanged("TxnCntAutoMatchdLabel");
                }
            }
        }

        /// <summary>
        /// Gets or sets width of Manadded to size it propotionately compared to others.
        /// </summary>
        public string WidthManAdded
        {
            get
            {
                return this._widthManAdded;
            }

            set
            {
                if (value != this._widthManAdded)
                {
                    this._widthManAdded = value;
                    this.NotifyPropertyChanged("WidthManAdded");
                    this.NotifyPropertyChanged("TxnCntManAddedLabel");
                }
            }
        }

        /// <summary>
        /// Register parent view model.
        /// </summary>
        /// <param name="parent">data context parent view model.</param>
        public void RegisterCallbackInterface(IColorBarContainer parent)
        {
            // Only one container is held; registering replaces any earlier one.
            this._container = parent;
        }

        /// <summary>
        /// Unregister parent view model.
        /// </summary>
        /// <param name="parent">data context parent view model.</param>
        public void UnRegisterCallbackInterface(IColorBarContainer parent)
        {
            // unregister for callbacks (avoid memory leaks)
            if (parent == this._container)
            {
                // Clears only when the caller is the current container, so a late unregister from
                // an old parent does not drop a newer registration.
                this._container = null;
            }
        }

        /// <summary>
        /// Issue callback to container for the top bar is clicked.
        /// </summary>
        /// <param name="clickedItem">Bar item that is clicked.<see cref="BarTypes.Unmatched" /></param>
        public void FireBarClicked(BarTypes clickedItem)
        {
            // With no registered container, a click is dropped without any effect.
            if (this._container != null)
            {
                this._container.OnBarClicked(clickedItem);
            }
        }

        /// <summary>
        /// Property change notification for PropertyChangedEventHandler.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises Property Change notification for immediate and indirect Properties.
        /// </summary>
        /// <param name="e">PropertyChangedEventArgs.</param>
        protected void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, e);
            }
        }

        /// <summary>
        /// sends a notification to View Model about the property change.
        /// </summary>
        /// <param name="name">name of the property.</param>
        private void NotifyPropertyChanged(string name)
        {
            this.OnPropertyChanged(new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Method to bind unmatched command when Unmatched Bar is clicked.
        /// </summary>
        /// <param name="obj">Action object.</param>
        private void OnLaunchUnmatchedCommand(object obj)
        {
            this.FireBarClicked(BarTypes.Unmatched);
        }

        /// <summary>
        /// Method to bind rule applied command when Rule applied bar is clicked.
        /// </summary>
        /// <param name="obj">Action object.</param>
        private void OnLaunchRuleAppliedCommand(object obj)
        {
            this.FireBarClicked(BarTypes.Renamed);
        }

        /// <summary>
        /// Method to bind autoMatched command when AutoMatched bar is clicked.
        /// </summary>
        /// <param name="obj">Action object.</param>
        private void OnLaunchAutoMatchedCommand(object obj)
        {
            this.FireBarClicked(BarTypes.AutoMatched);
        }

        /// <summary>
        /// Method to bind Manual Added command when Manual Added bar is clicked.
        /// </summary>
        /// <param name="obj">Action object.</param>
        private void OnLaunchManuallyAddedCommand(object obj)
        {
            this.FireBarClicked(BarTypes.Reviewed);
        }

        /// <summary>
        /// Update Total Transaction count after any change in any transaction types.
        /// </summary>
        public void UpdateTotalCount()
        {
            // The total here is the sum of the four counts, so the event then reports unmatched +
            // rule-applied + auto-matched. Example: 1 + 9 + 30 + 60 = 100, and 100 - 60 = 40.
            this.TotalTxnsFromBank = this._txnCntUnmatched + this._txnCntRuleAppld + this._txnCntAutoMatchd + this._txnCntManAdded;
        }
    }
}
