/*
 * Lets the user tick Word templates from a fixed library folder and from a folder of their own,
 * then mail-merges each one through Word automation and saves the result into a chosen save
 * folder. The constructor fills both lists and restores the two folder paths from preferences;
 * browsing for a folder or leaving either path box refreshes that box's tooltip and writes the
 * path back to preferences. CreateButton_Click starts one hidden Word instance in _wordApp and
 * calls CreateSupportingDocument for each checked template. That method calls CreateMergeDataFile,
 * which builds a single one-record data document on the first call of a click and reuses its path
 * in _mergeDataFileName for every later template; the click deletes it at the end.
 */
using System;
using System.IO;
using System.Windows.Forms;

using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.Word;
using Word = Microsoft.Office.Interop.Word;

using Fsd.Common;
using Fsd.Common.QBAccess;
using Fsd.UI;
using QuatalorHelp = Fsd.UI.FsdHelp;
using EvvoNex.Properties;

namespace EvvoNex.UI
{
    public partial class SupportingDocumentsDialog : Form
    {
        /// <summary>
        /// Name of the temporary merge data document, which CreateMergeDataFile places under
        /// FilePath.MyQUATALORFiles.
        /// </summary>
        const string MergeDataFileName = "ISWMergeData.doc";
        /// <summary>
        /// Preference keys, read and written under Preferences.VersionSection, holding the last
        /// user template folder and the last save folder.
        /// </summary>
        const string UserTemplateDirectoryKey = "UserTemplateDirectory";
        const string UserSaveDirectoryKey = "UserSaveDirectory";

        /// <summary>
        /// Its ToDate becomes the statement date merge field, and the whole range gives the
        /// months-in-period field.
        /// </summary>
        private DateRange _statementDateRange;
        /// <summary>
        /// Full path of the merge data file for the current Create click. Empty means it has not
        /// been built yet; CreateMergeDataFile builds it only while this is empty, and
        /// CreateButton_Click empties it again after deleting the file.
        /// </summary>
        private string _mergeDataFileName;
        /// <summary>
        /// Word interop takes optional and boolean arguments by ref as objects, so these two boxed
        /// values are reused for every omitted parameter and every "do not save" flag.
        /// </summary>
        private object _missing = System.Reflection.Missing.Value;
        private object _false = false;
        /// <summary>
        /// Created fresh on each Create click and shared by CreateSupportingDocument and
        /// CreateMergeDataFile; it is null until the first click.
        /// </summary>
        private Word._Application _wordApp;
        /// <summary>
        /// Set only by the two save-folder handlers and written to preferences; the output path
        /// itself is taken from the save text box.
        /// </summary>
        private string _saveDirectory = null;
        private ClientInfo _clientInfo;
        /// <summary>
        /// Each tooltip repeats the current text of its path box and is reset by every handler that
        /// changes or leaves that box.
        /// </summary>
        private ToolTip _userTemplatesToolTip;
        private ToolTip _userSaveLocationToolTip;
        /// <summary>
        /// Chooses between the Accrual and Cash labels in the report basis merge field.
        /// </summary>
        private Basis _statementBasis;

        public SupportingDocumentsDialog(DateRange statementDateRange, Basis statementBasis)
        {
            _statementDateRange = statementDateRange;
            _statementBasis = statementBasis;

            // Must run before any control below is touched, since it creates the list boxes and
            // text boxes.
            InitializeComponent();

            // Read once here and reused both for the default save folder and for every client
            // merge field.
            _clientInfo = QBDataAccess.GetClientCompanyInfo();

            FillTemplateListBox(_libraryTemplateListBox, FilePath.DefaultTemplateFolder);

            // An empty default means no user folder, so FillTemplateListBox later leaves the user
            // list empty.
            _userTemplateDirectoryTextBox.Text =
                Preferences.ReadString(Preferences.VersionSection, UserTemplateDirectoryKey, string.Empty);
            _userTemplatesToolTip = new ToolTip();
            _userTemplatesToolTip.AutomaticDelay = 250;
            _userTemplatesToolTip.SetToolTip(_userTemplateDirectoryTextBox, _userTemplateDirectoryTextBox.Text);

            // The default save folder comes from the company name and is used only when no save
            // folder preference has been stored yet.
            string defaultSaveDir = FilePath.GetDefaultClientStatementFolder(_clientInfo.CompanyName);
            _userSaveDirectoryTextBox.Text = Preferences.ReadString(Preferences.VersionSection, UserSaveDirectoryKey, defaultSaveDir);
            _userSaveLocationToolTip = new ToolTip();
            _userSaveLocationToolTip.AutomaticDelay = 250;
            _userSaveLocationToolTip.SetToolTip(_userSaveDirectoryTextBox, _userSaveDirectoryTextBox.Text);

            // Filled only after the stored folder has been put into the text box, because that
            // text is the folder it lists.
            FillTemplateListBox(_userTemplateListBox, _userTemplateDirectoryTextBox.Text);

            // Empty marks that no merge data file exists yet for this dialog.
            _mergeDataFileName = string.Empty;
        }

        /// <summary>
        /// The designer gives this button DialogResult.OK, so the dialog closes after this handler
        /// whether or not anything was created; with nothing checked, no Word instance is started.
        /// </summary>
        private void CreateButton_Click(object sender, EventArgs e)
        {
            if (_libraryTemplateListBox.CheckedItems.Count > 0 || _userTemplateListBox.CheckedItems.Count > 0)
            {
                // Kept hidden so that CreateMergeDataFile can signal, by making it visible, that a
                // data file was built.
                _wordApp = new Word.Application();
                _wordApp.Visible = false;

                // Library templates are merged first, then user templates; each checked item is a
                // bare file name joined back onto its folder.
                foreach (string libraryTemplate in _libraryTemplateListBox.CheckedItems)
                {
                    string templateFileName = Path.Combine(FilePath.DefaultTemplateFolder, libraryTemplate);
                    CreateSupportingDocument(templateFileName);
                }
                foreach (string userTemplate in _userTemplateListBox.CheckedItems)
                {
                    // Uses whatever the template box holds now, which is the folder the user list
                    // was last filled from only if its Leave handler or Browse has run since the
                    // last edit.
                    string templateFileName = Path.Combine(_userTemplateDirectoryTextBox.Text, userTemplate);
                    CreateSupportingDocument(templateFileName);
                }
                // Word still hidden means no merge got far enough to show it, so it is shut down.
                if (!_wordApp.Visible)
                { _wordApp.Quit(ref _false, ref _missing, ref _missing); }
                // Deleted only after every checked template has opened it as a data source, since
                // all of them share the one file.
                if (!string.IsNullOrEmpty(_mergeDataFileName))
                { File.Delete(_mergeDataFileName); }
                // Cleared so the next click builds a new data file with current values.
                _mergeDataFileName = string.Empty;
            }
        }
        /// <summary>
        /// Cancelling the folder picker changes nothing; on OK the list is refilled from the new
        /// folder and the path is saved as a preference.
        /// </summary>
        private void BrowseTemplatesButton_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                _userTemplateDirectoryTextBox.Text = dialog.SelectedPath;
                _userTemplatesToolTip.SetToolTip(_userTemplateDirectoryTextBox, _userTemplateDirectoryTextBox.Text);
                FillTemplateListBox(_userTemplateListBox, _userTemplateDirectoryTextBox.Text);
                Preferences.WriteString(Preferences.VersionSection, UserTemplateDirectoryKey, _userTemplateDirectoryTextBox.Text);
            }
        }
        /// <summary>
        /// On OK the chosen folder becomes the output folder and is saved as a preference; the
        /// folder picker can only return an existing folder, so no existence check is made here.
        /// </summary>
        private void BrowseSaveButton_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                _userSaveDirectoryTextBox.Text = dialog.SelectedPath;
                _userSaveLocationToolTip.SetToolTip(_userSaveDirectoryTextBox, _userSaveDirectoryTextBox.Text);
                _saveDirectory = _userSaveDirectoryTextBox.Text;
                Preferences.WriteString(Preferences.VersionSection, UserSaveDirectoryKey, _saveDirectory);
            }
        }
        private void HelpButton_Click(object sender, EventArgs e)
        {
            // Opens the help topic for this dialog through the FsdHelp alias.
            QuatalorHelp.TopicHelp("SupportingDocs");
        }
        private void HowDoILink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the help topic that explains how to build a template.
            QuatalorHelp.TopicHelp("CreateTemplate");
        }
        private void TemplateLocationTextBox_Leave(object sender, EventArgs e)
        {
            // Cleared first so an empty or missing folder leaves no stale templates checkable, and
            // such a path is never saved as a preference.
            _userTemplateListBox.Items.Clear();
            _userTemplatesToolTip.SetToolTip(_userTemplateDirectoryTextBox, _userTemplateDirectoryTextBox.Text);
            if (!string.IsNullOrEmpty(_userTemplateDirectoryTextBox.Text) && Directory.Exists(_userTemplateDirectoryTextBox.Text))
            {
                FillTemplateListBox(_userTemplateListBox, _userTemplateDirectoryTextBox.Text);
                Preferences.WriteString(Preferences.VersionSection, UserTemplateDirectoryKey, _userTemplateDirectoryTextBox.Text);
            }
        }
        /// <summary>
        /// A missing folder is offered for creation; if the user declines, focus returns to the box
        /// and nothing is saved.
        /// </summary>
        private void UserSaveDirectoryTextBox_Leave(object sender, EventArgs e)
        {
            try
            {
                _userSaveLocationToolTip.SetToolTip(_userSaveDirectoryTextBox, _userSaveDirectoryTextBox.Text);
                if (!Directory.Exists(_userSaveDirectoryTextBox.Text))
                {
                    // Only OK creates the folder; any other answer leaves it missing and skips the
                    // preference write.
                    if (OpsManager.Query(ErrorMsgResource.DirectoryDoesNotExist) == DialogResult.OK)
                    {
                        Directory.CreateDirectory(_userSaveDirectoryTextBox.Text);
                    }
                    else
                    {
                        _userSaveDirectoryTextBox.Focus();
                        return;
                    }
                }
                // Reached only when the folder already existed or has just been created.
                _saveDirectory = _userSaveDirectoryTextBox.Text;
                Preferences.WriteString(Preferences.VersionSection, UserSaveDirectoryKey, _saveDirectory);
            }
            catch (Exception ex)
            {
                // Any failure, such as a malformed path or a refused folder creation, is shown to
                // the user and the box regains focus without saving.
                OpsManager.Error(ex.Message);
                _userSaveDirectoryTextBox.Focus();
            }
        }


        /// <summary>
        /// Lists bare file names, without folders, so callers must join each one back onto the
        /// folder. An empty or missing folder gives an empty list. With a three-letter extension,
        /// Directory.GetFiles also matches longer extensions that start with it, so .dotx and .dotm
        /// files are listed too.
        /// </summary>
        private void FillTemplateListBox(CheckedListBox listbox, string templateDirectory)
        {
            listbox.Items.Clear();
            if (!string.IsNullOrEmpty(templateDirectory) && Directory.Exists(templateDirectory))
            {
                string[] templateFiles = Directory.GetFiles(templateDirectory, "*.dot");
                foreach (string t in templateFiles)
                {
                    listbox.Items.Add(Path.GetFileName(t));
                }
            }
        }

        /// <summary>
        /// Attaches the shared merge data file to the given document, first building that file if
        /// this is the first template of the click. Errors are shown, not thrown, so the caller
        /// goes on to merge either way.
        /// </summary>
        private void CreateMergeDataFile(Microsoft.Office.Interop.Word._Document wordDocument)
        {
            try
            {
                if (string.IsNullOrEmpty(_mergeDataFileName))
                {
                    // Stored before the file exists, so later templates in the same click skip the
                    // build; any stale file left at that path is deleted first.
                    _mergeDataFileName = Path.Combine(FilePath.MyQUATALORFiles, MergeDataFileName);
                    if (File.Exists(_mergeDataFileName))
                    { File.Delete(_mergeDataFileName); }

                    object dataFileName = _mergeDataFileName;
                    // A blank document whose start range (0, 0) anchors the table holding the
                    // single merge record.
                    Word._Document dataDoc = _wordApp.Documents.Add(ref _missing, ref _missing, ref _missing, ref _missing);
                    object start = 0;
                    object end = 0;
                    Word.Range rng = dataDoc.Range(ref start, ref end);

                    // Two rows by 38 columns: row 1 holds field names from Resources and row 2
                    // holds the values. There are exactly 38 pairs below, so adding a field means
                    // raising the column count too.
                    dataDoc.Tables.Add(rng, 2, 38, ref _missing, ref _missing);

                    // A count of exactly 1 uses the singular resource; 3, for example, is
                    // formatted into the plural one.
                    int monthsInPeriod = DateFunctions.MonthsInPeriod(_statementDateRange);
                    string monthsInPeriodText;
                    if (monthsInPeriod == 1)
                    { monthsInPeriodText = string.Format(Resources.MonthsInPeriodSingle, monthsInPeriod); }
                    else
                    { monthsInPeriodText = string.Format(Resources.MonthsInPeriodPlural, monthsInPeriod); }

                    // Word columns are 1-based; each pair writes the header and the value into the
                    // same column, and the post-increment on the value line then moves to the next
                    // column.
                    int index = 1; // client info is in the first column

                    // Columns 1 to 21 hold the company's trading and legal address, contact
                    // details, tax IDs and company type.
                    dataDoc.Tables[1].Cell(1, index).Range.InsertAfter(Resources.ClientCompanyName);
                    dataDoc.Tables[1].Cell(2, index++).Range.InsertAfter(_clientInfo.CompanyName);

                    dataDoc.Tables[1].Cell(1, index).Range.InsertAfter(Resources.ClientAddress1);
                    dataDoc.Tables[1].Cell(2, index++).Range.InsertAfter(_clientInfo.Address.Address1);

                    dataDoc.Tables[1].Cell(1, index).Range.InsertAfter(Resources.ClientAddress2);
                    dataDoc.Tables[1].Cell(2, index++).Range.InsertAfter(_clientInfo.Address.Address2);

                    dataDoc.Tables[1].Cell(1, index).Range.InsertAfter(Resources.ClientCity);
                    dataDoc.Tables[1].Cell(2, index++).Range.InsertAfter(_clientInfo.Address.City);

                    dataDoc.Tables[1].Cell(1, index).Range.InsertAfter(Resources.ClientState);
                    dataDoc.Tables[1].Cell(2, index++).Range.InsertAfter(_clientInfo.Address.State);

                    dataDoc.Tables[1].Cell(1, index).Range.InsertAfter(Resources.ClientZip);
                    dataDoc.Tables[1].Cell(2, index++).Range.InsertAfter(_clientInfo.Address.PostalCode);

                    dataDoc.Tables[1].Cell(1, index).Range.InsertAfter(Resources.ClientCountry);
                    dataDoc.Tables[1].Cell(2, index++).Range.InsertAfter(_clientInfo.Address.Country);

                    dataDoc.Tables[1].Cell(1, index).Range.InsertAfter(Resources.ClientLegalCompanyName);
                    dataDoc.Tables[1].Cell(2, index++).Range.InsertAfter(_clientInfo.LegalCompanyName);

                    dataDoc.Tables[1].Cell(1, index).Range.InsertAfter(Resources.ClientLegalAddress1);
                    dataDoc.Tables[1].Cell(2, index++).Range.InsertAfter(_clientInfo.LegalAddress.Address1);

                    dataDoc.Tables[1].Cell(1, index).Range.InsertAfter(Resources.ClientLegalAddress2);
                    dataDoc.Tables[1].Cell(2, index++).Range.InsertAfter(_clientInfo.LegalAddress.Address2);

                    dataDoc.Tables[1].Cell(1, index).Range.InsertAfter(Resources.ClientLegalCity);
                    dataDoc.Tables[1].Cell(2, index++).Range.InsertAfter(_clientInfo.LegalAddress.City);

                    dataDoc.Tables[1].Cell(1, index).Range.InsertAfter(Resources.ClientLegalState);
                    dataDoc.Tables[1].Cell(2, index++).Range.InsertAfter(_clientInfo.LegalAddress.State);

                    dataDoc.Tables[1].Cell(1, index).Range.InsertAfter(Resources.ClientLegalZip);
                    dataDoc.Tables[1].Cell(2, index++).Range.InsertAfter(_clientInfo.LegalAddress.PostalCode);

                    dataDoc.Tables[1].Cell(1, index).Range.InsertAfter(Resources.ClientLegalCountry);
                    dataDoc.Tables[1].Cell(2, index++).Range.InsertAfter(_clientInfo.LegalAddress.Country);

                    dataDoc.Tables[1].Cell(1, index).Range.InsertAfter(Resources.ClientPhone);
                    dataDoc.Tables[1].Cell(2, index++).Range.InsertAfter(_clientInfo.Phone);

                    dataDoc.Tables[1].Cell(1, index).Range.InsertAfter(Resources.ClientFax);
                    dataDoc.Tables[1].Cell(2, index++).Range.InsertAfter(_clientInfo.Fax);

                    dataDoc.Tables[1].Cell(1, index).Range.InsertAfter(Resources.ClientEmail);
                    dataDoc.Tables[1].Cell(2, index++).Range.InsertAfter(_clientInfo.Email);

                    dataDoc.Tables[1].Cell(1, index).Range.InsertAfter(Resources.ClientWebsite);
                    dataDoc.Tables[1].Cell(2, index++).Range.InsertAfter(_clientInfo.Website);


                    dataDoc.Tables[1].Cell(1, index).Range.InsertAfter(Resources.ClientFederalEIN);
                    dataDoc.Tables[1].Cell(2, index++).Range.InsertAfter(_clientInfo.FederalEin);

                    dataDoc.Tables[1].Cell(1, index).Range.InsertAfter(Resources.ClientSSN);
                    dataDoc.Tables[1].Cell(2, index++).Range.InsertAfter(_clientInfo.SSN);

                    dataDoc.Tables[1].Cell(1, index).Range.InsertAfter(Resources.ClientCompanyType);
                    dataDoc.Tables[1].Cell(2, index++).Range.InsertAfter(_clientInfo.CompanyType);

                    // Columns 22 to 34 come from the static AccountantInfo rather than from the
                    // company data.
                    dataDoc.Tables[1].Cell(1, index).Range.InsertAfter(Resources.AccountantFirmName);
                    dataDoc.Tables[1].Cell(2, index++).Range.InsertAfter(AccountantInfo.FirmName);

                    dataDoc.Tables[1].Cell(1, index).Range.InsertAfter(Resources.AccountantAddress1);
                    dataDoc.Tables[1].Cell(2, index++).Range.InsertAfter(AccountantInfo.Address1);

                    dataDoc.Tables[1].Cell(1, index).Range.InsertAfter(Resources.AccountantAddress2);
                    dataDoc.Tables[1].Cell(2, index++).Range.InsertAfter(AccountantInfo.Address2);

                    dataDoc.Tables[1].Cell(1, index).Range.InsertAfter(Resources.AccountantCity);
                    dataDoc.Tables[1].Cell(2, index++).Range.InsertAfter(AccountantInfo.City);

                    dataDoc.Tables[1].Cell(1, index).Range.InsertAfter(Resources.AccountantState);
                    dataDoc.Tables[1].Cell(2, index++).Range.InsertAfter(AccountantInfo.State);

                    dataDoc.Tables[1].Cell(1, index).Range.InsertAfter(Resources.AccountantZip);
                    dataDoc.Tables[1].Cell(2, index++).Range.InsertAfter(AccountantInfo.PostalCode);

                    dataDoc.Tables[1].Cell(1, index).Range.InsertAfter(Resources.AccountantPhone);
                    dataDoc.Tables[1].Cell(2, index++).Range.InsertAfter(AccountantInfo.Phone);

                    dataDoc.Tables[1].Cell(1, index).Range.InsertAfter(Resources.AccountantFax);
                    dataDoc.Tables[1].Cell(2, index++).Range.InsertAfter(AccountantInfo.Fax);

                    dataDoc.Tables[1].Cell(1, index).Range.InsertAfter(Resources.AccountantEmail);
                    dataDoc.Tables[1].Cell(2, index++).Range.InsertAfter(AccountantInfo.Email);

                    dataDoc.Tables[1].Cell(1, index).Range.InsertAfter(Resources.AccountantWebsite);
                    dataDoc.Tables[1].Cell(2, index++).Range.InsertAfter(AccountantInfo.Website);

                    dataDoc.Tables[1].Cell(1, index).Range.InsertAfter(Resources.AccountantFederalEIN);
                    dataDoc.Tables[1].Cell(2, index++).Range.InsertAfter(AccountantInfo.FederalEin);

                    dataDoc.Tables[1].Cell(1, index).Range.InsertAfter(Resources.AccountantName);
                    dataDoc.Tables[1].Cell(2, index++).Range.InsertAfter(AccountantInfo.Name);

                    dataDoc.Tables[1].Cell(1, index).Range.InsertAfter(Resources.AccountantInitials);
                    dataDoc.Tables[1].Cell(2, index++).Range.InsertAfter(AccountantInfo.Initials);

                    // The period's end date is written with the full month name, a two-digit day
                    // and a four-digit year.
                    dataDoc.Tables[1].Cell(1, index).Range.InsertAfter(Resources.StatementDate);
                    dataDoc.Tables[1].Cell(2, index++).Range.InsertAfter(_statementDateRange.ToDate.ToString("MMMM dd, yyyy"));

                    // Holds the singular or plural text worked out above.
                    dataDoc.Tables[1].Cell(1, index).Range.InsertAfter(Resources.MonthsInPeriod);
                    dataDoc.Tables[1].Cell(2, index++).Range.InsertAfter(monthsInPeriodText);

                    // Today's date, in the same format as the statement date.
                    dataDoc.Tables[1].Cell(1, index).Range.InsertAfter(Resources.CurrentDate);
                    dataDoc.Tables[1].Cell(2, index++).Range.InsertAfter(DateTime.Today.ToString("MMMM dd, yyyy"));

                    // Only Basis.Accrual gives the Accrual label; any other basis is written as
                    // Cash.
                    dataDoc.Tables[1].Cell(1, index).Range.InsertAfter(Resources.ReportBasis);
                    dataDoc.Tables[1].Cell(2, index++).Range.InsertAfter(_statementBasis == Basis.Accrual ? Resources.Accrual : Resources.Cash);

                    // Saved to the fixed data file path so that every template's mail merge can
                    // open it by name.
                    dataDoc.SaveAs(ref dataFileName, ref _missing, ref _missing, ref _missing, ref _missing,
                                   ref _missing, ref _missing, ref _missing, ref _missing, ref _missing,
                                   ref _missing, ref _missing, ref _missing, ref _missing, ref _missing,
                                   ref _missing);
                    // Closed without saving again; the file on disk is now the data source.
                    dataDoc.Close(ref _false, ref _missing, ref _missing);
                    // From here on Word stays open, so CreateButton_Click no longer quits it and
                    // the merged documents remain for the user.
                    _wordApp.Visible = true;
                }
                // Runs for every template, whether or not the file was just built, so every
                // document in a click merges against the same record.
                wordDocument.MailMerge.OpenDataSource(_mergeDataFileName,
                                                      ref _missing, ref _missing, ref _missing, ref _missing,
                                                      ref _missing, ref _missing, ref _missing, ref _missing,
                                                      ref _missing, ref _missing, ref _missing, ref _missing,
                                                      ref _missing, ref _missing, ref _missing);
            }
            catch (System.Exception ex)
            {
                // The message is shown and swallowed; the caller still runs the merge for this
                // document.
                OpsManager.Error(ex.Message);
            }
        }
        /// <summary>
        /// Takes an object because Documents.Add needs the template path by ref. Errors are shown
        /// per template and the caller's loop carries on with the next one.
        /// </summary>
        private void CreateSupportingDocument(object templateFileName)
        {
            try
            {
                Word._Document newDocument;

                string template = (string)templateFileName;

                // Creates a new document based on the template rather than opening the template
                // file itself.
                newDocument = _wordApp.Documents.Add(ref templateFileName, ref _missing, ref _missing, ref _missing);
                CreateMergeDataFile(newDocument);

                // Sends the merge to a new document, which then becomes Word's active document;
                // the false argument turns off pausing for errors.
                newDocument.MailMerge.Destination = WdMailMergeDestination.wdSendToNewDocument;
                newDocument.MailMerge.Execute(ref _false);

                // Template base name plus today's date, so "Letter.dot" gives "Letter
                // yyyy-MM-dd.doc". The date suffix has no dot, so ChangeExtension appends .doc
                // instead of cutting the name.
                string fileName = Path.GetFileNameWithoutExtension(template) + " " + DateTime.Today.ToString("yyyy-MM-dd");
                fileName = Path.ChangeExtension(fileName, ".doc");
                // The output folder is read from the text box at the time of the merge.
                object saveFile = Path.Combine(_userSaveDirectoryTextBox.Text, fileName);
                // Saves the active document, which is the merge result, not the document built
                // from the template.
                _wordApp.ActiveDocument.SaveAs(ref saveFile, ref _missing, ref _missing, ref _missing, ref _missing,
                                               ref _missing, ref _missing, ref _missing, ref _missing, ref _missing,
                                               ref _missing, ref _missing, ref _missing, ref _missing, ref _missing,
                                               ref _missing);
                // Only the template-based document is closed, unsaved; the merged document stays
                // open in Word.
                newDocument.Close(ref _false, ref _missing, ref _missing);
            }
            catch (System.Exception ex)
            {
                // Shows the message and returns, so one failing template does not stop the rest.
                OpsManager.Error(ex.Message);
            }
        }
    }
}
