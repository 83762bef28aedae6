namespace StatementModel {
  using StatementModel.ColumnStrategies;
  using StatementModel.Properties;

  /// <summary>
  /// Displays the total for the row.
  /// </summary>
  public class RowTotalColumn : Column {
    /// <summary>
    /// Initializes a new instance of the <see cref="RowTotalColumn"/> class.
    /// </summary>
    public RowTotalColumn() {
      ColumnType = ColumnType.RowTotal;
      StyleName = StyleResources.StyleAmounts;
      ColumnReferenceStrategy = new RowTotalReferenceStrategy();
    }

    /// <summary>
    /// Creates an empty column of this type.
    /// </summary>
    /// <returns>A column typed by row total column.</returns>
    protected override Column CreateEmptyColumn() {
      return new RowTotalColumn();
    }

    /// <summary>
    /// Creates the ='Amount1'+'Amount2' formula.
    /// </summary>
    /// <returns>A cell with formulas.</returns>
    private Cell NewRowTotalCell() {
      Cell cell = new Cell();
      cell.StyleName = StyleName;

      if (string.IsNullOrEmpty(Operand1Name) || string.IsNullOrEmpty(Operand2Name)) {
        cell.Text = string.Empty;
      }
      else {
        // For operands "Jan" and "Mar" the text is =ROUND(SUM({Jan}:{Mar}),2), summing the span
        // between the two columns to two decimals.
        cell.Text = "=ROUND(SUM({" + Operand1Name + "}:{" + Operand2Name + "}),2)";
      }

      // {0} and {1} take the first and second operand names in the order set below.
      cell.Formula = "=ROUND(SUM({0}:{1}),2)";
      cell.FormulaOperands = new string[] { Operand1Name, Operand2Name };

      return cell;
    }

    /// <inheritdoc />
    public override Cell NewAccountCell(string cellText) {
      return NewRowTotalCell();
    }

    /// <inheritdoc />
    public override Cell NewAccountSubGroupCell(string cellText) {
      return NewRowTotalCell();
    }

    /// <inheritdoc />
    public override Cell NewColumnHeaderCell() {
      Cell cell = new Cell();
      cell.StyleName = StyleResources.StyleColumnHeader;
      cell.Text = Resources.Total;

      return cell;
    }

    /// <inheritdoc />
    public override Cell NewGroupFooterCell(string cellText) {
      Cell cell = NewRowTotalCell();
      cell.StyleName = StyleResources.StyleGroupTotalAmounts;

      return cell;
    }

    /// <inheritdoc />
    public override Cell NewGroupSubtotalCell(string cellText) {
      Cell cell = NewRowTotalCell();
      cell.StyleName = StyleResources.StyleGroupSubTotalAmounts;

      return cell;
    }

    /// <inheritdoc />
    public override Cell NewSubtotalCell(string cellText) {
      Cell cell = NewRowTotalCell();
      cell.StyleName = StyleResources.StyleSubtotalAmounts;

      return cell;
    }

    /// <inheritdoc />
    public override Cell NewTotalCell(string cellText) {
      Cell cell = NewRowTotalCell();
      cell.StyleName = StyleResources.StyleTotalAmounts;

      return cell;
    }

    /// <summary>
    /// Upgrades component column class names to corresponding persisted types.
    /// </summary>
    internal override void UpgradeColumnInfo() {
      if (ColumnReferenceStrategy == null) {
        ColumnReferenceStrategy = new RowTotalReferenceStrategy();
      }
    }

    /// <summary>
    /// Upgrades the column operands by infering the corresponding column strategy.
    /// </summary>
    /// <param name="operandColumn">
    /// The operand column.
    /// </param>
    internal override void UpgradeColumnOperands(Column operandColumn) {
      // Unlike the percentage column, every operand column is handed to the strategy with no name
      // check; null handling is left to the strategy.
      ColumnReferenceStrategy.AddReferenceColumn(operandColumn, this);
    }
  }
}
