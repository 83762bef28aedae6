/*
 * Tracks the two operands of a budget-percentage column: one Actual column in operand slot 0 and
 * one Budget column in slot 1. Each successful add writes the referenced name to a slot field, to
 * the current column's Operand1Name or Operand2Name, and to the shared memento as a
 * ColumnReferenceInfo. Removals and renames update all three places. InsertColumnAt fills the
 * slots by scanning the columns to the left of the current one. UpdateReferenceMemento swaps in a
 * new memento and clears any slot whose name the new memento lacks.
 */
using System;

namespace StatementModel.ColumnStrategies {
	public class BudgetPercentageReferenceStrategy : IColumnReferenceStrategy {
		#region Constants

		/// <summary>
		/// Caps the operand count: it sizes the array from GetOperandReferenceInfo and bounds
		/// NeedsReferenceColumn.
		/// </summary>
		private const int _maxOperands = 2;
		private const int _firstOperandPosition = 0;
		private const int _secondOperandPosition = 1;
		#endregion

		#region Private Variables

		/// <summary>
		/// Name of the referenced Actual column. It is null before any add and String.Empty after
		/// removal; every emptiness check uses IsNullOrEmpty, so both values mean the slot is free.
		/// </summary>
		private string _firstOperandColumn;
		private ColumnReferenceMemento _referenceMemento;
		/// <summary>
		/// Name of the referenced Budget column, kept the same way as the first operand name.
		/// </summary>
		private string _secondOperandColumn;
		#endregion

		#region Constructors

		public BudgetPercentageReferenceStrategy() {
			_firstOperandColumn = null;
			_secondOperandColumn = null;
			_referenceMemento = new ColumnReferenceMemento();
		}
		#endregion

		#region IColumnReferenceStrategy Properties

		/// <summary>
		/// Setting this swaps the memento without clearing stale operand names, unlike
		/// UpdateReferenceMemento. Formula and TotalFormula follow the new memento because they are
		/// stored in it.
		/// </summary>
		public ColumnReferenceMemento ReferenceMemento {
			get { return _referenceMemento; }
			set { _referenceMemento = value; }
		}

		public string Formula {
			get { return _referenceMemento.ColumnFormula; }
			set { _referenceMemento.ColumnFormula = value; }
		}

		public string TotalFormula {
			get { return _referenceMemento.ColumnTotalFormula; }
			set { _referenceMemento.ColumnTotalFormula = value; }
		}
		#endregion

		#region IColumnReferenceStrategy Methods

		public bool AddReferenceColumn(Column column, Column currentColumn) {
			if (currentColumn == null) {
				throw new ArgumentNullException("currentColumn");
			}

			// Null, self-reference, unnamed columns and any type other than Actual or Budget
			// return false instead of throwing; only a null currentColumn throws.
			if (column == null || ReferenceEquals(currentColumn, column) || string.IsNullOrEmpty(column.Name) || _referenceMemento.ColumnMap.Count > _maxOperands || column.ColumnType != ColumnType.Actual && column.ColumnType != ColumnType.Budget) {
				return false;
			}

			bool retVal = false;

			//Validate we are unique or were previously one of these columns
			if (column.ColumnType == ColumnType.Actual && string.IsNullOrEmpty(_firstOperandColumn) || column.ColumnType == ColumnType.Budget && string.IsNullOrEmpty(_secondOperandColumn)) {
				// Nothing changes unless column.AddColumn(currentColumn) returns true, so a
				// refused link leaves the slot, the operand name and the memento untouched. For
				// example, with an Actual column already in slot 0, a second Actual column fails
				// the check above and the method returns false.
				if (column.AddColumn(currentColumn)) {
					int operandPosition = _firstOperandPosition;
					// Actual fills operand 1 and Budget fills operand 2; a slot is only filled
					// while it is empty.
					if (column.ColumnType == ColumnType.Actual) {
						_firstOperandColumn = column.Name;
						currentColumn.Operand1Name = column.Name;
					} else {
						operandPosition = _secondOperandPosition;
						_secondOperandColumn = column.Name;
						currentColumn.Operand2Name = column.Name;
					}
					// The info stores the slot index, 0 for Actual or 1 for Budget, alongside the
					// name and type.
					_referenceMemento.AddColumnInfo(new ColumnReferenceInfo(column.Name, column.ColumnType, operandPosition));
					retVal = true;
				}
			}
			return retVal;
		}

		/// <summary>
		/// position is ignored; the slot is chosen by the column's type.
		/// </summary>
		public bool AddReferenceColumnAt(int position, Column column, Column currentColumn) {
			return AddReferenceColumn(column, currentColumn);
		}

		public IColumnReferenceStrategy CreateCopy() {
			BudgetPercentageReferenceStrategy copy = new BudgetPercentageReferenceStrategy();
			copy._firstOperandColumn = _firstOperandColumn;
			copy._secondOperandColumn = _secondOperandColumn;
			// The copy gets a new memento object built from this one rather than sharing this
			// instance's memento reference.
			copy._referenceMemento = new ColumnReferenceMemento(_referenceMemento);
			return copy;
		}

		public ColumnCollection InsertColumnAt(int currentIndex, ColumnCollection columns, Column currentColumn) {
			// Scans leftwards from the column just before currentIndex. For example, with columns
			// Actual A, Budget B, Actual C and currentIndex 3, the loop visits C, which fills slot
			// 0, then B, which fills slot 1, then A, which AddReferenceColumn rejects because slot
			// 0 is taken. The nearest Actual and Budget to the left are the ones kept.
			for (int i = currentIndex - 1; i >= 0; i--) {
				Column tmpColumn = columns.GetColumnAt(i);
				if (tmpColumn != null && NeedsReferenceColumn(tmpColumn.ColumnType)) {
					AddReferenceColumn(tmpColumn, currentColumn);
				}
			}

			// The returned collection is a new empty one; the work happens through
			// AddReferenceColumn's side effects.
			return new ColumnCollection();
		}

		public ColumnReferenceInfo[] GetColumnTypeReferenceInfo(ColumnType columnType) {
			return _referenceMemento.GetColumnInfo(columnType);
		}

		public ColumnReferenceInfo[] GetSyncReferenceInfo() {
			return new ColumnReferenceInfo[0];
		}

		public ColumnReferenceInfo[] GetOperandReferenceInfo() {
			// Index 0 holds the Actual operand's info and index 1 the Budget operand's, each
			// looked up by the stored name.
			ColumnReferenceInfo[] retVal = new ColumnReferenceInfo[_maxOperands];
			retVal[_firstOperandPosition] = _referenceMemento.GetColumnInfo(_firstOperandColumn);
			retVal[_secondOperandPosition] = _referenceMemento.GetColumnInfo(_secondOperandColumn);
			return retVal;
		}

		public bool HasReferenceColumn(string columnName) {
			return !string.IsNullOrEmpty(columnName) && _referenceMemento.ColumnMap.ContainsKey(columnName);
		}

		public bool HasReferenceColumnType(ColumnType columnType) {
			return _referenceMemento.HasColumnInfo(columnType);
		}

		public bool NeedsReferenceColumn(ColumnType columnType) {
			// True only while fewer than two references are mapped and the type is Actual or
			// Budget.
			return _referenceMemento.ColumnMap.Count < _maxOperands && (columnType == ColumnType.Actual || columnType == ColumnType.Budget);
		}

		public void RemoveReferenceColumn(Column column, Column currentColumn) {
			if (currentColumn == null) {
				throw new ArgumentNullException("currentColumn");
			}

			if (column == null || string.IsNullOrEmpty(column.Name)) {
				return;
			}

			// Columns not in the memento are ignored. Otherwise the memento entry is removed
			// first, then the column's link to currentColumn, then whichever slot held this name.
			if (_referenceMemento.ColumnMap.ContainsKey(column.Name)) {
				_referenceMemento.RemoveColumnInfo(column.Name);
				column.RemoveColumn(currentColumn);
				// The slot name is matched with a case-sensitive, current-culture comparison.
				if (string.Equals(_firstOperandColumn, column.Name, StringComparison.CurrentCulture)) {
					_firstOperandColumn = string.Empty;
				}

				if (string.Equals(_secondOperandColumn, column.Name, StringComparison.CurrentCulture)) {
					_secondOperandColumn = string.Empty;
				}
				// Both operand names are rewritten from the fields, so a cleared slot shows as
				// String.Empty on currentColumn.
				currentColumn.Operand1Name = _firstOperandColumn;
				currentColumn.Operand2Name = _secondOperandColumn;
			}
		}

		/// <summary>
		/// Does nothing; this strategy keeps no row reference.
		/// </summary>
		public void SetReferenceRow(string rowName, Column currentColumn) { }

		public void UpdateReferenceColumnName(string oldColumnName, string newColumnName, Column currentColumn) {
			if (currentColumn == null) {
				throw new ArgumentNullException("currentColumn");
			}

			if (string.IsNullOrEmpty(oldColumnName) || string.IsNullOrEmpty(newColumnName)) {
				return;
			}
			// The entry is fetched, renamed, removed under the old name and added again carrying
			// the new name.
			if (_referenceMemento.ColumnMap.ContainsKey(oldColumnName)) {
				ColumnReferenceInfo info = _referenceMemento.GetColumnInfo(oldColumnName);
				info.ColumnName = newColumnName;
				_referenceMemento.RemoveColumnInfo(oldColumnName);
				_referenceMemento.AddColumnInfo(info);
			}

			// Slot names are matched ignoring case, so a slot holding "Sales" is renamed when
			// oldColumnName is "SALES".
			if (string.Equals(oldColumnName, _firstOperandColumn, StringComparison.InvariantCultureIgnoreCase)) {
				_firstOperandColumn = newColumnName;
				currentColumn.Operand1Name = newColumnName;
			}
			if (string.Equals(oldColumnName, _secondOperandColumn, StringComparison.InvariantCultureIgnoreCase)) {
				_secondOperandColumn = newColumnName;
				currentColumn.Operand2Name = newColumnName;
			}
		}

		/// <summary>
		/// referenceType is not used.
		/// </summary>
		public void UpdateReferenceMemento(ColumnReferenceMemento memento, ColumnType referenceType) {
			if (memento == null) {
				throw new ArgumentNullException("memento");
			}

			// The memento is replaced first so the checks below test the new map. Slots whose name
			// the new map lacks are cleared, but neither currentColumn's operand names nor empty
			// slots are refilled.
			_referenceMemento = memento;

			if (!string.IsNullOrEmpty(_firstOperandColumn) && !_referenceMemento.ColumnMap.ContainsKey(_firstOperandColumn)) {
				_firstOperandColumn = string.Empty;
			}

			if (!string.IsNullOrEmpty(_secondOperandColumn) && !_referenceMemento.ColumnMap.ContainsKey(_secondOperandColumn)) {
				_secondOperandColumn = string.Empty;
			}
		}
		#endregion
	}
}
