/*
 * Reads rows of two expense periods each into a list of PYExpenseCompareChartData. Rows are first
 * flattened into ResultSet, six entries per row, and then read back three at a time (start, end,
 * expense) into the list, in row order. IsAnyDataPresent reports whether any expense column was
 * non-null.
 */
namespace HomePageInsights.DataAccess
{
    using System;
    using System.Data;
    using System.Globalization;
    using System.Text;
    using System.Collections.Generic;
    using ManagedCommon.Utils.Tracing;

    public class PYExpenseCompareDataModel : BaseDataModel
    {
        /// <summary>
        /// The same list instance is always exposed; it is cleared and refilled rather than
        /// replaced.
        /// </summary>
        private List<PYExpenseCompareChartData> allDurationData = new List<PYExpenseCompareChartData>();

        /// <summary>
        /// True once any expense column is non-null, even when its text parses to 0.
        /// </summary>
        private bool _isAnyDataPresent = false;

        public List<PYExpenseCompareChartData> AllDurationData
        {
            get
            {
                return allDurationData;
            }
        }

        public bool IsAnyDataPresent
        {
            get
            {
                return _isAnyDataPresent;
            }
            set
            {
                _isAnyDataPresent = value;
            }
        }

        public void CleanUp()
        {
            _isAnyDataPresent = false;
            try
            {
                allDurationData.Clear();
            }
            catch (Exception e)
            {
                TraceMessage.Error("PYExpenseCompareDataModel::CleanUp : Exception while cleaning up PYExpenseCompareDataModel: " + e);
            }
        }

        /// <summary>
        /// All columns are read as text: 0 to 2 are the first period's start, end and expense, and
        /// 3 to 5 are the second period's.
        /// </summary>
        public override void InterpreteResultSet(IDataReader reader)
        {
            allDurationData.Clear();
            int index = 0;
            ResultSet.Clear();
            _isAnyDataPresent = false;

            try
            {
                while (reader.Read())
                {
                    // Rows with a null column 0 add nothing, so ResultSet always holds a multiple
                    // of six entries.
                    if (!reader.IsDBNull(0))
                    {
                        // Today is only the default for a null column; text that fails to parse
                        // makes TryParse write DateTime.MinValue instead.
                        DateTime columnDateTimeData = DateTime.Today;
                        if (!reader.IsDBNull(0))
                        {
                            DateTime.TryParse(reader.GetString(0), out columnDateTimeData);
                        }
                        ResultSet.Add(index, columnDateTimeData);
                        ++index;

                        columnDateTimeData = DateTime.Today;
                        if (!reader.IsDBNull(1))
                        {
                            DateTime.TryParse(reader.GetString(1), out columnDateTimeData);
                        }
                        ResultSet.Add(index, columnDateTimeData);
                        ++index;

                        decimal columnDecimalData = 0M;
                        if (!reader.IsDBNull(2))
                        {
                            if (!_isAnyDataPresent)
                            {
                                _isAnyDataPresent = true;
                            }
                            // Invariant culture with NumberStyles.Number reads "1,500.25" as
                            // 1500.25; a failed parse gives 0.
                            decimal.TryParse(reader.GetString(2), NumberStyles.Number, CultureInfo.InvariantCulture, out columnDecimalData);
                        }
                        ResultSet.Add(index, columnDecimalData);
                        ++index;

                        columnDateTimeData = DateTime.Today;
                        if (!reader.IsDBNull(3))
                        {
                            DateTime.TryParse(reader.GetString(3), out columnDateTimeData);
                        }
                        ResultSet.Add(index, columnDateTimeData);
                        ++index;

                        columnDateTimeData = DateTime.Today;
                        if (!reader.IsDBNull(4))
                        {
                            DateTime.TryParse(reader.GetString(4), out columnDateTimeData);
                        }
                        ResultSet.Add(index, columnDateTimeData);
                        ++index;

                        columnDecimalData = 0M;
                        if (!reader.IsDBNull(5))
                        {
                            if (!_isAnyDataPresent)
                            {
                                _isAnyDataPresent = true;
                            }
                            decimal.TryParse(reader.GetString(5), NumberStyles.Number, CultureInfo.InvariantCulture, out columnDecimalData);
                        }
                        ResultSet.Add(index, columnDecimalData);
                        ++index;
                    }
                }

                reader.Close();

                index = 0;
                // Walks the entries in steps of three. Example: two rows give 12 entries and four
                // items, ordered row 1 first period, row 1 second, row 2 first, row 2 second.
                while (index < ResultSet.Count)
                {
                    DateTime startDate = new DateTime();
                    // Dates and amounts go back through ToString and TryParse in the current
                    // culture; fractional seconds do not survive the default date format.
                    DateTime.TryParse(ResultSet[index++].ToString(), out startDate);

                    DateTime endDate = new DateTime();
                    DateTime.TryParse(ResultSet[index++].ToString(), out endDate);
                    decimal expense = 0M;
                    decimal.TryParse(ResultSet[index++].ToString(), out expense);
                    PYExpenseCompareChartData newExpenseData = new PYExpenseCompareChartData(startDate, endDate, expense);
                    allDurationData.Add(newExpenseData);
                }

                // Raised only on success; after an exception neither is raised and the list may be
                // partly filled.
                this.NotifyPropertyChanged("IsAnyDataPresent");
                this.NotifyPropertyChanged("AllDurationData");
            }
            catch (Exception e)
            {
                TraceMessage.Error("PYExpenseCompareDataModel::InterpreteResultSet - unable to create expense collection " + e);
            }

            base.InterpreteResultSet(reader);
        }
    }
}
