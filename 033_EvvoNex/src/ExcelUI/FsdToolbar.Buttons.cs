// The other half of FsdToolbar (the first commit lacks it): the buttons and popups of the Office 2003 toolbar, each
// wired to its click handler. Every insert popup has an image button in front of it that opens the popup.
namespace EvvoNex.ExcelUI
{
	public static partial class FsdToolbar
	{
		/// <summary>
		/// Creates the toolbar controls in the order of these lines and wires each Click right
		/// after its control is created. Every control is kept in a field except the
		/// save-as-template button. Each insert group follows the same sequence: an image button, a
		/// popup with the same tooltip, then the popup's items.
		/// </summary>
		private static void AddExcelToolBarButtons()
		{
			// ToolbarButtonCreator takes the tooltip first and the image second, both from
			// CommandButtonResource.
			_toolbarButtonInsertWorksheets = ToolbarButtonCreator(Properties.CommandButtonResource.ToolTipInsertStatement, Properties.CommandButtonResource.ToolbarButtonImageInsertStatementWorksheets);
			_toolbarButtonInsertWorksheets.Click += ToolbarButtonInsertWorksheets_Click;
			// This button is not kept in a field; its Click is subscribed directly on the value
			// ToolbarButtonCreator returns.
			ToolbarButtonCreator(Properties.CommandButtonResource.ToolTipSaveAsTemplate, Properties.CommandButtonResource.ToolbarButtonImageSaveAsTemplate).Click += ToolbarButtonSaveAsTemplate_Click;
			// Recalculate, roll-up, split accounts and quick zoom follow, each stored first and
			// then wired.
			_toolbarButtonRecalculate = ToolbarButtonCreator(Properties.CommandButtonResource.ToolTipRecalculate, Properties.CommandButtonResource.ToolbarButtonImageRecalculate);
			_toolbarButtonRecalculate.Click += ToolbarButtonRecalculate_Click;
			_toolbarButtonRollup = ToolbarButtonCreator(Properties.CommandButtonResource.ToolTipRollUp, Properties.CommandButtonResource.ToolbarButtonImageRollup);
			_toolbarButtonRollup.Click += ToolbarButtonRollup_Click;
			_toolbarButtonSplitAccounts = ToolbarButtonCreator(Properties.CommandButtonResource.ToolTipSplitAccounts, Properties.CommandButtonResource.ToolbarButtonImageSplitOut);
			_toolbarButtonSplitAccounts.Click += ToolbarButtonSplitAccounts_Click;
			_toolbarButtonQuickZoom = ToolbarButtonCreator(Properties.CommandButtonResource.ToolTipQuickZoom, Properties.CommandButtonResource.ToolbarButtonImageQuickZoom);
			_toolbarButtonQuickZoom.Click += ToolbarButtonQuickZoom_Click;
			// The rows image button shares its tooltip with the popup created next, so both show
			// the same hint; it has its own InsertRows_Click handler.
			_insertRowsImage = ToolbarButtonCreator(Properties.CommandButtonResource.ToolTipInsertRows, Properties.CommandButtonResource.ToolbarButtonImageInsertRowAbove);
			_insertRowsImage.Click += InsertRows_Click;
			// ToolbarPopUpCreator takes a tooltip and a caption. The nine AddPopUpMenuItem calls
			// below fill it with one item per row kind: blank, section header, group header,
			// column header, account, group subtotal, group total, subtotal, total.
			_toolbarPopupInsertRows = ToolbarPopUpCreator(Properties.CommandButtonResource.ToolTipInsertRows, Properties.CommandButtonResource.PopupCaptionInsertRows);
			_toolbarMenuInsertRowsBlank = AddPopUpMenuItem(_toolbarPopupInsertRows, Properties.CommandButtonResource.ToolbarMenuInsertRowsBlank);
			_toolbarMenuInsertRowsBlank.Click += InsertRowsBlank_Click;
			_toolbarMenuInsertRowsSectionHeader = AddPopUpMenuItem(_toolbarPopupInsertRows, Properties.CommandButtonResource.ToolbarMenuInsertRowsSectionHeader);
			_toolbarMenuInsertRowsSectionHeader.Click += InsertRowsSectionHeader_Click;
			_toolbarMenuInsertRowsGroupHeader = AddPopUpMenuItem(_toolbarPopupInsertRows, Properties.CommandButtonResource.ToolbarMenuInsertRowsGroupHeader);
			_toolbarMenuInsertRowsGroupHeader.Click += InsertRowsGroupHeader_Click;
			_toolbarMenuInsertRowsColumnHeader = AddPopUpMenuItem(_toolbarPopupInsertRows, Properties.CommandButtonResource.ToolbarMenuInsertRowsColumnHeader);
			_toolbarMenuInsertRowsColumnHeader.Click += InsertRowsColumnHeader_Click;
			_toolbarMenuInsertRowsAccount = AddPopUpMenuItem(_toolbarPopupInsertRows, Properties.CommandButtonResource.ToolbarMenuInsertRowsAccount);
			_toolbarMenuInsertRowsAccount.Click += InsertRowsAccount_Click;
			_toolbarMenuInsertRowsGroupSubtotal = AddPopUpMenuItem(_toolbarPopupInsertRows, Properties.CommandButtonResource.ToolbarMenuInsertRowsGroupSubtotal);
			_toolbarMenuInsertRowsGroupSubtotal.Click += InsertRowsGroupSubtotal_Click;
			_toolbarMenuInsertRowsGroupTotal = AddPopUpMenuItem(_toolbarPopupInsertRows, Properties.CommandButtonResource.ToolbarMenuInsertRowsGroupTotal);
			_toolbarMenuInsertRowsGroupTotal.Click += InsertRowsGroupTotal_Click;
			_toolbarMenuInsertRowsSubtotal = AddPopUpMenuItem(_toolbarPopupInsertRows, Properties.CommandButtonResource.ToolbarMenuInsertRowsSubtotal);
			_toolbarMenuInsertRowsSubtotal.Click += InsertRowsSubtotal_Click;
			_toolbarMenuInsertRowsTotal = AddPopUpMenuItem(_toolbarPopupInsertRows, Properties.CommandButtonResource.ToolbarMenuInsertRowsTotal);
			_toolbarMenuInsertRowsTotal.Click += InsertRowsTotal_Click;
			// The columns group repeats the same sequence: an image button, a popup with the same
			// tooltip, then ten items.
			_insertColumnsImage = ToolbarButtonCreator(Properties.CommandButtonResource.ToolTipInsertColumns, Properties.CommandButtonResource.ToolbarButtonImageInsertColumnLeft);
			_insertColumnsImage.Click += InsertColumns_Click;
			_toolbarPopupInsertColumns = ToolbarPopUpCreator(Properties.CommandButtonResource.ToolTipInsertColumns, Properties.CommandButtonResource.PopupCaptionInsertColumns);
			_toolbarMenuInsertColumnBlank = AddPopUpMenuItem(_toolbarPopupInsertColumns, Properties.CommandButtonResource.ToolbarMenuInsertColumnBlank);
			_toolbarMenuInsertColumnBlank.Click += InsertColumnBlank_Click;
			_toolbarMenuInsertColumnAccounts = AddPopUpMenuItem(_toolbarPopupInsertColumns, Properties.CommandButtonResource.ToolbarMenuInsertColumnAccounts);
			_toolbarMenuInsertColumnAccounts.Click += InsertColumnAccounts_Click;
			// The three FenriVex data items insert the data, actual and budget columns.
			_toolbarMenuInsertColumnFenriVexData = AddPopUpMenuItem(_toolbarPopupInsertColumns, Properties.CommandButtonResource.ToolbarMenuInsertColumnFenriVexData);
			_toolbarMenuInsertColumnFenriVexData.Click += InsertColumnFenriVexData_Click;
			_toolbarMenuInsertColumnFenriVexDataActual = AddPopUpMenuItem(_toolbarPopupInsertColumns, Properties.CommandButtonResource.ToolbarMenuInsertColumnFenriVexDataActual);
			_toolbarMenuInsertColumnFenriVexDataActual.Click += InsertColumnFenriVexDataActual_Click;
			_toolbarMenuInsertColumnFenriVexDataBudget = AddPopUpMenuItem(_toolbarPopupInsertColumns, Properties.CommandButtonResource.ToolbarMenuInsertColumnFenriVexDataBudget);
			_toolbarMenuInsertColumnFenriVexDataBudget.Click += InsertColumnFenriVexDataBudget_Click;
			_toolbarMenuInsertColumnVariance = AddPopUpMenuItem(_toolbarPopupInsertColumns, Properties.CommandButtonResource.ToolbarMenuInsertColumnVariance);
			_toolbarMenuInsertColumnVariance.Click += InsertColumnVariance_Click;
			// The fields are named PercentOfWhole and PercentOfBudget, while the resource keys and
			// handlers use PercentWhole and PercentBudget.
			_toolbarMenuInsertColumnPercentOfWhole = AddPopUpMenuItem(_toolbarPopupInsertColumns, Properties.CommandButtonResource.ToolbarMenuInsertColumnPercentWhole);
			_toolbarMenuInsertColumnPercentOfWhole.Click += InsertColumnPercentWhole_Click;
			_toolbarMenuInsertColumnPercentOfBudget = AddPopUpMenuItem(_toolbarPopupInsertColumns, Properties.CommandButtonResource.ToolbarMenuInsertColumnPercentBudget);
			_toolbarMenuInsertColumnPercentOfBudget.Click += InsertColumnPercentBudget_Click;
			_toolbarMenuInsertColumnSummaryTotal = AddPopUpMenuItem(_toolbarPopupInsertColumns, Properties.CommandButtonResource.ToolbarMenuInsertColumnSummaryTotal);
			_toolbarMenuInsertColumnSummaryTotal.Click += InsertColumnSummaryTotal_Click;
			_toolbarMenuInsertColumnGrandTotal = AddPopUpMenuItem(_toolbarPopupInsertColumns, Properties.CommandButtonResource.ToolbarMenuInsertColumnGrandTotal);
			_toolbarMenuInsertColumnGrandTotal.Click += InsertColumnGrandTotal_Click;
			// The documents group has an image button, a popup and two items: one inserts from a
			// template, the other from the computer.
			_insertDocumentsImage = ToolbarButtonCreator(Properties.CommandButtonResource.ToolTipInsertDocument, Properties.CommandButtonResource.ToolbarButtonImageInsertDocuments);
			_insertDocumentsImage.Click += InsertDocuments_Click;
			_toolbarPopupInsertDocuments = ToolbarPopUpCreator(Properties.CommandButtonResource.ToolTipInsertDocument, Properties.CommandButtonResource.PopupCaptionInsertDocuments);
			_toolbarMenuInsertDocumentsFromTemplate = AddPopUpMenuItem(_toolbarPopupInsertDocuments, Properties.CommandButtonResource.ToolbarMenuInsertDocFromTemplate);
			_toolbarMenuInsertDocumentsFromTemplate.Click += InsertDocumentsFromTemplate_Click;
			_toolbarMenuInsertDocumentsFromComputer = AddPopUpMenuItem(_toolbarPopupInsertDocuments, Properties.CommandButtonResource.ToolbarMenuInsertDocFromMyComputer);
			_toolbarMenuInsertDocumentsFromComputer.Click += InsertDocumentsFromComputer_Click;
			// The last three plain buttons, PDF printing, action pane and help, are created after
			// the three insert groups.
			_toolbarButtonPDFPrinting = ToolbarButtonCreator(Properties.CommandButtonResource.ToolTipPDFPrinting, Properties.CommandButtonResource.ToolbarButtonImagePrintToPDF);
			_toolbarButtonPDFPrinting.Click += ToolbarButtonPDFPrinting_Click;
			_toolbarButtonActionPane = ToolbarButtonCreator(Properties.CommandButtonResource.ToolTipActionPane, Properties.CommandButtonResource.ToolbarButtonImageActionPane);
			_toolbarButtonActionPane.Click += ToolbarButtonActionPane_Click;
			// Help is the last control created, and its button is kept in _toolbarButtonHelp like
			// the others.
			_toolbarButtonHelp = ToolbarButtonCreator(Properties.CommandButtonResource.ToolTipHelp, Properties.CommandButtonResource.ToolbarButtonImageHelp);
			_toolbarButtonHelp.Click += ToolbarButtonHelp_Click;
		}
	}
}
