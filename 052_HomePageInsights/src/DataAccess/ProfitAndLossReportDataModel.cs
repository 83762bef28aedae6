namespace HomePageInsights.DataAccess
{
    using ManagedCommon.Utils.Tracing;
    using System;
    using System.Data;

    /// <summary>
    /// Data object for the Profit and Loss report
    /// </summary>
    public class ProfitAndLossReportDataModel : BaseDataModel
    {
        private decimal thisPeriodNetIncome;
        /// <summary>
        /// Total net income for this fiscal period
        /// </summary>
        public decimal ThisPeriodNetIncome {
            get { return thisPeriodNetIncome; }
            set { thisPeriodNetIncome = value; }
        }

        private decimal thisPeriodTotalIncome;
        /// <summary>
        /// Total income for this fiscal period
        /// </summary>
        public decimal ThisPeriodTotalIncome {
            get { return thisPeriodTotalIncome; }
            set { thisPeriodTotalIncome = value; }
        }

        private decimal lastPeriodNetIncome;
        /// <summary>
        /// Total net income for last fiscal period
        /// </summary>
        public decimal LastPeriodNetIncome {
            get { return lastPeriodNetIncome; }
            set { lastPeriodNetIncome = value; }
        }

        private decimal lastPeriodTotalIncome;
        /// <summary>
        /// Total income for last fiscal period
        /// </summary>
        public decimal LastPeriodTotalIncome {
            get { return lastPeriodTotalIncome; }
            set { lastPeriodTotalIncome = value; }
        }

        private DateTime thisPeriodStartDate;
        /// <summary>
        /// Start date for this period result
        /// </summary>
        public DateTime ThisPeriodStartDate {
            get { return thisPeriodStartDate; }
            set { thisPeriodStartDate = value; }
        }

        private DateTime thisPeriodEndDate;
        /// <summary>
        /// End date for this period result
        /// </summary>
        public DateTime ThisPeriodEndDate {
            get { return thisPeriodEndDate; }
            set { thisPeriodEndDate = value; }
        }

        private DateTime lastPeriodStartDate;
        /// <summary>
        /// Start date for last period result
        /// </summary>
        public DateTime LastPeriodStartDate {
            get { return lastPeriodStartDate; }
            set { lastPeriodStartDate = value; }
        }

        private DateTime lastPeriodEndDate;
        /// <summary>
        /// End date for last period result
        /// </summary>
        public DateTime LastPeriodEndDate {
            get { return lastPeriodEndDate; }
            set { lastPeriodEndDate = value; }
        }

        /// <summary>
        /// Reset dataset
        /// </summary>
        public void CleanUp()
        {
            // Resets amounts to zero and all four dates to the current time, the same state as a
            // new instance.
            initData();
        }
        
        /// <summary>
        /// Initialize default values
        /// </summary>
        private void initData()
        {
            ThisPeriodNetIncome = 0.0M;
            ThisPeriodTotalIncome = 0.0M;

            LastPeriodNetIncome = 0.0M;
            LastPeriodTotalIncome = 0.0M;

            ThisPeriodStartDate = DateTime.Now;
            ThisPeriodEndDate = DateTime.Now;

            LastPeriodStartDate = DateTime.Now;
            LastPeriodEndDate = DateTime.Now;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ProfitAndLossReportDataModel() : base()
        {
            initData();
        }
        
        /// <summary>
        /// Profit and Loss data set interpretation
        /// </summary>
        /// <param name="reader"></param>
        public override void InterpreteResultSet(IDataReader reader)
        {
            // Flattens every row into consecutive integer keys, four per row: net income, total
            // income, start date, end date. Two rows give keys 0 to 7.
            int c = 0;
            ResultSet.Clear();
            try
            {
                // The first row is taken as this period and the second as last period, so the
                // query must return them in that order.
                while (reader.Read())
                {
                    // A NULL amount is stored as zero, and a NULL date as the current time, so one
                    // missing column does not shift the keys of the columns after it.
                    ResultSet.Add(c, !reader.IsDBNull(0) ? reader.GetDecimal(0) : 0M);
                    c++;
                    ResultSet.Add(c, !reader.IsDBNull(1) ? reader.GetDecimal(1) : 0M);
                    c++;
                    ResultSet.Add(c, !reader.IsDBNull(2) ? reader.GetDateTime(2) : DateTime.Now);
                    c++;
                    ResultSet.Add(c, !reader.IsDBNull(3) ? reader.GetDateTime(3) : DateTime.Now);
                    c++;
                }
                reader.Close();
                // With fewer than two rows the fields keep their earlier values. The caller still
                // gets a change notification and the base handling.
                if (ResultSet.Count < 8)
                    return;
                // Values pass through ToString and TryParse, so a failed parse leaves the target
                // field at its default, zero or DateTime.MinValue, rather than throwing.
                Decimal.TryParse(ResultSet[0].ToString(), out thisPeriodNetIncome);
                Decimal.TryParse(ResultSet[1].ToString(), out thisPeriodTotalIncome);
                DateTime.TryParse(ResultSet[2].ToString(), out thisPeriodStartDate);
                DateTime.TryParse(ResultSet[3].ToString(), out thisPeriodEndDate);

                Decimal.TryParse(ResultSet[4].ToString(), out lastPeriodNetIncome);
                Decimal.TryParse(ResultSet[5].ToString(), out lastPeriodTotalIncome);
                DateTime.TryParse(ResultSet[6].ToString(), out lastPeriodStartDate);
                DateTime.TryParse(ResultSet[7].ToString(), out lastPeriodEndDate);
            }
            catch (Exception e)
            {
                TraceMessage.Error("ProfitAndLossReportDataModel::InterpreteResultSet : " + e);
            }
            // Only this one property name is raised, even when all eight fields may have changed.
            NotifyPropertyChanged("ThisPeriodNetIncome");
            base.InterpreteResultSet(reader);
        }
    }
}
