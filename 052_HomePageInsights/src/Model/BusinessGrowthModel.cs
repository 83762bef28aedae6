/*
 * Turns two income totals into the business-growth widget's figures: a rounded growth percentage,
 * a trend sign, the change amount, period labels and a two-bar chart with its axis range. Totals
 * arrive through BusinessGrowthDataModel: SetContinuationTask registers its GetData as the query's
 * success handler, and its "ThisPeriodTotalIncome" change notice drives
 * BusinessGrowthDataModelOnPropertyChanged, which recomputes everything and raises change notices
 * for the bound properties. The chosen comparison filter is kept as a display key and a matching
 * filter key, both resolved through dictionaries on InsightsRepository.Instance. Amounts are held
 * divided by the shared StaticConstants.BGCarouselScaleMultiplier and multiplied back for display.
 * Changing the filter saves it as a user preference and asks the repository to refresh the widget.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using HomePageInsights.DataAccess;
// using HomePageInsights.ModelView; (declared nowhere; nothing from it is used)
using HomePageInsights.Resources;
using HomePageInsights.Utils;
using ManagedCommon.Utils.Tracing;

namespace HomePageInsights.Model
{
    /// <summary>
    /// Model behind the business-growth widget; its public properties are what the view binds to,
    /// and most of them are refreshed only through the change notices raised at the end of the
    /// "ThisPeriodTotalIncome" branch of the data-model handler.
    /// </summary>
    public class BusinessGrowthModel : BaseModel
    {
        #region Variables

        #region Public Data Members

        /// <summary>
        /// Source of the raw totals and period dates; the constructor subscribes to PropertyChanged
        /// on this instance, so a replacement object assigned here would not drive any
        /// recalculation.
        /// </summary>
        public BusinessGrowthDataModel BusinessGrowthDataModel = new BusinessGrowthDataModel();

        #endregion

        #region Private Data Members

        /// <summary>
        /// Backing list for the two chart bars, previous period first and current period second,
        /// each keyed by its uppercased legend label with a scaled amount.
        /// </summary>
        private List<KeyValuePair<string, decimal>> _netSalesList = new List<KeyValuePair<string, decimal>>();
        /// <summary>
        /// Rebuilt over _netSalesList after each recalculation so bindings receive a new view
        /// object once the list has been refilled.
        /// </summary>
        private CollectionView _netSalesView;
        /// <summary>
        /// Set only when a growth figure was produced; it decides between the formatted percentage
        /// and "N/A" and drives DisplayPercentageApplicable.
        /// </summary>
        private bool _isBizGrowthCalculated;
        private const BizHealthDateComparisonFilterEnum DefBhFilterEnumValue = BizHealthDateComparisonFilterEnum.Compared_To_Last_Fiscal_Year;
        private string _currentPeriodText = string.Empty;
        private string _prevPeriodText = string.Empty;
        private decimal _interval = 0;

        #endregion

        #endregion

        #region Properties

        #region Public Properties
        public List<KeyValuePair<string, decimal>> NetSalesList
        {
            get { return _netSalesList; }
        }
        public CollectionView NetSalesView
        {
            get { return _netSalesView; }
        }
        public bool DisplayBusinessGrowthTrendApplicable { get; set; }    
        /// <summary>
        /// Growth percentage rounded to one decimal, computed from scaled totals; the ratio is the
        /// same as for unscaled totals because both are divided by one multiplier.
        /// </summary>
        public decimal BusinessGrowth { get; set; }
        /// <summary>
        /// Holds 1, 0 or -1 for higher, equal or lower current-period income.
        /// </summary>
        public int BusinessGrowthTrend { get; set; } 
        /// <summary>
        /// Unscaled difference between this and last period's totals; it can be negative, and the
        /// display properties show its absolute value.
        /// </summary>
        public decimal SalesGrowthValueChange { get; set; } 
        /// <summary>
        /// Stored after sign negation and division by the scale multiplier, so it is in chart units
        /// rather than raw amounts.
        /// </summary>
        public decimal ThisPeriodTotalIncome { get; set; } 
        public decimal LastPeriodTotalIncome { get; set; }
        public string DisplayBusinessGrowthTitle
        {
            get { return DisplayStringResources.BusinessGrowthPageTitle; }
        }
        public string DisplayBusinessGrowthTooltip
        {
            get { return DisplayStringResources.BusinessGrowthToolTip; }
        }

        /// <summary>
        /// Tooltip text for when last period's income is zero, chosen by the sign of this period's
        /// income.
        /// </summary>
        public string BizGrowthLastPeriodZeroIncomeTooltip
        {
            get
            {
                if (ThisPeriodTotalIncome == 0.0m)
                {
                    return DisplayStringResources.BusinessGrowthLastPeriodThisPeriodZeroIncomeTooltipText;
                }
                // The argument fills the format with a minus sign for negative current income and
                // with nothing otherwise, e.g. -500 gives "-".
                return string.Format(DisplayStringResources.BusinessGrowthLastPeriodZeroIncomeTooltipText, ThisPeriodTotalIncome < 0.0m ? "-" : "");
            }
        }

        public string TotalIncomeText
        {
            get { return DisplayStringResources.TotalIncomeText; }
        }
        public string DisplayBusinessGrowth
        {
            get
            {
                // "N/A" is returned until a calculation has run, including right after InitData
                // resets the flag.
                if (_isBizGrowthCalculated)
                {
                    // Whole numbers drop the decimal, so 12.0 shows as "12" and 12.5 as "12.5".
                    var bgDisp = BusinessGrowth % 1.0m == 0.0m ? "N0" : "N1";
                    // Only positive values get an explicit plus; negatives carry their own minus
                    // from formatting and zero shows as "0%", e.g. -3 becomes "-3%". The fixed
                    // en-US culture keeps the decimal point and group separators the same on every
                    // machine.
                    return String.Format(BusinessGrowth > 0.0m ? "+{0}%" : "{0}%", BusinessGrowth.ToString(bgDisp, new CultureInfo("en-US")));
                }
                else
                {
                    return "N/A";
                }
            }
        }

        public bool DisplayPercentageApplicable {
            get
            {
                return _isBizGrowthCalculated;
            }
        }

        /// <summary>
        /// Returns display strings for the Trend value.
        /// </summary>
        public string DisplayBusinessGrowthTrendDetails
        {
            get
            {
                // Zero counts as an increase here, which is then replaced below by one of the
                // no-change texts.
                var trendString = BusinessGrowthTrend >= 0 ? DisplayStringResources.TotalIncomeIncreasedText : DisplayStringResources.TotalIncomeDecreasedText;
                //Modifying the display text for Quarterly and Monthly YoY comparison when there is no change.
                if (BusinessGrowthTrend == 0)
                {
                    // For this-quarter-last-year, this-month-last-year and any filter whose
                    // lowercased name contains "-to-date" or "-to-last month", a zero trend gets
                    // the zero-increment text, which is then formatted with the lowercased filter
                    // name at the last return.
                    if (_filterViewSelection ==
                        InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary.Where(
                            Key => Key.Value == BizHealthDateComparisonFilterEnum.Compared_To_This_Fiscal_Quarter_Last_Year).First().Key.ToString() ||
                        _filterViewSelection ==
                        InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary.Where(
                            Key => Key.Value == BizHealthDateComparisonFilterEnum.Compared_To_This_Month_Last_Year).First().Key.ToString()
                        || _filterViewSelection.ToLower().Contains("-to-date") || _filterViewSelection.ToLower().Contains("-to-last month"))
                        trendString = DisplayStringResources.BGDetailsZeroIncrementData;
                    else
                    {
                        // Other filters with no change get the no-difference text filled with the
                        // period wording taken from the filter name.
                        trendString = DisplayStringResources.BGDetailsNoDifferenceSinceText;
                        var timePeriodText = FilterViewSelection.ToLower();
                        const string prefix = "compared to ";
                        // When "compared to " appears, its length is cut from the start of the
                        // text, so "Compared to last month" becomes "last month".
                        if (timePeriodText.Contains(prefix))
                            timePeriodText = timePeriodText.Substring(prefix.Length);
                        return string.Format(trendString, timePeriodText);
                    }

                }
                return string.Format(trendString, FilterViewSelection.ToLower());
            }
        }
        public string DisplaySalesGrowthValueChange
        {
            get
            {
                // Shown without sign because the increase or decrease wording already gives the
                // direction, e.g. -1234.5 shows as "1,234.50".
                return Math.Abs(SalesGrowthValueChange).ToString("N2", new CultureInfo("en-US"));
            }
        }
        public string DisplayLastPeriodTotalIncome
        {
            // Multiplying back by the shared multiplier restores the unscaled amount for display,
            // so a stored 12.5 with a multiplier of 1000 shows "12,500.00".
            get { return (LastPeriodTotalIncome * StaticConstants.BGCarouselScaleMultiplier).ToString("N2", new CultureInfo("en-US")); }
        }

        public string DisplayAbsoluteLastPeriodTotalIncome
        {
            get { return Math.Abs(LastPeriodTotalIncome * StaticConstants.BGCarouselScaleMultiplier).ToString("N2", new CultureInfo("en-US")); }
        }
        public string DisplayThisPeriodTotalIncome
        {
            get { return (ThisPeriodTotalIncome * StaticConstants.BGCarouselScaleMultiplier).ToString("N2", new CultureInfo("en-US")); }
        }

        public string DisplayCurrentPeriod { get; set; }

        public string DisplayCurrentPeriodText { get; set; }

        public string DisplayLastPeriodText { get; set; }

        public string CurrentPeriodText
        {
            // Always read in upper case, so bar keys and the comparisons in SelectedBarKey use the
            // uppercased text; SetLegendValues writes the backing field directly and so raises no
            // notice itself.
            get { return _currentPeriodText.ToUpper(); }
            set
            {
                _currentPeriodText = value;
                NotifyPropertyChanged("CurrentPeriodText");
            }
        }

        public string PrevPeriodText
        {
            get { return _prevPeriodText.ToUpper(); }
            set
            {
                _prevPeriodText = value;
                NotifyPropertyChanged("PrevPeriodText");
            }
        }

        public DateTime ThisPeriodStartDate { get; set; }
        public DateTime ThisPeriodEndDate { get; set; }
        public DateTime LastPeriodStartDate { get; set; }
        public DateTime LastPeriodEndDate { get; set; }

        /// <summary>
        /// Passes straight through to the data model and is not notified by this class when it
        /// changes.
        /// </summary>
        public bool HasTotalIncomeDataForPrevPeriod
        {
            get { return BusinessGrowthDataModel.HasTotalIncomeDataForPrevPeriod; }
        }

        public bool HasTotalIncomeDataForCurrentPeriod
        {
            get { return BusinessGrowthDataModel.HasTotalIncomeDataForCurrentPeriod; }
        }

        /// <summary>
        /// True whenever the data model reports no transactions; refreshed on that model's
        /// "HasTransactions" notice.
        /// </summary>
        public bool NoDataFound
        {
            get
            {
                return !BusinessGrowthDataModel.HasTransactions;
            }
        }
        

        public string Seperator
        {
            get
            {
                return DisplayStringResources.SeperatorCharacter;
            }
        }
        public string DisplayTotalIncomeTrendText
        {
            get
            {
                var trend = BusinessGrowthTrend;
                // A zero change uses the increased text, filled with the absolute change in en-US
                // two-decimal form.
                return string.Format(trend >= 0
                    ? DisplayStringResources.TotalIncomeIncreasedText
                    : DisplayStringResources.TotalIncomeDecreasedText, (Math.Abs(SalesGrowthValueChange)).ToString("N2", new CultureInfo("en-US")));
            }
        }
        /// <summary>
        /// Sets the chart's vertical range from the scaled totals and must run after they have been
        /// scaled. The range is widened to include zero on both sides and padded by two intervals,
        /// e.g. totals 80 and 120 give a minimum of 0 and a maximum of 120 plus two intervals.
        /// </summary>
        private void SetInterval()
        {
            var minValue = ThisPeriodTotalIncome > LastPeriodTotalIncome ? LastPeriodTotalIncome : ThisPeriodTotalIncome;
            // Clamping the lower bound to at most zero keeps the zero line on the axis even when
            // both totals are positive.
            minValue = minValue > 0.0m ? 0.0m : minValue;
            var maxValue = ThisPeriodTotalIncome < LastPeriodTotalIncome ? LastPeriodTotalIncome : ThisPeriodTotalIncome;
            // Likewise the upper bound is at least zero, so all-negative totals still reach up to
            // zero.
            maxValue = maxValue < 0.0m ? 0.0m : maxValue;
            // The interval comes from GraphInterval.GetDecimalInterval over the clamped range with
            // 4 as its third argument; the padding below is expressed in this interval.
            Interval = GraphInterval.GetDecimalInterval(minValue, maxValue, 4);
            // A zero lower bound is left unpadded so positive-only charts start exactly at zero; a
            // negative bound is pushed two intervals further down.
            MinValue = minValue == 0.0m ? 0.0m : (minValue - (2.0m * Interval));
            MaxValue = maxValue + (2.0m * Interval);
        }

        public decimal Interval
        {
            get { return _interval; }
            set 
            {
                // Notifies only on an actual change, so repeated equal values raise nothing.
                if (_interval != value)
                {
                    _interval = value;
                    NotifyPropertyChanged("Interval");
                }
            }
        }

        /// <summary>
        /// No setter notice is raised here; the data-model handler raises MinValue and MaxValue
        /// explicitly after each recalculation.
        /// </summary>
        public decimal MinValue { get; private set; }
        public decimal MaxValue { get; private set; }

        public InsightsRepository InsightsRepositoryInstance
        {
            get { return InsightsRepository.Instance; }
        }
        #endregion

        #endregion

        #region Construction and Initialization

        /// <summary>
        /// Sets up the filter list, the default filter (compared to last fiscal year) in both key
        /// forms, the chart view and the data-model subscription. Both totals are still zero here,
        /// so the range passed to GetMultiplier is zero.
        /// </summary>
        public BusinessGrowthModel()
        {
            DisplayLastPeriodText = string.Empty;
            DisplayCurrentPeriodText = string.Empty;
            DisplayCurrentPeriod = string.Empty;
            // The selectable filters are the display keys of the repository's display dictionary,
            // in that dictionary's enumeration order.
            _filterView = new ListCollectionView(InsightsRepositoryInstance.BizHealthDateComparisonFilterDisplayDictionary.Keys.ToList());
            _filterViewSelection = InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary.First(
                        key => key.Value == BizHealthDateComparisonFilterEnum.Compared_To_Last_Fiscal_Year).Key;
            // The display key maps to an enum value, which is then looked up by value in the
            // second dictionary to obtain the matching filter key; First throws if no entry
            // carries that value.
            BizHealthDateComparisonFilterEnum filterEnumVal = InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary[_filterViewSelection];
            _filterSelection = InsightsRepository.Instance.BizHealthDateComparisonFilterDictionary.First(
                key => key.Value == filterEnumVal).Key;
            // The first view wraps the same list instance that is later cleared and refilled.
            _netSalesView = new ListCollectionView(NetSalesList);

            // Recalculation depends entirely on this subscription; without it new totals would
            // never reach the displayed properties.
            BusinessGrowthDataModel.PropertyChanged += BusinessGrowthDataModelOnPropertyChanged;
  
            // Get min and max values to figure out scale multiplier if any.
            decimal minValue = ThisPeriodTotalIncome > LastPeriodTotalIncome ? LastPeriodTotalIncome : ThisPeriodTotalIncome;
            minValue = minValue > 0.0m ? 0.0m : minValue;
            decimal maxValue = ThisPeriodTotalIncome < LastPeriodTotalIncome ? LastPeriodTotalIncome : ThisPeriodTotalIncome;
            maxValue = maxValue < 0.0m ? 0.0m : maxValue;

            // Sets the shared multiplier that every scaled display and YAxisTitle read, so it has
            // a value before any data arrives.
            StaticConstants.BGCarouselScaleMultiplier = GetMultiplier(maxValue - minValue);
        }
        /// <summary>
        /// Returns the model to its empty state without raising change notices; it does not touch
        /// the filter selection, period texts or axis values.
        /// </summary>
        private void InitData()
        {
            // Clears the data model as well, so its flags such as HasTransactions are reset along
            // with the figures here.
            BusinessGrowthDataModel.CleanUp();
            _isBizGrowthCalculated = false;
            BusinessGrowth = 0;
            BusinessGrowthTrend = 0;
            SalesGrowthValueChange = 0.0m;
            DisplayBusinessGrowthTrendApplicable = false;
            ThisPeriodTotalIncome = 0.0m;
            LastPeriodTotalIncome = 0.0m;
            DisplayCurrentPeriod = string.Empty;
            // Clearing in place keeps the current NetSalesView, which wraps this same list,
            // consistent with it.
            _netSalesList.Clear();
        }
        #endregion

        #region Methods

        #region Public/Internal Methods

        /// <summary>
        /// Hooks up a started query; only the business-growth stored procedure view is handled and
        /// any other view is ignored.
        /// </summary>
        public void SetContinuationTask(KeyValuePair<QueryItem, System.Threading.Tasks.Task<System.Data.IDataReader>> queryKeyValuePair)
        {
            InsightsQueryView queryView = queryKeyValuePair.Key.QueryView;
            switch (queryView)
            {
                case InsightsQueryView.InsightsBusinessHealthBusinessGrowthStoredProc:
                    BusinessGrowthDataModel.SetTask(queryKeyValuePair);
                    // Once the query succeeds, the repository calls
                    // BusinessGrowthDataModel.GetData, whose property changes then reach
                    // BusinessGrowthDataModelOnPropertyChanged.
                    InsightsRepositoryInstance.RegisterSucceededHandler(queryKeyValuePair.Key, queryKeyValuePair.Value, BusinessGrowthDataModel.GetData);
                    break;
            }
        }

        #endregion

        #region Private/Protected Methods

        /// <summary>
        /// Reacts to the data model: a "ThisPeriodTotalIncome" notice triggers the full
        /// recalculation, "HasTransactions" refreshes NoDataFound and "FinishedLoading" calls
        /// FinishedLoading. The calculation branch therefore relies on the model having its other
        /// totals and dates set before it raises "ThisPeriodTotalIncome".
        /// </summary>
        private void BusinessGrowthDataModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            try
            {
                if (string.Compare(propertyChangedEventArgs.PropertyName, "ThisPeriodTotalIncome",
                    StringComparison.Ordinal) == 0)
                {
                    // The list is emptied first so exactly two bars are present after the refill
                    // below.
                    _netSalesList.Clear();
                    ThisPeriodStartDate = BusinessGrowthDataModel.ThisPeriodStartDate;
                    ThisPeriodEndDate = BusinessGrowthDataModel.ThisPeriodEndDate;
                    LastPeriodStartDate = BusinessGrowthDataModel.LastPeriodStartDate;
                    LastPeriodEndDate = BusinessGrowthDataModel.LastPeriodEndDate;

                    // Period range text in "MMM dd, yyyy" form, using the current culture's month
                    // names.
                    DisplayCurrentPeriod = string.Format("({0} - {1})", ThisPeriodStartDate.ToString("MMM dd, yyyy"),
                        ThisPeriodEndDate.ToString("MMM dd, yyyy"));

                    // Both totals are sign-negated as they are taken, so a data-model value of
                    // -250 is shown here as 250.
                    ThisPeriodTotalIncome = Decimal.Negate(BusinessGrowthDataModel.ThisPeriodTotalIncome);
                    LastPeriodTotalIncome = Decimal.Negate(BusinessGrowthDataModel.LastPeriodTotalIncome);

                    // Get min and max values to figure out scale multiplier if any.
                    decimal minValue = ThisPeriodTotalIncome > LastPeriodTotalIncome ? LastPeriodTotalIncome : ThisPeriodTotalIncome;
                    minValue = minValue > 0.0m ? 0.0m : minValue;
                    decimal maxValue = ThisPeriodTotalIncome < LastPeriodTotalIncome ? LastPeriodTotalIncome : ThisPeriodTotalIncome;
                    maxValue = maxValue < 0.0m ? 0.0m : maxValue;

                    // The multiplier is chosen from the span between the clamped bounds and stored
                    // in the shared constant that all display properties and YAxisTitle read.
                    StaticConstants.BGCarouselScaleMultiplier = GetMultiplier(maxValue - minValue);

                    // From here the totals are in scaled units; everything below that charts or
                    // compares them uses these scaled values.
                    ThisPeriodTotalIncome /= StaticConstants.BGCarouselScaleMultiplier;
                    LastPeriodTotalIncome /= StaticConstants.BGCarouselScaleMultiplier;

                    BusinessGrowth = 0.0m;
                    BusinessGrowthTrend = 0;
                    _isBizGrowthCalculated = false;
                    DisplayBusinessGrowthTrendApplicable = false;
                    // With a non-zero previous total, growth is the change divided by the absolute
                    // previous total, times 100.
                    if (LastPeriodTotalIncome != decimal.Zero)
                    {
                        var denominator = LastPeriodTotalIncome;
                        // Dividing by the absolute value keeps the sign meaning "better or worse":
                        // last -100 and this -50 give (-50 + 100) / 100 * 100 = +50.
                        if (denominator < decimal.Zero)
                        {
                            denominator = decimal.Negate(denominator);
                        }
                        var bgGrowthValue = ((ThisPeriodTotalIncome - LastPeriodTotalIncome)/denominator)*100;
                        // Rounded to one decimal with midpoints away from zero, e.g. 12.25 becomes
                        // 12.3 and -12.25 becomes -12.3.
                        BusinessGrowth = decimal.Round(bgGrowthValue, 1, MidpointRounding.AwayFromZero);
                        DisplayBusinessGrowthTrendApplicable = true;
                        _isBizGrowthCalculated = true;
                        //Set the BusinessGrowthTrend value, depending on the value of the BusinessGrowth.
                        if (ThisPeriodTotalIncome > LastPeriodTotalIncome)
                        {
                            BusinessGrowthTrend = 1;
                        }
                        else if (ThisPeriodTotalIncome == LastPeriodTotalIncome)
                        {
                            BusinessGrowthTrend = 0;
                        }
                        else
                        {
                            BusinessGrowthTrend = -1;
                        }
                    }
                    else
                    {
                        // With a zero previous total the growth is fixed at +100 or -100 by the
                        // sign of this period's total; if both are zero it stays 0 with trend 0.
                        if (ThisPeriodTotalIncome > 0)
                        {
                            BusinessGrowth = 100.0m;
                            BusinessGrowthTrend = 1;
                        }
                        else if (ThisPeriodTotalIncome < 0)
                        {
                            BusinessGrowth = -100.0m;
                            BusinessGrowthTrend = -1;
                        }
                        // The result still counts as calculated, so a zero-to-zero comparison
                        // shows "0%" instead of "N/A".
                        _isBizGrowthCalculated = true;
                        DisplayBusinessGrowthTrendApplicable = true;
                    }

                    // The change is taken from the unscaled amounts by multiplying each scaled
                    // total back.
                    SalesGrowthValueChange = (ThisPeriodTotalIncome * StaticConstants.BGCarouselScaleMultiplier) - (LastPeriodTotalIncome * StaticConstants.BGCarouselScaleMultiplier);
                    // Legend labels must be set before the bars are added, because the bar keys
                    // are read from PrevPeriodText and CurrentPeriodText.
                    SetLegendValues();
                    SetInterval();

                    //Explicitly check whether the ThisPeriodTotalIncome and LastPeriodTotalIncome is 0 and set the graph values to fixed min, max and interval.
                    if (ThisPeriodTotalIncome == decimal.Zero && LastPeriodTotalIncome == decimal.Zero)
                    {
                        // With both totals zero, the computed range is replaced by a fixed 0 to
                        // 0.5 axis in steps of 0.1 so the chart still has a scale.
                        MinValue = decimal.Zero;
                        MaxValue = 0.5m;
                        Interval = 0.1m; 
                    }

                    // Previous period first, current second, which sets the left-to-right bar
                    // order.
                    _netSalesList.Add(new KeyValuePair<string, decimal>(PrevPeriodText, LastPeriodTotalIncome));
                    _netSalesList.Add(new KeyValuePair<string, decimal>(CurrentPeriodText, ThisPeriodTotalIncome));

                    // The properties above are plain auto-properties or computed getters, so these
                    // explicit notices are what make bindings pick up the new values.
                    NotifyPropertyChanged("DisplayBusinessGrowthTrendApplicable");
                    NotifyPropertyChanged("DisplayBusinessGrowth");
                    NotifyPropertyChanged("BusinessGrowthTrend");
                    NotifyPropertyChanged("DisplaySalesGrowthValueChange");
                    NotifyPropertyChanged("DisplayBusinessGrowthTrendDetails");
                    NotifyPropertyChanged("TotalIncomeText");
                    NotifyPropertyChanged("DisplayThisPeriodTotalIncome");
                    NotifyPropertyChanged("DisplayLastPeriodTotalIncome");
                    NotifyPropertyChanged("DisplayCurrentPeriod");
                    NotifyPropertyChanged("DisplayLastPeriodText");
                    NotifyPropertyChanged("DisplayCurrentPeriodText");
                    NotifyPropertyChanged("CurrentPeriodText");
                    NotifyPropertyChanged("PrevPeriodText");

                    NotifyPropertyChanged("MinValue");
                    NotifyPropertyChanged("MaxValue");

                    // A fresh view over the refilled list is created and announced so the chart
                    // re-reads both bars.
                    _netSalesView = new ListCollectionView(NetSalesList);
                    NotifyPropertyChanged("NetSalesView");

                    NotifyPropertyChanged("DisplayBusinessGrowthFormulaTooltipDenominator");
                    NotifyPropertyChanged("DisplayBusinessGrowthFormulaTooltipNumerator");

                    NotifyPropertyChanged("ThisPeriodStartDate");
                    NotifyPropertyChanged("ThisPeriodEndDate");
                    NotifyPropertyChanged("LastPeriodStartDate");
                    NotifyPropertyChanged("LastPeriodEndDate");

                    NotifyPropertyChanged("YAxisTitle");
                    NotifyPropertyChanged("DisplayPercentageApplicable");
                    NotifyPropertyChanged("NoDataFound");
                }
                else if (string.Compare(propertyChangedEventArgs.PropertyName, "HasTransactions",
                    StringComparison.Ordinal) == 0)
                {
                    // Only NoDataFound depends on this flag, so it is the only notice forwarded.
                    NotifyPropertyChanged("NoDataFound");
                }
                else if (string.Compare(propertyChangedEventArgs.PropertyName, "FinishedLoading",
                    StringComparison.Ordinal) == 0)
                {
                   FinishedLoading();
                }
            }
            catch (Exception e)
            {
                // Any exception is logged and swallowed, so a failed recalculation leaves values
                // partly updated and without the remaining notices.
                TraceMessage.Error("BusinessGrowthModel::BusinessGrowthDataModelOnPropertyChanged - Exception in BusinessGrowthDataModelOnPropertyChanged: " + e);
            }
        }

        /// <summary>
        /// Builds the bar labels and the legend texts for the current filter from the repository's
        /// today value and fiscal start month. Each filter picks a branch by comparing its display
        /// key; if none matches, the earlier texts stay as they were.
        /// </summary>
        private void SetLegendValues()
        {
            var initialFiscalMonth = InsightsRepository.Instance.FiscalStartMonth;
            var fiscalPeriodText = DisplayStringResources.FiscalString;
            // When QBProxy.GetLocale() returns 2, the financial-year wording replaces the
            // fiscal-year wording in the legend texts.
            if (QBProxy.GetLocale() == 2)
            {
                fiscalPeriodText = DisplayStringResources.FinancialString;
            }
            DateTime today;
            today = new DateTime();
            // If the repository's date text does not parse, TryParse leaves the default DateTime,
            // and every label is then built from that date.
            DateTime.TryParse(InsightsRepository.Instance.Today, out today);
            int currentMonth;
            // With a fiscal year not starting in January and today on or after its start month,
            // the fiscal year is labelled by the next calendar year; this value is the four-digit
            // year used for prior-quarter labels.
            if (initialFiscalMonth != 1 && today.Month >= initialFiscalMonth)
            {
                currentMonth = today.Year + 1;
            }
            else
            {
                currentMonth = today.Year;
            }
            
            var prevFiscalYearStr = string.Empty;
            var currentFiscalYearStr = string.Empty;
            // Two-digit fiscal year labels follow the same rule, e.g. start month 4 and today's
            // month 5 give current as today's year plus one and previous as today's year, while
            // month 2 gives today's year and the year before.
            if (initialFiscalMonth != 1 && today.Month >= initialFiscalMonth)
            {
                prevFiscalYearStr = today.ToString("yy");
                currentFiscalYearStr = today.AddYears(1).ToString("yy");
            }
            else
            {
                prevFiscalYearStr = today.AddYears(-1).ToString("yy");
                currentFiscalYearStr = today.ToString("yy");
            }
            var fiscalYearHeaderString = "FY {0}";
            // Month abbreviation over the four-digit year on two lines; the newline characters are
            // not format specifiers and pass through as literal text.
            var periodHeaderFormatString = string.Format("MMM{0}yyyy", Environment.NewLine);
            // Produces a format string with {0} for the quarter number and {1} for the two-digit
            // fiscal year, the year in parentheses on a second line.
            var priorfiscalQuarterHeaderFormatString = string.Format("{0}{1}{2}(FY {3})", DisplayStringResources.PYQuarterlyTextPrefix, "{0}", Environment.NewLine, "{1}");
            // The last-fiscal-year, to-last-month and to-date variants all produce the same
            // fiscal-year labels.
            if (InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary.Where(
                        Key => Key.Value == BizHealthDateComparisonFilterEnum.Compared_To_Last_Fiscal_Year).First().Key.ToString() == _filterViewSelection)
            {
                _currentPeriodText = String.Format(fiscalYearHeaderString, currentFiscalYearStr);
                _prevPeriodText = String.Format(fiscalYearHeaderString, prevFiscalYearStr);
                DisplayCurrentPeriodText = string.Format(DisplayStringResources.ThisFiscalYearString, fiscalPeriodText);
                DisplayLastPeriodText = string.Format(DisplayStringResources.LastFiscalYearString, fiscalPeriodText);
            }
            else if (InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary.Where(
                        Key => Key.Value == BizHealthDateComparisonFilterEnum.Compared_To_Last_Fiscal_Year_To_Last_Month).First().Key.ToString() == _filterViewSelection)
            {
                _currentPeriodText = String.Format(fiscalYearHeaderString, currentFiscalYearStr);
                _prevPeriodText = String.Format(fiscalYearHeaderString, prevFiscalYearStr);
                DisplayCurrentPeriodText = string.Format(DisplayStringResources.ThisFiscalYearString, fiscalPeriodText);
                DisplayLastPeriodText = string.Format(DisplayStringResources.LastFiscalYearString, fiscalPeriodText);
            }
            else if (InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary.Where(
                        Key => Key.Value == BizHealthDateComparisonFilterEnum.Compared_To_Last_Fiscal_Year_To_Date).First().Key.ToString() == _filterViewSelection)
            {
                _currentPeriodText = String.Format(fiscalYearHeaderString, currentFiscalYearStr);
                _prevPeriodText = String.Format(fiscalYearHeaderString, prevFiscalYearStr);
                DisplayCurrentPeriodText = string.Format(DisplayStringResources.ThisFiscalYearString, fiscalPeriodText);
                DisplayLastPeriodText = string.Format(DisplayStringResources.LastFiscalYearString, fiscalPeriodText);
            }
            else if (InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary.Where(
                        Key => Key.Value == BizHealthDateComparisonFilterEnum.Compared_To_Last_Month).First().Key.ToString() == _filterViewSelection)
            {
                // Month comparisons label the current bar with today's month and the previous bar
                // with the month before.
                _currentPeriodText = today.ToString(periodHeaderFormatString);
                _prevPeriodText = today.AddMonths(-1).ToString(periodHeaderFormatString);
                DisplayCurrentPeriodText = DisplayStringResources.ThisMonthText;
                DisplayLastPeriodText = DisplayStringResources.LastMonthText;
            }
            else if (InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary.Where(
                        Key => Key.Value == BizHealthDateComparisonFilterEnum.Compared_To_Last_Month_To_Date).First().Key.ToString() == _filterViewSelection)
            {
                _currentPeriodText = today.ToString(periodHeaderFormatString);
                _prevPeriodText = today.AddMonths(-1).ToString(periodHeaderFormatString);
                DisplayCurrentPeriodText = DisplayStringResources.ThisMonthText;
                DisplayLastPeriodText = DisplayStringResources.LastMonthText;
            }
            else if (InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary.Where(
                        Key => Key.Value == BizHealthDateComparisonFilterEnum.Compared_To_Last_Fiscal_Quarter).First().Key.ToString() == _filterViewSelection)
            {
                //Calculate Quarter based on Initial Fiscal Month
                int monthInt = 0;
                // Converts today's month into its position in the fiscal year, 1 to 12, e.g. start
                // month 4 and today's month 2 give 2 + 8 + 1 = 11.
                if (today.Month < initialFiscalMonth)
                {
                    monthInt = today.Month + (12 - initialFiscalMonth) + 1;
                }
                else if (today.Month > initialFiscalMonth)
                {
                    monthInt = today.Month - initialFiscalMonth + 1;
                }
                else
                {
                    monthInt = 1;
                }
                // Groups positions into quarters: positions 1 to 3 give 1 and 10 to 12 give 4, so
                // position 11 gives floor(13 / 3) = 4 and position 4 gives floor(6 / 3) = 2.
                var quarter = (int) Math.Floor(Convert.ToDecimal(monthInt + 2)/3);
                _currentPeriodText = string.Format(priorfiscalQuarterHeaderFormatString, quarter, currentFiscalYearStr);
                var prevFiscalYear = currentMonth;
                // The quarter before the first is the fourth quarter of the previous fiscal year,
                // so the year is stepped back before its last two digits are taken.
                if (quarter == 1)
                {
                    quarter = 4;
                    prevFiscalYear--;
                }
                else
                {
                    quarter--;
                }
                // Substring(2) keeps the last two digits of the four-digit year, matching the "yy"
                // form used for the current label.
                _prevPeriodText = string.Format(priorfiscalQuarterHeaderFormatString, quarter, prevFiscalYear.ToString().Substring(2));
                DisplayCurrentPeriodText = string.Format(DisplayStringResources.ThisFiscalQuarterString, fiscalPeriodText);
                DisplayLastPeriodText = string.Format(DisplayStringResources.LastFiscalQuarterString, fiscalPeriodText);

            }
            else if (InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary.Where(
                        Key => Key.Value == BizHealthDateComparisonFilterEnum.Compared_To_Last_Fiscal_Quarter_To_Date).First().Key.ToString() == _filterViewSelection)
            {
                int monthInt = 0;
                if (today.Month < initialFiscalMonth)
                {
                    monthInt = today.Month + (12 - initialFiscalMonth) + 1;
                }
                else if (today.Month > initialFiscalMonth)
                {
                    monthInt = today.Month - initialFiscalMonth + 1;
                }
                else
                {
                    monthInt = 1;
                }
                // Same quarter calculation as the last-fiscal-quarter branch, giving identical
                // labels for the to-date variant.
                var quarter = (int)Math.Floor(Convert.ToDecimal(monthInt + 2) / 3);
                _currentPeriodText = string.Format(priorfiscalQuarterHeaderFormatString, quarter, currentFiscalYearStr);
                var prevFiscalYear = currentMonth;
                if (quarter == 1)
                {
                    quarter = 4;
                    prevFiscalYear--;
                }
                else
                {
                    quarter--;
                }
                _prevPeriodText = string.Format(priorfiscalQuarterHeaderFormatString, quarter, prevFiscalYear.ToString().Substring(2));
                DisplayCurrentPeriodText = string.Format(DisplayStringResources.ThisFiscalQuarterString, fiscalPeriodText);
                DisplayLastPeriodText = string.Format(DisplayStringResources.LastFiscalQuarterString, fiscalPeriodText);
            }
            else if (InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary.Where(
                        Key => Key.Value == BizHealthDateComparisonFilterEnum.Compared_To_This_Month_Last_Year).First().Key.ToString() == _filterViewSelection)
            {
                _currentPeriodText = today.ToString(periodHeaderFormatString);
                // Same month one year earlier, shown in the same two-line month-and-year form.
                _prevPeriodText = today.AddYears(-1).ToString(periodHeaderFormatString);
                DisplayCurrentPeriodText = DisplayStringResources.ThisMonthText;
                DisplayLastPeriodText = String.Format("{0} {1}", DisplayStringResources.ThisMonthText, DisplayStringResources.LastYearText);
            }
            else if (InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary.Where(
                        Key => Key.Value == BizHealthDateComparisonFilterEnum.Compared_To_This_Fiscal_Quarter_Last_Year).First().Key.ToString() == _filterViewSelection)
            {
                int monthInt = 0;
                if (today.Month < initialFiscalMonth)
                {
                    monthInt = today.Month + (12 - initialFiscalMonth) + 1;
                }
                else if (today.Month > initialFiscalMonth)
                {
                    monthInt = today.Month - initialFiscalMonth + 1;
                }
                else
                {
                    monthInt = 1;
                }
                var quarter = (int)Math.Floor(Convert.ToDecimal(monthInt + 2) / 3);
                _currentPeriodText = string.Format(priorfiscalQuarterHeaderFormatString, quarter, currentFiscalYearStr);
                // Same-quarter-last-year keeps the quarter number and uses the previous fiscal
                // year's two-digit label.
                _prevPeriodText = string.Format(priorfiscalQuarterHeaderFormatString, quarter, prevFiscalYearStr);
                DisplayCurrentPeriodText = string.Format(DisplayStringResources.ThisFiscalQuarterString, fiscalPeriodText);
                DisplayLastPeriodText = String.Format("{0} {1}", string.Format(DisplayStringResources.ThisFiscalQuarterString, fiscalPeriodText), DisplayStringResources.LastYearText);
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Restores the saved filter before loading, then resets the data; the stored preference
        /// must be a display key present in the dictionary or the indexer lookup throws.
        /// </summary>
        internal void Initialize()
        {
            string preferenceFilter;
            preferenceFilter = QBProxy.ReadUserDBPreferences(StaticConstants.InsightBHBusinessGrowthFilterProperty);
            // An empty stored preference falls back to the default compared-to-last-fiscal-year
            // display key.
            _filterViewSelection = (preferenceFilter == string.Empty) ? InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary.Where(
                        key => key.Value == BizHealthDateComparisonFilterEnum.Compared_To_Last_Fiscal_Year).First().Key : preferenceFilter;
            BizHealthDateComparisonFilterEnum filterEnumVal = InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary[_filterViewSelection];
            // The filter key is found by matching the enum value in the second dictionary, keeping
            // both selections in step.
            _filterSelection = InsightsRepository.Instance.BizHealthDateComparisonFilterDictionary.Where(
                key => key.Value == filterEnumVal).First().Key;
            InitData();
        }

        

        /// <summary>
        /// Always resets the data; with clearAll it also returns both filter selections to the
        /// default, without saving the preference or raising any notice.
        /// </summary>
        internal void CleanUp(bool clearAll)
        {
            InitData();
            if (clearAll)
            {
                _filterViewSelection = InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary.Where(
                            key => key.Value == BizHealthDateComparisonFilterEnum.Compared_To_Last_Fiscal_Year).First().Key;
                BizHealthDateComparisonFilterEnum filterEnumVal = InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary[_filterViewSelection];
                _filterSelection = InsightsRepository.Instance.BizHealthDateComparisonFilterDictionary.Where(
                    key => key.Value == filterEnumVal).First().Key;
            }
        }

        /// <summary>
        /// Display key of the chosen comparison filter; every label and trend text compares against
        /// it.
        /// </summary>
        private string _filterViewSelection;
        /// <summary>
        /// Bound filter choice; a change is tracked, saved as a user preference and triggers a
        /// refresh of this widget.
        /// </summary>
        public string FilterViewSelection
        {
            get
            {
                return _filterViewSelection;
            }
            set
            {
                // Setting the same value again does nothing, so no reload or preference write
                // happens.
                if (_filterViewSelection != value)
                {
                    // An empty value is replaced by the default compared-to-last-fiscal-year
                    // display key before anything else uses it.
                    _filterViewSelection = (value == string.Empty) ? InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary.Where(
                                Key => Key.Value == BizHealthDateComparisonFilterEnum.Compared_To_Last_Fiscal_Year).First().Key : value;
                    InsightsRepository.Instance.TrackCarouselFilterChanged(_filterViewSelection);
                    BizHealthDateComparisonFilterEnum filterEnumVal = InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary[_filterViewSelection];
                    // Keeps the filter key in step with the new display key through the shared
                    // enum value.
                    _filterSelection = InsightsRepository.Instance.BizHealthDateComparisonFilterDictionary.Where(
                        key => key.Value == filterEnumVal).First().Key;
                    QBProxy.WriteUserDBPreferences(StaticConstants.InsightBHBusinessGrowthFilterProperty, _filterViewSelection);

                    // Marking the widget dirty and refreshing asks the repository to reload this
                    // widget, and the new totals then arrive through the data-model handler.
                    InsightsRepository.Instance.MarkWidgetDirty((int)InsightsWidgetId.BusinessGrowth);
                    InsightsRepository.Instance.RefreshDirtyWidgets();
                    // Only NetSalesView is announced here; the labels and figures update later
                    // when recalculation finishes.
                    NotifyPropertyChanged("NetSalesView");
                }
            }
        }

        /// <summary>
        /// Built once in the constructor over the display keys and never replaced.
        /// </summary>
        private readonly System.Windows.Data.CollectionView _filterView;
        public System.Windows.Data.CollectionView FilterView { get { return _filterView; } }

        /// <summary>
        /// Filter key matching _filterViewSelection; every path that changes the display key also
        /// resets this one.
        /// </summary>
        private string _filterSelection;
        public string FilterSelection
        {
            get { return _filterSelection; }
            set
            {
                _filterSelection = value;   
            }
        }

        /// <summary>
        /// Axis caption shown only when amounts are scaled, e.g. a multiplier of 1000 is inserted
        /// as "1,000"; with a multiplier of one the title is empty.
        /// </summary>
        public string YAxisTitle
        {
            get
            {
                var multiplier = StaticConstants.BGCarouselScaleMultiplier;
                if (multiplier != decimal.One)
                {
                    return string.Format(DisplayStringResources.GraphsAmountMultiplierText, multiplier.ToString("N0", new CultureInfo("en-US")));
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Write-only target for a clicked chart bar; a non-null value is unboxed as a bar pair, so
        /// any other type throws InvalidCastException.
        /// </summary>
        public object SelectedBarKey
        {
            set
            {
                if (value != null)
                {
                    var selectedBarItem = (KeyValuePair<string, decimal>)value;
                    var startDateTime = string.Empty;
                    var endDateTime = string.Empty;
                    //You will get either Second or first bar coming as key, that is current or prev period
                    if (selectedBarItem.Key.Equals(CurrentPeriodText))
                    {
                        // Formatting with "-" and replacing it with "/" yields "yyyy/MM/dd"
                        // regardless of the culture's date separator, which a "/" in the format
                        // would otherwise follow.
                        startDateTime = ThisPeriodStartDate.ToString("yyyy-MM-dd").Replace("-", "/");
                        endDateTime = ThisPeriodEndDate.ToString("yyyy-MM-dd").Replace("-", "/");
                    }
                    else if (selectedBarItem.Key.Equals(PrevPeriodText))
                    {
                        startDateTime = LastPeriodStartDate.ToString("yyyy-MM-dd").Replace("-", "/");
                        endDateTime = LastPeriodEndDate.ToString("yyyy-MM-dd").Replace("-", "/");
                    }
                    // Itemized report type number, sent as the Type query argument.
                    var id = Convert.ToInt32(InsightsTransactionReportType.Itemized).ToString();
                    var selectedBarUri = "qbw:pandl_itemized";
                    // If the key matches neither label, From and To are left empty in the query.
                    string queryString = "?Dates=Custom&From=" + startDateTime + "&To=" + endDateTime
                        + "&Type=" + id;
                    selectedBarUri += queryString;
                    // Hands the report URI to the repository together with the graph-bar-click
                    // event type.
                    InsightsRepositoryInstance.ExecuteCommand(selectedBarUri, EventType.GraphBarClicked);
                }
            }
        }
    }
}
