/*
 * Wraps one SQL Anywhere connection held in a single field that every method shares. Connect must
 * be called first to open it from a connection string. ExecuteQuery, ExecuteNonQuery and
 * ExecuteStoredProcedure then run commands on that connection, and each throws DataException when
 * the connection is missing or not open. Disconnect closes the connection but keeps the object,
 * while Dispose releases it and clears the field, so a later Connect builds a new one.
 */
namespace HomePageInsights.DataAccess
{
    using ManagedCommon.Utils.Tracing;
    using Sap.Data.SQLAnywhere;
    using System;
    using System.Data;

    /// <summary>
    /// Encapsulation for SAP data Anywhere provider and SQL Anywhere database
    /// </summary>
    public class SqlAnywhereDbInterface : IDisposable
    {
        //Reference to sql connection object
        private SAConnection _connection;

        /// <summary>
        /// Open a connection to the database using provided connection string
        /// </summary>
        /// <param name="connectionString"></param>
        /// <returns></returns>
        public bool Connect(string connectionString)
        {
            // The result stays true unless the string is empty or opening the connection throws.
            bool result = true;

            try
            {
                // A null or empty string returns false and leaves any existing connection field
                // untouched.
                if (!string.IsNullOrEmpty(connectionString))
                {
                    _connection = new SAConnection(connectionString);
                    _connection.Open();
                }
                else
                {
                    result = false;
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("SqlAnywhereDbInterface::Connect : " + e.ToString());
                // Disposing here clears a connection that was created but failed to open, so the
                // query methods later see null and throw instead of using it.
                Dispose();
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Close any open connection to the database
        /// </summary>
        public void Disconnect()
        {
            if (_connection != null)
            {
                // The field stays set after Close, so the query methods see a closed state and
                // throw rather than reopen it; Dispose is still needed to release the object.
                _connection.Close();
            }
        }

        /// <summary>
        /// Execute the provided SQL query
        /// </summary>
        /// <param name="queryString"></param>
        /// <returns>Result data set</returns>
        public IDataReader ExecuteQuery(string queryString)
        {
            IDataReader result = null;

            // A null or empty query returns a null reader without checking the connection, so
            // callers must handle null even when not connected.
            if (!string.IsNullOrEmpty(queryString))
            {
                if (_connection != null && _connection.State == ConnectionState.Open)
                {
                    using (SACommand command = _connection.CreateCommand())
                    {
                        command.CommandText = queryString;
                        // SingleResult asks the provider for the first result set only, so any
                        // later result sets of a batch are not returned.
                        result = command.ExecuteReader(CommandBehavior.SingleResult);
                    }
                }
                else
                {
                    throw new DataException("Not connected to database");
                }
            }
            return result;
        }

        /// <summary>
        /// Execute a query without result dataset
        /// </summary>
        /// <param name="queryString"></param>
        public void ExecuteNonQuery(string queryString)
        {
            // A null or empty statement does nothing and raises no error, even when not connected.
            if (!string.IsNullOrEmpty(queryString))
            {
                if (_connection != null && _connection.State == ConnectionState.Open)
                {
                    using (SACommand command = _connection.CreateCommand())
                    {
                        command.CommandText = queryString;
                        command.ExecuteNonQuery();
                    }
                }
                else
                {
                    throw new DataException("Not connected to database");
                }
            }
        }

        /// <summary>
        /// Interface to executing stored procedures.
        /// </summary>
        /// <param name="storedProcName"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public IDataReader ExecuteStoredProcedure(string storedProcName, QueryParam[] parameters)
        {
            IDataReader result = null;
            if (_connection != null && _connection.State == ConnectionState.Open)
            {
                using (SACommand command = new SACommand(storedProcName, _connection))
                {
                    command.CommandType = CommandType.StoredProcedure;
                    // A null array runs the procedure with no parameters.
                    if (parameters != null)
                    {
                        for (int i = 0, l = parameters.Length; i < l; i++)
                        {
                            QueryParam param = parameters[i];
                            SAParameter sParam = command.CreateParameter();

                            // Only String and Int get a database type and value; any other Type
                            // value still adds a parameter with both left unset.
                            switch (param.Type)
                            {
                                case ParamType.String:
                                    sParam.SADbType = SADbType.NVarChar;
                                    sParam.Value = param.Val;
                                    break;
                                case ParamType.Int:
                                    sParam.SADbType = SADbType.Integer;
                                    // The value is converted to an unsigned 64-bit number, so "7"
                                    // or 7 becomes 7, while a negative or non-numeric value throws
                                    // before the procedure runs.
                                    sParam.Value = Convert.ToUInt64(param.Val);
                                    break;
                            }
                            sParam.Direction = ParameterDirection.Input;
                            command.Parameters.Add(sParam);
                        }
                    }
                    result = command.ExecuteReader();
                }
            }
            else
            {
                throw new DataException("Not connected to database");
            }
            return result;
        }

        /// <summary>
        /// Cleanup database connection object
        /// </summary>
        public void Dispose()
        {
            if (_connection != null)
            {
                // Clearing the field lets Dispose run more than once and makes every later
                // connection check treat the object as disconnected.
                _connection.Dispose();
                _connection = null;
            }
        }
    }
}
