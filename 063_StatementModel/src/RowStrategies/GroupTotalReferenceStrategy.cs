/*
 * Reference strategy for a row that totals a group. It records the group's account and
 * group-subtotal rows, one group header and any subtotal or total rows in a RowReferenceMemento,
 * adding the current row into each referenced row as it goes. CalculateTotal zeroes the current
 * row's cells and sums the unadjusted balances of the referenced account and group-subtotal rows
 * into them cell by cell. InsertRowAt runs when the row is placed: it unhooks a following group
 * footer from the rows before the insertion point, then references those rows itself. _groupHeader
 * and the memento are shared state that the add, remove and NeedsReferenceRow checks all read.
 */
using System;

namespace StatementModel.RowStrategies
{
    /// <summary>
    /// For GroupHeaderTotalRows
    /// </summary>
    public class GroupTotalReferenceStrategy : IRowReferenceStrategy
    {
		#region [ Fields ]

		/// <summary>
		/// Referenced rows keyed by name; account and header entries get increasing order numbers,
		/// and subtotal and total entries get 0.
		/// </summary>
		private RowReferenceMemento _referenceMemento;
        /// <summary>
        /// Name of the single group header referenced; empty means one may still be added, and
        /// NeedsReferenceRow depends on it.
        /// </summary>
        private string _groupHeader;

        #endregion
        #region [ Constructor ]

        public GroupTotalReferenceStrategy()
        {
            _referenceMemento = new RowReferenceMemento();
            // Starts empty rather than null so NeedsReferenceRow reports that a group header is
            // still wanted.
            _groupHeader = String.Empty;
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

        public bool AddReferenceRow(Row row, Row currentRow, bool isDemand)
        {
            if (currentRow == null)
                throw new ArgumentNullException("currentRow");

            // A null or nameless row, or the current row itself, is never referenced.
            if (row == null || row == currentRow || String.IsNullOrEmpty(row.Name))
                return false;

            bool result = false;
            switch (row.RowType)
            {
                case RowType.Account:
                case RowType.GroupSubtotal:
                    // Each account or group-subtotal row is recorded once, and only after the
                    // current row was added into it; the order is the next count, so a third entry
                    // gets 3. A failed AddRow records nothing.
                    if (!_referenceMemento.RowMap.ContainsKey(row.Name) && row.AddRow(currentRow))
                    {
						_referenceMemento.AddRowInfo(new RowReferenceInfo(row.Name, row.RowType, _referenceMemento.RowMap.Count + 1));
                        result = true;
                    }
                    break;
                case RowType.GroupHeader:
                    // Only the first group header is taken; after that, _groupHeader blocks others
                    // until it is removed.
                    if (String.IsNullOrEmpty(_groupHeader) && row.AddRow(currentRow))
                    {
                        _groupHeader = row.Name;
						_referenceMemento.AddRowInfo(new RowReferenceInfo(row.Name, row.RowType, _referenceMemento.RowMap.Count + 1));
                        result = true;
                    }
                    break;
                case RowType.Subtotal:
                case RowType.Total:
                    // Subtotal and total rows are recorded first and rolled back if the current
                    // row cannot be added to them; a row already recorded still counts as success.
                    if (!_referenceMemento.RowMap.ContainsKey(row.Name))
                    {
                        _referenceMemento.AddRowInfo(new RowReferenceInfo(row.Name, row.RowType, 0));
                        result = true;
                        if (!row.HasRow(currentRow.Name) && !row.AddRow(currentRow))
                        {
                            _referenceMemento.RemoveRowInfo(row.Name);
                            result = false;
                        }
                    }
                    else
                    {
                        result = true;
                    }
                    break;
            }
            return result;
        }

        /// <summary>
        /// isDemand is ignored; this delegates to the two-argument overload.
        /// </summary>
        public bool AddReferenceRowAsTotalRow(Row row, Row currentRow, bool isDemand)
        {
            return AddReferenceRow(row, currentRow);
        }

        public void CalculateTotal(Row currentRow, RowCollection rows)
        {
            // Balances are reset first so repeated calls do not accumulate.
            foreach (Cell cell in currentRow.Cells)
                cell.UnadjustedBalance = 0.0;
            foreach (Row row in rows)
            {
                if (_referenceMemento.RowMap.ContainsKey(row.Name))
                {
                    // Only account and group-subtotal references are summed; header, subtotal and
                    // total entries are skipped. For A (100, 50) and B (20, 5) the cells become
                    // (120, 55). Each referenced row must have at least as many cells as the
                    // current row.
                    if (row.RowType == RowType.Account || row.RowType == RowType.GroupSubtotal)
                    {
                        for (int i = 0; i < currentRow.Cells.Count; i++)
                        {
                            currentRow.Cells[i].UnadjustedBalance += row.Cells[i].UnadjustedBalance;
                        }
                    }
                }
            }
        }

        public void CopyReferenceInfo(IRowReferenceStrategy strategy)
        {
        }

        public IRowReferenceStrategy CreateCopy()
        {
            GroupTotalReferenceStrategy strategy = new GroupTotalReferenceStrategy();
            strategy._groupHeader = _groupHeader;
            // The copy gets its own memento and the same group header name.
            strategy._referenceMemento = new RowReferenceMemento(_referenceMemento);
            return strategy;
        }

        public RowReferenceInfo[] GetAllRowReferenceInfo()
        {
            return _referenceMemento.GetAllRowInfo();
        }

        public RowReferenceInfo[] GetRowReferenceInfo(RowType rowType)
        {
            return _referenceMemento.GetRowInfo(rowType);
        }

        public RowReferenceInfo[] GetOperandRowReferenceInfo(RowType rowType)
        {
            return _referenceMemento.GetOperandRowInfo(rowType);
        }

        public RowReferenceInfo[] GetOperatorRowInfo(RowType rowType)
        {
            return _referenceMemento.GetOperatorRowInfo(rowType);
        }

        public RowReferenceInfo[] GetSyncReferenceInfo()
        {
            // This strategy exposes no sync references.
            return new RowReferenceInfo[0];
        }

        public bool HasReferenceRow(string rowName)
        {
            return !String.IsNullOrEmpty(rowName) && _referenceMemento.RowMap.ContainsKey(rowName);
        }

        public bool HasReferenceRowType(RowType rowType)
        {
            return _referenceMemento.HasRowInfo(rowType);
        }

        public RowCollection InsertRowAt(int currentIndex, RowCollection rows, Row currentRow)
        {
            if (rows == null)
                throw new ArgumentNullException("rows");
            if (currentRow == null)
                throw new ArgumentNullException("currentRow");

            // Collects group footers that lost references to rows before the insertion point, so
            // the caller can handle them.
            RowCollection deleteRows = new RowCollection();
            // if we are inserting between the group footer and group header
            // we need to delete the reference to the closest account row before us
            for (int i = currentIndex; i < rows.Count; i++)
            {
                Row row = rows.GetRowAt(i);
                if (row != null && row != currentRow)
                {
                    // The forward scan stops at the first footer-like row. There it removes that
                    // footer's links to every row before currentIndex that NeedsReferenceRow
                    // accepts, scanning all the way to index 0. The footer is reported only if
                    // something was removed.
                    if (row.RowType == RowType.GroupFooter || row.RowType == RowType.GroupSubtotal || row.OriginalRowType == RowType.GroupFooter)
                    {
						// if we have deleted a row that we have added a reference to next (i.e. after this row)
						// we need to delete the reference to the closest account row before us
						bool referenceRowAdded = false;
						for (int j = currentIndex - 1; j >= 0; j--)
						{
							Row rowBefore = rows.GetRowAt(j);
							if (rowBefore != null && NeedsReferenceRow(rowBefore.RowType))
							{
								if (row.HasRow(rowBefore.Name))
								{
									row.RemoveRow(rowBefore);
									referenceRowAdded = true;
								}
							}
						}
						if (referenceRowAdded)
						{
							deleteRows.Add(row);
						}
						break;
                    }
                    else if (row.RowType == RowType.Subtotal || row.RowType == RowType.Total || row.RowType == RowType.GroupHeader
                        || row.RowType == RowType.ColumnHeader || row.RowType == RowType.SectionHeader)
                        break;
                }
            }
            // The backward scan then references each needed row before the insertion point,
            // stopping at a section boundary. For example, rows [G header, A1, A2] with the new
            // row at index 3 make A2, A1 and G references.
            for (int i = currentIndex - 1; i >= 0; i--)
            {
                Row row = rows.GetRowAt(i);
                if (row != null)
                {
                    if (NeedsReferenceRow(row.OriginalRowType))
                    {
                        AddReferenceRow(row, currentRow);
                    }
                    else if (row.RowType == RowType.GroupHeader || row.RowType == RowType.SectionHeader || row.RowType == RowType.ColumnHeader ||
                             row.RowType == RowType.Subtotal || row.RowType == RowType.Total || row.OriginalRowType == RowType.GroupFooter)
                        break;
                }
            }
            return deleteRows;
        }

        public bool NeedsReferenceRow(RowType rowType)
        {
            // A group header is wanted only while none is recorded, so a second header above is
            // treated as a boundary in InsertRowAt.
            return rowType == RowType.Account || rowType == RowType.GroupSubtotal || rowType == RowType.GroupHeader && String.IsNullOrEmpty(_groupHeader);
        }

        /// <summary>
        /// Returns true only when the memento had the entry; a matching group header name, ignoring
        /// case, is cleared regardless.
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
                if (String.Equals(_groupHeader, infoName, StringComparison.CurrentCultureIgnoreCase))
                {
                    _groupHeader = String.Empty;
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

            // Besides dropping the entry and any matching header name, this takes the current row
            // out of the referenced row when that row still contains it.
            if (_referenceMemento.RowMap.ContainsKey(row.Name))
            {
                if (String.Equals(row.Name, _groupHeader, StringComparison.CurrentCultureIgnoreCase))
                    _groupHeader = String.Empty;
                _referenceMemento.RemoveRowInfo(row.Name);
                if (row.HasRow(currentRow.Name))
                    row.RemoveRow(currentRow);
                return true;
            }
            return false;
        }
        #endregion
    }
}
