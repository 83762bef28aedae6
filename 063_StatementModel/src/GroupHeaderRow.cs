/*
 * Defines a group header row that uses the default reference strategy and takes its inserted cells
 * from the column's group header factory.
 */
using System;
using StatementModel.RowStrategies;

namespace StatementModel
{
    public class GroupHeaderRow : Row
    {
        public GroupHeaderRow()
            : base()
        {
            RowType = RowType.GroupHeader;
            RowReferenceStrategy = new DefaultRowReferenceStrategy();
        }

        protected override Row CreateEmptyRow()
        {
            return new GroupHeaderRow();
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

            Cell newCell = column.NewGroupHeaderCell(cellText);
            Cells.Insert(columnIndex, newCell);
        }
    }
}
