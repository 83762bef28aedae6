/*
 * Handles the add-in's menu and button commands for a statement workbook by sending each one to a
 * single workbook object held in a static field. The constructor stores that workbook and sets the
 * thread's culture, so every instance and the internal Workbook property share whichever workbook
 * was passed in last. Most commands show a dialog, read its result and then change the active
 * sheet, the statement book or the files beside the workbook. PDF printing is the longest path: it
 * collects printable names, asks for an order and a target file, builds a temporary folder of
 * copies and merged documents, converts them to one PDF and deletes the folder, while a progress
 * form runs on a second thread. Failures are handled differently per command: some are logged and
 * dropped, some are shown as errors, and some end the session by quitting the workbook.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

using Fsd.Common;
using EvvoNex.Properties;
using EvvoNex.Office2003;
using QuatalorButtonHandler = Fsd.UI.FsdButtonHandler;
using EvvoNex.StyleUI;
using Fsd.UI;
using Quatalor = Fsd;
using QuatalorLogger = Fsd.Common.FsdLogger;
using QuatalorException = Fsd.Common.FsdException;
using Fsd.Common.QBAccess;
using System.IO;

using Excel = Microsoft.Office.Interop.Excel;
using QuatalorSdkException = Fsd.Common.FsdSdkException;
using QuatalorHelp = Fsd.UI.FsdHelp;
using EvvoNex.ExcelUI;
using QuatalorWorkbook = EvvoNex.ExcelUI.FsdWorkbook;
using StatementModel;
using StatementModel.Interfaces;

namespace EvvoNex.ExcelUI
{
    using UI = Fsd.UI;
    /// <summary>
    /// Each method answers one command through the static workbook, so creating a second instance
    /// redirects every existing instance to the new workbook as well.
    /// </summary>
    public class QuatalorButtonResponse : Quatalor.UI.IButtonResponse
    {
        /// <summary>
        /// Reference text passed to AdjustHeight together with the newly formatted date after the
        /// statement date format changes.
        /// </summary>
        private const string FormattedStatementReference = "=Formatted_Statement_Date";
        /// <summary>
        /// Added to a sheet index above zero when building per-sheet field names; for example,
        /// sheet index 1 becomes 3, giving the base field name followed by " 3". Sheet index 0 uses
        /// the base name with no suffix.
        /// </summary>
        private const int HiddenFieldNameIndexOffset = 2;
        /// <summary>
        /// Name of the scratch subfolder created next to the target PDF during printing; it is
        /// deleted recursively once the PDF has been produced.
        /// </summary>
        private const string kTempPDFFolderName = "_tmpPDFFolder_";
        /// <summary>
        /// Static accessor over the same field the constructor writes, so a value set here is also
        /// what every button command uses.
        /// </summary>
        internal static StatementModel.Interfaces.IWorkbook Workbook
        {
            get { return _workbook; }
            set { _workbook = value; }
        }
        /// <summary>
        /// Shared by all instances and by the static helpers; each constructor call overwrites it.
        /// </summary>
        private static StatementModel.Interfaces.IWorkbook _workbook;
        /// <summary>
        /// Assigned on the progress-bar thread by ShowPDFProgressBarForm and read on the calling
        /// thread when PrintToPdf closes the form.
        /// </summary>
        private static LoadingForm _pdfProgressBarForm;

        #region Constructor

        /// <summary>
        /// Stores the workbook and applies the culture saved in preferences to the thread that
        /// constructs this object.
        /// </summary>
        public QuatalorButtonResponse(StatementModel.Interfaces.IWorkbook workbook)
            : base()
        {
            // Overwrites the static field, so the latest constructed instance decides the workbook
            // for all of them.
            _workbook = workbook;

            // The culture name comes from the version section of preferences and falls back to
            // "en-US" when nothing is stored. Only the current thread changes, which affects
            // culture-dependent formatting such as the String.Format call in SaveAsTemplate.
            System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo(Preferences.ReadString(Preferences.VersionSection, PreferenceInfo.CultureKey, "en-US"));
            // The same preference is read again so resource lookups, which follow the UI culture,
            // use the same culture as formatting.
            System.Threading.Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(Preferences.ReadString(Preferences.VersionSection, PreferenceInfo.CultureKey, "en-US"));
        }
        #endregion

        #region IButtonResponse Members
        /// <summary>
        /// Only worksheet templates are offered; the workbook itself creates the statements the
        /// user picks.
        /// </summary>
        public void AddNewStatement()
        {
            _workbook.DisplayAddTemplateDialog(TemplateTypes.WorksheetTemplates);
        }

        /// <summary>
        /// Deletion, including any confirmation, is left to the workbook.
        /// </summary>
        public void DeleteStatement()
        {
            _workbook.DeleteStatement();
        }

        /// <summary>
        /// Turns the one-time messages back on in the workbook and re-enables the matching styles
        /// flag on the button handler, so both places agree.
        /// </summary>
        public void BringBackOneTimeMessages()
        {
            _workbook.DisplayOneTimeMessages(true);
            QuatalorButtonHandler.EnableStylesOneTimeMessages(true);
        }

        /// <summary>
        /// Creates a new statement file; failures of the creation are sorted into session-ending
        /// SDK errors and ordinary errors.
        /// </summary>
        public void CreateReport()
        {
            try
            {
                // The log entry is written before the attempt, so it is present even when creation
                // throws.
                QuatalorLogger.LogMessage("Creating a new file from Excel...");
                FileCreator.CreateNewStatementFile();
            }
            catch (QuatalorSdkException sdke)
            {
                // An SDK exception ends the session: the workbook quits before the fatal message
                // is shown. Other QuatalorExceptions only show an error and leave the workbook
                // open.
                _workbook.Quit();
                OpsManager.FatalError(sdke.Message);
            }
            catch (QuatalorException fe)
            {
                // Shows the exception message under the statement-creation-failed text and passes
                // the exception along for reporting.
                OpsManager.Error(fe.Message, ErrorMsgResource.StatementCreateFailed, fe);
            }
        }

        /// <summary>
        /// Adds document templates picked in the template dialog to the statement book. The dialog
        /// starts from accrual basis, empty filter names and a default date range.
        /// </summary>
        public void AddSupportingDocumentsFromTemplate()
        {
            using (AddTemplateForm form = new AddTemplateForm(Basis.Accrual, new FilterNamesCollection(), new DateRange(), TemplateTypes.DocumentTemplates))
            {
                DialogResult result = form.ShowDialog();

                // This dialog reports acceptance as Yes rather than OK; any other result adds
                // nothing.
                if (result == DialogResult.Yes)
                {
                    NewMultiStatementData newStatements = form.NewMultiStatementData;

                    if (newStatements != null)
                    {
                        // New documents are placed in the folder that holds the workbook file.
                        string directoryPath = Path.GetDirectoryName(_workbook.FullName);

                        foreach (NewStatementData currentStatement in newStatements.NewStatementDataList)
                        {
                            // The dialog can return mixed entries; only document-template entries
                            // are added and all others are ignored.
                            if (currentStatement.StatementType == StatementTypes.DocumentTemplates)
                            {
                                _workbook.StatementBook.AddDocument(currentStatement.TemplateFileName, directoryPath);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies .doc and .docx files picked by the user into the workbook's folder and records
        /// them in the statement book.
        /// </summary>
        public void AddSupportingDocumentsFromComputer()
        {
            try
            {
                using (OpenFileDialog openDialog = new OpenFileDialog())
                {
                    openDialog.Filter = @"Word Documents (*.doc, *.docx )|*.doc;*.docx";
                    openDialog.SupportMultiDottedExtensions = true;
                    // Several files may be chosen; each is handled on its own, so a name clash on
                    // one file shows a warning but does not stop the others.
                    openDialog.Multiselect = true;
                    DialogResult result = openDialog.ShowDialog();

                    if (result == DialogResult.OK)
                    {
                        foreach (string filePath in openDialog.FileNames)
                        {
                            string fileName = Path.GetFileName(filePath);
                            // The destination is always the folder of the current workbook file.
                            string destinationFolder = Path.GetDirectoryName(_workbook.FullName);
                            // The clash check compares file names only; if a file of the same name
                            // is already in the folder, nothing is copied and a warning is shown
                            // instead.
                            if (!File.Exists(Path.Combine(destinationFolder, fileName)))
                            {
                                // The statement book records the document only when the copy
                                // reports success, which keeps the recorded list matching the
                                // folder.
                                if (DocumentActions.AddDocument(filePath, destinationFolder, null))
                                {
                                    _workbook.StatementBook.AddDocument(fileName);
                                }
                            }
                            else
                            {
                                string warningMessage = String.Format(ErrorMsgResource.AddDocumentErrorText, Path.GetFileName(fileName));
                                System.Windows.Forms.MessageBox.Show(warningMessage, ErrorMsgResource.AddDocumentErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Any exception is logged and swallowed; files handled before the failure stay
                // copied and recorded.
                QuatalorLogger.LogException(ex);
            }
        }

        /// <summary>
        /// Handler for the styles form's apply event; it applies that form's stylesheet to the
        /// workbook, and senders that are not an EditStylesForm are ignored.
        /// </summary>
        public void ApplyAppearance(object sender, EventArgs e)
        {
            EditStylesForm stylesForm = sender as EditStylesForm;
            if (stylesForm != null)
            {
                _workbook.ApplyStylesheet(stylesForm.Stylesheet);
            }
        }

        //This invokes editing the appearance style of the current sheet.
        public void EditAppearances()
        {
            // Appearance Colors
            EditStylesForm form = new EditStylesForm(_workbook.GetCurrentStyles());

            // Subscribing lets the form's apply action restyle the workbook while the dialog is
            // still open; OK then applies the final stylesheet once more.
            form.StylesApplied += ApplyAppearance;

            if (form.ShowDialog() == DialogResult.OK)
            {

                _workbook.ApplyStylesheet(form.Stylesheet);
            }

            // Detaching after the dialog closes means later apply events from this form no longer
            // reach the workbook.
            form.StylesApplied -= ApplyAppearance;

        }

        //This invokes customization of the accountant information placed in the Accountant Information field
        public void EditAccountantInfo()
        {
            // Only InvalidOperationException is caught here; any other exception goes to the
            // caller.
            try
            {
                // Show Dialog.
                AccountantInfoForm angInfoForm = new AccountantInfoForm();
                // The accountant information cells on the data sheet are refreshed only when the
                // dialog returns OK.
                if (angInfoForm.ShowDialog() == DialogResult.OK)
                {
                    QuatalorDataSheetHelper.UpdateAccountantInfo();
                }
            }
            catch (InvalidOperationException e)
            {
                // The full exception text from ToString, including the stack trace, becomes the
                // error message.
                OpsManager.Error(e.ToString());
            }
        }

        //This invokes editing of Preferences for all statements   
        public void EditPreferencesInfo()
        {
            // Opens the general preferences section and hands the form the current workbook before
            // showing it.
            try
            {
                using (PreferencesMainForm preferencesForm = new PreferencesMainForm(PreferencesMainForm.PreferenceSectionNames.General))
                {
                    preferencesForm.Workbook = _workbook;
                    preferencesForm.ShowDialog();
                }

            }
            catch (InvalidOperationException e)
            {
                OpsManager.Error(e.ToString());
            }
        }

        //This invokes editing preferences for only this statement book
        public void EditReportPreferencesInfo()
        {
            // Edits preferences stored on this statement book only, then asks the workbook to
            // apply them.
            try
            {
                bool preferencesChanged = false;
                StatementModel.ReportPreferences currentPreferences = _workbook.StatementBook.ReportSpecificPreferences;
                // A book without its own preferences gets a new object seeded from the global
                // preferences, so the dialog opens on the global values. Nothing is stored on the
                // book unless the user presses OK.
                if (currentPreferences == null)
                {
                    currentPreferences = new StatementModel.ReportPreferences();
                    currentPreferences.UseGlobalPreferences();
                }

                using (PerReportPreferencesDialog perReportPreferencesDialog = new PerReportPreferencesDialog(currentPreferences))
                {
                    DialogResult result = perReportPreferencesDialog.ShowDialog();

                    if (result == DialogResult.OK)
                    {
                        // The dialog's preferences replace the book's; this is the only path that
                        // sets the flag below.
                        _workbook.StatementBook.ReportSpecificPreferences = perReportPreferencesDialog.Preferences;
                        preferencesChanged = true;
                    }
                }

                // The workbook update runs after the dialog has been disposed, which is why the OK
                // result is carried out of the using block in a flag.
                if (preferencesChanged)
                {
                    _workbook.UpdateReportPreferences();
                }
            }
            catch (Exception expn)
            {
                // Any failure is logged only; the user sees no message.
                QuatalorLogger.LogException(expn);
            }
        }

        /// <summary>
        /// Lets the user edit the active statement's header and footer, then redraws both on the
        /// active sheet.
        /// </summary>
        public void EditHeadersAndFooters()
        {
            try
            {
                using (HeaderFooterDialog hfd = new HeaderFooterDialog(_workbook.ActiveSheet.Statement, _workbook.GetCurrentStyles()))
                {
                    if (hfd.ShowDialog() == DialogResult.OK)
                    {
                        // The stylesheet is fetched again after the dialog closes, and both header
                        // and footer are drawn with it.
                        Stylesheet stylesheet = _workbook.GetCurrentStyles();

                        _workbook.ActiveSheet.UpdateHeader(stylesheet);
                        _workbook.ActiveSheet.UpdateFooter(stylesheet);
                    }
                }
            }

            catch (InvalidOperationException e)
            {
                // Only InvalidOperationException is reported; other exceptions reach the caller.
                OpsManager.Error(e.ToString());
            }
        }

        /// <summary>
        /// Inserts content from a file chosen by the user, reading it as XML.
        /// </summary>
        public void ImportQuatalorFiles()
        {
            try
            {
                using (OpenFileDialog openFileDialog = new OpenFileDialog())
                {
                    openFileDialog.Filter = FileTypeHelper.ISWReportFilter;

                    // Invoke the dialog and wait for the user to select a file.
                    if (DialogResult.OK == openFileDialog.ShowDialog())
                    {
                        // Nothing is inserted when the dialog is cancelled.
                        _workbook.InsertFromXml(openFileDialog.FileName);
                    }
                }
            }
            catch (Exception exception)
            {
                // Any failure during the dialog or the insert shows the same import-failed message
                // with the exception.
                OpsManager.Error(ErrorMsgResource.Import2010Failed, exception);
            }
        }

        public void ImportIsw2009Files()
        {
            try
            {
                using (OpenFileDialog openFileDialog = new OpenFileDialog())
                {
                    openFileDialog.Filter = FileTypeHelper.ISWReportFilter;

                    // Invoke the dialog and wait for the user to select a file.
                    if (DialogResult.OK == openFileDialog.ShowDialog())
                    {
                        // Same filter as ImportQuatalorFiles, but the file is read as QSM rather
                        // than XML.
                        _workbook.InsertFromQsm(openFileDialog.FileName);
                    }
                }
            }
            catch (Exception exception)
            {
                // Uses the same import-failed message as the XML import.
                OpsManager.Error(ErrorMsgResource.Import2010Failed, exception);
            }
        }

        public void DownloadQuatalorConversionTool()
        {
            // The resource text is handed to the shell, which opens it with its associated
            // program.
            Process.Start(CommandButtonResource.IswFsdConversionTool);
        }

        /// <summary>
        /// Turns the chosen accountant fields into a name and writes that name as the active cell's
        /// text.
        /// </summary>
        public void InsertAccountantInfo(string[] fields)
        {
            String name = QuatalorDataSheetHelper.AccountantInfoCellNames(fields);
            _workbook.ActiveSheet.SetActiveCellText(name);
        }

        /// <summary>
        /// Writes the basis field name into the active cell, with a suffix that depends on the
        /// sheet's position.
        /// </summary>
        public void InsertBasis()
        {

            // A negative index means the active sheet is not part of this workbook, and the method
            // returns without writing anything.
            int index = _workbook.GetSheetIndex(_workbook.ActiveSheet);
            if (index < 0)
            {
                // It's not a sheet within this Workbook.
                return;
            }

            string cellText = DataSheetResource.BasisFieldName;

            if (index > 0)
            {
                // It's one of our additional report pages.
                index += HiddenFieldNameIndexOffset;
                // Worked example: sheet index 2 becomes 2 + 2 = 4, so the field text is the basis
                // name followed by " 4"; sheet index 0 skips this block and uses the plain name.
                cellText += " " + index.ToString();
            }

            // The active cell receives the name the helper resolves from the field text, not the
            // raw field text itself.
            string name = QuatalorDataSheetHelper.CellName(cellText);
            _workbook.ActiveSheet.SetActiveCellText(name);
        }

        public void InsertClientInfo(string[] fields)
        {
            // Same pattern as InsertAccountantInfo, using the client information fields.
            String name = QuatalorDataSheetHelper.ClientInfoCellNames(fields);
            _workbook.ActiveSheet.SetActiveCellText(name);
        }

        public void ShowClientInfo()
        {
            // Shown modelessly with Show, so the workbook stays usable while the dialog is open;
            // it receives the book's client information object.
            InsertClientInfoDialog iCID = new InsertClientInfoDialog(_workbook.StatementBook.ClientInfo);
            iCID.Show();
        }

        /// <summary>
        /// Either only the active sheet changes, or the workbook changes zero-balance rows on every
        /// sheet it manages.
        /// </summary>
        public void SetZeroBalanceRowVisibility(bool visible, bool activeSheetOnly)
        {
            if (activeSheetOnly)
            {
                _workbook.ActiveSheet.DisplayZeroBalanceRows(visible);
            }
            else
            {
                _workbook.SetZeroBalanceRowVisibility(visible);
            }
        }
        /// <summary>
        /// The row type passed in decides what kind of row the active sheet inserts.
        /// </summary>
        public void InsertRows(StatementModel.RowType rowType)
        {
            // Add the new row
            _workbook.ActiveSheet.InsertRows(rowType);
        }

        /// <summary>
        /// The column type passed in decides what kind of column the active sheet inserts.
        /// </summary>
        public void InsertColumns(StatementModel.ColumnType columnType)
        {
            _workbook.ActiveSheet.InsertColumns(columnType);
        }

        public void DeleteRows()
        {
            // RemoveRows returns text naming the accounts whose rows were deleted; the workbook
            // decides how to show it.
            string accountsDeletedRows = _workbook.ActiveSheet.RemoveRows();
            _workbook.DisplayAccountsDeletedMessage(accountsDeletedRows);
        }

        /// <summary>
        /// Removes the selected column, first asking for confirmation when that column holds
        /// balance data.
        /// </summary>
        public void DeleteColumns()
        {

            // handles currently selected cell
            StatementModel.Column selectedColumn = _workbook.ActiveSheet.Statement.Columns.GetColumnAt(_workbook.ActiveSheet.SelectedColumn);

            // if the columns is a bal column - warn about deleting balance cells.
            if (selectedColumn != null && selectedColumn.ContainsBalanceInfo)
            {
                // warn about deleting data
                DialogResult answer = OpsManager.Query(ColumnPropertiesResource.QueryAreYouSure);
                // Only Cancel stops the deletion; any other answer continues. When no column is
                // found at the selected index, the question is skipped and removal goes ahead.
                if (answer == DialogResult.Cancel)
                {
                    return;
                }
            }
            // Removal happens on the active sheet after the optional confirmation.
            _workbook.ActiveSheet.RemoveColumns();
        }

        /// <summary>
        /// Lets the user choose how the statement date is shown, then rewrites the formatted date
        /// and everything that displays it.
        /// </summary>
        public void FormatStatementDate()
        {
            // The dialog starts from the statement's current format and the client's first fiscal
            // month.
            DateDisplay dateDisplay = new DateDisplay(_workbook.ActiveSheet.Statement.DateDisplayFormat, _workbook.StatementBook.ClientInfo.FirstMonthFiscalYear);
            FormatDateDialog dialog = new FormatDateDialog(_workbook.ActiveSheet.Statement.DateRange, dateDisplay, Resources.FormatStatementDateCaption, null);

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // The new format is stored on the statement first, because FormatDate below reads
                // it from there.
                _workbook.ActiveSheet.Statement.DateDisplayFormat = dialog.DisplayFormat;
                // Formatting combines the fiscal year start, the statement's end date, its full
                // date range and each column's date range.
                DateFunctions dateFunctions = new DateFunctions(_workbook.StatementBook.ClientInfo.FirstMonthFiscalYear, _workbook.ActiveSheet.Statement.DateRange.ToDate);
                string formattedDate = dateFunctions.FormatDate(_workbook.ActiveSheet.Statement.DateRange, _workbook.ActiveSheet.Statement.DateDisplayFormat, _workbook.ActiveSheet.Statement.GetColumnDateRanges(), false);
                // The formatted text is written to the data sheet under the active sheet's index,
                // matching the per-sheet suffix scheme used by the Insert methods.
                QuatalorDataSheetHelper.UpdateFormattedDate(formattedDate, _workbook.GetSheetIndex(_workbook.ActiveSheet));

                // Update all headers and footers on all sheets.
                _workbook.UpdateAllHeadersAndFooters();
				// Runs after all headers and footers have been updated so the active sheet's
				// height fits the new date text.
				_workbook.ActiveSheet.AdjustHeight(FormattedStatementReference, formattedDate);
            }
        }

        /// <summary>
        /// Inserts the formatted statement date field into the active cell and styles it as a
        /// header.
        /// </summary>
        public void InsertFormattedStatementDate()
        {

            // Same rule as InsertBasis: a sheet outside this workbook returns early, index 0 uses
            // the plain field name and higher indexes get index plus two as a suffix.
            int index = _workbook.GetSheetIndex(_workbook.ActiveSheet);
            if (index < 0)
            {
                // It's not a sheet within this Workbook.
                return;
            }

            string cellText = DataSheetResource.FormattedStatementDateFieldName;

            if (index > 0)
            {
                // It's one of our additional report pages.
                index += HiddenFieldNameIndexOffset;
                cellText += " " + index.ToString();
            }

            string name = QuatalorDataSheetHelper.CellName(cellText);
            _workbook.ActiveSheet.SetActiveCellText(name);
            // The style name is set on the model cell at the current selection first and then
            // reloaded, so the sheet shows the style stored in the model.
            _workbook.ActiveSheet.Statement.Rows[_workbook.ActiveSheet.SelectedRow].Cells[_workbook.ActiveSheet.SelectedColumn].StyleName = Resources.StyleHeader3;
            _workbook.ActiveSheet.ReloadActiveCellStyle();
        }

        public void InsertStatementDate()
        {
            // Uses one field name with no per-sheet suffix, so every sheet points at the same
            // statement date.
            string name = QuatalorDataSheetHelper.CellName(DataSheetResource.StatementDateFieldName);
            _workbook.ActiveSheet.SetActiveCellText(name);
            _workbook.ActiveSheet.Statement.Rows[_workbook.ActiveSheet.SelectedRow].Cells[_workbook.ActiveSheet.SelectedColumn].StyleName = Resources.StyleHeader3;
            _workbook.ActiveSheet.ReloadActiveCellStyle();
        }

        public void InsertStatementFromDate()
        {
            // No per-sheet suffix here either; the cell is styled as a header in the same way as
            // the statement date.
            string name = QuatalorDataSheetHelper.CellName(DataSheetResource.StatementFromDateFieldName);
            _workbook.ActiveSheet.SetActiveCellText(name);
            _workbook.ActiveSheet.Statement.Rows[_workbook.ActiveSheet.SelectedRow].Cells[_workbook.ActiveSheet.SelectedColumn].StyleName = Resources.StyleHeader3;
            _workbook.ActiveSheet.ReloadActiveCellStyle();
        }

        public void InsertStatementToDate()
        {

            // Same steps as the from-date insert, using the to-date field.
            string name = QuatalorDataSheetHelper.CellName(DataSheetResource.StatementToDateFieldName);
            _workbook.ActiveSheet.SetActiveCellText(name);
            _workbook.ActiveSheet.Statement.Rows[_workbook.ActiveSheet.SelectedRow].Cells[_workbook.ActiveSheet.SelectedColumn].StyleName = Resources.StyleHeader3;
            _workbook.ActiveSheet.ReloadActiveCellStyle();
        }

        /// <summary>
        /// Opens the document manager on the workbook's folder and then saves the workbook whatever
        /// the dialog result.
        /// </summary>
        public void ManageDocuments()
        {
            string statementFolder = Path.GetDirectoryName(_workbook.FullName);
            ManageDocumentsForm manageDocumentsForm = new ManageDocumentsForm(_workbook.StatementBook, statementFolder);
            manageDocumentsForm.ShowDialog();
            _workbook.Save();
        }

        /// <summary>
        /// Checks access to the custom template file before opening the template manager.
        /// </summary>
        public void ManageTemplates()
        {
            // check if windows user has write permissions on the custom template xml
            FileAccessStatus fileAccessStatus = FileCreator.IsFileAccessible(FilePath.CustomTemplateXmlFile);
            // When permissions are missing or the file does not exist, a warning is shown and the
            // manager does not open; every other status continues.
            if (fileAccessStatus == FileAccessStatus.RequiredPermissionsNeeded
                || fileAccessStatus == FileAccessStatus.FileNotExisting)
            {
                OpsManager.WarningMessage(Quatalor.UI.Properties.MessageBoxText.CustomTemplateFileAccessDenied);
                return;
            }

            ManageTemplatesForm manageTemplatesForm = new ManageTemplatesForm(false);
            manageTemplatesForm.ShowDialog();
        }

        /// <summary>
        /// Runs only when there is an active sheet with a statement; otherwise the method does
        /// nothing.
        /// </summary>
        public void OpenDesigner()
        {
            if (_workbook.ActiveSheet != null && _workbook.ActiveSheet.Statement != null)
            {
                // The designer warning preference decides whether a warning dialog comes first.
                bool displayWarning = Preferences.ReadBool(Preferences.VersionSection, PreferenceInfo.UIPrefsDisplayDesignerWarningKey, PreferenceInfo.UIPrefsDisplayDesignerWarningDefault);

                if (displayWarning)
                {
                    bool cancelled = false;
                    using (DesignerWarningDialog designerWarningDialog = new DesignerWarningDialog())
                    {
                        DialogResult result = designerWarningDialog.ShowDialog();
                        // Only Cancel stops the designer from opening; any other result continues.
                        cancelled = (result == DialogResult.Cancel);
                    }
                    if (cancelled)
                    {
                        return;
                    }
                }

                StatementModel.Statement designerStatement = null;
                Stylesheet designerStylesheet = null;
                using (StatementDesignerMain designerForm = new StatementDesignerMain())
                {
                    Stylesheet currentStyles = _workbook.GetCurrentStyles();
                    // The designer edits a copy, so the live statement changes only through the
                    // applied event or an OK result.
                    designerForm.ExistingStatement = _workbook.ActiveSheet.Statement.CreateCopy();
                    designerForm.StyleSheet = currentStyles;

                    // Lets the designer push intermediate statements and appearances to the
                    // workbook while it stays open.
                    designerForm.StatementApplied += new EventHandler<AppliedStatementArgs>(DesignerForm_StatementApplied);

                    DialogResult result = designerForm.ShowDialog();
                    if (result == DialogResult.OK)
                    {
                        // The results are captured only on OK and are applied after the form has
                        // been disposed.
                        designerStatement = designerForm.ExistingStatement;
                        designerStylesheet = designerForm.StyleSheet;
                    }

                    // A new delegate instance still detaches the handler, because delegates
                    // compare equal when their target and method match.
                    designerForm.StatementApplied -= new EventHandler<AppliedStatementArgs>(DesignerForm_StatementApplied);
                }

                // The stylesheet is applied before the statement is reset; either step is skipped
                // when the designer returned nothing for it.
                if (designerStylesheet != null)
                {
                    _workbook.ApplyStylesheet(designerStylesheet);
                }

                if (designerStatement != null)
                {
                    _workbook.ResetStatement(designerStatement);
                }
            }
        }

        /// <summary>
        /// Shows the file-open warning, then reopens from the current workbook's path.
        /// </summary>
        public void OpenReport()
        {
            try
            {
                QuatalorLogger.LogMessage("Opening an existing statement from Excel...");
                FileOpenWarningForm.ShowFileOpenWarning();
                // Reopens from the current workbook's path. A locked file raises a
                // QuatalorException, which is shown as a file-locked error.
                ExcelOpenActions2003.OpenExistingStatementFile(_workbook.FullName);
            }
            catch (QuatalorException e)
            {
                // Every QuatalorException from this path is shown as the file-locked error.
                OpsManager.Error(ErrorMsgResource.FileOpenLocked, ErrorMsgResource.FileOpenLockedCaption, e);
            }
        }

        /// <summary>
        /// Builds a single PDF from statements, attached documents and other sheets in the order
        /// the user chooses.
        /// </summary>
        public void PrintToPdf()
        {
            // Declared outside the try so the finally block can close the progress form on every
            // exit path.
            Thread progressBarThread = null;
            try
            {
            // The printable list holds statement names first, then attached documents, then
            // workbook sheets that are not statement sheets.
            List<string> printList = new List<string>();
            List<string> printOrder = new List<string>();
            string statementFolder = Path.GetDirectoryName(_workbook.FullName);

                // bubble change of statement name to UI menu
            _workbook.UpdateStatementNames();

                // statements
            foreach (StatementModel.Statement statement in _workbook.StatementBook.Statements)
            {
                printList.Add(statement.Name);
            }

                // attached docs
            foreach (String document in _workbook.StatementBook.Documents)
            {
                printList.Add(document);
            }

            // non isw sheets
            Collection<String> excelSheetList = _workbook.GetNonIswSheetNames();
            foreach (String excelSheet in excelSheetList)
            {
                printList.Add(excelSheet);
            }

                // A non-empty saved order is treated as a saved order and passed to the dialog
                // that way.
                printOrder = _workbook.StatementBook.PrintOrderList;

                bool printOrderSaved = false;
                if (printOrder.Count != 0)
                {
                    printOrderSaved = true;
                }
                bool continuousPageNumbering = _workbook.StatementBook.ContinuousPageNumbering;
                int startPageNumberingIndex = _workbook.StatementBook.StartPageNumberingIndex;

                // The dialog receives the candidates, the saved order and its flag, the numbering
                // settings and the statement folder.
                BatchPrintDialog batchPrintDialog = new BatchPrintDialog(printList, printOrder, printOrderSaved, continuousPageNumbering, startPageNumberingIndex, statementFolder);
                DialogResult result = batchPrintDialog.ShowDialog();

                // This dialog also signals acceptance with Yes; any other result skips printing
                // and only disposes the dialog.
                if (result == DialogResult.Yes)
                {
                    // The progress form runs on its own thread, and that thread assigns the static
                    // form field.
                    progressBarThread = new Thread(new ThreadStart(ShowPDFProgressBarForm));
                    progressBarThread.Start();

                    string merge2003pdfPdfFileName = batchPrintDialog.PdfFileName;

                    // When the target PDF already exists, the helper either deletes it, returns a
                    // different free name, or returns null to cancel.
                    if (File.Exists(merge2003pdfPdfFileName))
                    {
                        string resultFilename = HandleExistingPdfFileOverwrite(merge2003pdfPdfFileName, statementFolder);
                        if (string.IsNullOrEmpty(resultFilename))
                        {
                            // A cancelled overwrite closes the progress form and ends the print
                            // with nothing written.
                            CloseProgressForm(progressBarThread, _pdfProgressBarForm);
                            return;
                        }
                        else
                        {
                            merge2003pdfPdfFileName = resultFilename;
                        }
                    }


                    // Saving the order also keeps the numbering settings; otherwise only the
                    // stored order list is cleared and the numbering settings keep their previous
                    // values.
                    if (batchPrintDialog.SavePrintOrder)
                    {
                        // Save print order list
                        _workbook.StatementBook.PrintOrderList = batchPrintDialog.PrintOrderList;
                        _workbook.StatementBook.ContinuousPageNumbering = batchPrintDialog.ContinuousPageNumbering;
                        _workbook.StatementBook.StartPageNumberingIndex = batchPrintDialog.StartPageNumberingIndex;
                    }
                    else
                    {
                        // Clear print order
                        _workbook.StatementBook.PrintOrderList.Clear();
                    }

                    // create temp folder
                    string tempFolder = Path.GetDirectoryName(merge2003pdfPdfFileName);
                    // The scratch folder sits in the same folder as the target PDF.
                    tempFolder = Path.Combine(tempFolder, kTempPDFFolderName);
                    // CreateDirectory does nothing when the folder already exists, and the Exists
                    // check below guards the rest of the work.
                    Directory.CreateDirectory(tempFolder);

                    if (Directory.Exists(tempFolder))
                    {
                        // generate a unique statement name to display in the title bar
                        string tempStatementName = Path.ChangeExtension(merge2003pdfPdfFileName, FileTypeHelper.GetFileTypeExtension(FileTypeHelper.FileType.Excel));
                        // Example: for a target of C:\out\Report.pdf, the copy becomes
                        // C:\out\_tmpPDFFolder_\Report with the Excel extension.
                        tempStatementName = Path.Combine(tempFolder, Path.GetFileName(tempStatementName));
                        // The save targets a copy, and the customization is then removed only from
                        // that copy; the open workbook is left as it is.
                        _workbook.SaveCopyWithoutRestrictionAs(tempStatementName);
                        AppManifestWrapper.RemoveQuatalorCustomization(tempStatementName);

                        // copy things that aren't isw sheets to the temp folder
                        bool hasWordTemplate = false;
                        // Word documents in the print order are copied into the scratch folder,
                        // overwriting older copies, while templates only set a flag for the merge
                        // step.
                        foreach (string printOrderFile in batchPrintDialog.PrintOrderList)
                        {
                            if (FileTypeHelper.IsFileWordDocument(printOrderFile))
                            {
                                File.Copy(Path.Combine(statementFolder, printOrderFile), Path.Combine(tempFolder, printOrderFile), true);
                            }
                            else if (FileTypeHelper.IsFileWordTemplate(printOrderFile))
                            {
                                // mark to do merge docs
                                hasWordTemplate = true;
                            }
                        }

                        if (hasWordTemplate)
                        {
                            // The mail merge uses the book's basis, date range and statement
                            // folder and writes merged documents into the scratch folder.
                            MailMerge2003 quatalorMailMerge = new MailMerge2003(_workbook.StatementBook.ReportBasis, _workbook.StatementBook.ReportDateRange, statementFolder);
                            quatalorMailMerge.CreateMergedDocs2003(batchPrintDialog.PrintOrderList, tempFolder);
                        }

                        // convert from excel and merge to pdf(doc merge)
                        bool result2003 = false;
                        // The conversion receives the workbook copy, the target file, the chosen
                        // order, the scratch folder and the numbering settings, and returns
                        // whether the PDF was created.
                        result2003 = PdfPrinting2003.PrintStatementToPDF(tempStatementName, merge2003pdfPdfFileName, batchPrintDialog.PrintOrderList, tempFolder, batchPrintDialog.ContinuousPageNumbering, batchPrintDialog.StartPageNumberingIndex);

                        // The progress form is closed here, before any viewer opens; the finally
                        // block calls CloseProgressForm again later.
                        if (progressBarThread != null)
                        {
                            progressBarThread.Abort();
                            _pdfProgressBarForm.SignalClose();
                        }

                        // open pdf file(if allowed)
                        if (batchPrintDialog.DisplayPdfFile)
                        {
                            // The PDF opens only when the user asked for it and it was created; a
                            // missing viewer gives a warning instead.
                            if (result2003)
                            {
                                if (DiagnosticChecks.IsAdobeInstalled())
                                {
                                    FileCreator.LaunchAppWithFile(FileCreator.ExternalApps.Acrobat, merge2003pdfPdfFileName);
                                    
                                    //show progress bar(any progress bar) until adobe opens, else there is a flicker between the two forms.
                                    System.Threading.Thread.Sleep(3000);
                                }
                                else
                                {
                                    OpsManager.WarningMessage(ErrorMsgResource.PdfPrintingAdobeMissing);
                                }
                            }
                        }

                        // display error if pdf not created(document merge)
                        if (!result2003)
                        {
                            // The creation error is shown whether or not the user asked to open
                            // the PDF.
                            OpsManager.Error(ErrorMsgResource.PdfPrintingCreationError);
                        }

                        // delete temp folder
                        Directory.Delete(tempFolder, true);
                    }
                }
                // The print dialog is disposed only when no exception occurred before this point.
                batchPrintDialog.Dispose();


            }
            catch (Exception expn)
            {
                // Any failure is logged without a message to the user; the finally block still
                // closes the progress form.
                QuatalorLogger.LogException(expn);
            }
            finally
            {
                CloseProgressForm(progressBarThread, _pdfProgressBarForm);
            }
        }

        /// <summary>
        /// Runs on the progress thread; ShowDialog blocks that thread until the form is signalled
        /// to close.
        /// </summary>
        static void ShowPDFProgressBarForm()
        {
            _pdfProgressBarForm = new LoadingForm("Creating PDF Report");
            _pdfProgressBarForm.ShowDialog();
        }

        /// <summary>
        /// Does nothing when no progress thread was started; otherwise it aborts the thread and
        /// signals the form to close.
        /// </summary>
        private static void CloseProgressForm(Thread progressBarThread, LoadingForm progressBarForm)
        {
            if (progressBarThread != null)
            {
                progressBarThread.Abort();
                progressBarForm.SignalClose();
            }
        }

        /// <summary>
        /// Returns a PDF path that is free to write, or null if the user gives up. An unlocked
        /// existing file is deleted and its name reused; a locked one leads to a warning and a save
        /// dialog. A new name that does not exist is accepted at once, while a new name that does
        /// exist goes round the loop again and is deleted if it is not locked.
        /// </summary>
        private string HandleExistingPdfFileOverwrite(string fileName, string statementFolder)
        {
            string checkFileName = fileName;

            bool validated = false;
            while (!validated)
            {

                if (!FileCreator.IsFileLocked(checkFileName))
                {
                    File.Delete(checkFileName);
                    validated = true;
                }
                else
                {
                    OpsManager.WarningMessage(ErrorMsgResource.PdfOverwriteFileAlreadyOpen);

                    // A new dialog is created on each pass; it asks before overwriting and opens
                    // in the statement folder with the PDF filter.
                    SaveFileDialog overWriteFileDialog = new SaveFileDialog();
                    overWriteFileDialog.OverwritePrompt = true;
                    overWriteFileDialog.DefaultExt = FileTypeHelper.GetFileTypeExtension(FileTypeHelper.FileType.PDF);
                    overWriteFileDialog.Filter = FileTypeHelper.GetFileTypeFilterText(FileTypeHelper.FileType.PDF);
                    overWriteFileDialog.InitialDirectory = statementFolder;

                    DialogResult newFileDialogResult = overWriteFileDialog.ShowDialog();
                    if (newFileDialogResult == DialogResult.OK)
                    {
                        checkFileName = overWriteFileDialog.FileName;
                        if (File.Exists(checkFileName))
                        {
                            // loop back again to validate
                        }
                        else
                        {
                            validated = true;
                        }
                    }
                    else
                    {
                        // user cancelled new filename selection
                        // cancel print 
                        validated = true;
                        // A null result tells PrintToPdf to stop; it tests the value with
                        // IsNullOrEmpty.
                        checkFileName = null;
                    }
                }
            }
            return checkFileName;
        }

        /// <summary>
        /// The body is empty, so enabling or disabling refresh has no effect here.
        /// </summary>
        public void EnableRefresh(bool enabled)
        {
        }

        /// <summary>
        /// Reloads data into the statements after confirming that temporary overrides may be lost.
        /// </summary>
        public void Refresh()
        {
            // Prompt if any statements have temporary overrides that will be lost
            bool hasCashFlow = _workbook.StatementBook.OtherCashFlowStatementsWithTemporaryOverrides();
            // The prompt appears when the statements to refresh have temporary overrides or when
            // other cash flow statements do.
            if (_workbook.StatementBook.RefreshStatementsHaveTemporaryOverrides() || hasCashFlow)
            {
                string warnMessage = ErrorMsgResource.TemporaryBalanceOverrideWarning;
                // The cash flow warning is added only when not every statement is being updated.
                if (hasCashFlow && !_workbook.StatementBook.UpdateAllStatements)
                {
                    warnMessage += ErrorMsgResource.CashFlowTemporaryBalanceOverrideWarning;
                }
                warnMessage += ErrorMsgResource.TemporaryBalanceOverrideWarningPrompt;

                // Any answer other than Yes cancels before the busy indicator or status message
                // changes.
                if (MessageBox.Show(warnMessage, ErrorMsgResource.QswStdWarningCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                {
                    return;
                }
            }

            try
            {
                _workbook.DisplayBusyIndicator(true);
                _workbook.SetStatusMessage(StatusMsgResource.RefreshingData);

                // The status returns to Ready and the busy indicator is hidden only when the
                // refresh completes without an exception.
                _workbook.RefreshQBData();
                
                _workbook.SetStatusMessage(StatusMsgResource.Ready);
                _workbook.DisplayBusyIndicator(false);
            }
            catch (QuatalorSdkException sdke)
            {
                // An SDK failure quits the workbook without closing the data connection first.
                _workbook.Quit();
                OpsManager.FatalError(sdke.Message);
            }
            catch (QuatalorException fe)
            {
                // Other Quatalor failures close the data connection before the workbook quits with
                // a fatal message.
                QBDataAccess.CloseConnection();
                _workbook.Quit();
                OpsManager.FatalError(fe.Message);
            }
        }

        /// <summary>
        /// Sets the update-all flag to the requested value for this one refresh and restores the
        /// previous value afterwards.
        /// </summary>
        public void Refresh(bool refeshAllStatements)
        {
            // Prompt for Current Refresh toggle
            bool refreshAllStatements = _workbook.StatementBook.UpdateAllStatements;
            _workbook.StatementBook.UpdateAllStatements = refeshAllStatements;

            Refresh();

            _workbook.StatementBook.UpdateAllStatements = refreshAllStatements;
        }

        public void Rollup()
        {
            // The workbook rolls up whichever rows are currently selected.
            _workbook.RollupSelectedRows();
        }

        public void SeparateAccounts()
        {
            // Do new range row insert statement
            int row = _workbook.ActiveSheet.SelectedRow + 1;
            Collection<string> nonAdHocRowNames = new Collection<string>();
            _workbook.ActiveSheet.SplitOutSelectedAccounts(row, nonAdHocRowNames);
        }

        /// <summary>
        /// Opens the detail report behind the selected cell in the external accounting program.
        /// </summary>
        public void QuickZoom()
        {
            int zoomRow = _workbook.ActiveSheet.SelectedRow;
            int zoomColumn = _workbook.ActiveSheet.SelectedColumn;

            // Does nothing unless the statement says the selected cell can be zoomed.
            if (_workbook.ActiveSheet.Statement.CanQuickZoomCell(zoomRow, zoomColumn))
            {
                _workbook.DisplayBusyIndicator(true);
                StatementModel.Statement statement = _workbook.ActiveSheet.Statement;

                Basis basis = statement.GetQuickZoomBasis();
                DateRange dateRange = statement.GetCellDateRange(zoomRow, zoomColumn);
                FilterNamesCollection classNames = statement.Columns[zoomColumn].ClassNames;
                FilterNamesCollection jobNames = statement.Columns[zoomColumn].JobNames;
                // The filters combine the cell's own date range, the statement's zoom basis and
                // the column's class and job names.
                Filters filters = new Filters(dateRange, basis, classNames, jobNames);

                // may include rollup(and possibly excluded accounts)
                System.Collections.ObjectModel.Collection<string> rowAccountNames = statement.GetRowAccountNames(zoomRow);

                // The report type depends on which account names the row holds.
                GeneralDetailReportType reportType = statement.GetQuickZoomReportType(rowAccountNames);

                if (rowAccountNames.Count > 0) // if all are excluded accounts - do not display qb
                {
                    QBDataAccess.PerformQuickZoom(reportType, filters, rowAccountNames);
                    BringQBToFront();
                }

                // The busy indicator is cleared whether or not a zoom was performed.
                _workbook.DisplayBusyIndicator(false);
            }
        }

        /// <summary>
        /// Takes the first process named qbw32, if any, and shows and activates its main window.
        /// </summary>
        internal static void BringQBToFront()
        {
            Process[] processes = Process.GetProcessesByName("qbw32");
            if (processes.Length > 0)
            {
                IntPtr handle = processes[0].MainWindowHandle;
                NativeMethods.ShowWindow(handle, NativeMethods.SW_SHOW);
                NativeMethods.SetForegroundWindow(handle);
            }
        }

        public void SaveReport()
        {
            // Saves the workbook in place.
            _workbook.Save();
        }
        /// <summary>
        /// Saves the workbook into a new folder named after the chosen file and carries the
        /// attached documents along.
        /// </summary>
        public void SaveAs()
        {
            try
            {
                SaveFileDialog saveAsDialog = new SaveFileDialog();
                // No overwrite prompt is needed because the file is written into a subfolder.
                // Example: choosing C:\Reports\Q1 with the report extension gives the folder
                // C:\Reports\Q1 and the file C:\Reports\Q1\Q1 with that extension; invalid
                // characters are removed from the file name first.
                saveAsDialog.OverwritePrompt = false;
                saveAsDialog.DefaultExt = FileTypeHelper.GetFileTypeExtension(FileTypeHelper.FileType.Report);
                saveAsDialog.Filter = FileTypeHelper.ISWReportFilter;
                saveAsDialog.Title = CommandButtonResource.ToolTipSaveAs;

                DialogResult result = saveAsDialog.ShowDialog();

                if (result == DialogResult.OK)
                {
                    bool networkFolder = false;
                    bool validFolderPath = true;

                    string srcFile = _workbook.FullName;
                    String statementFileName = FilePath.RemoveInvalidCharsFromFileName(Path.GetFileName(saveAsDialog.FileName));
                    String saveFolder = Path.GetDirectoryName(saveAsDialog.FileName);
                    String statementFileNameNoExtension = Path.GetFileNameWithoutExtension(statementFileName);
                    String statementFolder = Path.Combine(saveFolder, statementFileNameNoExtension);
                    statementFileName = Path.Combine(statementFolder, statementFileName);

                    // A folder without the needed permissions gives a warning and blocks the save,
                    // but the network checks still run.
                    if (!FilePath.DoesFolderHavePermissions(saveFolder))
                    {
                        OpsManager.WarningMessage(String.Format(ErrorMsgResource.CustomFolderPermissionError, saveFolder), ErrorMsgResource.CustomFolderErrorCaption);
                        validFolderPath = false;
                    }

                    // On a mapped folder, when the preference asks for network permissions and the
                    // user is not an admin, the save is blocked with a warning.
                    networkFolder = DiagnosticChecks.IsFolderMapped(saveFolder);
                    bool applyNetworkPermissions = Preferences.ReadBool(Preferences.VersionSection, UIPrefsApplyNetworkPermissionsKey, UIPrefsApplyNetworkPermissionsDefault);
                    if (networkFolder)
                    {
                        if (applyNetworkPermissions && !DiagnosticChecks.IsCurrentUserAdmin())
                        {
                            OpsManager.WarningMessage(Quatalor.UI.Properties.MessageBoxText.NetworkFolderNonAdminUserMessage, Quatalor.UI.Properties.MessageBoxText.NetworkFolderNonAdminUserCaption);
                            validFolderPath = false;
                        }
                    }

                    // Documents are copied only after the statement folder has been created.
                    if (validFolderPath && FilePath.CreateStatementFolder(saveFolder, statementFileNameNoExtension))
                    {
                        Collection<string> documents = _workbook.StatementBook.Documents;
                        foreach (string documentName in documents)
                        {
                            // Documents are read from the current workbook's folder; a missing
                            // file is logged and skipped rather than stopping the save.
                            string docFile = Path.Combine(Path.GetDirectoryName(srcFile), documentName);
                            if (File.Exists(docFile))
                            {
                                DocumentActions.AddDocument(docFile, Path.GetDirectoryName(statementFileName), documentName);
                            }
                            else
                            {
                                QuatalorLogger.LogErrorMessage(string.Format("Document {0} doesn't exist during ISW Save As", docFile));
                            }
                        }

                        if (networkFolder)
                        {
                            QuatalorLogger.LogMessage(string.Format("Checking if network fix exists for folder during SaveAs : {0}", statementFileName));
                            // On a mapped folder, the network fix is applied to the new statement
                            // folder only when it is not already there.
                            if (!DiagnosticChecks.DoesNetworkFixExist(Path.GetDirectoryName(statementFileName)))
                            {
                                QuatalorLogger.LogMessage("Applying network fix during SaveAs for folder" + statementFileName);
                                DiagnosticChecks.ApplyNetworkFix(Path.GetDirectoryName(statementFileName));
                            }
                        }

                        // The workbook is saved last, after its documents are in place.
                        _workbook.SaveAs(statementFileName);
                    }
                }
                // The dialog is disposed only when nothing threw before this point.
                saveAsDialog.Dispose();
            }
            catch(ArgumentException ex)
            {
                // Argument and IO errors are wrapped and rethrown to the caller. The
                // QuatalorException clause below does not catch these, because it applies only to
                // the try block.
                throw new QuatalorException(string.Format("Argument exception during SaveAs for file {0}", _workbook.FullName), ex);
            }
            catch (IOException ex)
            {
                throw new QuatalorException(string.Format("IO exception during SaveAs for file {0}", _workbook.FullName), ex);
            }
            catch (QuatalorException quatalorEx)
            {
                // QuatalorExceptions raised inside the try are logged and shown as a save-as
                // failure instead of being passed on.
                QuatalorLogger.LogException(quatalorEx);
                MessageBox.Show(ErrorMsgResource.FileSaveAsFailed);
            }
        }

        /// <summary>
        /// Starts from the book's statement name, or the appearance name when that is empty, and
        /// replaces it with any strictly longer statement name. Example: with a starting name of
        /// length 6 and statements "Cash" and "Balances", the result is "Balances"; equal lengths
        /// keep the earlier name.
        /// </summary>
        private string GetLongestTemplateName(StatementBook book, string appearanceName)
        {
            string longestName = (!string.IsNullOrEmpty(book.StatementName)) ? book.StatementName : appearanceName;

            foreach (StatementModel.Statement statement in book.Statements)
            {
                if (statement.Name.Length > longestName.Length)
                {
                    longestName = statement.Name;
                }
            }
            return longestName;
        }

        public void SaveAsTemplate()
        {
            try
            {
                StatementBook _book = _workbook.StatementBook;

                // default values from current workbook
            string name = _book.StatementName;
                string fileName = null;
                string appearanceName = Resources.DefaultAppearanceName;
                // The longest name only fills the dialog as the suggested template name.
                string templateName = GetLongestTemplateName(_book, appearanceName);
                string groupName = Resources.DefaultReportName;
                bool cancelNewTemplate = false;

                using (TemplateGroupNameDialog templateGroupNameDialog = new TemplateGroupNameDialog(groupName, templateName))
                {
                    // Get new template name
                    DialogResult result = templateGroupNameDialog.ShowDialog();

                    if (result == DialogResult.OK)
                    {// Group Name/Template Name and File Name.
                        // A non-empty name from the dialog replaces the default group name; an
                        // empty one keeps the default.
                        if (!string.IsNullOrEmpty(templateGroupNameDialog.NameField))
                        {
                            groupName = templateGroupNameDialog.NameField;
                        }
                    }
                    else
                    {
                        cancelNewTemplate = true;
                    }
                }

                if (!cancelNewTemplate)
                {
                    // snag some current sheet properties
                    QuatalorWorkbook quatalorZeroData = _workbook as QuatalorWorkbook;
                // Starts as a default stylesheet and is replaced by the current styles when the
                // workbook is a QuatalorWorkbook.
                Stylesheet myStyles = new Stylesheet();
                if (quatalorZeroData != null)
                {
                        // Styles are cached with empty keys before reading, so the saved
                        // appearance matches what is on screen. A workbook that is not a
                        // QuatalorWorkbook saves a default stylesheet.
                        quatalorZeroData.CacheCurrentStyles(string.Empty, string.Empty);
                        myStyles = quatalorZeroData.GetCurrentStyles();
                    }

                    // update custom templates xml
                    CustomTemplateFileAccess _customTemplateFileAccess = new CustomTemplateFileAccess();
                    // The group name serves as the description, the default template name and the
                    // source of the file names.
                    string defaultTemplateName = groupName;
                    string templateDesc = groupName;
                    // Example: if the helper returns MyGroup.tmp, the .xml step gives MyGroup.xml,
                    // name becomes MyGroup, and fileName becomes MyGroup with the statement
                    // extension.
                    fileName = UI.TemplateHelper.GetCustomTemplateFileName(groupName);
                    fileName = Path.ChangeExtension(fileName, ".xml");
                    name = Path.GetFileNameWithoutExtension(fileName);
                    fileName = Path.ChangeExtension(fileName, FileTypeHelper.GetFileTypeExtension(FileTypeHelper.FileType.Statement));
                string customGroupName = Resources.TemplateGroupReportGroup; // common option for both of these

                    // Nothing is written to disk unless the template is first added to the custom
                    // template list.
                    if (_customTemplateFileAccess.AddTemplate(customGroupName, fileName, templateDesc, defaultTemplateName, StatementTypes.WorksheetTemplates))
                    {
                        // Each saved template gets its own folder named after the template in the
                        // custom template location.
                        string templateFolder = Path.Combine(FilePath.CustomTemplateFolderLocation(false), name);

                        // add some info about the concurrent appearance, name, type.  Temporarily store in First Element
                        NewMultiStatementData _newMultiStatementData = new NewMultiStatementData();
                        _newMultiStatementData.StatementBasis = _book.ReportBasis;
                        _newMultiStatementData.StatementClassFilter = _book.ClassFilter;
                        _newMultiStatementData.StatementDateRange = _book.ReportDateRange;
                        _newMultiStatementData.StatementFileLocation = templateFolder;
                        _newMultiStatementData.StatementName = name;

                        // save the appearance data.  
                        string appearanceFileName = Path.Combine(_newMultiStatementData.StatementFileLocation, _newMultiStatementData.StatementName + appearanceName);
                        // Example: with name MyGroup and appearance name A, the appearance file is
                        // MyGroupA in the template folder, with the template extension.
                        appearanceFileName = Path.ChangeExtension(appearanceFileName, FileTypeHelper.GetFileTypeExtension(FileTypeHelper.FileType.Template));
                        myStyles.Save(appearanceFileName);
                        _newMultiStatementData.StatementAppearanceLocation = appearanceFileName;

                        try
                        {
                            foreach (StatementModel.Statement statement in _book.Statements)
                            {
                                NewStatementData myStatementData = new NewStatementData();
                                myStatementData.Basis = _newMultiStatementData.StatementBasis;
                                myStatementData.ClassFilter = _newMultiStatementData.StatementClassFilter;
                                myStatementData.DateRange = _newMultiStatementData.StatementDateRange;
                                myStatementData.StatementType = statement.StatementTypes;

                                myStatementData.TemplateFileName = Path.Combine(statement.Name, FileTypeHelper.GetFileTypeExtension(FileTypeHelper.FileType.Statement));

                                myStatementData.TemplateLocation = _newMultiStatementData.StatementFileLocation;
                            // The display name combines the template name and the statement name
                            // through a resource format using the current culture.
                            myStatementData.TemplateName = String.Format(CultureInfo.CurrentCulture, Resources.NameFormat, _newMultiStatementData.StatementName, statement.Name);

                                string fileNameStat = UI.TemplateHelper.GetCustomTemplateFileName(myStatementData.TemplateName);
                                fileNameStat = Path.ChangeExtension(fileNameStat, FileTypeHelper.GetFileTypeExtension(FileTypeHelper.FileType.Statement));
                                fileNameStat = Path.Combine(_newMultiStatementData.StatementFileLocation, fileNameStat);
                                // Each statement is saved as its own template file in the template
                                // folder, and that full path is recorded for the entry.
                                statement.SaveAsTemplate(fileNameStat, Path.GetFileNameWithoutExtension(fileNameStat));
                                myStatementData.TemplateFileName = fileNameStat;

                                _newMultiStatementData.NewStatementDataList.Add(myStatementData);
                            }

                            // next add in any attached documents - this is best shown as a folder/title select of only one custom template file for the current workbook, 
                            // but attached docs get entered like they are additional statements.  
                            foreach (String document in _book.Documents)
                            {
                                // A document name with no extension is given the Word template
                                // extension before it is looked up.
                                string documentName = (Path.HasExtension(document)) ? document : Path.ChangeExtension(document, FileTypeHelper.GetFileTypeExtension(FileTypeHelper.FileType.WordTemplate));
                                string documentBaseTemplate = Path.Combine(FilePath.DefaultTemplateFolder, documentName);
                                string documentCustomTemplate = Path.Combine(FilePath.CustomTemplateFolderLocation(false), documentName);
                                string baseFolder = string.Empty;

                                // The default template folder is checked before the custom folder;
                                // a document found in neither is left out of the template.
                                if (File.Exists(documentBaseTemplate))
                                {
                                    baseFolder = FilePath.DefaultTemplateFolder;
                                }
                                else if (File.Exists(documentCustomTemplate))
                                {
                                    baseFolder = FilePath.CustomTemplateFolderLocation(false);
                                }

                                if (!String.IsNullOrEmpty(baseFolder))
                                {
                                    NewStatementData myStatementData = new NewStatementData();
                                    myStatementData.StatementType = StatementTypes.DocumentTemplates;
                                    myStatementData.TemplateFileName = documentName; 
                                    myStatementData.TemplateLocation = baseFolder;
                                    myStatementData.TemplateName = Path.GetFileNameWithoutExtension(document);

                                    _newMultiStatementData.NewStatementDataList.Add(myStatementData);
                                }
                            }

                            // save the combined data
                            string templateFileName = _newMultiStatementData.StatementFileLocation;
                            // Changing the folder path's extension yields a sibling file; for
                            // example ...\Custom\MyGroup becomes ...\Custom\MyGroup.xml.
                            templateFileName = Path.ChangeExtension(templateFileName, ".xml");
                            NewMultiStatementData.Write(templateFileName, _newMultiStatementData);


                        }
                        catch (PathTooLongException pathEx)
                        {
                            // A path that is too long is logged and reported to the user.
                            QuatalorLogger.LogException(pathEx);
                            // show general message that the template file path name is too long 
                            OpsManager.Error(Resources.PathTooLongMessage, Resources.CaptionError);
                        }
                        catch (Exception ex)
                        {
                            // Other failures are only logged; the template list entry and any
                            // files already saved stay in place.
                            QuatalorLogger.LogException(ex);
                        }

                    }
                }
            }
            catch(ArgumentException aex)
            {
                // ArgumentException and InvalidOperationException from anywhere in the method are
                // wrapped and passed to the caller.
                throw new QuatalorException("Error while saving template", aex);
            }
            catch (InvalidOperationException ioe)
            {
                throw new QuatalorException("Error while saving template", ioe);
            }
        }

        public void SaveCopyAsExcel()
        {
            try
            {
                // Shows Save auto-defaults to .iie, but we don't want that for .xls
                System.Windows.Forms.SaveFileDialog saveAsDialog = new System.Windows.Forms.SaveFileDialog();
                saveAsDialog.DefaultExt = FileTypeHelper.GetFileTypeExtension(FileTypeHelper.FileType.Excel);
                saveAsDialog.Filter = FileTypeHelper.GetFileTypeFilterText(FileTypeHelper.FileType.Excel);
                saveAsDialog.Title = CommandButtonResource.CustomMenuCaptionSaveCopyAsExcel;

                DialogResult result = saveAsDialog.ShowDialog();

                if (result == DialogResult.OK)
                {
                    // Only the saved copy has the customization removed; the open workbook keeps
                    // it.
                    _workbook.SaveCopyWithoutRestrictionAs(saveAsDialog.FileName);
                    AppManifestWrapper.RemoveQuatalorCustomization(saveAsDialog.FileName);
                }
                saveAsDialog.Dispose();
            }
            catch (QuatalorException)
            {
                // Only QuatalorExceptions give the failure message; other exceptions reach the
                // caller.
                System.Windows.Forms.MessageBox.Show(ErrorMsgResource.FileSaveCopyAsExcelFailed);
            }
        }

        public void ShowActionPane()
        {
            // The workbook shows its action pane.
            _workbook.DisplayActionPane(true);
        }

        public void HideActionPane()
        {
            _workbook.DisplayActionPane(false);
        }

        public void ShowAllAccountsWindow()
        {
            // The workbook shows its list of all accounts.
            _workbook.DisplayAccountList();
        }

        public void ShowCommunity()
        {
            // Each of these link commands hands a resource string to the shell, which opens it
            // with the default handler.
            System.Diagnostics.Process.Start(CommandButtonResource.IswCommunityLink);
        }

        public void ShowFAQs()
        {
            System.Diagnostics.Process.Start(CommandButtonResource.QswFAQLink);
        }

        public void ShowHelp()
        {
            // Opens the help system at the "Overview" topic.
            QuatalorHelp.TopicHelp("Overview");
        }

        public void ShowSupport()
        {
            System.Diagnostics.Process.Start(CommandButtonResource.QswSupportLink);
        }

        public void ShowTutorials()
        {
            System.Diagnostics.Process.Start(CommandButtonResource.QswTutorialsLink);
        }

        public void ShowHelpVideo()
        {
            System.Diagnostics.Process.Start(CommandButtonResource.QswHelpVideoLink);
        }
        #endregion

        #region event handlers

        /// <summary>
        /// event handler for when a statement is applied from the designer
        /// </summary>
        private void DesignerForm_StatementApplied(object sender, AppliedStatementArgs e)
        {
            // Lets pending window messages run before the workbook is changed while the designer
            // is still open.
            Application.DoEvents();
            if (e.StatementToApply != null)
            {
                // The statement arrives as a general object and is cast to a Statement before the
                // workbook is reset with it; a null statement or appearance is skipped.
                StatementModel.Statement statement = (StatementModel.Statement)e.StatementToApply;
                _workbook.ResetStatement(statement);
            }
            if (e.AppearanceToApply != null)
            {
                _workbook.ApplyStylesheet(e.AppearanceToApply);
            }
        }

        #endregion

        /// <summary>
        /// Preference key and default read by SaveAs to decide whether network permissions are
        /// required.
        /// </summary>
        private static readonly string UIPrefsApplyNetworkPermissionsKey = PreferenceInfo.UIPrefsApplyNetworkPermissionsKey;
        private static readonly string UIPrefsApplyNetworkPermissionsDefault = PreferenceInfo.UIPrefsApplyNetworkPermissionsDefault;
    }
}
