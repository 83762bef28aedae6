/*
 * Holds total income and date ranges for a current and a previous period. The query returns the
 * current period in its first row and the previous one in its second. InterpreteResultSet stores
 * three values per row in ResultSet, then copies the first two groups into the backing fields.
 * HasTransactions and the two availability flags record which rows had a non-null income. The
 * constructor and CleanUp reset everything through initData.
 */
using System;
using ManagedCommon.Utils.Tracing;
using System.Data;
using HomePageInsights.Utils;

namespace HomePageInsights.DataAccess {
    public class BusinessGrowthDataModel : BaseDataModel
	{
		public decimal ThisPeriodTotalIncome{
			get{return thisPeriodTotalIncome;}
			set{thisPeriodTotalIncome = value;}
		}
		public decimal LastPeriodTotalIncome{
			get{return lastPeriodTotalIncome;}
			set{lastPeriodTotalIncome = value;}
		}

		public DateTime ThisPeriodStartDate {
			get {return this.thisPeriodStartDate;}
			set {this.thisPeriodStartDate = value;}
		}

		public DateTime ThisPeriodEndDate {
			get {return this.thisPeriodEndDate;}
			set {this.thisPeriodEndDate = value;}
		}

		public DateTime LastPeriodStartDate {
			get {return this.lastPeriodStartDate;}
			set {this.lastPeriodStartDate = value;}
		}
		public DateTime LastPeriodEndDate {
			get {return this.lastPeriodEndDate;}
			set {this.lastPeriodEndDate = value;}
		}

        private decimal thisPeriodTotalIncome;
        private decimal lastPeriodTotalIncome;
        private DateTime thisPeriodStartDate;
        private DateTime thisPeriodEndDate;
        private DateTime lastPeriodStartDate;
        private DateTime lastPeriodEndDate;
        public bool HasTransactions { get; set; }

		public bool HasTotalIncomeDataForPrevPeriod {get{return hasTotalIncomeDataForPrevPeriod;} set{hasTotalIncomeDataForPrevPeriod = value;}}
		public bool HasTotalIncomeDataForCurrentPeriod {get{return hasTotalIncomeDataForCurrentPeriod;} set{hasTotalIncomeDataForCurrentPeriod = value;}}

		/// <summary>
		/// The constructor's initData overwrites these initializers, so both flags start false.
		/// </summary>
		private bool hasTotalIncomeDataForPrevPeriod = true;
		private bool hasTotalIncomeDataForCurrentPeriod = true;

        public void CleanUp()
        {
            initData();
        }

        /// <summary>
        /// Dates reset to the current time, not MinValue, so an empty result cannot be told apart
        /// by its dates alone.
        /// </summary>
        private void initData()
        {
            ThisPeriodTotalIncome = 0.0m;
            LastPeriodTotalIncome = 0.0m;
            ThisPeriodStartDate = DateTime.Now;
            ThisPeriodEndDate = DateTime.Now;
            LastPeriodStartDate = DateTime.Now;
            LastPeriodEndDate = DateTime.Now;

			hasTotalIncomeDataForCurrentPeriod = false;
			HasTotalIncomeDataForPrevPeriod = false;
        }

        public BusinessGrowthDataModel()
        {
            initData();
        }

        public override void InterpreteResultSet(IDataReader reader)
        {
            int index = 0;
            ResultSet.Clear();
            try
            {
				// Row 0 is the current period and any later row is the previous one. The flags are
				// only ever set to true here, so a value from an earlier load persists unless
				// CleanUp runs first.
				int rowNUmber = 0;
				HasTransactions = false;
                while (reader.Read())
                {
                    // A null income stores 0 but leaves the flags untouched, which separates zero
                    // income from missing data.
                    decimal totalIncome = 0;
                    if (!reader.IsDBNull(0))
                    {
						HasTransactions = true;
						if (rowNUmber == 0)
						{
							HasTotalIncomeDataForCurrentPeriod = true;
						}
						else
						{
							HasTotalIncomeDataForPrevPeriod = true;
						}
                        totalIncome = reader.GetDecimal(0);
                    }
                    ResultSet.Add(index, totalIncome);
                    index++;

                    // Null dates fall back to the current time.
                    ResultSet.Add(index, !reader.IsDBNull(1) ? reader.GetDateTime(1) : DateTime.Now);
                    index++;

                    ResultSet.Add(index, !reader.IsDBNull(2) ? reader.GetDateTime(2) : DateTime.Now);
                    index++;
					rowNUmber++;
                }
                reader.Close();

                // Values round-trip through ToString and TryParse straight into the fields, so no
                // property change is raised for them, and the default DateTime string drops
                // fractions of a second. Groups past the second row are ignored.
                if (ResultSet.Count >= 3)
                {
                decimal.TryParse(ResultSet[0].ToString(), out thisPeriodTotalIncome);
                DateTime.TryParse(ResultSet[1].ToString(), out thisPeriodStartDate);
                DateTime.TryParse(ResultSet[2].ToString(), out thisPeriodEndDate);
                }

                if (ResultSet.Count >= 6)
                {
                decimal.TryParse(ResultSet[3].ToString(), out lastPeriodTotalIncome);
                DateTime.TryParse(ResultSet[4].ToString(), out lastPeriodStartDate);
                DateTime.TryParse(ResultSet[5].ToString(), out lastPeriodEndDate);
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("BusinessGrowthDataModel::InterpreteResultSet : " + ex);
            }

            // Raised even when parsing threw, so bound views update from whatever state was left.
            NotifyPropertyChanged("ThisPeriodTotalIncome");
            NotifyPropertyChanged("HasTransactions");

            base.InterpreteResultSet(reader);
        }
    }
}
