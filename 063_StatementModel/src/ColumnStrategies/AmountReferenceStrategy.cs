/*
 * Keeps a ColumnReferenceMemento that records the columns an amount column refers to: at most one
 * Total column, at most one RowTotal column, and variance or percentage columns, each stored with
 * a position. The add, remove, rename and lookup members all read and write that one memento.
 * Formula and TotalFormula are stored on the memento as well, so replacing it through
 * ReferenceMemento or UpdateReferenceMemento also replaces both formulas. Sync info returns the
 * Total entries, operand info is always an empty array, and NeedsReferenceColumn always returns
 * false.
 */
using System;

namespace StatementModel.ColumnStrategies
{
    public class AmountReferenceStrategy: IColumnReferenceStrategy
	{
		private const int _totalPosition = 0;
		/// <summary>
		/// Every member works on this one memento; the constructor sets it, and after that only the
		/// ReferenceMemento setter and UpdateReferenceMemento replace it.
		/// </summary>
		private ColumnReferenceMemento _referenceMemento;

		public AmountReferenceStrategy()
		{
			_referenceMemento = new ColumnReferenceMemento();
		}

		#region IColumnReferenceStrategy Members

		public ColumnReferenceMemento ReferenceMemento
		{
			get
			{
				return _referenceMemento;
			}
			set
			{
				_referenceMemento = value;
			}
		}

		public string Formula
		{
			get
			{
				return _referenceMemento.ColumnFormula;
			}
			set
			{
				_referenceMemento.ColumnFormula = value;
			}
		}

		public string TotalFormula
		{
			get
			{
				return _referenceMemento.ColumnTotalFormula;
			}
			set
			{
				_referenceMemento.ColumnTotalFormula = value;
			}
		}

		public bool AddReferenceColumn(Column column, Column currentColumn)
		{
			if (currentColumn == null)
			{
				throw new ArgumentNullException("currentColumn");
			}

			// Only a null currentColumn throws. A null column, a self-reference or an unnamed
			// column returns false and leaves the memento unchanged.
			if ((column == null) || (currentColumn == column) || string.IsNullOrEmpty(column.Name))
			{
				return false;
			}

			bool changed = false;

			switch (column.ColumnType)
			{
				case ColumnType.Total:
					// The HasColumnInfo check keeps the Total reference to one entry, always
					// stored at position 0.
					if (!this._referenceMemento.HasColumnInfo(ColumnType.Total))
					{
						_referenceMemento.AddColumnInfo(new ColumnReferenceInfo(column.Name, column.ColumnType, 0));
						changed = true;
					}
					break;

				case ColumnType.RowTotal:
					if (!this._referenceMemento.HasColumnInfo(ColumnType.RowTotal))
					{
						// The position is the map count plus one. For example, with two entries
						// already recorded, the RowTotal entry gets position 3.
						_referenceMemento.AddColumnInfo(new ColumnReferenceInfo(column.Name, column.ColumnType, this._referenceMemento.ColumnMap.Count + 1));
						changed = true;
					}
					break;

				//the metrics that require no dependents
				case ColumnType.Variance:
				case ColumnType.Percentage:
				case ColumnType.VariancePercentage:
				case ColumnType.BudgetPercentage:
					// These types are not checked for presence, so every call reaches
					// AddColumnInfo and reports true.
					this._referenceMemento.AddColumnInfo(new ColumnReferenceInfo(column.Name, column.ColumnType, (this._referenceMemento.ColumnMap.Count + 1)));
					changed = true;
					break;

				default:
					changed = false;
					break;
			}

			return changed;
		}

		public bool AddReferenceColumnAt(int position, Column column, Column currentColumn)
		{
			return this.AddReferenceColumn(column, currentColumn);
		}

		public IColumnReferenceStrategy CreateCopy()
		{
			AmountReferenceStrategy copy = new AmountReferenceStrategy();

			// The copy gets a new memento constructed from this one instead of sharing the same
			// memento object.
			copy._referenceMemento = new ColumnReferenceMemento(this._referenceMemento);

			return copy;
		}

		public ColumnCollection InsertColumnAt(int currentIndex, ColumnCollection columns, Column currentColumn)
		{
			return new ColumnCollection();
		}

		public ColumnReferenceInfo[] GetColumnTypeReferenceInfo(ColumnType columnType)
		{
			ColumnReferenceInfo[] referenceInfo = this._referenceMemento.GetColumnInfo(columnType);

			return referenceInfo;
		}

		public ColumnReferenceInfo[] GetSyncReferenceInfo()
		{
			return this._referenceMemento.GetColumnInfo(ColumnType.Total);
		}

		public ColumnReferenceInfo[] GetOperandReferenceInfo()
		{
			return new ColumnReferenceInfo[0];
		}

		public bool HasReferenceColumn(string columnName)
		{
			// A null or empty name returns false before the map is consulted.
			return (!string.IsNullOrEmpty(columnName) && this._referenceMemento.ColumnMap.ContainsKey(columnName));
		}

		public bool HasReferenceColumnType(ColumnType columnType)
		{
			return (this._referenceMemento.HasColumnInfo(columnType));
		}

		public bool NeedsReferenceColumn(ColumnType columnType)
		{
			return false;
		}

		public void RemoveReferenceColumn(Column column, Column currentColumn)
		{
			if (currentColumn == null)
			{
				throw new ArgumentNullException("currentColumn");
			}

			if ((column == null) || string.IsNullOrEmpty(column.Name))
			{
				return;
			}

			if (this._referenceMemento.ColumnMap.ContainsKey(column.Name))
			{
				this._referenceMemento.RemoveColumnInfo(column.Name);
			}
		}

		public void SetReferenceRow(string rowName, Column currentColumn)
		{

		}

		public void UpdateReferenceColumnName(string oldColumnName, string newColumnName, Column currentColumn)
		{
			if (currentColumn == null)
			{
				throw new ArgumentNullException("currentColumn");
			}

			if (string.IsNullOrEmpty(oldColumnName) || string.IsNullOrEmpty(newColumnName))
			{
				return;
			}

			// A rename takes the same info object out under the old key and adds it back after
			// ColumnName changes. Its position value travels with it.
			if (this._referenceMemento.ColumnMap.ContainsKey(oldColumnName))
			{
				ColumnReferenceInfo referenceInfo = this._referenceMemento.GetColumnInfo(oldColumnName);
				referenceInfo.ColumnName = newColumnName;
				this._referenceMemento.RemoveColumnInfo(oldColumnName);
				this._referenceMemento.AddColumnInfo(referenceInfo);
			}
		}

		public void UpdateReferenceMemento(ColumnReferenceMemento memento, ColumnType referenceType)
		{
			if (memento == null)
			{
				throw new ArgumentNullException("memento");
			}

			// From this point Formula and TotalFormula read from the new memento.
			this._referenceMemento = memento;
		}

		#endregion
	}
}
