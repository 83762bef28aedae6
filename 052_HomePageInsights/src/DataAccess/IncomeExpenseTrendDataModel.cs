using ManagedCommon.Utils.Tracing;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace HomePageInsights.DataAccess
{
    /// <summary>
    /// Builds the income and expense chart series from a result set whose first row carries the
    /// period totals and whose later rows carry one week each. The income figures are stored with
    /// the opposite sign, so this class negates them.
    /// </summary>
    public class IncomeExpenseTrendDataModel : BaseDataModel
    {
        #region Variables
        /// <summary>
        /// Net income of selected time period
        /// </summary>
        private decimal _netIncomeAmount = 0;
        /// <summary>
        /// Total income of selected time period
        /// </summary>
        private decimal _totalIncomeAmount = 0;
        /// <summary>
        /// Total expense of selected time period
        /// </summary>
        private decimal _totalExpenseAmount = 0;
        /// <summary>
        /// Weekly income amounts
        /// </summary>
        private List<KeyValuePair<string, decimal>> _weeklyIncomeAmount = new List<KeyValuePair<string, decimal>>();
        /// <summary>
        /// Weekly expense amount
        /// </summary>
        private List<KeyValuePair<string, decimal>> _weeklyExpenseAmount = new List<KeyValuePair<string, decimal>>();
        /// <summary>
        /// Weekly Trend ampounts
        /// </summary>
        private List<KeyValuePair<string, decimal>> _weeklyTrendAmount = new List<KeyValuePair<string, decimal>>();
        /// <summary>
        /// Weekly date info
        /// </summary>
        private List<string> _weeklyDateInfo = new List<string>();
        /// <summary>
        /// Weekly date info in date time format
        /// </summary>
        private List<DateTime> _weeklyDateTimeInfo = new List<DateTime>();
        /// <summary>
        /// Duration start date
        /// </summary>
        private DateTime _startDate = DateTime.MinValue;
        /// <summary>
        /// Duration end date
        /// </summary>
        private DateTime _endDate = DateTime.MinValue;
        /// <summary>
        /// Variable to hold the transactional status for the selected account type
        /// </summary>
        private bool hasTransactions = true;
        /// <summary>
        /// Variable to hold the max value of the duration
        /// </summary>
        private decimal _maxVal = decimal.Zero;
        /// <summary>
        /// Variable to hold the min value of the duration
        /// </summary>
        private decimal _minVal = decimal.Zero;
        /// <summary>
        /// Variable to hold the interval of Y axis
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
        public IncomeExpenseTrendDataModel()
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

                    // Every row adds exactly two ResultSet entries, column 0 and then column 1.
                    // This pairing is what lets the loop below alternate between income and
                    // expense by parity.
                    ResultSet.Add(index, reader.IsDBNull(0) == true ? decimal.Zero : reader.GetDecimal(0));
                    index++;
                    ResultSet.Add(index, reader.IsDBNull(1) == true ? decimal.Zero : reader.GetDecimal(1));
                    if (!reader.IsDBNull(2))
                    {
                        // The first non-null date becomes the start date and the last one becomes
                        // the end date. A row with a null date still adds its two amounts but no
                        // date, which puts the amounts and the date labels out of step.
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

                NotifyPropertyChanged("InEFilterText");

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
                    // Net income is worked out from the values after rounding. For example,
                    // 1500.00 - 400.25 gives 1099.75.
                    NetIncomeAmount = Math.Round((TotalIncomeAmount - TotalExpenseAmount), 2);

                    List<decimal> tempArray = new List<decimal>();
                    string curDateInfo = string.Empty;
                    WeeklyIncomeAmount.Clear();
                    WeeklyExpenseAmount.Clear();

                    // The index i moves forward only on income entries, so each date label is
                    // shared by one income and expense pair. With fewer labels than pairs,
                    // _weeklyDateInfo[i] throws and the catch block ends the parse.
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
                        // For example, entries [-100, 40] become income 100 and expense 40.
                        if (tempArray.Count % 2 != 0)
                        {
                            curDateInfo = _weeklyDateInfo[i];
                            i++;

                            KeyValuePair<string, decimal> keyvalpairTemp = new KeyValuePair<string, decimal>(curDateInfo, Math.Round(valTemp, 2));
                            WeeklyIncomeAmount.Add(keyvalpairTemp);
                        }
                        else if (tempArray.Count % 2 == 0)
                        {
                            // Undoing the general negation gives the expense its stored sign.
                            decimal inverseVal = -(valTemp);
                            KeyValuePair<string, decimal> keyvalpairTemp = new KeyValuePair<string, decimal>(curDateInfo, Math.Round(inverseVal, 2));
                            WeeklyExpenseAmount.Add(keyvalpairTemp);

                            // Expense is tracked as a negative value for the axis range, so an
                            // expense of 40 counts as -40 below income.
                            valTemp = decimal.Zero - valTemp;
                        }

                        // The else-if means a value that raises the maximum is never checked
                        // against the minimum. That is harmless here because both bounds start at
                        // zero.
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

                    // Both bounds are clamped to include zero so the axis always shows the
                    // baseline.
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
                        // Only the top gets about 4 percent of headroom. For example, a range of
                        // -200 to 800 gives 1000 / 25 = 40, so the maximum becomes 840.
                        _maxVal += valDiff / new decimal(25);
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
                TraceMessage.Error("IncomeExpenseTrendDataModel::InterpreteResultSet : " + ex);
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
