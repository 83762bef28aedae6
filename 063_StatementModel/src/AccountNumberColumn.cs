using System;
using StatementModel.Properties;
using Fsd.Common.QBAccess;

namespace StatementModel
{
    /// <summary>
    /// Represents an AccountNumber column
    /// </summary>
    // Multilanguage OK
    public class AccountNumberColumn : Column
    {
        // Constructors

        /// <summary>
        /// Initializes a new instance of an AccountNumberColumn
        /// </summary>
        public AccountNumberColumn()
        {
            this.ColumnType = ColumnType.AccountNumber;
            this.StyleName = StyleResources.StyleAccountLabel;
            this.ColumnReferenceStrategy = new
                StatementModel.ColumnStrategies.DefaultColumnReferenceStrategy();
        }

        // Public methods

        /// <summary>
        /// Assigns the account number to the AccountNumber cell of the
        /// specified AccountRow
        /// </summary>
        /// <param name="row">The AccountRow whose AccountNumber cell is
        /// being assigned a value</param>
        /// <param name="columnIndex">The columnIndex of the AccountNumber
        /// column</param>
        /// <param name="accounts">The FenriVex account list to use to
        /// retrieve account numbers from</param>
        /// <returns>True if the function assigned an account number
        /// successfully</returns>
        internal override bool AssignAccountNumber(Row row, int columnIndex,
            AccountCollection accounts)
        {
            // Check the parameters
            if (row == null)
            {
                // A null row is a caller error and throws, unlike the other bad inputs, which
                // return false.
                throw new System.ArgumentNullException("row");
            }
            if (columnIndex < 0)
            {
                // A negative index or one beyond the row's cells is not an error here; the method
                // reports false and leaves the row untouched.
                return false;
            }
            if (row.Cells.Count <= columnIndex)
            {
                return false;
            }
            if (!(row is StatementModel.AccountRow))
            {
                return false;
            }

            // Only AccountRow carries AccountNames, so the cast is safe after the type check
            // above; other row types return false and keep their cell text.
            AccountRow _accountRow = (AccountRow)row;

            // Checked after the cell-count and row-type checks, so a null account list also
            // returns false without clearing the cell.
            if (accounts == null)
            {
                return false;
            }

            // Reset column value
            row.Cells[columnIndex].Text = String.Empty;
            // Names are tried in order and the first account that exists and has a non-empty
            // AccountNumber wins; later names are ignored even if they also match.
            foreach (string name in (_accountRow).AccountNames)
            {
                // Contains is checked before indexing so a name missing from the account list is
                // skipped rather than looked up.
                if (accounts.Contains(name) &&
                    !String.IsNullOrEmpty(accounts[name].AccountNumber))
                {
                    row.Cells[columnIndex].Text =
                        accounts[name].AccountNumber;
                    // Returns on the first match so the cell holds exactly one account number.
                    return true;
                }
            }

            // No account or no AccountNumber was found
            return true;
        }

        // Protected methods

        /// <summary>
        /// When overriden in a derived class, creates an uninitialized
        /// instance of the specified Column. Used during deserialization
        /// of the report.
        /// </summary>
        /// <returns>A new instance of an AccountNumberColumn</returns>
        protected override Column CreateEmptyColumn()
        {
            // Must return this concrete type so deserialization rebuilds an AccountNumberColumn,
            // not a plain Column.
            return new AccountNumberColumn();
        }

        // Private methods
        private static Cell NewAccountNumberCell(string styleName,
            string cellText)
        {
            // Every New*Cell override funnels through here; a null text throws, so callers must
            // pass at least String.Empty.
            if (cellText == null)
            {
                throw new System.ArgumentNullException("cellText");
            }

            Cell _cell = new Cell();
            _cell.StyleName = styleName;
            _cell.Text = cellText;
            return _cell;
        }

        /// <summary>
        /// Creates a new account cell for this Column that has the specified
        /// text as the cell's text value
        /// </summary>
        /// <param name="cellText">The value to assign to the cell's text
        /// value</param>
        /// <returns>The new Cell instance</returns>
        public override Cell NewAccountCell(string cellText)
        {
            // Account and subgroup rows keep the supplied text; the other row kinds below always
            // get an empty cell whatever text is passed.
            return NewAccountNumberCell(StyleResources.StyleDefault, cellText);
        }

        /// <summary>
        /// Creates a new account subgroup cell for this Column that has the
        /// specified text as the cell's text value
        /// </summary>
        /// <param name="cellText">The value to assign to the cell's text
        /// value</param>
        /// <returns>The new Cell instance</returns>
        public override Cell NewAccountSubGroupCell(string cellText)
        {
            return NewAccountNumberCell(StyleResources.StyleDefault, cellText);
        }

        /// <summary>
        /// Creates a new group footer cell for this Column that has the
        /// specified text as the cell's text value
        /// </summary>
        /// <param name="cellText">The value to assign to the cell's text
        /// value</param>
        /// <returns>The new Cell instance</returns>
        public override Cell NewGroupFooterCell(string cellText)
        {
            // cellText is ignored: footer, subtotal, total, header and text rows show no account
            // number.
            return NewAccountNumberCell(StyleResources.StyleDefault,
                String.Empty);
        }

        /// <summary>
        /// Creates a new group subtotal cell for this Column that has the
        /// specified text as the cell's text value
        /// </summary>
        /// <param name="cellText">The value to assign to the cell's text
        /// value</param>
        /// <returns>The new Cell instance</returns>
        public override Cell NewGroupSubtotalCell(string cellText)
        {
            return NewAccountNumberCell(StyleResources.StyleDefault,
                String.Empty);
        }

        /// <summary>
        /// Creates a new subtotal cell for this Column that has the
        /// specified text as the cell's text value
        /// </summary>
        /// <param name="cellText">The value to assign to the cell's text
        /// value</param>
        /// <returns>The new Cell instance</returns>
        public override Cell NewSubtotalCell(string cellText)
        {
            return NewAccountNumberCell(StyleResources.StyleDefault,
                String.Empty);
        }

        /// <summary>
        /// Creates a new total cell for this Column that has the
        /// specified text as the cell's text value
        /// </summary>
        /// <param name="cellText">The value to assign to the cell's text
        /// value</param>
        /// <returns>The new Cell instance</returns>
        public override Cell NewTotalCell(string cellText)
        {
            return NewAccountNumberCell(StyleResources.StyleDefault,
                String.Empty);
        }

        /// <summary>
        /// Creates a new group header cell for this Column that has the
        /// specified text as the cell's text value
        /// </summary>
        /// <param name="cellText">The value to assign to the cell's text
        /// value</param>
        /// <returns>The new Cell instance</returns>
        public override Cell NewGroupHeaderCell(string cellText)
        {
            return NewAccountNumberCell(StyleResources.StyleDefault,
                String.Empty);
        }

        /// <summary>
        /// Creates a new SectionHeader cell for the column indicated by the 
        /// specified SectionHeaderRow and that has the
        /// specified text as the cell's text value
        /// </summary>
        /// <param name="cellText">The value to assign to the cell's text
        /// value</param>
        /// <returns>The new Cell instance</returns>
        public override Cell NewSectionHeaderCell(string cellText)
        {
            Cell _cell = NewAccountNumberCell(StyleResources.StyleDefault,
                String.Empty);
            // A span of zero is set only for section header cells, so this column's cell does not
            // take part in the header's span.
            _cell.ColumnSpan = 0;
            return _cell;
        }

        /// <summary>
        /// Creates a new Text cell for this column and assigns it the 
        /// specified value
        /// </summary>
        /// <param name="cellText">The value to assign to the cell's text
        /// value</param>
        /// <returns>The new Cell instance</returns>
        public override Cell NewTextCell(string cellText)
        {
            return NewAccountNumberCell(StyleResources.StyleDefault,
                String.Empty);
        }
    }
}
