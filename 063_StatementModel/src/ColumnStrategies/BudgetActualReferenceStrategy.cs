namespace StatementModel.ColumnStrategies
{
    using System;
    using System.Collections.Generic;
    using StatementModel;

    /// <summary>
    /// Controls the relationship between columns
    /// </summary>
    public class BudgetActualReferenceStrategy : IColumnReferenceStrategy
    {
        #region Data members

        /// <summary>
        /// The total column is recorded at order 0 and the partner column at order 1. These
        /// constants are not read in this class.
        /// </summary>
        private const int _totalPosition = 0;
        private const int _partnerPosition = 1;

        private string _partnerColumnReference; // Column we're tracking
        private ColumnReferenceMemento _referenceMemento; // Memento for the column we're tracking

        #endregion

        #region Methods

        /// <summary>
        /// Initializes a new instance of the BudgetActualReferenceStrategy class
        /// </summary>
        public BudgetActualReferenceStrategy()
        {
            _partnerColumnReference = null;
            _referenceMemento = new ColumnReferenceMemento();
        }

        /// <summary>
        /// Gets or sets the reference information for the strategy
        /// </summary>
        public ColumnReferenceMemento ReferenceMemento
        {
            get { return _referenceMemento; }
            set { _referenceMemento = value; }
        }

        /// <summary>
        /// Gets or sets the formula for the strategy
        /// </summary>
        public string Formula
        {
            get { return _referenceMemento.ColumnFormula; }
            set { _referenceMemento.ColumnFormula = value; }
        }

        /// <summary>
        /// Gets or sets the total formula for the strategy
        /// </summary>
        public string TotalFormula
        {
            get { return _referenceMemento.ColumnTotalFormula; }
            set { _referenceMemento.ColumnTotalFormula = value; }
        }

        /// <summary>
        /// Add a reference to the given column
        /// </summary>
        /// <param name="column">Column to add a reference to</param>
        /// <param name="currentColumn">Column to add the reference from</param>
        /// <returns>True if the reference was successful false otherwise</returns>
        public bool AddReferenceColumn(Column column, Column currentColumn)
        {
            if (currentColumn == null)
            {
                throw new ArgumentNullException("currentColumn");
            }

            if ((column == null) || (currentColumn == column) || string.IsNullOrEmpty(column.Name) || string.IsNullOrEmpty(currentColumn.Name))
            {
                return false;
            }

            bool columnAdded = false;
            switch (column.ColumnType)
            {
                // Actual and Budget have a one to one relationship
                case ColumnType.Actual:
                case ColumnType.Budget:
                    // A column takes only one partner, and only one of the opposite kind: actual
                    // pairs with budget.
                    if (string.IsNullOrEmpty(_partnerColumnReference) && (column.ColumnType != currentColumn.ColumnType))
                    {
                        // When the other column already lists this one, the other side has already
                        // linked, so AddColumn is skipped. This stops endless mutual calls.
                        bool firstCallColumness = column.HasColumn(currentColumn.Name);
                        if (firstCallColumness || !column.HasColumnType(currentColumn.ColumnType))
                        {
                            _partnerColumnReference = column.Name;
                            _referenceMemento.AddColumnInfo(new ColumnReferenceInfo(column.Name, column.ColumnType, 1));
                            // The partner's dates, classes and jobs are copied so both columns of
                            // the pair cover the same data.
                            currentColumn.DateInfo = column.DateInfo;
                            currentColumn.ClassNames = column.ClassNames;
                            currentColumn.JobNames = column.JobNames;
                            columnAdded = true;

                            // If the partner refuses the back-link, all the changes above except
                            // the copied settings are undone.
                            if (!firstCallColumness && !column.AddColumn(currentColumn))
                            {
                                _partnerColumnReference = null;
                                _referenceMemento.RemoveColumnInfo(column.Name);
                                columnAdded = false;
                            }
                        }
                    }

                    break;

                case ColumnType.Total:
                    if (!_referenceMemento.HasColumnInfo(ColumnType.Total))
                    {
                        // We track the total column too
                        _referenceMemento.AddColumnInfo(new ColumnReferenceInfo(column.Name, column.ColumnType, 0));
                        columnAdded = true;
                    }

                    break;

                case ColumnType.RowTotal:
                    if (!_referenceMemento.HasColumnInfo(ColumnType.RowTotal))
                    {
                        // Row-total columns get the order value map size plus 1. Variance-type
                        // columns below get plus 2, so they sort after the partner and can repeat.
                        _referenceMemento.AddColumnInfo(new ColumnReferenceInfo(column.Name, column.ColumnType, _referenceMemento.ColumnMap.Count + 1));
                        columnAdded = true;
                    }
                    else
                    {
                        columnAdded = false;
                    }

                    break;

                case ColumnType.Variance:
                case ColumnType.Percentage:
                case ColumnType.VariancePercentage:
                case ColumnType.BudgetPercentage:
                    // We track these columns too
                    _referenceMemento.AddColumnInfo(new ColumnReferenceInfo(column.Name, column.ColumnType, _referenceMemento.ColumnMap.Count + 2));
                    columnAdded = true;
                    break;
                default:
                    columnAdded = false;
                    break;
            }

            return columnAdded;
        }

        /// <summary>
        /// Add a reference to the given column
        /// </summary>
        /// <param name="position">Position for the add</param>
        /// <param name="column">Column to add a reference to</param>
        /// <param name="currentColumn">Column to add the reference from</param>
        /// <returns>True if the reference was successful false otherwise</returns>
        public bool AddReferenceColumnAt(int position, Column column, Column currentColumn)
        {
            // The position is ignored; the reference is added the same way as AddReferenceColumn.
            return this.AddReferenceColumn(column, currentColumn);
        }

        /// <summary>
        /// Create a copy of the object
        /// </summary>
        /// <returns>The copy of the object</returns>
        public IColumnReferenceStrategy CreateCopy()
        {
            BudgetActualReferenceStrategy newStrategy = new BudgetActualReferenceStrategy();
            newStrategy._partnerColumnReference = _partnerColumnReference;
            newStrategy._referenceMemento = new ColumnReferenceMemento(this._referenceMemento);

            return newStrategy;
        }

        /// <summary>
        /// When the model is inserting a column, call this to prepare the given set with the needed columns added in
        /// Columns are inserted from index position 0 to the given currIndex exclusive
        /// </summary>
        /// <param name="currentIndex">Current index where a column is to be inserted</param>
        /// <param name="columns">The existing column collection to inserted columns into</param>
        /// <param name="currentColumn">The current column being added</param>
        /// <returns>A new column collection which has been augmented with additional columns needed by the given column</returns>
        public ColumnCollection InsertColumnAt(int currentIndex, ColumnCollection columns, Column currentColumn)
        {
            // This is  NO-OP but we still do the reference adding to make sure everything
            // that is needed gets added
            for (int i = currentIndex - 1; i >= 0; i--)
            {
                Column column = columns.GetColumnAt(i);
                if (column != null)
                {
                    if (this.NeedsReferenceColumn(column.ColumnType))
                    {
                        this.AddReferenceColumn(column, currentColumn);
                    }
                }
            }

            // No extra columns are ever inserted, so the returned collection is always empty.
            return new ColumnCollection();
        }

        /// <summary>
        /// Get all the referenced column info of the given column type
        /// </summary>
        /// <param name="columnType">Column type to get references info for</param>
        /// <returns>The references info by the given column type</returns>
        public ColumnReferenceInfo[] GetColumnTypeReferenceInfo(ColumnType columnType)
        {
            return _referenceMemento.GetColumnInfo(columnType);
        }

        /// <summary>
        /// Gets the sync column referenced column info.
        /// </summary>
        /// <returns>Column info of this type.</returns>
        public ColumnReferenceInfo[] GetSyncReferenceInfo()
        {
            List<ColumnReferenceInfo> referencedInfo = new List<ColumnReferenceInfo>();
            // We always put the type that is not total type in the zeroth position
            if (!string.IsNullOrEmpty(_partnerColumnReference) && this.ReferenceMemento.ColumnMap.ContainsKey(_partnerColumnReference))
            {
                referencedInfo.Add(this.ReferenceMemento.ColumnMap[_partnerColumnReference]);
            }

            // Add the total info
            ColumnReferenceInfo[] totalColumnInfo = this.ReferenceMemento.GetColumnInfo(ColumnType.Total);
            if (totalColumnInfo != null && totalColumnInfo.Length > 0)
            {
                referencedInfo.Add(totalColumnInfo[0]);
            }

            return referencedInfo.ToArray();
        }

        /// <summary>
        /// Gets the operand referenced column info.
        /// </summary>
        /// <returns>Column info of this type.</returns>
        public ColumnReferenceInfo[] GetOperandReferenceInfo()
        {
            if (!string.IsNullOrEmpty(_partnerColumnReference) && this.ReferenceMemento.ColumnMap.ContainsKey(_partnerColumnReference))
            {
                return new ColumnReferenceInfo[] { this.ReferenceMemento.ColumnMap[_partnerColumnReference] };
            }
            else
            {
                return new ColumnReferenceInfo[0];
            }
        }

        /// <summary>
        /// Check if the given column is reffed by the reference strategy
        /// </summary>
        /// <param name="columnName">Column name to check for</param>
        /// <returns>If the reference has the referemce to given column</returns>
        public bool HasReferenceColumn(string columnName)
        {
            return !string.IsNullOrEmpty(columnName) && this.ReferenceMemento.ColumnMap.ContainsKey(columnName);
        }

        /// <summary>
        /// Check if the the strategy has reference to any column of the given type
        /// </summary>
        /// <param name="columnType">Column type to check for</param>
        /// <returns>If the reference has the referemce to given column type</returns>
        public bool HasReferenceColumnType(ColumnType columnType)
        {
            return this.ReferenceMemento.HasColumnInfo(columnType);
        }

        /// <summary>
        /// Determine if the reference needs additional columns added before it can do its job
        /// </summary>
        /// <param name="columnType">Column type to check with</param>
        /// <returns>False if column still needs either a child or a parent, true otherwise</returns>
        public bool NeedsReferenceColumn(ColumnType columnType)
        {
            return ((columnType == ColumnType.Actual) || (columnType == ColumnType.Budget)) && string.IsNullOrEmpty(_partnerColumnReference);
        }

        /// <summary>
        /// Remove a reference to the given column
        /// </summary>
        /// <param name="column">Column to remove a reference from for this reference strategy</param>
        /// <param name="currentColumn">Column to remove the reference to</param>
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

            if (this.ReferenceMemento.ColumnMap.ContainsKey(column.Name))
            {
                this.ReferenceMemento.RemoveColumnInfo(column.Name);
                // Only dropping the partner clears the pairing. The back-removal runs only if the
                // partner still lists this column, which ends the mutual removal.
                if (string.Equals(_partnerColumnReference, column.Name, StringComparison.CurrentCulture))
                {
                    _partnerColumnReference = null;

                    // only remove the 2nd column from the 1 st other wise infinit recursion
                    if (column.HasColumn(currentColumn.Name))
                    {
                        column.RemoveColumn(currentColumn);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the referensce row to add valid reference row.
        /// </summary>
        /// <param name="rowName">The row name.</param>
        /// <param name="currentColumn">The current column.</param>
        public void SetReferenceRow(string rowName, Column currentColumn)
        {
            // no-op budget strategy doesnt care about rows
        }

        /// <summary>
        /// Update all the reference with the name of the column being updated
        /// </summary>
        /// <param name="oldColumnName">Old column name to update</param>
        /// <param name="newColumnName">New column name to update with</param>
        /// <param name="currentColumn">The column row being updated</param>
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

            if (this.ReferenceMemento.ColumnMap.ContainsKey(oldColumnName))
            {
                ColumnReferenceInfo columnInfo = this.ReferenceMemento.GetColumnInfo(oldColumnName);
                columnInfo.ColumnName = newColumnName;

                // The entry is removed and then re-added so the map's key follows the new name.
                this.ReferenceMemento.RemoveColumnInfo(oldColumnName);
                this.ReferenceMemento.AddColumnInfo(columnInfo);
            }

            // This match ignores case, while the map lookup above uses the map's own key
            // comparison.
            if (string.Equals(oldColumnName, _partnerColumnReference, StringComparison.InvariantCultureIgnoreCase))
            {
                _partnerColumnReference = newColumnName;
            }
        }

        /// <summary>
        /// Update all the data members that needs to know about the memento change
        /// </summary>
        /// <param name="memento">Memento to update with</param>
        /// <param name="referenceType">The column type of the reference</param>
        public void UpdateReferenceMemento(ColumnReferenceMemento memento, ColumnType referenceType)
        {
            if (memento == null)
            {
                throw new ArgumentNullException("memento");
            }

            _referenceMemento = memento;

            ColumnReferenceInfo[] refInfo = _referenceMemento.GetColumnInfo(referenceType);
            // Exactly one entry of the given type is taken as the partner. Otherwise a partner
            // missing from the new memento is cleared to empty, not to null.
            if (refInfo != null && refInfo.Length == 1)
            {
                // We only find Total column. The actual/budget are gone.
                _partnerColumnReference = refInfo[0].ColumnName;
            }
            else if (!string.IsNullOrEmpty(_partnerColumnReference) && !this.ReferenceMemento.ColumnMap.ContainsKey(_partnerColumnReference))
            {
                // Deleting the column will cause the other column to be deleted, they both not there.
                _partnerColumnReference = string.Empty;
            }
        }

        #endregion
    }
}
