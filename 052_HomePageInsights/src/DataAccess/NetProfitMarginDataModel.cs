/*
 * Holds net and total income, with start and end dates, for a current and a previous period read
 * from up to two rows. InterpreteResultSet flattens each row into four ResultSet entries (net,
 * total, start, end) and sets the matching Has…DataFor… flag for each non-null income column. It
 * then copies entries 0 to 3 into the current-period fields and 4 to 7 into the previous-period
 * fields. The constructor and CleanUp both reset through initData.
 */
namespace HomePageInsights.DataAccess
{
    using System;
    using System.Data;
    using ManagedCommon.Utils.Tracing;

    public class NetProfitMarginDataModel : BaseDataModel
    {
        #region Private variables

        /// <summary>
        /// InterpreteResultSet writes these backing fields directly as TryParse out arguments,
        /// bypassing the property setters.
        /// </summary>
        private decimal thisPeriodNetIncome;
        private decimal thisPeriodTotalIncome;
        private decimal lastPeriodNetIncome;
        private decimal lastPeriodTotalIncome;
        private DateTime thisPeriodStartDate;
        private DateTime thisPeriodEndDate;
        private DateTime lastPeriodStartDate;
        private DateTime lastPeriodEndDate;
        #endregion

        #region Public Properties
        public decimal ThisPeriodNetIncome
        {
            get
            {
                return this.thisPeriodNetIncome;
            }
            set
            {
                this.thisPeriodNetIncome = value;
            }
        }

        public decimal ThisPeriodTotalIncome
        {
            get
            {
                return this.thisPeriodTotalIncome;
            }
            set
            {
                this.thisPeriodTotalIncome = value;
            }
        }

        public decimal LastPeriodNetIncome
        {
            get
            {
                return this.lastPeriodNetIncome;
            }
            set
            {
                this.lastPeriodNetIncome = value;
            }
        }

        public decimal LastPeriodTotalIncome
        {
            get
            {
                return this.lastPeriodTotalIncome;
            }
            set
            {
                this.lastPeriodTotalIncome = value;
            }
        }

        public DateTime ThisPeriodStartDate
        {
            get
            {
                return this.thisPeriodStartDate;
            }
            set
            {
                this.thisPeriodStartDate = value;
            }
        }

        public DateTime ThisPeriodEndDate
        {
            get
            {
                return this.thisPeriodEndDate;
            }
            set
            {
                this.thisPeriodEndDate = value;
            }
        }

        public DateTime LastPeriodStartDate
        {
            get
            {
                return this.lastPeriodStartDate;
            }
            set
            {
                this.lastPeriodStartDate = value;
            }
        }

        public DateTime LastPeriodEndDate
        {
            get
            {
                return this.lastPeriodEndDate;
            }
            set
            {
                this.lastPeriodEndDate = value;
            }
        }

        /// <summary>
        /// Reset to false at the start of each InterpreteResultSet and set once any income column
        /// in any row is non-null; initData leaves it unchanged.
        /// </summary>
        public bool HasTransactions { get; set; }

        /// <summary>
        /// The true initializer is overwritten by initData in the constructor, so a new instance
        /// starts at false.
        /// </summary>
        private bool hasTotalIncomeDataForPrevPeriod = true;

        public bool HasTotalIncomeDataForPrevPeriod
        {
            get { return this.hasTotalIncomeDataForPrevPeriod; }
            set { this.hasTotalIncomeDataForPrevPeriod = value; }
        }

        private bool hasNetIncomeDataForPrevPeriod = true;

        public bool HasNetIncomeDataForPrevPeriod
        {
            get { return this.hasNetIncomeDataForPrevPeriod; }
            set { this.hasNetIncomeDataForPrevPeriod = value; }
        }

        private bool hasTotalIncomeDataForCurrentPeriod = true;

        public bool HasTotalIncomeDataForCurrentPeriod
        {
            get { return this.hasTotalIncomeDataForCurrentPeriod; }
            set { this.hasTotalIncomeDataForCurrentPeriod = value; }
        }

        private bool hasNetIncomeDataForCurrentPeriod = true;

        public bool HasNetIncomeDataForCurrentPeriod
        {
            get { return this.hasNetIncomeDataForCurrentPeriod; }
            set { this.hasNetIncomeDataForCurrentPeriod = value; }
        }

        #endregion

        #region Public Methods
        public NetProfitMarginDataModel()
        {
            initData();
        }

        public void CleanUp()
        {
            initData();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Zeroes the amounts, clears the four data flags and sets every date to the current local
        /// time as a placeholder.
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
            hasTotalIncomeDataForCurrentPeriod = false;
            HasTotalIncomeDataForPrevPeriod = false;
            HasNetIncomeDataForCurrentPeriod = false;
            HasNetIncomeDataForPrevPeriod = false;
        }

        #endregion

        #region Overrides

        public override void InterpreteResultSet(IDataReader reader)
        {
            // Runs across rows: row 0 fills keys 0 to 3, row 1 fills keys 4 to 7.
            int index = 0;

            // The Has… flags are not reset here; once true they stay true until CleanUp runs.
            ResultSet.Clear();

            try
            {
                // at this point the database will return 2 records
                // first record will be this year's net income and gross income
                // second record will be last year's net income and gross income
                int loopCounter = 0;

                HasTransactions = false;
                while (reader.Read())
                {
                    // A null income column is stored as 0.
                    decimal columnData = 0;

                    if (!reader.IsDBNull(0))
                    {
                        HasTransactions = true;

                        //Updates false values if data exist
                        if (loopCounter == 0)
                        {
                            // Row 0 sets the current-period flags; any later row sets the
                            // previous-period flags.
                            HasNetIncomeDataForCurrentPeriod = true;
                        }
                        else
                        {
                            HasNetIncomeDataForPrevPeriod = true;
                        }
                        columnData = reader.GetDecimal(0);
                    }
                    // Each row adds exactly four entries, null columns included, so the positions
                    // read below stay fixed.
                    ResultSet.Add(index++, columnData);

                    columnData = 0;
                    if (!reader.IsDBNull(1))
                    {
                        HasTransactions = true;

                        //Updates false values if data exist
                        if (loopCounter == 0)
                        {
                            HasTotalIncomeDataForCurrentPeriod = true;
                        }
                        else
                        {
                            HasTotalIncomeDataForPrevPeriod = true;
                        }
                        columnData = reader.GetDecimal(1);
                    }
                    ResultSet.Add(index++, columnData);

                    // A null date becomes the current time.
                    ResultSet.Add(index++, !reader.IsDBNull(2) ? reader.GetDateTime(2) : DateTime.Now);
                    ResultSet.Add(index++, !reader.IsDBNull(3) ? reader.GetDateTime(3) : DateTime.Now);

                    loopCounter++;
                }

                reader.Close();

                // Example: two rows give 8 entries and fill both periods; one row gives 4, so the
                // previous-period fields keep their earlier values.
                if (ResultSet.Count >= 4)
                {
                    // Values go through ToString and TryParse in the current culture, and a failed
                    // parse sets the field to 0 or DateTime.MinValue.
                    decimal.TryParse(ResultSet[0].ToString(), out thisPeriodNetIncome);
                    decimal.TryParse(ResultSet[1].ToString(), out thisPeriodTotalIncome);
                    DateTime.TryParse(ResultSet[2].ToString(), out thisPeriodStartDate);
                    DateTime.TryParse(ResultSet[3].ToString(), out thisPeriodEndDate);
                }

                // Do a safety check in case the database does not return all 8 values
                if (ResultSet.Count >= 8)
                {
                    decimal.TryParse(ResultSet[4].ToString(), out lastPeriodNetIncome);
                    decimal.TryParse(ResultSet[5].ToString(), out lastPeriodTotalIncome);
                    DateTime.TryParse(ResultSet[6].ToString(), out lastPeriodStartDate);
                    DateTime.TryParse(ResultSet[7].ToString(), out lastPeriodEndDate);
                }
            }
            catch (Exception e)
            {
                // Fields filled before the failure keep their new values; the notifications and
                // base call below still run.
                TraceMessage.Error("NetProfitMarginDataModel::InterpreteResultSet : " + e);
            }

            // Only these two properties raise change notifications here.
            this.NotifyPropertyChanged("ThisPeriodNetIncome");
            this.NotifyPropertyChanged("HasTransactions");
            base.InterpreteResultSet(reader);
        }

        #endregion
    }
}
