/*
 * Keeps the two operands of a variance column: up to two amount, actual, budget or total columns
 * to its left. They are recorded in a ColumnReferenceMemento with a fixed position, 0 for operand
 * one and 1 for operand two, and copied onto the variance column's Operand1Name and Operand2Name.
 * Slots are filled in order, operand two first. A removed reference frees only its own slot, which
 * the next add refills. InsertColumnAt fills the slots from the nearest columns to the left that
 * the add accepts.
 */
using System;
using System.Linq;
using StatementModel.Properties;

namespace StatementModel.ColumnStrategies
{
    #region VarianceReferenceStrategy
    public class VarianceReferenceStrategy : IColumnReferenceStrategy
    {
        #region Members
        /// <summary>
        /// Reference limit. NeedsReferenceColumn stops asking for more columns once the map holds
        /// this many.
        /// </summary>
        private const int _maxOperands = 2;
        /// <summary>
        /// Index of each operand in GetOperandReferenceInfo's array, and the position stored in its
        /// info.
        /// </summary>
        private const int _firstOperandPosition = 0;
        private const int _secondOperandPosition = 1;
        private string _firstOperandColumn;
        private ColumnReferenceMemento _referenceMemento;
        private string _secondOperandColumn;
        #endregion
        #region Properties
        public ColumnReferenceMemento ReferenceMemento
        {
            get { return _referenceMemento; }
            set { _referenceMemento = value; }
        }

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
        public VarianceReferenceStrategy()
        {
            _firstOperandColumn = null;
            _secondOperandColumn = null;
            _referenceMemento = new ColumnReferenceMemento();
        }

        public bool AddReferenceColumn(Column column, Column currentColumn)
        {
            // The size guard uses >, so it rejects a column only when the map already holds more
            // than two entries. With exactly two entries, a name not yet in the map still passes
            // this guard.
            if (column == null || currentColumn == null || currentColumn == column ||
                String.IsNullOrEmpty(column.Name) || _referenceMemento.ColumnMap.Count > _maxOperands)
            {
                return false;
            }
            bool columnAdded = false;
            // Columns without balance info are not referenced, and the result stays false.
            if (column.ContainsBalanceInfo)
            {
                if (String.IsNullOrEmpty(_firstOperandColumn) || String.IsNullOrEmpty(_secondOperandColumn) ||
                    (!_referenceMemento.ColumnMap.ContainsKey(column.Name)))
                {
                    // Operand two is filled first, then operand one. For example, adding Actual A
                    // then Budget B gives operand two A at position 1 and operand one B at
                    // position 0. If both slots are already set, neither name changes and the info
                    // is stored at position 1.
                    if (column.AddColumn(currentColumn))
                    {
                        int operandPosition = _secondOperandPosition;
                        if (String.IsNullOrEmpty(_secondOperandColumn))
                        {
                            _secondOperandColumn = column.Name;
                            currentColumn.Operand2Name = column.Name;
                        }
                        else if (String.IsNullOrEmpty(_firstOperandColumn))
                        {
                            _firstOperandColumn = column.Name;
                            currentColumn.Operand1Name = column.Name;
                            operandPosition = _firstOperandPosition;
                        }
                        _referenceMemento.AddColumnInfo(new ColumnReferenceInfo(column.Name, column.ColumnType, operandPosition));
                        columnAdded = true;
                    }
                }
            }
            return columnAdded;
        }
        /// <summary>
        /// The position is ignored; the slot is chosen by which operand is empty.
        /// </summary>
        public bool AddReferenceColumnAt(int position, Column column, Column currentColumn)
        {
            return AddReferenceColumn(column, currentColumn);
        }
        public IColumnReferenceStrategy CreateCopy()
        {
            // The copy gets a memento built from this one through its copy constructor, plus the
            // same operand names.
            VarianceReferenceStrategy copyThis = new VarianceReferenceStrategy();

            copyThis._firstOperandColumn = _firstOperandColumn;
            copyThis._referenceMemento = new ColumnReferenceMemento(this._referenceMemento);
            copyThis._secondOperandColumn = _secondOperandColumn;
            return copyThis;
        }
        public ColumnCollection InsertColumnAt(int currentIndex, ColumnCollection columns, Column currentColumn)
        {
            // Offers the preceding columns nearest first. NeedsReferenceColumn turns false once
            // two references are held, so only the two nearest accepted columns are taken. There
            // is no null check on columns here.
            for (int index = currentIndex - 1; index >= 0; --index)
            {
                Column column = columns.GetColumnAt(index);
                if (column != null && NeedsReferenceColumn(column.ColumnType))
                {
                    AddReferenceColumn(column, currentColumn);
                }
            }
            // Variance columns never take references away from other columns, so this collection
            // is always empty.
            return new ColumnCollection();
        }
        public ColumnReferenceInfo[] GetColumnTypeReferenceInfo(ColumnType columnType)
        {
            return _referenceMemento.GetColumnInfo(columnType);
        }
        public ColumnReferenceInfo[] GetSyncReferenceInfo()
        {
            return new ColumnReferenceInfo[0];
        }
        public ColumnReferenceInfo[] GetOperandReferenceInfo()
        {
            // Index 0 holds operand one and index 1 holds operand two, each as the memento returns
            // it for the stored name.
            ColumnReferenceInfo[] operandInfo = new ColumnReferenceInfo[2];
            operandInfo[_firstOperandPosition] = _referenceMemento.GetColumnInfo(_firstOperandColumn);
            operandInfo[_secondOperandPosition] = _referenceMemento.GetColumnInfo(_secondOperandColumn);
            return operandInfo;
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
            // Once two references are held, every type is refused.
            if (_referenceMemento.ColumnMap.Count < _maxOperands)
            {
                switch (columnType)
                {
                    case ColumnType.Amount:
                    case ColumnType.Actual:
                    case ColumnType.Budget:
                    case ColumnType.Total:
                    return true;
                }
            }
            return false;
        }
        public void RemoveReferenceColumn(Column column, Column currentColumn)
        {
            // Null arguments are a silent no-op here, whereas UpdateReferenceColumnName throws on
            // a null currentColumn.
            if (column == null || currentColumn == null || String.IsNullOrEmpty(column.Name))
            {
                return;
            }
            if (_referenceMemento.ColumnMap.ContainsKey(column.Name))
            {
                _referenceMemento.RemoveColumnInfo(column.Name);
                column.RemoveColumn(currentColumn);
                //Remove the reference to this column from the variance
                if (String.Equals(_firstOperandColumn, column.Name, StringComparison.CurrentCulture))
                {
                    _firstOperandColumn = String.Empty;
                }
                if (String.Equals(_secondOperandColumn, column.Name, StringComparison.CurrentCulture))
                {
                    _secondOperandColumn = String.Empty;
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
            // Re-keys the info by removing it and adding it back, which keeps its stored position.
            if (_referenceMemento.ColumnMap.ContainsKey(oldColumnName))
            {
                ColumnReferenceInfo info = _referenceMemento.GetColumnInfo(oldColumnName);
                info.ColumnName = newColumnName;
                _referenceMemento.RemoveColumnInfo(oldColumnName);
                _referenceMemento.AddColumnInfo(info);
            }
            // The match is case-insensitive and applies even when the old name is absent from the
            // map.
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
            // Adopts the caller's instance, and referenceType is unused. When a slot is cleared,
            // currentColumn's operand names are not refreshed.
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
