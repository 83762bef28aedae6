/*
 * Defines the section header row, which uses the default row reference strategy and builds its
 * cells through each column's section header factory.
 */
using System;
using StatementModel.RowStrategies;

namespace StatementModel
{
    public class SectionHeaderRow : Row
    {
        public SectionHeaderRow()
            : base()
        {
            RowType = RowType.SectionHeader;
            RowReferenceStrategy = new DefaultRowReferenceStrategy();
        }

        protected override Row CreateEmptyRow()
        {
            return new SectionHeaderRow();
        }

        public override void InsertNewCell(Column column, int columnIndex,
            String cellText)
        {
            if (column == null)
            {
                throw new ArgumentNullException("column");
            }

            // Out-of-range indexes append instead of throwing: with 3 cells, -1 or 7 become 3, and
            // 3 itself is already an append position.
            if (columnIndex < 0 || columnIndex > Cells.Count)
            {
                columnIndex = Cells.Count;
            }

            Cell cell = column.NewSectionHeaderCell(cellText);
            Cells.Insert(columnIndex, cell);
        }
    }
}
