/*
 * Builds the name-to-id choices for an expense account type filter from one reader row. Column 0
 * holds the names and column 1 the ids, each list joined by ':'. "All" with id "-1" always comes
 * first, and KeyList mirrors the dictionary keys. Any exception leaves only "All" in both.
 */
namespace HomePageInsights.DataAccess
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Text;
    using ManagedCommon.Utils.Tracing;

    public class PYExpenseCompareFilterDataModel : BaseDataModel
    {
        private Dictionary<string, string> _expenseAccountTypeList = new Dictionary<string, string>();

        public Dictionary<string, string> ExpenseAccountTypeList
        {
            get
            {
                return _expenseAccountTypeList;
            }
        }

        private List<string> _keyList = new List<string>();

        /// <summary>
        /// The setter swaps the list and raises a notification named ExpenseAccountTypeList, not
        /// KeyList.
        /// </summary>
        public List<string> KeyList
        {
            get
            {
                return _keyList;
            }

            set
            {
                _keyList = value;
                this.NotifyPropertyChanged("ExpenseAccountTypeList");
            }
        }

        /// <summary>
        /// KeyList is not cleared here.
        /// </summary>
        public void CleanUp()
        {
            try
            {
                _expenseAccountTypeList.Clear();
            }
            catch (Exception e)
            {
                TraceMessage.Error("Exception while cleaning up PYExpenseCompareDataModel: " + e);
            }
        }

        public override void InterpreteResultSet(IDataReader reader)
        {
            int index = 0;
            ResultSet.Clear();
            _expenseAccountTypeList.Clear();
            // Clears the current list through the getter.
            KeyList.Clear();

            try
            {
                // Only the first row is read.
                reader.Read();
                // With a null column 0, ResultSet stays empty and only "All" is offered.
                if (!reader.IsDBNull(0))
                {
                    string columnData = string.Empty;

                    if (!reader.IsDBNull(0))
                    {
                        columnData = reader.GetString(0);
                    }

                    ResultSet.Add(index, columnData);
                    ++index;

                    columnData = string.Empty;

                    if (!reader.IsDBNull(1))
                    {
                        columnData = reader.GetString(1);
                    }

                    ResultSet.Add(index, columnData);
                    ++index;
                }

                // The reader is closed before base.InterpreteResultSet receives it.
                reader.Close();

                //Add hard coded All option at the top of Combo box
                _expenseAccountTypeList.Add("All", Convert.ToString(-1));

                //Split the elements
                List<string> allKeyElements = new List<string>();
                List<string> allValElements = new List<string>();

                // Example: "Travel:Meals" and "12:15" give Travel→12 and Meals→15 after All→-1.
                if (ResultSet.Count == 2)
                {
                    allKeyElements = ResultSet[0].ToString().Split(':').ToList();
                    allValElements = ResultSet[1].ToString().Split(':').ToList();
                }

                // A duplicate name, including "All", or fewer ids than names throws here, and the
                // catch then offers only "All".
                for (int i = 0; i < allKeyElements.Count; i++)
                {
                    _expenseAccountTypeList.Add(allKeyElements[i], allValElements[i]);
                }

                // Filled after all adds, so KeyList starts with "All" as well.
                foreach (string key in _expenseAccountTypeList.Keys)
                {
                    KeyList.Add(key);
                }
            }
            catch (Exception e)
            {
                //Add hard coded All option at the top of Combo box
                _expenseAccountTypeList.Clear();
                // Both are cleared first because some entries may already have been added before
                // the failure.
                KeyList.Clear();
                _expenseAccountTypeList.Add("All", Convert.ToString(-1));
                KeyList.Add("All");

                TraceMessage.Error("PYExpenseCompare::InterpreteResultSet - unable to create expense collection " + e);
            }

            // Reached on both the success and the fallback paths.
            base.InterpreteResultSet(reader);
        }
    }
}
