/*
 * Checks the home page widgets' queries and stored procedures against a database seeded with a
 * small company. The constructor clears the abmc_ tables and inserts CompanyRows, and Dispose
 * clears them again. Each test calls Fetch, which runs a plain query or checks that a procedure
 * exists and then calls it, and loads the rows into a DataTable. The widget's data model reads
 * them through CreateDataReader, or the raw rows are compared with Rows. Every seeded date is
 * relative to current_date and the fiscal year starts this month, so the expected totals hold on
 * any day.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using HomePageInsights.DataAccess;
using Sap.Data.SQLAnywhere;
using Xunit;

namespace Tests.HomePageInsightsTests
{
    /// <summary>
    /// The widgets' company queries and stored procedures through the SQL Anywhere replacement (needs the
    /// server of stubs/Sap.Data.SQLAnywhere/start-pg.sh). QueryItem and InsightsDbInterface reach the
    /// repository (WPF-typed fields, not loadable here), so each fetch does their part: SqlAnywhereDbInterface
    /// runs the query, or the #checkSP batch and then the procedure with QueryItem's parameters, and the rows
    /// are read into a table as RealDataAccess does; the widget's data model reads them.
    /// </summary>
    public class CompanyDataTests : IDisposable
    {
        /// <summary>
        /// Pooling=false makes each SAConnection open its own physical connection, so nothing
        /// carries over between Execute and Fetch calls.
        /// </summary>
        private const string ConnectionString = "UID=dba;PWD=sql;ENG=QB_data_engine;DBF=C:\\company.qbw;Pooling=false";
        /// <summary>
        /// Names without the abmc_ prefix. Execute and Dispose add the prefix when they build the
        /// DELETE statements.
        /// </summary>
        private static readonly string[] Tables = { "account_user", "account_internal", "customer", "item", "invoice_lineitem", "invoice_header",
            "sales_receipt_lineitem", "sales_receipt_header", "received_payment_lineitem", "received_payment_header", "general_journal_lineitem", "general_journal_header" };

        // Today: invoices 100 (Acme, open, 500), 101 (Brill, overdue, 300), 102 (Corvo, paid by payment 200), sales
        // receipt 300 (Acme, 150), expenses by journal (Rent 600, Travel 250, Supplies 80, Phone 40, cost of goods 120).
        // A year ago, by journal: sales 400 to Acme (still open on the receivable), rent 900.
        private const string CompanyRows =
            "INSERT INTO abmc_account_user (account_id, name, account_num, type) VALUES (1, 'Accounts Receivable', '1200', 1), (2, 'Checking', '1000', 0), " +
            "(3, 'Sales', '4000', 10), (4, 'Consulting', '4100', 10), (5, 'Rent', '6000', 12), (6, 'Travel', '6100', 12), (7, 'Supplies', '6200', 12), " +
            "(8, 'Phone', '6300', 12), (9, 'Cost of Goods Sold', '5000', 11), (10, 'Card', '2100', 6);" +
            "INSERT INTO abmc_account_internal VALUES (3), (4), (5), (6), (7), (8), (9);" +
            "INSERT INTO abmc_customer VALUES (1, 'Acme'), (2, 'Brill'), (3, 'Corvo');" +
            "INSERT INTO abmc_item VALUES (1, 'Widget', 'Inventory', NULL), (2, 'Hours', 'Service', NULL), (3, 'Gadget', 'Inventory', 1);" +
            "INSERT INTO abmc_invoice_header (transaction_id) VALUES (100), (101), (102);" +
            "INSERT INTO abmc_invoice_lineitem (transaction_id, account_id, customer_id, item_id, quantity, transaction_date, due_date, amount_amt, open_balance_amt, is_source_bool, is_paid_bool) VALUES " +
            "(100, 1, 1, NULL, NULL, current_date, current_date + 30, 500, 500, 1, 0), (100, 3, 1, 1, 5, current_date, NULL, 500, NULL, 0, 0), " +
            "(101, 1, 2, NULL, NULL, current_date, current_date - 1, 300, 300, 1, 0), (101, 4, 2, 2, 3, current_date, NULL, 300, NULL, 0, 0), " +
            "(102, 1, 3, NULL, NULL, current_date, current_date - 10, 200, 0, 1, 1), (102, 3, 3, 3, 2, current_date, NULL, 200, NULL, 0, 0);" +
            "INSERT INTO abmc_sales_receipt_header (transaction_id) VALUES (300);" +
            "INSERT INTO abmc_sales_receipt_lineitem (transaction_id, account_id, customer_id, item_id, quantity, transaction_date, amount_amt, is_source_bool) VALUES " +
            "(300, 2, 1, NULL, NULL, current_date, 150, 1), (300, 3, 1, 1, 1, current_date, 150, 0);" +
            "INSERT INTO abmc_received_payment_header (transaction_id) VALUES (200);" +
            "INSERT INTO abmc_received_payment_lineitem (transaction_id, account_id, customer_id, transaction_date, amount_amt, is_source_bool, is_paid_bool) VALUES " +
            "(200, 2, 3, current_date, 200, 1, 1), (200, 1, 3, current_date, 200, 0, 1);" +
            "INSERT INTO abmc_general_journal_header (transaction_id) VALUES (400), (401), (402), (403);" +
            "INSERT INTO abmc_general_journal_lineitem (transaction_id, account_id, customer_id, transaction_date, amount_amt) VALUES " +
            "(400, 5, NULL, current_date, 600), (400, 2, NULL, current_date, -600), (401, 6, NULL, current_date, 250), (401, 10, NULL, current_date, -250), " +
            "(402, 7, NULL, current_date, 80), (402, 8, NULL, current_date, 40), (402, 9, NULL, current_date, 120), (402, 2, NULL, current_date, -240), " +
            "(403, 3, 1, current_date - interval '1 year', -400), (403, 1, 1, current_date - interval '1 year', 400), (403, 5, NULL, current_date - interval '1 year', 900), (403, 2, NULL, current_date - interval '1 year', -900);";

        // As InsightsRepository hands them: today as yyyy/MM/dd, the fiscal year starting this month.
        private readonly string today = DateTime.Now.ToString("yyyy/MM/dd");
        /// <summary>
        /// Because the fiscal year starts this month, "This Fiscal Year-to-date" covers only this
        /// month. "Last Fiscal Year" then runs from the first of this month a year ago, which takes
        /// in the year-old journal 403 rows.
        /// </summary>
        private readonly string fiscalStartMonth = DateTime.Now.Month.ToString();

        public CompanyDataTests()
        {
            // Deletes come before the inserts in one batch, so rows left by an interrupted run
            // cannot double the expected totals.
            Execute(string.Join(";", Tables.Select(t => "DELETE FROM abmc_" + t)) + ";" + CompanyRows);
        }

        public void Dispose()
        {
            Execute(string.Join(";", Tables.Select(t => "DELETE FROM abmc_" + t)));
        }

        /// <summary>
        /// Opens a fresh connection for each call and runs the whole semicolon-joined batch with a
        /// single ExecuteNonQuery. The using block closes the connection even if the batch fails.
        /// </summary>
        private static void Execute(string sql)
        {
            using (var conn = new SAConnection(ConnectionString))
            {
                conn.Open();
                new SACommand(sql, conn).ExecuteNonQuery();
            }
        }

        /// <summary>
        /// With storedProc null it runs query directly. Otherwise it first runs the #checkSP batch
        /// with the procedure's name in place of StoredProcName, asserts that the batch's first
        /// value is "1", and only then calls the procedure. The finally block disconnects even when
        /// an Assert throws.
        /// </summary>
        private static DataTable Fetch(string query, string storedProc = null, params string[] filters)
        {
            var db = new SqlAnywhereDbInterface();
            Assert.True(db.Connect(ConnectionString));
            try
            {
                IDataReader reader;
                if (storedProc == null)
                {
                    reader = db.ExecuteQuery(query);
                }
                else
                {
                    reader = db.ExecuteQuery(SqlQueries.checkStoredProcQuery.Replace("StoredProcName", storedProc));
                    Assert.True(reader.Read());
                    Assert.Equal("1", reader.GetString(0));
                    reader.Close();
                    // the filters as strings, then the fiscal start month as an int (QueryItem.SetQueryParams)
                    QueryParam[] parameters = filters.Select((f, i) => new QueryParam { Type = i == filters.Length - 1 ? ParamType.Int : ParamType.String, Val = f }).ToArray();
                    reader = db.ExecuteStoredProcedure(storedProc, parameters);
                }
                var table = new DataTable();
                // Load reads every row into memory. Tests can then reread the table, and
                // CreateDataReader hands each model a fresh reader.
                table.Load(reader);
                return table;
            }
            finally
            {
                db.Disconnect();
                db.Dispose();
            }
        }

        /// <summary>
        /// Joins the chosen columns with single spaces. A NULL comes back as DBNull, whose text is
        /// empty, so it leaves two spaces in a row.
        /// </summary>
        private static IEnumerable<string> Rows(DataTable table, params int[] columns)
        {
            return table.Rows.Cast<DataRow>().Select(row => string.Join(" ", columns.Select(c => row[c])));
        }

        [Fact]
        public void IncomeTrackerCountsOpenOverdueAndPaid()
        {
            var open = new IncomeTrackerDataModel();
            open.InterpreteResultSet(Fetch(SqlQueries.InvoiceDataQuery).CreateDataReader());
            var overdue = new IncomeTrackerDataModel();
            overdue.InterpreteResultSet(Fetch(SqlQueries.InvoiceOverDueDataQuery).CreateDataReader());
            var paid = new IncomeTrackerDataModel();
            paid.InterpreteResultSet(Fetch(SqlQueries.PaidDataQuery).CreateDataReader());

            // These totals match the seeded rows. Open is 3 balances: 500 on invoice 100, 300 on
            // invoice 101 and the year-old 400 journal receivable, 1200 in all. Overdue is only
            // invoice 101, due yesterday, at 300. Paid is the 200 payment and the 150 sales
            // receipt, 350 in all.
            Assert.Equal(new object[] { 3, 1200m, 1, 300m, 2, 350m }, new object[] { open.Count, open.Amount, overdue.Count, overdue.Amount, paid.Count, paid.Amount });
        }

        [Fact]
        public void ProfitAndLossAndIncomeExpenseTrend()
        {
            var pnl = new PAndLDataModel();
            pnl.InterpreteResultSet(Fetch(null, SqlQueries.PnLStoredProcedureName, "This Month", today, fiscalStartMonth).CreateDataReader());
            // Income this month is 500 + 300 + 200 on the invoice lines plus 150 from the receipt,
            // 1150. Expenses are 600 + 250 + 80 + 40 + 120 = 1090, which leaves a net of 60.
            Assert.Equal(new[] { 1150m, 1090m, 60m }, new[] { pnl.TotalIncomeAmount, pnl.TotalExpenseAmount, pnl.NetIncomeAmount });
            Assert.Equal(new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1), pnl.StartDate);
            Assert.Equal(1150m, pnl.WeeklyIncomeAmount.Sum(w => w.Value));
            // The weekly expense figures in the P&L model add up to a negative total, while the
            // trend model's below are positive.
            Assert.Equal(-1090m, pnl.WeeklyExpenseAmount.Sum(w => w.Value));

            var trend = new IncomeExpenseTrendDataModel();
            trend.InterpreteResultSet(Fetch(null, SqlQueries.IncomeExpenseStoredProcedureName, "This Fiscal Year-to-date", today, fiscalStartMonth).CreateDataReader());
            // These equal the This Month totals, since with the fiscal year starting this month
            // year-to-date covers the same rows.
            Assert.Equal(new[] { 1150m, 1090m }, new[] { trend.TotalIncomeAmount, trend.TotalExpenseAmount });
            Assert.Equal(1090m, trend.WeeklyExpenseAmount.Sum(w => w.Value));
        }

        [Fact]
        public void ExpenseDoughnutShowsTheLargestExpensesAndTheTotal()
        {
            DataTable rows = Fetch(null, SqlQueries.ExpenseDonutStoredProcedureName, "This Fiscal Year-to-date", today, fiscalStartMonth);
            // Columns 2 and 3 hold the name and the amount. Rent, Travel and Cost of Goods Sold
            // are the three largest. Supplies 80 plus Phone 40 are folded into Others at 120, and
            // NetExpense is the full 1090.
            Assert.Equal(new[] { "Rent 600.00", "Travel 250.00", "Cost of Goods Sold 120.00", "Others 120.00", "NetExpense 1090.00" }, Rows(rows, 2, 3));

            var model = new ExpenseTrackerDataModel();
            model.InterpreteResultSet(rows.CreateDataReader());
            Assert.Equal(1090m, model.NetExpense);
            // AddDays(1 - Day) gives the first of the month. On the 17th, for example, it adds
            // -16.
            Assert.Equal(DateTime.Today.AddDays(1 - DateTime.Today.Day), model.StartDate);
        }

        [Fact]
        public void ExpenseDoughnutTotalUnderACommaDecimalCulture()
        {
            DataTable rows = Fetch(null, SqlQueries.ExpenseDonutStoredProcedureName, "This Fiscal Year-to-date", today, fiscalStartMonth);
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // de-DE uses a comma as the decimal separator, and NetExpense must still come out as
            // 1090 under it. The finally block puts back the thread's previous culture so later
            // tests are not affected.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                var model = new ExpenseTrackerDataModel();
                model.InterpreteResultSet(rows.CreateDataReader());
                Assert.Equal(1090m, model.NetExpense);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void TopCustomersBySales()
        {
            // TopCustomersBySalesDataModel holds WPF views: the rows it reads (sales, name, id; income negative).
            DataTable rows = Fetch(null, SqlQueries.TopCustomersStoredProcedureName, "This Month", today, fiscalStartMonth);
            // Acme has the 500 invoice and the 150 receipt, 650 in all. The year-old 400 for Acme
            // is outside This Month.
            Assert.Equal(new[] { "-650.00 Acme 1", "-300.00 Brill 2", "-200.00 Corvo 3" }, Rows(rows, 0, 1, 2));
        }

        [Fact]
        public void BestSellingItems()
        {
            // BestSellingItemsDataModel holds WPF views: the rows it reads (id, name, sales, parent, type, aggregate).
            DataTable rows = Fetch(null, SqlQueries.BestSellingItemsStoredProcedureName, "This Month", today, fiscalStartMonth);
            // Widget sells 500 on invoice 100 plus 150 on the receipt, 650 in all. Gadget's parent
            // is Widget, taken from item 3's parent id 1. The two items with no parent get an
            // empty column.
            Assert.Equal(new[] { "1 Widget -650.00  Inventory 0", "2 Hours -300.00  Service 0", "3 Gadget -200.00 Widget Inventory 0" }, Rows(rows, 0, 1, 2, 3, 4, 5));
        }

        [Fact]
        public void PreviousYearIncomeCompareByAccount()
        {
            var filter = new PYIncomeCompareFilterDataModel();
            filter.InterpreteResultSet(Fetch(SqlQueries.PYIncomeCompareFilterQueryString).CreateDataReader());
            // All comes first, followed by the income accounts Sales and Consulting.
            // IncomeAccountTypeList maps each name to its account id.
            Assert.Equal(new[] { "All", "Sales", "Consulting" }, filter.KeyList);
            Assert.Equal("3", filter.IncomeAccountTypeList["Sales"]);

            var compare = new PYIncomeCompareDataModel();
            compare.InterpreteResultSet(Fetch(null, SqlQueries.PYIncomeCompareStoredProcedureName, "Sales", "Quarterly", today, fiscalStartMonth).CreateDataReader());
            // this fiscal year's four quarters, each beside the same quarter a year before
            Assert.Equal(8, compare.AllDurationData.Count);
            // This year's first quarter for Sales is 500 + 200 + 150 = 850, with Consulting's 300
            // filtered out. The same quarter a year ago is the journal's 400. The next quarter has
            // no rows, so it reads 0.
            Assert.Equal(new[] { 850m, 400m, 0m }, compare.AllDurationData.Take(3).Select(d => d.TotalIncome));
            // The second entry is last year's quarter, which starts on the first of this month a
            // year ago.
            Assert.Equal(DateTime.Today.AddDays(1 - DateTime.Today.Day).AddYears(-1), compare.AllDurationData[1].StartDate);
        }

        [Fact]
        public void PreviousYearExpenseCompareByAccount()
        {
            var filter = new PYExpenseCompareFilterDataModel();
            filter.InterpreteResultSet(Fetch(SqlQueries.PYExpenseCompareFilterQueryString).CreateDataReader());
            Assert.Equal(new[] { "All", "Cost of Goods Sold", "Rent", "Travel", "Supplies", "Phone" }, filter.KeyList);

            var compare = new PYExpenseCompareDataModel();
            compare.InterpreteResultSet(Fetch(null, SqlQueries.PYExpenseComparisonStoredProcedureName, "Rent", "Yearly", today, fiscalStartMonth).CreateDataReader());
            // For Rent, this fiscal year holds journal 400's 600 and last fiscal year holds
            // journal 403's 900.
            Assert.Equal(new[] { 600m, 900m }, compare.AllDurationData.Select(d => d.TotalExpense));
        }

        [Fact]
        public void BusinessGrowthAndNetProfitMarginAgainstLastFiscalYear()
        {
            var growth = new BusinessGrowthDataModel();
            growth.InterpreteResultSet(Fetch(null, SqlQueries.BusinessGrowthStoredProcedureName, "Last Fiscal Year", today, fiscalStartMonth).CreateDataReader());
            // This period's income is 1150. Last fiscal year's only income is the 400 journal
            // sale.
            Assert.Equal(new[] { 1150m, 400m }, new[] { growth.ThisPeriodTotalIncome, growth.LastPeriodTotalIncome });
            Assert.Equal(DateTime.Today.AddDays(1 - DateTime.Today.Day).AddYears(-1), growth.LastPeriodStartDate);

            var margin = new NetProfitMarginDataModel();
            margin.InterpreteResultSet(Fetch(null, SqlQueries.NetProfitMarginStoredProcedureName, "Last Fiscal Year", today, fiscalStartMonth).CreateDataReader());
            // Last period's net is 400 of income minus 900 of rent, -500. This period keeps the
            // P&L net of 60 on 1150.
            Assert.Equal(new[] { 60m, 1150m, -500m, 400m }, new[] { margin.ThisPeriodNetIncome, margin.ThisPeriodTotalIncome, margin.LastPeriodNetIncome, margin.LastPeriodTotalIncome });
        }
    }
}
