using System;
using StatementModel.Properties;

namespace StatementModel
{
    /// <summary>
    /// Represents a Variance column on the report
    /// </summary>
    // Multilanguage OK
    public class VarianceColumn : Column
    {
        // Constructors
        /// <summary>
        /// Initializes a new instance of an VarianceColumn
        /// </summary>
        public VarianceColumn()
        {
            this.ColumnType = ColumnType.Variance;
            this.StyleName = StyleResources.StyleAmounts;
            this.ColumnReferenceStrategy =
                new StatementModel.ColumnStrategies.VarianceReferenceStrategy();
        }


        /// <summary>
        /// When overriden in a derived class, creates an uninitialized
        /// instance of the specified Column. Used during deserialization
        /// of the report.
        /// </summary>
        /// <returns>A new instance of an VarianceColumn</returns>
        protected override Column CreateEmptyColumn()
        {
            return new VarianceColumn();
        }

        /// <summary>
        /// Creates a new variance cell
        /// </summary>
        /// <returns>The new Cell instance</returns>
        private Cell NewVarianceCell()
        {
            Cell _cell = new Cell();
            _cell.StyleName = this.StyleName;
            // The text stays empty until both operand column names are known; with names A and B
            // the text is "=ROUND(({A}-{B}),2)", so a value of 10.005 minus 3 shows as 7.01.
            _cell.Text = String.IsNullOrEmpty(this.Operand1Name) ||
                String.IsNullOrEmpty(this.Operand2Name) ?
                String.Empty :
                "=ROUND(({" + this.Operand1Name + "}-{" +
                this.Operand2Name + "}),2)";
            // The positional template is always set, even when the text is empty, so the formula
            // can be rebuilt once operands are assigned.
            _cell.Formula = "=ROUND(({0}-{1}),2)";
            _cell.FormulaOperands = new string[] { this.Operand1Name,
                this.Operand2Name };

            return _cell;
        }

        /// <summary>
        /// Creates a new account cell for this column and assigns it the
        /// specified value
        /// </summary>
        /// <returns>The new Cell instance</returns>
        public override Cell NewAccountCell(string cellText)
        {
            return NewVarianceCell();
        }

        /// <summary>
        /// Creates a new account subgroup cell for this column and assigns it
        /// the specified value
        /// </summary>
        /// <returns>The new Cell instance</returns>
        public override Cell NewAccountSubGroupCell(string cellText)
        {
            return NewVarianceCell();
        }

        /// <summary>
        /// Creates a new ColumnHeader cell for the column indicated by the 
        /// specified ColumnHeaderRow
        /// </summary>
        /// <returns>The new Cell instance</returns>
        public override Cell NewColumnHeaderCell()
        {
            Cell _cell = new Cell();
            _cell.StyleName = StyleResources.StyleColumnHeader;
            // The header text is a fixed literal, not taken from a resource.
            _cell.Text = "Variance";
            return _cell;
        }

        /// <summary>
        /// Creates a new GroupFooter cell for this column and assigns it the 
        /// specified value
        /// </summary>
        /// <returns>The new Cell instance</returns>
        public override Cell NewGroupFooterCell(string cellText)
        {
            // Footer, subtotal and total cells reuse the same variance formula and differ only in
            // style.
            Cell _cell = NewVarianceCell();
            _cell.StyleName = StyleResources.StyleGroupTotalAmounts;
            return _cell;
        }

        /// <summary>
        /// Creates a new GroupSubtotal cell for this column and assigns it 
        /// the specified value
        /// </summary>
        /// <returns>The new Cell instance</returns>
        public override Cell NewGroupSubtotalCell(string cellText)
        {
            Cell _cell = NewVarianceCell();
            _cell.StyleName = StyleResources.StyleGroupSubTotalAmounts;
            return _cell;
        }

        /// <summary>
        /// Creates a new Subtotal cell for this column and assigns it 
        /// the specified value
        /// </summary>
        /// <returns>The new Cell instance</returns>
        public override Cell NewSubtotalCell(string cellText)
        {
            Cell _cell = NewVarianceCell();
            _cell.StyleName = StyleResources.StyleSubtotalAmounts;
            return _cell;
        }

        /// <summary>
        /// Creates a new Total cell for this column and assigns it 
        /// the specified value
        /// </summary>
        /// <returns>The new Cell instance</returns>
        public override Cell NewTotalCell(string cellText)
        {
            Cell _cell = NewVarianceCell();
            _cell.StyleName = StyleResources.StyleTotalAmounts;
            return _cell;
        }

        // Internal Methods
        internal override void UpgradeColumnInfo()
        {
            // Reconstruct the column info
            if (this.ColumnReferenceStrategy == null)
            {
                // Loaded columns may lack a strategy; the variance strategy is restored so operand
                // references can be added later.
                this.ColumnReferenceStrategy = new
                    StatementModel.ColumnStrategies.VarianceReferenceStrategy();
            }
        }

        internal override void UpgradeColumnOperands(StatementModel.Column operandColumn)
        {
            // Names are compared ignoring case under the current culture; a column matching either
            // operand is registered as a reference of this column, and null or unrelated columns
            // are ignored.
            if (operandColumn != null &&
                 (String.Equals(operandColumn.Name, Operand1Name,
                 StringComparison.CurrentCultureIgnoreCase) ||
                 String.Equals(operandColumn.Name, Operand2Name,
                 StringComparison.CurrentCultureIgnoreCase)))
            {
                ColumnReferenceStrategy.AddReferenceColumn(operandColumn,
                    this);
            }
        }
    }
}
