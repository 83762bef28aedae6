/*
 * Wraps a SqlAnywhereDBInterface connection used for the money bar totals. InitializeDBInterface
 * builds a connection string from a native export and connects. GetAmountAndCount then runs one
 * aggregate query per MoneyBarView and returns a count and an amount by ref. ReleaseDBInterface
 * disconnects and disposes. Calls must follow that order, since the query and release methods use
 * the connection created by InitializeDBInterface.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using ManagedCommon.Utils.Tracing;
using QBMoneyBar.Model;

namespace QBMoneyBar.DataAccess
{
    class MoneyBarDBInterface
    {
        SqlAnywhereDBInterface _dbConnection;

        /// <summary>
        /// Reads the connection string from the export of the same name in the native
        /// FeaturesBridge.DLL.
        /// </summary>
        [DllImport("FeaturesBridge.DLL", EntryPoint = "GetDBConnectionString")]
        public extern static string GetDBConnectionString();

        #region Helper functions
        private bool CreateDBConnection()
        {
            string connString = string.Empty;
            _dbConnection = new SqlAnywhereDBInterface();
            connString = GetDBConnectionString();
            // Pooling is switched off so the Disconnect in ReleaseDBInterface ends the underlying
            // connection instead of returning it to a pool.
            connString += ";Pooling=false";
            // The connection object is kept even when Connect returns false, so ReleaseDBInterface
            // can still run after a failed connect.
            return _dbConnection.Connect(connString);
        }
        #endregion

        #region Public member function

        public Boolean InitializeDBInterface()
        {
            return CreateDBConnection();
        }

        /// <summary>
        /// Requires a prior InitializeDBInterface call; afterwards the connection field is null,
        /// and GetAmountAndCount cannot be used until InitializeDBInterface runs again.
        /// </summary>
        public void ReleaseDBInterface()
        {
            _dbConnection.Disconnect();
            _dbConnection.Dispose();
            _dbConnection = null;
        }

        /// <summary>
        /// Each view maps to one query that returns a single row of two sums. Key 0 of the result
        /// is read as the count and key 1 as the amount, matching the column order of the sales
        /// order query. A view outside the five cases throws before the try block, so that
        /// exception reaches the caller.
        /// </summary>
        public void GetAmountAndCount(MoneyBarView viewType, ref decimal amount, ref int count)
        {
            string sqlQuery = string.Empty;

            switch (viewType)
            {
                case MoneyBarView.MoneyBar_Estimate:
                    sqlQuery = SqlQueries.EstimateDataQuery;
                    break;
                case MoneyBarView.MoneyBar_SalesOrder:
                    // Sales orders are totalled in two parts joined by UNION ALL: source line
                    // items with no open balance add their full amount, and those with an open
                    // balance add that balance. Both parts skip invoiced, paid, memorized and
                    // inactive lines, and the outer query sums the counts and amounts of the two
                    // parts.
                    sqlQuery = @"Select sum(count), sum(amount) FROM
    (  
    SELECT count(*) as count, sum(amount_amt) as amount
    FROM abmc_sales_order_lineitem, abmc_sales_order_header
    WHERE (abmc_sales_order_lineitem.is_invoiced_bool  = 0) AND (abmc_sales_order_lineitem.is_paid_bool = 0) AND (abmc_sales_order_lineitem.open_balance_amt is null) AND (abmc_sales_order_lineitem.is_source_bool  = 1)  AND (abmc_sales_order_header.transaction_id = abmc_sales_order_lineitem.transaction_id) AND (abmc_sales_order_lineitem.is_memorized_transaction_bool = '0') AND (abmc_sales_order_lineitem.is_inactive_bool = 0)
    UNION ALL
    SELECT count(*) as count, sum(open_balance_amt) as amount
    FROM abmc_sales_order_lineitem, abmc_sales_order_header
    WHERE (abmc_sales_order_lineitem.is_invoiced_bool  = 0) AND (abmc_sales_order_lineitem.is_paid_bool = 0)  AND (abmc_sales_order_lineitem.open_balance_amt is not null) AND (abmc_sales_order_lineitem.is_source_bool  = 1)  AND (abmc_sales_order_header.transaction_id = abmc_sales_order_lineitem.transaction_id) AND (abmc_sales_order_lineitem.is_memorized_transaction_bool = '0') AND (abmc_sales_order_lineitem.is_inactive_bool = 0)

    )  SalesOrderTable";
                    break;
                case MoneyBarView.MoneyBar_Invoice:
                    sqlQuery = SqlQueries.InvoiceDataQuery;
                    break;
                case MoneyBarView.MoneyBar_Overdueinvoice:
                    sqlQuery = SqlQueries.InvoiceOverDueDataQuery;
                    break;
                case MoneyBarView.MoneyBar_Paid:
                    sqlQuery = SqlQueries.PaidDataQuery;
                    break;
                default:
                    throw new InvalidOperationException("Invalid MoneyBarView type passed to GetAmountAndCount");
            }
            try
            {
                Hashtable rows = _dbConnection.ExecuteQuery(sqlQuery);

                // TryParse sets its out value to zero when the text does not parse, for example
                // empty text, so an unparsable result gives 0 rather than an exception.
                Int32.TryParse(rows[0].ToString(), out count);
                Decimal.TryParse(rows[1].ToString(), out amount);
            }
            catch(Exception e)
            {
                // Any failure while querying or reading the result, such as a missing key giving a
                // null entry, is logged and both outputs reset to zero, so the caller sees an
                // empty category instead of an exception.
                TraceMessage.Error("Exception occured during execute query");
                TraceMessage.Error(e.StackTrace);
                amount = 0;
                count = 0;
            }
        }
        #endregion
    }
}
