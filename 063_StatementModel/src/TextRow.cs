using System;

namespace StatementModel
{
    /// <summary>
    /// Summary description for TextRow.
    /// </summary>
    public class TextRow : Row
    {
        #region Construction

        /// <summary>
        /// A text row uses the default reference strategy, so it holds no links to other rows and
        /// is never summed into a total.
        /// </summary>
        public TextRow()
        {
            this.RowType = StatementModel.RowType.Text;
            RowReferenceStrategy = new StatementModel.RowStrategies.DefaultRowReferenceStrategy();
        }

        #endregion

        protected override Row CreateEmptyRow()
        {
            return new TextRow();
        }

        /// <summary>
        /// insert new cell to the given column at specified cell index
        /// </summary>
        /// <param name="column"></param>
        /// <param name="columnIndex"></param>
        /// <param name="cellText"></param>
        public override void InsertNewCell(Column column, int columnIndex, string cellText)
        {
            if (column == null)
            {
                throw new ArgumentNullException("column");
            }

            // An out-of-range index appends rather than throws; an index equal to Cells.Count is
            // already an append.
            if ((columnIndex < 0) || (columnIndex > this.Cells.Count))
            {
                columnIndex = this.Cells.Count; // set it to the max value
            }

            Cell cell = column.NewTextCell(cellText);
            Cells.Insert(columnIndex, cell);
        }
    }
}
