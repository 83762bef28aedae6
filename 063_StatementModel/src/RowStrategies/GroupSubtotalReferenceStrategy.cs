/*
 * Records which rows a group-subtotal row draws from and which total row owns it. It does this
 * with a RowReferenceMemento plus the name of one owning total in _owningTotal. Account and
 * GroupSubtotal rows become operands, and the current row is registered on them through AddRow or
 * AddRowAsTotalRow. Footer, subtotal and total rows are stored at position 0 as owners; the first
 * one fills _owningTotal, and a later one replaces it only when isDemand is set. CalculateTotal
 * rebuilds the balances from the referenced operand rows, and InsertRowAt rewires references when
 * a subtotal row is placed among other rows, returning the total rows it touched.
 */
using System;
using System.Linq;

namespace StatementModel.RowStrategies
{
	public class GroupSubtotalReferenceStrategy:IRowReferenceStrategy
	{
		private RowReferenceMemento _referenceMemento;
		private string _owningTotal;

		public GroupSubtotalReferenceStrategy()
		{
			this._referenceMemento = new RowReferenceMemento();
			this._owningTotal = string.Empty;
		}

		#region IRowReferenceStrategy Members

		public RowReferenceMemento ReferenceMemento
		{
			get
			{
				return this._referenceMemento;
			}
			set
			{
				this._referenceMemento = value;
			}
		}

		public string Formula
		{
			get
			{
				return string.Empty;
			}
			set
			{
			}
		}

		public bool AddReferenceRow(Row row, Row currentRow)
		{
			return AddReferenceRow(row, currentRow, false);
		}

		public bool AddReferenceRow(Row row, Row currentRow, bool isDemand)
		{
			if (currentRow == null)
			{
				throw new ArgumentNullException("currentRow");
			}

			if ((row == null) || (currentRow == row) || string.IsNullOrEmpty(row.Name))
			{
				return false;
			}

			bool changed = false;

			switch (row.RowType)
			{
				case RowType.Account:
					if (!this._referenceMemento.RowMap.ContainsKey(row.Name))
					{
						// The memento entry is written only after the account row accepts
						// currentRow, so a refusal leaves both sides unchanged.
						if (row.AddRow(currentRow))
						{
							_referenceMemento.AddRowInfo(new RowReferenceInfo(row.Name, row.RowType, this._referenceMemento.RowMap.Count + 1));
							changed = true;
						}
					}
					break;

				case RowType.GroupSubtotal:
					if (!this._referenceMemento.RowMap.ContainsKey(row.Name))
					{
						if (row.AddRowAsTotalRow(currentRow, isDemand))
						{
							_referenceMemento.AddRowInfo(new RowReferenceInfo(row.Name, row.RowType, this._referenceMemento.RowMap.Count + 1));
							changed = true;
						}
					}
					break;

				case RowType.GroupFooter:
				case RowType.Subtotal:
				case RowType.Total:
					if (!this._referenceMemento.RowMap.ContainsKey(row.Name))
					{
						// The previous owner is saved so that both the entry and _owningTotal can
						// be rolled back if the owner row will not hold currentRow.
						string previousOwningTotal = this._owningTotal;
						if (AddReferenceRowAsTotalRow(row, currentRow, isDemand))
						{
							changed = true;

							// AddRow is skipped when the owner already lists currentRow. If AddRow
							// fails, the memento entry and the owner name are undone and the
							// result becomes false.
							if (!row.HasRow(currentRow.Name) && !row.AddRow(currentRow))
							{
								this._referenceMemento.RemoveRowInfo(row.Name);
								this._owningTotal = previousOwningTotal;
								changed = false;
							}
						}
					}
					else
					{
						// A row that is already referenced counts as success, so repeated calls
						// return true.
						changed = true;
					}
					break;
			}

			return changed;
		}

		public bool AddReferenceRowAsTotalRow(Row row, Row currentRow, bool isDemand)
		{
			if (currentRow == null)
			{
				throw new ArgumentNullException("currentRow");
			}

			if ((row == null) || (currentRow == row) || string.IsNullOrEmpty(row.Name))
			{
				return false;
			}

			bool changed = false;

			switch (row.RowType)
			{
				case RowType.GroupFooter:
				case RowType.Subtotal:
				case RowType.Total:
				case RowType.GroupSubtotal:
					if (!this._referenceMemento.RowMap.ContainsKey(row.Name))
					{
						// The owner slot is filled once. After that, another total is recorded
						// only when isDemand is set, and _owningTotal then moves to that row's
						// name.
						if (string.IsNullOrEmpty(this._owningTotal) || isDemand)
						{
							_referenceMemento.AddRowInfo(new RowReferenceInfo(row.Name, row.RowType, 0));
							changed = true;
							this._owningTotal = row.Name;
						}
					}
					else
					{
						changed = true;
					}
					break;
			}

			return changed;
		}

		public void CalculateTotal(Row currentRow, RowCollection rows)
		{
			//reset the total
			foreach (Cell cell in currentRow.Cells)
			{
				// Zeroing first means repeated calls recompute the total instead of adding onto
				// earlier results.
				cell.UnadjustedBalance = 0;
			}

			for (int rowIndex = 0; rowIndex < rows.Count; rowIndex++)
			{
				Row sourceRow = rows[rowIndex];

				if (currentRow == sourceRow)
				{
					continue;
				}

				if (this._referenceMemento.RowMap.ContainsKey(sourceRow.Name))
				{
					//only account and group subtotal rows are added to the total
					if ((sourceRow.RowType == RowType.Account) ||
						(sourceRow.RowType == RowType.GroupSubtotal))
					{
						//the total does not have same number of cells as the row so need to use the column index
						for (int columnIndex = 0; columnIndex < currentRow.Cells.Count; columnIndex++)
						{
							// Each source value is read at the current row's cell index, so a
							// source row needs at least as many cells as the current row. For
							// example, two referenced account rows holding 30 and 20 in column 0
							// give 50; Total rows and unreferenced rows are left out.
							currentRow.Cells[columnIndex].UnadjustedBalance += sourceRow.Cells[columnIndex].UnadjustedBalance;
						}
					}
				}
			}
		}

		public void CopyReferenceInfo(IRowReferenceStrategy strategy)
		{
			// Only a GroupTotalReferenceStrategy is accepted; any other strategy leaves this
			// instance unchanged.
			GroupTotalReferenceStrategy copyStrategy = strategy as GroupTotalReferenceStrategy;

			if (copyStrategy != null)
			{
				this._referenceMemento = copyStrategy.ReferenceMemento;

				// The owner is looked up in this order: GroupFooter, then GroupSubtotal, then
				// Subtotal, then Total. The first entry of the first non-empty kind is used.
				RowReferenceInfo[] owningTotalInfo = this._referenceMemento.GetOperatorRowInfo(RowType.GroupFooter);

				if ((owningTotalInfo == null) || (owningTotalInfo.Length == 0))
				{
					owningTotalInfo = this._referenceMemento.GetOperatorRowInfo(RowType.GroupSubtotal);
				}

				if ((owningTotalInfo == null) || (owningTotalInfo.Length == 0))
				{
					owningTotalInfo = this._referenceMemento.GetOperatorRowInfo(RowType.Subtotal);
				}

				if ((owningTotalInfo == null) || (owningTotalInfo.Length == 0))
				{
					owningTotalInfo = this._referenceMemento.GetOperatorRowInfo(RowType.Total);
				}

				// If no owner entry is found, _owningTotal keeps its earlier value.
				if ((owningTotalInfo != null) && (owningTotalInfo.Length > 0))
				{
					this._owningTotal = owningTotalInfo[0].RowName;
				}
			}
		}

		public IRowReferenceStrategy CreateCopy()
		{
			GroupSubtotalReferenceStrategy copy = new GroupSubtotalReferenceStrategy();

			copy._owningTotal = this._owningTotal;
			// The copy carries the same owner name and gets a memento constructed from this one.
			copy._referenceMemento = new RowReferenceMemento(this._referenceMemento);

			return copy;
		}

		public RowReferenceInfo[] GetAllRowReferenceInfo()
		{
			return this._referenceMemento.GetAllRowInfo();
		}

		public RowReferenceInfo[] GetOperandRowReferenceInfo(RowType rowType)
		{
			return this._referenceMemento.GetOperandRowInfo(rowType);
		}

		public RowReferenceInfo[] GetOperatorRowInfo(RowType rowType)
		{
			return this._referenceMemento.GetOperatorRowInfo(rowType);
		}

		public RowReferenceInfo[] GetRowReferenceInfo(RowType rowType)
		{
			return this._referenceMemento.GetRowInfo(rowType);
		}

		public RowReferenceInfo[] GetSyncReferenceInfo()
		{
			return new RowReferenceInfo[0];
		}

		public bool HasReferenceRow(string rowName)
		{
			return (!string.IsNullOrEmpty(rowName) && this._referenceMemento.RowMap.ContainsKey(rowName));
		}

		public bool HasReferenceRowType(RowType rowType)
		{
			return this._referenceMemento.HasRowInfo(rowType);
		}

		public RowCollection InsertRowAt(int currentIndex, RowCollection rows, Row currentRow)
		{
			if (rows == null)
			{
				throw new ArgumentNullException("rows");
			}

			if (currentRow == null)
			{
				throw new ArgumentNullException("currentRow");
			}

			RowCollection updatedRows = new RowCollection();
			RowCollection localRows = new RowCollection();
			// Both indices stay -1 until the downward scan finds a candidate.
			int footerIndex = -1;
			int totalIndex = -1;

			//go down the list until total is reached
			for (int rowIndex = currentIndex; rowIndex < rows.Count; rowIndex++)
			{
				Row row = rows.GetRowAt(rowIndex);

				if ((row != null) && (row != currentRow))
				{
					// In the downward scan, a GroupSubtotal becomes a candidate and the scan
					// continues. A GroupFooter, or a row that was originally a footer, is taken
					// directly. Any other total row is taken unless a candidate was already seen,
					// in which case the candidate wins. For example, an Account row, then a
					// GroupSubtotal at 7, then a Total at 9 gives totalIndex 7.
					if (row.IsTotalRow)
					{
						if(row.RowType == RowType.GroupSubtotal)
						{
							footerIndex = rowIndex;
						}
						else if (row.RowType == RowType.GroupFooter || row.OriginalRowType == RowType.GroupFooter)
						{
							totalIndex = rowIndex;
							break;
						}
						else
						{
							totalIndex = (footerIndex == -1) ? rowIndex : footerIndex;
							break;
						}
					}
					else if (row.RowType == RowType.GroupHeader && footerIndex != -1)
					{
						// A group header, column header or section header ends the scan with the
						// candidate seen so far, or with -1 if there was none.
						totalIndex = footerIndex;
						break;
					}
					else if(row.RowType == RowType.ColumnHeader || row.RowType == RowType.SectionHeader)
					{
						totalIndex = footerIndex;
						break;
					}
				}
			}

			//go back up the list until bound, total or total section is reached
			for (int rowIndex = currentIndex - 1; rowIndex >= 0; rowIndex--)
			{
				Row row = rows.GetRowAt(rowIndex);

				if (row != null)
				{
					if (NeedsReferenceRow(row.RowType))
					{
						RowReferenceInfo[] referenceInfo = row.GetAllRowInfo();

						if (referenceInfo != null)
						{
							foreach (RowReferenceInfo info in referenceInfo)
							{
								Row referenceRow = rows[info.RowName];

								if (referenceRow != null && referenceRow.IsTotalRow)
								{
									// The detached totals are collected once each so that the
									// caller learns which total rows changed.
									referenceRow.RemoveRow(row);

									if (!localRows.Contains(referenceRow))
									{
										localRows.Add(referenceRow);
									}
								}
							}
						}

						updatedRows.Add(row);
					}
					else if (row.IsTotalRow || row.RowType == RowType.ColumnHeader || row.RowType == RowType.SectionHeader)
					{
						break;
					}
				}
			}

			foreach (Row row in updatedRows)
			{
				if(row != null)
				{
					// AddReferenceRow both records the account row and registers currentRow on it.
					AddReferenceRow(row, currentRow);
				}
			}

			// totalIndex is still -1 when the downward scan found nothing, and the null check
			// below covers a missing row.
			Row totalRow = rows.GetRowAt(totalIndex);

			if (totalRow != null && totalRow.AddRow(currentRow))
			{
				if (!localRows.Contains(totalRow))
				{
					localRows.Add(totalRow);
				}
			}

			return localRows;
		}

		public bool NeedsReferenceRow(RowType rowType)
		{
			return rowType == RowType.Account;
		}

		public bool RemoveReferenceInfo(string infoName)
		{
			bool changed = false;

			if (!string.IsNullOrEmpty(infoName))
			{
				if (this._referenceMemento.RowMap.ContainsKey(infoName))
				{
					this._referenceMemento.RemoveRowInfo(infoName);
					changed = true;
				}

				// The owner name is compared case-insensitively and cleared even when the name was
				// not in the map.
				if (string.Equals(this._owningTotal, infoName, StringComparison.CurrentCultureIgnoreCase))
				{
					this._owningTotal = string.Empty;
				}
			}

			return changed;
		}

		public bool RemoveReferenceRow(Row row, Row currentRow)
		{
			if (currentRow == null)
			{
				throw new ArgumentNullException("currentRow");
			}

			if ((row == null) || string.IsNullOrEmpty(row.Name))
			{
				return false;
			}

			if (this._referenceMemento.RowMap.ContainsKey(row.Name))
			{
				this._referenceMemento.RemoveRowInfo(row.Name);

				if (string.Equals(this._owningTotal, row.Name, StringComparison.CurrentCultureIgnoreCase))
				{
					this._owningTotal = string.Empty;
				}

				// The back-reference on the removed row is dropped as well, so neither side still
				// points at the other.
				if (row.HasRow(currentRow.Name))
				{
					row.RemoveRow(currentRow);
				}

				return true;
			}

			return false;
		}

		#endregion
	}
}
