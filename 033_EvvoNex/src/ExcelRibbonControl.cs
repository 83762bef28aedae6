/*
 * Keeps the Excel ribbon in step with one workbook and its active sheet, and forwards button
 * clicks to the static FsdButtonHandler. Assigning Workbook detaches every handler on the old
 * workbook, sheet and statement, then hooks the new ones. Sheet changes, workbook activation, row
 * selection, quick-zoom changes and insertable-column changes all lead to SetRibbonState, which
 * turns the statement-dependent controls on or off. Each rebind removes the current sheet before
 * adding the next one, so only one sheet's events can reach the ribbon. When the workbook is
 * deactivated, all of its subscriptions are dropped.
 */
using System;
using Fsd.Common;
using EvvoNex.Properties;
using Fsd.UI;
using Microsoft.Office.Core;
using Microsoft.Office.Tools.Ribbon;
using StatementModel;
using StatementModel.Events;
using StatementModel.Interfaces;

namespace EvvoNex 
{
	public partial class ExcelRibbonControl
	{
        /// <summary>
        /// Workbook whose events are hooked. It is null before the first assignment and after
        /// WorkbookDeactivated fires, so the Workbook getter can return null even after a non-null
        /// value was set.
        /// </summary>
        private IWorkbook _workbook;
        /// <summary>
        /// The single sheet whose events are hooked and whose Statement and selection decide which
        /// controls are enabled. It is null when no sheet is attached.
        /// </summary>
        private ISheet _worksheet;

        /// <summary>
        /// The setter always removes before it adds, so assigning the same workbook twice rebinds
        /// it without stacking duplicate handlers. Assigning null only detaches.
        /// </summary>
        public IWorkbook Workbook
        {
            get { return _workbook; }
            set
            {
                RemoveWorkbook();
                AddWorkbook(value);
            }
        }

        /// <summary>
        /// Sets no state at load. Controls keep their designer state until a workbook or sheet is
        /// attached, or until RemoveWorksheet disables them.
        /// </summary>
        private void ExcelRibbonControl_Load(object sender, RibbonUIEventArgs e)
        {

        }

        /// <summary>
        /// Expects RemoveWorkbook to have run first, as the Workbook setter does. Calling it
        /// directly would leave the previous workbook's handlers attached. A null workbook is
        /// stored as is and nothing is hooked.
        /// </summary>
        private void AddWorkbook(IWorkbook workbook)
        {
            _workbook = workbook;
            if (_workbook != null)
            {
                _workbook.WorkbookActivated += Workbook_WorkbookActivated;
                _workbook.WorkbookDeactivated += Workbook_WorkbookDeactivated;
                _workbook.SelectedSheetChanged += Workbook_SelectedSheetChanged;

                // Attaching the active sheet also computes the initial ribbon state. If
                // ActiveSheet is null, the statement controls end up disabled.
                AddWorksheet(_workbook.ActiveSheet);
            }
        }

        /// <summary>
        /// SetRibbonState runs before the null check, so attaching a null sheet still disables the
        /// statement controls. Only the Statement present at attach time gets the
        /// InsertableColumnListChanged handler.
        /// </summary>
        private void AddWorksheet(ISheet worksheet)
        {
            _worksheet = worksheet;
            SetRibbonState(_worksheet);
            if (_worksheet != null)
            {
                _worksheet.RowSelectionChanged += Worksheet_RowSelectionChanged;
                _worksheet.QuickZoomStateChanged += Worksheet_QuickZoomStateChanged;
                if (_worksheet.Statement != null)
                {
                    _worksheet.Statement.InsertableColumnListChanged += Statement_InsertableColumnListChanged;
                }
            }
        }

        /// <summary>
        /// Safe to call when nothing is attached. Removing the sheet also disables the statement
        /// controls, but only if a sheet was attached.
        /// </summary>
        private void RemoveWorkbook()
        {
            if (_workbook != null)
            {
                _workbook.WorkbookActivated -= Workbook_WorkbookActivated;
                _workbook.WorkbookDeactivated -= Workbook_WorkbookDeactivated;
                _workbook.SelectedSheetChanged -= Workbook_SelectedSheetChanged;
            }
            RemoveWorksheet();
            _workbook = null;
        }
        /// <summary>
        /// Does nothing when no sheet is attached. Otherwise it unhooks the sheet and its current
        /// Statement, then disables the controls before clearing the field. This keeps a detached
        /// sheet from changing the ribbon.
        /// </summary>
        private void RemoveWorksheet()
        {
            if (_worksheet != null)
            {
                _worksheet.RowSelectionChanged -= Worksheet_RowSelectionChanged;
                _worksheet.QuickZoomStateChanged -= Worksheet_QuickZoomStateChanged;
                if (_worksheet.Statement != null)
                {
                    _worksheet.Statement.InsertableColumnListChanged -= Statement_InsertableColumnListChanged;
                }
                SetRibbonState(null);
                _worksheet = null;
            }
        }

        /// <summary>
        /// Any change to which column types can be inserted recomputes the full ribbon state,
        /// including the insert-column sub-buttons.
        /// </summary>
        private void Statement_InsertableColumnListChanged(object sender, EventArgs e)
        {
            SetRibbonState(_worksheet);
        }

        /// <summary>
        /// A quick-zoom state change can change whether the selected cell can be zoomed, so the
        /// full state is recomputed.
        /// </summary>
        private void Worksheet_QuickZoomStateChanged(object sender, QuickZoomEventArgs e)
        {
            SetRibbonState(_worksheet);
        }

        /// <summary>
        /// The selected row decides QuickZoom and whether Combine/Separate are enabled, so every
        /// selection change recomputes the state.
        /// </summary>
        private void Worksheet_RowSelectionChanged(object sender, RowEventArgs e)
        {
            SetRibbonState(_worksheet);
        }

        /// <summary>
        /// The old sheet is detached first so its later events cannot overwrite state computed for
        /// the new sheet. The new sheet is taken from the event args.
        /// </summary>
        private void Workbook_SelectedSheetChanged(object sender, SheetEventArgs e)
        {
            RemoveWorksheet();
            AddWorksheet(e.Sheet);
        }

        /// <summary>
        /// Rebinds to whichever sheet is active at the moment the workbook is activated, replacing
        /// any sheet attached earlier.
        /// </summary>
        private void Workbook_WorkbookActivated(object sender, EventArgs e)
        {
            RemoveWorksheet();
            AddWorksheet(_workbook.ActiveSheet);
        }

        /// <summary>
        /// Drops the workbook and its sheet, including the WorkbookActivated handler. This workbook
        /// will not rebind itself on a later activation unless the Workbook setter is called again.
        /// </summary>
        private void Workbook_WorkbookDeactivated(object sender, EventArgs e)
        {
            RemoveWorkbook();
        }

        /// <summary>
        /// Controls are enabled only when a sheet is attached and that sheet holds a Statement. The
        /// ten controls are first set to true together, then QuickZoom and Combine/Separate are
        /// narrowed for the selected cell, and the insert-column sub-buttons are set from the
        /// statement.
        /// </summary>
        private void SetRibbonState(ISheet worksheet)
        {
            if (worksheet != null && worksheet.Statement != null)
            {
                // A chained assignment, evaluated right to left, so all ten controls receive true.
                // The lines after it override some of them.
                RefreshCurrentStatementButton.Enabled = 
                InsertRowsSplitButton.Enabled = 
                InsertColumnsSplitButton.Enabled = 
                DeleteSplitButton.Enabled = 
                EditHeaderFooterButton.Enabled = 
                FormatStatementDateButton.Enabled = 
                CombineAccountsButton.Enabled = 
                SeparateAccountsButton.Enabled = 
                ShowAllAccountsButton.Enabled = 
                QuickZoomButton.Enabled = 
                    true;
                // Only the sub-buttons inside the insert-columns drop-down are refined. The split
                // button itself stays enabled.
                SetInsertColumnState(worksheet);
                // Replaces the true set above. Quick zoom stays enabled only if the statement
                // accepts the selected row and column.
                QuickZoomButton.Enabled = worksheet.Statement.CanQuickZoomCell(worksheet.SelectedRow, worksheet.SelectedColumn);
                // The lookup can return null, for example when the selection is not on a statement
                // row, and the next line treats null as "not an account row".
                Row rowAtPoint = worksheet.Statement.Rows.GetRowAt(worksheet.SelectedRow);
                // Combine and Separate share one value. If the selected row is an Account row,
                // both are enabled. If it is a total or caption row, or the lookup returned null,
                // both are disabled.
                CombineAccountsButton.Enabled = SeparateAccountsButton.Enabled = ((rowAtPoint != null) && (rowAtPoint.RowType == RowType.Account));
            }
            else
            {
                // With no statement, all ten controls are disabled. The insert-column sub-buttons
                // keep their last state but cannot be reached while their parent split button is
                // disabled.
                RefreshCurrentStatementButton.Enabled = 
                InsertRowsSplitButton.Enabled = 
                InsertColumnsSplitButton.Enabled = 
                DeleteSplitButton.Enabled = 
                EditHeaderFooterButton.Enabled = 
                FormatStatementDateButton.Enabled = 
                CombineAccountsButton.Enabled =
                SeparateAccountsButton.Enabled = 
                ShowAllAccountsButton.Enabled = 
                QuickZoomButton.Enabled = 
                    false;
            }
        }

        /// <summary>
        /// Enables sub-buttons according to the statement's InsertableColumnTypes. The account
        /// column and data column buttons both check Amount, so they are always enabled or disabled
        /// together. The blank, account-number, variance, percent-of-whole, summary and grand-total
        /// buttons are not changed here.
        /// </summary>
        private void SetInsertColumnState(ISheet worksheet)
        {
            InsertAccountColumnButton.Enabled = worksheet.Statement.InsertableColumnTypes.Contains(ColumnType.Amount);
            InsertBudgetPercentColumnButton.Enabled = worksheet.Statement.InsertableColumnTypes.Contains(ColumnType.BudgetPercentage);
            InsertFenriVexDataActualColumnButton.Enabled = worksheet.Statement.InsertableColumnTypes.Contains(ColumnType.Actual);
            InsertFenriVexDataBudgetColumnButton.Enabled = worksheet.Statement.InsertableColumnTypes.Contains(ColumnType.Budget);
            InsertFenriVexDataColumnButton.Enabled = worksheet.Statement.InsertableColumnTypes.Contains(ColumnType.Amount);
        }

	    #region button code
	    /// <summary>
	    /// Each click handler in this region only forwards to a static FsdButtonHandler method and
	    /// keeps no state. Within this class, the enabled flags set above are the only gate on
	    /// which actions can run.
	    /// </summary>
	    private void NewButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.NewReportClick();
        }

        private void OpenButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.OpenReportClick();
        }

        private void SaveButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.SaveReportClick();
        }

        /// <summary>
        /// The designer wires SaveAsQswReportButton to this handler, and it performs the general
        /// Save As action.
        /// </summary>
        private void SaveAsIswReportButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.SaveAsClick();
        }

        private void SaveAsExcelWorkBookButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.SaveCopyAsExcelClick();
        }

        private void SaveAsStatementTemplateButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.SaveAsTemplateClick();
        }

        /// <summary>
        /// Inserts a blank row, the first item of the insert-rows drop-down, above its separator.
        /// </summary>
        private void InsertBlankRowButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.InsertBlankRows();
        }

        private void InsertAccountRowButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.InsertAccountRows();
        }

        /// <summary>
        /// The designer wires InsertTotal1RowButton here, so "Total1" runs the plain total-row
        /// insert.
        /// </summary>
        private void InsertTotalRowButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.InsertTotalRows();
        }
        
        /// <summary>
        /// The designer wires InsertTotal3RowButton here, so "Total3" inserts group totals.
        /// </summary>
        private void InsertGroupTotalRowButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.InsertGroupTotalRows();
        }

        private void InsertPrimaryCaptionRowButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.InsertPrimaryCaptionRows();
        }

        private void InsertSecondaryCaptionRowButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.InsertSecondaryCaptionRows();
        }   

        /// <summary>
        /// The designer wires InsertTotal4RowButton here, so "Total4" inserts group subtotals.
        /// </summary>
        private void InsertTotal4RowButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.InsertGroupSubtotalRows();
        }

        /// <summary>
        /// The designer wires InsertTotal2RowButton here, so "Total2" inserts subtotals.
        /// </summary>
        private void InsertTotal2RowButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.InsertSubtotalRows();
        }

        private void InsertColumnHeaderRowButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.InsertColumnHeaderRows();
        }

        private void InsertBlankColumnButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.InsertBlankColumns();
        }

        private void InsertAccountColumnButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.InsertAccountsColumns();
        }

        private void InsertAccountNumberColumnButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.InsertAccountNumberColumns();
        }

        private void InsertFenriVexDataActualColumnButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.InsertFenriVexDataActualColumns();
        }

        private void InsertFenriVexDataBudgetColumnButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.InsertFenriVexDataBudgetColumns();
        }

        /// <summary>
        /// The grand-total column button runs the row-total column insert.
        /// </summary>
        private void InsertGrandTotalColumnButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.InsertRowTotalColumns();
        }

        /// <summary>
        /// The summary-total button runs the total-column insert.
        /// </summary>
        private void InsertSummaryTotalButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.InsertTotalColumns();
        }

        private void InsertBudgetPercentColumnButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.InsertPercentOfBudgetColumns();
        }

        private void InsertPercentOfWholeColumnButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.InsertPercentOfWholeColumns();
        }

        private void InsertFenriVexDataColumnButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.InsertFenriVexDataColumns();
        }

        private void InsertVarianceColumnButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.InsertVarianceColumns();
        }

        /// <summary>
        /// Calls the same action as the blank-column button.
        /// </summary>
        private void InsertCustomColumnButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.InsertBlankColumns();
        }

        private void DeleteRowButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.DeleteRows();
        }

        private void DeleteColumnButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.DeleteColumns();
        }

        private void DeleteStatementButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.DeleteStatementClick();
        }
        
        /// <summary>
        /// The designer wires CombineAccountsButton here. SetRibbonState enables it only when the
        /// selected row is an Account row.
        /// </summary>
        private void CombineAcctsButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.RollupClick();
        }

        private void SeparateAcctsButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.SeparateAccountsClick();
        }

        private void InsertStatementButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.AddNewStatementClick();
        }

        private void InsertDocumentFromTemplateButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.AddSupportingDocumentsFromTemplate();
        }

        private void InsertDocumentFromComputerButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.AddSupportingDocumentsFromComputer();
        }

        private void ManageDocsButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.ManageDocuments();
        }

        private void EditAppearanceButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.EditStylesClick();
        }
        
        private void EditHeaderFooterButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.EditHeadersAndFooters();
        }

        /// <summary>
        /// Passing false limits the recalculation to the current statement.
        /// RefreshAllStatementsButton_Click passes true instead.
        /// </summary>
        private void RefreshCurrentStatementButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.RecalculateClick(false);
        }

        /// <summary>
        /// Passing true recalculates every statement. This handler is wired to RefreshAllButton.
        /// </summary>
        private void RefreshAllStatementsButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.RecalculateClick(true);
        }

        private void ReportDataPreferencesButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.ReportPreferences();
        }
        
        private void CreatePdfButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.PDFPrintingClick();
        }

        private void ShowAllAccountsButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.ShowAllAccountsWindow();
        }

        private void QuickZoomButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.QuickZoomClick();
        }

        private void ManageTemplatesButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.ManageTemplates();
        }

        private void PreferencesButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.Preferences();
        }

        private void ActionPaneButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.ShowActionPaneClick();
        }
        
        /// <summary>
        /// Runs when the main part of HelpSplitButton is clicked. The support, FAQ and tutorial
        /// items in its drop-down each have their own handler below.
        /// </summary>
        private void IswHelpButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.ShowHelp();
        }

        private void IswCommunityButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.ShowCommunity();
        }

        private void ImportFromFSDFileButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.ImportFsdFiles();
        }

        private void DownloadFSDImportToolButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.DownloadFsdConversionTool();
        }

        /// <summary>
        /// The large button in the statement group opens the designer.
        /// </summary>
        private void DesignerButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.OpenDesignerClick();
        }

        private void FormatStatementDateButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.FormatStatementDate();
        }

        private void ImportIsw2009File_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.ImportIsw2009Files();
        }

        #endregion

        private void SeeHowItWorksButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.ShowHelpVideo();
        }

        private void SupportSiteButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.ShowSupport();
        }

        private void FaqsButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.ShowFAQs();
        }

        private void TutorialsButton_Click(object sender, RibbonControlEventArgs e)
        {
            FsdButtonHandler.ShowTutorials();
        }
    }

}
