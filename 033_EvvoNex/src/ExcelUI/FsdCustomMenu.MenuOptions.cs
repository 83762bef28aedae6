// The other half of FsdCustomMenu (the first commit lacks it): the items of the Office 2003 menu, in groups, each wired
// to its click handler.
using Microsoft.Office.Core;
using StatementModel.Interfaces;

namespace EvvoNex.ExcelUI
{
	using EvvoNex.Properties;

	public static partial class FsdCustomMenu
	{
		/// <summary>
		/// Builds the whole custom menu in one pass from top to bottom. Each AddMenuButton or
		/// AddMenuGroup call appends to the end of its container, so the order of these lines is
		/// the order the user sees, and moving a line moves the item. Top-level items go straight
		/// onto _customMenu. Grouped items go onto the popup that AddMenuGroup returned just before
		/// them, so a group has to be created before its buttons.
		/// </summary>
		private static void AddFsdCustomMenuOptions(IWorkbook fsdWorkbook)
		{
			// The first four items (new, open, add statement and save) sit directly on the menu.
			// Each returned button is kept in a field, and every caption is read from
			// CommandButtonResource by its key.
			_customMenuButtonNewReport = AddMenuButton(_customMenu, CommandButtonResource.CustomMenuCaptionNewReport, CustomMenuButtonNewReport_Click);
			_customMenuButtonOpenReport = AddMenuButton(_customMenu, CommandButtonResource.CustomMenuCaptionOpenReport, CustomMenuButtonOpenReport_Click);
			_customMenuButtonAddNewStatement = AddMenuButton(_customMenu, CommandButtonResource.CustomMenuCaptionAddNewStatement, CustomMenuButtonAddNewStatement_Click);
			_customMenuButtonSaveReport = AddMenuButton(_customMenu, CommandButtonResource.CustomMenuCaptionSaveReport, CustomMenuButtonSaveReport_Click);
			// Save As is a submenu, so the three save buttons below are added to _saveAsMenu
			// rather than _customMenu. The template item's button is not kept in a field.
			_saveAsMenu = AddMenuGroup(_customMenu, CommandButtonResource.CustomMenuCaptionSaveAs);
			_customMenuButtonSaveAsISW = AddMenuButton(_saveAsMenu, CommandButtonResource.CustomMenuCaptionSaveAsISW, CustomMenuButtonSaveAs_Click);
			_customMenuButtonSaveCopyAsExcel = AddMenuButton(_saveAsMenu, CommandButtonResource.CustomMenuCaptionSaveCopyAsExcel, CustomMenuButtonSaveCopyAsExcel_Click);
			AddMenuButton(_saveAsMenu, CommandButtonResource.CustomMenuCaptionSaveAsTemplate, CustomMenuButtonSaveAsTemplate_Click);
			// The Refresh submenu has two items, one for the active worksheet and one for all
			// worksheets.
			_refreshMenu = AddMenuGroup(_customMenu, CommandButtonResource.CustomMenuCaptionRefresh);
			_customMenuButtonRefreshActiveWorksheet = AddMenuButton(_refreshMenu, CommandButtonResource.CustomMenuCaptionRefreshActiveWorksheet, CustomMenuButtonRefreshActiveWorksheet_Click);
			_customMenuButtonRefreshAllWorksheets = AddMenuButton(_refreshMenu, CommandButtonResource.CustomMenuCaptionRefreshAllWorksheets, CustomMenuButtonRefreshAllWorksheets_Click);
			// The Insert Rows submenu has one button per row kind, in this order: blank, section
			// header, group header, column header, account, group subtotal, group total, subtotal,
			// total.
			_insertRowsMenu = AddMenuGroup(_customMenu, CommandButtonResource.CustomMenuCaptionInsertRows);
			_customMenuButtonInsertBlankRows = AddMenuButton(_insertRowsMenu, CommandButtonResource.CustomMenuCaptionInsertBlankRows, CustomMenuButtonInsertBlankRows_Click);
			_customMenuButtonInsertSectionHeaderRows = AddMenuButton(_insertRowsMenu, CommandButtonResource.CustomMenuCaptionInsertSectionHeaderRows, CustomMenuButtonInsertSectionHeaderRows_Click);
			_customMenuButtonInsertGroupHeaderRows = AddMenuButton(_insertRowsMenu, CommandButtonResource.CustomMenuCaptionInsertGroupHeaderRows, CustomMenuButtonInsertGroupHeaderRows_Click);
			_customMenuButtonInsertColumnHeaderRows = AddMenuButton(_insertRowsMenu, CommandButtonResource.CustomMenuCaptionInsertColumnHeaderRows, CustomMenuButtonInsertColumnHeaderRows_Click);
			_customMenuButtonInsertAccountRows = AddMenuButton(_insertRowsMenu, CommandButtonResource.CustomMenuCaptionInsertAccountRows, CustomMenuButtonInsertAccountRows_Click);
			_customMenuButtonInsertGroupSubtotalRows = AddMenuButton(_insertRowsMenu, CommandButtonResource.CustomMenuCaptionInsertGroupSubtotalRows, CustomMenuButtonInsertGroupSubtotalRows_Click);
			_customMenuButtonInsertGroupTotalRows = AddMenuButton(_insertRowsMenu, CommandButtonResource.CustomMenuCaptionInsertGroupTotalRows, CustomMenuButtonInsertGroupTotalRows_Click);
			_customMenuButtonInsertSubtotalRows = AddMenuButton(_insertRowsMenu, CommandButtonResource.CustomMenuCaptionInsertSubtotalRows, CustomMenuButtonInsertSubtotalRows_Click);
			_customMenuButtonInsertTotalRows = AddMenuButton(_insertRowsMenu, CommandButtonResource.CustomMenuCaptionInsertTotalRows, CustomMenuButtonInsertTotalRows_Click);
			// The Insert Columns submenu takes its order and its handlers from the column kinds,
			// ending with the two total columns.
			_insertColumnsMenu = AddMenuGroup(_customMenu, CommandButtonResource.CustomMenuCaptionInsertColumns);
			_customMenuButtonInsertBlankColumns = AddMenuButton(_insertColumnsMenu, CommandButtonResource.CustomMenuCaptionInsertBlankColumns, CustomMenuButtonInsertBlankColumns_Click);
			_customMenuButtonInsertAccountsColumns = AddMenuButton(_insertColumnsMenu, CommandButtonResource.CustomMenuCaptionInsertAccountsColumns, CustomMenuButtonInsertAccountsColumns_Click);
			_customMenuButtonInsertAccountNumberColumns = AddMenuButton(_insertColumnsMenu, CommandButtonResource.CustomMenuCaptionInsertAccountNumberColumns, CustomMenuButtonInsertAccountNumberColumns_Click);
			_customMenuButtonInsertQBDataColumns = AddMenuButton(_insertColumnsMenu, CommandButtonResource.CustomMenuCaptionInsertQBDataColumns, CustomMenuButtonInsertQBDataColumns_Click);
			_customMenuButtonInsertQBDataActualColumns = AddMenuButton(_insertColumnsMenu, CommandButtonResource.CustomMenuCaptionInsertQBDataActualColumns, CustomMenuButtonInsertQBDataActualColumns_Click);
			_customMenuButtonInsertQBDataBudgetColumns = AddMenuButton(_insertColumnsMenu, CommandButtonResource.CustomMenuCaptionInsertQBDataBudgetColumns, CustomMenuButtonInsertQBDataBudgetColumns_Click);
			_customMenuButtonInsertVarianceColumns = AddMenuButton(_insertColumnsMenu, CommandButtonResource.CustomMenuCaptionInsertVarianceColumns, CustomMenuButtonInsertVarianceColumns_Click);
			_customMenuButtonInsertPercentWholeColumns = AddMenuButton(_insertColumnsMenu, CommandButtonResource.CustomMenuCaptionInsertPercentWholeColumns, CustomMenuButtonInsertPercentWholeColumns_Click);
			_customMenuButtonInsertPercentBudgetColumns = AddMenuButton(_insertColumnsMenu, CommandButtonResource.CustomMenuCaptionInsertPercentBudgetColumns, CustomMenuButtonInsertPercentBudgetColumns_Click);
			// The summary total button shows the CustomMenuCaptionInsertTotalColumns text and the
			// grand total button shows CustomMenuCaptionInsertRowTotalColumns. The texts are
			// looked up by these keys, so renaming a resource key changes which text appears here.
			_customMenuButtonInsertSummaryTotalColumns = AddMenuButton(_insertColumnsMenu, CommandButtonResource.CustomMenuCaptionInsertTotalColumns, CustomMenuButtonInsertSummaryTotalColumns_Click);
			_customMenuButtonInsertGrandTotalColumns = AddMenuButton(_insertColumnsMenu, CommandButtonResource.CustomMenuCaptionInsertRowTotalColumns, CustomMenuButtonInsertGrandTotalColumns_Click);
			// The Insert submenu is held only in a local. Its seven items take their captions from
			// DataSheetResource, except Basis, which comes from the project's Resources. None of
			// these seven buttons is kept in a field.
			CommandBarPopup insertMenu = AddMenuGroup(_customMenu, CommandButtonResource.CustomMenuCaptionInsert);
			AddMenuButton(insertMenu, DataSheetResource.InsertAccountantInfoMenuText, CustomMenuButtonInsertAccountantInfo_Click);
			AddMenuButton(insertMenu, DataSheetResource.InsertClientInfoMenuText, CustomMenuButtonInsertClientInfo_Click);
			AddMenuButton(insertMenu, Resources.Basis, CustomMenuButtonInsertBasis_Click);
			AddMenuButton(insertMenu, DataSheetResource.InsertStatementDateMenuText, CustomMenuButtonInsertStatementDate_Click);
			AddMenuButton(insertMenu, DataSheetResource.InsertStatementFromDateMenuText, CustomMenuButtonInsertStatementFromDate_Click);
			AddMenuButton(insertMenu, DataSheetResource.InsertStatementToDateMenuText, CustomMenuButtonInsertStatementToDate_Click);
			AddMenuButton(insertMenu, DataSheetResource.InsertFormattedStatementDateMenuText, CustomMenuButtonInsertFormattedStatementDate_Click);
			// The Delete submenu offers rows, columns and the whole statement.
			_deleteMenu = AddMenuGroup(_customMenu, CommandButtonResource.CustomMenuCaptionDelete);
			_customMenuButtonDeleteRows = AddMenuButton(_deleteMenu, CommandButtonResource.CustomMenuCaptionDeleteRows, CustomMenuButtonDeleteRows_Click);
			_customMenuButtonDeleteColumns = AddMenuButton(_deleteMenu, CommandButtonResource.CustomMenuCaptionDeleteColumns, CustomMenuButtonDeleteColumns_Click);
			_customMenuButtonDeleteStatement = AddMenuButton(_deleteMenu, CommandButtonResource.CustomMenuCaptionDeleteStatement, CustomMenuButtonDeleteStatement_Click);
			// Roll-up, separate, quick zoom and show-all accounts go back onto the top level of
			// the menu, after the Delete submenu.
			_customMenuButtonRollupAccounts = AddMenuButton(_customMenu, CommandButtonResource.CustomMenuCaptionRollupAccounts, CustomMenuButtonRollupAccounts_Click);
			_customMenuButtonSeparateAccounts = AddMenuButton(_customMenu, CommandButtonResource.CustomMenuCaptionSeparateAccounts, CustomMenuButtonSeparateAccounts_Click);
			_customMenuButtonQuickZoom = AddMenuButton(_customMenu, CommandButtonResource.CustomMenuCaptionQuickZoom, CustomMenuButtonQuickZoom_Click);
			_customMenuButtonShowAllAccounts = AddMenuButton(_customMenu, CommandButtonResource.CustomMenuCaptionShowAllAccounts, CustomMenuButtonShowAllAccounts_Click);
			// The two action pane items, one to show the pane and one to hide it, are added
			// without fields.
			AddMenuButton(_customMenu, CommandButtonResource.CustomMenuCaptionActionPane, CustomMenuButtonActionPane_Click);
			AddMenuButton(_customMenu, CommandButtonResource.CustomMenuCaptionHideActionPane, CustomMenuButtonHideActionPane_Click);
			_customMenuButtonFormatStatementDate = AddMenuButton(_customMenu, CommandButtonResource.CustomMenuCaptionFormatStatementDate, CustomMenuButtonFormatStatementDate_Click);
			// This item's caption key is EditHeaderAndFooter, but its handler is
			// CustomMenuButtonModifyHeaderAndFooter_Click; the field name follows the caption.
			_customMenuButtonEditHeaderAndFooter = AddMenuButton(_customMenu, CommandButtonResource.CustomMenuCaptionEditHeaderAndFooter, CustomMenuButtonModifyHeaderAndFooter_Click);
			_customMenuButtonPrintToPDF = AddMenuButton(_customMenu, CommandButtonResource.CustomMenuCaptionPrintToPDF, CustomMenuButtonPrintToPDF_Click);
			_customMenuButtonManageDocuments = AddMenuButton(_customMenu, CommandButtonResource.CustomMenuCaptionManageDocuments, CustomMenuButtonManageDocuments_Click);
			_customMenuButtonManageTemplates = AddMenuButton(_customMenu, CommandButtonResource.CustomMenuCaptionManageTemplates, CustomMenuButtonManageTemplates_Click);
			_customMenuButtonDesigner = AddMenuButton(_customMenu, CommandButtonResource.CustomMenuCaptionDesigner, CustomMenuButtonDesigner_Click);
			_customMenuButtonPreferences = AddMenuButton(_customMenu, CommandButtonResource.CustomMenuCaptionPreferences, CustomMenuButtonPreferences_Click);
			// The field _customMenuButtonReportPreferences holds the button captioned by
			// CustomMenuCaptionReportProperties and wired to
			// CustomMenuButtonReportProperties_Click.
			_customMenuButtonReportPreferences = AddMenuButton(_customMenu, CommandButtonResource.CustomMenuCaptionReportProperties, CustomMenuButtonReportProperties_Click);
			AddMenuButton(_customMenu, CommandButtonResource.CustomMenuCaptionAccountantInformation, CustomMenuButtonAccountantInformation_Click);
			// The Import submenu has three items: import an FSD file, import an ISW 2009 file, and
			// download the conversion tool.
			_importFromFsdMenu = AddMenuGroup(_customMenu, CommandButtonResource.CustomMenuCaptionImport);
			_customMenuButtonImportFsdFile = AddMenuButton(_importFromFsdMenu, CommandButtonResource.CustomMenuCaptionImportFsdFile, CustomMenuButtonImportFromFSD_Click);
			_customMenuButtonImportIsw2009 = AddMenuButton(_importFromFsdMenu, CommandButtonResource.CustomMenuCaptionImportISW2009, CustomMenuButtonImportFromISW2009_Click);
			_customMenuButtonDownloadConversionTool = AddMenuButton(_importFromFsdMenu, CommandButtonResource.CustomMenuCaptionConversionTool, CustomMenuButtonDownloadConversionTool_Click);
			// Like the Insert popup, the help popup is only a local. FAQs and Tutorials are added
			// without fields; the other five buttons are kept.
			CommandBarPopup helpMenu = AddMenuGroup(_customMenu, CommandButtonResource.CustomMenuCaptionHelpResources);
			_customMenuButtonHelp = AddMenuButton(helpMenu, CommandButtonResource.CustomMenuCaptionHelp, CustomMenuButtonHelp_Click);
			_customMenuButtonHelpVideo = AddMenuButton(helpMenu, CommandButtonResource.CustomMenuCaptionHelpVideo, CustomMenuButtonHelpVideo_Click);
			_customMenuButtonCommunity = AddMenuButton(helpMenu, CommandButtonResource.CustomMenuCaptionCommunity, CustomMenuButtonCommunity_Click);
			_customMenuButtonSupport = AddMenuButton(helpMenu, CommandButtonResource.CustomMenuCaptionSupport, CustomMenuButtonSupport_Click);
			AddMenuButton(helpMenu, CommandButtonResource.CustomMenuCaptionFAQs, CustomMenuButtonFAQs_Click);
			AddMenuButton(helpMenu, CommandButtonResource.CustomMenuCaptionTutorials, CustomMenuButtonTutorials_Click);
			_customMenuButtonAbout = AddMenuButton(helpMenu, CommandButtonResource.CustomMenuCaptionAbout, CustomMenuButtonAbout_Click);
		}

		/// <summary>
		/// Adds one plain button to the end of the given popup, sets its caption, subscribes the
		/// handler and returns the button so the caller can keep it. Callers pass either
		/// _customMenu or a popup made by AddMenuGroup.
		/// </summary>
		private static CommandBarButton AddMenuButton(CommandBarPopup container, string caption, _CommandBarButtonEvents_ClickEventHandler click)
		{
			// Type.Missing is passed for Id, Parameter and Before, so Office creates a new blank
			// button placed after the popup's existing controls. The last argument marks the
			// button as temporary, so Office does not keep it after the application closes. The
			// cast holds because msoControlButton creates a CommandBarButton.
			CommandBarButton button = (CommandBarButton)container.Controls.Add(MsoControlType.msoControlButton, System.Type.Missing, System.Type.Missing, System.Type.Missing, true);
			button.Caption = caption;
			// Each call creates a new button with its own subscription, so running
			// AddFsdCustomMenuOptions twice on the same menu would show every item twice.
			button.Click += click;
			return button;
		}
	}
}
