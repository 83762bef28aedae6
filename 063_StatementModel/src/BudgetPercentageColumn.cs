/*
 * Builds the cells of a budget-percentage column. Account rows and all subtotal and total rows get
 * the same spreadsheet formula, which divides the first operand column by the second, and differ
 * only in style; the header gets fixed text. The constructor sets the type, style and reference
 * strategy. The upgrade methods restore the strategy when it is null, and register an operand
 * column with it when that column's name matches either operand.
 */
using System;
using Fsd.Common;
using Fsd.Common.QBAccess;

namespace StatementModel
{
    public class BudgetPercentageColumn : Column
    {
        public BudgetPercentageColumn()
            : base()
        {
            ColumnType = ColumnType.BudgetPercentage;
            StyleName = Properties.StyleResources.StylePercent;
            ColumnReferenceStrategy = new ColumnStrategies.BudgetPercentageReferenceStrategy();
        }
        protected override Column CreateEmptyColumn()
        {
            return new BudgetPercentageColumn();
        }

        /// <summary>
        /// Text holds the formula with operand names in braces; Formula holds the same formula with
        /// positional placeholders that are filled from FormulaOperands. With operands Actual and
        /// Budget, Text is =IF({Budget}=0,"",ROUND(({Actual}/{Budget}),4)). So 1250/5000 gives
        /// 0.25, and a zero budget gives a blank cell rather than a division error. If either name
        /// is empty, Text is empty, but Formula and the operands are still set.
        /// </summary>
        private Cell NewBudgetPercentageCell()
        {
            Cell cell = new Cell();
            cell.StyleName = StyleName;
            cell.Text = string.IsNullOrEmpty(Operand1Name) || string.IsNullOrEmpty(Operand2Name) ?
                string.Empty : 
                "=IF({" + Operand2Name + "}=0,\"\",ROUND((" +
                "{" + Operand1Name + "}/{" + Operand2Name + "}),4))";
            cell.Formula = "=IF({1}=0,\"\",ROUND(({0}/{1}),4))";
            cell.FormulaOperands = new string[] { Operand1Name, Operand2Name };
            return cell;
        }

        /// <summary>
        /// cellText is ignored, so every account row shows the computed ratio rather than any
        /// passed text.
        /// </summary>
        public override Cell NewAccountCell(string cellText)
        {
            return NewBudgetPercentageCell();
        }
        public override Cell NewAccountSubGroupCell(string cellText)
        {
            return NewBudgetPercentageCell();
        }
        public override Cell NewColumnHeaderCell()
        {
            Cell cell = new Cell();
            cell.StyleName = Properties.StyleResources.StyleColumnHeader;
            cell.Text = Properties.Resources.PercentOfBudget;
            return cell;
        }
        /// <summary>
        /// Reuses the shared formula and replaces only the style, as the subtotal and total
        /// overloads below also do.
        /// </summary>
        public override Cell NewGroupFooterCell(string cellText)
        {
            Cell cell = NewBudgetPercentageCell();
            cell.StyleName = Properties.StyleResources.StyleGroupTotalPercent;
            return cell;
        }
        public override Cell NewGroupSubtotalCell(string cellText)
        {
            Cell cell = NewBudgetPercentageCell();
            cell.StyleName = Properties.StyleResources.StyleGroupSubTotalPercent;
            return cell;
        }
        public override Cell NewSubtotalCell(string cellText)
        {
            Cell cell = NewBudgetPercentageCell();
            cell.StyleName = Properties.StyleResources.StyleSubtotalPercent;
            return cell;
        }
        public override Cell NewTotalCell(string cellText)
        {
            Cell cell = NewBudgetPercentageCell();
            cell.StyleName = Properties.StyleResources.StyleTotalPercent;
            return cell;
        }

        #region Upgrade Methods

        internal override void UpgradeColumnInfo()
        {
            if (ColumnReferenceStrategy == null)
            {
                ColumnReferenceStrategy = new ColumnStrategies.BudgetPercentageReferenceStrategy();
            }
        }

        internal override void UpgradeColumnOperands(Column operandColumn)
        {
            // The name match ignores case under the current culture; a null column, or a name
            // matching neither operand, is skipped.
            if (operandColumn != null && 
                (string.Equals(operandColumn.Name, Operand1Name, 
                StringComparison.CurrentCultureIgnoreCase) ||
                string.Equals(operandColumn.Name, Operand2Name, 
                StringComparison.CurrentCultureIgnoreCase)))
            {
                ColumnReferenceStrategy.AddReferenceColumn(operandColumn, this);
            }
        }
        #endregion
    }
}
