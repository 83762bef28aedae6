/*
 * Holds a count and an amount read from the first row of a data reader and exposes them as
 * properties that raise change notifications; the constructor and CleanUp reset both to zero.
 */
namespace HomePageInsights.DataAccess
{
    using System.Data;
    using ManagedCommon.Utils.Tracing;

    public class IncomeTrackerDataModel : BaseDataModel
    {
        private decimal _amount;
        private int _count;

        /// <summary>
        /// Amount
        /// </summary>
        public decimal Amount
        {
            get
            {
                return this._amount;
            }

            set
            {
                this._amount = value;
                NotifyPropertyChanged("Amount");
            }
        }

        /// <summary>
        /// Counter
        /// </summary>
        public int Count
        {
            get
            {
                return this._count;
            }

            set
            {
                this._count = value;
                NotifyPropertyChanged("Count");
            }
        }

        /// <summary>
        /// Cleanup when loggin out.
        /// </summary>
        public void CleanUp()
        {
            this.Amount = 0.0M;
            this.Count = 0;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public IncomeTrackerDataModel()
        {
            this.Count = 0;
            this.Amount = 0.0M;
        }
       
        public override void InterpreteResultSet(IDataReader reader)
        {
            // Only the first row is read; any further rows are ignored.
            reader.Read();

            // The indexer overwrites keys 0 and 1, so repeated calls need no Clear.
            this.ResultSet[0] = reader[0];
            this.ResultSet[1] = reader[1];

            int count = 0;
            decimal amount = 0.0M;
            // Values are parsed from their string form, and a failed parse, such as on the empty
            // string a DBNull gives, leaves 0. Nothing here catches exceptions, so a failure
            // reaches the catch in GetData, which logs it and still raises FinishedLoading.
            int.TryParse(this.ResultSet[0].ToString(), out count);
            decimal.TryParse(this.ResultSet[1].ToString(), out amount);
            this.Count = count;
            this.Amount = amount;

            // Must call this at the end to contain the Generic Handling
            base.InterpreteResultSet(reader);
        }
    }
}
