/*
 * Defines a subtotal row that always reports a formula and counts as a total row. It uses
 * SubtotalReferenceStrategy and takes inserted cells from the column's subtotal factory.
 */
using System;
using System.Xml.Serialization;
using StatementModel.RowStrategies;

namespace StatementModel
{
    public class SubtotalRow : Row
    {
        [XmlIgnore]
        public override bool HasFormula
        {
            get { return true; }
        }

        
        [XmlIgnore]
        public override bool IsTotalRow
        {
            get { return true; }
        }

        
        public SubtotalRow()
        {
            RowType = RowType.Subtotal;
            RowReferenceStrategy = new SubtotalReferenceStrategy();
            // Total operands are empty rather than null; no amount formula is set here.
            TotalFormulaOperands = new string[0];
        }

        
        protected override Row CreateEmptyRow()
        {
            return new SubtotalRow();
        }

        
        public override void InsertNewCell(Column column, int columnIndex, string cellText)
        {
            if (column == null)
            {
                throw new ArgumentNullException("column");
            }

            // A negative index or one past the end appends at the end instead of throwing.
            if (columnIndex < 0 || columnIndex > Cells.Count)
            {
                columnIndex = Cells.Count;
            }

            Cell newCell = column.NewSubtotalCell(cellText);
            Cells.Insert(columnIndex, newCell);
        }

        
        internal override void UpgradeRowInfo()
        {
            // Fills in a missing original type and a missing strategy. Unlike GroupFooterRow, an
            // existing strategy of another class is kept.
            if (OriginalRowType == RowType.None)
            {
                OriginalRowType = RowType;
            }

            if (RowReferenceStrategy == null)
            {
                RowReferenceStrategy = new SubtotalReferenceStrategy();
            }
        }

        
        /// <summary>
        /// Adds nothing to the base behaviour and only delegates to it.
        /// </summary>
        internal override void UpgradeRowOperands(Row operandRow)
        {
            base.UpgradeRowOperands(operandRow);
        }
    }
}
