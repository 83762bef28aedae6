/*
 * Tests for the statement add-in's commands on a new Income statement. Each test opens a workbook
 * through StatementWorkbook, then starts commands through FsdButtonHandler's statics or through
 * the Excel 2003 menu and toolbar controls, and checks cells, formulas, styles, files and host
 * calls. Dialogs never wait for a user: book.Answer receives each form that is shown and returns
 * true when it handled it, and Answer<T> builds such a handler for one form type.
 * Sheet(book).SelectCell takes 0-based rows and columns, while Cell reads Excel's 1-based Cells,
 * so SelectCell(6, 1) selects the cell that Cell(book, 7, 2) reads.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EvvoNex.ExcelUI;
using EvvoNex.StyleUI;
using Fsd.Common;
using Fsd.UI;
using StatementModel;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace Tests.EvvoNexPart
{
    // The ribbon/toolbar/menu commands (FsdButtonHandler's statics) on a new Income statement of January 2026 (Sales
    // 1000 East, Consulting 500 West unpaid, Rent 300 East); the user selects cells on the sheet and answers the dialogs.
    public class EvvoNexCommandTests
    {
        private static StatementWorkbook NewIncomeStatement()
        {
            // Each caller disposes the returned workbook with using, which ends that test's Excel
            // session.
            return new StatementWorkbook { NewStatementTemplate = "Income.xml" }.OpenStarter();
        }

        private static Excel.Range Cell(StatementWorkbook book, int row, int column)
        {
            // Indexes are 1-based as in Excel: row 3, column 2 is B3.
            return (Excel.Range)((Excel.Worksheet)book.Excel.ActiveWorkbook.ActiveSheet).Cells[row, column];
        }

        private static FsdSheet Sheet(StatementWorkbook book)
        {
            // This is the add-in's own view of the sheet; its SelectCell is 0-based, one less than
            // Cell's indexes.
            return (FsdSheet)book.Workbook.FsdWorkbook.ActiveSheet;
        }

        private static Func<Form, bool> Answer<T>(Action<T> answer) where T : Form
        {
            // The handler reports false for forms of any other type, so one handler can be tried
            // against every dialog the command opens.
            return form =>
            {
                if (!(form is T)) return false;
                answer((T)form);
                return true;
            };
        }

        /// <summary>
        /// Accepts a dialog as an OK click would, through the form's AcceptButton rather than by
        /// setting DialogResult.
        /// </summary>
        private static void Ok(Form form) { ((IButtonControl)form.AcceptButton).PerformClick(); }

        [Fact]
        public void RefreshReadsTheCompanysDataAgain()
        {
            using (var book = NewIncomeStatement())
            {
                // The trailing <ClassRef> restricts the replace to an amount of 1000 that is
                // followed by a class, so only Sales changes and Sales' cell B3 should show 1250.
                File.WriteAllText(book.CompanyData, File.ReadAllText(book.CompanyData).Replace("<Amount>1000</Amount><ClassRef>", "<Amount>1250</Amount><ClassRef>"));
                // The call is made once with false and once with true; each is expected to read
                // the company data file again.
                FsdButtonHandler.RecalculateClick(false);
                Assert.Equal(1250.0, Cell(book, 3, 2).Value2);

                File.WriteAllText(book.CompanyData, File.ReadAllText(book.CompanyData).Replace("<Amount>300</Amount>", "<Amount>320</Amount>"));
                FsdButtonHandler.RecalculateClick(true);
                Assert.Equal(320.0, Cell(book, 7, 2).Value2);
                // A refresh that succeeds leaves no host messages behind.
                Assert.Empty(book.Messages);
            }
        }

        [Fact]
        public void RibbonTakesTheWorkbookAgainWhenTheUserComesBackToIt()
        {
            using (var book = NewIncomeStatement())
            {
                // The Refresh Current Statement button is enabled only while this workbook is the
                // one being worked on.
                var refresh = book.Workbook.Ribbon.RefreshCurrentStatementButton;
                Assert.True(refresh.Enabled);
                Excel.Workbook excelBook = book.Excel.ActiveWorkbook;
                // the user turns to another workbook (Excel raises this one's Deactivate), then back to this one
                ((Delegate)typeof(Excel.Workbook).GetField("Deactivate", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(excelBook)).DynamicInvoke();
                // Invoking the workbook's Deactivate delegate stands for the user leaving the
                // workbook, and it has to disable the button.
                Assert.False(refresh.Enabled);
                // Activating the workbook again has to enable the button again, without reopening
                // the workbook.
                excelBook.Activate();
                Assert.True(refresh.Enabled);
            }
        }

        [Fact]
        public void RefreshWithTheCompanyFileGoneEndsWithTheHostsMessage()
        {
            using (var book = NewIncomeStatement())
            {
                // The company file's path is the company data path with its ".qbxmlrp.xml" ending
                // removed (12 characters), and the refresh needs that file.
                File.Delete(book.CompanyData.Substring(0, book.CompanyData.Length - ".qbxmlrp.xml".Length));
                FsdButtonHandler.RecalculateClick(false);
                // A company file that cannot be opened ends the Excel session rather than leaving
                // a statement that cannot be refreshed.
                Assert.True(book.Excel.HasQuit);
                Assert.Contains(book.Messages, m => m.Contains("Could not open the company file"));
            }
        }

        [Fact]
        public void TaskPaneWithTheCompanyFileGoneEndsAsTheCommandsDo()
        {
            using (var book = NewIncomeStatement())
            {
                // This time no command is run: selecting the sheet has the task pane read the
                // company, and it ends the same way as a refresh.
                File.Delete(book.CompanyData.Substring(0, book.CompanyData.Length - ".qbxmlrp.xml".Length));
                ((Excel.Worksheet)book.Excel.ActiveWorkbook.ActiveSheet).Activate();   // the user selects the statement's sheet
                Assert.True(book.Excel.HasQuit);
                Assert.Contains(book.Messages, m => m.Contains("Could not open the company file"));
            }
        }

        [Fact]
        public void RowAndColumnCommandsChangeTheStatementOnTheSheet()
        {
            using (var book = NewIncomeStatement())
            {
                // 0-based (3, 1) is B4, the Consulting row, so the account row goes in above
                // Consulting.
                Sheet(book).SelectCell(3, 1);
                FsdButtonHandler.InsertAccountRows();
                // Consulting moves from row 4 to row 5, and the Total Income row below it, now row
                // 6, widens its SUM to take in the new row.
                Assert.Equal("Consulting", Cell(book, 5, 1).Value2);
                Assert.Equal("=ROUND(SUM(B3:B5),2)", Cell(book, 6, 2).Formula);

                // The selected row is removed again, so Consulting and its total return to rows 4
                // and 5.
                FsdButtonHandler.DeleteRows();
                Assert.Equal("Consulting", Cell(book, 4, 1).Value2);
                Assert.Equal("=ROUND(SUM(B3:B4),2)", Cell(book, 5, 2).Formula);

                // The blank column goes in at column B, so the amounts move to C and the net line
                // in row 9 becomes C5-C8.
                FsdButtonHandler.InsertBlankColumns();
                Assert.Equal(1000.0, Cell(book, 3, 3).Value2);
                Assert.Equal("=C5-C8", Cell(book, 9, 3).Formula);
                FsdButtonHandler.DeleteColumns();
                Assert.Equal("=B5-B8", Cell(book, 9, 2).Formula);

                // 0-based (3, 2) selects column C, right of the amount column B.
                Sheet(book).SelectCell(3, 2);
                // The percent column divides each amount by the Total Income in row 5 and shows an
                // empty string when that total is 0, so there is no division by zero.
                FsdButtonHandler.InsertPercentOfWholeColumns();
                Assert.Equal("=IF(B5=0,\"\",ROUND((B3/B5),4))", Cell(book, 3, 3).Formula);

                FsdButtonHandler.InsertTotalColumns();
                Assert.Equal("=ROUND(SUM(B3:B4),2)", Cell(book, 5, 3).Formula);   // the group's total of the amount column it totals
            }
        }

        [Fact]
        public void UnderExcel2003TheStarterBuildsTheMenuAndItsButtonsRunTheirCommands()
        {
            Excel2003(new StatementWorkbook { NewStatementTemplate = "Income.xml" }, book =>
            {
                // FsdCustomMenu.CustomMenuCommandBarPopup has to be the first control on Excel's
                // active menu bar.
                var menu = FsdCustomMenu.CustomMenuCommandBarPopup;
                Assert.Same(menu, book.Excel.CommandBars.ActiveMenuBar.Controls[0]);
                var rows = menu.Controls.OfType<Microsoft.Office.Core.CommandBarPopup>().Single(popup => popup.Caption == "Insert Rows");
                Sheet(book).SelectCell(3, 1);
                rows.Controls.Single(button => button.Caption == "Insert Account Rows").Execute();
                Assert.Equal("Consulting", Cell(book, 5, 1).Value2);
                var columns = menu.Controls.OfType<Microsoft.Office.Core.CommandBarPopup>().Single(popup => popup.Caption == "Insert Columns");
                // 0-based (2, 1) is B3, the Sales row.
                Sheet(book).SelectCell(2, 1);
                columns.Controls.Single(button => button.Caption == "Insert Row Total Columns").Execute();
                // The total column goes in at B and adds up the row's amounts, which now start in
                // C.
                Assert.Equal("=ROUND(SUM(C3:C3),2)", Cell(book, 3, 2).Formula);   // the total across the row's amounts
            });
        }

        [Fact]
        public void UnderExcel2003TheToolbarsPercentOfBudgetItemIsOffOnAStatementWithoutBudgetPercentColumns()
        {
            Excel2003(new StatementWorkbook { NewStatementTemplate = "Income.xml" }, book =>
            {
                var columns = book.Excel.CommandBars["Statement Writer"].Controls.OfType<Microsoft.Office.Core.CommandBarPopup>().Single(popup => popup.Caption == "Insert Columns");
                // Percent of Budget is disabled because this statement has no budget percent
                // columns, while Percent of Whole stays enabled.
                Assert.False(columns.Controls.Single(item => item.Caption == "Percent of Budget").Enabled);
                Assert.True(columns.Controls.Single(item => item.Caption == "Percent of Whole").Enabled);
            });
        }

        private static void Excel2003(StatementWorkbook workbook, Action<StatementWorkbook> run)
        {
            // The old value is kept so that the finally block can put it back.
            string version = Environment.GetEnvironmentVariable("EXCEL_VERSION");
            // Setting EXCEL_VERSION to "11.0" opens the starter under Excel 2003, so it builds
            // menus and command bars instead of a ribbon.
            Environment.SetEnvironmentVariable("EXCEL_VERSION", "11.0");
            try
            {
                // The workbook has to be opened inside the try, so the setting applies while the
                // starter builds its menus; it is disposed before the old value is restored.
                using (var book = workbook.OpenStarter()) run(book);
            }
            finally
            {
                // Passing null, when the variable was unset before, removes it again.
                Environment.SetEnvironmentVariable("EXCEL_VERSION", version);
            }
        }

        [Fact]
        public void UnderExcel2003TheMenusInsertItemsPutFormulasOfTheDataSheetsFieldsIntoTheSelectedCell()
        {
            // The INI text given to this StatementWorkbook supplies the accountant's FirmName that
            // the Insert menu's first item reads.
            Excel2003(new StatementWorkbook("[Accountant]\nFirmName=Ledger & Co\n") { NewStatementTemplate = "Income.xml" }, book =>
            {
                var menu = FsdCustomMenu.CustomMenuCommandBarPopup;
                Action<Form> pick = form =>
                {
                    // The field picker is used for both the accountant and the client dialog: the
                    // first box is ticked every time, the second only for the client dialog.
                    var fields = StatementWorkbook.Control<CheckedListBox>(form, "_fields");
                    fields.SetItemChecked(0, true);                                  // Firm Name; the client's Company Name
                    fields.SetItemChecked(1, form is InsertClientInfoDialog);         // and Legal Company Name
                    Ok(form);
                };
                // Any other form is reported as unhandled.
                book.Answer = form => { if (form is FieldPickerDialog) pick(form); else if (form is FormatDateDialog) Ok(form); else return false; return true; };
                // The statement date format is set first, so the date item produces the "January
                // 31, 2026" text checked below.
                menu.Controls.Single(c => c.Caption == "Format Statement Date").Execute();
                // Seven blank rows go in at the top, one per item of the Insert menu that the
                // assertions read, so each item gets its own cell in column A.
                for (int i = 0; i < 7; i++) { Sheet(book).SelectCell(0, 0); FsdButtonHandler.InsertBlankRows(); }

                var insert = (Microsoft.Office.Core.CommandBarPopup)menu.Controls.Single(c => c.Caption == "Insert");
                string[] values = insert.Controls.Select((item, row) =>
                {
                    // Item n of the Insert menu writes into 0-based row n, which Cell reads as
                    // Excel row n + 1.
                    Sheet(book).SelectCell(row, 0);
                    item.Execute();
                    // The client info dialog is modeless: it is not passed to book.Answer, so the
                    // test finds it among the open forms, answers it and closes it.
                    foreach (var dialog in Application.OpenForms.OfType<InsertClientInfoDialog>().ToArray()) { pick(dialog); dialog.Close(); }   // modeless
                    // the cell's formula, each name read from the book as Excel does
                    return System.Text.RegularExpressions.Regex.Replace(((string)Cell(book, row + 1, 1).Formula).Substring(1).Replace("&\", \"&", ", "), "[A-Za-z_]+", name => (string)book.Named(name.Value));
                }).ToArray();
                // Rows 0 to 2 hold firm, client and basis text, and row 6 holds the formatted
                // statement date.
                Assert.Equal(new[] { "Ledger & Co", "Books, Books Ltd", "Accrual", "January 31, 2026" }, values.Where((value, row) => row < 3 || row == 6));
                // Rows 3 to 5 give dates that are parsed before being compared: January 31,
                // January 1 and January 31, 2026.
                Assert.Equal(new[] { new DateTime(2026, 1, 31), new DateTime(2026, 1, 1), new DateTime(2026, 1, 31) }, values.Skip(3).Take(3).Select(DateTime.Parse));
            });
        }

        [Fact]
        public void UnderExcel2003TheMenuShowsAndHidesTheActionPaneAndTheToolbarSavesAsTemplate()
        {
            Excel2003(new StatementWorkbook { NewStatementTemplate = "Income.xml" }, book =>
            {
                var menu = FsdCustomMenu.CustomMenuCommandBarPopup;
                // Hide Action Pane and Action Pane switch Excel's document action task pane off
                // and on again.
                menu.Controls.Single(c => c.Caption == "Hide Action Pane").Execute();
                Assert.False(book.Excel.DisplayDocumentActionTaskPane);
                menu.Controls.Single(c => c.Caption == "Action Pane").Execute();
                Assert.True(book.Excel.DisplayDocumentActionTaskPane);

                book.Answer = Answer<TemplateGroupNameDialog>(dialog =>
                {
                    StatementWorkbook.Control<TextBox>(dialog, "_name").Text = "Monthly";
                    Ok(dialog);
                });
                // The toolbar button is found by its tooltip rather than its caption.
                book.Excel.CommandBars["Statement Writer"].Controls.Single(c => c.TooltipText == "Save As Template").Execute();
                // The template goes into a folder named after the group, and its file name is the
                // group name followed by the statement's name.
                Assert.True(File.Exists(Path.Combine(FilePath.CustomTemplateFolderLocation(false), "Monthly", "Monthly Income Statement.qsm")));
            });
        }

        [Fact]
        public void QuickZoomOnRentsAmountHasTheHostShowItsLedgerLines()
        {
            using (var book = NewIncomeStatement())
            {
                string log = Path.Combine(book.Folder, "HostCalls.log");
                // LogFolder is appended to the host INI named by QBHOST_INI, so the host writes
                // HostCalls.log into the test's folder.
                File.AppendAllText(Environment.GetEnvironmentVariable("QBHOST_INI"), "LogFolder=" + book.Folder + "\n");
                // 0-based (6, 1) is B7, Rent's January amount.
                Sheet(book).SelectCell(6, 1);   // Rent, January
                FsdButtonHandler.QuickZoomClick();
                // The log holds exactly one call: the general ledger report for January 2026 on
                // the accrual basis, showing Rent's 300 entry of January 25.
                Assert.EndsWith("QBXMLRP2 DisplayReport GeneralLedger Accrual 2026-01-01 2026-01-31: 2026-01-25 Rent 300", File.ReadAllLines(log).Single());
            }
        }

        [Fact]
        public void CombinedAccountsShareOneRowUntilSeparated()
        {
            using (var book = NewIncomeStatement())
            {
                // 0-based (2, 0) is A3, the Sales row.
                Sheet(book).SelectCell(2, 0);
                FsdButtonHandler.RollupClick();
                // Combining puts Sales 1000 and Consulting 500 into one row of 1500, so Total
                // Income moves up from row 5 to row 4.
                Assert.Equal(1500.0, Cell(book, 3, 2).Value2);
                Assert.Equal("Total Income", Cell(book, 4, 1).Value2);

                // Separating restores both rows with their own amounts.
                FsdButtonHandler.SeparateAccountsClick();
                Assert.Equal(1000.0, Cell(book, 3, 2).Value2);
                Assert.Equal("Consulting", Cell(book, 4, 1).Value2);
                Assert.Equal(500.0, Cell(book, 4, 2).Value2);
            }
        }

        [Fact]
        public void TaskPaneBasisDatesClassesAndDivideByTakeEffectOnRefresh()
        {
            using (var book = NewIncomeStatement())
            {
                // Task pane controls are looked up by name through StatementWorkbook.Control.
                var pane = (ActionsPaneControl)book.Workbook.ActionsPane.Controls[0];
                Func<string, Control> box = name => StatementWorkbook.Control<Control>(pane, name);
                ((Excel.Worksheet)book.Excel.ActiveWorkbook.ActiveSheet).Activate();   // the user selects the statement's sheet
                // The pane shows the statement's current settings: accrual basis and a divisor of
                // 1.
                Assert.Equal(Basis.Accrual, ((ComboBox)box("BasisBox")).SelectedItem);
                Assert.Equal("1", box("DivideByBox").Text);

                ((ComboBox)box("BasisBox")).SelectedItem = Basis.Cash;
                ((Button)box("ApplyButton")).PerformClick();
                // Apply alone does not change the cells; they change only after the refresh that
                // follows.
                FsdButtonHandler.RecalculateClick(true);
                Assert.Equal(1000.0, Cell(book, 3, 2).Value2);
                // On the cash basis the unpaid Consulting amount counts as 0, while the paid Sales
                // amount stays at 1000.
                Assert.Equal(0.0, Cell(book, 4, 2).Value2);   // Consulting is unpaid
                // The basis is also written to the workbook's Basis name.
                Assert.Equal("Cash", book.Named("Basis"));

                ((ComboBox)box("BasisBox")).SelectedItem = Basis.Accrual;
                ((DateTimePicker)box("FromBox")).Value = new DateTime(2025, 12, 1);
                ((CheckedListBox)box("ClassBox")).SetItemChecked(((CheckedListBox)box("ClassBox")).Items.IndexOf("East"), true);
                // The divisor is typed as text, as a user would type it.
                box("DivideByBox").Text = "10";
                ((Button)box("ApplyButton")).PerformClick();
                FsdButtonHandler.RecalculateClick(true);
                // December's Sales 200 has no class, Consulting is West: East's Sales 1000 and Rent 300, divided by 10
                Assert.Equal(100.0, Cell(book, 3, 2).Value2);
                // Consulting is a West amount, so the East filter leaves 0 in its row.
                Assert.Equal(0.0, Cell(book, 4, 2).Value2);
                // Rent: 300 / 10 = 30.
                Assert.Equal(30.0, Cell(book, 7, 2).Value2);
                // The pane's choices are kept in the statement's basis, date range and class
                // filter, and the from date is also written to the Statement_From_Date name.
                Assert.Equal(Basis.Accrual, book.Workbook.StatementBook.ReportBasis);
                Assert.Equal(new DateTime(2025, 12, 1), book.Workbook.StatementBook.ReportDateRange.FromDate);
                Assert.Equal(new DateTime(2025, 12, 1), DateTime.Parse((string)book.Named("Statement_From_Date")));
                Assert.Equal(new[] { "East" }, book.Workbook.StatementBook.ClassFilter.ToArray());
            }
        }

        [Fact]
        public void HeaderAndFooterGoToThePageSetupInTheLinesStyle()
        {
            using (var book = NewIncomeStatement())
            {
                book.Answer = Answer<HeaderFooterDialog>(dialog =>
                {
                    // _sections holds the dialog's text boxes; index 4 is the header center and
                    // index 1 the footer center.
                    var sections = StatementWorkbook.Control<TextBox[]>(dialog, "_sections");
                    sections[4].Text = "Books Ltd";   // header center
                    sections[1].Text = "Page &P";     // footer center
                    Ok(dialog);
                });
                // The dialog's text ends up both in Excel's page setup and in the statement's own
                // Header.
                FsdButtonHandler.EditHeadersAndFooters();

                Excel.PageSetup page = ((Excel.Worksheet)book.Excel.ActiveWorkbook.ActiveSheet).PageSetup;
                // The header center gets the font codes of the appearance's Primary Caption in
                // front of its text, while the footer center is kept as typed.
                Assert.Equal("&\"Arial,Bold\"&12 Books Ltd", page.CenterHeader);   // the appearance's Primary Caption
                Assert.Equal("Page &P", page.CenterFooter);
                Assert.Equal("Books Ltd", book.Workbook.FsdWorkbook.ActiveSheet.Statement.Header.Center);
            }
        }

        [Fact]
        public void StylesEditorAndReportPreferencesChangeTheWorkbooksStyles()
        {
            using (var book = NewIncomeStatement())
            {
                // Styles are looked up by name in Excel's own workbook, where the add-in's changes
                // must show up.
                Func<string, Excel.Style> style = name => book.Excel.ActiveWorkbook.Styles.Cast<Excel.Style>().Single(s => s.Name == name);
                // Font.Bold is an object, so Equals avoids an unboxing cast.
                Assert.False(Equals(style("Regular Row").Font.Bold, true));
                book.Answer = Answer<EditStylesForm>(form =>
                {
                    DataGridView body = StatementWorkbook.Control<DataGridView>(form, "_bodyDataGridView");
                    // Column 2, row 1 of the example grid is the example account amount, whose
                    // style is Regular Row.
                    body.CurrentCell = body[2, 1];   // the example's account amount
                    StatementWorkbook.Control<CheckBox>(form, "_boldCheckBox").Checked = true;
                    // Apply is clicked and the form then ends with Cancel, so the bold has to come
                    // from Apply alone and outlive the Cancel.
                    StatementWorkbook.Control<Button>(form, "_applyButton").PerformClick();
                    form.DialogResult = DialogResult.Cancel;
                });
                FsdButtonHandler.EditStylesClick();
                Assert.True(Equals(style("Regular Row").Font.Bold, true));
                // Before the preference change, the Regular Row number format shows two decimals.
                Assert.Contains("0.00", (string)style("Regular Row").NumberFormat);

                book.Answer = Answer<PerReportPreferencesDialog>(dialog =>
                {
                    StatementWorkbook.Control<CheckBox>(dialog, "_decimals").Checked = false;
                    Ok(dialog);
                });
                FsdButtonHandler.ReportPreferences();
                // Clearing the decimals preference takes the decimal point out of the style's
                // format and is stored in the statement's report preferences.
                Assert.DoesNotContain(".", (string)style("Regular Row").NumberFormat);
                Assert.False(book.Workbook.StatementBook.ReportSpecificPreferences.DecimalsVisible);
            }
        }

        [Fact]
        public void SaveAsTemplateWritesTheTemplateGroup()
        {
            using (var book = NewIncomeStatement())
            {
                book.Answer = Answer<TemplateGroupNameDialog>(dialog =>
                {
                    StatementWorkbook.Control<TextBox>(dialog, "_name").Text = "Monthly";
                    Ok(dialog);
                });
                FsdButtonHandler.SaveAsTemplateClick();

                string templates = FilePath.CustomTemplateFolderLocation(false);
                // The group file Monthly.xml in the template folder lists one statement, whose
                // .qsm lives in the Monthly subfolder.
                NewMultiStatementData group = NewMultiStatementData.Read(Path.Combine(templates, "Monthly.xml"));
                Assert.Equal(Path.Combine(templates, "Monthly", "Monthly Income Statement.qsm"), group.NewStatementDataList.Single().TemplateFileName);
                Assert.True(File.Exists(group.NewStatementDataList[0].TemplateFileName));
                // The group's appearance file holds the workbook's styles, for example Regular
                // Row.
                Assert.Contains("Regular Row", File.ReadAllText(group.StatementAppearanceLocation));
                // The custom template list also gains an entry with group="Report Group".
                Assert.Contains("group=\"Report Group\"", File.ReadAllText(FilePath.CustomTemplateXmlFile));
            }
        }

        [Fact]
        public void SaveAsTemplateOffersTheStatementsNameAndTheManageFormsListTheTemplatesAndDocuments()
        {
            using (var book = NewIncomeStatement())
            {
                string[] listed = null;
                // One handler serves four form types, and listed is overwritten on each of them,
                // so every assertion sees the lists of the last form shown.
                book.Answer = form =>
                {
                    if (!(form is TemplateGroupNameDialog || form is AddTemplateForm || form is ManageTemplatesForm || form is ManageDocumentsForm)) return false;
                    // In the add-template form the template has to be picked before OK.
                    if (form is AddTemplateForm) StatementWorkbook.Control<ComboBox>(form, "TemplateBox").SelectedItem = "Engagement.dot";
                    listed = form.Controls.OfType<ListBox>().SelectMany(list => list.Items.Cast<string>()).ToArray();
                    Ok(form);
                    return true;
                };
                // OK on the name the dialog offers, "Income Statement", makes a group folder of
                // that name holding "Income Statement Income Statement.qsm".
                FsdButtonHandler.SaveAsTemplateClick();   // OK on the name offered
                Assert.True(File.Exists(Path.Combine(FilePath.CustomTemplateFolderLocation(false), "Income Statement", "Income Statement Income Statement.qsm")));
                FsdButtonHandler.ManageTemplates();
                Assert.Equal(new[] { "Income Statement.xml" }, listed);

                // The template has to be in the book's Templates folder before the add command
                // lists it.
                File.WriteAllText(Path.Combine(book.Folder, "Templates", "Engagement.dot"), "Engagement letter.");
                FsdButtonHandler.AddSupportingDocumentsFromTemplate();
                FsdButtonHandler.ManageDocuments();
                // The documents list holds the added document only, not the statement's own
                // workbook.
                Assert.Equal(new[] { "Engagement.dot" }, listed);   // not the statement's own workbook
            }
        }

        [Fact]
        public void SupportingDocumentIsMergedAndPrintedToPdfWithTheStatement()
        {
            using (var book = NewIncomeStatement())
            {
                // The template holds the merge fields ReportBasis and StatementDate, which are
                // filled in when the document is printed.
                File.WriteAllText(Path.Combine(book.Folder, "Templates", "Engagement.dot"), "Engagement letter, «ReportBasis» basis, «StatementDate».");
                book.Answer = Answer<AddTemplateForm>(form =>
                {
                    StatementWorkbook.Control<ComboBox>(form, "TemplateBox").SelectedItem = "Engagement.dot";
                    Ok(form);
                });
                FsdButtonHandler.AddSupportingDocumentsFromTemplate();
                string folder = Path.GetDirectoryName(book.Excel.ActiveWorkbook.FullName);
                // Adding a document records its name with the statement and copies the file next
                // to the workbook.
                Assert.Equal(new[] { "Engagement.dot" }, book.Workbook.StatementBook.Documents.ToArray());
                Assert.True(File.Exists(Path.Combine(folder, "Engagement.dot")));

                // the PDF printer: writes the files it is given into the PDF, one after the other
                string printer = Path.Combine(book.Folder, "pdfprinter.sh");
                // The script takes the output file first and writes each file after it as a "==
                // name" line followed by that file's text, so the PDF's text shows what was merged
                // and in which order.
                File.WriteAllText(printer, "#!/bin/sh\nout=$1; shift; for f in \"$@\"; do echo \"== $(basename \"$f\")\"; cat \"$f\"; echo; done > \"$out\"\n");
                // The script has to be executable before the printer preference can point at it.
                System.Diagnostics.Process.Start("chmod", "+x \"" + printer + "\"").WaitForExit();
                Preferences.WriteString(Preferences.VersionSection, "PdfPrinter", printer);
                book.Answer = Answer<BatchPrintDialog>(Ok);
                FsdButtonHandler.PDFPrintingClick();

                // The PDF is named Statement.pdf and written next to the workbook.
                string pdf = File.ReadAllText(Path.Combine(folder, "Statement.pdf"));
                Assert.Contains("== Statement.xls", pdf);
                Assert.Contains("Income Statement", pdf);
                // The merge fields come out as the statement's basis and its formatted date.
                Assert.Contains("Engagement letter, Accrual basis, January 31, 2026.", pdf);
                // The temporary folder used while printing has to be gone once printing ends.
                Assert.False(Directory.Exists(Path.Combine(folder, "_tmpPDFFolder_")));
                Assert.Empty(book.Messages);
            }
        }
    }
}
