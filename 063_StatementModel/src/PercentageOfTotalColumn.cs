namespace StatementModel {
  using System;
  using System.Xml.Serialization;
  using StatementModel.ColumnStrategies;
  using StatementModel.Properties;

  /// <summary>
  /// Represents an percentage of total column in a spreadsheet.
  /// </summary>
  public class PercentageOfTotalColumn : Column {

    /// <summary>
    /// Initializes a new instance of the <see cref="PercentageOfTotalColumn"/> class.
    /// </summary>
    public PercentageOfTotalColumn() {
      // Every percentage column starts with the percentage reference strategy; UpgradeColumnInfo
      // restores it when a loaded column lacks one.
      ColumnType = ColumnType.Percentage;
      StyleName = StyleResources.StylePercent;
      ColumnReferenceStrategy = new PercentageReferenceStrategy();
    }

    /// <summary>
    /// Creates a new empty column without any data.
    /// </summary>
    /// <returns>
    /// An empty column.
    /// </returns>
    protected override Column CreateEmptyColumn() {
      return new PercentageOfTotalColumn();
    }

    /// <summary>
    /// Creates the reference to be used in formulas.
    /// </summary>
    /// <param name="operandOne">
    /// The operand one.
    /// </param>
    /// <returns>
    /// The reference in the format of {Column/Rowname}.{Column/Rowname}.
    /// </returns>
    internal override string CreateNamedRangeReference(Column operandOne) {
      // Without an operand column the stored first operand name is used, so the result is the
      // first operand followed by Operand2Name, e.g. "Amount1" + "Total" gives "Amount1Total".
      string reference = Operand1Name;
      if (operandOne != null) {
        reference = operandOne.Name;
      }

      return reference + Operand2Name;
    }

    /// <summary>
    /// Creates a new percentage column cell.
    /// </summary>
    /// <returns>
    /// A newly created Cell with ='amount1'/'amount2' formula.
    /// </returns>
    private Cell NewPercentageOfTotalCell() {
      Cell cell = new Cell();
      cell.StyleName = StyleName;
      // With either operand name missing the text stays empty instead of holding a half-built
      // formula.
      cell.Text = string.IsNullOrEmpty(Operand1Name) || string.IsNullOrEmpty(Operand2Name)
          ? string.Empty
          : "=IF(" + Operand1Name + Operand2Name + "=0,\"\",ROUND((" + "{" + Operand1Name + "}" + "/" + Operand1Name + Operand2Name + "),4))";
      // Positional template for ApplyFormula: {0} takes Operand1Name and {1} takes the combined
      // name, matching FormulaOperands order.
      cell.Formula = "=IF({1}=0,\"\",ROUND(({0}/{1}),4))";
      // Two operands here means ApplyFormula only accepts converted arrays of length two.
      cell.FormulaOperands = new string[] { Operand1Name, Operand1Name + Operand2Name };

      return cell;
    }

    /// <inheritdoc />
    public override Cell NewAccountCell(string cellText) {
      return NewPercentageOfTotalCell();
    }

    /// <inheritdoc />
    public override Cell NewAccountSubGroupCell(string cellText) {
      return NewPercentageOfTotalCell();
    }

    /// <inheritdoc />
    public override Cell NewColumnHeaderCell() {
      Cell cell = new Cell();
      cell.StyleName = StyleResources.StyleColumnHeader;
      // The header text is the fixed percent sign rather than a resource string.
      cell.Text = "%";

      return cell;
    }

    /// <inheritdoc />
    public override Cell NewGroupFooterCell(string cellText) {
      Cell cell = NewPercentageOfTotalCell();
      cell.StyleName = StyleResources.StyleGroupTotalPercent;

      return cell;
    }

    /// <inheritdoc />
    public override Cell NewGroupSubtotalCell(string cellText) {
      Cell cell = NewPercentageOfTotalCell();
      cell.StyleName = StyleResources.StyleGroupSubTotalPercent;

      return cell;
    }

    /// <inheritdoc />
    public override Cell NewSubtotalCell(string cellText) {
      Cell cell = NewPercentageOfTotalCell();
      cell.StyleName = StyleResources.StyleSubtotalPercent;

      return cell;
    }

    /// <inheritdoc />
    public override Cell NewTotalCell(string cellText) {
      Cell cell = NewPercentageOfTotalCell();
      cell.StyleName = StyleResources.StyleTotalPercent;

      return cell;
    }

    /// <summary>
    /// Upgrades component column class names to corresponding persisted types.
    /// </summary>
    internal override void UpgradeColumnInfo() {
      if (ColumnReferenceStrategy == null) {
        ColumnReferenceStrategy = new PercentageReferenceStrategy();
      }
    }

    /// <summary>
    /// Upgrades the column operands by infering the corresponding column strategy.
    /// </summary>
    /// <param name="operandColumn">
    /// The operand column.
    /// </param>
    internal override void UpgradeColumnOperands(Column operandColumn) {
      if (operandColumn == null) {
        return;
      }

      // Only the column matching the first operand is linked; the name match ignores case.
      if (string.Equals(operandColumn.Name, Operand1Name, StringComparison.CurrentCultureIgnoreCase)) {
        ColumnReferenceStrategy.AddReferenceColumn(operandColumn, this);
      }
    }
  }
}
