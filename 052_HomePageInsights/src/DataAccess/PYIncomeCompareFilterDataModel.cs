using ManagedCommon.Utils.Tracing;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace HomePageInsights.DataAccess
{
    /// <summary>
    /// Builds the income-account filter from a single row. That row holds two colon-separated lists
    /// that are matched by position.
    /// </summary>
    public class PYIncomeCompareFilterDataModel : BaseDataModel
    {
        #region Variables
        /// <summary>
        /// Income account type list for Income earned Comparison
        /// </summary>
        private Dictionary<string, string> _incomeAccountTypeList = new Dictionary<string, string>();

        /// <summary>
        /// Holds account names list
        /// </summary>
        private List<string> _keyList = new List<string>();
        #endregion

        #region Properties
        /// <summary>
        /// Income account type list property
        /// </summary>
        public Dictionary<string, string> IncomeAccountTypeList
        {
            get
            {
                return _incomeAccountTypeList;
            }
        }

        /// <summary>
        /// Account names list property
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
                NotifyPropertyChanged("IncomeAccountTypeList");
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Clean up method to clear the lists
        /// </summary>
        public void CleanUp()
        {
            try
            {
                _incomeAccountTypeList.Clear();
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Exception while cleaning up PYIncomeCompareDataModel: " + ex);
            }
        }

        /// <summary>
        /// Interprete the result set of income account type list for Income earned comparison
        /// </summary>
        /// <param name="reader">IDataReader object</param>
        public override void InterpreteResultSet(IDataReader reader)
        {
            int index = 0;

            ResultSet.Clear();
            _incomeAccountTypeList.Clear();
            KeyList.Clear();
            try
            {
                // Only the first row is read. If there are no rows, IsDBNull throws, and the catch
                // block falls back to "All".
                reader.Read();
                if (!reader.IsDBNull(0))
                {
                    string accountIds = string.Empty;
                    if (!reader.IsDBNull(0))
                    {
                        accountIds = reader.GetString(0);
                    }
                    ResultSet.Add(index, accountIds);
                    index++;
                    string accountNames = string.Empty;
                    if (!reader.IsDBNull(1))
                    {
                        accountNames = reader.GetString(1);
                    }
                    ResultSet.Add(index, accountNames);
                    index++;
                }
                reader.Close();

                // "All" with the value -1 is always the first filter entry.
                _incomeAccountTypeList.Add("All", Convert.ToString(-1));
                List<string> list1 = new List<string>();
                List<string> list2 = new List<string>();
                if (ResultSet.Count == 2)
                {
                    list1 = ResultSet[0].ToString().Split(':').ToList();
                    list2 = ResultSet[1].ToString().Split(':').ToList();
                }
                // The keys come from column 0 and the values from column 1, matched by position. A
                // shorter second list throws, and so does a key that repeats or equals "All". In
                // every such case the catch block falls back to "All".
                for (int i = 0; i < list1.Count; i++)
                {
                    _incomeAccountTypeList.Add(list1[i], list2[i]);
                }

                // KeyList follows the dictionary's enumeration order, so "All" comes first here.
                foreach (var key in _incomeAccountTypeList.Keys)
                {
                    KeyList.Add(key);
                }
            }
            catch (Exception ex)
            {
                _incomeAccountTypeList["All"] = Convert.ToString(-1);
                KeyList.Add("All");
                TraceMessage.Error("PYIncomeCompare::InterpreteResultSet - unable to create income collection " + ex);
            }
            base.InterpreteResultSet(reader);
        }
        #endregion
    }
}
