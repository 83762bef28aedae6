namespace HomePageInsights.DataAccess
{
    using ManagedCommon.Utils.Tracing;
    using System;
    using System.Data;
    using System.Runtime.ExceptionServices;
    using System.Threading;

    /// <summary>
    /// Encapsulation of access for real data object
    /// </summary>
    public class RealDataAccess : IDataAccess
    {
        // max number of 'concurrent' queries allowed/controlled by worker threads.
        public static readonly int MaxDbConnections = 2;

        // connection semaphore for restricting 'concurrent' access to database for read only access (fetch)
        private Semaphore _semaphore = new Semaphore(MaxDbConnections, MaxDbConnections);

        /// <summary>
        /// Fetch data from provided source using provided QueryItem
        /// </summary>
        /// <param name="queryItem"></param>
        /// <returns>IDataReader</returns>
        [HandleProcessCorruptedStateExceptions]
        public IDataReader FetchData(QueryItem queryItem)
        {
            InsightsDbInterface dbInterface = null;

            try
            {
                // A failed wait is only logged, and the query still runs. Every path below
                // releases exactly once, so the semaphore count can go above what was acquired if
                // the wait failed.
                _semaphore.WaitOne();
            }
            catch (Exception e)
            {
                TraceMessage.Error("RealDataAccess::FetchData : Semaphore waitone exception: " + e);
            }

            try
            {
                dbInterface = new InsightsDbInterface();
                IDataReader reader = null;
                // When the interface cannot initialize, the call returns null just as it does when
                // an exception occurs, so callers must check for null.
                if (dbInterface.InitializeDbInterface())
                {
                    reader = dbInterface.QueryData(queryItem);
                    if (reader != null)
                    {
                        // The rows are read here, while the connection is still open.
                        var table = new DataTable();
                        table.Load(reader);
                        reader = table.CreateDataReader();
                    }
                }
                // The interface is released before the rows are returned. Setting the local to
                // null stops the finally block from releasing it a second time.
                dbInterface.ReleaseDbInterface();
                dbInterface = null;

                try
                {
                    // The slot is given back here, after the rows were read. The limit of
                    // MaxDbConnections covers opening the connection, running the query and
                    // reading its rows.
                    _semaphore.Release();
                }
                catch (Exception e)
                {
                    TraceMessage.Error("RealDataAccess::FetchData : Semaphore release exception: " + e);
                }

                return reader;
            }
            catch (Exception e)
            {
                // This path releases the slot too, so the try and catch together release once on
                // every path that reaches them.
                try
                {
                    _semaphore.Release();
                }
                catch (Exception e2)
                {
                    TraceMessage.Error("RealDataAccess::FetchData : Semaphore release exception: " + e2);
                }

                TraceMessage.Error("Error fetching data: " + e);
            }
            finally
            {
                // This is reached only when an exception is thrown between creating the interface
                // and clearing the local.
                if (dbInterface != null)
                {
                    TraceMessage.Info("Inside Finally with dbInterface not null. Calling release DB connection here.");

                    dbInterface.ReleaseDbInterface();
                }
            }

            return null;
        }
    }
}
