/*
 * Null-object column reference strategy for columns that reference no others. Every query returns
 * false, an empty string or an empty array, and every mutator does nothing.
 */
namespace StatementModel.ColumnStrategies {

	#region Default Strategy

	public class DefaultColumnReferenceStrategy : IColumnReferenceStrategy {
		#region IColumnReferenceStrategy Properties

		/// <summary>
		/// Each read returns a new empty memento and assignments are discarded, so changes made to
		/// the returned memento are not kept.
		/// </summary>
		public ColumnReferenceMemento ReferenceMemento { get { return new ColumnReferenceMemento(); } set { } }
		public string Formula { get { return string.Empty; } set { } }
		public string TotalFormula { get { return string.Empty; } set { } }
		#endregion

		#region IColumnReferenceStrategy Methods

		public bool AddReferenceColumn(Column column, Column currentColumn) { return false; }
		public bool AddReferenceColumnAt(int position, Column column, Column currentColumn) { return false; }
		/// <summary>
		/// The instance holds no state, so a new one serves as a copy.
		/// </summary>
		public IColumnReferenceStrategy CreateCopy() { return new DefaultColumnReferenceStrategy(); }
		/// <summary>
		/// Returns an empty collection, as the budget-percentage strategy also does.
		/// </summary>
		public ColumnCollection InsertColumnAt(int currentIndex, ColumnCollection columns, Column currentColumn) { return new ColumnCollection(); }
		public ColumnReferenceInfo[] GetColumnTypeReferenceInfo(ColumnType columnType) { return new ColumnReferenceInfo[0]; }
		public ColumnReferenceInfo[] GetSyncReferenceInfo() { return new ColumnReferenceInfo[0]; }
		public ColumnReferenceInfo[] GetOperandReferenceInfo() { return new ColumnReferenceInfo[0]; }
		public bool HasReferenceColumn(string columnName) { return false; }
		public bool HasReferenceColumnType(ColumnType columnType) { return false; }
		public bool NeedsReferenceColumn(ColumnType columnType) { return false; }
		public void RemoveReferenceColumn(Column column, Column currentColumn) { }
		public void SetReferenceRow(string rowName, Column currentColumn) { }
		public void UpdateReferenceColumnName(string oldColumnName, string newColumnName, Column currentColumn) { }
		public void UpdateReferenceMemento(ColumnReferenceMemento memento, ColumnType referenceType) { }
		#endregion
	}
	#endregion
}
