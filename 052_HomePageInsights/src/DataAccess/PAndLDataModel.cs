using ManagedCommon.Utils.Tracing;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace HomePageInsights.DataAccess
{
    /// <summary>
    /// This uses the same row layout as IncomeExpenseTrendDataModel. It also fills
    /// WeeklyTrendAmount with net income per week and merges income and expense of opposite sign
    /// into a single bar.
    /// </summary>
    public class PAndLDataModel : BaseDataModel
    {
        #region Variables
        /// <summary>
        /// Holds Net income of selected time period
        /// </summary>
        private decimal _netIncomeAmount = 0;

        /// <summary>
        /// Holds Total income of selected time period
        /// </summary>
        private decimal _totalIncomeAmount = 0;

        /// <summary>
        /// Holds Total expense of selected time period
        /// </summary>
        private decimal _totalExpenseAmount = 0;

        /// <summary>
        /// Holds Weekly income amounts
        /// </summary>
        private List<KeyValuePair<string, decimal>> _weeklyIncomeAmount = new List<KeyValuePair<string, decimal>>();

        /// <summary>
        /// Holds Weekly expense amount
        /// </summary>
        private List<KeyValuePair<string, decimal>> _weeklyExpenseAmount = new List<KeyValuePair<string, decimal>>();

        /// <summary>
        /// Holds Weekly Trend ampounts
        /// </summary>
        private List<KeyValuePair<string, decimal>> _weeklyTrendAmount = new List<KeyValuePair<string, decimal>>();

        /// <summary>
        /// Holds Weekly date info
        /// </summary>
        private List<string> _weeklyDateInfo = new List<string>();

        /// <summary>
        /// Weekly date info in date time format
        /// </summary>
        private List<DateTime> _weeklyDateTimeInfo = new List<DateTime>();

        /// <summary>
        /// Holds Duration start date
        /// </summary>
        private DateTime _startDate = DateTime.MinValue;

        /// <summary>
        /// Holds Duration end date
        /// </summary>
        private DateTime _endDate = DateTime.MinValue;

        /// <summary>
        /// Holds Variable to hold the transactional status for the selected account type
        /// </summary>
        private bool hasTransactions = true;

        /// <summary>
        /// Holds Variable to hold the max value of the duration
        /// </summary>
        private decimal _maxVal = decimal.Zero;

        /// <summary>
        /// Holds Variable to hold the min value of the duration
        /// </summary>
        private decimal _minVal = decimal.Zero;

        /// <summary>
        /// Holds Variable to hold the interval of Y axis
        /// </summary>
        private decimal _intervalY = decimal.Zero;

        #endregion

        #region Properties
        /// <summary>
        /// Net income amount property
        /// </summary>
        public decimal NetIncomeAmount
        {
            get
            {
                return _netIncomeAmount;
            }
            set
            {
                _netIncomeAmount = value;
                NotifyPropertyChanged("NetIncomeAmount");
            }
        }

        /// <summary>
        /// Total income amount property
        /// </summary>
        public decimal TotalIncomeAmount
        {
            get
            {
                return _totalIncomeAmount;
            }

            set
            {
                _totalIncomeAmount = value;
                NotifyPropertyChanged("TotalIncomeAmount");
            }
        }

        /// <summary>
        /// Total expense amount property
        /// </summary>
        public decimal TotalExpenseAmount
        {
            get
            {
                return _totalExpenseAmount;
            }

            set
            {
                _totalExpenseAmount = value;
                NotifyPropertyChanged("TotalExpenseAmount");
            }
        }

        /// <summary>
        /// Weekly income amount property
        /// </summary>
        public List<KeyValuePair<string, decimal>> WeeklyIncomeAmount
        {
            get
            {
                return _weeklyIncomeAmount;
            }

            set
            {
                _weeklyIncomeAmount = value;
                NotifyPropertyChanged("WeeklyIncomeAmount");
            }
        }

        /// <summary>
        /// Weekly expense amount
        /// </summary>
        public List<KeyValuePair<string, decimal>> WeeklyExpenseAmount
        {
            get
            {
                return _weeklyExpenseAmount;
            }

            set
            {
                _weeklyExpenseAmount = value;
                NotifyPropertyChanged("WeeklyExpenseAmount");
            }
        }

        /// <summary>
        /// Weekly trend amount
        /// </summary>
        public List<KeyValuePair<string, decimal>> WeeklyTrendAmount
        {
            get
            {
                return _weeklyTrendAmount;
            }

            set
            {
                _weeklyTrendAmount = value;
                NotifyPropertyChanged("WeeklyTrendAmount");
            }
        }

        /// <summary>
        /// Weekly date info
        /// </summary>
        public List<string> WeeklyDateInfo
        {
            get
            {
                return _weeklyDateInfo;
            }

            set
            {
                _weeklyDateInfo = value;
                NotifyPropertyChanged("WeeklyDateInfo");
            }
        }

        /// <summary>
        /// Weekly date info in date time format
        /// </summary>
        public List<DateTime> WeeklyDateTimeInfo
        {
            get
            {
                return _weeklyDateTimeInfo;
            }

            set
            {
                _weeklyDateTimeInfo = value;
                NotifyPropertyChanged("WeeklyDateTimeInfo");
            }
        }

        /// <summary>
        /// Start date property of the selected duration
        /// </summary>
        public DateTime StartDate
        {
            get
            {
                return _startDate;
            }
        }

        /// <summary>
        /// End date property of the duration
        /// </summary>
        public DateTime EndDate
        {
            get
            {
                return _endDate;
            }
        }

        /// <summary>
        /// Max val property of Y axis
        /// </summary>
        public decimal MaxVal
        {
            get
            {
                return _maxVal;
            }
        }

        /// <summary>
        /// Min val property of Y axis
        /// </summary>
        public decimal MinVal
        {
            get
            {
                return _minVal;
            }
        }

        /// <summary>
        /// Interval Y property
        /// </summary>
        public decimal IntervalY
        {
            get
            {
                return _intervalY;
            }
        }

        /// <summary>
        /// Does the account type have any transactions property
        /// </summary>
        public bool HasTransactions
        {
            get { return hasTransactions; }
            set { hasTransactions = value; }
        }
        #endregion

        #region Methos
        /// <summary>
        /// Clean up method
        /// </summary>
        public void CleanUp()
        {
            NetIncomeAmount = decimal.Zero;
            TotalExpenseAmount = decimal.Zero;
            TotalIncomeAmount = decimal.Zero;

            WeeklyIncomeAmount.Clear();
            WeeklyExpenseAmount.Clear();
            WeeklyTrendAmount.Clear();
            WeeklyDateInfo.Clear();
            WeeklyDateTimeInfo.Clear();

            _startDate = DateTime.MinValue;
            _endDate = DateTime.MinValue;
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Contructor to initialize the lists
        /// </summary>
        public PAndLDataModel()
        {
            NetIncomeAmount = decimal.Zero;
            TotalExpenseAmount = decimal.Zero;
            TotalIncomeAmount = decimal.Zero;

            WeeklyIncomeAmount.Clear();
            WeeklyExpenseAmount.Clear();
            WeeklyTrendAmount.Clear();
            WeeklyDateInfo.Clear();
            WeeklyDateTimeInfo.Clear();
        }
        #endregion

        /// <summary>
        /// Interprets the result set read from the datareader
        /// </summary>
        /// <param name="reader">Reader object</param>
        public override void InterpreteResultSet(IDataReader reader)
        {
            int index = 0;

            ResultSet.Clear();
            _weeklyDateInfo.Clear();
            _weeklyDateTimeInfo.Clear();

            _maxVal = decimal.Zero;
            _minVal = decimal.Zero;
            _intervalY = decimal.Zero;

            try
            {
                HasTransactions = true;
                while (reader.Read())
                {
                    if (reader.IsDBNull(0) && reader.IsDBNull(1) && reader.IsDBNull(2))
                    {
                        HasTransactions = false;
                    }

                    ResultSet.Add(index, reader.IsDBNull(0) == true ? decimal.Zero : reader.GetDecimal(0));
                    index++;
                    ResultSet.Add(index, reader.IsDBNull(1) == true ? decimal.Zero : reader.GetDecimal(1));
                    if (!reader.IsDBNull(2))
                    {
                        DateTime dateVal = reader.GetDateTime(2);
                        if (_startDate == DateTime.MinValue)
                        {
                            _startDate = dateVal;
                        }
                        _endDate = dateVal;
                        _weeklyDateTimeInfo.Add(dateVal);
                    }

                    index++;
                }
                reader.Close();

                NotifyPropertyChanged("PnLFilterText");

                _weeklyDateInfo = HomePageInsights.Utils.DateFormatter.GetProcessedDate(_weeklyDateTimeInfo);
                // if record count of Result set is less than 3 then the columns in the collection were not executed as expected. (Expecting at least one column of data)
                if (ResultSet.Count >= 3)
                {
                    decimal valTemp = decimal.Zero;
                    decimal.TryParse(ResultSet[0].ToString(), out valTemp);
                    // Income is stored negative, so a stored total of -1500.00 is shown as income
                    // of 1500.00.
                    valTemp = -(valTemp);
                    TotalIncomeAmount = Math.Round(valTemp, 2);
                    decimal.TryParse(ResultSet[1].ToString(), out valTemp);
                    TotalExpenseAmount = Math.Round(valTemp, 2);
                    NetIncomeAmount = Math.Round((TotalIncomeAmount - TotalExpenseAmount), 2);

                    List<decimal> tempArray = new List<decimal>();
                    string curDateInfo = string.Empty;
                    decimal tempIncome = 0;
                    WeeklyIncomeAmount.Clear();
                    WeeklyExpenseAmount.Clear();

                    for (int i = 0, j = 2; j < ResultSet.Count; j++)
                    {
                        if (ResultSet[j] == null)
                        {
                            break;
                        }

                        decimal.TryParse(ResultSet[j].ToString(), out valTemp);
                        valTemp = -valTemp;
                        tempArray.Add(valTemp);
                        // Odd positions in tempArray are income and even positions are expense.
                        // The index i, which selects the shared date label, moves forward only on
                        // income entries.
                        if (tempArray.Count % 2 != 0)
                        {
                            curDateInfo = _weeklyDateInfo[i];
                            i++;

                            KeyValuePair<string, decimal> keyvalpairTemp = new KeyValuePair<string, decimal>(curDateInfo, Math.Round(valTemp, 2));
                            WeeklyIncomeAmount.Add(keyvalpairTemp);
                            // The unrounded income value is kept for the trend; the IndexOf
                            // lookup below rounds it to match the stored entry.
                            tempIncome = valTemp;
                        }
                        else if (tempArray.Count % 2 == 0)
                        {
                            // Unlike IncomeExpenseTrendDataModel, the expense keeps its negated
                            // sign here, so an expense stored as 40 is charted as -40.
                            KeyValuePair<string, decimal> keyvalpairTemp = new KeyValuePair<string, decimal>(curDateInfo, Math.Round(valTemp, 2));
                            WeeklyExpenseAmount.Add(keyvalpairTemp);

                            decimal inverseVal = -(valTemp);
                            // The trend is weekly income minus the stored expense. For example,
                            // 100 - 40 gives 60.
                            decimal trendValue = tempIncome - inverseVal;
                            keyvalpairTemp = new KeyValuePair<string, decimal>(curDateInfo, Math.Round(trendValue, 2));
                            WeeklyTrendAmount.Add(keyvalpairTemp);

                            // When income and the stored expense have opposite signs, the income
                            // and the charted expense lie on the same side of zero and the bar
                            // stacks them. For example, income 100 with a stored expense of -40
                            // (charted as 40) replaces the income entry with 140.
                            if ((tempIncome > 0 && inverseVal < 0) || (tempIncome < 0 && inverseVal > 0))
                            {
                                valTemp += tempIncome;

                                // IndexOf matches both the label and the value rounded the same
                                // way as the stored income entry.
                                int position = WeeklyIncomeAmount.IndexOf(new KeyValuePair<string, decimal>(curDateInfo, Math.Round(tempIncome, 2)));
                                WeeklyIncomeAmount.RemoveAt(position);
                                keyvalpairTemp = new KeyValuePair<string, decimal>(curDateInfo, Math.Round(valTemp, 2));
                                WeeklyIncomeAmount.Add(keyvalpairTemp);
                            }
                        }

                        // After a merge, valTemp holds the stacked value, and that is what drives
                        // the axis range.
                        if (valTemp > _maxVal)
                        {
                            _maxVal = valTemp;
                        }
                        else if (valTemp < _minVal)
                        {
                            _minVal = valTemp;
                        }
                    }

                    if (_minVal > _maxVal)
                    {
                        decimal tempVal = _minVal;
                        _minVal = _maxVal;
                        _maxVal = tempVal;
                    }

                    if (_minVal > 0)
                    {
                        _minVal = 0.0m;
                    }
                    if (_maxVal < 0)
                    {
                        _maxVal = 0.0m;
                    }

                    decimal valDiff = _maxVal - _minVal;
                    if (valDiff != 0.0m)
                    {
                        // This pads the bottom by 1 percent and the top by 4 percent of the range.
                        // For example, a range of -200 to 800 becomes -210 to 840.
                        _minVal -= (valDiff / 100);
                        _maxVal += (valDiff / 25);
                    }
                    else
                    {
                        // When every value is zero, a fixed small range keeps the axis from
                        // collapsing to zero height.
                        _minVal = new decimal(-0.5);
                        _maxVal = new decimal(0.54);
                    }
                }
                else
                {
                    // Returning here with fewer than three entries skips the property
                    // notifications and the base call.
                    return;
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("PAndLDataModel::InterpreteResultSet : " + ex);
            }
            NotifyPropertyChanged("WeeklyIncomeAmount");
            NotifyPropertyChanged("WeeklyExpenseAmount");
            NotifyPropertyChanged("WeeklyTrendAmount");
            NotifyPropertyChanged("MinVal");
            NotifyPropertyChanged("MaxVal");
            NotifyPropertyChanged("TotalIncomeAmount");
            NotifyPropertyChanged("TotalExpenseAmount");
            NotifyPropertyChanged("NetIncomeAmount");

            base.InterpreteResultSet(reader);
        }
    }
}
