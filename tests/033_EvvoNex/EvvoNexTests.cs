/*
 * Sets up an isolated statement workbook session and checks what the add-in writes into Excel. The
 * session has a temp folder with copied templates and a saved appearance stylesheet, a preferences
 * file that FSD_PREFERENCES points to, and the company's data. StatementWorkbook hooks
 * Application.Idle so that forms the add-in shows on the test thread get answered. The test's
 * Answer callback goes first. Then the new-statement form gets NewStatementTemplate. Any other
 * modal form except the progress window has its text recorded in Messages and is closed with OK.
 * Tests set NewStatementTemplate or edit CompanyData before OpenStarter, drive commands through
 * FsdButtonHandler, and read cells, named ranges and host items. Dispose unhooks the handler,
 * restores the variable and deletes the folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using EvvoNex;
using EvvoNex.ExcelUI;
using Fsd.Common;
using Fsd.Common.QBAccess;
using Microsoft.Office.Tools.Excel;
using StatementModel;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace Tests.EvvoNexPart
{
    // A statement workbook opened on the Excel stand-in and started as the VSTO runtime does (example/VstoHost), with its
    // own temp folder, preference store (templates copied from 063's, a default appearance) and company (063's data).
    // The user's part: the new-statement form is answered with the chosen template (or cancelled), message boxes closed.
    public sealed class StatementWorkbook : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body sets FSD_PREFERENCES, so this holds
        /// the value from before the test, which Dispose puts back.
        /// </summary>
        private readonly string _oldPreferences = Environment.GetEnvironmentVariable("FSD_PREFERENCES");
        /// <summary>
        /// Supplies the template files copied below and the data file behind CompanyData; disposed
        /// in Dispose.
        /// </summary>
        private readonly Tests.StatementModelPart.StatementCompany _company = new Tests.StatementModelPart.StatementCompany();
        /// <summary>
        /// A fresh GUID per instance keeps each test's templates, preferences and saved books
        /// apart; Dispose deletes it recursively.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "evvonex033-" + Guid.NewGuid().ToString("N"));
        public readonly Excel.Application Excel = new Excel.Application();
        /// <summary>
        /// Host items from the last Open; Open replaces the array, so after a reopen Workbook
        /// refers to the reopened book.
        /// </summary>
        public HostItem[] Items;
        /// <summary>
        /// File name of the template selected in the new-statement form; left null, the form is
        /// cancelled instead.
        /// </summary>
        public string NewStatementTemplate;
        /// <summary>
        /// One entry per modal form closed by AnswerForms, as its title, a colon and its text.
        /// </summary>
        public readonly System.Collections.Generic.List<string> Messages = new System.Collections.Generic.List<string>();
        /// <summary>The user's answer to a dialog of a command; true when it answered the form.</summary>
        public Func<System.Windows.Forms.Form, bool> Answer;
        // Mono raises Idle on every thread's loop, the progress window's too; only this thread's forms are answered.
        private readonly System.Threading.Thread _thread = System.Threading.Thread.CurrentThread;

        /// <summary>
        /// The preferences text is appended after the generated keys, so a caller can add whole
        /// sections such as [Accountant].
        /// </summary>
        public StatementWorkbook(string preferences = "")
        {
            string templates = Path.Combine(Folder, "Templates");
            // Creating the Appearances subfolder creates Templates with it, which both the copies
            // and the stylesheet save below need.
            Directory.CreateDirectory(Path.Combine(templates, "Appearances"));
            // Only files directly in the company's template folder are copied; subfolders are not.
            // The folder is new, so File.Copy never meets an existing file.
            foreach (string file in Directory.GetFiles(_company.Templates))
            {
                File.Copy(file, Path.Combine(templates, Path.GetFileName(file)));
            }
            // The default stylesheet the preferences point at; cells drawn from a template take
            // these named styles.
            var appearance = new Stylesheet();
            appearance.Styles.Add(new Fsd.Common.Style("FSD Amounts") { NumberFormat = "_(* #,##0.00_);_(* (#,##0.00);_(* \"-\"??_)" });
            appearance.Styles.Add(new Fsd.Common.Style("FSD Amounts C") { NumberFormat = "_($* #,##0.00_);_($* (#,##0.00);_($* \"-\"??_)" });
            appearance.Styles.Add(new Fsd.Common.Style("FSD Account Label") { IndentLevel = 1 });
            // the add-in's own style names (Resources): the amounts its number formats change, the header's first line
            appearance.Styles.Add(new Fsd.Common.Style("Regular Row") { NumberFormat = "_(* #,##0.00_);_(* (#,##0.00);_(* \"-\"??_)" });
            // This style sets only a font, so no number format comes from it.
            appearance.Styles.Add(new Fsd.Common.Style("Primary Caption") { Font = new StyleFont { Name = "Arial", Size = 12, Bold = true } });
            string appearanceFile = Path.Combine(templates, "Appearances", "Default.xml");
            appearance.Save(appearanceFile);
            // The INI has one [Version1] section naming the template folder, a documents folder
            // under Folder, and the stylesheet; the trailing newline puts any caller text on a
            // line of its own.
            File.WriteAllText(Path.Combine(Folder, "Preferences.ini"), "[Version1]\nTemplateFolder=" + templates + "\nDocumentsFolder=" + Path.Combine(Folder, "Documents")
                + "\nDefaultStylesheet=" + appearanceFile + "\n" + preferences);
            // Set only after the file is written, so whatever reads the variable finds the
            // complete file.
            Environment.SetEnvironmentVariable("FSD_PREFERENCES", Path.Combine(Folder, "Preferences.ini"));
            // A modal form runs its own message loop, which raises Idle while the add-in waits on
            // it, so forms get answered without another thread.
            System.Windows.Forms.Application.Idle += AnswerForms;
        }

        /// <summary>
        /// Returns the same instance so construction, opening and a using block can be chained in
        /// one expression.
        /// </summary>
        public StatementWorkbook OpenStarter()
        {
            // Source() is this file's compile-time directory, so the starter workbook is found
            // whatever the working directory is.
            Open(Path.Combine(Source(), "../../033_EvvoNex/Workbook/Statement.xml"));
            return this;
        }

        public void Open(string file)
        {
            // Starts the workbook with the add-in's assembly; the returned host items replace any
            // earlier ones.
            Items = VstoHost.Runtime.Start(Excel, file, typeof(ThisWorkbook).Assembly);
        }

        /// <summary>
        /// Runs on each Idle; a form answered here closes, and its modal loop returns to the
        /// add-in.
        /// </summary>
        private void AnswerForms(object sender, EventArgs e)
        {
            if (System.Threading.Thread.CurrentThread != _thread)
            {
                return;
            }
            // Setting DialogResult on a modal form closes it and changes OpenForms, so iterating
            // over a snapshot keeps the loop from failing partway through.
            foreach (System.Windows.Forms.Form form in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().ToArray())
            {
                // The forms' controls are private fields, read by reflection with these flags.
                var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
                // A callback returning true has handled the form and skips the default answers;
                // false falls through to them.
                if (Answer != null && Answer(form))
                {
                    continue;
                }
                // The new-statement form is handled whether or not it is modal.
                if (form is Fsd.UI.NewMultiStatementForm)
                {
                    if (NewStatementTemplate == null)
                    {
                        form.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                        continue;
                    }
                    // Reads a private field of the form by name; a renamed field makes GetField
                    // return null and the call throw.
                    Func<string, object> box = name => typeof(Fsd.UI.NewMultiStatementForm).GetField(name, flags).GetValue(form);
                    ((System.Windows.Forms.ComboBox)box("TemplateBox")).SelectedItem = NewStatementTemplate;
                    // the form's type is left as the template sets it
                    ((System.Windows.Forms.DateTimePicker)box("FromBox")).Value = new DateTime(2026, 1, 1);
                    ((System.Windows.Forms.DateTimePicker)box("ToBox")).Value = new DateTime(2026, 1, 31);
                    // Yes rather than OK is the answer the tests use for creating the statement;
                    // Cancel above leaves none.
                    form.DialogResult = System.Windows.Forms.DialogResult.Yes;
                }
                else if (form.Modal && !(form is Fsd.UI.LoadingForm))
                {
                    // Uses the form's msgbox_text field when it has one, otherwise the joined
                    // texts of its top-level controls.
                    System.Reflection.FieldInfo text = form.GetType().GetField("msgbox_text", flags);
                    Messages.Add(form.Text + ": " + (text != null ? text.GetValue(form) : string.Join(" ", form.Controls.Cast<System.Windows.Forms.Control>().Select(c => c.Text))));
                    // Closed with OK after recording, so a test can assert Messages is empty when
                    // no message should appear.
                    form.DialogResult = System.Windows.Forms.DialogResult.OK;
                }
            }
        }

        /// <summary>A control of a form or pane, as the user sees it.</summary>
        public static T Control<T>(object owner, string name)
        {
            // GetField with NonPublic does not return private fields declared on base classes, so
            // each type up the chain is searched in turn.
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                System.Reflection.FieldInfo field = type.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                // The first field found wins; a field of another type makes the cast throw
                // InvalidCastException.
                if (field != null) return (T)field.GetValue(owner);
            }
            // No type in the chain declared the field; the exception carries its name.
            throw new ArgumentException(name);
        }

        /// <summary>Add New Statement: the template chosen, the form's type left as it comes.</summary>
        public void AddNewStatement(string template)
        {
            // Replaces any earlier Answer and stays set after the command, so later template forms
            // are answered the same way.
            Answer = form =>
            {
                // Other forms fall through to AnswerForms' default answers.
                if (!(form is Fsd.UI.AddTemplateForm)) return false;
                Control<System.Windows.Forms.ComboBox>(form, "TemplateBox").SelectedItem = template;
                ((System.Windows.Forms.IButtonControl)form.AcceptButton).PerformClick();
                // The form is handled here, so the default answers skip it.
                return true;
            };
            // The click raises the template form, which is answered on Idle before the call
            // returns.
            Fsd.UI.FsdButtonHandler.AddNewStatementClick();
        }

        /// <summary>
        /// The tests expect the first host item to be ThisWorkbook.
        /// </summary>
        public ThisWorkbook Workbook { get { return (ThisWorkbook)Items[0]; } }

        /// <summary>The company's data the request processor stand-in answers from.</summary>
        public string CompanyData { get { return Path.Combine(_company.Folder, "Books.QBW.qbxmlrp.xml"); } }

        /// <summary>
        /// Reads a workbook-level name in the active workbook: numbers come back as double, text as
        /// string, a missing name makes Item throw.
        /// </summary>
        public object Named(string name)
        {
            return Excel.ActiveWorkbook.Names.Item(name).RefersToRange.Value2;
        }

        /// <summary>
        /// The compiler fills here with this source file's full path at the call site.
        /// </summary>
        private static string Source([CallerFilePath] string here = "")
        {
            return Path.GetDirectoryName(here);
        }

        /// <summary>
        /// Unhooking first stops answering forms during teardown; the folder goes last since the
        /// company and preferences no longer need it.
        /// </summary>
        public void Dispose()
        {
            System.Windows.Forms.Application.Idle -= AnswerForms;
            Environment.SetEnvironmentVariable("FSD_PREFERENCES", _oldPreferences);
            _company.Dispose();
            Directory.Delete(Folder, true);
        }
    }

    /// <summary>
    /// Each test opens the starter workbook and checks the add-in's output in cells, names and host
    /// items.
    /// </summary>
    public class EvvoNexTests
    {
        [Fact]
        public void NewStatementFromATemplateIsWrittenIntoTheWorksheet()
        {
            // The template must be set before OpenStarter, since the new-statement form appears
            // while the workbook starts.
            var workbook = new StatementWorkbook { NewStatementTemplate = "Income.xml" };
            // the company's name is the one its data holds, not the company file's (063 takes the file's)
            var data = System.Xml.Linq.XElement.Load(workbook.CompanyData);
            // The name goes in as the first child of CompanyInfo and is saved before opening, so
            // the workbook starts from the edited data.
            data.Element("CompanyInfo").AddFirst(new System.Xml.Linq.XElement("CompanyName", "Pine Hill Books"));
            data.Save(workbook.CompanyData);
            using (var book = workbook.OpenStarter())
            {
                var sheet = (Excel.Worksheet)book.Excel.ActiveWorkbook.Worksheets.get_Item(1);
                // Rows and columns are 1-based, as in Excel.
                Func<int, int, Excel.Range> cell = (r, c) => (Excel.Range)sheet.Cells[r, c];

                Assert.Equal("Income Statement", sheet.Name);
                Assert.Equal("Sales", cell(3, 1).Value2);
                Assert.Equal(1000.0, cell(3, 2).Value2);
                Assert.Equal(300.0, cell(7, 2).Value2);
                // The total row 5 sums the two amount rows above it, rounded to two decimal
                // places.
                Assert.Equal("=ROUND(SUM(B3:B4),2)", cell(5, 2).Formula);
                Assert.Equal("FSD Amounts C", ((Excel.Style)cell(3, 2).Style).Name);
                // The cell's own number format must equal its style's, and must not be General, so
                // the style from the appearance has taken effect.
                Assert.Equal(((Excel.Style)cell(3, 2).Style).NumberFormat, cell(3, 2).NumberFormat);
                Assert.NotEqual("General", cell(3, 2).NumberFormat);
                // the new book is saved in the company's statement folder, its statement book cached in it
                Assert.True(File.Exists(book.Excel.ActiveWorkbook.FullName));
                Assert.Equal("Income", book.Workbook.StatementBook.StatementName);
                // The company name comes from the data's CompanyName, while the legal name comes
                // from elsewhere in the data.
                Assert.Equal("Pine Hill Books", book.Named("Client_Company_Name"));
                Assert.Equal("Books Ltd", book.Named("Client_Legal_Company_Name"));
                // No message box was shown during the whole start.
                Assert.Empty(book.Messages);
            }
        }

        /// <summary>
        /// Each template is drawn on the sheet called name at start, then again on name + "1" by
        /// Add New Statement; row and amount locate one known value of that template.
        /// </summary>
        [Theory]
        [InlineData("Income.xml", "Income Statement", 3, 1000.0)]
        [InlineData("CashFlow.xml", "Cash Flow", 2, 1500.0)]
        [InlineData("RetainedEarnings.xml", "Retained Earnings", 2, 1000.0)]
        public void EachTemplateIsDrawnAtTheStartAndByAddNewStatementWithTheFormsTypeUntouched(string template, string name, int row, double amount)
        {
            using (var book = new StatementWorkbook { NewStatementTemplate = template }.OpenStarter())
            {
                // The same template as at start, so both sheets must hold the same amount.
                book.AddNewStatement(template);

                foreach (string sheetName in new[] { name, name + "1" })
                {
                    // Worksheets.get_Item takes the sheet name here.
                    var sheet = (Excel.Worksheet)book.Excel.ActiveWorkbook.Worksheets.get_Item(sheetName);
                    Assert.Equal(amount, ((Excel.Range)sheet.Cells[row, 2]).Value2);
                }
            }
        }

        /// <summary>
        /// Starting builds the host items in order and hands the second one, the data sheet, to
        /// QuatalorDataSheetHelper.
        /// </summary>
        [Fact]
        public void StartingTheWorkbookStartsItsHostItemsAndHandsTheDataSheetToTheHelper()
        {
            using (var book = new StatementWorkbook().OpenStarter())
            {
                // Exactly two host items, ThisWorkbook then Sheet2.
                Assert.Equal(new[] { typeof(ThisWorkbook), typeof(Sheet2) }, Array.ConvertAll(book.Items, i => i.GetType()));
                // The helper holds the same instance as the host item, not a copy.
                Assert.Same(book.Items[1], QuatalorDataSheetHelper.DataSheet);
                Assert.Equal("Sheet5", Globals.Sheet5.CodeName);
            }
        }

        [Fact]
        public void DataSheetNamedRangesTakeAccountantClientBasisAndDates()
        {
            // The [Accountant] section is appended to the generated INI and read by
            // UpdateAccountantInfo below.
            using (var book = new StatementWorkbook("[Accountant]\nFirmName=Ledger & Co\nPostalCode=10001\n") { NewStatementTemplate = "Income.xml" }.OpenStarter())
            {
                // the new statement (accrual, January 2026) wrote its basis and dates
                Assert.Equal("Accrual", book.Named("Basis"));
                // The date names hold text, so the values are parsed before comparing.
                Assert.Equal(new DateTime(2026, 1, 31), DateTime.Parse((string)book.Named("Statement_To_Date")));
                Assert.Equal(new DateTime(2026, 1, 1), DateTime.Parse((string)book.Named("Statement_From_Date")));
                var client = new ClientInfo { CompanyName = "Rock Castle", FederalEin = "12-3456789", SSN = "078-05-1120" };
                client.Address.City = "Middlefield";
                client.LegalAddress.PostalCode = "94482";

                // Accountant fields come from the preferences file; client fields come from the
                // object passed in.
                QuatalorDataSheetHelper.UpdateAccountantInfo();
                QuatalorDataSheetHelper.UpdateClientInfo(client);

                Assert.Equal("Ledger & Co", book.Named("Accountant_Firm_Name"));
                // NameCell gives the regional variants their own cells, filled from the same value
                Assert.Equal("10001", book.Named("Accountant_Postcode"));
                Assert.Equal("10001", book.Named("Accountant_Zip"));
                Assert.Equal("Rock Castle", book.Named("Client_Company_Name"));
                // The federal EIN is expected under a name for the regional employer reference
                // field, and the SSN under the regional national-number field.
                Assert.Equal("12-3456789", book.Named("Client_Employers_PAYE_Reference"));
                Assert.Equal("078-05-1120", book.Named("Client_NI_No"));
                Assert.Equal("Middlefield", book.Named("Client_City"));
                Assert.Equal("94482", book.Named("Client_Legal_Postcode"));
                // The client's name was just written, so the same client counts as unchanged.
                Assert.False(QuatalorDataSheetHelper.HasCompanyNameChanged(client));
            }
        }

        /// <summary>
        /// A divide-by set on the pane survives saving and reopening, and the reopened book still
        /// draws and names fields.
        /// </summary>
        [Fact]
        public void SavedWorkbookCarriesTheStatementBookItsDataSheetAndThePanesDivideBy()
        {
            using (var book = new StatementWorkbook { NewStatementTemplate = "Income.xml" }.OpenStarter())
            {
                // The pane's first control is the actions pane, whose private text box and button
                // are driven below.
                var pane = (Fsd.UI.ActionsPaneControl)book.Workbook.ActionsPane.Controls[0];
                ((Excel.Worksheet)book.Excel.ActiveWorkbook.ActiveSheet).Activate();   // the user selects the statement's sheet
                // Divide-by 10 turns Sales 1000 into 100 in the cells.
                StatementWorkbook.Control<System.Windows.Forms.TextBox>(pane, "DivideByBox").Text = "10";
                StatementWorkbook.Control<System.Windows.Forms.Button>(pane, "ApplyButton").PerformClick();
                // The save writes the active workbook to its FullName, which the next line
                // reopens.
                Fsd.UI.FsdButtonHandler.SaveReportClick();

                // Open replaces Items, so book.Workbook now refers to the reopened book.
                book.Open(book.Excel.ActiveWorkbook.FullName);

                Assert.Equal("Income", book.Workbook.StatementBook.StatementName);
                Assert.Equal("Accrual", book.Named("Basis"));
                // reopened with divide-by 10 (what the Report Preferences dialog shows): Sales 1000 reads 100
                Assert.Equal(10, book.Workbook.StatementBook.ReportSpecificPreferences.DivideBy);
                var sheet = (Excel.Worksheet)book.Excel.ActiveWorkbook.ActiveSheet;
                Assert.Equal(100.0, ((Excel.Range)sheet.Cells[3, 2]).Value2);
                // The statement's sheet is not hidden after reopening.
                Assert.Equal(Excel.XlSheetVisibility.xlSheetVisible, sheet.Visible);

                // Add New Statement on the reopened book draws on a free sheet of its own
                book.AddNewStatement("Income.xml");
                // The new sheet takes the name suffix 1 and the book's divide-by, so its Sales
                // reads 100 as well.
                Assert.Equal(100.0, ((Excel.Range)((Excel.Worksheet)book.Excel.ActiveWorkbook.Worksheets.get_Item("Income Statement1")).Cells[3, 2]).Value2);
                // Insert Basis there names that sheet's field (Basis_3), which holds the book's basis as Basis does
                ((EvvoNex.ExcelUI.FsdSheet)book.Workbook.FsdWorkbook.ActiveSheet).SelectCell(1, 0);
                Fsd.UI.FsdButtonHandler.InsertBasisFieldClick();
                string formula = (string)((Excel.Range)((Excel.Worksheet)book.Excel.ActiveWorkbook.ActiveSheet).Cells[2, 1]).Formula;
                // The inserted field is a formula referring to the sheet's own name.
                Assert.Equal("=Basis_3", formula);
                Assert.Equal("Accrual", book.Named("Basis_3"));
            }
        }

        /// <summary>
        /// Starting, saving and reopening must each close their progress window.
        /// </summary>
        [Fact]
        public void NoProgressWindowIsLeftAfterANewOrOpenedStatement()
        {
            using (var book = new StatementWorkbook { NewStatementTemplate = "Income.xml" }.OpenStarter())
            {
                // True while any LoadingForm is still among the open forms.
                Func<bool> progressShown = () => System.Windows.Forms.Application.OpenForms.OfType<Fsd.UI.LoadingForm>().Any();
                Assert.False(progressShown());
                Fsd.UI.FsdButtonHandler.SaveReportClick();
                book.Open(book.Excel.ActiveWorkbook.FullName);
                Assert.False(progressShown());
            }
        }

        /// <summary>
        /// Each field label becomes a name with spaces turned to underscores; two fields are joined
        /// by &amp;", "&amp; so the cell reads them comma-separated.
        /// </summary>
        [Theory]
        [InlineData(new[] { "Name" }, "=Accountant_Name")]
        [InlineData(new[] { "Firm Name", "City" }, "=Accountant_Firm_Name&\", \"&Accountant_City")]
        public void AccountantFieldsBecomeANameFormula(string[] fields, string formula)
        {
            Assert.Equal(formula, QuatalorDataSheetHelper.AccountantInfoCellNames(fields));
        }
    }
}
