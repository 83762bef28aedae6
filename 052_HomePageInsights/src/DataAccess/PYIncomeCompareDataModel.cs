/*
 * Turns rows of paired period totals into a flat list of points for an income comparison across
 * two periods. InterpreteResultSet first copies each row into ResultSet as six values: start, end
 * and income for the first period, then the same three for the second. It then reads ResultSet
 * back three values at a time and builds one PYIncomeCompareChartData per period, with the income
 * sign flipped. AllDurationData and IsAnyDataPresent are reset at the start of each call, so they
 * reflect only the last reader, and CleanUp clears them between uses.
 */
using ManagedCommon.Utils.Tracing;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace HomePageInsights.DataAccess
{
    /// <summary>
    /// One point of the comparison: the start and end dates of a period and its income total.
    /// </summary>
    public class PYIncomeCompareChartData
    {
        public PYIncomeCompareChartData()
        { }

        /// <summary>
        /// InterpreteResultSet passes the income to this constructor already negated.
        /// </summary>
        public PYIncomeCompareChartData(DateTime startDate, DateTime endDate, decimal totalIncome)
        {
            TotalIncome = totalIncome;
            StartDate = startDate;
            EndDate = endDate;
        }
        
        public DateTime StartDate { get; set; }
        
        public DateTime EndDate { get; set; }
        
        public decimal TotalIncome { get; set; }
    }

    public class PYIncomeCompareDataModel : BaseDataModel
    {
        #region Variables
        /// <summary>
        /// List to hold the income data
        /// </summary>
        private List<PYIncomeCompareChartData> allDurationData = new List<PYIncomeCompareChartData>();

        /// <summary>
        /// Bool value to hold the data availability
        /// </summary>
        private bool _isAnyDataPresent;
        #endregion

        #region Properties
        /// <summary>
        /// List property to hold all the duration data
        /// </summary>
        public List<PYIncomeCompareChartData> AllDurationData
        {
            // Returns the live list, which InterpreteResultSet and CleanUp clear in place, so a
            // caller holding it sees those changes.
            get { return allDurationData; }
        }

        /// <summary>
        /// Property to hold the transaction status
        /// </summary>
        public bool IsAnyDataPresent
        {
            get { return _isAnyDataPresent; }
            set { _isAnyDataPresent = value; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Clean up method
        /// </summary>
        public void CleanUp()
        {
            _isAnyDataPresent = false;
            try
            {
                allDurationData.Clear();
            }
            catch (Exception ex)
            {
                TraceMessage.Error("PYIncomeCompareDataModel::CleanUp : Exception while cleaning up PYIncomeCompareDataModel: " + ex);
            }
        }

        /// <summary>
        /// Interprete the result set of Income data
        /// </summary>
        /// <param name="reader">IDataReader object</param>
        public override void InterpreteResultSet(IDataReader reader)
        {
            // All state is reset before reading, so a read that fails early leaves an empty list
            // and a false flag rather than the previous results.
            allDurationData.Clear();
            int index = 0;
            ResultSet.Clear();
            _isAnyDataPresent = false;
            try
            {
                while (reader.Read())
                {
                    // Rows whose first column is null are skipped entirely, so ResultSet grows
                    // only in groups of six and the three-at-a-time loop below never reads past
                    // its end.
                    if (!reader.IsDBNull(0))
                    {
                        // A null date falls back to today, but a string that DateTime.TryParse
                        // rejects leaves DateTime.MinValue, because TryParse sets its out value to
                        // the default on failure.
                        DateTime startDate = DateTime.Today;
                        if (!reader.IsDBNull(0))
                        {
                            DateTime.TryParse(reader.GetString(0), out startDate);
                        }

                        ResultSet.Add(index, startDate);
                        index++;

                        DateTime endDate = DateTime.Today;
                        if (!reader.IsDBNull(1))
                        {
                            DateTime.TryParse(reader.GetString(1), out endDate);
                        }
                        ResultSet.Add(index, endDate);
                        index++;

                        decimal totalIncome = 0;
                        if (!reader.IsDBNull(2))
                        {
                            // A non-null income column in any row marks data as present, even when
                            // its value is zero or fails to parse.
                            if (!_isAnyDataPresent)
                            {
                                _isAnyDataPresent = true;
                            }

                            // Parsed with the invariant culture, so "1234.50" gives 1234.50 in any
                            // locale, and an unparsable value stays 0.
                            decimal.TryParse(reader.GetString(2), NumberStyles.Number, CultureInfo.InvariantCulture, out totalIncome);
                        }
                        ResultSet.Add(index, totalIncome);
                        index++;

                        // Columns 3 to 5 repeat the same layout for the second period, so each row
                        // yields two periods.
                        startDate = DateTime.Today;
                        if (!reader.IsDBNull(3))
                        {
                            DateTime.TryParse(reader.GetString(3), out startDate);
                        }
                        ResultSet.Add(index, startDate);
                        index++;

                        endDate = DateTime.Today;
                        if (!reader.IsDBNull(4))
                        {
                            DateTime.TryParse(reader.GetString(4), out endDate);
                        }
                        ResultSet.Add(index, endDate);
                        index++;

                        totalIncome = 0;
                        if (!reader.IsDBNull(5))
                        {
                            if (!_isAnyDataPresent)
                            {
                                _isAnyDataPresent = true;
                            }

                            decimal.TryParse(reader.GetString(5), NumberStyles.Number, CultureInfo.InvariantCulture, out totalIncome);
                        }
                        ResultSet.Add(index, totalIncome);
                        index++;
                    }

                }
                reader.Close();

                // Entries 0 to 2 give the first period of the first row, entries 3 to 5 give its
                // second period, and so on.
                int i = 0;
                while (i < ResultSet.Count)
                {
                    DateTime startDate = new DateTime();
                    // Each value is round-tripped through ToString and TryParse in the current
                    // culture, and a value that fails to parse comes back as MinValue or 0.
                    DateTime.TryParse(ResultSet[i++].ToString(), out startDate);

                    DateTime endDate = new DateTime();
                    DateTime.TryParse(ResultSet[i++].ToString(), out endDate);

                    decimal totalIncome = new decimal();
                    decimal.TryParse(ResultSet[i++].ToString(), out totalIncome);

                    // The income is negated, so a stored total of -500 becomes 500 in the chart
                    // data.
                    PYIncomeCompareChartData pyIncomeCompareChartData = new PYIncomeCompareChartData(startDate, endDate, (-1 * totalIncome));
                    allDurationData.Add(pyIncomeCompareChartData);
                }
                // These notifications fire only after a complete pass. After an exception they are
                // skipped, but the base call below still runs.
                NotifyPropertyChanged("IsAnyDataPresent");
                NotifyPropertyChanged("AllDurationData");
            }
            catch (Exception ex)
            {
                TraceMessage.Error("PYIncomeCompareDataModel::InterpreteResultSet - unable to create income collection " + ex);
            }
            // This call sits outside the try, so the base handling runs whether or not parsing
            // succeeded.
            base.InterpreteResultSet(reader);
        }
        #endregion
    }
}
