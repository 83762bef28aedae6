/*
 * Backs a WPF profit-and-loss widget by turning the numbers in PAndLDataModel into bindable
 * strings, chart collection views, axis titles and a date-filter selection. The constructor wraps
 * the data model's weekly lists in views, picks the default filter and subscribes to the data
 * model's PropertyChanged, which is how every later data update reaches the view. Initialize
 * restores a saved filter from user preferences, and SetContinuationTask hands a query task to the
 * data model and registers PAndLDataModel.GetData to run when the query succeeds. Setting
 * FilterViewSelection saves the choice and asks the repository to refresh dirty widgets. Chart bar
 * clicks and the report command both build a "qbw:pandl_itemized" query string that goes to
 * InsightsRepository.ExecuteCommand.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using HomePageInsights.DataAccess;
using HomePageInsights.Resources;
using HomePageInsights.Utils;
using ManagedCommon.Commands;
using ManagedCommon.Utils.Tracing;

namespace HomePageInsights.Model
{
    /// <summary>
    /// Model class connected to PAndLView
    /// </summary>
    public class PAndLModel : BaseModel
    {
        /// <summary>
        /// Source of every amount, date range and weekly list shown here; its PropertyChanged
        /// events drive all the change notifications this model raises.
        /// </summary>
        public PAndLDataModel PAndLDataModel = new PAndLDataModel();
        /// <summary>
        /// Each view wraps one specific list instance, so the change handler rebuilds the view
        /// whenever the data model reports a new weekly list.
        /// </summary>
        private CollectionView _weeklyIncomeView;
        private CollectionView _weeklyExpenseView;
        private CollectionView _weeklyTrendView;

        /// <summary>
        /// _filterViewSelection is a key of DateFilterDisplayDictionary, and _filterSelection is
        /// the DateFilterDictionary key whose enum value matches it; every place that sets one also
        /// sets the other.
        /// </summary>
        private CollectionView _filterView;
        private string _filterSelection;
        private string _filterViewSelection;
        /// <summary>
        /// Set only from GetDateTitleForSelectedFilter when the net income changes.
        /// </summary>
        private string _xAxisTitle = "";
        private ICommand _ILaunchPAndLReportCommand;
        /// <summary>
        /// These colour strings are exposed unchanged through DisplayTotalIncomeColor and
        /// DisplayTotalExpenseColor.
        /// </summary>
        private string _displayTotalIncomeColor = "#A3CE00";
        private string _displayTotalExpenseColor = "#0096CA";

        public PAndLModel()
        {
            // An exception is logged and not rethrown, so any steps after the failing one,
            // including creating the report command, are skipped and the model is left partly
            // built.
            try
            {
                _weeklyIncomeView = new ListCollectionView(PAndLDataModel.WeeklyIncomeAmount);
                _weeklyExpenseView = new ListCollectionView(PAndLDataModel.WeeklyExpenseAmount);
                _weeklyTrendView = new ListCollectionView(PAndLDataModel.WeeklyTrendAmount);

                // The filter drop-down lists the display keys in the dictionary's enumeration
                // order.
                _filterView = new ListCollectionView(InsightsRepositoryInstance.DateFilterDisplayDictionary.Keys.ToList());

                // Initialize filter selection.
                _filterViewSelection = InsightsRepository.Instance.DateFilterDisplayDictionary.First(key => key.Value == StaticConstants.DefaultDateFilterEnum).Key;
                // First throws if no entry matches the default enum, and the indexer throws if the
                // key is absent; here the catch below absorbs either.
                var filterEnumVal = InsightsRepository.Instance.DateFilterDisplayDictionary[_filterViewSelection];
                _filterSelection = InsightsRepository.Instance.DateFilterDictionary.First(key => key.Value == filterEnumVal).Key;

                // Register for model's property change event
                PAndLDataModel.PropertyChanged += PAndLDataModel_PropertyChanged;

                _ILaunchPAndLReportCommand = new DelegateCommand<object>(LaunchPAndLCommandExecuted);
            }
            catch (Exception ex)
            {
                TraceMessage.Error("PAndLModel::PAndLModel - Exception in PAndLModel constructor: " + ex);
            }
        }

        /// <summary>
        /// Is the no data found message visible or not.
        /// </summary>
        public bool NoDataFound => !PAndLDataModel.HasTransactions;

        /// <summary>
        /// PnL section filter text.
        /// </summary>
        public string PnLFilterText
        {
            get
            {
                // Stays empty while either date is still DateTime.MinValue, which is the case
                // before any data has loaded.
                string filterText = string.Empty;
                DateTime startDate = PAndLDataModel.StartDate;
                DateTime endDate = PAndLDataModel.EndDate;
                if (!startDate.Equals(DateTime.MinValue) && !endDate.Equals(DateTime.MinValue))
                {
                    string dateFormat = DisplayStringResources.DateFormatToShow;
                    // Contains is an ordinal, case-sensitive match on the display key, so only
                    // keys containing lowercase "day" take the single-date path.
                    if (FilterViewSelection.Contains("day"))
                    {
                        // Print only start date in custom case.
                        filterText = startDate.ToString(dateFormat);
                    }
                    else
                    {
                        // For regular filers print the filter text
                        // startdate:enddate format unless they are
                        // the same.
                        startDate = new DateTime(startDate.Year, startDate.Month, 1);
                        // The start date has already been moved to the first of its month, so the
                        // two dates match only when the end date is also the first of that month.
                        if (startDate == endDate)
                        {
                            filterText = startDate.ToString(dateFormat);
                        }
                        else
                        {
                            // FilterDurationFormat receives the start date as argument 0 and the
                            // end date as argument 1.
                            filterText = string.Format(DisplayStringResources.FilterDurationFormat, startDate.ToString(dateFormat), endDate.ToString(dateFormat));
                        }
                    }
                }
                return filterText;
            }
        }

        private void PAndLDataModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A change to NetIncomeAmount acts as the signal for a full refresh: the axis title is
            // recomputed before it is announced, and the chart views and scale values are
            // announced again so the bindings re-read them.
            if (String.Compare(e.PropertyName, nameof(PAndLDataModel.NetIncomeAmount), StringComparison.Ordinal) == 0)
            {
                NotifyPropertyChanged(nameof(DisplayNetIncomeAmount));
                XAxisTitle = GetDateTitleForSelectedFilter();
                NotifyPropertyChanged(nameof(XAxisTitle));
                NotifyPropertyChanged(nameof(YAxisTitle));
                NotifyPropertyChanged(nameof(FilterViewSelection));

                // Notify bar chart values
                NotifyPropertyChanged(nameof(WeeklyIncomeView));
                NotifyPropertyChanged(nameof(WeeklyExpenseView));
                NotifyPropertyChanged(nameof(WeeklyTrendView));
                NotifyPropertyChanged(nameof(MinValue));
                NotifyPropertyChanged(nameof(MaxValue));
                NotifyPropertyChanged(nameof(IntervalY));
            }

            // The totals also drive NoDataFound, so that flag is announced again alongside each
            // formatted total.
            if (String.Compare(e.PropertyName, nameof(PAndLDataModel.TotalIncomeAmount), StringComparison.Ordinal) == 0)
            {
                NotifyPropertyChanged(nameof(DisplayTotalIncomeAmount));
                NotifyPropertyChanged(nameof(NoDataFound));
            }

            if (String.Compare(e.PropertyName, nameof(PAndLDataModel.TotalExpenseAmount), StringComparison.Ordinal) == 0)
            {
                NotifyPropertyChanged(nameof(DisplayTotalExpenseAmount));
                NotifyPropertyChanged(nameof(NoDataFound));
            }

            // The data model may now hold a different list instance, so a fresh view is built over
            // it before the change is announced.
            if (String.Compare(e.PropertyName, nameof(PAndLDataModel.WeeklyIncomeAmount), StringComparison.Ordinal) == 0)
            {
                _weeklyIncomeView = new ListCollectionView(PAndLDataModel.WeeklyIncomeAmount);
                NotifyPropertyChanged(nameof(WeeklyIncomeView));
            }

            if (String.Compare(e.PropertyName, nameof(PAndLDataModel.WeeklyExpenseAmount), StringComparison.Ordinal) == 0)
            {
                _weeklyExpenseView = new ListCollectionView(PAndLDataModel.WeeklyExpenseAmount);
                NotifyPropertyChanged(nameof(WeeklyExpenseView));
            }

            if (String.Compare(e.PropertyName, nameof(PAndLDataModel.WeeklyTrendAmount), StringComparison.Ordinal) == 0)
            {
                _weeklyTrendView = new ListCollectionView(PAndLDataModel.WeeklyTrendAmount);
                NotifyPropertyChanged(nameof(WeeklyTrendView));
            }

            // IntervalY is announced with both MinVal and MaxVal because the interval follows the
            // chart range.
            if (String.Compare(e.PropertyName, nameof(PAndLDataModel.MinVal), StringComparison.Ordinal) == 0)
            {
                NotifyPropertyChanged(nameof(MinValue));
                NotifyPropertyChanged(nameof(IntervalY));
            }

            if (String.Compare(e.PropertyName, nameof(PAndLDataModel.MaxVal), StringComparison.Ordinal) == 0)
            {
                NotifyPropertyChanged(nameof(MaxValue));
                NotifyPropertyChanged(nameof(IntervalY));
            }

            // FinishedLoading is a property name defined in StaticConstants rather than a member
            // of the data model.
            if (String.Compare(e.PropertyName, StaticConstants.FinishedLoading, StringComparison.Ordinal) == 0)
            {
                FinishedLoading();
            }
        }

        /// <summary>
        /// Get the Title For Selected Filter for the X Axis
        /// </summary>
        private string GetDateTitleForSelectedFilter()
        {
            // Each check below is a separate if, so when a key matches several words the last
            // match wins, in this order: day, Month, Quarter, Year.
            var dateTitle = "";
            var selectedFilter = PAndLDataModel.StartDate;
            var selectedEndFilter = PAndLDataModel.EndDate;
            if (FilterViewSelection.Contains("day"))
            {
                // For display keys containing "day" the title is just the end date's year.
                dateTitle = selectedEndFilter.Year.ToString(CultureInfo.InvariantCulture);
            }
            if (FilterViewSelection.Contains("Month"))
            {
                // Month and year names come from the current culture because no culture is passed.
                dateTitle = selectedFilter.ToString("MMMM yyyy");
            }
            if (FilterViewSelection.Contains("Quarter"))
            {
                // Dates in the same month give a single abbreviated name; otherwise the title
                // reads start month, a dash, then end month.
                var startMonth = selectedFilter.ToString("MMM");
                var endMonth = selectedEndFilter.ToString("MMM");
                dateTitle = startMonth;
                if (startMonth != endMonth)
                {
                    dateTitle += " - " + endMonth;
                }
            }
            if (FilterViewSelection.Contains("Year"))
            {
                int fiscalMonth = InsightsRepository.Instance.FiscalStartMonth;

                // With a fiscal start month other than January, an end date on or after that month
                // belongs to the next fiscal year; for example, fiscal start month 4 and end month
                // 6 add one to the end year, while end month 2 leaves it unchanged.
                bool shouldIncrementYear = (fiscalMonth != 1 && selectedEndFilter.Month >= fiscalMonth);
                var toYear = selectedEndFilter.Year;
                if (shouldIncrementYear)
                {
                    toYear += 1;
                }

                // Substring(2) drops the first two digits of the year, so a four-digit year is
                // shown as two digits after "FY"; year 1, from an unset DateTime.MinValue end
                // date, yields an empty title.
                dateTitle = toYear != 1 ? "FY " + toYear.ToString(CultureInfo.InvariantCulture).Substring(2) : string.Empty;
            }
            return dateTitle;
        }

        /// <summary>
        /// Empties the data model and refreshes the three views so bound charts re-read their
        /// lists; passing clearAll also resets the filter to its default without saving it to
        /// preferences or raising any notification.
        /// </summary>
        public void CleanUp(bool clearAll)
        {
            PAndLDataModel.CleanUp();
            _weeklyIncomeView.Refresh();
            _weeklyExpenseView.Refresh();
            _weeklyTrendView.Refresh();
            if (clearAll)
            {
                // Initialize filter selection.
                _filterViewSelection = InsightsRepository.Instance.DateFilterDisplayDictionary.First(key => key.Value == StaticConstants.DefaultDateFilterEnum).Key;
                var filterEnumVal = InsightsRepository.Instance.DateFilterDisplayDictionary[_filterViewSelection];
                _filterSelection = InsightsRepository.Instance.DateFilterDictionary.First(key => key.Value == filterEnumVal).Key;
            }
        }

        /// <summary>
        /// Reads the saved filter display key; an empty result gets the default filter, and any
        /// other string must be a key of DateFilterDisplayDictionary or the indexer below throws.
        /// </summary>
        public void Initialize()
        {
            // Initialize filter selection.
            string value = QBProxy.ReadUserDBPreferences(StaticConstants.InsightPnLFilterProperty, 0 /*first time launch*/);
            _filterViewSelection = value == string.Empty ? InsightsRepository.Instance.DateFilterDisplayDictionary.First(key => key.Value == StaticConstants.DefaultDateFilterEnum).Key : value;
            var filterEnumVal = InsightsRepository.Instance.DateFilterDisplayDictionary[_filterViewSelection];
            _filterSelection = InsightsRepository.Instance.DateFilterDictionary.First(key => key.Value == filterEnumVal).Key;
        }

        public InsightsRepository InsightsRepositoryInstance => InsightsRepository.Instance;

        /// <summary>
        /// The data model is given the task first, and PAndLDataModel.GetData is registered to run
        /// when that task's query succeeds, which is what later fills the data model and fires its
        /// PropertyChanged events.
        /// </summary>
        public void SetContinuationTask(KeyValuePair<QueryItem, Task<System.Data.IDataReader>> queryKeyValuePair)
        {
            PAndLDataModel.SetTask(queryKeyValuePair);

            // Register for query succeeded handler
            InsightsRepositoryInstance.RegisterSucceededHandler(queryKeyValuePair.Key, queryKeyValuePair.Value, PAndLDataModel.GetData);
        }

        /// <summary>
        /// Report heading text.
        /// </summary>
        public string DisplayReportHeading => DisplayStringResources.ProfitAndLossReportLabelText;

        /// <summary>
        /// PnL section Name text.
        /// </summary>
        public string DisplayPAndLNameText => string.Format(DisplayStringResources.ProfitAndLossLabelText);

        /// <summary>
        /// Display net Income amount.
        /// </summary>
        public string DisplayNetIncomeAmount
        {
            get
            {
                string displayAmount;
                // Note that formatting takes care of implicitly rounding off the amounts which is expected in cash reports.
                if (PAndLDataModel.NetIncomeAmount < 0)
                {
                    // Negative amounts are shown as their absolute value in the NegativeAmount
                    // template; for example, -1234.567 is formatted as "1,234.57" before it goes
                    // into the template, so the sign comes only from the template.
                    displayAmount = string.Format(DisplayStringResources.NegativeAmount, (-PAndLDataModel.NetIncomeAmount).ToString("N2", new CultureInfo("en-US")));
                }
                else
                {
                    // "N2" with en-US always gives comma thousands separators and two decimals
                    // whatever the user's culture, so 1000 becomes "1,000.00".
                    displayAmount = PAndLDataModel.NetIncomeAmount.ToString("N2", new CultureInfo("en-US"));
                }
                return displayAmount;
            }
        }

        /// <summary>
        /// Display net income amount label.
        /// </summary>
        public string DisplayNetIncomeAmountLabel => string.Format(DisplayStringResources.NetIncomeLabelText.ToUpper());

        /// <summary>
        /// Display total income amount label.
        /// </summary>
        public string DisplayTotalIncomeAmountLabel => string.Format(DisplayStringResources.TotalIncomeLabelText);

        /// <summary>
        /// Display total income amount.
        /// </summary>
        public string DisplayTotalIncomeAmount
        {
            get
            {
                string displayAmount;
                // Note that formatting takes care of implicitly rounding off the amounts which is expected in cash reports.
                if (PAndLDataModel.TotalIncomeAmount < 0)
                {
                    displayAmount = string.Format(DisplayStringResources.NegativeAmount, (-PAndLDataModel.TotalIncomeAmount).ToString("N2", new CultureInfo("en-US")));
                }
                else
                {
                    displayAmount = PAndLDataModel.TotalIncomeAmount.ToString("N2", new CultureInfo("en-US"));
                }
                return displayAmount;
            }
        }

        /// <summary>
        /// Gets/sets X axis title.
        /// </summary>
        public string XAxisTitle
        {
            get => _xAxisTitle;
            // The setter raises no notification; the change handler calls NotifyPropertyChanged
            // for this property itself after assigning it.
            set => _xAxisTitle = value;
        }

        /// <summary>
        /// Gets Y axis title string that contains the multiplier value.
        /// </summary>
        public string YAxisTitle
        {
            get
            {
                // Reading this getter also writes the multiplier into the shared
                // StaticConstants.CarouselScaleMultiplier, so each binding read of YAxisTitle
                // updates that value for other code that uses it.
                decimal multiplier = StaticConstants.CarouselScaleMultiplier = GetMultiplier(PAndLDataModel.MaxVal - PAndLDataModel.MinVal);
                // A multiplier of exactly 1 produces an empty title; any other value is formatted
                // with "N0" in en-US, for example 1000 becomes "1,000", and placed in
                // GraphsAmountMultiplierText.
                if (multiplier != 1) // Don't show if multiplier is 1 (x1)
                {
                    // We need to show this in a string for the final outcome such as "(X100)"
                    return string.Format(DisplayStringResources.GraphsAmountMultiplierText, multiplier.ToString("N0", new CultureInfo("en-US")));
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Display total expense amount label.
        /// </summary>
        public string DisplayTotalExpenseAmountLabel => string.Format(DisplayStringResources.TotalExpenseLabelText);

        /// <summary>
        /// Display total expense amount.
        /// </summary>
        public string DisplayTotalExpenseAmount
        {
            get
            {
                string displayAmount;
                // Note that formatting takes care of implicitly rounding off the amounts which is expected in cash reports.
                if (PAndLDataModel.TotalExpenseAmount < 0)
                {
                    // Same rule as the other totals: the absolute value goes into the
                    // NegativeAmount template.
                    displayAmount = string.Format(DisplayStringResources.NegativeAmount, (-PAndLDataModel.TotalExpenseAmount).ToString("N2", new CultureInfo("en-US")));
                }
                else
                {
                    displayAmount = PAndLDataModel.TotalExpenseAmount.ToString("N2", new CultureInfo("en-US"));
                }
                return displayAmount;
            }
        }

        /// <summary>
        /// Display income amount color.
        /// </summary>
        public string DisplayTotalIncomeColor => _displayTotalIncomeColor;

        /// <summary>
        /// Display expense amount color.
        /// </summary>
        public string DisplayTotalExpenseColor => _displayTotalExpenseColor;

        /// <summary>
        /// Weekly income collection view.
        /// </summary>
        public CollectionView WeeklyIncomeView => _weeklyIncomeView;

        /// <summary>
        /// Weekly expense collection view.
        /// </summary>
        public CollectionView WeeklyExpenseView => _weeklyExpenseView;

        /// <summary>
        /// Rebuilt, like the income and expense views, whenever the data model announces a new
        /// WeeklyTrendAmount list.
        /// </summary>
        public CollectionView WeeklyTrendView => _weeklyTrendView;

        /// <summary>
        /// Filter collection view.
        /// </summary>
        public CollectionView FilterView => _filterView;

        /// <summary>
        /// Graph minimum value.
        /// </summary>
        public decimal MinValue => PAndLDataModel.MinVal;

        /// <summary>
        /// Graph maximum value.
        /// </summary>
        public decimal MaxValue => PAndLDataModel.MaxVal;

        /// <summary>
        /// Graph y-axis number format.
        /// </summary>
        public string GraphYScaleNumberFormat => IntervalY >= 1 ? "{}{0:#,#0}" : "{}{0:#,#0.00}";

        /// <summary>
        /// Graph interval Y.
        /// </summary>
        public decimal IntervalY => PAndLDataModel.IntervalY;

        /// <summary>
        /// Filter selection.
        /// </summary>
        public string FilterSelection
        {
            get => _filterSelection;
            // Unlike FilterViewSelection, this setter only stores the value; it does not update
            // the display selection, save preferences or refresh.
            set => _filterSelection = value;
        }

        public string FilterViewSelection
        {
            get => _filterViewSelection;
            set
            {
                // Nothing happens when the same value is set again, so re-selecting the current
                // filter does not trigger a save or a reload.
                if (_filterViewSelection != value)
                {
                    // Set the default date filter in case the selection is invalid or empty
                    _filterViewSelection = value == string.Empty ? InsightsRepository.Instance.DateFilterDisplayDictionary.First(key => key.Value == StaticConstants.DefaultDateFilterEnum).Key : value;
                    // Both selection fields are updated before the refresh below, so the widget
                    // reload sees the new filter; a non-empty value that is not a display key
                    // makes the indexer throw here.
                    var filterEnumVal = InsightsRepository.Instance.DateFilterDisplayDictionary[_filterViewSelection];
                    _filterSelection = InsightsRepository.Instance.DateFilterDictionary.First(key => key.Value == filterEnumVal).Key;
                    // Set the new data in DB preferences.
                    QBProxy.WriteUserDBPreferences(StaticConstants.InsightPnLFilterProperty, _filterViewSelection);
                    // Track filter change event.
                    InsightsRepositoryInstance.TrackCarouselFilterChanged(_filterViewSelection);
                    // Mark Widget as dirty (we need to change data).
                    InsightsRepositoryInstance.MarkWidgetDirty(1003);
                    // Refresh dirty widgets.
                    InsightsRepositoryInstance.RefreshDirtyWidgets();
                }
            }
        }

        /// <summary>
        /// Launch PnL report command.
        /// </summary>
        public ICommand LaunchPAndLReportCommand => _ILaunchPAndLReportCommand;

        /// <summary>
        /// Builds the report link from the current data range; for non-custom filters the From date
        /// is moved back to the first of its month, for example day 15 is shifted by AddDays(-14).
        /// </summary>
        private void LaunchPAndLCommandExecuted(object o)
        {
            // Begin date.
            DateTime startDate = PAndLDataModel.StartDate;

            // End date.
            DateTime endDate = PAndLDataModel.EndDate;

            if (!FilterViewSelection.Contains("day")) // should not be custom
            {
                startDate = PAndLDataModel.StartDate;

                // Report wants the dates to be begining from the first day of the starting month.
                startDate = startDate.AddDays(0 - (startDate.Day - 1));
            }
            string targetCommand = "qbw:pandl_itemized";
            // Dates are written as yyyy/MM/dd by replacing the dashes, and Macro is the integer
            // value of the report id that DateFilterReportIdDictionary maps to the current
            // filter's enum.
            string queryString = "?Dates=" + FilterViewSelection + "&From=" + startDate.ToString("yyyy-MM-dd").Replace("-", "/") + "&To=" + endDate.ToString("yyyy-MM-dd").Replace("-", "/") + "&Macro=" + (((int)InsightsRepository.Instance.DateFilterReportIdDictionary[InsightsRepository.Instance.DateFilterDisplayDictionary[FilterViewSelection]]));
            targetCommand = targetCommand + queryString;

            // Execute command.
            InsightsRepository.Instance.ExecuteCommand(targetCommand, EventType.GraphGlobalClicked);
        }

        /// <summary>
        /// Selected Income Bar key.
        /// </summary>
        public object SelectedIncomeBarKey
        {
            // The chart passes the clicked item; its position in WeeklyIncomeAmount chooses the
            // matching entry in WeeklyDateTimeInfo, and a value that is not a KeyValuePair<string,
            // decimal> leaves the index at 0.
            set
            {
                if (value != null)
                {
                    int barIndex = 0;
                    if (value is KeyValuePair<string, decimal>)
                    {
                        var key = (KeyValuePair<string, decimal>)value;
                        // IndexOf compares key and amount together and returns the first match, so
                        // two bars with the same label and amount both map to the earlier one.
                        barIndex = PAndLDataModel.WeeklyIncomeAmount.IndexOf(key);
                    }
                    const string category = "1";
                    FirePnLBarClickReportCommand(barIndex, category);
                }
            }
        }

        /// <summary>
        /// Selected Expense Bar key.
        /// </summary>
        public object SelectedExpenseBarKey
        {
            set
            {
                if (value != null)
                {
                    // Works the same way as the income bar but searches WeeklyExpenseAmount and
                    // sends category "2".
                    int barIndex = 0;
                    if (value is KeyValuePair<string, decimal>)
                    {
                        var key = (KeyValuePair<string, decimal>)value;
                        barIndex = PAndLDataModel.WeeklyExpenseAmount.IndexOf(key);
                    }
                    const string category = "2";
                    FirePnLBarClickReportCommand(barIndex, category);
                }
            }
        }

        public object SelectedTrendLineKey
        {
            set
            {
                if (value != null)
                {
                    // Works the same way as the bar setters but searches WeeklyTrendAmount and
                    // sends category "0".
                    int barIndex = 0;
                    if (value is KeyValuePair<string, decimal>)
                    {
                        var key = (KeyValuePair<string, decimal>)value;
                        barIndex = PAndLDataModel.WeeklyTrendAmount.IndexOf(key);
                    }
                    const string category = "0";
                    FirePnLBarClickReportCommand(barIndex, category);
                }
            }
        }

        /// <summary>
        /// Fire PnL Bar click report command.
        /// </summary>
        private void FirePnLBarClickReportCommand(int barIndex, string category)
        {
            // The entry at barIndex becomes the To date; despite its name, endDate holds the From
            // date of the link.
            DateTime rangeDate = PAndLDataModel.WeeklyDateTimeInfo[barIndex];
            // End date.
            DateTime endDate = rangeDate;
            // For custom filters From and To are both the bar's own date; otherwise the range
            // starts one day after the previous bar's date, or, for the first bar, on the first of
            // the bar's month.
            if (!FilterViewSelection.Contains("day")) // should not be custom
            {
                if (barIndex > 0)
                {
                    endDate = PAndLDataModel.WeeklyDateTimeInfo[barIndex - 1].AddDays(1);
                }
                else
                {
                    // Report wants the dates to be begining from the first day of the starting month.
                    endDate = rangeDate.AddDays(0 - (rangeDate.Day - 1));
                }
            }

            // Begin date.
            string beginDate = endDate.ToString("yyyy-MM-dd").Replace("-", "/");

            // Range date.
            string finalDate = rangeDate.ToString("yyyy-MM-dd").Replace("-", "/");

            // Unlike the report command, the bar link always uses Dates=Custom with explicit From
            // and To dates, and Type carries the category passed in by the clicked series.
            string targetCommand = "qbw:pandl_itemized";

            // Build query string
            string queryString = "?Dates=" + "Custom" + "&From=" + beginDate + "&To=" + finalDate + "&Type=" + category;

            targetCommand = targetCommand + queryString;

            // Execute command.
           InsightsRepository.Instance.ExecuteCommand(targetCommand, EventType.GraphBarClicked);
        }
    }
}
