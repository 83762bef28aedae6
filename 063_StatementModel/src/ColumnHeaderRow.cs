using System;

namespace StatementModel
{
    /// <summary>
    /// Represents a ColumnHeaderRow on the report
    /// </summary>
    public class ColumnHeaderRow : Row
    {
        // Constructors
        public ColumnHeaderRow()
        {
            this.RowType = RowType.ColumnHeader;
            // Header rows use the default reference strategy, not the total-row one.
            this.RowReferenceStrategy = new StatementModel.
                RowStrategies.DefaultRowReferenceStrategy();
        }

        /// <summary>
        /// When overriden in a derived class, creates an uninitialized
        /// instance of the specified Row. Used during deserialization
        /// of the report.
        /// </summary>
        /// <returns>A new instance of an ColumnHeaderRow</returns>
        protected override Row CreateEmptyRow()
        {
            return new ColumnHeaderRow();
        }

        /// <summary>
        /// Creates and inserts a correctly styled Cell into the RowCollection
        /// at the specified index
        /// </summary>
        /// <param name="column">The "template" column to use for method of
        /// style and Cell creation</param>
        /// <param name="columnIndex">The column index to use when calculating
        /// the insertion column of the new cell. This is need to support
        /// column spans of cells where one cell may cover for more than
        /// one column.</param>
        /// <param name="cellText">The text to assign to the new cell</param>
        public override void InsertNewCell(Column column, int columnIndex,
            string cellText)
        {
            if (column == null)
            {
                throw new System.ArgumentNullException("column");
            }
            // Out-of-range indexes, including negative ones, append the new cell at the end
            // instead of throwing.
            if (columnIndex < 0 || columnIndex > this.Cells.Count)
            {
                columnIndex = this.Cells.Count;
            }

            // cellText is not used: header cells come from the column's own header factory, so
            // their text and style depend on the column type.
            Cell _cell = column.NewColumnHeaderCell();

            this.Cells.Insert(columnIndex, _cell);
        }
    }
}
