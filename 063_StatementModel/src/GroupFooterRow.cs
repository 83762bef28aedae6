/*
 * Defines a row that totals a group, acting as either a group total or a group subtotal depending
 * on its RowType. Its amount formula rounds to two places the sum over a range whose ends are the
 * FirstInGroup and LastInGroup operands. Its reference strategy, its inserted cells and the
 * account-label style fix-up all follow the row type or the original row type. UpgradeRowInfo
 * fills in the original type and the strategy when they are missing and swaps out a strategy whose
 * class does not match the row type.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using StatementModel.Properties;
using StatementModel.RowStrategies;

namespace StatementModel
{
    public class GroupFooterRow :
        Row
    {
        /// <summary>
        /// Always true for this type; XmlIgnore keeps it out of XML serialization.
        /// </summary>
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


        public GroupFooterRow()
        {
            RowType = RowType.GroupFooter;
            OriginalRowType = RowType;
            RowReferenceStrategy = new GroupTotalReferenceStrategy();
            // Placeholder {0} pairs with FirstInGroup and {1} with LastInGroup, matching their
            // positions in the operand array.
            AmountFormula = "=ROUND(SUM({0}:{1}),2)";
            AmountFormulaOperands = new[] { "FirstInGroup", "LastInGroup" };
            // Total operands are empty rather than null.
            TotalFormulaOperands = new string[0];
        }


        /// <summary>
        /// Any type other than GroupFooter, not only GroupSubtotal, gets the subtotal strategy.
        /// </summary>
        public GroupFooterRow(RowType rowType)
        {
            RowType = rowType;
            OriginalRowType = rowType;
            RowReferenceStrategy = (rowType == RowType.GroupFooter)
                                ? (IRowReferenceStrategy)new GroupTotalReferenceStrategy()
                                : new GroupSubtotalReferenceStrategy();
            AmountFormula = "=ROUND(SUM({0}:{1}),2)";
            AmountFormulaOperands = new[] { "FirstInGroup", "LastInGroup" };
            TotalFormulaOperands = new string[0];
        }


        /// <summary>
        /// The base copy runs first and the amount formula and operands are reset afterwards, so a
        /// template copy carries the group sum formula whatever base.CloneRowForTemplate copied
        /// from the source row.
        /// </summary>
        public override void CloneRowForTemplate(Row row)
        {
            base.CloneRowForTemplate(row);
            AmountFormula = "=ROUND(SUM({0}:{1}),2)";
            AmountFormulaOperands = new[] { "FirstInGroup", "LastInGroup" };
        }

        
        protected override Row CreateEmptyRow()
        {
            return new GroupFooterRow();
        }

        
        public override void InsertNewCell(Column column, int columnIndex, string cellText)
        {
            if (column == null)
            {
                throw new ArgumentNullException("column");
            }

            // A negative index or one past the end appends instead of throwing; an index equal to
            // Count is valid and appends too.
            if (columnIndex < 0 || columnIndex > Cells.Count)
            {
                columnIndex = Cells.Count;
            }

            // The same split as the strategy: GroupFooter takes the group footer cell, and every
            // other type takes the subtotal cell.
            Cell newCell = (RowType == RowType.GroupFooter)
                                ? column.NewGroupFooterCell(cellText)
                                : column.NewGroupSubtotalCell(cellText);

            Cells.Insert(columnIndex, newCell);
        }


        protected override void UpdateStyles(Row row)
        {
            // Only account rows change. Under a GroupFooter original type, the first cell styled
            // as a sub-group label becomes an account label, and otherwise the reverse happens;
            // the break stops after one cell.
            if (row.RowType == RowType.Account)
            {
                string goodLabel = OriginalRowType == RowType.GroupFooter
                                   ? StyleResources.StyleAccountLabel
                                   : StyleResources.StyleAccountSubGroupLabel;
                string badLabel = OriginalRowType == RowType.GroupFooter
                                   ? StyleResources.StyleAccountSubGroupLabel
                                   : StyleResources.StyleAccountLabel;

                foreach (Cell cell in row.Cells.Where(cell => string.Equals(cell.StyleName, badLabel, StringComparison.CurrentCulture)))
                {
                    cell.StyleName = goodLabel;
                    break;
                }
            }
        }


        internal override void UpgradeRowInfo()
        {
            // A row whose original type is None takes its current type.
            if (OriginalRowType == RowType.None)
            {
                OriginalRowType = RowType;
            }

            if (RowReferenceStrategy == null)
            {
                RowReferenceStrategy = (RowType == RowType.GroupFooter)
                                    ? (IRowReferenceStrategy)new GroupTotalReferenceStrategy()
                                    : new GroupSubtotalReferenceStrategy();
            }
            else
            {
                // A strategy of the wrong class is replaced here; a row of any other type keeps
                // whatever strategy it already has.
                if (RowType == RowType.GroupFooter)
                {
                    if (!(RowReferenceStrategy is GroupTotalReferenceStrategy))
                    {
                        RowReferenceStrategy = new GroupTotalReferenceStrategy();
                    }
                }
                else if (RowType == RowType.GroupSubtotal)
                {
                    if (!(RowReferenceStrategy is GroupSubtotalReferenceStrategy))
                    {
                        RowReferenceStrategy = new GroupSubtotalReferenceStrategy();
                    }
                }
            }
        }
    }
}
