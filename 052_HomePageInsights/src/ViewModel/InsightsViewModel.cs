/*
 * Backs the insights panel. It exposes bindable commands that pass fixed command strings through a
 * ProxyToQb, and a refresh command that marks every carousel widget dirty in the shared
 * InsightsRepository singleton. It also holds a customize dialog of seven checkboxes that choose
 * which widgets the carousel shows. The constructor builds every command, then loads the saved
 * choice from the user database preferences, writing a default set of five widgets when none
 * usable is stored. Checkbox setters add or subtract one from NumberOfCheckboxesON as boxes are
 * ticked or cleared, and that counter drives EnableOKButton, so OK is off at zero. OK rebuilds
 * customizeDictionary, the carousel show list and the stored preference string from the
 * checkboxes; Cancel and opening the dialog reload the checkboxes from the stored string instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Data;
using ManagedCommon.Commands;
using HomePageInsights.Model;
using HomePageInsights.Resources;
using HomePageInsights.Utils;
using ManagedCommon.Utils;
using ManagedCommon.Utils.Tracing;

namespace HomePageInsights.ViewModel
{
    /// <summary>
    /// View model for the home page insights panel and its carousel customization
    /// </summary>
    public class InsightsViewModel : InsightsViewModelBase
    {
        #region private members

        /// <summary>
        /// The command fields here and below are assigned only in IntializeData, which the
        /// constructor calls, and are exposed through read-only properties of matching names.
        /// </summary>
        private ICommand _IRefreshCommand;
        /// <summary>
        /// One proxy instance is shared by every launch method; each call hands it a single fixed
        /// command string.
        /// </summary>
        private readonly ProxyToQb _proxyToQb = new ProxyToQb();

        /// <summary>
        /// Backing stores for the seven carousel checkboxes; they are written only by their
        /// property setters, and OnClickCustomizeOK reads them to build the saved preference.
        /// </summary>
        private bool _IsProfitLossChecked;
        private bool _IsBusinessGrowthChecked;
        private bool _IsNetProfitMarginChecked;
        private bool _IsTopCustomersBySalesChecked;
        private bool _IsPreviousYearIncomeComparisonChecked;
        private bool _IsPreviousYearExpenseComparisonChecked;
        private bool _IsIncomeAndExpenseTrendChecked;
        /// <summary>
        /// Bound to the OK button's enabled state; the counter setter, the checkbox setters and
        /// LoadCustomizeData all write it through EnableOKButton.
        /// </summary>
        private Boolean _EnableOKButton;
        /// <summary>
        /// Count of ticked checkboxes as tracked by the setters; assigning zero through
        /// NumberOfCheckboxesON turns OK off.
        /// </summary>
        private Int32 _NumberOfCheckboxesON;
        /// <summary>
        /// Saved carousel choice keyed by InsightsWidgetId name with every value "1". It is rebuilt
        /// on OK and replaced by LoadCustomizeData, and its Count is what Cancel and the customize
        /// button restore the counter to.
        /// </summary>
        private Dictionary<string, string> customizeDictionary = new Dictionary<string, string>();
        private ICommand _ICustomizeOKCommand;
        private ICommand _ICustomizeCancelCommand;
        private ICommand _ICustomizeButtonClickCommand;
        private ICommand _ILaunchMoneyBarCommand;
        private ICommand _ILaunchCreateInvoiceUiCommand;
        private ICommand _ILaunchMoneyBarCommandInvoices;
        private ICommand _ILaunchMoneyBarCommandOverDue;
        private ICommand _ILaunchMoneyBarCommandPaid30Days;
        private ICommand _ILaunchMoneyBarCreatedTodayFilter;
        private ICommand _ILaunchCreateBillUiCommand;

        #endregion

        #region constructor
        /// <summary>
        /// All setup happens in IntializeData, so a new instance already holds live commands and
        /// the saved carousel choice.
        /// </summary>
        public InsightsViewModel()
        {
            IntializeData();
        }
        #endregion

        #region private methods

        /// <summary>
        /// Launches QB Money Bar Page
        /// </summary>
        /// <param name="o">ignored parameter</param>
        private void LaunchMoneyBar(object o)
        {
            // The command string carries no filter query, unlike the filtered money bar variants
            // below.
            _proxyToQb.ExecQBCommand("qbw:moneybar");
        }

        /// <summary>
        /// Launches QB Create Invoice Page
        /// </summary>
        /// <param name="o">ignored parameter</param>
        private void LaunchCreateInvoice(object o)
        {
            // Same proxy path as LaunchMoneyBar, differing only in the fixed command string.
            _proxyToQb.ExecQBCommand("qbw:invoice");
        }

        /// <summary>
        /// Launches QB Money Bar Page with Invoiced Filter applied
        /// </summary>
        /// <param name="o">ignored parameter</param>
        private void LaunchMoneyBarInvoices(object o)
        {
            // Telemetry is wrapped so that a failure to record the click is only logged and never
            // stops the launch below from running.
            try
            {
                var insightsTelemetry = new TrackingInfo { TrackingEvent = EventType.IncomeTrackerOpenInvoiceClicked };
                SolreTecLogger.TrackInsightsUsingIpd(insightsTelemetry);
            }
            catch (Exception ex)
            {
                TraceMessage.Error("InsightsViewModel::LaunchMoneyBarInvoices Tracking Exception: " + ex);
            }
            // Only the filterValue query differs between the filtered variants; this one, the
            // overdue one and the paid one record telemetry first.
            _proxyToQb.ExecQBCommand("qbw:moneybar?filterValue=4");
        }

        /// <summary>
        /// Launches QB Money Bar Page with OverDue Filter applied
        /// </summary>
        /// <param name="o">ignored parameter</param>
        private void LaunchMoneyBarOverDue(object o)
        {
            try
            {
                var insightsTelemetry = new TrackingInfo { TrackingEvent = EventType.IncomeTrackerOverdueInvoiceClicked };
                SolreTecLogger.TrackInsightsUsingIpd(insightsTelemetry);
            }
            catch (Exception ex)
            {
                TraceMessage.Error("InsightsViewModel::LaunchMoneyBarOverDue Tracking Exception: " + ex);
            }
            // The launch runs whether or not the tracking call above threw.
            _proxyToQb.ExecQBCommand("qbw:moneybar?filterValue=5");
        }

        /// <summary>
        /// Launches QB Money Bar Page with Paid 30 days Filter applied
        /// </summary>
        /// <param name="o">ignored parameter</param>
        private void LaunchMoneyBarPaid30Days(object o)
        {
            try
            {
                var insightsTelemetry = new TrackingInfo { TrackingEvent = EventType.IncomeTrackerPaidInvoiceClicked };
                SolreTecLogger.TrackInsightsUsingIpd(insightsTelemetry);
            }
            catch (Exception ex)
            {
                TraceMessage.Error("InsightsViewModel::LaunchMoneyBarPaid30Days Tracking Exception: " + ex);
            }
            // Same order as the other filtered launches: tracking attempt first, then the launch
            // unconditionally.
            _proxyToQb.ExecQBCommand("qbw:moneybar?filterValue=6");
        }

        /// <summary>
        /// Launches QB Money Bar Page with Created Today Filter applied
        /// </summary>
        /// <param name="o">ignored parameter</param>
        private void LaunchMoneyBarCreatedTodayFilterFunc(object o)
        {
            // No telemetry is recorded for this filter; the handler only launches.
            _proxyToQb.ExecQBCommand("qbw:moneybar?filterValue=7");
        }

        /// <summary>
        /// Launches QB Create Bill Page
        /// </summary>
        /// <param name="o">ignored parameter</param>
        private void LaunchCreateBill(object o)
        {
            // Same proxy path as the other launches, with a fixed bill command string.
            _proxyToQb.ExecQBCommand("qbw:bill");
        }

        /// <summary>
        /// Executes the Refresh Command - refreshes the insights widgets
        /// </summary>
        /// <param name="o">ignored parameter</param>
        private void OnRefresh(object o)
        {
            // Doing substitute for lock as lock wont' work across two objects.
            if (InsightsRepository.Instance.IsRefreshInProgress == false)
            {
                // The flag is set before starting, so a click arriving while it is still set skips
                // straight to telemetry; this class never clears it, so it has to be reset
                // elsewhere before another refresh can run.
                InsightsRepository.Instance.IsRefreshInProgress = true;
                InsightsRepository.Instance.DoAnimateDonot = true;
                // AllCarouselWidgets marks every carousel widget at once, so RefreshDirtyWidgets
                // reloads all of them rather than only those the customize OK path marks.
                InsightsRepository.Instance.MarkWidgetDirty((Int32)InsightsWidgetId.AllCarouselWidgets);
                InsightsRepository.Instance.RefreshDirtyWidgets();
            }
            // Telemetry is sent on every click, including clicks skipped because a refresh was
            // already in progress.
            try
            {
                var insightsTelemetry = new TrackingInfo { TrackingEvent = EventType.RefreshClicked };
                SolreTecLogger.TrackInsightsUsingIpd(insightsTelemetry);
            }
            catch (Exception ex)
            {
                TraceMessage.Error("InsightsViewModel::OnRefresh Tracking Exception: " + ex);
            }
        }
        #endregion

        #region public properties

        /// <summary>
        /// ICommand from RefreshButton
        /// </summary>
        public ICommand RefreshCommand
        {
            get { return _IRefreshCommand; }
        }

        /// <summary>
        /// Property to SET or GET the customize carousel checkbox for the profit and loss widget
        /// </summary>
        public Boolean IsProfitLossChecked
        {
            // When no box is counted and this box is being cleared, OK is disabled and the value
            // is stored without touching the counter, which keeps the counter from dropping below
            // zero. PopulateCustomizeCheckboxes relies on this when it clears every box after
            // zeroing the counter.
            set
            {
                if (_NumberOfCheckboxesON == 0 && value == false)
                {
                    EnableOKButton = false;
                    if (_IsProfitLossChecked != value)
                    {
                        _IsProfitLossChecked = value;
                        NotifyPropertyChanged("IsProfitLossChecked");
                    }
                    return;
                }
                else
                {
                    // Any other assignment re-enables OK, even one that leaves the value as it
                    // was.
                    EnableOKButton = true;
                }
                // The counter moves only on a real change. With 2 boxes ticked, ticking this one
                // makes it 3 and clearing it again brings it back to 2. Clearing the last ticked
                // box takes it to 0, and the counter setter then disables OK.
                if (_IsProfitLossChecked != value)
                {
                    if (value==true)
                    {
                        NumberOfCheckboxesON = NumberOfCheckboxesON+1;
                    }
                    else
                    {
                        NumberOfCheckboxesON = NumberOfCheckboxesON-1;
                    }
                    _IsProfitLossChecked = value;
                    NotifyPropertyChanged("IsProfitLossChecked");
                }
            }
            get
            {
                return (this._IsProfitLossChecked);
            }
        }

        /// <summary>
        /// Property to SET or GET the customize carousel checkbox for the business growth widget
        /// </summary>
        public Boolean IsBusinessGrowthChecked
        {
            // Same zero guard and OK handling as the profit and loss checkbox.
            set
            {
                if (_NumberOfCheckboxesON == 0 && value == false)
                {
                    EnableOKButton = false;
                    if (_IsBusinessGrowthChecked != value)
                    {
                        _IsBusinessGrowthChecked = value;
                        NotifyPropertyChanged("IsBusinessGrowthChecked");
                    }
                    return;
                }
                else
                {
                    EnableOKButton = true;
                }
                if (value == true)
                {
                    NumberOfCheckboxesON = NumberOfCheckboxesON + 1;
                }
                else
                {
                    NumberOfCheckboxesON = NumberOfCheckboxesON - 1;
                }
                _IsBusinessGrowthChecked = value;
                NotifyPropertyChanged("IsBusinessGrowthChecked");
            }
            get
            {
                return (this._IsBusinessGrowthChecked);
            }
        }

        /// <summary>
        /// Property to SET or GET the customize carousel checkbox for the net profit margin widget
        /// </summary>
        public Boolean IsNetProfitMarginChecked
        {
            // Same zero guard and OK handling as the profit and loss checkbox.
            set
            {
                if (_NumberOfCheckboxesON == 0 && value == false)
                {
                    EnableOKButton = false;
                    if (_IsNetProfitMarginChecked != value)
                    {
                        _IsNetProfitMarginChecked = value;
                        NotifyPropertyChanged("IsNetProfitMarginChecked");
                    }
                    return;
                }
                else
                {
                    EnableOKButton = true;
                }
                if (value == true)
                {
                    NumberOfCheckboxesON = NumberOfCheckboxesON + 1;
                }
                else
                {
                    NumberOfCheckboxesON = NumberOfCheckboxesON - 1;
                }
                _IsNetProfitMarginChecked = value;
                NotifyPropertyChanged("IsNetProfitMarginChecked");
            }
            get
            {
                return (this._IsNetProfitMarginChecked);
            }
        }

        /// <summary>
        /// Property to SET or GET the customize carousel checkbox for the top customers widget
        /// </summary>
        public Boolean IsTopCustomersBySalesChecked
        {
            set
            {
                // Same zero guard as the other checkboxes; here the value is stored before OK is
                // disabled, which gives the same end state.
                if (_NumberOfCheckboxesON == 0 && value == false)
                {
                    if (_IsTopCustomersBySalesChecked != value)
                    {
                        _IsTopCustomersBySalesChecked = value;
                        NotifyPropertyChanged("IsTopCustomersBySalesChecked");
                    }
                    EnableOKButton = false;
                    return;
                }
                else
                {
                    EnableOKButton = true;
                }
                // The counter moves by one only when the stored value actually changes.
                if (_IsTopCustomersBySalesChecked != value)
                {
                    if (value == true)
                    {
                        NumberOfCheckboxesON = NumberOfCheckboxesON + 1;
                    }
                    else
                    {
                        NumberOfCheckboxesON = NumberOfCheckboxesON - 1;
                    }
                    _IsTopCustomersBySalesChecked = value;
                    NotifyPropertyChanged("IsTopCustomersBySalesChecked");
                }
            }
            get
            {
                return (this._IsTopCustomersBySalesChecked);
            }
        }

        /// <summary>
        /// Property to SET or GET the customize carousel checkbox for the previous year income widget
        /// </summary>
        public Boolean IsPreviousYearIncomeComparisonChecked
        {
            // Same guarded counting as the profit and loss checkbox: the counter moves only on a
            // real change, and clearing at zero leaves it at zero.
            set
            {
                if (_NumberOfCheckboxesON == 0 && value == false)
                {
                    EnableOKButton = false;
                    if (_IsPreviousYearIncomeComparisonChecked != value)
                    {
                        _IsPreviousYearIncomeComparisonChecked = value;
                        NotifyPropertyChanged("IsPreviousYearIncomeComparisonChecked");
                    }
                    return;
                }
                else
                {
                    EnableOKButton = true;
                }
                if (_IsPreviousYearIncomeComparisonChecked != value)
                {
                    if (value == true)
                    {
                        NumberOfCheckboxesON = NumberOfCheckboxesON + 1;
                    }
                    else
                    {
                        NumberOfCheckboxesON = NumberOfCheckboxesON - 1;
                    }
                    _IsPreviousYearIncomeComparisonChecked = value;
                    NotifyPropertyChanged("IsPreviousYearIncomeComparisonChecked");
                }
            }
            get
            {
                return (this._IsPreviousYearIncomeComparisonChecked);
            }
        }

        /// <summary>
        /// Property to SET or GET the customize carousel checkbox for the previous year expense widget
        /// </summary>
        public Boolean IsPreviousYearExpenseComparisonChecked
        {
            // Same guarded counting as the profit and loss checkbox.
            set
            {
                if (_NumberOfCheckboxesON == 0 && value == false)
                {
                    EnableOKButton = false;
                    if (_IsPreviousYearExpenseComparisonChecked != value)
                    {
                        _IsPreviousYearExpenseComparisonChecked = value;
                        NotifyPropertyChanged("IsPreviousYearExpenseComparisonChecked");
                    }
                    return;
                }
                else
                {
                    EnableOKButton = true;
                }
                if (_IsPreviousYearExpenseComparisonChecked != value)
                {
                    if (value == true)
                    {
                        NumberOfCheckboxesON = NumberOfCheckboxesON + 1;
                    }
                    else
                    {
                        NumberOfCheckboxesON = NumberOfCheckboxesON - 1;
                    }
                    _IsPreviousYearExpenseComparisonChecked = value;
                    NotifyPropertyChanged("IsPreviousYearExpenseComparisonChecked");
                }
            }
            get
            {
                return (this._IsPreviousYearExpenseComparisonChecked);
            }
        }

        /// <summary>
        /// Checkbox for the income and expense trend widget, which is left unticked in the default
        /// set; it uses the same guarded counting as the other checkboxes.
        /// </summary>
        public Boolean IsIncomeAndExpenseTrendChecked
        {
            set
            {
                if (_NumberOfCheckboxesON == 0 && value == false)
                {
                    EnableOKButton = false;
                    if (_IsIncomeAndExpenseTrendChecked != value)
                    {
                        _IsIncomeAndExpenseTrendChecked = value;
                        NotifyPropertyChanged("IsIncomeAndExpenseTrendChecked");
                    }
                    return;
                }
                else
                {
                    EnableOKButton = true;
                }
                if (_IsIncomeAndExpenseTrendChecked != value)
                {
                    if (value == true)
                    {
                        NumberOfCheckboxesON = NumberOfCheckboxesON + 1;
                    }
                    else
                    {
                        NumberOfCheckboxesON = NumberOfCheckboxesON - 1;
                    }
                    _IsIncomeAndExpenseTrendChecked = value;
                    NotifyPropertyChanged("IsIncomeAndExpenseTrendChecked");
                }
            }
            get
            {
                return (this._IsIncomeAndExpenseTrendChecked);
            }
        }

        /// <summary>
        /// Raises a change notification on every assignment, even when the value is unchanged,
        /// since no comparison is made.
        /// </summary>
        public Boolean EnableOKButton
        {
            set
            {
                _EnableOKButton = value;
                NotifyPropertyChanged("EnableOKButton");
            }
            get
            {
                return (this._EnableOKButton);
            }
        }

        /// <summary>
        /// Opening the dialog restores the counter to the saved count and reloads checkbox states
        /// from the stored preference, so edits left from an earlier unsaved session are dropped.
        /// Tracking failures here are only logged.
        /// </summary>
        private void OnClickCustomizeButton(Object obj)
        {
            NumberOfCheckboxesON = customizeDictionary.Count;
            LoadCustomizeData();
            try
            {
                var insightsTelemetry = new TrackingInfo { TrackingEvent = EventType.CustomizeCarouselClicked };
                SolreTecLogger.TrackInsightsUsingIpd(insightsTelemetry);
            }
            catch (Exception ex)
            {
                TraceMessage.Error("InsightsViewModel::OnClickCustomizeButton Tracking Exception: " + ex);
            }
        }

        /// <summary>
        /// Discards unsaved checkbox edits the same way the customize button does, by reloading
        /// from the stored preference; nothing is written unless no preference is stored, in which
        /// case the defaults are.
        /// </summary>
        private void OnClickCustomizeCancel(Object o)
        {
            NumberOfCheckboxesON = customizeDictionary.Count;
            LoadCustomizeData();
        }
        /// <summary>
        /// Turns the current checkbox states into the saved choice. Each ticked widget gets a
        /// dictionary entry, a carousel show-list index and a dirty mark. Then the list is sorted,
        /// the preference string is stored, the repository counters are reset and the dirty widgets
        /// are refreshed.
        /// </summary>
        private void OnClickCustomizeOK(Object o)
        {
            // Both collections are cleared first, so Add never meets a key already present and
            // unticked widgets drop out of the carousel.
            customizeDictionary.Clear();
            CarouselModel.CarouselShowList.Clear();
            if (IsProfitLossChecked==true)
            {
                customizeDictionary.Add(InsightsWidgetId.PAndL.ToString(), "1");
                CarouselModel.CarouselShowList.Add(CarouselControlsIndex.PROFIT_LOSS);
                InsightsRepository.Instance.MarkWidgetDirty((Int32)InsightsWidgetId.PAndL);
            }
            if (IsBusinessGrowthChecked == true)
            {
                customizeDictionary.Add(InsightsWidgetId.BusinessGrowth.ToString(), "1");
                CarouselModel.CarouselShowList.Add(CarouselControlsIndex.BUSINESS_GROWTH);
                InsightsRepository.Instance.MarkWidgetDirty((Int32)InsightsWidgetId.BusinessGrowth);
            }
            if (IsNetProfitMarginChecked == true)
            {
                customizeDictionary.Add(InsightsWidgetId.NetProfitMargin.ToString(), "1");
                CarouselModel.CarouselShowList.Add(CarouselControlsIndex.NET_PROFIT_MARGIN);
                InsightsRepository.Instance.MarkWidgetDirty((Int32)InsightsWidgetId.NetProfitMargin);
            }
            if (IsPreviousYearIncomeComparisonChecked == true)
            {
                customizeDictionary.Add(InsightsWidgetId.PYIncome.ToString(), "1");
                CarouselModel.CarouselShowList.Add(CarouselControlsIndex.PY_INCOME_COMPARISION);
                InsightsRepository.Instance.MarkWidgetDirty((Int32)InsightsWidgetId.PYIncome);

            }
            if (IsPreviousYearExpenseComparisonChecked == true)
            {
                customizeDictionary.Add(InsightsWidgetId.PYExpenseComparison.ToString(), "1");
                CarouselModel.CarouselShowList.Add(CarouselControlsIndex.PY_EXPENSE_COMPARISION);
                InsightsRepository.Instance.MarkWidgetDirty((Int32)InsightsWidgetId.PYExpenseComparison);

            }

            // Reads the backing field rather than the property; the getter returns that same
            // field, so the outcome is identical.
            if (_IsTopCustomersBySalesChecked == true)
            {
                customizeDictionary.Add(InsightsWidgetId.TopCustomers.ToString(), "1");
                CarouselModel.CarouselShowList.Add(CarouselControlsIndex.TOP_CUSTOMER);                
                InsightsRepository.Instance.MarkWidgetDirty((Int32)InsightsWidgetId.TopCustomers);
            }
            if (IsIncomeAndExpenseTrendChecked == true)
            {                
                customizeDictionary.Add(InsightsWidgetId.IETrend.ToString(), "1");
                CarouselModel.CarouselShowList.Add(CarouselControlsIndex.TREND);
                InsightsRepository.Instance.MarkWidgetDirty((Int32)InsightsWidgetId.IETrend);
            }

            // Sorting by CarouselControlsIndex makes the carousel order independent of the order
            // in which the checks above add entries.
            CarouselModel.CarouselShowList.Sort();

            //converting to string so that it can be written in user db
            string customizedTemPref = string.Join(";", customizeDictionary.Select(x => x.Key + "=" + x.Value).ToArray());
            // The stored form is key=value pairs joined by ';'. Ticking only profit and loss and
            // top customers stores "PAndL=1" and "TopCustomers=1" joined by ';'. LoadCustomizeData
            // parses this same format back.
            QBProxy.WriteUserDBPreferences(StaticConstants.HomepageInsightsCarouselCustom, customizedTemPref);
            // Resetting the counter to the saved count also recomputes EnableOKButton from it.
            NumberOfCheckboxesON = customizeDictionary.Count;

            InsightsRepository.Instance.NumOfCarouselControls = customizeDictionary.Count;
            // The carousel restarts at its first position, so an index from before cannot point
            // past the new, possibly shorter, set of controls.
            InsightsRepository.Instance.CarouselControlIndex = (int)CarouselControlsIndex.START_CONTROL_INDEX;
            // Only the widgets marked above are refreshed; unticked ones are not reloaded.
            InsightsRepository.Instance.RefreshDirtyWidgets();

            
            // The telemetry carries the same preference string that was just stored.
            var insightsTelemetry = new TrackingInfo { TrackingEvent = EventType.CarouselCustomize, CarouselUserPref = customizedTemPref};
            SolreTecLogger.TrackInsightsUsingIpd(insightsTelemetry);
        }
        /// <summary>
        /// Every assignment recomputes EnableOKButton: zero disables OK and any other value enables
        /// it.
        /// </summary>
        public Int32 NumberOfCheckboxesON
        {
            set
            {
                _NumberOfCheckboxesON = value;
                if (_NumberOfCheckboxesON == 0)
                {
                    EnableOKButton = false;
                }
                else
                {
                    EnableOKButton = true;
                }
                NotifyPropertyChanged("NumberOfCheckboxesON");
            }
            get
            {
                return (this._NumberOfCheckboxesON);
            }
        }
        /// <summary>
        /// Reads the stored carousel preference and runs it through CarouselModel.ValidatePrefs
        /// when present. It then either applies and stores the default set, or parses the string
        /// into customizeDictionary and ticks the matching checkboxes. In both paths the counter
        /// ends at the dictionary's count and OK ends enabled.
        /// </summary>
        public void LoadCustomizeData()
        {
            string CustomizeDetailStr = QBProxy.ReadUserDBPreferences(StaticConstants.HomepageInsightsCarouselCustom);
            if(CustomizeDetailStr!=null)
                CustomizeDetailStr = CarouselModel.ValidatePrefs(CustomizeDetailStr);
            

            // The test is on the validated result, so a stored string that validates to empty
            // falls back to the defaults just as a missing one does.
            if (CustomizeDetailStr == null || CustomizeDetailStr == string.Empty)
            {
                // Default choice is five widgets ticked, with the income and expense trend and the
                // previous-year expense comparison left clear. The counter is then set to 5
                // outright, so the result does not depend on what the setters counted from the
                // earlier state.
                IsProfitLossChecked = true;
                IsBusinessGrowthChecked = true;
                IsNetProfitMarginChecked = true;
                IsTopCustomersBySalesChecked = true;
                IsIncomeAndExpenseTrendChecked = false;
                IsPreviousYearIncomeComparisonChecked = true;
                IsPreviousYearExpenseComparisonChecked = false;

                const Int32 optimalNumberOfCarouselControls = 5;
                NumberOfCheckboxesON = optimalNumberOfCarouselControls;
                //profitAndLoss,businessGrowth, netProfitMargin, previousyearIncome, topCustomer                
                customizeDictionary = new Dictionary<string, string>() { {InsightsWidgetId.PAndL.ToString(), "1" },
                                                                        {InsightsWidgetId.PYIncome.ToString(), "1" },
                                                                        {InsightsWidgetId.TopCustomers.ToString(), "1" },
                                                                        {InsightsWidgetId.BusinessGrowth.ToString(), "1"},
                                                                        {InsightsWidgetId.NetProfitMargin.ToString(),"1"}
                                                                        };
                // The defaults are written back, so later loads, including Cancel, find a stored
                // preference instead of taking this branch again.
                string customizedTemPref = string.Join(";", customizeDictionary.Select(x => x.Key + "=" + x.Value).ToArray());
                QBProxy.WriteUserDBPreferences(StaticConstants.HomepageInsightsCarouselCustom, customizedTemPref);
            }
            else
            {
                // Each ';'-separated entry must be key=value with a unique key: an entry with no
                // '=' makes split[1] throw, and a repeated key makes ToDictionary throw. Empty
                // entries, such as one from a trailing ';', are dropped.
                customizeDictionary = CustomizeDetailStr.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                               .Select(part => part.Split('='))
                               .ToDictionary(split => split[0], split => split[1]);

                // PopulateCustomizeCheckboxes sets the counter before ticking boxes, and each tick
                // adds one more, so the assignment that follows is what makes the counter match.
                // For example, 3 saved widgets give 3 before its ticks, 6 after them, and 3 again
                // here.
                PopulateCustomizeCheckboxes();
                NumberOfCheckboxesON = customizeDictionary.Count;
            }
            // OK is enabled after every load, overriding whatever the counter setter derived.
            EnableOKButton = true;
        }
        /// <summary>
        /// Clears all seven checkboxes, then ticks each one whose InsightsWidgetId name is a key in
        /// customizeDictionary; keys matching no widget tick nothing.
        /// </summary>
        private void PopulateCustomizeCheckboxes()
        {
                // Set Default State, before applying the saved preferences
                
                NumberOfCheckboxesON = 0;
                // With the counter at zero, each false assignment takes the setters' zero guard,
                // so clearing boxes that were ticked does not drive the counter below zero.
                IsIncomeAndExpenseTrendChecked = false;
                IsProfitLossChecked = false;
                IsPreviousYearIncomeComparisonChecked = false;
                IsTopCustomersBySalesChecked = false;
                IsBusinessGrowthChecked = false;
                IsNetProfitMarginChecked = false;
                IsPreviousYearExpenseComparisonChecked = false;
                // The counter is set to the saved count before ticking; each tick below that
                // changes a box adds one more, which LoadCustomizeData then corrects.
                NumberOfCheckboxesON = customizeDictionary.Count();              

                if (customizeDictionary.ContainsKey(InsightsWidgetId.PAndL.ToString()))
                {
                    IsProfitLossChecked = true;
                }
                if (customizeDictionary.ContainsKey(InsightsWidgetId.BusinessGrowth.ToString()))
                {
                    IsBusinessGrowthChecked = true;
                }
                if (customizeDictionary.ContainsKey(InsightsWidgetId.NetProfitMargin.ToString()))
                {
                    IsNetProfitMarginChecked = true;
                }
                if (customizeDictionary.ContainsKey(InsightsWidgetId.PYIncome.ToString()))
                {
                    IsPreviousYearIncomeComparisonChecked = true;
                }
                if (customizeDictionary.ContainsKey(InsightsWidgetId.PYExpenseComparison.ToString()))
                {
                    IsPreviousYearExpenseComparisonChecked = true;
                }
                if (customizeDictionary.ContainsKey(InsightsWidgetId.TopCustomers.ToString()))
                {
                    IsTopCustomersBySalesChecked = true;
                }
                if (customizeDictionary.ContainsKey(InsightsWidgetId.IETrend.ToString()))
                {
                    IsIncomeAndExpenseTrendChecked = true;
                }

        }
        /// <summary>
        /// Save Value
        /// </summary>
        public ICommand CustomizeOKCommand
        {
            get { return _ICustomizeOKCommand; }
        }
        /// <summary>
        /// Discard changes and reload the saved values
        /// </summary>
        public ICommand CustomizeCancelCommand
        {
            get { return _ICustomizeCancelCommand; }
        }
        /// <summary>
        /// Open the customization and load the saved values
        /// </summary>
        public ICommand CustomizeButtonClickCommand
        {
            get { return _ICustomizeButtonClickCommand; }
        }
        #endregion
        /// <summary>
        /// ICommand from Launching Money Bar
        /// </summary>
        public ICommand LaunchMoneyBarCommand
        {
            get { return _ILaunchMoneyBarCommand; }
        }

        /// <summary>
        /// ICommand from Launching Create Invoice UI
        /// </summary>
        public ICommand LaunchCreateInvoiceUiCommand
        {
            get { return _ILaunchCreateInvoiceUiCommand; }
        }

        /// <summary>
        /// ICommand from Launching Money Bar
        /// </summary>
        public ICommand LaunchMoneyBarCommandInvoices
        {
            get { return _ILaunchMoneyBarCommandInvoices; }
        }

        /// <summary>
        /// ICommand from Launching Money Bar
        /// </summary>
        public ICommand LaunchMoneyBarCommandOverDue
        {
            get { return _ILaunchMoneyBarCommandOverDue; }
        }

        /// <summary>
        /// ICommand from Launching Money Bar
        /// </summary>
        public ICommand LaunchMoneyBarCommandPaid30Days
        {
            get { return _ILaunchMoneyBarCommandPaid30Days; }
        }

        /// <summary>
        /// ICommand from Launching Money Bar
        /// </summary>
        public ICommand LaunchMoneyBarCreatedTodayFilter
        {
            get { return _ILaunchMoneyBarCreatedTodayFilter; }
        }

        /// <summary>
        /// ICommand from Launching Create Bill Dialog
        /// </summary>
        public ICommand LaunchCreateBillUiCommand
        {
            get { return _ILaunchCreateBillUiCommand; }
        }

        /// <summary>
        /// Property to handle the access of the insights repository
        /// </summary>
        public InsightsRepository InsightsRepositoryInstance { get { return InsightsRepository.Instance; } }

        /// <summary>
        /// InitializeData
        /// Creates the ICommand instances and loads the carousel customization
        /// </summary>
        public void IntializeData()
        {
            // Each command wraps one private handler; the parameter the view passes reaches the
            // handler, but none of the handlers reads it.
            _IRefreshCommand = new DelegateCommand<Object>(OnRefresh);            
            _ILaunchMoneyBarCommand = new DelegateCommand<Object>(LaunchMoneyBar);
            _ICustomizeButtonClickCommand = new DelegateCommand<Object>(OnClickCustomizeButton);
            _ICustomizeOKCommand = new DelegateCommand<Object>(OnClickCustomizeOK);
            _ICustomizeCancelCommand = new DelegateCommand<Object>(OnClickCustomizeCancel);
            _ILaunchCreateInvoiceUiCommand = new DelegateCommand<object>(LaunchCreateInvoice);
            _ILaunchMoneyBarCommandInvoices = new DelegateCommand<Object>(LaunchMoneyBarInvoices);
            _ILaunchMoneyBarCommandOverDue = new DelegateCommand<Object>(LaunchMoneyBarOverDue);
            _ILaunchMoneyBarCommandPaid30Days = new DelegateCommand<Object>(LaunchMoneyBarPaid30Days);
            _ILaunchMoneyBarCreatedTodayFilter = new DelegateCommand<object>(LaunchMoneyBarCreatedTodayFilterFunc);
            _ILaunchCreateBillUiCommand = new DelegateCommand<object>(LaunchCreateBill);

            // Loading runs last and sets the checkboxes, counter, OK state and customizeDictionary
            // from the stored preference, possibly writing the defaults to the user database.
            LoadCustomizeData();
        }


        /// <summary>
        /// Auto-property with a public setter, so whoever assigns it decides which list the view
        /// sees; WPF's ListCollectionView adds sorting, filtering and a current item over an IList.
        /// </summary>
        public ListCollectionView CarouselCollectionView { get; set; }        
    }
}
