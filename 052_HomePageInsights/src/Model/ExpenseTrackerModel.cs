/*
 * Models the expense tracker widget: a set of donut slices, each an account name, number and
 * amount, plus a net expense total and a date filter. ExpenseTrackerModel exposes the slices and
 * the formatted total from its ExpenseTrackerDataModel. It relays that object's change events as
 * notifications for its own derived properties. The filter has two linked strings: a display key
 * and the matching key from DateFilterDictionary, both resolved through the same DateFilterEnum
 * value. Initialize restores the display key from the stored user preference, and a change made
 * through FilterViewSelection saves it, marks the widget dirty and refreshes it.
 * SetContinuationTask wires a query task so that ExpenseTrackerData.GetData runs when the task
 * succeeds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using HomePageInsights.DataAccess;
using ManagedCommon.Utils.Tracing;
using HomePageInsights.Resources;
using HomePageInsights.Utils;
using HomePageInsights.ViewModel;

namespace HomePageInsights.Model
{
    /// <summary>
    /// One slice of the expense donut and its legend entry; only AccountName and Amount raise
    /// PropertyChanged.
    /// </summary>
    public class DonutPart : INotifyPropertyChanged
    {
        /// <summary>
        /// Plain fields that raise no change notification; an empty AccountNumber makes
        /// DisplayAccountName show the name alone.
        /// </summary>
        public string AccountNumber = string.Empty;
        public string AccountRecNum = string.Empty;
        /// <summary>
        /// Legend text is trimmed with an ellipsis on screen and left untrimmed while print preview
        /// is on.
        /// </summary>
        public TextTrimming ExpensesLegendsTextTrimmingValue 
        { 
            get 
                {
                    if (!InsightsRepository.Instance.IsPrintPreviewOn)
                    {
                        return TextTrimming.CharacterEllipsis;
                    }
                    return TextTrimming.None;
                } 
        }
        /// <summary>
        /// The legend width switches on the same print preview flag as the trimming.
        /// </summary>
        public double ExpensesLegendsWidthValue 
        {
            get { return InsightsRepository.Instance.IsPrintPreviewOn ? 343 : 183; }
         }

        private string _accountName;
        public string AccountName
        {
            get { return _accountName; } 
            set
            {
                _accountName = value;
                RaisePropertyChangeEvent("AccountName");
            }
        }
        private double _amount;
        public double Amount
        {
            get { return _amount; }
            set
            {
                _amount = value;
                RaisePropertyChangeEvent("Amount");
            }
        }
        /// <summary>
        /// Formats with en-US grouping and two decimals. A negative amount is made positive and
        /// placed into the NegativeAmount resource format; for example, -1234.5 yields "1,234.50"
        /// inside that format.
        /// </summary>
        public string DisplayAmount 
        { 
            get 
            { 
               if ( Amount < 0 )
               {
                                 return String.Format( DisplayStringResources.NegativeAmount,
                                                                  ( -Amount ).ToString( "N2", new CultureInfo( "en-US" ) ) );
               }
               return Amount.ToString( "N2", new CultureInfo( "en-US" ) ); 
            } 
        }
        /// <summary>
        /// When the account-number preference is on and a number exists, the result is "number ∙
        /// name" in upper case; otherwise it is the upper-cased name alone.
        /// </summary>
        public string DisplayAccountName
        {
            get 
            {
                if (QBProxy.GetAccNumInAccNamePref() && !String.IsNullOrEmpty(AccountNumber))
                {
                    return string.Format("{0} \u2219 {1}", AccountNumber, AccountName).ToUpper();
                }
                return AccountName.ToUpper(); 
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChangeEvent(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        } 

        public InsightsRepository InsightsRepositoryInstance
        {
            get { return InsightsRepository.Instance; }
        }

    }

    public class ExpenseTrackerModel : BaseModel
    {
       /// <summary>
       /// True when every slice's name either starts with the zero-state name prefix or equals the
       /// zero-state fourth category name, and also true for an empty collection. The first slice
       /// with any other name makes it false.
       /// </summary>
       public bool NoDataFound
       {
          get
          {
             var noData = true;
             int dataCount = ExpenseTrackerData.DonutParts.Count;
             var categoryNameFrom1To2 = DisplayStringResources.ZeroStateExpenseTrackerCategoryName1o2;
             var category4Name = DisplayStringResources.ZeroStateExpenseTrackerCategory4Name;
             for (int i = 0; i < dataCount; i++)
             {
                var categoryName = ExpenseTrackerData.DonutParts[i].AccountName;
                if (!categoryName.StartsWith(categoryNameFrom1To2) && !categoryName.Equals(category4Name))
                {
                   noData = false;
                   break;
                }
             }
             return noData;
          }
       }

       /// <summary>
       /// Empty unless both dates are set, meaning neither is DateTime.MinValue. A selection
       /// containing "day" shows only the start date. Otherwise the start is moved to the first of
       /// its month; if that equals the end date one date is shown, and if not, both are placed
       /// into FilterDurationFormat. For example, a start on the 15th becomes the 1st, and the text
       /// shows a range unless the end date is that same 1st.
       /// </summary>
       public string ExpTrckrFilterText
        {
            get
            {
                var strText = string.Empty;

                if (!ExpenseTrackerData.StartDate.Equals(DateTime.MinValue) &&
                    !ExpenseTrackerData.EndDate.Equals(DateTime.MinValue))
                {
                    var dateFormat = DisplayStringResources.DateFormatToShow;
                    var formattedStartDate = ExpenseTrackerData.StartDate;
                    var formattedEndDate = ExpenseTrackerData.EndDate;
                    if (FilterViewSelection.Contains("day"))
                    {
                        strText = formattedStartDate.ToString(dateFormat);
                    }
                    else
                    {
                        formattedStartDate = new DateTime(formattedStartDate.Year, formattedStartDate.Month, 1);
                        if (formattedStartDate == formattedEndDate)
                        {
                            strText = formattedStartDate.ToString(dateFormat);
                        }
                        else
                        {
                            strText = string.Format(DisplayStringResources.FilterDurationFormat, formattedStartDate.ToString(dateFormat), formattedEndDate.ToString(dateFormat));
                        }
                    }
                }

                return strText;
            }
        }

        public InsightsRepository InsightsRepositoryInstance
        {
            get { return InsightsRepository.Instance; }
        }
        
        /// <summary>
        /// The sign is removed first so that scaling and rounding work on the magnitude. Values
        /// above 1,000,000 are divided and given an "M" suffix, so 2,500,000 becomes "2.50M", while
        /// exactly 1,000,000 stays "1,000,000.00". A negative value is then placed into the
        /// NegativeAmount format.
        /// </summary>
        public string DisplayNetExpenseAmount
        {
            get
            {
                string displayText;
                var netExpense = ExpenseTrackerData.NetExpense;
                var negative = netExpense < 0;
                if (negative)
                {
                    netExpense *= -1;
                }

                if (netExpense > (1000000))
                {
                    displayText = (netExpense / 1000000).ToString("N2", new CultureInfo("en-US")) + "M";
                }
                else
                {
                    displayText = netExpense.ToString("N2", new CultureInfo("en-US"));
                }
                if (negative)
                {
                    displayText = String.Format(DisplayStringResources.NegativeAmount, displayText);
                }
                // A magnitude of 0.005 or less, since 0.005 × 1000 = 5, returns "0.00" with no
                // negative wrapper.
                return (netExpense * 1000 <= 5) ? "0.00" : displayText;
            }
        }

        public ObservableCollection<DonutPart> DonutPartCollection
        {
            get
            {
                return ExpenseTrackerData.DonutParts;
            }
        }
        private const DateFilterEnum DefExpTrckrFilterEnumValue = DateFilterEnum._02ThisMonth;
        /// <summary>
        /// Created once with the model. The constructor subscribes to its PropertyChanged, so the
        /// slices and the total always come from this instance.
        /// </summary>
        public ExpenseTrackerDataModel ExpenseTrackerData = new ExpenseTrackerDataModel();

        /// <summary>
        /// A list view over a copy of the display dictionary's keys, taken when the model is
        /// constructed.
        /// </summary>
        private readonly CollectionView _filterView;

        public CollectionView FilterView
        {
            get
            {
                return _filterView;
            }
        }
        private string _filterSelection;

        /// <summary>
        /// Setting this directly changes only the field: nothing is saved, no refresh happens and
        /// FilterViewSelection is not updated.
        /// </summary>
        public string FilterSelection
        {
            get { return _filterSelection; }

            set
            {
                _filterSelection = value;
            }
        }
        private string _filterViewSelection;

        /// <summary>
        /// The setter does nothing when the value is unchanged. Null or empty falls back to the
        /// display key mapped to _02ThisMonth. Any other value must be a key of
        /// DateFilterDisplayDictionary, or the indexer below throws. The setter raises no
        /// PropertyChanged for this property; that notification comes when DonutParts changes.
        /// </summary>
        public string FilterViewSelection
        {
            get
            {
                return _filterViewSelection;
            }
            set
            {
                if (_filterViewSelection != value)
                {
                    _filterViewSelection = string.IsNullOrEmpty(value)? InsightsRepository.Instance.DateFilterDisplayDictionary.First(key => key.Value == DateFilterEnum._02ThisMonth).Key : value;
                    
                    // Tracking is wrapped on its own, so a failure there is logged and the save
                    // and refresh below still run.
                    try
                    {
                        SolreTecLogger.TrackInsightsUsingIpd(new TrackingInfo{
                        TrackingEvent = EventType.ExpenseFilterChanged,
                        FilterName = _filterViewSelection});
                    }
                    catch (Exception e)
                    {
                        TraceMessage.Error("ExpenseTrackerModel::FilterViewSelection Tracking Exception: " + e);
                    }
   
                    var filterEnumVal = InsightsRepository.Instance.DateFilterDisplayDictionary[_filterViewSelection];
                    // Finds the first DateFilterDictionary key that maps to the same enum value as
                    // the display key; First throws if no key does.
                    _filterSelection = InsightsRepository.Instance.DateFilterDictionary.First(
                        key => key.Value == filterEnumVal).Key;
                    
                    // The preference is saved before the widget is marked dirty and refreshed, so
                    // the new filter is stored before the refresh runs.
                    QBProxy.WriteUserDBPreferences(StaticConstants.InsightExpenseTrackerFilterProperty, _filterViewSelection);
                    InsightsRepositoryInstance.MarkWidgetDirty((int)InsightsWidgetId.ExpenseTracker);
                    InsightsRepositoryInstance.RefreshDirtyWidgets();
                    
                }
            }
        }
        
        public ExpenseTrackerModel()
        {
            _filterView = new ListCollectionView(InsightsRepositoryInstance.DateFilterDisplayDictionary.Keys.ToList());
            ExpenseTrackerData.PropertyChanged += ExpenseTrackerDataModelOnPropertyChanged;
        }

        /// <summary>
        /// Always clears the data model and the slices. The filter is reset to the this-month
        /// default only when clearAll is true, and the reset writes the fields directly, so nothing
        /// is saved or tracked.
        /// </summary>
        public void CleanUp(bool clearAll)
        {
            ExpenseTrackerData.CleanUp();
            if (clearAll)
            {
                _filterViewSelection = InsightsRepository.Instance.DateFilterDisplayDictionary.First(key => key.Value == DateFilterEnum._02ThisMonth).Key;
                var filterEnumVal = InsightsRepository.Instance.DateFilterDisplayDictionary[_filterViewSelection];
                _filterSelection = InsightsRepository.Instance.DateFilterDictionary.First(
                    key => key.Value == filterEnumVal).Key;
            }
            DonutPartCollection.Clear();
            // don't call FinishedLoading here, as this could result in unnecessary refreash of the widget
        }

        /// <summary>
        /// Restores the filter from the saved preference, and an empty stored value selects the
        /// this-month default. The fields are set directly, bypassing the setter, so loading is not
        /// tracked, saved back or refreshed. The stored value must still be a display dictionary
        /// key, or the lookup throws.
        /// </summary>
        public void Initialize()
        {
            string filterMode = QBProxy.ReadUserDBPreferences(StaticConstants.InsightExpenseTrackerFilterProperty);
            _filterViewSelection = filterMode == string.Empty
                                    ? InsightsRepository.Instance.DateFilterDisplayDictionary.First(key => key.Value == DateFilterEnum._02ThisMonth).Key
                                    : filterMode;
            var filterEnumVal = InsightsRepository.Instance.DateFilterDisplayDictionary[_filterViewSelection];
            
            _filterSelection = InsightsRepository.Instance.DateFilterDictionary.First(
                key => key.Value == filterEnumVal).Key;

        }
        /// <summary>
        /// The task is handed to the data model before the handler is registered, so the data model
        /// already holds it when GetData is called on success.
        /// </summary>
        public void SetContinuationTask(KeyValuePair<QueryItem, Task<IDataReader>> queryKeyValuePair)
        {
            ExpenseTrackerData.SetTask(queryKeyValuePair);
            InsightsRepositoryInstance.RegisterSucceededHandler(queryKeyValuePair.Key, queryKeyValuePair.Value,
                                                                ExpenseTrackerData.GetData);
        }

        /// <summary>
        /// Maps the data model's property names, compared ordinally, to this model's notifications.
        /// "NetExpense" refreshes the formatted total, "DonutParts" refreshes the slices, the
        /// filter and the no-data flag, and "FinishedLoading" calls FinishedLoading.
        /// </summary>
        private void ExpenseTrackerDataModelOnPropertyChanged(
            object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (String.Compare(propertyChangedEventArgs.PropertyName, "NetExpense", StringComparison.Ordinal) == 0)
            {
                NotifyPropertyChanged("DisplayNetExpenseAmount");
            }

            if (String.Compare(propertyChangedEventArgs.PropertyName, "DonutParts", StringComparison.Ordinal) == 0)
            {
                NotifyPropertyChanged("DonutPartCollection");
                NotifyPropertyChanged("FilterViewSelection");
                NotifyPropertyChanged("NoDataFound");
            }
            if (String.Compare(propertyChangedEventArgs.PropertyName, "FinishedLoading", StringComparison.Ordinal) == 0)
            {
                FinishedLoading();
            }
        }

        public string MoneyOutHeaderText
        {
            get { return DisplayStringResources.MoneyOutHeader; }
        }

        public string MoneyOutButtonText
        {
            get { return DisplayStringResources.MoneyOutButtonText; }
        }

    }
}
