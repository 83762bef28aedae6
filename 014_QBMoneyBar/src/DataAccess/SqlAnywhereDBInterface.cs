using System;
using System.Collections;
using System.Data;
using ManagedCommon.Utils.Tracing;
using Sap.Data.SQLAnywhere;

namespace QBMoneyBar.DataAccess
{
    /// <summary>
    /// Holds one SQL Anywhere connection. Connect opens it, ExecuteQuery reads from it, and Dispose
    /// releases it and sets it back to null so Connect can run again.
    /// </summary>
    internal class SqlAnywhereDBInterface : IDisposable
    {
        private SAConnection _connection;

        /// <summary>
        /// Connect the onject to a database corresponding to the given connection string 
        /// </summary>
        /// <param name="connectionString"> A string correponding to the database which to open the connection against.</param>
        /// <returns> True if the connection against the database is successfully est</returns>
        public bool Connect(string connectionString)
        {
            bool ret = true;

            try
            {
                // A null or empty connection string returns false without creating a connection
                // and without touching an existing one.
                if (!string.IsNullOrEmpty(connectionString))
                {
                    _connection = new SAConnection(connectionString);

                    //Open a connection to SQL Anywhere
                    _connection.Open();
                }
                else
                {
                    ret = false;
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error(ex.StackTrace);
                // On failure the partly built connection is disposed and nulled, so a later
                // ExecuteQuery throws "Not connected to database" instead of using it.
                Dispose();
                ret = false;
            }

            return ret;
        } //Connect   

        /// <summary> 
        /// Disconnect the connection from the current database
        /// </summary>
        public void Disconnect()
        {
            if (_connection != null)
            {
                // Only closes the connection; the object stays assigned until Dispose.
                _connection.Close();
            }
        } //Disconnect

        /// <summary>
        /// Given a query string,return an hashtable representing the item from the database corresponding to the query string.
        /// </summary>
        /// <param name="queryString"> A SQL string between "" like the following" SELECT * from items Where.. "</param>
        /// <returns> An instance of an hashtable having as keys the column indexes 0 and 1 and as value the result from the first row of the query for the correspoding column </returns>
        public Hashtable ExecuteQuery(string queryString)
        {
            // Capacity 2 matches the two column slots filled below. A null or empty query returns
            // this empty table without checking the connection.
            var ret = new Hashtable(2);

            if (!string.IsNullOrEmpty(queryString))
            {
                if (_connection != null && _connection.State == ConnectionState.Open)
                {
                    using (var command = _connection.CreateCommand())
                    {
                        command.CommandText = queryString;

                        // Only the first row and only columns 0 and 1 are read, so the query must
                        // select at least two columns or the index 1 read throws.
                        var dataReader = command.ExecuteReader(CommandBehavior.SingleResult);
                        if (dataReader.Read())
                        {
                            ret[0] = dataReader[0];
                            ret[1] = dataReader[1];
                        }
                    }
                }
                else
                {
                    throw new DataException("Not connected to database");
                }
            }
            return ret;
        } //ExecuteQuery
 
        /// <summary> 
        /// Dispose the database handle         
        /// </summary>
        public void Dispose()
        {
            if (_connection!=null)
            {
                _connection.Dispose();
                _connection = null;
            }
        } //Dispose
    }
}
