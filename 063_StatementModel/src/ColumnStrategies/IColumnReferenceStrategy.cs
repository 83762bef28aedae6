/*
 * Contract through which a column manages the other columns it depends on. It covers adding,
 * removing and renaming referenced columns, querying them by name or ColumnType, and exchanging
 * reference state through a ColumnReferenceMemento.
 */
namespace StatementModel.ColumnStrategies {
	public interface IColumnReferenceStrategy {
		ColumnReferenceMemento ReferenceMemento { get; set; }
		string Formula { get; set; }
		string TotalFormula { get; set; }
		/// <summary>
		/// currentColumn is the column that owns the strategy; the budget-percentage implementation
		/// throws ArgumentNullException when it is null.
		/// </summary>
		bool AddReferenceColumn(Column column, Column currentColumn);
		bool AddReferenceColumnAt(int position, Column column, Column currentColumn);
		IColumnReferenceStrategy CreateCopy();
		ColumnCollection InsertColumnAt(int currentIndex, ColumnCollection columns, Column currentColumn);
		ColumnReferenceInfo[] GetColumnTypeReferenceInfo(ColumnType columnType);
		ColumnReferenceInfo[] GetSyncReferenceInfo();
		ColumnReferenceInfo[] GetOperandReferenceInfo();

		bool HasReferenceColumn(string columnName);
		bool HasReferenceColumnType(ColumnType columnType);
		bool NeedsReferenceColumn(ColumnType columnType);
		void RemoveReferenceColumn(Column column, Column currentColumn);
		void SetReferenceRow(string rowName, Column currentColumn);
		void UpdateReferenceColumnName(string oldColumnName, string newColumnName, Column currentColumn);
		void UpdateReferenceMemento(ColumnReferenceMemento memento, ColumnType referenceType);
	}
}
