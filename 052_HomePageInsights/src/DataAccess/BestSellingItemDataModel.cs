/*
 * Turns a best-selling-items query result into chart columns and computes the axis scale for a
 * column chart. InterpreteResultSet first copies each usable row into the flat ResultSet as a
 * group of six values. It then rebuilds BestSellingItemsChartData entries from those groups into
 * bestSellingItemsCollection and calls RefreshUI. RefreshUI wraps the list in a new
 * ListCollectionView and derives MinValue, MaxValue and IntervalX from it. Amounts are negated and
 * sorted ascending, so the largest seller comes first and its column sits lowest below zero.
 * CleanUp empties the list and resets the scale between loads.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using HomePageInsights.Model;
using ManagedCommon.Utils.Tracing;
using HomePageInsights.Resources;
using HomePageInsights.Utils;

namespace HomePageInsights.DataAccess
{
    /// <summary>
    /// Holds one chart column: the key name, the display label with parent and suffix text, the
    /// signed amount or count, and the record number taken from the first query column.
    /// </summary>
    public class BestSellingItemsChartData
    {
        public string ItemName { get; set; }
        public string ItemNameAndDesc { get; set; }
        public decimal AmtOrCnt { get; set; }
        public string RecNum { get; set; }

        public BestSellingItemsChartData()
        {
        }

        public BestSellingItemsChartData(string itemName, string itemNameAndDesc, decimal amtOrCnt,
                                         string recNum)
        {
            ItemName = itemName;
            ItemNameAndDesc = itemNameAndDesc;
            AmtOrCnt = amtOrCnt;
            RecNum = recNum;
        }
    }

    public class BestSellingItemsDataModel : BaseDataModel
    {
        /// <summary>
        /// Bound source for the chart. InterpreteResultSet clears and refills it in place, but
        /// replaces it with a new empty list when parsing throws.
        /// </summary>
        public List<BestSellingItemsChartData> bestSellingItemsCollection =
            new List<BestSellingItemsChartData>();

        /// <summary>
        /// Starts as an empty view so bindings never see null before the first load. RefreshUI
        /// replaces it through the property so the change is announced.
        /// </summary>
        private CollectionView _weeklyBestSellingItemsView =
            new ListCollectionView(new List<BestSellingItemsChartData>());

        private decimal _minVal;
        private decimal _maxVal;
        private decimal _intervalX;
        private Visibility _isVisible;


        /// <summary>
        /// Stay at DateTime.MinValue until a row supplies a non-null date. Neither CleanUp nor a
        /// later load with null dates resets them.
        /// </summary>
        private DateTime _startDate = DateTime.MinValue;
        private DateTime _endDate = DateTime.MinValue;

        public void CleanUp(){
            try {
                bestSellingItemsCollection.Clear();
                _weeklyBestSellingItemsView.Refresh();
                // Assigns the field rather than the property, so no WeeklyBestSellingItemsView
                // change is raised here. The next RefreshUI swaps in the loaded view and announces
                // it.
                _weeklyBestSellingItemsView =
                    new ListCollectionView(new List<BestSellingItemsChartData>());
                // Going through the properties raises MinValue and MaxValue changes so the axis
                // resets.
                MaxValue = Decimal.Zero;
                MinValue = Decimal.Zero;
            } catch(Exception ex) {
                TraceMessage.Error("BestSellingItemsDataModel::CleanUp : Exception while cleaning up BestSellingItemsDataModel: " + ex);
            }
        }
        /// <summary>
        /// Reads columns 0-5 only for rows whose amount column 2 is non-null. It stores six entries
        /// per row in ResultSet in a fixed order: record number, name, amount, parent, type and
        /// other flag. The second loop depends on that exact group size of six.
        /// </summary>
        public override void InterpreteResultSet(IDataReader reader)
        {
            int index = 0;
            ResultSet.Clear();
            bestSellingItemsCollection.Clear();

			try {
				while(reader.Read()){
					if(!reader.IsDBNull(2)){

						double itemRecNum = 0;
						if(!reader.IsDBNull(0)){
							// A non-numeric record number leaves 0, which later becomes the string
							// "0" in RecNum.
							double.TryParse(reader.GetString(0),out itemRecNum);
						}
						ResultSet.Add(index,itemRecNum);
						index++;

						ResultSet.Add(index, !reader.IsDBNull(1) ? reader.GetString(1) : string.Empty);
						index++;

						decimal itemAmtOrCnt = 0;
						if (!reader.IsDBNull(2))
						{
							// Parsed with the invariant culture because the column arrives as
							// text. A failed parse leaves the amount at 0.
							decimal.TryParse(reader.GetString(2), NumberStyles.Number, CultureInfo.InvariantCulture, out itemAmtOrCnt);
						}
						ResultSet.Add(index, itemAmtOrCnt);
						index++;

						string itemParent = string.Empty;
						if(!reader.IsDBNull(3)){
							itemParent = reader.GetString(3);
						}
						ResultSet.Add(index,itemParent);
						index++;


						ResultSet.Add(index, !reader.IsDBNull(4) ? reader.GetString(4) : string.Empty);
						index++;

						ResultSet.Add(index, !reader.IsDBNull(5) ? reader.GetInt32(5) : 0);
						index++;
					}
					// Dates are read for every row, including rows skipped for a null amount, so
					// the last non-null value wins.
					if(!reader.IsDBNull(6)){
						DateTime fromDate = reader.GetDateTime(6);
						_startDate = fromDate;
					}
					if(!reader.IsDBNull(7)){
						DateTime toDate = reader.GetDateTime(7);
						_endDate = toDate;
					}
				}
				reader.Close();
				NotifyPropertyChanged("BestSellingItemsFilterText");
				// convert data from result set to chart data
				List<BestSellingItemsChartData> temp =
					new List<BestSellingItemsChartData>();
				index = 0;
				// Walks the groups of six in order. Each ResultSet read advances index, so the
				// reads below must stay in the same order as the Add calls above.
				while(index < ResultSet.Count){
					string itemRecNum = ResultSet[index++].ToString();
					string itemName = ResultSet[index++].ToString();
					decimal itemAmtOrCnt = 0;
					// The amount was stored as a decimal, so ToString and TryParse both use the
					// current culture and round-trip it.
					decimal.TryParse(ResultSet[index++].ToString(), out itemAmtOrCnt);
					// Negated so larger sellers become larger negative values. For amounts 250 and
					// 100 the rows hold -250 and -100, and ascending order puts -250 first.
					itemAmtOrCnt = -itemAmtOrCnt;
					string itemParent = ResultSet[index++].ToString();
					string itemNameAndDesc = string.Empty;
					if(itemParent != string.Empty){
						// For name Widget and parent Parts this gives "Widget (Parts)". Line
						// breaks are then stripped so the label stays on one line.
						itemNameAndDesc = string.Format("{0} ({1})",itemName,itemParent);
					}else{
						itemNameAndDesc = string.Format("{0}",itemName);
					}
					if(itemNameAndDesc != null) itemNameAndDesc = itemNameAndDesc.Replace(Environment.NewLine, @"");
					string itemType = ResultSet[index++].ToString();
					if(itemType != string.Empty){
						// Only the key ItemName gets the type prefix, e.g. "Service:Widget"; the
						// label keeps the plain name.
						itemName = string.Format("{0}:{1}",itemType,itemName);
					}
					int otherItemNumber = 0;
					Int32.TryParse(ResultSet[index++].ToString(),out otherItemNumber);
					// A non-zero value from column 5 appends the resource suffix to the label.
					if(otherItemNumber != 0){
						itemNameAndDesc = string.Format("{0} - {1}",itemNameAndDesc,DisplayStringResources.ItemNameOtherExtension);
					}
					BestSellingItemsChartData dataTemp =
						new BestSellingItemsChartData(itemName, itemNameAndDesc, itemAmtOrCnt, itemRecNum);
					temp.Add(dataTemp);
				}
				// data for graph is ordered in ascending order as data points are binded to Columns instead of Bars
				// If it's bars then we'll have to order in descending order.
				temp = temp.OrderBy(x => x.AmtOrCnt).ToList();
				foreach(BestSellingItemsChartData dtm in temp)
				{
					bestSellingItemsCollection.Add(dtm);
				}
			} catch(Exception ex) {
			  TraceMessage.Error("bestSellingItemsDataModel::InterpreteResultSet - unable to create date collection " + ex);
			  // On any failure the chart gets an empty list, so RefreshUI collapses the control
			  // instead of showing partial data.
			  bestSellingItemsCollection = new List<BestSellingItemsChartData>();
			}

            // Runs after the try block whether or not parsing succeeded, followed by RefreshUI to
            // rebuild the view and scale.
            base.InterpreteResultSet(reader);
            RefreshUI();
        }

        public void RefreshUI()
        {
            WeeklyBestSellingItemsView = new ListCollectionView(bestSellingItemsCollection);
            if(WeeklyBestSellingItemsView.Count > 0)
            {
                IsVisible = Visibility.Visible;
                // The minimum is clamped to at most zero and the maximum to at least one, so the
                // axis spans zero. With only negated amounts such as -250 and -100, min is -250
                // and max becomes 1.
                _minVal = bestSellingItemsCollection.Min(x => x.AmtOrCnt) > Decimal.Zero ? Decimal.Zero : bestSellingItemsCollection.Min(x => x.AmtOrCnt);
                _maxVal = bestSellingItemsCollection.Max(x => x.AmtOrCnt) <= Decimal.Zero ? Decimal.One : bestSellingItemsCollection.Max(x => x.AmtOrCnt); // <= edge case added for single data column

                IntervalX = GraphInterval.GetDecimalInterval(_minVal, _maxVal, 4);

                // A zero interval would make the modulo and division below divide by zero, so that
                // step is skipped.
                if (IntervalX != Decimal.Zero) {
                    // Rounds each limit out to one whole interval beyond it. If the interval were
                    // 100, min -250 gives floor(-2.5)*100 - 100 = -400 and max 1 gives 0*100 + 100
                    // = 100.
                    if (_minVal % _intervalX != 0.0m)
                        MinValue = Math.Floor(_minVal / _intervalX) * _intervalX - _intervalX;
                    if (_maxVal % _intervalX != 0.0m)
                        MaxValue = Math.Floor(_maxVal / _intervalX) * _intervalX + _intervalX;

                    // Adds a 4% margin on each side: for -400..100 the range is 500, so the limits
                    // become -420 and 120. When a value is already a multiple of the interval, the
                    // property was not set above, so this step is what raises its change.
                    decimal range = (MaxValue - MinValue);
                    MinValue -= (range/25);
                    MaxValue += (range/25);
                }
                else
                {
                    // needed or scale won't be displayed
                    NotifyPropertyChanged("MinValue");
                    NotifyPropertyChanged("MaxValue");
                }

                // Raised after the limits are final because the multiplier is computed from
                // MaxValue - MinValue.
                NotifyPropertyChanged("MultiplierText");
            }
            else
            {
                // An empty result hides the chart and leaves the previous scale values in place.
                IsVisible = Visibility.Collapsed;
            }
        }

        public CollectionView WeeklyBestSellingItemsView
        {
            get { return _weeklyBestSellingItemsView; }
            set
            {
                if(value != _weeklyBestSellingItemsView)
                {
                    _weeklyBestSellingItemsView = value;
                    NotifyPropertyChanged("WeeklyBestSellingItemsView");
                }
            }
        }

        public decimal MinValue
        {
            get { return _minVal; }
            set
            {
                _minVal = value;
                NotifyPropertyChanged("MinValue");
            }
        }

        public decimal MaxValue
        {
            get { return _maxVal; }
            set
            {
                _maxVal = value;
                NotifyPropertyChanged("MaxValue");
            }
        }

        public string LegendText
        {
            get
            {
                return DisplayStringResources.GraphTcsLegend;
            }
        }

        public string MultiplierText
        {
            get
            {
                // Reading this getter also stores the multiplier in the shared
                // StaticConstants.CarouselScaleMultiplier, so that value tracks the most recent
                // read.
                decimal multiplier = Model.StaticConstants.CarouselScaleMultiplier = GetMultiplier(MaxValue - MinValue);
                if (multiplier != Decimal.One){
                    // Fixed en-US formatting keeps the separator stable, e.g. 1000 shows as
                    // "1,000".
                    return string.Format(DisplayStringResources.GraphsAmountMultiplierText,multiplier.ToString("N0",new CultureInfo("en-US")));
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Tries 10^15, 10^12, 10^9, 10^6 and 10^3 from the top and returns the first that is below
        /// a tenth of the range. A range of 50,000 exceeds 10 × 1,000 and returns 1,000, while
        /// 9,000 returns 1 and leaves labels unscaled.
        /// </summary>
        public decimal GetMultiplier(decimal range)
        {
            // 5 (10^15) is giga million as on Aug 2012.
            for (int exp = 5; exp > 0; exp--)
            {
                decimal amt = Convert.ToDecimal(Math.Pow(10, exp * 3));
                if (range > amt * 10)
                {
                    return amt;
                }
            }
            return Decimal.One;
        }

        public string GraphXScaleNumberFormat
        {
            get
            {
                // Fractional intervals need two decimals, or neighbouring ticks would show the
                // same label.
                return (IntervalX >= Decimal.One) ? "N0" : "N2";
            }
        }
        public decimal IntervalX
        {
            get { return _intervalX; }
            set
            {
                _intervalX = value;
                NotifyPropertyChanged("IntervalX");
            }
        }

        public Visibility IsVisible
        {
            get { return _isVisible; }
            set
            {
                _isVisible = value;
                NotifyPropertyChanged("IsVisible");
            }
        }
        public DateTime StartDate
        {
            get { return _startDate; }
        }

        public DateTime EndDate
        {
            get { return _endDate; }
        }
    }
}
