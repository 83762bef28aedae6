// The commands of the add-in's ribbon, toolbar and menu: each button calls a FsdButtonHandler static, which hands the
// command to the workbook's IButtonResponse (set when the workbook starts).
using System;
using Fsd.Common;
using StatementModel;

namespace Fsd.UI
{
    /// <summary>What the workbook does for each command.</summary>
    public interface IButtonResponse
    {
        /// <summary>
        /// FsdButtonHandler maps its buttons onto these members through Run; InsertClientInfo is
        /// instead called by the OK button of InsertClientInfoDialog.
        /// </summary>
        void AddNewStatement();
        void DeleteStatement();
        void BringBackOneTimeMessages();
        void CreateReport();
        void AddSupportingDocumentsFromTemplate();
        void AddSupportingDocumentsFromComputer();
        void EditAppearances();
        void EditAccountantInfo();
        void EditPreferencesInfo();
        void EditReportPreferencesInfo();
        void EditHeadersAndFooters();
        void ImportQuatalorFiles();
        void ImportIsw2009Files();
        void DownloadQuatalorConversionTool();
        /// <summary>
        /// fields holds the labels ticked in the accountant picker, such as "Zip" or "Federal EIN",
        /// not the preference keys that AccountantInfoForm stores the values under.
        /// </summary>
        void InsertAccountantInfo(string[] fields);
        void InsertBasis();
        void InsertClientInfo(string[] fields);
        void ShowClientInfo();
        void SetZeroBalanceRowVisibility(bool visible, bool activeSheetOnly);
        void InsertRows(RowType rowType);
        void InsertColumns(ColumnType columnType);
        void DeleteRows();
        void DeleteColumns();
        void FormatStatementDate();
        void InsertFormattedStatementDate();
        void InsertStatementDate();
        void InsertStatementFromDate();
        void InsertStatementToDate();
        void ManageDocuments();
        void ManageTemplates();
        void OpenDesigner();
        void OpenReport();
        void PrintToPdf();
        void EnableRefresh(bool enabled);
        void Refresh();
        /// <summary>
        /// RecalculateClick forwards its refreshAllStatements flag to this overload; the
        /// parameterless Refresh is a separate member that implementers must also supply.
        /// </summary>
        void Refresh(bool refeshAllStatements);
        void Rollup();
        void SeparateAccounts();
        void QuickZoom();
        void SaveReport();
        void SaveAs();
        void SaveAsTemplate();
        void SaveCopyAsExcel();
        void ShowActionPane();
        void HideActionPane();
        void ShowAllAccountsWindow();
        void ShowCommunity();
        void ShowFAQs();
        void ShowHelp();
        void ShowSupport();
        void ShowTutorials();
        void ShowHelpVideo();
    }

    /// <summary>
    /// Static entry points that the buttons call. Most forward one command to ButtonResponse
    /// through Run. The preference switches and About act on their own, and the accountant picker
    /// shows a dialog before it forwards.
    /// </summary>
    public static class FsdButtonHandler
    {
        // The preference keys of the one-time messages.
        public const string ShowAccountsMovedKey = "ShowAccountsMoved";
        public const string ShowAccountsChangedKey = "ShowAccountsChanged";
        public const string ShowAccountsDeletedKey = "ShowAccountsDeleted";
        public const string ShowIncompatibleAccountsKey = "ShowIncompatibleAccounts";
        public const string ShowStyleChangesNotSavedWarningKey = "ShowStyleChangesNotSavedWarning";

        /// <summary>The workbook's response to the commands (the workbook sets it when it starts).</summary>
        public static IButtonResponse ButtonResponse { get; set; }

        /// <summary>
        /// Calls command on the workbook's response. While ButtonResponse is still null, before the
        /// workbook has set it, the command is dropped without an error, so a click before start-up
        /// does nothing.
        /// </summary>
        private static void Run(Action<IButtonResponse> command)
        {
            if (ButtonResponse != null)
            {
                command(ButtonResponse);
            }
        }

        /// <summary>Turns the statement one-time messages on or off for every workbook.</summary>
        public static void EnableStatementOneTimeMessages(bool enabled)
        {
            // Covers six keys: the four statement keys above and the two basis messages from
            // PreferenceInfo. ShowStyleChangesNotSavedWarningKey is left out, so this switch and
            // EnableStylesOneTimeMessages act independently.
            foreach (string key in new[] { ShowAccountsMovedKey, ShowAccountsChangedKey, ShowAccountsDeletedKey, ShowIncompatibleAccountsKey,
                PreferenceInfo.ShowBasisChangedMessageKey, PreferenceInfo.ShowDifferentBasisUsedMessageKey })
            {
                // The same value goes to every key; for example, enabled = true writes true to all
                // six, so each message is shown again.
                Fsd.Common.Preferences.WriteBool(Fsd.Common.Preferences.VersionSection, key, enabled);
            }
        }

        /// <summary>Turns the appearance one-time messages on or off.</summary>
        public static void EnableStylesOneTimeMessages(bool enabled)
        {
            Fsd.Common.Preferences.WriteBool(Fsd.Common.Preferences.VersionSection, ShowStyleChangesNotSavedWarningKey, enabled);
        }

        /// <summary>
        /// Each one-line handler below passes one IButtonResponse member to Run. Handler and member
        /// names differ in several places (NewReportClick runs CreateReport, Preferences runs
        /// EditPreferencesInfo, DownloadFsdConversionTool and ImportFsdFiles use another stem), so
        /// match them by the lambda, not the name.
        /// </summary>
        public static void NewReportClick() { Run(r => r.CreateReport()); }
        public static void OpenReportClick() { Run(r => r.OpenReport()); }
        public static void SaveReportClick() { Run(r => r.SaveReport()); }
        public static void SaveAsClick() { Run(r => r.SaveAs()); }
        public static void SaveAsTemplateClick() { Run(r => r.SaveAsTemplate()); }
        public static void SaveCopyAsExcelClick() { Run(r => r.SaveCopyAsExcel()); }
        public static void AddNewStatementClick() { Run(r => r.AddNewStatement()); }
        public static void DeleteStatementClick() { Run(r => r.DeleteStatement()); }
        public static void AccountantInformationClick() { Run(r => r.EditAccountantInfo()); }
        public static void AddSupportingDocumentsFromComputer() { Run(r => r.AddSupportingDocumentsFromComputer()); }
        public static void AddSupportingDocumentsFromTemplate() { Run(r => r.AddSupportingDocumentsFromTemplate()); }
        public static void DeleteColumns() { Run(r => r.DeleteColumns()); }
        public static void DeleteRows() { Run(r => r.DeleteRows()); }
        public static void DownloadFsdConversionTool() { Run(r => r.DownloadQuatalorConversionTool()); }
        public static void EditHeadersAndFooters() { Run(r => r.EditHeadersAndFooters()); }
        public static void EditStylesClick() { Run(r => r.EditAppearances()); }
        public static void FormatStatementDate() { Run(r => r.FormatStatementDate()); }
        public static void HideActionPane() { Run(r => r.HideActionPane()); }
        public static void ShowActionPaneClick() { Run(r => r.ShowActionPane()); }
        public static void ImportFsdFiles() { Run(r => r.ImportQuatalorFiles()); }
        public static void ImportIsw2009Files() { Run(r => r.ImportIsw2009Files()); }
        public static void InsertBasisFieldClick() { Run(r => r.InsertBasis()); }
        public static void InsertFormattedStatementDate() { Run(r => r.InsertFormattedStatementDate()); }
        public static void InsertStatementDate() { Run(r => r.InsertStatementDate()); }
        public static void InsertStatementFromDate() { Run(r => r.InsertStatementFromDate()); }
        public static void InsertStatementToDate() { Run(r => r.InsertStatementToDate()); }
        public static void ManageDocuments() { Run(r => r.ManageDocuments()); }
        public static void ManageTemplates() { Run(r => r.ManageTemplates()); }
        public static void OpenDesignerClick() { Run(r => r.OpenDesigner()); }
        public static void PDFPrintingClick() { Run(r => r.PrintToPdf()); }
        public static void Preferences() { Run(r => r.EditPreferencesInfo()); }
        public static void ReportPreferences() { Run(r => r.EditReportPreferencesInfo()); }
        public static void QuickZoomClick() { Run(r => r.QuickZoom()); }
        /// <summary>
        /// The flag passes straight through to Refresh(bool); no handler here reaches the
        /// parameterless Refresh.
        /// </summary>
        public static void RecalculateClick(bool refreshAllStatements) { Run(r => r.Refresh(refreshAllStatements)); }
        public static void RollupClick() { Run(r => r.Rollup()); }
        public static void SeparateAccountsClick() { Run(r => r.SeparateAccounts()); }
        public static void ShowAllAccountsWindow() { Run(r => r.ShowAllAccountsWindow()); }
        public static void ShowCommunity() { Run(r => r.ShowCommunity()); }
        public static void ShowFAQs() { Run(r => r.ShowFAQs()); }
        public static void ShowHelp() { Run(r => r.ShowHelp()); }
        public static void ShowHelpVideo() { Run(r => r.ShowHelpVideo()); }
        public static void ShowSupport() { Run(r => r.ShowSupport()); }
        public static void ShowTutorials() { Run(r => r.ShowTutorials()); }
        public static void ShowInsertClientInfoClick() { Run(r => r.ShowClientInfo()); }
        /// <summary>
        /// Shows the product name from ProductInfo, a space, and the four-part version of the
        /// assembly holding FsdButtonHandler (this UI library, not the host). The product name is
        /// also the caption. It does not go through Run, so it works before ButtonResponse is set.
        /// </summary>
        public static void AboutClick()
        {
            System.Windows.Forms.MessageBox.Show(ProductInfo.ProductNameWithoutIntuit + " " + typeof(FsdButtonHandler).Assembly.GetName().Version, ProductInfo.ProductNameWithoutIntuit);
        }

        /// <summary>Lets the user pick accountant fields and inserts them as a name formula.</summary>
        public static void ShowInsertAccountantInfoClick()
        {
            // These labels match the Labels array of AccountantInfoForm one for one. The list is
            // fixed here and is not read from the preference store.
            using (var picker = new FieldPickerDialog("Accountant Information", new[] { "Firm Name", "Name", "Initials", "Address1", "Address2", "City", "State", "Zip", "Phone", "Fax", "Email", "Website", "Federal EIN" }))
            {
                // Cancel or closing the window skips the insert. OK with nothing ticked still runs
                // it, with an empty array.
                if (picker.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Run executes synchronously inside the using block, so SelectedFields is read
                    // before the picker is disposed.
                    Run(r => r.InsertAccountantInfo(picker.SelectedFields));
                }
            }
        }

        // Rows
        public static void InsertBlankRows() { Run(r => r.InsertRows(RowType.Text)); }
        /// <summary>
        /// The row buttons map onto RowType values whose names differ: blank rows are Text, primary
        /// captions SectionHeader, secondary captions GroupHeader, and group totals GroupFooter,
        /// while group subtotals are GroupSubtotal.
        /// </summary>
        public static void InsertPrimaryCaptionRows() { Run(r => r.InsertRows(RowType.SectionHeader)); }
        public static void InsertSecondaryCaptionRows() { Run(r => r.InsertRows(RowType.GroupHeader)); }
        public static void InsertColumnHeaderRows() { Run(r => r.InsertRows(RowType.ColumnHeader)); }
        public static void InsertAccountRows() { Run(r => r.InsertRows(RowType.Account)); }
        public static void InsertGroupSubtotalRows() { Run(r => r.InsertRows(RowType.GroupSubtotal)); }
        public static void InsertGroupTotalRows() { Run(r => r.InsertRows(RowType.GroupFooter)); }
        public static void InsertSubtotalRows() { Run(r => r.InsertRows(RowType.Subtotal)); }
        public static void InsertTotalRows() { Run(r => r.InsertRows(RowType.Total)); }

        // Columns
        public static void InsertBlankColumns() { Run(r => r.InsertColumns(ColumnType.Blank)); }
        /// <summary>
        /// Account columns are inserted as ColumnType.Amount; percent of budget is BudgetPercentage
        /// and percent of whole is Percentage.
        /// </summary>
        public static void InsertAccountsColumns() { Run(r => r.InsertColumns(ColumnType.Amount)); }
        public static void InsertAccountNumberColumns() { Run(r => r.InsertColumns(ColumnType.AccountNumber)); }
        public static void InsertTotalColumns() { Run(r => r.InsertColumns(ColumnType.Total)); }
        public static void InsertRowTotalColumns() { Run(r => r.InsertColumns(ColumnType.RowTotal)); }
        public static void InsertPercentOfBudgetColumns() { Run(r => r.InsertColumns(ColumnType.BudgetPercentage)); }
        public static void InsertPercentOfWholeColumns() { Run(r => r.InsertColumns(ColumnType.Percentage)); }
        /// <summary>
        /// Passes ColumnType.Amount, the same value as InsertAccountsColumns, so both buttons
        /// insert the same column type. The actual and budget variants below pass Actual and
        /// Budget.
        /// </summary>
        public static void InsertFenriVexDataColumns() { Run(r => r.InsertColumns(ColumnType.Amount)); }
        public static void InsertFenriVexDataActualColumns() { Run(r => r.InsertColumns(ColumnType.Actual)); }
        public static void InsertFenriVexDataBudgetColumns() { Run(r => r.InsertColumns(ColumnType.Budget)); }
        public static void InsertVarianceColumns() { Run(r => r.InsertColumns(ColumnType.Variance)); }
    }

    /// <summary>A list of fields to tick.</summary>
    public class FieldPickerDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// The list fills the form, and each label passed to the constructor becomes one unticked
        /// item.
        /// </summary>
        private readonly System.Windows.Forms.CheckedListBox _fields = new System.Windows.Forms.CheckedListBox { Dock = System.Windows.Forms.DockStyle.Fill };

        public FieldPickerDialog(string caption, string[] fields)
        {
            Text = caption;
            // Items appear in the order of the fields array.
            _fields.Items.AddRange(fields);
            // The button sets DialogResult.OK, which ends a modal ShowDialog. There is no Cancel
            // button, so closing the window is the only way out without OK.
            var ok = new System.Windows.Forms.Button { Text = "OK", DialogResult = System.Windows.Forms.DialogResult.OK, Dock = System.Windows.Forms.DockStyle.Bottom };
            // The list is added before the button. Docking works from the last-added control back,
            // so the button takes the bottom strip first and the list fills what is left.
            Controls.Add(_fields);
            Controls.Add(ok);
            AcceptButton = ok;
        }

        public string[] SelectedFields
        {
            get
            {
                // Sized to the ticked count, so nothing ticked gives an empty array rather than
                // null.
                var selected = new string[_fields.CheckedItems.Count];
                // Copies the ticked items, which are the label strings passed in, into the array.
                // Each read builds a new array.
                _fields.CheckedItems.CopyTo(selected, 0);
                return selected;
            }
        }
    }
}
