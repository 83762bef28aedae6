// The add-in's other dialogs in their plainest working form (a caption, the values the caller reads, OK/Cancel),
// and the helpers of printing, manifests and diagnostics the commands call.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Fsd.Common;
using Fsd.Common.QBAccess;
using StatementModel;
using StatementModel.Interfaces;

namespace Fsd.UI
{
    /// <summary>A dialog with OK and Cancel under its content.</summary>
    public class PlainDialog : Form
    {
        /// <summary>
        /// Builds the OK/Cancel strip under the content. Subclasses add their fields after it, and
        /// their OnFormClosed overrides check DialogResult to decide whether to save.
        /// </summary>
        public PlainDialog(string caption)
        {
            Text = caption;
            // A RightToLeft flow puts the first-added button on the right, so Cancel sits
            // rightmost with OK to its left.
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.Add(new Button { Text = "Cancel", DialogResult = DialogResult.Cancel });
            buttons.Controls.Add(ok);
            Controls.Add(buttons);
            AcceptButton = ok;
        }

        /// <summary>
        /// Adds a labelled text box docked to the top and returns the box, so the caller can read
        /// its Text on close. A null value shows as empty.
        /// </summary>
        protected TextBox AddField(string label, string value)
        {
            var box = new TextBox { Dock = DockStyle.Top, Text = value ?? string.Empty };
            // The box is added before its label, and later top-docked controls are laid out first.
            // So the label lands above its box, and each new field lands above the fields added
            // before it.
            Controls.Add(box);
            Controls.Add(new Label { Text = label, Dock = DockStyle.Top, AutoSize = true });
            return box;
        }
    }

    /// <summary>Edits the accountant's details in the preference store.</summary>
    public class AccountantInfoForm : PlainDialog
    {
        /// <summary>
        /// Keys are the preference names in AccountantInfo.Section. They pair by index with Labels,
        /// so both arrays must keep the same length and order; for example, index 7 is stored as
        /// PostalCode and shown as Zip.
        /// </summary>
        private static readonly string[] Keys = { "FirmName", "Name", "Initials", "Address1", "Address2", "City", "State", "PostalCode", "Phone", "Fax", "Email", "Website", "FederalEin" };
        // the field names the user reads (as the Insert Accountant Information list shows them)
        private static readonly string[] Labels = { "Firm Name", "Name", "Initials", "Address1", "Address2", "City", "State", "Zip", "Phone", "Fax", "Email", "Website", "Federal EIN" };
        /// <summary>
        /// Maps each preference key to its box, so the save loop writes every key back.
        /// </summary>
        private readonly Dictionary<string, TextBox> _boxes = new Dictionary<string, TextBox>();

        public AccountantInfoForm() : base("Accountant Information")
        {
            // Adds fields from last to first, because each added field appears above the earlier
            // ones. With 13 fields, Firm Name (index 0) is added last and shows at the top.
            for (int i = Keys.Length - 1; i >= 0; i--)
            {
                // Each box starts with the stored value, or empty when the key has no stored
                // value.
                _boxes[Keys[i]] = AddField(Labels[i], Preferences.ReadString(AccountantInfo.Section, Keys[i], string.Empty));
            }
        }

        /// <summary>
        /// Saves before base.OnFormClosed, so FormClosed handlers already see the new values.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                // On OK all 13 values are written, changed or not; Cancel writes nothing.
                foreach (KeyValuePair<string, TextBox> box in _boxes)
                {
                    Preferences.WriteString(AccountantInfo.Section, box.Key, box.Value.Text);
                }
            }
            base.OnFormClosed(e);
        }
    }

    public class PreferencesMainForm : PlainDialog
    {
        public enum PreferenceSectionNames { General, Report, Appearance }

        /// <summary>
        /// The section name becomes part of the caption; for example, Report gives "Preferences -
        /// Report".
        /// </summary>
        public PreferencesMainForm(PreferenceSectionNames section) : base("Preferences - " + section) { }

        /// <summary>
        /// Optional: when it is null, OK still sets the new-preferences timestamp, but no workbook
        /// is told.
        /// </summary>
        public IWorkbook Workbook { get; set; }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                // The timestamp is set before the workbook's UpdatePreferences runs.
                Preferences.SetNewPreferencesTimestamp();
                if (Workbook != null)
                {
                    Workbook.UpdatePreferences();
                }
            }
            base.OnFormClosed(e);
        }
    }

    /// <summary>The report's own divide-by, decimals and zero settings.</summary>
    public class PerReportPreferencesDialog : PlainDialog
    {
        private readonly TextBox _divideBy;
        private readonly CheckBox _decimals = new CheckBox { Text = "Show decimals", Dock = DockStyle.Top };

        /// <summary>
        /// On OK, edits the caller's ReportPreferences object in place; the Preferences property
        /// hands the same object back.
        /// </summary>
        public PerReportPreferencesDialog(ReportPreferences preferences) : base("Report Preferences")
        {
            Preferences = preferences;
            // DivideBy is shown as its integer text and read back with int.TryParse on close.
            _divideBy = AddField("Divide by", preferences.DivideBy.ToString());
            _decimals.Checked = preferences.DecimalsVisible;
            // Added after the divide-by field, so the checkbox is laid out above it.
            Controls.Add(_decimals);
        }

        public ReportPreferences Preferences { get; private set; }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            int divideBy;
            // Both settings are saved together or not at all. When the text is not an integer,
            // such as "1,000" or "", neither DivideBy nor DecimalsVisible changes even on OK;
            // "1000" sets DivideBy to 1000.
            if (DialogResult == DialogResult.OK && int.TryParse(_divideBy.Text, out divideBy))
            {
                Preferences.DivideBy = divideBy;
                Preferences.DecimalsVisible = _decimals.Checked;
            }
            base.OnFormClosed(e);
        }
    }

    public class FormatDateDialog : PlainDialog
    {
        private readonly TextBox _format;

        /// <summary>
        /// Starts from the display's current format, or empty when dateDisplay is null.
        /// </summary>
        public FormatDateDialog(DateRange dateRange, DateDisplay dateDisplay, string caption, object owner) : base(caption)
        {
            _format = AddField("Date format", dateDisplay == null ? string.Empty : dateDisplay.DisplayFormat);
        }

        /// <summary>
        /// Returns the box text however the dialog was closed, so callers check the dialog result
        /// before using it.
        /// </summary>
        public string DisplayFormat { get { return _format.Text; } }
    }

    /// <summary>The statement's page header and footer, left, center and right; written to the statement on OK.</summary>
    public class HeaderFooterDialog : PlainDialog
    {
        /// <summary>
        /// Six boxes, indexed to match the writes in OnFormClosed.
        /// </summary>
        private readonly TextBox[] _sections;

        public HeaderFooterDialog(Statement statement, Stylesheet stylesheet) : base("Header and Footer")
        {
            Statement = statement;
            // The array follows the order of the AddField calls: indexes 0 to 5 are footer right,
            // center and left, then header right, center and left. Because later fields appear
            // above earlier ones, Header left shows at the top and Footer right at the bottom.
            _sections = new[]
            {
                AddField("Footer right", statement.Footer.Right), AddField("Footer center", statement.Footer.Center), AddField("Footer left", statement.Footer.Left),
                AddField("Header right", statement.Header.Right), AddField("Header center", statement.Header.Center), AddField("Header left", statement.Header.Left),
            };
        }

        public Statement Statement { get; }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // On OK the six texts are written straight onto the statement passed in; nothing
            // changes on Cancel.
            if (DialogResult == DialogResult.OK)
            {
                Statement.Footer.Right = _sections[0].Text;
                Statement.Footer.Center = _sections[1].Text;
                Statement.Footer.Left = _sections[2].Text;
                Statement.Header.Right = _sections[3].Text;
                Statement.Header.Center = _sections[4].Text;
                Statement.Header.Left = _sections[5].Text;
            }
            base.OnFormClosed(e);
        }
    }

    /// <summary>Lets the user pick the client's fields and inserts them into the selected cell as a name formula, as
    /// Insert Accountant Info does; shown modeless, OK inserts and the dialog stays open for the next cell.</summary>
    public class InsertClientInfoDialog : FieldPickerDialog
    {
        /// <summary>
        /// The 25 labels are fixed here. AcceptButton is the OK button that FieldPickerDialog set,
        /// and each click sends the ticked labels to ButtonResponse.InsertClientInfo directly, not
        /// through Run, so ButtonResponse must already be set.
        /// </summary>
        public InsertClientInfoDialog(ClientInfo clientInfo) : base("Client Information", new[] { "Company Name", "Legal Company Name", "Company Type",
            "Address1", "Address2", "Address3", "Address4", "City", "State", "Zip", "Country", "Legal Address1", "Legal Address2", "Legal Address3",
            "Legal Address4", "Legal City", "Legal State", "Legal Zip", "Legal Country", "Phone", "Fax", "Email", "Website", "Federal EIN", "SSN" })
        {
            ((Button)AcceptButton).Click += delegate { FsdButtonHandler.ButtonResponse.InsertClientInfo(SelectedFields); };
        }
    }

    /// <summary>The statement book's supporting documents.</summary>
    public class ManageDocumentsForm : PlainDialog
    {
        /// <summary>
        /// Shows only files that are both in the top level of the statement folder and named in
        /// statementBook.Documents. A missing folder gives an empty list.
        /// </summary>
        public ManageDocumentsForm(StatementBook statementBook, string statementFolder) : base("Documents")
        {
            var list = new ListBox { Dock = DockStyle.Fill };
            if (Directory.Exists(statementFolder))
            {
                // Bare file names are matched against Documents. For example, if the folder holds
                // a.pdf and b.pdf and Documents names a.pdf and c.pdf, only a.pdf is listed.
                list.Items.AddRange(Directory.GetFiles(statementFolder).Select(Path.GetFileName).Where(statementBook.Documents.Contains).Cast<object>().ToArray());
            }
            Controls.Add(list);
        }
    }

    public class ManageTemplatesForm : PlainDialog
    {
        public ManageTemplatesForm(bool shared) : base("Templates")
        {
            var list = new ListBox { Dock = DockStyle.Fill };
            // shared picks which template folder is listed.
            string folder = FilePath.CustomTemplateFolderLocation(shared);
            if (Directory.Exists(folder))
            {
                // Full paths are compared with CustomTemplateXmlFile as plain strings, so the
                // templates index file is left out only when its path matches exactly. The other
                // files show as bare names.
                list.Items.AddRange(Directory.GetFiles(folder).Where(f => f != FilePath.CustomTemplateXmlFile).Select(Path.GetFileName).Cast<object>().ToArray());
            }
            Controls.Add(list);
        }
    }

    public class DesignerWarningDialog : PlainDialog
    {
        public DesignerWarningDialog() : base("Statement Designer")
        {
            Controls.Add(new Label { Text = "Changes made in the designer replace the statement's layout.", Dock = DockStyle.Top, AutoSize = true });
        }
    }

    public class AppliedStatementArgs : EventArgs
    {
        public object StatementToApply { get; set; }
        public Stylesheet AppearanceToApply { get; set; }
    }

    /// <summary>The statement designer: here it hands back the statement and appearance it was given.</summary>
    public class StatementDesignerMain : PlainDialog
    {
        public StatementDesignerMain() : base("Statement Designer") { }

        public Statement ExistingStatement { get; set; }
        public Stylesheet StyleSheet { get; set; }
        public event EventHandler<AppliedStatementArgs> StatementApplied;

        /// <summary>
        /// Raises StatementApplied with ExistingStatement and StyleSheet as they stand; with no
        /// subscriber nothing happens.
        /// </summary>
        protected void OnStatementApplied()
        {
            if (StatementApplied != null)
            {
                StatementApplied(this, new AppliedStatementArgs { StatementToApply = ExistingStatement, AppearanceToApply = StyleSheet });
            }
        }
    }

    public class TemplateGroupNameDialog : PlainDialog
    {
        private readonly TextBox _name;

        public TemplateGroupNameDialog(string groupName, string templateName) : base("Save As Template")
        {
            // Prefills the template name, or the group name when the template name is null or
            // empty; for example, ("Monthly", "") gives "Monthly".
            _name = AddField("Template group name", string.IsNullOrEmpty(templateName) ? groupName : templateName);
        }

        public string NameField { get { return _name.Text; } }
    }

    /// <summary>The PDF print order of the statement and its documents.</summary>
    public class BatchPrintDialog : PlainDialog
    {
        private readonly TextBox _pdf;
        private readonly CheckBox _display = new CheckBox { Text = "Display the PDF", Dock = DockStyle.Top };
        private readonly CheckBox _save = new CheckBox { Text = "Save the print order", Dock = DockStyle.Top };

        public BatchPrintDialog(List<string> printList, List<string> printOrder, bool printOrderSaved, bool continuousPageNumbering, int startPageNumberingIndex, string statementFolder) : base("Print to PDF")
        {
            // Uses the saved order when printOrderSaved is true, otherwise the plain print list.
            // The list is copied, so changes to PrintOrderList leave the caller's lists alone.
            PrintOrderList = printOrderSaved ? new List<string>(printOrder) : new List<string>(printList);
            ContinuousPageNumbering = continuousPageNumbering;
            // Both page numbering values are handed back unchanged; the dialog has no controls for
            // them.
            StartPageNumberingIndex = startPageNumberingIndex;
            // A null folder gives the relative name "Statement.pdf".
            _pdf = AddField("PDF file", Path.Combine(statementFolder ?? string.Empty, "Statement.pdf"));
            // the print command goes ahead on Yes
            ((Button)AcceptButton).DialogResult = DialogResult.Yes;
            // The checkboxes are added after the file field. So Save the print order shows at the
            // top, then Display the PDF, then the file field.
            Controls.Add(_display);
            Controls.Add(_save);
        }

        /// <summary>
        /// Callers compare the result with DialogResult.Yes and then read the chosen order from
        /// this copy. Enter still presses the Yes button.
        /// </summary>
        public List<string> PrintOrderList { get; }
        public bool ContinuousPageNumbering { get; }
        public int StartPageNumberingIndex { get; }
        public string PdfFileName { get { return _pdf.Text; } }
        public bool DisplayPdfFile { get { return _display.Checked; } }
        public bool SavePrintOrder { get { return _save.Checked; } }
    }

    /// <summary>Whether the custom templates file may be written (it is checked before saving a template).</summary>
    public class CustomTemplateFileAccess
    {
        /// <summary>Adds a template to the custom templates file (one element per template); false when the file cannot be written.</summary>
        public bool AddTemplate(string groupName, string fileName, string description, string templateName, StatementTypes templateType)
        {
            // Nothing is written unless CheckAccess reports Ok.
            if (CheckAccess() != FileAccessStatus.Ok)
            {
                return false;
            }
            string file = FilePath.CustomTemplateXmlFile;
            // Creates the folder first, so Save can write a new file.
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // Loads the existing root, or starts a CustomTemplates root when the file does not
            // exist yet.
            var doc = File.Exists(file) ? System.Xml.Linq.XElement.Load(file) : new System.Xml.Linq.XElement("CustomTemplates");
            // Appends one Template element. Null text arguments become empty attributes, and the
            // type is written as text. Calling twice with the same name adds a second element;
            // nothing is replaced.
            doc.Add(new System.Xml.Linq.XElement("Template", new System.Xml.Linq.XAttribute("group", groupName ?? string.Empty),
                new System.Xml.Linq.XAttribute("file", fileName ?? string.Empty), new System.Xml.Linq.XAttribute("description", description ?? string.Empty),
                new System.Xml.Linq.XAttribute("name", templateName ?? string.Empty), new System.Xml.Linq.XAttribute("type", templateType)));
            // Save rewrites the whole file with all earlier elements kept.
            doc.Save(file);
            return true;
        }

        public FileAccessStatus CheckAccess()
        {
            // A file that does not exist yet counts as Ok, since it can be created; an existing
            // one is judged by FileCreator.IsFileAccessible.
            return File.Exists(FilePath.CustomTemplateXmlFile) ? FileCreator.IsFileAccessible(FilePath.CustomTemplateXmlFile) : FileAccessStatus.Ok;
        }
    }

    public static class FileOpenWarningForm
    {
        public static void ShowFileOpenWarning()
        {
            // The warning shows while ShowFileOpenWarning reads true, which is its value until it
            // is first written.
            if (Preferences.ReadBool(Preferences.VersionSection, "ShowFileOpenWarning", "True"))
            {
                using (var message = new OneTimeMessage("Close the statement before it is reopened.", ProductInfo.ProductNameWithoutIntuit, false, true))
                {
                    message.ShowDialog();
                    // Stores the inverse of the tick: ticking Do not show again writes false and
                    // suppresses later warnings, while leaving it unticked writes true.
                    Preferences.WriteBool(Preferences.VersionSection, "ShowFileOpenWarning", !message.DoNotShowAgain);
                }
            }
        }
    }

    /// <summary>Checks of the machine the commands make before they write.</summary>
    public static class DiagnosticChecks
    {
        /// <summary>
        /// Marker file whose presence in a folder shows that the network fix was applied there.
        /// </summary>
        private const string NetworkFixFile = "network.permissions";

        /// <summary>A PDF printer is there when the preference PdfPrinter names one.</summary>
        public static bool IsAdobeInstalled()
        {
            // Only checks that the PdfPrinter preference is non-empty; PdfPrinting2003 runs that
            // same preference as its printer.
            return !string.IsNullOrEmpty(Preferences.ReadString(Preferences.VersionSection, "PdfPrinter", string.Empty));
        }

        public static bool IsCurrentUserAdmin()
        {
            // Compares the user name exactly, case-sensitive, with two account names; group
            // membership is not checked.
            return Environment.UserName == "root" || Environment.UserName == "Administrator";
        }

        /// <summary>A folder on another machine (a UNC path).</summary>
        public static bool IsFolderMapped(string folder)
        {
            // Either slash style counts: "\\server\share" or "//server/share" gives true, while
            // "C:\Reports", "" and null give false.
            return !string.IsNullOrEmpty(folder) && (folder.StartsWith(@"\\") || folder.StartsWith("//"));
        }

        public static bool DoesNetworkFixExist(string folder)
        {
            // The fix counts as applied while the marker file exists in the folder.
            return File.Exists(Path.Combine(folder, NetworkFixFile));
        }

        public static void ApplyNetworkFix(string folder)
        {
            // Creates or overwrites the marker, which holds the local time in round-trip "o"
            // format.
            File.WriteAllText(Path.Combine(folder, NetworkFixFile), DateTime.Now.ToString("o"));
        }
    }

    /// <summary>Prints the statement workbook and its documents into one PDF through the PDF printer (preference PdfPrinter).</summary>
    public static class PdfPrinting2003
    {
        public static bool PrintStatementToPDF(string statementFile, string pdfFileName, List<string> printOrder, string documentFolder, bool continuousPageNumbering, int startPageNumberingIndex)
        {
            // The preference holds the path of the program that is run as the printer. Without it
            // the method returns false before starting anything.
            string printer = Preferences.ReadString(Preferences.VersionSection, "PdfPrinter", string.Empty);
            if (string.IsNullOrEmpty(printer))
            {
                return false;
            }
            var files = new List<string> { statementFile };
            // The statement file always goes first. Each print-order name is joined with
            // documentFolder and dropped when that file does not exist, and the rest keep their
            // order.
            files.AddRange(printOrder.Select(f => Path.Combine(documentFolder, f)).Where(File.Exists));
            // For example, pdfFileName out.pdf, statement s.xls, and print order a.doc and
            // gone.doc with only a.doc present give the arguments "out.pdf" "s.xls"
            // "documentFolder\a.doc", each quoted. With UseShellExecute false, the preference must
            // name an executable.
            var start = new ProcessStartInfo(printer, "\"" + pdfFileName + "\" " + string.Join(" ", files.Select(f => "\"" + f + "\""))) { UseShellExecute = false };
            using (Process process = Process.Start(start))
            {
                // Blocks until the printer program exits. Success needs exit code 0 and the PDF
                // file to exist.
                process.WaitForExit();
                return process.ExitCode == 0 && File.Exists(pdfFileName);
            }
        }
    }

    /// <summary>The customisation of a statement workbook: manifest, and its backups.</summary>
    public static class AppManifestWrapper
    {
        /// <summary>A free name beside the file: name_backupN.ext.</summary>
        public static string FindBackupName(string fileName)
        {
            string folder = Path.GetDirectoryName(fileName), name = Path.GetFileNameWithoutExtension(fileName), extension = Path.GetExtension(fileName);
            // Tries name_backup1, name_backup2 and so on, and returns the first that does not
            // exist. For example, Book.xlsx with Book_backup1.xlsx present gives
            // Book_backup2.xlsx. The backup file itself is not created here.
            for (int i = 1; ; i++)
            {
                string candidate = Path.Combine(folder, name + "_backup" + i + extension);
                if (!File.Exists(candidate))
                {
                    return candidate;
                }
            }
        }

        public static void UpdateManifest(string fileName, string manifest)
        {
            // Attaches the VSTO customization to the document. The manifest path is made absolute,
            // with a relative one resolved against the current directory, and then turned into a
            // URI.
            Microsoft.VisualStudio.Tools.Applications.ServerDocument.AddCustomization(fileName, new Uri(Path.GetFullPath(manifest)));
        }

        public static void RemoveQuatalorCustomization(string fileName)
        {
            // Removes the customization only when the document has one, so calling this on a plain
            // file does nothing.
            if (Microsoft.VisualStudio.Tools.Applications.ServerDocument.IsCustomized(fileName))
            {
                Microsoft.VisualStudio.Tools.Applications.ServerDocument.RemoveCustomization(fileName);
            }
        }
    }

    public interface IWordActions
    {
        void CreateNewDocumentTemplate();
        string CreatePreviewDocument(string previewFileName);
        string CreatePreviewDocument(string previewFileName, string infoFileName);
        void LaunchNewWordAppWithDoc(string fileName, bool disableAllControls, bool addFile);
        void LaunchWordHelp(string helpFolderPath);
        void OpenWordDocument();
    }

    /// <summary>The Word actions of the running Office version (the workbook sets them when it starts).</summary>
    public static class WordActionsHandler
    {
        /// <summary>
        /// Null until the workbook sets it; callers read it directly.
        /// </summary>
        public static IWordActions WordActions { get; set; }
    }

    /// <summary>The names of the mail-merge data fields (the header row of the merge data document).</summary>
    public static class MailMergeFields
    {
        /// <summary>
        /// File name of the merge data document; the constants below are its column names.
        /// </summary>
        public const string MergeDataFileName = "MergeData.txt";
        /// <summary>
        /// Most values equal their constant names, but MonthsInPeriodPlural and
        /// MonthsInPeriodSingle hold the words "months" and "month" instead.
        /// </summary>
        public const string AccountantAddress1 = "AccountantAddress1", AccountantAddress2 = "AccountantAddress2", AccountantCity = "AccountantCity",
            AccountantEmail = "AccountantEmail", AccountantFax = "AccountantFax", AccountantFederalEIN = "AccountantFederalEIN",
            AccountantFirmName = "AccountantFirmName", AccountantInitials = "AccountantInitials", AccountantName = "AccountantName",
            AccountantPhone = "AccountantPhone", AccountantState = "AccountantState", AccountantWebsite = "AccountantWebsite", AccountantZip = "AccountantZip",
            Accrual = "Accrual", Cash = "Cash",
            ClientAddress1 = "ClientAddress1", ClientAddress2 = "ClientAddress2", ClientCity = "ClientCity", ClientCompanyName = "ClientCompanyName",
            ClientCompanyType = "ClientCompanyType", ClientCountry = "ClientCountry", ClientEmail = "ClientEmail", ClientFax = "ClientFax",
            ClientFederalEIN = "ClientFederalEIN", ClientLegalAddress1 = "ClientLegalAddress1", ClientLegalAddress2 = "ClientLegalAddress2",
            ClientLegalCity = "ClientLegalCity", ClientLegalCompanyName = "ClientLegalCompanyName", ClientLegalCountry = "ClientLegalCountry",
            ClientLegalState = "ClientLegalState", ClientLegalZip = "ClientLegalZip", ClientPhone = "ClientPhone", ClientSSN = "ClientSSN",
            ClientState = "ClientState", ClientWebsite = "ClientWebsite", ClientZip = "ClientZip", CurrentDate = "CurrentDate",
            MonthsInPeriod = "MonthsInPeriod", MonthsInPeriodPlural = "months", MonthsInPeriodSingle = "month", ReportBasis = "ReportBasis",
            ReportDate = "ReportDate", StatementDate = "StatementDate";
    }

    public static class ColumnPropertiesResource
    {
        public const string QueryAreYouSure = "The selected columns will be deleted. Are you sure?";
    }
}

namespace Fsd.UI.Properties
{
    public static class MessageBoxText
    {
        public const string CustomTemplateFileAccessDenied = "The custom templates file cannot be written.";
        public const string NetworkFolderNonAdminUserMessage = "The folder is on the network; an administrator has to apply its permissions.";
        public const string NetworkFolderNonAdminUserCaption = "Network folder";
    }
}
