/*
 * Builds a temporary company for the statement tests and checks statements made from the templates
 * in Templates/. StatementCompany writes an empty Books.QBW with a copy of the company data beside
 * it, and a qbhost.ini naming that file, and points QBHOST_INI at the ini. Every test in
 * StatementModelTests shares this one fixture. Each test starts a StatementBook from the global
 * report preferences and creates statements for January 2026. It then checks cell texts and
 * formulas after book setting changes, reloads, writing and reading, and row, column and account
 * edits. Formula row numbers are row indexes plus one: row index 2 is B3.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Fsd.Common;
using Fsd.Common.QBAccess;
using StatementModel;
using Xunit;

namespace Tests.StatementModelPart
{
    // The company the host has open: a company file with its data beside it (Company.qbxmlrp.xml), named by the host
    // settings file in QBHOST_INI. The templates are the ones in Templates/.
    public sealed class StatementCompany : IDisposable
    {
        /// <summary>
        /// Saved so that Dispose can restore the variable after the class's tests.
        /// </summary>
        private readonly string _oldIni = Environment.GetEnvironmentVariable("QBHOST_INI");
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "sm063-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Resolved from this source file's directory, so the Templates folder and the company data
        /// must be present beside the source when the tests run.
        /// </summary>
        public readonly string Templates;

        public StatementCompany()
        {
            string source = Source();
            Templates = Path.Combine(source, "Templates");
            Directory.CreateDirectory(Folder);
            string company = Path.Combine(Folder, "Books.QBW");
            File.WriteAllText(company, string.Empty);
            // The data file is named after the company file, so here it is Books.QBW.qbxmlrp.xml.
            File.Copy(Path.Combine(source, "Company.qbxmlrp.xml"), company + ".qbxmlrp.xml");
            string ini = Path.Combine(Folder, "qbhost.ini");
            File.WriteAllText(ini, "[Host]\nCompanyFile=" + company + "\n");
            Environment.SetEnvironmentVariable("QBHOST_INI", ini);
        }

        /// <summary>
        /// CallerFilePath supplies the calling source file's path, filled in at compile time.
        /// </summary>
        private static string Source([CallerFilePath] string here = "")
        {
            return Path.GetDirectoryName(here);
        }

        /// <summary>
        /// The range ends at 23:59:59 so that anything on January 31 falls inside it.
        /// </summary>
        public static DateRange January => new DateRange(new DateTime(2026, 1, 1), new DateTime(2026, 1, 31, 23, 59, 59));

        public StatementBook NewBook()
        {
            var book = new StatementBook();
            var preferences = new ReportPreferences();
            preferences.UseGlobalPreferences();
            // The global DivideBy and decimal settings are copied into the book before any
            // statement is created from it.
            book.DivideBy = preferences.DivideBy;
            book.DecimalVisible = preferences.DecimalsVisible;
            return book;
        }

        public Statement Create(StatementBook book, string template, StatementTypes type, Basis basis = Basis.Accrual)
        {
            return book.CreateStatement(new NewStatementData
            {
                TemplateFileName = template, TemplateLocation = Templates, StatementType = type, DateRange = January, Basis = basis
            });
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("QBHOST_INI", _oldIni);
            Directory.Delete(Folder, true);
        }
    }

    /// <summary>
    /// IClassFixture gives all of these tests one StatementCompany and disposes it after the last
    /// test, so QBHOST_INI stays set between tests.
    /// </summary>
    public class StatementModelTests : IClassFixture<StatementCompany>
    {
        private readonly StatementCompany _company;

        public StatementModelTests(StatementCompany company)
        {
            _company = company;
        }

        /// <summary>
        /// Column 0 holds the row descriptions, so the default column 1 is the first amount column.
        /// </summary>
        private static string Text(Statement statement, string rowName, int column = 1)
        {
            return statement.Rows[rowName].Cells[column].Text;
        }

        [Fact]
        public void CreateStatementPlacesTheCompanysAccountsWithTheirBalancesAndReportsMissingAccountsAndAnotherBasis()
        {
            StatementBook book = _company.NewBook();
            string missing = null, basis = null;
            book.AccountMissing += (s, e) => missing = e.AccountMessage;
            book.DifferentBasisUsed += (s, e) => basis = e.DifferentBasisUsedMessage;

            Statement income = _company.Create(book, "Income.xml", StatementTypes.IncomeStatement);

            Assert.IsType<IncomeStatement>(income);
            Assert.Equal("Income Statement", income.Name);
            // January on the accrual basis; the December sale and the inactive account stay out
            Assert.Equal(new[] { "1000.00", "500.00", "300.00" }, new[] { Text(income, "Sales"), Text(income, "Consulting"), Text(income, "Rent") });
            // Sales and Consulting are row indexes 2 and 3, so the sum reads B3:B4, which gives
            // 1000 + 500 = 1500.
            Assert.Equal("=ROUND(SUM(B3:B4),2)", Text(income, "TotalRevenue"));
            // Net income is row index 4 (TotalRevenue, B5) minus row index 7 (B8).
            Assert.Equal("=B5-B8", Text(income, "NetIncome"));
            Assert.Null(missing);

            // the cash flow has no row for the retained earnings account; the budget report runs on the company's basis
            _company.Create(book, "CashFlow.xml", StatementTypes.CashFlow);
            Assert.Contains("Retained Earnings", missing);
            // The cash basis is asked for but the data comes back on accrual, so
            // DifferentBasisUsed fires.
            _company.Create(book, "BudgetToActual.xml", StatementTypes.Budget, Basis.Cash);
            Assert.Equal("The data was calculated on the Accrual basis.", basis.Trim());
            // Each Create adds its statement to the book, so three calls give three statements.
            Assert.Equal(3, book.Statements.Count);
        }

        [Fact]
        public void ReloadAndTheBookSettingsRecalculateTheStatements()
        {
            StatementBook book = _company.NewBook();
            Statement income = _company.Create(book, "Income.xml", StatementTypes.IncomeStatement);
            Assert.Equal(new[] { "East", "West" }, book.ClassNames.ToArray());
            Assert.Equal(new[] { "Acme:Website" }, book.JobNames.ToArray());
            Assert.Equal("Books", book.ClientInfo.CompanyName);

            // Changing the basis only marks the statement dirty; the values change after
            // ReloadQBData.
            book.UpdateBasis(Basis.Cash);
            Assert.True(income.IsDirty);
            book.ReloadQBData(true);
            Assert.Equal("0.00", Text(income, "Consulting"));    // unpaid: accrual only

            book.UpdateDateRange(new DateRange(new DateTime(2025, 12, 1), new DateTime(2025, 12, 31)));
            book.ReloadQBData(true);
            // The December range picks up the 200.00 sale that January leaves out.
            Assert.Equal("200.00", Text(income, "Sales"));

            book.UpdateDateRange(StatementCompany.January);
            book.UpdateDivideBy(1000);
            book.ReloadQBData(true);
            // Worked example: with DivideBy 1000, Rent of 300 shows as 300 / 1000 = 0.30. DivideBy
            // is reset to 1 so that the next steps see whole amounts.
            Assert.Equal("0.30", Text(income, "Rent"));
            book.UpdateDivideBy(1);

            book.UpdateBasis(Basis.Accrual);
            book.UpdateAllStatementsClass(new FilterNamesCollection { "West" });
            book.ReloadQBData(true);
            // With only the West class selected, Consulting keeps its 500 and the other rows drop
            // to zero.
            Assert.Equal(new[] { "0.00", "500.00", "0.00" }, new[] { Text(income, "Sales"), Text(income, "Consulting"), Text(income, "Rent") });
            // An empty filter collection clears the class filter before the next step.
            book.UpdateAllStatementsClass(new FilterNamesCollection());

            string changed = null;
            book.AccountStatusChanged += (s, e) => changed = e.AccountMessage;
            // Including inactive accounts raises AccountStatusChanged naming Old Supplies and
            // places that account in a row after the reload.
            book.UpdateInactiveAccounts(true);
            book.ReloadQBData(true);
            Assert.Contains("Old Supplies", changed);
            Assert.Contains(income.Rows, r => r.AccountNames.Contains("Old Supplies"));
        }

        [Fact]
        public void TheDecimalSettingRoundsTheShownBalances()
        {
            StatementBook book = _company.NewBook();
            book.UpdateDivideBy(1000);
            Statement income = _company.Create(book, "Income.xml", StatementTypes.IncomeStatement);
            book.UpdateDecimalVisible(false);
            // With decimals hidden, 1000 / 1000 = 1 shows as 1.00 and 300 / 1000 = 0.3 rounds to
            // 0, showing as 0.00; the text keeps two decimal places.
            Assert.Equal("1.00", Text(income, "Sales"));
            Assert.Equal("0.00", Text(income, "Rent"));
        }

        [Fact]
        public void TheBookIsWrittenAndReadBackAndAStatementSavedAsTemplateMakesTheSameStatement()
        {
            StatementBook book = _company.NewBook();
            Statement income = _company.Create(book, "Income.xml", StatementTypes.IncomeStatement);
            string bookFile = Path.Combine(_company.Folder, "book.xml");
            StatementBook.Write(bookFile, book);
            // Reading the written file must give back one statement of the same type, with the
            // same rows and values.
            StatementBook read = StatementBook.Read(bookFile);
            Statement back = read.Statements.Single();
            Assert.IsType<IncomeStatement>(back);
            Assert.Equal(income.Rows.Select(r => r.Name), back.Rows.Select(r => r.Name));
            Assert.Equal("1000.00", Text(back, "Sales"));

            Template template = Template.Load(Path.Combine(_company.Templates, "Income.xml"), StatementTypes.IncomeStatement);
            string written = Path.Combine(_company.Folder, "written.xml");
            Template.Write(written, template);
            // The template round trip is checked only by its row count.
            Assert.Equal(template.Rows.Count, Template.Load(written, StatementTypes.IncomeStatement).Rows.Count);

            income.SaveAsTemplate(Path.Combine(_company.Folder, "Saved.xml"), "Saved");
            Template saved = Template.Load(Path.Combine(_company.Folder, "Saved.xml"), StatementTypes.IncomeStatement);
            Assert.Equal("Saved", saved.Name);
            Statement again = saved.GenerateStatement(book.Accounts, book);
            // A statement generated from a template has no date range until one is set here,
            // before it is recalculated.
            again.DateRange = StatementCompany.January;
            again.Recalculate(1, true);
            Assert.Equal("300.00", Text(again, "Rent"));
        }

        [Fact]
        public void RowColumnAndAccountEditsKeepTheFormulasAndQuickZoomNamesTheCell()
        {
            StatementBook book = _company.NewBook();
            Statement s = _company.Create(book, "Income.xml", StatementTypes.IncomeStatement);
            int added = 0, removed = 0;
            s.RowAdded += (o, e) => added++;
            s.RowRemoved += (o, e) => removed++;

            // Merging row indexes 2 and 3 into Sales gives 1000 + 500 = 1500, and the revenue
            // total shrinks to B3:B3.
            s.RollupRows(new[] { 2, 3 });
            Assert.Equal("1500.00", Text(s, "Sales"));
            Assert.Equal("=ROUND(SUM(B3:B3),2)", Text(s, "TotalRevenue"));
            // Splitting Consulting back out of row index 2 restores the B3:B4 range.
            s.SplitOutRows(2, new Collection<string> { "Consulting" });
            Assert.Equal("=ROUND(SUM(B3:B4),2)", Text(s, "TotalRevenue"));

            // A text row inserted at index 1 pushes later rows down by one, so B5-B8 becomes
            // B6-B9; removing it moves them back.
            s.InsertRows(RowType.Text, 1, 1);
            Assert.Equal("=B6-B9", Text(s, "NetIncome"));
            s.RemoveRows(new[] { 1 });
            Assert.Equal("=B5-B8", Text(s, "NetIncome"));
            Assert.Equal((2, 2), (added, removed));    // the roll-up took a row out, the split put one back

            s.InsertColumns(ColumnType.Variance, 2, 1);
            // Both variance operands default to column B, giving Rent's row (B7) minus itself.
            Assert.Equal("=ROUND((B7-B7),2)", Text(s, "Rent", 2));
            s.UpdateColumnType(ColumnType.Percentage, 2);
            // The percentage column divides Rent by total revenue (B5), shows blank when that is
            // zero, and rounds to 4 places.
            Assert.Equal("=IF(B5=0,\"\",ROUND((B7/B5),4))", Text(s, "Rent", 2));
            s.RemoveColumns(new[] { 2 });
            // Removing the column leaves the description column and one amount column.
            Assert.Equal(2, s.Columns.Count);

            // Removing Rent's account zeroes the row but keeps it, so the account can be added
            // back to the same row.
            s.RemoveAccounts(new Collection<string> { "Rent" });
            Assert.Equal("0.00", Text(s, "Rent"));
            s.AddAccountsToRow(new AccountCollection { s.Accounts["Rent"] }, s.Rows["Rent"]);
            Assert.Equal("300.00", Text(s, "Rent"));

            // Row index 8 is NetIncome here, and typing a formula replaces its B5-B8.
            s.UpdateFromFormula("=B5", 1, 8);
            Assert.Equal("=B5", Text(s, "NetIncome"));
            s.UpdateRowType(RowType.Text, 8);
            Assert.Equal(RowType.Text, s.Rows[8].RowType);

            int sales = s.Rows.IndexOf(s.Rows["Sales"]);
            Assert.True(s.CanQuickZoomCell(sales, 1));
            // Row 0 is a header row and has no accounts to zoom into.
            Assert.False(s.CanQuickZoomCell(0, 1));
            Assert.Equal(new DateTime(2026, 1, 1), s.GetCellDateRange(sales, 1).FromDate);
            Assert.Equal(new[] { "Sales" }, s.GetRowAccountNames(sales).ToArray());
            Assert.Equal(GeneralDetailReportType.GeneralLedger, s.GetQuickZoomReportType(s.GetRowAccountNames(sales)));
        }

        [Fact]
        public void AFormulaTypedOnAGroupSubtotalKeepsItsRangeAndItsOtherOperandsByPosition()
        {
            StatementBook book = _company.NewBook();
            Statement s = _company.Create(book, "Income.xml", StatementTypes.IncomeStatement);
            // ChangeToGroupSubtotal returns the row that replaces the footer; that row is then
            // checked.
            Row subtotal = s.ChangeToGroupSubtotal((GroupFooterRow)s.Rows["TotalRevenue"]);

            s.UpdateFromFormula("=ROUND(SUM(B3:B4),2)+B1", 1, 4);

            // The typed formula is stored with numbered placeholders: B3:B4 becomes the group's
            // first and last rows, and B1 becomes the header at row index 0.
            Assert.Equal("=ROUND(SUM({0}:{1}),2)+{2}", subtotal.AmountFormula);
            Assert.Equal(new[] { "FirstInGroup", "LastInGroup", "ColumnHeader0" }, subtotal.AmountFormulaOperands);
            Assert.Equal("=ROUND(SUM(B3:B4),2)+B1", subtotal.Cells[1].Text);
        }

        [Fact]
        public void AFormulaTypedOnAGroupFooterOverRowsPastTheLastRowIsKeptAsWritten()
        {
            StatementBook book = _company.NewBook();
            Statement s = _company.Create(book, "Income.xml", StatementTypes.IncomeStatement);    // 9 rows
            Row footer = s.Rows["TotalRevenue"];

            // B30:B40 lies past the last row, so the footer becomes a group subtotal, keeps the
            // formula text as typed and records no operands.
            s.UpdateFromFormula("=ROUND(SUM(B30:B40),2)", 1, s.Rows.IndexOf(footer));

            Assert.Equal(RowType.GroupSubtotal, footer.RowType);
            Assert.Equal("=ROUND(SUM(B30:B40),2)", footer.AmountFormula);
            Assert.Empty(footer.AmountFormulaOperands);
        }

        [Fact]
        public void AFormulaOverRowsOneAndTenKeepsBothOperandsOnASubtotalAndATotal()
        {
            StatementBook book = _company.NewBook();
            Statement s = _company.Create(book, "Income.xml", StatementTypes.IncomeStatement);
            s.InsertRows(RowType.Text, 1, 7);    // Sales is now row 10
            Row subtotal = s.ChangeToGroupSubtotal((GroupFooterRow)s.Rows["TotalRevenue"]);

            // B1 refers to the column header row, and B10 refers to Sales after the seven inserted
            // rows.
            s.UpdateFromFormula("=B1+B10", 1, s.Rows.IndexOf(subtotal));
            s.UpdateFromFormula("=B1+B10", 1, s.Rows.IndexOf(s.Rows["NetIncome"]));

            // On both the subtotal and the NetIncome total, each operand is stored by name, so
            // later row moves update the references.
            Assert.Equal("={0}+{1}", subtotal.AmountFormula);
            Assert.Equal(new[] { "ColumnHeader0", "Sales" }, subtotal.AmountFormulaOperands);
            Assert.Equal("={0}+{1}", s.Rows["NetIncome"].AmountFormula);
        }

        [Fact]
        public void ABudgetPercentageColumnTakesTheNearestActualAndTheBudgetWhenTwoActualsPrecedeIt()
        {
            StatementBook book = _company.NewBook();
            Statement budget = _company.Create(book, "BudgetToActual.xml", StatementTypes.Budget);
            budget.InsertColumns(ColumnType.Actual, 3, 2);    // Description0, Actual1, Budget2, Actual, Actual, Variance3

            // The percentage column goes in at position 5, after the two inserted actuals. It
            // takes the nearest actual (position 4) as its first operand and the budget (position
            // 2) as its second.
            Column percent = budget.InsertColumns(ColumnType.BudgetPercentage, 5, 1)[0];

            Assert.Equal(budget.Columns.GetColumnAt(4).Name, percent.Operand1Name);
            Assert.Equal(budget.Columns.GetColumnAt(2).Name, percent.Operand2Name);
        }

        [Fact]
        public void CashFlowRetainedEarningsAndBudgetToActualStatementsTakeTheirOwnBalances()
        {
            StatementBook book = _company.NewBook();

            Statement cash = _company.Create(book, "CashFlow.xml", StatementTypes.CashFlow, Basis.Cash);
            Assert.IsType<CashFlowStatement>(cash);
            // January's cash change by account, and cash before the period from the cell's own dates
            Assert.Equal(new[] { "1000.00", "-300.00", "0.00", "200.00" },
                cash.Rows.Where(r => r.RowType == RowType.Account).Select(r => r.Cells[1].Text).ToArray());
            // The closing cash is the sum of rows B5 and B6.
            Assert.Equal("=B5+B6", Text(cash, "TotalCashAtEndOfPeriod"));

            Statement retained = _company.Create(book, "RetainedEarnings.xml", StatementTypes.RetainedEarnings);
            Assert.IsType<RetainedEarningsStatement>(retained);
            // The beginning balance row takes the Retained Earnings account's balance, 1000.00.
            Assert.Equal("1000.00", Text(retained, RetainedEarningsStatement.RetainedEarningsBeginning));
            Assert.Equal(new[] { "Retained Earnings" }, retained.Rows[RetainedEarningsStatement.RetainedEarningsBeginning].AccountNames.ToArray());
            Assert.Equal("=B3-B4", Text(retained, "NetIncome"));

            Statement budget = _company.Create(book, "BudgetToActual.xml", StatementTypes.Budget);
            Assert.IsType<BudgetToActualStatement>(budget);
            // Sales shows actual 1000 and budget 1200, and the variance is actual minus budget, B2
            // minus C2.
            Assert.Equal(new[] { "1000.00", "1200.00", "=ROUND((B2-C2),2)" }, new[] { Text(budget, "Sales", 1), Text(budget, "Sales", 2), Text(budget, "Sales", 3) });
            Assert.Equal(new[] { "300.00", "250.00" }, new[] { Text(budget, "Rent", 1), Text(budget, "Rent", 2) });
            // This statement is created on the default accrual basis, so no different-basis
            // message is set.
            Assert.Equal(string.Empty, budget.DifferentBasisUsedMessage);
        }
    }
}
