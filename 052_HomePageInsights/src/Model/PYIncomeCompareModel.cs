/*
 * Drives a chart that compares current-year and previous-year income, grouped by month, quarter,
 * week or year. Changing the category or duration filter saves the choice and starts an
 * asynchronous stored-procedure query. SetContinuationTask hands each query's task to one of two
 * data models, and this model listens to their PropertyChanged events. When the data model raises
 * AllDurationData, ProcessTheChartData clears the shared dictionaries and lists,
 * FillIncomeCollections sums rows into label-keyed dictionaries, and RefreshUI rebuilds the views
 * and sets the axis bounds and visibility. Setting a selected bar key or running the launch
 * command opens a report built from the current filters or date range.
 */
using System.Collections.Generic;
using System.ComponentModel;
using ManagedCommon.Commands;
using HomePageInsights.DataAccess;
using HomePageInsights.Resources;
using HomePageInsights.Utils;
using System.Windows.Data;
using System;
using System.Windows;
using System.Windows.Input;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
// using HomePageInsights.Common; (declared nowhere; nothing from it is used)

namespace HomePageInsights.Model
{
    public class PYIncomeCompareModel : BaseModel
    {
        /// <summary>
        /// Both data models are created once with the instance and are never replaced, so the
        /// constructor's event subscriptions stay valid for the model's lifetime.
        /// </summary>
        private PYIncomeCompareDataModel _previousYearCompareDataModel = new PYIncomeCompareDataModel();
        private PYIncomeCompareFilterDataModel _prevYearIncomeCompareFilterDataModel = new PYIncomeCompareFilterDataModel();

        /// <summary>
        /// Each view wraps a list, not a copy of one. RefreshUI swaps in new views over the same
        /// list objects and then raises change notifications, so bindings pick up the refilled
        /// contents.
        /// </summary>
        private CollectionView _incomeAccountTypeView;
        private CollectionView _thisYearIncomeView;
        private CollectionView _preYearIncomeView;
        private CollectionView _IncomeView;
        private bool _isAnyDataPresent;

        /// <summary>
        /// Holds the largest year key found by the latest yearly-comparison pass; the other
        /// groupings leave it unchanged.
        /// </summary>
        private string maxYear = string.Empty;
        public string MaxYear
        {
            get { return maxYear; }
        }
        /// <summary>
        /// Each dictionary maps a bar label (month name, "Quarter n", week number or year) to the
        /// summed TotalIncome of the rows that share that label. _IncomeCollection is filled only
        /// in yearly mode, where it keeps every year's total.
        /// </summary>
        private Dictionary<string, decimal> _thisYearIncomeCollection = new Dictionary<string, decimal>();
        private Dictionary<string, decimal> _preYearIncomeCollection = new Dictionary<string, decimal>();
        private Dictionary<string, decimal> _IncomeCollection = new Dictionary<string, decimal>();

        /// <summary>
        /// The bound list is cleared and refilled in place by ProcessTheChartData, so the view
        /// created over it in the constructor sees the same object.
        /// </summary>
        private List<KeyValuePair<string, decimal>> _thisYearIncomeList = new List<KeyValuePair<string, decimal>>();
        public List<KeyValuePair<string, decimal>> ThisYearIncomeList
        {
            get
            {
                return _thisYearIncomeList;
            }

            set
            {
                _thisYearIncomeList = value;
                NotifyPropertyChanged("ThisYearIncomeList");
            }
        }

        private List<KeyValuePair<string, decimal>> _preYearIncomeList = new List<KeyValuePair<string, decimal>>();
        public List<KeyValuePair<string, decimal>> PreYearIncomeList
        {
            get
            {
                return _preYearIncomeList;
            }

            set
            {
                _preYearIncomeList = value;
                NotifyPropertyChanged("PreYearIncomeView");
            }
        }

        private List<KeyValuePair<string, decimal>> _IncomeList = new List<KeyValuePair<string, decimal>>();
        public List<KeyValuePair<string, decimal>> IncomeList
        {
            get
            {
                return _IncomeList;
            }

            set
            {
                _IncomeList = value;
                NotifyPropertyChanged("IncomeList");
            }
        }

        private string _thisYearIncomeColor = "#0096CA";
        private string _prevYearIncomeColor = "#A3CE00";

        /// <summary>
        /// Cleared at the start of every fill and set only by the weekly grouping, so the other
        /// groupings show no X-axis title.
        /// </summary>
        private string _xAxisTitle = string.Empty;

        private Thickness _dataBarLeftMargine = new Thickness(0, 0, 0, 0);
        private Thickness _dataBarRightMargine = new Thickness(0, 0, 0, 0);

        /// <summary>
        /// Set by FillIncomeCollections for each grouping and read back in upper case through
        /// CurrentYearText and PrevYearText.
        /// </summary>
        private string _currentYearText = string.Empty;
        private string _prevYearText = string.Empty;

        /// <summary>
        /// The event handler is removed before it is added, so each data model holds this handler
        /// once.
        /// </summary>
        public PYIncomeCompareModel()
        {
            _ILaunchPYICReportCommand = new DelegateCommand<object>(LaunchPYICReportCommandExecuted);
            // The duration options are the keys of the repository's duration dictionary.
            // SelectedDurationFilter and the report calls map those keys back to enum values.
            _durationfilterOptionList = new ListCollectionView(InsightsRepository.Instance.DurationGroupByFilterDictionary.Keys.ToList());
            _incomeAccountTypeView = new ListCollectionView(PYIncomeCompareFilterDataModel.KeyList);
            _thisYearIncomeView = new ListCollectionView(ThisYearIncomeList);
            _preYearIncomeView = new ListCollectionView(PreYearIncomeList);
            _IncomeView = new ListCollectionView(IncomeList);
            PYIncomeCompareDataModel.PropertyChanged -= PYIncomeCompareModelOnPropertyChanged;
            PYIncomeCompareFilterDataModel.PropertyChanged -= PYIncomeCompareModelOnPropertyChanged;
            PYIncomeCompareDataModel.PropertyChanged += PYIncomeCompareModelOnPropertyChanged;
            PYIncomeCompareFilterDataModel.PropertyChanged += PYIncomeCompareModelOnPropertyChanged;
            _isAnyDataPresent = false;
        }

        /// <summary>
        /// Routes change notices from both data models. List changes are re-raised under this
        /// model's view names, the data-present flag is copied, and new AllDurationData triggers a
        /// full chart rebuild.
        /// </summary>
        private void PYIncomeCompareModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            switch (propertyChangedEventArgs.PropertyName)
            {
                case "IncomeAccountTypeList":
                    NotifyPropertyChanged("IncomeAccountTypeView");
                    break;
                case "ThisYearIncomeView":
                    NotifyPropertyChanged("ThisYearIncomeView");
                    break;
                case "PreYearIncomeView":
                    NotifyPropertyChanged("PreYearIncomeView");
                    break;
                case "IsAnyDataPresent":
                    // Copied here because RefreshUI uses it to tell an all-zero result apart from
                    // no data at all.
                    _isAnyDataPresent = PYIncomeCompareDataModel.IsAnyDataPresent;
                    break;
                case "AllDurationData":
                    ProcessTheChartData();
                    break;
                case "FinishedLoading":
                    FinishedLoading();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Resets margins and every dictionary and list before filling, so nothing from an earlier
        /// filter combination survives. The dictionaries are then copied entry by entry into the
        /// bound lists, and RefreshUI runs last so the views and axis see the new values.
        /// </summary>
        private void ProcessTheChartData()
        {
            DataBarLeftMargine = new Thickness(0, 0, 0, 0);
            DataBarRightMargine = new Thickness(0, 0, 0, 0);
            _thisYearIncomeCollection.Clear();
            _preYearIncomeCollection.Clear();
            _IncomeCollection.Clear();
            _thisYearIncomeList.Clear();
            _preYearIncomeList.Clear();
            _IncomeList.Clear();

            FillIncomeCollections(PYIncomeCompareDataModel.AllDurationData);

            foreach (KeyValuePair<string, decimal> arAgingKeyValue in _thisYearIncomeCollection)
            {
                _thisYearIncomeList.Add(arAgingKeyValue);
            }
            foreach (KeyValuePair<string, decimal> arAgingKeyValue in _preYearIncomeCollection)
            {
                _preYearIncomeList.Add(arAgingKeyValue);
            }
            foreach (KeyValuePair<string, decimal> arAgingKeyValue in _IncomeCollection)
            {
                _IncomeList.Add(arAgingKeyValue);
            }
            RefreshUI();
        }

        public string ThisYearIncomeColor
        {
            get { return _thisYearIncomeColor; }
        }

        public string PrevYearIncomeColor
        {
            get { return _prevYearIncomeColor; }
        }

        public string XAxisTitle
        {
            get { return _xAxisTitle; }
            set
            {
                if (_xAxisTitle != value)
                {
                    _xAxisTitle = value;
                    NotifyPropertyChanged("XAxisTitle");
                }
            }
        }

        /// <summary>
        /// Reading this property also writes StaticConstants.CarouselScaleMultiplier, using the
        /// multiplier GetMultiplier returns for the current axis span (MaxValue minus MinValue).
        /// Any multiplier other than 1 is formatted with en-US grouping, so 1000 becomes "1,000"
        /// whatever the machine culture is.
        /// </summary>
        public string YAxisTitle
        {
            get
            {
                decimal multiplier = StaticConstants.CarouselScaleMultiplier = 
                    GetMultiplier(_maxVal - _minVal);
                if (multiplier != 1)
                {
                    return string.Format(DisplayStringResources.GraphsAmountMultiplierText,
                        multiplier.ToString("N0", new CultureInfo("en-US")));
                }
                return string.Empty;
            }
        }

        public CollectionView IncomeAccountTypeView
        {
            get
            {
                return _incomeAccountTypeView;
            }
        }

        public CollectionView ThisYearIncomeView
        {
            get
            {
                return _thisYearIncomeView;
            }
        }

        public CollectionView PreYearIncomeView
        {
            get
            {
                return _preYearIncomeView;
            }
        }

        public CollectionView IncomeView
        {
            get
            {
                return _IncomeView;
            }
        }

        private CollectionView _durationfilterOptionList;
        public CollectionView DurationFilterOptionList
        {
            get { return _durationfilterOptionList; }
            set { _durationfilterOptionList = value; NotifyPropertyChanged("DurationFilterOptionList"); }
        }


        /// <summary>
        /// A value equal to the current one does nothing. Any other value is stored, with an empty
        /// string stored as "All". The choice is tracked and saved to user preferences, and a
        /// single-query list is built with parameters in the order category, then duration. The
        /// dirty and refresh-in-progress flags are set before LoadDataAsync starts, and the chart
        /// is redrawn later, when the data model raises AllDurationData.
        /// </summary>
        private string _selectedCategoryFilter;
        public string SelectedCategoryFilter
        {
            get
            {
                return _selectedCategoryFilter;
            }
            set
            {
                if (value != _selectedCategoryFilter)
                {
                    _selectedCategoryFilter = value == string.Empty ? "All" : value;
                    InsightsRepository.Instance.TrackCarouselFilterChanged(_selectedCategoryFilter);
                    QBProxy.WriteUserDBPreferences(StaticConstants.InsightPYCategoryGroupByFilterProperty, _selectedCategoryFilter);

                    List<QueryItem> queryList = new List<QueryItem>() { new QueryItem(InsightsQueryView.InsightsPYIncomeCompareStoredProc) };
                    List<string> queryParams = new List<String> { _selectedCategoryFilter, _selectedDurationFilter };
                    queryList[0].SetQueryParams(queryParams);
                    IncomeAccountTypeView.Refresh();
                    ThisYearIncomeView.Refresh();
                    PreYearIncomeView.Refresh();
                    IsDirtyWidget = true;
                    InsightsRepository.Instance.IsRefreshInProgress = true;
                    InsightsRepository.Instance.LoadDataAsync(queryList);
                    NotifyPropertyChanged("SelectedCategoryFilter");
                }
            }
        }

        /// <summary>
        /// Mirrors SelectedCategoryFilter. An empty value becomes the first key of the duration
        /// dictionary, and the query takes the same category-then-duration parameter order.
        /// </summary>
        private string _selectedDurationFilter;
        public string SelectedDurationFilter
        {
            get
            {
                return _selectedDurationFilter;
            }
            set
            {
                if (value != _selectedDurationFilter)
                {
                    // Keys.First() needs at least one entry in the duration dictionary.
                    _selectedDurationFilter = value == string.Empty ? InsightsRepository.Instance.DurationGroupByFilterDictionary.Keys.First() : value;
                    InsightsRepository.Instance.TrackCarouselFilterChanged(_selectedDurationFilter);
                    QBProxy.WriteUserDBPreferences(StaticConstants.InsightPYDurationGroupByFilterProperty, _selectedDurationFilter);

                    List<QueryItem> queryList = new List<QueryItem>() { new QueryItem(InsightsQueryView.InsightsPYIncomeCompareStoredProc) };
                    List<string> queryParams = new List<String> { _selectedCategoryFilter, _selectedDurationFilter };
                    queryList[0].SetQueryParams(queryParams);
                    IncomeAccountTypeView.Refresh();
                    ThisYearIncomeView.Refresh();
                    PreYearIncomeView.Refresh();
                    IsDirtyWidget = true;
                    InsightsRepository.Instance.IsRefreshInProgress = true;
                    InsightsRepository.Instance.LoadDataAsync(queryList);
                    NotifyPropertyChanged("SelectedDurationFilter");
                }
            }
        }

        /// <summary>
        /// Sums the loaded rows into the label-keyed dictionaries for the selected duration
        /// grouping, and sets the year labels, the X-axis title and the StartDate/EndDate range
        /// used by the report command. _selectedDurationFilter is compared with the key of each
        /// grouping's enum value in turn, and the first match wins. A filter that matches none
        /// leaves the dictionaries empty.
        /// </summary>
        private void FillIncomeCollections(List<PYIncomeCompareChartData> allDurationData)
        {
            XAxisTitle = string.Empty;
            string keyPrefix = string.Empty;
            string dataKey = string.Empty;
            var fiscalStartMonth = InsightsRepository.Instance.FiscalStartMonth;

            DateTime today;
            // If Today does not parse, TryParse leaves today at DateTime's default value, and the
            // year arithmetic below uses year 1.
            DateTime.TryParse(InsightsRepository.Instance.Today, out today);
            IsYearlySelected = false;
            // The range is the earliest StartDate and latest EndDate, formatted year/month/day
            // with slashes. Min and Max need a non-empty row list.
            StartDate = allDurationData.Min(x => x.StartDate).ToString("yyyy-MM-dd").Replace("-", "/");
            EndDate = allDurationData.Max(x => x.EndDate).ToString("yyyy-MM-dd").Replace("-", "/");
            List<PYIncomeCompareChartData> result = new List<PYIncomeCompareChartData>();
            List<PYIncomeCompareChartData> preresult = new List<PYIncomeCompareChartData>();

            // Rows arrive in pairs: each even index is a current-year row and the following odd
            // index is the matching previous-year row. With an odd row count the unpaired last row
            // is not split into either list.
            for (int i = 0; i + 1 < allDurationData.Count; i += 2)
            {
                result.Add(allDurationData[i]);
                preresult.Add(allDurationData[i + 1]);
            }

            // Each First() call needs the duration dictionary to hold an entry for the enum value
            // being tested.
            if (InsightsRepository.Instance.DurationGroupByFilterDictionary.Where(Key => Key.Value == DurationGroupByFilterEnum.Group_By_Month_Comparison).First().Key.ToString() == _selectedDurationFilter)
            {
                keyPrefix = string.Empty;
                var year = today.Year;
                // A fiscal year that does not start in January is named after the following
                // calendar year once today reaches its start month. With fiscalStartMonth 7, a
                // today in month 9 moves year up by one, while month 3 keeps it. Substring(2)
                // keeps the last two digits of a four-digit year.
                if (fiscalStartMonth != 1 && today.Month >= fiscalStartMonth)
                    year++;
                _currentYearText = "FY " + year.ToString().Substring(2);
                _prevYearText = "FY " + (year - 1).ToString().Substring(2);

                foreach (PYIncomeCompareChartData incomeData in result)
                {
                    // The key is the abbreviated month name of StartDate in the current culture,
                    // so rows in the same month add into one bar.
                    dataKey = keyPrefix + incomeData.StartDate.ToString("MMM");
                    if (!_thisYearIncomeCollection.ContainsKey(dataKey))
                        _thisYearIncomeCollection.Add(dataKey, 0);

                    _thisYearIncomeCollection[dataKey] += incomeData.TotalIncome;
                }

                foreach (PYIncomeCompareChartData incomeData in preresult)
                {
                    dataKey = keyPrefix + incomeData.StartDate.ToString("MMM");
                    if (!_preYearIncomeCollection.ContainsKey(dataKey))
                        _preYearIncomeCollection.Add(dataKey, 0);

                    _preYearIncomeCollection[dataKey] += incomeData.TotalIncome;
                }
            }
            else if (InsightsRepository.Instance.DurationGroupByFilterDictionary.Where(Key => Key.Value == DurationGroupByFilterEnum.Group_By_Quarter_Comparison).First().Key.ToString() == _selectedDurationFilter)
            {
                keyPrefix = "Quarter ";
                var year = today.Year;
                if (fiscalStartMonth != 1 && today.Month >= fiscalStartMonth)
                    year++;
                _currentYearText = "FY " + year.ToString().Substring(2);
                _prevYearText = "FY " + (year - 1).ToString().Substring(2);

                foreach (PYIncomeCompareChartData incomeData in result)
                {

                    // Converts a calendar month into its position in the fiscal year, counting
                    // from 1. With fiscalStartMonth 4: month 2 gives 2 + (12 - 4) + 1 = 11, month
                    // 7 gives 7 - 4 + 1 = 4, and month 4 gives 1.
                    int monthDifference = 0;
                    if (incomeData.StartDate.Month < fiscalStartMonth)
                    {
                        monthDifference = incomeData.StartDate.Month + (12 - fiscalStartMonth) + 1;
                    }
                    else if (incomeData.StartDate.Month > fiscalStartMonth)
                    {
                        monthDifference = incomeData.StartDate.Month - fiscalStartMonth + 1;
                    }
                    else monthDifference = 1;

                    // Maps fiscal positions 1-3, 4-6, 7-9 and 10-12 to quarters 1 to 4. Position
                    // 11 gives floor(13 / 3) = 4, and position 4 gives floor(6 / 3) = 2.
                    int quarterNumber = (int)Math.Floor(((decimal)monthDifference + 2) / 3);

                    dataKey = keyPrefix + quarterNumber;
                    if (!_thisYearIncomeCollection.ContainsKey(dataKey))
                        _thisYearIncomeCollection.Add(dataKey, 0);

                    _thisYearIncomeCollection[dataKey] += incomeData.TotalIncome;
                }

                foreach (PYIncomeCompareChartData incomeData in preresult)
                {

                    // Same fiscal-month and quarter mapping as the current-year loop above,
                    // applied to the previous-year rows.
                    int monthDifference = 0;
                    if (incomeData.StartDate.Month < fiscalStartMonth)
                    {
                        monthDifference = incomeData.StartDate.Month + (12 - fiscalStartMonth) + 1;
                    }
                    else if (incomeData.StartDate.Month > fiscalStartMonth)
                    {
                        monthDifference = incomeData.StartDate.Month - fiscalStartMonth + 1;
                    }
                    else monthDifference = 1;

                    int quarterNumber = (int)Math.Floor(((decimal)monthDifference + 2) / 3);

                    dataKey = keyPrefix + quarterNumber;
                    if (!_preYearIncomeCollection.ContainsKey(dataKey))
                        _preYearIncomeCollection.Add(dataKey, 0);

                    _preYearIncomeCollection[dataKey] += incomeData.TotalIncome;
                }
            }

            else if (InsightsRepository.Instance.DurationGroupByFilterDictionary.Where(Key => Key.Value == DurationGroupByFilterEnum.Group_By_Week_Comparison).First().Key.ToString() == _selectedDurationFilter)
            {
                // keyPrefix is still empty here, so week keys are plain numbers. The quarter is
                // computed from today, not from the rows, and is used only in the labels and the
                // X-axis title.
                dataKey = string.Empty;
                int keyNumber = 1;
                int monthDifference = 0;
                if (today.Month < fiscalStartMonth)
                {
                    monthDifference = today.Month + (12 - fiscalStartMonth) + 1;
                }
                else if (today.Month > fiscalStartMonth)
                {
                    monthDifference = today.Month - fiscalStartMonth + 1;
                }
                else monthDifference = 1;

                int quarterNumber = (int)Math.Floor(((decimal)monthDifference + 2) / 3);
                var year = today.Year;
                if (fiscalStartMonth != 1 && today.Month >= fiscalStartMonth)
                    year++;

                _currentYearText = DisplayStringResources.PYQuarterlyTextPrefix  + quarterNumber.ToString() + " Weekly (FY " + year.ToString().Substring(2)+")";
                _prevYearText = DisplayStringResources.PYQuarterlyTextPrefix + quarterNumber.ToString() + " Weekly (FY " + (year-1).ToString().Substring(2)+")";

                XAxisTitle = DisplayStringResources.PYQuarterlyTextPrefix + quarterNumber.ToString()+ " WEEKLY";
                // Rows are numbered 1, 2, 3… in StartDate order. Each row gets its own key, so
                // each row becomes one bar. The previous-year rows are numbered again from 1,
                // which lines them up with the current-year weeks by position.
                foreach (PYIncomeCompareChartData incomeData in result.OrderBy(x => x.StartDate))
                {
                    dataKey = keyPrefix + keyNumber.ToString();
                    keyNumber++;
                    if (!_thisYearIncomeCollection.ContainsKey(dataKey))
                        _thisYearIncomeCollection.Add(dataKey, 0);

                    _thisYearIncomeCollection[dataKey] += incomeData.TotalIncome;
                }
                keyNumber = 1;
                foreach (PYIncomeCompareChartData incomeData in preresult.OrderBy(x => x.StartDate))
                {
                    dataKey = keyPrefix + keyNumber.ToString();
                    keyNumber++;
                    if (!_preYearIncomeCollection.ContainsKey(dataKey))
                        _preYearIncomeCollection.Add(dataKey, 0);

                    _preYearIncomeCollection[dataKey] += incomeData.TotalIncome;
                }
            }
            else if (InsightsRepository.Instance.DurationGroupByFilterDictionary.Where(Key => Key.Value == DurationGroupByFilterEnum.Group_By_Year_Comparison).First().Key.ToString() == _selectedDurationFilter)
            {
                // The yearly grouping ignores the even/odd pairing and sums all rows by the year
                // of their EndDate. Locale code 2 selects the Financial wording; every other code
                // selects the Fiscal wording.
                keyPrefix = string.Empty;
                IsYearlySelected = true;
                if (QBProxy.GetLocale() == 2)
                {
                    _currentYearText = string.Format(DisplayStringResources.PYCurrentYearText, DisplayStringResources.FinancialString);
                }
                else
                {
                    _currentYearText = string.Format(DisplayStringResources.PYCurrentYearText, DisplayStringResources.FiscalString);
                }
                if (QBProxy.GetLocale() == 2)
                {
                    _prevYearText = string.Format(DisplayStringResources.PYPrevYearTest, DisplayStringResources.FinancialString);
                }
                else
                {
                    _prevYearText = string.Format(DisplayStringResources.PYPrevYearTest, DisplayStringResources.FiscalString);
                }

                // The list is sorted by EndDate year before summing, and rows whose StartDate
                // equals their EndDate are skipped.
                allDurationData = allDurationData.OrderBy(x => x.EndDate.Year).ToList();
                foreach (PYIncomeCompareChartData incomeData in allDurationData)
                {
                    if(incomeData.StartDate != incomeData.EndDate)
                    {
                        dataKey = keyPrefix + incomeData.EndDate.Year.ToString();
                        if (!_thisYearIncomeCollection.ContainsKey(dataKey))
                            _thisYearIncomeCollection.Add(dataKey, 0);

                        _thisYearIncomeCollection[dataKey] += incomeData.TotalIncome;
                    }
                }
                // Keys are compared as strings, which for four-digit years gives numeric order.
                // The dictionary must not be empty here.
                maxYear = _thisYearIncomeCollection.Max(x => x.Key);
                // _IncomeCollection keeps a reference to the full yearly dictionary. The next two
                // lines build new dictionaries, so reassigning _thisYearIncomeCollection does not
                // alter it.
                _IncomeCollection = _thisYearIncomeCollection;
                _preYearIncomeCollection = _thisYearIncomeCollection.Where(x => x.Key != maxYear.ToString()).ToDictionary(i => i.Key, i => i.Value);
                _thisYearIncomeCollection = _thisYearIncomeCollection.Where(x => x.Key == maxYear.ToString()).ToDictionary(i => i.Key, i => i.Value);

                // Pads each side with zeros for the other side's years, so both series share every
                // key. With totals A:100, B:200 and C:50, where C is the largest year, the current
                // series becomes {A:0, B:0, C:50} and the previous series becomes {A:100, B:200,
                // C:0}.
                foreach (KeyValuePair<string, decimal> kvp in _preYearIncomeCollection)
                {
                    _thisYearIncomeCollection.Add(kvp.Key, 0);
                }
                _preYearIncomeCollection.Add(maxYear.ToString(), 0);

                // Each dictionary is rebuilt in ascending key order, so ProcessTheChartData copies
                // the bars out oldest year first.
                _preYearIncomeCollection = _preYearIncomeCollection.OrderBy(x => x.Key).ToDictionary(i => i.Key, i => i.Value);
                _thisYearIncomeCollection = _thisYearIncomeCollection.OrderBy(x => x.Key).ToDictionary(i => i.Key, i => i.Value);
                _IncomeCollection = _IncomeCollection.OrderBy(x => x.Key).ToDictionary(i => i.Key, i => i.Value);
            }
        }

        /// <summary>
        /// Swaps in new views over the current lists and raises notifications for the labels,
        /// views, margins and category. Then it picks one of three axis states: real data, data
        /// present but every total zero, or nothing to show (chart collapsed).
        /// </summary>
        public void RefreshUI()
        {
            _incomeAccountTypeView = new ListCollectionView(PYIncomeCompareFilterDataModel.KeyList);
            _thisYearIncomeView = new ListCollectionView(ThisYearIncomeList);
            _preYearIncomeView = new ListCollectionView(PreYearIncomeList);
            _IncomeView = new ListCollectionView(IncomeList);
            NotifyPropertyChanged("CurrentYearText");
            NotifyPropertyChanged("PrevYearText");
            NotifyPropertyChanged("ThisYearIncomeView");
            NotifyPropertyChanged("PreYearIncomeView");
            NotifyPropertyChanged("IncomeView");
            NotifyPropertyChanged("DataBarRightMargine");
            NotifyPropertyChanged("DataBarLeftMargine");
            NotifyPropertyChanged("SelectedCategoryFilter");

            if (_thisYearIncomeCollection.Where(x => x.Value != 0).Count() > 0 ||
                _preYearIncomeCollection.Where(x => x.Value != 0).Count() > 0)
            {
                IsVisible = Visibility.Visible;
                // Real data takes the interval of a first load (0), not the 0.25 an all-zero load left.
                IntervalY = 0;
                // The axis always includes zero, and 1/25 of the span is added above the top
                // value. With values -200 and 500, MinValue is -200, MaxValue is 500 + 700 / 25 =
                // 528. With values 100 and 400, MinValue becomes 0 and MaxValue is 400 + 400 / 25
                // = 416.
                decimal tempMin = Math.Min(_thisYearIncomeCollection.Min(x => x.Value), _preYearIncomeCollection.Min(x => x.Value));
                decimal tempMax = Math.Max(_thisYearIncomeCollection.Max(x => x.Value), _preYearIncomeCollection.Max(x => x.Value));
                MinValue = tempMin > 0 ? 0 : tempMin;
                MaxValue = tempMax < 0 ? 0 : tempMax;
                MaxValue = MaxValue + (MaxValue - MinValue) / 25;
            }

            else if (_isAnyDataPresent)
            {
                // A fixed axis for results whose totals are all zero, so the chart still shows a
                // labelled zero line. The 0.25 interval makes GraphYScaleNumberFormat show two
                // decimals.
                MinValue = -0.5M;
                MaxValue = 0.54M;
                IntervalY = 0.25M;
                IsVisible = Visibility.Visible;
            }

            else
            {
                MinValue = 0;
                MaxValue = 0;
                IsVisible = Visibility.Collapsed;

            }
        }

        /// <summary>
        /// Also read by YAxisTitle, whose multiplier comes from the difference between _maxVal and
        /// _minVal.
        /// </summary>
        private decimal _minVal;
        public decimal MinValue
        {
            get { return _minVal; }
            set { _minVal = value; NotifyPropertyChanged("MinValue"); }
        }

        private decimal _maxVal;
        public decimal MaxValue
        {
            get { return _maxVal; }
            set { _maxVal = value; NotifyPropertyChanged("MaxValue"); }
        }

        /// <summary>
        /// Intervals below 1 (0.25 for the fixed zero-data axis, 0 for real data) take two decimals,
        /// which the zero-data axis needs to label its steps.
        /// </summary>
        public string GraphYScaleNumberFormat
        {
            get
            {
                if (IntervalY < 1)
                {
                    return "{}{0:#,#0.00}";
                }
                else
                {
                    return "{}{0:#,#0}";
                }
            }
        }

        private decimal _intervalY;
        public decimal IntervalY
        {
            get
            {
                return _intervalY;
            }
            set
            {
                _intervalY = value;
                NotifyPropertyChanged("IntervalY");
            }
        }

        /// <summary>
        /// Returns the year of the repository's Today. An unparsable value gives DateTime's default
        /// year, "1".
        /// </summary>
        public string CurrentYear
        {
            get
            {
                DateTime today;
                DateTime.TryParse(InsightsRepository.Instance.Today, out today);
                return today.Year.ToString();
            }
        }

        private Visibility _isVisible;
        public Visibility IsVisible
        {
            get { return _isVisible; }
            set { _isVisible = value; NotifyPropertyChanged("IsVisible"); }
        }
        /// <summary>
        /// Set by FillIncomeCollections from the loaded rows, and used by
        /// LaunchPYICReportCommandExecuted as the report's From and To values.
        /// </summary>
        public string StartDate { get; set; }
        public string EndDate { get; set; }



        public Thickness DataBarLeftMargine
        {
            get { return _dataBarLeftMargine; }
            set { _dataBarLeftMargine = value; NotifyPropertyChanged("DataBarLeftMargine"); }
        }

        public Thickness DataBarRightMargine
        {
            get { return _dataBarRightMargine; }
            set { _dataBarRightMargine = value; NotifyPropertyChanged("DataBarRightMargine"); }
        }
        /// <summary>
        /// FillIncomeCollections sets this false on every pass and true only in yearly mode. Every
        /// set, true or false, resets both bar margins to zero thickness.
        /// </summary>
        private bool _isYearlySelected;
        public bool IsYearlySelected
        {
            get
            {
                return _isYearlySelected;
            }
            set
            {
                _isYearlySelected = value;
                DataBarRightMargine = new Thickness(0, 0, 0, 0);
                DataBarLeftMargine = new Thickness(0, 0, 0, 0);
            }
        }

        /// <summary>
        /// The getter returns the stored text in upper case. The setter stores it unchanged and
        /// notifies.
        /// </summary>
        public string CurrentYearText
        {
            get
            {
                return _currentYearText.ToUpper();
            }
            set
            {
                _currentYearText = value;
                NotifyPropertyChanged("CurrentYearText");
            }
        }

        public string PrevYearText
        {
            get
            {
                return _prevYearText.ToUpper();
            }
            set
            {
                _prevYearText = value;
                NotifyPropertyChanged("PrevYearText");
            }
        }
        /// <summary>
        /// Loads the saved filter choices straight into the backing fields, bypassing the setters,
        /// so no tracking, saving or query happens here. An empty category preference becomes
        /// "All", and an empty duration preference becomes the key of the year-comparison entry.
        /// </summary>
        public void Initialize()
        {
            var tmpSelectedCategoryFilter = QBProxy.ReadUserDBPreferences(StaticConstants.InsightPYCategoryGroupByFilterProperty);
            _selectedCategoryFilter = tmpSelectedCategoryFilter == string.Empty ? "All" : tmpSelectedCategoryFilter;

            var tmpSelectedDurationFilter = QBProxy.ReadUserDBPreferences(StaticConstants.InsightPYDurationGroupByFilterProperty);
            _selectedDurationFilter = tmpSelectedDurationFilter == string.Empty
                ? InsightsRepository.Instance.DurationGroupByFilterDictionary.Where(Key => Key.Value == DurationGroupByFilterEnum.Group_By_Year_Comparison).First().Key.ToString() : tmpSelectedDurationFilter;
        }

        /// <summary>
        /// Clears both data models and every shared dictionary and list, zeroes the axis bounds and
        /// margins, and resets the data-present flag. The views are not rebuilt; they keep wrapping
        /// the now-empty lists.
        /// </summary>
        public void CleanUp()
        {
            PYIncomeCompareDataModel.CleanUp();
            PYIncomeCompareFilterDataModel.CleanUp();
            DurationFilterOptionList.Refresh();
            ThisYearIncomeView.Refresh();
            PreYearIncomeView.Refresh();
            _thisYearIncomeCollection.Clear();
            _preYearIncomeCollection.Clear();
            _IncomeCollection.Clear();
            _thisYearIncomeList.Clear();
            _preYearIncomeList.Clear();
            _IncomeList.Clear();
            MaxValue = 0;
            MinValue = 0;
            DataBarLeftMargine = new Thickness(0);
            DataBarRightMargine = new Thickness(0);
            _isAnyDataPresent = false;
        }

        public PYIncomeCompareDataModel PYIncomeCompareDataModel
        {
            get
            {
                return _previousYearCompareDataModel;
            }
        }

        public PYIncomeCompareFilterDataModel PYIncomeCompareFilterDataModel
        {
            get
            {
                return _prevYearIncomeCompareFilterDataModel;
            }
        }

        /// <summary>
        /// Routes a query and its task by QueryView. The income-compare stored procedure goes to
        /// the chart data model, and the income filter query goes to the filter model. Each model
        /// gets the task and registers its GetData as the success handler. Any other query view is
        /// ignored.
        /// </summary>
        public void SetContinuationTask(KeyValuePair<QueryItem, Task<System.Data.IDataReader>> queryKeyValuePair)
        {
            switch (queryKeyValuePair.Key.QueryView)
            {
                case InsightsQueryView.InsightsPYIncomeCompareStoredProc:
                    {
                        _previousYearCompareDataModel.SetTask(queryKeyValuePair);
                        InsightsRepository.Instance.RegisterSucceededHandler(queryKeyValuePair.Key, queryKeyValuePair.Value, _previousYearCompareDataModel.GetData);
                    }
                    break;
                case InsightsQueryView.InsightsPYIncomeFilter:
                    {
                        _prevYearIncomeCompareFilterDataModel.SetTask(queryKeyValuePair);
                        InsightsRepository.Instance.RegisterSucceededHandler(queryKeyValuePair.Key, queryKeyValuePair.Value, _prevYearIncomeCompareFilterDataModel.GetData);
                    }
                    break;
            }
        }

        public string PreviousYearCompareHeading
        {
            get { return DisplayStringResources.PreviousYearCompareLabelText; }
        }
        /// <summary>
        /// Write-only. The value must be a KeyValuePair&lt;string, decimal&gt;; null does nothing.
        /// The bar's position in ThisYearIncomeList is sent as a string, except in yearly mode,
        /// where 5 is always sent. The duration key must exist in the duration dictionary, and the
        /// category key must exist in IncomeAccountTypeList. An "All" category maps to -1 before
        /// both are converted to integers for the report call.
        /// </summary>
        public object SelectedThisYearIncomeBarKey
        {
            set
            {
                if (value != null)
                {
                    KeyValuePair<string, decimal> barData = (KeyValuePair<string, decimal>)value;

                    // FindIndex returns -1 when no bar has the key.
                    int selectedBarIndex = ThisYearIncomeList.FindIndex(x => x.Key == barData.Key);
                    if (InsightsRepository.Instance.DurationGroupByFilterDictionary.Where(Key => Key.Value == DurationGroupByFilterEnum.Group_By_Year_Comparison).First().Key.ToString() == _selectedDurationFilter)
                    {
                        selectedBarIndex = 5;
                    }
                    DurationGroupByFilterEnum filterDateCollector = InsightsRepository.Instance.DurationGroupByFilterDictionary[SelectedDurationFilter];
                    String selectedCategory = PYIncomeCompareFilterDataModel.IncomeAccountTypeList[SelectedCategoryFilter];
                    if (selectedCategory == "All")
                    {
                        selectedCategory = "-1";
                    }
                    QBProxy.LaunchCustomizedReport(ReportingShortcutID.kQBInsightsPreviousyearIncomeCompareReport, (int)ReportType.kTableReport, Convert.ToInt32(filterDateCollector), Convert.ToInt32(selectedCategory), selectedBarIndex.ToString());
                }
            }
        }
        /// <summary>
        /// Like the current-year setter, but outside yearly mode the bar position is offset by 15,
        /// so position 2 is sent as 17. A category missing from IncomeAccountTypeList falls back to
        /// "All", which then becomes -1.
        /// </summary>
        public object SelectedPreYearIncomeBarKey
        {
            set
            {
                if (value != null)
                {
                    KeyValuePair<string, decimal> barData = (KeyValuePair<string, decimal>)value;

                    int selectedBarIndex = PreYearIncomeList.FindIndex(x => x.Key == barData.Key);
                    if (InsightsRepository.Instance.DurationGroupByFilterDictionary.Where(Key => Key.Value == DurationGroupByFilterEnum.Group_By_Year_Comparison).First().Key.ToString() != _selectedDurationFilter)
                    {
                        selectedBarIndex += 15;
                    }
                    DurationGroupByFilterEnum filterDateCollector = InsightsRepository.Instance.DurationGroupByFilterDictionary[SelectedDurationFilter];

                    String selectedCategory = "All";
                    if (PYIncomeCompareFilterDataModel.IncomeAccountTypeList.Keys.Contains(SelectedCategoryFilter))
                        selectedCategory = PYIncomeCompareFilterDataModel.IncomeAccountTypeList[SelectedCategoryFilter];

                    if (selectedCategory == "All")
                    {
                        selectedCategory = "-1";
                    }
                    QBProxy.LaunchCustomizedReport(ReportingShortcutID.kQBInsightsPreviousyearIncomeCompareReport, (int)ReportType.kTableReport, Convert.ToInt32(filterDateCollector), Convert.ToInt32(selectedCategory), selectedBarIndex.ToString());
                }
            }
        }

        private ICommand _ILaunchPYICReportCommand;
        public ICommand LaunchPYICReportCommand
        {
            get
            {
                return _ILaunchPYICReportCommand;
            }
        }
        /// <summary>
        /// Opens the custom detail report for the loaded range by appending From and To query
        /// parameters, formatted year/month/day with slashes, to the report address. It runs the
        /// result through the repository as a global graph click.
        /// </summary>
        private void LaunchPYICReportCommandExecuted(object o)
        {
            string reportURL = "qbw:rpt_custom_detail";

            DurationGroupByFilterEnum filterDateCollector = InsightsRepository.Instance.DurationGroupByFilterDictionary[SelectedDurationFilter];

            string queryString = $"?From={StartDate}&To={EndDate}";

            reportURL += queryString;
            InsightsRepository.Instance.ExecuteCommand(reportURL, EventType.GraphGlobalClicked);
        }
    }
}
