/*
 * Builds the data behind a chart that compares expenses in the current period with the same period
 * a year earlier, and launches drill-down reports from it. Two child models, one for the
 * comparison data and one for the account-type filter, receive query tasks through
 * SetContinuationTask. Their PropertyChanged events pass through
 * PYExpenseCompareModelOnPropertyChanged. When AllDurationData changes, ProcessTheChartData clears
 * the buckets, FillExpenseCollections sums rows into month, quarter, week or year keys, and
 * RefreshUI rebuilds the collection views and the y-axis range. Initialize seeds both filters from
 * stored preferences, and the fill and report-launch code compares against and indexes by those
 * values. Changing either filter saves it and starts an async reload of the comparison query with
 * both filters as parameters.
 */
using HomePageInsights.DataAccess;
using HomePageInsights.Resources;
using HomePageInsights.Utils;
using ManagedCommon.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace HomePageInsights.Model
{
    /// <summary>
    /// View model for the prior-year expense comparison chart. Bucket dictionaries are rebuilt on
    /// every data change, while the three lists are cleared and refilled in place, so the list
    /// instances stay the same and RefreshUI only has to wrap them in new views.
    /// </summary>
    public class PYExpenseCompareModel : BaseModel
    {
        private PYExpenseCompareDataModel _previousYearExpenseCompareDataModel = new PYExpenseCompareDataModel();
        private PYExpenseCompareFilterDataModel _prevYearExpenseCompareFilterDataModel = new PYExpenseCompareFilterDataModel();
        private CollectionView _expenseAccountTypeView;
        private CollectionView _thisYearExpenseView;
        private CollectionView _prevYearExpenseView;
        private CollectionView _ExpenseView;
        /// <summary>
        /// Bucket dictionaries keyed by label (month abbreviation, "Quarter n", week number or
        /// year), each holding the summed TotalExpense. _ExpenseCollection is filled only in
        /// year-comparison mode.
        /// </summary>
        private Dictionary<String, decimal> _thisYearExpenseCollection = new Dictionary<string, decimal>();
        private Dictionary<String, decimal> _prevYearExpenseCollection = new Dictionary<string, decimal>();
        private Dictionary<String, decimal> _ExpenseCollection = new Dictionary<string, decimal>();
        /// <summary>
        /// Snapshot lists of the dictionaries taken in enumeration order. They are the item sources
        /// of the chart views, and a bar's position in them becomes the report mode when the bar is
        /// clicked.
        /// </summary>
        private List<KeyValuePair<String, decimal>> _thisYearExpenseList = new List<KeyValuePair<string, decimal>>();
        private List<KeyValuePair<String, decimal>> _prevYearExpenseList = new List<KeyValuePair<string, decimal>>();
        private List<KeyValuePair<String, decimal>> _ExpenseList = new List<KeyValuePair<string, decimal>>();
        /// <summary>
        /// Largest year key, picked by string comparison, which orders four-digit years
        /// numerically. It stays empty until year-comparison data has been filled.
        /// </summary>
        private string maxYear = string.Empty;
        /// <summary>
        /// Copied from the data model's flag. It decides whether all-zero totals still show the
        /// chart with a fixed small range or collapse it.
        /// </summary>
        private bool _isAnyDataPresent;
        private Visibility _isVisible;
        private const string _thisYearExpenseColor = "#0096CA";
        private const string _prevYearExpenseColor = "#A3CE00";
        private string _xAxisTitle = string.Empty;
        private Thickness _dataBarLeftMargin = new Thickness(0, 0, 0, 0);
        private Thickness _dataBarRightMargin = new Thickness(0, 0, 0, 0);
        private string _currentYearText = string.Empty;
        private string _prevYearText = string.Empty;
        private ICommand _ILaunchPYECReportCommand;

        /// <summary>
        /// Options for the duration filter: the keys of the repository's duration dictionary,
        /// copied once in the constructor.
        /// </summary>
        private CollectionView _durationfilterOptionList;
        private string _selectedCategoryFilter;
        private string _selectedDurationFilter;
        /// <summary>
        /// Y-axis range and tick interval, set by RefreshUI and reset by CleanUp. YAxisTitle
        /// derives its scale multiplier from the span _maxVal - _minVal.
        /// </summary>
        private decimal _minVal;
        private decimal _maxVal;
        private decimal _intervalY;

        #region Constructor 

        /// <summary>
        /// Creates the command and the initial views over the still-empty lists, then wires both
        /// child models to one shared handler.
        /// </summary>
        public PYExpenseCompareModel()
        {
            _ILaunchPYECReportCommand = new DelegateCommand<object>(LaunchPYECReportCommandExecuted);
            // ToList copies the keys, so keys added to the repository dictionary later do not
            // appear in this view.
            _durationfilterOptionList = new ListCollectionView(InsightsRepository.Instance.DurationGroupByFilterDictionary.Keys.ToList());
            _expenseAccountTypeView = new ListCollectionView(PYExpenseCompareFilterDataModel.KeyList);
            _thisYearExpenseView = new ListCollectionView(ThisYearExpenseList);
            _prevYearExpenseView = new ListCollectionView(PrevYearExpenseList);
            _ExpenseView = new ListCollectionView(ExpenseList);
            // Removing the handler before adding it keeps at most one subscription of this handler
            // on each child model.
            PYExpenseCompareDataModel.PropertyChanged -= PYExpenseCompareModelOnPropertyChanged;
            PYExpenseCompareFilterDataModel.PropertyChanged -= PYExpenseCompareModelOnPropertyChanged;
            PYExpenseCompareDataModel.PropertyChanged += PYExpenseCompareModelOnPropertyChanged;
            PYExpenseCompareFilterDataModel.PropertyChanged += PYExpenseCompareModelOnPropertyChanged;
            _isAnyDataPresent = false;
        }
        #endregion 

        #region Overrides
        /// <summary>
        /// Declared with new, so it hides the base Initialize and runs only when called through a
        /// PYExpenseCompareModel reference. It writes the backing fields directly, which raises no
        /// notifications and starts no reload.
        /// </summary>
        public new void Initialize()
        {
            var selCatFilter = QBProxy.ReadUserDBPreferences(StaticConstants.InsightPYExpenseCompareCategoryGroupByFilterProperty, 0);
            // An empty stored preference falls back to the "All" category.
            _selectedCategoryFilter =  selCatFilter == string.Empty ? "All" : selCatFilter;
            
            var selDurationFilterProp = QBProxy.ReadUserDBPreferences(StaticConstants.InsightPYExpenseCompareDurationGroupByFilterProperty, 0);
            // An empty stored duration falls back to the dictionary key whose value is year
            // comparison. First throws if no such entry exists.
            _selectedDurationFilter = selDurationFilterProp == string.Empty
                ? InsightsRepository.Instance.DurationGroupByFilterDictionary.Where(Key => Key.Value == DurationGroupByFilterEnum.Group_By_Year_Comparison).First().Key.ToString()
                : selDurationFilterProp;


        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Relays child-model changes by exact, ordinal property name. An ExpenseAccountTypeList
        /// change is re-raised as ExpenseAccountTypeView. IsAnyDataPresent is copied silently.
        /// AllDurationData triggers a full rebuild, and FinishedLoading is forwarded. Any other
        /// name is ignored.
        /// </summary>
        private void PYExpenseCompareModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (String.Compare(propertyChangedEventArgs.PropertyName, StaticConstants.ExpenseAccountTypeList, System.StringComparison.Ordinal) == 0)
            {
                NotifyPropertyChanged(StaticConstants.ExpenseAccountTypeView);
            }
            else if (String.Compare(propertyChangedEventArgs.PropertyName, StaticConstants.ThisYearExpenseView, System.StringComparison.Ordinal) == 0)
            {
                NotifyPropertyChanged(StaticConstants.ThisYearExpenseView);
            }
            else if (String.Compare(propertyChangedEventArgs.PropertyName, StaticConstants.PrevYearExpenseView, System.StringComparison.Ordinal) == 0)
            {
                NotifyPropertyChanged(StaticConstants.PrevYearExpenseView);
            }
            else if (String.Compare(propertyChangedEventArgs.PropertyName, StaticConstants.IsAnyDataPresent, System.StringComparison.Ordinal) == 0)
            {
                // The flag is stored without a notification. It only takes effect on the next
                // RefreshUI.
                _isAnyDataPresent = PYExpenseCompareDataModel.IsAnyDataPresent;
            }
            else if (String.Compare(propertyChangedEventArgs.PropertyName, StaticConstants.AllDurationData, System.StringComparison.Ordinal) == 0)
            {
                ProcessTheChartData();
            }
            else if (String.Compare(propertyChangedEventArgs.PropertyName, StaticConstants.FinishedLoading, System.StringComparison.Ordinal) == 0)
            {
                FinishedLoading();
            }
        }

        /// <summary>
        /// Runs on every AllDurationData change. It resets the margins and clears every bucket and
        /// list so nothing from the previous filter carries over, refills the buckets, copies them
        /// into the lists in enumeration order, and then rebuilds views and axis range.
        /// </summary>
        private void ProcessTheChartData()
        {
            DataBarLeftMargin = new Thickness(0);
            DataBarRightMargin = new Thickness(0);
            _thisYearExpenseCollection.Clear();
            _prevYearExpenseCollection.Clear();
            _ExpenseCollection.Clear();
            _thisYearExpenseList.Clear();
            _prevYearExpenseList.Clear();
            _ExpenseList.Clear();
            FillExpenseCollections(PYExpenseCompareDataModel.AllDurationData);

            // The lists are filled in place rather than through their setters, so no list
            // notification is raised; RefreshUI raises the view notifications instead.
            foreach (var chartData in _thisYearExpenseCollection)
            {
                _thisYearExpenseList.Add(chartData);
            }
            foreach (var chartData in _prevYearExpenseCollection)
            {
                _prevYearExpenseList.Add(chartData);
            }
            foreach (var chartData in _ExpenseCollection)
            {
                _ExpenseList.Add(chartData);
            }
            RefreshUI();
        }
        #endregion

        public CollectionView ExpenseAccountTypeView { get { return _expenseAccountTypeView; } }
        public CollectionView ThisYearExpenseView { get { return _thisYearExpenseView; } }
        public CollectionView PrevYearExpenseView { get { return _prevYearExpenseView; } }
        public CollectionView ExpenseView { get { return _ExpenseView; } }

        #region Public Methods

        /// <summary>
        /// The setters replace the list and notify, but the views still wrap the old instance until
        /// RefreshUI builds new ones.
        /// </summary>
        public List<KeyValuePair<String, decimal>> ThisYearExpenseList
        {
            get { return _thisYearExpenseList; }
            set
            {
                _thisYearExpenseList = value;
                NotifyPropertyChanged(StaticConstants.ThisYearExpenseList);
            }
        }
        public List<KeyValuePair<String, decimal>> PrevYearExpenseList
        {
            get { return _prevYearExpenseList; }
            set
            {
                _prevYearExpenseList = value;
                NotifyPropertyChanged(StaticConstants.PrevYearExpenseList);
            }
        }
        public List<KeyValuePair<String, decimal>> ExpenseList
        {
            get { return _ExpenseList; }
            set
            {
                _ExpenseList = value;
                NotifyPropertyChanged(StaticConstants.ExpenseList);
            }
        }
        public string MaxYear { get { return maxYear; } }
        /// <summary>
        /// The child models are created with this instance and never replaced, so the handler
        /// subscriptions made in the constructor stay valid.
        /// </summary>
        public PYExpenseCompareDataModel PYExpenseCompareDataModel
        {
            get { return _previousYearExpenseCompareDataModel; }
        }
        public PYExpenseCompareFilterDataModel PYExpenseCompareFilterDataModel
        {
            get { return _prevYearExpenseCompareFilterDataModel; }
        }

        /// <summary>
        /// Routes a query result to the child model that owns its query view. The model keeps the
        /// task, and its GetData is registered as the success handler. Any other query view is
        /// ignored.
        /// </summary>
        public void SetContinuationTask(KeyValuePair<QueryItem, System.Threading.Tasks.Task<System.Data.IDataReader>> queryKeyValuePair)
        {
            switch (queryKeyValuePair.Key.QueryView)
            {
                case InsightsQueryView.InsightsPYExpenseComparisonStoredProc:
                    _previousYearExpenseCompareDataModel.SetTask(queryKeyValuePair);
                    InsightsRepository.Instance.RegisterSucceededHandler(queryKeyValuePair.Key, queryKeyValuePair.Value, _previousYearExpenseCompareDataModel.GetData);
                    break;
                case InsightsQueryView.InsightsPYExpenseFilter:
                    _prevYearExpenseCompareFilterDataModel.SetTask(queryKeyValuePair);
                    InsightsRepository.Instance.RegisterSucceededHandler(queryKeyValuePair.Key, queryKeyValuePair.Value, _prevYearExpenseCompareFilterDataModel.GetData);
                    break;
            }
        }

        public string PreviousYearExpenseCompareHeading
        {
            get { return DisplayStringResources.PYECPageTitle; }
        }

        /// <summary>
        /// Write-only binding target for a clicked current-period bar. A non-null value must be a
        /// KeyValuePair&lt;string, decimal&gt; or the cast throws.
        /// </summary>
        public object SelectedThisYearExpenseBarKey
        {
            set
            {
                if (value != null)
                {
                    var barData = (KeyValuePair<String, decimal>)value;

                    // The report mode is the bar's index in ThisYearExpenseList, or -1 if its key
                    // is missing. For example, in month mode with bars Jan, Feb, Mar, clicking Mar
                    // gives 2.
                    int reportMode = ThisYearExpenseList.FindIndex(x => x.Key == barData.Key);
                    if(InsightsRepository.Instance.DurationGroupByFilterDictionary.Where(Key => Key.Value == DurationGroupByFilterEnum.Group_By_Year_Comparison).First().Key.ToString()
                                    == _selectedDurationFilter)
                    {
                        // In year-comparison mode the index is replaced by the fixed value 5,
                        // whichever bar was clicked.
                        reportMode = 5;
                    }
                    var groupBy = InsightsRepository.Instance.DurationGroupByFilterDictionary[SelectedDurationFilter];
                    // The selected category name is looked up directly in ExpenseAccountTypeList.
                    // The resulting value must be "All" or a numeric string for Convert.ToInt32
                    // below.
                    var acctType = PYExpenseCompareFilterDataModel.ExpenseAccountTypeList[SelectedCategoryFilter];
                    if(acctType == "All")
                    {
                        // "All" is sent to the report as account type -1.
                        acctType = "-1";
                    }
                    QBProxy.LaunchCustomizedReport((int)QbReportType.PYExpenseCompare, StaticConstants.SubreportId, (int)groupBy, Convert.ToInt32(acctType), reportMode.ToString());
                }
            }
        }

        /// <summary>
        /// Write-only binding target for a clicked prior-period bar. It works like
        /// SelectedThisYearExpenseBarKey but indexes PrevYearExpenseList.
        /// </summary>
        public object SelectedPrevYearExpenseBarKey
        {
            set
            {
                if (value != null)
                {
                    var barData = (KeyValuePair<String, decimal>)value;
                    //Here ReportMode for Preious is +15
                    var reportMode = PrevYearExpenseList.FindIndex(x => x.Key == barData.Key);
                    if(InsightsRepository.Instance.DurationGroupByFilterDictionary.Where(Key => Key.Value == DurationGroupByFilterEnum.Group_By_Year_Comparison).First().Key.ToString()
                                    != _selectedDurationFilter)
                    {
                        // Outside year comparison the index is offset by 15. For example, Quarter
                        // 3 at index 2 gives 17. In year-comparison mode the raw index is sent.
                        reportMode += 15;
                    }
                    var groupBy = InsightsRepository.Instance.DurationGroupByFilterDictionary[SelectedDurationFilter];
                    var acctType = "All";
                    // An unknown category falls back to "All", which is then sent as -1.
                    if (PYExpenseCompareFilterDataModel.ExpenseAccountTypeList.Keys.Contains(SelectedCategoryFilter))
                    {
                        acctType = PYExpenseCompareFilterDataModel.ExpenseAccountTypeList[SelectedCategoryFilter];
                    }
                    if (acctType == "All")
                    {
                        acctType = "-1";
                    }
                    QBProxy.LaunchCustomizedReport((int)QbReportType.PYExpenseCompare, StaticConstants.SubreportId, (int)groupBy, Convert.ToInt32(acctType), reportMode.ToString());
                }
            }
        }
        #endregion

        #region Properties

        public Visibility IsVisible
        {
            get { return _isVisible; }
            set
            {
                _isVisible = value;
                NotifyPropertyChanged(StaticConstants.IsVisible);
            }
        }

        public ICommand LaunchPYECReportCommand
        {
            get { return _ILaunchPYECReportCommand;}
        }
        /// <summary>
        /// Opens the custom detail report for the whole span loaded by FillExpenseCollections. For
        /// example, it produces "qbw:rpt_custom_detail?From=2023/04/01&amp;To=2025/03/31". Before
        /// any data is loaded, StartDate and EndDate are null and concatenate as empty strings.
        /// </summary>
        private void LaunchPYECReportCommandExecuted(object o)
        {
            var commandString = "qbw:rpt_custom_detail";
            var repMode = InsightsRepository.Instance.DurationGroupByFilterDictionary[SelectedDurationFilter];
            string dateFilterString = "?From=" + StartDate + "&To=" + EndDate;
            commandString += dateFilterString;
            InsightsRepository.Instance.ExecuteCommand(commandString, EventType.GraphGlobalClicked);
        }

        #endregion

        /// <summary>
        /// Resets both child models and refreshes the views. It then empties every bucket and list,
        /// zeroes the range and margins, and clears the data-present flag, leaving the model as it
        /// was after construction apart from the filters.
        /// </summary>
        public void CleanUp()
        {
            PYExpenseCompareDataModel.CleanUp();
            PYExpenseCompareFilterDataModel.CleanUp();
            

            DurationFilterOptionList.Refresh();
            ThisYearExpenseView.Refresh();
            PrevYearExpenseView.Refresh();
            ExpenseView.Refresh();

            _thisYearExpenseCollection.Clear();
            _prevYearExpenseCollection.Clear();
            _ExpenseCollection.Clear();
            _thisYearExpenseList.Clear();
            _prevYearExpenseList.Clear();
            _ExpenseList.Clear();
            MaxValue = 0;
            MinValue = 0;
            DataBarLeftMargin = new Thickness(0);
            DataBarRightMargin = new Thickness(0);
            _isAnyDataPresent = false;
        }
        
        public string ThisYearExpenseColor { get { return _thisYearExpenseColor; } }
        public string PrevYearExpenseColor { get { return _prevYearExpenseColor; } }

        /// <summary>
        /// Notifies only when the title actually changes.
        /// </summary>
        public string XAxisTitle
        {
            get { return _xAxisTitle; }
            set
            {
                if (_xAxisTitle != value)
                {
                    _xAxisTitle = value;
                    NotifyPropertyChanged(StaticConstants.XAxisTitle);
                }
            }
        }

        /// <summary>
        /// Reading the title also stores the multiplier in StaticConstants.CarouselScaleMultiplier,
        /// a shared side effect of each read. A multiplier of 1 yields no title. Otherwise the
        /// multiplier is formatted with en-US grouping, so 1000 becomes "1,000", whatever the
        /// user's culture.
        /// </summary>
        public String YAxisTitle
        {
            get
            {
                var multiplier = StaticConstants.CarouselScaleMultiplier = GetMultiplier(_maxVal - _minVal);
                return multiplier == 1 ?  String.Empty : string.Format(DisplayStringResources.GraphsAmountMultiplierText, multiplier.ToString("N0", new CultureInfo("en-US")));
            }
        }

        public CollectionView DurationFilterOptionList
        {
            get { return _durationfilterOptionList; }
            set
            {
                _durationfilterOptionList = value;
                NotifyPropertyChanged(StaticConstants.DurationFilterOptionList);
            }
        }
        
        
        /// <summary>
        /// The value is compared before empty is mapped to "All". Setting an empty string while
        /// "All" is already selected therefore still passes the check and reloads.
        /// </summary>
        public string SelectedCategoryFilter
        {
            get { return _selectedCategoryFilter; }
            set {
                if(value != _selectedCategoryFilter)
                {
                    _selectedCategoryFilter = value == string.Empty ? "All" : value;
                    InsightsRepository.Instance.TrackCarouselFilterChanged(_selectedCategoryFilter);
                    //store this to property bag
                    QBProxy.WriteUserDBPreferences(StaticConstants.InsightPYExpenseCompareCategoryGroupByFilterProperty, _selectedCategoryFilter);
                    // Only the comparison query is reloaded. Its parameters are category first,
                    // then duration, the same order SelectedDurationFilter uses.
                    List<QueryItem> continuationQueries = new List<QueryItem> { new QueryItem(InsightsQueryView.InsightsPYExpenseComparisonStoredProc) };
                    List<string> filters = new List<string>();
                    filters.Add(_selectedCategoryFilter);
                    filters.Add(_selectedDurationFilter);
                    continuationQueries[0].SetQueryParams(filters);
                    ExpenseAccountTypeView.Refresh();
                    ThisYearExpenseView.Refresh();
                    PrevYearExpenseView.Refresh();
                    // The widget is marked dirty and the repository marked as refreshing before
                    // the async load starts. The new data later arrives through the
                    // AllDurationData notification.
                    IsDirtyWidget = true;
                    InsightsRepository.Instance.IsRefreshInProgress = true;
                    InsightsRepository.Instance.LoadDataAsync(continuationQueries);
                    NotifyPropertyChanged("SelectedCategoryFilter");
                }
            }
        }

        public string SelectedDurationFilter
        {
            get { return _selectedDurationFilter; }
            set
            {
                if(value != _selectedDurationFilter)
                {
                    // An empty value falls back to the first key of the duration dictionary, not
                    // to year comparison as in Initialize.
                    _selectedDurationFilter = value == string.Empty 
                                                ? InsightsRepository.Instance.DurationGroupByFilterDictionary.Keys.First()
                                                : value;
                    InsightsRepository.Instance.TrackCarouselFilterChanged(_selectedDurationFilter);
                    //store this to property bag
                    QBProxy.WriteUserDBPreferences(StaticConstants.InsightPYExpenseCompareDurationGroupByFilterProperty, _selectedDurationFilter);
                    List<QueryItem> continuationQueries = new List<QueryItem> { new QueryItem(InsightsQueryView.InsightsPYExpenseComparisonStoredProc) };
                    List<string> filters = new List<string>();
                    filters.Add(_selectedCategoryFilter);
                    filters.Add(_selectedDurationFilter);
                    continuationQueries[0].SetQueryParams(filters);
                    ExpenseAccountTypeView.Refresh();
                    ThisYearExpenseView.Refresh();
                    PrevYearExpenseView.Refresh();
                    IsDirtyWidget = true;
                    InsightsRepository.Instance.IsRefreshInProgress = true;
                    InsightsRepository.Instance.LoadDataAsync(continuationQueries);
                    NotifyPropertyChanged("SelectedDurationFilter");
                }
            }
        }



        /// <summary>
        /// Turns raw rows into label-keyed sums for the selected duration mode, and sets the period
        /// labels and the report date span. Min and Max on an empty list throw, so callers must
        /// pass at least one row.
        /// </summary>
        private void FillExpenseCollections(List<PYExpenseCompareChartData> allDurationData)
        {
            string prefix = string.Empty;
            string key = string.Empty;
            int fiscalYr = InsightsRepository.Instance.FiscalStartMonth;
            DateTime todayDt;
            // If Today fails to parse, todayDt stays DateTime.MinValue.
            DateTime.TryParse((InsightsRepository.Instance.Today), out todayDt);
            // Clearing the yearly flag also resets both bar margins through its setter. The year
            // branch sets the flag back to true.
            IsYearlySelected = false;

            // Dates are written as yyyy-MM-dd and the dashes replaced, so 1 April 2023 becomes
            // "2023/04/01". LaunchPYECReportCommandExecuted uses this string.
            StartDate = allDurationData.Min(x => x.StartDate).ToString("yyyy-MM-dd").Replace("-","/");
            EndDate = allDurationData.Max(x => x.EndDate).ToString("yyyy-MM-dd").Replace("-", "/");

            List<PYExpenseCompareChartData> firstHalf = new List<PYExpenseCompareChartData>();
            List<PYExpenseCompareChartData> lastHalf = new List<PYExpenseCompareChartData>();

            // Rows are taken in pairs: each even index goes to firstHalf (this year) and the
            // following odd index to lastHalf (previous year), so the pairing depends on the row
            // order in allDurationData. The inner i++ plus the loop's i++ advance by two; with an
            // odd count the unpaired last row is not split into either half.
            for (int i = 0; i + 1 < allDurationData.Count; i++)
            {
                // For example, rows r0, r1, r2, r3 give firstHalf [r0, r2] and lastHalf [r1, r3].
                firstHalf.Add(allDurationData[i++]);
                lastHalf.Add(allDurationData[i]);
            }

            if (InsightsRepository.Instance.DurationGroupByFilterDictionary.Where(Key => Key.Value == DurationGroupByFilterEnum.Group_By_Month_Comparison).First().Key.ToString()
                                    == _selectedDurationFilter)
            {
               
                prefix = string.Empty;
                // When the fiscal year does not start in January and today is in or past the start
                // month, the current fiscal year is labelled with the next calendar year. With an
                // April start and today in May 2024, the labels are "FY 25" and "FY 24". With a
                // January start, the calendar year is used.
                var currYear = todayDt.Year;
                if(fiscalYr != 1)
                {
                    if(todayDt.Month >= fiscalYr)
                    {
                        currYear++;
                    }
                }
                _currentYearText = "FY " + currYear.ToString().Substring(2);
                _prevYearText = "FY " + (currYear - 1).ToString().Substring(2);

                foreach (var item in firstHalf)
                {
                    // Keys are culture-dependent abbreviated month names, so rows falling in the
                    // same month add into one bucket.
                    key = prefix + item.StartDate.ToString("MMM");
                    if (!_thisYearExpenseCollection.ContainsKey(key))
                    {
                        _thisYearExpenseCollection.Add(key, 0);
                    }
                    _thisYearExpenseCollection[key] += item.TotalExpense;
                }
                foreach (var item in lastHalf)
                {
                    key = prefix + item.StartDate.ToString("MMM");
                    if (!_prevYearExpenseCollection.ContainsKey(key))
                    {
                        _prevYearExpenseCollection.Add(key, 0);
                    }
                    _prevYearExpenseCollection[key] += item.TotalExpense;
                }
            }
            else if (InsightsRepository.Instance.DurationGroupByFilterDictionary.Where(Key => Key.Value == DurationGroupByFilterEnum.Group_By_Quarter_Comparison).First().Key.ToString()
                                    == _selectedDurationFilter)
            {
                // Quarters are counted from the fiscal start month, and the labels use the same
                // fiscal-year rule as the month branch.
                prefix = "Quarter ";
                var year = todayDt.Year;
                if (fiscalYr != 1)
                {
                    if (todayDt.Month >= fiscalYr)
                    {
                        year++;
                    }
                }
                _currentYearText = "FY "+ year.ToString().Substring(2);
                _prevYearText = "FY "+ (year - 1).ToString().Substring(2);

                foreach (var item in firstHalf)
                {
                    // monthsDiff is the month's 1-based position in the fiscal year. With an April
                    // start (4), February gives 2 + 8 + 1 = 11 and quarter floor(13 / 3) = 4. July
                    // gives 7 - 4 + 1 = 4 and quarter 2. April gives 1 and quarter 1.
                    var monthsDiff = 0;
                    if(item.StartDate.Month < fiscalYr)
                    {
                        monthsDiff = (item.StartDate.Month) + (12 - fiscalYr) + 1;
                    }
                    else if(item.StartDate.Month > fiscalYr)
                    {
                        monthsDiff = item.StartDate.Month - fiscalYr + 1;
                    }
                    else
                    {
                        monthsDiff = 1;
                    }
                    //q = Math.Floor((m + 2) / 3)
                    var quarter = (int)Math.Floor((decimal)(monthsDiff + 2) / 3);
                    // Keys read "Quarter 1" to "Quarter 4", so same-quarter rows from one half sum
                    // together.
                    key = prefix + quarter;
                    if (!_thisYearExpenseCollection.ContainsKey(key))
                    {
                        _thisYearExpenseCollection.Add(key, 0);
                    }
                    _thisYearExpenseCollection[key] += item.TotalExpense;
                }
                foreach (var item in lastHalf)
                {
                    // Same fiscal position and quarter rule as the current-period loop above.
                    var monthsDiff = 0;
                    if (item.StartDate.Month < fiscalYr)
                    {
                        monthsDiff = (item.StartDate.Month) + (12 - fiscalYr) + 1;
                    }
                    else if (item.StartDate.Month > fiscalYr)
                    {
                        monthsDiff = item.StartDate.Month - fiscalYr + 1;
                    }
                    else
                    {
                        monthsDiff = 1;
                    }
                    //q = Math.Floor((m + 2) / 3)
                    var quarter = (int)Math.Floor((decimal)(monthsDiff + 2) / 3);
                    key = prefix + quarter;
                    if (!_prevYearExpenseCollection.ContainsKey(key))
                    {
                        _prevYearExpenseCollection.Add(key, 0);
                    }
                    _prevYearExpenseCollection[key] += item.TotalExpense;
                }
            }
            else if (InsightsRepository.Instance.DurationGroupByFilterDictionary.Where(Key => Key.Value == DurationGroupByFilterEnum.Group_By_Week_Comparison).First().Key.ToString()
                                    == _selectedDurationFilter)
            {
                // The labels name the quarter of the fiscal year containing today. With a January
                // start and today in August, monthsDiff is 8, so the quarter is floor(10 / 3) = 3.
                key = string.Empty;
                var week = 1;
                var monthsDiff = 0;
                if (todayDt.Month < fiscalYr)
                {
                    monthsDiff = (todayDt.Month) + (12 - fiscalYr) + 1;
                }
                else if (todayDt.Month > fiscalYr)
                {
                    monthsDiff = todayDt.Month - fiscalYr + 1;
                }
                else
                {
                    monthsDiff = 1;
                }
                var quarter = (int)Math.Floor((decimal)(monthsDiff + 2) / 3);
                var year = todayDt.Year;
                if (fiscalYr != 1)
                {
                    if (todayDt.Month >= fiscalYr)
                    {
                        year++;
                    }
                }
                // The fiscal-year suffix follows the same next-year rule as the month and quarter
                // branches.
                _currentYearText =DisplayStringResources.PYQuarterlyTextPrefix + quarter.ToString() + " (FY " + year.ToString().Substring(2) +")";
                _prevYearText = DisplayStringResources.PYQuarterlyTextPrefix + quarter.ToString() + " (FY " + (year - 1).ToString().Substring(2)+")";
                // prefix is still empty here, so keys are "1", "2", … in start-date order within
                // each half. The nth earliest row of each half lands in the same bucket, which
                // lines the two periods up by position rather than by date.
                foreach (var item in firstHalf.OrderBy(x => x.StartDate))
                {
                    key = prefix + week.ToString();
                    week++;
                    if (!_thisYearExpenseCollection.ContainsKey(key))
                    {
                        _thisYearExpenseCollection.Add(key, 0);
                    }
                    _thisYearExpenseCollection[key] += item.TotalExpense;

                }
                // The counter restarts so the prior period's keys match the current period's keys.
                week = 1;
                foreach (var item in lastHalf.OrderBy(x => x.StartDate))
                {
                    key = prefix + week.ToString();
                    week++;
                    if (!_prevYearExpenseCollection.ContainsKey(key))
                    {
                        _prevYearExpenseCollection.Add(key, 0);
                    }
                    _prevYearExpenseCollection[key] += item.TotalExpense;
                }
            }
            else if (InsightsRepository.Instance.DurationGroupByFilterDictionary.Where(Key => Key.Value == DurationGroupByFilterEnum.Group_By_Year_Comparison).First().Key.ToString()
                                    == _selectedDurationFilter)
            {
                // Ignores the paired halves and sums every row by the year of its EndDate.
                prefix = string.Empty;
                IsYearlySelected = true;
                // A locale value of 2 selects the financial wording; any other value selects the
                // fiscal wording.
                var financialYearText = QBProxy.GetLocale() == 2 ? DisplayStringResources.FinancialString : DisplayStringResources.FiscalString;
                _currentYearText = string.Format(DisplayStringResources.PYCurrentYearText, financialYearText);
                _prevYearText = string.Format(DisplayStringResources.PYPrevYearTest, financialYearText);
                allDurationData = allDurationData.OrderBy(x => x.EndDate.Year).ToList();
                foreach (var item in allDurationData)
                {
                    // Rows whose start date equals their end date are skipped and add to no year.
                    if (item.StartDate == item.EndDate)
                        continue;
                    key = prefix + item.EndDate.Year;
                    if (!_thisYearExpenseCollection.ContainsKey(key))
                    {
                        _thisYearExpenseCollection.Add(key, 0);
                    }
                    _thisYearExpenseCollection[key] += item.TotalExpense;
                }
                maxYear = _thisYearExpenseCollection.Max(x => x.Key);
                // _ExpenseCollection keeps a reference to the full per-year totals before the two
                // fields below are reassigned to filtered copies.
                _ExpenseCollection = _thisYearExpenseCollection;
                // The two series are split so that the largest year is current and all other years
                // are prior. Each is then padded with zeros for the other's keys so both share one
                // key set. For example, totals {2022: 100, 2023: 150, 2024: 80} give current
                // {2022: 0, 2023: 0, 2024: 80} and prior {2022: 100, 2023: 150, 2024: 0}.
                _prevYearExpenseCollection = _thisYearExpenseCollection.Where(x => x.Key != maxYear.ToString()).ToDictionary(i => i.Key, i => i.Value);
                _thisYearExpenseCollection = _thisYearExpenseCollection.Where(x => x.Key == maxYear.ToString()).ToDictionary(i => i.Key, i => i.Value);
                foreach (KeyValuePair<string, decimal> item in _prevYearExpenseCollection)
                {
                    _thisYearExpenseCollection.Add(item.Key, 0);
                }
                _prevYearExpenseCollection.Add(maxYear.ToString(), 0);
                // The padded dictionaries are rebuilt in key order so bars from both series line
                // up by year.
                _prevYearExpenseCollection = _prevYearExpenseCollection.OrderBy(x => x.Key).ToDictionary(i => i.Key, i => i.Value);
                _thisYearExpenseCollection = _thisYearExpenseCollection.OrderBy(x => x.Key).ToDictionary(i => i.Key, i => i.Value);
                _ExpenseCollection = _ExpenseCollection.OrderBy(x => x.Key).ToDictionary(i => i.Key, i => i.Value);
            }
        }
        
        /// <summary>
        /// Builds new views over the current lists and raises notifications for them, the year
        /// labels, the margins and the category filter. It then chooses the axis range and
        /// visibility from the bucket totals.
        /// </summary>
        public void RefreshUI()
        {
            _expenseAccountTypeView = new ListCollectionView(PYExpenseCompareFilterDataModel.KeyList);
            _thisYearExpenseView = new ListCollectionView(ThisYearExpenseList);
            _prevYearExpenseView = new ListCollectionView(PrevYearExpenseList);
            _ExpenseView = new ListCollectionView(ExpenseList);
            NotifyPropertyChanged(StaticConstants.IsYearlySelected);
            NotifyPropertyChanged(StaticConstants.CurrentYearText);
            NotifyPropertyChanged(StaticConstants.PrevYearText);
            NotifyPropertyChanged(StaticConstants.ThisYearExpenseView);
            NotifyPropertyChanged(StaticConstants.PrevYearExpenseView);
            NotifyPropertyChanged(StaticConstants.ExpenseView);
            NotifyPropertyChanged(StaticConstants.DataBarRightMargin);
            NotifyPropertyChanged(StaticConstants.DataBarLeftMargin);
            NotifyPropertyChanged(StaticConstants.SelectedCategoryFilter);

            // Any non-zero bucket in either series counts as real data.
            if (_thisYearExpenseCollection.Where(x => x.Value != 0).Count() > 0 || _prevYearExpenseCollection.Where(x => x.Value != 0).Count() > 0)
            {
                IsVisible = Visibility.Visible;
                // Real data takes the interval of a first load (0), not the 0.25 an all-zero load left.
                IntervalY = 0;
                // The range always includes zero. The minimum is clamped to at most 0, the maximum
                // to at least 0, and 1/25 of the span is added above the top. For example, values
                // -200 to 1000 give the range -200 to 1048, and 0 to 500 gives 0 to 520.
                var minVal = Math.Min(_thisYearExpenseCollection.Min(x => x.Value), _prevYearExpenseCollection.Min(x => x.Value));
                var maxVal = Math.Max(_thisYearExpenseCollection.Max(x => x.Value), _prevYearExpenseCollection.Max(x => x.Value));
                MinValue = minVal > 0 ? 0 : minVal;
                MaxValue = maxVal < 0 ? 0 : maxVal;

                MaxValue = MaxValue + ((MaxValue - MinValue) / 25);
            }
            else if (_isAnyDataPresent)
            {
                // Data exists but every total is zero, so a small fixed range around zero with
                // quarter steps keeps the chart visible.
                MinValue = -0.5M;
                MaxValue = 0.54M;
                IntervalY = 0.25M;
                IsVisible = Visibility.Visible;
            }
            else
            {
                // Without data the range is zeroed and the chart collapsed.
                MinValue = 0;
                MaxValue = 0;
                IsVisible = Visibility.Collapsed;
            }
        }

        public decimal MinValue
        {
            get { return _minVal; }
            set
            {
                _minVal = value;
                NotifyPropertyChanged(StaticConstants.MinValue);
            }
        }

        public decimal MaxValue
        {
            get { return _maxVal; }
            set
            {
                _maxVal = value;
                NotifyPropertyChanged(StaticConstants.MaxValue);
            }
        }

        /// <summary>
        /// Any interval under 1, including the 0 set for non-zero data, gives the two-decimal
        /// pattern. The leading "{}" escapes the braces for WPF markup.
        /// </summary>
        public string GraphYScaleNumberFormat
        {
            get
            {
                return (IntervalY < 1 ) ? "{}{0:#,#0.00}" : "{}{0:#,#0}";
            }
        }

        public decimal IntervalY
        {
            get { return _intervalY; }
            set
            {
                _intervalY = value;
                NotifyPropertyChanged(StaticConstants.IntervalY);
            }
        }

        /// <summary>
        /// The calendar year, not the fiscal year, of the repository's Today. A failed parse yields
        /// "1".
        /// </summary>
        public String CurrentYear 
        {
            get 
            {
              DateTime todayDt;
               DateTime.TryParse((InsightsRepository.Instance.Today), out todayDt);
                return todayDt.Year.ToString();
            }
        }
        /// <summary>
        /// Filled by FillExpenseCollections in yyyy/MM/dd form and read by the report command.
        /// </summary>
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public Thickness DataBarLeftMargin 
        {
            get { return _dataBarLeftMargin; }
            set
            {
                _dataBarLeftMargin = value;
                NotifyPropertyChanged(StaticConstants.DataBarLeftMargin);
            }
        }
        public Thickness DataBarRightMargin
        {
            get { return _dataBarRightMargin; }
            set
            {
                _dataBarRightMargin = value;
                NotifyPropertyChanged(StaticConstants.DataBarRightMargin);
            }
        }
        private bool _isYearlySelected;
        /// <summary>
        /// The setter resets both bar margins but raises no notification of its own; RefreshUI
        /// raises IsYearlySelected.
        /// </summary>
        public Boolean IsYearlySelected
        {
            get { return _isYearlySelected; }
            set
            {
                _isYearlySelected = value;
                DataBarRightMargin = new Thickness(0);
                DataBarLeftMargin = new Thickness(0);
            }
        }
        /// <summary>
        /// Returned upper-cased. FillExpenseCollections writes the backing field directly, so the
        /// change reaches the view through RefreshUI's notification rather than this setter.
        /// </summary>
        public String CurrentYearText
        {
            get { 
                return _currentYearText.ToUpper(); 
            }
            set
            {
                _currentYearText = value;
                NotifyPropertyChanged(StaticConstants.CurrentYearText);
            }
        }
        public String PrevYearText
        {
            // Upper-cased on read, like CurrentYearText, and updated the same way.
            get { return _prevYearText.ToUpper(); }
            set
            {
                _prevYearText = value;
                NotifyPropertyChanged(StaticConstants.PrevYearText);
            }
        }
    }
}
