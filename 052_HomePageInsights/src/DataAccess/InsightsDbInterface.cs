using HomePageInsights.Model;
using ManagedCommon.Utils.Tracing;
using System;
using System.Data;

namespace HomePageInsights.DataAccess
{
    /// <summary>
    /// Class used to handle the database functionalities
    /// </summary>
    internal class InsightsDbInterface : IDisposable
    {
        /// <summary>
        /// Database interface object to hold the database connection
        /// </summary>
        SqlAnywhereDbInterface _dbConnection;

        /// <summary>
        /// Creates the Database connecion
        /// </summary>
        /// <returns>True or false i.e Success or Failure</returns>
        private bool CreateDbConnection()
        {
            _dbConnection = new SqlAnywhereDbInterface();

            string dbConnectionString = InsightsRepository.Instance.DbConnectionString;
            // This loop spins with no delay or limit until the repository supplies a connection
            // string, and it logs on every pass.
            while (string.IsNullOrEmpty(dbConnectionString))
            {
                TraceMessage.Error($"InsightDBInterface::CreateDbConnection Waiting to get connection string...");
                dbConnectionString = InsightsRepository.Instance.DbConnectionString;
            }

            // Pooling is turned off, so each call to InitializeDbInterface opens a fresh physical
            // connection.
            dbConnectionString += ";Pooling=false";

            return _dbConnection.Connect(dbConnectionString);

        }

        /// <summary>
        /// This method is used to get hold of the database
        /// </summary>
        public bool InitializeDbInterface()
        {
            return CreateDbConnection();
        }

        /// <summary>
        /// This method is used to release the database connection
        /// </summary>
        public void ReleaseDbInterface()
        {
            // This requires a prior successful InitializeDbInterface. After it runs, _dbConnection
            // is null and Dispose does nothing.
            _dbConnection.Disconnect();
            _dbConnection.Dispose();
            _dbConnection = null;
        }

        /// <summary>
        /// Executes the queries and stored procedures to get the values from the database
        /// </summary>
        /// <param name="queryItem">QueryItem object</param>
        /// <returns>IDataReader object</returns>
        public IDataReader QueryData(QueryItem queryItem)
        {
            IDataReader reader;
            try
            {
                if (queryItem.QueryType == InsightsQueryType.ExecQuery)
                {
                    reader = _dbConnection.ExecuteQuery(queryItem.QueryString);
                }
                else
                {
                    string checkStoredProcQuery = SqlQueries.checkStoredProcQuery;
                    // Single quotes in the procedure name are doubled before the name is spliced
                    // into the SQL literal. A null name is replaced with an empty string.
                    checkStoredProcQuery = checkStoredProcQuery.Replace("StoredProcName", (queryItem.SpName ?? string.Empty).Replace("'", "''"));
                    reader = _dbConnection.ExecuteQuery(checkStoredProcQuery);

                    int storedProcStatus = 0;
                    if (reader != null)
                    {
                        while (reader.Read())
                        {
                            if (!reader.IsDBNull(0))
                            {
                                // The status read from the existence check is parsed here, but the
                                // procedure below runs whatever value it holds.
                                int.TryParse(reader.GetString(0), out storedProcStatus);
                            }
                        }
                        reader.Close();
                    }

                    reader = _dbConnection.ExecuteStoredProcedure(queryItem.SpName, queryItem.QueryParams);
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("InsightsDbInterface::QueryData : Exception occurred during execute query " + ex);
                // The exception is logged and rethrown, so callers must handle database failures
                // themselves.
                throw;
            }

            return reader;
        }

        /// <summary>
        /// IDispose interface method.
        /// </summary>
        public void Dispose() => _dbConnection?.Dispose();
    }
}
