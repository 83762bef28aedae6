/*
 * Builds a custom drop-down menu in the Excel menu bar and keeps its items enabled or disabled to
 * match the workbook and the sheet the user is on. CreateFsdCustomMenu adds the top-level popup,
 * fills it through AddFsdCustomMenuOptions, and sets the first menu state. It then subscribes to
 * workbook events, and to the active sheet's events when that sheet has a Statement. Those event
 * handlers call SetMenuState or change single buttons, using the static popups, buttons, _workbook
 * and _worksheet as shared state. Each _Click handler passes the menu command to the matching
 * FsdButtonHandler method.
 */
using System;

using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;

using Fsd.Common;
using Fsd.UI;
using EvvoNex.UI;
using EvvoNex.Properties;
using StatementModel;
using StatementModel.Events;
using StatementModel.Interfaces;

namespace EvvoNex.ExcelUI
{
	public static partial class FsdCustomMenu
	{
		private const int InvalidControlId = -1;

		/// <summary>
		/// Top-level popup added to the Excel menu bar. AddMenuGroup adds every sub-group popup
		/// under it, so it must be assigned before any group is created.
		/// </summary>
		private static CommandBarPopup _customMenu;
		private static CommandBarPopup _saveAsMenu;
		private static CommandBarPopup _deleteMenu;
		/// <summary>
		/// The group popups below are enabled or disabled as whole units by SetMenuState. This
		/// switches all of their child buttons at once.
		/// </summary>
		private static CommandBarPopup _refreshMenu;
		private static CommandBarPopup _insertRowsMenu;
		private static CommandBarPopup _insertColumnsMenu;
		private static CommandBarPopup _importFromFsdMenu;

		/// <summary>
		/// Buttons whose Enabled state is driven by selection and statement events. The rest are
		/// set once when the menu is built.
		/// </summary>
		private static CommandBarButton _customMenuButtonNewReport;
		private static CommandBarButton _customMenuButtonOpenReport;
		private static CommandBarButton _customMenuButtonAddNewStatement;
		private static CommandBarButton _customMenuButtonSaveReport;
		private static CommandBarButton _customMenuButtonSaveAsISW;
		private static CommandBarButton _customMenuButtonSaveCopyAsExcel;
		private static CommandBarButton _customMenuButtonRefreshAllWorksheets;
		private static CommandBarButton _customMenuButtonRefreshActiveWorksheet;
		private static CommandBarButton _customMenuButtonFormatStatementDate;
		private static CommandBarButton _customMenuButtonEditHeaderAndFooter;
		private static CommandBarButton _customMenuButtonRollupAccounts;
		private static CommandBarButton _customMenuButtonSeparateAccounts;
		private static CommandBarButton _customMenuButtonInsertBlankRows;
		private static CommandBarButton _customMenuButtonInsertSectionHeaderRows;
		private static CommandBarButton _customMenuButtonInsertGroupHeaderRows;
		private static CommandBarButton _customMenuButtonInsertColumnHeaderRows;
		private static CommandBarButton _customMenuButtonInsertAccountRows;
		private static CommandBarButton _customMenuButtonInsertGroupSubtotalRows;
		private static CommandBarButton _customMenuButtonInsertGroupTotalRows;
		private static CommandBarButton _customMenuButtonInsertSubtotalRows;
		private static CommandBarButton _customMenuButtonInsertTotalRows;
		private static CommandBarButton _customMenuButtonInsertBlankColumns;
		private static CommandBarButton _customMenuButtonInsertAccountsColumns;
		private static CommandBarButton _customMenuButtonInsertAccountNumberColumns;
		private static CommandBarButton _customMenuButtonInsertGrandTotalColumns;
		private static CommandBarButton _customMenuButtonInsertSummaryTotalColumns;
		private static CommandBarButton _customMenuButtonInsertPercentBudgetColumns;
		private static CommandBarButton _customMenuButtonInsertPercentWholeColumns;
		private static CommandBarButton _customMenuButtonInsertQBDataColumns;
		private static CommandBarButton _customMenuButtonInsertQBDataActualColumns;
		private static CommandBarButton _customMenuButtonInsertQBDataBudgetColumns;
		private static CommandBarButton _customMenuButtonInsertVarianceColumns;
		private static CommandBarButton _customMenuButtonDeleteRows;
		private static CommandBarButton _customMenuButtonDeleteColumns;
		private static CommandBarButton _customMenuButtonDeleteStatement;
		private static CommandBarButton _customMenuButtonQuickZoom;
		private static CommandBarButton _customMenuButtonPrintToPDF;
		private static CommandBarButton _customMenuButtonShowAllAccounts;
		private static CommandBarButton _customMenuButtonManageDocuments;
		private static CommandBarButton _customMenuButtonManageTemplates;
		private static CommandBarButton _customMenuButtonDesigner;
		private static CommandBarButton _customMenuButtonPreferences;
		private static CommandBarButton _customMenuButtonReportPreferences;
		private static CommandBarButton _customMenuButtonDownloadConversionTool;
		private static CommandBarButton _customMenuButtonImportFsdFile;
		private static CommandBarButton _customMenuButtonImportIsw2009;
		private static CommandBarButton _customMenuButtonHelp;
		private static CommandBarButton _customMenuButtonCommunity;
		private static CommandBarButton _customMenuButtonSupport;
		private static CommandBarButton _customMenuButtonHelpVideo;
		private static CommandBarButton _customMenuButtonAbout;

		/// <summary>
		/// Workbook whose events drive this menu. It is set once in CreateFsdCustomMenu and stays
		/// null if the Excel version check fails.
		/// </summary>
		private static IWorkbook _workbook;
		/// <summary>
		/// Sheet whose row, column, quick-zoom and statement events are currently subscribed. Only
		/// one sheet is subscribed at a time, and WorkbookSelectedSheetChanged replaces it.
		/// </summary>
		private static ISheet _worksheet;

		private static bool _useIcons = true;

		public static CommandBarPopup CustomMenuCommandBarPopup { get { return _customMenu; } }
		public static bool UseIcons { get { return _useIcons; } set { _useIcons = value; } }

		/// <summary>
		/// Builds the menu only when the Excel version string equals
		/// CommandButtonResource.ExcelVersionForCustomMenu. On any other version, nothing is
		/// created, no events are hooked, and every static field keeps its default value.
		/// </summary>
		internal static void CreateFsdCustomMenu(Microsoft.Office.Interop.Excel.Application currentApplication, IWorkbook fsdWorkbook)
		{
			if (currentApplication.Version.Equals(CommandButtonResource.ExcelVersionForCustomMenu))
			{
				CommandBar menuBar = currentApplication.CommandBars.ActiveMenuBar;
				
				// Passing menuBar.Controls.Count as the Before position places the popup just
				// ahead of the last existing menu-bar control. The final true makes the control
				// temporary, so Excel does not keep it after the session ends.
				_customMenu = (CommandBarPopup)menuBar.Controls.Add(MsoControlType.msoControlPopup, Type.Missing, Type.Missing, menuBar.Controls.Count, true);
				// The leading ampersand makes the first character of the product name the keyboard
				// accelerator for the menu.
				_customMenu.Caption = "&" + ProductInfo.ProductNameWithoutIntuit;

				// This must run before SetMenuState. SetMenuState reads the group popups and
				// buttons directly, with no null checks on them.
				AddFsdCustomMenuOptions(fsdWorkbook);
				
				// SetMenuState runs here before _workbook is assigned. So the Delete Statement
				// button's check on _workbook sees null on this first call and disables that
				// button.
				SetMenuState(fsdWorkbook.ActiveSheet);

				_workbook = fsdWorkbook;
				_worksheet = _workbook.ActiveSheet;

				// The workbook events are wired whether or not the active sheet has a statement.
				// Sheet-level events are wired only in the guarded block below.
				_workbook.WorkbookActivated += WorkbookActivated;
				_workbook.WorkbookDeactivated += WorkbookDeactivated;
				_workbook.SelectedSheetChanged += WorkbookSelectedSheetChanged;

				// A sheet without a Statement gets no handlers. This is because the
				// InsertableColumnListChanged subscription needs Statement to be non-null.
				if (_worksheet != null && _worksheet.Statement != null)
				{
					_worksheet.RowSelectionChanged += RowSelectionChanged; 
					_worksheet.ColumnSelectionChanged += ColumnSelectionChanged;
					_worksheet.QuickZoomStateChanged += WorksheetQuickZoomStateChanged;
					_worksheet.Statement.InsertableColumnListChanged += StatementInsertableColumnListChanged;
				}	
			}
		}

		/// <summary>
		/// Re-enables the whole menu and rebuilds item states from the cached _worksheet, not from
		/// a fresh read of the active sheet.
		/// </summary>
		private static void WorkbookActivated(object sender, EventArgs e)
		{
			_customMenu.Enabled = true;
			SetMenuState(_worksheet);
		}

		/// <summary>
		/// Disabling the top-level popup greys out every group and button beneath it. Their
		/// individual Enabled values are left as they are.
		/// </summary>
		private static void WorkbookDeactivated(object sender, EventArgs e)
		{
			_customMenu.Enabled = false;
		}

		/// <summary>
		/// Moves the sheet-level subscriptions from the old sheet to the new one. The unsubscribe
		/// has to use the old _worksheet before it is overwritten. Otherwise the previous sheet
		/// would keep calling these handlers and update the menu for a sheet that is no longer
		/// shown.
		/// </summary>
		private static void WorkbookSelectedSheetChanged(object sender, SheetEventArgs e)
		{
			if (_worksheet != null && _worksheet.Statement != null)
			{
				_worksheet.RowSelectionChanged -= RowSelectionChanged;
				_worksheet.ColumnSelectionChanged -= ColumnSelectionChanged;
				_worksheet.QuickZoomStateChanged -= WorksheetQuickZoomStateChanged;
				_worksheet.Statement.InsertableColumnListChanged -= StatementInsertableColumnListChanged;
			}

			// This may become null or a sheet without a Statement. In that case no handlers are
			// attached, and SetMenuState below takes its no-sheet branch or skips the
			// statement-based checks.
			_worksheet = e.Sheet;

			if (_worksheet != null && _worksheet.Statement != null)
			{
				_worksheet.RowSelectionChanged += RowSelectionChanged;
				_worksheet.ColumnSelectionChanged += ColumnSelectionChanged;
				_worksheet.QuickZoomStateChanged += WorksheetQuickZoomStateChanged;
				_worksheet.Statement.InsertableColumnListChanged += StatementInsertableColumnListChanged;
			}

			SetMenuState(e.Sheet);
		}

		/// <summary>
		/// Reads the selected row from the workbook's active sheet instead of using the event
		/// arguments. Roll up and Separate are enabled only when that row exists and is an Account
		/// row. For example, a selected total row disables both buttons.
		/// </summary>
		private static void RowSelectionChanged(object sender, RowEventArgs e)
		{
			// no need to continue updating if the statement object is null.
			if (_workbook.ActiveSheet.Statement != null)
			{
				Row row = _workbook.ActiveSheet.Statement.Rows.GetRowAt(_workbook.ActiveSheet.SelectedRow);
				_customMenuButtonRollupAccounts.Enabled = _customMenuButtonSeparateAccounts.Enabled = ((row != null) && (row.RowType == RowType.Account));
				// Whether rows can be deleted is decided by the sheet itself for the current
				// selection.
				_customMenuButtonDeleteRows.Enabled = _workbook.ActiveSheet.IsSelectionValidForDelete();
			}
		}

		/// <summary>
		/// Delete Columns starts enabled for any selected column that is not the Description
		/// column. It is then forced off if the selection includes the Description column index
		/// anywhere. For example, a selection spanning columns 1 to 3 with Description at index 2
		/// ends up disabled.
		/// </summary>
		private static void ColumnSelectionChanged(object sender, ColumnEventArgs e)
		{
			// A null column in the event arguments disables the button.
			_customMenuButtonDeleteColumns.Enabled = (e.Column != null && e.Column.ColumnType != ColumnType.Description);

			int descriptionColumnIndex = _workbook.ActiveSheet.Statement.Columns.GetDescriptionColumnIndex();
			if (_workbook.ActiveSheet.SelectedColumnsContain(descriptionColumnIndex))
			{
				_customMenuButtonDeleteColumns.Enabled = false;
			}
		}

		/// <summary>
		/// A change in which column types can be inserted re-runs the full state update, which
		/// includes SetInsertColumnState.
		/// </summary>
		private static void StatementInsertableColumnListChanged(object sender, EventArgs e)
		{
			SetMenuState(_worksheet);
		}

		/// <summary>
		/// Mirrors the sheet's quick-zoom availability straight onto the Quick Zoom button.
		/// </summary>
		private static void WorksheetQuickZoomStateChanged(object sender, QuickZoomEventArgs e)
		{
			_customMenuButtonQuickZoom.Enabled = e.Enabled;
		}

		/// <summary>
		/// The _Click handlers below each forward one menu command to FsdButtonHandler. None of
		/// them sets CancelDefault, so Excel's default handling of the control is left as it is.
		/// </summary>
		private static void CustomMenuButtonAccountantInformation_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.AccountantInformationClick();
		}

		private static void CustomMenuButtonAbout_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.AboutClick();
		}

		private static void CustomMenuButtonHelp_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.ShowHelp();
		}

		private static void CustomMenuButtonHelpVideo_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.ShowHelpVideo();
		}

		private static void CustomMenuButtonActionPane_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.ShowActionPaneClick();
		}

		private static void CustomMenuButtonHideActionPane_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.HideActionPane();
		}

		private static void CustomMenuButtonSaveCopyAsExcel_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.SaveCopyAsExcelClick();
		}

		private static void CustomMenuButtonSaveAs_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.SaveAsClick();
		}

		private static void CustomMenuButtonSaveReport_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.SaveReportClick();
		}

		private static void CustomMenuButtonSaveAsTemplate_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.SaveAsTemplateClick();
		}

		private static void CustomMenuButtonOpenReport_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.OpenReportClick();
		}

		private static void CustomMenuButtonAddNewStatement_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.AddNewStatementClick();
		}

		private static void CustomMenuButtonRefreshAllWorksheets_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			// true asks for every worksheet to be recalculated. The Active Worksheet handler below
			// passes false.
			FsdButtonHandler.RecalculateClick(true);
		}

		private static void CustomMenuButtonRefreshActiveWorksheet_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.RecalculateClick(false);
		}

		private static void CustomMenuButtonDeleteStatement_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.DeleteStatementClick();
		}

		private static void CustomMenuButtonModifyHeaderAndFooter_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.EditHeadersAndFooters();
		}

		private static void CustomMenuButtonFormatStatementDate_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.FormatStatementDate();
		}

		private static void CustomMenuButtonRollupAccounts_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.RollupClick();
		}

		private static void CustomMenuButtonSeparateAccounts_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.SeparateAccountsClick();
		}

		private static void CustomMenuButtonInsertBlankRows_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.InsertBlankRows();
		}

		private static void CustomMenuButtonInsertAccountRows_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.InsertAccountRows();
		}

		private static void CustomMenuButtonInsertTotalRows_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.InsertTotalRows();
		}

		private static void CustomMenuButtonInsertGroupTotalRows_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.InsertGroupTotalRows();
		}

		private static void CustomMenuButtonInsertColumnHeaderRows_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.InsertColumnHeaderRows();
		}

		/// <summary>
		/// Section header rows map to the handler's primary caption rows. Group header rows, two
		/// handlers below, map to secondary caption rows.
		/// </summary>
		private static void CustomMenuButtonInsertSectionHeaderRows_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.InsertPrimaryCaptionRows();
		}

		private static void CustomMenuButtonInsertGroupHeaderRows_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.InsertSecondaryCaptionRows();
		}

		private static void CustomMenuButtonInsertGroupSubtotalRows_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.InsertGroupSubtotalRows();
		}

		private static void CustomMenuButtonInsertSubtotalRows_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.InsertSubtotalRows();
		}

		private static void CustomMenuButtonInsertBlankColumns_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.InsertBlankColumns();
		}

		private static void CustomMenuButtonInsertAccountsColumns_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.InsertAccountsColumns();
		}

		private static void CustomMenuButtonInsertAccountNumberColumns_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.InsertAccountNumberColumns();
		}

		/// <summary>
		/// The Summary Total menu item calls InsertTotalColumns. The Grand Total item below calls
		/// InsertRowTotalColumns.
		/// </summary>
		private static void CustomMenuButtonInsertSummaryTotalColumns_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.InsertTotalColumns();
		}

		private static void CustomMenuButtonInsertGrandTotalColumns_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.InsertRowTotalColumns();
		}

		private static void CustomMenuButtonInsertPercentBudgetColumns_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.InsertPercentOfBudgetColumns();
		}

		private static void CustomMenuButtonInsertPercentWholeColumns_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.InsertPercentOfWholeColumns();
		}

		/// <summary>
		/// Both the general data-columns item and the Accounts-columns item are enabled by the
		/// Amount column type in SetInsertColumnState.
		/// </summary>
		private static void CustomMenuButtonInsertQBDataColumns_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.InsertFenriVexDataColumns();
		}

		private static void CustomMenuButtonInsertQBDataActualColumns_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.InsertFenriVexDataActualColumns();
		}

		private static void CustomMenuButtonInsertQBDataBudgetColumns_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.InsertFenriVexDataBudgetColumns();
		}

		private static void CustomMenuButtonInsertVarianceColumns_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.InsertVarianceColumns();
		}

		private static void CustomMenuButtonDeleteRows_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.DeleteRows();
		}

		private static void CustomMenuButtonDeleteColumns_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.DeleteColumns();
		}

		private static void CustomMenuButtonQuickZoom_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.QuickZoomClick();
		}

		private static void CustomMenuButtonPrintToPDF_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.PDFPrintingClick();
		}

		private static void CustomMenuButtonShowAllAccounts_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.ShowAllAccountsWindow();
		}

		private static void CustomMenuButtonImportFromFSD_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.ImportFsdFiles();
		}

		private static void CustomMenuButtonImportFromISW2009_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.ImportIsw2009Files();
		}

		private static void CustomMenuButtonNewReport_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.NewReportClick();
		}

		private static void CustomMenuButtonInsertAccountantInfo_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.ShowInsertAccountantInfoClick();
		}

		private static void CustomMenuButtonInsertClientInfo_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.ShowInsertClientInfoClick();
		}

		private static void CustomMenuButtonInsertBasis_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.InsertBasisFieldClick();
		}

		private static void CustomMenuButtonInsertStatementDate_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.InsertStatementDate();
		}

		private static void CustomMenuButtonInsertStatementToDate_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.InsertStatementToDate();
		}

		private static void CustomMenuButtonInsertStatementFromDate_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.InsertStatementFromDate();
		}

		private static void CustomMenuButtonInsertFormattedStatementDate_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.InsertFormattedStatementDate();
		}

		private static void CustomMenuButtonDownloadConversionTool_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			FsdButtonHandler.DownloadFsdConversionTool();
		}

		private static void CustomMenuButtonManageDocuments_Click(CommandBarButton ctrl, ref bool cancelDefault)
		{
			FsdButtonHandler.ManageDocuments();
		}

		private static void CustomMenuButtonDesigner_Click(CommandBarButton ctrl, ref bool cancelDefault)
		{
			FsdButtonHandler.OpenDesignerClick();
		}

		private static void CustomMenuButtonManageTemplates_Click(CommandBarButton ctrl, ref bool cancelDefault)
		{
			FsdButtonHandler.ManageTemplates();
		}

		private static void CustomMenuButtonPreferences_Click(CommandBarButton ctrl, ref bool cancelDefault)
		{
			FsdButtonHandler.Preferences();
		}

		private static void CustomMenuButtonReportProperties_Click(CommandBarButton ctrl, ref bool cancelDefault)
		{
			FsdButtonHandler.ReportPreferences();
		}

		private static void CustomMenuButtonCommunity_Click(CommandBarButton ctrl, ref bool cancelDefault)
		{
			FsdButtonHandler.ShowCommunity();
		}

		private static void CustomMenuButtonSupport_Click(CommandBarButton ctrl, ref bool cancelDefault)
		{
			FsdButtonHandler.ShowSupport();
		}

		private static void CustomMenuButtonFAQs_Click(CommandBarButton ctrl, ref bool cancelDefault)
		{
			FsdButtonHandler.ShowFAQs();
		}

		private static void CustomMenuButtonTutorials_Click(CommandBarButton ctrl, ref bool cancelDefault)
		{
			FsdButtonHandler.ShowTutorials();
		}
		
		/// <summary>
		/// Creates a new popup at the end of the top-level custom menu with the given caption,
		/// marks it temporary, and returns it so buttons can be added to it. _customMenu must
		/// already exist, or this throws.
		/// </summary>
		private static CommandBarPopup AddMenuGroup(CommandBarPopup container, string caption)
		{
			CommandBarPopup group = (CommandBarPopup)_customMenu.Controls.Add(MsoControlType.msoControlPopup, Type.Missing, Type.Missing, Type.Missing, true);
			group.Caption = caption;
			return group;
		}

		#region Menu State Functions - Functions that disable/enable menu items

		/// <summary>
		/// Recomputes which groups and buttons are usable. A non-null sheet enables the Delete,
		/// Insert Columns, Insert Rows and Save As groups and then refines single buttons from the
		/// sheet's Statement. A null sheet disables those groups and most selection-based buttons.
		/// </summary>
		private static void SetMenuState(ISheet workSheet)
		{
			if (workSheet != null)
			{
				// Set the Report Group Methods
				_deleteMenu.Enabled = true;
				// Delete Statement is enabled only when the workbook holds more than one ISW
				// sheet. With 2 sheets it is enabled; with 1 sheet, or before _workbook is set, it
				// is disabled.
				_customMenuButtonDeleteStatement.Enabled = _workbook != null && _workbook.NumberOfIswSheets > 1;

				// Set the Insert Columns group
				_insertColumnsMenu.Enabled = true;
				SetInsertColumnState(workSheet);

				_insertRowsMenu.Enabled = true;
				_saveAsMenu.Enabled = true;

				// Set the Refresh methods
				_customMenuButtonRefreshActiveWorksheet.Enabled = true;

				// Defaults used when the sheet has no Statement: Quick Zoom and Roll up/Separate
				// all end up disabled.
				Row currentRow = null;
				bool allowQuickZoom = false;
				
				// no need to continue updating if the statement object is null.
				if (workSheet.Statement != null)
				{
					// Quick Zoom depends on the single cell at the selected row and column, not on
					// the whole selection.
					allowQuickZoom = workSheet.Statement.CanQuickZoomCell(workSheet.SelectedRow, workSheet.SelectedColumn);
					currentRow = workSheet.Statement.Rows.GetRowAt(workSheet.SelectedRow);

					int descriptionColumnIndex = workSheet.Statement.Columns.GetDescriptionColumnIndex();
					// This path only turns Delete Columns off when the Description column is
					// selected. It never turns it on, so otherwise the button keeps the value
					// ColumnSelectionChanged last gave it.
					if (workSheet.SelectedColumnsContain(descriptionColumnIndex))
					{
						_customMenuButtonDeleteColumns.Enabled = false;
					}
				}

				_customMenuButtonQuickZoom.Enabled = allowQuickZoom;
				// This uses the same Account-row rule as RowSelectionChanged, so switching sheets
				// gives the same result as making a fresh row selection.
				_customMenuButtonRollupAccounts.Enabled = _customMenuButtonSeparateAccounts.Enabled = (currentRow != null) && (currentRow.RowType == RowType.Account);
			}
			else // No active document
			{
				// Disable option groups other than options
				_deleteMenu.Enabled = false;
				_insertColumnsMenu.Enabled = false;
				_insertRowsMenu.Enabled = false;
				_saveAsMenu.Enabled = false;
				_customMenuButtonRefreshActiveWorksheet.Enabled = _customMenuButtonRollupAccounts.Enabled = _customMenuButtonSeparateAccounts.Enabled = false;

				// Enabled only when the workbook, its StatementBook and its statement list all
				// exist and the list holds at least one statement. Each null check guards the next
				// dereference, so an empty or missing list disables the button.
				_customMenuButtonRefreshAllWorksheets.Enabled = _workbook != null && _workbook.StatementBook != null && _workbook.StatementBook.Statements != null && _workbook.StatementBook.Statements.Count > 0;

				_customMenuButtonQuickZoom.Enabled = false;
			}
		}

		/// <summary>
		/// Turns each insert-column button on or off depending on whether the statement currently
		/// allows that column type. With no sheet or no Statement, the buttons keep their previous
		/// states.
		/// </summary>
		private static void SetInsertColumnState(ISheet workSheet)
		{
			// No need to continue updating if the statement object is null.
			if (workSheet != null && workSheet.Statement != null)
			{
				// Accounts columns and data columns are both keyed to ColumnType.Amount, so they
				// are always enabled or disabled together.
				_customMenuButtonInsertAccountsColumns.Enabled = workSheet.Statement.InsertableColumnTypes.Contains(ColumnType.Amount);
				_customMenuButtonInsertPercentBudgetColumns.Enabled = workSheet.Statement.InsertableColumnTypes.Contains(ColumnType.BudgetPercentage);
				// Actual and Budget data columns are checked separately. A statement that allows
				// only Actual enables the Actual button and disables the Budget button.
				_customMenuButtonInsertQBDataActualColumns.Enabled = workSheet.Statement.InsertableColumnTypes.Contains(ColumnType.Actual);
				_customMenuButtonInsertQBDataBudgetColumns.Enabled = workSheet.Statement.InsertableColumnTypes.Contains(ColumnType.Budget);				
				_customMenuButtonInsertQBDataColumns.Enabled = workSheet.Statement.InsertableColumnTypes.Contains(ColumnType.Amount);
			}
		}

		#endregion
	}
}
