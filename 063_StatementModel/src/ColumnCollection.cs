namespace StatementModel {
  using System.Collections.ObjectModel;

  /// <summary>
  /// Represents a collection of columns.
  /// </summary>
  public class ColumnCollection : Fsd.Common.NoNullsCollection<Column> {
    #region NewMethods

    /// <summary>
    /// Gets the column at the index passed.
    /// </summary>
    /// <param name="columnIndex">The column index.</param>
    /// <returns>Null when index is out of bounds.</returns>
    public Column GetColumnAt(int columnIndex) {
      // Out-of-range indexes return null instead of throwing, which callers below rely on when
      // probing positions.
      if (columnIndex < 0 || columnIndex >= Count) {
        return null;
      }

      return this[columnIndex];
    }

    /// <summary>
    /// Gets the description column index.
    /// </summary>
    /// <returns>The index of a column typed <see cref="ColumnType.Description"/>, otherwise -1.</returns>
    public int GetDescriptionColumnIndex() {
      int columnIndex = -1;
      // The cached description column name is tried first; if that column was renamed or removed
      // the lookup falls back to a scan.
      if (!string.IsNullOrEmpty(_descriptionColumn)) {
        Column column = this[_descriptionColumn];
        if (column != null) {
          columnIndex = IndexOf(column);
        }
      }

      if (columnIndex < 0) {
        for (int i = 0; i < this.Count; i++) {
          Column column = this.GetColumnAt(i);
          if (column != null && column.ColumnType == ColumnType.Description) {
            // The first description column found is cached by name, so later calls skip the scan
            // while that name still resolves.
            _descriptionColumn = column.Name;
            columnIndex = i;
            break;
          }
        }
      }

      return columnIndex;
    }

    /// <summary>
    /// Finds the indexes of type specified.
    /// </summary>
    /// <param name="columnType">
    /// The column type.
    /// </param>
    /// <returns>
    /// The columns of the type.
    /// </returns>
    public Collection<int> FindIndexesOfColumnType(ColumnType columnType) {
      Collection<int> indexes = new Collection<int>();
      for (int i = 0; i < this.Count; i++) {
        Column column = this.GetColumnAt(i);
        if (column != null && column.ColumnType == columnType) {
          indexes.Add(i);
        }
      }

      return indexes;
    }

    /// <summary>
    /// Finds indexes to all columns containing balance information.
    /// </summary>
    /// <returns>The indexes containing balance info.</returns>
    internal Collection<int> FindBalanceIndexes() {
      Collection<int> indexes = new Collection<int>();
      for (int i = 0; i < Count; ++i) {
        Column column = GetColumnAt(i);
        if (column != null && column.ContainsBalanceInfo) {
          indexes.Add(i);
        }
      }

      return indexes;
    }

    /// <summary>
    /// Finds the indexes of columns that are amounts with exclusions.
    /// </summary>
    /// <param name="excludeIndex">Exclude this index.</param>
    /// <param name="excludeType">exclude all columns of this type.</param>
    /// <returns>The indexes that are of specified column type and index.</returns>
    public Collection<int> FindAmountIndexes(int excludeIndex, ColumnType excludeType) {
      Collection<int> indexes = new Collection<int>();

      Column excludeColumn = GetColumnAt(excludeIndex);
      // Extra filtering applies only when the excluded column is a total column.
      bool isTotalColumn = (excludeColumn != null) && (excludeColumn.ColumnType == ColumnType.Total);

      for (int i = 0; i < this.Count; i++) {
        Column column = this.GetColumnAt(i);
        if (i != excludeIndex && column is AmountColumn && column.ColumnType != excludeType) {
          // For a total column, an amount column is kept if it already links to that total or
          // holds no link to any total column, so an amount tied to another total is left out.
          if (!isTotalColumn || column.HasColumn(excludeColumn.Name) || !column.HasColumnType(excludeColumn.ColumnType)) {
            indexes.Add(i);
          }
        }
      }

      return indexes;
    }

    /// <summary>
    /// Assigns the default description if any.
    /// </summary>
    /// <param name="row">
    /// The row.
    /// </param>
    internal void AssignDefaultDescription(Row row) {
      if (row == null) {
        throw new System.ArgumentNullException("row");
      }

      if (row.RowType == RowType.Account) {
        int descriptionColumnIndex = GetDescriptionColumnIndex();
        if (descriptionColumnIndex >= 0) {
          // Only account rows get a default description, and only when a description column
          // exists.
          this[descriptionColumnIndex].AssignDefaultDescription(row, descriptionColumnIndex);
        }
      }
    }

    /// <summary>
    /// Assigns an account number.
    /// </summary>
    /// <param name="row">
    /// The row.
    /// </param>
    /// <param name="accounts">
    /// The accounts.
    /// </param>
    internal void AssignAccountNumber(Row row, Fsd.Common.QBAccess.AccountCollection accounts) {
      if (row == null) {
        throw new System.ArgumentNullException("row");
      }

      if (row.RowType == RowType.Account) {
        for (int i = 0; i < this.Count; i++) {
          // Every column is asked in turn, passing its own index, so each decides whether it shows
          // an account number.
          this[i].AssignAccountNumber(row, i, accounts);
        }
      }
    }

    #endregion

    /// <summary>
    /// Find the first column with the passed in name.
    /// </summary>
    /// <param name="columnName">Name of the column.</param>
    /// <returns>The column if exists otherwise null.</returns>
    public Column this[string columnName] {
      get {
        if (columnName == null) {
          return null;
        }

        // Names compare by exact ordinal match, so the first column with that name wins when names
        // repeat.
        foreach (Column column in this) {
          if (column != null && column.Name == columnName) {
            return column;
          }
        }

        return null;
      }
    }

    private string _descriptionColumn;
  }
}
