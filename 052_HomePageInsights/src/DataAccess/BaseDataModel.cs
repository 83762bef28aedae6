namespace HomePageInsights.DataAccess
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Threading.Tasks;
    using ManagedCommon.BusienssObjects;
    using ManagedCommon.Utils.Tracing;

    /// <summary>
    /// Base for the dashboard models. A subclass overrides InterpreteResultSet and calls the base
    /// version last, so "FinishedLoading" is raised once its values are in place.
    /// </summary>
    public class BaseDataModel : BusinessBase
    {
        public Hashtable ResultSet = new Hashtable();

        public Task<IDataReader> QueryTask;
        public QueryItem QueryItem;

        /// <summary>
        /// Get the data
        /// </summary>
        public void GetData()
        {
            try
            {
                // Reading QueryTask.Result blocks until the query finishes. A fault comes back
                // wrapped in an AggregateException, which the catch below logs.
                InterpreteResultSet(QueryTask.Result);
            }
            catch (Exception e)
            {
                TraceMessage.Error("BaseDataModel::GetData : " + e);
            }

            // This runs even when the query or parsing failed, so listeners always learn that
            // loading has ended.
            NotifyPropertyChanged("FinishedLoading");
        }

        /// <summary>
        /// Set the kick off the query task
        /// </summary>
        /// <param name="querKeyValuePair"></param>
        public void SetTask(KeyValuePair<QueryItem, Task<IDataReader>> querKeyValuePair)
        {
            // Only stores the pair. The query runs when the task runs, and GetData reads its
            // result later.
            QueryTask = querKeyValuePair.Value;
            QueryItem = querKeyValuePair.Key;
        }

        /// <summary>
        /// Any Generic processing of the datareader goes here.  Include the base call with any inherited implementation.
        /// </summary>
        /// <param name="reader"></param>
        public virtual void InterpreteResultSet(IDataReader reader)
        {
            // Special processing goes in the inheriting call
            NotifyPropertyChanged("FinishedLoading");
        }
    }
}
