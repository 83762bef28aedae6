namespace StatementModel.RowStrategies
{
    using System;

    /// <summary>
    /// Controls the relationship between rows
    /// </summary>
    public class SubtotalReferenceStrategy : IRowReferenceStrategy
    {
        private RowReferenceMemento _referenceMemento;
        private string _formula;
        private string _owningTotal;

        /// <summary>
        /// Default constructor
        /// </summary>
        public SubtotalReferenceStrategy()
        {
            _referenceMemento = new RowReferenceMemento();
            _formula = string.Empty;
            _owningTotal = string.Empty;
        }

        /// <summary>
        /// Check if the amount formula operands of the given row contain the given operand name
        /// </summary>
        /// <param name="row">Row whose operands are checked</param>
        /// <param name="operandName">Operand name to look for</param>
        /// <returns>True if the operand is found false otherwise</returns>
        private bool RowOperandsContain(Row row, string operandName)
        {
            bool operandFound = false;
            foreach (string operand in row.AmountFormulaOperands)
            {
                if (String.Equals(operandName, operand, StringComparison.CurrentCultureIgnoreCase))
                {
                    operandFound = true;
                    break;
                }
            }

            return operandFound;
        }

        /// <summary>
        /// Gets or sets the reference for the strategy
        /// </summary>
        public RowReferenceMemento ReferenceMemento
        {
            get { return _referenceMemento; }
            set { _referenceMemento = value; }
        }

        /// <summary>
        /// Gets or sets the Formula for the row
        /// </summary>
        public string Formula
        {
            get { return _formula; }
            set { _formula = value; }
        }

        /// <summary>
        /// Add a reference to the given row
        /// </summary>
        /// <param name="row">Row to add a reference to</param>
        /// <param name="currentRow">Row to add the reference from</param>
        /// <returns>True if the reference was successful false otherwise</returns>
        public bool AddReferenceRow(Row row, Row currentRow)
        {
            return this.AddReferenceRow(row, currentRow, false);
        }

        /// <summary>
        /// Add a reference to the given row
        /// </summary>
        /// <param name="row">Row to add a reference to</param>
        /// <param name="currentRow">Row to add the reference from</param>
        /// <param name="isDemand">boolean value indicating if the ADD of this row was demand by the application</param>
        /// <returns>True if the reference was successful false otherwise</returns>
        public bool AddReferenceRow(Row row, Row currentRow, bool isDemand)
        {
            // A null owner is a caller error and throws, while a null, self or unnamed target only
            // returns false.
            if (currentRow == null)
            {
                throw new ArgumentNullException("currentRow");
            }

            if ((row == null) || (row == currentRow) || string.IsNullOrEmpty(row.Name))
            {
                return false;
            }

            bool rowAdded = false;
            switch (row.RowType)
            {
                case RowType.GroupFooter:
                case RowType.Account:
                    // A row already in the map counts as success, so adding the same row twice is
                    // harmless.
                    if (!this.ReferenceMemento.RowMap.ContainsKey(row.Name)) 
                    {
                        // The order value is one more than the current map size, so the first
                        // referenced row gets 1, the second 2.
                        this.ReferenceMemento.AddRowInfo(new RowReferenceInfo(row.Name, row.RowType, this.ReferenceMemento.RowMap.Count + 1));
                        rowAdded = true;
                        // The link is two-way. If the target row refuses the back-reference, the
                        // map entry is undone so the two sides stay in step.
                        if ((!row.HasRow(currentRow.Name)) && !row.AddRow(currentRow))
                        {
                            this.ReferenceMemento.RemoveRowInfo(row.Name);
                            rowAdded = false;
                        }
                    }
                    else
                    {
                        rowAdded = true;
                    }
                    break;

                case RowType.Subtotal:
                case RowType.Total:
                case RowType.GroupSubtotal:
                    // Total-type rows must accept this row as a total row before the entry is
                    // recorded, so a refusal leaves the map untouched.
                    if (!this.ReferenceMemento.RowMap.ContainsKey(row.Name) &&
                        row.AddRowAsTotalRow(currentRow, false))
                    {
                        this.ReferenceMemento.AddRowInfo(new RowReferenceInfo(row.Name, row.RowType, this.ReferenceMemento.RowMap.Count + 1));
                        rowAdded = true;
                    }

                    break;
            }

            return rowAdded;
        }

        /// <summary>
        /// Add a reference to the given row if is not already owned by a third total row
        /// </summary>
        /// <param name="row">Row to add a reference to</param>
        /// <param name="currentRow">Row to add the reference from</param>
        /// <param name="isDemand">boolean value indicating if the ADD of this row was demand by the application</param>
        /// <returns>True if the reference was successful false otherwise</returns>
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

            bool rowAdded = false;
            // We only support Total/Subtotal rows for this specialized reference
            switch (row.RowType)
            {
                case RowType.Subtotal:
                case RowType.Total:
                case RowType.GroupSubtotal:
                    if (!this.ReferenceMemento.RowMap.ContainsKey(row.Name))
                    {
                        // get into the following code if we don't have an owning total or
                        // if the ADD is explicitly demanded by the user.
                        if (string.IsNullOrEmpty(_owningTotal) || isDemand)
                        {
                            // Order 0 keeps the owning total apart from operand rows, whose order
                            // starts at 1.
                            this.ReferenceMemento.AddRowInfo(new RowReferenceInfo(row.Name, row.RowType, 0));
                            rowAdded = true;

                            // Keep track of the new owning total
                            _owningTotal = row.Name;
                        }
                    }
                    else
                    {
                        rowAdded = true;
                    }

                    break;
            }

            return rowAdded;

        }

        /// <summary>
        /// Calculates value for the given row bases on this reference
        /// </summary>
        /// <param name="currentRow">Row to calculate new value for on its cells</param>
        /// <param name="rows">Rows to look for referenced rows in</param>
        public void CalculateTotal(Row currentRow, RowCollection rows)
        {
            if ((currentRow == null) || (rows == null))
            {
                return;
            }

            // Balances are cleared first because the loop below adds into them, and a row with no
            // matching operands must come out as zero.
            foreach (Cell cell in currentRow.Cells)
            {
                cell.UnadjustedBalance = 0;
            }

            // These arrays are only used when this row is named OutOfBalance. They hold one value
            // per cell index.
            double[] assetsTotal; 
            double[] liabilitiesTotal;
            double[] equityTotal;
            assetsTotal = new double[currentRow.Cells.Count];
            liabilitiesTotal = new double[currentRow.Cells.Count];
            equityTotal = new double[currentRow.Cells.Count];

            int i;
            for (i = 0; i < currentRow.Cells.Count; i++)
            {
                assetsTotal[i] = 0;
                liabilitiesTotal[i] = 0;
                equityTotal[i] = 0;
            }

            foreach (Row row in rows)
            {
                // Only rows recorded in the map take part, and the row never adds itself.
                if (!row.Equals(currentRow) &&
                    this.ReferenceMemento.RowMap.ContainsKey(row.Name))
                {
                    // Subtotals just adds up the cell values.
                    if (row.IsTotalRow || row.RowType == RowType.Account)
                    {
                        for (i = 0; i < currentRow.Cells.Count; i++)
                        {
                            Cell cell = currentRow.Cells[i];
                            
                            if (!string.IsNullOrEmpty(cell.Formula))
                            {
                                if ((currentRow.AmountFormulaOperands != null))
                                {
                                    // A formula is summed only when it has no minus, division or
                                    // multiply sign. It also needs this row's formula operands to
                                    // name the referenced row, compared without regard to case.
                                    if (!cell.Formula.Contains("-") && !cell.Formula.Contains("/") && !cell.Formula.Contains("*") && RowOperandsContain(currentRow, row.Name))
                                    { 
                                        // This assumes the referenced row has at least as many
                                        // cells as the current row; row.Cells[i] is indexed by the
                                        // current row's count.
                                        cell.UnadjustedBalance += row.Cells[i].UnadjustedBalance;
                                    }
                                    else if (String.Equals(currentRow.Name, "OutOfBalance", StringComparison.CurrentCultureIgnoreCase))
                                    {
                                        // For the OutOfBalance row the three totals are captured,
                                        // not summed, so a later matching row overwrites an
                                        // earlier value.
                                        if (String.Equals(row.Name, "TotalAssets", StringComparison.CurrentCultureIgnoreCase))
                                        {
                                              assetsTotal[i] = row.Cells[i].UnadjustedBalance;
                                        }
                                        else if (String.Equals(row.Name, "TotalLiabilities", StringComparison.CurrentCultureIgnoreCase))
                                        {
                                            liabilitiesTotal[i] = row.Cells[i].UnadjustedBalance;
                                        }
                                        else if (String.Equals(row.Name, "TotalEquity", StringComparison.CurrentCultureIgnoreCase))
                                        {
                                            equityTotal[i] = row.Cells[i].UnadjustedBalance;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Rounding up assets, and equity because they don't use Totals, but rather add and subtract amounts of several rows.  We want to round up the value so down below when we subtract say 
            // 100.184897006007 - (0+0) it's not a perfect match, thus 100.18-100.18 gives 0.000000000003, hence we want to round up before we subtract
            if (String.Equals(currentRow.Name, "OutOfBalance", StringComparison.CurrentCultureIgnoreCase))
            {
                for (int i2 = 0; i2 < currentRow.Cells.Count; i2++)
                {
                    Cell cell = currentRow.Cells[i2];
                    // Each part is rounded to cents before subtracting. For example 100.184897
                    // gives 100.18, so 100.18 minus (60.18 plus 40.00) gives exactly 0.
                    cell.UnadjustedBalance = Math.Round(Math.Round(assetsTotal[i2], 2, MidpointRounding.AwayFromZero) - (Math.Round(liabilitiesTotal[i2], 2, MidpointRounding.AwayFromZero) + Math.Round(equityTotal[i2], 2, MidpointRounding.AwayFromZero)), 2, MidpointRounding.AwayFromZero);
                }
            }            
        }

        /// <summary>
        /// Copies all the relationships from one reference to the other
        /// </summary>
        /// <param name="strategy">Strategy to copy from</param>
        public void CopyReferenceInfo(IRowReferenceStrategy strategy)
        {
            // Subtotal just have rows to itself.. no rows to it, so copy is meaningless.
            return;
        }

        /// <summary>
        /// Create a copy of the object
        /// </summary>
        /// <returns>The copy of the object</returns>
        public IRowReferenceStrategy CreateCopy()
        {
            // The memento is rebuilt through its copy constructor, so adding or removing
            // references on the copy does not change this strategy.
            SubtotalReferenceStrategy newStrategy = new SubtotalReferenceStrategy();
            newStrategy._formula = _formula;
            newStrategy._owningTotal = _owningTotal;
            newStrategy._referenceMemento = new RowReferenceMemento(this._referenceMemento);

            return newStrategy;
        }

        /// <summary>
        /// Get all the referenced row info to which this reference has.
        /// </summary>
        /// <returns>The referenced row info that this reference has.</returns>
        public RowReferenceInfo[] GetAllRowReferenceInfo()
        {
            return this.ReferenceMemento.GetAllRowInfo();
        }

        /// <summary>
        /// Get the operand referenced rows info by the given row type
        /// </summary>
        /// <param name="rowType">Row type to get references info for</param>
        /// <returns>The rows info of the given type that this reference has</returns>
        public RowReferenceInfo[] GetOperandRowReferenceInfo(RowType rowType)
        {
            return this.ReferenceMemento.GetOperandRowInfo(rowType);
        }

        /// <summary>
        /// Get the row info reference by the operatator of the given row type
        /// </summary>
        /// <param name="rowType">Row typ to get references info for</param>
        /// <returns>The rows info of the given type that this reference has</returns>
        public RowReferenceInfo[] GetOperatorRowInfo(RowType rowType)
        {
            return this.ReferenceMemento.GetOperatorRowInfo(rowType);
        }

        /// <summary>
        /// Get the referenced row info by the given row type
        /// </summary>
        /// <param name="rowType">Row type to get references info for</param>
        /// <returns>The rows info of the given type that this reference has</returns>
        public RowReferenceInfo[] GetRowReferenceInfo(RowType rowType)
        {
            return this.ReferenceMemento.GetRowInfo(rowType);
        }

        /// <summary>
        /// Get the sync row referenced row info.
        /// </summary>
        /// <returns>Row info of this type.</returns>
        public RowReferenceInfo[] GetSyncReferenceInfo()
        {
            // there shouldn't be any! always return an empty array.
            return new RowReferenceInfo[0];
        }

        /// <summary>
        /// Check if the given row is reffed by the reference strategy.
        /// </summary>
        /// <param name="rowName">Row name to check for</param>
        /// <returns>If the reference has the referemce to given row.</returns>
        public bool HasReferenceRow(string rowName)
        {
            return ((!string.IsNullOrEmpty(rowName)) && this.ReferenceMemento.RowMap.ContainsKey(rowName));
        }

        /// <summary>
        /// Check if the the strategy has reference to any row of the given type.
        /// </summary>
        /// <param name="rowType">Row type to check for</param>
        /// <returns>If the reference has the referemce to given row type.</returns>
        public bool HasReferenceRowType(RowType rowType)
        {
            return this.ReferenceMemento.HasRowInfo(rowType);
        }

        /// <summary>
        /// When the model is inserting a row, call this to prepare the given set with the needed rows added in
        /// Rows are inserted from index position 0 to the given currentIndex exclusive
        /// </summary>
        /// <param name="currentIndex">Current index where a row is to be inserted</param>
        /// <param name="rows">The existing row collection to inserted rows into</param>
        /// <param name="currentRow">The current row being added</param>
        /// <returns>A new row collection which has been augmented with additional rows needed by the given row</returns>
        public RowCollection InsertRowAt(int currentIndex, RowCollection rows, Row currentRow)
        {
            // don't do anything, we return an empty array for a reason.
            return new RowCollection();
        }

        /// <summary>
        /// Determine if the reference needs additional rows added before it can do its job.
        /// </summary>
        /// <param name="rowType">Row type to check with</param>
        /// <returns>False if row still needs either a child or a parent, true otherwise</returns>
        public bool NeedsReferenceRow(RowType rowType)
        {
            // Only group footer and group subtotal rows are reported as needing a reference row.
            return (rowType == RowType.GroupFooter) || (rowType == RowType.GroupSubtotal);
        }

        /// <summary>
        /// Remove a reference to the given name
        /// </summary>
        /// <param name="infoName">Row name to remove</param>
        /// <returns>True if the reference was successful false otherwise</returns>
        public bool RemoveReferenceInfo(string infoName)
        {
            bool infoRemoved = false;

            if (!string.IsNullOrEmpty(infoName))
            {
                if (this.ReferenceMemento.RowMap.ContainsKey(infoName))
                {
                    this.ReferenceMemento.RemoveRowInfo(infoName);
                    infoRemoved = true;
                }

                // Clearing the owner uses a case-insensitive match, so the next
                // AddReferenceRowAsTotalRow can take a new owning total.
                if (String.Equals(_owningTotal, infoName, StringComparison.CurrentCultureIgnoreCase))
                {
                    _owningTotal = string.Empty;
                }

            }

            return infoRemoved;
        }

        /// <summary>
        /// Remove a reference to the given row
        /// </summary>
        /// <param name="row">Row to remove a reference from for this reference strategy</param>
        /// <param name="currentRow">Row to remove the reference to</param>
        /// <returns>True if the reference was successful false otherwise</returns>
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

            if (this.ReferenceMemento.RowMap.ContainsKey(row.Name))
            {
                this.ReferenceMemento.RemoveRowInfo(row.Name);

                // The owning total never got a back-link from this strategy, so only operand rows
                // are asked to drop their link to currentRow.
                if (!string.Equals(_owningTotal, row.Name, StringComparison.CurrentCulture))
                {
                    row.RemoveRow(currentRow);
                }
                else
                {
                    _owningTotal = string.Empty; // reset it for new totals to be created
                }

                return true;
            }

            return false;
        }
    }
}
