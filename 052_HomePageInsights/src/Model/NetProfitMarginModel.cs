/*
 * Computes and formats a net profit margin comparison between a current period and a previous
 * period for a WPF insights panel. SetContinuationTask passes the stored-procedure query to the
 * NetProfitMarginDataModel and registers that model's GetData as the success handler. When the
 * data model later raises a ThisPeriodNetIncome change, the handler copies its figures, derives
 * both margins, the change and the trend, builds two chart bars and axis bounds, and raises
 * notifications for the bound display properties. Changing the comparison filter saves the choice
 * and refreshes dirty widgets, and clicking a bar runs a report command for that bar's date range.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using HomePageInsights.DataAccess;
using HomePageInsights.Resources;
using HomePageInsights.Utils;

namespace HomePageInsights.Model
{
    /// <summary>
    /// class for net profit margin
    /// </summary>
    public class NetProfitMarginModel : BaseModel
    {
        #region public properties
        /// <summary>
        /// Chart data. After each recompute it holds exactly two entries, previous period first and
        /// current period second, each keyed by the uppercased label from PrevPeriodText or
        /// CurrentPeriodText. Both initData and the recompute handler clear it.
        /// </summary>
        readonly List<KeyValuePair<string, decimal>> _netProfitMarginsList = new List<KeyValuePair<string, decimal>>();
        public List<KeyValuePair<string, decimal>> NetProfitMarginsList
        {
            get { return _netProfitMarginsList; }
        }

        

        /// <summary>
        /// Wraps NetProfitMarginsList. The constructor creates it, and the recompute handler
        /// replaces it with a fresh ListCollectionView after refilling the list and then raises
        /// NetProfitMarginsView.
        /// </summary>
        CollectionView _netProfitMarginsView;
        /// <summary>
        /// True only when the current period's total income is nonzero, so that a current margin
        /// was actually divided out. It drives DisplayNetProfitMargin and
        /// DisplayPercentageApplicable.
        /// </summary>
        bool _isNPMCalculated = false;
        public CollectionView NetProfitMarginsView
        {
            get { return _netProfitMarginsView; }
        }

        /// <summary>
        /// The recompute handler sets this when either period's total income is nonzero, and
        /// initData resets it to false.
        /// </summary>
        public bool DisplayNPMChangeApplicable { get; set; }

        /// <summary>
        /// Current margin in percent, rounded to one decimal place, or 0 when the current total
        /// income is 0.
        /// </summary>
        public Decimal ThisPeriodNetProfitMargin { get; set; }

        /// <summary>
        /// 1 when the current margin is above the previous one, -1 when it is below, and 0 when
        /// they are equal or when CanCalculateNpmDifference rejects the data.
        /// </summary>
        public int NetProfitMarginTrend { get; set; }

        /// <summary>
        /// Current margin minus previous margin, in percentage points. The sign is kept here and
        /// dropped by DisplayNetProfitMarginValueChange.
        /// </summary>
        public Decimal NetProfitMarginValueChange { get; set; }

        /// <summary>
        /// Previous margin in percent, rounded to one decimal place, or 0 when the previous total
        /// income is 0.
        /// </summary>
        public Decimal LastPeriodNetProfitMargin { get; set; }

        /// <summary>
        /// These income figures hold the data model's values with the sign flipped, so a data model
        /// total of -10000 is stored here as 10000.
        /// </summary>
        public Decimal ThisPeriodTotalIncome { get; set; }

        public Decimal LastPeriodTotalIncome { get; set; }

        public Decimal ThisPeriodNetIncome { get; set; }

        public Decimal LastPeriodNetIncome { get; set; }

        public string DisplayNetProfitMarginPageTitle
        {
            get { return DisplayStringResources.NetProfitMarginPageTitle;}
        }

        public string DisplayNetProfitMarginTooltip
        {
            // The resource text receives Environment.NewLine as its {0} argument, so any {0} in it
            // becomes a line break.
            get { return String.Format(DisplayStringResources.NPMToolTipText, Environment.NewLine);; }
        }

        public string DisplayNetProfitMargin
        {
            get
            {
                // With a computed margin, whole values use N0 and others use N1, both in en-US,
                // and positive values get a leading plus sign. For example, 15.0 gives +15%, 12.3
                // gives +12.3%, -4.5 gives -4.5% and 0 gives 0%.
                if (this._isNPMCalculated)
                {
                    const string FMT = "N1";
                    string format = (((ThisPeriodNetProfitMargin % 1.0m) == 0.0m) ? "N0" : FMT);
                    return String.Format(ThisPeriodNetProfitMargin > 0.0m ? "+{0}%" : "{0}%",
                        ThisPeriodNetProfitMargin.ToString(format, new System.Globalization.CultureInfo("en-US")));
                }
                else
                {
                    // Without a margin, No Data means the current period has neither net income
                    // data nor total income data. Any other reason, such as a zero total income,
                    // gives N/A.
                    if(IsNpmaNoDataScenarioForCurrentPeriod())
                    {
                        return "No Data";
                    }
                    
                    return "N/A";
                }
            }
        }

        

        public bool DisplayPercentageApplicable
        {
            get { return _isNPMCalculated; }
        }

        public int DisplayNetProfitMarginTrend
        {
            get { return NetProfitMarginTrend; }
        }

        public string DisplayNetProfitMarginTrendDetails
        {
            get
            {
                // The checks run in priority order: missing data in either period wins over an
                // undefined margin, and problems in the current period are reported before those
                // in the previous period.
                if (IsNpmaNoDataScenarioForCurrentPeriod() || IsNpmaNoDataScenarioForPreviousPeriod())
                {
                    return DisplayStringResources.NPMNoComparisonDueToNoData;
                }
                if (IsNpmAnUndefinedScenarioForCurrentPeriod())
                {
                    return DisplayStringResources.NPMDetailsNADueToNotEnoughData;
                }
                if (IsNpmAnUndefinedScenarioForPreviousPeriod())
                {
                    return DisplayStringResources.NPMDetailsNADueToNoPrevPeriodData;
                }
                // Zero total income with data present maps to the same texts as the undefined
                // cases above.
                if (this.HasTotalIncomeDataForCurrentPeriod && ThisPeriodTotalIncome == 0)
                {
                    return DisplayStringResources.NPMDetailsNADueToNotEnoughData;
                }
                if (this.HasTotalIncomeDataForPrevPeriod && LastPeriodTotalIncome == 0)
                {
                    return DisplayStringResources.NPMDetailsNADueToNoPrevPeriodData;
                }
                // Every case that makes CanCalculateNpmDifference false has already returned
                // above, so a zero trend here means the two rounded margins are equal.
                if (NetProfitMarginTrend == 0)
                {
                    // If same as Prev Year to Date or Prev Month to Date or to Last Month to Date
                    if ((from Key in InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary
                         where Key.Value == BizHealthDateComparisonFilterEnum.Compared_To_This_Fiscal_Quarter_Last_Year
                         select Key).First().Key.ToString() == _filterViewSelection
                        || (from Key in InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary
                            where Key.Value == BizHealthDateComparisonFilterEnum.Compared_To_This_Month_Last_Year
                            select Key).First().Key.ToString() == _filterViewSelection
                        || _filterViewSelection.ToLower().Contains("-to-date")
                        || _filterViewSelection.ToLower().Contains("-to-last month"))
                    {
                        // Same-period-last-year, to-date and to-last-month selections use the
                        // zero-increment text, with the whole lowercased selection inserted.
                        return string.Format(DisplayStringResources.NPMDetailsZeroIncrementData, this.FilterViewSelection.ToLower());
                    }
                    else
                    {
                        // Other selections drop the comparison phrase so the sentence reads
                        // naturally, turning "compared to last month" into "last month". Substring
                        // removes the first twelve characters whenever the phrase occurs anywhere
                        // in the selection.
                        const string compareText = "compared to ";
                        string comparisonString = this.FilterViewSelection.ToLower();
                        if (comparisonString.Contains(compareText))
                        {
                            comparisonString = comparisonString.Substring(compareText.Length);
                        }
                        return string.Format(DisplayStringResources.NPMDetailsNoDifferenceSinceText, comparisonString);
                    }
                }
                else
                {

                    // Only 1 and -1 reach this point, so >= 0 picks the increased text only for a
                    // rising margin.
                    return String.Format(NetProfitMarginTrend >= 0 ? DisplayStringResources.NPMIncreasedDetailsText : DisplayStringResources.NPMDecreasedDetailsText, this.FilterViewSelection.ToLower());
                }
            }
        }

        /// <summary>
        /// A margin is undefined when there is net income data but no total income data, or when
        /// there is total income data whose total is 0. Because &amp;&amp; binds tighter than ||,
        /// the first pair is evaluated as a single term.
        /// </summary>
        public bool IsNpmAnUndefinedScenarioForPreviousPeriod()
        {
            return (this.HasNetIncomeDataForPrevPeriod && !this.HasTotalIncomeDataForPrevPeriod || // (Net Profit data, no Total Income)
                (this.HasTotalIncomeDataForPrevPeriod && LastPeriodTotalIncome == 0)) // (Total income is 0)
                ;
        }

        public bool IsNpmAnUndefinedScenarioForCurrentPeriod()
        {
            return (this.HasNetIncomeDataForCurrentPeriod && !this.HasTotalIncomeDataForCurrentPeriod || // (Net Profit data, no Total Income)
                (this.HasTotalIncomeDataForCurrentPeriod && ThisPeriodTotalIncome == 0)) // (Total income is 0)
                ;
        }

        /// <summary>
        /// No data means neither net income data nor total income data exists for the period. This
        /// check and the undefined checks all read their flags from the data model.
        /// </summary>
        public bool IsNpmaNoDataScenarioForPreviousPeriod()
        {
            return (!this.HasNetIncomeDataForPrevPeriod && !this.HasTotalIncomeDataForPrevPeriod);
        }

        public bool IsNpmaNoDataScenarioForCurrentPeriod()
        {
            return (!this.HasNetIncomeDataForCurrentPeriod && !this.HasTotalIncomeDataForCurrentPeriod);
        }
        

        public string DisplayNetProfitMarginValueChange
        {
            get
            {
                // Shows the size of the change without its sign, using N0 for whole values and N1
                // otherwise. For example, margins of 12.3 and 15.0 give a change of -2.7, shown as
                // 2.7; the direction comes from DisplayNetProfitMarginTrend.
                if (CanCalculateNpmDifference())
                {
                    // Total Income for this period or last period = 0, so report NA (unchanged behavior).
                    if ((this.HasTotalIncomeDataForCurrentPeriod && ThisPeriodTotalIncome == 0) ||
                        (this.HasTotalIncomeDataForPrevPeriod && LastPeriodTotalIncome == 0) ||
                        (IsNpmaNoDataScenarioForCurrentPeriod() || IsNpmaNoDataScenarioForPreviousPeriod()))
                    {
                        return "N/A";
                    }
                    Decimal temp = Math.Abs(NetProfitMarginValueChange);
                    String format = (((temp % 1.0m) == 0.0m) ? "N0" : "N1");
                    return temp.ToString(format, new System.Globalization.CultureInfo("en-US"));
                }
                return "N/A";
                
            }
        }

        /// <summary>
        /// True only when both periods have data and a defined margin. The recompute handler uses
        /// it to decide whether to set a trend, and the value change display uses it to choose
        /// between a number and N/A.
        /// </summary>
        private bool CanCalculateNpmDifference()
        {
            if (IsNpmAnUndefinedScenarioForPreviousPeriod() ||
                    IsNpmAnUndefinedScenarioForCurrentPeriod() ||
                    IsNpmaNoDataScenarioForCurrentPeriod() ||
                    IsNpmaNoDataScenarioForPreviousPeriod())
            {
                return false;
            }
            return true;
        }

        public String DisplayLastPeriodNetIncome
        {
            // The income displays use N2 in en-US whatever the user's culture, so 1234.5 gives
            // 1,234.50 and -10 gives -10.00.
            get { return (LastPeriodNetIncome).ToString("N2", new System.Globalization.CultureInfo("en-US")); }
        }

        public String DisplayLastPeriodTotalIncome
        {
            get { return (LastPeriodTotalIncome).ToString("N2", new System.Globalization.CultureInfo("en-US")); }
        }

        public String DisplayThisPeriodNetIncome
        {
            get { return (ThisPeriodNetIncome).ToString("N2", new System.Globalization.CultureInfo("en-US"));}
        }

        public String DisplayThisPeriodTotalIncome
        {
            get { return (ThisPeriodTotalIncome).ToString("N2", new System.Globalization.CultureInfo("en-US")); }
        }

        public String DisplayAbsoluteThisPeriodTotalIncome
        {
            // Magnitude of the current total income, so -1234.5 also shows as 1,234.50.
            get { return Math.Abs(ThisPeriodTotalIncome).ToString("N2", new System.Globalization.CultureInfo("en-US")); }
        }

        /// <summary>
        /// Date range subtitle, set by the recompute handler and cleared by initData.
        /// </summary>
        public string DisplayCurrentPeriod { get; set; }

        string _currentPeriodText = string.Empty;
        public string CurrentPeriodText
        {
            // Labels are stored as given and returned uppercased. The same uppercased text becomes
            // the chart bar key that SelectedBarKey compares against.
            get { return _currentPeriodText.ToUpper(); }
            set
            {
                // SetLegendValues writes the backing field directly and so bypasses this
                // notification; the recompute handler raises CurrentPeriodText itself afterwards.
                _currentPeriodText = value;
                NotifyPropertyChanged("CurrentPeriodText");
            }

        }

        string _prevPeriodText = string.Empty;
        public string PrevPeriodText
        {
            get { return _prevPeriodText.ToUpper(); }
            set
            {
                _prevPeriodText = value;
                NotifyPropertyChanged("PrevPeriodText");
            }
        }

        /// <summary>
        /// Legend captions set by SetLegendValues and announced by the recompute handler.
        /// </summary>
        public string DisplayCurrentPeriodText { get; set; }

        public string DisplayLastPeriodText { get; set; }
        
        /// <summary>
        /// When both margins are 0, the axis is fixed from 0 to 0.5 with steps of 0.1. Otherwise
        /// Interval must be set first, because the MinVal and MaxVal setters pad by it.
        /// </summary>
        private void SetMinMaxValuesAndInterval()
        {
            if (this.ThisPeriodNetProfitMargin == 0 && this.LastPeriodNetProfitMargin == 0)
            {
                this.MinVal = 0;
                this.MaxVal = 0.5m;
                this.Interval = 0.1m;
                return;
            }
            SetInterval();
            this.MinVal = GetMinValue();
            this.MaxVal = GetMaxValue();
        }

        /// <summary>
        /// Axis floor: the smaller margin, but never above 0, so the axis always includes zero.
        /// GetMaxValue mirrors this with the larger margin, never below 0.
        /// </summary>
        private decimal GetMinValue()
        {
            var minValue = (this.ThisPeriodNetProfitMargin > this.LastPeriodNetProfitMargin) ? this.LastPeriodNetProfitMargin : this.ThisPeriodNetProfitMargin;
            return (minValue > 0 ? 0 : minValue);
        }

        private decimal GetMaxValue()
        {
            var maxValue = (this.ThisPeriodNetProfitMargin < this.LastPeriodNetProfitMargin) ? this.LastPeriodNetProfitMargin : this.ThisPeriodNetProfitMargin;
            return (maxValue < 0 ? 0 : maxValue);
        }

        decimal _minVal = 0;
        public decimal MinVal
        {
            get
            {
                return _minVal;
            }
            set
            {
                // Negative minimums are pushed one Interval further down and anything else becomes
                // 0. With Interval 20, -12.4 becomes -32.4.
                _minVal = value < 0 ? value - Interval : 0;
                NotifyPropertyChanged("MinVal");
            }
        }

        decimal _maxVal = 0;
        public decimal MaxVal
        {
            get
            {
                return _maxVal;
            }
            set
            {
                // Adds one Interval of headroom unless both margins are 0. Margins of 12.3 and
                // 15.0 give Interval 3, so a MaxVal of 15.0 is stored as 18.0. In the both-zero
                // case the 0.5 passed in is kept as it is.
                _maxVal = value + ((this.ThisPeriodNetProfitMargin == 0 && this.LastPeriodNetProfitMargin == 0) ? 0 : Interval); 
                NotifyPropertyChanged("MaxVal");
            }
        }

        private void SetInterval()
        {
            // The range is split into about five steps, truncated to a whole number, and steps
            // above 10 are rounded up to the next multiple of 10. Example: margins -12.4 and 63.0
            // give 75.4 / 5 = 15, which becomes 20. A range under 5 keeps the untruncated fifth.
            int interval = Decimal.ToInt32((GetMaxValue()-GetMinValue())/5);
            if (interval > 10 && (interval % 10) != 0)
            {
                interval += 10 - (interval % 10);
            }
            // For a range of 2.0, Decimal.ToInt32 truncates 0.4 to 0, so the fallback uses 0.4 and
            // MaxVal becomes 2.4.
            Interval = interval > 0 ? interval : (GetMaxValue() - GetMinValue()) / 5;
        }

        decimal _interval = 0;
        public decimal Interval
        {
            get
            {
                return _interval;
            }
            set
            {
                // Raises Interval only when the value actually changes.
                if (_interval != value)
                {
                    _interval = value;
                    NotifyPropertyChanged("Interval");
                }
            }
        }


        const BizHealthDateComparisonFilterEnum defBhFilterEnumValue = BizHealthDateComparisonFilterEnum.Compared_To_Last_Fiscal_Year;

        public string DisplayNetProfitMarginFormulaNumerator
        {
            get { return _netProfitMarginFormulaNumerator; }
        }

        public string DisplayNetProfitMarginFormulaDenominator
        {
            get { return _netProfitMarginFormulaDenominator; }
        }

        public string TotalIncomeText { get { return DisplayStringResources.TotalIncomeText.ToUpper(); } }
        public string NetIncomeText { get { return DisplayStringResources.NetIncomeLabelText.ToUpper(); } }
        public string Seperator { get { return DisplayStringResources.SeperatorCharacter; } }

        public bool NoDataFound
        {
            // Inverse of the data model's HasTransactions flag. The handler re-raises it whenever
            // that flag changes.
            get { return !NetProfitMarginDataModelInstance.HasTransactions;}
        }

        /// <summary>
        /// These four flags pass straight through to the data model and feed the no-data and
        /// undefined checks above.
        /// </summary>
        public bool HasTotalIncomeDataForPrevPeriod
        {
            get { return NetProfitMarginDataModelInstance.HasTotalIncomeDataForPrevPeriod; }
        }

        public bool HasNetIncomeDataForPrevPeriod
        {
            get { return NetProfitMarginDataModelInstance.HasNetIncomeDataForPrevPeriod; }
        }

        public bool HasTotalIncomeDataForCurrentPeriod
        {
            get { return NetProfitMarginDataModelInstance.HasTotalIncomeDataForCurrentPeriod; }
        }

        public bool HasNetIncomeDataForCurrentPeriod
        {
            get { return NetProfitMarginDataModelInstance.HasNetIncomeDataForCurrentPeriod; }
        }

        /// <summary>
        /// Period boundaries copied from the data model on each recompute. They are used for the
        /// subtitle and for the report command built in SelectedBarKey.
        /// </summary>
        public DateTime ThisPeriodStartDate { get; set; }
        public DateTime ThisPeriodEndDate { get; set; }
        public DateTime LastPeriodStartDate { get; set; }
        public DateTime LastPeriodEndDate { get; set; }

        public InsightsRepository InsightsRepositoryInstance
        {
            get { return InsightsRepository.Instance; }
        }

        /// <summary>
        /// Formula texts are fixed at construction from the resource strings and exposed through
        /// the two formula display properties.
        /// </summary>
        private string _netProfitMarginFormulaNumerator = DisplayStringResources.NetIncomeLabelText;
        private string _netProfitMarginFormulaDenominator = DisplayStringResources.TotalIncomeText;

        #region Data Mining

        /// <summary>
        /// Holds the query results. The constructor subscribes to its PropertyChanged event, and
        /// initData clears it through CleanUp.
        /// </summary>
        public NetProfitMarginDataModel NetProfitMarginDataModelInstance = new NetProfitMarginDataModel();

        #endregion Data Mining

        /// <summary>
        /// Starts with the filter list taken from the repository's display dictionary and the
        /// default Compared_To_Last_Fiscal_Year selection. It does not read the saved preference;
        /// Initialize does that.
        /// </summary>
        public NetProfitMarginModel()
        {
            {
                DisplayLastPeriodText = string.Empty;
                DisplayCurrentPeriodText = string.Empty;
                DisplayCurrentPeriod = "";
                _filterView = new ListCollectionView(InsightsRepositoryInstance.BizHealthDateComparisonFilterDisplayDictionary.Keys.ToList());
                _filterViewSelection = (from key in InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary
                                        where key.Value == BizHealthDateComparisonFilterEnum.Compared_To_Last_Fiscal_Year
                                        select key).First().Key;
                // The display key maps to an enum value, and the key in the second dictionary with
                // that same value becomes FilterSelection; First throws if nothing matches. The
                // same two-step lookup appears in Initialize, CleanUp and the FilterViewSelection
                // setter.
                var filterEnumVal = InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary[_filterViewSelection];
                _filterSelection = (from key in InsightsRepository.Instance.BizHealthDateComparisonFilterDictionary
                                    where key.Value == filterEnumVal
                                    select key).First().Key;

            }

            _netProfitMarginsView = new ListCollectionView(NetProfitMarginsList);
            // Subscribing here means every recompute is driven by the data model's change events
            // rather than by a call from this class.
            NetProfitMarginDataModelInstance.PropertyChanged += NetProfitMarginDataModelOnPropertyChanged;
        }

        /// <summary>
        /// Resets the data model and every derived value without raising notifications, then
        /// empties the bar list. The existing view still wraps the same list.
        /// </summary>
        private void initData()
        {
            this.NetProfitMarginDataModelInstance.CleanUp();
            this.ThisPeriodNetProfitMargin = 0.0m;
            this.LastPeriodNetProfitMargin = 0.0m;
            this.NetProfitMarginValueChange = 0.0m;
            this.NetProfitMarginTrend = 0;
            this._isNPMCalculated = false;
            this.DisplayNPMChangeApplicable =  false;
            this.ThisPeriodNetIncome = 0.0m;
            this.ThisPeriodTotalIncome = 0.0m;
            this.LastPeriodNetIncome = 0.0m;
            this.LastPeriodTotalIncome = 0.0m;
            
            DisplayCurrentPeriod = string.Empty;

            _netProfitMarginsList.Clear();
        }

        /// <summary>
        /// Only the net profit margin stored procedure is handled, and other query views are
        /// ignored. The data model keeps the task, and its GetData runs when the repository reports
        /// that the query succeeded.
        /// </summary>
        public void SetContinuationTask(KeyValuePair<QueryItem, System.Threading.Tasks.Task<System.Data.IDataReader>> queryKeyValuePair)
        {
            InsightsQueryView currentQueryView = queryKeyValuePair.Key.QueryView;

            switch (currentQueryView)
            {
                case InsightsQueryView.InsightsBusinessHealthNetProfitMarginStoredProc:
                    {
                        NetProfitMarginDataModelInstance.SetTask(queryKeyValuePair);
                        InsightsRepositoryInstance.RegisterSucceededHandler(queryKeyValuePair.Key, queryKeyValuePair.Value,
                            NetProfitMarginDataModelInstance.GetData);
                        break;
                    }
            }
        }

        /// <summary>
        /// The left margin equals the current margin minus 10 device-independent units, so a margin
        /// of 12.3 gives a left offset of 2.3.
        /// </summary>
        public Thickness NPMMargin
        {
            get { return new Thickness((double)ThisPeriodNetProfitMargin - 10, 0, 0, 0); }
        }

        private void NetProfitMarginDataModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            try
            {
                // A ThisPeriodNetIncome change is the signal to recompute everything. Because the
                // comparison is ordinal, the property name must match exactly.
                if (String.Compare(propertyChangedEventArgs.PropertyName, "ThisPeriodNetIncome", StringComparison.Ordinal) == 0)
                {
                    this.NetProfitMarginsList.Clear();
                    this.ThisPeriodStartDate = NetProfitMarginDataModelInstance.ThisPeriodStartDate;
                    this.ThisPeriodEndDate = NetProfitMarginDataModelInstance.ThisPeriodEndDate;
                    this.LastPeriodStartDate = NetProfitMarginDataModelInstance.LastPeriodStartDate;
                    this.LastPeriodEndDate = NetProfitMarginDataModelInstance.LastPeriodEndDate;
                    // Subtitle shaped as (MMM dd, yyyy - MMM dd, yyyy), with month abbreviations
                    // from the current culture.
                    this.DisplayCurrentPeriod = string.Format("({0} - {1})",
                        this.ThisPeriodStartDate.ToString("MMM dd, yyyy"),
                        this.ThisPeriodEndDate.ToString("MMM dd, yyyy"));
                    // Each figure is negated, so values that arrive as negatives are held as
                    // positives.
                    this.ThisPeriodNetIncome = -NetProfitMarginDataModelInstance.ThisPeriodNetIncome;
                    this.LastPeriodNetIncome = -NetProfitMarginDataModelInstance.LastPeriodNetIncome;
                    this.ThisPeriodTotalIncome = -NetProfitMarginDataModelInstance.ThisPeriodTotalIncome;
                    this.LastPeriodTotalIncome = -NetProfitMarginDataModelInstance.LastPeriodTotalIncome;
                    // Every derived value is reset before recomputing, so a period without total
                    // income keeps 0 rather than the previous result.
                    this.ThisPeriodNetProfitMargin = 0.0m;
                    this.LastPeriodNetProfitMargin = 0.0m;
                    this._isNPMCalculated = false;
                    this.DisplayNPMChangeApplicable = false;
                    this.NetProfitMarginTrend = 0;
                    this.NetProfitMarginValueChange = 0.0m;
                    Decimal npm = 0.0m;
                    Decimal x = 0.0m;
                    // Margin = net income / |total income| * 100, rounded half away from zero to
                    // one decimal. For example, net 1234.56 over total 10000 gives 12.3456, stored
                    // as 12.3. Dividing by the absolute total keeps the margin's sign the same as
                    // net income's.
                    if ((this.ThisPeriodTotalIncome != 0.0m))
                    {
                        npm = (this.ThisPeriodNetIncome / Math.Abs(this.ThisPeriodTotalIncome)) * 100;
                        this.ThisPeriodNetProfitMargin = Decimal.Round(npm, 1, MidpointRounding.AwayFromZero);
                        this._isNPMCalculated = true;
                    }
                    if ((this.LastPeriodTotalIncome != 0.0m))
                    {
                        x = (this.LastPeriodNetIncome / Math.Abs(this.LastPeriodTotalIncome)) * 100;
                        this.LastPeriodNetProfitMargin = Decimal.Round(x, 1, MidpointRounding.AwayFromZero);
                    }
                    // The change counts as applicable when at least one period has a nonzero
                    // total.
                    if (ThisPeriodTotalIncome != 0 || LastPeriodTotalIncome != 0)
                    {
                        DisplayNPMChangeApplicable = true;
                    }
                    // Computed from the rounded margins even when one side is 0 for lack of total
                    // income; the display and the trend are guarded separately through
                    // CanCalculateNpmDifference.
                    NetProfitMarginValueChange = ThisPeriodNetProfitMargin - LastPeriodNetProfitMargin;

                    // There would (and should) be no positive or negative indication shown on the panel when NP data does not allow us to calculate
                    // NPM change.
                    if(CanCalculateNpmDifference())
                    {
                        if (this.ThisPeriodNetProfitMargin > this.LastPeriodNetProfitMargin)
                        {
                            this.NetProfitMarginTrend = 1;
                        }
                        else if (this.ThisPeriodNetProfitMargin == this.LastPeriodNetProfitMargin)
                        {
                            this.NetProfitMarginTrend = 0;
                        }
                        else
                        {
                            this.NetProfitMarginTrend = -1;
                        }
                    }

                    // Labels must be set before the bars are added, because the bar keys are read
                    // from CurrentPeriodText and PrevPeriodText.
                    SetLegendValues();
                    // Runs after both margins are final, because the axis bounds and the interval
                    // are derived from them.
                    SetMinMaxValuesAndInterval();
                    
                    // The previous period is added first, so the view lists it before the current
                    // period.
                    NetProfitMarginsList.Add(new KeyValuePair<string, decimal>(PrevPeriodText, LastPeriodNetProfitMargin));
                    NetProfitMarginsList.Add(new KeyValuePair<string, decimal>(CurrentPeriodText, ThisPeriodNetProfitMargin));

                    NotifyPropertyChanged("DisplayNPMChangeApplicable");
                    NotifyPropertyChanged("DisplayNetProfitMargin");
                    NotifyPropertyChanged("DisplayNetProfitMarginTrend");
                    NotifyPropertyChanged("DisplayNetProfitMarginValueChange");
                    NotifyPropertyChanged("DisplayNetProfitMarginTrendDetails");
                    NotifyPropertyChanged("DisplayThisPeriodNetIncome");
                    NotifyPropertyChanged("DisplayThisPeriodTotalIncome");
                    NotifyPropertyChanged("DisplayLastPeriodNetIncome");
                    NotifyPropertyChanged("DisplayLastPeriodTotalIncome");
                    NotifyPropertyChanged("DisplayCurrentPeriod");
                    NotifyPropertyChanged("CurrentPeriodText");
                    NotifyPropertyChanged("PrevPeriodText");
                    NotifyPropertyChanged("DisplayLastPeriodText");
                    NotifyPropertyChanged("DisplayCurrentPeriodText");

                    // A new view is created over the refilled list and announced, instead of
                    // refreshing the old view.
                    _netProfitMarginsView = new ListCollectionView(NetProfitMarginsList);
                    NotifyPropertyChanged("NetProfitMarginsView");

                    NotifyPropertyChanged("DisplayNetProfitMarginFormulaTooltipDenominator");
                    NotifyPropertyChanged("DisplayNetProfitMarginFormulaTooltipNumerator");
                    NotifyPropertyChanged("DisplayPercentageApplicable");
                    NotifyPropertyChanged("NoDataFound");
                }
                else if (String.Compare(propertyChangedEventArgs.PropertyName, "HasTransactions", StringComparison.Ordinal) == 0)
                {
                    // A HasTransactions change only affects NoDataFound, so nothing is recomputed.
                    this.NotifyPropertyChanged("NoDataFound");
                }
                else if (String.Compare(propertyChangedEventArgs.PropertyName, "FinishedLoading", StringComparison.Ordinal) == 0)
                {
                    this.FinishedLoading();
                }
            }
            catch (Exception ex)
            {
                // Any exception in the handler is traced and swallowed. The notifications after
                // the failing step are skipped, and the event source never sees the failure.
                ManagedCommon.Utils.Tracing.TraceMessage.Error("NetProfitMarginModel::NetProfitMarginDataModelOnPropertyChanged - " +
                                                               "Exception in NetProfitMarginDataModelOnPropertyChanged: " + ex);
            }
        }

        /// <summary>
        /// Builds the two bar labels and the two legend captions for the current filter, using the
        /// repository's today value and fiscal start month. The label fields are written directly,
        /// and if the selection matches none of the listed filters, the earlier texts stay.
        /// </summary>
        private void SetLegendValues()
        {
            int fiscalStartMonth = InsightsRepository.Instance.FiscalStartMonth;
            string fiscalText = DisplayStringResources.FiscalString;

            // A locale code of 2 switches the legend wording to the financial-year resource text.
            if (QBProxy.GetLocale() == 2)
            {
                fiscalText = DisplayStringResources.FinancialString;
            }
            
            DateTime todayDate;
            todayDate = new DateTime();
            // If the repository's today string does not parse, TryParse leaves DateTime.MinValue,
            // and the labels are built from that value.
            DateTime.TryParse(InsightsRepository.Instance.Today, out todayDate);
            
            int currentYear = 0;
            string calenderYear = string.Empty;

            string fiscalYear = string.Empty;

            // When the fiscal year does not start in January and today's month is at or past the
            // start month, the current fiscal year is named after the next calendar year. With
            // start month 7 and today in month 9 of year Y, fiscalYear is Y+1 and the previous
            // label is Y, both as two digits. Otherwise fiscalYear is Y and the previous label is
            // Y-1.
            if (fiscalStartMonth != 1 && todayDate.Month >= fiscalStartMonth)
            {
                currentYear = todayDate.Year + 1;

                // calender year from date
                calenderYear = todayDate.ToString("yy");

                // fiscal year from date
                fiscalYear = todayDate.AddYears(1).ToString("yy");
            }
            else
            {
                currentYear = todayDate.Year;

                //calender year from date
                calenderYear = todayDate.AddYears(-1).ToString("yy");

                // fiscal year from date
                fiscalYear = todayDate.ToString("yy");
            }

            // The yearly format is FY plus a two-digit year. The monthly format puts the month
            // abbreviation and the four-digit year on two lines.
            string yearlyFilterFormat = "FY {0}";

            string monthlyFilterFormat = string.Format("MMM{0}yyyy", Environment.NewLine);
            
            // {0} and {1} are inserted as literal text, so the result is itself a format string
            // that takes a quarter number and a year, with the year in parentheses on a second
            // line.
            string quarterlyFilterFormat = string.Format("{0}{1}{2}(FY {3})", DisplayStringResources.PYQuarterlyTextPrefix, "{0}", Environment.NewLine, "{1}");

            if ((from Key in InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary
                 where Key.Value == BizHealthDateComparisonFilterEnum.Compared_To_Last_Fiscal_Year
                 select Key).First().Key.ToString() == _filterViewSelection)
            {               
                _currentPeriodText = string.Format(yearlyFilterFormat, fiscalYear);
                _prevPeriodText = string.Format(yearlyFilterFormat, calenderYear);
                DisplayCurrentPeriodText = string.Format(DisplayStringResources.ThisFiscalYearString, fiscalText);
                DisplayLastPeriodText = string.Format(DisplayStringResources.LastFiscalYearString, fiscalText);

            }
            else if ((from Key in InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary
                      where Key.Value == BizHealthDateComparisonFilterEnum.Compared_To_Last_Fiscal_Year_To_Last_Month
                      select Key).First().Key.ToString() == _filterViewSelection)
            {
                _currentPeriodText = string.Format(yearlyFilterFormat, fiscalYear);
                _prevPeriodText = string.Format(yearlyFilterFormat, calenderYear);
                DisplayCurrentPeriodText = string.Format(DisplayStringResources.ThisFiscalYearString, fiscalText);
                DisplayLastPeriodText = string.Format(DisplayStringResources.LastFiscalYearString, fiscalText);

            }
            else if ((from Key in InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary
                      where Key.Value == BizHealthDateComparisonFilterEnum.Compared_To_Last_Fiscal_Year_To_Date
                      select Key).First().Key.ToString() == _filterViewSelection)
            {
                _currentPeriodText = string.Format(yearlyFilterFormat, fiscalYear);
                _prevPeriodText = string.Format(yearlyFilterFormat, calenderYear);
                DisplayCurrentPeriodText = string.Format(DisplayStringResources.ThisFiscalYearString, fiscalText);
                DisplayLastPeriodText = string.Format(DisplayStringResources.LastFiscalYearString, fiscalText);

            }
            else if ((from Key in InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary
                      where Key.Value == BizHealthDateComparisonFilterEnum.Compared_To_Last_Month
                      select Key).First().Key.ToString() == _filterViewSelection)
            {                
                // Monthly labels show the current month and the month before it.
                _currentPeriodText = todayDate.ToString(monthlyFilterFormat);
                _prevPeriodText = todayDate.AddMonths(-1).ToString(monthlyFilterFormat);
                DisplayCurrentPeriodText = DisplayStringResources.ThisMonthText;
                DisplayLastPeriodText = DisplayStringResources.LastMonthText;
            }
            else if((from Key in InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary
                     where Key.Value == BizHealthDateComparisonFilterEnum.Compared_To_Last_Month_To_Date
                     select Key).First().Key.ToString() == _filterViewSelection)
            {
                _currentPeriodText = todayDate.ToString(monthlyFilterFormat);
                _prevPeriodText = todayDate.AddMonths(-1).ToString(monthlyFilterFormat);
                DisplayCurrentPeriodText = DisplayStringResources.ThisMonthText;
                DisplayLastPeriodText = DisplayStringResources.LastMonthText;
            }
            else if ((from Key in InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary
                      where Key.Value == BizHealthDateComparisonFilterEnum.Compared_To_Last_Fiscal_Quarter
                      select Key).First().Key.ToString() == _filterViewSelection)
            {
                // get quarter
                int currentMonth = 0;

                // Position of today's month within the fiscal year, from 1 to 12. With start month
                // 7, month 3 gives 3 + 5 + 1 = 9, and month 9 gives 9 - 7 + 1 = 3.
                if (todayDate.Month < fiscalStartMonth)
                {
                    currentMonth = (todayDate.Month) + (12 - fiscalStartMonth) + 1;
                }
                else if (todayDate.Month > fiscalStartMonth)
                {
                    currentMonth = todayDate.Month - fiscalStartMonth + 1;
                }
                else
                {
                    currentMonth = 1;
                }
                // Quarter from the month position: (9 + 2) / 3 = 3.67, floored to 3, and positions
                // 1 to 3 give quarter 1.
                int currentQuarterNumber = (int)(Math.Floor((currentMonth + 2) / 3M));
                _currentPeriodText = string.Format(quarterlyFilterFormat, currentQuarterNumber, fiscalYear);

                int updatedPrevYear = currentYear;
                // Going back from quarter 1 wraps to quarter 4 of the prior fiscal year, so the
                // year is reduced by one.
                if (currentQuarterNumber == 1)
                {
                    currentQuarterNumber = 4;
                    updatedPrevYear = updatedPrevYear - 1; 
                }
                else
                {
                    currentQuarterNumber = currentQuarterNumber - 1;
                }

                // Substring(2) keeps the last two digits of a four-digit year.
                _prevPeriodText = string.Format(quarterlyFilterFormat,
                    currentQuarterNumber, updatedPrevYear.ToString().Substring(2));

                DisplayCurrentPeriodText = string.Format(DisplayStringResources.ThisFiscalQuarterString, fiscalText);
                DisplayLastPeriodText = string.Format(DisplayStringResources.LastFiscalQuarterString, fiscalText);
            }
            else if ((from Key in InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary
                      where Key.Value == BizHealthDateComparisonFilterEnum.Compared_To_Last_Fiscal_Quarter_To_Date
                      select Key).First().Key.ToString() == _filterViewSelection)
            {
                // get quarter
                int currentMonth = 0;

                if (todayDate.Month < fiscalStartMonth)
                {
                    currentMonth = (todayDate.Month) + (12 - fiscalStartMonth) + 1;
                }
                else if (todayDate.Month > fiscalStartMonth)
                {
                    currentMonth = todayDate.Month - fiscalStartMonth + 1;
                }
                else
                {
                    currentMonth = 1;
                }
                // Same month-position and quarter arithmetic as the last-fiscal-quarter branch,
                // with the same wrap from quarter 1 to quarter 4.
                int currentQuarterNumber = (int)(Math.Floor((currentMonth + 2) / 3M));
                _currentPeriodText = string.Format(quarterlyFilterFormat, currentQuarterNumber, fiscalYear);

                int updatedPrevYear = currentYear;
                if (currentQuarterNumber == 1)
                {
                    currentQuarterNumber = 4;
                    updatedPrevYear = updatedPrevYear - 1;
                }
                else
                {
                    currentQuarterNumber = currentQuarterNumber - 1;
                }

                _prevPeriodText = string.Format(quarterlyFilterFormat,
                    currentQuarterNumber, updatedPrevYear.ToString().Substring(2));

                DisplayCurrentPeriodText = string.Format(DisplayStringResources.ThisFiscalQuarterString, fiscalText);
                DisplayLastPeriodText = string.Format(DisplayStringResources.LastFiscalQuarterString, fiscalText);
            }
            else if ((from Key in InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary
                      where Key.Value == BizHealthDateComparisonFilterEnum.Compared_To_This_Month_Last_Year
                      select Key).First().Key.ToString() == _filterViewSelection)
            {
                _currentPeriodText = todayDate.ToString(monthlyFilterFormat);
                // The previous bar is the same month one year earlier.
                _prevPeriodText = todayDate.AddYears(-1).ToString(monthlyFilterFormat);
                DisplayCurrentPeriodText = (DisplayStringResources.ThisMonthText);
                DisplayLastPeriodText = DisplayStringResources.ThisMonthText + " " + DisplayStringResources.LastYearText;
            }
            else if ((from Key in InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary
                      where Key.Value == BizHealthDateComparisonFilterEnum.Compared_To_This_Fiscal_Quarter_Last_Year
                      select Key).First().Key.ToString() == _filterViewSelection)
            {
                int currentMonth = 0;

                if (todayDate.Month < fiscalStartMonth)
                {
                    currentMonth = (todayDate.Month) + (12 - fiscalStartMonth) + 1;
                }
                else if (todayDate.Month > fiscalStartMonth)
                {
                    currentMonth = todayDate.Month - fiscalStartMonth + 1;
                }
                else
                {
                    currentMonth = 1;
                }
                // Both bars use the same quarter number, and the previous bar is labelled with the
                // prior year's two digits.
                int currentQuarterNumber = (int)(Math.Floor((currentMonth + 2) / 3M));
                _currentPeriodText = string.Format(quarterlyFilterFormat, currentQuarterNumber, fiscalYear);
                _prevPeriodText = string.Format(quarterlyFilterFormat, currentQuarterNumber, calenderYear);
                DisplayCurrentPeriodText = string.Format(DisplayStringResources.ThisFiscalQuarterString, fiscalText);
                DisplayLastPeriodText = string.Format(DisplayStringResources.ThisFiscalQuarterString, fiscalText) + " " + DisplayStringResources.LastYearText;
            }
        }

        /// <summary>
        /// Restores the saved filter from user preferences, falling back to the last-fiscal-year
        /// default when nothing is stored, and then resets all data. A stored value that is not a
        /// key of the display dictionary makes the indexer throw KeyNotFoundException.
        /// </summary>
        internal void Initialize()
        {            
            string selectedBHFilter = QBProxy.ReadUserDBPreferences(StaticConstants.InsightBHNetProfitMarginFilterProperty, 0);
            // Writing the field directly skips the tracking, preference write and widget refresh
            // that the FilterViewSelection setter performs.
            _filterViewSelection = (selectedBHFilter == string.Empty) ? (from key in InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary
                                                                         where key.Value == BizHealthDateComparisonFilterEnum.Compared_To_Last_Fiscal_Year
                                                                         select key).First().Key : selectedBHFilter;
            var filterEnumVal = InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary[_filterViewSelection];
            _filterSelection = (from key in InsightsRepository.Instance.BizHealthDateComparisonFilterDictionary
                                where key.Value == filterEnumVal
                                select key).First().Key;
            initData();
        }

        /// <summary>
        /// Always resets the data. With clearAll it also returns the selection to the
        /// last-fiscal-year default in memory only, leaving the saved preference untouched.
        /// </summary>
        internal void CleanUp(bool clearAll)
        {
            initData();
            if (clearAll)
            {
                _filterViewSelection = (from key in InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary
                                        where key.Value == BizHealthDateComparisonFilterEnum.Compared_To_Last_Fiscal_Year
                                        select key).First().Key;
                var filterEnumVal = InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary[_filterViewSelection];
                _filterSelection = (from key in InsightsRepository.Instance.BizHealthDateComparisonFilterDictionary
                                    where key.Value == filterEnumVal
                                    select key).First().Key;
            }
        }

        /// <summary>
        /// Fixed list of display keys, built once in the constructor.
        /// </summary>
        readonly CollectionView _filterView;
        public CollectionView FilterView
        {
            get { return this._filterView; }
        }
        string _filterViewSelection;
        public string FilterViewSelection
        {
            get { return this._filterViewSelection; }

            set
            {
                // Setting the same value does nothing, and an empty string stands for the default
                // last-fiscal-year selection.
                if (this._filterViewSelection != value)
                {
                    _filterViewSelection = (value == string.Empty) ? (from key in InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary
                                                                      where key.Value == BizHealthDateComparisonFilterEnum.Compared_To_Last_Fiscal_Year
                                                                      select key).First().Key : value;
                    // Track filter change
                    InsightsRepository.Instance.TrackCarouselFilterChanged(_filterViewSelection);
                    BizHealthDateComparisonFilterEnum filterEnumVal = InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary[_filterViewSelection];
                    _filterSelection = (from key in InsightsRepository.Instance.BizHealthDateComparisonFilterDictionary
                                        where key.Value == filterEnumVal
                                        select key).First().Key;

                    // The choice is saved first; then widget 1010 is marked dirty and dirty
                    // widgets are refreshed.
                    QBProxy.WriteUserDBPreferences(StaticConstants.InsightBHNetProfitMarginFilterProperty, this._filterViewSelection);
                    InsightsRepository.Instance.MarkWidgetDirty(1010);
                    InsightsRepository.Instance.RefreshDirtyWidgets();
                }
            }
        }

        string _filterSelection;

        public string FilterSelection
        {
            get { return this._filterSelection; }
            set
            {
                this._filterSelection = value;
            }
        }

        /// <summary>
        /// Write-only property set from a bar click. A null value is ignored, and any value that is
        /// not a KeyValuePair&lt;string, decimal&gt; makes the cast throw.
        /// </summary>
        public object SelectedBarKey
        {
            set
            {
                if (value != null)
                {
                    KeyValuePair<string, decimal> selectedBar = (KeyValuePair<string, decimal>)value;
                    string fromDate = string.Empty;
                    string toDate = string.Empty;
                    // The bar key is matched against the current uppercased labels, and a key that
                    // matches neither leaves both dates empty.
                    if (selectedBar.Key.Equals(this.CurrentPeriodText))
                    {
                        // Dates become yyyy/MM/dd by formatting them with dashes and then
                        // replacing the dashes.
                        fromDate = this.ThisPeriodStartDate.ToString("yyyy-MM-dd").Replace("-", "/");
                        toDate = this.ThisPeriodEndDate.ToString("yyyy-MM-dd").Replace("-", "/");
                    }
                    else if (selectedBar.Key.Equals(this.PrevPeriodText))
                    {
                        fromDate = this.LastPeriodStartDate.ToString("yyyy-MM-dd").Replace("-", "/");
                        toDate = this.LastPeriodEndDate.ToString("yyyy-MM-dd").Replace("-", "/"); ;
                    }

                    // Builds a command with a Custom date range running From to To and hands it to
                    // the repository as a graph bar click.
                    var commandString = "qbw:pandl_itemized";
                    var parameters = "?Dates=Custom&From=" + fromDate + "&To=" + toDate;
                    commandString += parameters;

                    InsightsRepository.Instance.ExecuteCommand(commandString, EventType.GraphBarClicked);
                }

            }
        }

        #endregion


    }
}
