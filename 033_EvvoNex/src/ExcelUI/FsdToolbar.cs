using System;
using System.Drawing;
using StatementModel.Interfaces;
using Microsoft.Office.Interop.Excel;
using StatementModel;

namespace EvvoNex.ExcelUI
{
	using UI = Fsd.UI;
	public static partial class FsdToolbar
	{
		/// <summary>
		/// Gets the name of the Fsd Excel command bar.
		/// </summary>
		/// <value>The name of the FSD toolbar.</value>
		public static string FsdToolbarName
		{
			get
			{
				// This is the same resource string used as the bar name in CreateFsdToolbar, so
				// the property matches the name Excel knows the bar by.
				return Properties.CommandButtonResource.CustomToolbarName;
			}
		}

		/// <summary>
		/// Defaults to true. It must be set before the buttons are created to have any effect.
		/// </summary>
		private static bool _useIcons = true;

		/// <summary>
		/// Controls if the toolbar uses icons or button faces with text.
		/// </summary>
		/// <value><c>true</c> to use icons; otherwise, <c>false</c>.</value>
		public static bool UseIcons
		{
			get { return _useIcons; }
			set { _useIcons = value; }
		}

		private static Microsoft.Office.Core.CommandBar _excelToolBar;

		private static Microsoft.Office.Core.CommandBarButton _toolbarButtonSplitAccounts;
		private static Microsoft.Office.Core.CommandBarButton _toolbarButtonRollup;
		private static Microsoft.Office.Core.CommandBarButton _toolbarButtonActionPane;
		private static Microsoft.Office.Core.CommandBarButton _toolbarButtonInsertWorksheets;
		private static Microsoft.Office.Core.CommandBarButton _toolbarButtonRecalculate;
		private static Microsoft.Office.Core.CommandBarButton _toolbarButtonHelp;
		private static Microsoft.Office.Core.CommandBarButton _toolbarButtonQuickZoom;
		private static Microsoft.Office.Core.CommandBarButton _toolbarButtonPDFPrinting;

		private static Microsoft.Office.Core.CommandBarButton _insertDocumentsImage;
		private static Microsoft.Office.Core.CommandBarButton _insertRowsImage;
		private static Microsoft.Office.Core.CommandBarButton _insertColumnsImage;

		private static Microsoft.Office.Core.CommandBarPopup _toolbarPopupInsertDocuments;
		private static Microsoft.Office.Core.CommandBarPopup _toolbarPopupInsertColumns;
		private static Microsoft.Office.Core.CommandBarPopup _toolbarPopupInsertRows;

		private static Microsoft.Office.Core.CommandBarButton _toolbarMenuInsertDocumentsFromTemplate;
		private static Microsoft.Office.Core.CommandBarButton _toolbarMenuInsertDocumentsFromComputer;

		private static Microsoft.Office.Core.CommandBarButton _toolbarMenuInsertRowsBlank;
		private static Microsoft.Office.Core.CommandBarButton _toolbarMenuInsertRowsSectionHeader;
		private static Microsoft.Office.Core.CommandBarButton _toolbarMenuInsertRowsGroupHeader;
		private static Microsoft.Office.Core.CommandBarButton _toolbarMenuInsertRowsColumnHeader;
		private static Microsoft.Office.Core.CommandBarButton _toolbarMenuInsertRowsAccount;
		private static Microsoft.Office.Core.CommandBarButton _toolbarMenuInsertRowsGroupSubtotal;
		private static Microsoft.Office.Core.CommandBarButton _toolbarMenuInsertRowsGroupTotal;
		private static Microsoft.Office.Core.CommandBarButton _toolbarMenuInsertRowsSubtotal;
		private static Microsoft.Office.Core.CommandBarButton _toolbarMenuInsertRowsTotal;

		private static Microsoft.Office.Core.CommandBarButton _toolbarMenuInsertColumnBlank;
		private static Microsoft.Office.Core.CommandBarButton _toolbarMenuInsertColumnAccounts;
		private static Microsoft.Office.Core.CommandBarButton _toolbarMenuInsertColumnFenriVexData;
		private static Microsoft.Office.Core.CommandBarButton _toolbarMenuInsertColumnFenriVexDataActual;
		private static Microsoft.Office.Core.CommandBarButton _toolbarMenuInsertColumnFenriVexDataBudget;
		private static Microsoft.Office.Core.CommandBarButton _toolbarMenuInsertColumnVariance;
		private static Microsoft.Office.Core.CommandBarButton _toolbarMenuInsertColumnPercentOfWhole;
		private static Microsoft.Office.Core.CommandBarButton _toolbarMenuInsertColumnPercentOfBudget;
		private static Microsoft.Office.Core.CommandBarButton _toolbarMenuInsertColumnSummaryTotal;
		private static Microsoft.Office.Core.CommandBarButton _toolbarMenuInsertColumnGrandTotal;

		/// <summary>
		/// These fields hold the single workbook and its currently tracked sheet. All toolbar state
		/// is global to the Excel instance.
		/// </summary>
		private static IWorkbook _workbook;
		/// <summary>
		/// This field always refers to the sheet whose handlers are currently attached, or to null.
		/// </summary>
		private static ISheet _worksheet;

		/// <summary>
		/// Creates the FSD command bar (toolbar) for the instance of Excel
		/// </summary>
		internal static void CreateFsdToolbar(Microsoft.Office.Interop.Excel.Application currentApplication, IWorkbook fsdWorkbook)
		{
			try
			{
				// The fourth argument marks the bar as temporary, so Excel discards it when the
				// application closes and this method builds it again each session.
				_excelToolBar = (Microsoft.Office.Core.CommandBar)currentApplication.CommandBars.Add(
					Properties.CommandButtonResource.CustomToolbarName,
					Microsoft.Office.Core.MsoBarPosition.msoBarTop,
					Type.Missing,
					true);

				//Add toolbar buttons
				AddExcelToolBarButtons();

				_excelToolBar.Visible = true;

				//Hook workbook activation handlers
				_workbook = fsdWorkbook;
				// The buttons must exist before this point, because SetToolbarState dereferences
				// the button fields directly. Moving this above AddExcelToolBarButtons would throw
				// a NullReferenceException.
				_worksheet = _workbook.ActiveSheet;
				SetToolbarState(_worksheet);
				// Workbook-level handlers are attached once, here. Repeating this method on the
				// same workbook would attach them again and fire each handler twice.
				_workbook.WorkbookActivated += WorkbookActivated;
				_workbook.WorkbookDeactivated += WorkbookDeactivated;

				_workbook.SelectedSheetChanged += WorkbookSelectedSheetChanged;
				// Sheet handlers are attached only when the sheet has a Statement.
				// WorkbookSelectedSheetChanged uses the same test when it detaches them, so attach
				// and detach stay paired.
				if (_worksheet != null && _worksheet.Statement != null)
				{
					_worksheet.Statement.InsertableColumnListChanged += StatementInsertableColumnListChanged;
					_worksheet.RowSelectionChanged += WorksheetRowSelectionChanged;
					_worksheet.QuickZoomStateChanged += WorksheetQuickZoomStateChanged;
				}
			}
			catch (Exception ex)
			{
				// Every failure, including COM errors from Excel, reaches the caller as
				// FsdException with the original exception as its inner exception.
				throw new Fsd.Common.FsdException("Error while creating FsdToolbar", ex);
			}
		}

		private static Microsoft.Office.Core.CommandBarButton ToolbarButtonCreator(string toolTip, Bitmap buttonImage)
		{
			Microsoft.Office.Core.CommandBarButton button = null;
			// The last argument marks the control as not temporary. It still goes away with the
			// temporary bar that owns it.
			button = (Microsoft.Office.Core.CommandBarButton)_excelToolBar.Controls.Add(Microsoft.Office.Core.MsoControlType.msoControlButton,
																Type.Missing,
																Type.Missing,
																Type.Missing,
																false
																);
			// Icon and caption are both shown, so a button created with UseIcons set to false or
			// with a null image still displays its caption text.
			button.Style = Microsoft.Office.Core.MsoButtonStyle.msoButtonIconAndCaption;
			button.TooltipText = toolTip;

			//Attach button image if selected
			if ((_useIcons) && buttonImage != null)
			{
				Bitmap buttonCopy = buttonImage;
				button.Picture = Common.ButtonImageHelper.GetIPictureDispFromImage(buttonCopy);
				// The mask is built from the same bitmap, keyed on StdTransparentColor. Pixels of
				// that colour are drawn transparent, so the image must use exactly that colour for
				// its background.
				button.Mask = Common.ButtonImageHelper.GetIPictureDispFromImage(Common.ButtonImageHelper.CreateMaskBitmap(buttonCopy, Common.ButtonImageHelper.StdTransparentColor));
			}

			return button;
		}

		private static Microsoft.Office.Core.CommandBarPopup ToolbarPopUpCreator(string toolTip, string caption)
		{
			Microsoft.Office.Core.CommandBarPopup popup = null;
			popup = (Microsoft.Office.Core.CommandBarPopup)_excelToolBar.Controls.Add(Microsoft.Office.Core.MsoControlType.msoControlPopup,
																		   Type.Missing,
																		   Type.Missing,
																		   Type.Missing,
																		   false
																		   );

			popup.TooltipText = toolTip;
			popup.Caption = caption;

			return popup;
		}

		private static Microsoft.Office.Core.CommandBarButton AddPopUpMenuItem(Microsoft.Office.Core.CommandBarPopup Parent, string Caption)
		{
			Microsoft.Office.Core.CommandBarControl popupMenuItem = null;
			// Menu items are added as temporary controls of the popup.
			popupMenuItem = Parent.Controls.Add(Microsoft.Office.Core.MsoControlType.msoControlButton,
											   Type.Missing,
											   Type.Missing,
											   Type.Missing,
											   true);

			popupMenuItem.Caption = Caption;
			popupMenuItem.Visible = true;
			// The cast holds because the control was created as msoControlButton.
			return (Microsoft.Office.Core.CommandBarButton)popupMenuItem;
		}

		/// <summary>
		/// Sets the toolbar state.
		/// </summary>
		/// <param name="workSheet">The work sheet that is active.</param>
		private static void SetToolbarState(ISheet workSheet)
		{
			// A null sheet disables the insert popups, recalculate, roll-up, split and quick zoom.
			// Help, PDF printing, the action pane, worksheet insert and document insert keep
			// whatever state they had.
			if (workSheet != null)
			{
				//set all the toolbar button states based on the work sheet selection
				_toolbarPopupInsertColumns.Enabled = true;
				SetInsertColumnState(workSheet);
				_toolbarPopupInsertRows.Enabled = true;
				_toolbarButtonRecalculate.Enabled = true;
				// row and quickZoomState stay null and false when the sheet has no Statement,
				// which disables the dependent buttons.
				Row row = null;
				bool quickZoomState = false;
				if (workSheet.Statement != null)
				{
					// Quick zoom availability depends on both the selected row and the selected
					// column of the sheet.
					quickZoomState = workSheet.Statement.CanQuickZoomCell(workSheet.SelectedRow, workSheet.SelectedColumn);
					// The cast requires the Statement to be a StatementBase. Any other ISheet
					// Statement implementation throws InvalidCastException here.
					row = ((StatementBase)workSheet.Statement).Rows.GetRowAt(workSheet.SelectedRow);
				}
				_toolbarButtonQuickZoom.Enabled = quickZoomState;
				// Roll-up and split apply only to an account row. A sheet without a Statement, a
				// selected row with no Row object, or any other row type disables both buttons.
				_toolbarButtonRollup.Enabled = _toolbarButtonSplitAccounts.Enabled = row != null && row.RowType == RowType.Account;
			}
			else
			{
				_toolbarPopupInsertColumns.Enabled = false;
				_toolbarPopupInsertRows.Enabled = false;
				_toolbarButtonRecalculate.Enabled = _toolbarButtonRollup.Enabled = _toolbarButtonSplitAccounts.Enabled = false;
				_toolbarButtonQuickZoom.Enabled = false;
			}
		}

		/// <summary>
		/// Sets the insert column state.
		/// </summary>
		/// <param name="workSheet">The work sheet that is active.</param>
		private static void SetInsertColumnState(ISheet workSheet)
		{
			//set insert column state based on the allowed insert columns for require rows
			if (workSheet != null && workSheet.Statement != null)
			{
				_toolbarMenuInsertColumnAccounts.Enabled = workSheet.Statement.InsertableColumnTypes.Contains(ColumnType.Amount);
				_toolbarMenuInsertColumnPercentOfBudget.Enabled = workSheet.Statement.InsertableColumnTypes.Contains(ColumnType.BudgetPercentage);
				_toolbarMenuInsertColumnFenriVexDataActual.Enabled = workSheet.Statement.InsertableColumnTypes.Contains(ColumnType.Actual);
				_toolbarMenuInsertColumnFenriVexDataBudget.Enabled = workSheet.Statement.InsertableColumnTypes.Contains(ColumnType.Budget);
				_toolbarMenuInsertColumnFenriVexData.Enabled = workSheet.Statement.InsertableColumnTypes.Contains(ColumnType.Amount);
			}
		}

		/// <summary>
		/// Toolbars the button PDF printing_ click.
		/// </summary>
		/// <param name="Ctrl">The control that was clicked.</param>
		/// <param name="CancelDefault">if set to <c>true</c> [cancel default].</param>
		private static void ToolbarButtonPDFPrinting_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			UI.FsdButtonHandler.PDFPrintingClick();
		}

		/// <summary>
		/// Toolbars the button quick zoom_ click.
		/// </summary>
		/// <param name="Ctrl">The control that was clicked.</param>
		/// <param name="CancelDefault">if set to <c>true</c> [cancel default].</param>
		private static void ToolbarButtonQuickZoom_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			UI.FsdButtonHandler.QuickZoomClick();
		}

		/// <summary>
		/// Toolbars the button help_ click.
		/// </summary>
		/// <param name="Ctrl">The control that was clicked.</param>
		/// <param name="CancelDefault">if set to <c>true</c> [cancel default].</param>
		private static void ToolbarButtonHelp_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{

			UI.FsdButtonHandler.ShowHelp();
		}

		/// <summary>
		/// Toolbars the button action pane_ click.
		/// </summary>
		/// <param name="Ctrl">The control that was clicked.</param>
		/// <param name="CancelDefault">if set to <c>true</c> [cancel default].</param>
		private static void ToolbarButtonActionPane_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			UI.FsdButtonHandler.ShowActionPaneClick();
		}

		/// <summary>
		/// Toolbars the button insert worksheets_ click.
		/// </summary>
		/// <param name="Ctrl">The control that was clicked.</param>
		/// <param name="CancelDefault">if set to <c>true</c> [cancel default].</param>
		private static void ToolbarButtonInsertWorksheets_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			UI.FsdButtonHandler.AddNewStatementClick();
		}

		/// <summary>
		/// Toolbars the button recalculate_ click.
		/// </summary>
		/// <param name="Ctrl">The control that was clicked.</param>
		/// <param name="CancelDefault">if set to <c>true</c> [cancel default].</param>
		private static void ToolbarButtonRecalculate_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			UI.FsdButtonHandler.RecalculateClick(false);
		}

		/// <summary>
		/// Toolbars the button save as template_ click.
		/// </summary>
		/// <param name="Ctrl">The control that was clicked.</param>
		/// <param name="CancelDefault">if set to <c>true</c> [cancel default].</param>
		private static void ToolbarButtonSaveAsTemplate_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			UI.FsdButtonHandler.SaveAsTemplateClick();
		}

		/// <summary>
		/// Toolbars the button split accounts_ click.
		/// </summary>
		/// <param name="Ctrl">The control that was clicked.</param>
		/// <param name="CancelDefault">if set to <c>true</c> [cancel default].</param>
		private static void ToolbarButtonSplitAccounts_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			UI.FsdButtonHandler.SeparateAccountsClick();
		}

		/// <summary>
		/// Toolbars the button rollup_ click.
		/// </summary>
		/// <param name="Ctrl">The control that was clicked.</param>
		/// <param name="CancelDefault">if set to <c>true</c> [cancel default].</param>
		private static void ToolbarButtonRollup_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			UI.FsdButtonHandler.RollupClick();
		}

		/// <summary>
		/// Inserts the documents_ click.
		/// </summary>
		/// <param name="Ctrl">The control that was clicked.</param>
		/// <param name="CancelDefault">if set to <c>true</c> [cancel default].</param>
		private static void InsertDocuments_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			// This runs the popup control, so a click on the companion image button behaves like a
			// click on the popup.
			_toolbarPopupInsertDocuments.Execute();
		}

		/// <summary>
		/// Inserts the documents from computer_ click.
		/// </summary>
		/// <param name="Ctrl">The control that was clicked.</param>
		/// <param name="CancelDefault">if set to <c>true</c> [cancel default].</param>
		private static void InsertDocumentsFromComputer_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			UI.FsdButtonHandler.AddSupportingDocumentsFromComputer();
		}

		/// <summary>
		/// Inserts the documents from template_ click.
		/// </summary>
		/// <param name="Ctrl">The control that was clicked.</param>
		/// <param name="CancelDefault">if set to <c>true</c> [cancel default].</param>
		private static void InsertDocumentsFromTemplate_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			UI.FsdButtonHandler.AddSupportingDocumentsFromTemplate();
		}

		/// <summary>
		/// Inserts the rows_ click.
		/// </summary>
		/// <param name="Ctrl">The control that was clicked.</param>
		/// <param name="CancelDefault">if set to <c>true</c> [cancel default].</param>
		private static void InsertRows_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			// This has the same role as InsertDocuments_Click, for the row popup.
			_toolbarPopupInsertRows.Execute();
		}

		/// <summary>
		/// Inserts the rows blank_ click.
		/// </summary>
		/// <param name="Ctrl">The control that was clicked.</param>
		/// <param name="CancelDefault">if set to <c>true</c> [cancel default].</param>
		private static void InsertRowsBlank_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			UI.FsdButtonHandler.InsertBlankRows();
		}

		/// <summary>
		/// Inserts the rows section header_ click.
		/// </summary>
		/// <param name="Ctrl">The control that was clicked.</param>
		/// <param name="CancelDefault">if set to <c>true</c> [cancel default].</param>
		private static void InsertRowsSectionHeader_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			UI.FsdButtonHandler.InsertPrimaryCaptionRows();
		}

		/// <summary>
		/// Inserts the rows group header_ click.
		/// </summary>
		/// <param name="Ctrl">The control that was clicked.</param>
		/// <param name="CancelDefault">if set to <c>true</c> [cancel default].</param>
		private static void InsertRowsGroupHeader_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			UI.FsdButtonHandler.InsertSecondaryCaptionRows();
		}

		/// <summary>
		/// Inserts the rows column header_ click.
		/// </summary>
		/// <param name="Ctrl">The control that was clicked.</param>
		/// <param name="CancelDefault">if set to <c>true</c> [cancel default].</param>
		private static void InsertRowsColumnHeader_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			UI.FsdButtonHandler.InsertColumnHeaderRows();
		}

		/// <summary>
		/// Inserts the rows account_ click.
		/// </summary>
		/// <param name="Ctrl">The control that was clicked.</param>
		/// <param name="CancelDefault">if set to <c>true</c> [cancel default].</param>
		private static void InsertRowsAccount_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			UI.FsdButtonHandler.InsertAccountRows();
		}

		/// <summary>
		/// Inserts the rows group subtotal_ click.
		/// </summary>
		/// <param name="Ctrl">The control that was clicked.</param>
		/// <param name="CancelDefault">if set to <c>true</c> [cancel default].</param>
		private static void InsertRowsGroupSubtotal_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			UI.FsdButtonHandler.InsertGroupSubtotalRows();
		}

		/// <summary>
		/// Inserts the rows group total_ click.
		/// </summary>
		/// <param name="Ctrl">The control that was clicked.</param>
		/// <param name="CancelDefault">if set to <c>true</c> [cancel default].</param>
		private static void InsertRowsGroupTotal_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			UI.FsdButtonHandler.InsertGroupTotalRows();
		}

		/// <summary>
		/// Inserts the rows subtotal_ click.
		/// </summary>
		/// <param name="Ctrl">The control that was clicked.</param>
		/// <param name="CancelDefault">if set to <c>true</c> [cancel default].</param>
		private static void InsertRowsSubtotal_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			UI.FsdButtonHandler.InsertSubtotalRows();
		}

		/// <summary>
		/// Inserts the rows total_ click.
		/// </summary>
		/// <param name="Ctrl">The control that was clicked.</param>
		/// <param name="CancelDefault">if set to <c>true</c> [cancel default].</param>
		private static void InsertRowsTotal_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			UI.FsdButtonHandler.InsertTotalRows();
		}

		/// <summary>
		/// Inserts the columns_ click.
		/// </summary>
		/// <param name="Ctrl">The control that was clicked.</param>
		/// <param name="CancelDefault">if set to <c>true</c> [cancel default].</param>
		private static void InsertColumns_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			// This has the same role as InsertDocuments_Click, for the column popup.
			_toolbarPopupInsertColumns.Execute();
		}

		/// <summary>
		/// Inserts the column blank_ click.
		/// </summary>
		/// <param name="Ctrl">The control that was clicked.</param>
		/// <param name="CancelDefault">if set to <c>true</c> [cancel default].</param>
		private static void InsertColumnBlank_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			UI.FsdButtonHandler.InsertBlankColumns();
		}

		/// <summary>
		/// Inserts the column accounts_ click.
		/// </summary>
		/// <param name="Ctrl">The control that was clicked.</param>
		/// <param name="CancelDefault">if set to <c>true</c> [cancel default].</param>
		private static void InsertColumnAccounts_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			UI.FsdButtonHandler.InsertAccountsColumns();
		}

		/// <summary>
		/// Inserts the column fenrivex data_ click.
		/// </summary>
		/// <param name="Ctrl">The control that was clicked.</param>
		/// <param name="CancelDefault">if set to <c>true</c> [cancel default].</param>
		private static void InsertColumnFenriVexData_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			UI.FsdButtonHandler.InsertFenriVexDataColumns();
		}
		/// <summary>
		/// Inserts the column fenrivex data actual_ click.
		/// </summary>
		/// <param name="Ctrl">The control that was clicked.</param>
		/// <param name="CancelDefault">if set to <c>true</c> [cancel default].</param>
		private static void InsertColumnFenriVexDataActual_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			UI.FsdButtonHandler.InsertFenriVexDataActualColumns();
		}

		/// <summary>
		/// Inserts the column fenrivex data budget_ click.
		/// </summary>
		/// <param name="Ctrl">The control that was clicked.</param>
		/// <param name="CancelDefault">if set to <c>true</c> [cancel default].</param>
		private static void InsertColumnFenriVexDataBudget_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			UI.FsdButtonHandler.InsertFenriVexDataBudgetColumns();
		}

		/// <summary>
		/// Inserts the column variance_ click.
		/// </summary>
		/// <param name="Ctrl">The control that was clicked.</param>
		/// <param name="CancelDefault">if set to <c>true</c> [cancel default].</param>
		private static void InsertColumnVariance_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			UI.FsdButtonHandler.InsertVarianceColumns();
		}

		/// <summary>
		/// Inserts the column percent whole_ click.
		/// </summary>
		/// <param name="Ctrl">The control that was clicked.</param>
		/// <param name="CancelDefault">if set to <c>true</c> [cancel default].</param>
		private static void InsertColumnPercentWhole_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			UI.FsdButtonHandler.InsertPercentOfWholeColumns();
		}

		/// <summary>
		/// Inserts the column percent budget_ click.
		/// </summary>
		/// <param name="Ctrl">The control that was clicked.</param>
		/// <param name="CancelDefault">if set to <c>true</c> [cancel default].</param>
		private static void InsertColumnPercentBudget_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			UI.FsdButtonHandler.InsertPercentOfBudgetColumns();
		}

		/// <summary>
		/// Inserts the column summary total_ click.
		/// </summary>
		/// <param name="Ctrl">The control that was clicked.</param>
		/// <param name="CancelDefault">if set to <c>true</c> [cancel default].</param>
		private static void InsertColumnSummaryTotal_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			UI.FsdButtonHandler.InsertTotalColumns();
		}

		/// <summary>
		/// Inserts the column grand total_ click.
		/// </summary>
		/// <param name="Ctrl">The control that was clicked.</param>
		/// <param name="CancelDefault">if set to <c>true</c> [cancel default].</param>
		private static void InsertColumnGrandTotal_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			UI.FsdButtonHandler.InsertRowTotalColumns();
		}

		/// <summary>
		/// Workbooks the activated.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private static void WorkbookActivated(object sender, EventArgs e)
		{
			// Activation enables every control regardless of the selected row. Only quick zoom is
			// recomputed from the current cell.
			_toolbarButtonSplitAccounts.Enabled = true;
			_toolbarButtonRollup.Enabled = true;
			_toolbarButtonActionPane.Enabled = true;
			_toolbarButtonInsertWorksheets.Enabled = true;
			_toolbarButtonRecalculate.Enabled = true;
			_toolbarButtonHelp.Enabled = true;
			_toolbarButtonPDFPrinting.Enabled = true;
			_toolbarPopupInsertDocuments.Enabled = true;
			_toolbarPopupInsertColumns.Enabled = true;
			_toolbarPopupInsertRows.Enabled = true;

			bool quickZoomState = false;
			// With no sheet or no Statement, quick zoom stays disabled.
			if (_worksheet != null && _worksheet.Statement != null)
			{
				quickZoomState = _worksheet.Statement.CanQuickZoomCell(_worksheet.SelectedRow, _worksheet.SelectedColumn);
			}
			_toolbarButtonQuickZoom.Enabled = quickZoomState;
		}

		/// <summary>
		/// Disables the toolbar.
		/// </summary>
		public static void DisableToolbar()
		{
			// Only the bar's own Enabled flag is cleared. The individual controls keep their
			// states and show them again if the bar is re-enabled.
			_excelToolBar.Enabled = false;
		}

		/// <summary>
		/// Workbooks the deactivated.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private static void WorkbookDeactivated(object sender, EventArgs e)
		{
			// Deactivation disables each control individually. The bar itself stays enabled,
			// unlike DisableToolbar.
			_toolbarButtonSplitAccounts.Enabled = false;
			_toolbarButtonRollup.Enabled = false;
			_toolbarButtonActionPane.Enabled = false;
			_toolbarButtonInsertWorksheets.Enabled = false;
			_toolbarButtonRecalculate.Enabled = false;
			_toolbarButtonHelp.Enabled = false;
			_toolbarButtonQuickZoom.Enabled = false;
			_toolbarButtonPDFPrinting.Enabled = false;
			_toolbarPopupInsertDocuments.Enabled = false;
			_toolbarPopupInsertColumns.Enabled = false;
			_toolbarPopupInsertRows.Enabled = false;
		}

		/// <summary>
		/// Workbooks the selected sheet changed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="StatementModel.Events.SheetEventArgs"/> instance containing the event data.</param>
		private static void WorkbookSelectedSheetChanged(object sender, StatementModel.Events.SheetEventArgs e)
		{
			// Unhook previous workSheet handlers
			if (_worksheet != null && _worksheet.Statement != null)
			{
				// Handlers are detached from the old sheet before _worksheet is replaced. Without
				// this, the old sheet would keep driving the toolbar, and returning to it would
				// attach a second copy of each handler.
				_worksheet.RowSelectionChanged -= WorksheetRowSelectionChanged;
				_worksheet.QuickZoomStateChanged -= WorksheetQuickZoomStateChanged;
				// If the Statement changed while the sheet was active, this detaches from the
				// current Statement, not the one that was hooked.
				_worksheet.Statement.InsertableColumnListChanged -= StatementInsertableColumnListChanged;
			}

			//Set the active work sheet
			_worksheet = e.Sheet;

			// Hook cell activation handler for the new worksheet
			if (_worksheet != null && _worksheet.Statement != null)
			{
				_worksheet.RowSelectionChanged += WorksheetRowSelectionChanged;
				_worksheet.QuickZoomStateChanged += WorksheetQuickZoomStateChanged;
				_worksheet.Statement.InsertableColumnListChanged += StatementInsertableColumnListChanged;
			}

			//Set toolbar state based on the new worksheet
			SetToolbarState(_worksheet);
		}

		/// <summary>
		/// Worksheets the row selection changed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="StatementModel.Events.RowEventArgs"/> instance containing the event data.</param>
		private static void WorksheetRowSelectionChanged(object sender, StatementModel.Events.RowEventArgs e)
		{
			// This reads the workbook's active sheet at event time rather than the cached
			// _worksheet, so the result reflects whichever sheet Excel reports as active.
			if (_workbook.ActiveSheet.Statement != null)
			{
				// When SelectedRow has no Row object, row is null and both buttons are disabled.
				Row row = ((StatementBase)_workbook.ActiveSheet.Statement).Rows.GetRowAt(_workbook.ActiveSheet.SelectedRow);
				_toolbarButtonRollup.Enabled = _toolbarButtonSplitAccounts.Enabled = row != null && row.RowType == RowType.Account;
			}
		}

		/// <summary>
		/// Statements the insertable column list changed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private static void StatementInsertableColumnListChanged(object sender, System.EventArgs e)
		{
			// This refreshes the whole toolbar, not only the column menu, so the quick zoom and
			// row-dependent buttons are re-evaluated too.
			SetToolbarState(_worksheet);
		}

		/// <summary>
		/// Handles the QuickZoomStateChanged event of the worksheet control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="StatementModel.Events.QuickZoomEventArgs"/> instance containing the event data.</param>
		private static void WorksheetQuickZoomStateChanged(object sender, StatementModel.Events.QuickZoomEventArgs e)
		{
			// The sheet supplies the new quick zoom state directly, so the cell is not re-queried
			// here.
			SetQuickZoomEnable(e.Enabled);
		}

		/// <summary>
		/// Sets the recalculate state.
		/// </summary>
		/// <param name="enabledState">State of the enabled.</param>
		public static void SetRecalculateState(bool enabledState)
		{
			// The null check lets this be called before CreateFsdToolbar has built the buttons. In
			// that case the call does nothing.
			if (_toolbarButtonRecalculate != null)
			{
				_toolbarButtonRecalculate.Enabled = enabledState;
			}
		}

		/// <summary>
		/// Sets the state of the quick zoom.
		/// </summary>
		/// <param name="enabledState">State of the enabled.</param>
		public static void SetQuickZoomEnable(bool enabledState)
		{
			// Unlike SetRecalculateState, this assumes the toolbar already exists.
			_toolbarButtonQuickZoom.Enabled = enabledState;
		}
	}
}
