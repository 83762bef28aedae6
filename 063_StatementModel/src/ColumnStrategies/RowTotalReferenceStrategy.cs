/*
 * Keeps the reference list of a row total column: which amount, actual, budget or total columns it
 * draws on, held in a ColumnReferenceMemento. It also keeps the names of two operand columns,
 * which it copies onto the row total's Operand1Name and Operand2Name. AddReferenceColumn,
 * RemoveReferenceColumn and InsertColumnAt change the memento and then rebuild both operand names
 * from the sorted reference list, so the operands follow the memento's contents. Renames and
 * memento swaps patch the operand names in place instead of rebuilding them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace StatementModel.ColumnStrategies
{
    #region RowTotalReferenceStrategy
    public class RowTotalReferenceStrategy : IColumnReferenceStrategy
    {
        #region Members
        /// <summary>
        /// Name written to Operand1Name. It is null until the first add or remove and String.Empty
        /// when no operand remains; both states count as unset.
        /// </summary>
        private string _firstOperandColumn;
        /// <summary>
        /// Reference infos keyed by column name, plus the formula texts. CreateCopy builds a new
        /// memento from it, while UpdateReferenceMemento adopts the caller's instance.
        /// </summary>
        private ColumnReferenceMemento _referenceMemento;
        /// <summary>
        /// Name written to Operand2Name, with the same null and empty rules as the first operand.
        /// </summary>
        private string _secondOperandColumn;
        #endregion
        #region Properties
        public ColumnReferenceMemento ReferenceMemento
        {
            get { return _referenceMemento; }
            set { _referenceMemento = value; }
        }
        /// <summary>
        /// Formula and TotalFormula read and write the current memento, so they follow any memento
        /// swapped in through ReferenceMemento or UpdateReferenceMemento.
        /// </summary>
        public string Formula
        {
            get { return _referenceMemento.ColumnFormula; }
            set { _referenceMemento.ColumnFormula = value; }
        }
        public string TotalFormula
        {
            get { return _referenceMemento.ColumnTotalFormula; }
            set { _referenceMemento.ColumnTotalFormula = value; }
        }
       #endregion
        #region Methods
        public RowTotalReferenceStrategy()
        {
            _referenceMemento = new ColumnReferenceMemento();
            _firstOperandColumn = null;
            _secondOperandColumn = null;
        }
        public bool AddReferenceColumn(Column column, Column currentColumn)
        {
            if (currentColumn == null)
            {
                throw new ArgumentNullException("currentColumn");
            }
            // A column cannot reference itself. A null or unnamed column returns false, unlike a
            // null currentColumn, which throws.
            if (column == null || (currentColumn == column) || String.IsNullOrEmpty(column.Name))
            {
                return false;
            }
            bool columnAdded = false;
            // Columns without balance info are neither added nor cause an operand reset, so the
            // result stays false.
            if (column.ContainsBalanceInfo)
            {
                // The add is skipped only when both operands are set and the name is already in
                // the map. While either operand is unset, the add is attempted even for a name
                // already referenced.
                if (String.IsNullOrEmpty(_firstOperandColumn) || String.IsNullOrEmpty(_secondOperandColumn) ||
                    (!_referenceMemento.ColumnMap.ContainsKey(column.Name)))
                {
                    // The link is recorded only if the referenced column accepts currentColumn.
                    // The stored position is the map size before adding, so the first reference
                    // gets 0 and the second gets 1.
                    if (column.AddColumn(currentColumn))
                    {
                        _referenceMemento.AddColumnInfo(
                            new ColumnReferenceInfo(column.Name, column.ColumnType, _referenceMemento.ColumnMap.Count));
                        columnAdded = true;
                    }
                }
                //Reset the operand pointers based on the new column count.
                ColumnReferenceInfo[] operands = GetOperandReferenceInfo();
                // This reset runs for every balance-info column, added or not. The first info in
                // sorted order becomes operand two and the last becomes operand one. With a single
                // reference both operands name the same column; with none, both become
                // String.Empty.
                if (operands != null && operands.Length > 0)
                {
                    _secondOperandColumn = operands[0].ColumnName;
                    _firstOperandColumn = operands[operands.Length - 1].ColumnName;
                }
                else
                {
                    _firstOperandColumn = _secondOperandColumn = String.Empty;
                }
                // Copies the result onto the row total so the column itself carries the operand
                // names.
                currentColumn.Operand1Name = _firstOperandColumn;
                currentColumn.Operand2Name = _secondOperandColumn;
            }
            return columnAdded;
        }
        /// <summary>
        /// The position is ignored, because the order comes from GetOperandReferenceInfo's sort,
        /// not the insertion point.
        /// </summary>
        public bool AddReferenceColumnAt(int position, Column column, Column currentColumn)
        {
            return AddReferenceColumn(column, currentColumn);
        }
        public IColumnReferenceStrategy CreateCopy()
        {
            // The new instance's own empty memento is replaced by one built from this memento
            // through its copy constructor, and the operand names are carried over.
            RowTotalReferenceStrategy copyThis = new RowTotalReferenceStrategy();

            copyThis._firstOperandColumn = _firstOperandColumn;
            copyThis._referenceMemento = new ColumnReferenceMemento(this._referenceMemento);
            copyThis._secondOperandColumn = _secondOperandColumn;
            return copyThis;
        }
        /// <summary>
        /// Sets up a row total placed at currentIndex. Row totals to its right give up their
        /// references to columns left of currentIndex, and currentColumn then takes over those
        /// left-side columns. Returns the row totals that lost at least one reference.
        /// </summary>
        public ColumnCollection InsertColumnAt(int currentIndex, ColumnCollection columns, Column currentColumn)
        {
            if (columns == null)
            {
                throw new ArgumentNullException("columns");
            }
            if (currentColumn == null)
            {
                throw new ArgumentNullException("currentColumn");
            }
            //A collection to hold the columns that are to be removed from the Column collection.
            ColumnCollection columnsToBeRemoved = new ColumnCollection();
            // Example: columns are Actual A, Budget B, the new row total at 2, and row total R at
            // 3 referencing A and B. R drops both and is returned, then the second loop offers B
            // and then A to the new column.
            for (int index = currentIndex; index < columns.Count; ++index)
            {
                Column column = columns.GetColumnAt(index);
                // Only other row totals are examined; other column types and currentColumn itself
                // are left alone.
                if (column != null && column.ColumnType == ColumnType.RowTotal 
                    && column != currentColumn)
                {
                    bool columnAdded = false;
                    for (int referenceIndex = currentIndex - 1; referenceIndex >= 0; --referenceIndex)
                    {
                        Column reference = columns.GetColumnAt(referenceIndex);
                        // Only reference-type columns that this row total currently holds, as
                        // reported by HasColumn, are dropped through RemoveColumn on the row
                        // total.
                        if (reference != null && NeedsReferenceColumn(reference.ColumnType)
                            && column.HasColumn(reference.Name))
                        {
                            column.RemoveColumn(reference);
                            columnAdded = true;
                        }
                    }
                    if (columnAdded)
                    {
                        columnsToBeRemoved.Add(column);
                    }
                }
            }
            // Walks leftwards from the nearest column, so nearer columns are offered first and
            // receive the lower map positions.
            for (int index = currentIndex - 1; index >= 0; --index)
            {
                Column column = columns.GetColumnAt(index);
                if (column != null && NeedsReferenceColumn(column.ColumnType))
                {
                    AddReferenceColumn(column, currentColumn);
                }
            }
            return columnsToBeRemoved;
        }
        public ColumnReferenceInfo[] GetColumnTypeReferenceInfo(ColumnType columnType)
        {
            return _referenceMemento.GetColumnInfo(columnType);
        }
        public ColumnReferenceInfo[] GetSyncReferenceInfo()
        {
            // Row totals keep no sync references, so this array is always empty.
            return new ColumnReferenceInfo[0];
        }
        public ColumnReferenceInfo[] GetOperandReferenceInfo()
        {
            // Gathers the infos of the four reference types and sorts them by
            // ColumnReferenceInfo's default ordering. AddReferenceColumn and RemoveReferenceColumn
            // take the operands from the two ends of this array.
            List<ColumnReferenceInfo> operandInfo = new List<ColumnReferenceInfo>();
            operandInfo.AddRange(_referenceMemento.GetColumnInfo(ColumnType.Amount));
            operandInfo.AddRange(_referenceMemento.GetColumnInfo(ColumnType.Actual));
            operandInfo.AddRange(_referenceMemento.GetColumnInfo(ColumnType.Budget));
            operandInfo.AddRange(_referenceMemento.GetColumnInfo(ColumnType.Total));
            operandInfo.Sort();
            return operandInfo.ToArray();
        }
        public bool HasReferenceColumn(string columnName)
        {
            // Null or empty names are reported as not referenced without touching the map.
            return !String.IsNullOrEmpty(columnName) && _referenceMemento.ColumnMap.ContainsKey(columnName);
        }
        public bool HasReferenceColumnType(ColumnType columnType)
        {
            return _referenceMemento.HasColumnInfo(columnType);
        }
        public bool NeedsReferenceColumn(ColumnType columnType)
        {
            // A row total accepts any number of amount, actual, budget or total columns, so the
            // answer depends only on the type and not on how many references are held.
            switch (columnType)
            {
                case ColumnType.Amount:
                case ColumnType.Actual:
                case ColumnType.Budget:
                case ColumnType.Total:
                    return true;
            }
            return false;
        }
        public void RemoveReferenceColumn(Column column, Column currentColumn)
        {
            if (currentColumn == null)
            {
                throw new ArgumentNullException("currentColumn");
            }
            // A null or unnamed column is a silent no-op, unlike a null currentColumn, which
            // throws.
            if (column == null || String.IsNullOrEmpty(column.Name))
            {
                return;
            }
            // Names not in the map leave the operands untouched. Otherwise the info is dropped,
            // the referenced column releases currentColumn, and the operands are rebuilt from the
            // remaining sorted infos as in AddReferenceColumn.
            if (_referenceMemento.ColumnMap.ContainsKey(column.Name))
            {
                _referenceMemento.RemoveColumnInfo(column.Name);
                column.RemoveColumn(currentColumn);
                ColumnReferenceInfo[] operands = GetOperandReferenceInfo();
                if (operands != null && operands.Length > 0)
                {
                    _secondOperandColumn = operands[0].ColumnName;
                    _firstOperandColumn = operands[operands.Length - 1].ColumnName;
                }
                else
                {
                    _firstOperandColumn = _secondOperandColumn = String.Empty;
                }
                currentColumn.Operand1Name = _firstOperandColumn;
                currentColumn.Operand2Name = _secondOperandColumn;
            }
        }
        public void SetReferenceRow(string rowName, Column currentColumn)
        {
            //Not applicable to this column strategy
        }
        public void UpdateReferenceColumnName(string oldColumnName, string newColumnName, Column currentColumn)
        {
            if (currentColumn == null)
            {
                throw new ArgumentNullException("currentColumn");
            }
            if (String.IsNullOrEmpty(oldColumnName) || String.IsNullOrEmpty(newColumnName))
            {
                return;
            }
            // The info is re-keyed by removing it and adding it back under the new name, so its
            // recorded position is kept.
            if (_referenceMemento.ColumnMap.ContainsKey(oldColumnName))
            {
                ColumnReferenceInfo info = _referenceMemento.GetColumnInfo(oldColumnName);
                info.ColumnName = newColumnName;
                _referenceMemento.RemoveColumnInfo(oldColumnName);
                _referenceMemento.AddColumnInfo(info);
            }
            // Operand names are matched case-insensitively and are renamed even when the old name
            // was not in the map.
            if (String.Equals(oldColumnName, _firstOperandColumn,
                StringComparison.InvariantCultureIgnoreCase))
            {
                _firstOperandColumn = newColumnName;
                currentColumn.Operand1Name = newColumnName;
            }
            if (String.Equals(oldColumnName, _secondOperandColumn,
                StringComparison.InvariantCultureIgnoreCase))
            {
                _secondOperandColumn = newColumnName;
                currentColumn.Operand2Name = newColumnName;
            }
        }
        public void UpdateReferenceMemento(ColumnReferenceMemento memento, ColumnType referenceType)
        {
            if (memento == null)
            {
                throw new ArgumentNullException("memento");
            }
            // Adopts the caller's memento instance, and referenceType is not used. Operand names
            // no longer in the new map are cleared, but currentColumn's Operand1Name and
            // Operand2Name are not updated here.
            _referenceMemento = memento;
            if (!String.IsNullOrEmpty(_firstOperandColumn) &&
                !_referenceMemento.ColumnMap.ContainsKey(_firstOperandColumn))
            {
                _firstOperandColumn = String.Empty;
            }
            if (!String.IsNullOrEmpty(_secondOperandColumn) &&
                !_referenceMemento.ColumnMap.ContainsKey(_secondOperandColumn))
            {
                _secondOperandColumn = String.Empty;
            }
        }
       #endregion
    }
    #endregion
}
