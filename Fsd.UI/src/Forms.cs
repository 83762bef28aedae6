// The add-in's statement forms in their plainest working form: the new-statement form (one template, its statement
// type, name, folder, basis and period), the add-template form over the book's settings, the account list window,
// the actions pane and the open warning.
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Fsd.Common;
using Fsd.Common.QBAccess;
using StatementModel;
using StatementModel.Interfaces;

namespace Fsd.UI
{
    /// <summary>
    /// Builds the new-statement dialog in code: templates come from the default template folder's
    /// XML files, type and basis choices are fixed lists, and the folder defaults to the company's
    /// statement folder. Closing with Create gives DialogResult.Yes, and the caller then reads
    /// NewMultiStatementData, which packs the choices into one statement request.
    /// </summary>
    public class NewMultiStatementForm : Form
    {
        /// <summary>
        /// Every input is docked Top, and with Top docking the control added last sits highest,
        /// which the constructor's add order relies on.
        /// </summary>
        protected readonly ComboBox TemplateBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top };
        protected readonly ComboBox TypeBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top };
        protected readonly TextBox NameBox = new TextBox { Dock = DockStyle.Top };
        protected readonly TextBox FolderBox = new TextBox { Dock = DockStyle.Top };
        protected readonly ComboBox BasisBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top };
        protected readonly DateTimePicker FromBox = new DateTimePicker { Dock = DockStyle.Top };
        protected readonly DateTimePicker ToBox = new DateTimePicker { Dock = DockStyle.Top };
        /// <summary>
        /// Starts empty and is replaced only by Preset; this form neither shows nor edits it.
        /// </summary>
        private FilterNamesCollection _classFilter = new FilterNamesCollection();

        public NewMultiStatementForm()
        {
            Text = "New Statement";
            string folder = FilePath.DefaultTemplateFolder;
            if (Directory.Exists(folder))
            {
                // Only file names are listed, so later code combines them again with the same
                // folder. When the folder is missing the list stays empty and Create can never be
                // enabled.
                TemplateBox.Items.AddRange(Directory.GetFiles(folder, "*.xml").Select(Path.GetFileName).Cast<object>().ToArray());
            }
            TypeBox.Items.AddRange(new object[] { StatementTypes.BalanceSheet, StatementTypes.IncomeStatement, StatementTypes.CashFlow, StatementTypes.RetainedEarnings, StatementTypes.Budget });
            BasisBox.Items.AddRange(new object[] { Basis.Accrual, Basis.Cash });
            // Accrual and the first type are preselected, so the casts of these selections in
            // NewMultiStatementData do not meet a null.
            BasisBox.SelectedIndex = 0;
            TypeBox.SelectedIndex = 0;
            // If the company cannot be read, SafeCompanyName returns empty and the folder is
            // derived from that.
            FolderBox.Text = FilePath.GetDefaultClientStatementFolder(SafeCompanyName());
            // Create waits for a template: without one there is no statement to make
            var create = new Button { Text = "Create", DialogResult = DialogResult.Yes, Dock = DockStyle.Bottom, Enabled = false };
            TemplateBox.SelectedIndexChanged += (sender, e) => create.Enabled = TemplateBox.SelectedItem != null;
            // the type follows the chosen template, which names its own (063 reads the template by the type handed on)
            TemplateBox.SelectedIndexChanged += (sender, e) =>
            {
                if (TemplateBox.SelectedItem != null && !FileTypeHelper.IsFileWordTemplate((string)TemplateBox.SelectedItem))
                {
                    string file = Path.Combine(FilePath.DefaultTemplateFolder, (string)TemplateBox.SelectedItem);
                    TypeBox.SelectedItem = Enum.Parse(typeof(StatementTypes), (string)System.Xml.Linq.XElement.Load(file).Element("StatementTypes"));
                }
            };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
            // Both arrays are in reverse screen order and each label is added after its field;
            // since later Top-docked controls sit higher, the Template label ends up topmost and
            // every label sits above its field.
            var fields = new Control[] { ToBox, FromBox, BasisBox, FolderBox, NameBox, TypeBox, TemplateBox };
            var labels = new[] { "To date", "From date", "Basis", "Statement folder", "Statement name (blank: the template's)", "Statement type", "Template" };
            for (int i = 0; i < fields.Length; i++)
            {
                Controls.Add(fields[i]);
                Controls.Add(new Label { Text = labels[i], Dock = DockStyle.Top, AutoSize = true });
            }
            Controls.Add(create);
            Controls.Add(cancel);
            AcceptButton = create;
            CancelButton = cancel;
            // The height becomes the sum of all control heights so every docked control fits; the
            // width is kept.
            ClientSize = new System.Drawing.Size(ClientSize.Width, Controls.Cast<Control>().Sum(c => c.Height));
        }

        /// <summary>The statement's folder is made when the user creates the statement.</summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Only closing with Create makes the folder; CreateDirectory does nothing for a folder
            // that exists.
            if (DialogResult == DialogResult.Yes && !string.IsNullOrEmpty(FolderBox.Text))
            {
                Directory.CreateDirectory(FolderBox.Text);
            }
            base.OnFormClosed(e);
        }

        /// <summary>
        /// Any exception from the company lookup is logged and swallowed so that the dialog can
        /// still open.
        /// </summary>
        private static string SafeCompanyName()
        {
            try
            {
                return QBDataAccess.GetClientCompanyInfo().CompanyName;
            }
            catch (Exception ex)
            {
                FsdLogger.LogErrorMessage("No company for the new statement folder: " + ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// Used by derived forms to preset the basis, a class filter (null becomes an empty
        /// collection) and the dates. The range is taken only when To is not before From and From
        /// lies above the picker's minimum; a range starting at DateTime.MinValue is ignored, and
        /// the pickers keep their initial values.
        /// </summary>
        protected void Preset(Basis basis, FilterNamesCollection classFilter, DateRange dateRange)
        {
            BasisBox.SelectedItem = basis;
            _classFilter = classFilter ?? new FilterNamesCollection();
            if (dateRange != null && dateRange.ToDate >= dateRange.FromDate && dateRange.FromDate > DateTimePicker.MinimumDateTime)
            {
                FromBox.Value = dateRange.FromDate;
                ToBox.Value = dateRange.ToDate;
            }
        }

        /// <summary>The statement chosen; null when no template is chosen.</summary>
        public NewMultiStatementData NewMultiStatementData
        {
            get
            {
                if (TemplateBox.SelectedItem == null)
                {
                    return null;
                }
                // Times are cut off, so the range runs from the From day to the To day.
                var range = new DateRange(FromBox.Value.Date, ToBox.Value.Date);
                // A blank or whitespace name takes the template's file name without its extension,
                // so "Balance.xml" gives "Balance"; a typed name is trimmed.
                var data = new NewMultiStatementData
                {
                    StatementName = string.IsNullOrWhiteSpace(NameBox.Text) ? Path.GetFileNameWithoutExtension((string)TemplateBox.SelectedItem) : NameBox.Text.Trim(),
                    StatementFileLocation = FolderBox.Text,
                    StatementBasis = (Basis)BasisBox.SelectedItem,
                    StatementClassFilter = _classFilter,
                    StatementDateRange = range,
                };
                // The single statement entry shares the basis, the same filter object and the
                // range with the outer request, and always points at the default template folder.
                data.NewStatementDataList.Add(new NewStatementData
                {
                    TemplateFileName = (string)TemplateBox.SelectedItem,
                    TemplateLocation = FilePath.DefaultTemplateFolder,
                    StatementType = (StatementTypes)TypeBox.SelectedItem,
                    Basis = data.StatementBasis,
                    ClassFilter = _classFilter,
                    DateRange = range,
                });
                return data;
            }
        }
    }

    /// <summary>Adds a statement of a template to the open book, on the book's basis, classes and period.</summary>
    public class AddTemplateForm : NewMultiStatementForm
    {
        /// <summary>
        /// The base constructor runs first and fills in the XML templates; Preset then overwrites
        /// the basis, filter and dates with the book's.
        /// </summary>
        public AddTemplateForm(Basis basis, FilterNamesCollection classFilter, DateRange dateRange, TemplateTypes templateTypes)
        {
            Text = templateTypes == TemplateTypes.DocumentTemplates ? "Add Document" : "Add Statement";
            Preset(basis, classFilter, dateRange);
            // For documents the list is replaced with the folder's Word templates and the type is
            // fixed to DocumentTemplates; the base's template handler skips Word templates, so
            // choosing one leaves that type in place.
            if (templateTypes == TemplateTypes.DocumentTemplates && Directory.Exists(FilePath.DefaultTemplateFolder))
            {
                // the Word templates of the template folder, added as documents
                TemplateBox.Items.Clear();
                TemplateBox.Items.AddRange(Directory.GetFiles(FilePath.DefaultTemplateFolder).Where(FileTypeHelper.IsFileWordTemplate).Select(Path.GetFileName).Cast<object>().ToArray());
                TypeBox.Items.Clear();
                TypeBox.Items.Add(StatementTypes.DocumentTemplates);
                TypeBox.SelectedIndex = 0;
            }
        }
    }

    /// <summary>Warns before a workbook of an older version is opened and converted.</summary>
    public class WarnBeforeOpenForm : Form
    {
        public WarnBeforeOpenForm()
        {
            Text = ProductInfo.ProductNameWithoutIntuit;
            Controls.Add(new Label { Text = "This statement was made with an older version. It will be converted when it is opened.", Dock = DockStyle.Fill });
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(ok);
            AcceptButton = ok;
        }
    }

    /// <summary>The accounts of the active statement.</summary>
    public class AccountListWindow : Form
    {
        /// <summary>
        /// Lists the account names of the active sheet's statement; with no active sheet, statement
        /// or account list, the window shows an empty list.
        /// </summary>
        public AccountListWindow(IWorkbook workbook)
        {
            Text = "Accounts";
            var list = new ListBox { Dock = DockStyle.Fill };
            ISheet sheet = workbook.ActiveSheet;
            if (sheet != null && sheet.Statement != null && sheet.Statement.Accounts != null)
            {
                foreach (Account account in sheet.Statement.Accounts)
                {
                    list.Items.Add(account.Name);
                }
            }
            Controls.Add(list);
        }
    }

    /// <summary>The statement book's task pane: its report basis, date range, class filter and divide-by, shown when a
    /// statement sheet is selected and handed to the workbook on Apply (the statements then wait for a refresh).</summary>
    public class ActionsPaneControl : UserControl
    {
        private readonly Label _message = new Label { Dock = DockStyle.Top, AutoSize = true };
        private readonly ComboBox BasisBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top };
        private readonly DateTimePicker FromBox = new DateTimePicker { Dock = DockStyle.Top };
        private readonly DateTimePicker ToBox = new DateTimePicker { Dock = DockStyle.Top };
        private readonly CheckedListBox ClassBox = new CheckedListBox { Dock = DockStyle.Top };
        private readonly TextBox DivideByBox = new TextBox { Dock = DockStyle.Top };
        private readonly Button ApplyButton = new Button { Text = "Apply", Dock = DockStyle.Top };
        private IWorkbook _workbook;

        /// <summary>
        /// Controls are added bottom to top, since Top docking puts the last one added highest: the
        /// message shows first and Apply last.
        /// </summary>
        public ActionsPaneControl()
        {
            BasisBox.Items.AddRange(new object[] { Basis.Accrual, Basis.Cash });
            ApplyButton.Click += (sender, e) => ApplySettings();
            foreach (Control c in new Control[] { ApplyButton, DivideByBox, ClassBox, ToBox, FromBox, BasisBox, _message })
            {
                Controls.Add(c);
            }
        }

        /// <summary>The workbook whose statement book the pane shows and sets.</summary>
        public IWorkbook Workbook
        {
            get { return _workbook; }
            // Each assignment subscribes ShowSettings to the workbook's sheet selection, so the
            // pane refreshes whenever another sheet is selected.
            set
            {
                _workbook = value;
                _workbook.SelectedSheetChanged += (sender, e) => ShowSettings();
            }
        }

        /// <summary>Shows the book's settings, the company's classes ticked as the book's filter.</summary>
        public void ShowSettings()
        {
            // With no workbook or no statement book, the pane keeps whatever it showed before.
            StatementBook book = _workbook == null ? null : _workbook.StatementBook;
            if (book == null)
            {
                return;
            }
            BasisBox.SelectedItem = book.ReportBasis;
            // Without a date range, the pickers keep their previous values.
            if (book.ReportDateRange != null)
            {
                FromBox.Value = book.ReportDateRange.FromDate;
                ToBox.Value = book.ReportDateRange.ToDate;
            }
            // The list is rebuilt from the company's class names each time; a class is ticked when
            // the book's filter contains its name, and with no filter none is ticked.
            ClassBox.Items.Clear();
            try
            {
                foreach (string name in QBDataAccess.GetClassNames())
                {
                    ClassBox.Items.Add(name, book.ClassFilter != null && book.ClassFilter.Contains(name));
                }
            }
            catch (FsdSdkException ex)
            {
                // as the commands do: the company cannot be reached, so Excel quits with the host's message
                _workbook.Quit();
                OpsManager.FatalError(ex.Message);
            }
            // Runs after the catch as well, so divide-by is shown even when the class list could
            // not be read.
            DivideByBox.Text = book.DivideBy.ToString();
        }

        /// <summary>Hands the settings the user changed to the workbook.</summary>
        private void ApplySettings()
        {
            // Each setting is handed on only when it differs from the book's, so an unchanged
            // setting makes no call on the workbook.
            StatementBook book = _workbook.StatementBook;
            if (BasisBox.SelectedItem != null && (Basis)BasisBox.SelectedItem != book.ReportBasis)
            {
                _workbook.SetStatementBasis((Basis)BasisBox.SelectedItem);
            }
            var range = new DateRange(FromBox.Value.Date, ToBox.Value.Date);
            // From dates are compared whole and To dates by day only; a missing range always
            // counts as changed.
            if (book.ReportDateRange == null || range.FromDate != book.ReportDateRange.FromDate || range.ToDate.Date != book.ReportDateRange.ToDate.Date)
            {
                _workbook.SetStatementDateRange(range);
            }
            var classes = new FilterNamesCollection();
            foreach (string name in ClassBox.CheckedItems)
            {
                classes.Add(name);
            }
            // A missing book filter is compared as an empty one, so ticking nothing on a book
            // without a filter sends nothing.
            if (!classes.Equals(book.ClassFilter ?? new FilterNamesCollection()))
            {
                _workbook.SetStatementClassFilter(classes);
            }
            // Divide-by is compared as text: with a book value of 1000, typing "1000" sends
            // nothing, while "1,000" differs and is sent as typed.
            if (DivideByBox.Text != book.DivideBy.ToString())
            {
                _workbook.SetDivideBy(DivideByBox.Text);
            }
        }

        /// <summary>
        /// This and HideRefreshWarning share the top label; hiding only empties its text.
        /// </summary>
        public void DisplayOpeningRefreshMessage()
        {
            _message.Text = "Reading the company data…";
        }

        public void HideRefreshWarning()
        {
            _message.Text = string.Empty;
        }
    }
}
