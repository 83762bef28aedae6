using System;
using System.Xml.Serialization;

namespace StatementModel
{
    /// <summary>
    /// Defines a well for a <see cref="Account"/>
    /// </summary>
    public class AccountRow : Row
    {

        /// <summary>
        /// Returns true, if the row has formula defined. Account Rows always return true
        /// </summary>
        [XmlIgnore]
        public override bool HasFormula
        {
            // The override returns true unconditionally, so Account rows report HasFormula
            // regardless of any formula actually being set.
            get { return true; } // always allow formulas for Account rows
        }

        /// <summary>
        /// Initializes a new instance of the AccountRow class.
        /// </summary>
        public AccountRow()
        {
            RowType = RowType.Account;
            // by default we only expect total rows in any kind of account rows, since no detail accounts were specified
            RowReferenceStrategy = new RowStrategies.AccountReferenceStrategy();
        }

        /// <summary>
        /// Initializes a new instance of the AccountRow class.
        /// </summary>
        /// <param name="row">The <see cref="Row"/> to clone</param>
        public AccountRow(Row row)
            : base(row)
        {
            RowType = RowType.Account;
            // by default we only expect total rows in any kind of account rows, since no detail accounts were specified
            RowReferenceStrategy = new RowStrategies.AccountReferenceStrategy();
        }

        /// <summary>
        /// Creates a new row of the current type
        /// </summary>
        /// <returns></returns>
        /// <example>
        /// >>> Row newRow = Row.CreateEmptyRow();
        /// </example>
        protected override Row CreateEmptyRow()
        {
            return new AccountRow();
        }

        /// <summary>
        /// Inserts a new cell into the Row at a specified position
        /// </summary>
        /// <param name="column">column that the new cell resides in</param>
        /// <param name="columnIndex">column index that the new cell resides in</param>
        /// <param name="cellText">text to display in the cell</param>
        /// <example>
        /// >>> row.InsertNewCell(_column, 0, "");
        /// </example>
        public override void InsertNewCell(Column column, int columnIndex, string cellText)
        {
            if (column == null)
            {
                throw new ArgumentNullException("column");
            }
            if (columnIndex < 0 || columnIndex > Cells.Count)
            {
                columnIndex = Cells.Count;
            }

            Cell cell;
            // if this row is a child of a GroupSubtotal, we need a subgroup cell
            if (HasRowType(RowType.GroupSubtotal))
            {
                cell = column.NewAccountSubGroupCell(cellText);
            }
            else
            {
                cell = column.NewAccountCell(cellText);
            }

            Cells.Insert(columnIndex, cell);
        }

        internal override void UpgradeRowInfo()
        {
            // in case this is an fsm from 2003 or prior, the original tags weren't serialized so take current tag
            if (OriginalRowType == RowType.None)
            {
                OriginalRowType = RowType;
            }

            if (RowReferenceStrategy == null)
            {
                // Deserialised account rows get the account strategy, not the default one used by
                // the base class.
                RowReferenceStrategy = new RowStrategies.AccountReferenceStrategy();
            }
        }
    }
}
