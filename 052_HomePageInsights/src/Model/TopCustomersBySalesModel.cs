/*
 * Backs the top-customers-by-sales chart: it owns a TopCustomersBySalesDataModel, keeps the chosen
 * date filter and launches reports. Initialize restores the saved filter from user preferences and
 * subscribes to the data model. SetContinuationTask hands a query task to the data model and
 * registers its GetData as the success handler. Setting FilterViewSelection saves the choice,
 * marks the widget dirty and triggers a refresh. The report command and a bar selection open
 * customer reports for the current filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using HomePageInsights.DataAccess;
using HomePageInsights.Resources;
using HomePageInsights.Utils;
using ManagedCommon.Commands;
using System.Windows.Data;

namespace HomePageInsights.Model
{
    public class TopCustomersBySalesModel : BaseModel
    {
        #region Member Variables
        /// <summary>
        /// Filter options are the display keys of DateFilterDisplayDictionary. The current
        /// selection stays unset until Initialize or the FilterViewSelection setter runs.
        /// </summary>
        public TopCustomersBySalesModel()
        {
            _yAxisTitle = DisplayStringResources.TopCustomersYAxisTitle;
            TopCustomersControlHeading = DisplayStringResources.TopCustomersLabelText;
            _filterOptionList =
                new ListCollectionView(
                    InsightsRepository.Instance.DateFilterDisplayDictionary.Keys.ToList());
            _ILaunchTopCustomerReportCommand = new DelegateCommand<object>(
                LaunchTopCustomerCommandExecuted);
        }

        private TopCustomersBySalesDataModel _topCustomersBySalesDataModel = new TopCustomersBySalesDataModel();
		private ICommand _ILaunchTopCustomerReportCommand;

        private string _topCustomersControlHeading;

        private string _yAxisTitle = string.Empty;

        #endregion

        private CollectionView _filterOptionList;

        private string _filterSelection;

        #region Public Methods

        private string _filterViewSelection;

        public void Initialize()
        {
            // An empty saved preference falls back to the display key mapped to
            // StaticConstants.DefaultDateFilterEnum. First throws if no key maps to it.
            string previousSelectedFilter = QBProxy.ReadUserDBPreferences(
                StaticConstants.InsightTopCustomerBySaleFilterProperty, 0);
            _filterViewSelection = previousSelectedFilter == string.Empty
                ? InsightsRepository.Instance.DateFilterDisplayDictionary
                    .Where(
                        Key => Key.Value == StaticConstants.DefaultDateFilterEnum)
                    .First().Key.ToString()
                : previousSelectedFilter;

            // Selected filters are stored in database dictionary, but
            // _filterViewSelection(above) is used to set current filter
            DateFilterEnum filterEnumVal
                = InsightsRepository.Instance.DateFilterDisplayDictionary[
                    _filterViewSelection];
            // Both dictionaries map to DateFilterEnum. The display key picks the enum, and the
            // first DateFilterDictionary key with that enum becomes FilterSelection.
            _filterSelection
                = InsightsRepository.Instance.DateFilterDictionary
                    .Where(key => key.Value == filterEnumVal)
                    .First().Key;

            // Removing before adding keeps a single subscription when Initialize runs more than
            // once.
            TopCustomersBySalesDataModel.PropertyChanged -=
                TopCustomersBySalesDataModelOnPropertyChanged;
            TopCustomersBySalesDataModel.PropertyChanged +=
                TopCustomersBySalesDataModelOnPropertyChanged;
        }

        private void TopCustomersBySalesDataModelOnPropertyChanged(object sender,
                                                   System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Ordinal comparison, so only the exact name "FinishedLoading" forwards the data
            // model's completion to this model.
            if(string.Compare(propertyChangedEventArgs.PropertyName,"FinishedLoading",StringComparison.Ordinal) == 0)
            {
                FinishedLoading();
            }
        }

        public ICommand LaunchTopCustomerReportCommand
        {
            get { return _ILaunchTopCustomerReportCommand; }
        }

        private void LaunchTopCustomerCommandExecuted(object o)
		{
            DateTime startDate = this.TopCustomersBySalesDataModel.StartDate;
            DateTime endDate = this.TopCustomersBySalesDataModel.EndDate;
            // The "day" check is case-sensitive. For other filters the start moves to the first of
            // its month; for example, the 17th minus 16 days gives the 1st.
            if (!FilterViewSelection.Contains("day"))
            {
                startDate = this.TopCustomersBySalesDataModel.StartDate;
                startDate = startDate.AddDays(0 - (startDate.Day - 1));
            }

            string args = "qbw:sales_customer_detail";
            DateFilterEnum filterEnumVal = InsightsRepository.Instance.DateFilterDisplayDictionary[FilterViewSelection];
            int report_global_id = InsightsRepository.Instance.DateFilterReportIdDictionary[filterEnumVal];
            // Dates are formatted with '-' and then replaced, because '/' in a .NET format string
            // is the culture's date separator and would not always yield a slash.
            string macro_args = "?Dates=" + FilterViewSelection + "&From=" + startDate.ToString("yyyy-MM-dd").Replace("-", "/") +
                                     "&To=" + endDate.ToString("yyyy-MM-dd").Replace("-", "/") +
                                     "&Macro=" + report_global_id.ToString();
            args += macro_args;
            InsightsRepository.Instance.ExecuteCommand(args, EventType.GraphGlobalClicked);
        }

        public void CleanUp()
        {
            _topCustomersBySalesDataModel.CleanUp();
            FilterOptionList.Refresh();
        }

        public void SetContinuationTask(KeyValuePair<QueryItem, System.Threading.Tasks.Task<System.Data.IDataReader>> queryKeyValuePair)
		{
			_topCustomersBySalesDataModel.SetTask(queryKeyValuePair);
			// The data model keeps the task, and its GetData fills it once the repository reports
			// that the query succeeded.
			InsightsRepository.Instance.RegisterSucceededHandler(queryKeyValuePair.Key, queryKeyValuePair.Value, _topCustomersBySalesDataModel.GetData);
		}
        #endregion

        #region Public Methods that support Dependency Properties

        /// <summary>
        /// Write-only binding target. A non-null value must be a ChartData or the cast throws, and
        /// null is ignored so clearing the selection opens nothing.
        /// </summary>
        public object SelectedCustomerBarKey
        {
            set
            {
                if (value != null)
                {
                    ChartData dtm = (ChartData)value;
                    DateFilterEnum filterEnumVal = InsightsRepository.Instance.DateFilterDisplayDictionary[FilterViewSelection];
                    // Customer sales report is not date filter specific report
                    // It get's appropriate report based on macro value passed in command
                    // This macro is kind of a hack to get date filter condition to sales customer detail report
                    // The code already has that filter value because this is not date filter specific report and 
                    // to make  sure custom filter is used properly in the report.
                    QBProxy.LaunchCustomizedReport(1046, 1, Convert.ToInt32(filterEnumVal), dtm.RecNum);
                }
            }
        }
        #endregion

        #region Public Properties

        public TopCustomersBySalesDataModel TopCustomersBySalesDataModel
        {
            get { return _topCustomersBySalesDataModel; }
        }

        public string TopCustomersControlHeading
        {
            get { return _topCustomersControlHeading; }
            set
            {
                _topCustomersControlHeading = value;
                NotifyPropertyChanged("TopCustomersControlHeading");
            }
        }

        public string TopCustomersFilterText
        {
            get
            {
                string returnStr = string.Empty;
                DateTime st
                    = TopCustomersBySalesDataModel.StartDate;
                DateTime ed
                    = TopCustomersBySalesDataModel.EndDate;

                // Either date still at DateTime.MinValue means nothing has loaded, so the text
                // stays empty.
                if(!st.Equals(DateTime.MinValue) && !ed.Equals(DateTime.MinValue))
                {
                    string dateFormatStr = DisplayStringResources.DateFormatToShow;
                    // Day filters and single-day ranges show one date. Any other range uses the
                    // duration format with both dates.
                    if(FilterViewSelection.Contains("day"))
                    {
                        returnStr = st.ToString(dateFormatStr);
                    }
                    else if(st == ed)
                    {
                        returnStr = st.ToString(dateFormatStr);
                    }
                    else
                    {
                        returnStr = string.Format(DisplayStringResources.FilterDurationFormat,st.ToString(dateFormatStr),ed.ToString(dateFormatStr));
                    }
                }
                return returnStr;
            }
        }

        public string YAxisTitle
        {
            get { return _yAxisTitle; }
        }

        public CollectionView FilterOptionList
        {
            get { return _filterOptionList; }
            set
            {
                _filterOptionList = value;
                NotifyPropertyChanged("FilterOptionList");
            }
        }

        public string FilterSelection
        {
            get { return _filterSelection; }
            // Assigning here changes neither the saved preference nor the loaded data; only
            // FilterViewSelection does.
            set { _filterSelection = value; }
        }

        public string FilterViewSelection
        {
            get
            {
                return _filterViewSelection;
            }
            set
            {
                // An empty value falls back to the default filter's display key, as in Initialize.
                // Null is not treated as empty.
                _filterViewSelection =  value == string.Empty
                ? InsightsRepository.Instance.DateFilterDisplayDictionary
                    .Where(
                        Key => Key.Value == StaticConstants.DefaultDateFilterEnum)
                    .First().Key.ToString()
                : value;

                // Log Chosen Filter
                InsightsRepository.Instance.
                    TrackCarouselFilterChanged(_filterViewSelection);

                // Selected filters are stored in database dictionary, but
                // _filterViewSelection(above) is used to set current filter
                DateFilterEnum filterEnumVal
                    = InsightsRepository.Instance.DateFilterDisplayDictionary[
                        _filterViewSelection];
                _filterSelection
                    = InsightsRepository.Instance.DateFilterDictionary
                    .Where(key => key.Value == filterEnumVal)
                    .First().Key;
                // Every assignment, even of the same value, saves the preference and refreshes the
                // widget.
                QBProxy.WriteUserDBPreferences(
                    StaticConstants.InsightTopCustomerBySaleFilterProperty,
                    _filterViewSelection);

                // update filter in database and refresh widget
                InsightsRepository.Instance.MarkWidgetDirty(1006);
                // The widget is marked dirty first, so RefreshDirtyWidgets reloads it with the new
                // filter.
                InsightsRepository.Instance.RefreshDirtyWidgets();
            }
        }
        #endregion
    }
}
