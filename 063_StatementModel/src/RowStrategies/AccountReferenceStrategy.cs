/*
 * Reference strategy for an account row that records references to total-type rows and can share
 * itself with one other account row. AddReferenceRow stores referenced names in a
 * RowReferenceMemento. For an account row it also adds the current row into that row and remembers
 * its name in _sharingRow, undoing both if the add fails. The remove methods clear the memento
 * entry and, when it matches, the sharing name; RemoveReferenceRow also pulls the current row back
 * out of the shared row. Totals, formula, copying of reference info and insertion are no-ops that
 * return empty results.
 */
using System;

namespace StatementModel.RowStrategies
{
    /// <summary>
    /// Account row references itself like an Account Total row - for Payroll Departmental reports
    /// Add to Another Column strategy
    /// </summary>
    public class AccountReferenceStrategy : IRowReferenceStrategy
    {
        #region [ Fields ]

        /// <summary>
        /// Holds the referenced rows keyed by name; CreateCopy gives each copy its own memento.
        /// </summary>
        private RowReferenceMemento _referenceMemento;
        /// <summary>
        /// Name of the one account row this row is shared with; null or empty means none, and only
        /// then can another account row be added.
        /// </summary>
        private string _sharingRow;

        #endregion
        #region [ Constructor ]

        public AccountReferenceStrategy()
        {
            _referenceMemento = new RowReferenceMemento();
        }
        #endregion
        #region [ Properties ]

        #region ReferenceMemento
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
        #endregion
        #region Formula
        /// <summary>
        /// This strategy has no formula: the getter is always empty and assigned values are
        /// discarded.
        /// </summary>
        public string Formula
        {
            get
            {
                return String.Empty;
            }
            set
            {
            }
        }
        #endregion
        #endregion

        #region [ Public Methods ]

        public bool AddReferenceRow(Row row, Row currentRow)
        {
            return AddReferenceRow(row, currentRow, false);
        }

        /// <summary>
        /// Returns true only when a reference was recorded. A null or nameless row, or the current
        /// row itself, is rejected, and so is any type other than the total-type and Account cases
        /// handled below.
        /// </summary>
        public bool AddReferenceRow(Row row, Row currentRow, bool isDemand)
        {
            if (currentRow == null)
                throw new ArgumentNullException("currentRow");

            if (row == null || row == currentRow || String.IsNullOrEmpty(row.Name))
                return false;

            bool result = false;
            switch (row.RowType)
            {
                case RowType.GroupFooter:
                case RowType.Subtotal:
                case RowType.Total:
                case RowType.GroupSubtotal:
                    // Without isDemand, at most one total-type reference is kept: a new one is
                    // accepted only while none of the four total types is already recorded.
                    // Total-type entries use order 0.
                    if (isDemand || !_referenceMemento.HasRowInfo(RowType.GroupFooter) && !_referenceMemento.HasRowInfo(RowType.GroupSubtotal) && !_referenceMemento.HasRowInfo(RowType.Subtotal) && !_referenceMemento.HasRowInfo(RowType.Total))
                    {
                        RowType rowType = row.RowType;
                        // A group subtotal is stored under the row's OriginalRowType instead of
                        // GroupSubtotal.
                        if (rowType == RowType.GroupSubtotal)
                            rowType = row.OriginalRowType;

                        _referenceMemento.AddRowInfo(new RowReferenceInfo(row.Name, rowType, 0));
                        result = true;
                    }
                    break;
                case RowType.Account:
                    if (String.IsNullOrEmpty(_sharingRow))
                    {
                        var boolHasRow = row.HasRow(currentRow.Name);
                        // Sharing goes ahead when the other row already contains the current row,
                        // or holds no row of the current row's type.
                        if (boolHasRow || !(row.HasRowType(currentRow.RowType)))
                        {
                            _sharingRow = row.Name;
                            _referenceMemento.AddRowInfo(new RowReferenceInfo(row.Name, row.RowType, 0));
                            result = true;
                            // If the other row did not already contain the current row, it is
                            // added now; a failed add rolls back the memento entry and the sharing
                            // name and returns false.
                            if (!boolHasRow && !row.AddRow(currentRow))
                            {
                                _sharingRow = String.Empty;
                                _referenceMemento.RemoveRowInfo(row.Name);
                                result = false;
                            }
                        }
                    }
                    break;

            }
            return result;
        }

        /// <summary>
        /// isDemand is ignored; the call goes through the two-argument overload, which passes
        /// false.
        /// </summary>
        public bool AddReferenceRowAsTotalRow(Row row, Row currentRow, bool isDemand)
        {
            return AddReferenceRow(row, currentRow);
        }

        public void CalculateTotal(Row currentRow, RowCollection rows)
        {
        }

        public void CopyReferenceInfo(IRowReferenceStrategy strategy)
        {
        }

		public IRowReferenceStrategy CreateCopy()
		{
			AccountReferenceStrategy referenceStrategy = new AccountReferenceStrategy();
			// The memento is copied through its copy constructor and the sharing name goes with
			// it, so the copy still refers to the same shared row by name.
			referenceStrategy._referenceMemento = new RowReferenceMemento(_referenceMemento);
			referenceStrategy._sharingRow = _sharingRow;
			return referenceStrategy;
		}

        public RowReferenceInfo[] GetAllRowReferenceInfo()
        {
            return _referenceMemento.GetAllRowInfo();
        }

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
            // Sync references are the Account entries of the memento, which come from the sharing
            // path above.
            return _referenceMemento.GetRowInfo(RowType.Account);
        }

        public bool HasReferenceRow(string rowName)
        {
            return !String.IsNullOrEmpty(rowName) && _referenceMemento.RowMap.ContainsKey(rowName);
        }

        public bool HasReferenceRowType(RowType rowType)
        {
            return _referenceMemento.HasRowInfo(rowType);
        }

        /// <summary>
        /// Inserting this row never requires other rows to be deleted, so the returned collection
        /// is empty.
        /// </summary>
        public RowCollection InsertRowAt(int currentIndex, RowCollection rows, Row currentRow)
        {
	        RowCollection results = new RowCollection();
			return results;
        }

        public bool NeedsReferenceRow(RowType rowType)
        {
            // This strategy never asks for reference rows during insertion.
            return false;
        }

        /// <summary>
        /// Returns true only if the memento had the entry, but clears a matching sharing name,
        /// ignoring case, either way.
        /// </summary>
        public bool RemoveReferenceInfo(string infoName)
        {
            bool result = false;
            if (!String.IsNullOrEmpty(infoName))
            {
                if (_referenceMemento.RowMap.ContainsKey(infoName))
                {
                    _referenceMemento.RemoveRowInfo(infoName);
                    result = true;
                }
                if (String.Equals(_sharingRow, infoName, StringComparison.CurrentCultureIgnoreCase))
                {
                    _sharingRow = String.Empty;
                }
            }
            return result;
        }

        public bool RemoveReferenceRow(Row row, Row currentRow)
        {
            if (currentRow == null)
                throw new ArgumentNullException("currentRow");

            if (row == null || String.IsNullOrEmpty(row.Name))
                return false;

            // Unlike RemoveReferenceInfo, the sharing name is compared case-sensitively here, and
            // the current row is taken out of the shared row only when that row still contains it.
            if (_referenceMemento.RowMap.ContainsKey(row.Name))
            {
                _referenceMemento.RemoveRowInfo(row.Name);
                if (String.Equals(_sharingRow, row.Name, StringComparison.CurrentCulture))
                {
                    _sharingRow = String.Empty;
                    if (row.HasRow(currentRow.Name))
                        row.RemoveRow(currentRow);
                }
                return true;
            }
            return false;
        }
        #endregion
    }
}
