/*
 * Row counterpart of the column reference strategy. A row tracks the rows it references through a
 * RowReferenceMemento and a formula. It can add referenced rows normally, on demand or as total
 * rows, compute its total over a RowCollection, copy reference info from another strategy, and
 * answer queries by row name or RowType.
 */
namespace StatementModel.RowStrategies {
	public interface IRowReferenceStrategy {
		RowReferenceMemento ReferenceMemento { get; set; }
		string Formula { get; set; }
		bool AddReferenceRow(Row row, Row currentRow);
		bool AddReferenceRow(Row row, Row currentRow, bool isDemand);
		bool AddReferenceRowAsTotalRow(Row row, Row currentRow, bool isDemand);
		IRowReferenceStrategy CreateCopy();
		void CalculateTotal(Row currentRow, RowCollection rows);
		void CopyReferenceInfo(IRowReferenceStrategy strategy);
		RowReferenceInfo[] GetAllRowReferenceInfo();
		RowReferenceInfo[] GetOperandRowReferenceInfo(RowType rowType);
		RowReferenceInfo[] GetOperatorRowInfo(RowType rowType);
		RowReferenceInfo[] GetRowReferenceInfo(RowType rowType);
		RowReferenceInfo[] GetSyncReferenceInfo();
		bool HasReferenceRow(string rowName);
		bool HasReferenceRowType(RowType rowType);
		RowCollection InsertRowAt(int currentIndex, RowCollection rows, Row currentRow);
		bool NeedsReferenceRow(RowType rowType);
		/// <summary>
		/// RemoveReferenceInfo works from an info name alone, while RemoveReferenceRow takes both
		/// rows; both report success as a bool.
		/// </summary>
		bool RemoveReferenceInfo(string infoName);
		bool RemoveReferenceRow(Row row, Row currentRow);
	}
}
