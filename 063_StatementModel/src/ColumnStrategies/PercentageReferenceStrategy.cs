/*
 * Tracks one operand column and one operand row for the owning column. The operand name, the
 * owning column's Operand1Name and Operand2Name, and the memento's column map are updated
 * together. Adding records the link in both directions through the operand column's AddColumn,
 * removing undoes both sides, and renaming rewrites the map key. InsertColumnAt walks left from
 * the new column to pick the first suitable column as operand, and UpdateReferenceMemento rebuilds
 * the operand name from a supplied memento.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace StatementModel.ColumnStrategies
{
    public class PercentageReferenceStrategy : IColumnReferenceStrategy
    {
        /// <summary>
        /// Position stored in each ColumnReferenceInfo this strategy adds, and the index read back
        /// in UpdateReferenceMemento; only position 0 exists because there is a single operand.
        /// </summary>
        const int _operandPosition = 0;

        /// <summary>
        /// Name of the current operand column; null or empty means none, and only then do
        /// AddReferenceColumn and NeedsReferenceColumn accept a new one.
        /// </summary>
        String _operandColumn;
        String _operandRow;

        ColumnReferenceMemento _referenceMemento;

        public PercentageReferenceStrategy()
        {
            _operandColumn = null;
            _referenceMemento = new ColumnReferenceMemento();
        }

        public ColumnReferenceMemento ReferenceMemento
        {
            get { return _referenceMemento; }
            set { _referenceMemento = value; }
        }

        public String Formula
        {
            get { return _referenceMemento.ColumnFormula; }
            set { _referenceMemento.ColumnFormula = value; }
        }

        public String TotalFormula
        {
            get { return _referenceMemento.ColumnTotalFormula; }
            set { _referenceMemento.ColumnTotalFormula = value; }
        }

        /// <summary>
        /// Accepts column as the operand only when no operand is set, column is a different, named
        /// column, and column reports balance info. The operand column is then asked to record the
        /// owning column through its own AddColumn. Only if that succeeds does this strategy store
        /// the name, set Operand1Name and add a map entry at position 0. Any rejection returns
        /// false and changes nothing.
        /// </summary>
        public bool AddReferenceColumn(Column column, Column currentColumn)
        {
            if (currentColumn == null)
            {
                throw new ArgumentNullException("currentColumn");
            }

            if (column == null || currentColumn == null ||
                currentColumn == column ||
                String.IsNullOrEmpty(column.Name) ||
                !String.IsNullOrEmpty(_operandColumn))
            {
                return false;
            }

            bool result = false;

            // Columns without balance info are never taken as operands, even when
            // NeedsReferenceColumn asks for their type.
            if (column.ContainsBalanceInfo)
            {
                if (String.IsNullOrEmpty(_operandColumn) ||
                    !_referenceMemento.ColumnMap.ContainsKey(column.Name))
                {
                    if (column.AddColumn(currentColumn))
                    {
                        _operandColumn = column.Name;
                        currentColumn.Operand1Name = column.Name;
                        _referenceMemento.AddColumnInfo(
                            new ColumnReferenceInfo(column.Name, column.ColumnType, _operandPosition));
                        result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Only positions of 0 or below are accepted, which fits the single operand slot; the
        /// position is then dropped.
        /// </summary>
        public bool AddReferenceColumnAt(int position, Column column,
            Column currentColumn)
        {
            if (position > 0)
            {
                return false;
            }

            return AddReferenceColumn(column, currentColumn);
        }

        /// <summary>
        /// Copies both operand names and builds a new memento object from the current one.
        /// </summary>
        public IColumnReferenceStrategy CreateCopy()
        {
            PercentageReferenceStrategy newStrategy
                = new PercentageReferenceStrategy();
            newStrategy._operandColumn = _operandColumn;
            newStrategy._operandRow = _operandRow;
            newStrategy._referenceMemento = new
                ColumnReferenceMemento(_referenceMemento);
            return newStrategy;
        }

        /// <summary>
        /// Scans leftwards, from the column just before currentIndex down to index 0. Once an
        /// operand is set, NeedsReferenceColumn turns false, so the nearest earlier Amount, Actual,
        /// Budget or Total column with balance info is chosen. For example, with an Amount column
        /// at 1 and a Budget column with balance info at 3, inserting at 5 picks the Budget column.
        /// The returned collection is always empty.
        /// </summary>
        public ColumnCollection InsertColumnAt(int currentIndex, ColumnCollection
            columns, Column currentColumn)
        {
            for (int index = currentIndex - 1; index >= 0; --index)
            {
                Column column = columns.GetColumnAt(index);

                if (column != null && NeedsReferenceColumn(column.ColumnType))
                {
                    AddReferenceColumn(column, currentColumn);
                }
            }

            return new ColumnCollection();
        }

        public ColumnReferenceInfo[] GetColumnTypeReferenceInfo(
            ColumnType columnType)
        {
            return _referenceMemento.GetColumnInfo(columnType);
        }

        /// <summary>
        /// This strategy keeps no sync references and always returns an empty array.
        /// </summary>
        public ColumnReferenceInfo[] GetSyncReferenceInfo()
        {
            ColumnReferenceInfo[] info = new ColumnReferenceInfo[0];
            return info;
        }

        /// <summary>
        /// Returns a one-element array holding the operand's entry, or an empty array when no
        /// operand is set or its entry is missing from the map.
        /// </summary>
        public ColumnReferenceInfo[] GetOperandReferenceInfo()
        {
            ColumnReferenceInfo[] info;

            if (!String.IsNullOrEmpty(_operandColumn) &&
                this._referenceMemento.ColumnMap.ContainsKey(_operandColumn))
            {
                info = new ColumnReferenceInfo[1];
                info[0] = _referenceMemento.ColumnMap[_operandColumn];
            }
            else
            {
                info = new ColumnReferenceInfo[0];
            }

            return info;
        }

        public bool HasReferenceColumn(String columnName)
        {
            if (!String.IsNullOrEmpty(columnName) &&
                this._referenceMemento.ColumnMap.ContainsKey(columnName))
            {
                return true;
            }

            return false;
        }

        public bool HasReferenceColumnType(ColumnType columnType)
        {
            return _referenceMemento.HasColumnInfo(columnType);
        }

        /// <summary>
        /// True only while no operand is set and the type is Amount, Actual, Budget or Total; once
        /// an operand is chosen, each type gets false.
        /// </summary>
        public bool NeedsReferenceColumn(ColumnType columnType)
        {
            if (String.IsNullOrEmpty(_operandColumn))
            {
                switch (columnType)
                {
                    case ColumnType.Amount:
                    case ColumnType.Actual:
                    case ColumnType.Budget:
                    case ColumnType.Total:
                        return true;
                    default:
                        break;
                }
            }

            return false;
        }

        /// <summary>
        /// Removes the map entry before asking column to drop its reverse link, so if that side
        /// calls back into this strategy it finds no entry and does nothing. Operand1Name is then
        /// set to the remaining operand name, which is empty when the removed column was the
        /// operand. A column with no entry in the map is ignored.
        /// </summary>
        public void RemoveReferenceColumn(Column column, Column currentColumn)
        {
            if (currentColumn == null)
            {
                throw new ArgumentNullException("currentColumn");
            }

            if (column == null || String.IsNullOrEmpty(column.Name))
            {
                return;
            }

            if (_referenceMemento.ColumnMap.ContainsKey(column.Name))
            {
                _referenceMemento.RemoveColumnInfo(column.Name);
                column.RemoveColumn(currentColumn);

                if (String.Equals(_operandColumn, column.Name,
                    StringComparison.CurrentCulture))
                {
                    _operandColumn = String.Empty;
                }

                currentColumn.Operand1Name = _operandColumn;
            }
        }

        /// <summary>
        /// Null or empty row names become an empty string; the result goes into the memento and
        /// into Operand2Name.
        /// </summary>
        public void SetReferenceRow(String rowName, Column currentColumn)
        {
            if (currentColumn == null)
            {
                throw new ArgumentNullException("currentColumn");
            }

            _operandRow = !String.IsNullOrEmpty(rowName) ? rowName : String.Empty;
            _referenceMemento.SetRowName(_operandRow);
            currentColumn.Operand2Name = _operandRow;
        }

        /// <summary>
        /// Renames the map entry by changing the stored info's name and re-adding it under the new
        /// key. The operand name is matched ignoring case, so renaming "sales" to "Net" also
        /// updates an operand stored as "Sales", and Operand1Name with it. Calls with an empty old
        /// or new name change nothing.
        /// </summary>
        public void UpdateReferenceColumnName(String oldColumnName,
            String newColumnName, Column currentColumn)
        {
            if (currentColumn == null)
            {
                throw new ArgumentNullException("currentColumn");
            }

            if (String.IsNullOrEmpty(oldColumnName) ||
                String.IsNullOrEmpty(newColumnName))
            {
                return;
            }

            if (this._referenceMemento.ColumnMap.ContainsKey(oldColumnName))
            {
                ColumnReferenceInfo info =
                    _referenceMemento.GetColumnInfo(oldColumnName);
                info.ColumnName = newColumnName;
                _referenceMemento.RemoveColumnInfo(oldColumnName);
                _referenceMemento.AddColumnInfo(info);
            }

            if (String.Equals(oldColumnName, _operandColumn,
                StringComparison.InvariantCultureIgnoreCase))
            {
                _operandColumn = newColumnName;
                currentColumn.Operand1Name = newColumnName;
            }
        }

        /// <summary>
        /// Adopts the memento and re-derives the operand. Exactly one entry of referenceType makes
        /// its name the operand. Otherwise the current operand is kept only while the map still
        /// holds it, and is cleared if not. A null memento throws.
        /// </summary>
        public void UpdateReferenceMemento(ColumnReferenceMemento
            memento, ColumnType referenceType)
        {
            if (memento == null)
            {
                throw new ArgumentNullException("memento");
            }

            this._referenceMemento = memento;

            ColumnReferenceInfo[] column =
                _referenceMemento.GetColumnInfo(referenceType);

            if (column != null && column.Length == 1)
            {
                _operandColumn = column[_operandPosition].ColumnName;
            }
            else
            {
                if (!String.IsNullOrEmpty(_operandColumn) &&
                    !_referenceMemento.ColumnMap.ContainsKey(_operandColumn))
                {
                    _operandColumn = String.Empty;
                }
            }
        }
    }
}
