/*
 * Contract for one worksheet that shows a Statement. It raises events when the row, column or
 * quick-zoom selection state changes and exposes the selected row and column indexes. It offers
 * operations to insert, remove and retype rows and columns, add, remove or split out accounts,
 * roll up rows, measure and update headers and footers, and save as a template.
 */
using System;
using System.Collections.ObjectModel;
using Fsd.Common;
using Fsd.Common.QBAccess;
using StatementModel.Events;

namespace StatementModel.Interfaces {
	public interface ISheet {
		#region Events

		event EventHandler<RowEventArgs> RowSelectionChanged;
		event EventHandler<ColumnEventArgs> ColumnSelectionChanged;
		event EventHandler<QuickZoomEventArgs> QuickZoomStateChanged;
		#endregion

		#region Public Properties

		string CodeName { get; }
		Statement Statement { get; }
		int SelectedRow { get; }
		int SelectedColumn { get; }
		#endregion

		#region Methods

		/// <summary>
		/// Each of the three account-adding methods takes the target Row and returns a string.
		/// </summary>
		string AddAccounts(AccountCollection accounts, Row row);
		string AddAccountRanges(AccountRangeCollection accountRanges, Row row);
		string AddAccountTypes(AccountTypeCollection accountTypes, Row row);
		void CenterOnOpen();
		void AdjustHeight(string cellFormula, string cellText);
		/// <summary>
		/// ConvertIndexToColumnId and GetColumnId map a column index or a column name to a sheet
		/// column identifier.
		/// </summary>
		string ConvertIndexToColumnId(int index);
		void DisplayZeroBalanceRows(bool enabled);
		string GetColumnId(string columnName);
		string GetDescriptionFromRow(int rowIndex);
		int GetFooterLength(Footer footer, Stylesheet stylesheet);
		int GetHeaderLength(Header header, Stylesheet stylesheet);
		int GetMaxFooterLength();
		int GetMaxHeaderLength();
		AccountCollection GetRollupAccounts();
		void InsertColumns(ColumnType columnType);
		void InsertRows(RowType rowType);
		bool IsSelectionValidForDelete();
		bool IsSelectionValidForInsert();
		void RefreshCellContents(int rowIndex, int columnIndex, bool updateStyle);
		void ReloadActiveCellStyle();
		void RemoveAccounts(Collection<string> accounts);
		void RemoveColumns();
		string RemoveRows();
		void RepeatColumnHeader(bool enabled);
		/// <summary>
		/// ResetStatement, RepeatColumnHeader, RollupSelectedRows and SaveAsTemplate have the same
		/// signatures on IWorkbook.
		/// </summary>
		void ResetStatement(Statement statement);
		void RollupSelectedRows();
		void SaveAsTemplate(string fileName, string templateName);
		void SelectRow(int rowIndex);
		bool SelectedColumnsContain(int columnIndex);
		void SplitOutSelectedAccounts(int startingRowIndex, Collection<string> accounts);
		void SetActiveCellText(string text);
		/// <summary>
		/// Takes three indexes: the column to change, the column to use as its operand, and which
		/// operand slot to set.
		/// </summary>
		void UpdateColumnOperands(int columnIndex, int operandColumnIndex, int operandIndex);
		void UpdateColumnType(ColumnType columnType);
		void UpdateHeader(Stylesheet stylesheet);
		void UpdateFooter(Stylesheet stylesheet);
		void UpdatePrintArea();
		void UpdateRowType(RowType rowType);
		#endregion
	}
}
