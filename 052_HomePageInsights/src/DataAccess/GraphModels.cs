/*
 * Turns data-reader rows into chart-ready customer sales items for a WPF column chart.
 * TopCustomersBySalesDataModel.InterpreteResultSet reads each row into flat triples in the
 * inherited ResultSet and stores the report dates. It then rebuilds ChartData items from those
 * triples, negates their volumes and sorts them. RefreshUI wraps the sorted list in a
 * ListCollectionView and derives the axis bounds, interval, visibility and a scale multiplier,
 * raising change notifications for bindings. CleanUp empties the list and view and zeroes the
 * bounds. Reading MultiplierText also writes the shared StaticConstants.CarouselScaleMultiplier.
 */
namespace HomePageInsights.DataAccess
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using HomePageInsights.Model;
    using ManagedCommon.Utils.Tracing;
    using Resx=HomePageInsights.Resources;

    /// <summary>
    /// Integer query order:
    /// 0 - Name
    /// 1 - Total
    /// Date query order:
    /// 0 - first date of time range
    /// 1 - last date of time range
    /// </summary>
    public class ChartData
    {
        public ChartData()
        {
        }

        /// <summary>
        /// recNum must be non-null, since ToString is called on it.
        /// </summary>
        public ChartData(string customerName, decimal salesVolume, string recNum)
        {
            CustomerName = customerName;
            SalesVolume = salesVolume;
            RecNum = recNum.ToString();
        }

        /// <summary>
        /// Customer name in the time range
        /// </summary>
        public string CustomerName { get; set; }

        /// <summary>
        /// Total Sales Volume of the customer
        /// </summary>
        public decimal SalesVolume { get; set; }

        /// <summary>
        /// Record ID of the customer in ar table
        /// </summary>
        public string RecNum { get; set; }
    }
    
    /// <summary>
    /// Top 5 Customers by Sales Data Model
    /// </summary>
    public class TopCustomersBySalesDataModel : BaseDataModel
    {
        /// <summary>
        /// Sorted items shown by the chart; RefreshUI wraps this same list in WeeklyIncomeView, so
        /// clearing the list also empties that view once it is refreshed.
        /// </summary>
        public List<ChartData> customerSalesCollection = new List<ChartData>();

        /// <summary>
        /// Back MinValue and MaxValue, but RefreshUI also assigns them directly, which raises no
        /// notification, so RefreshUI must notify by itself whenever it skips the setters.
        /// </summary>
        private decimal _minVal = decimal.Zero;
        private decimal _maxVal = decimal.Zero;
        private decimal _intervalX = decimal.Zero;

        /// <summary>
        /// Starts as an empty view so bindings have a view before the first result arrives.
        /// </summary>
        private CollectionView _weeklyIncomeView = new ListCollectionView(new List<ChartData>());
        private Visibility _isVisible = Visibility.Visible;

        /// <summary>
        /// Remain DateTime.MinValue until some row has a non-null date in column 3 or 4.
        /// </summary>
        private DateTime _startDate = DateTime.MinValue;
        private DateTime _endDate = DateTime.MinValue;

        /// <summary>
        /// Empties the chart and zeroes both bounds; IntervalX, IsVisible and the dates keep their
        /// values. When the current view wraps customerSalesCollection, refreshing it after the
        /// Clear pushes the empty state to bound controls before the view is swapped for a new
        /// empty one. Any exception is logged and swallowed.
        /// </summary>
        public void CleanUp()
        {
            try
            {
                customerSalesCollection.Clear();                

                // clear the binding
                // Dumb, but needed to clear the UI
                WeeklyIncomeView.Refresh();
                WeeklyIncomeView = new ListCollectionView(new List<ChartData>());

                MaxValue = decimal.Zero;
                MinValue = decimal.Zero;
            }
            catch (Exception ex)
            {
                TraceMessage.Error("TopCustomersBySalesDataModel::CleanUp : Exception while cleaning up TopCustomersBySalesDataModel: " + ex);
            }
        }

        /// <summary>
        /// Interprets the resultset that is obtained from SQLDAO
        /// </summary>
        /// <param name="reader"></param>
        public override void InterpreteResultSet(IDataReader reader)
        {
            // Running Hashtable key; clearing ResultSet first stops Hashtable.Add from throwing on
            // keys left by an earlier call.
            int i = 0;

            // Empty state
            ResultSet.Clear();
            customerSalesCollection.Clear();

            try
            {
                // Parse our various queries
                while (reader.Read())
                {
                    // Check the first item in the list
                    if (!reader.IsDBNull(2))
                    {
                        // Get our result list of customer sales, we need to create what the dataseries is going to use on our own
                        double index = 0;
                        // Column 0 is parsed with the invariant culture and may contain thousands
                        // separators, so "1,250.5" gives 1250.5; a null or unparsable value stores
                        // 0.
                        if (!reader.IsDBNull(0))
                        {
                            double.TryParse(reader.GetString(0), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out index);
                        }

                        // Each row with a non-null column 2 adds three consecutive keys: the
                        // column-0 double, the column-1 name, then the column-2 decimal. Rows with
                        // a null column 2 add nothing but can still set the dates.
                        this.ResultSet.Add(i, index);
                        ++i;

                        string name = reader.IsDBNull(1) ? string.Empty : reader.GetString(1);
                        this.ResultSet.Add(i, name);
                        ++i;

                        decimal total = 0;
                        if (!reader.IsDBNull(2))
                        {
                            // Unlike column 0, this parse uses the current culture; a failed parse
                            // stores 0.
                            decimal.TryParse(reader.GetString(2), out total);
                        }

                        this.ResultSet.Add(i, total);
                        ++i;
                    }

                    // Process our hidden item for time range
                    if (!reader.IsDBNull(3))
                    {
                        // The dates are overwritten row by row, so the last non-null value in each
                        // column wins.
                        DateTime sDate = reader.GetDateTime(3);
                        this._startDate = sDate;
                    }

                    if (!reader.IsDBNull(4))
                    {
                        DateTime eDate = reader.GetDateTime(4);
                        this._endDate = eDate;
                    }
                }

                // Close our query
                reader.Close();

                NotifyPropertyChanged("TopCustomersFilterText");

                List<ChartData> tempCollection = new List<ChartData>();
                // Parse the resulting data
                i = 0;
                // Each pass consumes one triple; the count is a multiple of three because every
                // qualifying row added exactly three keys.
                while (i < ResultSet.Count)
                {
                    string custID = string.Empty;
                    var name = string.Empty;
                    decimal salesVol = 0;

                    // The triples are read back in insertion order: the column-0 double becomes
                    // the volume through its string form, the name follows, and the column-2
                    // decimal becomes the record text.
                    decimal.TryParse(ResultSet[i++].ToString(), out salesVol);
                    name = ResultSet[i++].ToString();
                    custID = ResultSet[i++].ToString();
                    
                    if (salesVol != decimal.Zero)
                    {
                        // Volumes are negated so that the ascending sort below puts the largest
                        // first: 1200 and 5000 become -1200 and -5000, which sort as -5000, -1200.
                        salesVol = decimal.MinusOne * salesVol;
                    }
                    
                    ChartData chartData = new ChartData(name, salesVol, custID.ToString());
                    tempCollection.Add(chartData);
                }
                
                //now sort the chart with the largest at the top
                tempCollection = tempCollection.OrderBy(
                    x => x.SalesVolume).ToList();

                //add the sorted list  to the collection
                foreach (var item in tempCollection)
                {
                    customerSalesCollection.Add(item);
                }  
            }
            catch (Exception exp)
            {
                TraceMessage.Error("TopCustomerBySalesDataModel::InterpreteResultSet - unable to create date collection " + exp);
                // Any failure drops the partial list for a new empty one, so RefreshUI then
                // collapses the chart.
                customerSalesCollection = new List<ChartData>();
            }

            // The base call raises FinishedLoading before RefreshUI builds the view and bounds;
            // GetData raises it once more afterward.
            base.InterpreteResultSet(reader);
            RefreshUI();
        }

        /// <summary>
        /// The lower bound is capped at zero, and the upper bound is forced to one when no value is
        /// positive, so a chart of negated volumes still spans zero; -5000 and -1200 give bounds
        /// -5000 and 1.
        /// </summary>
        public void RefreshUI()
        {
            //refresh the bindings for column chart
            WeeklyIncomeView = new ListCollectionView(customerSalesCollection);

            if (WeeklyIncomeView.Count > 0)
            {
                IsVisible = Visibility.Visible;
                _minVal = customerSalesCollection.Min(x => x.SalesVolume) > decimal.Zero ? decimal.Zero 
                    : customerSalesCollection.Min(x => x.SalesVolume);
                _maxVal = customerSalesCollection.Max(x => x.SalesVolume) <= decimal.Zero ? decimal.One
                    : customerSalesCollection.Max(x => x.SalesVolume);
                IntervalX = Utils.GraphInterval.GetDecimalInterval(_minVal, _maxVal, 4);

                // A zero interval skips the rounding and padding below.
                if (IntervalX != decimal.Zero)
                {
                    // Round down min value
                    if (_minVal % _intervalX != 0.0M)
                    {
                        // A minimum off the interval grid is floored to a multiple and then
                        // lowered one more step: with interval 2000, -5000 floors to -6000 and
                        // becomes -8000. An exact multiple skips the setter and leaves the field
                        // as it is.
                        MinValue = (Math.Floor(_minVal / _intervalX) * _intervalX) - _intervalX;
                    }

                    // Round up max value
                    if (_maxVal % _intervalX != 0.0M)
                    {
                        // A maximum off the grid is floored and then raised one step: 1 with
                        // interval 2000 gives 0 + 2000 = 2000.
                        MaxValue = (Math.Floor(_maxVal / _intervalX) * _intervalX) + _intervalX;
                    }
                     
                    // Both ends are padded by a twenty-fifth of the span through the setters,
                    // which notifies bindings even when the rounding was skipped: a span of 10000
                    // pads 400, giving -8400 and 2400.
                    decimal total = MaxValue - MinValue;
                    MinValue = MinValue - (total / 25.0M); 
                    MaxValue = MaxValue + (total / 25.0M);
                }
                else
                {
                    // The bounds were written only to the fields, so bindings must be told here.
                    NotifyPropertyChanged("MinValue");
                    NotifyPropertyChanged("MaxValue");
                }

                // MultiplierText depends on the new bounds.
                NotifyPropertyChanged("MultiplierText");
            }
            else
            {
                // Empty data hides the chart and leaves the earlier bounds and interval as they
                // were.
                IsVisible = Visibility.Collapsed;
            }
        }

        public CollectionView WeeklyIncomeView
        {
            get
            {
                return this._weeklyIncomeView;
            }

            set
            {
                // Only a different instance raises the notification; RefreshUI always passes a new
                // view, so every refresh notifies.
                if (value != this._weeklyIncomeView)
                {
                    this._weeklyIncomeView = value;
                    this.NotifyPropertyChanged("WeeklyIncomeView");
                }
            }
        }

        public decimal MinValue
        {
            get
            {
                return this._minVal;
            }

            set
            {
                this._minVal = value;                
                NotifyPropertyChanged("MinValue");
            }
        }

        public decimal MaxValue
        {
            get
            {
                return this._maxVal;
            }

            set
            {
                this._maxVal = value;                
                NotifyPropertyChanged("MaxValue");
            }
        }
        
        public string LegendText
        {
            get
            {
                return Resx::DisplayStringResources.GraphTcsLegend;
            }
        }

        public string MultiplierText
        {
            get
            {
                // Each read also stores the multiplier in the shared
                // StaticConstants.CarouselScaleMultiplier, so the static value follows the most
                // recent read.
                decimal multiplier = StaticConstants.CarouselScaleMultiplier = GetMultiplier(MaxValue - MinValue);

                if(multiplier != 1)
                { 
                    // The multiplier is formatted with en-US grouping whatever the current
                    // culture, so 1000 shows as "1,000".
                    return string.Format(Resx::DisplayStringResources.GraphsAmountMultiplierText,
                        multiplier.ToString("N0", new System.Globalization.CultureInfo("en-US")));
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Returns the largest of 10^15, 10^12, 10^9, 10^6 and 10^3 that the range exceeds by more
        /// than tenfold, else 1. A range of 10400 passes 10 × 1000 and returns 1000; a range of
        /// exactly 10000 returns 1.
        /// </summary>
        public decimal GetMultiplier(decimal range)
        {
            for(int i = 5; i > 0; --i)
            {
                decimal multiplier = Convert.ToDecimal(Math.Pow(10, (i * 3)));

                if(range > (multiplier * 10))
                {
                    return multiplier;
                }
            }

            return 1;
        }

        public string GraphXScaleNumberFormat
        {
            get
            {
                // The leading {} escapes the format string for XAML binding markup; intervals of 1
                // or more show whole numbers, and smaller ones show two decimals.
                if(IntervalX >= 1)
                {
                    return "{}{0:#,#0}";
                }

                return "{}{0:#,#0.00}";
            }
        }

        // Note binding to zero or negative will cause rendering issues
        public decimal IntervalX
        {
            get
            {
                return _intervalX;
            }
            set
            {
                _intervalX = value;
                NotifyPropertyChanged("IntervalX");
            }
        }

        public Visibility IsVisible
        {
            get
            {
                return this._isVisible;
            }
            set
            {
                this._isVisible = value;
                NotifyPropertyChanged("IsVisible");
            }
        }

        /// <summary>
        /// Gets the rpeort start date
        /// </summary>
        public DateTime StartDate
        {
            get
            {
                return this._startDate;
            }
        }
        
        /// <summary>
        /// Gets the report end date
        /// </summary>
        public DateTime EndDate
        {
            get
            {
                return this._endDate;
            }
        }
    }
}
