using System;
using System.Xml.Serialization;

namespace StatementModel
{
    /// <summary>
    /// Represents a TotalRow on the report
    /// </summary>
    public class TotalRow : Row
    {
        // Public properties

        [XmlIgnore]
        public override bool HasFormula
        {
            // Total rows always report a formula, whatever their cells hold; the setter-less
            // override cannot be changed by deserialized data.
            get { return true; }
        }

        [XmlIgnore]
        public override bool IsTotalRow
        {
            get { return true; }
        }

        // Constructors

        /// <summary>
        /// Intializes a new instance of a TotalRow
        /// </summary>
        public TotalRow()
        {
            this.RowType = RowType.Total;
            this.RowReferenceStrategy =
                new StatementModel.RowStrategies.TotalRowReferenceStrategy();
            // Starts with an empty operand array rather than null so code reading the operands can
            // enumerate without a null check.
            this.TotalFormulaOperands = new string[0];
        }

        /// <summary>
        /// When overriden in a derived class, creates an uninitialized
        /// instance of the specified Row. Used during deserialization
        /// of the report.
        /// </summary>
        /// <returns>A new instance of an TotalRow</returns>
        protected override Row CreateEmptyRow()
        {
            return new TotalRow();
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
            // An out-of-range index, including negative, appends the cell at the end instead of
            // throwing.
            if (columnIndex < 0 || columnIndex > this.Cells.Count)
            {
                columnIndex = this.Cells.Count;
            }

            Cell _cell = column.NewTotalCell(cellText);

            this.Cells.Insert(columnIndex, _cell);
        }

        /// <summary>
        /// Upgrades the row info to the latest version
        /// </summary>
        internal override void UpgradeRowInfo()
        {
            // Upgrade the OriginalRowType only if it was not set
            if (this.OriginalRowType == RowType.None)
            {
                // Runs on rows loaded from older data; an OriginalRowType already set is kept, so
                // repeated upgrades do not overwrite it.
                this.OriginalRowType = this.RowType;
            }

            // Reconstruct the row info
            if (this.RowReferenceStrategy == null)
            {
                // The strategy is not serialized back in, so a loaded row may arrive without one
                // and gets the total-row strategy here.
                this.RowReferenceStrategy =
                    new StatementModel.RowStrategies.TotalRowReferenceStrategy();
            }
        }
    }
}
