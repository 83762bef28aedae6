/*
 * Reference strategy for total rows. It keeps a memento of referenced row names and sums their
 * cell balances into the owning row. AddReferenceRow records account and group footer rows,
 * linking the current row back into them, and records total-type rows once AddRowAsTotalRow
 * accepts them. AddReferenceRowAsTotalRow admits only one owning total unless isDemand is set.
 * CalculateTotal zeroes the current row's cells and then adds each referenced row's balance where
 * a formula is purely additive; a row named OutOfBalance instead computes assets minus liabilities
 * plus equity. Both removal methods drop the memento entry and release the owning total together.
 */
using System;
using System.Linq;
using Fsd.Common;


namespace StatementModel.RowStrategies
{
    public class TotalRowReferenceStrategy : IRowReferenceStrategy
    {
        #region Member variables

        /// <summary>
        /// Maps referenced row names to their RowReferenceInfo; membership in this map decides
        /// which rows CalculateTotal sums.
        /// </summary>
        RowReferenceMemento _referenceMemento;
        string _formula;
        /// <summary>
        /// Name of the total row admitted through AddReferenceRowAsTotalRow. Empty means no owner
        /// yet, which lets the next total row in without isDemand.
        /// </summary>
        string _owningTotal;

        #endregion

        #region Constructors

        public TotalRowReferenceStrategy()
        {
            _referenceMemento = new RowReferenceMemento();
            _formula = string.Empty;
            _owningTotal = string.Empty;
        }

        #endregion

        #region Private Method

        /// <summary>
        /// Checks whether the amount formula operands of a row contain the given operand name (case insensitive)
        /// </summary>
        /// <param name="row">row whose amount formula operands are checked</param>
        /// <param name="operandName">value you want to check</param>
        /// <returns>true if the operands contain the value in case insensetive way</returns>
        private Boolean RowOperandsContain(Row row, string operandName)
        {
           // The row must have non-null AmountFormulaOperands; CalculateTotal checks this before
           // calling.
           Boolean isOperandsContain = false;
           foreach(string operand in row.AmountFormulaOperands)
           {
               if(String.Equals(operandName, operand,StringComparison.CurrentCultureIgnoreCase))
               {
                   isOperandsContain =true;
                   break;
               }
           }
           return isOperandsContain;
        }

        #endregion
        #region Implementation of IRowReferenceStrategy

        public RowReferenceMemento ReferenceMemento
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
                return _formula;
            }

            set
            {
                _formula = value;
            }
        }

        public bool AddReferenceRow(Row row, Row currentRow)
        {
            return AddReferenceRow(row, currentRow, false);
        }

        public bool AddReferenceRow(Row row, Row currentRow, bool isDemand)
        {
            // A null currentRow is a caller error and throws. A null, unnamed or self-referencing
            // target is refused by returning false.
            if (currentRow == null)
            {
                throw new ArgumentNullException("currentRow");
            }

            if ((row == null) || (row == currentRow) || string.IsNullOrEmpty(row.Name))
            {
                return false;
            }

            bool isRowAdded = false;

            switch (row.RowType)
            {
                case RowType.GroupFooter:
                case RowType.Account:
                    if (!_referenceMemento.RowMap.ContainsKey(row.Name))
                    {
                        // The order argument is RowMap.Count + 1, so with two rows already mapped
                        // the new info gets 3.
                        _referenceMemento.AddRowInfo(new RowReferenceInfo(row.Name, row.RowType, _referenceMemento.RowMap.Count + 1));
                        isRowAdded = true;
                        // The info is added before the back-link; if the target row rejects
                        // currentRow, the entry is removed again, so a refused link leaves no
                        // memento entry.
                        if (!row.HasRow(currentRow.Name))
                        {
                            if (!row.AddRow(currentRow))
                            {
                                _referenceMemento.RemoveRowInfo(row.Name);
                                isRowAdded = false;
                            }
                        }
                    }
                    else
                    {
                        // A row that is already referenced counts as success, so repeating the
                        // call is harmless.
                        isRowAdded = true;
                    }
                    break;

                case RowType.Subtotal:
                case RowType.Total:
                case RowType.GroupSubtotal:
                    if (!_referenceMemento.RowMap.ContainsKey(row.Name))
                    {
                        // Total-type rows are recorded only after AddRowAsTotalRow accepts the
                        // current row. Unlike the account case, an already mapped total returns
                        // false here.
                        if (row.AddRowAsTotalRow(currentRow,false))
                        {
                            _referenceMemento.AddRowInfo(new RowReferenceInfo(row.Name, row.RowType, _referenceMemento.RowMap.Count + 1));
                            isRowAdded = true;
                        }
                    }
                    break;
            }
            return isRowAdded;
        }

        public bool AddReferenceRowAsTotalRow(Row row, Row currentRow, bool isDemand)
        {
            if (currentRow == null)
            {
                throw new ArgumentNullException("currentRow");
            }

            if ((row == null) || (row == currentRow) || string.IsNullOrEmpty(row.Name))
            {
                return false;
            }

            bool isRowAdded = false;

            // Only Subtotal, Total and GroupSubtotal rows are accepted; every other row type
            // returns false.
            switch (row.RowType)
            {
                case RowType.Subtotal:
                case RowType.Total:
                case RowType.GroupSubtotal:
                    if (!_referenceMemento.RowMap.ContainsKey(row.Name))
                    {
                        //This check is needed to add only one total row in a column
                        //User can always change the reference type
                        if (string.IsNullOrEmpty(_owningTotal) || isDemand)
                        {
                            // Total references are stored with order 0, unlike the counted order
                            // used in AddReferenceRow.
                            _referenceMemento.AddRowInfo(new RowReferenceInfo(row.Name, row.RowType, 0));
                            isRowAdded = true;
                            _owningTotal = row.Name;
                        }
                    }
                    else
                    {
                        isRowAdded = true;
                    }
                    break;
            }
            return isRowAdded;
        }

        public void CalculateTotal(Row currentRow, RowCollection rows)
        {
            // Nothing is changed when either argument is null.
            if ((currentRow == null) || (rows == null))
            {
                return;
            }

            // Every cell is zeroed first, so repeated calls recompute the totals rather than add
            // onto earlier results.
            foreach (Cell cell in currentRow.Cells)
            {
                cell.UnadjustedBalance = 0;
            }

            // Per-column holders used only when the current row is named OutOfBalance.
            double[] totalAssetsBalances = new double[currentRow.Cells.Count];
            double[] totalLiabilitiesBalances = new double[currentRow.Cells.Count];
            double[] totalEquityBalances = new double[currentRow.Cells.Count];
            for (int j = 0; j < currentRow.Cells.Count; j++)
            {
                totalAssetsBalances[j] = 0d;
                totalLiabilitiesBalances[j] = 0d;
                totalEquityBalances[j] = 0d;
            }

            foreach (Row row in rows)
            {
                if (!row.Equals(currentRow))
                {
                    // Only rows mapped in the memento, and only totals or account rows among them,
                    // contribute; the current row itself is skipped.
                    if (_referenceMemento.RowMap.ContainsKey(row.Name))
                    {
                        if (row.IsTotalRow || row.RowType == RowType.Account)
                        {
                            for (int columnIndex = 0; columnIndex < currentRow.Cells.Count; columnIndex++)
                            {
                                Cell cell = currentRow.Cells[columnIndex];
                                // Cells with no formula, or rows whose operand list is null, stay
                                // at zero.
                                if (!String.IsNullOrEmpty(cell.Formula) && (currentRow.AmountFormulaOperands != null))
                                {
                                    // A formula containing no -, / or * is treated as a pure sum,
                                    // and the row's balance is added only if its name is among the
                                    // current row's operands. For example, operands TotalIncome
                                    // and OtherIncome with balances 100 and 25 give 125.
                                    if (!cell.Formula.Contains("-") && !cell.Formula.Contains("/") && !cell.Formula.Contains("*") &&
                                        RowOperandsContain(currentRow, row.Name))
                                    {
                                        cell.UnadjustedBalance += row.Cells[columnIndex].UnadjustedBalance;
                                    }
                                    else
                                    {
                                        // For non-additive cells, only a row named OutOfBalance
                                        // captures TotalAssets, TotalLiabilities and TotalEquity
                                        // per column. Any other current row leaves such cells at
                                        // zero.
                                        if (String.Equals(currentRow.Name, "OutOfBalance", StringComparison.CurrentCultureIgnoreCase))
                                        {
                                            if (String.Equals(row.Name, "TotalAssets", StringComparison.CurrentCultureIgnoreCase))
                                            {
                                                totalAssetsBalances[columnIndex] = row.Cells[columnIndex].UnadjustedBalance;
                                            }
                                            else
                                                if (String.Equals(row.Name, "TotalLiabilities", StringComparison.CurrentCultureIgnoreCase))
                                                {
                                                    totalLiabilitiesBalances[columnIndex] = row.Cells[columnIndex].UnadjustedBalance;
                                                }
                                                else
                                                    if (String.Equals(row.Name, "TotalEquity", StringComparison.CurrentCultureIgnoreCase))
                                                    {
                                                        totalEquityBalances[columnIndex] = row.Cells[columnIndex].UnadjustedBalance;
                                                    }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (String.Equals(currentRow.Name, "OutOfBalance", StringComparison.CurrentCultureIgnoreCase))
            {
                for (int columnIndex = 0; columnIndex < currentRow.Cells.Count; columnIndex++)
                {
                    Cell cell = currentRow.Cells[columnIndex];
                    // Replaces any additive result for OutOfBalance. Each part is rounded to two
                    // places, midpoint away from zero, before and after the subtraction. For
                    // example, assets 1000.126, liabilities 400.004 and equity 600 give 1000.13 -
                    // (400.00 + 600.00) = 0.13.
                    cell.UnadjustedBalance = Math.Round(Math.Round(totalAssetsBalances[columnIndex], 2, MidpointRounding.AwayFromZero) - 
                       (Math.Round(totalLiabilitiesBalances[columnIndex], 2, MidpointRounding.AwayFromZero) + 
                       Math.Round(totalEquityBalances[columnIndex], 2, MidpointRounding.AwayFromZero)), 
                       2, MidpointRounding.AwayFromZero);
                }
            }
        }

        public void CopyReferenceInfo(IRowReferenceStrategy strategy)
        {
        }

        public IRowReferenceStrategy CreateCopy()
        {
            // The copy gets the same formula and owning total, plus a new memento object
            // constructed from this one.
            TotalRowReferenceStrategy newStrategy = new TotalRowReferenceStrategy();
            newStrategy._formula = _formula;
            newStrategy._owningTotal = _owningTotal;
            newStrategy._referenceMemento = new RowReferenceMemento(_referenceMemento);
            return newStrategy;
        }

        /// <summary>
        /// Return all the rows for which there are some row references.
        /// </summary>
        public RowReferenceInfo[] GetAllRowReferenceInfo()
        {
            return _referenceMemento.GetAllRowInfo();
        }

        /// <summary>
        /// Return the operand rows for which there are some row references.
        /// </summary>
        public RowReferenceInfo[] GetOperandRowReferenceInfo(RowType rowType)
        {
            return _referenceMemento.GetOperandRowInfo(rowType);
        }

        public RowReferenceInfo[] GetOperatorRowInfo(RowType rowType)
        {
            return _referenceMemento.GetOperatorRowInfo(rowType);
        }

        public RowReferenceInfo[] GetRowReferenceInfo(RowType rowType)
        {
            return _referenceMemento.GetRowInfo(rowType);
        }

        public RowReferenceInfo[] GetSyncReferenceInfo()
        {
            return new RowReferenceInfo[0];
        }

        /// <summary>
        /// Returns true if the set contains the given reference row, else false
        /// </summary>
        public bool HasReferenceRow(string rowName)
        {
            bool hasRow = false;
            // A null or empty name returns false without consulting the map.
            if (!string.IsNullOrEmpty(rowName))
            {
                hasRow = _referenceMemento.RowMap.ContainsKey(rowName);
            }
            return hasRow;
        }

        /// <summary>
        /// Returns true if the set contains any reference row of given type, else false
        /// </summary>
        public bool HasReferenceRowType(RowType rowType)
        {
            return _referenceMemento.HasRowInfo(rowType);
        }

        public RowCollection InsertRowAt(int currentIndex, RowCollection rows, Row currentRow)
        {
            return new RowCollection();
        }

        public bool NeedsReferenceRow(RowType rowType)
        {
            // Only GroupFooter and GroupSubtotal rows report needing a reference row.
            return (rowType == RowType.GroupFooter || rowType == RowType.GroupSubtotal);
        }

        public bool RemoveReferenceInfo(string infoName)
        {
            bool rowRemoved = false;
            // The owning total is matched case-insensitively and released even when the map had no
            // entry. This frees the slot for AddReferenceRowAsTotalRow, but the return value
            // reports only the map removal.
            if (!string.IsNullOrEmpty(infoName))
            {
                if (_referenceMemento.RowMap.ContainsKey(infoName))
                {
                    _referenceMemento.RemoveRowInfo(infoName);
                    rowRemoved = true;
                }
                if (string.Equals(_owningTotal, infoName, StringComparison.CurrentCultureIgnoreCase))
                {
                    _owningTotal = string.Empty;
                }    
            }
            return rowRemoved;
        }

        public bool RemoveReferenceRow(Row row, Row currentRow)
        {


            // Mirrors AddReferenceRow. The target loses its link to currentRow if it had one, and
            // the owning total is released if it matches. A row absent from the memento is left
            // untouched and returns false.
            if (currentRow == null)
            {
                throw new ArgumentNullException("currentRow");
            }

            if ((row == null) || string.IsNullOrEmpty(row.Name))
            {
                return false;
            }

            if (_referenceMemento.RowMap.ContainsKey(row.Name))
            {
                _referenceMemento.RemoveRowInfo(row.Name);

                if (row.HasRow(currentRow.Name))
                {
                    row.RemoveRow(currentRow);
                }
                if (string.Equals(_owningTotal, row.Name, StringComparison.CurrentCultureIgnoreCase))
                {
                    _owningTotal = string.Empty;
                }  
                return true;
            }
            return false;
        }

        #endregion

    }
}
