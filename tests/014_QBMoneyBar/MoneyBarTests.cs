/*
 * Tests for the income tracker (money bar) that play the host. Each test gets a temporary folder
 * holding the host's settings file, which QBHOST_INI points at. The money bar's singletons are
 * cleared before and after each test, so no state carries over between tests. The tests seed the
 * company database with SQL, or answer the load request with XML built here. They then check the
 * repository's totals and filtered rows, the view model's flags, the customer list and the
 * HostCalls.log lines the host writes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using QBMoneyBar.Commands;
using QBMoneyBar.DataAccess;
using QBMoneyBar.Model;
using QBMoneyBar.ViewModel;
using Sap.Data.SQLAnywhere;
using Xunit;

namespace Tests.QBMoneyBarTests
{
    /// <summary>
    /// The host's part: its settings (QBHOST_INI: company database, features, panel preferences), the company
    /// database (PostgreSQL behind the SQL Anywhere replacement) and its answers to the income tracker's
    /// load requests (AllTransactionLoadCommand → MoneyBarXML), as 040 gives them.
    /// </summary>
    public class MoneyBarTests : IDisposable
    {
        /// <summary>
        /// A unique folder per test instance. xUnit builds a new instance for each test, so tests
        /// never share settings or logs.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "mb_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Saved so that Dispose can put back whatever QBHOST_INI held before the test ran, even
        /// when it held null.
        /// </summary>
        private readonly string oldIni = Environment.GetEnvironmentVariable("QBHOST_INI");

        public MoneyBarTests()
        {
            Directory.CreateDirectory(dir);
            // QBHOST_INI must be set before any money bar code reads the settings. The file
            // written next is what the host side reads from then on.
            Environment.SetEnvironmentVariable("QBHOST_INI", Path.Combine(dir, "host.ini"));
            // LogFolder is this test's folder, and that is where HostCalls looks for
            // HostCalls.log. SalesOrders and Estimates are on, so the type list has Estimates at
            // index 1 (see TypeAndDateRangeChoices).
            File.WriteAllText(Path.Combine(dir, "host.ini"), "[Host]\nLogFolder=" + dir + "\nDataFolder=" + dir +
                "\nDBConnectionString=UID=dba;PWD=sql;ENG=QB_test\nSalesOrders=1\nEstimates=1\nTimeTracking=1\n");
            // Clears the repository, view model and entity data singletons. Without this, each
            // Instance getter would hand back data loaded by an earlier test.
            QBMoneyBarDataRepository._qbDataRepository = null;
            QBMoneyBarViewModal._instance = null;
            QBMoneyBarEntityFactory.QBMoneyBarEstimateEntityData = null;
        }

        /// <summary>
        /// Clears the same three singletons as the constructor, then restores QBHOST_INI and
        /// deletes the folder along with its log.
        /// </summary>
        public void Dispose()
        {
            QBMoneyBarDataRepository._qbDataRepository = null;
            QBMoneyBarViewModal._instance = null;
            QBMoneyBarEntityFactory.QBMoneyBarEstimateEntityData = null;
            Environment.SetEnvironmentVariable("QBHOST_INI", oldIni);
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Runs one statement on its own connection. Values are added in order as p0, p1, …, one
        /// for each ? placeholder in the statement.
        /// </summary>
        private static void Sql(string sql, params object[] values)
        {
            using (var connection = new SAConnection("UID=dba;PWD=sql"))
            {
                connection.Open();
                var command = new SACommand(sql, connection);
                for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("p" + i, values[i]);
                command.ExecuteNonQuery();
            }
        }

        private string HostCalls()
        {
            // An empty string when the host has logged nothing yet, so Assert.Contains fails with
            // a message rather than a missing-file error.
            string log = Path.Combine(dir, "HostCalls.log");
            return File.Exists(log) ? File.ReadAllText(log) : string.Empty;
        }

        private static string Txn(int id, string type, string name, string num, string paid, decimal amount, decimal due, DateTime date, DateTime? dueDate)
        {
            return "<QBAllTxnData><TransactionId>" + id + "</TransactionId><QBTransactionView>" + type + "</QBTransactionView><QBCustName>" + name +
                   "</QBCustName><DocNum>" + num + "</DocNum><QBNoPost>false</QBNoPost><Paid>" + paid + "</Paid><QBAmount>" + amount +
                   "</QBAmount><BalanceDue>" + due + "</BalanceDue><QBTransactionDate>" + date.ToShortDateString() + "</QBTransactionDate><QBDueDate>" +
                   (dueDate.HasValue ? dueDate.Value.ToShortDateString() : "") + "</QBDueDate><QBStatus>Open</QBStatus><SentStatus></SentStatus><Aging></Aging>" +
                   "<Memo></Memo><PhoneNumber></PhoneNumber><EmailId>" + name.ToLowerInvariant() + "@example.com</EmailId><TimeAmount>0</TimeAmount>" +
                   "<ExpenseAmount>0</ExpenseAmount><MileageAmount>0</MileageAmount><ItemsAmount>0</ItemsAmount></QBAllTxnData>";
        }

        /// <summary>The host's transactions in two containers, as it sends a batch.</summary>
        private static string HostTransactions()
        {
            DateTime today = DateTime.Today;
            // Invoices 11 and 12 sit in the first AllTxnList and payment 13 in the second.
            // HostTransactions_AreParsedOnceEachAndFiltered expects each id exactly once across
            // both containers.
            return "<MoneyBar><AllTxnList>" +
                   Txn(11, "Invoice", "Adams", "1001", "false", 600m, 600m, today.AddDays(-40), today.AddDays(-10)) +
                   Txn(12, "Estimate", "Baker", "7", "false", 250m, 250m, today.AddDays(-5), null) +
                   "</AllTxnList><AllTxnList>" +
                   Txn(13, "Payment", "Adams", "", "true", 200m, 0m, today, null) +
                   "</AllTxnList></MoneyBar>";
        }

        /// <summary>
        /// parentId and subLevel default to 0, which is how a top-level customer is written. Jobs
        /// pass their parent's RecNum and their depth.
        /// </summary>
        private static string Customer(int recNum, string name, string email, int parentId = 0, int subLevel = 0)
        {
            return "<AllCustomerName><QBCustomerName>" + name + "</QBCustomerName><QBCustomerFullName>" + name + "</QBCustomerFullName>" +
                   "<QBCustomerSalutation></QBCustomerSalutation><QBCustomerFirstName></QBCustomerFirstName><QBCustomerMiName></QBCustomerMiName>" +
                   "<QBCustomerLastName>" + name + "</QBCustomerLastName><EmailId>" + email + "</EmailId><RecNum>" + recNum + "</RecNum>" +
                   "<ParentID>" + parentId + "</ParentID><SubLevel>" + subLevel + "</SubLevel><PhoneNumber></PhoneNumber></AllCustomerName>";
        }

        /// <summary>Plays the host: answers a load request with the transactions, nothing more to load.</summary>
        private static void LoadTransactions()
        {
            QBMoneyBarEstimateEntityData entityData = QBMoneyBarEntityFactory.QBMoneyBarEstimateEntityData;
            // The handler stands in for the host. It sets MoneyBarXML on the view model and sets
            // moreToLoad to false, so no further batch is requested.
            EventHandler<QBMoneyBarAllTransactionLoadCmdArgs> host = (sender, args) =>
            {
                QBMoneyBarViewModal.Instance.MoneyBarXML = HostTransactions();
                args.moreToLoad = false;
            };
            // The handler is attached only for the duration of LoadInitialMoneyBarData. Removing
            // it afterwards keeps later load requests in the same test from being answered again.
            entityData.AllTransactionLoadCommand += host;
            entityData.LoadInitialMoneyBarData();
            entityData.AllTransactionLoadCommand -= host;
        }

        [Fact]
        public void BlockTotals_AreReadFromTheCompanyDatabase()
        {
            DateTime today = DateTime.Today;
            // Child line items are deleted before their headers. The tables are emptied first
            // because the database is shared between tests and runs.
            foreach (string table in new[] { "abmc_sales_order_lineitem", "abmc_sales_order_header", "abmc_estimate_header", "abmc_ar_transaction" })
            {
                Sql("DELETE FROM " + table);
            }
            Sql("INSERT INTO abmc_sales_order_header VALUES (1, 'Adams', ?), (2, 'Baker', ?)", today, today);
            // Line item 3 (999) is already invoiced. The expected 140.00 matches 100 from item 1,
            // whose open balance is NULL, plus 40 from item 2.
            Sql("INSERT INTO abmc_sales_order_lineitem (lineitem_id, transaction_id, amount_amt, open_balance_amt, is_invoiced_bool) VALUES " +
                "(1, 1, 100, NULL, 0), (2, 1, 100, 40, 0), (3, 2, 999, NULL, 1)");
            // Estimate 3 (700) is inactive. The expected estimate amount is 250 + 50 = 300.00 over
            // 2 rows, so the 700 is not counted.
            Sql("INSERT INTO abmc_estimate_header (transaction_id, customer_name, txn_date, open_balance_amt, is_active_bool) VALUES " +
                "(1, 'Adams', ?, 250, 1), (2, 'Baker', ?, 50, 1), (3, 'Baker', ?, 700, 0)", today, today, today);
            // Values bind in pairs for the invoices. Invoice 1 is dated 40 days back and due 10
            // days back; invoice 2 is dated today and due in 10 days; invoice 7 is dated 50 days
            // back and due 20 days back. Payments and sales receipts take a single date.
            Sql("INSERT INTO abmc_ar_transaction (transaction_id, transaction_type, customer_name, transaction_date, due_date, amount_amt, open_balance_amt, is_paid_bool) VALUES " +
                "(1, 'Invoice', 'Adams', ?, ?, 1000, 600, 0), (2, 'Invoice', 'Baker', ?, ?, 500, 500, 0), (3, 'Payment', 'Baker', ?, NULL, 100, 100, 0), " +
                "(4, 'Payment', 'Adams', ?, NULL, 200, 0, 1), (5, 'Sales Receipt', 'Baker', ?, NULL, 75, 0, 1), (6, 'Sales Receipt', 'Adams', ?, NULL, 25, 0, 1), " +
                "(7, 'Invoice', 'Adams', ?, ?, 300, 0, 1)",
                today.AddDays(-40), today.AddDays(-10), today, today.AddDays(10), today.AddDays(-60),
                today.AddDays(-3), today.AddDays(-40), today, today.AddDays(-50), today.AddDays(-20));

            // The block totals are filled in the background. The loop below polls
            // IsBlockUpdateComplete.
            QBMoneyBarEntityFactory.QBMoneyBarEstimateEntityData.LoadMoneyBarBlockData();
            // Waits at most 300 × 100 ms, which is 30 seconds. The next assert then reports a
            // timeout as a failure instead of reading half-filled totals.
            for (int i = 0; i < 300 && !QBMoneyBarDataRepository.Instance.IsBlockUpdateComplete; i++) Thread.Sleep(100);

            TransactionAmountCounts blocks = QBMoneyBarDataRepository.Instance.TransAmtCnt;
            Assert.True(QBMoneyBarDataRepository.Instance.IsBlockUpdateComplete);
            // Overdue 600.00 over 1 row is invoice 1, which is unpaid and past due. Paid 225.00
            // over 2 rows matches payment 4 (200, dated 3 days back) and sales receipt 6 (25,
            // today). The other paid rows are dated 40 and 50 days back.
            Assert.Equal(new object[] { "300.00", 2, "140.00", 2, "1,000.00", 3, "600.00", 1, "225.00", 2 },
                new object[] { blocks.EstimateAmount, blocks.EstimateCount, blocks.SalesOrderAmount, blocks.SalesOrderCount,
                               blocks.InvoiceAmount, blocks.InvoiceCount, blocks.OverDueInvoicesAmount, blocks.OverDueInvoicesCount,
                               blocks.PaiditemAmount, blocks.PaidItemCount });
        }

        [Fact]
        public void HostTransactions_AreParsedOnceEachAndFiltered()
        {
            LoadTransactions();

            QBMoneyBarDataRepository repository = QBMoneyBarDataRepository.Instance;
            // Sorted before comparing, because this test does not assert the row order.
            Assert.Equal(new[] { 11, 12, 13 }, repository.QBAllIncomeTransactionEntityList.Select(t => t.TransId).OrderBy(id => id));
            Assert.True(repository.IsDataLoaded);
            Assert.Equal(3, repository.QBAllIncomeTransactionEntityCollectionCacheList.Count);

            // The estimates filter leaves only 12. The overdue filter leaves 11, whose due date is
            // 10 days back and whose open balance is 600, giving "600.00".
            QBMoneyBarViewModal.Instance.AllEstimateTxn.Execute(null);
            Assert.Equal(new[] { 12 }, repository.QBAllIncomeTransactionEntityCollectionCacheList.Select(t => t.TransId));

            QBMoneyBarViewModal.Instance.OverdueInvoices.Execute(null);
            Assert.Equal(new[] { 11 }, repository.QBAllIncomeTransactionEntityCollectionCacheList.Select(t => t.TransId));
            Assert.Equal("600.00", repository.OpenBalanceSummationString);

            // Paid rows show the memo column and hide the due date. Switching to invoices reverses
            // both flags.
            QBMoneyBarViewModal.Instance.PaidTxn.Execute(null);
            Assert.Equal(new[] { 13 }, repository.QBAllIncomeTransactionEntityCollectionCacheList.Select(t => t.TransId));
            Assert.True(QBMoneyBarViewModal.Instance.Ismemovisible);
            Assert.False(QBMoneyBarViewModal.Instance.Isduedatevisible);

            QBMoneyBarViewModal.Instance.AllInvoiceTxn.Execute(null);
            Assert.True(QBMoneyBarViewModal.Instance.Isduedatevisible);
            Assert.False(QBMoneyBarViewModal.Instance.Ismemovisible);
        }

        [Fact]
        public void TypeAndDateRangeChoices_FilterTheRows()
        {
            LoadTransactions();
            QBMoneyBarViewModal viewModel = QBMoneyBarViewModal.Instance;
            QBMoneyBarDataRepository repository = QBMoneyBarDataRepository.Instance;

            // Index 1 means Estimates only while both the Estimates and Sales Orders panels are
            // shown.
            viewModel.IndexForSelectedType = 1;                          // Estimates (estimates and sales orders are on)
            viewModel.ChangeSelectedType();
            Assert.Equal(new[] { 12 }, repository.QBAllIncomeTransactionEntityCollectionCacheList.Select(t => t.TransId));

            viewModel.IndexForSelectedType = 0;
            viewModel.ChangeSelectedType();
            // Only payment 13 is dated today. Invoice 11 is 40 days back and estimate 12 is 5 days
            // back.
            viewModel.IndexForSelectedDateType = 2;                      // Today
            Assert.Equal(new[] { 13 }, repository.QBAllIncomeTransactionEntityCollectionCacheList.Select(t => t.TransId));
            Assert.Equal(DateTime.Today, repository.GetFromDate().Date);
            Assert.NotEqual(" ", viewModel.DateRange);
        }

        [Fact]
        public void OpenStatus_ShowsUnpaidRowsOfTheDateRangeOnly()
        {
            LoadTransactions();
            QBMoneyBarViewModal viewModel = QBMoneyBarViewModal.Instance;
            // Adds paid payment 14, dated 120 days back. It falls outside both the Open status and
            // the 90-day range.
            viewModel.MoneyBarXML = "<MoneyBar><AllTxnList>" +
                Txn(14, "Payment", "Baker", "", "true", 300m, 0m, DateTime.Today.AddDays(-120), null) + "</AllTxnList></MoneyBar>";

            viewModel.IndexForSelectedType = 0;
            viewModel.ChangeSelectedType();
            // Open drops paid payment 13. Last 90 days drops 14. That leaves unpaid invoice 11 and
            // estimate 12.
            viewModel.SelectedIndex = 1;                                 // Open
            viewModel.ChangeTxnStatus();
            viewModel.IndexForSelectedDateType = 1;                      // Last 90 days

            Assert.Equal(new[] { 11, 12 }, QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityCollectionCacheList.Select(t => t.TransId).OrderBy(id => id));
        }

        [Fact]
        public void CustomerList_KeepsTheAllEntryAndEachCustomerOnce()
        {
            QBMoneyBarViewModal.Instance.AllCustomerNameXML = "<Customers><AllCustomerData>" + Customer(5, "Adams", "a@example.com") +
                "</AllCustomerData><AllCustomerData>" + Customer(6, "Baker", "b@example.com") + "</AllCustomerData></Customers>";

            // The "All" entry heads the list and each customer follows once.
            Assert.Equal(new[] { "All", "Adams", "Baker" }, QBMoneyBarDataRepository.Instance.QBAllCustomerNameEntityList.Select(c => c.CustomerFullName));

            QBMoneyBarViewModal.Instance.AddUpdateDeleteCustomerXml = "<Customers><AllCustomerData>" + Customer(6, "Baker", "b@example.com") + "</AllCustomerData></Customers>";
            // Delete takes its customer from AddUpdateDeleteCustomerXml, matched here by Baker's
            // RecNum 6.
            QBMoneyBarViewModal.Instance.AddUpdateDeleteCustomerName((int)QBMoneyBarViewModal.CustomerOperation.Delete);
            Assert.Equal(new[] { "All", "Adams" }, QBMoneyBarDataRepository.Instance.QBAllCustomerNameEntityList.Select(c => c.CustomerFullName));
        }

        [Fact]
        public void CustomerList_KeepsTheJobsOfAMovedSubCustomer()
        {
            // Shop (7) is a job of Adams (5) at level 1. Roof (8) is a job of Shop at level 2.
            QBMoneyBarViewModal.Instance.AllCustomerNameXML = "<Customers><AllCustomerData>" + Customer(5, "Adams", "a@example.com") +
                Customer(7, "Shop", "s@example.com", 5, 1) + Customer(8, "Roof", "r@example.com", 7, 2) +
                Customer(6, "Baker", "b@example.com") + "</AllCustomerData></Customers>";

            // The update moves Shop under Baker (6). The expected list puts Shop after Baker and
            // keeps Roof right after Shop.
            QBMoneyBarViewModal.Instance.AddUpdateDeleteCustomerXml = "<Customers><AllCustomerData>" + Customer(7, "Shop", "s@example.com", 6, 1) + "</AllCustomerData></Customers>";
            QBMoneyBarViewModal.Instance.AddUpdateDeleteCustomerName((int)QBMoneyBarViewModal.CustomerOperation.Update);

            Assert.Equal(new[] { "All", "Adams", "Baker", "Shop", "Roof" }, QBMoneyBarDataRepository.Instance.QBAllCustomerNameEntityList.Select(c => c.CustomerName));
        }

        [Fact]
        public void HiddenPanels_InvoicesFilterInvoices()
        {
            LoadTransactions();
            QBMoneyBarViewModal viewModel = QBMoneyBarViewModal.Instance;
            try
            {
                // With both panels hidden, index 1 of the type list is Invoices, so only invoice
                // 11 stays.
                viewModel.HideEstimateTxn();
                viewModel.HideSalesOrderTxn();
                viewModel.IndexForSelectedType = 1;                      // Invoices: no Estimates or Sales Orders entry is listed
                viewModel.ChangeSelectedType();
                viewModel.ChangeTxnStatus();

                Assert.Equal(new[] { 11 }, QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityCollectionCacheList.Select(t => t.TransId));
            }
            finally
            {
                // Panel visibility is stored with the host and read back on the next start. It
                // must be restored even when an assert fails.
                viewModel.ShowEstimateTxn();
                viewModel.ShowSalesOrderTxn();
            }
        }

        [Fact]
        public void BatchAndRowCommands_ReachTheHost()
        {
            LoadTransactions();
            QBMoneyBarDataRepository repository = QBMoneyBarDataRepository.Instance;
            // Every row is selected for the batch print. The host log must then hold the print
            // call for invoice 11.
            foreach (QBAllIncomeTransactionEntity row in repository.QBAllIncomeTransactionEntityCollectionCacheList) row.Isselected = true;

            QBMoneyBarViewModal.Instance.BatchPrintInvoices.Execute(null);
            // The convert command works on the single selected row, here estimate 12.
            QBMoneyBarViewModal.Instance.selectedItem = repository.QBAllIncomeTransactionEntityCollectionCacheList.First(t => t.TransId == 12);
            QBMoneyBarViewModal.Instance.ConvertToInvoices.Execute(null);

            string calls = HostCalls();
            Assert.Contains("BatchPrintTransaction 0 11%", calls);
            Assert.Contains("ConvertEstimateToInvoice 12", calls);
        }

        [Fact]
        public void PanelPreferences_AreStoredWithTheHost()
        {
            Assert.Equal("Visible", QBMoneyBarViewModal.Instance.IsEstimatesEnabled);
            try
            {
                QBMoneyBarViewModal.Instance.HideEstimateTxn();

                Assert.Contains("SetMoneyBarPanelVisibility Estimate 0", HostCalls());
                // Dropping the view model makes the next Instance read the stored preference from
                // the host again.
                QBMoneyBarViewModal._instance = null;
                Assert.Equal("Collapsed", QBMoneyBarViewModal.Instance.IsEstimatesEnabled);   // read back from the host on the next start
            }
            finally
            {
                QBMoneyBarViewModal.Instance.ShowEstimateTxn();
            }
        }

        [Fact]
        public void CloseWithoutHost_StillReleasesTheRepository()
        {
            QBMoneyBarDataRepository first = QBMoneyBarDataRepository.Instance;

            // No handler is attached to the entity data. The release must still drop the
            // repository, so the next Instance read builds a new one.
            QBMoneyBarEntityFactory.QBMoneyBarEstimateEntityData.ReleaseMoneyBarEntityFactory();

            Assert.NotSame(first, QBMoneyBarDataRepository.Instance);
        }
    }
}
