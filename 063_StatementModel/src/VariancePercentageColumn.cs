/*
 * Defines a column showing the relative change of one operand column against another, using
 * VarianceReferenceStrategy. All data and total cells come from one helper that writes the formula
 * twice: as text with the operand names filled in, and as a positional template with an operand
 * list. The row-specific factories only change the style. During upgrade, only a column whose name
 * matches one of the two operand names is registered with the strategy.
 */
using StatementModel.ColumnStrategies;
using StatementModel.Properties;

namespace StatementModel
{
    public class VariancePercentageColumn : Column
    {
        public VariancePercentageColumn()
        {
            ColumnType = ColumnType.VariancePercentage;
            StyleName = StyleResources.StylePercent;
            ColumnReferenceStrategy = new VarianceReferenceStrategy();
        }

        
        protected override Column CreateEmptyColumn()
        {
            return new VariancePercentageColumn();
        }


        private Cell NewVariancePercentageCell()
        {
            Cell newCell = new Cell();
            newCell.StyleName = StyleName;
            // The text stays empty until both operand names are set. With operands "Actual" and
            // "Budget" it reads =IF({Budget}=0,0,ROUND((({Actual}-{Budget})/{Budget}),4)). A zero
            // second operand yields 0 instead of a division, and 110 against 100 gives 0.1.
            newCell.Text = (string.IsNullOrEmpty(Operand1Name) || string.IsNullOrEmpty(Operand2Name))
                ? string.Empty
                : "=IF({" + Operand2Name + "}=0,0,ROUND((({" + Operand1Name + "}-{" + Operand2Name + "})/{" +
                  Operand2Name + "}),4))";
            // Positional form of the same formula: {0} is Operand1Name and {1} is Operand2Name, in
            // FormulaOperands order.
            newCell.Formula = "=IF({1}=0,0,ROUND((({0}-{1})/{1}),4))";
            newCell.FormulaOperands = new[] { Operand1Name, Operand2Name };

            return newCell;
        }


        /// <summary>
        /// cellText is ignored; every data cell gets the variance formula.
        /// </summary>
        public override Cell NewAccountCell(string cellText)
        {
            return NewVariancePercentageCell();
        }

        
        public override Cell NewAccountSubGroupCell(string cellText)
        {
            return NewVariancePercentageCell();
        }

        
        public override Cell NewColumnHeaderCell()
        {
            Cell newCell = new Cell();
            newCell.StyleName = StyleResources.StyleColumnHeader;
            newCell.Text = "%";

            return newCell;
        }
        

        public override Cell NewGroupFooterCell(string cellText)
        {
            Cell newCell = NewVariancePercentageCell();
            // Keeps the helper's formula but replaces the column style with the group-total
            // percent style.
            newCell.StyleName = StyleResources.StyleGroupTotalPercent;

            return newCell;
        }
        

        public override Cell NewGroupSubtotalCell(string cellText)
        {
            Cell newCell = NewVariancePercentageCell();
            newCell.StyleName = StyleResources.StyleGroupSubTotalPercent;

            return newCell;
        }
        

        public override Cell NewSubtotalCell(string cellText)
        {
            Cell newCell = NewVariancePercentageCell();
            newCell.StyleName = StyleResources.StyleSubtotalPercent;

            return newCell;
        }
        

        public override Cell NewTotalCell(string cellText)
        {
            Cell newCell = NewVariancePercentageCell();
            newCell.StyleName = StyleResources.StyleTotalPercent;

            return newCell;
        }
        

        internal override void UpgradeColumnInfo()
        {
            if (ColumnReferenceStrategy == null)
            {
                ColumnReferenceStrategy = new VarianceReferenceStrategy();
            }
        }
        

        internal override void UpgradeColumnOperands(Column operandColumn)
        {
            if (operandColumn == null)
            {
                return;
            }

            // Names are matched case-insensitively under the current culture; any other column is
            // ignored, and a null column has already returned.
            if (string.Equals(operandColumn.Name, Operand1Name, System.StringComparison.CurrentCultureIgnoreCase) ||
                string.Equals(operandColumn.Name, Operand2Name, System.StringComparison.CurrentCultureIgnoreCase))
            {
                ColumnReferenceStrategy.AddReferenceColumn(operandColumn, this);
            }
        }
    }
}
