/*
 * Backs an income-and-expense trend chart widget by wrapping an IncomeExpenseTrendDataModel and
 * exposing its figures as formatted strings, collection views and axis values for data binding.
 * Data flows in when SetContinuationTask hands a query task to the data model and registers its
 * GetData to run when the task succeeds. The data model's PropertyChanged events are translated
 * into notifications for the derived properties here, and new weekly views are built when series
 * are replaced. Two string fields hold the selected date filter: a display key and the matching
 * key of DateFilterDictionary, kept in step through the shared filter enum. Changing the filter
 * persists it, marks the widget dirty and triggers a reload, and bar and report commands launch
 * reports for the chosen date range.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using ManagedCommon.Commands;
using ManagedCommon.Utils.Tracing;


using HomePageInsights.DataAccess;
using HomePageInsights.Resources;
using HomePageInsights.Utils;


namespace HomePageInsights.Model
{
    public class IncomeExpenseTrendModel : BaseModel
    {
        /// <summary>
        /// Source of every figure shown; the constructor subscribes to its PropertyChanged, so
        /// replacing this public field afterwards would leave notifications tied to the old
        /// instance.
        /// </summary>
        public IncomeExpenseTrendDataModel IncomeExpenseTrendDataModel = new IncomeExpenseTrendDataModel();

        #region Instance Variables

        private CollectionView _weeklyIncomeView;
        private CollectionView _weeklyExpenseView;
        private CollectionView _weeklyTrendView;
        private CollectionView _filterView;
        /// <summary>
        /// Key into DateFilterDictionary that has the same enum value as _filterViewSelection;
        /// every place that sets the display key recomputes this one from it.
        /// </summary>
        private string _filterSelection;
        /// <summary>
        /// Display key into DateFilterDisplayDictionary; the filter branches below test it by
        /// case-sensitive substring ("day", "Month", "Quarter", "Year").
        /// </summary>
        private string _filterViewSelection;
        private ICommand _ILaunchIncomeExpenseReportCommand;
        private string _displayTotalIncomeColor = "#A3CE00";
        /// <summary>
        /// Stays empty until the data model first reports a NetIncomeAmount change.
        /// </summary>
        private string _xAxisTitle = "";
        private string _displayTotalExpenseColor = "#0096CA";


        #endregion

        public IncomeExpenseTrendModel()
        {
            // Any exception is only traced, so fields assigned after the failing step keep their
            // defaults and the PropertyChanged subscription may be missing.
            try
            {
                _weeklyIncomeView = new ListCollectionView(IncomeExpenseTrendDataModel.WeeklyIncomeAmount);
                _weeklyExpenseView = new ListCollectionView(IncomeExpenseTrendDataModel.WeeklyExpenseAmount);
                _weeklyTrendView = new ListCollectionView(IncomeExpenseTrendDataModel.WeeklyTrendAmount);

                // The filter choices are the display keys, listed in the dictionary's enumeration
                // order.
                _filterView = new ListCollectionView(InsightsRepositoryInstance.DateFilterDisplayDictionary.Keys.ToList());
                // Starts on the default filter; First throws if no display entry maps to
                // DefaultDateFilterEnum.
                _filterViewSelection = InsightsRepository.Instance.DateFilterDisplayDictionary.First(key => key.Value == StaticConstants.DefaultDateFilterEnum).Key;

                var filterEnumVal = InsightsRepository.Instance.DateFilterDisplayDictionary[_filterViewSelection];
                _filterSelection = InsightsRepository.Instance.DateFilterDictionary.First(key => key.Value == filterEnumVal).Key;

                IncomeExpenseTrendDataModel.PropertyChanged += IncomeExpenseTrendDataModel_PropertyChanged;

                _ILaunchIncomeExpenseReportCommand = new DelegateCommand<object>(LaunchIncomeExpenseCommandExecuted);
            }
            catch (Exception e)
            {
                TraceMessage.Error("IncomeExpenseTrendModel::IncomeExpenseTrendModel - Exception in IncomeExpenseTrendModel constructor: " + e);
            }
        }

        public bool NoDataFound
        {
            get { return !IncomeExpenseTrendDataModel.HasTransactions; }
        }

        public string InEFilterText
        {
            // Returns an empty string until both dates have been set away from DateTime.MinValue.
            get
            {
                var displayFilterText = string.Empty;

                var fromDate = IncomeExpenseTrendDataModel.StartDate;
                var toDate = IncomeExpenseTrendDataModel.EndDate;

                if (fromDate != DateTime.MinValue && toDate != DateTime.MinValue)
                {
                    var displayDateFormat = DisplayStringResources.DateFormatToShow;

                    if (FilterViewSelection.Contains("day"))
                    {
                        displayFilterText = fromDate.ToString(displayDateFormat);
                    }
                    else
                    {
                        // Non-day filters snap the start to day 1 of its month, so a start on day
                        // 17 is shown as day 1; if that equals the end date only one date is
                        // shown.
                        fromDate = new DateTime(fromDate.Year, fromDate.Month, 1);
                        if (fromDate == toDate)
                            displayFilterText = fromDate.ToString(displayDateFormat);
                        else
                            displayFilterText = string.Format(DisplayStringResources.FilterDurationFormat, fromDate.ToString(displayDateFormat), toDate.ToString(displayDateFormat));
                    }
                }

                return displayFilterText;
            }
        }

        /// <summary>
        /// Translates data-model property names into the names this class binds under; several
        /// sources can each notify NoDataFound, since it depends on the totals and series.
        /// </summary>
        private void IncomeExpenseTrendDataModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (String.Compare(e.PropertyName, "NetIncomeAmount", StringComparison.Ordinal) == 0)
            {
                // NetIncomeAmount acts as the signal that a load finished, so the axis title is
                // recomputed and the whole chart is re-notified here.
                NotifyPropertyChanged(new [] { "DisplayNetIncomeAmount" });
                NotifyPropertyChanged(new [] { "DisplayNetIncomeColor" });
                XAxisTitle = GetDateTitleForSelectedFilter();
                NotifyPropertyChanged(new [] { "XAxisTitle" });
                NotifyPropertyChanged(new [] { "YAxisTitle" });
                NotifyPropertyChanged(new [] { "FilterViewSelection" });
                NotifyPropertyChanged(new [] { "WeeklyIncomeView" });
                NotifyPropertyChanged(new [] { "WeeklyExpenseView" });
                NotifyPropertyChanged(new [] { "WeeklyTrendView" });
                NotifyPropertyChanged(new [] { "MinValue" });
                NotifyPropertyChanged(new [] { "MaxValue" });
                NotifyPropertyChanged(new [] { "IntervalY" });
            }

            if (String.Compare(e.PropertyName, "TotalIncomeAmount", StringComparison.Ordinal) == 0)
            {
                NotifyPropertyChanged(new [] { "DisplayTotalIncomeAmount" });
                NotifyPropertyChanged(new[] { "NoDataFound" });
            }

            if (String.Compare(e.PropertyName, "TotalExpenseAmount", StringComparison.Ordinal) == 0)
            {
                NotifyPropertyChanged(new [] { "DisplayTotalExpenseAmount" });
                NotifyPropertyChanged(new[] { "NoDataFound" });
            }

            if (String.Compare(e.PropertyName, "WeeklyIncomeAmount", StringComparison.Ordinal) == 0)
            {
                // A replaced series needs a new view, because the old view still wraps the
                // previous list.
                _weeklyIncomeView = new ListCollectionView(IncomeExpenseTrendDataModel.WeeklyIncomeAmount);
                NotifyPropertyChanged(new [] { "WeeklyIncomeView" });
                NotifyPropertyChanged(new[] { "NoDataFound" });
            }

            if (String.Compare(e.PropertyName, "WeeklyExpenseAmount", StringComparison.Ordinal) == 0)
            {
                _weeklyExpenseView = new ListCollectionView(IncomeExpenseTrendDataModel.WeeklyExpenseAmount);
                NotifyPropertyChanged(new [] { "WeeklyExpenseView" });
                NotifyPropertyChanged(new[] { "NoDataFound" });
            }

            if (String.Compare(e.PropertyName, "WeeklyTrendAmount", StringComparison.Ordinal) == 0)
            {
                _weeklyTrendView = new ListCollectionView(IncomeExpenseTrendDataModel.WeeklyTrendAmount);
                NotifyPropertyChanged(new [] { "WeeklyTrendView" });
            }

            if (String.Compare(e.PropertyName, "MinVal", StringComparison.Ordinal) == 0)
            {
                NotifyPropertyChanged(new [] { "MinValue" });
                NotifyPropertyChanged(new [] { "IntervalY" });
            }


            if (String.Compare(e.PropertyName, "MaxVal", StringComparison.Ordinal) == 0)
            {
                NotifyPropertyChanged(new [] { "MaxValue" });
                NotifyPropertyChanged(new [] { "IntervalY" });
            }


            if (String.Compare(e.PropertyName, "FinishedLoading", StringComparison.Ordinal) == 0)
            {
                FinishedLoading();
            }

        }

        /// <summary>
        /// Builds the x-axis caption from the data model's dates; the checks are independent ifs,
        /// so when a display key contains several of the tested words the last matching branch
        /// wins.
        /// </summary>
        private string GetDateTitleForSelectedFilter()
        {
            var dateString = "";
            var fromDate = IncomeExpenseTrendDataModel.StartDate;
            var toDate = IncomeExpenseTrendDataModel.EndDate;

            if (FilterViewSelection.Contains("day"))
            {
                dateString = toDate.Year.ToString(CultureInfo.InvariantCulture);
            }

            if (FilterViewSelection.Contains("Month"))
            {
                dateString = fromDate.ToString("MMMM yyyy");
            }

            if (FilterViewSelection.Contains("Quarter"))
            {
                // A quarter within one month shows a single abbreviated month name, otherwise a
                // "start - end" span.
                var scfromDatestring = fromDate.ToString("MMM");
                var scToDateString = toDate.ToString("MMM");
                dateString = scfromDatestring;

                if (!scfromDatestring.Equals(scToDateString))
                {
                    dateString += " - " + scToDateString;
                }
            }

            if (FilterViewSelection.Contains("Year"))
            {
                // With a fiscal year starting at month 7, an end date in month 8 of year Y counts
                // toward fiscal year Y+1, while one in month 6 stays in Y.
                var fiscalYearStartmonth = InsightsRepository.Instance.FiscalStartMonth;
                var year = toDate.Year;
                if (fiscalYearStartmonth != 1)
                {
                    if (toDate.Month >= fiscalYearStartmonth)
                    {
                        year++;
                    }
                }

                // Substring(2) keeps the last two digits of a four-digit year; a year of 1, as
                // from an unset DateTime, yields an empty caption.
                dateString = year != 1 ? "FY " + year.ToString(CultureInfo.InvariantCulture).Substring(2) : string.Empty;
            }

            return dateString;
        }

        /// <summary>
        /// Views are refreshed after the data model is cleared so bound charts re-read the emptied
        /// lists; only clearAll resets the filter, and it does so without saving the preference or
        /// raising notifications.
        /// </summary>
        public void CleanUp(bool clearAll)
        {
            IncomeExpenseTrendDataModel.CleanUp();

            _weeklyIncomeView.Refresh();
            _weeklyExpenseView.Refresh();
            _weeklyTrendView.Refresh();

            if (clearAll)
            {
                _filterViewSelection = InsightsRepository.Instance.DateFilterDisplayDictionary.First(key => key.Value == StaticConstants.DefaultDateFilterEnum).Key;

                var filterEnumVal = InsightsRepository.Instance.DateFilterDisplayDictionary[_filterViewSelection];
                _filterSelection = InsightsRepository.Instance.DateFilterDictionary.First(key => key.Value == filterEnumVal).Key;
            }
        }

        public void Initialize()
        {
            // The stored preference must be empty or an existing display key, since the dictionary
            // indexer below throws on an unknown key.
            var selectValue = QBProxy.ReadUserDBPreferences(StaticConstants.InsightInEFilterProperty, 0);
            _filterViewSelection = selectValue == string.Empty ? InsightsRepository.Instance.DateFilterDisplayDictionary.First(key => key.Value == StaticConstants.DefaultDateFilterEnum).Key : selectValue;

            var filterEnumVal = InsightsRepository.Instance.DateFilterDisplayDictionary[_filterViewSelection];
            _filterSelection = InsightsRepository.Instance.DateFilterDictionary.First(key => key.Value == filterEnumVal).Key;
        }

        public InsightsRepository InsightsRepositoryInstance
        {
            get { return InsightsRepository.Instance; }
        }

        /// <summary>
        /// The data model must receive the task before the success handler is registered, since
        /// GetData runs once the task succeeds.
        /// </summary>
        public void SetContinuationTask(KeyValuePair<QueryItem, System.Threading.Tasks.Task<System.Data.IDataReader>> queryKeyValuePair)
        {
            IncomeExpenseTrendDataModel.SetTask(queryKeyValuePair);
            InsightsRepositoryInstance.RegisterSucceededHandler(queryKeyValuePair.Key, queryKeyValuePair.Value, IncomeExpenseTrendDataModel.GetData);
        }

        public string DisplayReportHeading
        {
            get { return DisplayStringResources.IncomeAndExpenseReportLabelText; }
        }

        public string DisplayTotalIncomeColor
        {
            get { return _displayTotalIncomeColor; }
        }

        public string DisplayTotalIncomeAmountLabel
        {
            get { return DisplayStringResources.TotalIncomeLabelText; }
        }

        public string DisplayTotalIncomeAmount
        {
            get
            {
                // Negative totals are formatted as their magnitude inside the NegativeAmount
                // pattern: -1234.5 becomes "1,234.50" placed in that pattern; en-US grouping is
                // used whatever the current culture.
                var displayTotalIncome = IncomeExpenseTrendDataModel.TotalIncomeAmount < 0 ? string.Format(DisplayStringResources.NegativeAmount, (-IncomeExpenseTrendDataModel.TotalIncomeAmount).ToString("N2", new CultureInfo("en-US"))) : IncomeExpenseTrendDataModel.TotalIncomeAmount.ToString("N2", new CultureInfo("en-US"));

                return displayTotalIncome;
            }
        }

        public string XAxisTitle
        {
            get { return _xAxisTitle; }
            set
            {
                _xAxisTitle = value;
            }
        }

        public string YAxisTitle
        {
            get
            {
                // Reading this getter also stores the multiplier in the shared
                // StaticConstants.CarouselScaleMultiplier, so it changes global state every time
                // the binding reads it; no caption is shown when the multiplier is 1.
                var multiplier = StaticConstants.CarouselScaleMultiplier = GetMultiplier(IncomeExpenseTrendDataModel.MaxVal - IncomeExpenseTrendDataModel.MinVal);
                var multiplierDisplayString = multiplier != 1 ? string.Format(DisplayStringResources.GraphsAmountMultiplierText, multiplier.ToString("N0", new CultureInfo("en-US"))) : string.Empty;

                return multiplierDisplayString;
            }
        }

        public string DisplayTotalExpenseColor
        {
            get { return _displayTotalExpenseColor; }
        }

        public string DisplayTotalExpenseAmountLabel
        {
            get { return DisplayStringResources.TotalExpenseLabelText; }
        }

        public string DisplayTotalExpenseAmount
        {
            get
            {
                var displayTotalExpense = IncomeExpenseTrendDataModel.TotalExpenseAmount < 0 ? string.Format(DisplayStringResources.NegativeAmount, (-IncomeExpenseTrendDataModel.TotalExpenseAmount).ToString("N2", new CultureInfo("en-US"))) : IncomeExpenseTrendDataModel.TotalExpenseAmount.ToString("N2", new CultureInfo("en-US"));

                return displayTotalExpense;
            }
        }

        public CollectionView WeeklyIncomeView
        {
            get { return _weeklyIncomeView; }
        }

        public CollectionView WeeklyExpenseView
        {
            get { return _weeklyExpenseView; }
        }

        public CollectionView WeeklyTrendView
        {
            get { return _weeklyTrendView; }
        }

        public CollectionView FilterView
        {
            get { return _filterView; }
        }

        public decimal MinValue
        {
            get { return (IncomeExpenseTrendDataModel.MinVal); }
        }

        public decimal MaxValue
        {
            get { return (IncomeExpenseTrendDataModel.MaxVal); }
        }

        public string GraphYScaleNumberFormat
        {
            // The leading "{}" escapes the brace for XAML StringFormat; an interval of 0.25 uses
            // two decimals, an interval of 5 uses none.
            get { return IntervalY >= 1 ? "{}{0:#,#0}" : "{}{0:#,#0.00}"; }
        }

        public decimal IntervalY
        {
            get { return IncomeExpenseTrendDataModel.IntervalY; }
        }

        public string FilterSelection
        {
            get { return _filterSelection; }
            set
            {
                _filterSelection = value;
            }
        }

        public string FilterViewSelection
        {
            get { return _filterViewSelection; }
            set
            {
                // Reassigning the current value does nothing, so reselecting the same filter
                // triggers no reload.
                if (_filterViewSelection != value)
                {
                    // An empty value falls back to the default filter, matching Initialize.
                    _filterViewSelection = value == string.Empty ? InsightsRepository.Instance.DateFilterDisplayDictionary.First(key => key.Value == StaticConstants.DefaultDateFilterEnum).Key : value;
                    InsightsRepository.Instance.TrackCarouselFilterChanged(_filterViewSelection);

                    var filterEnumVal = InsightsRepository.Instance.DateFilterDisplayDictionary[_filterViewSelection];
                    _filterSelection = InsightsRepository.Instance.DateFilterDictionary.First(key => key.Value == filterEnumVal).Key;

                    // The choice is persisted before the refresh so later Initialize calls restore
                    // it.
                    QBProxy.WriteUserDBPreferences(StaticConstants.InsightInEFilterProperty, _filterViewSelection);

                    InsightsRepositoryInstance.MarkWidgetDirty(1007);
                    // The setter raises no notification itself; FilterViewSelection is re-notified
                    // when reloaded data arrives as a NetIncomeAmount change.
                    InsightsRepositoryInstance.RefreshDirtyWidgets();
                }
            }
        }

        public ICommand LaunchIncomeExpenseReportCommand
        {
            get
            {
                return _ILaunchIncomeExpenseReportCommand;
            }
        }

        private void LaunchIncomeExpenseCommandExecuted(object o)
        {
            var defaultCommand = "qbw:rpt_custom_detail";
            var fromDate = IncomeExpenseTrendDataModel.StartDate;
            var toDate = IncomeExpenseTrendDataModel.EndDate;
            // Outside day filters the range starts on day 1 of the start month: day 17 minus 16
            // days gives day 1.
            if (!FilterViewSelection.Contains("day"))
                fromDate = fromDate.AddDays(-(fromDate.Day - 1));
            var dateFilterEnum = InsightsRepository.Instance.DateFilterDisplayDictionary[FilterViewSelection];
            var macroId = InsightsRepository.Instance.DateFilterReportIdDictionary[dateFilterEnum];

            // Dates are written with "-" and then replaced, because "/" inside a .NET format
            // string would be swapped for the current culture's date separator; the result is
            // always yyyy/MM/dd.
            var reportParameters = "?From=" + fromDate.ToString("yyyy-MM-dd").Replace("-", "/") + "&To=" + toDate.ToString("yyyy-MM-dd").Replace("-", "/") + "&Macro=" + macroId;
            defaultCommand += reportParameters;

            InsightsRepository.Instance.ExecuteCommand(defaultCommand, EventType.GraphGlobalClicked);
        }

        public object SelectedIncomeBarKey

        {
            set
            {
                if (value != null)
                {
                    // A value that is not a KeyValuePair<string, decimal> falls back to bar index
                    // 0.
                    var filterViewIndex = 0;
                    if (value is KeyValuePair<string, decimal>)
                    {
                        var kvp = (KeyValuePair<string, decimal>)value;
                        filterViewIndex = WeeklyIncomeView.IndexOf(kvp);
                    }

                    var parameters = filterViewIndex.ToString(CultureInfo.InvariantCulture);

                    if (FilterViewSelection.Contains("Month"))
                    {
                        var toDate = IncomeExpenseTrendDataModel.WeeklyDateTimeInfo[filterViewIndex];
                        // A month bar covers the day after the previous bar's end up to its own
                        // end; the first bar starts on day 1 of its month, so with bar ends on
                        // days 7, 14 and 21, bar 2 spans days 15 to 21.
                        var fromDate = filterViewIndex > 0 ? IncomeExpenseTrendDataModel.WeeklyDateTimeInfo[filterViewIndex - 1].AddDays(1) : toDate.AddDays(-(toDate.Day - 1));

                        // The parameter string is "index$from$to", or just the index for non-month
                        // filters.
                        parameters = parameters + "$" + fromDate.ToString("yyyy-MM-dd").Replace("-", "/") + "$" + toDate.ToString("yyyy-MM-dd").Replace("-", "/");
                    }

                    var dateFilterEnum = InsightsRepository.Instance.DateFilterDisplayDictionary[FilterViewSelection];
                    QBProxy.LaunchCustomizedReport(1048, 1,
                        Convert.ToInt32(dateFilterEnum), parameters);
                }
            }
        }

        public object SelectedExpenseBarKey
        {
            set
            {
                if (value != null)
                {
                    // Expense bars are reported with indexes offset by 15, so expense bar 1 is
                    // sent as "16".
                    var filterViewIndex = 15;
                    if (value is KeyValuePair<string, decimal>)
                    {
                        var kvp = (KeyValuePair<string, decimal>)value;
                        filterViewIndex += WeeklyExpenseView.IndexOf(kvp);
                    }

                    var parameters = filterViewIndex.ToString(CultureInfo.InvariantCulture);

                    if (FilterViewSelection.Contains("Month"))
                    {
                        // The offset is removed again only to look up the bar's dates, while the
                        // parameter string keeps the offset index.
                        filterViewIndex -= 15;
                        var toDate = IncomeExpenseTrendDataModel.WeeklyDateTimeInfo[filterViewIndex];
                        var fromDate = filterViewIndex > 0 ? IncomeExpenseTrendDataModel.WeeklyDateTimeInfo[filterViewIndex - 1].AddDays(1) : toDate.AddDays(-(toDate.Day - 1));

                        parameters = parameters + "$" + fromDate.ToString("yyyy-MM-dd").Replace("-", "/") + "$" + toDate.ToString("yyyy-MM-dd").Replace("-", "/");
                    }

                    var dateFilterEnum = InsightsRepository.Instance.DateFilterDisplayDictionary[FilterViewSelection];
                    QBProxy.LaunchCustomizedReport(1048, 1,
                        Convert.ToInt32(dateFilterEnum), parameters);
                }
            }
        }

    }
}
