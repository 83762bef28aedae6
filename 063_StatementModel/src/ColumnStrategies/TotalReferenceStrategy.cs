namespace StatementModel.ColumnStrategies {
  using System;

  /// <summary>
  /// The total reference strategy.
  /// </summary>
  public class TotalReferenceStrategy : IColumnReferenceStrategy {
    /// <summary>
    /// Initializes a new instance of the <see cref="TotalReferenceStrategy"/> class.
    /// </summary>
    public TotalReferenceStrategy() {
      _amountColumnReference = null;
      _referenceMemento = new ColumnReferenceMemento();
    }

    /// <summary>
    /// Gets or sets the reference memento.
    /// </summary>
    public ColumnReferenceMemento ReferenceMemento {
      get {
        return _referenceMemento;
      }

      set {
        _referenceMemento = value;
      }
    }

    /// <summary>
    /// Gets or sets the formula.
    /// </summary>
    public string Formula {
      get {
        return _referenceMemento.ColumnFormula;
      }

      set {
        _referenceMemento.ColumnFormula = value;
      }
    }

    /// <summary>
    /// Gets or sets the total formula.
    /// </summary>
    public string TotalFormula {
      get {
        return _referenceMemento.ColumnTotalFormula;
      }

      set {
        _referenceMemento.ColumnTotalFormula = value;
      }
    }

    /// <summary>
    /// Creates the reference column.
    /// </summary>
    /// <param name="column">
    /// The column.
    /// </param>
    /// <param name="currentColumn">
    /// The current column.
    /// </param>
    /// <returns>
    /// True if added.
    /// </returns>
    public bool AddReferenceColumn(Column column, Column currentColumn) {
      if (currentColumn == null) {
        throw new ArgumentNullException("currentColumn");
      }

      // A null or unnamed column, or the total column itself, is never linked.
      if (column == null || ReferenceEquals(currentColumn, column) || string.IsNullOrEmpty(column.Name)) {
        return false;
      }

      bool valueAdded = false;
      switch (column.ColumnType) {
        case ColumnType.Amount:
        case ColumnType.Actual:
        case ColumnType.Budget:
          // Only one amount-type column is ever linked; later ones are refused while a reference
          // is held.
          if (string.IsNullOrEmpty(_amountColumnReference) && column.AddColumn(currentColumn)) {
            _amountColumnReference = column.Name;
            // The amount column is stored at position 0, ahead of the other linked columns.
            _referenceMemento.AddColumnInfo(new ColumnReferenceInfo(column.Name, column.ColumnType, 0));
            // The total column takes on the date, class and job settings of the amount column it
            // totals.
            currentColumn.DateInfo = column.DateInfo;
            currentColumn.ClassNames = column.ClassNames;
            currentColumn.JobNames = column.JobNames;
            currentColumn.Operand1Name = column.Name;

            AmountColumn amountColumn = column as AmountColumn;
            // The cast assumes amount-type columns are AmountColumn instances; the linked amount
            // column stops showing its own totals.
            amountColumn.IncludeTotals = false;
            valueAdded = true;
          }

          break;

        case ColumnType.RowTotal:
          if (!_referenceMemento.HasColumnInfo(ColumnType.RowTotal)) {
            // At most one row total column is recorded; its position is after the entries already
            // mapped, e.g. third when two are present.
            _referenceMemento.AddColumnInfo(new ColumnReferenceInfo(column.Name, column.ColumnType, _referenceMemento.ColumnMap.Count + 1));
            valueAdded = true;
          }
          else {
            valueAdded = false;
          }

          break;

        case ColumnType.Variance:
        case ColumnType.Percentage:
        case ColumnType.VariancePercentage:
        case ColumnType.BudgetPercentage:
          // These types are appended at the next position each time with no check for an existing
          // entry.
          _referenceMemento.AddColumnInfo(new ColumnReferenceInfo(column.Name, column.ColumnType, _referenceMemento.ColumnMap.Count + 1));
          valueAdded = true;
          break;

        default:
          valueAdded = false;
          break;
      }

      return valueAdded;
    }

    /// <summary>
    /// Creates the reference column at.
    /// </summary>
    /// <param name="position">
    /// The position.
    /// </param>
    /// <param name="column">
    /// The column.
    /// </param>
    /// <param name="currentColumn">
    /// The current column.
    /// </param>
    /// <returns>
    /// True if added at position.
    /// </returns>
    public bool AddReferenceColumnAt(int position, Column column, Column currentColumn) {
      // Only position 0 or below is accepted; any later position is refused without change.
      if (position > 0) {
        return false;
      }

      return AddReferenceColumn(column, currentColumn);
    }

    /// <summary>
    /// Creates a copy of this.
    /// </summary>
    /// <returns>A new object and not a reference.</returns>
    public IColumnReferenceStrategy CreateCopy() {
      TotalReferenceStrategy strategy = new TotalReferenceStrategy();
      strategy._amountColumnReference = _amountColumnReference;
      // The memento is duplicated so the copy's links can change without affecting this strategy.
      strategy._referenceMemento = new ColumnReferenceMemento(_referenceMemento);
      return strategy;
    }

    /// <summary>
    /// Inserts pertient columns at the specified index location in the column collection.
    /// </summary>
    /// <param name="currentIndex">The current index.</param>
    /// <param name="columns">The columns.</param>
    /// <param name="currentColumn">The current column.</param>
    /// <returns>
    /// The columns inserted.
    /// </returns>
    public ColumnCollection InsertColumnAt(int currentIndex, ColumnCollection columns, Column currentColumn) {
      ColumnCollection insertedColumns = new ColumnCollection();
      // Scans leftward from the column before currentIndex, so the nearest amount-type column to
      // the left is linked first.
      for (int i = currentIndex - 1; i >= 0; i--) {
        Column column = columns.GetColumnAt(i);
        // NeedsReferenceColumn turns false after the first link, so at most one column is linked
        // and returned.
        if (column != null && NeedsReferenceColumn(column.ColumnType)) {
          AddReferenceColumn(column, currentColumn);
          insertedColumns.Add(column);
        }
      }

      return insertedColumns;
    }

    /// <summary>
    /// Gets the column type reference column name.
    /// </summary>
    /// <param name="columnType">Type of the column.</param>
    /// <returns>The name of the column referenced.</returns>
    public ColumnReferenceInfo[] GetColumnTypeReferenceInfo(ColumnType columnType) {
      return _referenceMemento.GetColumnInfo(columnType);
    }

    /// <summary>
    /// Gets the sync reference info.
    /// </summary>
    /// <returns>An empty array of column reference info.</returns>
    public ColumnReferenceInfo[] GetSyncReferenceInfo() {
      return new ColumnReferenceInfo[0];
    }

    /// <summary>
    /// Gets the operand reference column names.
    /// </summary>
    /// <returns>The reference info.</returns>
    public ColumnReferenceInfo[] GetOperandReferenceInfo() {
      if (!string.IsNullOrEmpty(_amountColumnReference) 
          && _referenceMemento.ColumnMap.ContainsKey(_amountColumnReference)) {
        // Returns only the amount reference, and only while its entry still exists in the map.
        return new ColumnReferenceInfo[] { _referenceMemento.ColumnMap[_amountColumnReference] };
      }

      return new ColumnReferenceInfo[0];
    }

    /// <summary>
    /// Determines whether [has mapped column] [the specified column name].
    /// </summary>
    /// <param name="columnName">
    /// Name of the column.
    /// </param>
    /// <returns>
    /// True if the column exists.
    /// </returns>
    public bool HasReferenceColumn(string columnName) {
      return !string.IsNullOrEmpty(columnName) && _referenceMemento.ColumnMap.ContainsKey(columnName);
    }

    /// <summary>
    /// Determines whether [has mapped column type] [the specified column type].
    /// </summary>
    /// <param name="columnType">
    /// Type of the column.
    /// </param>
    /// <returns>
    /// <c>True</c> if exists otherwise <c>False</c>.
    /// </returns>
    public bool HasReferenceColumnType(ColumnType columnType) {
      return _referenceMemento.HasColumnInfo(columnType);
    }

    /// <summary>
    /// Determines whether the column needs reference column typed passed in.
    /// </summary>
    /// <param name="columnType">
    /// Type of the column.
    /// </param>
    /// <returns>
    /// Returns <c>True</c> if it needs reference <paramref name="columnType"/>.
    /// </returns>
    public bool NeedsReferenceColumn(ColumnType columnType) {
      switch (columnType) {
        case ColumnType.Amount:
        case ColumnType.Actual:
        case ColumnType.Budget:
          // An amount-type column is needed only while no amount reference is held.
          return string.IsNullOrEmpty(_amountColumnReference);
      }

      return false;
    }

    /// <summary>
    /// Removes the reference column.
    /// </summary>
    /// <param name="column">
    /// The column.
    /// </param>
    /// <param name="currentColumn">
    /// The current column.
    /// </param>
    public void RemoveReferenceColumn(Column column, Column currentColumn) {
      if (currentColumn == null) {
        throw new ArgumentNullException("currentColumn");
      }

      if (column == null || string.IsNullOrEmpty(column.Name)) {
        return;
      }

      if (_referenceMemento.ColumnMap.ContainsKey(column.Name)) {
        _referenceMemento.RemoveColumnInfo(column.Name);

        // Removing the linked amount column also restores its totals and clears both operand names
        // on the total column.
        if (string.Equals(_amountColumnReference, column.Name, StringComparison.CurrentCulture)) {
          column.RemoveColumn(currentColumn);
          AmountColumn amountColumn = column as AmountColumn;
          amountColumn.IncludeTotals = true;

          _amountColumnReference = null;
          currentColumn.Operand1Name = currentColumn.Operand2Name = string.Empty;
        }
      }
    }

    /// <summary>
    /// Sets the reference row.
    /// </summary>
    /// <param name="rowName">Name of the row.</param>
    /// <param name="currentColumn">The current column.</param>
    public void SetReferenceRow(string rowName, Column currentColumn) {
    }

    /// <summary>
    /// Updates the reference column name.
    /// </summary>
    /// <param name="oldColumnName">Old name of the column.</param>
    /// <param name="newColumnName">New name of the column.</param>
    /// <param name="currentColumn">The current column.</param>
    public void UpdateReferenceColumnName(string oldColumnName, string newColumnName, Column currentColumn) {
      if (currentColumn == null) {
        throw new ArgumentNullException("currentColumn");
      }

      if (string.IsNullOrEmpty(oldColumnName) || string.IsNullOrEmpty(newColumnName)) {
        return;
      }

      if (_referenceMemento.ColumnMap.ContainsKey(oldColumnName)) {
        // The entry is removed and re-added so the map is keyed by the new name.
        ColumnReferenceInfo referenceInfo = _referenceMemento.GetColumnInfo(oldColumnName);
        referenceInfo.ColumnName = newColumnName;

        _referenceMemento.RemoveColumnInfo(oldColumnName);
        _referenceMemento.AddColumnInfo(referenceInfo);
      }

      // This name match ignores case while the map lookup above depends on the map's own key
      // comparison.
      if (string.Equals(oldColumnName, _amountColumnReference, StringComparison.InvariantCultureIgnoreCase)) {
        _amountColumnReference = newColumnName;
      }
    }

    /// <summary>
    /// Repopulates the memento.
    /// </summary>
    /// <param name="memento">The memento.</param>
    /// <param name="referenceType">Type of the reference.</param>
    public void UpdateReferenceMemento(ColumnReferenceMemento memento, ColumnType referenceType) {
      if (memento == null) {
        throw new ArgumentNullException("memento");
      }

      _referenceMemento = memento;
      
      ColumnReferenceInfo[] balanceInfo = _referenceMemento.GetColumnInfo(referenceType);
      // Exactly one entry of the given type becomes the amount reference; with none or several,
      // the old reference is kept only while the new map still contains it.
      if (balanceInfo != null && balanceInfo.Length == 1) {
        _amountColumnReference = balanceInfo[0].ColumnName;
      }
      else if (!string.IsNullOrEmpty(_amountColumnReference)) {
        if (!_referenceMemento.ColumnMap.ContainsKey(_amountColumnReference)) {
          _amountColumnReference = string.Empty;
        }
      }
    }

    private const int _amountPosition = 0;

    private string _amountColumnReference;
    private ColumnReferenceMemento _referenceMemento;
  }
}
